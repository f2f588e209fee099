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
	/// Grouping: group header rows before the first data item of each group (one per level), their
	/// text from the grouped tables GridGroupByProcessor builds, and collapsed groups hidden.
	/// </summary>
	public partial class GridTableView
	{
		private GridGroupByExpressionCollection _groupByExpressions;
		// Per data item index of the last binding: the headers before it, as { level, text }.
		private Hashtable _groupHeadersBefore;
		private Hashtable _groupLevels = new Hashtable();
		private object[] _lastGroupRecord;
		private int[] _groupCounters;

		[Browsable(false)]
		public GridGroupByExpressionCollection GroupByExpressions
		{
			get
			{
				if (_groupByExpressions == null)
				{
					_groupByExpressions = new GridGroupByExpressionCollection();
					_groupByExpressions.LoadState(ViewState["GroupByExpressions"]);
				}
				return _groupByExpressions;
			}
		}

		/// <summary>
		/// Adds the group headers that open before the data item itemIndex: while binding, a level
		/// opens where its group fields (or a higher level's) change; later requests read them back.
		/// </summary>
		private void CreateGroupHeaders(GridTable table, object record, int itemIndex, bool useDataSource)
		{
			if (itemIndex == 0)
			{
				_groupLevels.Clear();
				if (useDataSource)
				{
					_groupHeadersBefore = new Hashtable();
					ViewState["_GroupHeaders"] = _groupHeadersBefore;
					_lastGroupRecord = null;
					_groupCounters = new int[GroupByExpressions.Count];
				}
				else
				{
					_groupHeadersBefore = (Hashtable)ViewState["_GroupHeaders"];
				}
			}
			if (useDataSource && GroupByExpressions.Count > 0)
			{
				_groupHeadersBefore[itemIndex] = OpenedGroups((DataRowView)record);
			}
			if (_groupHeadersBefore == null || _groupHeadersBefore[itemIndex] == null)
			{
				return;
			}
			foreach (object[] header in (ArrayList)_groupHeadersBefore[itemIndex])
			{
				GridGroupHeaderItem item = new GridGroupHeaderItem(this, _groupLevels.Count);
				item.AddSpanningCell().Text = (string)header[1];
				_groupLevels[item] = header[0];
				AddItem(table, item);
			}
		}

		/// <summary>The { level, text } of each level whose group starts at this row.</summary>
		private ArrayList OpenedGroups(DataRowView row)
		{
			ArrayList opened = new ArrayList();
			ArrayList fields = new ArrayList();
			bool changed = _lastGroupRecord == null;
			DataSet groups = _dataSourceView.DsGroups;
			for (int level = 0; level < GroupByExpressions.Count; level++)
			{
				GridGroupByExpression expression = GroupByExpressions[level];
				foreach (GridGroupByField field in expression.GroupByFields)
				{
					int i = fields.Add(row[field.FieldName]);
					changed = changed || !GroupValueEquals(_lastGroupRecord[i], row[field.FieldName], row.Row.Table.CaseSensitive);
				}
				if (changed)
				{
					DataRow groupRow = groups.Tables[level].Rows[_groupCounters[level]++];
					opened.Add(new object[] { level, GroupHeaderText(expression, groupRow) });
				}
			}
			_lastGroupRecord = fields.ToArray();
			return opened;
		}

		private static bool GroupValueEquals(object value1, object value2, bool caseSensitive)
		{
			if (value1 is DBNull || value2 is DBNull)
			{
				return value1 is DBNull && value2 is DBNull;
			}
			return (caseSensitive ? Comparer.Default : (IComparer)CaseInsensitiveComparer.Default).Compare(value1, value2) == 0;
		}

		/// <summary>
		/// "Header: value; ..." of the expression's select fields (its group fields when it selects
		/// none), with the marks of a group cut by the page.
		/// </summary>
		internal static string GroupHeaderText(GridGroupByExpression expression, DataRow groupRow)
		{
			string text = "";
			ICollection fields = expression.SelectFields.Count > 0 ? expression.SelectFields : expression.GroupByFields;
			foreach (GridGroupByField field in fields)
			{
				text += (text == "" ? "" : "; ") + HttpUtility.HtmlEncode(field.HeaderText + ": " + groupRow[field.FieldAlias]);
			}
			GridSplitGroup split = groupRow["SplitGroup"] as GridSplitGroup;
			if (split != null)
			{
				if (split.Mode != GridGroupSplitMode.Continues)
				{
					text += " (Continued)";
				}
				if (split.Mode != GridGroupSplitMode.Continued)
				{
					text += " (Showing " + split.ActualItemCount + " of " + split.GroupItemsCount + " items. Group continues on the next page.)";
				}
			}
			return text;
		}

		/// <summary>Hides the rows under a collapsed group header down to the next header of its level or above.</summary>
		private void PrepareGroupsForRender(GridTable table)
		{
			int collapsedLevel = int.MaxValue;
			foreach (GridItem item in table.Rows)
			{
				if (item is GridGroupHeaderItem)
				{
					int level = (int)_groupLevels[item];
					if (level <= collapsedLevel)
					{
						collapsedLevel = ((GridGroupHeaderItem)item).Expanded ? int.MaxValue : level;
						continue;
					}
				}
				if (collapsedLevel != int.MaxValue && (item is GridGroupHeaderItem || item.ItemIndex >= 0))
				{
					item.Style["display"] = "none";
				}
			}
		}
	}
}
