using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// A column of a table view: fills one cell of each item it is given.
	/// </summary>
	public abstract class GridColumn : IStateManager
	{
		private StateBag _viewState = new StateBag();
		private bool _trackingViewState;
		private TableItemStyle _headerStyle;
		private TableItemStyle _itemStyle;
		private GridTableView _owner;
		private GridColumn _relatedColumn;

		protected StateBag ViewState
		{
			get
			{
				return _viewState;
			}
		}

		public GridTableView Owner
		{
			get
			{
				return _owner;
			}
		}

		internal void SetOwner(GridTableView owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// The column this one was copied from (a detail table's column copies the column written
		/// in the markup of the DetailTables template).
		/// </summary>
		internal GridColumn RelatedColumn
		{
			get
			{
				return _relatedColumn;
			}
		}

		internal bool HasRelatedColumn
		{
			get
			{
				return _relatedColumn != null;
			}
		}

		public string HeaderText
		{
			get
			{
				object o = ViewState["HeaderText"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["HeaderText"] = value;
			}
		}

		/// <summary>
		/// The name the cells of this column are found by in an item (item["name"]).
		/// </summary>
		public virtual string UniqueName
		{
			get
			{
				object o = ViewState["UniqueName"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["UniqueName"] = value;
			}
		}

		[TypeConverter(typeof(SupportedTypeConverter))]
		public Type DataType
		{
			get
			{
				object o = ViewState["DataType"];
				return (o == null) ? typeof(string) : (Type)o;
			}
			set
			{
				ViewState["DataType"] = value;
			}
		}

		/// <summary>
		/// Whether DataType was set, so the type read from the data source leaves it alone.
		/// </summary>
		internal bool DataTypeSet
		{
			get
			{
				return ViewState["DataType"] != null;
			}
		}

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

		public bool Groupable
		{
			get
			{
				object o = ViewState["Groupable"];
				return (o == null) ? true : (bool)o;
			}
			set
			{
				ViewState["Groupable"] = value;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle HeaderStyle
		{
			get
			{
				if (_headerStyle == null)
				{
					_headerStyle = new TableItemStyle();
					if (_trackingViewState)
					{
						((IStateManager)_headerStyle).TrackViewState();
					}
				}
				return _headerStyle;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public TableItemStyle ItemStyle
		{
			get
			{
				if (_itemStyle == null)
				{
					_itemStyle = new TableItemStyle();
					if (_trackingViewState)
					{
						((IStateManager)_itemStyle).TrackViewState();
					}
				}
				return _itemStyle;
			}
		}

		/// <summary>
		/// Fields of a record this column reads besides those of the data source's schema (name to
		/// field name or PropertyDescriptor); none for the columns here.
		/// </summary>
		public virtual IDictionary GetCustomPropertyDataFields(object dataItem)
		{
			return null;
		}

		/// <summary>
		/// Creates the content of the column's cell in a newly created item (header text, buttons).
		/// </summary>
		public virtual void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
		{
			if (inItem is GridHeaderItem)
			{
				cell.Text = (HeaderText == "") ? "&nbsp;" : HeaderText;
			}
		}

		/// <summary>
		/// Fills the cell of a data item while the item is bound; row holds the fields of its record.
		/// </summary>
		public virtual void BindCell(TableCell cell, DataRowView row)
		{
		}

		/// <summary>
		/// Makes a copy of this column for a detail table created from the DetailTables template.
		/// </summary>
		internal GridColumn CreateCopy()
		{
			GridColumn copy = (GridColumn)Activator.CreateInstance(GetType());
			foreach (string key in ViewState.Keys)
			{
				copy.ViewState[key] = ViewState[key];
			}
			copy.HeaderStyle.CopyFrom(HeaderStyle);
			copy.ItemStyle.CopyFrom(ItemStyle);
			copy._relatedColumn = this;
			return copy;
		}

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _trackingViewState;
			}
		}

		void IStateManager.TrackViewState()
		{
			_trackingViewState = true;
			((IStateManager)_viewState).TrackViewState();
			if (_headerStyle != null)
			{
				((IStateManager)_headerStyle).TrackViewState();
			}
			if (_itemStyle != null)
			{
				((IStateManager)_itemStyle).TrackViewState();
			}
		}

		object IStateManager.SaveViewState()
		{
			object state = ((IStateManager)_viewState).SaveViewState();
			object headerState = (_headerStyle == null) ? null : ((IStateManager)_headerStyle).SaveViewState();
			object itemState = (_itemStyle == null) ? null : ((IStateManager)_itemStyle).SaveViewState();
			if (state == null && headerState == null && itemState == null)
			{
				return null;
			}
			return new Triplet(state, headerState, itemState);
		}

		void IStateManager.LoadViewState(object state)
		{
			if (state == null)
			{
				return;
			}
			Triplet t = (Triplet)state;
			((IStateManager)_viewState).LoadViewState(t.First);
			if (t.Second != null)
			{
				((IStateManager)HeaderStyle).LoadViewState(t.Second);
			}
			if (t.Third != null)
			{
				((IStateManager)ItemStyle).LoadViewState(t.Third);
			}
		}

		#endregion
	}

	/// <summary>
	/// Shows one field of the record as the cell's text.
	/// </summary>
	public class GridBoundColumn : GridColumn
	{
		public string DataField
		{
			get
			{
				object o = ViewState["DataField"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["DataField"] = value;
			}
		}

		public string DataFormatString
		{
			get
			{
				object o = ViewState["DataFormatString"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["DataFormatString"] = value;
			}
		}

		public string SortExpression
		{
			get
			{
				object o = ViewState["SortExpression"];
				return (o == null) ? DataField : (string)o;
			}
			set
			{
				ViewState["SortExpression"] = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				object o = ViewState["ReadOnly"];
				return (o == null) ? false : (bool)o;
			}
			set
			{
				ViewState["ReadOnly"] = value;
			}
		}

		public override string UniqueName
		{
			get
			{
				return (base.UniqueName == "") ? DataField : base.UniqueName;
			}
			set
			{
				base.UniqueName = value;
			}
		}

		public override void BindCell(TableCell cell, DataRowView row)
		{
			object value = row[DataField];
			string text = (value == null || value is DBNull) ? "" : ((DataFormatString == "") ? value.ToString() : String.Format(DataFormatString, value));
			cell.Text = (text == "") ? "&nbsp;" : text;
		}
	}

	/// <summary>
	/// A button in each data item that bubbles CommandName (Edit, UploadFile, ...) to the grid.
	/// </summary>
	public class GridButtonColumn : GridColumn
	{
		public string CommandName
		{
			get
			{
				object o = ViewState["CommandName"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["CommandName"] = value;
			}
		}

		public string Text
		{
			get
			{
				object o = ViewState["Text"];
				return (o == null) ? "" : (string)o;
			}
			set
			{
				ViewState["Text"] = value;
			}
		}

		public override string UniqueName
		{
			get
			{
				return (base.UniqueName == "") ? CommandName : base.UniqueName;
			}
			set
			{
				base.UniqueName = value;
			}
		}

		public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
		{
			base.InitializeCell(cell, columnIndex, inItem);
			if (inItem is GridDataItem)
			{
				Button button = new Button();
				button.Text = Text;
				button.CommandName = CommandName;
				button.CausesValidation = false;
				cell.Controls.Add(button);
			}
		}
	}

	/// <summary>
	/// The first column of a table view with detail tables: the button that expands or collapses a
	/// data item's detail tables.
	/// </summary>
	public class GridExpandColumn : GridColumn
	{
		/// <summary>
		/// It shows no field, so there is nothing to group by.
		/// </summary>
		public GridExpandColumn()
		{
			Groupable = false;
		}

		public override string UniqueName
		{
			get
			{
				return "ExpandColumn";
			}
			set
			{
			}
		}

		public override void InitializeCell(TableCell cell, int columnIndex, GridItem inItem)
		{
			base.InitializeCell(cell, columnIndex, inItem);
			if (inItem is GridDataItem)
			{
				Button button = new Button();
				button.CommandName = "ExpandCollapse";
				button.CausesValidation = false;
				cell.Controls.Add(button);
			}
		}
	}

	public class GridColumnCollection : CollectionBase, IStateManager
	{
		private GridTableView _owner;
		private bool _trackingViewState;

		internal GridColumnCollection(GridTableView owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// The column at index, or null past the last column.
		/// </summary>
		public GridColumn this[int index]
		{
			get
			{
				return (index < Count) ? (GridColumn)List[index] : null;
			}
		}

		public void Add(GridColumn column)
		{
			List.Add(column);
		}

		/// <summary>
		/// The bound columns showing the field (name matched ignoring case).
		/// </summary>
		public GridColumn[] FindAllByDataField(string dataField)
		{
			ArrayList found = new ArrayList();
			foreach (GridColumn column in List)
			{
				if (column is GridBoundColumn && String.Compare(((GridBoundColumn)column).DataField, dataField, true) == 0)
				{
					found.Add(column);
				}
			}
			return (GridColumn[])found.ToArray(typeof(GridColumn));
		}

		/// <summary>
		/// The first bound column showing the field, or null.
		/// </summary>
		public GridColumn FindByDataFieldSafe(string dataField)
		{
			GridColumn[] found = FindAllByDataField(dataField);
			return (found.Length == 0) ? null : found[0];
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((GridColumn)value).SetOwner(_owner);
			if (_trackingViewState)
			{
				((IStateManager)value).TrackViewState();
			}
		}

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _trackingViewState;
			}
		}

		void IStateManager.TrackViewState()
		{
			_trackingViewState = true;
			foreach (IStateManager column in List)
			{
				column.TrackViewState();
			}
		}

		object IStateManager.SaveViewState()
		{
			object[] states = new object[Count];
			bool any = false;
			for (int i = 0; i < Count; i++)
			{
				states[i] = ((IStateManager)List[i]).SaveViewState();
				any |= states[i] != null;
			}
			return any ? states : null;
		}

		void IStateManager.LoadViewState(object state)
		{
			object[] states = (object[])state;
			if (states == null)
			{
				return;
			}
			for (int i = 0; i < states.Length && i < Count; i++)
			{
				((IStateManager)List[i]).LoadViewState(states[i]);
			}
		}

		#endregion
	}

	public enum GridEditFormType
	{
		AutoGenerated,
		WebUserControl
	}

	/// <summary>
	/// What the edit form of an item in edit mode holds: a user control (UserControlName, given its
	/// DataItem before it is bound) or text boxes for the bound columns.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GridEditFormSettings
	{
		private GridEditFormType _editFormType = GridEditFormType.AutoGenerated;
		private string _userControlName = "";

		[NotifyParentProperty(true)]
		public GridEditFormType EditFormType
		{
			get
			{
				return _editFormType;
			}
			set
			{
				_editFormType = value;
			}
		}

		[NotifyParentProperty(true)]
		public string UserControlName
		{
			get
			{
				return _userControlName;
			}
			set
			{
				_userControlName = value;
			}
		}
	}
}
