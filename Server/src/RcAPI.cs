/*
 * Supplies the RC robot's fixed display tables (table column headings, zone-area range labels,
 * language codes) through RobotAPI overrides, along with a set of telemetry message-type constants
 * and a constructor that prepares an empty response model. After the base constructor runs,
 * Init_parameters builds each RobotResponse list from the matching enum. For most lists, an
 * entry's position equals its numeric id, with blank-named placeholders filling the values an enum
 * skips. It also replaces static name-to-id lookup tables in GlobalVariables, so each new instance
 * overwrites whatever an earlier one built.
 */
using Infra;
using Infra.General_Classes;
using Infra.RobotObjects;
using Infra.Testing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    /// <summary>
    /// Define API parameters
    /// </summary>
    public partial class RcAPI : RobotAPI
    {
        /// <summary>
        /// Returns the same private array on every read, so a caller that edits an element changes
        /// the headings for every later caller of this instance.
        /// </summary>
        public override string[] Lawn_options_table_columns => lawn_options_table_columns;

        /// <summary>
        /// Eleven headings, in the order the columns are expected to appear in the lawn options
        /// table.
        /// </summary>
        private string[] lawn_options_table_columns =
        {
            "Zone name", "Active/ Inactive", "Area", "Mowing houres",
            "Mowing frequency", "Base Station", "Near wire follow",
            "Near Wire Distance Max", "Near Wire Distance Min",
            "Islands", "Edge enable"
        };

        /// <summary>
        /// Position in this array and in Zone_area_name_in_feet goes together: both hold 38 labels,
        /// so index 1 is "0-50" here and "0-500" there.
        /// </summary>
        public override string[] Zone_area_name_in_meters => zone_area_name_in_meters;

        /// <summary>
        /// Index 0 is "None". Bands are 50 wide up to 500, then 100 wide up to 1400, then 200 wide
        /// up to 5000. Adding or removing a label shifts every later index, so the feet array must
        /// be changed in step.
        /// </summary>
        private string[] zone_area_name_in_meters =
        {
            "None","0-50","50-100", "100-150", "150-200", "200-250", "250-300", "300-350", "350-400",
            "400-450", "450-500", "500-600", "600-700", "700-800", "800-900", "900-1000", "1000-1100",
            "1100-1200", "1200-1300", "1300-1400", "1400-1600", "1600-1800", "1800-2000", "2000-2200",
            "2200-2400", "2400-2600", "2600-2800", "2800-3000", "3000-3200", "3200-3400", "3400-3600",
            "3600-3800", "3800-4000", "4000-4200", "4200-4400", "4400-4600", "4600-4800", "4800-5000"

        };

        public override string[] Zone_area_name_in_feet => zone_area_name_in_feet;

        /// <summary>
        /// The feet labels are not the metre bounds multiplied by a fixed factor; each band is a
        /// separate label kept at the same index as its metre counterpart.
        /// </summary>
        private string[] zone_area_name_in_feet =
        {
            "None","0-500","500-1000", "1000-1500", "1500-2100", "2100-2700", "2700-3200", "3200-3700", "3700-4300",
            "4300-4800", "4800-5500", "5500-6500", "6500-7500", "7500-8500", "8500-9500", "9500-10500", "10500-12000",
            "12000-13000", "13000-14000", "14000-15000", "15000-18000", "18000-20000", "20000-22000", "22000-24000",
            "24000-26000", "26000-28000", "28000-30000", "30000-32000", "32000-34000", "34000-36000", "36000-38000",
            "38000-40000", "40000-42000", "42000-44000", "44000-46000", "46000-48000", "48000-50000", "50000-52000"
        };

        /// <summary>
        /// Exposes the two-entry language list, so valid indexes are 0 and 1.
        /// </summary>
        public override string[] Language_name => language_name;    
 

        private string[] language_name =
        {
            "US","EU"      
        };

        /// <summary>
        /// Eight headings for the operation events log table, with the row index as the first
        /// column.
        /// </summary>
        public override string[] Operation_events_log_table_columns => operation_events_log_table_columns;

        private string[] operation_events_log_table_columns =
        {
            "Index", "Operation date", "Operation day count","Operation time",
            "Operation stop Reason", "Operation stop Count", "Operation type",
            "Operation zone"
        };

        /// <summary>
        /// Seven headings for the battery run-time log table; as with the other tables, the array
        /// itself is shared, not a copy.
        /// </summary>
        public override string[] Battery_run_time_log_table_columns => battery_run_time_log_table_columns;

        private string[] battery_run_time_log_table_columns =
        {
            "Index", "Date", "Day count", "Time", "Battery voltage",
            "Battery capacity", "Operation time"
        };



        /// <summary>
        /// Static, so one list is shared by every RcAPI instance; nothing in this constructor or in
        /// Init_parameters assigns it.
        /// </summary>
        public static List<GlobalVariables.ApiMessageCommandType> ApiMessages;

        /// <summary>
        /// The values ascend without repeats, but the steps between neighbours differ (0x11 to 0x13
        /// is 2, 0x30 to 0x34 is 4). Check the spacing before inserting a new value. Within this
        /// file, only the vertical tilt-angle constant is read, in Init_parameters.
        /// </summary>
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_FRONT_WHEEL_DROPOFF_STATE = 0x04;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_FRONT_WHEEL_DROPOFF_READING = 0x05;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_REMOTE_CONTROL_BUTTONS = 0x06;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_ROBOT_BUTTONS = 0x0A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION = 0x0B;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID = 0x0C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID = 0x0E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM = 0x0F;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM = 0x10;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT = 0x11;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_CURRENT = 0x13;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_SPEED = 0x15;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED = 0x16;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT = 0x17;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOW_PWM = 0x18;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOW_SPEED = 0x19;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOW_CURRENT = 0x1B;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOW_TEMPERATURE = 0x1D;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT = 0x1E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_X = 0x1F;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Y = 0x21;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Z = 0x23;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_STATE = 0x25;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_AMPLITUDE = 0x26;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_AMPLITUDE = 0x27;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN = 0x28;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_SIGNAL_DETECT = 0x29;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT = 0x2A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT = 0x2C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION = 0x2E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE = 0x30;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_LEFT_TICKS = 0x34;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_RIGHT_TICKS = 0x38;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_HUMIDITY_READING = 0x3C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_FRONT_WHEEL_ODO_TICKS = 0x3D;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY_MAX = 0x41;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_VOLT = 0x42;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_VOLT = 0x44;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT = 0x46;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_3_VOLT = 0x48;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_VOLT = 0x4A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_5_VOLT = 0x4C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_6_VOLT = 0x4E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_VOLT = 0x50;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_VOLT = 0x52;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_TEMPERATURE = 0x54;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY = 0x55;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CURRENT = 0x57;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_STATE = 0x5B;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_CHARGE_VOLT = 0x5C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_CHARGE_CURRENT = 0x5E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_CHARGE_PWM = 0x60;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_CHARGE_STAGE = 0x61;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_CHARGE_SOURCE = 0x62;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_TILT_STATE = 0x63;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL = 0x64;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_HORIZONTAL = 0x66;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SLOPE_STATE = 0x68;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SYSTEM_SWITCH_STATE = 0x69;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MAINBOARD_TEMPERATURE = 0x6A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BUMPER_STATE = 0x6B;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOTORS_DIRECTION = 0x6C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SYSTEM_SWITCH_VOLTAGE = 0x6D;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SYSTEM_TIME = 0x6F;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_RELATIVE_AMPLITUDE = 0x70;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_RELATIVE_AMPLITUDE = 0x71;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MOW_ODOMETER_TICKS = 0x72;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CURRENT_CHARGE = 0x76;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_CHARGE_BATTERY_CELL_VOLT_BALANCE = 0x78;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_TEST_ID = 0x79;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE = 0x7A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE = 0x7E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE = 0x82;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE = 0x84;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE = 0x86;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE = 0x88;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_PHASE_SHIFT = 0x8A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT = 0x8C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_SENSOR_GAIN = 0x8E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN = 0x90;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_ABSOLUTE_VOLT = 0x92;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_ABSOLUTE_VOLT = 0x94;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_3_ABSOLUTE_VOLT = 0x96;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_ABSOLUTE_VOLT = 0x98;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_5_ABSOLUTE_VOLT = 0x9A;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_6_ABSOLUTE_VOLT = 0x9C;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_7_ABSOLUTE_VOLT = 0x9E;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_8_ABSOLUTE_VOLT = 0xA0;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_DATA_SIZE = 0xA2;
        private const Int32 API_MSG_TYPE_RC_TELEMETRY_MSG_SIZE = 0xA4;

        /// <summary>
        /// Passes DeviceType.Robot and RobotType.RC to the base, so callers only choose the
        /// connection and an optional COM port name.
        /// </summary>
        public RcAPI(ConnectionType connection_type, string com_port = null) :
            base(connection_type, DeviceType.Robot, RobotType.RC, com_port)
        {
            // Runs after the base constructor has finished, so anything the base set in
            // RobotResponse is replaced by the new object created here.
            Init_parameters();
        }
        /// <summary>
        /// Each loop recomputes the largest enum value in its condition and runs from 0 up to it,
        /// so negative enum values are never visited. Max throws if an enum has no values.
        /// </summary>
        private void Init_parameters()
        {
            // A fresh response object, so every list below starts empty regardless of earlier
            // state.
            RobotResponse = new RobotResponse();

            /*Eeprom parameters */
            RobotResponse.EepromParameter.Values =
                new List<RobotResponse.EEpromResponse.EEpromParameter>();
            // One entry per integer from 0 to the largest EepromParameterId value, so list index
            // equals parameter id.
            for (int i = 0;
                i <= Enumerable.Cast<int>(Enum.GetValues(typeof(EepromParameterId))).Max();
                i++)
            {
                
                // Gaps get a placeholder with an empty name. Example: if only 0, 1 and 3 were
                // defined, the list would hold four entries, and entry 2 would be unnamed.
                if (Enum.IsDefined(typeof(EepromParameterId), i))
                    RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(i, ((EepromParameterId)i).ToString()));
                else
                    RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(i, ""));

                    

            }

            /*Analog data parameters */

            /* update analog_data_dictionary */
            RobotResponse.A2D.Values =
                new List<IDNameValue>();

            // Replaces the static dictionary outright, discarding any mapping built by an earlier
            // instance.
            GlobalVariables.Analog_data_dictionary = new Dictionary<string, int>();
            // Same gap-filling scheme as the EEPROM list: positions in A2D.Values match A2dIndex
            // values.
            for (int i = 0; i <= Enumerable.Cast<int>(Enum.GetValues(typeof(A2dIndex))).Max(); i++)
            {
                // Only defined values go into the name-to-id dictionary, so placeholder slots
                // cannot be looked up by name. Each integer is visited once, so Add never meets a
                // duplicate key.
                if(Enum.IsDefined(typeof(A2dIndex), i))
                {
                    RobotResponse.A2D.Values.Add(new IDNameValue(i
                       , ((A2dIndex)i).ToString()));
                    GlobalVariables.Analog_data_dictionary.Add(((A2dIndex)i).ToString(), i);
                }
                else
                {
                    RobotResponse.A2D.Values.Add(new IDNameValue(i
                       , ""));
                }
            }

            /*Telemetry parameters */
            RobotResponse.Telemetry.Values =
                new List<IDNameValue>();

            // Replaced on every construction, like the analog dictionary above.
            GlobalVariables.Telemetry_data_dictionary = new Dictionary<string, int>();
            for (int i = 0; i <= Enumerable.Cast<int>(Enum.GetValues(typeof(TelemetryIndex))).Max(); i++)
            {

                 
                // Defined indexes get both a named list entry and a dictionary key. Undefined ones
                // get only an unnamed list slot, which keeps Telemetry.Values positions equal to
                // TelemetryIndex values.
                if (Enum.IsDefined(typeof(TelemetryIndex), i))
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(i
                   , ((TelemetryIndex)i).ToString()));
                    GlobalVariables.Telemetry_data_dictionary.Add(((TelemetryIndex)i).ToString(), i);

                }
                else
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(i
                   , ""));
                }
            }

            /*Bit Test parameters */
            RobotResponse.BIT.Values =
                new List<BIT>();
            // Unlike the other lists, gaps are not filled here.
            for (var i = 0;
                i <= Enumerable.Cast<int>(Enum.GetValues(typeof(BitNormalType))).Max();
                i++)
            {
                // One BIT is added per defined value only, so position equals enum value only when
                // BitNormalType has no gaps. With values 0, 1 and 3, the entry for 3 would sit at
                // position 2.
                if (Enum.IsDefined(typeof(BitNormalType), i))
                    RobotResponse.BIT.Values.Add(new BIT());

            }
            /* Miscellaneous parameters */
            RobotResponse.Miscellaneous.Types =
               new List<RobotResponse.MiscellaneousResponse.MiscellaneousParameter>();

            // Every slot from 0 to the largest MiscellaneousType value gets an entry, whether or
            // not the value is defined.
            for (int i = 0; i <= Enumerable.Cast<int>(Enum.GetValues(typeof(MiscellaneousType))).Max(); i++)
            {
                // Each entry is built with API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL, which is
                // 0x64 (100), as its constructor argument.
                RobotResponse.Miscellaneous.Types.Add(new RobotResponse.MiscellaneousResponse.MiscellaneousParameter(API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL));
                // Last() picks the entry just added, so Type ends up equal to that entry's
                // position in the list.
                RobotResponse.Miscellaneous.Types.Last().Type = i;
 
            }
            /*Special Information parameters */
            RobotResponse.SpecialInformation.Types =
                new List<RobotResponse.SpecialInformationResponse.SpecialInformationParameter>();

            // The count is the constant itself: exactly 100 entries (0x64), each constructed with
            // that same 100. No enum governs this list.
            for (int i = 0; i < API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL; i++)
            {
                RobotResponse.SpecialInformation.Types.Add(new RobotResponse.SpecialInformationResponse.SpecialInformationParameter(API_MSG_TYPE_RC_TELEMETRY_TILT_ANGLE_VERTICAL));

            }
            /* EepromString parameters */
            RobotResponse.EepromString.Values =
             new List<IDNameStringValue>();

            // Maps each defined EepromStringId name to its id. It is rebuilt on every
            // construction.
            GlobalVariables.Eeprom_string_dictionary = new Dictionary<string, int>();
            for (int i = 0; i <= Enumerable.Cast<int>(Enum.GetValues(typeof(EepromStringId))).Max(); i++)
            {
                // Defined ids get their enum name and an empty string value, so every string slot
                // starts empty either way.
                if (Enum.IsDefined(typeof(EepromStringId), i))
                {
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(i
                   , ((EepromStringId)i).ToString(), ""));

                    GlobalVariables.Eeprom_string_dictionary.Add(((EepromStringId)i).ToString(), i);
                }
                else
                {
                    // Placeholder with both name and value empty, keeping positions equal to
                    // EepromStringId values.
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(i
                   , "", ""));
                }
            }
            /*Robot Configuration parameters */
            RobotResponse.RobotConfiguration.Values =
                 new List<IDNameValue>();
            // Configuration list built with the same gap-filling scheme, but no name dictionary is
            // made for it.
            for (int i = 0;
                i <= Enumerable.Cast<int>(Enum.GetValues(typeof(RobotConfigurationParameters))).Max();
                i++)
            {

                // Defined values carry their enum name; other slots are unnamed. Index equals
                // RobotConfigurationParameters value in both cases.
                if (Enum.IsDefined(typeof(RobotConfigurationParameters), i))
                {
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(i
                   , ((RobotConfigurationParameters)i).ToString()));
                }
                else
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(i
                   , ""));
            }


            // Despite its name, this is a list, replaced on each construction.
            GlobalVariables.User_settings_dictionary = new List<UserSettingType>();

            // The loop variable is typed EepromParameterId, so each UserSettingEepromNames value
            // is converted to that enum by number. The Cast<int> at the start of the EEPROM loop
            // shows EepromParameterId is int-backed, so GetHashCode returns the numeric value used
            // as the id. ToString gives the EepromParameterId name for that number, or the digits
            // themselves when EepromParameterId defines no such value. Every setting starts at 0.
            foreach (EepromParameterId d in Enum.GetValues(typeof(UserSettingEepromNames)))
                GlobalVariables.User_settings_dictionary.Add(new UserSettingType(d.GetHashCode(), d.ToString(), 0));


        }
    }
}
