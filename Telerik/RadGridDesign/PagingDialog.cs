/*
 * Shows a paging editor as a design-time property page. SetComponent rebuilds the page around a
 * single PagingEditorControl, and the load and save hooks forward to it. The page's data list,
 * pending-change and apply methods are re-exposed as internal members.
 */
namespace Telerik.RadGridDesign
{
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Web;
	using System.Web.UI;
	using System.Windows.Forms;
	using Telerik.WebControls;

	internal sealed class PagingDialog : PropertyPageBase
	{
		public PagingDialog()
		{
		}


		/// <summary>
		/// Found by position, so valid only once SetComponent has put the editor at index 0.
		/// </summary>
		private PagingEditorControl EditorControl
		{
			get
			{
				return (PagingEditorControl) Controls[0];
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

		/// <summary>
		/// The DataGrid paging topic is returned for every component; no IsDataGrid check is made
		/// here.
		/// </summary>
		protected override string HelpKeyword
		{
			get
			{
				return "net.Asp.DataGridProperties.Paging";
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

		internal new GridBaseDataList GetDataList()
		{
			return base.GetDataList();
		}


		#region Implementation Stuff

		private void InitializeDialog()
		{
			Icon = SystemIcons.Application;
			Text = "Paging";
			Controls.Clear();
			System.Windows.Forms.Control editor = new PagingEditorControl();
			Controls.Add(editor);
			Size = new Size(464, 432);
			CommitOnDeactivate = true;
		}

		#endregion
	}
}
