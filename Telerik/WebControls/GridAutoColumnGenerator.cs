/*
 * Builds, from one data source, a DataTable with a typed column for each bindable field, and grid
 * bound columns for those fields when generation is on. GridAutoColumnBase.Parse drives the order:
 * a CreateColumn overload for each field, then FinishedParsingProperties, then FillData. Each
 * accepted field goes into three shared lists at once: the table's columns, the generated columns
 * and the field infos behind CreateInsertionObject. Existing grid columns bound to a field take
 * its type when they have none set, and their custom data fields add more table columns. FillData
 * then copies each record into the table and keeps the record in a last OriginalDataItem column.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;

namespace Telerik.WebControls
{
	#region GridAutoColumnGenerator

	internal class GridAutoColumnGenerator : GridAutoColumnBase
	{
		private ArrayList _columns = new ArrayList();
		private DataTable _dataTable = new DataTable();
		/// <summary>
		/// When true, each accepted field also gets a GridBoundColumn; FinishedParsingProperties
		/// turns it off once existing columns are present.
		/// </summary>
		protected bool generateColumns = true;
		private ArrayList _columnInfos = new ArrayList();
		private ArrayList _additionalFields = new ArrayList();
		private bool _retrieveAllFields = false;
		private GridColumnCollection _existingColumns = null;

		public GridAutoColumnGenerator(IEnumerable rawEnumerable, bool generateColumns,
			bool generateDataTable, GridColumnCollection existingColumns, string[] additionalFields,
			bool retrieveAllFields)
			: base(rawEnumerable, generateDataTable)
		{
			this.generateColumns = generateColumns;
			if (additionalFields != null)
			{
				_additionalFields = new ArrayList(additionalFields);
			}
			_retrieveAllFields = retrieveAllFields;
			_existingColumns = existingColumns;
		}

		/// <summary>
		/// Enumerations are stored as strings in the table and on generated columns; every other
		/// type passes through unchanged.
		/// </summary>
		private Type NonNullableType(Type type)
		{
			if (type.IsEnum)
				return typeof(string);
			return type;
		}

		/// <summary>
		/// Its fields are the ones accepted so far, so it matches the source only after Parse has
		/// run; every value starts as DBNull.
		/// </summary>
		public GridInsertionObject CreateInsertionObject()
		{
			return new GridInsertionObject(_columnInfos);
		}

		private void UpdateExistingColumns(string sDataField, Type dataType)
		{
			// no columns to work with if this is null
			if (_existingColumns == null)
			{
				return;
			}

			// find the columns with the name of the field..we'll use these to re-assign
			// a datatype
			GridColumn[] existingColumnsForSameField = _existingColumns.FindAllByDataField(sDataField);
			for (int i = 0; i < existingColumnsForSameField.Length; i++)
			{
				GridColumn foundCol = existingColumnsForSameField[i];
				// A type already set on a column is kept; only unset columns take the field's
				// type, and a related column follows only when its own type is also unset.
				if (foundCol.DataTypeSet)
				{
					continue;
				}

				foundCol.DataType = dataType;
				if (foundCol.HasRelatedColumn && !foundCol.RelatedColumn.DataTypeSet)
				{
					foundCol.RelatedColumn.DataType = foundCol.DataType;
				}
			}
		}

		/// <summary>
		/// A field is taken only when its type is bindable and one of these holds, checked in
		/// order: all fields are wanted, columns are being generated, an existing column binds to
		/// it, or additionalFields lists it. For example, with generation off and additionalFields
		/// {"price"}, a decimal field Price is taken through the case-insensitive match.
		/// </summary>
		protected bool IsColumnBindable(Type dataType, string columnName)
		{
			if (GridBaseDataList.IsBindableType(dataType))
			{
				if (_retrieveAllFields) { return true; }

				if (generateColumns)
					return true;

				if (_existingColumns.FindByDataFieldSafe(columnName) != null)
					return true;

				return this.FindField(_additionalFields, columnName);
			}
			else
				return false;
		}

		private bool FindField(ArrayList haystack, string needle)
		{
			foreach (string field in haystack)
			{
				// field names are compared case-insensitively
				if (String.Compare(field, needle, true) == 0)
					return true;
			}
			return false;
		}

		protected override void FinishedParsingProperties(object dataItemInstance)
		{
			base.FinishedParsingProperties(dataItemInstance);

			if (!this.IsConfiguredViaColumns)
				return;

			// This runs after the source's own fields are parsed, so columns already generated for
			// them stay; from here on only table columns and field infos are added, not new bound
			// columns.
			this.generateColumns = false;

			foreach (GridColumn column in _existingColumns)
			{
				IDictionary customDataFields = column.GetCustomPropertyDataFields(dataItemInstance);

				if ((customDataFields != null) && (customDataFields.Count > 0))
				{
					foreach (System.Collections.DictionaryEntry de in customDataFields)
					{
						// A string value names a field: it becomes a table column with the grid
						// column's data type and goes through the same bindability check as source
						// columns.
						if (de.Value.GetType() == typeof(string))
						{
							DataColumn newCol = new DataColumn();
							newCol.Caption = column.HeaderText;
							newCol.DataType = column.DataType;
							newCol.ColumnName = (string)de.Value;
							this.CreateColumn(newCol);
						}
						else
						{
							// A PropertyDescriptor value becomes a column named by its key; values
							// of other types are ignored.
							if (de.Value is PropertyDescriptor)
							{
								AddPropertyColumn((PropertyDescriptor)de.Value, (string)de.Key);
							}

						}
					}
				}
			}
		}

		private bool IsConfiguredViaColumns
		{
			get
			{
				return (_existingColumns != null && _existingColumns.Count > 0);
			}
		}

		protected override void OnNoBindableProperties()
		{
			//The data source already has columns that we can use.
			if (this.IsConfiguredViaColumns)
				return;

			base.OnNoBindableProperties();
		}

		protected override void CreateColumn(PropertyDescriptor descriptor)
		{
			this.AddPropertyColumn(descriptor, descriptor.Name);
		}

		protected void AddPropertyColumn(PropertyDescriptor descriptor, string columnName)
		{
			if (IsColumnBindable(descriptor.PropertyType, columnName))
			{
				// Every table column is a GridTypedDataColumn, which the cast in FillData's loop
				// over the columns relies on.
				GridTypedDataColumn dataColumn = new GridTypedDataColumn();
				dataColumn.ColumnName = columnName;
				dataColumn.ReadOnly = descriptor.IsReadOnly;
				dataColumn.DataType = NonNullableType(descriptor.PropertyType);
				_dataTable.Columns.Add(dataColumn);

				if (this.generateColumns)
				{
					// View-state tracking starts before the properties are set, so these values
					// are recorded as changes in the column's view state.
					GridBoundColumn column = new GridBoundColumn();
					((IStateManager)column).TrackViewState();
					column.HeaderText = columnName;
					column.DataField = columnName;
					column.SortExpression = columnName;
					column.ReadOnly = descriptor.IsReadOnly;
					column.DataType = dataColumn.DataType;
					_columns.Add(column);
				}

				UpdateExistingColumns(columnName, dataColumn.DataType);
				_columnInfos.Add(new GridColumnInfo(columnName,
					descriptor));
			}
		}

		protected override void CreateColumn(DataColumn fromColumn)
		{
			if (IsColumnBindable(fromColumn.DataType, fromColumn.ColumnName))
			{
				GridTypedDataColumn dataColumn = new GridTypedDataColumn();
				dataColumn.ColumnName = fromColumn.ColumnName;
				dataColumn.DataType = fromColumn.DataType;
				dataColumn.ReadOnly = fromColumn.ReadOnly;
				// The expression is copied too, so a computed column stays computed in the new
				// table.
				dataColumn.Expression = fromColumn.Expression;
				_dataTable.Columns.Add(dataColumn);

				if (this.generateColumns)
				{
					GridBoundColumn column = new GridBoundColumn();
					((IStateManager)column).TrackViewState();
					column.HeaderText = fromColumn.Caption;
					column.DataField = fromColumn.ColumnName;
					column.SortExpression = fromColumn.ColumnName;
					column.ReadOnly = fromColumn.ReadOnly;
					column.DataType = dataColumn.DataType;
					_columns.Add(column);
				}

				UpdateExistingColumns(fromColumn.ColumnName, fromColumn.DataType);
				_columnInfos.Add(new GridColumnInfo(fromColumn.ColumnName,
					fromColumn.ReadOnly,
					fromColumn.DataType));
			}
		}

		protected override void CreateColumn(Type type)
		{
			// A record that is itself a simple value gives a single column named Item, which
			// FillData fills with the whole record.
			if (IsColumnBindable(type, "Item"))
			{
				GridTypedDataColumn dataColumn = new GridTypedDataColumn();
				dataColumn.ColumnName = "Item";
				dataColumn.DataType = NonNullableType(type);
				dataColumn.SourceTypeIsEntity = true;

				_dataTable.Columns.Add(dataColumn);

				if (this.generateColumns)
				{
					GridBoundColumn column = new GridBoundColumn();
					((IStateManager)column).TrackViewState();
					column.HeaderText = "Item";
					column.DataField = "Item";
					column.SortExpression = "Item";
					column.DataType = dataColumn.DataType;
					_columns.Add(column);
				}

				UpdateExistingColumns("Item", dataColumn.DataType);
				_columnInfos.Add(new GridColumnInfo("Item",
					dataColumn.ReadOnly,
					dataColumn.DataType));
			}
		}

		protected override int ColumnsCount
		{
			get
			{
				return _dataTable.Columns.Count;
			}
		}

		/// <summary>
		/// Throws a GridException for a null record, or for a record without the named property
		/// (matched ignoring case); otherwise returns that property's value.
		/// </summary>
		private object FindEntityProperty(object realRow, string fieldname)
		{
			object propertyValue = realRow;
			if (propertyValue != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(propertyValue).Find(fieldname, true);
				if (pd == null)
				{
					throw new GridException("Cannot find any property with name '" + fieldname + "' in a data-source record.");
				}
				return pd.GetValue(propertyValue);
			}
			else
			{
				throw new GridException("DataSource contains null records.");
			}
		}

		protected override void FillData()
		{
			// OriginalDataItem is added after all field columns, so it comes last and is skipped
			// when field values are copied.
			_dataTable.Columns.Add(new GridTypedDataColumn("OriginalDataItem", typeof(object)));

			foreach (object recordNeedingBinding in RawEnumerable)
			{
				DataRow newRow = _dataTable.NewRow();

				foreach (GridTypedDataColumn column in _dataTable.Columns)
				{
					if (column.ColumnName == "OriginalDataItem")
					{
						continue;
					}

					object valueToSet;
					if (recordNeedingBinding is DataRow)
					{
						// DataRow records are copied by column name, so each table column must
						// also exist in the source row.
						newRow[column.ColumnName] = ((DataRow)recordNeedingBinding)[column.ColumnName];
					}
					else
					{
						if (column.SourceTypeIsEntity)
						{
							newRow[column.ColumnName] = recordNeedingBinding;
						}
						else
						{
							// A property whose value is null comes back as DBNull; null here means
							// the record lacks the property, such as a record of another type in
							// the same source.
							valueToSet = GridFindPropertyDescriptor.GetPropertyValue(recordNeedingBinding, column.ColumnName, DBNull.Value);
							if (valueToSet == null && _existingColumns != null && _existingColumns[0] != null
								&& _existingColumns[0].Owner != null)
							{
								// The owner's RetrieveNullAsDBNull decides between storing DBNull
								// and failing the bind; without existing columns or an owner, the
								// null is passed to the row unchanged.
								if (_existingColumns[0].Owner.RetrieveNullAsDBNull)
									valueToSet = DBNull.Value;
								else
									throw new GridBindingException(String.Format("Unable to find property {0} within a DataItem of type {1}", column.ColumnName, recordNeedingBinding.GetType().FullName));
							}

							newRow[column.ColumnName] = valueToSet;
						}

					}
				}

				// DataRow records leave DBNull here, while any other record is stored whole.
				if (recordNeedingBinding is DataRow)
				{
					newRow["OriginalDataItem"] = DBNull.Value;
				}
				else
				{
					newRow["OriginalDataItem"] = recordNeedingBinding;
				}
				_dataTable.Rows.Add(newRow);
			}

			// Accepting the changes leaves every added row Unchanged, so the table starts with no
			// pending changes.
			_dataTable.AcceptChanges();


		}

		protected override DataTable GetDataTable()
		{
			return _dataTable;
		}

		protected override ArrayList GetColumns()
		{
			return _columns;
		}
	}

	#endregion
}
