/*
 * Tests the page whose grid edits rows in a user control: listing, edit with the row's values,
 * empty insert, and an upload form that replaces the edit form until closed. Controls are located
 * by regex on the returned HTML and posted through WebPage, using the shared "web" fixture.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	[Collection("web")]
	public class Grid003Tests
	{
		private const string Url = "/GridUserControlEditFormCS/WebForm1.aspx";

		/// <summary>
		/// Matches the full posted name ending in EditFormControl$id, whatever naming-container
		/// prefix comes before it; returns "" when absent.
		/// </summary>
		private static string FormButton(WebPage page, string id)
		{
			return Regex.Match(page.Html, "name=\"([^\"]*EditFormControl\\$" + id + ")\"").Groups[1].Value;
		}

		private static string Select(WebPage page)
		{
			// The markup of the ddlTOC drop-down from its opening tag to the first </select>, or
			// "" if there is none.
			return Regex.Match(page.Html, "<select[^>]*ddlTOC.*?</select>", RegexOptions.Singleline).Value;
		}

		[Fact]
		public void EmployeesAreListed()
		{
			WebPage page = WebPage.Open(Url);
			Assert.Contains("<td>3</td><td>Mrs.</td><td>Maria</td><td>Lindqvist</td>", page.Html);
			Assert.Contains("value=\"Add new record\"", page.Html);
		}

		[Fact]
		public void EditShowsUserControlWithRowValuesAndCancelOrUpdateCloseIt()
		{
			WebPage list = WebPage.Open(Url);
			// The innermost row with a cell exactly "3" is the one whose Edit button is clicked.
			WebPage edit = list.Click(GridHtml.Button(list, "3", "Edit"));
			Assert.Matches("value=\"Lindqvist\" name=\"[^\"]*EditFormControl\\$TextBox7\"", edit.Html);
			// "Textbox5" is matched with the lower-case b the control's name has.
			Assert.Matches("value=\"USA\" name=\"[^\"]*EditFormControl\\$Textbox5\"", edit.Html);
			Assert.Contains("<option selected=\"selected\" value=\"Mrs.\">", Select(edit));
			// Both clicks post from the same edit page, since Click returns a new page and leaves
			// edit unchanged.
			Assert.DoesNotContain("EditFormControl", edit.Click(FormButton(edit, "btnCancel")).Html);
			Assert.DoesNotContain("EditFormControl", edit.Click(FormButton(edit, "btnUpdate")).Html);
		}

		[Fact]
		public void AddNewRecordShowsEmptyUserControl()
		{
			WebPage list = WebPage.Open(Url);
			// The Add new record button sits outside any data row, so it is found by caption
			// alone.
			WebPage insert = list.Click(Regex.Match(list.Html, "name=\"([^\"]+)\" value=\"Add new record\"").Groups[1].Value);
			Assert.Matches("<input type=\"text\" name=\"[^\"]*EditFormControl\\$TextBox7\"", insert.Html);
			Assert.Contains("value=\"Dr.\"", Select(insert));
			// No option is selected in insert mode; a post of this form would send the first
			// option's value.
			Assert.DoesNotContain("selected", Select(insert));
			Assert.DoesNotContain("EditFormControl", insert.Click(FormButton(insert, "btnUpdate")).Html);
		}

		[Fact]
		public void UploadFileReplacesEditFormUntilClose()
		{
			WebPage list = WebPage.Open(Url);
			WebPage upload = list.Click(GridHtml.Button(list, "2", "UploadFile"));
			Assert.Contains("type=\"file\"", upload.Html);
			Assert.Contains("value=\"Upload file\"", upload.Html);
			Assert.DoesNotContain("EditFormControl", upload.Html);
			// Close is found by its caption, as the upload form's button is not in a row either.
			WebPage closed = upload.Click(Regex.Match(upload.Html, "name=\"([^\"]+)\" value=\"Close\"").Groups[1].Value);
			Assert.DoesNotContain("type=\"file\"", closed.Html);
			// Editing after Close shows the normal edit form with the row's title selected and no
			// file input.
			WebPage edit = closed.Click(GridHtml.Button(closed, "2", "Edit"));
			Assert.Contains("<option selected=\"selected\" value=\"Mr.\">", Select(edit));
			Assert.DoesNotContain("type=\"file\"", edit.Html);
		}
	}
}
