/*
 * Designer property page titled "Format" built the same way: SetComponent stores the component,
 * then places a FormatEditorControl as the page's only child. LoadComponent and SaveComponent pass
 * through to that editor. The internal `new` wrappers re-expose the base's GetGridDataList,
 * UpdateFormatting, ResetFormatting, HasChanges and ApplySettings to other classes in the
 * assembly.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	internal sealed class FormatPropertyPage : PropertyPageBase
	{
		/// <summary>
		/// Valid only once InitializeControl has put the FormatEditorControl at index 0.
		/// </summary>
		private FormatEditorControl FormatControl { get { return (FormatEditorControl) this.Controls[0]; } }

		private void InitializeControl()
		{
			this.Icon = System.Drawing.SystemIcons.Application;
			this.Text = "Format";

			// Clear all controls first, just in case
			this.Controls.Clear();

			this.Controls.Add(new FormatEditorControl());

            this.Size = new System.Drawing.Size(464, 432);

			// Make sure properties get saved when page is left.
			this.CommitOnDeactivate = true;
		}

		protected override void LoadComponent ()
		{
			this.FormatControl.LoadControl();
		}

		protected override void SaveComponent()
		{
			this.FormatControl.SaveControl();
		}

		protected override string HelpKeyword
		{
			get
			{
				// The help topic switches between the data-grid and data-list keyword based on the
				// base's IsDataGrid.
				if (this.IsDataGrid)
				{
					return "net.Asp.DataGridProperties.Format";
				}
				return "net.Asp.DataListProperties.Format";
			}
		}

		public override void SetComponent(IComponent component)
		{
			base.SetComponent(component);
			
			// Rebuilds the page after the base has taken the component, replacing any editor added
			// earlier.
			this.InitializeControl();
		}

		internal new GridBaseDataList GetGridDataList()
		{
			return base.GetGridDataList();
		}

		internal new void UpdateFormatting()
		{
			base.UpdateFormatting();
		}

		internal new void ResetFormatting()
		{
			base.ResetFormatting();
		}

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
