/*
 * Sort expressions for a table view: each pairs a field name with an order, and the collection
 * keeps them in the order they apply. A header click goes through ChangeSortOrder, GetSortString
 * turns the list into the sort string a DataView takes, and SaveState and LoadState carry the list
 * through view state as field and order pairs.
 */
using System;
using System.Collections;
using System.Text;

namespace Telerik.WebControls
{
	public enum GridSortOrder
	{
		None = 0,
		Ascending = 1,
		Descending = 2
	}

	public class GridSortExpression
	{
		private string _fieldName;
		private GridSortOrder _sortOrder;

		public GridSortExpression(string fieldName, GridSortOrder sortOrder)
		{
			_fieldName = fieldName;
			_sortOrder = sortOrder;
		}

		public string FieldName
		{
			get { return _fieldName; }
		}

		public GridSortOrder SortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}

		/// <summary>"[Field] ASC" or "[Field] DESC", as DataTable.Select takes it.</summary>
		public override string ToString()
		{
			// Only Descending gives DESC, so None would also print as ASC; GetSortString skips
			// None expressions before calling this.
			return "[" + _fieldName + "] " + (_sortOrder == GridSortOrder.Descending ? "DESC" : "ASC");
		}
	}

	public class GridSortExpressionCollection : IEnumerable
	{
		private ArrayList _list = new ArrayList();

		public int Count
		{
			get { return _list.Count; }
		}

		public GridSortExpression this[int index]
		{
			get { return (GridSortExpression)_list[index]; }
		}

		public GridSortExpression this[string fieldName]
		{
			get
			{
				foreach (GridSortExpression expression in _list)
				{
					// Field names match without regard to case, and the first match wins.
					if (string.Compare(expression.FieldName, fieldName, true) == 0)
					{
						return expression;
					}
				}
				return null;
			}
		}

		public void AddSortExpression(GridSortExpression expression)
		{
			_list.Add(expression);
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		/// <summary>The expressions as { field, order } pairs for view state.</summary>
		internal object SaveState()
		{
			object[] state = new object[_list.Count];
			for (int i = 0; i < state.Length; i++)
			{
				state[i] = new object[] { this[i].FieldName, (int)this[i].SortOrder };
			}
			return state;
		}

		internal void LoadState(object state)
		{
			if (state == null)
			{
				return;
			}
			// Expressions are appended to whatever the list already holds; the list is not cleared
			// first.
			foreach (object[] expression in (object[])state)
			{
				_list.Add(new GridSortExpression((string)expression[0], (GridSortOrder)(int)expression[1]));
			}
		}

		/// <summary>
		/// A header click: the field goes None → Ascending → Descending → None. Without multi-column
		/// sorting the field replaces the other expressions; with it the field keeps its place.
		/// </summary>
		public void ChangeSortOrder(string fieldName, bool allowMultiColumnSorting)
		{
			GridSortExpression expression = this[fieldName];
			GridSortOrder next = GridSortOrder.Ascending;
			if (expression != null)
			{
				// Ascending goes to Descending; Descending, or an expression already at None, goes
				// to None.
				next = expression.SortOrder == GridSortOrder.Ascending ? GridSortOrder.Descending : GridSortOrder.None;
			}
			if (!allowMultiColumnSorting)
			{
				// For example, with [City ASC, Country DESC] and no multi-column sorting, clicking
				// Country clears the list and then finds nothing to remove, so the list ends up
				// empty.
				_list.Clear();
			}
			if (next == GridSortOrder.None)
			{
				_list.Remove(expression);
			}
			else if (expression == null || !_list.Contains(expression))
			{
				_list.Add(new GridSortExpression(fieldName, next));
			}
			else
			{
				expression.SortOrder = next;
			}
		}

		/// <summary>The sort string for DataTable.Select, e.g. "[Country] ASC, [City] DESC".</summary>
		public string GetSortString()
		{
			StringBuilder sort = new StringBuilder();
			foreach (GridSortExpression expression in _list)
			{
				if (expression.SortOrder == GridSortOrder.None)
				{
					continue;
				}
				// The separator goes only between kept expressions, so skipped None entries leave
				// no stray commas.
				if (sort.Length > 0)
				{
					sort.Append(", ");
				}
				sort.Append(expression.ToString());
			}
			return sort.ToString();
		}
	}
}
