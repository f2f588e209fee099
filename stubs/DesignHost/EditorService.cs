// Stands in for Visual Studio's property grid as editor service: a drop-down editor's control is
// shown in a modal borderless form until CloseDropDown or Escape.
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DesignHost
{
	internal class EditorService : IWindowsFormsEditorService
	{
		private Form dropDown;

		public void DropDownControl(Control control)
		{
			dropDown = new Form();
			dropDown.Name = "DropDown";
			dropDown.FormBorderStyle = FormBorderStyle.None;
			dropDown.ShowInTaskbar = false;
			dropDown.StartPosition = FormStartPosition.CenterScreen;
			dropDown.KeyPreview = true;
			dropDown.KeyDown += new KeyEventHandler(dropDown_KeyDown);
			dropDown.ClientSize = control.Size;
			control.Dock = DockStyle.Fill;
			dropDown.Controls.Add(control);
			dropDown.ShowDialog();
			dropDown.Controls.Remove(control);
			dropDown.Dispose();
			dropDown = null;
		}

		public void CloseDropDown()
		{
			if (dropDown != null)
			{
				dropDown.Close();
			}
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		private void dropDown_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				CloseDropDown();
			}
		}
	}
}
