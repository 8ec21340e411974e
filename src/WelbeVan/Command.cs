/*
 * Declares the event-argument types and events through which a Command reports progress and lets
 * its host steer the conversion. Each event keeps its handlers in a private delegate field behind
 * custom add and remove accessors. A virtual On method calls them synchronously, and only when at
 * least one handler is attached. Most argument properties are settable, so a handler changes the
 * outcome by writing back to the object it receives, such as a new encoding or a cleared page
 * flag. OnError can end the process, and OnPageing always follows the page handlers with a Loading
 * message.
 */
using System;
using Microsoft.Office.Interop.Word;
using System.Text;


namespace WelbeVan
{
	public partial class Command
	{
		#region 自定义类委托
		/// <summary>
		/// Carries progress messages to the host. MsgID holds a WelbeVan.MsgID value cast to int,
		/// and Args is null except for per-page messages, which carry the page's DataItem.
		/// </summary>
		public class LoadingEventArgs:System.EventArgs
		{
			#region 属性
			string _msg="";
			int _msgid = 0;
			bool _cancel = false;
			object _args = null;
			public LoadingEventArgs(string msg,int msgid,object args)
			{
				_msg = msg;
				_msgid = msgid;
				_args = args;
				_cancel = false;
			}
			public string Msg
			{
				set{ _msg =value; }
				get{ return _msg; }
			}
			public int MsgID
			{
				set{ _msgid =value; }
				get{ return _msgid; }
			}
			public object Args
			{
				set{ _args =value; }
				get{ return _args; }
			}

			/// <summary>
			/// The constructor resets this to false and handlers may set it, but OnLoading does not
			/// read it back.
			/// </summary>
			public bool Cancel
			{
				set{ _cancel = value; }
				get{ return _cancel; }
			}
		
			#endregion
		}
	
		#endregion 

		#region 自定义错误处理委托
		/// <summary>
		/// Handlers set Cancel to stop OnError from ending the process. ErrorId comes from the
		/// errorid entry of the caught exception: 401 for a failed Word step, or 400 by default.
		/// </summary>
		public class ErrorEventArgs:System.EventArgs
		{
			#region 属性
			string _msg="";
			int _errorid = 0;
			bool _cancel = false;
			public ErrorEventArgs(string msg,int errorId)
			{
				_msg = msg;
				_errorid = errorId;
				_cancel = false;
			}
			public string Msg
			{
				set{ _msg =value; }
				get{ return _msg; }
			}
			public int ErrorId
			{
				set{ _errorid =value; }
				get{ return _errorid; }
			}
			public bool Cancel
			{
				set{ _cancel = value; }
				get{ return _cancel; }
			}
			#endregion
		}	
		#endregion


		#region 自定义链接委托
		/// <summary>
		/// Gives handlers the page HTML as read-only, with the row wrapped in a new DataItem that a
		/// handler may replace through the DataItem setter.
		/// </summary>
		public class AnchorEventArgs:System.EventArgs
		{
			#region 属性

			WelbeVan.DataItem _dataItem;
			private string _page="";
			private bool _cancel = false;
			public AnchorEventArgs(string pageHtml,System.Data.DataRow dataItem)
			{
				this._page = pageHtml;
				this._dataItem = new WelbeVan.DataItem(dataItem);
			}

			public WelbeVan.DataItem DataItem
			{
				set{ _dataItem =value; }
				get{ return _dataItem; }
			}

			public string PageHtml
			{
				get{ return _page; }
			}
			public bool Cancel
			{
				set{ _cancel = value; }
				get{ return _cancel; }
			}
			#endregion
		}
		
		#endregion

		#region 自定义开始分页委托
		/// <summary>
		/// Carries only the outline count at the start of paging; handlers may overwrite it.
		/// </summary>
		public class PageBeginEventArgs:System.EventArgs
		{
			int _outlineCount;
			public PageBeginEventArgs(int outlineCount)
			{
				this._outlineCount = outlineCount;
			}
			public int OutlineCount
			{
				set{ _outlineCount = value; }
				get{ return _outlineCount; }
			}
		}

		/// <summary>
		/// 自定义分页委托
		/// </summary>
		public class PageingEventArgs:System.EventArgs
		{
			private DataItem _dataItem;
			private int _outlineCount;
			private string _page="";
			/// <summary>
			/// Every option flag starts true and Cancel starts false, so each option stays on
			/// unless a handler clears it.
			/// </summary>
			private bool _crossHyperlink = true;
			private bool _clearTableContents = true;
			private bool _filterHTML = true;
			private bool _analysisEmptyContents = true;
			private bool _cancel = false;
			private bool _high_quality_images = true;
			private bool _original_image_size = true;

			/// <summary>
			/// Each construction wraps the row in a new DataItem, and OnPageing reads that item's
			/// FileName for its progress message.
			/// </summary>
			public PageingEventArgs(int outlineCount,string pageHtml,System.Data.DataRow dataItem)
			{
				this._outlineCount = outlineCount;
				this._page = pageHtml;
				this._dataItem = new WelbeVan.DataItem(dataItem);
			}
			public int OutlineCount
			{
				set{ _outlineCount = value; }
				get{ return _outlineCount; }
			}
			/// <summary>
			/// Settable so that a handler can return rewritten page HTML in place of the original.
			/// </summary>
			public string PageHtml
			{
				set{ _page = value; }
				get{ return _page; }
			}
			public bool CrossHyperlink
			{
				set{ _crossHyperlink = value; }
				get{ return _crossHyperlink; }
			}
			public bool ClearTableContents
			{
				set{ _clearTableContents = value; }
				get{ return _clearTableContents; }
			}
			public bool High_quality_images
			{
				get
				{
					return _high_quality_images;
				}
				set
				{
					_high_quality_images = value;
				}
			}
			public bool Original_image_size
			{
                get
                {
                    return _original_image_size;
                }
                set
                {
                    _original_image_size = value;
                }
			}
			public bool FilterHTML
			{
				set{ _filterHTML = value; }
				get{ return _filterHTML; }
			}
			public bool AnalysisEmptyContents
			{
				set{ _analysisEmptyContents = value; }
				get{ return _analysisEmptyContents; }
			}
		
			public bool Cancel
			{
				set{ _cancel = value; }
				get{ return _cancel; }
			}
			public WelbeVan.DataItem DataItem
			{
				set{ _dataItem = value; }
				get{ return _dataItem; }
			}
		}
		#endregion

		#region 自定义分页委托
		/// <summary>
		/// Mirrors PageBeginEventArgs for the end of paging and holds the same kind of count.
		/// </summary>
		public class PageEndEventArgs:System.EventArgs
		{
			int _outlineCount;
			public PageEndEventArgs(int outlineCount)
			{
				this._outlineCount = outlineCount;
			}
			public int OutlineCount
			{
				set{ _outlineCount = value; }
				get{ return _outlineCount; }
			}
		}
		#endregion

		#region 自定义html过滤委托



		/// <summary>
		/// Html is writable so that a handler can return filtered markup, while the FilterHtmlType
		/// given at construction stays fixed.
		/// </summary>
		public class FilterHtmlEventArgs:System.EventArgs
		{
			#region 属性
			private FilterHtmlType _filterHtmlType;
			string _html="";
			bool _cancel = false;
			public FilterHtmlEventArgs(string html,FilterHtmlType fht)
			{
				_html = html;
				_cancel = false;
				_filterHtmlType =fht;
			}
			public string Html
			{
				set{ _html =value; }
				get{ return _html; }
			}
			public bool Cancel
			{
				set{ _cancel = value; }
				get{ return _cancel; }
			}

			/// <summary>
			/// Read-only, so a handler sees which kind of filtering is requested but cannot change
			/// it.
			/// </summary>
			public FilterHtmlType FilterHtmlType
			{
				get{ return _filterHtmlType; }
			}

			#endregion
		}	
		#endregion
		
		#region 自定义结束委托
		/// <summary>
		/// Bundles four settable tables: config, section, header and outline. Each starts as
		/// whatever the caller passes, null included.
		/// </summary>
		public class CompletedEventArgs:System.EventArgs
		{
			#region 属性
			System.Data.DataTable _config = null;
			private System.Data.DataTable _section = null;
			private System.Data.DataTable _header = null;
			private System.Data.DataTable _outline = null;
			bool _cancel = false;
			public CompletedEventArgs(System.Data.DataTable config,System.Data.DataTable section,System.Data.DataTable header,System.Data.DataTable outline)
			{
				_config = config;
				_section = section;
				_header = header;
				_outline = outline;
			}

			/// <summary>
			/// This property holds a DataTable and is separate from the static Config settings that
			/// Start fills.
			/// </summary>
			public System.Data.DataTable Config
			{
				set{ _config =value; }
				get{ return _config; }
			}
			public System.Data.DataTable Section
			{
				set{ _section =value; }
				get{ return _section; }
			}
			public System.Data.DataTable Header
			{
				set{ _header =value; }
				get{ return _header; }
			}
			public System.Data.DataTable Outline
			{
				set{ _outline =value; }
				get{ return _outline; }
			}
			public bool Cancel
			{
				set{ _cancel = value; }
				get{ return _cancel; }
			}
			#endregion
		}
		#endregion

		#region 自定义word打开委托
		/// <summary>
		/// The options object may be null when Word supplied none. WordOpen raises this event
		/// before converting, so changes made here still apply.
		/// </summary>
		public class WordOpenedEventArgs:System.EventArgs
		{
			private DefaultWebOptions _defaultWebOptions;
			public WordOpenedEventArgs(DefaultWebOptions defaultWebOptions)
			{
				_defaultWebOptions = defaultWebOptions;
			}
			public DefaultWebOptions DefaultWebOptions
			{
				set{ _defaultWebOptions =value; }
				get{ return _defaultWebOptions; }
			}
		}
		#endregion
	
		#region 自定义编码读取委托
		/// <summary>
		/// A handler that assigns Encoding changes Config.FileEncoding, because WordOpen stores the
		/// value left here after the event.
		/// </summary>
		public class WordEncodingEventArgs:System.EventArgs
		{
			private Encoding _encoding;
			public WordEncodingEventArgs(Encoding encoding)
			{
				_encoding = encoding;
			}
			public Encoding Encoding
			{
				set{ _encoding =value; }
				get{ return _encoding; }
			}
		}
		#endregion


		#region 载入处理

		/// <summary>
		/// The custom accessors store handlers in _loading, which OnLoading checks for null before
		/// invoking.
		/// </summary>
		public delegate void LoadingEventHandler(object sender,LoadingEventArgs e);
		private LoadingEventHandler _loading;
		public event LoadingEventHandler Loading
		{
			add { _loading += value; }
			remove { _loading -= value; }
		}

		/// <summary>
		/// Handlers run on the caller's thread before this returns, so Start's DoEvents and pause
		/// happen only after they finish.
		/// </summary>
		public virtual void OnLoading(LoadingEventArgs e)
		{
			if (_loading != null) _loading(this, e);
		}
		#endregion

		#region 错误事件

		/// <summary>
		/// Handlers registered here run before OnError decides whether to exit.
		/// </summary>
		public delegate void ErrorEventHandler(object sender,ErrorEventArgs e);
		private ErrorEventHandler _error;
		public event ErrorEventHandler Error
		{
			add { _error += value; }
			remove { _error -= value; }
		}

		/// <summary>
		/// Unless a handler sets Cancel, the message is written to the console and the process
		/// exits with code 0, so Start never returns. For example, a handler that sets Cancel true
		/// lets Start finish and return 1.
		/// </summary>
		public virtual void OnError(ErrorEventArgs e)
		{
			if (_error != null) _error(this, e);
			if(!e.Cancel)
			{
				System.Console.WriteLine(e.Msg);
				System.Environment.Exit(0);
			}
		}
		#endregion
		
		#region 异常调整事件
		public delegate void AnchorEventHandler(object sender,AnchorEventArgs e);
		private AnchorEventHandler _anchorEventHandler;
		public event AnchorEventHandler Anchor
		{
			add { _anchorEventHandler += value; }
			remove { _anchorEventHandler -= value; }
		}

		/// <summary>
		/// Same forwarding pattern as the other events: nothing happens when no handler is
		/// attached.
		/// </summary>
		public virtual void OnAnchor(AnchorEventArgs e)
		{
			if (_anchorEventHandler != null) _anchorEventHandler(this, e);
		}
		#endregion

		#region 分页事件
		public delegate void PageBeginEventHandler(object sender,PageBeginEventArgs e);
		private PageBeginEventHandler _pageBegin;
		public event PageBeginEventHandler PageBegin
		{
			add { _pageBegin += value; }
			remove { _pageBegin -= value; }
		}

		public virtual void OnPageBegin(PageBeginEventArgs e)
		{
			if (_pageBegin != null) _pageBegin(this, e);
		}


		public delegate void PageingEventHandler(object sender,PageingEventArgs e);
		private PageingEventHandler _pageing;
		public event PageingEventHandler Pageing
		{
			add { _pageing += value; }
			remove { _pageing -= value; }
		}

		/// <summary>
		/// The Loading message with MsgID PageCompleted is raised even without Pageing handlers. It
		/// reads e.DataItem after they run, so any DataItem a handler assigned is the one reported.
		/// </summary>
		public virtual void OnPageing(PageingEventArgs e)
		{
			if (_pageing != null) 
				_pageing(this, e);
			OnLoading(new  LoadingEventArgs(string.Format("Page Optimization {0}",e.DataItem.FileName),(int)WelbeVan.MsgID.PageCompleted,e.DataItem));
		}

		public delegate void PageEndEventHandler(object sender,PageEndEventArgs e);
		private PageEndEventHandler _pageEnd;
		public event PageEndEventHandler PageEnd
		{
			add { _pageEnd += value; }
			remove { _pageEnd -= value; }
		}

		public virtual void OnPageEnd(PageEndEventArgs e)
		{
			if (_pageEnd != null) _pageEnd(this, e);
		}
		#endregion
		
		#region 数据过滤公开处理函数
		public delegate void FilterHtmlEventHandler(object sender,FilterHtmlEventArgs e);
		private FilterHtmlEventHandler _filterHtml;
		public event FilterHtmlEventHandler FilterHtml
		{
			add { _filterHtml += value; }
			remove { _filterHtml -= value; }
		}

		/// <summary>
		/// Handlers edit e.Html in place, and the caller reads the result back from the same
		/// object.
		/// </summary>
		public virtual void OnFilterHtml(FilterHtmlEventArgs e)
		{
			if (_filterHtml != null) _filterHtml(this, e);
		}
		#endregion

		#region 完成事件
		public delegate void CompletedEventHandler(object sender,CompletedEventArgs e);
		private CompletedEventHandler _completed;
		public event CompletedEventHandler Completed
		{
			add { _completed += value; }
			remove { _completed -= value; }
		}

		/// <summary>
		/// Raised with the four result tables; Cancel is not read here.
		/// </summary>
		public virtual void OnCompleted(CompletedEventArgs e)
		{
			if (_completed != null) _completed(this, e);
		}
		#endregion

		#region Word开始事件
		public delegate void WordOpenedEventHandler(object sender,WordOpenedEventArgs e);
		private WordOpenedEventHandler _wordOpened;
		public event WordOpenedEventHandler WordOpened
		{
			add { _wordOpened += value; }
			remove { _wordOpened -= value; }
		}

		public virtual void OnWordOpened(WordOpenedEventArgs e)
		{
			if (_wordOpened != null) _wordOpened(this, e);
		}
		#endregion
		
		#region 编码读取事件
		public delegate void WordEncodingEventHandler(object sender,WordEncodingEventArgs e);
		private WordEncodingEventHandler _wordEncoding;
		public event WordEncodingEventHandler WordEncoding
		{
			add { _wordEncoding += value; }
			remove { _wordEncoding -= value; }
		}

		/// <summary>
		/// Called by WordOpen, which reads e.Encoding only after this returns, so the last
		/// handler's assignment wins.
		/// </summary>
		public virtual void OnWordEncoding(WordEncodingEventArgs e)
		{
			if (_wordEncoding != null) _wordEncoding(this, e);
		}
		#endregion
	}
}
