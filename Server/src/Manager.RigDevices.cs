/*
 * Routes history-data and test-rig requests to device objects held in shared static state:
 * Docking_station_api, Ate_api and the Devices array, which is indexed by a device-type enum.
 * Get_history_data picks a history reader for the robot type, loads its operations and publishes a
 * RobotHistoryEvent. Create_RKhistory_data_report turns a list of operations into a CSV file with
 * values derived from neighbouring operations. Most device wrappers fill in a default timeout when
 * none is given and return false, -1 or "" when the target device object is missing. Otherwise
 * they forward the call, and some publish a DeviceResponseEvent with the device's RobotResponse
 * when it succeeds. The traffic-light and BS-reset commands are built from several
 * ATE_high_power_relay_control calls.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infra;
using Infra.DatabaseObjects;
using Server.Data_History;
using Server.Events;
using Server.Device_Types;
using System.IO;
using CsvHelper;
using System.Globalization;
using Infra.Testing;

#endregion

namespace Server
{
    public static partial class Manager
    {
        #region Public Members

        #region Get History Data & Create report

        /// <summary>
        /// Get all history data by robot serial number and robot 
        /// </summary>
        /// <param name="robot_serial_number"></param>
        /// <param name="robot_type"></param>
        /// <param name="operation_count"></param>
        public static void Get_history_data(string robot_serial_number, RobotType robot_type, int operation_count = -1)
        {
            // Any exception from a reader or from Publish is logged and swallowed, so the caller
            // gets neither an event nor an error.
            try
            {
                Logger.Log.InfoFormat("Robot_serial_number = {0}, Robot Type = {1}", robot_serial_number, robot_type);
                // Each branch publishes a RobotHistoryEvent carrying its reader in one of three
                // slots by reader family, with the other two null; the last argument is true for
                // every handled type.
                switch (robot_type)
                {
                    case RobotType.RS:
                    case RobotType.RC:
                        // RS and RC share this branch, so the variable is typed as the base
                        // DataHistoryAPI to hold either reader.
                        DataHistoryAPI RsRcDataHistory = new RsDataHistoryAPI(robot_serial_number);
                        // For RC the RS reader built on the line above is replaced by an RC reader
                        // for the same serial number.
                        if (robot_type == RobotType.RC) RsRcDataHistory = new RcDataHistoryAPI(robot_serial_number);
                        
                        // Only this branch loads near-wire-end reasons, and it does so before the
                        // operations; the log line reports how many were found.
                        RsRcDataHistory.Get_near_wire_end_reasons();
                        Logger.Log.InfoFormat("Get_near_wire_end_reasons, {0}", RsRcDataHistory.Near_wire_end_reasons.Count.ToString());
                        // operation_count is passed on unchanged, including its -1 default, and
                        // the reader decides how to interpret it.
                        RsRcDataHistory.Get_robot_operations(operation_count);
                        Logger.Log.InfoFormat("Finished, {0}  operations", RsRcDataHistory.History_parameters.Count.ToString());

                        // The RS/RC reader fills the first slot; every Publish call in this file
                        // passes false as its second argument.
                        Publish(new RobotHistoryEvent(robot_type, RsRcDataHistory, null, null, true), false);
                        break;
                    case RobotType.RK:
                        // RK has its own reader type, which fills the second slot; no
                        // near-wire-end reasons are loaded here.
                        RkDataHistoryAPI RkDataHistory = new RkDataHistoryAPI(robot_serial_number);
                        RkDataHistory.Get_robot_operations(operation_count);
                        Publish(new RobotHistoryEvent(robot_type, null, RkDataHistory, null, true), false);
                        break;
                    case RobotType.RT:
                        // RT and RX both use RtDataHistoryAPI, differing only in the source name
                        // string and the robot type given to the constructor; both fill the third
                        // slot.
                        RtDataHistoryAPI RtDataHistory = new RtDataHistoryAPI(robot_serial_number, "OperationData_RT", robot_type);
                        RtDataHistory.Get_robot_operations(operation_count);
                        Publish(new RobotHistoryEvent(robot_type, null, null, RtDataHistory, true), false);
                        break;
                    case RobotType.RX:
                        // Same reader type as the RT case, built with the RX source name.
                        RtDataHistoryAPI RxDataHistory = new RtDataHistoryAPI(robot_serial_number, "OperationData_RX", robot_type);
                        RxDataHistory.Get_robot_operations(operation_count);
                        Publish(new RobotHistoryEvent(robot_type, null, null, RxDataHistory, true), false);
                        break;
                    default:
                        // Unhandled robot types still get an event, carrying a base reader on
                        // which nothing was loaded and false as the last argument, so listeners
                        // always receive a reply.
                        Publish(new RobotHistoryEvent(robot_type, new DataHistoryAPI(robot_serial_number), null, null, false), false);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                Logger.Log.Error("Problem to get data for " + robot_serial_number + " - " + ex.Message);
            }
        }

        /// <summary>
        /// Create_RKhistory_data_report
        /// </summary>
        /// <param name="operations_info"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string Create_RKhistory_data_report(List<OperationInfo> operations_info, string path)
        {
            // Return contract: an empty string means the file was written, and any other value is
            // the message of the exception that stopped it.
            string is_succsse = "";
            try
            {
                List<OperationsReport> operation_report = new List<OperationsReport>();
                // Sorting oldest first by email receive time makes operation_report.Last() the
                // previous operation during the loop, which the battery-rise calculation depends
                // on.
                operations_info = operations_info.OrderBy(a => a.General.Email_recived_date_time).ToList();
                for (int i = 0; i < operations_info.Count; i++)
                {
                    OperationsReport operation = new OperationsReport(operations_info[i]);
                    // Temperature change during operation is the temperature at go-to-base minus
                    // the temperature at start, e.g. start 30 and return 38 gives 8, written later
                    // as "+8".
                    operation.Temp_decrease_during_oper = operation.Go_to_base_battery_temp - operation.Battery_temp_when_operation_started;
                    // Every operation except the first compares its peak charging temperature with
                    // the previous operation's return temperature, e.g. previous return 38 and
                    // current peak 42 give 4; the first operation keeps whatever OperationsReport
                    // set.
                    if (i > 0)
                        operation.Battery_rise_temp = operation.Max_charging_battery_temp - operation_report.Last().Go_to_base_battery_temp;
                    operation_report.Add(operation);
                }

                // Create CSV File 
                using (FileStream fs = new FileStream(path + ".csv", FileMode.OpenOrCreate)) { }

                // The FileStream above only opens (creating if needed) and closes the file; this
                // StreamWriter then replaces its contents with the report.
                using (StreamWriter writer_file = new StreamWriter(path + ".csv"))
                {
                    // Every field below is converted to a string before it is written, so the
                    // formatting of dates and numbers comes from those ToString calls rather than
                    // from the culture given here.
                    var csvWriter = new CsvWriter(writer_file, CultureInfo.InvariantCulture, false);

                    //Create The Report Header 
                    csvWriter.WriteField("Robot");
                    // The header has 17 columns, and the per-row WriteField calls below must stay
                    // in exactly the same order, or values will land under the wrong headings.
                    csvWriter.WriteField("Model");
                    csvWriter.WriteField("Email Receive date");
                    csvWriter.WriteField("Email Receive time");
                    csvWriter.WriteField("Operation ID");
                    csvWriter.WriteField("Email ID");
                    csvWriter.WriteField("GTB reason");
                    csvWriter.WriteField("Charging start time");
                    csvWriter.WriteField("Operation duration [Min]");
                    csvWriter.WriteField("Max battery temp during charging [C]");
                    csvWriter.WriteField("Battery temp when operation started[C]");
                    csvWriter.WriteField("Battery temp when the robot returned to the base [C]");
                    csvWriter.WriteField("Max charge current[A]");
                    csvWriter.WriteField("Charging duration [Min]");
                    // This column is filled from Battery_rise_temp, and the next one from
                    // Temp_decrease_during_oper.
                    csvWriter.WriteField("Temperature change during charging [C]");
                    csvWriter.WriteField("Temperature change during operation [C]");
                    // Filled from Charge_suspended_duration, in minutes.
                    csvWriter.WriteField("Delayed departure [Min]");
                    // NextRecord ends the header row; each data row below ends the same way.
                    csvWriter.NextRecord();

                    // Create The Report
                    foreach (OperationsReport oper in operation_report.OrderByDescending(a => a.Email_recived_date_time))
                    {
                        // Rows are written newest first, the reverse of the oldest-first order
                        // used to compute the derived temperatures.
                        csvWriter.WriteField(oper.Robot_serial_number);
                        csvWriter.WriteField(oper.Robot_model);
                        // Date and time go into separate columns; the "/" in the format is
                        // replaced by the current culture's date separator.
                        csvWriter.WriteField(oper.Email_recived_date_time.Date.ToString("dd/MM/yyyy"));
                        csvWriter.WriteField(oper.Email_recived_date_time.ToString("HH:mm"));
                        csvWriter.WriteField(oper.Operation_id.ToString());
                        csvWriter.WriteField(oper.Email_id.ToString());
                        // The go-to-base reason is written as its message followed by its id in
                        // brackets; when there is no reason the cell is left empty.
                        if (oper.Go_to_base_reason != null)
                            csvWriter.WriteField(oper.Go_to_base_reason.Message + "[" + oper.Go_to_base_reason.MessageID + "]");
                        else
                            csvWriter.WriteField("");
                        // Only the clock time of the charge start is written, without its date.
                        csvWriter.WriteField(oper.Charge_start_date_time.ToString("HH:mm"));
                        // Durations are written as fractional minutes, e.g. 90 seconds becomes
                        // 1.5.
                        csvWriter.WriteField(oper.Operation_duration.TotalMinutes.ToString());
                        csvWriter.WriteField(oper.Max_charging_battery_temp.ToString());
                        csvWriter.WriteField(oper.Battery_temp_when_operation_started.ToString());
                        csvWriter.WriteField(oper.Go_to_base_battery_temp.ToString());
                        csvWriter.WriteField(oper.Max_charging_current.ToString());
                        csvWriter.WriteField(oper.Charging_duration.TotalMinutes.ToString());
                        // Positive differences get an explicit "+", e.g. 4 becomes "+4"; zero is
                        // written as "0" and negatives keep their own minus sign.
                        csvWriter.WriteField(oper.Battery_rise_temp > 0 ? "+" + oper.Battery_rise_temp.ToString() : oper.Battery_rise_temp.ToString());
                        csvWriter.WriteField(oper.Temp_decrease_during_oper > 0 ? "+" + oper.Temp_decrease_during_oper.ToString() : oper.Temp_decrease_during_oper.ToString());
                        // The "Delayed departure" column takes the charge suspension time in
                        // minutes.
                        csvWriter.WriteField(oper.Charge_suspended_duration.TotalMinutes.ToString());
                        csvWriter.NextRecord();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, including a file access failure or a null list, ends the report at
                // that point; rows already written may remain in the file.
                is_succsse = ex.Message;
            }
            return is_succsse;
        }
        #endregion

        #region Docking Station

        /// <summary>
        /// Get_docking_station_parameters
        /// </summary>
        /// <returns></returns>
        public static bool Get_docking_station_parameters() //docking station API
        {
            // Without a docking-station API object the call fails at once, without any
            // communication.
            if (Docking_station_api == null) return false;
            // The two fixed arguments are passed on every call; callers cannot change them.
            bool sucsess = Docking_station_api.Get_docking_station_parameters(true, 500);
            // Only a successful read publishes the device's last response, tagged as a
            // docking-station response; a failure publishes nothing.
            if (sucsess) Publish(new DeviceResponseEvent(Docking_station_api.RobotResponse, DeviceType.Docking_station), false);

            return sucsess;
        }

        /// <summary>
        /// Docking_station_Set_signal_type
        /// </summary>
        /// <param name="wires_signal"></param>
        /// <returns></returns>
        public static bool Docking_station_Set_signal_type(
            DockingStationAPI.WireSignalType wires_signal)
        {
            // Returns false when no docking-station API object exists.
            if (Docking_station_api == null) return false;
            bool sucsess = Docking_station_api.Set_signal_type(
                wires_signal);
            // The result is returned without publishing any event.
            return sucsess;
        }
        #endregion

        #region ATE Commands

        /// <summary>
        /// ATE_high_power_relay_control
        /// </summary>
        /// <param name="state"></param>
        /// <param name="relay_index"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool ATE_high_power_relay_control(
            AteAPI.HighAmperStates state, 
            AteAPI.HighAmperRelays relay_index = AteAPI.HighAmperRelays.Relay_6,
            bool wait_for_ack = true ,
            int? max_waiting_time = null)
        {
            // A null timeout becomes 2000 before being passed on; callers such as the
            // traffic-light method pass their own share instead.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if (Ate_api == null) return false;
            // The device API takes the relay before the state, the reverse of this method's
            // parameter order.
            return Ate_api.Switch_high_amper_relays(
                relay_index, 
                state,wait_for_ack,
                max_waiting_time.Value);
        }

        /// <summary>
        /// ATE_traffic_lights_control
        /// </summary>
        /// <param name="trafficLightType"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool ATE_traffic_lights_control(
            TrafficLightType trafficLightType = TrafficLightType.Off,
            int greenRelayIndex = 3, 
            int yellowRelayIndex = 2, 
            int redRelayIndex = 1, 
            bool wait_for_ack = true,
            int? max_waiting_time = null)
        {
            // The default of 6000 is split evenly across the three relay calls below; unlike the
            // single-relay call, this method also requires the ATE communication device to be
            // open.
            if (!max_waiting_time.HasValue) max_waiting_time = 6000;

            // Validate valid communication
            if (Ate_api == null || Ate_api.Communication_device.Is_open() == false)
                return false;

            // Turn on/off relays
            AteAPI.HighAmperRelays redRelay = 0;
            AteAPI.HighAmperRelays yellowRelay = 0;
            AteAPI.HighAmperRelays greenRelay = 0;
            
            // Each index is turned into the enum member with the same numeric value by parsing its
            // text; a numeric string parses even when no member is defined for it, and the result
            // is not checked.
            Enum.TryParse(redRelayIndex.ToString(), out redRelay);
            Enum.TryParse(yellowRelayIndex.ToString(), out yellowRelay);
            Enum.TryParse(greenRelayIndex.ToString(), out greenRelay);

            // Stays true only if all three relay calls succeed; a failed call does not stop the
            // remaining ones.
            bool sucsess = true;
            // Integer division on the nullable value gives each relay call a third of the budget,
            // e.g. 6000 becomes 2000, and 1000 becomes 333.
            max_waiting_time /= 3;
            switch (trafficLightType)
            {
                // Off and any value without its own case send Close to all three relays; every
                // case sets green, yellow and red in that order.
                case TrafficLightType.Off:
                default:
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
                // The single-colour cases send Open to the chosen colour's relay and Close to the
                // other two.
                case TrafficLightType.Green:
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Open, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
                case TrafficLightType.Yellow:
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Open, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
                case TrafficLightType.Red:
                    // Activate Red relay
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Open, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
                // The combined cases send Toggle to one relay and Close to the other two, so the
                // outcome depends on the relay's previous state.
                case TrafficLightType.GreenPlusYellow:
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Toggle, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
                case TrafficLightType.GreenPlusRed:
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Toggle, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
                case TrafficLightType.YellowPlusRed:
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, greenRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, yellowRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Toggle, redRelay, wait_for_ack, max_waiting_time))
                        sucsess = false;
                    break;
            }
            return sucsess;
        }

        /// <summary>
        /// Set_garden_parameters
        /// </summary>
        /// <param name="garden_type"></param>
        /// <param name="garden_length"></param>
        /// <param name="wire_thicknes"></param>
        /// <param name="open"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Set_garden_parameters(ATEGardenType garden_type, ATEGardenLength garden_length, 
            ATEWireThickness wire_thicknes = ATEWireThickness.non_standard, bool open = true, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // Default timeout of 2000 when none is given; false when no ATE API object exists.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if (Ate_api == null) return false;

            // The garden type, length, wire thickness and open flag are forwarded as given; the
            // result is returned without publishing an event.
            bool sucsess = Ate_api.Ate_config_garden(
                garden_type,
                garden_length,
                wire_thicknes,
                open,
                wait_for_ack, 
                max_waiting_time.Value);
            return sucsess;
        }

        /// <summary>
        /// Ate_inverse_garden
        /// </summary>
        /// <param name="open"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Ate_inverse_garden(
            bool open = true, 
            bool wait_for_ack = true, 
            int? max_waiting_time = null)
        {
            // Default timeout of 2000 when none is given; false when no ATE API object exists.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if (Ate_api == null) return false;
            // Inverting the garden is done through capsize_garden, with the open flag forwarded
            // unchanged.
            bool sucsess = Ate_api.capsize_garden(
                open,
                wait_for_ack,
                max_waiting_time.Value);
            return sucsess;
        }

        /// <summary>
        /// Motor_parameters
        /// </summary>
        /// <param name="Motor_left_direction"></param>
        /// <param name="motor_right_direction"></param>
        /// <param name="Left_pwm"></param>
        /// <param name="Right_pwm"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Motor_parameters(
            AteAPI.MotorDirection Motor_left_direction,
            AteAPI.MotorDirection motor_right_direction,
            int Left_pwm, int Right_pwm, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // Default timeout of 2000 when none is given; false when no ATE API object exists.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if (Ate_api == null) return false;
            // Directions and PWM values are cast to byte, so in the default unchecked context a
            // PWM outside 0 to 255 wraps, e.g. 300 becomes 44; the fixed true is passed on every
            // call.
            bool sucsess = Ate_api.RobotSendDriveMotorsEnable(
                (byte)Motor_left_direction,
                (byte)motor_right_direction,
                (byte)Left_pwm,
                (byte)Right_pwm, true,
                wait_for_ack, max_waiting_time.Value);
            return sucsess;
        }

        /// <summary>
        /// Led_state
        /// </summary>
        /// <param name="bit_map"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool Led_state(int bit_map, bool state)
        {
            // Returns false when no ATE API object exists; otherwise the bit map and state are
            // forwarded unchanged.
            if (Ate_api == null) return false;
            bool sucsess = Ate_api.Open_leds(bit_map, state);
            return sucsess;
        }

        /// <summary>
        /// Garden_dirct
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static bool Garden_dirct(bool state)
        {
            // Uses the same device call as Ate_inverse_garden, but with fixed arguments true and
            // 500 instead of caller-chosen ones.
            if (Ate_api == null) return false;
            bool sucsess = Ate_api.capsize_garden(
                state,
                true,
                500);
            return sucsess;
        }

        /// <summary>
        /// Get_ate_parameter
        /// </summary>
        /// <returns></returns>
        public static bool Get_ate_parameter()
        {
            // Returns false when no ATE API object exists, without reading anything.
            if (Ate_api == null) return false;
            bool sucsess = Ate_api.Get_ate_parameters();
            // Only a successful read publishes the ATE's last response.
            if (sucsess) Publish(new DeviceResponseEvent(Ate_api.RobotResponse, DeviceType.Ate), false);
            return sucsess;
        }
        #endregion

        #region COBOT Commands

        /// <summary>
        /// OneTimeSetup
        /// </summary>
        /// <param name="programName"></param>
        /// <param name="timeuot"></param>
        /// <returns></returns>
        public static async Task<CobotOperationState> OneTimeSetup(string programName, int? timeuot = null)
        {
            // A null timeout becomes 5000; this method and CobotStartProgram have the same body.
            if (!timeuot.HasValue) timeuot = 5000;
            // The cobot is looked up at device slot 7. If that slot is not a CobotAPI, this
            // returns NotResponding without trying to start.
            if (Devices[(int)DeviceType.Cobot] as CobotAPI == null) return CobotOperationState.NotResponding;
            // The state reported by StartProgram is returned as is; the device slot is cast a
            // second time here.
            CobotOperationState  sucsses = await (Devices[(int)DeviceType.Cobot] as CobotAPI).StartProgram(programName, timeuot.Value);
            return sucsses;
        }

        /// <summary>
        /// CobotStartProgram
        /// </summary>
        /// <param name="programName"></param>
        /// <param name="timeuot"></param>
        /// <returns></returns>
        public static async Task<CobotOperationState> CobotStartProgram(string programName, int? timeuot = null)
        {
            // A null timeout becomes 5000; if the cobot slot is empty or holds another type,
            // NotResponding is returned without trying to start.
            if (!timeuot.HasValue) timeuot = 5000;
            if (Devices[(int)DeviceType.Cobot] as CobotAPI == null) return CobotOperationState.NotResponding;
            CobotOperationState sucsses = await (Devices[(int)DeviceType.Cobot] as CobotAPI).StartProgram(programName, timeuot.Value);
            return sucsses;
        }

        /// <summary>
        /// CobotTakeControl
        /// </summary>
        public static void CobotTakeControl()
        {
            // If the cobot slot is empty or holds another type, the call returns without any
            // effect or error.
            if (Devices[(int)DeviceType.Cobot] as CobotAPI == null) return ;
            (Devices[(int)DeviceType.Cobot] as CobotAPI).TakeControl();
        }

        /// <summary>
        /// CobotResetAlarm
        /// </summary>
        public static void CobotResetAlarm()
        {
            // Same silent return as CobotTakeControl when there is no cobot.
            if (Devices[(int)DeviceType.Cobot] as CobotAPI == null) return;
            (Devices[(int)DeviceType.Cobot] as CobotAPI).ResetAlarm();
        }
        #endregion

        #region ATE BS Commands
        /// <summary>
        /// ATEBSReset
        /// </summary>
        /// <param name="device"></param>
        /// <param name="relayIndex"></param>
        /// <param name="delay"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static async Task<bool> ATEBSReset(TestDevice device,AteAPI.HighAmperRelays relayIndex = AteAPI.HighAmperRelays.Relay_5, int delay = 1000, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // The reset is a power cycle on one relay: Close, wait, then Open; both relay calls go
            // through the shared Ate_api and pass true for acknowledgement.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            // Becomes false if either relay call fails; the Open step runs even after a failed
            // Close.
            bool result = true;

            if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Close, relayIndex, true, max_waiting_time))
                result = false;

            // Task.Delay takes milliseconds, so the default delay of 1000 holds the relay closed
            // for one second before it is reopened.
            await Task.Delay(delay);

            if (!ATE_high_power_relay_control(AteAPI.HighAmperStates.Open, relayIndex, true, max_waiting_time))
                result = false;

            return result;
        }

        /// <summary>
        /// SetCasterWheelPWM
        /// </summary>
        /// <param name="pwm"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool SetCasterWheelPWM(TestDevice device, int pwm, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // The ATE is taken from the Devices slot given by the test device's type, so several
            // ATE units can be addressed; a slot that is empty or holds another type gives false.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if ((Devices[(int)device.TestDeviceType] as AteAPI) == null) return false;
            // The sign of pwm selects the direction: positive gives 2, zero or negative gives 1.
            byte direction = (byte)(pwm > 0 ? 2 : 1);

            // Only the first motor gets a direction and speed, and the second gets 0 and 0; the
            // magnitude comes from Math.Abs, e.g. -120 becomes direction 1 at 120, and values
            // above 255 wrap when cast to byte.
            bool wasSet = (Devices[(int)device.TestDeviceType] as AteAPI).RobotSendDriveMotorsEnable(direction, 0, (byte)Math.Abs(pwm), 0, true, wait_for_ack, max_waiting_time.Value);
            return wasSet;
        }

        /// <summary>
        /// SetSaftySensor
        /// </summary>
        /// <param name="on"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool SetSaftySensor(TestDevice device, bool on, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // Defaults to a shorter timeout of 300; false when the slot does not hold an AteAPI.
            if (!max_waiting_time.HasValue) max_waiting_time = 300;
            if ((Devices[(int)device.TestDeviceType] as AteAPI) == null) return false;

            return (Devices[(int)device.TestDeviceType] as AteAPI).SaftySensorOnOff(on, wait_for_ack, max_waiting_time.Value);
        }

        /// <summary>
        /// Switch_pneumatic_pistons
        /// </summary>
        /// <param name="Pneumatic_piston"></param>
        /// <param name="open"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Switch_pneumatic_pistons(TestDevice device, AteAPI.PneumaticPistons Pneumatic_piston, bool open, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if ((Devices[(int)device.TestDeviceType] as AteAPI) == null) return false;

            // Same as the shared-ATE overload, but uses the ATE in the test device's slot.
            bool sucsess = (Devices[(int)device.TestDeviceType] as AteAPI).Switch_pneumatic_pistons(Pneumatic_piston, open, wait_for_ack, max_waiting_time.Value);
            if (sucsess)
                Publish(new DeviceResponseEvent((Devices[(int)device.TestDeviceType] as AteAPI).RobotResponse, DeviceType.Ate), false);
            return sucsess;
        }

        /// <summary>
        /// MultimeterGetIdentity
        /// </summary>
        /// <param name="device"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static string MultimeterGetIdentity(TestDevice device, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            // Returns an empty string when the slot does not hold this multimeter type.
            if ((Devices[(int)device.TestDeviceType] as MultimeterU1232A) == null) return "" ;

            // The identity string is returned as the multimeter reports it.
            return (Devices[(int)device.TestDeviceType] as MultimeterU1232A).GetIdentity(wait_for_ack, max_waiting_time.Value);
        }

        /// <summary>
        /// Check_battary_avalibility
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool MultimeterCheckBattery(TestDevice device, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            // Returns false when the slot does not hold this multimeter type.
            if ((Devices[(int)device.TestDeviceType] as MultimeterU1232A) == null) return false;

            return (Devices[(int)device.TestDeviceType] as MultimeterU1232A).CheckBattery(wait_for_ack, max_waiting_time.Value);
        }

        /// <summary>
        /// MultimeterReadValues
        /// </summary>
        /// <param name="device"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static double MultimeterReadValues(TestDevice device, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            // Returns -1 when there is no multimeter, which callers cannot tell apart from a
            // reading of -1.
            if ((Devices[(int)device.TestDeviceType] as MultimeterU1232A) == null) return -1;

            return (Devices[(int)device.TestDeviceType] as MultimeterU1232A).ReadValue(wait_for_ack, max_waiting_time.Value);
        }

        /// <summary>
        /// MultimeterReset
        /// </summary>
        /// <param name="device"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static double MultimeterReset(TestDevice device, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            // Reset reports a double; -1 means the slot does not hold this multimeter type.
            if ((Devices[(int)device.TestDeviceType] as MultimeterU1232A) == null) return -1;

            return (Devices[(int)device.TestDeviceType] as MultimeterU1232A).Reset(wait_for_ack, max_waiting_time.Value);
        }
        #endregion


        #region used in Ate_sections
        /// <summary>
        /// Switch_pneumatic_pistons
        /// </summary>
        /// <param name="Pneumatic_piston"></param>
        /// <param name="open"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Switch_pneumatic_pistons(
            AteAPI.PneumaticPistons Pneumatic_piston, 
            bool open, 
            bool wait_for_ack = true,
            int? max_waiting_time = null)
        {
            // Uses the shared Ate_api rather than a Devices slot; a null timeout becomes 2000.
            if (!max_waiting_time.HasValue) max_waiting_time = 2000;
            if (Ate_api == null) return false;
            bool sucsess = Ate_api.Switch_pneumatic_pistons(
                Pneumatic_piston,
                open, 
                wait_for_ack, 
                max_waiting_time.Value);
            // Only a successful switch publishes the ATE's last response.
            if (sucsess)
                Publish(
                    new DeviceResponseEvent(
                        Ate_api.RobotResponse,
                        DeviceType.Ate),
                    false);
            return sucsess;
        }
        /// <summary>
        /// Switch_high_amper_relay
        /// </summary>
        /// <param name="high_amper_relay"></param>
        /// <param name="open"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public static bool Switch_high_amper_relay(
            AteAPI.HighAmperRelays high_amper_relay,
            AteAPI.HighAmperStates open,
            bool wait_for_ack = true,
            int? max_waiting_time = null)
        {
            // Unlike ATE_high_power_relay_control, this method calls the device directly and
            // publishes the response on success.
            if (Ate_api == null) return false;
            // The fixed true and 500 are passed whatever wait_for_ack and max_waiting_time the
            // caller gives.
            bool sucsess = Ate_api.Switch_high_amper_relays(
                high_amper_relay,
                open,
                true,
                500);
            if (sucsess)
                Publish(
                    new DeviceResponseEvent(
                        Ate_api.RobotResponse,
                        DeviceType.Ate),
                    false);
            return sucsess;
        }

        /// <summary>
        /// Switch_output_relay
        /// </summary>
        /// <param name="output_relay"></param>
        /// <param name="open"></param>
        /// <returns></returns>
        public static bool Switch_output_relay(
            AteAPI.OutputRealys output_relay,
            bool open)
        {
            if (Ate_api == null) return false;
            // Uses the two-argument device overload that takes an output relay and a bool.
            bool sucsess = Ate_api.Switch_high_amper_relays(
                output_relay,
                open);
            // On success the ATE's last response is published, as in the other switch methods.
            if (sucsess)
                Publish(
                    new DeviceResponseEvent(
                        Ate_api.RobotResponse,
                        DeviceType.Ate),
                    false);
            return sucsess;
        }
        #endregion
        #endregion
    }
}
