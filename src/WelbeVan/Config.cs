using System.Text;

namespace WelbeVan
{
	/// <summary>
	/// 转换参数：Command.Start 填写，Word2HTML 在转换中读取
	/// </summary>
	public class Config
	{
		/// <summary>
		/// 源文件word路径
		/// </summary>
		public static string FileName = "";
		/// <summary>
		/// 分页层次数，0 表示所有层次
		/// </summary>
		public static int LayerCount = 0;
		/// <summary>
		/// 临时目录，以斜杠结尾；为空时由 Command.Start 设置
		/// </summary>
		public static string TempPath = "";
		public static bool High_quality_images = true;
		/// <summary>
		/// 保存网页的代码页，0 表示按文档编码
		/// </summary>
		public static int MsoEncoding = 0;
		public static bool OpenWord = true;
		public static bool CHM = true;
		public static bool IsReg = false;
		/// <summary>
		/// doc.htm 的编码
		/// </summary>
		public static Encoding FileEncoding = Encoding.UTF8;
	}
}
