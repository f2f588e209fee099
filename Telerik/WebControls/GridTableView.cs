/*
 * Builds the rows of one grid table and keeps enough in view state to build the same rows again on
 * a postback. A binding (DataBind, reached through Rebind and InternalRebind) runs CreateItems
 * with the data source: it makes the data source view, fills the render columns, adds the command,
 * pager, header, insert-form, group-header, data, edit-form, nested, footer and pager rows in that
 * order, and records the item count, generated columns, insert flag and edited indexes. Without a
 * binding, CreateChildControls runs CreateItems from those records instead. Render hides collapsed
 * groups, applies the styles and writes the table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// Where CreateItems puts the command row: Top adds it before the top pager and the header,
	/// Bottom after the footer and the bottom pager, None adds none.
	/// </summary>
	public enum GridCommandItemDisplay
	{
		None,
		Top,
		Bottom
	}

	/// <summary>
	/// Typed list of table views; CreateDetailTableView hands this same instance on to every view
	/// it makes, so a change to it reaches them all.
	/// </summary>
	public class GridTableViewCollection : CollectionBase
	{
		public GridTableView this[int index]
		{
			get
			{
				return (GridTableView)List[index];
			}
		}

		public void Add(GridTableView tableView)
		{
			List.Add(tableView);
		}
	}

	/// <summary>
	/// A fixed set of data items: CreateItems builds a new collection after each build instead of
	/// changing the old one, so a reference taken earlier keeps the earlier rows.
	/// </summary>
	public class GridDataItemCollection : ReadOnlyCollectionBase
	{
		internal GridDataItemCollection(ArrayList items)
		{
			InnerList.AddRange(items);
		}

		public GridDataItem this[int index]
		{
			get
			{
				return (GridDataItem)InnerList[index];
			}
		}
	}

	/// <summary>
	/// One table of the grid: the master table or a detail table under an expanded data item. Bound
	/// (DataBind, Rebind) it builds its rows from the data; on a postback it builds the same rows
	/// again from view state, their cells keeping their text there.
	/// </summary>
	[ParseChildren(true), PersistChildren(false)]
	public partial class GridTableView : GridBaseDataList, INamingContainer
	{
		/// <summary>
		/// Set only for the master table by the internal constructor; OwnerGrid reaches the grid
		/// through the parent item for detail tables.
		/// </summary>
		private RadGrid _ownerGrid;
		/// <summary>
		/// Set only by CreateDetailTableView; its being null is what IsDetailTable, OwnerGrid and
		/// HierarchicalPrefix test.
		/// </summary>
		private GridDataItem _parentItem;
		private object _dataSource;
		private GridColumnCollection _columns;
		private GridTableViewCollection _detailTables;
		private GridEditFormSettings _editFormSettings;
		private GridExpandColumn _expandColumn;
		/// <summary>
		/// Starts empty so the loops over it do nothing before the first build; cell i of every
		/// header, data and footer row belongs to column i.
		/// </summary>
		private GridColumn[] _renderColumns = new GridColumn[0];
		private GridDataItemCollection _items = new GridDataItemCollection(new ArrayList());
		/// <summary>
		/// Assigned only while binding; OpenedGroups reads its grouped tables and
		/// CreateEditFormItem its insertion object during that same CreateItems call.
		/// </summary>
		private GridDataSourceView _dataSourceView;
		/// <summary>
		/// Read once by InternalRebind and then reset, so a reason set by SetRebindReason covers a
		/// single rebinding.
		/// </summary>
		private GridRebindReason _rebindReason;
		private TableItemStyle _headerStyle;
		private TableItemStyle _footerStyle;
		private TableItemStyle _itemStyle;
		private TableItemStyle _alternatingItemStyle;
		private TableItemStyle _selectedItemStyle;
		private TableItemStyle _editItemStyle;
		private TableItemStyle _groupHeaderItemStyle;

		public GridTableView()
		{
		}

		internal GridTableView(RadGrid ownerGrid)
		{
			_ownerGrid = ownerGrid;
		}

		#region Settings

		/// <summary>
		/// The default is returned but not stored, so an unset PageSize reads as 10 and view state
		/// gets no entry until a setter runs.
		/// </summary>
		private object Setting(string key, object defaultValue)
		{
			object o = ViewState[key];
			return (o == null) ? defaultValue : o;
		}

		public RadGrid OwnerGrid
		{
			get
			{
				// Detail tables walk up through their parent items' views until the master table's
				// own grid is reached, at any depth.
				return (_parentItem == null) ? _ownerGrid : _parentItem.OwnerTableView.OwnerGrid;
			}
		}

		/// <summary>
		/// The data item whose detail table this is; null for the master table.
		/// </summary>
		public GridDataItem ParentItem
		{
			get
			{
				return _parentItem;
			}
		}

		public bool IsDetailTable
		{
			get
			{
				return _parentItem != null;
			}
		}

		/// <summary>
		/// The table view whose rows are rendered for this one.
		/// </summary>
		public GridTableView RenderTableView
		{
			get
			{
				return this;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get
			{
				// Not kept in view state, so it has to be supplied again before each binding;
				// InternalRebind clears it for detail tables before asking for their data.
				return _dataSource;
			}
			set
			{
				_dataSource = value;
			}
		}

		public string DataMember
		{
			get { return (string)Setting("DataMember", ""); }
			set { ViewState["DataMember"] = value; }
		}

		[TypeConverter(typeof(StringArrayConverter))]
		public string[] DataKeyNames
		{
			// An unset value yields a new empty array on each read, so appending to the result
			// changes nothing.
			get { return (string[])Setting("DataKeyNames", new string[0]); }
			set { ViewState["DataKeyNames"] = value; }
		}

		public bool AutoGenerateColumns
		{
			get { return (bool)Setting("AutoGenerateColumns", true); }
			set { ViewState["AutoGenerateColumns"] = value; }
		}

		/// <summary>
		/// Fields a record lacks read as DBNull instead of failing the binding.
		/// </summary>
		public bool RetrieveNullAsDBNull
		{
			get { return (bool)Setting("RetrieveNullAsDBNull", false); }
			set { ViewState["RetrieveNullAsDBNull"] = value; }
		}

		public bool ShowHeader
		{
			get { return (bool)Setting("ShowHeader", true); }
			set { ViewState["ShowHeader"] = value; }
		}

		public bool ShowFooter
		{
			get { return (bool)Setting("ShowFooter", false); }
			set { ViewState["ShowFooter"] = value; }
		}

		public bool AllowFilteringByColumn
		{
			get { return (bool)Setting("AllowFilteringByColumn", false); }
			set { ViewState["AllowFilteringByColumn"] = value; }
		}

		public int CellPadding
		{
			// Copied to the rendered table in Render; -1 is the Table control's unset value, so no
			// padding attribute is written.
			get { return (int)Setting("CellPadding", -1); }
			set { ViewState["CellPadding"] = value; }
		}

		public int CellSpacing
		{
			get { return (int)Setting("CellSpacing", 0); }
			set { ViewState["CellSpacing"] = value; }
		}

		public GridLines GridLines
		{
			get { return (GridLines)Setting("GridLines", GridLines.Both); }
			set { ViewState["GridLines"] = value; }
		}

		public GridCommandItemDisplay CommandItemDisplay
		{
			get { return (GridCommandItemDisplay)Setting("CommandItemDisplay", GridCommandItemDisplay.None); }
			set { ViewState["CommandItemDisplay"] = value; }
		}

		/// <summary>
		/// Whether the next binding shows the insert form (InitInsert sets it, PerformInsert and
		/// Cancel clear it).
		/// </summary>
		public bool IsItemInserted
		{
			get { return (bool)Setting("IsItemInserted", false); }
			set { ViewState["IsItemInserted"] = value; }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridColumnCollection Columns
		{
			get
			{
				if (_columns == null)
				{
					// Starts tracking at once when the view already tracks, so changes made after
					// that point are caught by SaveViewState.
					_columns = new GridColumnCollection(this);
					if (IsTrackingViewState)
					{
						((IStateManager)_columns).TrackViewState();
					}
				}
				return _columns;
			}
		}

		/// <summary>
		/// The templates of the detail tables shown under each expanded data item.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridTableViewCollection DetailTables
		{
			get
			{
				// Not part of this view's view state; CreateRenderColumns adds the expand column
				// whenever it holds any view.
				if (_detailTables == null)
				{
					_detailTables = new GridTableViewCollection();
				}
				return _detailTables;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridEditFormSettings EditFormSettings
		{
			get
			{
				if (_editFormSettings == null)
				{
					_editFormSettings = new GridEditFormSettings();
				}
				return _editFormSettings;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle HeaderStyle
		{
			get
			{
				return GetStyle(ref _headerStyle);
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle FooterStyle
		{
			get
			{
				return GetStyle(ref _footerStyle);
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle ItemStyle
		{
			get
			{
				return GetStyle(ref _itemStyle);
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle AlternatingItemStyle
		{
			get
			{
				return GetStyle(ref _alternatingItemStyle);
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle SelectedItemStyle
		{
			get
			{
				return GetStyle(ref _selectedItemStyle);
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle EditItemStyle
		{
			get
			{
				return GetStyle(ref _editItemStyle);
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle GroupHeaderItemStyle
		{
			get
			{
				return GetStyle(ref _groupHeaderItemStyle);
			}
		}

		/// <summary>
		/// Creates the style on first use in the field passed by reference, each style property
		/// owning its own field; a style never read stays null, and SaveViewState stores null for
		/// it.
		/// </summary>
		private TableItemStyle GetStyle(ref TableItemStyle style)
		{
			if (style == null)
			{
				style = new TableItemStyle();
				if (IsTrackingViewState)
				{
					((IStateManager)style).TrackViewState();
				}
			}
			return style;
		}

		#endregion

		#region Items

		/// <summary>
		/// The data items, in display order.
		/// </summary>
		public GridDataItemCollection Items
		{
			get
			{
				// Ensures the rows exist first, so on a postback reading Items builds them from
				// view state.
				EnsureChildControls();
				return _items;
			}
		}

		public GridItem[] GetItems(params GridItemType[] itemTypes)
		{
			ArrayList found = new ArrayList();
			// Walks every row in table order, group headers and pager rows included, and keeps
			// those whose type is among itemTypes; with no types given the result is empty.
			foreach (GridItem item in ExtractTable().Rows)
			{
				if (Array.IndexOf(itemTypes, item.ItemType) != -1)
				{
					found.Add(item);
				}
			}
			return (GridItem[])found.ToArray(typeof(GridItem));
		}

		public GridTable ExtractTable()
		{
			EnsureChildControls();
			// Both CreateItems and CreateChildControls clear the controls and add the table first,
			// so index 0 is always the GridTable.
			return (GridTable)Controls[0];
		}

		/// <summary>
		/// The columns the rows show, in order: the expand column when there are detail tables, the
		/// declared columns, then the generated ones.
		/// </summary>
		public GridColumn[] RenderColumns
		{
			get
			{
				return _renderColumns;
			}
		}

		/// <summary>
		/// Whether the view was bound (now or in an earlier request), so its rows can be built.
		/// </summary>
		internal bool HasStructure
		{
			get
			{
				// _ItemCount is written only at the end of a binding, so a view never bound gets
				// just an empty GridTable from CreateChildControls.
				return ViewState["_ItemCount"] != null;
			}
		}

		#endregion

		#region Binding

		public void SetRebindReason(GridRebindReason reason)
		{
			_rebindReason = reason;
		}

		public void Rebind()
		{
			InternalRebind();
		}

		/// <summary>
		/// Asks for the data (NeedDataSource for the master table, DetailTableDataBind for a detail
		/// table) and binds the view to it.
		/// </summary>
		public void InternalRebind()
		{
			// A detail table's data source is cleared so the DetailTableDataBind handler has to
			// supply one; if it sets none, CreateDataSourceView returns the empty view and no data
			// rows are built.
			if (IsDetailTable)
			{
				DataSource = null;
				OwnerGrid.OnDetailTableDataBind(new GridDetailTableDataBindEventArgs(this));
			}
			else
			{
				OwnerGrid.OnNeedDataSource(new GridNeedDataSourceEventArgs(_rebindReason));
			}
			// Reset after the event, so the next rebinding passes the default reason unless
			// SetRebindReason runs again.
			_rebindReason = default(GridRebindReason);
			DataBind();
		}

		public override void DataBind()
		{
			// Marking the child controls as created stops a later EnsureChildControls from
			// replacing the fresh rows with rows built from view state.
			OnDataBinding(EventArgs.Empty);
			CreateItems(true);
			ChildControlsCreated = true;
		}

		protected override void CreateChildControls()
		{
			if (HasStructure)
			{
				CreateItems(false);
			}
			else
			{
				Controls.Clear();
				Controls.Add(new GridTable());
			}
		}

		internal GridDataSourceView CreateDataSourceView()
		{
			object dataSource = DataSource;
			// An IListSource such as a DataTable or DataSet is replaced by its list; the result
			// must be enumerable or the cast below throws.
			if (dataSource is IListSource)
			{
				dataSource = ((IListSource)dataSource).GetList();
			}
			if (dataSource == null)
			{
				// CreateItems compares the result with this shared Empty view by reference to tell
				// that there is no data.
				return GridDataSourceView.Empty;
			}
			GridDataSourceView view = new GridTableDataSourceView(this, (IEnumerable)dataSource);
			view.TransformEnumerable();
			// Paging, sorting and grouping are set after the enumerable is transformed;
			// PrepareDataSourceView copies back the page index the paging manager kept and records
			// the page count.
			PrepareDataSourceView(view);
			return view;
		}

		/// <summary>
		/// Builds the rows: from the data source when useDataSource, otherwise the same rows again
		/// from what view state kept of the last binding (row count, generated columns, edit forms).
		/// </summary>
		private void CreateItems(bool useDataSource)
		{
			// Kept only when a binding replaces rows already built in this request; matched by
			// hierarchical index, so whichever item takes the same position is expanded again even
			// if its data changed.
			ArrayList expandedIndexes = new ArrayList();
			if (useDataSource && ChildControlsCreated)
			{
				foreach (GridDataItem oldItem in _items)
				{
					if (oldItem.Expanded)
					{
						expandedIndexes.Add(oldItem.ItemIndexHierarchical);
					}
				}
			}
			Controls.Clear();
			GridTable table = new GridTable();
			Controls.Add(table);

			IEnumerable records = new object[0];
			ArrayList editedIndexes = new ArrayList();
			bool inserted;
			if (useDataSource)
			{
				_dataSourceView = CreateDataSourceView();
				string[] autoFields = new string[0];
				string[] autoHeaders = new string[0];
				if (_dataSourceView != GridDataSourceView.Empty)
				{
					records = _dataSourceView.GetRowEnumerable();
					ArrayList autoColumns = _dataSourceView.GetColumns();
					autoFields = new string[autoColumns.Count];
					autoHeaders = new string[autoColumns.Count];
					for (int i = 0; i < autoColumns.Count; i++)
					{
						autoFields[i] = ((GridBoundColumn)autoColumns[i]).DataField;
						autoHeaders[i] = ((GridBoundColumn)autoColumns[i]).HeaderText;
					}
				}
				// Stored even without data, so a postback reads empty arrays rather than nulls.
				ViewState["_AutoFields"] = autoFields;
				ViewState["_AutoHeaders"] = autoHeaders;
				inserted = IsItemInserted;
				ViewState["_Inserted"] = inserted;
			}
			else
			{
				// A postback rebuild loops over an array of nulls as long as the stored count,
				// e.g. _ItemCount 3 gives items 0, 1 and 2 with no records behind them.
				inserted = (bool)ViewState["_Inserted"];
				editedIndexes.AddRange((int[])ViewState["_EditedItems"]);
				records = new object[(int)ViewState["_ItemCount"]];
			}
			// The columns are fixed before any row gets its cells, since InitializeItem makes one
			// cell per render column.
			CreateRenderColumns((string[])ViewState["_AutoFields"], (string[])ViewState["_AutoHeaders"]);
			ApplyColumnOrder();

			if (CommandItemDisplay == GridCommandItemDisplay.Top)
			{
				AddItem(table, new GridCommandItem(this));
			}
			CreatePagerItem(table, true);
			GridHeaderItem header = new GridHeaderItem(this);
			InitializeItem(header);
			InitializeSortingHeader(header);
			AddItem(table, header);
			// The insert form sits right after the header, before any data row.
			if (inserted)
			{
				CreateEditFormItem(table, null, useDataSource);
			}

			ArrayList items = new ArrayList();
			int itemCount = 0;
			foreach (object record in records)
			{
				CreateGroupHeaders(table, record, itemCount, useDataSource);
				// While binding, the grid's EditIndexes hold hierarchical strings: item 3 of the
				// master table is "3", item 1 of a parent item "2"'s first detail table is
				// "2:0_1".
				bool edited = useDataSource ? OwnerGrid.EditIndexes.Contains(HierarchicalPrefix + itemCount) : editedIndexes.Contains(itemCount);
				// Edit mode outranks the alternating pattern; otherwise even counts give Item and
				// odd ones AlternatingItem, group headers not counting.
				GridItemType itemType = edited ? GridItemType.EditItem : ((itemCount % 2 == 0) ? GridItemType.Item : GridItemType.AlternatingItem);
				GridDataItem item = new GridDataItem(this, itemCount, itemType);
				item.SetInEditMode(edited);
				InitializeItem(item);
				if (useDataSource)
				{
					item.DataItem = GridTableDataSourceView.GetDataItem((DataRowView)record);
				}
				// ItemCreated runs after the cells exist but before BindCell fills them with data.
				AddItem(table, item);
				if (useDataSource)
				{
					for (int i = 0; i < _renderColumns.Length; i++)
					{
						_renderColumns[i].BindCell(item.Cells[i], (DataRowView)record);
					}
				}
				items.Add(item);
				if (edited)
				{
					editedIndexes.Add(itemCount);
					CreateEditFormItem(table, item, useDataSource);
				}
				// The nested row follows its data item and that item's edit form.
				if (DetailTables.Count > 0)
				{
					GridNestedViewItem nestedItem = new GridNestedViewItem(this, item);
					item.SetChildItem(nestedItem);
					AddItem(table, nestedItem);
					if (expandedIndexes.Contains(item.ItemIndexHierarchical))
					{
						item.Expanded = true;
					}
				}
				itemCount++;
			}
			_items = new GridDataItemCollection(items);

			GridFooterItem footer = new GridFooterItem(this);
			InitializeItem(footer);
			AddItem(table, footer);
			CreatePagerItem(table, false);
			if (CommandItemDisplay == GridCommandItemDisplay.Bottom)
			{
				AddItem(table, new GridCommandItem(this));
			}
			// Written last, so the row structure in view state always describes the build that
			// just finished.
			if (useDataSource)
			{
				ViewState["_ItemCount"] = itemCount;
				ViewState["_EditedItems"] = editedIndexes.ToArray(typeof(int));
			}
		}

		/// <summary>
		/// What the hierarchical indexes of this view's items start with.
		/// </summary>
		internal string HierarchicalPrefix
		{
			get
			{
				if (_parentItem == null)
				{
					return "";
				}
				// The parent's hierarchical index, a colon, this view's position among the
				// parent's nested views, and an underscore, e.g. "2:0_".
				return _parentItem.ItemIndexHierarchical + ":" + Array.IndexOf(_parentItem.ChildItem.NestedTableViews, this) + "_";
			}
		}

		private void CreateRenderColumns(string[] autoFields, string[] autoHeaders)
		{
			ArrayList columns = new ArrayList();
			if (DetailTables.Count > 0)
			{
				// Made once and reused across builds, always as the first render column.
				if (_expandColumn == null)
				{
					_expandColumn = new GridExpandColumn();
					_expandColumn.SetOwner(this);
				}
				columns.Add(_expandColumn);
			}
			// Declared columns come before the generated ones, the same order on every build so
			// stored cells line up.
			columns.AddRange(Columns);
			for (int i = 0; i < autoFields.Length; i++)
			{
				GridBoundColumn column = new GridBoundColumn();
				column.DataField = autoFields[i];
				column.HeaderText = autoHeaders[i];
				column.SetOwner(this);
				columns.Add(column);
			}
			_renderColumns = (GridColumn[])columns.ToArray(typeof(GridColumn));
		}

		private void InitializeItem(GridItem item)
		{
			for (int i = 0; i < _renderColumns.Length; i++)
			{
				// Header rows get th cells, all others td cells, before each column initializes
				// its cell.
				TableCell cell = (item is GridHeaderItem) ? new TableHeaderCell() : new TableCell();
				item.Cells.Add(cell);
				_renderColumns[i].InitializeCell(cell, i, item);
			}
		}

		/// <summary>
		/// Raises ItemCreated for the item and adds it to the table.
		/// </summary>
		private void AddItem(GridTable table, GridItem item)
		{
			// ItemCreated runs before the item is added, so a handler sees it outside the table's
			// rows.
			OwnerGrid.OnItemCreated(new GridItemEventArgs(item));
			table.Rows.Add(item);
		}

		/// <summary>
		/// The edit form of parentItem, or the insert form when parentItem is null: the user control
		/// named by EditFormSettings (its DataItem set before it is bound), or a text box per bound
		/// column.
		/// </summary>
		private void CreateEditFormItem(GridTable table, GridDataItem parentItem, bool useDataSource)
		{
			GridEditFormItem formItem = new GridEditFormItem(this, parentItem);
			Control form;
			if (EditFormSettings.EditFormType == GridEditFormType.WebUserControl)
			{
				// The fixed ID keeps the loaded control's ID identical on every build, so its
				// posted values can be matched to it again.
				form = Page.LoadControl(EditFormSettings.UserControlName);
				form.ID = "EditFormControl";
				formItem.EditFormCell.Controls.Add(form);
			}
			else
			{
				form = formItem.EditFormCell;
				foreach (GridColumn column in _renderColumns)
				{
					if (column is GridBoundColumn && !((GridBoundColumn)column).ReadOnly)
					{
						TextBox box = new TextBox();
						// The "Edit_" prefix is five characters long, which is why the
						// Substring(5) below gets the field back, e.g. "Edit_Name" gives "Name".
						box.ID = "Edit_" + ((GridBoundColumn)column).DataField;
						form.Controls.Add(new LiteralControl(column.HeaderText + " "));
						form.Controls.Add(box);
						form.Controls.Add(new LiteralControl("<br/>"));
					}
				}
				AddFormButton(form, (parentItem == null) ? "Insert" : "Update", (parentItem == null) ? "PerformInsert" : "Update");
				AddFormButton(form, "Cancel", "Cancel");
			}
			AddItem(table, formItem);
			if (useDataSource && form.Parent != null)
			{
				// Data goes into the form only while binding; the insert form gets the view's
				// insertion object built from an empty Hashtable, an edit form its data item's
				// DataItem.
				formItem.DataItem = (parentItem == null) ? _dataSourceView.GetObjectForInsertion(new Hashtable()) : parentItem.DataItem;
				if (form is TableCell)
				{
					foreach (Control control in form.Controls)
					{
						if (control is TextBox)
						{
							object value = DataBinder.GetPropertyValue(formItem.DataItem, control.ID.Substring(5));
							((TextBox)control).Text = (value == null) ? "" : value.ToString();
						}
					}
				}
				else
				{
					// A user control receives the data item only when it exposes a DataItem
					// property; DataBind runs either way.
					PropertyDescriptor dataItemProperty = TypeDescriptor.GetProperties(form)["DataItem"];
					if (dataItemProperty != null)
					{
						dataItemProperty.SetValue(form, formItem.DataItem);
					}
					form.DataBind();
				}
			}
		}

		private static void AddFormButton(Control form, string text, string commandName)
		{
			Button button = new Button();
			button.Text = text;
			button.CommandName = commandName;
			button.CausesValidation = false;
			form.Controls.Add(button);
		}

		/// <summary>
		/// A new detail table view made from this template for the data item parentItem.
		/// </summary>
		internal GridTableView CreateDetailTableView(GridDataItem parentItem)
		{
			// Every view state entry of this view is copied, so settings made on it carry over to
			// each detail table made from it.
			GridTableView view = new GridTableView();
			foreach (string key in ViewState.Keys)
			{
				view.ViewState[key] = ViewState[key];
			}
			if (ControlStyleCreated)
			{
				view.ControlStyle.CopyFrom(ControlStyle);
			}
			view.HeaderStyle.CopyFrom(HeaderStyle);
			view.FooterStyle.CopyFrom(FooterStyle);
			view.ItemStyle.CopyFrom(ItemStyle);
			view.AlternatingItemStyle.CopyFrom(AlternatingItemStyle);
			view.SelectedItemStyle.CopyFrom(SelectedItemStyle);
			view.EditItemStyle.CopyFrom(EditItemStyle);
			view.GroupHeaderItemStyle.CopyFrom(GroupHeaderItemStyle);
			view.PagerStyle.CopyFrom(PagerStyle);
			foreach (GridColumn column in Columns)
			{
				// Columns are copies of their own, while the detail tables and edit form settings
				// below are shared by reference with this view.
				view.Columns.Add(column.CreateCopy());
			}
			view._detailTables = DetailTables;
			view._editFormSettings = EditFormSettings;
			view._parentItem = parentItem;
			return view;
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Puts the styles on the rows and cells before they are rendered: item styles by item type,
		/// column styles, hidden columns and rows, the expand buttons' text.
		/// </summary>
		protected virtual void PrepareItemsForRender(GridTable table)
		{
			foreach (GridItem item in table.Rows)
			{
				switch (item.ItemType)
				{
					case GridItemType.Header:
						// The header stays rendered and is hidden by CSS when ShowHeader is false,
						// while a hidden footer is not rendered at all.
						item.Display = ShowHeader;
						item.MergeStyle(HeaderStyle);
						break;
					case GridItemType.Footer:
						item.Visible = ShowFooter;
						item.MergeStyle(FooterStyle);
						break;
					case GridItemType.AlternatingItem:
						// MergeStyle keeps values already set, so the alternating or edit style
						// wins over ItemStyle, while the selected style below is applied over
						// both.
						item.MergeStyle(AlternatingItemStyle);
						item.MergeStyle(ItemStyle);
						break;
					case GridItemType.Item:
						item.MergeStyle(ItemStyle);
						break;
					case GridItemType.EditItem:
						item.MergeStyle(EditItemStyle);
						item.MergeStyle(ItemStyle);
						break;
					case GridItemType.GroupHeader:
						item.MergeStyle(GroupHeaderItemStyle);
						break;
					case GridItemType.CommandItem:
						new CommandItemDecorator(item).DecorateItem(this, _renderColumns);
						break;
				}
				if (item is GridDataItem && ((GridDataItem)item).Selected)
				{
					item.ApplyStyle(SelectedItemStyle);
				}
				if (!item.Display)
				{
					item.Style["display"] = "none";
				}
				// Only these rows have one cell per render column; other rows such as pagers and
				// group headers are skipped here.
				if (!(item is GridDataItem || item is GridHeaderItem || item is GridFooterItem))
				{
					continue;
				}
				for (int i = 0; i < _renderColumns.Length; i++)
				{
					TableCell cell = item.Cells[i];
					GridColumn column = _renderColumns[i];
					cell.MergeStyle((item is GridHeaderItem) ? column.HeaderStyle : column.ItemStyle);
					if (!column.Display)
					{
						cell.Style["display"] = "none";
					}
					// The expand cell's first control is its button, and its text follows the
					// item's expanded state.
					if (column is GridExpandColumn && item is GridDataItem)
					{
						((Button)cell.Controls[0]).Text = ((GridDataItem)item).Expanded ? "-" : "+";
					}
				}
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			GridTable table = ExtractTable();
			PrepareGroupsForRender(table);
			PrepareItemsForRender(table);
			table.CopyBaseAttributes(this);
			if (ControlStyleCreated)
			{
				table.ApplyStyle(ControlStyle);
			}
			table.CellPadding = CellPadding;
			table.CellSpacing = CellSpacing;
			table.GridLines = GridLines;
			// The ID attribute attaches to the next begin tag written, the table's, so the table
			// carries this view's ClientID.
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			table.RenderControl(writer);
		}

		#endregion

		#region View state

		protected override void LoadViewState(object savedState)
		{
			// Slot layout matches SaveViewState: base state first, then the seven item styles in
			// field order, then the columns.
			object[] state = (object[])savedState;
			if (state == null)
			{
				return;
			}
			base.LoadViewState(state[0]);
			LoadStyle(HeaderStyle, state[1]);
			LoadStyle(FooterStyle, state[2]);
			LoadStyle(ItemStyle, state[3]);
			LoadStyle(AlternatingItemStyle, state[4]);
			LoadStyle(SelectedItemStyle, state[5]);
			LoadStyle(EditItemStyle, state[6]);
			LoadStyle(GroupHeaderItemStyle, state[7]);
			((IStateManager)Columns).LoadViewState(state[8]);
			// Rows built before the view state arrived knew nothing of the last binding.
			ChildControlsCreated = false;
		}

		private static void LoadStyle(Style style, object state)
		{
			if (state != null)
			{
				((IStateManager)style).LoadViewState(state);
			}
		}

		protected override object SaveViewState()
		{
			// The style fields are read directly rather than through their properties, so styles
			// never used are saved as null without being created.
			return new object[] {
				base.SaveViewState(),
				SaveStyle(_headerStyle), SaveStyle(_footerStyle), SaveStyle(_itemStyle), SaveStyle(_alternatingItemStyle),
				SaveStyle(_selectedItemStyle), SaveStyle(_editItemStyle), SaveStyle(_groupHeaderItemStyle),
				(_columns == null) ? null : ((IStateManager)_columns).SaveViewState() };
		}

		private static object SaveStyle(Style style)
		{
			return (style == null) ? null : ((IStateManager)style).SaveViewState();
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			// Styles and columns created after this point start tracking in GetStyle and Columns
			// instead.
			foreach (Style style in new Style[] { _headerStyle, _footerStyle, _itemStyle, _alternatingItemStyle, _selectedItemStyle, _editItemStyle, _groupHeaderItemStyle })
			{
				if (style != null)
				{
					((IStateManager)style).TrackViewState();
				}
			}
			if (_columns != null)
			{
				((IStateManager)_columns).TrackViewState();
			}
		}

		#endregion
	}
}
