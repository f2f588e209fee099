// Stands in for System.Data.OleDb with the Jet provider (Mono's OleDb is not implemented): the
// members the pages call, handing on to the SQLite file named by Data Source (Mono.Data.Sqlite).
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal readonly SqliteConnection Connection;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			Connection = new SqliteConnection("Data Source=" + builder["Data Source"] + ";FailIfMissing=True");
		}

		public void Open()
		{
			Connection.Open();
		}

		public void Close()
		{
			Connection.Close();
		}
	}

	public class OleDbParameter
	{
		public string ParameterName;
		public object Value;

		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}
	}

	public class OleDbParameterCollection : List<OleDbParameter>
	{
	}

	public class OleDbCommand
	{
		public string CommandText;
		public OleDbConnection Connection;
		public readonly OleDbParameterCollection Parameters = new OleDbParameterCollection();

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand;

		public int Fill(DataTable dataTable)
		{
			using (SqliteCommand command = new SqliteCommand(SelectCommand.CommandText, SelectCommand.Connection.Connection))
			{
				// OleDb binds ? by position, whatever the parameter's name
				foreach (OleDbParameter parameter in SelectCommand.Parameters)
				{
					command.Parameters.Add(new SqliteParameter(null, parameter.Value));
				}
				return new SqliteDataAdapter(command).Fill(dataTable);
			}
		}
	}
}
