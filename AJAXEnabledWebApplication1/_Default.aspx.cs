using System;

namespace AJAXEnabledWebApplication1
{
	
	public partial class _Default : System.Web.UI.Page
	{
		
		public _Default()
		{
			this.Load += new EventHandler(Page_Load);
		}

		protected void Page_Load(object sender, EventArgs e)
		{

		}

		private void doMenu()
		{
			Telerik.WebControls.RadMenu menu = this.RadMenu1;

			// first item does NOT have tooltip manager
			Telerik.WebControls.RadMenuItem item1 = new Telerik.WebControls.RadMenuItem();
			item1.Text = "test 1";
			item1.Value = "tst1";
			item1.ID = "test1ID";

			// the tooltip text will render inside the object - standard behavior
			item1.ToolTip = "this tool tip should render without the tool tip manager";

			menu.Items.Add(item1);

			// second item HAS tooltip manager
			Telerik.WebControls.RadMenuItem item2 = new Telerik.WebControls.RadMenuItem();
			item2.Text = "test 2";
			item2.Value = "tst2";
			// This ID is the value registered in RadToolTipManager1.TargetControls below, so
			// changing it changes which control the manager targets.
			item2.ID = "test2ID";

			// the tooltip will NOT be rendered inside this object once the tooltip manager is called
			item2.ToolTip = "this one should render WITH the tooltip manager";

			menu.Items.Add(item2);

			// add the control to the tooltip manager array
			RadToolTipManager1.TargetControls.Add(item2.ID);
		}

		/// <summary>
		/// Wired up through the btnAjax property setter. Each call to doMenu appends to RadMenu1's
		/// existing items rather than replacing them.
		/// </summary>
		private void btnAjax_Click(object sender, EventArgs e)
		{
			doMenu();
			lblAjax.Text = "Ajax Fired! " + System.DateTime.Now.ToString();
		}
	}

}
