// Stands in for the maker's AJAX manager control, which is not part of this program; the page only
// declares it, so it is a plain control.
using System.Web.UI;

namespace Telerik.Web.UI
{
	public class RadAjaxManager : Control
	{
	}
}
