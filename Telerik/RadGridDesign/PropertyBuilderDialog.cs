/*
 * Shows a modal dialog for editing a grid's table views through four settings pages that share one
 * GridEditor. Each page sits at a fixed index in pages, and its title sits at the same index in
 * pageTitles, so a pageList index selects the page with that index. EditComponent lists the master
 * table view and its detail tables, then selects the first. That selection runs
 * tableViewCombo_SelectedIndexChanged, which builds options and loads every page. The editor's
 * dirty flag enables Apply and decides whether ApplyChanges saves the pages before another view or
 * the Data page's property grid takes over.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// The grid's property builder: the grid's table views (master and detail tables) to choose from
	/// and, for the chosen one, the Format, Paging, Data and Borders pages. Apply and OK write the
	/// pages to the table view, Cancel leaves it; choosing another table view first writes the
	/// changes made to the one left. It tells whether anything was written.
	/// </summary>
	internal class PropertyBuilderDialog : Form, IGridDesignSurface
	{
		private RadGrid grid;
		private GridDesigner designer;
		private DesignOptions options;
		private GridEditor editor;
		private bool applied;
		private PropertyGrid settingsPropertyGrid;
		private ArrayList tableViews = new ArrayList();
		/// <summary>
		/// AddPage fills the slots. The IDX constants must be distinct indexes from 0 to 3, because
		/// Refresh and ApplyChanges call every slot, and an empty slot throws a
		/// NullReferenceException.
		/// </summary>
		private GridSettingsPageBase[] pages = new GridSettingsPageBase[4];
		private string[] pageTitles = new string[4];

		private ComboBox tableViewCombo;
		private ListBox pageList;
		private Panel pageHost;
		private Button okButton;
		private Button cancelButton;
		private Button applyButton;

		public PropertyBuilderDialog()
		{
			editor = new GridEditor(this);
			editor.IsDirtyChanged += new EventHandler(editor_IsDirtyChanged);
			InitializeComponent();
			AddPage(BordersPropertyPage.IDX_FORMAT, "Format", new FormatEditorControl());
			AddPage(BordersPropertyPage.IDX_PAGING, "Paging", new PagingEditorControl());
			GridTableSettingsPageControl dataPage = new GridTableSettingsPageControl();
			settingsPropertyGrid = dataPage.SettingsPropertyGrid;
			settingsPropertyGrid.VisibleChanged += new EventHandler(settingsPropertyGrid_VisibleChanged);
			settingsPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(settingsPropertyGrid_PropertyValueChanged);
			AddPage(BordersPropertyPage.IDX_DATA, "Data", dataPage);
			AddPage(BordersPropertyPage.IDX_BORDERS, "Borders", new BordersEditorControl());
			// The titles are added only after every page is placed, so the list order matches the
			// pages array.
			pageList.Items.AddRange(pageTitles);
		}

		private void AddPage(int index, string title, GridSettingsPageBase page)
		{
			pages[index] = page;
			pageTitles[index] = title;
			page.GridEditor = editor;
			page.Visible = false;
			pageHost.Controls.Add(page);
		}

		public bool EditComponent(RadGrid grid, GridDesigner designer)
		{
			this.grid = grid;
			this.designer = designer;
			Text = "Property Builder - " + grid.ID;
			AddTableView(grid.MasterTableView, "MasterTableView");
			// Moving from no selection to index 0 raises tableViewCombo_SelectedIndexChanged,
			// which fills the pages before the dialog shows.
			tableViewCombo.SelectedIndex = 0;
			pageList.SelectedIndex = BordersPropertyPage.IDX_FORMAT;
			ShowDialog();
			// True when any ApplyChanges or property grid edit ran, even if Cancel closes the
			// dialog afterwards.
			return applied;
		}

		private void AddTableView(GridTableView tableView, string title)
		{
			tableViews.Add(tableView);
			tableViewCombo.Items.Add(title);
			foreach (GridTableView detailTable in tableView.DetailTables)
			{
				// The views are added depth first, in the same order as the combo items. For
				// example, a detail table with DataMember "Orders" under the master table is
				// titled "MasterTableView > Orders", and one with an empty DataMember is titled
				// "MasterTableView > DetailTable".
				AddTableView(detailTable, title + " > " + (detailTable.DataMember.Length > 0 ? detailTable.DataMember : "DetailTable"));
			}
		}

		#region IGridDesignSurface

		public RadGrid ActiveGrid
		{
			get
			{
				return grid;
			}
		}

		public GridDesigner Designer
		{
			get
			{
				return designer;
			}
		}

		public GridTableView TableView
		{
			get
			{
				// Valid only once an item is chosen. At index -1 the ArrayList lookup throws.
				return (GridTableView)tableViews[tableViewCombo.SelectedIndex];
			}
		}

		public DesignOptions Options
		{
			get
			{
				return options;
			}
		}

		// Fills the pages from the chosen table view (Control.Refresh, which repaints, is another member).
		void IGridDesignSurface.Refresh()
		{
			// The loads run between BeginUpdate and EndUpdate, and the dirty flag is cleared
			// afterwards, so filling the controls leaves nothing to apply.
			editor.BeginUpdate();
			foreach (GridSettingsPageBase page in pages)
			{
				page.LoadControl();
			}
			editor.EndUpdate();
			editor.IsDirty = false;
		}

		public void ApplyChanges()
		{
			foreach (GridSettingsPageBase page in pages)
			{
				page.SaveControl();
			}
			editor.IsDirty = false;
			applied = true;
		}

		public bool CanApply()
		{
			return editor.IsDirty;
		}

		#endregion

		private void tableViewCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (CanApply())
			{
				ApplyChanges();
			}
			// Options is replaced only after the pending changes are saved, so SaveControl still
			// writes to the view being left.
			options = new GridTableViewAdapter(TableView);
			((IGridDesignSurface)this).Refresh();
			// Only a property grid that already holds an object is pointed at the new view.
			if (settingsPropertyGrid.SelectedObject != null)
			{
				settingsPropertyGrid.SelectedObject = TableView;
			}
		}

		private void pageList_SelectedIndexChanged(object sender, EventArgs e)
		{
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i].Visible = (i == pageList.SelectedIndex);
			}
		}

		// The Data page's property grid (shown on the chosen table view) writes to the table view
		// itself: the pages' changes are written before it shows, and the pages are filled again after
		// each change made in it.
		private void settingsPropertyGrid_VisibleChanged(object sender, EventArgs e)
		{
			if (settingsPropertyGrid.Visible && CanApply())
			{
				ApplyChanges();
				// The property grid repaints so it shows the values just saved.
				settingsPropertyGrid.Refresh();
			}
		}

		private void settingsPropertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			applied = true;
			((IGridDesignSurface)this).Refresh();
		}

		private void editor_IsDirtyChanged(object sender, EventArgs e)
		{
			applyButton.Enabled = editor.IsDirty;
		}

		private void applyButton_Click(object sender, EventArgs e)
		{
			if (CanApply())
			{
				ApplyChanges();
			}
		}

		/// <summary>
		/// OK shares applyButton_Click, so pending changes are saved before its DialogResult closes
		/// the form. Cancel has no handler and saves nothing.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			Label tableViewLabel = new Label();
			tableViewLabel.Text = "&Table view:";
			tableViewLabel.Bounds = new Rectangle(8, 12, 120, 16);
			tableViewCombo = new ComboBox();
			tableViewCombo.Name = "tableViewCombo";
			tableViewCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			tableViewCombo.Bounds = new Rectangle(136, 8, 400, 21);
			tableViewCombo.SelectedIndexChanged += new EventHandler(tableViewCombo_SelectedIndexChanged);
			pageList = new ListBox();
			pageList.Name = "pageList";
			pageList.Bounds = new Rectangle(8, 40, 120, 385);
			pageList.SelectedIndexChanged += new EventHandler(pageList_SelectedIndexChanged);
			pageHost = new Panel();
			pageHost.Bounds = new Rectangle(136, 40, 520, 385);
			okButton = new Button();
			okButton.Name = "okButton";
			okButton.Text = "OK";
			okButton.Bounds = new Rectangle(416, 436, 76, 24);
			okButton.DialogResult = DialogResult.OK;
			okButton.Click += new EventHandler(applyButton_Click);
			cancelButton = new Button();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Cancel";
			cancelButton.Bounds = new Rectangle(498, 436, 76, 24);
			cancelButton.DialogResult = DialogResult.Cancel;
			applyButton = new Button();
			applyButton.Name = "applyButton";
			applyButton.Text = "&Apply";
			applyButton.Bounds = new Rectangle(580, 436, 76, 24);
			applyButton.Enabled = false;
			applyButton.Click += new EventHandler(applyButton_Click);
			Controls.AddRange(new Control[] { tableViewLabel, tableViewCombo, pageList, pageHost, okButton, cancelButton, applyButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(664, 468);
			Name = "PropertyBuilderDialog";
			ResumeLayout(false);
		}
	}
}
