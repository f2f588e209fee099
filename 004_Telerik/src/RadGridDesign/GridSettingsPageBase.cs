using System.Windows.Forms;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// A page of the grid's settings: fills its controls from GridEditor's settings and writes them back.
	/// </summary>
	internal interface IGridSettingsPage
	{
	}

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

		public abstract void LoadSettings();

		public abstract void SaveSettings();
	}
}
