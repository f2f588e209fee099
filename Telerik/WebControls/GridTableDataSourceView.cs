using System;
using System.Collections;
using System.Data;

namespace Telerik.WebControls
{
	/// <summary>
	/// The data of a table view as a DataTable built by GridAutoColumnGenerator from whatever the
	/// view was given (a DataTable's rows, a list of objects or of simple values).
	/// </summary>
	internal partial class GridTableDataSourceView : GridDataSourceView
	{
		private GridTableView _owner;
		private IEnumerable _rawEnumerable;
		private GridAutoColumnGenerator _generator;
		private DataTable _table;

		public GridTableDataSourceView(GridTableView owner, IEnumerable rawEnumerable)
		{
			_owner = owner;
			_rawEnumerable = rawEnumerable;
		}

		public override void TransformEnumerable()
		{
			_generator = new GridAutoColumnGenerator(_rawEnumerable, _owner.AutoGenerateColumns, true, _owner.Columns, _owner.DataKeyNames, true);
			_generator.Parse();
			_table = _generator.Table;
		}

		public override int Count
		{
			get
			{
				return _table.DefaultView.Count;
			}
		}

		public override int DataSourceCount
		{
			get
			{
				return _table.Rows.Count;
			}
		}

		/// <summary>
		/// The rows to show, as DataRowViews of the generated table.
		/// </summary>
		public override IEnumerable GetRowEnumerable()
		{
			return SelectPageRows();
		}

		public override ArrayList GetColumns()
		{
			return _generator.Columns;
		}

		/// <summary>
		/// The record an item shows: the data source's own record, or the generated row when the
		/// data source gave DataRows.
		/// </summary>
		public static object GetDataItem(DataRowView row)
		{
			object original = row["OriginalDataItem"];
			return (original is DBNull) ? row : original;
		}

		public override GridInsertionObject GetObjectForInsertion(IDictionary newValues)
		{
			GridInsertionObject insertionObject = _generator.CreateInsertionObject();
			foreach (DictionaryEntry entry in newValues)
			{
				insertionObject[(string)entry.Key] = entry.Value;
			}
			return insertionObject;
		}
	}
}
