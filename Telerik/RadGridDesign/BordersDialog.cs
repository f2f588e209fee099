/*
 * Shows a borders editor as a design-time property page. SetComponent rebuilds the page with a
 * fresh BordersEditorControl as its only child. The load and save hooks forward to that editor.
 * The editor is found by position, so SetComponent has to run before either hook.
 */
namespace Telerik.RadGridDesign
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.Diagnostics.CodeAnalysis;
	using System.ComponentModel.Design;
	using Telerik.WebControls;

	internal sealed class BordersDialog : PropertyPageBase
	{
		public BordersDialog()
		{
		}


		private BordersEditorControl EditorControl
		{
			get
			{
				return (BordersEditorControl) Controls[0];
			}
		}

		protected override void LoadComponent()
		{
			EditorControl.LoadSettings();
		}

		protected override void SaveComponent()
		{
			EditorControl.SaveSettings();
		}

		public override void SetComponent(IComponent component)
		{
			base.SetComponent(component);
			InitializeDialog();
		}

		protected override string HelpKeyword
		{
			get
			{
				if (IsDataGrid)
				{
					return "net.Asp.DataGridProperties.Borders";
				}
				return "net.Asp.DataListProperties.Borders";
			}
		}

		internal new bool HasPendingChanges()
		{
			return base.HasPendingChanges();
		}

		internal new void ApplyChanges()
		{
			base.ApplyChanges();
		}


		#region Implementation Stuff
		
		private void InitializeDialog()
		{
			Icon = SystemIcons.Application;
			Text = "Borders";
			// Clearing first keeps the new editor at index 0, where EditorControl looks for it.
			Controls.Clear();
			Control editor = new BordersEditorControl();
			Controls.Add(editor);
			Size = new Size(464, 432);
			CommitOnDeactivate = true;
		}

		#endregion
	}
}
