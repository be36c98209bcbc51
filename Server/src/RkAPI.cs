/*
 * Specializes RobotAPI for the RK robot. It holds byte-offset constants for BIT, A2D,
 * Miscellaneous and telemetry messages, the response tables that the robot's replies fill, and the
 * calls that send dummy, last-operation and BIT requests. Construction passes the connection type
 * and port to the base class as an RK robot device. Init_parameters then fills RobotResponse with
 * entries keyed by each enum's ids and publishes name-to-id dictionaries in the static
 * GlobalVariables. When asked to wait, the send methods block on the AutoResetEvent of the
 * matching RobotResponse section. Every RobotSendBIT overload ends by setting Current_bit and
 * calling RunBIT, and BitClear drops Current_bit.
 */
namespace Server
{
    using Infra;
    using Infra.General_Classes;
    using Infra.RobotObjects;
    using static Infra.RobotObjects.RobotResponse;
    using Infra.Testing;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;

    public partial class RkAPI : RobotAPI
    {
        private Stopwatch stop_watch = new Stopwatch();

        /// <summary>
        /// Starting value for Bit_result_recive_counter, which Init_parameters sets each time an
        /// instance is constructed.
        /// </summary>
        private const int BIT_RESULT_REQEST_COUNT = 5;
        /// <summary>
        /// Static fields such as this one and the SD card fields below belong to the type, so every
        /// RkAPI instance reads and writes the same value.
        /// </summary>
        private static int remote_control_interval;
        private int Bit_result_recive_counter;
        /// <summary>
        /// Starts as null and is not filled anywhere in this class, so code reading it must handle
        /// null.
        /// </summary>
        public static List<GlobalVariables.ApiMessageCommandType> ApiMessages = null;
        public static GlobalVariables.SdCardCommand Sd_card_command;

        public static bool Sd_card_proccess_end;
        public static string Selected_file_name;
        /// <summary>
        /// Byte offsets in an outgoing BIT packet. The gaps between them give the field widths: the
        /// user message id spans offsets 13 and 14, and the error bitmap spans 15 to 18. Each count
        /// takes one byte, and the parameters start at 21.
        /// </summary>
        private const int BIT_OUTGOING_BIT_ID_INDEX = 8;
        private const int BIT_OUTGOING_BIT_TYPE_INDEX = 9;
        private const int BIT_OUTGOING_BIT_STATE_INDEX = 10;
        private const int BIT_OUTGOING_BIT_STAGE_INDEX = 11;
        private const int BIT_OUTGOING_BIT_FAIL_STAGE_INDEX = 12;
        private const int BIT_OUTGOING_USER_MESSAGE_ID_INDEX = 13;
        private const int BIT_OUTGOING_ERROR_BITMAP_INDEX = 15;
        private const int BIT_OUTGOING_INPUT_PARAM_COUNT_INDEX = 19;
        private const int BIT_OUTGOING_OUTPUT_PARAM_COUNT_INDEX = 20;
        private const int BIT_OUTGOING_PARAM_START_INDEX = 21;

        /// <summary>
        /// In an A2D reply, the byte at offset 8 is the reading number and the readings start right
        /// after it at offset 9.
        /// </summary>
        public const int API_MSG_TYPE_A2D_INDEX_A2D_READING_NUMBER = 8;
        public const int API_MSG_TYPE_A2D_INDEX_A2D_READINGS = 9;
        /// <summary>
        /// These are byte offsets in a Miscellaneous reply: the type is the ushort at offset 8 and
        /// its payload starts at offset 10.
        /// </summary>
        private const int API_MESSAGE_TYPE_INDEX = 8;
        private const int API_PAYLOAD_INDEX = 10;

        /// <summary>
        /// Value 0 of a Miscellaneous type that only reports whether the robot did the request.
        /// </summary>
        private enum WriteResult
        {
            NotDone = 0,
            Done = 1,
        }

        /// <summary>
        /// Keyed by an int id. A new, empty instance is created in Init_parameters, so it holds
        /// nothing until later code fills it.
        /// </summary>
        private Dictionary<int, bool> calibrations_state;
        private static int eePrCount = 0;
        /// <summary>
        /// Eight column headers, handed out by Operation_events_log_table_columns. The getter
        /// returns this same array, so a caller that edits it changes the headers for this
        /// instance.
        /// </summary>
        private string[] operation_events_log_table_columns = new string[] {"Index",
                "Operation date",
                "Operation day count",
                "Operation time [HH:mm]",
                "Operation stop reason",
                "Operation stop count",
                "Operation type",
                "Operation zone"
            };
        /// <summary>
        /// Six column headers, handed out by Battery_run_time_log_table_columns. This array is
        /// shared the same way as the operation-events one.
        /// </summary>
        private string[] battery_run_time_log_table_columns = new string[] {"Index",
                "Date",
                "Last SW reset [Day]",
                "Time [HH:mm]",
                "Battery Voltage [V]",
                "Operation time [HH:mm]"
            };

        /// <summary>
        /// Read as byte offsets in a telemetry reply, starting at 8 like the other offsets here.
        /// The distance to the next constant is the field's size. For example, the lift state at 8
        /// is one byte and each lift reading is two bytes (9, 11, 13).
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_LIFT_STATE = 8;
        private const int API_MSG_TYPE_RK_TELEMETRY_LIFT_READING_FRONT_LEFT = 9;
        private const int API_MSG_TYPE_RK_TELEMETRY_LIFT_READING_FRONT_RIGHT = 11;
        private const int API_MSG_TYPE_RK_TELEMETRY_LIFT_READING_REAR = 13;
        /// <summary>
        /// The remote control buttons field runs from 15 to 18, four bytes, because the robot
        /// buttons field starts at 19.
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_REMOTE_CONTROL_BUTTONS = 15;
        private const int API_MSG_TYPE_RK_TELEMETRY_ROBOT_BUTTONS = 19;
        private const int API_MSG_TYPE_RK_TELEMETRY_SOFTWARE_CONFIGURATION = 20;
        private const int API_MSG_TYPE_RK_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID = 21;
        private const int API_MSG_TYPE_RK_TELEMETRY_HARDWARE_VERSION_ID = 23;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_PWM = 24;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_RIGHT_PWM = 25;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_CURRENT = 26;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_RIGHT_CURRENT = 28;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED = 30;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_RIGHT_SPEED = 31;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_OVERCURRENT = 32;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_PWM = 33;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_CURRENT = 34;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_OVERCURRENT = 36;
        private const int API_MSG_TYPE_RK_TELEMETRY_ACCELEROMETER_X = 37;
        private const int API_MSG_TYPE_RK_TELEMETRY_ACCELEROMETER_Y = 39;
        private const int API_MSG_TYPE_RK_TELEMETRY_ACCELEROMETER_Z = 41;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_STATE = 43;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_AMPLITUDE = 44;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_AMPLITUDE = 45;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_GAIN_LEFT = 46;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_GAIN_RIGHT = 48;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_SIGNAL_DETECT = 50;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT = 51;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT = 53;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_ODOMETER_ROBOT_HEADING_DIRECTION = 55;
        /// <summary>
        /// The accumulated distance and each odometer tick count take four bytes each: 57 to 60, 61
        /// to 64 and 65 to 68.
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_ODOMETER_ACCUMULATE_DISTANCE = 57;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_ODOMETER_LEFT_TICKS = 61;
        private const int API_MSG_TYPE_RK_TELEMETRY_DRIVE_ODOMETER_RIGHT_TICKS = 65;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_VOLT = 69;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CURRENT = 71;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_STATE = 73;
        private const int API_MSG_TYPE_RK_TELEMETRY_CHARGE_VOLT = 74;
        private const int API_MSG_TYPE_RK_TELEMETRY_CHARGE_CURRENT = 76;
        private const int API_MSG_TYPE_RK_TELEMETRY_CHARGE_PWM = 78;
        private const int API_MSG_TYPE_RK_TELEMETRY_CHARGE_STAGE = 79;
        private const int API_MSG_TYPE_RK_TELEMETRY_TILT_STATE = 80;
        private const int API_MSG_TYPE_RK_TELEMETRY_TILT_ANGLE_VERTICAL = 81;
        private const int API_MSG_TYPE_RK_TELEMETRY_TILT_ANGLE_HORIZONTAL = 83;
        private const int API_MSG_TYPE_RK_TELEMETRY_SLOPE_STATE = 85;
        private const int API_MSG_TYPE_RK_TELEMETRY_SYSTEM_SWITCH_STATE = 86;
        private const int API_MSG_TYPE_RK_TELEMETRY_MAINBOARD_TEMPERATURE = 87;
        private const int API_MSG_TYPE_RK_TELEMETRY_BUMPER_STATE = 88;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOTORS_DIRECTION = 89;
        private const int API_MSG_TYPE_RK_TELEMETRY_SYSTEM_SWITCH_VOLTAGE = 90;
        private const int API_MSG_TYPE_RK_TELEMETRY_SYSTEM_TIME = 92;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_AGC_VOLTAGE = 93;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_AGC_VOLTAGE = 94;
        private const int API_MSG_TYPE_RK_TELEMETRY_SOFTWARE_VERSION_TEST_ID = 95;
        private const int API_MSG_TYPE_RK_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION = 96;
        private const int API_MSG_TYPE_RK_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_TEST_ID = 97;
        /// <summary>
        /// The RTC time and the date are four bytes each (98 to 101 and 102 to 105), and the
        /// one-byte model id follows at 106.
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_ROBOT_CURRENT_RTC_TIME = 98;
        private const int API_MSG_TYPE_RK_TELEMETRY_ROBOT_CURRENT_DATE = 102;
        private const int API_MSG_TYPE_RK_TELEMETRY_ROBOT_MODEL_ID = 106;
        private const int API_MSG_TYPE_RK_TELEMETRY_BLUETOOTH_SOFTWARE_VERSION = 107;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_LINEAR_AMPLITUDE = 108;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_LINEAR_AMPLITUDE = 112;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_FREQUENCY_MAGNITUDE = 116;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_FREQUENCY_MAGNITUDE = 118;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE = 120;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE = 122;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_PHASE_SHIFT = 124;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_PHASE_SHIFT = 126;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_LEFT_SENSOR_GAIN = 128;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_RIGHT_SENSOR_GAIN = 130;
        private const int API_MSG_TYPE_RK_TELEMETRY_BUMPER_X_READING = 132;
        private const int API_MSG_TYPE_RK_TELEMETRY_BUMPER_Y_READING = 134;
        private const int API_MSG_TYPE_RK_TELEMETRY_BUMPER_Z_READING = 136;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_STATE = 138;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_LEFT_AMPLITUDE = 139;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_RIGHT_AMPLITUDE = 140;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_LEFT_LINEAR_AMPLITUDE = 141;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_RIGHT_LINEAR_AMPLITUDE = 145;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_GAIN_LEFT = 149;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_GAIN_RIGHT = 151;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_SIGNAL_DETECT = 153;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_LEFT_IN_OUT_COUNT = 154;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_RIGHT_IN_OUT_COUNT = 156;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_LEFT_FREQUENCY_MAGNITUDE = 158;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_RIGHT_FREQUENCY_MAGNITUDE = 160;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_LEFT_DOUBLE_FREQUENCY_MAGNITUDE = 162;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_RIGHT_DOUBLE_FREQUENCY_MAGNITUDE = 164;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_LEFT_PHASE_SHIFT = 166;
        private const int API_MSG_TYPE_RK_TELEMETRY_REAR_WIRE_RIGHT_PHASE_SHIFT = 168;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_MOTOR_RPM_LEFT = 170;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_MOTOR_RPM_RIGHT = 172;
        private const int API_MSG_TYPE_RK_TELEMETRY_FRONT_WHEEL_ODOMETER_TICKS = 174;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_MOTOR_TEMPERATURE_RIGHT = 178;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_RIGHT_THERMISTOR_DISCONNECT = 180;
        private const int API_MSG_TYPE_RK_TELEMETRY_LIFT_PRESS_STATE = 182;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CAPACITY = 183;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_PERCENT = 185;
        private const int API_MSG_TYPE_RK_TELEMETRY_LIFT_READING_REAR_LEFT = 186;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_MAX_ERROR = 188;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_WORKING_SOC = 189;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_WORKING_CAPACITY = 191;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_WORKING_TEMPERATURE = 193;
        private const int API_MSG_TYPE_RK_TELEMETRY_SKILL_END_STATUS = 195;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_DOOR_CLOSE = 197;
        private const int API_MSG_TYPE_RK_TELEMETRY_UI_COVER_CLOSE = 198;
        private const int API_MSG_TYPE_RK_TELEMETRY_BAMPER_ASSEMBLED = 199;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOWING_DECK_HEIGHT = 200;
        private const int API_MSG_TYPE_RK_TELEMETRY_DS_RSSI_LEVEL = 201;
        private const int API_MSG_TYPE_RK_TELEMETRY_MARKER_RSSI_LEVEL = 203;
        private const int API_MSG_TYPE_RK_TELEMETRY_SOFTWARE_VERSION_BOOTLOADER_MAIN_ID = 205;
        private const int API_MSG_TYPE_RK_TELEMETRY_SOFTWARE_VERSION_BOOTLOADER_UI_ID = 206;
        private const int API_MSG_TYPE_RK_TELEMETRY_SYSTEM_DISABLE_DEVICE_ACTIVE = 207;
        private const int API_MSG_TYPE_RK_TELEMETRY_TOTAL_MOW_TIME = 208;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CELL_1_VOLTAGE = 212;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CELL_2_VOLTAGE = 214;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CELL_3_VOLTAGE = 216;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CELL_4_VOLTAGE = 218;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CELL_5_VOLTAGE = 220;
        private const int API_MSG_TYPE_RK_TELEMETRY_SOFTWARE_VERSION_ID_2 = 222;
        private const int API_MSG_TYPE_RK_TELEMETRY_COPROCESSOR_SOFTWARE_VERSION_ID_2 = 224;
        private const int API_MSG_TYPE_RK_TELEMETRY_CHARGE_CURRENT_IC = 226;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_CELL_MAX_DIFF = 228;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_OPERATION_STATUS_XSDG = 230;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_OPERATION_STATUS_XCHG = 231;
        private const int API_MSG_TYPE_RK_TELEMETRY_SYSTEM_MODE = 232;
        private const int API_MSG_TYPE_RK_TELEMETRY_WIRE_SENSORS_MODE = 233;
        private const int API_MSG_TYPE_RK_TELEMETRY_CHARGE_PROBLEM_REASON = 234;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_LEFT_PWM = 235;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_LEFT_CURRENT = 236;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_LEFT_OVERCURRENT = 238;
        private const int API_MSG_TYPE_RK_TELEMETRY_MOW_MOTOR_LEFT_TEMPERATURE_LEFT = 239;
        private const int API_MSG_TYPE_RK_TELEMETRY_NUMBER_OF_MOW_MOTOR = 241;
        /// <summary>
        /// The total mow time spans 208 to 211, and the first battery cell voltage starts at 212.
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_VOLT = 242;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_VOLT = 244;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_CURRENT = 246;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CURRENT = 248;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_CAPACITY = 250;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CAPACITY = 252;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_PERCENT = 254;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_PERCENT = 255;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_MAX_ERROR = 256;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_MAX_ERROR = 257;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_WSOC = 258;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_WSOC = 260;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_W_CAPACITY = 262;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_W_CAPACITY = 264;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_TEMPERATURE = 266;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_TEMPERATURE = 268;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CELL_1_VOLTAGE = 270;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CELL_2_VOLTAGE = 272;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CELL_3_VOLTAGE = 274;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CELL_4_VOLTAGE = 276;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_CELL_5_VOLTAGE = 278;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_OPERATION_STATUS_XSDG = 280;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_OPERATION_STATUS_XSDG = 281;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_OPERATION_STATUS_XCHG = 282;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_OPERATION_STATUS_XCHG = 283;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_TYPE = 284;
        private const int API_MSG_TYPE_RK_TELEMETRY_BATTERY_TYPE_VALID = 285;
        private const int API_MSG_TYPE_RK_TELEMETRY_LAST_SLEEP_EXIT_REASON = 286;
        private const int API_MSG_TYPE_RK_TELEMETRY_UI_HARDWARE_VERSION = 287;
        private const int API_MSG_TYPE_RK_TELEMETRY_UI_SOFTWARE_VERSION = 288;
        private const int API_MSG_TYPE_RK_TELEMETRY_ANALOG_MOWING_DECK_HIGHT = 290;
        private const int API_MSG_TYPE_RK_TELEMETRY_BUMPER_INTERLOCK = 292;
        /// <summary>
        /// The offsets end with two single-byte steps after the GSM state at 293. MSG_SIZE, at 295,
        /// is the largest value in the list.
        /// </summary>
        private const int API_MSG_TYPE_RK_TELEMETRY_GSM_TASK_BIT_GSM_STATE = 293;
        private const int API_MSG_TYPE_RK_TELEMETRY_DATA_SIZE = 294;
        private const int API_MSG_TYPE_RK_TELEMETRY_MSG_SIZE = 295;

        /// <summary>
        /// Returns the field itself rather than a copy, as described for the array above.
        /// </summary>
        public override string[] Operation_events_log_table_columns
        {
            get
            {
                return operation_events_log_table_columns;
            }
        }
        public override string[] Battery_run_time_log_table_columns
        {
            get
            {
                return battery_run_time_log_table_columns;
            }
        }

        /// <summary>
        /// The connection is always created as the Robot device of robot type RK. All response
        /// tables are built in the constructor, before the API object can be used.
        /// </summary>
        public RkAPI(ConnectionType connection_type, string com_port = null) : base(connection_type, DeviceType.Robot, RobotType.RK, com_port)
        {
            // C# runs the base RobotAPI constructor before this body, so the connection object
            // exists before the response tables are built.
            Init_parameters();
        }

        /// <summary>
        /// Builds every response table in RobotResponse by walking the integers from 0 up to each
        /// enum's largest value. For most tables this makes a value's list position equal its id.
        /// Ids with no enum member get an entry with an empty name. The name-to-id dictionaries are
        /// replaced on GlobalVariables, which is static, so constructing another RkAPI resets them
        /// for all users.
        /// </summary>
        private void Init_parameters()
        {
            GlobalVariables.User_settings_dictionary = new List<UserSettingType>();
            calibrations_state = new Dictionary<int, bool>();
            Bit_result_recive_counter = BIT_RESULT_REQEST_COUNT;
            Thread.Sleep(10);

            // A fresh RobotResponse replaces any earlier one, so stored replies and their events
            // start empty.
            RobotResponse = new RobotResponse();

            // Finds the largest EepromParameterId value while ignoring 65535. If the enum has that
            // value, skipping it keeps the list from growing to 65,536 entries. With members 0 to
            // 120 plus 65535, max_eeprom becomes 120. Because max_eeprom starts at 0, the list
            // always has at least the entry for id 0.
            int max_eeprom = 0;
            foreach (int i in Enum.GetValues(typeof(EepromParameterId)).Cast<int>().ToList())
            {
                if (i != 65535)
                    if (i >= max_eeprom) max_eeprom = i;
            }

            RobotResponse.EepromParameter.Values = new List<EEpromResponse.EEpromParameter>();
            // The condition !(i > max_eeprom) is i <= max_eeprom, so the last id is included. If
            // ids 0, 1 and 3 are defined, index 2 gets an entry with an empty name, which keeps
            // Values[3] as id 3.
            for (int i = 0; !(i > max_eeprom); i++)
            {
                if (Enum.IsDefined(typeof(EepromParameterId), i))
                    RobotResponse.EepromParameter.Values.Add(new EEpromResponse.EEpromParameter(i, ((EepromParameterId)i).ToString()));
                else
                    RobotResponse.EepromParameter.Values.Add(new EEpromResponse.EEpromParameter(i, ""));
            }

            RobotResponse.A2D.Values = new List<IDNameValue>();
            GlobalVariables.Analog_data_dictionary = new Dictionary<string, int>();

            // Same layout as the EEPROM table. Only named ids go into Analog_data_dictionary, so
            // looking up a name gives the index into A2D.Values. Max() is evaluated on every pass
            // and throws if the enum has no members.
            for (int i = 0; !(i > Enum.GetValues(typeof(A2dIndex)).Cast<int>().Max()); i++)
            {
                if (Enum.IsDefined(typeof(A2dIndex), i))
                {
                    RobotResponse.A2D.Values.Add(new IDNameValue(i, ((A2dIndex)i).ToString()));
                    GlobalVariables.Analog_data_dictionary.Add(((A2dIndex)i).ToString(), i);
                }
                else
                    RobotResponse.A2D.Values.Add(new IDNameValue(i, ""));
            }



            RobotResponse.Telemetry.Values = new List<IDNameValue>();
            GlobalVariables.Telemetry_data_dictionary = new Dictionary<string, int>();
            // Telemetry follows the same pattern: one entry per id up to the largest
            // TelemetryIndex, and named ids are indexed by name in Telemetry_data_dictionary.
            for (int i = 0; !(i > (int)Enum.GetValues(typeof(TelemetryIndex)).Cast<int>().Max()); i++)
            {
                if (Enum.IsDefined(typeof(TelemetryIndex), i))
                {
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(i, ((TelemetryIndex)i).ToString()));
                    GlobalVariables.Telemetry_data_dictionary.Add(((TelemetryIndex)i).ToString(), i);
                }
                else
                    RobotResponse.Telemetry.Values.Add(new IDNameValue(i, ""));
            }



            // Unlike the other tables, only defined BitNormalType values get an entry, and the
            // entries carry no id. If the values are 0, 1 and 3, the list has three entries and
            // value 3 sits at position 2.
            RobotResponse.BIT.Values = new List<BIT>();
            for (int i = 0; !(i > Enum.GetValues(typeof(BitNormalType)).Cast<int>().Max()); i++)
            {
                if (Enum.IsDefined(typeof(BitNormalType), i))
                    RobotResponse.BIT.Values.Add(new BIT());
            }

            RobotResponse.Miscellaneous.Types = new List<MiscellaneousResponse.MiscellaneousParameter>();
            // Every id from 0 to the largest MiscellaneousType gets an entry, including undefined
            // ones. For those, ToString on the cast value gives the number as text, such as "42"
            // for 42. The id is passed as the last argument so each entry knows its own number.
            for (int i = 0; !(i > Enum.GetValues(typeof(MiscellaneousType)).Cast<int>().Max()); i++)
            {
                RobotResponse.Miscellaneous.Types.Add(new MiscellaneousResponse.MiscellaneousParameter(100, ((MiscellaneousType)i).ToString(), i));
            }

            RobotResponse.SpecialInformation.Types = new List<SpecialInformationResponse.SpecialInformationParameter>();
            // A fixed table of 100 entries, positions 0 to 99, not tied to any enum.
            for (int i = 0; i < 100; i++)
            {
                RobotResponse.SpecialInformation.Types.Add(new SpecialInformationResponse.SpecialInformationParameter(100));
            }


            RobotResponse.EepromString.Values = new List<IDNameStringValue>();
            GlobalVariables.Eeprom_string_dictionary = new Dictionary<string, int>();
            // Same layout as the other id tables. Each string value starts empty, and named ids
            // are listed by name in Eeprom_string_dictionary.
            for (int i = 0; !(i > Enum.GetValues(typeof(EepromStringId)).Cast<int>().Max()); i++)
            {
                if (Enum.IsDefined(typeof(EepromStringId), i))
                {
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(i, ((EepromStringId)i).ToString(), ""));

                    GlobalVariables.Eeprom_string_dictionary.Add(((EepromStringId)i).ToString(), i);
                }
                else
                    RobotResponse.EepromString.Values.Add(new IDNameStringValue(i, "", ""));
            }

            RobotResponse.RobotConfiguration.Values = new List<IDNameValue>();
            // Same layout, but with no name dictionary published, so callers reach these entries
            // by id.
            for (int i = 0; !(i > Enum.GetValues(typeof(RobotConfigurationParameters)).Cast<int>().Max()); i++)
            {
                if (Enum.IsDefined(typeof(RobotConfigurationParameters), i))
                {
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(i, ((RobotConfigurationParameters)i).ToString()));
                }
                else
                    RobotResponse.RobotConfiguration.Values.Add(new IDNameValue(i, ""));
            }

            GlobalVariables.User_settings_dictionary = new List<UserSettingType>();
            // foreach casts each UserSettingEepromNames value to EepromParameterId by number. The
            // stored name is therefore the EepromParameterId name with the same number, or the
            // number as text if none exists. Each setting starts with value 0.
            foreach (EepromParameterId val in Enum.GetValues(typeof(UserSettingEepromNames)))
            {
                GlobalVariables.User_settings_dictionary.Add(new UserSettingType(val.GetHashCode(), val.ToString(), 0));
            }

        }

        /// <summary>
        /// Resets the Dummy event and then sends one packet without waiting. When wait_for_ack is
        /// set, it sends up to three more packets and waits max_waiting_time after each. It returns
        /// true at the first signal, so the worst case is four packets and 1500 ms with the
        /// defaults. The event is not reset inside the loop, so a reply to any earlier packet also
        /// counts. Without wait_for_ack the result is always false, because nothing was confirmed.
        /// </summary>
        public override bool RobotSendDummy(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotResponse.Dummy.AutoResetEvent.Reset();
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Dummy", DeviceType.Robot)), 5, false);

            if (wait_for_ack)
            {
                for (int i = 0; i < 3; i++)
                {
                    RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Dummy", DeviceType.Robot)), 5, false);
                    if (RobotResponse.Dummy.AutoResetEvent.WaitOne(max_waiting_time))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends Miscellaneous type 67 with an empty payload. Without wait_for_ack it returns true
        /// straight away. With wait_for_ack it returns true only if the Miscellaneous event is
        /// signaled within max_waiting_time.
        /// </summary>
        public override bool RobotSendLastOperation(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotSendMiscellaneous(67, new List<byte>(), false);
            if (wait_for_ack)
            {
                RobotResponse.Miscellaneous.AutoResetEvent.Reset();
                if (!RobotResponse.Miscellaneous.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Drops the BIT held for RunBIT. The next RobotSendBIT call sets a new one.
        /// </summary>
        public override void BitClear()
        {
            Current_bit = null;
        }

        /// <summary>
        /// Turns the BIT name into its BitNormalType number and forwards to the id overload.
        /// Enum.Parse throws ArgumentException for a name that is not a member. This overload's own
        /// default of max_retry = 3 is passed on explicitly, so the id overload's default of 10
        /// does not apply on this path.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, string bit_name, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            return RobotSendBIT(bit_type, (int)(BitNormalType)Enum.Parse(typeof(BitNormalType), bit_name), params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }

        /// <summary>
        /// Current_bit is a new BIT built from the argument, not the caller's object, and RunBIT
        /// then works from it.
        /// </summary>
        public override bool RobotSendBIT(BIT bit, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            Current_bit = new BIT(bit);
            return RunBIT(params_to_change, wait_for_ack, max_waiting_time, max_retry);

        }

        public override bool RobotSendBIT(byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            // Searches DataStore.BITList only among RK entries with a matching Bitid. List.Find
            // returns null when nothing matches, and that null is then passed to the BIT
            // constructor. The bit_type argument takes no part in the lookup.
            Current_bit = new BIT(DataStore.BITList.Find(new Predicate<BIT>(bit => bit.Robot == RobotType.RK && bit.Bitid == bit_id)));
            return RunBIT(params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }


    }
}
