namespace WelbeVan
{
	/// <summary>
	/// 大纲中的一页
	/// </summary>
	public class DataItem
	{
		private System.Data.DataRow _row;

		public DataItem(System.Data.DataRow row)
		{
			_row = row;
		}

		/// <summary>
		/// 页面文件名，如 "2.html"
		/// </summary>
		public string FileName
		{
			get { return (string)_row["FileName"]; }
		}
	}
}
