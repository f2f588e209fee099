using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// Paging (pager rows, Page command), sorting (header links, Sort command), column order and
	/// the export of a table view.
	/// </summary>
	public partial class GridTableView
	{
		private GridPagerStyle _pagerStyle;
		private GridSortExpressionCollection _sortExpressions;

		public bool AllowPaging
		{
			get { return (bool)Setting("AllowPaging", false); }
			set { ViewState["AllowPaging"] = value; }
		}

		/// <summary>The data source holds only the current page's rows; VirtualItemCount is the total.</summary>
		public bool AllowCustomPaging
		{
			get { return (bool)Setting("AllowCustomPaging", false); }
			set { ViewState["AllowCustomPaging"] = value; }
		}

		public int VirtualItemCount
		{
			get { return (int)Setting("VirtualItemCount", 0); }
			set { ViewState["VirtualItemCount"] = value; }
		}

		public int PageSize
		{
			get { return (int)Setting("PageSize", 10); }
			set { ViewState["PageSize"] = value; }
		}

		[Browsable(false)]
		public int CurrentPageIndex
		{
			get { return (int)Setting("CurrentPageIndex", 0); }
			set { ViewState["CurrentPageIndex"] = value; }
		}

		/// <summary>Pages of the last binding.</summary>
		[Browsable(false)]
		public int PageCount
		{
			get { return (int)Setting("_PageCount", 1); }
		}

		public bool AllowSorting
		{
			get { return (bool)Setting("AllowSorting", false); }
			set { ViewState["AllowSorting"] = value; }
		}

		public bool AllowMultiColumnSorting
		{
			get { return (bool)Setting("AllowMultiColumnSorting", false); }
			set { ViewState["AllowMultiColumnSorting"] = value; }
		}

		public bool AllowControlResize
		{
			get { return (bool)Setting("AllowControlResize", false); }
			set { ViewState["AllowControlResize"] = value; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridPagerStyle PagerStyle
		{
			get
			{
				if (_pagerStyle == null)
				{
					_pagerStyle = new GridPagerStyle();
				}
				return _pagerStyle;
			}
		}

		[Browsable(false)]
		public GridSortExpressionCollection SortExpressions
		{
			get
			{
				if (_sortExpressions == null)
				{
					_sortExpressions = new GridSortExpressionCollection();
					_sortExpressions.LoadState(ViewState["SortExpressions"]);
				}
				return _sortExpressions;
			}
		}

		/// <summary>The sort and group-by expressions go into view state as they are now.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (_sortExpressions != null)
			{
				ViewState["SortExpressions"] = _sortExpressions.SaveState();
			}
			if (_groupByExpressions != null)
			{
				ViewState["GroupByExpressions"] = _groupByExpressions.SaveState();
			}
		}

		/// <summary>Hands the paging, sorting and grouping settings to the data view before its rows are read.</summary>
		internal void PrepareDataSourceView(GridDataSourceView view)
		{
			GridPagingManager paging = view.Paging;
			paging.AllowPaging = AllowPaging;
			paging.AllowCustomPaging = AllowCustomPaging;
			paging.PageSize = PageSize;
			paging.VirtualItemCount = VirtualItemCount;
			paging.CurrentPageIndex = CurrentPageIndex;
			view.SetSortExpressions(SortExpressions);
			view.SetGroupByExpressions(GroupByExpressions);
			CurrentPageIndex = paging.CurrentPageIndex;
			ViewState["_PageCount"] = paging.PageCount;
		}

		/// <summary>Built-in Page and Sort commands of this view's pager and header.</summary>
		internal void ExecutePagingSortingCommand(GridCommandEventArgs e)
		{
			if (e.CommandName == "Page")
			{
				string argument = (string)e.CommandArgument;
				switch (argument)
				{
					case "Next":
						CurrentPageIndex = Math.Min(CurrentPageIndex + 1, PageCount - 1);
						break;
					case "Prev":
						CurrentPageIndex = Math.Max(CurrentPageIndex - 1, 0);
						break;
					default:
						CurrentPageIndex = int.Parse(argument) - 1;
						break;
				}
			}
			else
			{
				SortExpressions.ChangeSortOrder((string)e.CommandArgument, AllowMultiColumnSorting);
			}
			SetRebindReason(IsDetailTable ? GridRebindReason.PostBackEvent | GridRebindReason.DetailTableBinding : GridRebindReason.PostBackEvent);
			InternalRebind();
		}

		/// <summary>Header texts of sortable bound columns become Sort links with the current order marked.</summary>
		private void InitializeSortingHeader(GridHeaderItem header)
		{
			if (!AllowSorting)
			{
				return;
			}
			for (int i = 0; i < _renderColumns.Length; i++)
			{
				GridBoundColumn column = _renderColumns[i] as GridBoundColumn;
				if (column == null || column.SortExpression == "")
				{
					continue;
				}
				TableCell cell = header.Cells[i];
				LinkButton link = new LinkButton();
				link.Text = column.HeaderText;
				link.CommandName = "Sort";
				link.CommandArgument = column.SortExpression;
				link.CausesValidation = false;
				cell.Controls.Add(link);
				GridSortExpression sort = SortExpressions[column.SortExpression];
				if (sort != null && sort.SortOrder != GridSortOrder.None)
				{
					bool ascending = sort.SortOrder == GridSortOrder.Ascending;
					cell.Controls.Add(new LiteralControl(ascending ? " <span class=\"SortAsc\">&#9650;</span>" : " <span class=\"SortDesc\">&#9660;</span>"));
				}
			}
		}

		/// <summary>
		/// The pager row at the top or bottom: always made when paging (AJAX scrolling pages through
		/// it), shown as PagerStyle says.
		/// </summary>
		private void CreatePagerItem(GridTable table, bool top)
		{
			if (!AllowPaging)
			{
				return;
			}
			GridPagerItem pager = new GridPagerItem(this, CurrentPageIndex, PageCount);
			GridPagerPosition position = PagerStyle.Position;
			pager.Display = PagerStyle.Visible && (position == GridPagerPosition.TopAndBottom || (position == GridPagerPosition.Top) == top);
			pager.MergeStyle(PagerStyle);
			AddItem(table, pager);
		}

		/// <summary>
		/// Exchanges two columns (by unique name); the order is kept for later bindings and the
		/// view is bound again so its rows follow it.
		/// </summary>
		public void SwapColumns(string firstColumnName, string secondColumnName)
		{
			string[] order = new string[_renderColumns.Length];
			int first = -1;
			int second = -1;
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = _renderColumns[i].UniqueName;
				if (order[i] == firstColumnName)
				{
					first = i;
				}
				if (order[i] == secondColumnName)
				{
					second = i;
				}
			}
			if (first == -1 || second == -1)
			{
				return;
			}
			order[first] = secondColumnName;
			order[second] = firstColumnName;
			ViewState["_ColumnOrder"] = order;
			Rebind();
		}

		/// <summary>Puts the render columns in the order SwapColumns left.</summary>
		private void ApplyColumnOrder()
		{
			string[] order = (string[])ViewState["_ColumnOrder"];
			if (order == null)
			{
				return;
			}
			ArrayList columns = new ArrayList(_renderColumns);
			int next = 0;
			foreach (string name in order)
			{
				for (int i = next; i < columns.Count; i++)
				{
					if (((GridColumn)columns[i]).UniqueName == name)
					{
						object column = columns[i];
						columns.RemoveAt(i);
						columns.Insert(next++, column);
						break;
					}
				}
			}
			_renderColumns = (GridColumn[])columns.ToArray(typeof(GridColumn));
		}

		public void ExportToExcel(string fileName)
		{
			Export(fileName + ".xls", "application/vnd.ms-excel");
		}

		public void ExportToWord(string fileName)
		{
			Export(fileName + ".doc", "application/msword");
		}

		/// <summary>The header and data rows (their displayed columns' text) as an HTML table attachment.</summary>
		private void Export(string fileName, string contentType)
		{
			StringWriter text = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(text);
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			foreach (GridItem item in ExtractTable().Rows)
			{
				bool header = item is GridHeaderItem;
				if (!(header || item is GridDataItem) || !item.Display)
				{
					continue;
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				for (int i = 0; i < _renderColumns.Length; i++)
				{
					if (!_renderColumns[i].Display || _renderColumns[i] is GridExpandColumn)
					{
						continue;
					}
					writer.RenderBeginTag(header ? HtmlTextWriterTag.Th : HtmlTextWriterTag.Td);
					writer.Write(header ? HttpUtility.HtmlEncode(_renderColumns[i].HeaderText) : item.Cells[i].Text);
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();

			HttpResponse response = Page.Response;
			response.Clear();
			response.ContentType = contentType;
			response.AddHeader("Content-Disposition", "attachment; filename=" + fileName);
			response.Write(text.ToString());
			response.End();
		}
	}

	/// <summary>
	/// A pager row: previous/next links and/or page numbers (PageButtonCount of them around the
	/// current page), raising the Page command with "Prev", "Next" or the page number.
	/// </summary>
	public class GridPagerItem : GridItem
	{
		public GridPagerItem(GridTableView ownerTableView, int pageIndex, int pageCount)
			: base(ownerTableView, -1, GridItemType.Pager)
		{
			TableCell cell = AddSpanningCell();
			GridPagerStyle style = ownerTableView.PagerStyle;
			bool nextPrev = style.Mode != GridPagerMode.NumericPages;
			if (nextPrev)
			{
				AddLink(cell, style.PrevPageText, "Prev", pageIndex > 0);
			}
			if (style.Mode != GridPagerMode.NextPrevButtons)
			{
				int first = (pageIndex / style.PageButtonCount) * style.PageButtonCount;
				int last = Math.Min(first + style.PageButtonCount, pageCount) - 1;
				if (first > 0)
				{
					AddLink(cell, "...", first.ToString(), true);
				}
				for (int i = first; i <= last; i++)
				{
					AddLink(cell, (i + 1).ToString(), (i + 1).ToString(), i != pageIndex);
				}
				if (last < pageCount - 1)
				{
					AddLink(cell, "...", (last + 2).ToString(), true);
				}
			}
			if (nextPrev)
			{
				AddLink(cell, style.NextPageText, "Next", pageIndex < pageCount - 1);
			}
		}

		private static void AddLink(TableCell cell, string text, string argument, bool enabled)
		{
			if (!enabled)
			{
				cell.Controls.Add(new LiteralControl("<span class=\"PagerCurrent\">" + text + "</span> "));
				return;
			}
			LinkButton link = new LinkButton();
			link.Text = text;
			link.CommandName = "Page";
			link.CommandArgument = argument;
			link.CausesValidation = false;
			cell.Controls.Add(link);
			cell.Controls.Add(new LiteralControl(" "));
		}
	}
}
