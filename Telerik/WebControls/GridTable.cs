using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// The table a table view renders: its rows are the view's GridItems in display order.
	/// </summary>
	public class GridTable : Table
	{
	}
}
