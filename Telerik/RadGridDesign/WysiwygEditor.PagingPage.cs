/*
 * Designer property page titled "Paging" that hosts a PagingEditorControl, following the same
 * SetComponent, load and save order as the other pages. Its help keyword is always the data-grid
 * one. It does not check IsDataGrid. Internal `new` wrappers re-expose HasChanges, ApplySettings
 * and GetGridDataList from the base to the rest of the assembly.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	internal sealed class PagingPropertyPage : PropertyPageBase
	{
		/// <summary>
		/// Casts the child added by InitializeControl. The page must have been given a component
		/// before this is read.
		/// </summary>
		private PagingEditorControl PagingControl { get { return (PagingEditorControl) this.Controls[0]; } }
		private void InitializeControl ()
		{
            this.Icon = System.Drawing.SystemIcons.Application;
			this.Text = "Paging";

			// Clear all controls first, just in case
			this.Controls.Clear();

			this.Controls.Add(new PagingEditorControl());
			
			this.Size = new System.Drawing.Size(464, 432);

			// Make sure properties get saved when page is left.
			this.CommitOnDeactivate = true;
		}
		private void InitializeComponent () 
		{
		}
		/// <summary>
		/// InitializeComponent has no body, so loading amounts to the editor's LoadControl.
		/// </summary>
		protected override void LoadComponent ()
		{
			//
			// Call InitializeComponent
			//
			this.InitializeComponent();

			this.PagingControl.LoadControl();
        }
        protected override void SaveComponent()
        {
            this.PagingControl.SaveControl();
        }

		public override void SetComponent(IComponent component)
		{
			base.SetComponent(component);
			// Called after the base stores the component. It clears and rebuilds the page each
			// time.
			this.InitializeControl();
		}

		protected override string HelpKeyword
		{
			get
			{
				return "net.Asp.DataGridProperties.Paging";
			}
		}

		internal new bool HasChanges()
		{
			return base.HasChanges();
		}

		internal new void ApplySettings()
		{
			base.ApplySettings();
		}

		internal new GridBaseDataList GetGridDataList()
		{
			return base.GetGridDataList();
		}
	}
}
