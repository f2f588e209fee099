/*
 * Designer property page titled "Borders" that hosts one BordersEditorControl and hands loading
 * and saving to it. SetComponent must run first: after the base stores the component,
 * InitializeControl clears the page and adds the editor as Controls[0]. BordersControl depends on
 * that position. LoadComponent and SaveComponent then call the editor's LoadControl and
 * SaveControl. CommitOnDeactivate makes the page save when it is left.
 */
using System.ComponentModel;
using System.Windows.Forms;


namespace Telerik.RadGridDesign
{
	internal sealed class BordersPropertyPage: PropertyPageBase
	{
        internal const int IDX_FORMAT = 0;
        internal const int IDX_PAGING = 1;
        internal const int IDX_DATA = 2;
        internal const int IDX_BORDERS = 3;

        /// <summary>
        /// Casts the first child control. This only works after InitializeControl has added the
        /// editor, because before that Controls[0] does not exist.
        /// </summary>
        private BordersEditorControl BordersControl { get { return (BordersEditorControl)this.Controls[0]; } }


        private void InitializeControl()
        {
            this.Icon = System.Drawing.SystemIcons.Application;
            this.Text = "Borders";

            // Clear all controls first, just in case
            this.Controls.Clear();

            this.Controls.Add(new BordersEditorControl());

            this.Size = new System.Drawing.Size(464, 432);

            // Make sure properties get saved when page is left.
            this.CommitOnDeactivate = true;
        }

        private void InitializeComponent()
        {
        }

        protected override void LoadComponent()
        {
            // InitializeComponent is empty, so loading comes down to the editor's LoadControl.
            InitializeComponent();
            this.BordersControl.LoadControl();
        }

        protected override void SaveComponent()
        {
            this.BordersControl.SaveControl();
        }

        public override void SetComponent(IComponent component)
        {
            base.SetComponent(component);
            // Runs after base.SetComponent. Each call rebuilds the page contents from scratch.
            this.InitializeControl();
        }

        protected override string HelpKeyword
        {
            get
            {
                // The help keyword depends on whether the base page treats the edited component as
                // a data grid.
                if (this.IsDataGrid)
                {
                    return "net.Asp.DataGridProperties.Borders";
                }
                return "net.Asp.DataListProperties.Borders";
            }
        }

        /// <summary>
        /// The `new` keyword hides the inherited member rather than overriding it. This wrapper
        /// lifts HasChanges to internal so other classes in the assembly can call it.
        /// </summary>
        internal new bool HasChanges()
        {
            return base.HasChanges();
        }

        internal new void ApplySettings()
        {
            base.ApplySettings();
        }
	}
}
