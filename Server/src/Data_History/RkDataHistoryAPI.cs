/*
 * Loads the stored operation records of one robot from a SQL table and turns each row into an
 * OperationInfo. A Get_robot_operations overload builds the query, either by date range or for the
 * newest rows, and sends it through DatabaseAccessors. It then passes the DataTable to
 * Get_history_raw_data, which creates a fresh OperationInfo for each row in the shared
 * Operation_info field and has a fixed sequence of Get_* helpers fill it from numbered Param
 * columns. Clac_last_sw_update then stamps each item with the date its controller test version
 * last changed, and Clac_sort_id reorders the list newest first and numbers it. Row parsing
 * depends on call order, because later helpers read values that earlier ones have already written
 * into Operation_info.
 */
using Infra;
using Infra.DatabaseObjects;
using Infra.RobotObjects;
using Server.Data_History.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Server.Data_History
{
    /// <summary>
    /// Instances hold per-call state: the result list, the row being built, the flags and the
    /// cancellation token. Two concurrent calls on one instance would therefore overwrite each
    /// other's Operation_info and Operation_info_list.
    /// </summary>
    public class RkDataHistoryAPI
    {
        /// <summary>
        /// Set once in the constructor. Both query builders concatenate it directly after FROM, so
        /// it must stay a complete bracketed table reference.
        /// </summary>
        public string Operation_data_final_table_name;
        /// <summary>
        /// Used as the robot type filter for the stop-reason lookup in Get_operation_general_info
        /// and the edge end-reason lookups. The depart, near-wire and go-to-base lookups filter by
        /// Operation_info.Robot.Type instead, which is read from each row's Family Type column.
        /// </summary>
        public RobotType Robot_type = RobotType.RK;
        /// <summary>
        /// Result of the last call. Get_history_raw_data and both sort steps assign a new list
        /// object to this field, so a caller holding a reference from an earlier call keeps the old
        /// list.
        /// </summary>
        public List<OperationInfo> Operation_info_list;
        /// <summary>
        /// The OperationInfo for the row currently being parsed. Every Get_* helper writes through
        /// this field instead of receiving the object as a parameter.
        /// </summary>
        private OperationInfo Operation_info;
        /// <summary>
        /// Threshold compared with Controller_sw_version_test in Get_scan_info. At or above it, the
        /// mowing duration is read from a column; below it, the duration is computed from two
        /// timestamps.
        /// </summary>
        private const int NEW_SW_VERSION = 555;
        /// <summary>
        /// Reset to false at the start of each Get_robot_operations call. It is set to true only
        /// when the query returned at least one row, even if every row later fails to parse.
        /// </summary>
        public bool Robot_data_exist;
        public string Robot_serial_number;
        /// <summary>
        /// Set to true when SendQuery returns null. Neither overload sets it back to false, so once
        /// set it stays true for later calls on the same instance.
        /// </summary>
        public bool Timeout_expired;
        /// <summary>
        /// Stored by each Get_robot_operations overload so that Get_history_raw_data can check it
        /// between rows.
        /// </summary>
        private CancellationToken CancellationToken;

        /// <summary>
        /// Starts with an empty list, so a first call that hits the null-query path returns an
        /// empty list instead of null.
        /// </summary>
        public RkDataHistoryAPI(string robot_serial_number)
        {
            Operation_info_list = new List<OperationInfo>();
            Operation_data_final_table_name = "[SW_ROBOT_OPERATION_DATA].[dbo].[OperationData_RK]";
            Robot_serial_number = robot_serial_number;
        }

        /// <summary>
        /// Returns the operations whose Email Receive Date lies within the given days, parsed and
        /// sorted newest first.
        /// </summary>
        public List<OperationInfo> Get_robot_operations(CancellationToken cancellationToken, DateTime StartDate, DateTime EndDate)
        {
            CancellationToken = cancellationToken;
            DataTable Operation_data = new DataTable();
            // Passed as the timeout argument of SendQuery; both overloads use the same value.
            int timeout_for_sql_operation = 30;

            Robot_data_exist = false;
            // Doubling single quotes keeps the serial inside the SQL string literal. A null serial
            // is treated as an empty string, so it does not cause a NullReferenceException.
            string serial_number = (Robot_serial_number ?? string.Empty).Replace("'", "''");
            // StartDate keeps only its date part, while EndDate gets 23:59:59, so the whole end
            // day is included. If both arguments fall on the same day, the range covers that day
            // from 00:00:00 to 23:59:59. The ORDER BY here does not decide the returned order,
            // because Clac_sort_id re-sorts the list by email date.
            string getHistoryOnProductTable = "SELECT * FROM " + Operation_data_final_table_name + " Where [Robot Serial Number]= '" + serial_number + "' and [Email Receive Date] >= '" + StartDate.ToString("yyyy-MM-dd") + "' and [Email Receive Date] <= '" + EndDate.ToString("yyyy-MM-dd 23:59:59") + "'  Order By [Operation Id] DESC";

            Operation_data = DatabaseAccessors.DataHistoryDataBaseAPI.SendQuery(getHistoryOnProductTable, timeout_for_sql_operation);

            // A null table is treated as a timeout, and the current list is returned without
            // parsing. On a fresh instance that list is empty; on a reused instance it is the
            // result of the previous call.
            if (Operation_data == null)
            {
                Timeout_expired = true;
                return Operation_info_list;
            }

            if (Operation_data.Rows.Count > 0)
                Robot_data_exist = true;

            Logger.Log.Debug(String.Format("{0} rows loaded from db, starting the aggregation...", Operation_data.Rows.Count));
            // The order matters. Parsing fills the list, Clac_last_sw_update needs it in ascending
            // date order and sorts it that way, and Clac_sort_id must run last to leave it newest
            // first with its Sort_id values.
            Get_history_raw_data(Operation_data);
            Clac_last_sw_update();
            Clac_sort_id();
            Logger.Log.Debug(String.Format("{0} rows aggregated.", Operation_info_list.Count));
            
            return Operation_info_list;
        }

        /// <summary>
        /// Returns the newest operations for the serial by Operation Id, or all of them when
        /// operation_count is left at -1.
        /// </summary>
        public List<OperationInfo> Get_robot_operations(int operation_count = -1)
        {
            // Resets the stored token, so a token kept from an earlier date-range call cannot
            // cancel this parse.
            CancellationToken = System.Threading.CancellationToken.None;
            DataTable Operation_data = new DataTable();
            int timeout_for_sql_operation = 30;

            Robot_data_exist = false;
            // With operation_count 50 the query starts "SELECT TOP (50) * FROM"; with -1 the
            // string is empty and every matching row is fetched.
            string count = operation_count == -1 ? "" : string.Format("TOP ({0})", operation_count);
            string serial_number = (Robot_serial_number ?? string.Empty).Replace("'", "''");
            // There is no date filter here. The TOP limit applies to rows ordered by Operation Id
            // descending, even though the returned list is later ordered by email date.
            string getHistoryOnProductTable = "SELECT " + count + " * FROM " + Operation_data_final_table_name + " Where [Robot Serial Number]= '" + serial_number + "' Order By [Operation Id] DESC";
                
            Operation_data = DatabaseAccessors.DataHistoryDataBaseAPI.SendQuery(getHistoryOnProductTable, timeout_for_sql_operation);

            if (Operation_data == null)
            {
                Timeout_expired = true;
                return Operation_info_list;
            }

            if (Operation_data.Rows.Count > 0)
                Robot_data_exist = true;

            Logger.Log.Debug(String.Format("{0} rows loaded from db, starting the aggregation...", Operation_data.Rows.Count)); 
            Get_history_raw_data(Operation_data);
            Clac_last_sw_update();
            Clac_sort_id();
            Logger.Log.Debug(String.Format("{0} rows aggregated.", Operation_info_list.Count));
            
            return Operation_info_list;
        }

        /// <summary>
        /// Reorders the list newest email date first and writes each item's position into
        /// General.Sort_id. The loop runs from the last index down to 1, so index 0 is not assigned
        /// here and keeps the Sort_id it was created with. With three items, the oldest gets 2 and
        /// the middle one gets 1.
        /// </summary>
        private void Clac_sort_id()
        {
            Operation_info_list = Operation_info_list.OrderByDescending(param => param.General.Email_recived_date_time).ToList();
            for (int i = Operation_info_list.Count - 1; i > 0; i--)
            {
                Operation_info_list[i].General.Sort_id = i;
            }
        }

        /// <summary>
        /// Gives every item the email date on which its Controller_sw_version_test value first
        /// appeared in an unbroken run. For example, test versions 500, 500, 556 on dates d1, d2,
        /// d3 give d1, d1, d3. The list is left in ascending date order, and Clac_sort_id then
        /// reverses it.
        /// </summary>
        private void Clac_last_sw_update()
        {
            try
            {
                OperationInfo last_item = new OperationInfo();
                DateTime last_update = new DateTime();

                // Sorting oldest first is required, because each item's result depends only on the
                // item received just before it.
                Operation_info_list = Operation_info_list.OrderBy(param => param.General.Email_recived_date_time).ToList();
                if (Operation_info_list.Count > 0)
                {
                    // Seeding with the first item's date gives that item d1 whether or not its
                    // version equals the one in the freshly constructed last_item.
                    last_update = Operation_info_list[0].General.Email_recived_date_time;
                    for (int i = 0; i < Operation_info_list.Count(); i++)
                    {
                        if (Operation_info_list[i].Robot.Controller_sw_version_test != last_item.Robot.Controller_sw_version_test)
                        {
                            last_update = Operation_info_list[i].General.Email_recived_date_time;
                        }

                        Operation_info_list[i].Robot.Last_software_update = last_update;
                        last_item = Operation_info_list[i];
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only logged. Items already stamped keep their values, and
                // Get_robot_operations goes on to Clac_sort_id.
                Logger.Log.Error("Last sw update not calculated - " + e.Message);
            }
        }

        /// <summary>
        /// Returns bits start_index to stop_index of bitmap as a non-negative int. It shifts right,
        /// then masks with 2^(width) - 1. For example, 0x0A30 with 4..7 gives 0x0A3 &amp; 0xF = 3.
        /// Negative shorts shift arithmetically, but the mask keeps only the requested bits, so bit
        /// 15 of -32768 reads as 1.
        /// </summary>
        private int Get_bit_from_short_value(short bitmap, int start_index, int stop_index)
        {
            return (bitmap >> start_index) & (int)(Math.Pow(2, (stop_index - start_index + 1)) - 1);
        }

        /// <summary>
        /// Rebuilds Operation_info_list from the table, one OperationInfo per row that parses
        /// without an exception, in table order. Public and virtual, so it can also be called on an
        /// already fetched table. In that case the current token is whatever the last
        /// Get_robot_operations call stored, or default if none ran.
        /// </summary>
        public virtual List<OperationInfo> Get_history_raw_data(DataTable data_table)
        {
            Operation_info_list = new List<OperationInfo>();
            foreach (DataRow row in data_table.Rows)
            {
                // This check sits outside the per-row try. A cancellation therefore escapes the
                // whole method as OperationCanceledException instead of just skipping a row. The
                // token used is the one stored by the date-range overload; the count overload
                // resets it to None.
                this.CancellationToken.ThrowIfCancellationRequested();

                // A new object per row keeps values from the previous row from leaking into this
                // one, since the helpers only set fields when columns hold data.
                Operation_info = new OperationInfo();
                // Any exception from a helper, including the rethrows from helpers that log and
                // rethrow, skips only this row. The partly filled object is dropped because the
                // Add comes after all the helpers.
                try
                {
                    // General info goes first because Get_robot_info and Get_base_search_info read
                    // its start and end times. Get_robot_info must precede Get_depart_info and
                    // Get_base_search_info, which filter messages by Robot.Type. Get_scan_info
                    // must come after both Get_robot_info, for the software version, and
                    // Get_base_search_info, for the base-search start time.
                    Get_operation_general_info(row);
                    Get_robot_info(row);
                    Get_charge_info(row);
                    Get_depart_info(row);
                    Get_operation_start(row);
                    Get_base_search_info(row);
                    Get_scan_info(row);
                    Get_edge_info(row);
                    Get_automatic_operation_end_info(row);
                    Get_ds_info(row);
                    Get_mow_info(row);
                    Get_drive_event(row);
                    Get_wire_info(row);
                    Get_front_wheel_info(row);
                    Get_tilt_info(row);
                    Get_bumper_info(row);

                    // A stop reason that was found and whose MessageID is neither 0 nor 55 marks
                    // the operation as stuck. A missing stop reason, or ID 0 or 55, gives
                    // Return_to_base.
                    if (Operation_info.General.Operation_stop_reason != null && Operation_info.General.Operation_stop_reason.MessageID != 0 && Operation_info.General.Operation_stop_reason.MessageID != 55)
                    {
                        Operation_info.General.Operation_status = GlobalVariables.RobotOperationStatus.stuck;
                    }
                    else
                        Operation_info.General.Operation_status = GlobalVariables.RobotOperationStatus.Return_to_base;

                    Operation_info_list.Add(Operation_info);
                }
                catch(Exception ex)
                {
                    // The row is logged and left out of the list, and the loop goes on with the
                    // next row.
                    DebugExceptionCategory.Bug(Logger.Log, "Falure to get Hisory", ex);
                }
            }

            return Operation_info_list;
        }

        /// <summary>
        /// Fills General with the email identity, operation id and cycle, the operation's start,
        /// end and ready times, the stop reason and several single-column values.
        /// </summary>
        private void Get_operation_general_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            Operation_info.General.Email_id = (int)mappingAttribute.GetAnyLikeInteger(row["Email ID"]);
            Operation_info.General.Email_retry_number = (short)mappingAttribute.GetAnyLikeInteger(row["Email Retry Number"]);
            Operation_info.General.Email_recived_date_time = mappingAttribute.GetSimpleDate(row["Email Receive Date"]);

            if (row["Operation Id"] != DBNull.Value)
            {
                // The unbox requires the column to hold a boxed long. Any other type throws
                // InvalidCastException and drops the row.
                Operation_info.General.Operation_id = (int)(long)row["Operation Id"];
            }

            if (row["Param 177"] != DBNull.Value && row["Param 178"] != DBNull.Value)
            {
                // Joins two 16-bit columns into one 32-bit value. Masking the low half with 0xffff
                // keeps a negative short from sign-extending over the high half. For example, high
                // 1 and low -32768 give 65536 | 0x8000 = 98304.
                Operation_info.General.Operation_cycle = ((((short)row["Param 177"] << 16) | (((short)row["Param 178"]) & 0xffff)));
            }

            // All times in this block are positioned relative to Operation Date through
            // CalculateFromLastSunday. Without it they stay at default(DateTime).
            if (row["Operation Date"] != DBNull.Value)
            {
                DateTime operationDate = (DateTime)row["Operation Date"];
                long paramValue = mappingAttribute.GetAnyLikeInteger(row["Param 97"]);
                if (paramValue != -1)
                {
                    // The column value is multiplied by 60, so it is treated as minutes; a result
                    // of -1 is skipped.
                    Operation_info.General.Ready_for_operation_date_time = CalculateFromLastSunday(operationDate, (int)paramValue * 60);
                }

                long param3Value = mappingAttribute.GetAnyLikeInteger(row["Param 3"]);
                if (param3Value != -1)
                    Operation_info.General.Operation_start_date_time = CalculateFromLastSunday(operationDate, (int)param3Value * 60);
                // Unlike Param 3 above, this casts the column directly, so it requires an Int16
                // value; any other type throws and drops the row.
                if (row["Param 4"] != DBNull.Value && (short)row["Param 4"] != -1)
                    Operation_info.General.Operation_end_date_time = CalculateFromLastSunday(operationDate, (int)mappingAttribute.GetAnyLikeInteger(row["Param 4"]) * 60);

                // A duration is produced only when both the start and end markers are present and
                // not -1. Since each marker goes through CalculateFromLastSunday, the end can land
                // one day after Operation Date.
                if (row["Param 3"] != DBNull.Value && (short)row["Param 3"] != -1 &&
                    row["Param 4"] != DBNull.Value && (short)row["Param 4"] != -1)
                {
                    Operation_info.General.Operation_duration = Operation_info.General.Operation_end_date_time - Operation_info.General.Operation_start_date_time;
                }
            }
            else
            {
                Logger.Log.Debug("No information about date...");
            }

            if (row["Param 6"] != DBNull.Value)
            {
                // The raw ID is kept even when no matching message is found.
                Operation_info.General.StopReasonID = (short)row["Param 6"];
                // If RobotMessages is null or has no match, Operation_stop_reason stays unset, and
                // Get_history_raw_data then assigns Return_to_base.
                if (DataStore.RobotMessages != null)
                {
                    RobotMessage stopReason = DataStore.RobotMessages.Find(a => a.RobotType == Robot_type && a.RobotMessageTypeID == RobotMessageType.STOP_REASON && a.MessageID == Operation_info.General.StopReasonID);
                    if (stopReason != null)
                        Operation_info.General.Operation_stop_reason = stopReason;
                }
            }

            if (row["Param 96"] != DBNull.Value)
            {
                Operation_info.General.OperationState = (short)row["Param 96"];
            }

            if (row["Param 272"] != DBNull.Value)
            {
                Operation_info.General.Back_docking_distance = (short)row["Param 272"];
            }

            if (row["Operation Cycle Index"] != DBNull.Value)
            {
                Operation_info.General.Operation_cycle_index = (short)row["Operation Cycle Index"];
            }
        }

        /// <summary>
        /// Fills Robot with identity, software versions, total work time, settings, schedule and
        /// per-zone configuration, and Depart.Shunt_reasons. Each zone block runs only when its
        /// Zone_settings.Program_enable flag, decoded from Param 342, is set.
        /// </summary>
        private void Get_robot_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            Operation_info.Robot.Serial_number = mappingAttribute.ExtractValue(row, "Robot Serial Number");
            Operation_info.Robot.Type = (RobotType)mappingAttribute.GetAnyLikeInteger(row["Family Type"]);
            Operation_info.Robot.Model_id = (int)mappingAttribute.GetAnyLikeInteger(row["Param 285"]);
            Operation_info.Robot.Brand_id = (int)mappingAttribute.GetAnyLikeInteger(row["Param 284"]);
            Operation_info.Robot.Controller_sw_version_main = (int)mappingAttribute.GetAnyLikeInteger(row["Software Version"]);
            // This test version is the value Clac_last_sw_update tracks for changes and that
            // Get_scan_info compares with NEW_SW_VERSION.
            Operation_info.Robot.Controller_sw_version_test = (int)mappingAttribute.GetAnyLikeInteger(row["Param 207"]);
            Operation_info.Robot.Monitor_sw_version_main = (int)mappingAttribute.GetAnyLikeInteger(row["Param 230"]);
            Operation_info.Robot.Monitor_sw_version_test = (int)mappingAttribute.GetAnyLikeInteger(row["Param 231"]);
            Operation_info.Robot.UI_sw_version = (int)mappingAttribute.GetAnyLikeInteger(row["Param 229"]);
            Operation_info.Robot.BLE_sw_version = (int)mappingAttribute.GetAnyLikeInteger(row["Param 232"]);
            Operation_info.Robot.Mainboard_version = (int)mappingAttribute.GetAnyLikeInteger(row["Mainboard Version"]);

            if (row["Param 54"] != DBNull.Value && row["Param 55"] != DBNull.Value)
            {
                // Two 16-bit halves form a seconds count. Values of zero or below leave
                // Robot_total_work_time unset.
                int paramValue = ((short)row["Param 54"] << 16) | (((short)row["Param 55"]) & 0xffff);
                if (paramValue > 0)
                    Operation_info.Robot.Robot_total_work_time = new TimeSpan(0, 0, paramValue);
            }

            // Requires a known operation start. Unlike most time columns, Time is passed without
            // multiplying by 60, so it is treated as seconds.
            if (row["Time"] != DBNull.Value && Operation_info.General.Operation_start_date_time != new DateTime())
            {
                Operation_info.Robot.Time = CalculateFromLastSunday(Operation_info.General.Operation_start_date_time, (int)mappingAttribute.GetAnyLikeInteger(row["Time"]));
            }

            // These five assignments cast without a DBNull check, so a null in Param 105, 51, 298
            // or 215 throws and drops the row.
            Operation_info.Robot.Settings.Turbo_mode_enable = !((short)row["Param 105"] == 0) ? true : false;
            // Child lock is true when bit 8 of Param 51 is clear, and anti-theft is true when bit
            // 9 is clear. For example, Param 51 = 0x0100 gives Child_lock_enable false and
            // Anti_theft_enable true.
            Operation_info.Robot.Settings.Child_lock_enable = !(Get_bit_from_short_value((short)row["Param 51"], 8, 8) == 0) ? false : true;
            Operation_info.Robot.Settings.Anti_theft_enable = !(Get_bit_from_short_value((short)row["Param 51"], 9, 9) == 0) ? false : true;
            Operation_info.Robot.Settings.Anti_theft_code = (short)row["Param 298"];
            Operation_info.Robot.Settings.Signal_type = (RobotSignalType)((short)row["Param 215"]);

            if (row["Param 28"] != DBNull.Value)
            {
                // "On" only when bits 5 to 7 of Param 28 are all zero; any set bit gives "Off".
                Operation_info.Robot.Settings.Schedule_on_off = (Get_bit_from_short_value((short)row["Param 28"], 5, 7) == 0) ? "On" : "Off";
            }

            if (row["Param 28"] != DBNull.Value)
            {
                // Bits 0 to 5 of Param 43 fill Program_enable indexes 1 to 6, and bit 6 fills
                // index 0.
                Operation_info.Robot.Program_settings.Program_enable[1] = !(Get_bit_from_short_value((short)row["Param 43"], 0, 0) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Program_enable[2] = !(Get_bit_from_short_value((short)row["Param 43"], 1, 1) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Program_enable[3] = !(Get_bit_from_short_value((short)row["Param 43"], 2, 2) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Program_enable[4] = !(Get_bit_from_short_value((short)row["Param 43"], 3, 3) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Program_enable[5] = !(Get_bit_from_short_value((short)row["Param 43"], 4, 4) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Program_enable[6] = !(Get_bit_from_short_value((short)row["Param 43"], 5, 5) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Program_enable[0] = !(Get_bit_from_short_value((short)row["Param 43"], 6, 6) == 0) ? true : false;
            }

            // Bit 15 flags the first inactive range and bits 0 to 14 hold its start in minutes
            // after today's midnight. For example, 0x805A (-32678 as a short) gives enable true
            // and a start of 90 minutes, 01:30 today. The date part comes from DateTime.Now, so
            // only the time of day carries meaning.
            if (row["Param 44"] != DBNull.Value && (Get_bit_from_short_value((short)row["Param 44"], 15, 15) != 0))
            {
                Operation_info.Robot.Program_settings.Inactive_hours_1_enable = !(Get_bit_from_short_value((short)row["Param 44"], 15, 15) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Inactive_hours_1_from = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddMinutes((ushort)Get_bit_from_short_value((short)row["Param 44"], 0, 14));
            }

            if (row["Param 45"] != DBNull.Value && (Get_bit_from_short_value((short)row["Param 44"], 15, 15) != 0))
            {
                // The end minute is read whole from Param 45, but it is taken only when the range
                // flag in Param 44 is set.
                Operation_info.Robot.Program_settings.Inactive_hours_1_to = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddMinutes((short)row["Param 45"]);
            }

            // The second range uses the same layout in Param 46 and 47. When its flag is clear,
            // only the start is cleared to null; the enable and end fields are left as
            // constructed.
            if (row["Param 46"] != DBNull.Value && (Get_bit_from_short_value((short)row["Param 46"], 15, 15) != 0))
            {
                Operation_info.Robot.Program_settings.Inactive_hours_2_enable = !(Get_bit_from_short_value((short)row["Param 46"], 15, 15) == 0) ? true : false;
                Operation_info.Robot.Program_settings.Inactive_hours_2_from = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddMinutes((ushort)Get_bit_from_short_value((short)row["Param 46"], 0, 14));
            }
            else
            {
                Operation_info.Robot.Program_settings.Inactive_hours_2_from = null;
            }


            if (row["Param 47"] != DBNull.Value && (Get_bit_from_short_value((short)row["Param 46"], 15, 15) != 0))
            {
                Operation_info.Robot.Program_settings.Inactive_hours_2_to = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddMinutes((short)row["Param 47"]);
            }

            if (row["Param 48"] != DBNull.Value)
            {
                // Each Param holds two zone intensities, the low byte and the high byte. Param 48
                // to 50 fill zones 0 to 5, and the low byte of Param 51 fills zone 6. Only Param
                // 48 is checked for DBNull.
                Operation_info.Robot.Zone_settings.Zones_intansity[0] = Get_bit_from_short_value((short)row["Param 48"], 0, 7);
                Operation_info.Robot.Zone_settings.Zones_intansity[1] = Get_bit_from_short_value((short)row["Param 48"], 8, 15);

                Operation_info.Robot.Zone_settings.Zones_intansity[2] = Get_bit_from_short_value((short)row["Param 49"], 0, 7);
                Operation_info.Robot.Zone_settings.Zones_intansity[3] = Get_bit_from_short_value((short)row["Param 49"], 8, 15);

                Operation_info.Robot.Zone_settings.Zones_intansity[4] = Get_bit_from_short_value((short)row["Param 50"], 0, 7);
                Operation_info.Robot.Zone_settings.Zones_intansity[5] = Get_bit_from_short_value((short)row["Param 50"], 8, 15);

                Operation_info.Robot.Zone_settings.Zones_intansity[6] = Get_bit_from_short_value((short)row["Param 51"], 0, 7);
            }
            // Param 8 is cast straight to the Zones enum with no DBNull check.
            Operation_info.Robot.Zone_settings.Active_zone = (Zones)((short)row["Param 8"]);

            if (row["Param 342"] != DBNull.Value)
            {
                // Bits 0 to 6 of Param 342 enable zones 0 to 6. These flags decide which of the
                // zone blocks below run; they are separate from Program_settings.Program_enable
                // decoded from Param 43.
                Operation_info.Robot.Zone_settings.Program_enable[0] = !(Get_bit_from_short_value((short)row["Param 342"], 0, 0) == 0) ? true : false;
                Operation_info.Robot.Zone_settings.Program_enable[1] = !(Get_bit_from_short_value((short)row["Param 342"], 1, 1) == 0) ? true : false;
                Operation_info.Robot.Zone_settings.Program_enable[2] = !(Get_bit_from_short_value((short)row["Param 342"], 2, 2) == 0) ? true : false;
                Operation_info.Robot.Zone_settings.Program_enable[3] = !(Get_bit_from_short_value((short)row["Param 342"], 3, 3) == 0) ? true : false;
                Operation_info.Robot.Zone_settings.Program_enable[4] = !(Get_bit_from_short_value((short)row["Param 342"], 4, 4) == 0) ? true : false;
                Operation_info.Robot.Zone_settings.Program_enable[5] = !(Get_bit_from_short_value((short)row["Param 342"], 5, 5) == 0) ? true : false;
                Operation_info.Robot.Zone_settings.Program_enable[6] = !(Get_bit_from_short_value((short)row["Param 342"], 6, 6) == 0) ? true : false;
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[0] == true)
            {
                if (row["Param 22"] != DBNull.Value)
                {
                    // Zone 0's area ID is bits 3 to 7 of Param 22. When no RK area matches, the
                    // raw column value is stored as text instead of the area's maximum square
                    // meters.
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == Get_bit_from_short_value((short)row["Param 22"], 3, 7) && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[0] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[0] = ((short)row["Param 22"]).ToString();
                }

                if (row["Param 42"] != DBNull.Value)
                {
                    // Param 42 holds base-station flags in bits 0 to 2 and edge flags in bits 3 to
                    // 5 for zones 0 to 2.
                    Operation_info.Robot.Zone_settings.Base_station_enable[0] = !(Get_bit_from_short_value((short)row["Param 42"], 0, 0) == 0) ? true : false;
                    Operation_info.Robot.Zone_settings.Edge_enable[0] = !(Get_bit_from_short_value((short)row["Param 42"], 3, 3) == 0) ? true : false;
                }

                if (row["Param 183"] != DBNull.Value && row["Param 184"] != DBNull.Value)
                {
                    // The required mowing time is a 32-bit seconds count split over two columns,
                    // joined the same way as the operation cycle.
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[0] = new TimeSpan(0, 0, (((short)row["Param 183"]) << 16) | (((short)row["Param 184"]) & 0xffff));
                }

                if (row["Param 30"] != DBNull.Value)
                {
                    // The actual mowing time is a minutes count, so it is on a different scale
                    // from the required seconds above.
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[0] = new TimeSpan(0, (short)row["Param 30"], 0);
                }

                if (row["Param 356"] != DBNull.Value)
                {
                    // Zero yields an empty TimeSpan. Only zone 0 treats zero separately; zones 3
                    // to 6 build the debt from minutes directly.
                    if ((short)row["Param 356"] != 0)
                        Operation_info.Robot.Zone_settings.Mowing_hour_debt[0] = new TimeSpan(0, (short)row["Param 356"], 0);
                    else
                        Operation_info.Robot.Zone_settings.Mowing_hour_debt[0] = new TimeSpan();
                }

                if (row["Param 274"] != DBNull.Value)
                {
                    // The seven daily requirements in Param 274 to 280 fill indexes 0 to 6. All of
                    // them are read inside zone 0's block, so they stay unset when zone 0 is
                    // disabled.
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[0] = new TimeSpan(0, (short)row["Param 274"], 0);
                }
                if (row["Param 275"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[1] = new TimeSpan(0, (short)row["Param 275"], 0);
                }
                if (row["Param 276"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[2] = new TimeSpan(0, (short)row["Param 276"], 0);
                }
                if (row["Param 277"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[3] = new TimeSpan(0, (short)row["Param 277"], 0);
                }
                if (row["Param 278"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[4] = new TimeSpan(0, (short)row["Param 278"], 0);
                }
                if (row["Param 279"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[5] = new TimeSpan(0, (short)row["Param 279"], 0);
                }
                if (row["Param 280"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required_daily[6] = new TimeSpan(0, (short)row["Param 280"], 0);
                }

                // Completion is actual over required, in percent, truncated to an int. For
                // example, 90 minutes (5400 s) over 7200 s gives 75. A required value of zero
                // skips the division.
                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[0].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[0] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[0].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[0].TotalSeconds) * 100);

                // Bits 0 to 6 of Param 82 are the island flags for zones 0 to 6.
                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[0] = !(Get_bit_from_short_value((short)row["Param 82"], 0, 0) == 0) ? true : false;

                // Zones 0 to 2 take their near-wire-follow flags from bits 0 to 2 of Param 1, and
                // zones 3 to 6 take theirs from bits 0 to 3 of Param 84.
                if(row["Param 1"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[0] = !(Get_bit_from_short_value((short)row["Param 1"], 0, 0) == 0) ? true : false;

                // The near-wire distances for zones 0 to 6 come from Param 85 to 91, one column
                // per zone.
                if (row["Param 85"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[0] = (int)(short)row["Param 85"];
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[1] == true)
            {
                if (row["Param 23"] != DBNull.Value)
                {
                    // For zones 1 to 5 the whole column value is the area ID, unlike zones 0 and
                    // 6, which take it from a bit field.
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == (short)row["Param 23"] && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[1] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[1] = ((short)row["Param 23"]).ToString();
                }

                if (row["Param 42"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Base_station_enable[1] = !(Get_bit_from_short_value((short)row["Param 42"], 1, 1) == 0) ? true : false;
                    Operation_info.Robot.Zone_settings.Edge_enable[1] = !(Get_bit_from_short_value((short)row["Param 42"], 4, 4) == 0) ? true : false;
                }

                if (row["Param 185"] != DBNull.Value && row["Param 186"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[1] = new TimeSpan(0, 0, (((short)row["Param 185"]) << 16) | (((short)row["Param 186"]) & 0xffff));
                }

                if (row["Param 31"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[1] = new TimeSpan(0, (short)row["Param 31"], 0);
                }

                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[1].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[1] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[1].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[1].TotalSeconds) * 100);

                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[1] = !(Get_bit_from_short_value((short)row["Param 82"], 1, 1) == 0) ? true : false;

                if (row["Param 1"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[1] = !(Get_bit_from_short_value((short)row["Param 1"], 1, 1) == 0) ? true : false;

                if (row["Param 86"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[1] = (int)(short)row["Param 86"];
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[2] == true)
            {
                if (row["Param 24"] != DBNull.Value)
                {
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == (short)row["Param 24"] && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[2] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[2] = ((short)row["Param 24"]).ToString();
                }

                if (row["Param 42"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Base_station_enable[2] = !(Get_bit_from_short_value((short)row["Param 42"], 2, 2) == 0) ? true : false;
                    Operation_info.Robot.Zone_settings.Edge_enable[2] = !(Get_bit_from_short_value((short)row["Param 42"], 5, 5) == 0) ? true : false;
                }

                if (row["Param 187"] != DBNull.Value && row["Param 188"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[2] = new TimeSpan(0, 0, (((short)row["Param 187"]) << 16) | (((short)row["Param 188"]) & 0xffff));
                }

                if (row["Param 32"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[2] = new TimeSpan(0, (short)row["Param 32"], 0);
                }

                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[2].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[2] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[2].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[2].TotalSeconds) * 100);

                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[2] = !(Get_bit_from_short_value((short)row["Param 82"], 2, 2) == 0) ? true : false;

                if (row["Param 1"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[2] = !(Get_bit_from_short_value((short)row["Param 1"], 2, 2) == 0) ? true : false;

                if (row["Param 87"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[2] = (int)(short)row["Param 87"];
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[3] == true)
            {
                if (row["Param 25"] != DBNull.Value)
                {
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == (short)row["Param 25"] && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[3] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[3] = ((short)row["Param 25"]).ToString();
                }

                // Only zones 3 to 6 have a subzone distance, read from Param 56 to 59.
                if (row["Param 56"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Subzone_distance[3] = (int)(short)row["Param 56"];

                if (row["Param 189"] != DBNull.Value && row["Param 190"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[3] = new TimeSpan(0, 0, (((short)row["Param 189"]) << 16) | (((short)row["Param 190"]) & 0xffff));
                }

                if (row["Param 33"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[3] = new TimeSpan(0, (short)row["Param 33"], 0);
                }

                if (row["Param 357"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_debt[3] = new TimeSpan(0, (short)row["Param 357"], 0);
                }

                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[3] = !(Get_bit_from_short_value((short)row["Param 82"], 3, 3) == 0) ? true : false;

                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[3].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[3] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[3].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[3].TotalSeconds) * 100);

                if (row["Param 88"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[3] = (int)(short)row["Param 88"];

                if (row["Param 84"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[3] = !(Get_bit_from_short_value((short)row["Param 84"], 0, 0) == 0) ? true : false;
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[4] == true)
            {
                if (row["Param 26"] != DBNull.Value)
                {
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == (short)row["Param 26"] && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[4] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[4] = ((short)row["Param 26"]).ToString();
                }

                if (row["Param 57"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Subzone_distance[4] = (int)(short)row["Param 57"];

                if (row["Param 191"] != DBNull.Value && row["Param 192"] != DBNull.Value)
                {
                    // The explicit int cast gives the same result as the other zones, since a
                    // short is promoted to int before shifting anyway.
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[4] = new TimeSpan(0, 0, ((int)(short)row["Param 191"]) << 16 | (((short)row["Param 192"]) & 0xffff));
                }

                if (row["Param 34"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[4] = new TimeSpan(0, (short)row["Param 34"], 0);
                }

                if (row["Param 358"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_debt[4] = new TimeSpan(0, (short)row["Param 358"], 0);
                }

                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[4].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[4] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[4].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[4].TotalSeconds) * 100);

                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[4] = !(Get_bit_from_short_value((short)row["Param 82"], 4, 4) == 0) ? true : false;

                if (row["Param 89"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[4] = (int)(short)row["Param 89"];

                if (row["Param 84"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[4] = !(Get_bit_from_short_value((short)row["Param 84"], 1, 1) == 0) ? true : false;
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[5] == true)
            {
                if (row["Param 27"] != DBNull.Value)
                {
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == (short)row["Param 27"] && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[5] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[5] = ((short)row["Param 27"]).ToString();
                }

                if (row["Param 58"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Subzone_distance[5] = (int)(short)row["Param 58"];

                if (row["Param 193"] != DBNull.Value && row["Param 194"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[5] = new TimeSpan(0, 0, (((short)row["Param 193"]) << 16) | (((short)row["Param 194"]) & 0xffff));
                }

                if (row["Param 35"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[5] = new TimeSpan(0, (short)row["Param 35"], 0);
                }

                if (row["Param 359"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_debt[5] = new TimeSpan(0, (short)row["Param 359"], 0);
                }

                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[5].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[5] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[5].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[5].TotalSeconds) * 100);

                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[5] = !(Get_bit_from_short_value((short)row["Param 82"], 5, 5) == 0) ? true : false;

                if (row["Param 90"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[5] = (int)(short)row["Param 90"];

                if (row["Param 84"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[5] = !(Get_bit_from_short_value((short)row["Param 84"], 2, 2) == 0) ? true : false;
            }

            if (Operation_info.Robot.Zone_settings.Program_enable[6] == true)
            {
                if (row["Param 28"] != DBNull.Value)
                {
                    // Zone 6's area ID is bits 0 to 4 of Param 28, the bits below the schedule
                    // bits decoded earlier. The raw fallback stores the whole column value,
                    // schedule bits included.
                    OperationZonesArea area = DataStore.AllZonesAreas.Find(a => a.ZonesAreaID == Get_bit_from_short_value((short)row["Param 28"], 0, 4) && a.RobotType == RobotType.RK);
                    if (area != null)
                        Operation_info.Robot.Zone_settings.Zones_area[6] = ((OperationZonesAreaBase)area).AreaSquareMeterMax.ToString();
                    else
                        Operation_info.Robot.Zone_settings.Zones_area[6] = ((short)row["Param 28"]).ToString();
                }

                if (row["Param 59"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Subzone_distance[6] = (int)(short)row["Param 59"];

                if (row["Param 195"] != DBNull.Value && row["Param 196"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_required[6] = new TimeSpan(0, 0, ((int)(short)row["Param 195"]) << 16 | (((short)row["Param 196"]) & 0xffff));
                }

                if (row["Param 36"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_actual[6] = new TimeSpan(0, (short)row["Param 36"], 0);
                }

                if (row["Param 360"] != DBNull.Value)
                {
                    Operation_info.Robot.Zone_settings.Mowing_hour_debt[6] = new TimeSpan(0, (short)row["Param 360"], 0);
                }

                if (Operation_info.Robot.Zone_settings.Mowing_hour_required[6].TotalSeconds != 0)
                    Operation_info.Robot.Zone_settings.Mowing_hour_completed[6] = (int)((Operation_info.Robot.Zone_settings.Mowing_hour_actual[6].TotalSeconds / Operation_info.Robot.Zone_settings.Mowing_hour_required[6].TotalSeconds) * 100);

                if (row["Param 82"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Islands_enable[6] = !(Get_bit_from_short_value((short)row["Param 82"], 6, 6) == 0) ? true : false;

                if (row["Param 91"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_max_distance[6] = (int)(short)row["Param 91"];

                if (row["Param 84"] != DBNull.Value)
                    Operation_info.Robot.Zone_settings.Near_wire_follow_enable[6] = !(Get_bit_from_short_value((short)row["Param 84"], 3, 3) == 0) ? true : false;
            }

            Operation_info.Robot.Settings.SD_Card_Errors = (int)mappingAttribute.GetAnyLikeInteger(row["Param 397"]);

            // The attribute reads the Param 348 and 349 pair as shunt-reason messages for RK. The
            // "as" cast leaves Shunt_reasons null if ExtractValue returns anything other than a
            // List<RobotMessage>. Param 348 is also read as a mowing duration in Get_scan_info.
            RtRobotMessageListAttribute rtRobotMessageListAttribute = new RtRobotMessageListAttribute("Param 348", "Param 349", RobotMessageType.SHUNT_REASON, RobotType.RK);
            object shuntReasons = rtRobotMessageListAttribute.ExtractValue(row);
            Operation_info.Depart.Shunt_reasons = shuntReasons as List<RobotMessage>;
        }

        /// <summary>
        /// Fills Charge with summary values, up to four stage records with start, end, duration and
        /// battery readings, suspension data and the battery-ready time. Each executed stage ends
        /// where the next executed stage starts, or else at the battery-ready time.
        /// </summary>
        private void Get_charge_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            Operation_info.Charge.Charge_detect_temperature = (short)mappingAttribute.GetAnyLikeInteger(row["Param 219"]);
            Operation_info.Charge.Max_temperature = (short)mappingAttribute.GetAnyLikeInteger(row["Param 9"]);
            Operation_info.Charge.Max_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 250"]);
            Operation_info.Charge.Start_capacity = (short)mappingAttribute.GetAnyLikeInteger(row["Param 287"]);
            Operation_info.Charge.Start_voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 340"]);
            if (row["Param 286"] != DBNull.Value)
                Operation_info.Charge.Charging_problems = (short)mappingAttribute.GetAnyLikeInteger(row["Param 286"]);

            // Stays default(DateTime) when Param 204 has no usable day, and the stage start times
            // below are then positioned from that default date.
            DateTime operationDate = new DateTime();
            // Zero and 0xffff mean no date. Casting through ushort makes a stored -1 compare equal
            // to 0xffff. For example, -1 is skipped, while 10 gives the epoch in
            // Clac_date_time_from_date_short_value plus ten days.
            if (row["Param 204"] != DBNull.Value && (short)row["Param 204"] != 0 && (ushort)(short)row["Param 204"] != 0xffff)
            {
                operationDate = Clac_date_time_from_date_short_value((short)row["Param 204"]);
                Operation_info.Charge.Start_date_time = CalculateFromLastSunday(operationDate, (int)mappingAttribute.GetAnyLikeInteger(row["Param 211"]) * 60);
            }

            // A stage counts as executed only when its start-time value is neither 0 nor 0xffff;
            // the value is in minutes.
            long chargeStage1 = mappingAttribute.GetAnyLikeInteger(row["Charge Stage 1 Start Time"]);
            if (chargeStage1 != 0 && chargeStage1 != 0xffff)
            {
                Operation_info.Charge.Stage1.execute = true;
                Operation_info.Charge.Stage1.Start_date_time = CalculateFromLastSunday(operationDate, (int)chargeStage1 * 60);
            }
            Operation_info.Charge.Stage1.Battery.Voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 341"]);
            Operation_info.Charge.Stage1.Battery.Max_temperaure = (short)mappingAttribute.GetAnyLikeInteger(row["Param 319"]);
            Operation_info.Charge.Stage1.Battery.Min_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 323"]);
            Operation_info.Charge.Stage1.Battery.Max_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 324"]);
            Operation_info.Charge.Stage1.Battery.AVG_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 325"]);
            Operation_info.Charge.Stage1.Battery.Min_voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 335"]);

            long chargeStage2 = mappingAttribute.GetAnyLikeInteger(row["Charge Stage 2 Start Time"]);
            if (chargeStage2 != 0 && chargeStage2 != 0xffff)
            {
                Operation_info.Charge.Stage2.execute = true;
                Operation_info.Charge.Stage2.Start_date_time = CalculateFromLastSunday(operationDate, (int)chargeStage2 * 60);
            }
            Operation_info.Charge.Stage2.Battery.Capacity = (short)mappingAttribute.GetAnyLikeInteger(row["Param 233"]);
            Operation_info.Charge.Stage2.Battery.Voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 234"]);
            Operation_info.Charge.Stage2.Battery.Percent = (short)mappingAttribute.GetAnyLikeInteger(row["Param 235"]);
            Operation_info.Charge.Stage2.Battery.WSOC = (short)mappingAttribute.GetAnyLikeInteger(row["Param 243"]);
            Operation_info.Charge.Stage2.Battery.Max_temperaure = (short)mappingAttribute.GetAnyLikeInteger(row["Param 320"]);
            Operation_info.Charge.Stage2.Battery.Min_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 326"]);
            Operation_info.Charge.Stage2.Battery.Max_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 327"]);
            Operation_info.Charge.Stage2.Battery.AVG_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 328"]);
            Operation_info.Charge.Stage2.Battery.Min_voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 336"]);

            // Stage 3 unboxes the column directly as int, so it requires an Int32 value, while
            // stages 1 and 2 go through GetAnyLikeInteger.
            if (row["Charge Stage 3 Start Time"] != DBNull.Value && (int)row["Charge Stage 3 Start Time"] != 0 && (int)row["Charge Stage 3 Start Time"] != 0xffff)
            {
                Operation_info.Charge.Stage3.execute = true;
                Operation_info.Charge.Stage3.Start_date_time = CalculateFromLastSunday(operationDate, (int)mappingAttribute.GetAnyLikeInteger(row["Charge Stage 3 Start Time"]) * 60);
            }
            Operation_info.Charge.Stage3.Battery.Voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 237"]);
            Operation_info.Charge.Stage3.Battery.Capacity = (short)mappingAttribute.GetAnyLikeInteger(row["Param 236"]);
            Operation_info.Charge.Stage3.Battery.Percent = (short)mappingAttribute.GetAnyLikeInteger(row["Param 238"]);
            Operation_info.Charge.Stage3.Battery.WSOC = (short)mappingAttribute.GetAnyLikeInteger(row["Param 244"]);
            Operation_info.Charge.Stage3.Battery.Max_temperaure = (short)mappingAttribute.GetAnyLikeInteger(row["Param 321"]);
            Operation_info.Charge.Stage3.Battery.Min_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 329"]);
            Operation_info.Charge.Stage3.Battery.Max_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 330"]);
            Operation_info.Charge.Stage3.Battery.AVG_current = (short)mappingAttribute.GetAnyLikeInteger(row["Param 331"]);
            Operation_info.Charge.Stage3.Battery.Min_voltage = (short)mappingAttribute.GetAnyLikeInteger(row["Param 337"]);

            // Stage 4 excludes 0, 0xffff and -1 before being marked as executed.
            if (row["Param 311"] != DBNull.Value && (short)row["Param 311"] != 0 && (ushort)(short)row["Param 311"] != 0xffff && (short)row["Param 311"] != -1)
            {
                Operation_info.Charge.Stage4.execute = true;
                Operation_info.Charge.Stage4.Start_date_time = CalculateFromLastSunday(operationDate, (int)mappingAttribute.GetAnyLikeInteger(row["Param 311"]) * 60);
            }
            if (row["Param 246"] != DBNull.Value)
            {
                // The end is first taken as start plus the Param 246 minutes. If stage 4 executed
                // and a battery-ready time exists, the block near the end of this method replaces
                // it.
                Operation_info.Charge.Stage4.Duration = new TimeSpan(0, (short)row["Param 246"], 0);
                Operation_info.Charge.Stage4.End_date_time = Operation_info.Charge.Stage4.Start_date_time + Operation_info.Charge.Stage4.Duration;
            }

            if (row["Param 322"] != DBNull.Value)
            {
                Operation_info.Charge.Stage4.Battery.Max_temperaure = (short)row["Param 322"];
            }
            if (row["Param 332"] != DBNull.Value)
            {
                Operation_info.Charge.Stage4.Battery.Min_current = (short)row["Param 332"];
            }
            if (row["Param 333"] != DBNull.Value)
            {
                Operation_info.Charge.Stage4.Battery.Max_current = (short)row["Param 333"];
            }
            if (row["Param 334"] != DBNull.Value)
            {
                Operation_info.Charge.Stage4.Battery.AVG_current = (short)row["Param 334"];
            }
            if (row["Param 338"] != DBNull.Value)
            {
                Operation_info.Charge.Stage4.Battery.Min_voltage = (short)row["Param 338"];
            }

            // A value of -1 means no data and leaves the field unset; the same holds for Param 306
            // below.
            if (row["Param 307"] != DBNull.Value && (short)row["Param 307"] != -1)
            {
                Operation_info.Charge.Suspended_duration = new TimeSpan(0, (short)row["Param 307"], 0);
            }

            if (row["Param 306"] != DBNull.Value && (short)row["Param 306"] != -1)
            {
                Operation_info.Charge.Suspended_events = (short)row["Param 306"];
            }

            MappingAttribute mappingAttribute2 = new MappingAttribute();
            Operation_info.Charge.Battery_error = mappingAttribute2.GetAnyLikeInteger(row["Param 239"]);

            // The battery-ready time needs a known charge start; the charge duration is the ready
            // time minus that start.
            if (row["Param 97"] != DBNull.Value && (short)row["Param 97"] != -1 && Operation_info.Charge.Start_date_time != new DateTime())
            {
                Operation_info.Charge.Battery_ready_date_time = CalculateFromLastSunday(operationDate, (short)mappingAttribute2.GetAnyLikeInteger(row["Param 97"]) * 60);
                Operation_info.Charge.Duration = Operation_info.Charge.Battery_ready_date_time - Operation_info.Charge.Start_date_time;
            }

            // For example, if stage 1 starts at 10:00, stage 2 did not run and stage 3 starts at
            // 11:30, stage 1 ends at 11:30 and lasts 1.5 hours. With no later stage, the
            // battery-ready time is used if it exists.
            if (Operation_info.Charge.Stage1.execute == true)
            {
                if (Operation_info.Charge.Stage2.execute == true)
                    Operation_info.Charge.Stage1.End_date_time = Operation_info.Charge.Stage2.Start_date_time;
                else if (Operation_info.Charge.Stage3.execute == true)
                    Operation_info.Charge.Stage1.End_date_time = Operation_info.Charge.Stage3.Start_date_time;
                else if (Operation_info.Charge.Stage4.execute == true)
                    Operation_info.Charge.Stage1.End_date_time = Operation_info.Charge.Stage4.Start_date_time;
                else
                {
                    if (Operation_info.Charge.Battery_ready_date_time != null)
                        Operation_info.Charge.Stage1.End_date_time = (DateTime)Operation_info.Charge.Battery_ready_date_time;
                }

                // A duration is computed only when some end was found; otherwise it stays at its
                // initial value.
                if (Operation_info.Charge.Stage1.End_date_time != new DateTime())
                    Operation_info.Charge.Stage1.Duration = Operation_info.Charge.Stage1.End_date_time - Operation_info.Charge.Stage1.Start_date_time;
            }

            if (Operation_info.Charge.Stage2.execute == true)
            {
                if (Operation_info.Charge.Stage3.execute == true)
                    Operation_info.Charge.Stage2.End_date_time = Operation_info.Charge.Stage3.Start_date_time;
                else if (Operation_info.Charge.Stage4.execute == true)
                    Operation_info.Charge.Stage2.End_date_time = Operation_info.Charge.Stage4.Start_date_time;
                else
                {
                    if (Operation_info.Charge.Battery_ready_date_time != null)
                        Operation_info.Charge.Stage2.End_date_time = (DateTime)Operation_info.Charge.Battery_ready_date_time;
                }

                if (Operation_info.Charge.Stage2.End_date_time != new DateTime())
                    Operation_info.Charge.Stage2.Duration = Operation_info.Charge.Stage2.End_date_time - Operation_info.Charge.Stage2.Start_date_time;
            }

            if (Operation_info.Charge.Stage3.execute == true)
            {
                if (Operation_info.Charge.Stage4.execute == true)
                    Operation_info.Charge.Stage3.End_date_time = Operation_info.Charge.Stage4.Start_date_time;
                else
                {
                    if (Operation_info.Charge.Battery_ready_date_time != null)
                        Operation_info.Charge.Stage3.End_date_time = (DateTime)Operation_info.Charge.Battery_ready_date_time;
                }

                if (Operation_info.Charge.Stage3.End_date_time != new DateTime())
                    Operation_info.Charge.Stage3.Duration = Operation_info.Charge.Stage3.End_date_time - Operation_info.Charge.Stage3.Start_date_time;
            }

            // The last stage can only end at the battery-ready time. When that time exists, it
            // overrides the end built from Param 246.
            if (Operation_info.Charge.Stage4.execute == true)
            {
                if (Operation_info.Charge.Battery_ready_date_time != null)
                    Operation_info.Charge.Stage4.End_date_time = (DateTime)Operation_info.Charge.Battery_ready_date_time;

                if (Operation_info.Charge.Stage4.End_date_time != new DateTime())
                    Operation_info.Charge.Stage4.Duration = Operation_info.Charge.Stage4.End_date_time - Operation_info.Charge.Stage4.Start_date_time;
            }
        }

        /// <summary>
        /// Fills Depart with the go-to-subzone time and the no-depart reasons. It catches its own
        /// exceptions, so a failure here leaves the row partly filled but still in the list.
        /// </summary>
        private void Get_depart_info(DataRow row)
        {
            try
            {
                // The column counts quarter seconds. It is divided by 4 and rounded with
                // Math.Round's default to-even rule, so 30 gives 7.5, which becomes 8 s, and 10
                // gives 2.5, which becomes 2 s.
                double value = Math.Round(new MappingAttribute().GetAnyLikeInteger(row["Param 93"]) / 4d);
                Operation_info.Depart.Go_to_subzone_duration = new TimeSpan(0, 0, (int)value);

                if (row["Param 7"] != DBNull.Value)
                {
                    // Filters by Robot.Type as read from the Family Type column in Get_robot_info,
                    // so that method must have run first. Find returns null when nothing matches.
                    Operation_info.Depart.No_depart_reason_last = DataStore.RobotMessages.Find(reason => reason.RobotType == Operation_info.Robot.Type &&
                                                                                                         reason.RobotMessageTypeID == RobotMessageType.NO_DEPART_REASON &&
                                                                                                         reason.MessageID == (short)row["Param 7"]);
                }
                // Bit i of the joined 32-bit mask marks reason i. Its index is recorded, and the
                // message whose MessageID equals i is added if one exists. For example, a mask of
                // 5 with four known reasons gives IDs 0 and 2.
                if (row["Param 74"] != DBNull.Value && row["Param 75"] != DBNull.Value)
                {
                    Operation_info.Depart.No_depart_reasons = new List<RobotMessage>();
                    Operation_info.Depart.NoDepartReasonIDs = new List<int>();

                    long mask = 0x01;
                    int no_depart_reason = (((int)(short)row["Param 74"] << 16) | (((short)row["Param 75"]) & 0xffff));

                    List<RobotMessage> no_depart_reasons_list = DataStore.RobotMessages.FindAll(reason => reason.RobotType == Operation_info.Robot.Type &&
                                                                                                         reason.RobotMessageTypeID == RobotMessageType.NO_DEPART_REASON);
                    if (no_depart_reasons_list != null)
                    {
                        // Only as many bits as there are known NO_DEPART_REASON messages for the
                        // robot type are examined; higher set bits are ignored.
                        for (int i = 0; i < no_depart_reasons_list.Count; i++)
                        {
                            if ((no_depart_reason & mask) != 0)
                            {
                                Operation_info.Depart.NoDepartReasonIDs.Add(i);
                                RobotMessage reason = no_depart_reasons_list.Find(r => r.MessageID == i);
                                if (reason != null)
                                    Operation_info.Depart.No_depart_reasons.Add(reason);
                            }
                            mask <<= 1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged without rethrowing, unlike most other helpers, so the row stays in the
                // result list.
                DebugExceptionCategory.Bug(Logger.Log, "Error in row", e);
            }
        }

        /// <summary>
        /// Fills Operation_start with the start mode and the battery readings taken at start. Any
        /// exception is logged and rethrown, which drops the row.
        /// </summary>
        private void Get_operation_start(DataRow row)
        {
            try
            {
                if (row["Param 1"] != DBNull.Value)
                    Operation_info.Operation_start.Start_automatic = !(Get_bit_from_short_value((short)row["Param 1"], 3, 3) == 0) ? true : false;
                if (row["Param 61"] != DBNull.Value)
                    Operation_info.Operation_start.Start_from_base = ((short)row["Param 61"] == 0) ? false : true;

                // A mode is chosen only when both flags were read, that is, when Param 1 and Param
                // 61 were both non-null.
                if (Operation_info.Operation_start.Start_automatic != null && Operation_info.Operation_start.Start_from_base != null)
                {
                    if (Operation_info.Operation_start.Start_automatic == true)
                    {
                        if (Operation_info.Operation_start.Start_from_base == true)
                            Operation_info.Operation_start.Start_mode = GlobalVariables.RobotOperationStartMode.Auto_from_base;
                        else
                            Operation_info.Operation_start.Start_mode = GlobalVariables.RobotOperationStartMode.Auto_from_base;
                    }
                    else
                    {
                        if (Operation_info.Operation_start.Start_from_base == true)
                            Operation_info.Operation_start.Start_mode = GlobalVariables.RobotOperationStartMode.Manual_from_base;
                        else
                            Operation_info.Operation_start.Start_mode = GlobalVariables.RobotOperationStartMode.Manual_from_lawn;
                    }
                }

                // A value of -1 means no reading and leaves the field unset; the same rule applies
                // to each battery value in this method except Param 339.
                if (row["Param 223"] != DBNull.Value && (short)row["Param 223"] != -1)
                {
                    Operation_info.Operation_start.Battery.Voltage = (short)row["Param 223"];
                }
                if (row["Param 223"] != DBNull.Value && (short)row["Param 223"] != -1)
                {
                    Operation_info.Operation_start.Battery.Voltage = (short)row["Param 223"];
                }
                if (row["Param 312"] != DBNull.Value && (short)row["Param 312"] != -1)
                {
                    Operation_info.Operation_start.Battery.Capacity_calc = (short)row["Param 312"];
                }
                if (row["Param 226"] != DBNull.Value && (short)row["Param 226"] != -1)
                {
                    Operation_info.Operation_start.Battery.Capacity = (short)row["Param 226"];
                }
                if (row["Param 247"] != DBNull.Value && (short)row["Param 247"] != -1)
                {
                    Operation_info.Operation_start.Battery.Percent = (short)row["Param 247"];
                }
                if (row["Param 248"] != DBNull.Value && (short)row["Param 248"] != -1)
                {
                    Operation_info.Operation_start.Battery.WSOC = (short)row["Param 248"];
                }
                if (row["Param 353"] != DBNull.Value && (short)row["Param 353"] != -1)
                {
                    Operation_info.Operation_start.Battery.Max_temperaure = (short)row["Param 353"];
                }
                if (row["Param 339"] != DBNull.Value)
                {
                    Operation_info.Operation_start.Battery.Cells_max_diffrence = (short)row["Param 339"];
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "P of row", e);
                throw e;
            }
        }

        /// <summary>
        /// Fills Scan with the mowing start time and duration, and a mowing duration whose source
        /// depends on the controller test version.
        /// </summary>
        private void Get_scan_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            try
            {
                // Param 94 is in minutes and is positioned relative to Operation Date; -1 or a
                // missing column only logs a debug line.
                if (row["Operation Date"] != DBNull.Value && row["Param 94"] != DBNull.Value && (short)row["Param 94"] != -1)
                {
                    Operation_info.Scan.Mowing_start_date_time = CalculateFromLastSunday((DateTime)row["Operation Date"], (int)mappingAttribute.GetAnyLikeInteger(row["Param 94"]) * 60);
                }
                else
                {
                    Logger.Log.Debug("Information about date is absent...");
                }

                if (row["Param 11"] != DBNull.Value)
                {
                    Operation_info.Scan.Duration = new TimeSpan(0, (short)row["Param 11"], 0);
                }

                // From NEW_SW_VERSION on, Param 348 counts 4-second units, so 900 gives 3600 s,
                // one hour. Older versions derive the duration instead from the base-search start
                // that Get_base_search_info has already set.
                if (Operation_info.Robot.Controller_sw_version_test >= NEW_SW_VERSION)
                {
                    if (row["Param 348"] != DBNull.Value && (short)row["Param 348"] != -1)
                    {
                        Operation_info.Scan.Mowing_duration = new TimeSpan(0, 0, ((short)row["Param 348"]) * 4);
                    }
                }
                else
                {
                    // Both timestamps must have been set; otherwise Mowing_duration is left unset.
                    if (Operation_info.Base_search.Start_date_time != new DateTime() && Operation_info.Scan.Mowing_start_date_time != new DateTime())
                    {
                        Operation_info.Scan.Mowing_duration = Operation_info.Base_search.Start_date_time - Operation_info.Scan.Mowing_start_date_time;
                    }
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Problem of row", e);
                throw e;
            }
        }

        /// <summary>
        /// Fills Edge with durations, distance, quarters and the list of end reasons decoded from a
        /// 32-bit bitmask.
        /// </summary>
        private void Get_edge_info(DataRow row)
        {
            try
            {
                if (row["Param 79"] != DBNull.Value)
                {
                    Operation_info.Edge.Mowing_duration = new TimeSpan(0, (short)row["Param 79"], 0);
                }

                if (row["Param 78"] != DBNull.Value)
                {
                    Operation_info.Edge.Duration = new TimeSpan(0, (short)row["Param 78"], 0);
                }

                if (row["Param 21"] != DBNull.Value)
                {
                    Operation_info.Edge.Distance = (short)row["Param 21"];
                }

                if (row["Param 103"] != DBNull.Value && row["Param 104"] != DBNull.Value)
                {
                    Operation_info.Edge.End_reasons = new List<RobotMessage>();

                    long mask = 0x01;
                    int edgeReasons = (((int)(short)row["Param 103"] << 16) | (((short)row["Param 104"]) & 0xffff));
                    // The number of EDGE_END_REASON messages for Robot_type bounds how many bits
                    // of the mask are examined.
                    int allEdgeReasons = DataStore.RobotMessages.FindAll(a => a.RobotType == Robot_type && a.RobotMessageTypeID == RobotMessageType.EDGE_END_REASON).Count;

                    Operation_info.Edge.EgdeEndReasonIDs = new List<int>();

                    for (int i = 0; i < allEdgeReasons; i++)
                    {
                        if ((edgeReasons & mask) != 0)
                        {
                            Operation_info.Edge.EgdeEndReasonIDs.Add(i);
                            // Unlike the depart and near-wire lookups, this one filters by the
                            // fixed Robot_type field rather than the row's Robot.Type.
                            RobotMessage reason = DataStore.RobotMessages.Find(a => a.RobotType == Robot_type && a.RobotMessageTypeID == RobotMessageType.EDGE_END_REASON && a.MessageID == i);
                            if (reason != null)
                                Operation_info.Edge.End_reasons.Add(reason);
                        }
                        mask <<= 1;
                    }
                }

                if (row["Param 76"] != DBNull.Value)
                {
                    Operation_info.Edge.Quarters = (short)row["Param 76"];
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Issue of row", e);
                throw e;
            }
        }

        /// <summary>
        /// Fills Base_search with battery readings, start time and duration, near-wire tracking
        /// data and end reasons, and the go-to-base and halt reasons.
        /// </summary>
        private void Get_base_search_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            try
            {
                if (row["Param 225"] != DBNull.Value)
                {
                    Operation_info.Base_search.Battery.Voltage = (short)row["Param 225"];
                }

                if (row["Param 228"] != DBNull.Value)
                {
                    Operation_info.Base_search.Battery.Capacity = (short)row["Param 228"];
                }

                if (row["Param 245"] != DBNull.Value)
                {
                    Operation_info.Base_search.Battery.Capacity_calc = (short)row["Param 245"];
                }

                if (row["Param 257"] != DBNull.Value)
                {
                    Operation_info.Base_search.Battery.WSOC = (short)row["Param 257"];
                }

                if (row["Param 343"] != DBNull.Value)
                {
                    Operation_info.Base_search.Battery.Percent = (short)row["Param 343"];
                }

                if (row["Param 256"] != DBNull.Value)
                {
                    Operation_info.Base_search.Battery.Cells_max_diffrence = (short)row["Param 256"];
                }

                // 0 and 0xffff mean there is no start time. Otherwise the value is treated as
                // minutes relative to the operation start date.
                long param64Value = mappingAttribute.GetAnyLikeInteger(row["Base Search Start Time"]);
                if (param64Value == 0xffff || param64Value == 0)
                {
                    Logger.Log.Debug(String.Format("No information about start time! Value = {0}", param64Value));
                }
                else
                {
                    // This depends on Get_operation_general_info having set
                    // Operation_start_date_time. A duration is stored only when the operation end
                    // is later than the base-search start.
                    Operation_info.Base_search.Start_date_time = CalculateFromLastSunday(Operation_info.General.Operation_start_date_time, (int)param64Value * 60);
                    if (Operation_info.General.Operation_end_date_time > Operation_info.Base_search.Start_date_time)
                        Operation_info.Base_search.Duration = Operation_info.General.Operation_end_date_time - Operation_info.Base_search.Start_date_time;
                    else
                        Logger.Log.Debug(String.Format("Date of end {0} is not correct", Operation_info.General.Operation_end_date_time));
                }

                if (row["Param 53"] != DBNull.Value)
                {
                    // Param 53 packs two 4-bit values: bits 0 to 3 hold the maximum track number
                    // and bits 4 to 7 the current one. For example, 0x35 gives maximum 5 and track
                    // 3.
                    Operation_info.Base_search.Near_wire_following_max_track_number = Get_bit_from_short_value((short)row["Param 53"], 0, 3);
                }

                if (row["Param 53"] != DBNull.Value)
                {
                    Operation_info.Base_search.Near_wire_following_track_number = Get_bit_from_short_value((short)row["Param 53"], 4, 7);
                }

                if (row["Param 98"] != DBNull.Value)
                {
                    Operation_info.Base_search.Near_wire_following_distance = (short)row["Param 98"];
                }

                if (row["Param 101"] != DBNull.Value && row["Param 102"] != DBNull.Value)
                {
                    Operation_info.Base_search.Near_wire_end_reasons = new List<RobotMessage>();

                    long mask = 0x01;
                    int nearWireReasons = (((int)(short)row["Param 101"] << 16) | (((short)row["Param 102"]) & 0xffff));
                    List<RobotMessage> allNearWireReasons = DataStore.RobotMessages.FindAll(a => a.RobotType == Operation_info.Robot.Type && a.RobotMessageTypeID == RobotMessageType.NEAR_WIRE_END_REASON);
                    // Near-wire following counts as performed whenever any end-reason bit is set.
                    // The reasons are then decoded like the no-depart mask, bounded by the number
                    // of known messages for the robot type.
                    Operation_info.Base_search.NearWirePerformed = true;
                    if (nearWireReasons == 0)
                        Operation_info.Base_search.NearWirePerformed = false;

                    Operation_info.Base_search.NearWireEndReasonIDs = new List<int>();

                    for (int i = 0; i < allNearWireReasons.Count; i++)
                    {
                        if ((nearWireReasons & mask) != 0)
                        {
                            Operation_info.Base_search.NearWireEndReasonIDs.Add(i);
                            RobotMessage reason = allNearWireReasons.Find(r => r.MessageID == i);
                            if (reason != null)
                                Operation_info.Base_search.Near_wire_end_reasons.Add(reason);
                        }
                        mask <<= 1;
                    }
                }

                if (row["Param 10"] != DBNull.Value)
                {
                    Operation_info.Base_search.To_wire_duration = new TimeSpan(0, (short)row["Param 10"], 0);
                }

                // The on-wire part is the whole base-search duration minus the time taken to reach
                // the wire.
                if (Operation_info.Base_search.Duration != null)
                {
                    Operation_info.Base_search.On_wire_duration = Operation_info.Base_search.Duration - Operation_info.Base_search.To_wire_duration;
                }

                if (row["Param 5"] != DBNull.Value)
                {
                    Operation_info.Base_search.GoToBaseReasonID = (short)row["Param 5"];
                    RobotMessage goto_reason = DataStore.RobotMessages.Find(stop => stop.RobotType == Operation_info.Robot.Type && stop.RobotMessageTypeID == RobotMessageType.STOP_REASON &&
                                                                                    stop.MessageID == Operation_info.Base_search.GoToBaseReasonID);
                    // An unknown ID is still kept, as a new RobotMessage whose text is the number
                    // itself, so the reason is never left empty when the column has a value.
                    if (goto_reason != null)
                        Operation_info.Base_search.Go_to_base_reason = goto_reason;
                    else
                        Operation_info.Base_search.Go_to_base_reason = new RobotMessage(RobotType.RK, Operation_info.Base_search.GoToBaseReasonID.ToString(), Operation_info.Base_search.GoToBaseReasonID);
                }

                if (row["Param 180"] != DBNull.Value)
                {
                    int halt_id = (short)row["Param 180"];
                    RobotMessage halt_reason = DataStore.RobotMessages.Find(stop => stop.RobotType == Operation_info.Robot.Type && stop.RobotMessageTypeID == RobotMessageType.STOP_REASON && stop.MessageID == halt_id);
                    if (halt_reason != null)
                        Operation_info.Base_search.Halt_reason = halt_reason;
                }

                if (row["Param 95"] != DBNull.Value)
                {
                    // Param 95 counts 4-second units, so 15 gives 60 s.
                    Operation_info.Base_search.Halt_time = new TimeSpan(0, 0, (short)row["Param 95"] * 4);
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "P of row", e);
                throw e;
            }
        }

        /// <summary>
        /// Places a seconds-since-Sunday value on startD's date, or on the following day. Only the
        /// time of day from fromSundaySeconds is kept; its day count decides whether one day is
        /// added. With startD on a Wednesday (day 3), 4 days + 3600 s gives Thursday 01:00, and 3
        /// days + 7200 s gives Wednesday 02:00.
        /// </summary>
        private DateTime CalculateFromLastSunday(DateTime startD, int fromSundaySeconds)
        {
            int offset = 0;
            int secondsInDay = 24 * 60 * 60;
            int days = fromSundaySeconds / secondsInDay;

            // DayOfWeek counts Sunday as 0. A value whose day lies after startD's weekday moves to
            // the next calendar day, however many days ahead it is.
            if (days > ((int)startD.DayOfWeek))
            {
                offset = fromSundaySeconds % secondsInDay;
                offset += secondsInDay;
            }
            else
            {
                // On the same or an earlier weekday, the days are discarded and only the remainder
                // is added. A value up to exactly one day is used whole, so 86400 gives the next
                // midnight.
                if (fromSundaySeconds > secondsInDay)
                {
                    offset = fromSundaySeconds % secondsInDay;
                }
                else
                {
                    offset = fromSundaySeconds;
                }
            }

            TimeSpan offsetSpan = new TimeSpan(0, 0, offset);
            // startD.Date discards startD's own time, so only the computed offset sets the time of
            // day.
            DateTime dateTime = startD.Date + offsetSpan;
            return dateTime;
        }

        /// <summary>
        /// Copies the battery readings at operation end into Operation_end, skipping -1 values. A
        /// wrong column type is logged and rethrown, which drops the row.
        /// </summary>
        private void Get_automatic_operation_end_info(DataRow row)
        {
            try
            {
                if (row["Param 224"] != DBNull.Value && (short)row["Param 224"] != -1)
                {
                    Operation_info.Operation_end.Battery.Voltage = (short)row["Param 224"];
                }

                if (row["Param 313"] != DBNull.Value && (short)row["Param 313"] != -1)
                {
                    Operation_info.Operation_end.Battery.Capacity_calc = (short)row["Param 313"];
                }

                if (row["Param 227"] != DBNull.Value && (short)row["Param 227"] != -1)
                {
                    Operation_info.Operation_end.Battery.Capacity = (short)row["Param 227"];
                }

                if (row["Param 344"] != DBNull.Value && (short)row["Param 344"] != -1)
                {
                    Operation_info.Operation_end.Battery.WSOC = (short)row["Param 344"];
                }

                if (row["Param 345"] != DBNull.Value && (short)row["Param 345"] != -1)
                {
                    Operation_info.Operation_end.Battery.Percent = (short)row["Param 345"];
                }

                if (row["Param 346"] != DBNull.Value && (short)row["Param 346"] != -1)
                {
                    Operation_info.Operation_end.Battery.Cells_max_diffrence = (short)row["Param 346"];
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "P of row", e);
                throw e;
            }
        }

        /// <summary>
        /// Copies the detected RSSI level, and treats any non-zero Param 99 as a valid signal.
        /// </summary>
        private void Get_ds_info(DataRow row)
        {
            try
            {
                if (row["Param 273"] != DBNull.Value)
                {
                    Operation_info.DS.Detect_RSSI_level = (short)row["Param 273"];
                }

                if (row["Param 99"] != DBNull.Value)
                {
                    Operation_info.DS.Valid_signal = ((short)row["Param 99"] == 0) ? false : true;
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "P of row", e);
                throw e;
            }
        }

        /// <summary>
        /// Copies mowing-motor counters, temperatures, currents and speeds through
        /// GetAnyLikeInteger with no try block, so a failure here drops the row.
        /// </summary>
        private void Get_mow_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            Operation_info.Mow.Driver_problem_events = (int)mappingAttribute.GetAnyLikeInteger(row["Param 242"]);
            Operation_info.Mow.Over_heat_event = (int)mappingAttribute.GetAnyLikeInteger(row["Param 288"]);
            Operation_info.Mow.Deck_height = (int)mappingAttribute.GetAnyLikeInteger(row["Param 296"]);
            short motor_mow = (short)mappingAttribute.GetAnyLikeInteger(row["Param 52"]);
            // The normal-mode RPM is bits 4 to 7 of Param 52, so 0x0050 gives 5.
            Operation_info.Mow.Normal_mode_rpm = (short)Get_bit_from_short_value(motor_mow, 4, 7);
            Operation_info.Mow.Right.AVG_temperature = (int)mappingAttribute.GetAnyLikeInteger(row["Param 252"]);
            Operation_info.Mow.Right.Max_temperature = (int)mappingAttribute.GetAnyLikeInteger(row["Param 293"]);
            Operation_info.Mow.Right.Over_current_event = (int)mappingAttribute.GetAnyLikeInteger(row["Param 210"]);
            Operation_info.Mow.Right.AVG_current = (int)mappingAttribute.GetAnyLikeInteger(row["Param 182"]);
            Operation_info.Mow.Right.AVG_speed = (int)mappingAttribute.GetAnyLikeInteger(row["Param 254"]);
            Operation_info.Mow.Left.Over_current_event = (int)mappingAttribute.GetAnyLikeInteger(row["Param 209"]);
            Operation_info.Mow.Left.AVG_temperature = (int)mappingAttribute.GetAnyLikeInteger(row["Param 251"]);
            Operation_info.Mow.Left.Max_temperature = (int)mappingAttribute.GetAnyLikeInteger(row["Param 292"]);
            Operation_info.Mow.Left.AVG_speed = (int)mappingAttribute.GetAnyLikeInteger(row["Param 253"]);
            Operation_info.Mow.Left.AVG_current = (int)mappingAttribute.GetAnyLikeInteger(row["Param 181"]);
        }

        /// <summary>
        /// Copies drive-motor event counts and average currents for both sides, through
        /// GetAnyLikeInteger.
        /// </summary>
        private void Get_drive_event(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            Operation_info.Drive.Driver_problem_events = (int)mappingAttribute.GetAnyLikeInteger(row["Param 240"]);
            Operation_info.Drive.Overcurrent_speed_events = (int)mappingAttribute.GetAnyLikeInteger(row["Param 73"]);
            Operation_info.Drive.Left.Over_current_event = (int)mappingAttribute.GetAnyLikeInteger(row["Param 12"]);
            Operation_info.Drive.Right.Over_current_event = (int)mappingAttribute.GetAnyLikeInteger(row["Param 13"]);
            Operation_info.Drive.Left.AVG_current = (int)mappingAttribute.GetAnyLikeInteger(row["Param 16"]);
            Operation_info.Drive.Right.AVG_current = (int)mappingAttribute.GetAnyLikeInteger(row["Param 17"]);
        }

        /// <summary>
        /// The wire no-signal count is copied when present; a non-Int16 column is logged and
        /// rethrown.
        /// </summary>
        private void Get_wire_info(DataRow row)
        {
            try
            {
                if (row["Param 15"] != DBNull.Value)
                {
                    Operation_info.Wire.No_signal_events = (short)row["Param 15"];
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Param 15", e);
                throw e;
            }
        }

        /// <summary>
        /// The front-wheel slippage count is copied when present, with the same log-and-rethrow
        /// handling as the wire count.
        /// </summary>
        private void Get_front_wheel_info(DataRow row)
        {
            try
            {
                if (row["Param 14"] != DBNull.Value)
                {
                    Operation_info.Front_wheel.Slippage_events = (short)row["Param 14"];
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Param error", e);
                throw e;
            }
        }

        /// <summary>
        /// Copies average tilt angles and the slope, tilt and lift event counts through
        /// GetAnyLikeInteger, with no DBNull checks of its own.
        /// </summary>
        private void Get_tilt_info(DataRow row)
        {
            MappingAttribute mappingAttribute = new MappingAttribute();
            Operation_info.Tilt.Vertical_angle_avg = (int)mappingAttribute.GetAnyLikeInteger(row["Param 19"]);
            Operation_info.Tilt.Horizontal_angle_avg = (int)mappingAttribute.GetAnyLikeInteger(row["Param 20"]);
            Operation_info.Tilt.Slope_events = (int)mappingAttribute.GetAnyLikeInteger(row["Param 218"]);
            Operation_info.Tilt.Tilt_events = (int)mappingAttribute.GetAnyLikeInteger(row["Param 354"]);
            Operation_info.Tilt.Lift_events = (int)mappingAttribute.GetAnyLikeInteger(row["Param 355"]);
        }

        /// <summary>
        /// The rear bumper counts as enabled for any non-zero Param 213; Param 18 holds the bumper
        /// event count.
        /// </summary>
        private void Get_bumper_info(DataRow row)
        {
            try
            {
                if (row["Param 213"] != DBNull.Value)
                {
                    Operation_info.Bumper.Rear_enable = ((short)row["Param 213"] != 0) ? true : false;
                }
                if (row["Param 18"] != DBNull.Value)
                {
                    Operation_info.Bumper.Events = (short)row["Param 18"];
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Problem", e);
                throw e;
            }
        }

        /// <summary>
        /// Turns a day count into a date by adding it to the fixed epoch on the next line. For
        /// example, 7 gives the epoch plus one week, and negative shorts give days before it.
        /// Get_charge_info filters out 0 and 0xffff before calling.
        /// </summary>
        private DateTime Clac_date_time_from_date_short_value(short days_from_1_1_2000)
        {
            DateTime initial_day = new DateTime(2000, 1, 1);
            return initial_day.AddDays(days_from_1_1_2000);
        }
    }
}
