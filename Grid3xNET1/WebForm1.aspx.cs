/*
 * Shows customers in a hierarchical grid whose levels load on demand. The grid raises
 * NeedDataSource for the top Customers table and DetailTableDataBind when a detail table expands;
 * that handler picks a query by the detail table's DataMember and filters it by a key read from
 * the parent row. For nested view items, ItemCreated hooks the cell's PreRender, which swaps in a
 * render method that wraps the nested content in a fixed-height scrolling div.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data.OleDb;
using Grid3xNET1;

namespace Grid3xNET1
{
	public class WebForm1 : System.Web.UI.Page
	{
		protected Telerik.WebControls.RadGrid RadGrid1;
	
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			RadGrid1.NeedDataSource += new Telerik.WebControls.GridNeedDataSourceEventHandler(this.RadGrid1_NeedDataSource);
			RadGrid1.DetailTableDataBind += new Telerik.WebControls.GridDetailTableDataBindEventHandler(this.RadGrid1_DetailTableDataBind);
			RadGrid1.ItemCreated+=new Telerik.WebControls.GridItemEventHandler(RadGrid1_ItemCreated);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
		
		private void RadGrid1_DetailTableDataBind(object source, Telerik.WebControls.GridDetailTableDataBindEventArgs e)
		{
			Telerik.WebControls.GridDataItem parentItem = e.DetailTableView.ParentItem;
			// A DataMember matching neither case leaves the detail table without a data source.
			switch (e.DetailTableView.DataMember)
			{
				case "Orders":
					// The key is the parent row's cell text, so the parent view needs a CustomerID
					// column.
					string customerId = ((Telerik.WebControls.GridEditableItem)parentItem)["CustomerID"].Text;
					e.DetailTableView.DataSource = DataSourceHelperCS.GetDataTable("SELECT * FROM Orders WHERE CustomerID = ?", new OleDbParameter("CustomerID", customerId));
					break;
				case "OrderDetails":
					string orderId = ((Telerik.WebControls.GridEditableItem)parentItem)["OrderID"].Text;
					e.DetailTableView.DataSource = DataSourceHelperCS.GetDataTable("SELECT * FROM [Order Details] WHERE OrderID = ?", new OleDbParameter("OrderID", orderId));
					break;
			}
		}
		
		private void RadGrid1_NeedDataSource(object source, Telerik.WebControls.GridNeedDataSourceEventArgs e)
		{
			RadGrid1.DataSource = DataSourceHelperCS.GetDataTable("SELECT * FROM Customers");
		}

		private void RadGrid1_ItemCreated(object sender, Telerik.WebControls.GridItemEventArgs e)
		{
			if(e.Item is Telerik.WebControls.GridNestedViewItem)
			{
				Telerik.WebControls.GridNestedViewItem nestedViewItem = e.Item as Telerik.WebControls.GridNestedViewItem;
				nestedViewItem.NestedViewCell.PreRender += new EventHandler(NestedViewCell_PreRender);
			}
		}
		
		/// <summary>
		/// Assumes the sender is a TableCell whose first child control is the nested view content.
		/// </summary>
		private void NestedViewCell_PreRender(object sender, EventArgs e)
		{
			(sender as TableCell).Controls[0].SetRenderMethodDelegate(new RenderMethod(NestedViewTable_Render));
		}
		
		protected void NestedViewTable_Render(HtmlTextWriter writer, Control control)
		{
			// Clearing the delegate first makes RenderControl below use normal rendering rather
			// than calling this method again.
			control.SetRenderMethodDelegate(null);
			writer.Write("<div style='height: 100px; overflow: scroll;'>");
			control.RenderControl(writer);
			writer.Write("</div>");
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
