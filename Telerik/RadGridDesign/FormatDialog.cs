/*
 * Shows a format editor as a design-time property page, built the same way as the borders page:
 * SetComponent rebuilds the page around one FormatEditorControl, and load and save forward to it.
 * It also re-exposes the base page's data list, view refresh, save, pending-change and apply
 * methods as internal members, so other code in the assembly can drive the page through this type.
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

	internal sealed class FormatDialog : PropertyPageBase
	{
		public FormatDialog()
		{
		}

		private FormatEditorControl EditorControl
		{
			get
			{
				return (FormatEditorControl) Controls[0];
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

		protected override string HelpKeyword
		{
			get
			{
				if (IsDataGrid)
				{
					return "net.Asp.DataGridProperties.Format";
				}
				return "net.Asp.DataListProperties.Format";
			}
		}

		public override void SetComponent(IComponent component)
		{
			base.SetComponent(component);
			InitializeDialog();
		}

		/// <summary>
		/// Hiding with new only changes access through this type; the same base code still runs.
		/// </summary>
		internal new GridBaseDataList GetDataList()
		{
			return base.GetDataList();
		}

		internal new void RefreshView()
		{
			base.RefreshView();
		}

		internal new void SaveChanges()
		{
			base.SaveChanges();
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
			Text = "Format";
			Controls.Clear();
			Control editor = new FormatEditorControl();
			Controls.Add(editor);
			Size = new Size(464, 432);
			CommitOnDeactivate = true;
		}

		#endregion
	}
}
