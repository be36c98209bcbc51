using System;
using System.Data.SqlClient;

namespace Server
{
    /// <summary>
    /// A single SQL Server connection built from the DatabaseAPI settings; used to check that a
    /// server answers.
    /// </summary>
    public class SqlAPI : DatabaseAPI
    {
        private SqlConnection connection;

        public SqlAPI(bool is_sql_express, string initial_catalog)
        {
            this.is_sql_express = is_sql_express;
            database_initial = initial_catalog;
        }

        /// <summary>
        /// Opens the connection, waiting at most timeout seconds. A failure is logged, as an error
        /// when log_error is set, and gives false.
        /// </summary>
        public bool Connect(string timeout, bool log_error)
        {
            try
            {
                connection = new SqlConnection("Initial Catalog=" + database_initial + ";"
                                               + "Password=" + database_password + ";"
                                               + "User ID=" + database_username + ";"
                                               + "Data Source=" + database_path + ";"
                                               + "Connection Timeout=" + timeout + ";");
                connection.Open();
                return true;
            }
            catch (Exception e)
            {
                if (log_error)
                    Logger.Log.Error("SQL connection failed - " + e.Message);
                else
                    Logger.Log.Debug("SQL connection failed - " + e.Message);
                return false;
            }
        }

        public void Disconnect()
        {
            connection?.Close();
        }
    }
}
