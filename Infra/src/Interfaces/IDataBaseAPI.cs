/*
 * Contract for one SQL database connection. It covers schema lookups by table name, whole-table
 * reads, queries that return a DataTable or a success flag, row inserts and updates, single-cell
 * updates, stored procedure calls that return named outputs, and a hash over a table or column.
 */
using System.Collections.Generic;
using System.Data;

namespace Infra.Interfaces
{
    /// <summary>
    /// Access to one SQL database: tables, queries, rows and stored procedures.
    /// </summary>
    public interface IDataBaseAPI
    {
        string GetDatabaseName();
        DataTable GetAllColumnNames(string tableName);
        int GetCurrentIdentity(string tableName);
        string GetIdentityColumnName(string tableName);
        DataTable GetTable(string tableName, List<string> sortByColumnsName = null);
        bool RunQuery(string queryString);
        /// <summary>
        /// The procedure takes its inputs by name, and outputs lists the names whose values come
        /// back in the returned dictionary.
        /// </summary>
        Dictionary<string, object> RunStoredProcedure(string procedure_name, Dictionary<string, object> parameters, List<string> outputs);
        /// <summary>
        /// When omitted, timeout is 240 and parameters is null.
        /// </summary>
        DataTable SendQuery(string queryString, int timeout = 240, Dictionary<string, object> parameters = null);
        void UpdateCellValue(string tableName, string columnName, string cellValue, List<string> columnIdName, List<string> rowId);
        bool IsConnected();
        /// <summary>
        /// When omitted, convert_empty_to_null is true and avoid_duplicates is false, so a caller
        /// gets the first behaviour without asking and the second only by passing true.
        /// </summary>
        int AddRow(string table_name, string[] columns, string[] values, bool convert_empty_to_null = true, bool avoid_duplicates = false, List<int> Keys_columns_ids = null);
        int UpdateRow(string table_name, string[] columns_names, string[] cells_values, List<string> columns_key_names = null, List<string> cells_key_values = null);
        /// <summary>
        /// The signature is identical to RunStoredProcedure, so the compiler cannot catch a call to
        /// the wrong one of the two.
        /// </summary>
        Dictionary<string, object> RunMarsStoredProcedure(string procedure_name, Dictionary<string, object> parameters, List<string> outputs);
        string GetHashFromTable(string tableName, string columnName = null);
    }
}
