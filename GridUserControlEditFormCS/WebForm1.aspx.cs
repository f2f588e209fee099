/*
 * Fills a RadGrid with all rows of the Employees table in an Access database, and lets a row's
 * edit form be swapped for an upload form. The session key "changeEditForm" carries the choice
 * between postbacks: ItemCommand sets it for "UploadFile" and clears it for "Edit" or
 * "InitInsert". ItemCreated then reads it when the edit form item is built. When the key is set,
 * the grid's edit form cell is replaced with a file input and Upload and Close buttons, and
 * "Close" leaves edit mode by clearing the edit indexes.
 */
namespace GridUserControlEditFormCS {
	using System.Data;
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Data.OleDb;	
	using Telerik.WebControls;

	/// <summary>
	/// Summary description for WebForm1.
	/// </summary>
	public class WebForm1 : Page {
		protected RadGrid RadGrid1;

		private void Page_Load(object sender, EventArgs e) {
		}

		private void RadGrid1_NeedDataSource(object source, GridNeedDataSourceEventArgs e) {
			// The database path is resolved against the application root on each call, because the
			// grid raises NeedDataSource whenever it needs data.
			OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + Server.MapPath("~/Grid/Data/Access/Nwind.mdb"));
			OleDbDataAdapter dataAdapter = new OleDbDataAdapter();
			dataAdapter.SelectCommand = new OleDbCommand("SELECT * FROM Employees", conn);
			DataTable dt = new DataTable();
			conn.Open();
			// Close runs in finally, so the connection is released even when Fill throws.
			try {
				dataAdapter.Fill(dt);
			} finally {
				conn.Close();
			}
			RadGrid1.DataSource = dt;
		}

		private void RadGrid1_ItemCommand(object source, GridCommandEventArgs e) {
			// Clearing the flag here makes ordinary edit and insert show the grid's default edit
			// form.
			if (e.CommandName == "Edit" || e.CommandName == "InitInsert")
				Session["changeEditForm"] = null;
			// The type check limits this to data rows, since only those can be put into edit mode
			// here.
			if (e.CommandName == "UploadFile" && e.Item is GridDataItem) {
                e.Item.Edit = true;
				Session["changeEditForm"] = true;
                // Rebinding recreates the items, so ItemCreated runs again with the flag set and
                // builds the upload form.
                RadGrid1.Rebind();
			}
            if (e.CommandName == "Close") {
                RadGrid1.EditIndexes.Clear();
                RadGrid1.Rebind();
            }
		}

		private void RadGrid1_ItemCreated(object sender, GridItemEventArgs e) {
			if (e.Item is GridEditFormItem && e.Item.IsInEditMode && Session["changeEditForm"] != null) {
				GridEditFormItem editForm = (GridEditFormItem)e.Item;
				// The default edit form controls are removed before the replacement controls are
				// added.
				editForm.EditFormCell.Controls.Clear();
				editForm.EditFormCell.Controls.Add(new System.Web.UI.HtmlControls.HtmlInputFile());
				editForm.EditFormCell.Controls.Add(new LiteralControl("<br/>"));

				System.Web.UI.WebControls.Button button = new System.Web.UI.WebControls.Button();
				button.Text = "Upload file";
				button.CommandName = "Upload";
				editForm.EditFormCell.Controls.Add(button);

				System.Web.UI.WebControls.Button button2 = new System.Web.UI.WebControls.Button();
				button2.Text = "Close";
				button2.CommandName = "Close";
				editForm.EditFormCell.Controls.Add(button2);
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.RadGrid1.NeedDataSource += new GridNeedDataSourceEventHandler(this.RadGrid1_NeedDataSource);
			this.RadGrid1.ItemCreated += new GridItemEventHandler(this.RadGrid1_ItemCreated);
			this.RadGrid1.ItemCommand += new GridCommandEventHandler(this.RadGrid1_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
