using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	public enum GridItemType
	{
		Item,
		AlternatingItem,
		SelectedItem,
		EditItem,
		Header,
		Footer,
		Pager,
		CommandItem,
		NestedView,
		EditFormItem,
		GroupHeader
	}

	/// <summary>
	/// A row of a table view. Commands bubbled from controls inside it reach the grid as
	/// GridCommandEventArgs naming this item.
	/// </summary>
	public class GridItem : TableRow, INamingContainer
	{
		private GridTableView _ownerTableView;
		private int _itemIndex;
		private GridItemType _itemType;
		private object _dataItem;
		private bool _isInEditMode;

		public GridItem(GridTableView ownerTableView, int itemIndex, GridItemType itemType)
		{
			_ownerTableView = ownerTableView;
			_itemIndex = itemIndex;
			_itemType = itemType;
		}

		public GridTableView OwnerTableView
		{
			get
			{
				return _ownerTableView;
			}
		}

		public int ItemIndex
		{
			get
			{
				return _itemIndex;
			}
		}

		public GridItemType ItemType
		{
			get
			{
				return _itemType;
			}
		}

		/// <summary>
		/// The item's index through the hierarchy: "2" in the master table, "2:0_5" for the sixth
		/// item of the first detail table under master item 2.
		/// </summary>
		public string ItemIndexHierarchical
		{
			get
			{
				return _ownerTableView.HierarchicalPrefix + _itemIndex;
			}
		}

		public object DataItem
		{
			get
			{
				return _dataItem;
			}
			set
			{
				_dataItem = value;
			}
		}

		public virtual bool HasChildItems
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the item was created in edit mode.
		/// </summary>
		public bool IsInEditMode
		{
			get
			{
				return _isInEditMode;
			}
		}

		internal void SetInEditMode(bool value)
		{
			_isInEditMode = value;
		}

		/// <summary>
		/// Puts the item in edit mode (or out of it) from the next binding on: the grid's
		/// EditIndexes hold the hierarchical indexes of the items to edit.
		/// </summary>
		public virtual bool Edit
		{
			get
			{
				return _ownerTableView.OwnerGrid.EditIndexes.Contains(ItemIndexHierarchical);
			}
			set
			{
				ArrayList editIndexes = _ownerTableView.OwnerGrid.EditIndexes;
				editIndexes.Remove(ItemIndexHierarchical);
				if (value)
				{
					editIndexes.Add(ItemIndexHierarchical);
				}
			}
		}

		/// <summary>
		/// False hides the row in the browser (display: none); it is still rendered.
		/// </summary>
		public bool Display
		{
			get
			{
				object o = ViewState["Display"];
				return (o == null) ? true : (bool)o;
			}
			set
			{
				ViewState["Display"] = value;
			}
		}

		/// <summary>
		/// Raises a command on the grid as if a button in this item had been clicked.
		/// </summary>
		public void FireCommandEvent(string commandName, object commandArgument)
		{
			RaiseBubbleEvent(this, new GridCommandEventArgs(this, new CommandEventArgs(commandName, commandArgument)));
		}

		protected override bool OnBubbleEvent(object source, EventArgs args)
		{
			if (args is CommandEventArgs && !(args is GridCommandEventArgs))
			{
				RaiseBubbleEvent(this, new GridCommandEventArgs(this, (CommandEventArgs)args));
				return true;
			}
			return false;
		}

		/// <summary>
		/// One cell spanning all columns of the owner table view.
		/// </summary>
		internal TableCell AddSpanningCell()
		{
			TableCell cell = new TableCell();
			cell.ColumnSpan = _ownerTableView.RenderColumns.Length;
			Cells.Add(cell);
			return cell;
		}
	}

	public class GridHeaderItem : GridItem
	{
		public GridHeaderItem(GridTableView ownerTableView)
			: base(ownerTableView, -1, GridItemType.Header)
		{
		}
	}

	public class GridFooterItem : GridItem
	{
		public GridFooterItem(GridTableView ownerTableView)
			: base(ownerTableView, -1, GridItemType.Footer)
		{
		}
	}

	/// <summary>
	/// The command row of a table view, holding the "Add new record" button.
	/// </summary>
	public class GridCommandItem : GridItem
	{
		public GridCommandItem(GridTableView ownerTableView)
			: base(ownerTableView, -1, GridItemType.CommandItem)
		{
			TableCell cell = AddSpanningCell();
			Button addButton = new Button();
			addButton.Text = "Add new record";
			addButton.CommandName = "InitInsert";
			addButton.CausesValidation = false;
			cell.Controls.Add(addButton);
		}
	}

	public class GridGroupHeaderItem : GridItem
	{
		public GridGroupHeaderItem(GridTableView ownerTableView, int itemIndex)
			: base(ownerTableView, itemIndex, GridItemType.GroupHeader)
		{
		}

		public bool Expanded
		{
			get
			{
				object o = ViewState["Expanded"];
				return (o == null) ? true : (bool)o;
			}
			set
			{
				ViewState["Expanded"] = value;
			}
		}
	}

	/// <summary>
	/// An item whose cells are found by the unique names of the columns (item["CustomerID"]).
	/// </summary>
	public abstract class GridEditableItem : GridItem
	{
		protected GridEditableItem(GridTableView ownerTableView, int itemIndex, GridItemType itemType)
			: base(ownerTableView, itemIndex, itemType)
		{
		}

		public TableCell this[string columnUniqueName]
		{
			get
			{
				GridColumn[] columns = OwnerTableView.RenderColumns;
				for (int i = 0; i < columns.Length; i++)
				{
					if (columns[i].UniqueName == columnUniqueName)
					{
						return Cells[i];
					}
				}
				throw new GridException("Cannot find a cell bound to column name '" + columnUniqueName + "'");
			}
		}
	}

	public class GridDataItem : GridEditableItem
	{
		private GridNestedViewItem _childItem;

		public GridDataItem(GridTableView ownerTableView, int itemIndex, GridItemType itemType)
			: base(ownerTableView, itemIndex, itemType)
		{
		}

		/// <summary>
		/// The row after this one holding its detail tables (null when the table view has none).
		/// </summary>
		public GridNestedViewItem ChildItem
		{
			get
			{
				return _childItem;
			}
		}

		internal void SetChildItem(GridNestedViewItem childItem)
		{
			_childItem = childItem;
		}

		public override bool HasChildItems
		{
			get
			{
				return _childItem != null;
			}
		}

		/// <summary>
		/// Shows the detail tables; expanding binds those not bound yet (DetailTableDataBind).
		/// </summary>
		public bool Expanded
		{
			get
			{
				object o = ViewState["Expanded"];
				return (o == null) ? false : (bool)o;
			}
			set
			{
				ViewState["Expanded"] = value;
				if (value && _childItem != null)
				{
					_childItem.BindDetailTables();
				}
			}
		}

		/// <summary>
		/// Kept in the grid's SelectedIndexes by the item's hierarchical index.
		/// </summary>
		public bool Selected
		{
			get
			{
				return OwnerTableView.OwnerGrid.SelectedIndexes.Contains(ItemIndexHierarchical);
			}
			set
			{
				IList selectedIndexes = OwnerTableView.OwnerGrid.SelectedIndexes;
				selectedIndexes.Remove(ItemIndexHierarchical);
				if (value)
				{
					selectedIndexes.Add(ItemIndexHierarchical);
				}
			}
		}
	}

	/// <summary>
	/// The row under a data item that shows its detail tables while it is expanded. NestedViewCell
	/// holds one plain container (rendering through RenderChildren) with the detail tables.
	/// </summary>
	public class GridNestedViewItem : GridItem
	{
		private GridDataItem _parentItem;
		private TableCell _nestedViewCell;
		private Control _container = new PlaceHolder();

		public GridNestedViewItem(GridTableView ownerTableView, GridDataItem parentItem)
			: base(ownerTableView, parentItem.ItemIndex, GridItemType.NestedView)
		{
			_parentItem = parentItem;
			_nestedViewCell = AddSpanningCell();
			_nestedViewCell.Controls.Add(_container);
			foreach (GridTableView template in ownerTableView.DetailTables)
			{
				_container.Controls.Add(template.CreateDetailTableView(parentItem));
			}
		}

		public GridDataItem ParentItem
		{
			get
			{
				return _parentItem;
			}
		}

		public TableCell NestedViewCell
		{
			get
			{
				return _nestedViewCell;
			}
		}

		public GridTableView[] NestedTableViews
		{
			get
			{
				GridTableView[] views = new GridTableView[_container.Controls.Count];
				_container.Controls.CopyTo(views, 0);
				return views;
			}
		}

		internal void BindDetailTables()
		{
			foreach (GridTableView view in NestedTableViews)
			{
				if (!view.HasStructure)
				{
					view.Rebind();
				}
			}
		}

		/// <summary>
		/// A collapsed item's row is rendered empty and hidden, so that the rows the client counts
		/// are the rows of the table.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (_parentItem.Expanded)
			{
				base.Render(writer);
			}
			else
			{
				Style["display"] = "none";
				RenderBeginTag(writer);
				RenderEndTag(writer);
			}
		}
	}

	/// <summary>
	/// The row under an item in edit mode (or at the top of the table for an item being inserted)
	/// holding the edit form in EditFormCell.
	/// </summary>
	public class GridEditFormItem : GridEditableItem
	{
		private GridDataItem _parentItem;
		private TableCell _editFormCell;

		public GridEditFormItem(GridTableView ownerTableView, GridDataItem parentItem)
			: base(ownerTableView, (parentItem == null) ? -1 : parentItem.ItemIndex, GridItemType.EditFormItem)
		{
			_parentItem = parentItem;
			_editFormCell = AddSpanningCell();
			SetInEditMode(true);
		}

		/// <summary>
		/// The data item edited, or null when the form inserts a new record.
		/// </summary>
		public GridDataItem ParentItem
		{
			get
			{
				return _parentItem;
			}
		}

		public TableCell EditFormCell
		{
			get
			{
				return _editFormCell;
			}
		}

		public override bool Edit
		{
			get
			{
				return (_parentItem == null) ? OwnerTableView.IsItemInserted : _parentItem.Edit;
			}
			set
			{
				if (_parentItem == null)
				{
					OwnerTableView.IsItemInserted = value;
				}
				else
				{
					_parentItem.Edit = value;
				}
			}
		}
	}

	public abstract class GridItemDecorator
	{
		private GridItem _item;

		protected GridItemDecorator(GridItem item)
		{
			_item = item;
		}

		public GridItem Item
		{
			get
			{
				return _item;
			}
		}

		public abstract void DecorateItem(GridTableView owner, GridColumn[] columns);
	}
}
