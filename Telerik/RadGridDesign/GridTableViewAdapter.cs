/*
 * Lets designer code read and change a GridTableView through the DesignOptions interface. Most
 * overrides pass each get and set straight to the wrapped view. Instance returns the view itself.
 * The style, pager and column properties only return the view's objects and have no setter.
 * DataKeyNames is the one property reached by name through TypeDescriptor, with its value
 * converted to and from a single string.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;

using Telerik.WebControls;

namespace Telerik.RadGridDesign
{
	internal class GridTableViewAdapter : DesignOptions
	{

		/// <summary>
		/// The wrapped table view. It is set once in the constructor, and every member below reads
		/// or writes it.
		/// </summary>
		private GridTableView _wrappedBaseDataList;
		public GridTableViewAdapter(GridTableView toWrap)
		{
			_wrappedBaseDataList = toWrap;
		}

		/// <summary>
		/// Returns the wrapped GridTableView, not the adapter, so callers that need the real
		/// control get it here.
		/// </summary>
		public override Control Instance
		{
			get
			{
				return _wrappedBaseDataList;
			}
		}

		public override bool ShowHeader
		{
			get
			{
				return _wrappedBaseDataList.ShowHeader;
			}
			set
			{
				_wrappedBaseDataList.ShowHeader = value;
			}
		}

		public override bool ShowFooter
		{
			get
			{
				return _wrappedBaseDataList.ShowFooter;
			}
			set
			{
				_wrappedBaseDataList.ShowFooter = value;
			}
		}

		public override bool AllowPaging
		{
			get
			{
				return _wrappedBaseDataList.AllowPaging;
			}
			set
			{
				_wrappedBaseDataList.AllowPaging = value;
			}
		}

		public override bool AllowSorting
		{
			get
			{
				return _wrappedBaseDataList.AllowSorting;
			}
			set
			{
				_wrappedBaseDataList.AllowSorting = value;
			}
		}

		/// <summary>
		/// Getter only: callers cannot swap the pager style through the adapter, only work with the
		/// object the view returns.
		/// </summary>
		public override GridPagerStyle PagerStyle
		{
			get
			{
				return _wrappedBaseDataList.PagerStyle;
			}
		}

		public override bool AllowCustomPaging
		{
			get
			{
				return _wrappedBaseDataList.AllowCustomPaging;
			}
			set
			{
				_wrappedBaseDataList.AllowCustomPaging = value;
			}
		}

		public override int PageSize
		{
			get
			{
				return _wrappedBaseDataList.PageSize;
			}
			set
			{
				_wrappedBaseDataList.PageSize = value;
			}
		}

		public override int CellPadding
		{
			get
			{
				return _wrappedBaseDataList.CellPadding;
			}
			set
			{
				_wrappedBaseDataList.CellPadding = value;
			}
		}

		public override int CellSpacing
		{
			get
			{
				return _wrappedBaseDataList.CellSpacing;
			}
			set
			{
				_wrappedBaseDataList.CellSpacing = value;
			}
		}

		public override GridLines GridLines
		{
			get
			{
				return _wrappedBaseDataList.GridLines;
			}
			set
			{
				_wrappedBaseDataList.GridLines = value;
			}
		}

		public override Color BorderColor
		{
			get
			{
				return _wrappedBaseDataList.BorderColor;
			}
			set
			{
				_wrappedBaseDataList.BorderColor = value;
			}
		}

		public override Unit BorderWidth
		{
			get
			{
				return _wrappedBaseDataList.BorderWidth;
			}
			set
			{
				_wrappedBaseDataList.BorderWidth = value;
			}
		}

		public override bool AutoGenerateColumns
		{
			get
			{
				return _wrappedBaseDataList.AutoGenerateColumns;
			}
			set
			{
				_wrappedBaseDataList.AutoGenerateColumns = value;
			}
		}

		/// <summary>
		/// Getter only: the column collection cannot be replaced through the adapter.
		/// </summary>
		public override GridColumnCollection Columns
		{
			get
			{
				return _wrappedBaseDataList.Columns;
			}
		}

		public override string DataMember
		{
			get
			{
				return _wrappedBaseDataList.DataMember;
			}
			set
			{
				_wrappedBaseDataList.DataMember = value;
			}
		}

		public override bool AllowFilteringByColumn
		{
			get
			{
				return _wrappedBaseDataList.AllowFilteringByColumn;
			}
			set
			{
				_wrappedBaseDataList.AllowFilteringByColumn = value;
			}
		}

		public override bool AllowMultiColumnSorting
		{
			get
			{
				return _wrappedBaseDataList.AllowMultiColumnSorting;
			}
			set
			{
				_wrappedBaseDataList.AllowMultiColumnSorting = value;
			}
		}

		/// <summary>
		/// The value is turned into text and back with the property's own TypeConverter, so the
		/// designer can show and edit the keys as one string whatever their stored type.
		/// </summary>
		public override string DataKeyNames
		{
			get 
			{
				// The descriptor is looked up again on every get. The name indexer matches
				// case-sensitively, so it must read exactly "DataKeyNames".
				PropertyDescriptor keyNamesProp = TypeDescriptor.GetProperties(_wrappedBaseDataList)["DataKeyNames"];

				// ConvertTo with typeof(string) asks the converter to render the current value as
				// text. The cast expects that converter to return a string.
				return (string)keyNamesProp.Converter.ConvertTo(keyNamesProp.GetValue(_wrappedBaseDataList), typeof(string));
			}
			set
			{
				// Same lookup as the getter. The setter keeps no cached descriptor.
				PropertyDescriptor keyNamesProp = TypeDescriptor.GetProperties(_wrappedBaseDataList)["DataKeyNames"];
				// ConvertFrom parses the incoming string back into the property's type before
				// SetValue writes it onto the view.
				keyNamesProp.SetValue(_wrappedBaseDataList, keyNamesProp.Converter.ConvertFrom(value));
			}
		}

		/// <summary>
		/// The style properties from here on are getter-only. They hand out the view's style
		/// objects rather than accepting new ones.
		/// </summary>
		public override Style ControlStyle
		{
			get
			{
				return _wrappedBaseDataList.ControlStyle;
			}
		}

		public override Style HeaderStyle
		{
			get
			{
				return _wrappedBaseDataList.HeaderStyle;
			}
		}

		public override Style FooterStyle
		{
			get
			{
				return _wrappedBaseDataList.FooterStyle;
			}
		}

		public override Style ItemStyle
		{
			get
			{
				return _wrappedBaseDataList.ItemStyle;
			}
		}

		public override Style AlternatingItemStyle
		{
			get
			{
				return _wrappedBaseDataList.AlternatingItemStyle;
			}
		}

		public override Style SelectedItemStyle
		{
			get
			{
				return _wrappedBaseDataList.SelectedItemStyle;
			}
		}

		public override Style EditItemStyle
		{
			get
			{
				return _wrappedBaseDataList.EditItemStyle;
			}
		}

		public override Style GroupHeaderItemStyle
		{
			get
			{
				return _wrappedBaseDataList.GroupHeaderItemStyle;
			}
		}
	}
}
