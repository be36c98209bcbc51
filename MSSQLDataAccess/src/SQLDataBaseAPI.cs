/*
 * Implements IDataBaseAPI over SQL Server. Each public operation gets a fresh ConnectionObject
 * from Connect, puts command text and named parameters on one of the adapter's commands, runs it
 * directly or through SetDataTable, and releases it with Disconnect in a finally block. Table and
 * column names are wrapped in brackets by QuoteName and QuoteTableName, while values travel as
 * command parameters. On failure some methods log and return null, an empty table, 0 or false, and
 * others log and rethrow. The only state shared between calls is the static CheckOptimisator that
 * IsConnected uses to cache its result.
 */
using Infra.Interfaces;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace MSSQLDataAccess
{
    public class SQLDataBaseAPI : IDataBaseAPI
    {
        protected ILog _log;
        protected string _connectionString;
        protected string _dataBaseName;
        /// <summary>
        /// Static, so every instance shares one cached connection result, whatever its connection
        /// string; 2000 ms is how long IsConnected reuses that result.
        /// </summary>
        static private CheckOptimisator ConnectToSql = new CheckOptimisator(2000);
        /// <summary>
        /// Day-first formats that AddRow recognises and rewrites to ISO form before inserting.
        /// </summary>
        public static string[] SQL_DATE_TIME_FORMATS = new string[] { "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy H:mm:ss" };

        protected SQLDataBaseConfiguration _configuration;

        /// <summary>
        /// Initializing all variables needed for database connection
        /// </summary>
        /// <param name="configuration"> Configuration which contains username , password , connection path , database name , ... </param>
        public SQLDataBaseAPI(SQLDataBaseConfiguration configuration, ILog log)
        {
            _configuration = configuration;
            _log = log;

            // Configuration values are concatenated as they are; the connection timeout is fixed
            // at 10 seconds and multiple active result sets are enabled.
            _connectionString = "Initial Catalog= " + _configuration.DataBaseName + ";"
                               + "Password=" + _configuration.Password + ";"
                               + "User ID=" + _configuration.Username + ";"
                               + "Data Source=" + _configuration.ConnectionPath + ";"
                               + "Connection Timeout = 10;"
                               + "MultipleActiveResultSets = True";
            _dataBaseName = configuration.DataBaseName;
        }

        /// <summary>
        /// returns remote database name
        /// </summary>
        /// <returns> Remote database name </returns>
        public string GetDatabaseName()
        {
            return _dataBaseName;
        }

        /// <summary>
        /// Trying to connect to SQL server
        /// </summary>
        /// <returns>Connection object, in case of an error - the connection is closed</returns>
        protected virtual ConnectionObject Connect()
        {
            // A failure to open is logged and swallowed, so the caller always gets an object back
            // and must check Connection.State or let the later command fail.
            ConnectionObject connObj = new ConnectionObject();
            connObj.Connection.ConnectionString = _connectionString;
            try
            {
                connObj.Connection.Open();
                // Clears any data left in the new object's DataSet and DataTable before use.
                connObj.DataSet.Reset();
                connObj.DataTable.Reset();
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("SQL connection problem : {0}", ex.Message);
                connObj.Connection.Close();
            }
            return connObj;
        }

        protected virtual bool ConnectStatus()
        {
            // True only when Connect yields an open connection; Connect catches open failures
            // itself, so the catch below handles anything else.
            ConnectionObject conn = null;
            try
            {
                conn = Connect();
                if (conn.Connection.State == ConnectionState.Open)
                    return true;
                else return false;
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("SQL connection status problem : {0}", ex.Message);
                Disconnect(conn);
                return false;
            }
        }

        /// <summary>
        /// Disconecting from database in the end of each usage 
        /// </summary>
        /// <param name="connectionObj"> Connection object from original connect </param>
        protected void Disconnect(ConnectionObject connectionObj)
        {
            // Callers pass whatever they hold in their finally blocks, which is null when Connect
            // was never reached.
            if (connectionObj == null) return;
            try
            {
                // Parameters are cleared on the update, select and delete commands before the
                // shared connection is closed; the update command's connection is the same object
                // as Connection.
                connectionObj.DataAdapter.UpdateCommand.Parameters.Clear();
                connectionObj.DataAdapter.UpdateCommand.Connection.Close();

                connectionObj.DataAdapter.SelectCommand.Parameters.Clear();
                connectionObj.DataAdapter.DeleteCommand.Parameters.Clear();

                connectionObj.Connection.Close();
            }
            catch (Exception ex)
            {
                _log.Error("SQLDataBaseAPI.cs , Disconnect()", ex);
            }
        }

        /// <summary>
        /// Removes one outer pair of brackets (undoing doubled ]] inside it), then wraps the name
        /// again, doubling any ]; for example "my]col" becomes "[my]]col]" and "[a]]b]" stays
        /// "[a]]b]".
        /// </summary>
        private static string QuoteName(string name)
        {
            name = name.Trim();
            if (name.Length > 1 && name.StartsWith("[") && name.EndsWith("]"))
                name = name.Substring(1, name.Length - 2).Replace("]]", "]");
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Quotes each dot-separated part separately, so "dbo.Users" becomes "[dbo].[Users]".
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            return string.Join(".", tableName.Split('.').Select(QuoteName));
        }

        /// <summary>
        /// Getting whole column names from table
        /// </summary>
        /// <param name="tableName"> Table name </param>
        /// <returns> Colunm Names DataTable </returns>
        public DataTable GetAllColumnNames(string tableName)
        {
            ConnectionObject connObj = null;
            DataTable dataTable = null;
            try
            {
                connObj = Connect();
                connObj.DataAdapter.SelectCommand.CommandText =
               "select [column_name] from Information_schema.columns WHERE [TABLE_NAME] = @tableName";
                // The table name is compared as a parameter value; null becomes an empty string,
                // which matches no table, so the result has no rows.
                connObj.DataAdapter.SelectCommand.Parameters.AddWithValue("@tableName", (object)tableName ?? string.Empty);

                connObj.SetDataTable();
                // The copy is returned so the result does not depend on the ConnectionObject being
                // disconnected; on an error the method returns null.
                dataTable = connObj.DataTable.Copy();
            }
            catch (Exception ex)
            {
                _log.Error("SQLDataBaseAPI.cs , GetAllColumnNames", ex);
            }
            finally { Disconnect(connObj); }

            return dataTable;
        }

        public int GetCurrentIdentity(string tableName)
        {
            ConnectionObject connObj = null;
            int currentIdentity = 0;
            try
            {
                connObj = Connect();

                // A 3-second command timeout keeps this lookup short.
                connObj.DataAdapter.SelectCommand.CommandTimeout = 3;
                connObj.DataAdapter.SelectCommand.CommandText = "Select IDENT_CURRENT(@tableName)";
                connObj.DataAdapter.SelectCommand.Parameters.AddWithValue("@tableName", (object)tableName ?? string.Empty);
                // IDENT_CURRENT returns NULL for an unknown table or one without an identity
                // column; converting that throws, so those cases and real errors all end in 0.
                currentIdentity = Convert.ToInt32(connObj.DataAdapter.SelectCommand.ExecuteScalar());
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                return 0;
            }
            finally { Disconnect(connObj); }
            return currentIdentity;
        }

        /// <summary>
        /// Brings the identity column name of the table
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <returns></returns>
        public string GetIdentityColumnName(string tableName)
        {
            ConnectionObject connObj = null;
            try
            {
                string result = null;

                connObj = Connect();

                // Lists the columns flagged IsIdentity for the given table name; only the first
                // row is used, and null is returned when there is none.
                connObj.DataAdapter.SelectCommand.CommandText = @"select COLUMN_NAME, TABLE_NAME
                                                        from INFORMATION_SCHEMA.COLUMNS
                                                        where COLUMNPROPERTY(object_id(TABLE_NAME), COLUMN_NAME, 'IsIdentity') = 1 AND TABLE_NAME = @tableName
                                                        order by TABLE_NAME";
                connObj.DataAdapter.SelectCommand.Parameters.AddWithValue("@tableName", (object)tableName ?? string.Empty);

                connObj.SetDataTable();

                if (connObj.DataTable.Rows.Count > 0)
                    result = connObj.DataTable.Rows[0]["COLUMN_NAME"].ToString();

                return result;
            }
            catch (Exception ex)
            {
                // Errors reach the caller; the finally block still disconnects first.
                throw ex;
            }
            finally { Disconnect(connObj); }
        }

        /// <summary>
        /// Getting whole information from a specific table
        /// </summary>
        /// <param name="tableName"> Table name </param>
        /// <returns> Table contents, in case of an error - an empty table </returns>
        public DataTable GetTable(string tableName, List<string> sortByColumnsName = null)
        {
            ConnectionObject connObj = null;
            try
            {
                connObj = Connect();
                // When the connection could not be opened the query is skipped and an empty copy
                // of the fresh DataTable is returned.
                if (connObj.Connection.State == ConnectionState.Open)
                {
                    string orderByString = string.Empty;

                    // Each sort column is bracket-quoted and the trailing comma removed, so
                    // ["A","B"] gives " ORDER BY [A],[B]".
                    if (sortByColumnsName != null)
                    {
                        orderByString += " ORDER BY ";
                        foreach (string column in sortByColumnsName)
                        {
                            orderByString += QuoteName(column) + ",";
                        }
                        orderByString = orderByString.Remove(orderByString.Count() - 1);
                    }

                    connObj.DataAdapter.SelectCommand.CommandText = "SELECT * FROM " + QuoteTableName(tableName) + orderByString;

                    connObj.SetDataTable();
                    // The result table takes the name exactly as the caller passed it, not the
                    // quoted form.
                    connObj.DataTable.TableName = tableName;

                }
                return connObj.DataTable.Copy();
            }
            catch (Exception ex)
            {
                _log.Error("Eror getting table " + tableName + " from database", ex);
                // Errors give an empty table rather than null, unlike SendQuery.
                return new DataTable();
            }
            finally { Disconnect(connObj); }
        }

        /// <summary>
        /// Running specific query
        /// </summary>
        /// <param name="queryString"> Query string </param>
        /// <returns> True in case of success , False in case of error </returns>
        public bool RunQuery(string queryString)
        {
            ConnectionObject connObj = null;
            try
            {
                connObj = Connect();
                // The text runs as given with no parameters, and any rows it returns are not read;
                // the result is true unless an exception is raised.
                connObj.DataAdapter.UpdateCommand.CommandText = queryString;
                connObj.DataAdapter.UpdateCommand.ExecuteReader();
                return true;
            }
            catch (Exception ex)
            {
                _log.Error("RunQuery Error: " + queryString, ex);
                return false;
            }
            finally { Disconnect(connObj); }
        }

        public Dictionary<string, object> RunStoredProcedure(string procedure_name, Dictionary<string, object> parameters, List<string> outputs)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            ConnectionObject connObj = null;
            try
            {
                connObj = Connect();
                // Runs the procedure on the select command: input parameters are bound by their
                // dictionary keys, and each name in outputs becomes an Int output parameter.
                connObj.DataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                connObj.DataAdapter.SelectCommand.CommandText = procedure_name;

                foreach (var item in parameters)
                {
                    connObj.DataAdapter.SelectCommand.Parameters.AddWithValue(item.Key, item.Value);
                }
                foreach (var item in outputs)
                {
                    connObj.DataAdapter.SelectCommand.Parameters.Add(item, SqlDbType.Int).Direction = ParameterDirection.Output;
                    // Each output is pre-seeded with null; a name repeated in outputs makes Add
                    // throw, and that error is rethrown.
                    results.Add(item, null);
                }

                connObj.DataAdapter.SelectCommand.ExecuteReader();

                foreach (var item in outputs)
                {
                    // Output values are read back by name after the procedure has been executed.
                    results[item] = connObj.DataAdapter.SelectCommand.Parameters[item].Value;
                }
            }
            catch (Exception ex)
            {
                _log.Error("RunStoredProcedure Error", ex);
                // Errors are logged and rethrown; the finally block still disconnects.
                throw ex;
            }
            finally { Disconnect(connObj); }

            return results;
        }

        /// <summary>
        /// Sending a query to remote database
        /// </summary>
        /// <param name="queryString"> Query row which will be used </param>
        /// <param name="timeout"> Timeout connection </param>
        /// <param name="parameters"> Values of the query's @ parameters, by name </param>
        /// <returns> Data Table </returns>
        public DataTable SendQuery(string queryString, int timeout = 240, Dictionary<string, object> parameters = null)
        {
            ConnectionObject connObj = null;
            DataTable table = null;
            try
            {
                connObj = Connect();
                connObj.DataAdapter.SelectCommand.CommandText = queryString;
                // Keys must be the parameter names exactly as written in queryString, including
                // the @.
                if (parameters != null)
                    foreach (var parameter in parameters)
                        connObj.DataAdapter.SelectCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                // CommandTimeout is in seconds, so the default allows four minutes.
                connObj.DataAdapter.SelectCommand.CommandTimeout = timeout;
                connObj.SetDataTable();
                table = connObj.DataTable.Copy();
            }
            catch (Exception ex)
            {
                // Timeouts are told apart from other errors only by the message text, so they get
                // their own log line.
                if (ex.Message.Contains("Execution Timeout Expired."))
                {
                    _log.Error("SQLDataBaseAPI SendQuery Execution Timeout Expired", ex);
                }
                else
                {
                    _log.Error("SQLDataBaseAPI SendQuery error", ex);
                }

                // Any error gives null, which callers can tell apart from an empty result table.
                return null;
            }
            finally { Disconnect(connObj); }
            return table;
        }

        /// <summary>
        /// Updating cells for differernt rows and columns by name
        /// </summary>
        /// <param name="columnIdName"> Specific column name under which the fix should be done </param>
        /// <param name="rowId"> Specific ID which should fit the chage </param>
        public void UpdateCellValue(string tableName, string columnName, string cellValue, List<string> columnIdName, List<string> rowId)
        {
            ConnectionObject connObj = null;

            try
            {
                connObj = Connect();

                string query_condition = string.Empty;
                // Key names and key values pair up by index; when the counts differ the method
                // returns without updating anything.
                if (columnIdName.Count == rowId.Count)
                {
                    for (int i = 0; i < columnIdName.Count; i++)
                    {
                        // With keys ["Id","Type"] the loop builds "[Id] = @rowId0 AND [Type] =
                        // @rowId1 AND ", and the Remove below cuts the final "AND ".
                        query_condition += QuoteName(columnIdName[i]) + " = @rowId" + i + " AND ";
                        connObj.DataAdapter.UpdateCommand.Parameters.AddWithValue("@rowId" + i, (object)rowId[i] ?? string.Empty);
                    }
                    query_condition = query_condition.Remove(query_condition.Length - 4);
                }
                else
                {
                    return;
                }

                connObj.DataAdapter.UpdateCommand.CommandText
                = "UPDATE " + QuoteTableName(tableName) + " SET " + QuoteName(columnName) + "= @cellValue WHERE " + query_condition + " ;  ";
                // A null new value or null key value is stored as an empty string, not as NULL.
                connObj.DataAdapter.UpdateCommand.Parameters.AddWithValue("@cellValue", (object)cellValue ?? string.Empty);
                // Any exception in this method is discarded, so the caller learns nothing about
                // failure or about how many rows changed.
                connObj.DataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            catch
            {
            }
            finally { Disconnect(connObj); }
        }
        public virtual bool IsConnected()
        {
            ConnectionObject conn = null;

            try
            {
                // WasChecked starts at its default minimum value, so the first call always queries
                // the server; later calls within 2000 ms return the cached Status.
                if (ConnectToSql.IsTimeToCheck())
                {
                    conn = Connect();
                    var status = conn.Connection.State == ConnectionState.Open ? true : false;
                    ConnectToSql.Status = status;
                    // The time is recorded after each real check, whether it succeeded or not; if
                    // Connect throws, neither the status nor the time changes.
                    ConnectToSql.WasChecked = DateTime.Now;
                    return status;
                }
                else
                {
                    return ConnectToSql.Status;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Error connecting to remote Database: " + _configuration.DataBaseName, ex);
                return false;
            }
            finally { Disconnect(conn); }
        }

        /// <summary>
        /// Adding specific row to specific table
        /// </summary>
        /// <param name="table_name"> Table name which the row is going to be added </param>
        /// <param name="columns"> Columns which are going to be filled </param>
        /// <param name="values"> Values that are going to be added to the row </param>
        /// <param name="convert_empty_to_null"> Parameter if true - will convert all empty values to null and insert them as null </param>
        /// <param name="avoid_duplicates"> Parameter if true - will make sure there are no duplicates regarding the columns given in Keys_columns_ids</param>
        /// <param name="Keys_columns_ids"> Parameter is used when avoid_duplicates is true - indexes of the columns checked for duplicates, among themselves  </param>
        /// <returns>Number of affected rows</returns>
        public int AddRow(string table_name, string[] columns, string[] values, bool convert_empty_to_null = true, bool avoid_duplicates = false, List<int> Keys_columns_ids = null)
        {
            string queryColumns = string.Empty;
            string queryValues = string.Empty;

            string beginTrans = string.Empty;
            string endTrans = string.Empty;

            // Brackets are stripped and the whole name rewrapped once below, so a dotted name is
            // treated as a single identifier here, unlike QuoteTableName.
            table_name = table_name.Replace("[", "").Replace("]", "");

            ConnectionObject connObj = null;
            int rows_added;
            var parameters = new Dictionary<string, object>();

            // Columns and values are paired by position; their counts are not compared here, so a
            // mismatch surfaces as a server error.
            for (int c = 0; c < columns.Count(); c++)
            {
                queryColumns += QuoteName(columns[c]);
                queryColumns += ",";
            }

            for (int c = 0; c < values.Count(); c++)
            {
                DateTime dateTime;

                // A value in either day-first format is rewritten to yyyy-MM-ddTHH:mm:ss, padding
                // a one-digit hour, and the rewritten string is stored back into the caller's
                // values array.
                if (DateTime.TryParseExact(values[c], SQL_DATE_TIME_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    values[c] = dateTime.ToString("yyyy-MM-ddTHH:mm:ss");
                }

                object value;
                // Null always becomes NULL; an empty string becomes NULL only when
                // convert_empty_to_null is true.
                if (values[c] == null)
                    value = DBNull.Value;
                else if (values[c] == string.Empty)
                {
                    if (convert_empty_to_null)
                        value = DBNull.Value;
                    else
                        value = string.Empty;
                }
                else
                    value = values[c];

                parameters.Add("@value" + c, value);
                queryValues += "@value" + c + ",";
            }

            queryColumns = queryColumns.Remove(queryColumns.Length - 1);
            queryValues = queryValues.Remove(queryValues.Length - 1);

            // Keys_columns_ids must be non-null here; each entry is an index into columns and
            // values.
            if (avoid_duplicates)
            {
                var condition = "";
                for (int i = 0; i < Keys_columns_ids.Count; i++)
                {
                    condition += QuoteName(columns[Keys_columns_ids[i]]) + " = @key" + i + " ";
                    // Key parameters use the value after any date rewrite, and a null key value is
                    // compared as an empty string.
                    parameters.Add("@key" + i, (object)values[Keys_columns_ids[i]] ?? string.Empty);
                    if (i != Keys_columns_ids.Count - 1)
                        condition += " AND ";
                }
                // The collation clause is appended once, after the final key comparison.
                condition += " COLLATE Latin1_General_CS_AS ";
                // The insert is wrapped so it runs only when no row with the same key values
                // exists.
                beginTrans = @"BEGIN TRANSACTION IF NOT EXISTS (SELECT * FROM [" + table_name + "] WHERE " + condition + ") BEGIN ";
                endTrans = @"END Commit ";
            }

            rows_added = 0;
            try
            {
                connObj = Connect();
                // The same bracketed table name appears in the insert and in the duplicate check.
                connObj.DataAdapter.UpdateCommand.CommandText = beginTrans + "INSERT INTO [" + table_name + "] (" + queryColumns + ") VALUES(" + queryValues + ")" + endTrans;
                foreach (var parameter in parameters)
                    connObj.DataAdapter.UpdateCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                // Returns the affected-row count reported by the server for the whole batch.
                rows_added = connObj.DataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _log.Error("AddRow Error", ex);
                // Errors are logged and rethrown; the connection is still released by the finally
                // block.
                throw ex;
            }
            finally { Disconnect(connObj); }

            return rows_added;
        }

        /// <summary>
        /// Update row.
        /// </summary>
        /// <param name="table_name">Table name to update.</param>
        /// <param name="columns_names">Names of the columns to update.</param>
        /// <param name="cells_values">Values to set, in the order of columns_names.</param>
        /// <param name="columns_key_names">Key column names used in the "where" condition.</param>
        /// <param name="cells_key_values">Key values used in the "where" condition.</param>
        /// <returns>Affected rows</returns>
        public int UpdateRow(string table_name, string[] columns_names, string[] cells_values, List<string> columns_key_names = null, List<string> cells_key_values = null)
        {
            string queryColumnValues = string.Empty;
            string queryKeyValues = string.Empty;
            var parameters = new Dictionary<string, object>();

            uint c = 0;
            // cells_values must be at least as long as columns_names; each column is paired with
            // the value at its index, and null becomes NULL.
            foreach (var item in columns_names)
            {
                queryColumnValues += QuoteName(item) + " = @value" + c + ",";
                parameters.Add("@value" + c, (object)cells_values[c] ?? DBNull.Value);
                c++;
            }
            queryColumnValues = queryColumnValues.Remove(queryColumnValues.Length - 1);

            string query_condition = string.Empty;
            // Both key lists are read before any connection is made and must be non-null despite
            // their defaults; when their counts differ the method returns 0 without touching the
            // database.
            if (columns_key_names.Count == cells_key_values.Count)
            {
                query_condition += "WHERE( ";
                for (int i = 0; i < columns_key_names.Count; i++)
                {
                    query_condition += QuoteName(columns_key_names[i]) + " = @key" + i + " AND ";
                    parameters.Add("@key" + i, (object)cells_key_values[i] ?? DBNull.Value);
                }
                // Drops the trailing "AND " left by the loop before closing the parenthesis.
                query_condition = query_condition.Remove(query_condition.Length - 4);
                query_condition += " );  ";
            }
            else
                return 0;

            ConnectionObject connObj = null;
            try
            {
                connObj = Connect();
                connObj.DataAdapter.UpdateCommand.CommandText
                = "UPDATE " + QuoteTableName(table_name) + " SET " + queryColumnValues + query_condition;
                foreach (var parameter in parameters)
                    connObj.DataAdapter.UpdateCommand.Parameters.AddWithValue(parameter.Key, parameter.Value);
                // Returns the affected-row count; any error is logged and 0 is returned instead.
                return connObj.DataAdapter.UpdateCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                _log.Error("UpdateRow error", ex);
            }
            finally { Disconnect(connObj); }

            return 0;
        }

        public Dictionary<string, object> RunMarsStoredProcedure(string procedure_name, Dictionary<string, object> parameters, List<string> outputs)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            ConnectionObject connObj = null;
            try
            {
                connObj = Connect();

                // A new select command replaces the one built by ConnectionObject, still on the
                // same connection, so Disconnect clears this command's parameters.
                connObj.DataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(procedure_name, connObj.Connection);
                connObj.DataAdapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                foreach (var item in parameters)
                {
                    connObj.DataAdapter.SelectCommand.Parameters.AddWithValue(item.Key, item.Value);
                }
                // The adapter names its result sets "Table", "Table1", "Table2" and so on; mapping
                // them to outputs names them in order, so ["Orders","Lines"] names the first two
                // Orders and Lines.
                for (int i = 0; i < outputs.Count; i++)
                {
                    if (i == 0)
                        connObj.DataAdapter.TableMappings.Add("Table", outputs[i]);
                    else
                        connObj.DataAdapter.TableMappings.Add("Table" + i, outputs[i]);
                }
                connObj.SetDataTable();
                // Every filled table is returned keyed by its name; result sets beyond the outputs
                // list keep the adapter's default names.
                foreach (DataTable item in connObj.DataSet.Tables)
                {
                    results.Add(item.TableName, item);
                }
            }
            catch (Exception ex)
            {
                // After an error the results gathered so far, possibly none, are returned rather
                // than thrown.
                _log.ErrorFormat("RunMarsStoredProcedure Error SQL connection problem - {0} after timeout {1}", ex.Message);
                connObj.Connection.Close();
            }
            finally { Disconnect(connObj); }

            return results;
        }

        public string GetHashFromTable(string tableName, string columnName = null)
        {
            string tableHash;
            ConnectionObject connObj = null;
            DataTable table = null;
            try
            {
                // columnName may be a comma-separated list, and each name is quoted; without it
                // every column is hashed.
                string selectedColumn = columnName == null ? ("*") : string.Join(",", columnName.Split(',').Select(QuoteName));
                string quotedTableName = QuoteTableName(tableName);

                connObj = Connect();
                // The query yields two columns, an aggregate checksum and an MD5 hash of the
                // selected columns rendered as XML, and only the hash is used.
                connObj.DataAdapter.SelectCommand.CommandText = "SELECT CHECKSUM_AGG(BINARY_CHECKSUM(*)) AS \"Table 1 Checksum\"," +
                                                                "HashBytes('md5', convert(varbinary(max), (SELECT " + selectedColumn + " FROM " + quotedTableName + " FOR XML AUTO))) AS \"Table 1 Hashbytes\" " +
                                                                "FROM " + quotedTableName;
                connObj.SetDataTable();
                table = connObj.DataTable.Copy();

                // The hash bytes become uppercase hex without dashes, so bytes AB 01 give "AB01";
                // an empty table gives a NULL hash, the conversion throws, and null is returned.
                tableHash = BitConverter.ToString(table.Rows[0][1] as byte[]).Replace("-", string.Empty);
            }
            catch (Exception ex)
            {
                _log.Error("GetHashFromTable error", ex);
                return null;
            }
            finally { Disconnect(connObj); }
            return tableHash;
        }
    }
}
