/*
 * Bundles one SqlConnection with a SqlDataAdapter whose select, update, delete and insert commands
 * all share that connection, plus a DataSet and DataTable that receive results; callers set
 * command text and parameters, then run a command or call SetDataTable.
 */
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace MSSQLDataAccess
{
    public class ConnectionObject
    {
        public SqlDataAdapter DataAdapter { get; private set; } = null;
        public SqlConnection Connection { get; private set; } = null;
        public SqlDataReader Reader { get; private set; } = null;
        public DataSet DataSet { get; set; } = null;
        public DataTable DataTable { get; set; }

        public ConnectionObject()
        {
            DataAdapter = new SqlDataAdapter();
            Connection = new SqlConnection();

            DataAdapter.SelectCommand = new SqlCommand();
            DataAdapter.SelectCommand.Connection = Connection;

            DataAdapter.UpdateCommand = new SqlCommand();
            DataAdapter.UpdateCommand.Connection = Connection;

            DataAdapter.DeleteCommand = new SqlCommand();
            DataAdapter.DeleteCommand.Connection = Connection;

            DataAdapter.InsertCommand = new SqlCommand();
            DataAdapter.InsertCommand.Connection = Connection;

            DataSet = new DataSet();
            DataTable = new DataTable();
        }

        public void SetDataTable()
        {
            // Clears any earlier results, fills the DataSet from the select command and exposes
            // its first result set as DataTable; the command must return at least one result set,
            // otherwise Tables[0] throws.
            DataSet.Reset();
            DataTable.Reset();
            DataSet.BeginInit();
            DataTable.Locale = CultureInfo.InvariantCulture;
            DataAdapter.Fill(DataSet);
            DataTable = DataSet.Tables[0];
        }

    }
}
