using System;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>Order follows the pager-mode combo of the paging editor.</summary>
	public enum GridPagerMode
	{
		NextPrevButtons = 0,
		NumericPages = 1,
		NextPrevAndNumeric = 2
	}

	/// <summary>Order follows the pager-position combo of the paging editor.</summary>
	public enum GridPagerPosition
	{
		Bottom = 0,
		Top = 1,
		TopAndBottom = 2
	}

	public enum GridResetPageIndexAction
	{
		SetPageIndexToFirst = 0
	}

	/// <summary>Style and settings of a table view's pager rows.</summary>
	public class GridPagerStyle : TableItemStyle
	{
		private object Get(string key, object defaultValue)
		{
			object value = ViewState[key];
			return value == null ? defaultValue : value;
		}

		/// <summary>Copies the pager settings along with the style.</summary>
		public override void CopyFrom(Style s)
		{
			base.CopyFrom(s);
			GridPagerStyle pager = s as GridPagerStyle;
			if (pager != null)
			{
				foreach (string key in new string[] { "PagerVisible", "PagerMode", "PagerPosition", "NextPageText", "PrevPageText", "PageButtonCount" })
				{
					if (pager.ViewState[key] != null)
					{
						ViewState[key] = pager.ViewState[key];
					}
				}
			}
		}

		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Visible
		{
			get { return (bool)Get("PagerVisible", true); }
			set { ViewState["PagerVisible"] = value; }
		}

		[DefaultValue(GridPagerMode.NextPrevButtons), NotifyParentProperty(true)]
		public GridPagerMode Mode
		{
			get { return (GridPagerMode)Get("PagerMode", GridPagerMode.NextPrevButtons); }
			set { ViewState["PagerMode"] = value; }
		}

		[DefaultValue(GridPagerPosition.Bottom), NotifyParentProperty(true)]
		public GridPagerPosition Position
		{
			get { return (GridPagerPosition)Get("PagerPosition", GridPagerPosition.Bottom); }
			set { ViewState["PagerPosition"] = value; }
		}

		[DefaultValue("&gt;"), NotifyParentProperty(true)]
		public string NextPageText
		{
			get { return (string)Get("NextPageText", "&gt;"); }
			set { ViewState["NextPageText"] = value; }
		}

		[DefaultValue("&lt;"), NotifyParentProperty(true)]
		public string PrevPageText
		{
			get { return (string)Get("PrevPageText", "&lt;"); }
			set { ViewState["PrevPageText"] = value; }
		}

		[DefaultValue(10), NotifyParentProperty(true)]
		public int PageButtonCount
		{
			get { return (int)Get("PageButtonCount", 10); }
			set { ViewState["PageButtonCount"] = value; }
		}
	}

	/// <summary>
	/// Paging arithmetic over a data view: the table view copies its paging settings in before
	/// binding; the view's row count (or VirtualItemCount with custom paging) gives the pages.
	/// </summary>
	internal class GridPagingManager
	{
		private GridDataSourceView _view;
		private GridDataSourceBase _source;

		private int _currentPageIndex;

		internal GridPagingManager(GridDataSourceView owner)
		{
			_view = owner;
		}

		internal GridPagingManager(GridDataSourceBase owner)
		{
			_source = owner;
		}

		private GridResetPageIndexAction ResetAction
		{
			get { return _view != null ? _view.CurrentResetPageIndexAction : _source.CurrentResetPageIndexAction; }
		}

		public bool AllowPaging { get; set; }

		public bool AllowCustomPaging { get; set; }

		public int PageSize { get; set; }

		public int VirtualItemCount { get; set; }

		/// <summary>Rows the view holds.</summary>
		private int ViewCount
		{
			get { return _view != null ? _view.DataSourceCount : _source.DataSourceCount; }
		}

		/// <summary>Rows of the whole data source (custom paging: the virtual count).</summary>
		public int DataSourceCount
		{
			get
			{
				return AllowCustomPaging ? VirtualItemCount : ViewCount;
			}
		}

		public bool IsPaged
		{
			get { return AllowPaging && PageSize > 0; }
		}

		public int PageCount
		{
			get
			{
				if (!IsPaged)
				{
					return 1;
				}
				return Math.Max(1, (DataSourceCount + PageSize - 1) / PageSize);
			}
		}

		/// <summary>An index past the last page (the data shrank) is reset as the view says.</summary>
		public int CurrentPageIndex
		{
			get
			{
				if (_currentPageIndex >= PageCount || _currentPageIndex < 0)
				{
					switch (ResetAction)
					{
						case GridResetPageIndexAction.SetPageIndexToFirst:
							_currentPageIndex = 0;
							break;
					}
				}
				return _currentPageIndex;
			}
			set { _currentPageIndex = value; }
		}

		/// <summary>Index of the page's first row in the (sorted) data source; custom paging
		/// hands over only the page's rows, so it starts at 0.</summary>
		public int FirstIndexInPage
		{
			get { return IsPaged && !AllowCustomPaging ? CurrentPageIndex * PageSize : 0; }
		}

		/// <summary>Index of the page's last row, -1 for an empty source.</summary>
		public int LastIndexInPage
		{
			get
			{
				if (!IsPaged)
				{
					return ViewCount - 1;
				}
				return Math.Min(FirstIndexInPage + PageSize, ViewCount) - 1;
			}
		}
	}
}
