/*
 * Tests the grid's client-state postbacks in two ways. WebPage posts to the sample page as the
 * grid's client script would, and each check reads the next page's html. Other tests build a grid
 * on a formless page, feed it from GroupingTests.Orders, render it, and call
 * GridClientStateHandler.ProcessPostData with hand-built form values.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.WebControls;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Tests in the same xUnit collection never run in parallel with each other.
	/// </summary>
	[Collection("web")]
	public class ClientStateTests
	{
		private const string Page002 = "/Grid3xNET1/WebForm1.aspx";

		private static string MasterTableId(WebPage page)
		{
			// The first table whose id starts with RadGrid1_ is taken as the master table; most
			// cases start their values with its id.
			return Regex.Match(page.Html, "<table id=\"(RadGrid1_[^\"]+)\"").Groups[1].Value;
		}

		// What the grid's client script posts: the grid as event target, the case as argument and
		// "case,values;" in the grid's PostDataValue field.
		private static WebPage Post(WebPage page, string caseName, string values)
		{
			// For example, Post(page, "ResizedGrid", "500px") posts RadGrid1PostDataValue
			// "ResizedGrid,500px;".
			return page.PostBack("RadGrid1", caseName, "RadGrid1PostDataValue", caseName + "," + values + ";");
		}

		[Fact]
		public void ClientStateCasesShowInTheNextPage()
		{
			WebPage page = WebPage.Open(Page002);
			string table = MasterTableId(page);

			// Each Post starts from the page the last one returned, so the width set here must
			// still show after the height post.
			page = Post(page, "ResizedGrid", "500px");
			page = Post(page, "ResizedGridHeight", "300px");
			Assert.Matches("<div id=\"RadGrid1\"[^>]*height:300px", page.Html);
			Assert.Matches("<div id=\"RadGrid1\"[^>]*width:500px", page.Html);

			// The fields are table id, index and size: column 2 is Company and row 1 is the first
			// data row.
			page = Post(page, "ResizedColumns", table + ",2,200px");
			page = Post(page, "ResizedRows", table + ",1,40px");
			Assert.Contains("<th style=\"width:200px;\">Company</th>", page.Html);
			Assert.Contains("<tr style=\"height:40px;\">", page.Html);

			// The client counts the rendered rows: header, BERGS, its hidden detail row, CASTE.
			page = Post(page, "HidedRows", table + ",3");
			// The first hidden row in the pattern is BERGS's empty detail row; the second is
			// CASTE.
			Assert.Matches("<tr style=\"display:none;\">\\s*</tr><tr style=\"display:none;\">\\s*<td><input[^>]*/></td><td>CASTE</td>", page.Html);

			// Column 4 is Country (column 0 is the expand column).
			page = Post(page, "HidedColumns", table + ",4");
			Assert.Matches("<th[^>]*display:none;?\"?>Country</th>", page.Html);

			// Grouping by column 4 puts Country into the group panel as item 0 and adds a header
			// row for each country.
			page = Post(page, "GroupByColumn", table + ",4");
			Assert.Matches("<span id=\"RadGrid1_GroupPanel_0\"[^>]*>Country</span>", page.Html);
			Assert.Contains(">Country: France</td>", page.Html);
			// Collapsing group row 1 hides the data row that follows the France header.
			page = Post(page, "CollapsedGroupRows", table + ",1");
			Assert.Matches("Country: France</td>\\s*</tr><tr style=\"display:none;\">\\s*<td><input[^>]*/></td><td>LUMIE</td>", page.Html);

			// Ungrouping names the group panel item, not the table.
			page = Post(page, "UnGroupByExpression", "RadGrid1_GroupPanel_0");
			Assert.DoesNotContain("RadGrid1_GroupPanel", page.Html);

			// Table row 1 is the first data item (row 0 is the header).
			page = Post(page, "SelectedRows", table + ",1");
			Assert.Contains("SelectedIndexes: \"0\"", page.Html);

			page = Post(page, "ActiveRow", table + ",2");
			// The active row's value comes back as posted, with the trailing ";".
			Assert.Contains("ActiveRowData: \"" + table + ",2;\"", page.Html);

			page = Post(page, "ScrolledControl", table + ",120,30");
			// The two numbers are the top offset, then the left one.
			Assert.Contains("ScrollTop: \"120\", ScrollLeft: \"30\"", page.Html);

			page = Post(page, "ExpandedRows", table + ",1");
			// Expanding data row 1 renders its detail table, whose columns include Order date.
			Assert.Contains(">Order date</th>", page.Html);

			// A detail table's cases: its rows are built again before the case looks at its columns.
			string detail = Regex.Match(page.Html, "<table id=\"(RadGrid1_MasterTableView_[^\"]+)\"").Groups[1].Value;
			page = Post(page, "HidedColumns", detail + ",3");
			Assert.Matches("<th[^>]*display:none;?\"?>Ship city</th>", page.Html);

			// One selection post for both tables keeps the rows of each.
			page = Post(page, "SelectedRows", table + ",1;SelectedRows," + detail + ",1");
			Assert.Contains("SelectedIndexes: \"0,0:0_0\"", page.Html);

			page = Post(page, "EditRow", table + ",3");
			// Row 3 goes into edit mode, which renders an Update button.
			Assert.Contains("value=\"Update\"", page.Html);

			page = Post(page, "ReorderedColumns", table + ",CustomerID,ContactName");
			Assert.Matches("<th>Contact</th>\\s*<th[^>]*>Company</th>\\s*<th>CustomerID</th>", page.Html);
		}

		[Fact]
		public void ExportsComeBackAsAttachments()
		{
			// Both exports are posted from this same page, not from the Excel response.
			WebPage page = WebPage.Open(Page002);
			string table = MasterTableId(page);

			WebPage excel = Post(page, "ExportToExcel", table + ",Customers");
			// The second field of the value, Customers, becomes the attachment's file name.
			Assert.StartsWith("application/vnd.ms-excel", excel.ContentType);
			Assert.Contains("attachment; filename=Customers.xls", excel.ContentDisposition);
			Assert.Contains("<th>Company</th>", excel.Html);

			WebPage word = Post(page, "ExportToWord", table + ",Customers");
			Assert.StartsWith("application/msword", word.ContentType);
			Assert.Contains("filename=Customers.doc", word.ContentDisposition);
		}

		/// <summary>
		/// Page.VerifyRenderingInServerForm throws when a control that needs a form renders outside
		/// one; the empty override lets the grid render on its own.
		/// </summary>
		private class FormlessPage : Page
		{
			public override void VerifyRenderingInServerForm(Control control)
			{
			}
		}

		private static RadGrid BoundGrid()
		{
			Page page = new FormlessPage();
			page.EnableEventValidation = false;
			RadGrid grid = new RadGrid();
			grid.ID = "G";
			page.Controls.Add(grid);
			// The grid calls NeedDataSource whenever it binds, so DataBind and Rebind both get a
			// fresh copy of the orders.
			grid.NeedDataSource += delegate { grid.DataSource = GroupingTests.Orders(); };
			return grid;
		}

		private static string Render(Control control)
		{
			StringWriter text = new StringWriter();
			control.RenderControl(new HtmlTextWriter(text));
			return text.ToString();
		}

		[Fact]
		public void DesignerSettingsAreRendered()
		{
			RadGrid grid = BoundGrid();
			GridTableView view = grid.MasterTableView;
			view.AllowPaging = true;
			view.PageSize = 2;
			view.PagerStyle.Mode = GridPagerMode.NextPrevAndNumeric;
			view.PagerStyle.Position = GridPagerPosition.TopAndBottom;
			view.PagerStyle.NextPageText = "Next";
			view.PagerStyle.PageButtonCount = 3;
			view.AllowSorting = true;
			view.AllowMultiColumnSorting = true;
			// Country is the first sort key, so the City header clicks add City as a second key
			// after it.
			view.SortExpressions.AddSortExpression(new GridSortExpression("Country", GridSortOrder.Ascending));
			view.ShowFooter = true;
			view.HeaderStyle.BackColor = Color.Navy;
			view.AlternatingItemStyle.BackColor = Color.Silver;
			view.CellPadding = 4;
			view.CellSpacing = 2;
			view.GridLines = GridLines.Horizontal;
			view.BorderColor = Color.Red;
			view.BorderWidth = Unit.Pixel(2);
			grid.DataBind();
			// Two clicks on the City header: ascending, then descending, after Country.
			view.GetItems(GridItemType.Header)[0].FireCommandEvent("Sort", "City");
			view.GetItems(GridItemType.Header)[0].FireCommandEvent("Sort", "City");

			string html = Render(grid);

			// GridLines.Horizontal renders as rules="rows".
			Assert.Matches("<table id=\"G_MasterTableView\" cellspacing=\"2\" cellpadding=\"4\" rules=\"rows\" style=\"border-color:Red;border-width:2px;", html);
			// Sorted by Country then City descending: Germany C6, C5 on page 1.
			Assert.Matches("<td>Germany</td><td>C6</td>[\\s\\S]*<td>Germany</td><td>C5</td>", html);
			Assert.Matches(">City</a> <span class=\"SortDesc\">", html);
			Assert.Matches("<tr style=\"background-color:Navy;\">", html);
			Assert.Matches("<tr style=\"background-color:Silver;\">", html);
			// 7 rows in pages of 2: buttons 1-3, then "..." to page 4; pager on top and bottom.
			Assert.Equal(2, Regex.Matches(html, "<span class=\"PagerCurrent\">1</span> <a[^>]*>2</a> <a[^>]*>3</a> <a[^>]*>...</a> <a[^>]*>Next</a>").Count);
			// 7 rows in pages of 2 gives 4 pages, the last holding one row.
			Assert.Equal(4, grid.PageCount);
			// Only page 1's two data rows carry C-numbered cells.
			Assert.Equal(2, Regex.Matches(html, "<td>C\\d</td>").Count);
			// ShowFooter adds a footer row with an empty cell for each of the three columns.
			Assert.Matches("<tr>\\s*<td></td><td></td><td></td>\\s*</tr>", html);
		}

		[Fact]
		public void PagingCasesStayWithinThePagesAndCustomPagingCountsVirtualItems()
		{
			RadGrid grid = BoundGrid();
			grid.MasterTableView.AllowPaging = true;
			grid.MasterTableView.PageSize = 3;
			grid.DataBind();
			GridClientStateHandler handler = new GridClientStateHandler(grid);
			// With 7 rows in pages of 3 there are pages 0 to 2, so four NextPage posts stop at
			// index 2, whose one row is C6.
			for (int i = 0; i < 4; i++)
			{
				handler.ProcessPostData("NextPage", new NameValueCollection());
			}
			Assert.Equal(2, grid.CurrentPageIndex);
			Assert.Contains("<td>C6</td>", Render(grid));

			// AJAX scrolling pages through the pager to the posted page; a control resize sizes grid and table.
			grid.MasterTableView.AllowControlResize = true;
			NameValueCollection form = new NameValueCollection();
			// One PostDataValue field holds both cases, separated by ";", and both calls below
			// read the same form.
			form["GPostDataValue"] = "AJAXScrolledControl,0,10,20,0;ResizedControl,G_MasterTableView,400px;";
			handler.ProcessPostData("AJAXScrolledControl", form);
			handler.ProcessPostData("ResizedControl", form);
			Assert.Equal(0, grid.CurrentPageIndex);
			string page = Render(grid);
			// Resizing the master table sizes the grid's outer div.
			Assert.Contains("<div id=\"G\" style=\"width:400px;\">", page);
			Assert.Contains("AJAXScrollTop: \"20\"", page);
			Assert.Contains("<td>C0</td>", page);

			grid.MasterTableView.AllowCustomPaging = true;
			grid.MasterTableView.VirtualItemCount = 30;
			grid.CurrentPageIndex = 2;
			grid.Rebind();
			// On page 2 the data source holds that page from its first row on: C0-C2 show, not C6-C8.
			Assert.Equal(10, grid.PageCount);
			string html = Render(grid);
			// Only PageSize rows of the source are shown: 3 cells, not all the orders.
			Assert.Equal(3, Regex.Matches(html, "<td>C\\d</td>").Count);
			Assert.Contains("<td>C0</td>", html);
			Assert.DoesNotContain("<td>C6</td>", html);
		}

		[Fact]
		public void GroupsChangingCanCancelTheGrouping()
		{
			RadGrid grid = BoundGrid();
			grid.DataBind();
			bool cancel = true;
			// The handler reads the captured cancel flag on each call, so it can block the first
			// post and let the second one through.
			grid.GroupsChanging += delegate(object sender, GridGroupsChangingEventArgs e) { e.Canceled = cancel; };
			NameValueCollection form = new NameValueCollection();
			form["GPostDataValue"] = "GroupByColumn,G_MasterTableView,0;";
			GridClientStateHandler handler = new GridClientStateHandler(grid);

			handler.ProcessPostData("GroupByColumn", form);
			// A canceled GroupsChanging leaves no group expression.
			Assert.Equal(0, grid.MasterTableView.GroupByExpressions.Count);

			cancel = false;
			handler.ProcessPostData("GroupByColumn", form);
			// Column 0 of this grid groups by Country, and the group header cell spans all three
			// columns.
			Assert.Contains("<td colspan=\"3\">Country: UK</td>", Render(grid));
		}
	}
}
