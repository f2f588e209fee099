/*
 * Runs SELECT queries against an Access database file through the Jet OLE DB provider and returns
 * each result as a filled DataTable. Every overload builds its own connection, opens it, fills the
 * table and closes it in a finally block, so the connection is closed even when Fill throws.
 */
using System.Data;
using System.Web;
using System.Data.OleDb;

namespace Grid3xNET1
{
	public class DataSourceHelperCS
	{
		/// <summary>
		/// Set when the class is first used, so an HTTP request must be current at that moment for
		/// MapPath to resolve the path.
		/// </summary>
		public static string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + HttpContext.Current.Server.MapPath("~/Grid/Data/Access/Nwind.mdb");

		public static DataTable GetDataTable(string query)
		{
			OleDbConnection con = new OleDbConnection(connectionString);
			OleDbDataAdapter ad = new OleDbDataAdapter();
			ad.SelectCommand = new OleDbCommand(query, con);

			DataTable dt = new DataTable();
			con.Open();
			try
			{
				ad.Fill(dt);
			}
			finally
			{
				con.Close();
			}

			return dt;
		}

		/// <summary>
		/// OleDb binds parameters by position, so their order must match the ? placeholders; a null
		/// array runs the query unparameterized.
		/// </summary>
		public static DataTable GetDataTable(string query, params OleDbParameter[] parameters)
		{
			OleDbConnection con = new OleDbConnection(connectionString);
			OleDbDataAdapter ad = new OleDbDataAdapter();
			OleDbCommand cmd = new OleDbCommand(query, con);
			if (parameters != null)
			{
				foreach (OleDbParameter parameter in parameters)
				{
					cmd.Parameters.Add(parameter);
				}
			}
			ad.SelectCommand = cmd;

			DataTable dt = new DataTable();
			con.Open();
			try
			{
				ad.Fill(dt);
			}
			finally
			{
				con.Close();
			}

			return dt;
		}

		/// <summary>
		/// dbFile is mapped to a server path on every call instead of using the cached connection
		/// string.
		/// </summary>
		public static DataTable GetDataTable(string query, string dbFile)
		{
			OleDbConnection con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + HttpContext.Current.Server.MapPath(dbFile));
			OleDbDataAdapter ad = new OleDbDataAdapter();
			ad.SelectCommand = new OleDbCommand(query, con);

			DataTable dt = new DataTable();
			con.Open();
			try
			{
				ad.Fill(dt);
			}
			finally
			{
				con.Close();
			}

			return dt;
		}
	}
}
