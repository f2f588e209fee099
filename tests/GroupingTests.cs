/*
 * Tests grouping, client-state merging and sort cycling without a web server. Orders builds a
 * seven-row table that Group passes through a GridGroupByProcessor with one Country grouping and
 * several aggregates, either for a page range or without paging. The other two tests call
 * GridClientStateHandler.MergeClientValues and GridSortExpressionCollection.ChangeSortOrder
 * directly.
 */
using System;
using System.Collections;
using System.Data;
using Telerik.WebControls;
using Xunit;

namespace Tests
{
	public class GroupingTests
	{
		// UK has three rows (one Freight DBNull, skipped by Min and Max), USA two, Germany two, in this order.
		internal static DataTable Orders()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Country", typeof(string));
			table.Columns.Add("City", typeof(string));
			table.Columns.Add("Freight", typeof(decimal));
			string[] countries = { "UK", "UK", "UK", "USA", "USA", "Germany", "Germany" };
			// Row i gets City "C" + i and Freight i + 1, except row 1 with DBNull: UK 1, null, 3;
			// USA 4, 5; Germany 6, 7.
			for (int i = 0; i < countries.Length; i++)
			{
				table.Rows.Add(countries[i], "C" + i, i == 1 ? (object)DBNull.Value : (decimal)(i + 1));
			}
			return table;
		}

		/// <summary>
		/// first and last are row indexes bounding the page; they matter only when allowPaging is
		/// true.
		/// </summary>
		private static DataTable Group(int first, int last, bool allowPaging)
		{
			GridGroupByExpressionCollection expressions = new GridGroupByExpressionCollection();
			GridGroupByExpression expression = new GridGroupByExpression();
			((ArrayList)expression.GroupByFields).Add(new GridGroupByField("Country", null, GridAggregateFunction.None));
			ArrayList select = (ArrayList)expression.SelectFields;
			select.Add(new GridGroupByField("Country", null, GridAggregateFunction.None));
			select.Add(new GridGroupByField("Freight", "Total", GridAggregateFunction.Sum));
			select.Add(new GridGroupByField("City", "Cities", GridAggregateFunction.Count));
			select.Add(new GridGroupByField("Freight", "Lo", GridAggregateFunction.Min));
			select.Add(new GridGroupByField("Freight", "Hi", GridAggregateFunction.Max));
			select.Add(new GridGroupByField("City", "FirstCity", GridAggregateFunction.First));
			expressions.Add(expression);
			// With no sort expressions, the tests expect groups in the order their countries first
			// appear.
			GridGroupByProcessor processor = new GridGroupByProcessor(expressions, new GridSortExpressionCollection());
			processor.Process(Orders(), "", first, last, allowPaging);
			return processor.GroupedTable;
		}

		[Fact]
		public void GroupsCutByThePageAreMarkedAndAggregateTheWholeGroup()
		{
			// The page holds rows 2 and 3: the last UK row and the first USA row.
			DataTable groups = Group(2, 3, true);

			// Germany has no row on the page, so only UK and USA groups exist.
			Assert.Equal(2, groups.Rows.Count);
			DataRow uk = groups.Rows[0];
			Assert.Equal("UK", uk["Country"]);
			// Total 4 = 1 + 3 with the DBNull skipped, while Cities counts all three UK rows
			// because City is never null.
			Assert.Equal(4m, uk["Total"]);
			Assert.Equal(3, Convert.ToInt32(uk["Cities"]));
			Assert.Equal(1m, uk["Lo"]);
			Assert.Equal(3m, uk["Hi"]);
			Assert.Equal("C0", uk["FirstCity"]);
			GridSplitGroup ukSplit = (GridSplitGroup)uk["SplitGroup"];
			// Continued marks a group begun on an earlier page: one of UK's three rows is on this
			// page.
			Assert.Equal(GridGroupSplitMode.Continued, ukSplit.Mode);
			Assert.Equal(1, ukSplit.ActualItemCount);
			Assert.Equal(3, ukSplit.GroupItemsCount);

			GridSplitGroup usaSplit = (GridSplitGroup)groups.Rows[1]["SplitGroup"];
			// Continues marks a group going on past the page: one of USA's two rows is shown, yet
			// Total 9 = 4 + 5 covers both.
			Assert.Equal(GridGroupSplitMode.Continues, usaSplit.Mode);
			Assert.Equal(1, usaSplit.ActualItemCount);
			Assert.Equal(2, usaSplit.GroupItemsCount);
			Assert.Equal(9m, groups.Rows[1]["Total"]);
		}

		[Fact]
		public void WithoutPagingEveryGroupIsWhole()
		{
			DataTable groups = Group(0, 0, false);

			Assert.Equal(3, groups.Rows.Count);
			foreach (DataRow group in groups.Rows)
			{
				// Unsplit groups leave SplitGroup as DBNull.
				Assert.Equal(DBNull.Value, group["SplitGroup"]);
			}
			// Germany is third: 6 + 7 = 13.
			Assert.Equal(13m, groups.Rows[2]["Total"]);
		}

		[Fact]
		public void MergeClientValuesKeepsOnlyTheNamedCase()
		{
			GridClientStateHandler handler = new GridClientStateHandler(null);

			// Entries end in ';' and start with a name; each entry named ResizedColumns keeps the
			// text after its name and comma, in order, with its ';'.
			string merged = handler.MergeClientValues("ResizedColumns", "ResizedColumns,T,1,50px;HidedColumns,T,2;ResizedColumns,T,3,20px;");

			Assert.Equal("T,1,50px;T,3,20px;", merged);
			// No entry named EditRow yields an empty string.
			Assert.Equal("", handler.MergeClientValues("EditRow", "HidedColumns,T,2;"));
		}

		[Fact]
		public void HeaderClicksCycleTheSortOrder()
		{
			GridSortExpressionCollection sort = new GridSortExpressionCollection();
			// A new field is appended ASC, a second click on it turns it DESC in place, and a
			// third removes it.
			sort.ChangeSortOrder("Country", true);
			sort.ChangeSortOrder("City", true);
			sort.ChangeSortOrder("Country", true);
			Assert.Equal("[Country] DESC, [City] ASC", sort.GetSortString());

			sort.ChangeSortOrder("Country", true);
			Assert.Equal("[City] ASC", sort.GetSortString());

			// With false the clicked field replaces all others, so City is dropped.
			sort.ChangeSortOrder("Freight", false);
			Assert.Equal("[Freight] ASC", sort.GetSortString());
		}
	}
}
