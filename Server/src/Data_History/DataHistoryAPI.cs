using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Infra;
using Infra.RobotObjects;

namespace Server.Data_History
{
    /// <summary>
    /// Reads the operation history of one RS or RC robot: the near wire end reasons known for its
    /// robot type and the rows of its operations. Subclasses set the robot type and table names.
    /// </summary>
    public class DataHistoryAPI
    {
        public RobotType Robot_type;
        public String T_operation_status_table_name;
        public String Operation_data_final_table_name;
        public string Robot_serial_number;
        public List<RobotMessage> Near_wire_end_reasons = new List<RobotMessage>();
        /// <summary>
        /// One row per operation, newest Operation Id first.
        /// </summary>
        public List<DataRow> History_parameters = new List<DataRow>();

        public DataHistoryAPI(String robot_serial_number)
        {
            Robot_serial_number = robot_serial_number;
        }

        /// <summary>
        /// Takes the near wire end reasons of this robot type from the loaded robot messages.
        /// </summary>
        public void Get_near_wire_end_reasons()
        {
            Near_wire_end_reasons = DataStore.RobotMessages.FindAll(a => a.RobotType == Robot_type && a.RobotMessageTypeID == RobotMessageType.NEAR_WIRE_END_REASON);
        }

        /// <summary>
        /// An operation_count of -1 returns every row of the robot; otherwise the newest
        /// operation_count. When the query does not complete the rows stay as they were.
        /// </summary>
        public void Get_robot_operations(int operation_count = -1)
        {
            string count = operation_count == -1 ? "" : string.Format("TOP ({0})", operation_count);
            DataTable dt = DatabaseAccessors.DataHistoryDataBaseAPI.SendQuery("SELECT " + count + " * FROM " + Operation_data_final_table_name + " Where [Robot Serial Number] = @serial Order By [Operation Id] DESC", 30,
                new Dictionary<string, object> { { "@serial", Robot_serial_number ?? string.Empty } });
            if (dt == null)
            {
                Logger.Log.Warn("No data from DB loaded for table " + Operation_data_final_table_name + " ");
                return;
            }
            History_parameters = dt.Rows.Cast<DataRow>().ToList();
        }
    }
}
