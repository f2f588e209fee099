/*
 * Groups the rows of a DataTable for one page of a grid. BuildGroups merges the group-by fields of
 * every expression with the select fields of the last one. GetGroupedTableStructure shapes a table
 * with one column per select field plus a SplitGroup column, and Prepare fills it with one
 * aggregated row per group that has rows on the page. Prepare also walks backwards and forwards
 * past the page, so each group row folds in every row of its group, and a GridSplitGroup records
 * when a group starts before or runs past the page. Properties return null until BuildGroups has
 * run.
 */
using System;
using System.Data;
using System.Collections;

namespace Telerik.WebControls
{
	internal class GroupTableBuilder
	{
		private GridGroupByExpressionCollection groupByExpressions;
		private GridSortExpressionCollection sortExpressions;
		/// <summary>
		/// Group-by fields of every expression, in expression order; neighbouring rows equal on all
		/// of them belong to one group.
		/// </summary>
		private ArrayList allFields;
		/// <summary>
		/// Columns of the group table: the select fields of the last expression, plus each group-by
		/// field that no select field shows without an aggregate.
		/// </summary>
		private ArrayList selectFields;
		/// <summary>
		/// One aggregated row per group, exposed as GroupSchemaTable.
		/// </summary>
		private DataTable splitTable;
		/// <summary>
		/// Copies of the page's source rows; no rows are imported when not paged.
		/// </summary>
		private DataTable gridTable;
		/// <summary>
		/// BuildGroups sets it to a new empty list.
		/// </summary>
		private ArrayList aliasFields;

		public GroupTableBuilder(GridGroupByExpressionCollection expressions, GridSortExpressionCollection sortExpressions)
		{
			this.groupByExpressions = expressions;
			this.sortExpressions = sortExpressions;
		}

		public ArrayList GroupByFields
		{
			get
			{
				return this.allFields;
			}
		}

		public ArrayList GroupAliasFields
		{
			get
			{
				return this.aliasFields;
			}
		}

		public ArrayList SelectFields
		{
			get
			{
				return this.selectFields;
			}
		}

		/// <summary>
		/// Copies the locale, case sensitivity and each column's name, type and expression into a
		/// new empty table; rows, keys and constraints are not copied.
		/// </summary>
		internal static DataTable CloneSchema(DataTable sourceTable)
		{
			DataTable destinationTable = new DataTable();
			destinationTable.Locale = (System.Globalization.CultureInfo)sourceTable.Locale.Clone();
			destinationTable.CaseSensitive = sourceTable.CaseSensitive;
			foreach(DataColumn c in sourceTable.Columns)
			{
				// Concatenating with "" turns a null Expression into an empty string, so both null
				// and empty mean a plain column.
				if(c.Expression + "" == string.Empty)
				{
					destinationTable.Columns.Add(c.ColumnName, c.DataType);					
				}
				else
				{
					destinationTable.Columns.Add(c.ColumnName, c.DataType, c.Expression);					
				}
			}
			return destinationTable;
		}

		/// <summary>
		/// Does the same copy as CloneSchema onto refTable, which is changed and returned. A column
		/// name already in refTable makes Columns.Add throw DuplicateNameException.
		/// </summary>
		internal static DataTable CloneSchemaInto(DataTable refTable, DataTable sourceTable)
		{
			DataTable destinationTable = refTable;
			destinationTable.Locale = (System.Globalization.CultureInfo)sourceTable.Locale.Clone();
			destinationTable.CaseSensitive = sourceTable.CaseSensitive;
			foreach(DataColumn c in sourceTable.Columns)
			{
				if(c.Expression + "" == string.Empty)
				{
					destinationTable.Columns.Add(c.ColumnName, c.DataType);					
				}
				else
				{
					destinationTable.Columns.Add(c.ColumnName, c.DataType, c.Expression);					
				}
			}
			return destinationTable;
		}

		/// <summary>
		/// Each select field becomes a column named by its alias, with the source column's type.
		/// Only fields without an aggregate keep the source expression, since MakeItemRow writes
		/// the aggregated cells. A field missing from the source throws GridGroupByException.
		/// </summary>
		private DataTable GetGroupedTableStructure(DataTable sourceTable)
		{
			DataTable gridTable = new DataTable();
			gridTable.Locale = (System.Globalization.CultureInfo)sourceTable.Locale.Clone();
			gridTable.CaseSensitive = sourceTable.CaseSensitive;
			
			foreach(GridGroupByField field in this.selectFields)
			{
				DataColumn column = sourceTable.Columns[field.FieldName];
				if(column == null)
				{
					throw new GridGroupByException("Field " + field.FieldName + " not found in the source table. Please check the expression syntax.");
				}
				switch(field.Aggregate)
				{
					case GridAggregateFunction.None:
						gridTable.Columns.Add(field.FieldAlias, column.DataType, column.Expression);
						break;
					default:
						gridTable.Columns.Add(field.FieldAlias, column.DataType);
						break;
				}
			}
			// Holds a GridSplitGroup when the group's rows reach beyond the page, and DBNull
			// otherwise; Prepare tests for DBNull to know whether one exists.
			gridTable.Columns.Add(new BindableDataColumn("SplitGroup",typeof(object)));
			return gridTable;
		}

		/// <summary>
		/// Returns true when every group-by field is equal in both rows; the first failing field
		/// ends the check, and a null gridItemRow counts as a match. Callers pass the neighbouring
		/// row of the sorted array as gridItemRow.
		/// </summary>
		private bool CompareGroupByValues(DataRow sourceItemRow, DataRow gridItemRow, bool caseSensitive)
		{
			bool isMatch = true;
			if(gridItemRow != null)
			{
				foreach(GridGroupByField field in allFields)
				{
					isMatch = CompareValues(gridItemRow[field.FieldName], sourceItemRow[field.FieldName],caseSensitive);
					if(!isMatch) 
					{
						break;
					}
				}
			}
			return isMatch;
		}



		/// <summary>
		/// Folds one source row into the group row refDataRow; counter is the 1-based position of
		/// that row among those folded into the group. Fresh cells are DBNull, which Max and Sum
		/// treat as empty, so they take the first value. Count stores the counter. None and Last
		/// overwrite every time and so keep the last row folded. First writes only at counter 1.
		/// </summary>
		private void MakeItemRow(DataRow sourceDataRow, DataRow refDataRow, int counter)
		{
			foreach(GridGroupByField field in this.selectFields)
			{
				switch(field.Aggregate)
				{
					case GridAggregateFunction.Min:
						// At counter 1 the first value is copied as is, DBNull included, without
						// going through Min.
						if(counter == 1)
						{
							refDataRow[field.FieldAlias] = sourceDataRow[field.FieldName];
							break;
						}
						refDataRow[field.FieldAlias] = Min(refDataRow[field.FieldAlias],sourceDataRow[field.FieldName]);
						break;
					case GridAggregateFunction.Max:
						refDataRow[field.FieldAlias] = Max(refDataRow[field.FieldAlias],sourceDataRow[field.FieldName]);
						break;
					case GridAggregateFunction.Count:
						refDataRow[field.FieldAlias] = counter;
						break;
					case GridAggregateFunction.Sum:
						refDataRow[field.FieldAlias] = Sum(refDataRow[field.FieldAlias],sourceDataRow[field.FieldName]);
						break;
						
					case GridAggregateFunction.First:
						if(counter != 1)
						{
							break;
						}
						refDataRow[field.FieldAlias] = sourceDataRow[field.FieldName];
						break;
					case GridAggregateFunction.None:
					case GridAggregateFunction.Last:
						refDataRow[field.FieldAlias] = sourceDataRow[field.FieldName];
						break;
					default:
						break;
				}
			}
		}
		



		/// <summary>
		/// Example with rows sorted and grouped on one field as x,x,x,y,y and a page of rows 1..3.
		/// The backward walk folds row 0 and marks the x group Continued, and rows 1 and 2 join it.
		/// Row 3 differs, so the x row closes with GroupItemsCount 3 and ActualItemCount 2. Row 4
		/// lies past the page but matches y, so the y row gets Continues, GroupItemsCount 2 and
		/// ActualItemCount 1.
		/// </summary>
		private void Prepare(DataTable newTable, DataTable sourceTable, string filterExpression, int startIndex, int endIndex, bool isPaged)
		{
			DataRow[] rows = null;
			int firstItem;
			int lastItem;
			int groupCounter;
			int itemCount;
			int i;
			bool isMatch;
			bool isFirstExtraItem;
			DataRow newRow;
			DataRow refSourceDataRow;
			DataRow currentSourceDataRow;
			GridSplitGroup splitGroup;
			object splitGroupValue;

			// Groups form only where equal keys sit next to each other, so this order decides the
			// groups.
			string sortExpression = sortExpressions.GetSortString();

			this.gridTable = CloneSchema(sourceTable);
			this.gridTable.Locale = (System.Globalization.CultureInfo)sourceTable.Locale.Clone();
			this.gridTable.CaseSensitive = sourceTable.CaseSensitive;
			
			rows = sourceTable.Select(filterExpression,sortExpression);

			// Without paging the whole selection is the page, and the walks outside it are
			// skipped.
			if(isPaged)
			{
				firstItem = startIndex;
				lastItem = endIndex;
			}
			else
			{
				firstItem = 0;
				lastItem = rows.Length - 1;
			}

			// A page that begins past the last row, or an empty selection when not paged, leaves
			// both tables without rows.
			if(firstItem > rows.Length - 1)
			{
				return;
			}

			// Within each walk, refSourceDataRow is the row folded last, so each row is matched
			// against its neighbour rather than the group's first row.
			refSourceDataRow = rows[firstItem];
			groupCounter = 1;
			newRow = newTable.NewRow();

			// items of the first group that lie before the page
			i = firstItem - 1;
			while(i >= 0 && isPaged)
			{
				currentSourceDataRow = rows[i];
				isMatch = CompareGroupByValues(currentSourceDataRow, refSourceDataRow, sourceTable.CaseSensitive);
				if(!isMatch)
				{
					// A mismatch at the very first step means the group starts on the page.
					// Otherwise earlier rows were folded, so the group is marked Continued.
					if(i != firstItem - 1)
					{
						splitGroup = new GridSplitGroup();
						splitGroup.Mode = GridGroupSplitMode.Continued;
						newRow["SplitGroup"] = splitGroup;
					}
					break;
				}
				MakeItemRow(currentSourceDataRow, newRow, groupCounter);
				refSourceDataRow = currentSourceDataRow;
				groupCounter++;
				// Reaching row 0 while rows still match also means the group began before the
				// page.
				if(i == 0)
				{
					splitGroup = new GridSplitGroup();
					splitGroup.Mode = GridGroupSplitMode.Continued;
					newRow["SplitGroup"] = splitGroup;
				}
				i--;
			}

			// the walk goes backwards, so the group's first item is the last one it reached
			foreach(GridGroupByField field in this.selectFields)
			{
				// A groupCounter above 1 means at least one earlier row was folded; the forward
				// pass leaves First alone, since MakeItemRow writes it only at counter 1.
				if(field.Aggregate == GridAggregateFunction.First && groupCounter > 1)
				{
					newRow[field.FieldAlias] = refSourceDataRow[field.FieldName];
				}
			}

			// On a one-row page the group's total is groupCounter, which already counts the page
			// row.
			if(firstItem == lastItem)
			{
				splitGroupValue = newRow["SplitGroup"];
				if(splitGroupValue != System.DBNull.Value)
				{
					splitGroup = (GridSplitGroup)splitGroupValue;
					splitGroup.GroupItemsCount = groupCounter;
					splitGroup.ActualItemCount = 1;
				}
			}

			// Reset to the page's first row, which the forward pass compares its neighbours
			// against.
			refSourceDataRow = rows[firstItem];
			if(isPaged)
			{
				this.gridTable.ImportRow(refSourceDataRow);
			}
			// groupCounter carries on from the backward walk, so Count includes the rows before
			// the page.
			MakeItemRow(refSourceDataRow, newRow, groupCounter);
			// itemCount counts the page rows of the current group after its first one, hence the
			// +1 wherever the page share is needed.
			itemCount = 0;

			// items of the page
			for(i = firstItem + 1; i <= lastItem; i++)
			{
				itemCount++;
				groupCounter++;
				currentSourceDataRow = rows[i];
				isMatch = CompareGroupByValues(currentSourceDataRow, refSourceDataRow, sourceTable.CaseSensitive);
				// The group ends here: its totals go on the split group if one exists, the row is
				// stored, and the differing row starts a new group row at counter 1.
				if(!isMatch)
				{
					splitGroupValue = newRow["SplitGroup"];
					if(splitGroupValue != System.DBNull.Value)
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						// groupCounter was already raised for the differing row, hence the -1.
						splitGroup.GroupItemsCount = groupCounter - 1;
						splitGroup.ActualItemCount = itemCount;
					}
					newTable.Rows.Add(newRow);
					newRow = newTable.NewRow();
					groupCounter = 1;
					itemCount = 0;
				}
				else if(i == rows.Length - 1)
				{
					// The matching row is the last of the whole selection, so this group ends on
					// the page.
					splitGroupValue = newRow["SplitGroup"];
					if(splitGroupValue != System.DBNull.Value)
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
					}
					else
					{
						splitGroup = new GridSplitGroup();
						if(itemCount + 1 > groupCounter)
						{
							newRow["SplitGroup"] = splitGroup;
						}
					}
					splitGroup.ActualItemCount = itemCount + 1;
					splitGroup.Mode = GridGroupSplitMode.Continued;
					splitGroup.GroupItemsCount = groupCounter;
				}
				// Folding comes after the checks, so a new group's first row goes into the fresh
				// row.
				MakeItemRow(currentSourceDataRow, newRow, groupCounter);
				refSourceDataRow = currentSourceDataRow;
				if(isPaged)
				{
					this.gridTable.ImportRow(currentSourceDataRow);
				}
			}

			// items of the last group that lie after the page
			groupCounter++;
			isFirstExtraItem = true;
			// i is lastItem + 1 here; the walk folds the following rows while they match and stops
			// at the first one that differs.
			while(i < rows.Length && isPaged)
			{
				currentSourceDataRow = rows[i];
				isMatch = CompareGroupByValues(currentSourceDataRow, refSourceDataRow, sourceTable.CaseSensitive);
				if(!isMatch)
				{
					splitGroupValue = newRow["SplitGroup"];
					if(splitGroupValue != System.DBNull.Value)
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						// The -1 undoes the advance made for a row that is not folded.
						splitGroup.GroupItemsCount = groupCounter - 1;
					}
					break;
				}
				// The group runs to the end of the data, so the mode becomes Continues, or Both
				// when the group also began before the page; ActualItemCount stays the page's
				// share.
				if(i == rows.Length - 1)
				{
					splitGroupValue = newRow["SplitGroup"];
					if(splitGroupValue == System.DBNull.Value)
					{
						splitGroup = new GridSplitGroup();
						newRow["SplitGroup"] = splitGroup;
						splitGroup.Mode = GridGroupSplitMode.Continues;
					}
					else
					{
						splitGroup = (GridSplitGroup)splitGroupValue;
						if(splitGroup.Mode == GridGroupSplitMode.Continued)
						{
							splitGroup.Mode = GridGroupSplitMode.Both;
						}
					}
					splitGroup.ActualItemCount = itemCount + 1;
					splitGroup.GroupItemsCount = groupCounter;
				}
				else
				{
					// Only the first matching row past the page sets the mode; later rows are just
					// folded.
					if(isFirstExtraItem)
					{
						splitGroupValue = newRow["SplitGroup"];
						if(splitGroupValue == System.DBNull.Value)
						{
							splitGroup = new GridSplitGroup();
							splitGroup.ActualItemCount = itemCount + 1;
							splitGroup.Mode = GridGroupSplitMode.Continues;
						}
						else
						{
							splitGroup = (GridSplitGroup)splitGroupValue;
							splitGroup.ActualItemCount = itemCount + 1;
							splitGroup.Mode = GridGroupSplitMode.Both;
						}
						newRow["SplitGroup"] = splitGroup;
					}
					isFirstExtraItem = false;
				}
				MakeItemRow(currentSourceDataRow, newRow, groupCounter);
				refSourceDataRow = currentSourceDataRow;
				groupCounter++;
				i++;
			}

			// The last group row is added here whichever way the walks ended; earlier group rows
			// were added on a mismatch.
			newTable.Rows.Add(newRow);
		}

		/// <summary>
		/// Two DBNulls are equal, and one DBNull alone is not. When either value's type accepts the
		/// other, the default comparer decides, ignoring case for strings when the table is not
		/// case-sensitive. Otherwise Equals decides, so a boxed int 5 and a long 5 differ.
		/// </summary>
		private bool CompareValues(object value1, object value2, bool caseSensitive)
		{
			
			if(value1 is System.DBNull && value2 is System.DBNull)
			{
				return true;
			}
			else if(value1 is System.DBNull || value2 is System.DBNull)
			{
				return false;
			}
			else if(value1.GetType().IsInstanceOfType(value2) || value2.GetType().IsInstanceOfType(value1))
			{
				if(caseSensitive)
				{
					return System.Collections.Comparer.Default.Compare(value1, value2) == 0;
				}
				else
				{
					return System.Collections.CaseInsensitiveComparer.Default.Compare(value1, value2) == 0;
				}
			}
			else
			{
				return value1.Equals(value2);
			}
		}

		/// <summary>
		/// DBNull on either side yields the other value. Otherwise the new value wins unless
		/// oldValue.CompareTo returns -1, so ties take the new value; oldValue must implement
		/// IComparable.
		/// </summary>
		private object Min(object oldValue, object newValue)
		{
			if(oldValue is System.DBNull)
			{
				return newValue;
			}
			if(newValue is System.DBNull)
			{
				return oldValue;
			}
			if(((System.IComparable)oldValue).CompareTo( newValue ) != -1)
			{
				return newValue;
			}
			return oldValue;
		}

		/// <summary>
		/// Mirror of Min: the old value is kept only when CompareTo returns 1, and ties take the
		/// new value.
		/// </summary>
		private object Max(object oldValue, object newValue)
		{
			if(oldValue is System.DBNull)
			{
				return newValue;
			}
			if(newValue is System.DBNull)
			{
				return oldValue;
			}
			if(((System.IComparable)oldValue).CompareTo( newValue ) != 1)
			{
				return newValue;
			}
			return oldValue;
		}

		/// <summary>
		/// DBNull on either side returns the other value unconverted. Otherwise both values go
		/// through Convert.ToDecimal, so 2 and 3.5 give 5.5m.
		/// </summary>
		private object Sum(object oldValue, object newValue)
		{
			if(oldValue is System.DBNull)
			{
				return newValue;
			}
			if(newValue is System.DBNull)
			{
				return oldValue;
			}
			return System.Convert.ToDecimal(oldValue) + System.Convert.ToDecimal(newValue);
		}

		/// <summary>
		/// Rebuilds the field lists on every call. A group-by field that a select field of the same
		/// name shows without an aggregate takes that field's alias, so both share one column.
		/// Otherwise the group-by field is appended to the select fields and gets a column of its
		/// own.
		/// </summary>
		public void BuildGroups(DataTable sourceTable, string filterExpression, int startIndex, int endIndex, bool isPaged)
		{
			allFields = new ArrayList();

			selectFields = new ArrayList();	

			aliasFields = new ArrayList();

			// iterate expressions queue
			for(int i = 0; i < groupByExpressions.Count ; i++)
			{
				GridGroupByExpression expression = groupByExpressions[i];
				allFields.AddRange(expression.GroupByFields);
				if(i == groupByExpressions.Count - 1)
				{
					selectFields.AddRange(expression.SelectFields);
				}
			}
			
			foreach(GridGroupByField groupField in this.allFields)
			{
				GridGroupByField selectField = null;
				foreach(GridGroupByField field in this.selectFields)
				{
					if(field.FieldName != groupField.FieldName)
					{
						continue;
					}
					if(field.Aggregate != GridAggregateFunction.None)
					{
						continue;
					}
					selectField = field;
					break;
				}
				if(selectField != null)
				{
					// Sets the alias on the field object that allFields shares with the collection
					// it came from.
					groupField.FieldAlias = selectField.FieldAlias;
				}
				else
				{
					selectFields.Add(groupField);
				}
			}
			
			DataTable newTable = GetGroupedTableStructure(sourceTable);
			this.Prepare(newTable, sourceTable, filterExpression, startIndex, endIndex, isPaged);
			this.splitTable = newTable;
		}

		/// <summary>
		/// Holds copies of the page's rows with the source columns; without paging it has the
		/// columns but no rows.
		/// </summary>
		public DataTable ResultTable
		{
			get
			{
				return gridTable;
			}
		}

		/// <summary>
		/// One row per group, holding its aggregates and its SplitGroup value.
		/// </summary>
		public DataTable GroupSchemaTable
		{
			get
			{
				return splitTable;
			}
		}

	}
}
