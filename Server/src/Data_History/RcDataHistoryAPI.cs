using System;

using Infra;

namespace Server.Data_History
{
    /// <summary>
    /// Fixes the table names and robot type for RC robots; querying and row mapping are left to the
    /// base class.
    /// </summary>
    class RcDataHistoryAPI : DataHistoryAPI
    {
        public RcDataHistoryAPI(String robot_serial_number) : base(robot_serial_number)
        {
            Robot_type = RobotType.RC;
            T_operation_status_table_name = "[BI_AGGR_DB].[dbo].[T_OperationStatus_RC_Inc_1]";
            Operation_data_final_table_name = "[BI_AGGR_DB].[dbo].[RC_ToolKit]";
        }
    }
}
