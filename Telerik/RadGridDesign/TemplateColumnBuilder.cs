/*
 * Creates a new grid template column, wraps it in a template column adapter, and calls
 * LoadColumnInfo on that adapter before returning it.
 */
using System.Windows.Forms;
using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	internal class TemplateColumnBuilder : GridColumnBuilder
	{
		public TemplateColumnBuilder()
			: base("Template Column", 9)
		{
		}

		public override IGridColumn CreateColumn()
		{
			IGridColumn adapter = new TemplateColumnAdapter(new GridTemplateColumn());
		
			adapter.LoadColumnInfo();

			return adapter;
		}
	}
}
