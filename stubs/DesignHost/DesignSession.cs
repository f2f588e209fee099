// Stands in for a web form open in Visual Studio's designer: a grid (master table and a detail
// table) and a DataSet as its design-time data source, sited in the stand-in designer host, and the
// grid's editors opened as Visual Studio opens them.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web.UI.WebControls;
using Telerik.RadGridDesign;
using Telerik.WebControls;

namespace DesignHost
{
	internal class DesignSession
	{
		private readonly DesignerHost Host;
		public readonly RadGrid Grid;
		public readonly GridTableView DetailTable;

		public DesignSession(string projectFolder)
		{
			Host = new DesignerHost(projectFolder);
			DataSet data = new DataSet("Northwind");
			DataTable customers = data.Tables.Add("Customers");
			customers.Columns.Add("CustomerID", typeof(string));
			customers.Columns.Add("CompanyName", typeof(string));
			DataTable orders = data.Tables.Add("Orders");
			orders.Columns.Add("OrderID", typeof(int));
			orders.Columns.Add("CustomerID", typeof(string));
			orders.Columns.Add("OrderDate", typeof(DateTime));
			Host.Add(data, "dataSet1");

			Grid = new RadGrid();
			Grid.ID = "RadGrid1";
			Grid.MasterTableView.DataMember = "Customers";
			DetailTable = new GridTableView();
			DetailTable.DataMember = "Orders";
			Grid.MasterTableView.DetailTables.Add(DetailTable);
			Host.Add(Grid, "RadGrid1");
			Designer.DataSource = "dataSet1";
			ISelectionService selection = (ISelectionService)((IServiceProvider)Host).GetService(typeof(ISelectionService));
			selection.SetSelectedComponents(new object[] { Grid });
		}

		private GridDesigner Designer
		{
			get
			{
				return (GridDesigner)Host.GetDesigner(Grid);
			}
		}

		// As the designer's "Edit Templates" verb does.
		public void EnterTemplateMode()
		{
			Designer.EnterTemplateMode(new TemplateFrame("ItemTemplates", new string[] { "EditItemTemplate" }));
		}

		// The grid's or a table view's component editor, as the property grid's "Property Builder..." opens it.
		public bool OpenComponentEditor(object component)
		{
			ComponentEditor editor = (ComponentEditor)TypeDescriptor.GetEditor(component, typeof(ComponentEditor));
			return editor.EditComponent(new PropertyContext(Host, component, null), component);
		}

		// The grid's Skin drop-down, as the property grid opens it; a changed value is set.
		public void OpenSkinEditor()
		{
			PropertyDescriptor skin = TypeDescriptor.GetProperties(Grid)["Skin"];
			UITypeEditor editor = (UITypeEditor)skin.GetEditor(typeof(UITypeEditor));
			PropertyContext context = new PropertyContext(Host, Grid, skin);
			object oldValue = skin.GetValue(Grid);
			object newValue = editor.EditValue(context, context, oldValue);
			if (!object.Equals(newValue, oldValue))
			{
				skin.SetValue(Grid, newValue);
			}
		}

		public string DescribeSettings()
		{
			StringBuilder text = new StringBuilder();
			text.AppendLine("Skin: " + Grid.Skin);
			Describe(text, "MasterTableView", Grid.MasterTableView);
			Describe(text, "DetailTable " + DetailTable.DataMember, DetailTable);
			return text.ToString();
		}

		private static void Describe(StringBuilder text, string title, GridTableView view)
		{
			text.AppendLine(title + ":");
			text.AppendLine("  AllowPaging: " + view.AllowPaging + ", PageSize: " + view.PageSize + ", PagerStyle.Mode: " + view.PagerStyle.Mode + ", PagerStyle.Position: " + view.PagerStyle.Position);
			text.AppendLine("  ShowHeader: " + view.ShowHeader + ", ShowFooter: " + view.ShowFooter + ", AllowSorting: " + view.AllowSorting);
			text.AppendLine("  DataMember: " + view.DataMember + ", DataKeyNames: " + string.Join(",", view.DataKeyNames));
			text.AppendLine("  CellPadding: " + view.CellPadding + ", CellSpacing: " + view.CellSpacing + ", GridLines: " + view.GridLines);
			text.AppendLine("  BorderColor: " + ColorTranslator.ToHtml(view.BorderColor) + ", BorderWidth: " + view.BorderWidth);
			text.AppendLine("  HeaderStyle: ForeColor " + ColorTranslator.ToHtml(view.HeaderStyle.ForeColor) + ", BackColor " + ColorTranslator.ToHtml(view.HeaderStyle.BackColor));
		}
	}
}
