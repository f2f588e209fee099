/*
 * Collapses the filtered, sorted rows of a DataTable into one row per group, holding each group's
 * key values and aggregates. Process gathers the group-by fields of every expression and the
 * select fields of the last one, builds the grouped table's columns, then DoMerge walks the rows,
 * opening a new group row whenever a key changes. With paging, only the page's rows go into
 * SplitTable, but the walk reaches before and after the page so aggregates cover whole groups. A
 * GridSplitGroup in the SplitGroup column records where the page cuts a group. Results stay null
 * until Process runs.
 */
using System;
using System.Collections ;
using System.Data;
using System.Globalization;

namespace Telerik.WebControls
{
	internal class GridGroupByProcessor
	{
		GridGroupByExpressionCollection _expressions;
		GridSortExpressionCollection _sortExpressions;
		ArrayList _groupFields;
		ArrayList _fields;
		DataTable _mergedDataTable;
		DataTable _unmergedDataTable ;
		ArrayList _aggregateFields;

		public GridGroupByProcessor(GridGroupByExpressionCollection expressions,GridSortExpressionCollection sortExpressions)
		{
			_expressions = expressions;
			_sortExpressions = sortExpressions;
		}

		public ArrayList GroupByFields
		{
			get{return _groupFields;}
		}
		public ArrayList AggregateFields
		{
			get{return _aggregateFields;}
		}
        
		public ArrayList SelectFields
		{
			get{return _fields;}
		}
		/// <summary>
		/// Copies only the locale, the case sensitivity and each column's name, type and
		/// expression; no rows. String.Concat turns a null Expression into "", so both count as a
		/// plain column.
		/// </summary>
		internal static DataTable CloneSchema(DataTable source)
		{
			DataTable newDataTable = new DataTable();
			newDataTable.Locale = (CultureInfo)source.Locale.Clone();
			newDataTable.CaseSensitive = source.CaseSensitive;

			foreach (DataColumn column in source.Columns)
			{
				if (String.Concat(column.Expression , "") == String.Empty)
					newDataTable.Columns.Add(column.ColumnName , column.DataType);
				else
					newDataTable.Columns.Add(column.ColumnName, column.DataType, column.Expression);
			}
			return newDataTable;

		}

		/// <summary>
		/// Same copy as CloneSchema, but into the given table, which is returned.
		/// </summary>
		internal static DataTable CopySchema(DataTable newDataTable , DataTable source)
		{
			newDataTable.Locale = (CultureInfo)source.Locale.Clone();
			newDataTable.CaseSensitive = source.CaseSensitive;

			foreach (DataColumn column in source.Columns)
			{
				if (String.Concat(column.Expression , "") == String.Empty)
					newDataTable.Columns.Add(column.ColumnName , column.DataType);
				else
					newDataTable.Columns.Add(column.ColumnName, column.DataType, column.Expression);
			}

			return newDataTable;
		}

		/// <summary>
		/// One column per select field, named by its alias and typed like its source column, then
		/// SplitGroup; a field missing from source throws GridGroupByException.
		/// </summary>
		private DataTable CloneMergedDataTableStructure(DataTable source)
		{
			DataTable newDataTable = new DataTable();
			newDataTable.Locale = (CultureInfo)source.Locale.Clone();
			newDataTable.CaseSensitive = source.CaseSensitive;

			DataColumn column;
			foreach (GridGroupByField field in this._fields)
			{
				column = source.Columns[field.FieldName];
				if (column == null)
				{
					throw new GridGroupByException("Field " + field.FieldName + " not found in the source table. Please check the expression syntax.");
				}
				// Aggregate columns get no expression because CalculateAggregates writes their
				// values.
				if(field.Aggregate!=GridAggregateFunction.None)
					newDataTable.Columns.Add(field.FieldAlias, column.DataType);
				else
					newDataTable.Columns.Add(field.FieldAlias, column.DataType, column.Expression);
			}
			newDataTable.Columns.Add(new GridTypedDataColumn("SplitGroup",typeof(object)));

			return newDataTable;

		}

		/// <summary>
		/// Compares every group-by field by FieldName and stops at the first difference; a null
		/// row2 counts as equal.
		/// </summary>
		private bool GroupByEquals(DataRow row1,DataRow row2,bool caseSensitive)
		{

			bool returnValue= true;
			if(row2 == null)
				return returnValue;

			foreach (GridGroupByField field in this._groupFields)
			{
				if(returnValue)
					returnValue = CompareEquals(row2[field.FieldName],row1[field.FieldName],caseSensitive);
				else break;
			}
			return returnValue;
		}

		/// <summary>
		/// counter is sourceRow's 1-based place in its whole group, including rows before the page.
		/// New group rows hold DBNull, which Sum and Max skip, so only Min and First need counter 1
		/// to seed the value; Count simply stores counter, e.g. 3 for a group's third row.
		/// </summary>
		private void CalculateAggregates(DataRow sourceRow,DataRow prevRow, int counter)
		{
			foreach (GridGroupByField field in this._fields)
			{
				switch (field.Aggregate)
				{
					case GridAggregateFunction.None:
					{
						prevRow[field.FieldAlias]=sourceRow[field.FieldName];
						break;
					}
					case GridAggregateFunction.Sum:
					{
						prevRow[field.FieldAlias] = Sum(prevRow[field.FieldAlias] , sourceRow[field.FieldName]);
						break;
					}
					case GridAggregateFunction.Min:
					{
						if(counter==1)
							prevRow[field.FieldAlias]=sourceRow[field.FieldName];
						else
							prevRow[field.FieldAlias] = Min(prevRow[field.FieldAlias] , sourceRow[field.FieldName]);
						break;
					}
					case GridAggregateFunction.Max:
					{
						prevRow[field.FieldAlias] = Max(prevRow[field.FieldAlias] , sourceRow[field.FieldName]);
						break;
					}
					case GridAggregateFunction.Last:
					{
						prevRow[field.FieldAlias] = sourceRow[field.FieldName];
						break;
					}
					case GridAggregateFunction.First:
					{
						if(counter==1)
							prevRow[field.FieldAlias]=sourceRow[field.FieldName];
						break;
					}
					case GridAggregateFunction.Count:
					{
						prevRow[field.FieldAlias]=counter;
						break;
					}
				}

			}
		}

		/// <summary>
		/// With allowPaging, startRowIndex and endRowIndex are inclusive indexes into the filtered,
		/// sorted rows; without it all rows are grouped.
		/// </summary>
		private void DoMerge(DataTable currentTable,DataTable source,string filter,int startRowIndex,int endRowIndex,bool allowPaging)
		{
			string sortString = _sortExpressions.GetSortString();

			_unmergedDataTable = CloneSchema(source);
			_unmergedDataTable.Locale = (CultureInfo)source.Locale.Clone();
			_unmergedDataTable.CaseSensitive = source.CaseSensitive;

			//filter
			DataRow[] rows = source.Select(filter, sortString);

			int firstIndex, lastIndex;
			if(allowPaging)
			{
				firstIndex = startRowIndex;
				lastIndex = endRowIndex;
			}
			else
			{
				firstIndex = 0;
				lastIndex = rows.Length-1;
			}

			// No rows, or a page starting past them: currentTable stays empty and SplitTable holds
			// only the schema.
			if(firstIndex > rows.Length-1)
				return;

			DataRow prevRow = rows[firstIndex];
			int counter = 1;
			DataRow groupRow = currentTable.NewRow();
			GridSplitGroup splitGroup;
			object splitGroupValue;

			//collect the rows of the first group which lie before the page
			if(allowPaging)
			{
				// Walks back while the key matches, so the first group's aggregates include its
				// rows before the page; counter ends as their count plus one. Example: two earlier
				// matches leave counter 3, the page's first row's place in its group.
				for(int index = firstIndex-1 ; index>=0 ; index--)
				{
					DataRow row = rows[index];
					if(!GroupByEquals(row , prevRow , source.CaseSensitive))
					{
						// Continued marks a group begun before the page; nothing is marked when
						// the previous row already belongs to another group.
						if(index != firstIndex-1)
						{
							splitGroup = new GridSplitGroup();
							splitGroup.Mode = GridGroupSplitMode.Continued;
							groupRow["SplitGroup"]=splitGroup;
						}
						break;
					}

					CalculateAggregates(row , groupRow , counter);
					prevRow = row;
					counter++;

					if(index==0)
					{
						splitGroup = new GridSplitGroup();
						splitGroup.Mode = GridGroupSplitMode.Continued;
						groupRow["SplitGroup"]=splitGroup;
					}
				}

				//the walk goes backwards, so the group's first row is the last one it reached
				foreach (GridGroupByField field in this._fields)
				{
					if(field.Aggregate == GridAggregateFunction.First && counter > 1)
						groupRow[field.FieldAlias]=prevRow[field.FieldName];
				}
			}

			// A one-row page: the group's size so far is counter, one row shown.
			if(firstIndex==lastIndex)
			{
				splitGroupValue = groupRow["SplitGroup"];
				if(splitGroupValue!=System.DBNull.Value)
				{
					splitGroup = (GridSplitGroup)splitGroupValue;
					splitGroup.GroupItemsCount = counter;
					splitGroup.ActualItemCount = 1;
				}
			}

			// The page's first row is folded in at position counter; SplitTable keeps the page's
			// rows in display order.
			prevRow = rows[firstIndex];
			if(allowPaging)
				_unmergedDataTable.ImportRow(prevRow);
			CalculateAggregates(prevRow , groupRow , counter);

			int itemCount = 0;
			int i;
			// itemCount is the open group's page rows minus one, counter the row's place in the
			// whole group; both advance per row and restart on a key change.
			for(i = firstIndex+1 ; i<=lastIndex ; i++)
			{
				itemCount++;
				counter++;
				DataRow currentRow = rows[i];
				if(GroupByEquals(currentRow , prevRow , source.CaseSensitive))
				{
					if(i==rows.Length-1)
					{
						splitGroupValue = groupRow["SplitGroup"];
						if(splitGroupValue==System.DBNull.Value)
						{
							splitGroup = new GridSplitGroup();
							if(itemCount+1 > counter)
								groupRow["SplitGroup"]=splitGroup;
						}
						else
						{
							splitGroup = (GridSplitGroup)splitGroupValue;
						}
						splitGroup.ActualItemCount = itemCount+1;
						splitGroup.Mode = GridGroupSplitMode.Continued;
						splitGroup.GroupItemsCount = counter;
					}
				}
				else
				{
					// Closes the finished group: counter-1 rows in all, itemCount of them on this
					// page. Example: two matching page rows then a change give itemCount 2.
					splitGroupValue = groupRow["SplitGroup"];
					if(splitGroupValue!=System.DBNull.Value)
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						splitGroup.GroupItemsCount = counter-1;
						splitGroup.ActualItemCount = itemCount;
					}

					//add the group and start a new one
					currentTable.Rows.Add(groupRow);
					groupRow = currentTable.NewRow();
					counter = 1;
					itemCount = 0;
				}

				CalculateAggregates(currentRow , groupRow , counter);
				prevRow = currentRow;
				if(allowPaging)
					_unmergedDataTable.ImportRow(currentRow);
			}

			//collect the rows of the last group which lie after the page
			counter++;
			// Continues past the page while the last group's key matches; counter already points
			// at the next row's place.
			bool firstRowAfterPage = true;
			while(i < rows.Length && allowPaging)
			{
				DataRow currentRow = rows[i];
				if(!GroupByEquals(currentRow , prevRow , source.CaseSensitive))
				{
					splitGroupValue = groupRow["SplitGroup"];
					if(splitGroupValue!=System.DBNull.Value)
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						splitGroup.GroupItemsCount = counter-1;
					}
					break;
				}

				// The group runs to the last record: it continues past the page, or both ways if
				// it also began before it.
				if(i==rows.Length-1)
				{
					splitGroupValue = groupRow["SplitGroup"];
					if(splitGroupValue==System.DBNull.Value)
					{
						splitGroup = new GridSplitGroup();
						groupRow["SplitGroup"]=splitGroup;
						splitGroup.Mode = GridGroupSplitMode.Continues;
					}
					else
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						if(splitGroup.Mode==GridGroupSplitMode.Continued)
							splitGroup.Mode = GridGroupSplitMode.Both;
					}
					splitGroup.ActualItemCount = itemCount+1;
					splitGroup.GroupItemsCount = counter;
				}
				else if(firstRowAfterPage)
				{
					// First row beyond the page marks Continues, or Both when the group was
					// already marked Continued.
					splitGroupValue = groupRow["SplitGroup"];
					if(splitGroupValue==System.DBNull.Value)
					{
						splitGroup = new GridSplitGroup();
						splitGroup.ActualItemCount = itemCount+1;
						splitGroup.Mode = GridGroupSplitMode.Continues;
					}
					else
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						splitGroup.ActualItemCount = itemCount+1;
						splitGroup.Mode = GridGroupSplitMode.Both;
					}
					groupRow["SplitGroup"]=splitGroup;
					firstRowAfterPage = false;
				}

				CalculateAggregates(currentRow , groupRow , counter);
				prevRow = currentRow;
				counter++;
				i++;
			}

			// Adds the group still open; the loops only add groups a key change closed.
			currentTable.Rows.Add(groupRow);
		}

		public void Process(DataTable source,string filter,int startRowIndex,int endRowIndex,bool allowPaging)
		{
			_groupFields = new ArrayList();
			_fields = new ArrayList();
			_aggregateFields = new ArrayList();

			// Group-by fields come from every expression, select fields only from the last.
			int i = 0;
			foreach (GridGroupByExpression expression in _expressions)
			{
				_groupFields.AddRange(expression.GroupByFields);

				if(i==_expressions.Count-1)
				{
					_fields.AddRange(expression.SelectFields);
				}
				i++;
			}

			// A group field takes the alias of a matching non-aggregate select field, changing the
			// expression's own field object; otherwise it is appended so its value still reaches
			// the grouped row. Example: grouping by Country while selecting Country as C gives the
			// group field alias C.
			foreach (GridGroupByField groupField in _groupFields)
			{
				GridGroupByField selectField = null;
				foreach (GridGroupByField field in _fields)
				{
					if(field.FieldName == groupField.FieldName && field.Aggregate == GridAggregateFunction.None)
					{
						selectField = field;
						break;
					}
				}

				if(selectField != null)
					groupField.FieldAlias = selectField.FieldAlias;
				else
					_fields.Add(groupField);
			}

			DataTable newTable = CloneMergedDataTableStructure(source);

			DoMerge(newTable,source,filter,startRowIndex,endRowIndex,allowPaging);
			_mergedDataTable = newTable;
		}

		/// <summary>
		/// One row per group, its SplitGroup DBNull unless the page cuts it.
		/// </summary>
		public DataTable GroupedTable
		{
			get {return _mergedDataTable;}
		}

		/// <summary>
		/// The page's rows when paging; otherwise only the schema.
		/// </summary>
		public DataTable SplitTable
		{
			get { return _unmergedDataTable ;}
		}

		#region Comparison Functions
		/// <summary>
		/// DBNull equals only DBNull. When one value's type is or derives from the other's, a
		/// comparer decides, ignoring case unless caseSensitive; otherwise Equals, so boxed int 5
		/// and long 5 differ.
		/// </summary>
		private bool CompareEquals(object val1,object val2,bool caseSensitive)
		{
			if(val1 is System.DBNull)
			{
				return val2 is System.DBNull;
			}
			if(val2 is System.DBNull)
			{
				return false;
			}

			if(val1.GetType().IsInstanceOfType(val2) || val2.GetType().IsInstanceOfType(val1))
			{
				if(caseSensitive)
					return Comparer.Default.Compare(val1,val2) == 0;
				return CaseInsensitiveComparer.Default.Compare(val1,val2) == 0;
			}
			return val1.Equals(val2);
		}


		/// <summary>
		/// DBNull is skipped and two DBNulls stay DBNull; two values add as decimal, so 2 and 3.5
		/// give 5.5, while a lone value keeps its type.
		/// </summary>
		private object Sum(object val1,object val2)
		{

			if(val1 is System.DBNull)
			{
				if(val2 is System.DBNull)
					return System.DBNull.Value ;
				return val2;
			}
			if(val2 is System.DBNull)
			{
				return val1;
			}
			return Convert.ToDecimal(val1) + Convert.ToDecimal(val2);
		}
		/// <summary>
		/// Skips DBNull; a tie returns val2.
		/// </summary>
		private object Max(object val1,object val2)
		{
			if(val1 is System.DBNull)
			{
				return val2;
			}
			if(val2 is System.DBNull)
			{
				return val1;
			}
			if(  ((IComparable)val1).CompareTo(val2) > 0 )
				return val1;
			return val2;
		}
		/// <summary>
		/// Mirror of Max for the smaller value.
		/// </summary>
		private object Min(object val1,object val2)
		{
			if(val1 is System.DBNull)
			{
				return val2;
			}
			if(val2 is System.DBNull)
			{
				return val1;
			}
			if(  ((IComparable)val1).CompareTo(val2) < 0 )
				return val1;
			return val2;
		}
		#endregion
	}


}
