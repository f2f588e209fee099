/*
 * Declares an internal class with no fields, methods or state.
 */
namespace Telerik.RadControlUtils
{
	internal class RadControlHelper
	{
		public RadControlHelper()
		{
		}
	}
}
