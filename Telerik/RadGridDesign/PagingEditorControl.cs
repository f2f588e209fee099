/*
 * Edits the paging settings of the grid editor's design options. LoadControl copies the paging
 * flags, page size and pager style into the check boxes, combos and numeric boxes, and SaveControl
 * writes them back. Each change handler returns at once while the editor is populating. Otherwise
 * it marks the editor dirty, and where the change affects which fields are enabled, it calls
 * UpdateState. UpdateState reads only the controls, never the settings, so the enabled fields
 * follow unsaved edits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	[ToolboxItem(false)]
	internal class PagingEditorControl : GridSettingsPageBase, IGridSettingsPage
	{
		public PagingEditorControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public override void LoadControl()
		{
			DesignOptions data = GridEditor.Settings;

			GridPagerStyle pager = data.PagerStyle;
			allowPagingCheck.Checked = data.AllowPaging;
			allowCustomPagingCheck.Checked = data.AllowCustomPaging;
			pageSizeEdit.Text = data.PageSize.ToString();

			visibleCheck.Checked = pager.Visible;
			// The combo indexes are cast straight to and from the enum values, so item order must
			// match GridPagerMode and GridPagerPosition.
			modeCombo.SelectedIndex = (int) pager.Mode;
			posCombo.SelectedIndex = (int) pager.Position;
			nextPageTextEdit.Text = pager.NextPageText;
			prevPageTextEdit.Text = pager.PrevPageText;
			pageButtonCountEdit.Text = pager.PageButtonCount.ToString();

			// This runs after every field is filled, since enabling depends on the check boxes,
			// the page size text and the mode.
			UpdateState();
		}

		public override void SaveControl()
		{
			DesignOptions data = GridEditor.Settings;
			GridPagerStyle pager = data.PagerStyle;

			data.AllowPaging = allowPagingCheck.Checked;
			data.AllowCustomPaging = allowCustomPagingCheck.Checked;
			try
			{
				int ps = 10;
				string value = pageSizeEdit.Text.Trim();
			
				// Empty text saves the default of 10. Text that fails to parse leaves the setting
				// unchanged and resets the box from it.
				if (value.Length > 0)
					ps = Int32.Parse(value, CultureInfo.InvariantCulture);
			
				// The assignment sits inside the try, so an exception it raises also resets the
				// box from the stored value.
				data.PageSize = ps;
			}
			catch (Exception)
			{
				pageSizeEdit.Text = data.PageSize.ToString();
			}

			pager.Visible = visibleCheck.Checked;
			pager.Mode = (GridPagerMode) modeCombo.SelectedIndex;
			pager.Position = (GridPagerPosition) posCombo.SelectedIndex;
			pager.NextPageText = nextPageTextEdit.Text;
			pager.PrevPageText = prevPageTextEdit.Text;
			try
			{
				// Same rule as the page size. Empty text saves 10, and text that fails to parse
				// leaves PageButtonCount unchanged and resets the box. For example, "99999999999"
				// overflows Int32, the OverflowException is caught, and the old count returns to
				// the box.
				int bc = 10;
				string value = pageButtonCountEdit.Text.Trim();
				if (value.Length > 0)
					bc = Int32.Parse(value, CultureInfo.InvariantCulture);

				pager.PageButtonCount = bc;
			}
			catch (Exception)
			{
				pageButtonCountEdit.Text = pager.PageButtonCount.ToString();
			}
		}

		private void UpdateState()
		{
			// A cleared box also leaves 0 here, so while the box is empty the navigation fields
			// are disabled, even though SaveControl would store 10 for it.
			int pageSize = 0;
			string value = pageSizeEdit.Text.Trim();
			if (value.Length > 0)
			{
				try
				{
					pageSize = Int32.Parse(value, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
				}
			}

			bool pagingChecked = allowPagingCheck.Checked;
			// A page size of 0, or text that fails to parse, counts as paging off when enabling
			// the navigation fields.
			bool allowPaging = pagingChecked && pageSize != 0;
			bool visible = visibleCheck.Checked;
			// Indexes 0 and 2 follow the modeCombo item order. Both show Next and Previous
			// captions, while indexes 1 and 2 use the button count.
			bool nextPrevMode = modeCombo.SelectedIndex == 0 || 
				modeCombo.SelectedIndex == 2;

			// The custom paging check box and the page size box follow only the check box and not
			// the parsed size, so a size of 0 can still be edited back. For example, with paging
			// checked and size "0", these two stay enabled and every navigation field is disabled.
			allowCustomPagingCheck.Enabled = pagingChecked;
			pageSizeEdit.Enabled = pagingChecked;
			// The navigation fields are nested. Visibility needs paging, position and mode also
			// need visibility, and the caption and count boxes need a matching mode as well.
			visibleCheck.Enabled = allowPaging;
			posCombo.Enabled = allowPaging && visible;
			modeCombo.Enabled = allowPaging && visible;
			nextPageTextEdit.Enabled = allowPaging && visible && nextPrevMode;
			prevPageTextEdit.Enabled = allowPaging && visible && nextPrevMode;
			pageButtonCountEdit.Enabled = allowPaging && visible && modeCombo.SelectedIndex != 0;
		}

		private void allowPagingCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			// This is skipped while the editor fills the controls, so loading settings does not
			// mark the page dirty.
			if (GridEditor.IsPopulating())
				return;

			GridEditor.SetDirty();
			UpdateState();
		}

		/// <summary>
		/// No field's enabling depends on custom paging, so this handler skips UpdateState.
		/// </summary>
		private void allowCustomPagingCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (GridEditor.IsPopulating())
				return;

			GridEditor.SetDirty();
		}

		private void visibleCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			if (GridEditor.IsPopulating())
				return;

			GridEditor.SetDirty();
			UpdateState();
		}

		private void pagerOption_Changed(object sender, EventArgs e)
		{
			if (GridEditor.IsPopulating())
				return;

			GridEditor.SetDirty();
			// Only the mode changes which fields are enabled. Other pager options just mark the
			// page dirty.
			if (sender == modeCombo)
				UpdateState();
		}

		/// <summary>
		/// The page size feeds allowPaging in UpdateState, so typing "0" disables the navigation
		/// fields at once.
		/// </summary>
		private void pageSizeEdit_TextChanged(object sender, System.EventArgs e)
		{
			if (GridEditor.IsPopulating())
				return;

			GridEditor.SetDirty();
			UpdateState();
		}

		/// <summary>
		/// Both numeric boxes accept typed digits and control characters only. The position and
		/// mode combos and the caption and count boxes all share pagerOption_Changed.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new SectionLabel();
			this.allowPagingCheck = new CheckBox();
			this.allowCustomPagingCheck = new CheckBox();
			this.label2 = new Label();
			this.pageSizeEdit = new NumericTextBox();
			this.label3 = new Label();
			this.label4 = new SectionLabel();
			this.visibleCheck = new CheckBox();
			this.label5 = new Label();
			this.posCombo = new ComboBox();
			this.label6 = new Label();
			this.modeCombo = new ComboBox();
			this.label7 = new Label();
			this.nextPageTextEdit = new TextBox();
			this.label8 = new Label();
			this.prevPageTextEdit = new TextBox();
			this.label9 = new Label();
			this.pageButtonCountEdit = new NumericTextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 4);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(500, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Paging";
			// 
			// allowPagingCheck
			// 
			this.allowPagingCheck.FlatStyle = FlatStyle.System;
			this.allowPagingCheck.Location = new System.Drawing.Point(12, 24);
			this.allowPagingCheck.Name = "allowPagingCheck";
			this.allowPagingCheck.Size = new System.Drawing.Size(180, 16);
			this.allowPagingCheck.TabIndex = 1;
			this.allowPagingCheck.Text = "A&llow paging";
			this.allowPagingCheck.CheckedChanged += new System.EventHandler(this.allowPagingCheck_CheckedChanged);
			// 
			// allowCustomPagingCheck
			// 
			this.allowCustomPagingCheck.FlatStyle = FlatStyle.System;
			this.allowCustomPagingCheck.Location = new System.Drawing.Point(220, 24);
			this.allowCustomPagingCheck.Name = "allowCustomPagingCheck";
			this.allowCustomPagingCheck.Size = new System.Drawing.Size(180, 16);
			this.allowCustomPagingCheck.TabIndex = 2;
			this.allowCustomPagingCheck.Text = "Allow &custom paging";
			this.allowCustomPagingCheck.CheckedChanged += new System.EventHandler(this.allowCustomPagingCheck_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 14);
			this.label2.TabIndex = 3;
			this.label2.Text = "Page &size:";
			// 
			// pageSizeEdit
			// 
			this.pageSizeEdit.AllowDecimal = false;
			this.pageSizeEdit.AllowNegative = false;
			this.pageSizeEdit.Location = new System.Drawing.Point(112, 46);
			this.pageSizeEdit.Name = "pageSizeEdit";
			this.pageSizeEdit.Size = new System.Drawing.Size(40, 20);
			this.pageSizeEdit.TabIndex = 4;
			this.pageSizeEdit.Text = "";
			this.pageSizeEdit.TextChanged += new System.EventHandler(this.pageSizeEdit_TextChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(158, 50);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 14);
			this.label3.TabIndex = 5;
			this.label3.Text = "rows";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(4, 78);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(500, 14);
			this.label4.TabIndex = 6;
			this.label4.Text = "Page navigation";
			// 
			// visibleCheck
			// 
			this.visibleCheck.FlatStyle = FlatStyle.System;
			this.visibleCheck.Location = new System.Drawing.Point(12, 100);
			this.visibleCheck.Name = "visibleCheck";
			this.visibleCheck.Size = new System.Drawing.Size(260, 16);
			this.visibleCheck.TabIndex = 7;
			this.visibleCheck.Text = "S&how navigation buttons";
			this.visibleCheck.CheckedChanged += new System.EventHandler(this.visibleCheck_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(12, 122);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(150, 14);
			this.label5.TabIndex = 8;
			this.label5.Text = "&Position:";
			// 
			// posCombo
			// 
			this.posCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.posCombo.Items.AddRange(new object[] {
				"Bottom",
				"Top",
				"Top and bottom"});
			this.posCombo.Location = new System.Drawing.Point(12, 138);
			this.posCombo.Name = "posCombo";
			this.posCombo.Size = new System.Drawing.Size(144, 21);
			this.posCombo.TabIndex = 9;
			this.posCombo.SelectedIndexChanged += new System.EventHandler(this.pagerOption_Changed);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(12, 166);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(150, 14);
			this.label6.TabIndex = 10;
			this.label6.Text = "&Mode:";
			// 
			// modeCombo
			// 
			this.modeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.modeCombo.Items.AddRange(new object[] {
				"Next, Previous buttons",
				"Page numbers",
				"Next, Previous and Pages"});
			this.modeCombo.Location = new System.Drawing.Point(12, 182);
			this.modeCombo.Name = "modeCombo";
			this.modeCombo.Size = new System.Drawing.Size(144, 21);
			this.modeCombo.TabIndex = 11;
			this.modeCombo.SelectedIndexChanged += new System.EventHandler(this.pagerOption_Changed);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(12, 210);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(200, 14);
			this.label7.TabIndex = 12;
			this.label7.Text = "&Next page button text:";
			// 
			// nextPageTextEdit
			// 
			this.nextPageTextEdit.Location = new System.Drawing.Point(12, 226);
			this.nextPageTextEdit.Name = "nextPageTextEdit";
			this.nextPageTextEdit.Size = new System.Drawing.Size(144, 20);
			this.nextPageTextEdit.TabIndex = 13;
			this.nextPageTextEdit.Text = "";
			this.nextPageTextEdit.TextChanged += new System.EventHandler(this.pagerOption_Changed);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(220, 210);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(200, 14);
			this.label8.TabIndex = 14;
			this.label8.Text = "P&revious page button text:";
			// 
			// prevPageTextEdit
			// 
			this.prevPageTextEdit.Location = new System.Drawing.Point(216, 226);
			this.prevPageTextEdit.Name = "prevPageTextEdit";
			this.prevPageTextEdit.Size = new System.Drawing.Size(140, 20);
			this.prevPageTextEdit.TabIndex = 15;
			this.prevPageTextEdit.Text = "";
			this.prevPageTextEdit.TextChanged += new System.EventHandler(this.pagerOption_Changed);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(12, 254);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(200, 14);
			this.label9.TabIndex = 16;
			this.label9.Text = "N&umeric buttons:";
			// 
			// pageButtonCountEdit
			// 
			this.pageButtonCountEdit.AllowDecimal = false;
			this.pageButtonCountEdit.AllowNegative = false;
			this.pageButtonCountEdit.Location = new System.Drawing.Point(12, 270);
			this.pageButtonCountEdit.Name = "pageButtonCountEdit";
			this.pageButtonCountEdit.Size = new System.Drawing.Size(40, 20);
			this.pageButtonCountEdit.TabIndex = 17;
			this.pageButtonCountEdit.Text = "";
			this.pageButtonCountEdit.TextChanged += new System.EventHandler(this.pagerOption_Changed);
			// 
			// PagingEditorControl
			// 
			this.Controls.Add(this.pageButtonCountEdit);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.prevPageTextEdit);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.nextPageTextEdit);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.modeCombo);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.posCombo);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.visibleCheck);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.pageSizeEdit);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.allowCustomPagingCheck);
			this.Controls.Add(this.allowPagingCheck);
			this.Controls.Add(this.label1);
			this.Name = "GridPagingPageControl";
			this.Size = new System.Drawing.Size(520, 385);
			this.ResumeLayout(false);
		}

		private NumericTextBox pageButtonCountEdit;
		private NumericTextBox pageSizeEdit;
		private CheckBox allowCustomPagingCheck;
		private CheckBox allowPagingCheck;
		private ComboBox posCombo;
		private TextBox nextPageTextEdit;
		private TextBox prevPageTextEdit;
		private CheckBox visibleCheck;
		private Label label9;
		private Label label8;
		private Label label7;
		private Label label6;
		private Label label5;
		private ComboBox modeCombo;
		private SectionLabel label4;
		private Label label3;
		private SectionLabel label1;
		private Label label2;

		private System.ComponentModel.Container components = null;
	}
}
