/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace Telerik.WebControls
{
	internal class GridSupportHelper
	{
		public GridSupportHelper()
		{
		}
	}
}
