/*
 * Drives the example page with expandable customers, their orders and each order's details. It
 * posts the "+" buttons found by regex in the returned HTML and checks which nested scroll boxes
 * appear. The web tests share the "web" collection, so one WebHostFixture serves them and they do
 * not run in parallel with other tests in it. GridBindingTests runs without the server, binding
 * records where one lacks the bound field.
 */
using System.Text.RegularExpressions;
using Telerik.WebControls;
using Xunit;

namespace Tests
{
	/// <summary>Finds the controls the grid renders in its rows.</summary>
	internal static class GridHtml
	{
		/// <summary>The name of the submit button with the given caption in the innermost row holding a cell with cellText.</summary>
		public static string Button(WebPage page, string cellText, string caption)
		{
			// The body may not contain another <tr> or </tr>, so only the innermost row holding
			// the exact cell matches, not an outer row wrapping a nested table; with no match
			// row.Value is "".
			Match row = Regex.Match(page.Html, "<tr>(?:(?!<tr>|</tr>).)*<td>" + Regex.Escape(cellText) + "</td>(?:(?!<tr>|</tr>).)*</tr>", RegexOptions.Singleline);
			// Needs the name attribute just before the value with the caption, separated by one
			// space; when nothing matches it returns "".
			return Regex.Match(row.Value, "name=\"([^\"]+)\" value=\"" + Regex.Escape(caption) + "\"").Groups[1].Value;
		}

		/// <summary>The HTML of the 100px scrolling box (002's nested-view wrapper) holding the given text.</summary>
		public static string ScrollBoxWith(WebPage page, string text)
		{
			// The style text must match the rendered markup exactly, single quotes included.
			foreach (Match box in Regex.Matches(page.Html, "<div style='height: 100px; overflow: scroll;'><table.*?</table></div>", RegexOptions.Singleline))
			{
				if (box.Value.Contains(text))
				{
					return box.Value;
				}
			}
			return null;
		}
	}

	[Collection("web")]
	public class Grid002Tests
	{
		private const string Url = "/Grid3xNET1/WebForm1.aspx";

		private static WebPage Expand(WebPage page, string cellText)
		{
			// Posts the page's form as if the "+" button in the row holding cellText were clicked.
			return page.Click(GridHtml.Button(page, cellText, "+"));
		}

		[Fact]
		public void CustomersAreListed()
		{
			WebPage page = WebPage.Open(Url);
			Assert.Contains("<td>BERGS</td><td>Bergstrom Provisions</td>", page.Html);
			// Five "+" buttons, one per listed customer row.
			Assert.Equal(5, Regex.Matches(page.Html, "value=\"\\+\"").Count);
		}

		[Fact]
		public void ExpandingCustomerShowsItsOrdersInScrollingBox()
		{
			WebPage page = Expand(WebPage.Open(Url), "HARBR");
			string box = GridHtml.ScrollBoxWith(page, "<td>10340</td>");
			Assert.NotNull(box);
			Assert.Contains("<td>10352</td>", box);
			Assert.DoesNotContain("<td>10301</td>", page.Html);
		}

		[Fact]
		public void CustomerWithoutOrdersShowsEmptyDetailTable()
		{
			WebPage page = Expand(WebPage.Open(Url), "NORDW");
			string box = GridHtml.ScrollBoxWith(page, "<th>OrderID</th>");
			Assert.NotNull(box);
			// Only the header row is present, so the expanded customer has no order rows.
			Assert.Single(Regex.Matches(box, "<tr>"));
		}

		[Fact]
		public void ExpandedOrderShowsDetailsAndStaysExpandedOnNextPostBack()
		{
			// The second expand finds order 10340's row inside the box opened by the first.
			WebPage page = Expand(Expand(WebPage.Open(Url), "HARBR"), "10340");
			string details = GridHtml.ScrollBoxWith(page, "<th>ProductID</th>");
			Assert.Contains("<td>43</td><td>36.8</td><td>40</td>", details);
			// A postback for another customer still renders the details expanded before.
			page = Expand(page, "CASTE");
			Assert.Contains("<td>43</td><td>36.8</td><td>40</td>", page.Html);
			Assert.NotNull(GridHtml.ScrollBoxWith(page, "<td>10322</td>"));
		}
	}

	/// <summary>Binding records that lack a field the columns show.</summary>
	public class GridBindingTests
	{
		public class Customer
		{
			public string Name { get; set; }
		}

		public class Supplier
		{
			public string Company { get; set; }
		}

		/// <summary>
		/// One bound column on "Name" with autogeneration off, over a Customer that has Name and a
		/// Supplier that does not.
		/// </summary>
		private static RadGrid Grid(bool retrieveNullAsDBNull)
		{
			RadGrid grid = new RadGrid();
			GridBoundColumn column = new GridBoundColumn();
			column.DataField = "Name";
			grid.MasterTableView.Columns.Add(column);
			grid.MasterTableView.AutoGenerateColumns = false;
			grid.MasterTableView.RetrieveNullAsDBNull = retrieveNullAsDBNull;
			grid.DataSource = new object[] { new Customer { Name = "Ann" }, new Supplier { Company = "Acme" } };
			return grid;
		}

		[Fact]
		public void MissingFieldFailsUnlessRetrievedAsDBNull()
		{
			// Without RetrieveNullAsDBNull, the Supplier's missing Name makes DataBind throw.
			Assert.Throws<GridBindingException>(() => Grid(false).DataBind());
			RadGrid grid = Grid(true);
			grid.DataBind();
			Assert.Equal("Ann", grid.MasterTableView.Items[0]["Name"].Text);
			// With it, the missing field binds as an empty cell rendered "&nbsp;".
			Assert.Equal("&nbsp;", grid.MasterTableView.Items[1]["Name"].Text);
		}
	}
}
