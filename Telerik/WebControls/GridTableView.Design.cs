using System.ComponentModel;
using Telerik.RadGridDesign;

namespace Telerik.WebControls
{
	[Editor(typeof(GridTableViewComponentEditor), typeof(ComponentEditor))]
	public partial class GridTableView
	{
	}
}
