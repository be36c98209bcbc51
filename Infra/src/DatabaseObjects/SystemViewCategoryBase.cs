/*
 * Describes one system-view category row. The constants name the columns, and the DataRow
 * constructor reads each of them with the same guard. Each guard checks that the column exists and
 * is not DBNull, then converts the value. MainboardVersions and Parameters stay as JSON text and
 * are not parsed here.
 */
using System;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// One system-view category row: its header, order, and the mainboard versions and parameter
    /// IDs it shows, both kept as JSON int arrays.
    /// </summary>
    public class SystemViewCategoryBase
    {
        /// <summary>
        /// These names must match the column names of the row passed to the constructor. A renamed
        /// column is simply skipped and its property keeps its default.
        /// </summary>
        public const string SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ID = "SystemViewCategoryID";
        public const string SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ROBOT_TYPE = "RobotType";
        public const string SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_HEADER = "Header";
        public const string SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ORDER_ID = "OrderID";
        public const string SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_MAINBOARD_VERSIONS = "MainboardVersions";
        public const string SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_PARAMETERS = "Parameters";

        public int SystemViewCategoryID { get; set; }
        /// <summary>
        /// A plain int here, not the RobotType enum, so any value is stored unchecked.
        /// </summary>
        public int RobotType { get; set; }
        public string Header { get; set; }
        public int OrderID { get; set; }
        public string MainboardVersions { get; set; }
        public string Parameters { get; set; }

        public SystemViewCategoryBase() { }

        /// <summary>
        /// A missing column or a DBNull value leaves that property at its default.
        /// </summary>
        public SystemViewCategoryBase(System.Data.DataRow dataRow)
        {
            // Each guard below tests Contains before reading the value, because indexing a DataRow
            // by a missing column name throws.
            var columns = dataRow.Table.Columns;
            // Convert.ToInt32 throws on text that is not a number or on values beyond int range;
            // this guard only filters missing columns and DBNull.
            if (columns.Contains(SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ID) && dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ID] != DBNull.Value)
                SystemViewCategoryID = Convert.ToInt32(dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ID]);
            if (columns.Contains(SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ROBOT_TYPE) && dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ROBOT_TYPE] != DBNull.Value)
                RobotType = Convert.ToInt32(dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ROBOT_TYPE]);
            // Header stays null, not empty, when the column is absent or DBNull.
            if (columns.Contains(SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_HEADER) && dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_HEADER] != DBNull.Value)
                Header = dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_HEADER].ToString();
            if (columns.Contains(SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ORDER_ID) && dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ORDER_ID] != DBNull.Value)
                OrderID = Convert.ToInt32(dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_ORDER_ID]);
            // Copied as text via ToString; nothing checks that it holds a valid JSON array.
            if (columns.Contains(SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_MAINBOARD_VERSIONS) && dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_MAINBOARD_VERSIONS] != DBNull.Value)
                MainboardVersions = dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_MAINBOARD_VERSIONS].ToString();
            if (columns.Contains(SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_PARAMETERS) && dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_PARAMETERS] != DBNull.Value)
                Parameters = dataRow[SQL_SERVER_SYSTEM_VIEW_CATEGORY_TABLE_PARAMETERS].ToString();
        }
    }
}
