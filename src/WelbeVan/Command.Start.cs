/*
 * Runs one blocking Word-to-HTML conversion. The public Start stores the caller's options in the
 * shared Config, prepares the temp folder, and hands off to the private Start. That step can have
 * Word save the source as doc.htm in the temp folder. It then builds an outline table from that
 * file and passes the table to SaveHTML, raising Loading messages between steps. WordOpen lets
 * handlers adjust Word's web options and the detected encoding, and any failure becomes an Error
 * event.
 */
using System;
using Microsoft.Office.Interop.Word;
using System.Text;
using WelbeVan;
using Microsoft.Office.Core;
using static WelbeVan.Word2HTML;

namespace WelbeVan
{
	/// <summary>
	/// word to html的命令类
	/// </summary>
	public partial class Command
	{
		#region start
        /// <summary>
        /// 调用此函数启动命令.阻塞模型
        /// </summary>
        /// <param name="fileName">源文件word路径.包括文件名</param>
        /// <param name="tempPath">临时地址.包括最后分割斜杠.输出文件也在此路径下</param>
        /// <returns>返回1</returns>
        public int Start(string fileName, string tempPath, int levels, bool high_quality_images,int msoEncoding,bool openWord,string license,bool chm,bool isReg)
        {
            Config.FileName = fileName;
            // Only outline depths 1 to 9 are kept; anything else, such as 0, -1 or 12, stores 0.
            if ((levels > 0) && (levels <= 9))
            {
                Config.LayerCount = levels;
            }
            else
            {
                Config.LayerCount = 0;
            }
            // The tempPath argument is used only while Config.TempPath is still empty; once it is
            // set, later calls keep the earlier folder. A missing trailing backslash is added, so
            // temp becomes temp\, which lets the later doc.htm and doc.files names join onto it
            // correctly.
            if (Config.TempPath == "")
            {
                Config.TempPath = tempPath;
                //检查最后是否有斜杠。。没有酒添加
                if (Config.TempPath.EndsWith("\\") == false)
                {
                    Config.TempPath = Config.TempPath + "\\";
                }
            }
            if (System.IO.Directory.Exists(Config.TempPath) == false)
            {
                System.IO.Directory.CreateDirectory(Config.TempPath);
            }
            // The folder is created first so that it exists when SaveHTML.EmptyDirectory receives
            // it.
            Word2HTML.SaveHTML.EmptyDirectory(Config.TempPath);
            Config.High_quality_images = high_quality_images;
            Config.MsoEncoding = msoEncoding;
            Config.OpenWord = openWord;
            Config.CHM = chm;
            Chl myChl = new Chl(license);
            // IsReg ends true only when the license check reports IsSN and the caller also passes
            // isReg true; when IsSN is false, isReg is ignored.
            Config.IsReg = myChl.IsSN;
            if (Config.IsReg)
            {
                Config.IsReg = isReg;
            }
            return Start();
        }

        private int Start()
        {
            // Each progress message is followed by DoEvents, which processes pending Windows
            // messages so that handlers' UI updates appear. A half-second pause then blocks this
            // thread.
            OnLoading(new LoadingEventArgs("Please wait...", (int)WelbeVan.MsgID.Loading, null));
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(500);
            if (System.IO.Directory.Exists(Config.TempPath) == false)
            {
                System.IO.Directory.CreateDirectory(Config.TempPath);
            }
            System.Data.DataTable dt = null;
            try
            {
                //打开word
                if (Config.OpenWord)
                {
                    // Without this step the outline still reads doc.htm from the temp folder, so a
                    // file from an earlier conversion has to be there already.
                    WordOpen(Config.TempPath, Config.FileName);
                }

                OnLoading(new LoadingEventArgs("Analysis Outline...", (int)WelbeVan.MsgID.Outline, null));
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(500);
                dt = Word2HTML.Outline.CreateOutline(Config.TempPath + "doc.htm", this);
                Word2HTML.SaveHTML.Save(dt, this);
                OnLoading(new LoadingEventArgs("Completed.", (int)WelbeVan.MsgID.Complete, null));
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(500);
            }
            catch (System.Exception e)
            {
                // The error id comes from the exception's errorid entry: 401 from WordOpen, or 400
                // when none was set. If a handler cancels the error, Start still returns 1.
                OnError(new ErrorEventArgs(e.Message, (int)(e.Data["errorid"] ?? 400)));
            }

            return 1;
        }

		#region word
		private void WordOpen(string tempPath,string fileName)
		{
            ApplicationClass wordF = null;
			string htmlPath = tempPath+"doc.htm" ;
			// This value is passed unchanged as the last argument to ChangeDoc, and the encoding
			// ChangeDoc returns replaces it.
			MsoEncoding Encoding = (MsoEncoding)(-1);
			try
			{
				//加载
				wordF = new ApplicationClass();
				
				//设置模式
				Microsoft.Office.Interop.Word.DefaultWebOptions defWebOpti = wordF.DefaultWebOptions();
				
                if (defWebOpti != null) 
                {
                    defWebOpti.TargetBrowser = MsoTargetBrowser.msoTargetBrowserIE6;
                    defWebOpti.AllowPNG = true;
                    defWebOpti.OptimizeForBrowser = false;
                    defWebOpti.RelyOnVML = false;
                    defWebOpti.RelyOnCSS = true;
                    defWebOpti.SaveNewWebPagesAsWebArchives = false;
                    defWebOpti.OrganizeInFolder = true;
                    defWebOpti.UseLongFileNames = true;
                    defWebOpti.UpdateLinksOnSave = false;
                    defWebOpti.ScreenSize = MsoScreenSize.msoScreenSize800x600;
                    defWebOpti.PixelsPerInch = 96;
                    defWebOpti.AlwaysSaveInDefaultEncoding = false;
                }
		
				// Handlers get this options object after these settings and before the conversion,
				// so they can still change it. It is null if Word returned no options.
				OnWordOpened(new WordOpenedEventArgs(defWebOpti));

				//打开后分离出html
				Encoding = MSWord.ChangeDoc(wordF,fileName,htmlPath,WdSaveFormat.wdFormatHTML, (MsoEncoding)(-1));

				//创建接收图片的目录
				try
				{
					// A failure to create this folder is ignored and the conversion continues.
					System.IO.Directory.CreateDirectory(tempPath+"doc.files");
				}
				catch
				{
				}
				// The MsoEncoding returned by ChangeDoc is read as a code page. A WordEncoding
				// handler may swap in another Encoding, and whatever remains is stored as
				// Config.FileEncoding.
				WordEncodingEventArgs args = new WordEncodingEventArgs(System.Text.Encoding.GetEncoding((int)Encoding));
				OnWordEncoding(args);
				Config.FileEncoding = args.Encoding;
			}
			catch(System.Exception e)
			{
				// Only the message is kept. The id 401 lets Start report failures in this step
				// apart from others.
				System.Exception error = new System.Exception(e.Message);
			    error.Data["errorid"]=401;
				throw error;
			}
			finally
			{
				try
				{
					// Word is shut down on every path, and errors while quitting are swallowed so
					// that they cannot replace the result or the 401 error.
					if( wordF!=null ) 
					{ 
						object oMissing = System.Reflection.Missing.Value;
						((_Application)wordF.Application).Quit(ref oMissing,ref oMissing,ref oMissing);
                        wordF.Quit(ref oMissing, ref oMissing, ref oMissing);
					}
				}
				catch
				{
					;
				}
			}
		}
		#endregion

		#endregion
	}
}
