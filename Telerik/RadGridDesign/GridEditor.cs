using System;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// What the settings pages share: the grid, its designer and the settings of the table being
	/// edited (all read from the design surface), whether the pages are being filled, and whether
	/// anything was changed since the last save.
	/// </summary>
	internal class GridEditor
	{
		private IGridDesignSurface surface;
		private int updateCount;
		private bool isDirty;

		public event EventHandler IsDirtyChanged;

		public GridEditor(IGridDesignSurface surface)
		{
			this.surface = surface;
		}

		public DesignOptions Settings
		{
			get
			{
				return surface.Options;
			}
		}

		public GridSettings GridEditable
		{
			get
			{
				return Settings;
			}
		}

		public GridDesigner RadGridDesigner
		{
			get
			{
				return surface.Designer;
			}
		}

		public RadGrid Grid
		{
			get
			{
				return surface.ActiveGrid;
			}
		}

		public bool IsDirty
		{
			get
			{
				return isDirty;
			}
			set
			{
				isDirty = value;
				if (IsDirtyChanged != null)
				{
					IsDirtyChanged(this, EventArgs.Empty);
				}
			}
		}

		// While the pages are filled from the settings their change handlers must not mark them dirty.
		public bool IsPopulating()
		{
			return updateCount > 0;
		}

		public bool IsUpdating()
		{
			return IsPopulating();
		}

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			updateCount--;
		}

		public void SetDirty()
		{
			IsDirty = true;
		}

		public void OnIsDirtyChanged()
		{
			SetDirty();
		}
	}
}
