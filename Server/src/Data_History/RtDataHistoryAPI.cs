/*
 * Loads the operation history rows for one robot serial number and maps each row to an
 * OperationInfo. Both Get_robot_operations overloads build a SELECT, send it through
 * DatabaseAccessors.DataHistoryDataBaseAPI, set the public status flags and pass the table to
 * Get_history_raw_data. That method maps with RtSimpleAttribute as the root and then sets each
 * operation's status. Results are returned and also kept in Operation_info_list, and a failed
 * query returns whatever that list held before. The cancellation token is kept in a field, so
 * overlapping calls on one instance share it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using Server.Data_History.Mapping;

using Infra;

namespace Server.Data_History
{
    public class RtDataHistoryAPI 
    {
        /// <summary>
        /// Fully bracketed three-part table name built in the constructor.
        /// </summary>
        public String Operation_data_final_table_name;
        public RobotType Robot_type;
        /// <summary>
        /// Holds the last successful result and starts as an empty list.
        /// </summary>
        public List<OperationInfo> Operation_info_list;
        /// <summary>
        /// Reset to false at the start of each query and set to true when the query returns at
        /// least one row.
        /// </summary>
        public bool Robot_data_exist;
        public bool Timeout_expired;
        public string Robot_serial_number;

        #region Constructors

        /// <summary>
        /// Stored by the date-range overload and read while rows are mapped. The count overload
        /// resets it to None, so that path is not cancelled by a token stored before.
        /// </summary>
        private System.Threading.CancellationToken CancellationToken;

        /// <summary>
        /// Set the relevant parameters of table name and robot type
        /// </summary>
        /// <param name="robot_serial_number"></param>
        public RtDataHistoryAPI(String robot_serial_number, string table_with_data, RobotType r_type)
        {
            Robot_type = r_type;
            Operation_info_list = new List<OperationInfo>();
            // Doubling ']' keeps the table name inside its brackets; a null name leaves the
            // brackets empty.
            Operation_data_final_table_name = "[SW_ROBOT_OPERATION_DATA].[dbo].[" + EscapeSqlIdentifier(table_with_data) + "]";
            Robot_serial_number = robot_serial_number;

        }
        #endregion

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles single quotes so the value stays inside a T-SQL string literal; null stays
            // null.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        /// <summary>
        /// get from data base operation history   
        /// </summary>
        /// <param name="cancellationToken"></param>
        public List<OperationInfo> Get_robot_operations(System.Threading.CancellationToken cancellationToken, DateTime StartDate, DateTime EndDate)
        {
            CancellationToken = cancellationToken;
            DataTable dt = new DataTable();
            int timeout = 30;
            Robot_data_exist = false;

            StringBuilder query = new StringBuilder();
            query.Append("SELECT * FROM " + Operation_data_final_table_name + " ");
            query.Append("Where [Robot Serial Number]='" + EscapeSqlLiteral(Robot_serial_number) + "' ");
            // Dates go into the query as text. The end bound uses 23:59:59 so the whole EndDate
            // day is included, and the start bound has no time, meaning midnight.
            query.Append("and [Email Receive Date] >= '" + StartDate.ToString("yyyy-MM-dd") + "'");
            query.Append("and [Email Receive Date] <= '" + EndDate.ToString("yyyy-MM-dd 23:59:59") + "'");
            query.Append("Order By [Operation Id] DESC");
            // A null table from SendQuery is taken as a failed or timed-out query.
            dt = DatabaseAccessors.DataHistoryDataBaseAPI.SendQuery(query.ToString(), timeout);
            if (dt == null)
            {
                Timeout_expired = true;
                Logger.Log.Warn("No data from DB loaded for table " + Operation_data_final_table_name + " ");
                // Returns the list from the previous call, or the empty list from the constructor,
                // not a fresh empty one.
                return Operation_info_list;
            }
            if (dt.Rows.Count > 0)
                Robot_data_exist = true;
            Operation_info_list = Get_history_raw_data(dt);
            return Operation_info_list;
        }

        public List<OperationInfo> Get_robot_operations(int operation_count=-1)
        {
            CancellationToken = System.Threading.CancellationToken.None;
            DataTable dt = new DataTable();
            int timeout = 30;
            Robot_data_exist = false;

            // The default −1 leaves out TOP; 5 gives "SELECT TOP (5) * FROM …", the rows with the
            // five highest Operation Ids.
            string count_of_returns= operation_count==-1? "": string.Format("TOP ({0})", operation_count);
            StringBuilder query = new StringBuilder();
            query.Append("SELECT " + count_of_returns + " * FROM " + Operation_data_final_table_name + " ");
            query.Append("Where [Robot Serial Number]='" + EscapeSqlLiteral(Robot_serial_number) + "' ");
            query.Append("Order By [Operation Id] DESC");
            dt = DatabaseAccessors.DataHistoryDataBaseAPI.SendQuery(query.ToString(), timeout);
            if (dt == null)
            {
                Timeout_expired = true;
                Logger.Log.Warn("No data from DB loaded for table " + Operation_data_final_table_name + " ");
                return Operation_info_list;
            }
            if (dt.Rows.Count > 0)
                Robot_data_exist = true;
            Operation_info_list = Get_history_raw_data(dt);
            return Operation_info_list;
        }

        public virtual List<OperationInfo> Get_history_raw_data(DataTable data_table)
        {
         
            var result = new List<OperationInfo>();
            // The stored token is checked before each row, so a cancellation throws
            // OperationCanceledException between rows and the rows already mapped are not kept.
            foreach (DataRow row in data_table.Rows)
            {
                CancellationToken.ThrowIfCancellationRequested();
                // This instance only runs the reflection walk; its column name is not read on that
                // path.
                var A_Attribute = new MappingAttribute("ActionContainer");
                OperationInfo rinf = A_Attribute.FillAccordingProperties(typeof(RtSimpleAttribute), row);

                // Runs before the status check and reads values the mapping has just set.
                PostMappingCalculations(rinf);

                // A stop reason with a MessageID other than 0 or 18 marks the operation stuck; a
                // missing reason, for example one with no DataStore match, or either of those two
                // IDs gives Return_to_base.
                if (rinf.General.Operation_stop_reason != null
                    && rinf.General.Operation_stop_reason.MessageID != 0
                    && rinf.General.Operation_stop_reason.MessageID != 18)
                {
                    rinf.General.Operation_status = GlobalVariables.RobotOperationStatus.stuck;
                }
                else 
                    rinf.General.Operation_status = GlobalVariables.RobotOperationStatus.Return_to_base;

                result.Add(rinf);

            }
            return result;
        }

        /// <summary>
        /// Derives a value that no single column holds: To_wire_duration is the base-search
        /// duration minus the on-wire duration, which is why this runs after mapping.
        /// </summary>
        private static void PostMappingCalculations(OperationInfo rowInf)
        {
            //calculate to wire duration
            if(rowInf.Base_search.Duration != null)
                rowInf.Base_search.To_wire_duration = 
                    rowInf.Base_search.Duration - rowInf.Base_search.On_wire_duration;


        }
    }
}
