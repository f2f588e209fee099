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
			GridTemplateColumn newData = new GridTemplateColumn();
			IGridColumn list = new TemplateColumnAdapter(newData);
		
			// The adapter is returned only after LoadColumnInfo has run on it.
			list.LoadColumnInfo();

			return list;
		}
	}
}
