using System;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.GZip;

namespace WelbeVan
{
	/// <summary>
	/// Word 网页的 HTML 处理工具
	/// </summary>
	public class Tools
	{
		/// <summary>
		/// 纯文本：去掉注释和标签，解码实体
		/// </summary>
		public static string GetText(string html)
		{
			if (String.IsNullOrEmpty(html)) return "";
			// Comments go first, since they may hold '>' or whole tags that the tag pattern would
			// cut in the wrong place.
			string text = Regex.Replace(html, @"<!--[\s\S]*?-->", "");
			text = Regex.Replace(text, @"<[^>]*>", "");
			// Entities are decoded after tags are stripped, so "&lt;b&gt;" survives as the text
			// "<b>".
			text = System.Net.WebUtility.HtmlDecode(text).Replace('\u00a0', ' ');
			return Regex.Replace(text, @"\s+", " ");
		}

		/// <summary>
		/// 截取字符串，最多 len 个字符
		/// </summary>
		public static string StringLen(string str, int len)
		{
			if (str == null || str.Length <= len) return str;
			return str.Substring(0, len);
		}

		/// <summary>
		/// 取第一个 tag 元素的内容；replace 不为 null 时用它替换该内容（保留标签）
		/// </summary>
		public static string GetElementContents(ref string html, string tag, string replace)
		{
			// Unnamed groups are numbered before named ones, so group 2 is the closing tag. The
			// lazy body ends at the first closing tag, which cuts nested same-name elements short.
			Match m = Regex.Match(html, String.Format(@"(?is)(<{0}\b[^>]*>)(?<value>.*?)(</{0}\s*>)", tag));
			// No match returns "" and leaves html unchanged, the same result as an empty element.
			if (!m.Success) return "";
			if (replace != null)
				html = html.Substring(0, m.Index) + m.Groups[1].Value + replace + m.Groups[2].Value + html.Substring(m.Index + m.Length);
			return m.Groups["value"].Value;
		}

		/// <summary>
		/// 取第一个 tag 元素的内容并用 replace 替换：keepTag 为 true 时只替换内容，否则替换整个元素
		/// </summary>
		public static string GetElement(ref string html, string tag, string replace, bool keepTag)
		{
			Match m = Regex.Match(html, String.Format(@"(?is)(<{0}\b[^>]*>)(?<value>.*?)(</{0}\s*>)", tag));
			if (!m.Success) return "";
			string element = keepTag ? m.Groups[1].Value + replace + m.Groups[2].Value : replace;
			html = html.Substring(0, m.Index) + element + html.Substring(m.Index + m.Length);
			return GetText(m.Groups["value"].Value).Trim();
		}

		/// <summary>
		/// 处理可嵌套的元素（如 w:Sdt）：开始标签匹配 pattern 的每个元素连同其中嵌套的同名元素被 replace 替换；
		/// keepContent 为 true 时只替换它的开始和结束标签。返回最后处理的元素。
		/// </summary>
		public static string GetHighElement(ref string html, string tag, string replace, bool keepContent, string pattern)
		{
			string last = "";
			Regex tags = new Regex(String.Format(@"(?i)<(?<end>/)?{0}\b[^>]*>", Regex.Escape(tag)));
			int start = 0;
			while (true)
			{
				Match open = tags.Match(html, start);
				while (open.Success && (open.Groups["end"].Success || !Regex.IsMatch(open.Value, pattern)))
					open = open.NextMatch();
				if (!open.Success) break;
				int depth = 0;
				Match close = open;
				// Depth counts every same-name tag: "<w:Sdt a><w:Sdt></w:Sdt></w:Sdt>" goes 1, 2,
				// 1, 0, so the last tag closes the element.
				for (Match t = open; t.Success; t = t.NextMatch())
				{
					depth += t.Groups["end"].Success ? -1 : 1;
					if (depth == 0) { close = t; break; }
				}
				// An unbalanced element ends the loop and leaves the rest of html as it is.
				if (depth != 0) break;
				last = html.Substring(open.Index, close.Index + close.Length - open.Index);
				string inner = html.Substring(open.Index + open.Length, close.Index - open.Index - open.Length);
				string element = keepContent ? replace + inner + replace : replace;
				html = html.Substring(0, open.Index) + element + html.Substring(close.Index + close.Length);
				// The search resumes after the inserted text, so nothing inside it is processed
				// again.
				start = open.Index + element.Length;
			}
			return last;
		}

		/// <summary>
		/// 过滤 Word 专用的 HTML：条件注释、Office 命名空间标签和属性
		/// </summary>
		public static string FilterHTML(string code)
		{
			return FilterHTML(code, false, false);
		}

		/// <summary>
		/// 过滤 Word 专用的 HTML。high_quality_images：图片用 VML 中的原图代替压缩后的图片；
		/// original_image_size：图片不指定宽高，按原始尺寸显示。
		/// </summary>
		public static string FilterHTML(string code, bool high_quality_images, bool original_image_size)
		{
			if (String.IsNullOrEmpty(code)) return code;
			// VML 图片及其后的替代图片
			code = Regex.Replace(code,
				@"(?is)<!-*\[if gte vml 1\]>.*?<v:imagedata[^>]*?src=""(?<src>[^""]+)"".*?<!\[endif\]-*>\s*<!\[if !vml\]>(?<img>.*?)<!\[endif\]>",
				m =>
				{
					// This step must come before conditional comments are removed below, which
					// would delete the VML block and its image source.
					string img = m.Groups["img"].Value;
					if (!high_quality_images) return img;
					// A size is taken only when width comes before height in the VML style, e.g.
					// "width:120pt;height:80pt".
					Match size = Regex.Match(m.Value, @"(?i)style='[^']*?(?<w>width:[\d.]+\w+);\s*(?<h>height:[\d.]+\w+)");
					string style = size.Success && !original_image_size ? String.Format(" style='{0};{1}'", size.Groups["w"].Value, size.Groups["h"].Value) : "";
					return String.Format("<img src=\"{0}\"{1}>", m.Groups["src"].Value, style);
				});
			if (original_image_size)
			{
				code = Regex.Replace(code, @"(?i)<img\b[^>]*>", m =>
				{
					string img = Regex.Replace(m.Value, @"(?i)\s(width|height)\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", "");
					return Regex.Replace(img, @"(?i)(width|height)\s*:\s*[\d.]+\w*;?", "");
				});
			}
			// 条件注释（Office 专用内容）
			code = Regex.Replace(code, @"(?is)<!-*\[if [^\]]*\]>.*?<!\[endif\]-*>", "");
			// 下层显示的条件标记：去掉标记，保留内容
			code = Regex.Replace(code, @"(?i)<!\[(if [^\]]*|endif)\]>", "");
			// Office 命名空间的标签和属性
			code = Regex.Replace(code, @"(?i)</?(o|v|w|st1):[^>]*>", "");
			code = Regex.Replace(code, @"(?i)\s(v|o):\w+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", "");
			return code;
		}

		/// <summary>
		/// 去掉左边距（页眉页脚中的缩进）
		/// </summary>
		public static string FilterMarginLeft(string code)
		{
			// The value stops at ';' or a quote, so the quote that closes a style attribute is
			// kept.
			return Regex.Replace(code, @"(?i)margin-left\s*:\s*[^;'""]*;?", "");
		}

		/// <summary>
		/// 标题行的级别："h1" 到 "h9"：&lt;hN&gt; 标签，或样式中有 mso-outline-level 的类；不是标题时返回 ""
		/// </summary>
		public static string AnalysisHX(string line, Word2HTML.StyleClass styleClass)
		{
			Match m = Regex.Match(line, @"^<(?<tag>h(?<n>[1-9])|[a-z]+)\b(?<attrs>[^>]*)>", RegexOptions.IgnoreCase);
			if (!m.Success) return "";
			if (m.Groups["n"].Success) return "h" + m.Groups["n"].Value;
			Match c = Regex.Match(m.Groups["attrs"].Value, @"(?i)class\s*=\s*[""']?(?<class>[\w\-]+)");
			if (c.Success && styleClass != null)
			{
				string name = c.Groups["class"].Value.ToLower();
				// The tag-qualified key, e.g. "p.heading", is tried before ".heading", so the more
				// specific style wins.
				foreach (string key in new string[] { m.Groups["tag"].Value.ToLower() + "." + name, "." + name })
					if (styleClass.Items.Contains(key))
						return "h" + styleClass.Items[key];
			}
			return "";
		}

		/// <summary>
		/// 是否有内容：文字，或图片、表格等对象
		/// </summary>
		public static bool IsExistContent(string html)
		{
			if (String.IsNullOrEmpty(html)) return false;
			if (GetText(html).Trim() != "") return true;
			return Regex.IsMatch(Regex.Replace(html, @"<!--[\s\S]*?-->", ""), @"(?i)<(img|table|object|embed|iframe|input|textarea|select)\b");
		}

		/// <summary>
		/// 行首标签名（小写），没有时返回 ""
		/// </summary>
		public static string GetTag(string line)
		{
			Match m = Regex.Match(line, @"^\s*<(?<tag>[a-zA-Z][\w:]*)");
			return m.Success ? m.Groups["tag"].Value.ToLower() : "";
		}

		/// <summary>
		/// Word 的交叉引用（REF 域）转为页内链接 &lt;a href="#书签"&gt;，由 dealLinks 指向书签所在的页面
		/// </summary>
		public static string CrossReference(string code)
		{
			// The tempered patterns keep each field part within its own conditional block. The REF
			// name stops at whitespace, '\' or '<', which leaves field switches out of the link.
			return Regex.Replace(code,
				@"(?is)<!-*\[if supportFields\]>(?:(?!<!\[endif\]).)*?\bREF\s+(?<name>[^\s\\<]+)(?:(?!<!\[endif\]).)*<!\[endif\]-*>(?<text>.*?)<!-*\[if supportFields\]>(?:(?!<!\[endif\]).)*?field-end(?:(?!<!\[endif\]).)*<!\[endif\]-*>",
				"<a href=\"#${name}\">${text}</a>");
		}

		/// <summary>
		/// 是否为目录行（MsoToc 样式的段落）
		/// </summary>
		public static bool IsToc(string line)
		{
			return Regex.IsMatch(line, @"(?i)^\s*<p\b[^>]*class\s*=\s*[""']?MsoToc\d");
		}

		/// <summary>
		/// 解压 .wmz / .emz 图片到去掉扩展名的文件
		/// </summary>
		public static void toPNG(string path)
		{
			// Only the last extension goes: "img3.emz" becomes "img3". An existing file of that
			// name is overwritten.
			string target = path.Substring(0, path.Length - Path.GetExtension(path).Length);
			using (Stream input = new GZipInputStream(File.OpenRead(path)))
			using (Stream output = File.Create(target))
			{
				input.CopyTo(output);
			}
		}
	}
}
