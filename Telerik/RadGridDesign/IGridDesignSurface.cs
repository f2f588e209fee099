/*
 * Declares what a grid design surface exposes: read-only grid, designer, table view and options,
 * plus refresh, apply, can-apply check and close.
 */
using Telerik.WebControls;
using EnvDTE;

namespace Telerik.RadGridDesign
{
	internal interface IGridDesignSurface
	{
		RadGrid ActiveGrid
		{
			get;
		}

		GridDesigner Designer
		{
			get;
		}

		GridTableView TableView
		{
			get;
		}

		DesignOptions Options
		{
			get;
		}

		void Refresh();

		void ApplyChanges();

		bool CanApply();

		void Close();

	}
}
