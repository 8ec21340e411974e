namespace WelbeVan
{
	/// <summary>
	/// Loading 事件的消息编号；103 是 Word2HTML 分析章节时发出的消息
	/// </summary>
	public enum MsgID
	{
		Loading = 100,
		Outline = 101,
		PageCompleted = 102,
		Complete = 104
	}
}
