using System;

namespace Telerik.RadGridDesign
{
	/// <summary>
	/// The component editor of a GridTableView: its Format, Paging and Borders pages.
	/// </summary>
	internal class GridTableViewComponentEditor : PropertyBuilderEditor
	{
		public GridTableViewComponentEditor() : base(BordersPropertyPage.IDX_FORMAT)
		{
		}

		protected override Type[] GetComponentEditorPages()
		{
			return new Type[] { typeof(FormatPropertyPage), typeof(PagingPropertyPage), typeof(BordersPropertyPage) };
		}
	}
}
