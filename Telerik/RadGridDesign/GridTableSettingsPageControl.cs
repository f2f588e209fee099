/*
 * Keeps a grid designer settings page in sync with the editable grid settings. LoadControl reads
 * those settings into the check boxes. It finds the named data source component in the design
 * container, wraps it, and fills the data member and key name combo boxes from the wrapper.
 * SaveControl writes the page back. The data member is written only when a combo box change set
 * the shared comboBoxesChanged flag, and in that case the designer is notified. Every change
 * handler returns early while the editor is updating, so refilling lists in code does not mark the
 * page dirty. A link swaps in a property grid bound to the underlying grid instance, and hiding
 * that grid reloads the page.
 */
namespace Telerik.RadGridDesign
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Web.UI;
    using System.Collections;
    using System.Drawing;
    
    
    using Telerik.WebControls;
    
    using EnvDTE;

    [ToolboxItem(false)]
    internal class GridTableSettingsPageControl : GridSettingsPageBase, IGridSettingsPage
    {
        private CheckBox allowSortingCheck;
        private Label columnInfoLabel;
        /// <summary>
        /// Wrapper built in LoadControl and null before it runs; UpdateComboBoxSelectability checks
        /// for null so both combos start disabled.
        /// </summary>
        private PropertyPageBase.EnumerableDataSource dataSource;
        private SelectionComboBox dataMemberCombo;
        private SelectionComboBox dataKeyFieldCombo;
        /// <summary>
        /// Set by data member text or index changes and by key name text changes, cleared only in
        /// the Load handler; SaveControl touches DataMember and notifies the designer only when it
        /// is true.
        /// </summary>
        private bool comboBoxesChanged;
        private CheckBox showFooterCheck;
        private CheckBox showHeaderCheck;
        private GroupLabel label1;
        private Label label3;
        private GroupLabel label5;
        private GroupLabel label6;
        private Label label4;
        private CheckBox allowMultiColumnSortingCheck;
        private GroupLabel groupLabel1;
        private CheckBox allowFilteringCheck;
        private System.Windows.Forms.LinkLabel btnTogglePropertyGrid;
        public PropertyGrid SettingsPropertyGrid;
        private System.ComponentModel.Container components = null;
        
        public GridTableSettingsPageControl()
        {
            this.InitializeComponent();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Check boxes and key names are written on every save; the data member branch runs only
        /// after a combo change.
        /// </summary>
        public override void SaveControl()
        {
            GridSettings editable = GridEditor.GridEditable;
            editable.ShowHeader = this.showHeaderCheck.Checked;
            editable.ShowFooter = this.showFooterCheck.Checked;
            editable.AllowSorting = this.allowSortingCheck.Checked;
            editable.AllowMultiColumnSorting = this.allowMultiColumnSortingCheck.Checked;
            editable.AllowFilteringByColumn = this.allowFilteringCheck.Checked;
            // Free text is kept as typed apart from trimming, so a comma list such as "Id,Name"
            // passes through unchanged.
            editable.DataKeyNames = this.dataKeyFieldCombo.Text.Trim();
            if (comboBoxesChanged)
            {
                GridDesigner designer = GridEditor.RadGridDesigner;
                // Chooses the data member: a source without members only triggers notification, a
                // listed item is taken as is, free text is trimmed if the source accepts unlisted
                // members, and anything else becomes empty; every branch ends with
                // OnDataSourceChanged.
                if (!this.dataSource.HasDataMembers)
                {
                    designer.OnDataSourceChanged();
                }
                else if (this.dataMemberCombo.IsValidStandardValue())
                {
                    editable.DataMember = (string) this.dataMemberCombo.SelectedItem;
                    designer.OnDataSourceChanged();
                }
                else if (this.dataSource.AllowDataMemberNotInList)
                {
                    editable.DataMember = this.dataMemberCombo.Text.Trim();
                    designer.OnDataSourceChanged();
                }
                else
                {
                    // Do not allow invalid data member.
                    editable.DataMember = string.Empty;
                    designer.OnDataSourceChanged();
                }
            }
        }

        /// <summary>
        /// Order matters: the wrapper must exist before the member list is filled, and
        /// CurrentDataMember must be set before setupDataKeyNames reads the key properties from
        /// that wrapper.
        /// </summary>
        public override void LoadControl()
        {
            GridSettings editable = GridEditor.GridEditable;
            GridDesigner designer = GridEditor.RadGridDesigner;
            string dataSourceName = designer.DataSource;
            IComponent dataSourceComponent = this.getDataSourceComponent(dataSourceName);
            this.showHeaderCheck.Checked = editable.ShowHeader;
            this.showFooterCheck.Checked = editable.ShowFooter;
            this.allowSortingCheck.Checked = editable.AllowSorting;
            this.allowMultiColumnSortingCheck.Checked = editable.AllowMultiColumnSorting;
            this.allowFilteringCheck.Checked = editable.AllowFilteringByColumn;
            // IListSource is tested first, so a component that implements both interfaces is
            // wrapped as a list source; a null component (no name, no site or no match) falls
            // through to ComponentDataSource.
            if (dataSourceComponent is IListSource)
            {
                this.dataSource = new PropertyPageBase.ListSourceDataSource(dataSourceName, (IListSource) dataSourceComponent);
            }
            else if (dataSourceComponent is IEnumerable)
            {
                this.dataSource = new PropertyPageBase.EnumerableDataSource(dataSourceName, (IEnumerable) dataSourceComponent);
            }
            else
            {
                this.dataSource = new PropertyPageBase.ComponentDataSource(dataSourceName, dataSourceComponent);
            }
            this.setupDataMemberNames();
            // An exact list match selects that item; otherwise the stored name is shown as plain
            // text, for example a member the source does not offer.
            if (!string.IsNullOrEmpty(editable.DataMember))
            {
                int index = this.dataMemberCombo.FindStringExact(editable.DataMember);
                if (index != -1)
                {
                    this.dataMemberCombo.SelectedIndex = index;
                }
                else
                {
                    this.dataMemberCombo.Text = editable.DataMember;
                }
            }
            this.dataSource.CurrentDataMember = this.dataMemberCombo.Text;
            this.setupDataKeyNames();
            string keyNames = editable.DataKeyNames;
            // An empty key name string leaves the combo at its default entry.
            if (keyNames.Length != 0)
            {
                int keyIndex = this.dataKeyFieldCombo.FindStringExact(keyNames);
                if (keyIndex != -1)
                {
                    this.dataKeyFieldCombo.SelectedIndex = keyIndex;
                }
                else
                {
                    this.dataKeyFieldCombo.Text = keyNames;
                }
            }
            this.columnInfoLabel.Text = (editable.AutoGenerateColumns
                ? "RadGrid columns will be automatically generated from the selected data source. Additional columns can be defined in the Columns page."
                : "RadGrid columns are defined in the Columns page.");
            this.UpdateComboBoxSelectability();
        }

        /// <summary>
        /// Refills between BeginUpdate and EndUpdate so the combo's change handlers see IsUpdating
        /// and return without marking the page dirty.
        /// </summary>
        private void setupDataMemberNames()
        {
            GridEditor.BeginUpdate();
            // The selection is cleared before the items, so no index points into a list that is
            // being emptied.
            this.dataMemberCombo.SelectedIndex = -1;
            this.dataMemberCombo.Items.Clear();
            this.dataMemberCombo.SetupDefaultValue();
            if (this.dataSource.HasDataMembers)
            {
                string[] dataMembers = this.dataSource.DataMembers;
                for (int i = 0; i < dataMembers.Length; i++)
                {
                    this.dataMemberCombo.AddStandardValue(dataMembers[i]);
                }
            }
            // Typing is allowed only when the source accepts members outside the list; otherwise
            // the combo is restricted to its items.
            this.dataMemberCombo.DropDownStyle = this.dataSource.AllowDataMemberNotInList ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            GridEditor.EndUpdate();
        }

        /// <summary>
        /// Returns null as soon as the name, site, container or component collection is missing.
        /// Otherwise it returns the first enumerable or list source component whose site name
        /// equals dataSourceName exactly.
        /// </summary>
        private IComponent getDataSourceComponent(string dataSourceName)
        {
            if (string.IsNullOrEmpty(dataSourceName))
            {
                return null;
            }
            ISite site = GridEditor.Grid.Site;
            if (site == null)
            {
                return null;
            }
            IContainer container = (IContainer) site.GetService(typeof(IContainer));
            if (container == null)
            {
                return null;
            }
            ComponentCollection components = container.Components;
            if (components == null)
            {
                return null;
            }
            foreach (IComponent component in components)
            {
                if (!(component is IEnumerable) && !(component is IListSource))
                {
                    continue;
                }
                ISite componentSite = component.Site;
                if (componentSite == null || componentSite.Name == null || componentSite.Name.Length == 0)
                {
                    continue;
                }
                if (componentSite.Name == dataSourceName)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Typed text that is not a listed item clears CurrentDataMember to null. The key name list
        /// is then rebuilt for the new member, and the flag is set so SaveControl applies the
        /// change.
        /// </summary>
        private void dataMemberCombo_TextOrSelectedIndexChanged(object sender, EventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            string dataMember = null;
            if (this.dataMemberCombo.IsValidStandardValue())
            {
                dataMember = (string) this.dataMemberCombo.SelectedItem;
            }
            this.dataSource.CurrentDataMember = dataMember;
            this.setupDataKeyNames();
            this.comboBoxesChanged = true;
            GridEditor.OnIsDirtyChanged();
            this.UpdateComboBoxSelectability();
        }

        /// <summary>
        /// Lists only properties whose type GridBaseDataList.IsBindableType accepts, after clearing
        /// the old items under the same update guard as the member list.
        /// </summary>
        private void setupDataKeyNames()
        {
            GridEditor.BeginUpdate();
            this.dataKeyFieldCombo.SelectedIndex = -1;
            this.dataKeyFieldCombo.Items.Clear();
            this.dataKeyFieldCombo.SetupDefaultValue();
            PropertyDescriptorCollection propColl = this.dataSource.DataKeyNamesProperties;
            if (propColl != null)
            {
                IEnumerator enumerator = propColl.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    PropertyDescriptor pd = (PropertyDescriptor) enumerator.Current;
                    if (GridBaseDataList.IsBindableType(pd.PropertyType))
                    {
                        this.dataKeyFieldCombo.AddStandardValue(pd.Name);
                    }
                }
            }
            GridEditor.EndUpdate();
        }

        /// <summary>
        /// Typing a key name sets the combo flag as well as marking the page dirty.
        /// </summary>
        private void dataKeyFieldCombo_TextChanged(object sender, EventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            this.comboBoxesChanged = true;
            GridEditor.OnIsDirtyChanged();
        }

        /// <summary>
        /// Unlike the text handler, this only marks the page dirty and leaves comboBoxesChanged
        /// unchanged.
        /// </summary>
        private void dataKeyFieldCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            GridEditor.OnIsDirtyChanged();
        }

        private void showHeaderCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            GridEditor.OnIsDirtyChanged();
        }

        private void showFooterCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            GridEditor.OnIsDirtyChanged();
        }

        /// <summary>
        /// Shared by the sorting, multi-column sorting and filtering check boxes.
        /// </summary>
        private void allCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            GridEditor.OnIsDirtyChanged();
        }

        /// <summary>
        /// The data member combo is enabled only when the wrapper has members; the key combo is
        /// enabled whenever a wrapper exists.
        /// </summary>
        private void UpdateComboBoxSelectability()
        {
            bool initialized = this.dataSource != null;
            this.dataMemberCombo.Enabled = initialized && this.dataSource.HasDataMembers;
            this.dataKeyFieldCombo.Enabled = initialized;
        }

        private void InitializeComponent() {
            this.label1 = new GroupLabel();
            this.label3 = new Label();
            this.dataMemberCombo = new SelectionComboBox();
            this.label4 = new Label();
            this.dataKeyFieldCombo = new SelectionComboBox();
            this.columnInfoLabel = new Label();
            this.label5 = new GroupLabel();
            this.showHeaderCheck = new CheckBox();
            this.showFooterCheck = new CheckBox();
            this.label6 = new GroupLabel();
            this.allowSortingCheck = new CheckBox();
            this.allowMultiColumnSortingCheck = new CheckBox();
            this.groupLabel1 = new GroupLabel();
            this.allowFilteringCheck = new CheckBox();
            this.SettingsPropertyGrid = new PropertyGrid();
            this.btnTogglePropertyGrid = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new Size(502, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Data";
            // 
            // label3
            // 
            this.label3.Location = new Point(8, 24);
            this.label3.Name = "label3";
            this.label3.Size = new Size(170, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Data&Member:";
            // 
            // dataMemberCombo
            // 
            this.dataMemberCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dataMemberCombo.Items.AddRange(new object[] {
                "(None)"});
            this.dataMemberCombo.Location = new Point(8, 40);
            this.dataMemberCombo.Name = "dataMemberCombo";
            this.dataMemberCombo.NothingChosenText = "(None)";
            this.dataMemberCombo.Size = new Size(140, 21);
            this.dataMemberCombo.Sorted = true;
            this.dataMemberCombo.TabIndex = 4;
            this.dataMemberCombo.TextChanged += new EventHandler(this.dataMemberCombo_TextOrSelectedIndexChanged);
            this.dataMemberCombo.SelectedIndexChanged += new EventHandler(this.dataMemberCombo_TextOrSelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new Point(163, 24);
            this.label4.Name = "label4";
            this.label4.Size = new Size(365, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "Data &key name(s)  (comma delimited, no blanks allowed):";
            // 
            // dataKeyFieldCombo
            // 
            this.dataKeyFieldCombo.Items.AddRange(new object[] {
                "(None)"});
            this.dataKeyFieldCombo.Location = new Point(163, 40);
            this.dataKeyFieldCombo.Name = "dataKeyFieldCombo";
            this.dataKeyFieldCombo.NothingChosenText = "(None)";
            this.dataKeyFieldCombo.Size = new Size(340, 21);
            this.dataKeyFieldCombo.Sorted = true;
            this.dataKeyFieldCombo.TabIndex = 6;
            this.dataKeyFieldCombo.TextChanged += new EventHandler(this.dataKeyFieldCombo_TextChanged);
            this.dataKeyFieldCombo.SelectedIndexChanged += new EventHandler(this.dataKeyFieldCombo_SelectedIndexChanged);
            // 
            // columnInfoLabel
            // 
            this.columnInfoLabel.Location = new Point(6, 72);
            this.columnInfoLabel.Name = "columnInfoLabel";
            this.columnInfoLabel.Size = new Size(500, 30);
            this.columnInfoLabel.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.Location = new Point(4, 162);
            this.label5.Name = "label5";
            this.label5.Size = new Size(431, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "Header and footer";
            // 
            // showHeaderCheck
            // 
            this.showHeaderCheck.FlatStyle = FlatStyle.System;
            this.showHeaderCheck.Location = new Point(12, 182);
            this.showHeaderCheck.Name = "showHeaderCheck";
            this.showHeaderCheck.Size = new Size(160, 16);
            this.showHeaderCheck.TabIndex = 9;
            this.showHeaderCheck.Text = "Show &header";
            this.showHeaderCheck.CheckedChanged += new EventHandler(this.showHeaderCheck_CheckedChanged);
            // 
            // showFooterCheck
            // 
            this.showFooterCheck.FlatStyle = FlatStyle.System;
            this.showFooterCheck.Location = new Point(12, 202);
            this.showFooterCheck.Name = "showFooterCheck";
            this.showFooterCheck.Size = new Size(160, 16);
            this.showFooterCheck.TabIndex = 10;
            this.showFooterCheck.Text = "Show &footer";
            this.showFooterCheck.CheckedChanged += new EventHandler(this.showFooterCheck_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Location = new Point(4, 228);
            this.label6.Name = "label6";
            this.label6.Size = new Size(431, 16);
            this.label6.TabIndex = 11;
            this.label6.Text = "Behavior - sorting";
            // 
            // allowSortingCheck
            // 
            this.allowSortingCheck.FlatStyle = FlatStyle.System;
            this.allowSortingCheck.Location = new Point(12, 246);
            this.allowSortingCheck.Name = "allowSortingCheck";
            this.allowSortingCheck.Size = new Size(160, 16);
            this.allowSortingCheck.TabIndex = 12;
            this.allowSortingCheck.Text = "Allow &sorting";
            this.allowSortingCheck.CheckedChanged += new EventHandler(this.allCheck_CheckedChanged);
            // 
            // allowMultiColumnSortingCheck
            // 
            this.allowMultiColumnSortingCheck.FlatStyle = FlatStyle.System;
            this.allowMultiColumnSortingCheck.Location = new Point(12, 265);
            this.allowMultiColumnSortingCheck.Name = "allowMultiColumnSortingCheck";
            this.allowMultiColumnSortingCheck.Size = new Size(160, 16);
            this.allowMultiColumnSortingCheck.TabIndex = 13;
            this.allowMultiColumnSortingCheck.Text = "Allow &multi-column sorting";
            this.allowMultiColumnSortingCheck.CheckedChanged += new EventHandler(this.allCheck_CheckedChanged);
            // 
            // groupLabel1
            // 
            this.groupLabel1.Location = new Point(4, 288);
            this.groupLabel1.Name = "groupLabel1";
            this.groupLabel1.Size = new Size(431, 16);
            this.groupLabel1.TabIndex = 14;
            this.groupLabel1.Text = "Behavior - filtering";
            // 
            // allowFilteringCheck
            // 
            this.allowFilteringCheck.FlatStyle = FlatStyle.System;
            this.allowFilteringCheck.Location = new Point(13, 306);
            this.allowFilteringCheck.Name = "allowFilteringCheck";
            this.allowFilteringCheck.Size = new Size(160, 16);
            this.allowFilteringCheck.TabIndex = 15;
            this.allowFilteringCheck.Text = "Allow &filtering by column";
            this.allowFilteringCheck.CheckedChanged += new EventHandler(this.allCheck_CheckedChanged);
            // 
            // btnTogglePropertyGrid
            // 
            this.btnTogglePropertyGrid.Location = new Point(6, 368);
            this.btnTogglePropertyGrid.Name = "btnTogglePropertyGrid";
            this.btnTogglePropertyGrid.Size = new Size(400, 16);
            this.btnTogglePropertyGrid.TabIndex = 31;
            this.btnTogglePropertyGrid.TabStop = true;
            this.btnTogglePropertyGrid.Text = "Toggle property grid";
            this.btnTogglePropertyGrid.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnTogglePropertyGrid_LinkClicked);
            // 
            // SettingsPropertyGrid
            // 
            this.SettingsPropertyGrid.BackColor = Color.FromArgb(233, 234, 222);
            this.SettingsPropertyGrid.CommandsBackColor = System.Drawing.SystemColors.Window;
            this.SettingsPropertyGrid.CommandsVisibleIfAvailable = true;
            this.SettingsPropertyGrid.HelpBackColor = Color.FromArgb(233, 234, 222);
            this.SettingsPropertyGrid.HelpVisible = false;
            this.SettingsPropertyGrid.LargeButtons = false;
            this.SettingsPropertyGrid.LineColor = Color.FromArgb(233, 234, 222);
            this.SettingsPropertyGrid.Location = new Point(6, 112);
            this.SettingsPropertyGrid.Name = "PropertyGrid1";
            this.SettingsPropertyGrid.Size = new Size(500, 250);
            this.SettingsPropertyGrid.TabIndex = 30;
            this.SettingsPropertyGrid.Text = "PropertyGrid";
            this.SettingsPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.SettingsPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            this.SettingsPropertyGrid.Visible = false;
            this.SettingsPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyGrid1_PropertyValueChanged);
            // 
            // GridTableSettingsPageControl
            // 
            this.Controls.Add(this.btnTogglePropertyGrid);
            this.Controls.Add(this.SettingsPropertyGrid);
            this.Controls.Add(this.allowFilteringCheck);
            this.Controls.Add(this.groupLabel1);
            this.Controls.Add(this.allowMultiColumnSortingCheck);
            this.Controls.Add(this.allowSortingCheck);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.showFooterCheck);
            this.Controls.Add(this.showHeaderCheck);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.columnInfoLabel);
            this.Controls.Add(this.dataKeyFieldCombo);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.dataMemberCombo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Name = "GridTableSettingsPageControl";
            this.Size = new Size(520, 385);
            this.Load += new System.EventHandler(this.GridTableSettingsPageControl_Load);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Resets the combo flag when the control loads, so SaveControl skips the data member until
        /// the user edits a combo.
        /// </summary>
        private void GridTableSettingsPageControl_Load(object sender, System.EventArgs e)
        {
            this.comboBoxesChanged = false;
        }
        
        #endregion

        /// <summary>
        /// Hiding the grid unbinds it and calls LoadControl, so edits made in the grid appear in
        /// the check boxes and combos. Showing it binds GridEditable.Instance before making it
        /// visible.
        /// </summary>
        private void btnTogglePropertyGrid_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (this.SettingsPropertyGrid.Visible)
            {
                this.SettingsPropertyGrid.Visible = false;
                this.SettingsPropertyGrid.SelectedObject = null;
                this.LoadControl();
            }
            else
            {
                this.SettingsPropertyGrid.SelectedObject = GridEditor.GridEditable.Instance;
                this.SettingsPropertyGrid.Visible = true;
            }
        }

        /// <summary>
        /// Marks the page dirty without setting comboBoxesChanged, so a property grid edit alone
        /// does not make SaveControl rewrite the data member.
        /// </summary>
        private void PropertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (GridEditor.IsUpdating())
            {
                return;
            }
            GridEditor.OnIsDirtyChanged();
        }
    }
}
