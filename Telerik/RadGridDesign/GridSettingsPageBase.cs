using System;
using System.Windows.Forms;

namespace Telerik.RadGridDesign
{
	internal interface IGridSettingsPage
	{
	}

	/// <summary>
	/// A page of the grid's settings: fills its controls from GridEditor's settings and writes them back.
	/// </summary>
	internal abstract class GridSettingsPageBase : UserControl
	{
		private GridEditor gridEditor;

		public GridEditor GridEditor
		{
			get
			{
				return gridEditor;
			}
			set
			{
				gridEditor = value;
			}
		}

		public abstract void LoadControl();

		public abstract void SaveControl();

		// A field changed: the settings are dirty, unless the fields are being filled from them.
		protected void option_Changed(object sender, EventArgs e)
		{
			if (!GridEditor.IsPopulating())
			{
				GridEditor.SetDirty();
			}
		}
	}
}
