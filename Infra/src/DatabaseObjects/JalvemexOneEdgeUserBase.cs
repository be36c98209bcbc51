/*
 * Builds a user record from a database row, copying up to three optional columns (user ID,
 * workstation name, user name) into its members. The parameterless constructor leaves every member
 * at its default for callers that fill it themselves. In the row constructor each column is read
 * only if the row's table defines it and the cell is not DBNull, so absent or null columns leave 0
 * or null behind.
 */
using System;
using System.Linq;

namespace Infra.DatabaseObjects
{
    public class JalvemexOneEdgeUserBase
    {
        /// <summary>
        /// Column names the row constructor looks up; they must match the result set's column names
        /// exactly for values to be copied.
        /// </summary>
        public const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_ID = "JalvemexUserID";
        public const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_WORKSTATION_NAME = "WorkStationName";
        public const string SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_NAME = "JalvemexUserName";

        public int JalvemexUserID;
        public string WorkStationName { get; set; }
        public string JalvemexUserName { get; set; }

        public JalvemexOneEdgeUserBase()
        {

        }

        /// <summary>
        /// Any exception from reading the row, such as a cast failure, is caught and thrown again
        /// to the caller.
        /// </summary>
        public JalvemexOneEdgeUserBase(System.Data.DataRow dataRow)
        {
            try
            {
                // The direct (int) unbox only succeeds when the cell holds a boxed Int32; a cell
                // holding a long or decimal throws InvalidCastException.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_ID) && dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_ID] != DBNull.Value)
                    this.JalvemexUserID = (int)dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_ID];
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_WORKSTATION_NAME) && dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_WORKSTATION_NAME] != DBNull.Value)
                    this.WorkStationName = dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_WORKSTATION_NAME].ToString();
                if (dataRow.Table.Columns.Contains(SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_NAME) && dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_NAME] != DBNull.Value)
                    this.JalvemexUserName = dataRow[SQL_SERVER_ROBOT_CONFIGURATION_TABLE_COLUMN_JALVEMEX_USER_NAME].ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
