using System;
using Server.Data_History.Mapping;

using Infra;

namespace Server.Data_History
{
    /// <summary>
    /// Fixes the table names and robot type for RS robots; querying and row mapping are left to the
    /// base class.
    /// </summary>
    class RsDataHistoryAPI : DataHistoryAPI
    {
        #region Constructors
        /// <summary>
        /// Set the relevant parameters of table name and robot type
        /// </summary>
        /// <param name="robot_serial_number"></param>
        public RsDataHistoryAPI(String robot_serial_number) : base(robot_serial_number)
        {
            // Set after the base constructor runs, so this value replaces whatever the base
            // assigned.
            Robot_type = RobotType.RS;
            T_operation_status_table_name = "[BI_AGGR_DB].[dbo].[T_OperationStatus_RS_Inc_1]";
            Operation_data_final_table_name = "[BI_AGGR_DB].[dbo].[RS_ToolKit]";
        }
        #endregion


    }
}
