using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Reflection;
using System.Web.UI;

namespace Telerik.WebControls
{
    internal class ReflectedDataSource : RawDataSourceParser
    {
        #region Member Variables

        /// <summary>
        /// GridBoundColumns generated from the data, returned by GetColumns.
        /// </summary>
        private ArrayList m_autoColumns = new ArrayList();
        private DataTable _dataTable = new DataTable();

        /// <summary>
        /// Controls whether data columns also yield GridBoundColumns; when false,
        /// ShouldCreateColumn applies its filter.
        /// </summary>
        protected bool GenerateColumns = true;

        // inserting
        private ArrayList _columnInsertPairs = new ArrayList();
        /// <summary>
        /// Extra field names, compared case-insensitively, that get a data column even when
        /// auto-generation is off.
        /// </summary>
        private ArrayList _columnNamesToRetrieve = new ArrayList();
        private bool _retrieveAllFields;
        private GridColumnCollection _existingColumns;

        #endregion

        #region Constructors

        /// <summary>
        /// With retrieveAllFields, generateColumns is ignored and GenerateColumns stays true.
        /// </summary>
        public ReflectedDataSource(
            IEnumerable rawEnumerable, 
            bool generateColumns, 
            bool generateDataTable,
            GridColumnCollection existingColumns,
            string[] additionalFields,
            bool retrieveAllFields)
            : base(rawEnumerable, generateDataTable)
        {  
            if (additionalFields != null)
            {
                _columnNamesToRetrieve = new ArrayList(additionalFields);
            }

            _existingColumns = existingColumns;
            if (retrieveAllFields == false)
            {
                GenerateColumns = generateColumns;
            }
            _retrieveAllFields = retrieveAllFields;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// A generic value type with one type argument, such as Nullable&lt;int&gt;, becomes its
        /// argument (int). An enum becomes string, and any other type is kept.
        /// </summary>
        private Type GetPropertyType(Type inType)
        {
            if (inType.IsGenericType && inType.IsValueType)
                if(inType.GetGenericArguments().Length == 1)
                    return inType.GetGenericArguments()[0];
            if (inType.IsEnum)
                return typeof(string);
            return inType;
        }

        /// <summary>
        /// Wraps the recorded field descriptors, in the order their columns were created.
        /// </summary>
        public GridInsertionObject CreateInsertionObject()
        {
            return new GridInsertionObject(_columnInsertPairs);
        }

        /// <summary>
        /// Gives each grid column bound to this field the type found, unless that column's type was
        /// set explicitly. A column with a type converter also passes the type to m_column when
        /// m_column has none set.
        /// </summary>
        private void HandleColumnDataType(string columnName, Type newDataType)
        {
            if (_existingColumns == null)
                return;

            foreach (GridColumn column in _existingColumns.FindAllByDataField(columnName))
            {
                if (column.DataTypeSet)
                {
                    continue;
                }

                column.DataType = newDataType;
                if (!column.TypeConverterSet)
                {
                    continue;
                }

                if (!column.m_column.DataTypeSet)
                {
                    column.m_column.DataType = column.DataType;
                }
            }
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Types that GridBaseDataList does not count as bindable never get a column. When neither
        /// all fields nor auto-generation is on, a field is kept only if a grid column binds to it
        /// or it is among the additional fields. In every other case the field is kept.
        /// </summary>
        protected bool ShouldCreateColumn(Type type, string columnName)
        {
            if (!GridBaseDataList.IsBindableType(type))
                return false;

            if (_retrieveAllFields == false)
            {
                if (GenerateColumns == false)
                {
                    if (_existingColumns.FindByDataFieldSafe(columnName) == null)
                    {
                        return ContainsColumn(_columnNamesToRetrieve, columnName);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when name matches any entry of the list, ignoring case.
        /// </summary>
        private bool ContainsColumn(ArrayList columns, string name)
        {
            foreach(string column in columns)
            {
                if (String.Compare(column, name, true) == 0)
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Acts only when the grid already has columns. Auto-generation is turned off, so later
		/// columns pass ShouldCreateColumn's filter, and each grid column may name extra fields of
		/// the sample item.
		/// </summary>
		protected override void FinishedParsingProperties(object dataItemInstance)
        {
            base.FinishedParsingProperties(dataItemInstance);
            if (!IsConfiguredViaColumns)
                return;

            // turn off
            GenerateColumns = false;


            // Process each existing column
            foreach (GridColumn column in _existingColumns)
            {
                // retrieve custom pairs
                IDictionary customProperties = column.GetCustomPropertyDataFields(dataItemInstance);
                if (customProperties != null)
                {
                    foreach (DictionaryEntry entry in customProperties)
                    {
                        // Value could be property descriptor or string
                        if (entry.Value.GetType() == typeof(string))
                        {
                            // A name alone becomes a DataColumn that takes the grid column's
                            // header and type.
                            DataColumn col = new DataColumn();

                            col.Caption = column.HeaderText;
                            col.DataType = column.DataType;
                            col.ColumnName = (string)entry.Value;

                            CreateColumn(col);
                        }
                        else if (entry.Value is PropertyDescriptor)
                        {
                            // A descriptor keeps the dictionary key as its column name.
                            AddColumnFromDescriptor((PropertyDescriptor)entry.Value, (string)entry.Key);
                        }
                    }
                }
            }
        }

        private bool IsConfiguredViaColumns
        {
            get
            {
                return _existingColumns != null && _existingColumns.Count > 0;
            }
        }

        /// <summary>
        /// An item with no bindable properties is accepted when grid columns are set; the base
        /// behaviour runs only otherwise.
        /// </summary>
        protected override void OnNoBindableProperties()
        {
            if (IsConfiguredViaColumns)
                return;

            base.OnNoBindableProperties ();
        }

        protected override void CreateColumn(PropertyDescriptor descriptor)
        {
            AddColumnFromDescriptor(descriptor, descriptor.Name);
        }

        /// <summary>
        /// The column type goes through GetPropertyType, so nullable and enum members are
        /// unwrapped, and read-only follows the descriptor. The FieldDescriptor keeps the
        /// descriptor itself.
        /// </summary>
        protected void AddColumnFromDescriptor(PropertyDescriptor descriptor, string columnName)
        {
            if (ShouldCreateColumn(descriptor.PropertyType, columnName))
            {
                BindableDataColumn tempCol = new BindableDataColumn();
                tempCol.ColumnName = columnName;
                tempCol.ReadOnly = descriptor.IsReadOnly;
                tempCol.DataType = GetPropertyType(descriptor.PropertyType);
                _dataTable.Columns.Add(tempCol);

                if (GenerateColumns)
                {
                    // Tracking view state before the properties are set makes them saved as
                    // changes in view state.
                    GridBoundColumn newColumn = new GridBoundColumn();
                    ((IStateManager)newColumn).TrackViewState();
                    newColumn.HeaderText = columnName;
                    newColumn.DataField = columnName;
                    newColumn.SortExpression = columnName;
                    newColumn.ReadOnly = descriptor.IsReadOnly;
                    newColumn.DataType = tempCol.DataType;
                    m_autoColumns.Add(newColumn);
                }

                HandleColumnDataType(columnName, tempCol.DataType);
                _columnInsertPairs.Add(new FieldDescriptor(columnName, descriptor));
            }
        }

        /// <summary>
        /// Copies the name, type, read-only flag and expression from a DataColumn; the header text
        /// comes from its caption.
        /// </summary>
        protected override void CreateColumn(DataColumn fromColumn)
        {
            if (ShouldCreateColumn(fromColumn.DataType, fromColumn.ColumnName))
            {
                BindableDataColumn tempCol = new BindableDataColumn();
                tempCol.ColumnName = fromColumn.ColumnName;
                tempCol.DataType = fromColumn.DataType;
                tempCol.ReadOnly = fromColumn.ReadOnly;
                tempCol.Expression = fromColumn.Expression;
                _dataTable.Columns.Add(tempCol);

                if (GenerateColumns)
                {
                    GridBoundColumn newColumn = new GridBoundColumn();
                    ((IStateManager)newColumn).TrackViewState();
                    newColumn.HeaderText = fromColumn.Caption;
                    newColumn.DataField = fromColumn.ColumnName;
                    newColumn.SortExpression = fromColumn.ColumnName;
                    newColumn.ReadOnly = fromColumn.ReadOnly;
                    newColumn.DataType = tempCol.DataType;
                    m_autoColumns.Add(newColumn);
                }

                HandleColumnDataType(fromColumn.ColumnName, fromColumn.DataType);
                _columnInsertPairs.Add(new FieldDescriptor(
                    fromColumn.ColumnName, 
                    fromColumn.ReadOnly, 
                    fromColumn.DataType));
            }
        }

        /// <summary>
        /// For items of a plain bindable type, creates one column named Item, marked IsSimpleItem
        /// so that FillData stores each item itself.
        /// </summary>
        protected override void CreateColumn(System.Type type)
        {
            if (ShouldCreateColumn(type, "Item"))
            {
                BindableDataColumn tempCol = new BindableDataColumn();
                tempCol.ColumnName = "Item";                
                tempCol.DataType = GetPropertyType(type);
                tempCol.IsSimpleItem = true;
                _dataTable.Columns.Add(tempCol);

                if (GenerateColumns)
                {
                    GridBoundColumn newColumn = new GridBoundColumn();
                    ((IStateManager)newColumn).TrackViewState();
                    newColumn.HeaderText = "Item";
                    newColumn.DataField = "Item";
                    newColumn.SortExpression = "Item";
                    newColumn.DataType = tempCol.DataType;
                    m_autoColumns.Add(newColumn);
                }

                HandleColumnDataType("Item", tempCol.DataType);
                _columnInsertPairs.Add(new FieldDescriptor("Item", tempCol.ReadOnly, tempCol.DataType));                    
            }
        }

        /// <summary>
        /// Counts _dataTable's columns, which include OriginalDataItem once FillData has run.
        /// </summary>
        protected override int ColumnsCount
        {
            get { return _dataTable.Columns.Count; }
        }

        
        /// <summary>
        /// Reads a property by name, ignoring case, and throws GridException for a null item or an
        /// unknown name.
        /// </summary>
        private object FindPropertyOrThrow(object dataItemInstance, string name)
        {
            object currentDataItemInstance = dataItemInstance;
            if (currentDataItemInstance == null)
                throw new GridException("DataSource contains null records.");

            PropertyDescriptor prop = TypeDescriptor.GetProperties(currentDataItemInstance).Find(name, true);
            if (prop == null)
            {
                throw new GridException("Cannot find any property with name '" + name + "' in a data-source record.");
            }

            return prop.GetValue(currentDataItemInstance);
        }

        /// <summary>
        /// Values are written by walking _dataTable.Columns, so every column must exist beforehand.
        /// DataRow items copy their cells by column name, simple items store the item, and other
        /// items have their property read through GridFindPropertyDescriptor.
        /// </summary>
        protected override void FillData()
        {
            // Added here, so it never passes through ShouldCreateColumn and gets no
            // GridBoundColumn.
            _dataTable.Columns.Add(new BindableDataColumn("OriginalDataItem", typeof(object)));

            foreach (object dataItem in RawEnumerable)
            {
                DataRow newRow = _dataTable.NewRow();

                foreach (BindableDataColumn currentColumn in _dataTable.Columns)
                {
                    if (currentColumn.ColumnName == "OriginalDataItem")
                        continue;

                    // Unbound
                    if (dataItem is DataRow)
                    {
                        newRow[currentColumn.ColumnName] = ((DataRow)dataItem)[currentColumn.ColumnName];
                        continue;
                    }

                    
                    if (currentColumn.IsSimpleItem)
                    {
                        newRow[currentColumn.ColumnName] = dataItem;
                        continue;
                    }


                    object resultedValue = GridFindPropertyDescriptor.GetPropertyValue(dataItem, currentColumn.ColumnName, DBNull.Value);
                    // A null result, when a first grid column with an owner exists, throws if the
                    // owner's RetrieveNullAsDBNull is off and becomes DBNull otherwise; that one
                    // owner decides for every field.
                    if (resultedValue == null &&
                        _existingColumns != null &&
                        _existingColumns[0] != null &&
                        _existingColumns[0].Owner != null)
                    {
                        if (!_existingColumns[0].Owner.RetrieveNullAsDBNull)
                        {
                            throw new GridBindingException(string.Format(
                                "Unable to find property {0} within a DataItem of type {1}", currentColumn.ColumnName, dataItem.GetType().FullName));
                        }

                        resultedValue = DBNull.Value;
                    }

                    newRow[currentColumn.ColumnName] = resultedValue;
                }

                // DataRow items leave OriginalDataItem as DBNull; every other item is kept there.
                if (dataItem is DataRow)
                {
                    newRow["OriginalDataItem"] = DBNull.Value;
                }
                else
                {
                    newRow["OriginalDataItem"] = dataItem;
                }

                _dataTable.Rows.Add(newRow);

            }
            // AcceptChanges marks every row Unchanged, so the filled rows do not show as added.
            _dataTable.AcceptChanges();
        }

        protected override DataTable GetDataTable()
        {
            return _dataTable;
        }

        protected override ArrayList GetColumns()
        {
            return m_autoColumns;
        }

        #endregion
    }
}
