using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	[ToolboxItem(false)]
	internal class GridTableSettingsPage : PageControlBase, IGridSettingsPage
	{
		private CheckBox allowSortingCheck;
		
		private Label columnInfoLabel;
		private PropertyPageBase.GridDataSource m_oCurrentList;
		private DataComboBox  dataKeyFieldCombo;
		private DataComboBox  dataMemberCombo;
		private bool m_fComboBoxesChanged;
		private CheckBox showFooterCheck;
		private CheckBox showHeaderCheck;
		private GroupLabel  groupBox1;
		private Label label3;
		private GroupLabel label5;
		private Label  label4;
		private GroupLabel  label6;
		private GroupLabel  groupLabel1;
		private CheckBox allowFilteringCheck;
		private CheckBox allowMultiColumnSortingCheck;
		private LinkLabel btnTogglePropertyGrid;
		public PropertyGrid SettingsPropertyGrid;
		private System.ComponentModel.Container components = null;

		public GridTableSettingsPage()
		{
			InitializeComponent ();
		}
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		public override void LoadSettings ()
		{
			GridSettings tableInfo = GridEditor.CurrentTableSettings;
			GridDesigner designer = GridEditor.CurrentDesigner;
			string subject = designer.DataSource;
			System.ComponentModel.IComponent iComponent = GetListComponent(subject);

			showHeaderCheck.Checked = tableInfo.ShowHeader;
			showFooterCheck.Checked = tableInfo.ShowFooter;
			allowSortingCheck.Checked = tableInfo.AllowSorting;
			allowMultiColumnSortingCheck.Checked = tableInfo.AllowMultiColumnSorting;
			allowFilteringCheck.Checked = tableInfo.AllowFilteringByColumn;

			if (iComponent is IListSource)
				m_oCurrentList =  new  PropertyPageBase.ListSourceDataSource (subject, (IListSource)iComponent);
			else if (iComponent is System.Collections.IEnumerable)
				m_oCurrentList =  new PropertyPageBase.GridDataSource (subject, (System.Collections.IEnumerable)iComponent);
			else
				m_oCurrentList =  new  PropertyPageBase.ObjectDataSource (subject, iComponent);

			PopulateDataMemberCombo ();

			if (tableInfo.DataMember + "" != "")
			{
				int i = dataMemberCombo.FindStringExact (tableInfo.DataMember);
				if (i == -1)
					dataMemberCombo.Text = tableInfo.DataMember;
				else
					dataMemberCombo.SelectedIndex = i;
			}

			m_oCurrentList.CurrentDataMember = dataMemberCombo.Text;
			PopulateKeyFieldCombo ();

			string incomingKeyNames = tableInfo.DataKeyNames;

			if (incomingKeyNames.Length != 0)
			{
				int i = dataKeyFieldCombo.FindStringExact (incomingKeyNames);
				if (i == -1)
					dataKeyFieldCombo.Text = incomingKeyNames;
				else
					dataKeyFieldCombo.SelectedIndex = i;
			}

			if (tableInfo.AutoGenerateColumns)
			{
				this.columnInfoLabel.Text = "RadGrid columns will be automatically generated from the selected data source. Additional columns can be defined in the Columns page.";
			}
			else
			{
				this.columnInfoLabel.Text = "RadGrid columns are defined in the Columns page.";
			}

			UpdateControlAccess ();
		}

		private void PopulateDataMemberCombo ()
		{
			GridEditor.BeginLoad ();

			dataMemberCombo.SelectedIndex = -1;
			dataMemberCombo.Items.Clear ();
			dataMemberCombo.PopulateOK ();

			if (m_oCurrentList.HasDataMembers)
			{
				string[] oDataMembers = m_oCurrentList.DataMembers;

				for (int i = 0; i < oDataMembers.Length; i++)
					dataMemberCombo.Add (oDataMembers [i]);
			}

			dataMemberCombo.DropDownStyle = ((m_oCurrentList.AllowDataMemberNotInList)?(ComboBoxStyle.DropDown):(ComboBoxStyle.DropDownList));

			GridEditor.EndLoad ();
		}

		private void PopulateKeyFieldCombo()
		{
			GridEditor.BeginLoad ();

			dataKeyFieldCombo.SelectedIndex = -1;
			dataKeyFieldCombo.Items.Clear ();
			dataKeyFieldCombo.PopulateOK ();

			System.ComponentModel.PropertyDescriptorCollection fields = m_oCurrentList.FieldProperties;
			if (fields != null)
			{
				foreach (System.ComponentModel.PropertyDescriptor field in fields)
				{
					if (GridBaseDataList.IsBindableType (field.PropertyType))
						dataKeyFieldCombo.Add (field.Name);
				}
			}

			GridEditor.EndLoad ();
		}

		private System.ComponentModel.IComponent GetListComponent(string subject)
		{
			if (subject + "" == String.Empty)
				return null;

			System.ComponentModel.ISite iSite = GridEditor.CurrentGrid.Site;
			if (iSite != null)
			{
				System.ComponentModel.IContainer container = (System.ComponentModel.IContainer) iSite.GetService(typeof(System.ComponentModel.IContainer));
				System.ComponentModel.ComponentCollection oComponents = null;
				if(container != null)
				{
					oComponents = container.Components;
					if (oComponents != null)
					{

						foreach (System.ComponentModel.IComponent component in oComponents)
						{
							if ((component is IListSource) || (component is System.Collections.IEnumerable))
							{
								System.ComponentModel.ISite site = component.Site;
								if (site != null)
									if (!String.IsNullOrEmpty (site.Name) && (site.Name == subject))
										return component;
							}
						}
					}
				}
			}
			return null;
		}

		private void showHeaderCheck_CheckedChanged (object sender, System.EventArgs e)
		{
			if (!(GridEditor.IsLoading ()))
				GridEditor.SetDirty ();
		}

		private void showFooterCheck_CheckedChanged (object sender, System.EventArgs e)
		{
			if (!(GridEditor.IsLoading ()))
				GridEditor.SetDirty ();
		}

		private void allCheck_CheckedChanged (object sender, System.EventArgs e)
		{
			if (!(GridEditor.IsLoading ()))
				GridEditor.SetDirty ();
		}

		private void dataMemberCombo_SelectedIndexChanged (object sender, System.EventArgs e)
		{
			if (GridEditor.IsLoading ())
				return;

			string selectedDataMember = null;
			if (dataMemberCombo.IsItemSelected ())
				selectedDataMember = (string)dataMemberCombo.SelectedItem;

			m_oCurrentList.CurrentDataMember = selectedDataMember;
			PopulateKeyFieldCombo();
			
			m_fComboBoxesChanged = true;

			GridEditor.SetDirty ();

			UpdateControlAccess ();
		}
		public override void SaveSettings ()
		{
			GridSettings tableInfo = GridEditor.CurrentTableSettings;
			tableInfo.ShowHeader = showHeaderCheck.Checked;
			tableInfo.ShowFooter = showFooterCheck.Checked;
			tableInfo.AllowSorting = allowSortingCheck.Checked;
			tableInfo.AllowMultiColumnSorting = allowMultiColumnSortingCheck.Checked;
			tableInfo.AllowFilteringByColumn = allowFilteringCheck.Checked;

			tableInfo.DataKeyNames = dataKeyFieldCombo.Text.Trim();

			if (m_fComboBoxesChanged)
			{
				GridDesigner designer = GridEditor.CurrentDesigner;
				if (m_oCurrentList.HasDataMembers)
				{
					//Set the data member if the dropdown is enabled
					if (!(dataMemberCombo.IsItemSelected ()))
					{
						if(m_oCurrentList.AllowDataMemberNotInList)
						{
							tableInfo.DataMember = dataMemberCombo.Text.Trim();
						}
						else
						{
							tableInfo.DataMember = String.Empty;
						}
					}
					else
						tableInfo.DataMember = (string)dataMemberCombo.SelectedItem;
				}
				designer.OnDataMemberChanged ();
			}
		}
		private void UpdateControlAccess ()
		{
			bool enabled = (m_oCurrentList != null);
			dataMemberCombo.Enabled = enabled && m_oCurrentList.HasDataMembers;
			dataKeyFieldCombo.Enabled = enabled;
		}

		private void InitializeComponent ()
		{
			this.groupBox1 = new  GroupLabel ();
			this.label3 = new System.Windows.Forms.Label ();
			this.dataMemberCombo = new  DataComboBox ();
			this.label4 = new  System.Windows.Forms.Label ();
			this.dataKeyFieldCombo = new  DataComboBox ();
			this.columnInfoLabel = new System.Windows.Forms.Label ();
			this.label5 = new  GroupLabel ();
			this.showHeaderCheck = new System.Windows.Forms.CheckBox ();
			this.showFooterCheck = new System.Windows.Forms.CheckBox ();
			this.label6 = new  GroupLabel ();
			this.allowSortingCheck = new System.Windows.Forms.CheckBox ();
			this.allowMultiColumnSortingCheck = new System.Windows.Forms.CheckBox ();
			this.groupLabel1 = new  GroupLabel ();
			this.allowFilteringCheck = new System.Windows.Forms.CheckBox ();
			this.btnTogglePropertyGrid = new System.Windows.Forms.LinkLabel ();
			this.SettingsPropertyGrid = new System.Windows.Forms.PropertyGrid ();
			this.SuspendLayout ();
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point (4, 4);
			this.groupBox1.Name = "label1";
			this.groupBox1.Size = new System.Drawing.Size (502, 16);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Data";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point (8, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size (170, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Data&Member:";
			// 
			// dataMemberCombo
			// 
			this.dataMemberCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.dataMemberCombo.Items.AddRange (new object[]
				{
					"(None)"
				});
			this.dataMemberCombo.Location = new System.Drawing.Point (8, 40);
			this.dataMemberCombo.Name = "dataMemberCombo";
			this.dataMemberCombo.NoneText = "(None)";
			this.dataMemberCombo.Size = new System.Drawing.Size (140, 21);
			this.dataMemberCombo.Sorted = true;
			this.dataMemberCombo.TabIndex = 4;
			this.dataMemberCombo.TextChanged += new System.EventHandler (this.dataMemberCombo_SelectedIndexChanged);
			this.dataMemberCombo.SelectedIndexChanged += new System.EventHandler (this.dataMemberCombo_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point (163, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size (365, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "Data &key name(s)  (comma delimited, no blanks allowed):";
			// 
			// dataKeyFieldCombo
			// 
			this.dataKeyFieldCombo.Items.AddRange (new object[]
				{
					"(None)"
				});
			this.dataKeyFieldCombo.Location = new System.Drawing.Point (163, 40);
			this.dataKeyFieldCombo.Name = "dataKeyFieldCombo";
			this.dataKeyFieldCombo.NoneText = "(None)";
			this.dataKeyFieldCombo.Size = new System.Drawing.Size (340, 21);
			this.dataKeyFieldCombo.Sorted = true;
			this.dataKeyFieldCombo.TabIndex = 6;
			this.dataKeyFieldCombo.TextChanged += new System.EventHandler (this.dataKeyFieldCombo_TextChanged);
			this.dataKeyFieldCombo.SelectedIndexChanged += new System.EventHandler (this.dataKeyFieldCombo_SelectedIndexChanged);
			// 
			// columnInfoLabel
			// 
			this.columnInfoLabel.Location = new System.Drawing.Point (6, 72);
			this.columnInfoLabel.Name = "columnInfoLabel";
			this.columnInfoLabel.Size = new System.Drawing.Size (500, 30);
			this.columnInfoLabel.TabIndex = 7;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point (4, 162);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size (431, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "Header and footer";
			// 
			// showHeaderCheck
			// 
			this.showHeaderCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showHeaderCheck.Location = new System.Drawing.Point (12, 182);
			this.showHeaderCheck.Name = "showHeaderCheck";
			this.showHeaderCheck.Size = new System.Drawing.Size (160, 16);
			this.showHeaderCheck.TabIndex = 9;
			this.showHeaderCheck.Text = "Show &header";
			this.showHeaderCheck.CheckedChanged += new System.EventHandler (this.showHeaderCheck_CheckedChanged);
			// 
			// showFooterCheck
			// 
			this.showFooterCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.showFooterCheck.Location = new System.Drawing.Point (12, 202);
			this.showFooterCheck.Name = "showFooterCheck";
			this.showFooterCheck.Size = new System.Drawing.Size (160, 16);
			this.showFooterCheck.TabIndex = 10;
			this.showFooterCheck.Text = "Show &footer";
			this.showFooterCheck.CheckedChanged += new System.EventHandler (this.showFooterCheck_CheckedChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point (4, 228);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size (431, 16);
			this.label6.TabIndex = 11;
			this.label6.Text = "Behavior - sorting";
			// 
			// allowSortingCheck
			// 
			this.allowSortingCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.allowSortingCheck.Location = new System.Drawing.Point (12, 246);
			this.allowSortingCheck.Name = "allowSortingCheck";
			this.allowSortingCheck.Size = new System.Drawing.Size (160, 16);
			this.allowSortingCheck.TabIndex = 12;
			this.allowSortingCheck.Text = "Allow &sorting";
			this.allowSortingCheck.CheckedChanged += new System.EventHandler (this.allCheck_CheckedChanged);
			// 
			// allowMultiColumnSortingCheck
			// 
			this.allowMultiColumnSortingCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.allowMultiColumnSortingCheck.Location = new System.Drawing.Point (12, 265);
			this.allowMultiColumnSortingCheck.Name = "allowMultiColumnSortingCheck";
			this.allowMultiColumnSortingCheck.Size = new System.Drawing.Size (160, 16);
			this.allowMultiColumnSortingCheck.TabIndex = 13;
			this.allowMultiColumnSortingCheck.Text = "Allow &multi-column sorting";
			this.allowMultiColumnSortingCheck.CheckedChanged += new System.EventHandler (this.allCheck_CheckedChanged);
			// 
			// groupLabel1
			// 
			this.groupLabel1.Location = new System.Drawing.Point (4, 288);
			this.groupLabel1.Name = "groupLabel1";
			this.groupLabel1.Size = new System.Drawing.Size (431, 16);
			this.groupLabel1.TabIndex = 14;
			this.groupLabel1.Text = "Behavior - filtering";
			// 
			// allowFilteringCheck
			// 
			this.allowFilteringCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.allowFilteringCheck.Location = new System.Drawing.Point (13, 306);
			this.allowFilteringCheck.Name = "allowFilteringCheck";
			this.allowFilteringCheck.Size = new System.Drawing.Size (160, 16);
			this.allowFilteringCheck.TabIndex = 15;
			this.allowFilteringCheck.Text = "Allow &filtering by column";
			this.allowFilteringCheck.CheckedChanged += new System.EventHandler (this.allCheck_CheckedChanged);
			// 
			// btnTogglePropertyGrid
			// 
			this.btnTogglePropertyGrid.Location = new System.Drawing.Point (6, 368);
			this.btnTogglePropertyGrid.Name = "btnTogglePropertyGrid";
			this.btnTogglePropertyGrid.Size = new System.Drawing.Size (400, 16);
			this.btnTogglePropertyGrid.TabIndex = 31;
			this.btnTogglePropertyGrid.TabStop = true;
			this.btnTogglePropertyGrid.Text = "Toggle property grid";
			this.btnTogglePropertyGrid.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler (this.btnTogglePropertyGrid_Click);
			// 
			// SettingsPropertyGrid
			// 
			this.SettingsPropertyGrid.BackColor = System.Drawing.Color.FromArgb (((System.Byte) (233)), ((System.Byte) (234)), ((System.Byte) (222)));
			this.SettingsPropertyGrid.CommandsBackColor = System.Drawing.SystemColors.Window;
			this.SettingsPropertyGrid.CommandsVisibleIfAvailable = true;
			this.SettingsPropertyGrid.HelpBackColor = System.Drawing.Color.FromArgb (((System.Byte) (233)), ((System.Byte) (234)), ((System.Byte) (222)));
			this.SettingsPropertyGrid.HelpVisible = false;
			this.SettingsPropertyGrid.LargeButtons = false;
			this.SettingsPropertyGrid.LineColor = System.Drawing.Color.FromArgb (((System.Byte) (233)), ((System.Byte) (234)), ((System.Byte) (222)));
			this.SettingsPropertyGrid.Location = new System.Drawing.Point (6, 112);
			this.SettingsPropertyGrid.Name = "PropertyGrid1";
			this.SettingsPropertyGrid.Size = new System.Drawing.Size (500, 250);
			this.SettingsPropertyGrid.TabIndex = 30;
			this.SettingsPropertyGrid.Text = "PropertyGrid";
			this.SettingsPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.SettingsPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.SettingsPropertyGrid.Visible = false;
			this.SettingsPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler (this.PropertyGrid1_PropertyValueChanged);
			// 
			// GridTableSettingsPage
			// 
			this.Controls.Add (this.btnTogglePropertyGrid);
			this.Controls.Add (this.SettingsPropertyGrid);
			this.Controls.Add (this.allowFilteringCheck);
			this.Controls.Add (this.groupLabel1);
			this.Controls.Add (this.allowMultiColumnSortingCheck);
			this.Controls.Add (this.allowSortingCheck);
			this.Controls.Add (this.label6);
			this.Controls.Add (this.showFooterCheck);
			this.Controls.Add (this.showHeaderCheck);
			this.Controls.Add (this.label5);
			this.Controls.Add (this.columnInfoLabel);
			this.Controls.Add (this.dataKeyFieldCombo);
			this.Controls.Add (this.label4);
			this.Controls.Add (this.dataMemberCombo);
			this.Controls.Add (this.label3);
			this.Controls.Add (this.groupBox1);
			this.Name = "GridTableSettingsPageControl";
			this.Size = new System.Drawing.Size (520, 385);
			this.Load += new System.EventHandler (this.GridTableSettingsPageControl_Load);
			this.ResumeLayout (false);
		}

		private void GridTableSettingsPageControl_Load (object sender, System.EventArgs e)
		{
			m_fComboBoxesChanged = false;
		}

		private void btnTogglePropertyGrid_Click (object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (SettingsPropertyGrid.Visible)
			{
				SettingsPropertyGrid.Visible = false;
				SettingsPropertyGrid.SelectedObject = null;
				this.LoadSettings ();
			}
			else
			{
				SettingsPropertyGrid.SelectedObject = GridEditor.CurrentTableSettings.Instance;
				SettingsPropertyGrid.Visible = true;
			}
		}

		private void PropertyGrid1_PropertyValueChanged (object s, PropertyValueChangedEventArgs e)
		{
			if (GridEditor.IsLoading ())
				return;

			GridEditor.SetDirty ();
		}

		private void dataKeyFieldCombo_TextChanged (object sender, System.EventArgs e)
		{
			if (GridEditor.IsLoading ())
				return;

			m_fComboBoxesChanged = true;
			GridEditor.SetDirty ();
		}

		private void dataKeyFieldCombo_SelectedIndexChanged (object sender, System.EventArgs e)
		{
			if (GridEditor.IsLoading ())
				return;

			GridEditor.SetDirty ();
		}
	}
}
