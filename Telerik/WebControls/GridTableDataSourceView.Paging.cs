using System;
using System.Collections;
using System.Data;

namespace Telerik.WebControls
{
	/// <summary>
	/// Sorting, paging and grouping over the generated table: rows ordered by the group fields and
	/// then the sort expressions, cut to the current page; one grouped table per grouping level.
	/// </summary>
	internal partial class GridTableDataSourceView
	{
		private GridSortExpressionCollection _sortExpressions = new GridSortExpressionCollection();
		private GridGroupByExpressionCollection _groupByExpressions = new GridGroupByExpressionCollection();
		private DataSet _groups;

		public override void SetSortExpressions(GridSortExpressionCollection expressions)
		{
			_sortExpressions = expressions;
		}

		public override void SetGroupByExpressions(GridGroupByExpressionCollection expressions)
		{
			_groupByExpressions = expressions;
			_groups = null;
		}

		/// <summary>The group fields of every level first (so groups are contiguous), then the sort expressions.</summary>
		internal GridSortExpressionCollection RowOrder
		{
			get
			{
				GridSortExpressionCollection order = new GridSortExpressionCollection();
				foreach (GridGroupByExpression expression in _groupByExpressions)
				{
					foreach (GridGroupByField field in expression.GroupByFields)
					{
						order.AddSortExpression(new GridSortExpression(field.FieldName, field.SortOrder));
					}
				}
				foreach (GridSortExpression expression in _sortExpressions)
				{
					order.AddSortExpression(expression);
				}
				return order;
			}
		}

		/// <summary>The current page's rows in display order.</summary>
		private IEnumerable SelectPageRows()
		{
			DataView view = new DataView(_table, "", RowOrder.GetSortString(), DataViewRowState.CurrentRows);
			ArrayList rows = new ArrayList();
			for (int i = Paging.FirstIndexInPage; i <= Paging.LastIndexInPage; i++)
			{
				rows.Add(view[i]);
			}
			return rows;
		}

		/// <summary>Table i holds the groups of level i on the current page, with their aggregates.</summary>
		public override DataSet DsGroups
		{
			get
			{
				if (_groups == null)
				{
					_groups = new DataSet();
					for (int level = 0; level < _groupByExpressions.Count; level++)
					{
						GridGroupByProcessor processor = new GridGroupByProcessor(_groupByExpressions.GetLevels(level), RowOrder);
						processor.Process(_table, "", Paging.FirstIndexInPage, Paging.LastIndexInPage, Paging.IsPaged && !Paging.AllowCustomPaging);
						processor.GroupedTable.TableName = "Level" + level;
						_groups.Tables.Add(processor.GroupedTable);
					}
				}
				return _groups;
			}
		}
	}
}
