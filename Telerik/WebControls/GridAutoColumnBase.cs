using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web.UI.WebControls;

namespace Telerik.WebControls
{
	/// <summary>
	/// Reads the fields of a data source (the columns of a DataView or DataRow, the properties of
	/// the first record, or the record itself when it is a simple value) and hands each to
	/// CreateColumn; then lets the subclass copy the records into its own table.
	/// </summary>
	internal abstract class GridAutoColumnBase
	{
		private IEnumerable _rawEnumerable;
		private bool _generateDataTable;

		protected GridAutoColumnBase(IEnumerable rawEnumerable, bool generateDataTable)
		{
			_rawEnumerable = rawEnumerable;
			_generateDataTable = generateDataTable;
		}

		protected IEnumerable RawEnumerable
		{
			get
			{
				return _rawEnumerable;
			}
		}

		internal DataTable Table
		{
			get
			{
				return GetDataTable();
			}
		}

		internal ArrayList Columns
		{
			get
			{
				return GetColumns();
			}
		}

		internal void Parse()
		{
			IEnumerator records = _rawEnumerable.GetEnumerator();
			object first = records.MoveNext() ? records.Current : null;
			if (_rawEnumerable is DataView || first is DataRow)
			{
				DataTable source = (first is DataRow) ? ((DataRow)first).Table : ((DataView)_rawEnumerable).Table;
				foreach (DataColumn column in source.Columns)
				{
					CreateColumn(column);
				}
			}
			else if (_rawEnumerable is ITypedList || first != null)
			{
				if (first != null && GridBaseDataList.IsBindableType(first.GetType()))
				{
					CreateColumn(first.GetType());
				}
				else
				{
					PropertyDescriptorCollection properties = (_rawEnumerable is ITypedList) ? ((ITypedList)_rawEnumerable).GetItemProperties(null) : TypeDescriptor.GetProperties(first);
					foreach (PropertyDescriptor property in properties)
					{
						CreateColumn(property);
					}
				}
			}
			FinishedParsingProperties(first);
			if (first != null && ColumnsCount == 0)
			{
				OnNoBindableProperties();
			}
			if (_generateDataTable)
			{
				FillData();
			}
		}

		protected virtual void FinishedParsingProperties(object dataItemInstance)
		{
		}

		protected virtual void OnNoBindableProperties()
		{
			throw new GridException("The data source records have no properties that can be bound.");
		}

		protected abstract void CreateColumn(PropertyDescriptor descriptor);

		protected abstract void CreateColumn(DataColumn fromColumn);

		protected abstract void CreateColumn(Type type);

		protected abstract int ColumnsCount
		{
			get;
		}

		protected abstract void FillData();

		protected abstract DataTable GetDataTable();

		protected abstract ArrayList GetColumns();
	}

	internal class GridTypedDataColumn : DataColumn
	{
		private bool _sourceTypeIsEntity;

		public GridTypedDataColumn()
		{
		}

		public GridTypedDataColumn(string columnName, Type dataType)
			: base(columnName, dataType)
		{
		}

		/// <summary>
		/// The column holds the record itself (a list of simple values), not one of its fields.
		/// </summary>
		public bool SourceTypeIsEntity
		{
			get
			{
				return _sourceTypeIsEntity;
			}
			set
			{
				_sourceTypeIsEntity = value;
			}
		}
	}

	/// <summary>
	/// One field of the records: what an insertion object offers for it.
	/// </summary>
	internal class GridColumnInfo
	{
		private string _name;
		private bool _readOnly;
		private Type _dataType;

		public GridColumnInfo(string name, PropertyDescriptor descriptor)
			: this(name, descriptor.IsReadOnly, descriptor.PropertyType)
		{
		}

		public GridColumnInfo(string name, bool readOnly, Type dataType)
		{
			_name = name;
			_readOnly = readOnly;
			_dataType = dataType;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
		}

		public Type DataType
		{
			get
			{
				return _dataType;
			}
		}
	}

	/// <summary>
	/// The data item of an item being inserted: one value per field of the data source, DBNull until
	/// set, reachable by name through DataBinder like the fields of a record.
	/// </summary>
	public class GridInsertionObject : ICustomTypeDescriptor
	{
		private Hashtable _values = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private PropertyDescriptorCollection _properties;

		internal GridInsertionObject(ArrayList fields)
		{
			PropertyDescriptor[] properties = new PropertyDescriptor[fields.Count];
			for (int i = 0; i < fields.Count; i++)
			{
				GridColumnInfo field = (GridColumnInfo)fields[i];
				properties[i] = new FieldPropertyDescriptor(field);
				_values[field.Name] = DBNull.Value;
			}
			_properties = new PropertyDescriptorCollection(properties);
		}

		public object this[string fieldName]
		{
			get
			{
				return _values[fieldName];
			}
			set
			{
				_values[fieldName] = value;
			}
		}

		private class FieldPropertyDescriptor : PropertyDescriptor
		{
			private GridColumnInfo _field;

			public FieldPropertyDescriptor(GridColumnInfo field)
				: base(field.Name, null)
			{
				_field = field;
			}

			public override Type ComponentType
			{
				get
				{
					return typeof(GridInsertionObject);
				}
			}

			public override bool IsReadOnly
			{
				get
				{
					return _field.ReadOnly;
				}
			}

			public override Type PropertyType
			{
				get
				{
					return _field.DataType;
				}
			}

			public override object GetValue(object component)
			{
				return ((GridInsertionObject)component)[Name];
			}

			public override void SetValue(object component, object value)
			{
				((GridInsertionObject)component)[Name] = value;
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override void ResetValue(object component)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}

		#region ICustomTypeDescriptor

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return _properties;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return _properties;
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
	}

	internal static class GridFindPropertyDescriptor
	{
		/// <summary>
		/// The value of the named property of a record (name matched ignoring case), defaultValue
		/// when that value is null, and null when the record has no such property.
		/// </summary>
		public static object GetPropertyValue(object dataItem, string propertyName, object defaultValue)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(dataItem).Find(propertyName, true);
			if (property == null)
			{
				return null;
			}
			return property.GetValue(dataItem) ?? defaultValue;
		}
	}

	/// <summary>
	/// Base of the grid's data-bound table views.
	/// </summary>
	public abstract class GridBaseDataList : WebControl
	{
		/// <summary>
		/// Types a column can show as text: primitives, strings, dates, time spans, decimals, Guids
		/// and enumerations.
		/// </summary>
		public static bool IsBindableType(Type type)
		{
			return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(decimal) || type == typeof(Guid) || type.IsEnum;
		}
	}
}
