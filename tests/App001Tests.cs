/*
 * Tests the menu page through WebPage. The first load shows an empty menu, the submit button and
 * an empty label. A click adds two items: one whose tooltip is rendered as a title, and one whose
 * tooltip the manager renders. A second click still keeps the first click's items, which the menu
 * holds in view state.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	[Collection("web")]
	public class App001Tests
	{
		private const string Path = "/AJAXEnabledWebApplication1/_Default.aspx";

		[Fact]
		public void PageOpensWithMenuButtonAndLabel()
		{
			string html = WebPage.Open(Path).Html;
			Assert.Contains("<ul id=\"RadMenu1\"", html);
			Assert.Matches("<input type=\"submit\" name=\"btnAjax\"", html);
			Assert.Contains("<span id=\"lblAjax\"></span>", html);
		}

		[Fact]
		public void ClickAddsItemsWithTooltipsAndFiresLabel()
		{
			WebPage page = WebPage.Open(Path).Click("btnAjax");
			Assert.Matches("<li [^>]*title=\"this tool tip should render without the tool tip manager\">test 1</li>", page.Html);
			// test2ID is a tooltip-manager target, so its li gets the client id and no title
			// attribute.
			Assert.Matches("<li id=\"RadMenu1_test2ID\" data-value=\"tst2\">test 2</li>", page.Html);
			Assert.Matches("data-target=\"RadMenu1_test2ID\"[^>]*>\\s*this one should render WITH the tooltip manager", page.Html);
			DateTime fired = DateTime.Parse(Regex.Match(page.Html, "Ajax Fired! ([^<]+)</span>").Groups[1].Value);
			// The label carries the server's time, so the range only needs to allow for slow runs.
			Assert.InRange(fired, DateTime.Now.AddMinutes(-2), DateTime.Now.AddMinutes(1));

			page = page.Click("btnAjax");
			Assert.Equal(2, Regex.Matches(page.Html, "title=\"this tool tip should render without the tool tip manager\">test 1</li>").Count);
			Assert.Equal(2, Regex.Matches(page.Html, "data-value=\"tst2\">test 2</li>").Count);
		}
	}
}
