/*
 * Tests the grid's design-time editors through a DesignSession rooted at the folder holding
 * RadGrid.slnx. Most tests build a FormScript of control steps before opening an editor, then read
 * the grid's properties to see what the editor committed. The property builder is driven through
 * OK, Cancel, Apply-then-Cancel and template mode, and the table view editor through page
 * switching. One test reads and clicks the skin drop-down from a timer, and one checks the
 * DataType converter of GridBoundColumn on its own.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DesignHost;
using Telerik.WebControls;
using Xunit;

namespace Tests
{
	// The grid's design-time editors in the example host, their modal forms driven by FormScript.
	public class DesignTimeTests
	{
		/// <summary>
		/// Climbs from the test binary's base directory until a folder holds RadGrid.slnx, so the
		/// session finds the solution root wherever the tests run from.
		/// </summary>
		private static DesignSession NewSession()
		{
			string folder = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(folder, "RadGrid.slnx")))
			{
				// BaseDirectory ends with a separator, and GetDirectoryName of "a/b/" is "a/b", so
				// without the trim the first step would not climb.
				folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
			}
			return new DesignSession(folder);
		}

		[Fact]
		public void PropertyBuilderOkWritesThePagesToTheChosenTableView()
		{
			DesignSession session = NewSession();
			// Steps run in order and the last one closes the form; choosing the detail table first
			// makes every later page edit that view instead of the master.
			FormScript user = new FormScript(new string[] { "tableViewCombo=MasterTableView > Orders", "stylesList=Header", "backColorEdit=#FF0000",
				"allowPagingCheck=true", "pageSizeEdit=25", "modeCombo=Page numbers", "showFooterCheck=true", "dataKeyFieldCombo=OrderID", "borderWidthEdit=3px", "okButton" });
			Assert.True(session.OpenComponentEditor(session.Grid));
			// Forms holds the captions of the forms the script drove, the first being the builder
			// titled with the grid's ID.
			Assert.Equal("Property Builder - RadGrid1", user.Forms[0]);

			GridTableView detail = session.DetailTable;
			Assert.Equal(25, detail.PageSize);
			// The combo's "Page numbers" entry is stored as NumericPages.
			Assert.Equal(GridPagerMode.NumericPages, detail.PagerStyle.Mode);
			Assert.True(detail.ShowFooter);
			Assert.Equal(new string[] { "OrderID" }, detail.DataKeyNames);
			Assert.Equal("3px", detail.BorderWidth.ToString());
			// Colors are compared as ARGB integers because a Color parsed from "#FF0000" and one
			// from FromArgb can differ as structs while holding the same value.
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), detail.HeaderStyle.BackColor.ToArgb());
			// The master view keeps page size 10 and no footer, so the edits reached only the
			// chosen detail view.
			Assert.Equal(10, session.Grid.MasterTableView.PageSize);
			Assert.False(session.Grid.MasterTableView.ShowFooter);
		}

		[Fact]
		public void PropertyBuilderCancelLeavesTheGrid()
		{
			DesignSession session = NewSession();
			string before = session.DescribeSettings();
			new FormScript(new string[] { "pageSizeEdit=40", "showFooterCheck=true", "borderWidthEdit=1px", "cancelButton" });
			// Cancel without a prior Apply commits nothing, and the call returns false.
			Assert.False(session.OpenComponentEditor(session.Grid));
			Assert.Equal(before, session.DescribeSettings());
		}

		[Fact]
		public void PropertyBuilderCancelAfterApplyKeepsTheAppliedAndTellsOfThem()
		{
			DesignSession session = NewSession();
			// Apply commits page size 40; the footer change made after it is dropped by Cancel.
			new FormScript(new string[] { "pageSizeEdit=40", "applyButton", "showFooterCheck=true", "cancelButton" });
			// The call still returns true because the earlier Apply changed the grid.
			Assert.True(session.OpenComponentEditor(session.Grid));
			Assert.Equal(40, session.Grid.MasterTableView.PageSize);
			Assert.False(session.Grid.MasterTableView.ShowFooter);
		}

		[Fact]
		public void PropertyBuilderInTemplateModeShowsTheRefusal()
		{
			DesignSession session = NewSession();
			// In template mode the builder does not open; the one form shown is a message
			// captioned "Property Builder", which Escape dismisses.
			session.EnterTemplateMode();
			FormScript user = new FormScript(new string[] { "Escape" });
			Assert.False(session.OpenComponentEditor(session.Grid));
			Assert.Equal(new object[] { "Property Builder" }, user.Forms.ToArray());
		}

		[Fact]
		public void TableViewComponentEditorPagesSave()
		{
			DesignSession session = NewSession();
			// The page left commits its changes, OK those of the page shown.
			new FormScript(new string[] { "stylesList=Header", "foreColorEdit=Blue", "selector=Paging", "pageSizeEdit=15", "selector=Borders", "borderWidthEdit=2px", "okButton" });
			GridTableView master = session.Grid.MasterTableView;
			Assert.True(session.OpenComponentEditor(master));
			// The edit box text "Blue" becomes the named color, so its Name reads back as "Blue".
			Assert.Equal("Blue", master.HeaderStyle.ForeColor.Name);
			Assert.Equal(15, master.PageSize);
			Assert.Equal("2px", master.BorderWidth.ToString());
		}

		[Fact]
		public void SkinEditorListsSkinsWithPreviewsAndClickSetsSkin()
		{
			DesignSession session = NewSession();
			string[] skins = null;
			int previews = 0;
			// What the drop-down lists is read before the user's click on Outlook.
			Timer look = new Timer();
			// A Windows Forms timer ticks only while a message loop runs, so it fires while
			// OpenSkinEditor is showing its drop-down.
			look.Interval = 20;
			look.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Name == "DropDown" && form.Visible)
					{
						// Stopping first keeps later ticks from reading the list again or queuing
						// a second script.
						look.Stop();
						ListView list = (ListView)form.Controls[0];
						skins = new string[] { list.Items[0].Text, list.Items[1].Text };
						previews = list.LargeImageList.Images.Count;
						// The click script is built only after the list was read, so the read sees
						// the drop-down before Outlook is chosen.
						new FormScript(new string[] { "ListView=Outlook", "Escape" });
					}
				}
			};
			look.Start();
			session.OpenSkinEditor();
			// The listing order is not asserted, hence the sort; if the drop-down never appeared,
			// skins is still null and Array.Sort throws.
			Array.Sort(skins);
			Assert.Equal(new string[] { "Default", "Outlook" }, skins);
			Assert.Equal(2, previews);
			Assert.Equal("Outlook", session.Grid.Skin);
		}

		[Fact]
		public void ColumnDataTypeOffersSupportedTypesByName()
		{
			TypeConverter converter = TypeDescriptor.GetProperties(typeof(GridBoundColumn))["DataType"].Converter;
			Assert.IsType<SupportedTypeConverter>(converter);
			Assert.True(converter.GetStandardValuesExclusive());
			// The standard values come as a collection, copied into an ArrayList to get an array
			// for Assert.Contains.
			Assert.Contains(typeof(DateTime), new System.Collections.ArrayList(converter.GetStandardValues()).ToArray());
			Assert.Equal(typeof(int), converter.ConvertFromInvariantString("System.Int32"));
			Assert.Equal("System.Guid", converter.ConvertToInvariantString(typeof(Guid)));
			// A name of no supported type is written to code as string, as ConvertFrom reads it.
			Assert.Equal(typeof(string), ((InstanceDescriptor)converter.ConvertTo("NoSuchType", typeof(InstanceDescriptor))).Invoke());
		}
	}
}
