/*
 * Defines the RT-robot part of RtAPI, a RobotAPI subclass. It holds a chain of constant indexes
 * into the RT telemetry message, the column headers of two log tables, and setup that shapes
 * RobotResponse and several shared lookup tables from enums. The constructor passes fixed device
 * and robot types to the base class, then calls Init_parameters. Init_parameters allocates each
 * RobotResponse list so that an entry's position matches its enum value, with empty names filling
 * the gaps. It also replaces the static dictionaries on GlobalVariables, so each new RtAPI
 * instance overwrites what an earlier one built.
 */
using Infra;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class RtAPI : RobotAPI
    {
        #region parameters indexes
        /// <summary>
        /// Each index below is the one before it plus a step of 1, 2 or 4, so the chain climbs from
        /// 4: LIFT_STATE is 4, LIFT_READING 5, REMOTE_CONTROL_BUTTONS 6 and ROBOT_BUTTONS 10.
        /// Changing one step shifts every later index, so inserting or resizing a field here moves
        /// all the fields after it.
        /// </summary>
        private const int API_MSG_TYPE_RT_TELEMETRY_LIFT_STATE = 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_LIFT_READING = API_MSG_TYPE_RT_TELEMETRY_LIFT_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_REMOTE_CONTROL_BUTTONS = API_MSG_TYPE_RT_TELEMETRY_LIFT_READING + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_ROBOT_BUTTONS = API_MSG_TYPE_RT_TELEMETRY_REMOTE_CONTROL_BUTTONS + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_CONFIGURATION = API_MSG_TYPE_RT_TELEMETRY_ROBOT_BUTTONS + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID = API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_CONFIGURATION + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_HARDWARE_VERSION_ID = API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_PWM = API_MSG_TYPE_RT_TELEMETRY_HARDWARE_VERSION_ID + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_PWM = API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_PWM + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_CURRENT = API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_PWM + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_CURRENT = API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_CURRENT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_SPEED = API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_CURRENT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_SPEED = API_MSG_TYPE_RT_TELEMETRY_DRIVE_LEFT_SPEED + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_OVERCURRENT = API_MSG_TYPE_RT_TELEMETRY_DRIVE_RIGHT_SPEED + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_MOW_PWM = API_MSG_TYPE_RT_TELEMETRY_DRIVE_OVERCURRENT + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_MOW_CURRENT = API_MSG_TYPE_RT_TELEMETRY_MOW_PWM + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_MOW_OVERCURRENT = API_MSG_TYPE_RT_TELEMETRY_MOW_CURRENT + 2;
        /// <summary>
        /// The accelerometer axes each take a step of 2: X is 28, Y 30, Z 32, and WIRE_STATE
        /// follows at 34.
        /// </summary>
        private const int API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_X = API_MSG_TYPE_RT_TELEMETRY_MOW_OVERCURRENT + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y = API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_X + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Z = API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Y + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_STATE = API_MSG_TYPE_RT_TELEMETRY_ACCELEROMETER_Z + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AMPLITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AMPLITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AMPLITUDE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_LEFT = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AMPLITUDE + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_RIGHT = API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_LEFT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_SIGNAL_DETECT = API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_RIGHT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT = API_MSG_TYPE_RT_TELEMETRY_WIRE_SIGNAL_DETECT + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE = API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION + 2;
        /// <summary>
        /// ACCUMULATE_DISTANCE (49) and both tick counters are each followed by a step of 4, which
        /// places LEFT_TICKS at 53, RIGHT_TICKS at 57 and BATTERY_VOLT at 61.
        /// </summary>
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS = API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS = API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_BATTERY_VOLT = API_MSG_TYPE_RT_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_BATTERY_CURRENT = API_MSG_TYPE_RT_TELEMETRY_BATTERY_VOLT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_BATTERY_STATE = API_MSG_TYPE_RT_TELEMETRY_BATTERY_CURRENT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_CHARGE_VOLT = API_MSG_TYPE_RT_TELEMETRY_BATTERY_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_CHARGE_CURRENT = API_MSG_TYPE_RT_TELEMETRY_CHARGE_VOLT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_CHARGE_PWM = API_MSG_TYPE_RT_TELEMETRY_CHARGE_CURRENT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_CHARGE_STAGE = API_MSG_TYPE_RT_TELEMETRY_CHARGE_PWM + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_TILT_STATE = API_MSG_TYPE_RT_TELEMETRY_CHARGE_STAGE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_VERTICAL = API_MSG_TYPE_RT_TELEMETRY_TILT_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_HORIZONTAL = API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_VERTICAL + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_SLOPE_STATE = API_MSG_TYPE_RT_TELEMETRY_TILT_ANGLE_HORIZONTAL + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_SYSTEM_SWITCH_STATE = API_MSG_TYPE_RT_TELEMETRY_SLOPE_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_MAINBOARD_TEMPERATURE = API_MSG_TYPE_RT_TELEMETRY_SYSTEM_SWITCH_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_BUMPER_STATE = API_MSG_TYPE_RT_TELEMETRY_MAINBOARD_TEMPERATURE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_MOTORS_DIRECTION = API_MSG_TYPE_RT_TELEMETRY_BUMPER_STATE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_SYSTEM_SWITCH_VOLTAGE = API_MSG_TYPE_RT_TELEMETRY_MOTORS_DIRECTION + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_SYSTEM_TIME = API_MSG_TYPE_RT_TELEMETRY_SYSTEM_SWITCH_VOLTAGE + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE = API_MSG_TYPE_RT_TELEMETRY_SYSTEM_TIME + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_TEST_ID = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION = API_MSG_TYPE_RT_TELEMETRY_SOFTWARE_VERSION_TEST_ID + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID = API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_RTC_TIME = API_MSG_TYPE_RT_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_DATE = API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_RTC_TIME + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_ROBOT_MODEL_ID = API_MSG_TYPE_RT_TELEMETRY_ROBOT_CURRENT_DATE + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION = API_MSG_TYPE_RT_TELEMETRY_ROBOT_MODEL_ID + 1;
        /// <summary>
        /// Following the chain, this works out to 100. Init_parameters reuses the value as a count
        /// and as a constructor argument, so moving any earlier field changes those lists too.
        /// </summary>
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE = API_MSG_TYPE_RT_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_PHASE_SHIFT = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT = API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_PHASE_SHIFT + 2;
        /// <summary>
        /// Named with RK as it stands; it sits at 120, and the next index is 4 past it.
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_FRONT_WHEEL_ODOMETER_TICKS = API_MSG_TYPE_RT_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_SKILL_END_STATUS = API_MSG_TYPE_RK_TELEMETRY_FRONT_WHEEL_ODOMETER_TICKS + 4;
        private const int API_MSG_TYPE_RT_TELEMETRY_BATTERY_PERCENT = API_MSG_TYPE_RT_TELEMETRY_SKILL_END_STATUS + 2;
        private const int API_MSG_TYPE_RT_TELEMETRY_SYSTEM_MODE = API_MSG_TYPE_RT_TELEMETRY_BATTERY_PERCENT + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_GSM_RSSI = API_MSG_TYPE_RT_TELEMETRY_SYSTEM_MODE + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_BRAND_ID = API_MSG_TYPE_RT_TELEMETRY_GSM_RSSI + 1;
        /// <summary>
        /// Resolves to 130, one past BRAND_ID at 129; MSG_SIZE is one more again, 131.
        /// </summary>
        private const int API_MSG_TYPE_RT_TELEMETRY_DATA_SIZE = API_MSG_TYPE_RT_TELEMETRY_BRAND_ID + 1;
        private const int API_MSG_TYPE_RT_TELEMETRY_MSG_SIZE = API_MSG_TYPE_RT_TELEMETRY_DATA_SIZE + 1;
        #endregion
        /// <summary>
        /// Static and public, so one list is shared by every RtAPI instance and by any code that
        /// reaches it through the class.
        /// </summary>
        public static List<GlobalVariables.ApiMessageCommandType> ApiMessages;
        /// <summary>
        /// Both overrides return the private arrays themselves, not copies, so a caller that writes
        /// into a returned array changes the headers every later caller sees.
        /// </summary>
        public override string[] Operation_events_log_table_columns { get => operation_events_log_table_columns; }
        public override string[] Battery_run_time_log_table_columns { get => battery_run_time_log_table_columns; }
        /// <summary>
        /// Eight column headers for the operation events table and, on the next line, six for the
        /// battery run-time table; both begin with an "Index" column.
        /// </summary>
        private string[] operation_events_log_table_columns = new string[] { "Index", "Operation date", "Operation day count", "Operation time", "Operation stop reason", "Operation stop count", "Operation type", "Operation zone" };
        private string[] battery_run_time_log_table_columns = new string[] { "Index", "Date", "Day count", "Time", "Battery voltage", "Operation time" };
        /// <summary>
        /// Static, so a single counter starting at 0 is shared across all RtAPI instances rather
        /// than kept per robot.
        /// </summary>
        private static int bit_send_id = 0;
        /// <summary>
        /// Maps an int key to a bool; Init_parameters sets it to a new empty dictionary as its last
        /// step.
        /// </summary>
        private Dictionary<int, bool> calibrations_state;

        /// <summary>
        /// This subclass always uses the robot device type and the RT robot type; only the connection
        /// type and the port vary. Init_parameters runs after the base constructor has finished.
        /// </summary>
        public RtAPI(ConnectionType connection_type, string com_port = null) : base(connection_type, DeviceType.Robot, RobotType.RT, com_port)
        {
            Init_parameters();
        }

        /// <summary>
        /// Builds fresh response containers. For every enum-driven list except BIT, it walks each
        /// integer from 0 to the enum's largest value and adds one entry per integer, so the entry
        /// for value i sits at list index i. Negative enum values never get an entry, and Max()
        /// throws if an enum has no members.
        /// </summary>
        private void Init_parameters()
        {
            // Replacing RobotResponse first discards any earlier lists, so the loops below start
            // from empty collections.
            RobotResponse = new Infra.RobotObjects.RobotResponse();
            RobotResponse.EepromParameter.Values = new List<Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter>();
            for (int i = 0; i <= Enum.GetValues(typeof(EepromParameterId)).Cast<int>().Max(); i++)
            {
                // Integers with no enum member still get a parameter, with an empty name; skipping
                // them would shift every later parameter to a lower index. For example, if only 0,
                // 1 and 3 are defined, index 2 holds an unnamed placeholder so that value 3 stays
                // at index 3.
                if (Enum.IsDefined(typeof(EepromParameterId), i))

                    RobotResponse.EepromParameter.Values.Add(new Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter(i, ((EepromParameterId)i).ToString()));
                else
                    RobotResponse.EepromParameter.Values.Add(new Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter(i, ""));
            }
            RobotResponse.A2D.Values = new List<Infra.General_Classes.IDNameValue>();
            // The name-to-value dictionary is filled only from defined members, so placeholders
            // never appear in it and each name maps to the same number as its list index.
            GlobalVariables.Analog_data_dictionary = new Dictionary<string, int>();
            for (int i = 0; i <= Enum.GetValues(typeof(A2dIndex)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(A2dIndex), i))
                {
                    // Each defined member goes both into the list at index i and into the name
                    // lookup. Code can then turn a name into an index with the dictionary and read
                    // the list at that index.
                    RobotResponse.A2D.Values.Add(new Infra.General_Classes.IDNameValue(i, ((A2dIndex)i).ToString()));
                    GlobalVariables.Analog_data_dictionary.Add(((A2dIndex)i).ToString(), i);
                }
                else
                {
                    RobotResponse.A2D.Values.Add(new Infra.General_Classes.IDNameValue(i, ""));
                }
            }
            RobotResponse.Telemetry.Values = new List<Infra.General_Classes.IDNameValue>();
            GlobalVariables.Telemetry_data_dictionary = new Dictionary<string, int>();
            // Same pattern for telemetry ids: the list and
            // GlobalVariables.Telemetry_data_dictionary are filled in step, and placeholders for
            // gaps go only into the list.
            for (int i = 0; i <= Enum.GetValues(typeof(API_MSG_ID_TELEMETRY_INDEX_ENUM)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(API_MSG_ID_TELEMETRY_INDEX_ENUM), i))
                {
                    RobotResponse.Telemetry.Values.Add(new Infra.General_Classes.IDNameValue(i, ((API_MSG_ID_TELEMETRY_INDEX_ENUM)i).ToString()));
                    GlobalVariables.Telemetry_data_dictionary.Add(((API_MSG_ID_TELEMETRY_INDEX_ENUM)i).ToString(), i);
                }
                else
                {
                    RobotResponse.Telemetry.Values.Add(new Infra.General_Classes.IDNameValue(i, ""));
                }
            }
            RobotResponse.BIT.Values = new List<Infra.Testing.BIT>();
            for (int i = 0; i <= Enum.GetValues(typeof(BitNormalType)).Cast<int>().Max(); i++)
            {
                // Unlike the other loops, there is no placeholder for undefined values. The BIT
                // list therefore holds one entry per defined member, and its positions match enum
                // values only when those values run without gaps from 0.
                if (Enum.IsDefined(typeof(BitNormalType), i))
                    RobotResponse.BIT.Values.Add(new Infra.Testing.BIT());
            }

            RobotResponse.Miscellaneous.Types = new List<Infra.RobotObjects.RobotResponse.MiscellaneousResponse.MiscellaneousParameter>();         
            // There is no IsDefined check here, so every integer up to the maximum gets an entry;
            // for an integer without a member, the enum's ToString yields the number as text. Each
            // entry receives the same first argument, 100 (the value of
            // API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE), with the loop value passed
            // last.
            for (int i = 0; i <= Enum.GetValues(typeof(MiscellaneousType)).Cast<int>().Max(); i++)
            {
                RobotResponse.Miscellaneous.Types.Add(new Infra.RobotObjects.RobotResponse.MiscellaneousResponse.MiscellaneousParameter(API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE, ((MiscellaneousType)i).ToString(), i));
            }

            RobotResponse.SpecialInformation.Types = new List<Infra.RobotObjects.RobotResponse.SpecialInformationResponse.SpecialInformationParameter>();
            // The count comes from the telemetry index constant rather than an enum. With that
            // constant at 100, the list receives exactly 100 entries, each built with the same
            // value, 100.
            for (int i = 0; i < API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE; i++)
            {
                RobotResponse.SpecialInformation.Types.Add(new Infra.RobotObjects.RobotResponse.SpecialInformationResponse.SpecialInformationParameter(API_MSG_TYPE_RT_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE));
            }

            RobotResponse.EepromString.Values = new List<Infra.General_Classes.IDNameStringValue>();
            // Each string entry starts with an empty value; names and the dictionary follow the
            // same defined-or-placeholder rule as the numeric lists above.
            GlobalVariables.Eeprom_string_dictionary = new Dictionary<string, int>();
            for (int i = 0; i <= Enum.GetValues(typeof(EepromStringId)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(EepromStringId), i))
                {
                    RobotResponse.EepromString.Values.Add(new Infra.General_Classes.IDNameStringValue(i, ((EepromStringId)i).ToString(),""));
                    GlobalVariables.Eeprom_string_dictionary.Add(((EepromStringId)i).ToString(), i);
                }
                else
                {
                    RobotResponse.EepromString.Values.Add(new Infra.General_Classes.IDNameStringValue(i, "", ""));
                }
            }
            
            // Configuration parameters get the list and its placeholders but no GlobalVariables
            // dictionary.
            RobotResponse.RobotConfiguration.Values = new List<Infra.General_Classes.IDNameValue>();
            for (int i = 0; i <= Enum.GetValues(typeof(RobotConfigurationParameters)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(RobotConfigurationParameters), i))
                {
                    RobotResponse.RobotConfiguration.Values.Add(new Infra.General_Classes.IDNameValue(i, ((RobotConfigurationParameters)i).ToString()));
                }
                else
                {
                    RobotResponse.RobotConfiguration.Values.Add(new Infra.General_Classes.IDNameValue(i, ""));
                }
            }

            #region update all user settings
            // Rebuilt on each call, so user settings built by a previous instance are discarded;
            // every setting starts with value 0.
            GlobalVariables.User_settings_dictionary = new List<UserSettingType>();

            // The array holds UserSettingEepromNames values, and foreach casts each one to
            // EepromParameterId. The stored name is therefore the EepromParameterId name for that
            // number. The unboxing cast needs both enums to share an underlying type, otherwise it
            // throws InvalidCastException.
            foreach (EepromParameterId value in Enum.GetValues(typeof(UserSettingEepromNames)))
            {
                // GetHashCode supplies the numeric id; for an int-based enum it equals the
                // member's value.
                GlobalVariables.User_settings_dictionary.Add(new UserSettingType(value.GetHashCode(), value.ToString(), 0));
            }
            #endregion

            // Created last, after the response lists and global tables exist.
            calibrations_state = new Dictionary<int, bool>();
        }
    }
}
