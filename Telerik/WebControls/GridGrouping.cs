using System;
using System.Collections;

namespace Telerik.WebControls
{
	public enum GridAggregateFunction
	{
		None,
		Sum,
		Min,
		Max,
		Last,
		First,
		Count
	}

	/// <summary>How a group is cut by the page: begun on an earlier page, going on to a later one, or both.</summary>
	public enum GridGroupSplitMode
	{
		Continued = 1,
		Continues = 2,
		Both = 3
	}

	public enum GridGroupsChangingAction
	{
		Group
	}

	[Flags]
	public enum GridRebindReason
	{
		PostBackEvent = 1,
		DetailTableBinding = 2
	}

	/// <summary>Kept in the "SplitGroup" cell of a group row cut by the page boundary.</summary>
	public class GridSplitGroup
	{
		private GridGroupSplitMode _mode;
		private int _groupItemsCount;
		private int _actualItemCount;

		public GridGroupSplitMode Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		/// <summary>Rows of the whole group.</summary>
		public int GroupItemsCount
		{
			get { return _groupItemsCount; }
			set { _groupItemsCount = value; }
		}

		/// <summary>Rows of the group on this page.</summary>
		public int ActualItemCount
		{
			get { return _actualItemCount; }
			set { _actualItemCount = value; }
		}
	}

	public class GridGroupByException : Exception
	{
		public GridGroupByException(string message) : base(message)
		{
		}
	}

	public class GridGroupByField
	{
		private string _fieldName;
		private string _fieldAlias;
		private string _headerText;
		private GridAggregateFunction _aggregate;
		private GridSortOrder _sortOrder = GridSortOrder.Ascending;

		public GridGroupByField()
		{
		}

		public GridGroupByField(string fieldName, string fieldAlias, GridAggregateFunction aggregate)
		{
			_fieldName = fieldName;
			_fieldAlias = fieldAlias;
			_aggregate = aggregate;
		}

		internal GridGroupByField(object[] state)
		{
			_fieldName = (string)state[0];
			_fieldAlias = (string)state[1];
			_headerText = (string)state[2];
			_aggregate = (GridAggregateFunction)(int)state[3];
			_sortOrder = (GridSortOrder)(int)state[4];
		}

		internal object[] SaveState()
		{
			return new object[] { _fieldName, _fieldAlias, _headerText, (int)_aggregate, (int)_sortOrder };
		}

		public string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; }
		}

		/// <summary>Column name in the grouped table; an aggregate without alias is named e.g. "CountOrderID".</summary>
		public string FieldAlias
		{
			get
			{
				if (_fieldAlias != null && _fieldAlias != "")
				{
					return _fieldAlias;
				}
				return _aggregate == GridAggregateFunction.None ? _fieldName : _aggregate.ToString() + _fieldName;
			}
			set { _fieldAlias = value; }
		}

		public string HeaderText
		{
			get { return _headerText == null || _headerText == "" ? FieldAlias : _headerText; }
			set { _headerText = value; }
		}

		public GridAggregateFunction Aggregate
		{
			get { return _aggregate; }
			set { _aggregate = value; }
		}

		public GridSortOrder SortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
	}

	/// <summary>
	/// One grouping level: the fields it groups by and the fields (with aggregates) its group
	/// header shows.
	/// </summary>
	public class GridGroupByExpression
	{
		private ArrayList _groupByFields = new ArrayList();
		private ArrayList _selectFields = new ArrayList();

		public GridGroupByExpression()
		{
		}

		/// <summary>Groups by the column's data field, its header text naming the group.</summary>
		public GridGroupByExpression(GridColumn column)
		{
			string dataField = ((GridBoundColumn)column).DataField;
			GridGroupByField field = new GridGroupByField(dataField, dataField, GridAggregateFunction.None);
			field.HeaderText = column.HeaderText;
			_groupByFields.Add(field);
			_selectFields.Add(field);
		}

		public ICollection GroupByFields
		{
			get { return _groupByFields; }
		}

		/// <summary>The group-by and the select fields' states, for view state.</summary>
		internal object SaveState()
		{
			object[] state = new object[] { new object[_groupByFields.Count], new object[_selectFields.Count] };
			for (int i = 0; i < _groupByFields.Count; i++)
			{
				((object[])state[0])[i] = ((GridGroupByField)_groupByFields[i]).SaveState();
			}
			for (int i = 0; i < _selectFields.Count; i++)
			{
				((object[])state[1])[i] = ((GridGroupByField)_selectFields[i]).SaveState();
			}
			return state;
		}

		internal void LoadState(object[] state)
		{
			foreach (object[] field in (object[])state[0])
			{
				_groupByFields.Add(new GridGroupByField(field));
			}
			foreach (object[] field in (object[])state[1])
			{
				_selectFields.Add(new GridGroupByField(field));
			}
		}

		public ICollection SelectFields
		{
			get { return _selectFields; }
		}
	}

	public class GridGroupByExpressionCollection : IEnumerable
	{
		private ArrayList _list = new ArrayList();

		public int Count
		{
			get { return _list.Count; }
		}

		public GridGroupByExpression this[int index]
		{
			get { return (GridGroupByExpression)_list[index]; }
		}

		public void Add(GridGroupByExpression expression)
		{
			_list.Add(expression);
		}

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		/// <summary>Exchanges two grouping levels.</summary>
		public void Swap(int first, int second)
		{
			object expression = _list[first];
			_list[first] = _list[second];
			_list[second] = expression;
		}

		/// <summary>The first levels, up to and including level <paramref name="level"/>.</summary>
		internal GridGroupByExpressionCollection GetLevels(int level)
		{
			GridGroupByExpressionCollection levels = new GridGroupByExpressionCollection();
			levels._list.AddRange(_list.GetRange(0, level + 1));
			return levels;
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		internal object SaveState()
		{
			object[] state = new object[_list.Count];
			for (int i = 0; i < state.Length; i++)
			{
				state[i] = this[i].SaveState();
			}
			return state;
		}

		internal void LoadState(object state)
		{
			if (state == null)
			{
				return;
			}
			foreach (object[] expressionState in (object[])state)
			{
				GridGroupByExpression expression = new GridGroupByExpression();
				expression.LoadState(expressionState);
				_list.Add(expression);
			}
		}
	}

	public class GridGroupsChangingEventArgs : EventArgs
	{
		private GridGroupByExpression _expression;
		private bool _canceled;

		public GridGroupsChangingEventArgs(GridTableView tableView, GridGroupByExpression expression, GridGroupsChangingAction action)
		{
			_expression = expression;
		}

		/// <summary>The expression to add; a handler may put another in its place.</summary>
		public GridGroupByExpression Expression
		{
			get { return _expression; }
			set { _expression = value; }
		}

		public bool Canceled
		{
			get { return _canceled; }
			set { _canceled = value; }
		}
	}

	public delegate void GridGroupsChangingEventHandler(object source, GridGroupsChangingEventArgs e);
}
