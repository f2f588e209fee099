/*
 * Serves as an employee edit form whose bound row is supplied through DataItem. On DataBinding, it
 * fills the title drop-down from a fixed list of four courtesy titles and selects the entry that
 * matches the row's TitleOfCourtesy. DataItem must therefore be set before DataBind is called.
 */
namespace GridUserControlEditFormCS1 {

    using System;
    using System.Collections;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Telerik.WebControls;
    using System.ComponentModel;

    ///<summary>
    ///Summary description for EmployeeDetailsCS.
    ///</summary>
    public class EmployeeDetailsCS : UserControl {
        protected TextBox TextBox7;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox TextBox8;
        protected TextBox TextBox9;
        protected TextBox TextBox10;
        protected TextBox TextBox11;
        protected DropDownList ddlTOC;
        protected TextBox TextBox1;
        protected TextBox TextBox6;
        protected TextBox TextBox2;
        protected TextBox TextBox3;
        protected TextBox Textbox5;
        protected TextBox TextBox4;
        protected Button btnUpdate;
        protected Button btnCancel;
        protected object _dataItem = null;

        private void Page_Load(object sender, EventArgs e) {
        }

        /// <summary>
        /// Holds the row this control edits; DataBinding reads it through DataBinder.Eval.
        /// </summary>
        public object DataItem {
            get {
                return _dataItem;
            }
            set {
                _dataItem = value;
            }
        }

        private void EmployeeDetails_DataBinding(object sender, EventArgs e) {
            ArrayList toc = new ArrayList(new string[] { "Dr.", "Mr.", "Mrs.", "Ms." });
            ddlTOC.DataSource = toc;
            ddlTOC.DataBind();
            // For example, "Mrs." gives index 2. A title that is not in the list gives -1, which
            // clears the selection.
            ddlTOC.SelectedIndex = toc.IndexOf(DataBinder.Eval(DataItem, "TitleOfCourtesy").ToString());
            // The list items remain after the source is cleared, because DataBind has already
            // copied them.
            ddlTOC.DataSource = null;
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
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent() {
            this.Load += new System.EventHandler(this.Page_Load);
            this.DataBinding += new System.EventHandler(this.EmployeeDetails_DataBinding);
        }
        #endregion
    }
}
