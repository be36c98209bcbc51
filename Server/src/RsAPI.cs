/*
 * Adapts the general RobotAPI to the RS robot type. It holds the fixed text tables the user
 * interface shows: stop reasons, table column headers, zone area ranges in meters and feet, and
 * language names. Each table is served through a property that overrides the base class. The
 * constructor passes the connection settings to the base class with RS as the robot type, then
 * calls Init_parameters. Init_parameters builds the RobotResponse lists from enums so each entry's
 * list position can be found by its enum value. It also rebuilds static name-to-index dictionaries
 * in GlobalVariables that any code reading them will share.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Infra.RobotObjects;
using Infra.General_Classes;
using Infra.Testing;
using Infra;
using System.Data.SqlClient;
using Newtonsoft.Json;
using log4net;

namespace Server
{
    //===========================================================================================
    public partial class RsAPI : RobotAPI
    {
        //===========================================================================================
        public string[] Operation_stop_reason_type_name
        {
            // Returns the field's own array, not a copy, so a caller that writes to an element
            // changes the table that every later reader of this instance sees.
            get { return operation_stop_reason_type_name; }
        }

        //===========================================================================================
        public override string[] Lawn_options_table_columns
        {
            // Returns the field's array reference directly; changing an element through it changes
            // this instance's column headers.
            get { return lawn_options_table_columns; }
        }

        //===========================================================================================
        public override string[] Operation_events_log_table_columns
        {
            // Returns the field's array reference directly, in the same order the headers are
            // declared below.
            get { return operation_events_log_table_columns; }
        }

        //===========================================================================================
        public override string[] Battery_run_time_log_table_columns
        {
            // Returns the field's array reference directly; the header order is the order of the
            // field's initializer.
            get { return battery_run_time_log_table_columns; }
        }

        //===========================================================================================
        public override string[] Zone_area_name_in_meters
        {
            // Returns the meter labels; this array and the feet labels are the same length, so one
            // index selects a label in either unit.
            get { return zone_area_name_in_meters; }
        }

        //===========================================================================================
        public override string[] Zone_area_name_in_feet
        {
            // Returns the feet labels; see the meter labels for how the two arrays line up by
            // index.
            get { return zone_area_name_in_feet; }
        }

        //===========================================================================================
        public override string[] Language_name
        {
            // Returns the field's array reference directly; the language order is the initializer
            // order.
            get { return language_name; }
        }

        /// <summary>
        /// Six stop-reason labels that are looked up by position. Index 0 is "None", index 1 is "No
        /// Start" and index 5 is "Charge Problem".
        /// </summary>
        string[] operation_stop_reason_type_name = { "None",
                                                         "No Start",
                                                         "Operation Stop",
                                                         "Operation Halt",
                                                         "Go To DS",
                                                         "Charge Problem"};

        /// <summary>
        /// Nine column headers for the lawn options table, in display order. The text is returned
        /// exactly as written here.
        /// </summary>
        string[] lawn_options_table_columns = { "Zone name",
                                                    "Active/ Inactive",
                                                    "Area",
                                                    "Mowing houres",
                                                    "Mowing frequency",
                                                    "Base Station",
                                                    "Near wire follow",
                                                    "Near Wire Distance",
                                                    "Islands"};

        /// <summary>
        /// Seven column headers for the operation events log, starting with "Index" and ending with
        /// "Operation zone".
        /// </summary>
        string[] operation_events_log_table_columns = { "Index",
                                                            "Operation Date",                                                                                                             
                                                            "Operation Time",
                                                            "Operation Stop Reason",
                                                            "Operation Stop Count",
                                                            "Operation type",
                                                            "Operation zone" };

        /// <summary>
        /// Six column headers for the battery run time log, starting with "Index" and ending with
        /// "Operation Time".
        /// </summary>
        string[] battery_run_time_log_table_columns = { "Index",
                                                            "Date",                                                                                                             
                                                            "Time",
                                                            "Battery Voltage",
                                                            "Battery capacity",
                                                            "Operation Time" };

        /// <summary>
        /// 38 labels: "None" at index 0, then ranges that widen as they go. Steps are 50 up to 500
        /// (index 11 is "450-500"), then 100 up to 1400, then 200 up to 5000 (index 37 is
        /// "4800-5000"). Each range ends where the next begins.
        /// </summary>
        string[] zone_area_name_in_meters = { "None",
                                              "0-50",
                                              "50-100",
                                              "100-150",
                                              "150-200",
                                              "200-250",
                                              "250-300",
                                              "300-350",
                                              "350-400",
                                              "400-450",
                                              "450-500",
                                              "500-600",
                                              "600-700",
                                              "700-800",
                                              "800-900",
                                              "900-1000",
                                              "1000-1100",
                                              "1100-1200",
                                              "1200-1300",
                                              "1300-1400",
                                              "1400-1600",
                                              "1600-1800",
                                              "1800-2000",
                                              "2000-2200",
                                              "2200-2400",
                                              "2400-2600",
                                              "2600-2800",
                                              "2800-3000",
                                              "3000-3200",
                                              "3200-3400",
                                              "3400-3600",
                                              "3600-3800",
                                              "3800-4000",
                                              "4000-4200",
                                              "4200-4400",
                                              "4400-4600",
                                              "4600-4800",
                                              "4800-5000"};

        /// <summary>
        /// Also 38 labels, so each index matches an entry in the meter table. For example, index 11
        /// is "4800-5500" here and "450-500" there. The step widths are not uniform: they run 500,
        /// 600, 500, 600, 500, 700, then 1000, then 1500 at index 16, then 1000 and 2000, with a
        /// 3000 step at index 20.
        /// </summary>
        string[] zone_area_name_in_feet = { "None",
                                            "0-500",
                                              "500-1000",
                                              "1000-1500",
                                              "1500-2100",
                                              "2100-2700",
                                              "2700-3200",
                                              "3200-3700",
                                              "3700-4300",
                                              "4300-4800",
                                              "4800-5500",
                                              "5500-6500",
                                              "6500-7500",
                                              "7500-8500",
                                              "8500-9500",
                                              "9500-10500",
                                              "10500-12000",
                                              "12000-13000",
                                              "13000-14000",
                                              "14000-15000",
                                              "15000-18000",
                                              "18000-20000",
                                              "20000-22000",
                                              "22000-24000",
                                              "24000-26000",
                                              "26000-28000",
                                              "28000-30000",
                                              "30000-32000",
                                              "32000-34000",
                                              "34000-36000",
                                              "36000-38000",
                                              "38000-40000",
                                              "40000-42000",
                                              "42000-44000",
                                              "44000-46000",
                                              "46000-48000",
                                              "48000-50000",
                                              "50000-52000"};

        /// <summary>
        /// Fourteen language names in alphabetical order. English has two entries, EU and US, at
        /// indices 3 and 4.
        /// </summary>
        string[] language_name = { "Czech",
                                            "Danish",
                                            "Dutch",
                                            "English-EU",
                                            "English-US",
                                            "Finnish",
                                            "French",
                                            "German",
                                            "Italian",
                                            "Norwegian",
                                            "Polish",
                                            "Russian",
                                            "Spanish",
                                            "Swedish" };

        /// <summary>
        /// Static, so one list is shared by every RsAPI instance. It has no initializer, so it
        /// stays null until some code assigns it.
        /// </summary>
        public static List<GlobalVariables.ApiMessageCommandType> ApiMessages;

        //=============================================================================
        private const int API_MSG_TYPE_RS_TELEMETRY_BUMPER_STATE = 4;
        /// <summary>
        /// These numbers rise strictly through the group. The distance to the next one is 1, 2 or
        /// 4; for example DRIVE_LEFT_CURRENT is 20 and DRIVE_RIGHT_CURRENT is 22.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_BUMPER_LEFT_READING = 5;
        private const int API_MSG_TYPE_RS_TELEMETRY_BUMPER_RIGHT_READING = 6;
        private const int API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_DROPOFF_STATE = 7;
        private const int API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_DROPOFF_READING = 8;
        private const int API_MSG_TYPE_RS_TELEMETRY_REMOTE_CONTROL_BUTTONS = 9;
        private const int API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS = 13;
        private const int API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION = 14;
        private const int API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID = 15;
        private const int API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID = 17;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM = 18;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_PWM = 19;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT = 20;
        /// <summary>
        /// DRIVE_RIGHT_CURRENT at 22 leaves a gap of 2 before DRIVE_LEFT_SPEED at 24; keep that
        /// spacing if a neighbour is renumbered.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_CURRENT = 22;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_SPEED = 24;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_SPEED = 25;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_OVERCURRENT = 26;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_PWM = 27;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_PWM = 28;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_SPEED = 29;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_SPEED = 31;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_CURRENT = 33;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_CURRENT = 35;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_TEMPERATURE = 37;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_TEMPERATURE = 38;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT = 39;
        private const int API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_X = 40;
        private const int API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Y = 42;
        private const int API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Z = 44;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_STATE = 46;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_AMPLITUDE = 47;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_AMPLITUDE = 48;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_GAIN = 49;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_SIGNAL_DETECT = 50;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT = 51;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT = 53;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION = 55;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE = 57;
        /// <summary>
        /// From here the odometer tick values step by 4 (61, 65, 69), wider than the 1 or 2 used by
        /// most neighbours.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_LEFT_TICKS = 61;
        private const int API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_RIGHT_TICKS = 65;
        private const int API_MSG_TYPE_RS_TELEMETRY_HUMIDITY_READING = 69;
        private const int API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS = 70;
        private const int API_MSG_TYPE_RS_TELEMETRY_HANDLE_STATE = 74;
        private const int API_MSG_TYPE_RS_TELEMETRY_HANDLE_READING = 75;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY_MAX = 76;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_VOLT = 77;
        /// <summary>
        /// The eight cell voltage values step by 2, from 79 to 93, before BATTERY_TEMPERATURE at
        /// 95.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_1_VOLT = 79;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_2_VOLT = 81;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_3_VOLT = 83;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_4_VOLT = 85;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_5_VOLT = 87;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_6_VOLT = 89;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_7_VOLT = 91;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_8_VOLT = 93;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_TEMPERATURE = 95;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY = 96;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CURRENT = 98;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_STATE = 102;
        private const int API_MSG_TYPE_RS_TELEMETRY_CHARGE_VOLT = 103;
        private const int API_MSG_TYPE_RS_TELEMETRY_CHARGE_CURRENT = 105;
        private const int API_MSG_TYPE_RS_TELEMETRY_CHARGE_PWM = 107;
        private const int API_MSG_TYPE_RS_TELEMETRY_CHARGE_STAGE = 108;
        private const int API_MSG_TYPE_RS_TELEMETRY_CHARGE_SOURCE = 109;
        private const int API_MSG_TYPE_RS_TELEMETRY_TILT_STATE = 110;
        private const int API_MSG_TYPE_RS_TELEMETRY_TILT_ANGLE_VERTICAL = 111;
        private const int API_MSG_TYPE_RS_TELEMETRY_TILT_ANGLE_HORIZONTAL = 113;
        private const int API_MSG_TYPE_RS_TELEMETRY_SLOPE_STATE = 115;
        private const int API_MSG_TYPE_RS_TELEMETRY_SYSTEM_SWITCH_STATE = 116;
        private const int API_MSG_TYPE_RS_TELEMETRY_MAINBOARD_TEMPERATURE = 117;
        private const int API_MSG_TYPE_RS_TELEMETRY_IR_SENSORS = 118;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOTORS_DIRECTION = 119;
        private const int API_MSG_TYPE_RS_TELEMETRY_SYSTEM_SWITCH_VOLTAGE = 120;
        private const int API_MSG_TYPE_RS_TELEMETRY_SYSTEM_TIME = 122;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_RELATIVE_AMPLITUDE = 123;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_RELATIVE_AMPLITUDE = 124;
        /// <summary>
        /// The mow odometer tick values step by 4 (125, 129, 133), like the drive odometer ticks.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_ODOMETER_TICKS = 125;
        private const int API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_ODOMETER_TICKS = 129;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CAPACITY_CHARGE = 133;
        private const int API_MSG_TYPE_RS_TELEMETRY_CHARGE_BATTERY_CELL_VOLT_BALANCE = 135;
        private const int API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_TEST_ID = 136;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE = 137;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE = 141;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE = 145;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE = 147;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE = 149;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE = 151;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_PHASE_SHIFT = 153;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT = 155;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_SENSOR_GAIN = 157;
        private const int API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN = 159;
        /// <summary>
        /// The absolute cell voltage values step by 2, from 161 to 175.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_1_ABSOLUTE_VOLT = 161;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT = 163;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_3_ABSOLUTE_VOLT = 165;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_4_ABSOLUTE_VOLT = 167;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_5_ABSOLUTE_VOLT = 169;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_6_ABSOLUTE_VOLT = 171;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_7_ABSOLUTE_VOLT = 173;
        private const int API_MSG_TYPE_RS_TELEMETRY_BATTERY_CELL_8_ABSOLUTE_VOLT = 175;
        private const int API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_HORIZONTAL_RAW = 177;
        private const int API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_VERTICAL_RAW = 179;
        /// <summary>
        /// DATA_SIZE is 181 and MSG_SIZE is 183, both larger than every other value in the group.
        /// </summary>
        private const int API_MSG_TYPE_RS_TELEMETRY_DATA_SIZE = 181;
        private const int API_MSG_TYPE_RS_TELEMETRY_MSG_SIZE = 183;

        //===========================================================================================
        public RsAPI(Infra.ConnectionType connection_type, string com_port = null)
            : base(connection_type, DeviceType.Robot, RobotType.RS, com_port)
        {
            // Runs after the base constructor has finished, so base state set up from the
            // connection type, device type, robot type and COM port already exists when the
            // response lists are built.
            Init_parameters();
        }

        //===========================================================================================
        void Init_parameters()
        {                              
            // A fresh RobotResponse replaces any earlier one, and each of its lists is assigned
            // below. Code that kept a reference to an older response will not see the new lists.
            RobotResponse = new RobotResponse();
            RobotResponse.EepromParameter.Values = new List<RobotResponse.EEpromResponse.EEpromParameter>();

            // The loop runs from 0 up to and including the largest enum value, and fills each gap
            // with an entry whose name is empty. This keeps list position equal to parameter id:
            // if only 0, 1 and 3 were defined, there would be four entries and entry 2 would have
            // the name "". Max needs at least one enum member, and negative values are never
            // reached because the loop starts at 0.
            for (int idx = 0; idx <= Enum.GetValues(typeof(EepromParameterId)).Cast<int>().Max(); ++idx)
            {
                if (Enum.IsDefined(typeof(EepromParameterId), idx) == true) // EepromParameterId
                    RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(idx, ((EepromParameterId)idx).ToString()));
                else
                    RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(idx, ""));
            }

            // The A2D list uses the same gap-filling rule as the EEPROM parameters, so the
            // position of an entry equals its A2dIndex value.
            RobotResponse.A2D.Values = new List<IDNameValue>();

            // The shared static dictionary is replaced on every call. A second RsAPI therefore
            // discards whatever the first one put here.
            GlobalVariables.Analog_data_dictionary = new Dictionary<string, int>();

            for (int idx = 0; idx <= Enum.GetValues(typeof(A2dIndex)).Cast<int>().Max(); ++idx)
            {
                if (Enum.IsDefined(typeof(A2dIndex), idx) == true) // A2dIndex
                {
                    // Each defined value adds a named entry at its own position. Undefined
                    // positions get the empty-name entry in the else branch.
                    RobotResponse.A2D.Values.Add(new IDNameValue(idx, ((A2dIndex)idx).ToString()));

                    // Maps each A2dIndex name to its number, so code holding only a name can find
                    // the matching position in the A2D list.
                    if (!(GlobalVariables.Analog_data_dictionary.ContainsKey(((A2dIndex)idx).ToString())))
                        GlobalVariables.Analog_data_dictionary.Add(((A2dIndex)idx).ToString(), idx);
                }
                else
                {
                    RobotResponse.A2D.Values.Add(new IDNameValue(idx, ""));
                }
            }

            // The telemetry list is built the same way as the A2D list: one entry per number from
            // 0 to the largest TelemetryIndex, with "" for undefined numbers.
            RobotResponse.Telemetry.Values = new List<IDNameValue>();

            // A new shared name-to-index dictionary replaces the previous one each time this runs.
            GlobalVariables.Telemetry_data_dictionary = new Dictionary<string, int>();

            for (int idx = 0; idx <= Enum.GetValues(typeof(TelemetryIndex)).Cast<int>().Max(); ++idx)
            {
                if (Enum.IsDefined(typeof(TelemetryIndex), idx) == true) // TelemetryIndex
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(idx, ((TelemetryIndex)idx).ToString()));

                    // Keys are TelemetryIndex names and values are their numbers, matching the
                    // list positions set up just above.
                    if (!(GlobalVariables.Telemetry_data_dictionary.ContainsKey(((TelemetryIndex)idx).ToString())))
                        GlobalVariables.Telemetry_data_dictionary.Add(((TelemetryIndex)idx).ToString(), idx);
                }
                else
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(idx, ""));
                }
            }

            // Unlike the other lists, undefined values add nothing here. The list length is the
            // number of defined BitNormalType values from 0 to the largest one. With gaps,
            // position and enum value differ: if 0, 2 and 3 were defined, value 2 would sit at
            // position 1.
            RobotResponse.BIT.Values = new List<BIT>();

            for (int idx = 0; idx <= Enum.GetValues(typeof(BitNormalType)).Cast<int>().Max(); ++idx)
            {
                if (Enum.IsDefined(typeof(BitNormalType), idx) == true) // BitNormalType
                    RobotResponse.BIT.Values.Add(new BIT());
            }
            
            RobotResponse.Miscellaneous.Types = new List<RobotResponse.MiscellaneousResponse.MiscellaneousParameter>();

            // Every number from 0 to the largest MiscellaneousType value gets an entry, whether or
            // not the enum defines it. Each entry is built with the argument 100.
            for (int idx = 0; idx <= Enum.GetValues(typeof(MiscellaneousType)).Cast<int>().Max(); ++idx)
            {
                RobotResponse.Miscellaneous.Types.Add(new RobotResponse.MiscellaneousResponse.MiscellaneousParameter(100));
                // The Type is set on the entry just added, so each entry's Type equals its
                // position in the list.
                RobotResponse.Miscellaneous.Types.Last().Type = idx;
            }
            
            RobotResponse.SpecialInformation.Types = new List<RobotResponse.SpecialInformationResponse.SpecialInformationParameter>();

            // A fixed count of 100 entries, each built with the argument 100. This count does not
            // come from any enum, unlike the other lists here.
            for (int idx = 0; idx < 100; ++idx)
            {
                RobotResponse.SpecialInformation.Types.Add(new RobotResponse.SpecialInformationResponse.SpecialInformationParameter(100));
            }

            // EEPROM string entries start with an empty string value. Positions again equal
            // EepromStringId values, with "" names in the gaps.
            RobotResponse.EepromString.Values = new List<IDNameStringValue>();

            // The shared dictionary is rebuilt here, so only names from the current enum are
            // present afterwards.
            GlobalVariables.Eeprom_string_dictionary = new Dictionary<string, int>();

            for (int idx = 0; idx <= Enum.GetValues(typeof(EepromStringId)).Cast<int>().Max(); ++idx)
            {
                if (Enum.IsDefined(typeof(EepromStringId), idx) == true) // EepromStringId
                {
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(idx, ((EepromStringId)idx).ToString(), ""));

                    // Records name to number for each defined EepromStringId, for lookup by name
                    // in the list built alongside.
                    if (!(GlobalVariables.Eeprom_string_dictionary.ContainsKey(((EepromStringId)idx).ToString())))
                        GlobalVariables.Eeprom_string_dictionary.Add(((EepromStringId)idx).ToString(), idx);
                }
                else
                {
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(idx, "", ""));
                }
            }

            // Built from the base class's RobotConfigurationParameters enum with the same
            // gap-filling rule. Unlike the A2D, telemetry and EEPROM string lists, no name
            // dictionary is made for it.
            RobotResponse.RobotConfiguration.Values = new List<IDNameValue>();

            for (int idx = 0; idx <= Enum.GetValues(typeof(RobotAPI.RobotConfigurationParameters)).Cast<int>().Max(); ++idx)
            {
                if (Enum.IsDefined(typeof(RobotAPI.RobotConfigurationParameters), idx) == true)
                {
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(idx, ((RobotAPI.RobotConfigurationParameters)idx).ToString()));
                }
                else
                {
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(idx, ""));
                }
            }

            // Despite its name this is a list, rebuilt from scratch on every call.
            GlobalVariables.User_settings_dictionary = new List<UserSettingType>();

            // The loop reads the values of UserSettingEepromNames, but its variable is typed
            // EepromParameterId, so each value is converted to that enum. ToString therefore gives
            // the EepromParameterId name for the number, or the number itself if EepromParameterId
            // defines no name for it.
            foreach(EepromParameterId instance in Enum.GetValues(typeof(UserSettingEepromNames)))
            {
                // For an int-based enum, GetHashCode returns the numeric value, so the first
                // argument is the setting's number. Each setting starts with the value 0.
                GlobalVariables.User_settings_dictionary.Add(new UserSettingType(instance.GetHashCode(), instance.ToString(), 0));
            }
        }
    }
}
