namespace AJAXEnabledWebApplication1
{

	public partial class _Default
	{

		private System.Web.UI.WebControls.Button _btnAjax;

		protected virtual System.Web.UI.HtmlControls.HtmlForm form1 { get; set; }

		protected virtual System.Web.UI.ScriptManager ScriptManager1 { get; set; }

		protected virtual Telerik.WebControls.RadMenu RadMenu1 { get; set; }

		protected virtual Telerik.Web.UI.RadToolTipManager RadToolTipManager1 { get; set; }

		protected virtual System.Web.UI.WebControls.Button btnAjax
		{
			get
			{
				return _btnAjax;
			}
			set
			{
				if (_btnAjax != null)
				{
					_btnAjax.Click -= new System.EventHandler(btnAjax_Click);
				}
				_btnAjax = value;
				if (_btnAjax != null)
				{
					_btnAjax.Click += new System.EventHandler(btnAjax_Click);
				}
			}
		}

		protected virtual System.Web.UI.WebControls.Label lblAjax { get; set; }

		protected virtual Telerik.Web.UI.RadAjaxManager ajaxManager { get; set; }
	}

}
