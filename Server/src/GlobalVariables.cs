/*
 * Holds the program's shared state and fixed values in one static class, with many small data
 * types nested inside it. The fixed values cover protocol offsets and codes, timeouts, folder and
 * server names, and settings read from the application configuration. Settings read from
 * configuration are set by the static initialiser the first time any member is touched, so a bad
 * setting shows up at that moment. The nested OutgoingPacketsQueue is the part with real
 * behaviour: producers call Enqueue, which signals an AutoResetEvent, and a sender picks an index
 * with Index_get_by_priority, can test it with Item_is_timeout and removes it with Dequeue.
 * DataHistoryFilter builds its combo box lists by reflecting over the Description and ImagePath
 * attributes of enums declared further down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MtdDownloadOperations;
using System.ComponentModel;
using System.Windows;
using Infra;
using System.Threading;
using System.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Infra.Helpers;
using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.DatabaseObjects;
using System.Data;
using Infra.Translation;

namespace Server
{
    /// <summary>
    /// The class must stay static, top-level and non-generic because it declares the extension
    /// methods ConvertToRow and TotalBytes. The reference-type statics, such as the settings
    /// objects, lists and dictionaries, start null, and no member of this class assigns them.
    /// Reading one of them before other code has filled it gives null, and calling a member on it
    /// throws NullReferenceException.
    /// </summary>
    public static class GlobalVariables
    {
        /// <summary>
        /// Consecutive states compared by equality, not bit flags. A single state value never
        /// combines two of them.
        /// </summary>
        public const int BIT_STATE_IDLE = 0x0000;
        /// <summary>
        /// A state is compared as a whole value with ==. Masking with &amp; would mix states:
        /// SUCCESS 3 &amp; IN_PROGRESS 1 is 1, which is non-zero even though the state is not in
        /// progress.
        /// </summary>
        public const int BIT_STATE_IN_PROGRESS = 0x0001;
        public const int BIT_STATE_WAIT_FOR_USER = 0x0002;
        public const int BIT_STATE_SUCCESS = 0x0003;
        public const int BIT_STATE_FAILURE = 0x0004;
        public const int BIT_TEST_STATE_STOPED = 0x0005;

        /// <summary>
        /// Codes at the top of the 16-bit range, above the state values 0 to 5, so a message code
        /// cannot be mistaken for a state.
        /// </summary>
        public const int BIT_MESSAGE_CLEAR = 0xFFFF;
        /// <summary>
        /// USER_MANUAL_RESPONSE 0xFFFE = 65534 sits one below CLEAR 0xFFFF = 65535, so the two
        /// message codes are adjacent at the very top of the range.
        /// </summary>
        public const int BIT_MESSAGE_USER_MANUAL_RESPONSE = 0xFFFE;

        /// <summary>
        /// These stage codes reuse the values 1 and 2 of IN_PROGRESS and WAIT_FOR_USER above. A
        /// bare number therefore does not tell which set it belongs to, and the context where it is
        /// read has to decide.
        /// </summary>
        public const int BIT_TEST_STAGE_BIT_ALREADY_RUNNING = 0x0001;
        public const int BIT_TEST_STAGE_STOP_BUTTON_PRESSED = 0x0002;

        /// <summary>
        /// Shared settings and robot info objects. Both are null until other code assigns them, and
        /// each reader must see them after that assignment.
        /// </summary>
        public static ServerSettingsInfo Server_settings;
        public static RobotInfoType Robot_info;

        /// <summary>
        /// In these custom formats dd and MM are zero-padded and HH is the 24-hour clock, so 2:07
        /// pm appears as 14:07. The '/' is a custom-format date separator placeholder. It is
        /// replaced by the current culture's separator unless the culture already uses '/', and
        /// ParseExact applies the same rule.
        /// </summary>
        public const string DATE_TIME_FORMAT = "dd/MM/yyyy HH:mm";
        /// <summary>
        /// Time only, with no date part, so formatting drops the day and parsing with this format
        /// yields a time on the default date.
        /// </summary>
        public const string TIME_FORMAT = "HH:mm";
        public const string DATE_FORMAT = "dd/MM/yyyy";

        /// <summary>
        /// Timeouts in milliseconds. Ordered normal 200 &lt; short 500 &lt; long 3000 by value, not
        /// by name.
        /// </summary>
        public const int TIME_FOR_ROBOT_RESPONSE = 200;
        public const int SHORT_TIME_FOR_ROBOT_RESPONSE = 500;
        public const int LONG_TIME_FOR_ROBOT_RESPONSE = 3000;
        /// <summary>
        /// A count of attempts, not a time in milliseconds, unlike the neighbouring values.
        /// </summary>
        public const int MAX_LOST_CONNECTION_TO_ROBOT = 3;

        /// <summary>
        /// Check periods in milliseconds while a robot is connected: 4000 over BLE, which is twice
        /// the 2000 default.
        /// </summary>
        public const int ROBOT_CHECK_CONNECTION_ROBOT_CONNECTED_BLE_DEFAULT_TIME = 4000;
        public const int ROBOT_CHECK_CONNECTION_ROBOT_CONNECTED_DEFAULT_TIME = 2000;
        /// <summary>
        /// 2 * 1000 = 2000 ms, the same value as the default connected check period.
        /// </summary>
        public const int ROBOT_CHECK_CONNECTION_ROBOT_CONNECTED_DEFAULT_TIME_REMOTE_ACCESS = 2 * 1000;
        /// <summary>
        /// 700 ms when disconnected, under half the 2000 ms connected period, since 2000 / 700 is
        /// about 2.9.
        /// </summary>
        public const int ROBOT_CHECK_CONNECTION_ROBOT_DISCONNECTED_DEFAULT_TIME = 700;
        /// <summary>
        /// 40 000 ms = 40 s.
        /// </summary>
        public const int ROBOT_RESET_SLEEP_COUNTER_DEFAULT_TIME = 40000;
        /// <summary>
        /// 250 ms gives four periods per second, the same rate as SYSTEM_VIEW_DEFAULT_PERIOD below.
        /// </summary>
        public const int ROBOT_TELEMETRY_DEFAULT_TIME = 250;
        public const int SYSTEM_VIEW_DEFAULT_PERIOD = 250;  //In Millisecondes
        public const int ROBOT_ANALOG_DATA_DEFAULT_TIME = 500;
        /// <summary>
        /// 5000 ms = 5 s between message requests.
        /// </summary>
        public const int ROBOT_GET_MESSAGES_DEFAULT_TIME = 5000;
        /// <summary>
        /// 10 000 ms = 10 s, the longest of these default periods.
        /// </summary>
        public const int EXECUTE_CONNECTION_TEST_DEFAULT_TIME = 10000;

        /// <summary>
        /// Name-to-number lookup tables, null until assigned elsewhere. An indexer read with a key
        /// that is not present throws KeyNotFoundException, whereas TryGetValue returns false for
        /// it.
        /// </summary>
        public static Dictionary<string, int> Telemetry_data_dictionary;
        public static Dictionary<string, int> Eeprom_string_dictionary;
        public static Dictionary<string, int> Analog_data_dictionary;
        public static Dictionary<ERPRobot, string> ERPRobotInfo;
        public static Dictionary<ERPPart, string> ERPPartInfo;

        /// <summary>
        /// ALL_OUTSIDE 3 equals LEFT | RIGHT (1 | 2).
        /// </summary>
        public const int WIRE_STATE_ALL_INSIDE = 0;
        public const int WIRE_STATE_LEFT = 1;
        public const int WIRE_STATE_RIGHT = 2;
        public const int WIRE_STATE_ALL_OUTSIDE = 3;

        /// <summary>
        /// Rear states are the front values shifted left by 4 bits: LEFT 1 &lt;&lt; 4 = 16, RIGHT 2
        /// &lt;&lt; 4 = 32, ALL_OUTSIDE 3 &lt;&lt; 4 = 48. Front and rear can be OR-ed into one
        /// byte and masked apart with 0x03 and 0x30.
        /// </summary>
        public const int REAR_WIRE_STATE_ALL_INSIDE = 0;
        public const int REAR_WIRE_STATE_LEFT = 16;
        public const int REAR_WIRE_STATE_RIGHT = 32;
        public const int REAR_WIRE_STATE_ALL_OUTSIDE = 48;

        /// <summary>
        /// Side indices LEFT 0 and RIGHT 1. They differ from the wire-state values, where LEFT is 1
        /// and RIGHT is 2, so the two sets cannot be swapped for each other.
        /// </summary>
        public const int ROBOT_DEFINE_LEFT = 0;
        public const int ROBOT_DEFINE_RIGHT = 1;

        /// <summary>
        /// Wire type indices FRONT 0 and REAR 1. These are not the REAR_WIRE_STATE values 16 to 48,
        /// which are bit positions in a combined state byte.
        /// </summary>
        public const int ROBOT_WIRE_TYPE_FRONT = 0;
        public const int ROBOT_WIRE_TYPE_REAR = 1;

        /// <summary>
        /// Static flag that starts false and is only changed by other code.
        /// </summary>
        public static bool Received_all_robot_settings;
        /// <summary>
        /// Same text as SOFTWARE_VERSIONS_FOLDER_NAME below but without the trailing backslash, so
        /// joining it to a folder path needs a separator or Path.Combine.
        /// </summary>
        public const string PROGRAMMING_DIR = "Software Versions";
        /// <summary>
        /// A request kept as text in bracketed, comma-separated decimal form, six values in all. It
        /// has to be parsed into bytes before it can go into a byte packet.
        /// </summary>
        public const string ROBOT_TYPE_REQUEST = "[187,0,5,0,0,63]";

        /// <summary>
        /// Format template whose only format item is {0}, filled with string.Format. A value placed
        /// there that contains '&amp;' or '=' would change the query unless it is URL-encoded
        /// first.
        /// </summary>
        public const string CREATE_GSM_SESSION = "https://rcm.remote.example/RobotClient/CreateRemoteSession?sn={0}&simId=&client=testPage&sessionid=0&stat";
        /// <summary>
        /// Like the template above, but {0} fills the SIM id parameter and the serial number
        /// parameter is left empty, the reverse of the pairing above.
        /// </summary>
        public const string CREATE_GSM_SESSION_BY_SIM_ID = "https://rcm.remote.example/RobotClient/CreateRemoteSessionBySimId?sn=&simId={0}&client=testPage&sessionid=0&stat";
        public const string GSM_SESSION_USER_CODE = "ionname=1111&code=123";
        /// <summary>
        /// Both of these templates take the session id as {0}.
        /// </summary>
        public const string GSM_SESSION_POST_DATA = "https://rcm.remote.example/RobotClient/PullAndPushData?sessionid={0}&code=0";
        public const string GSM_SESSION_GET_DATA = "https://rcm.remote.example/RobotClient/PullData?sessionid={0}&code=0";



        /// <summary>
        /// Message text lists, null until filled by other code. The order of entries is whatever
        /// that code adds.
        /// </summary>
        public static List<string> Notification_messages;
        public static List<string> Robot_messages;
        public static List<string> Robot_system_failures;
        public static List<string> Robot_stop_resons;
        public static List<string> Robot_departure_disable_reason;
        public static List<string> Robot_ao_stop_resons;
        public static List<string> BITErrorsMessages;
        /// <summary>
        /// Files listed from the robot's SD card, each an SdFileType entry.
        /// </summary>
        public static List<SdFileType> Sd_files;

        /// <summary>
        /// Indexed by stop-reason code 0 to 5, with six names in all. A code of 6 or more, or a
        /// negative one, throws IndexOutOfRangeException when used as an index.
        /// </summary>
        public static readonly string[] Operation_stop_reason_type_name = new string[]
        {
            "None",
            "No Start",
            "Operation Stop",
            "Operation Halt",
            "Go To DS",
            "Charge Problem"
        };

        /// <summary>
        /// Indexed by zone number: 0 is Zone Main, 1 and 2 are the separated zones, and 3 to 6 are
        /// the subzones.
        /// </summary>
        public static readonly String[] Zone_name = { "Zone Main", "Separated A", "Separated B", "SubZone 1", "SubZone 2", "SubZone 3", "SubZone 4" };
        /// <summary>
        /// Positions 0 to 2 are the three DS markers, 3 to 12 are the ten misc markers, and 13 is
        /// "None". MARKER_NUMBER 13 is therefore also the index of "None".
        /// </summary>
        public static readonly String[] marker_name = { "DS Zone Main", "DS Zone A", "DS Zone B", "Misc 1", "Misc 2", "Misc 3", "Misc 4", "Misc 5", "Misc 6", "Misc 7", "Misc 8", "Misc 9", "Misc 10", "None" };

        /// <summary>
        /// Declared as a List, so finding one user setting means scanning the entries in turn.
        /// </summary>
        public static List<UserSettingType> User_settings_dictionary;

        /// <summary>
        /// Built once, during type initialisation, from DirectoryHelper.ProgramDataPath plus a
        /// trailing backslash. Folder names ending in a backslash, such as LOGS_FOLDER_NAME, can
        /// therefore be appended directly. The field is not readonly, so other code can reassign
        /// it.
        /// </summary>
        public static string ROBO_APP_LOCAL_FOLDER = DirectoryHelper.ProgramDataPath + "\\";

        #region   RNDTOOLS_LOCAL_DIRECTORY
        /// <summary>
        /// Absolute folder ending in a backslash. Each folder-name constant below also ends in one,
        /// so plain concatenation nests them: this folder + LOGS_FOLDER_NAME ends in
        /// "\Files\Logs\".
        /// </summary>
        public const string RNDTOOLS_LOCAL_FOLDER = @"C:\RenbeLio\RndTools\Project\Files\";
        public const string SETTINGS_FOLDER_NAME = "Robot Settings\\";
        public const string COMPANY_SETTING = "Company Settings\\";
        public const string SOFTWARE_VERSIONS_FOLDER_NAME = "Software Versions\\";
        public const string GSM_JALVEMEX_FOLDER_NAME = "GsmJalvemex\\";
        public const string BUTTONS_ICON_FOLDER_NAME = "Button Icons\\";
        public const string BETA_FOLDER_NAME = "Beta\\";
        public const string DEBUG_FILES_FOLDER_NAME = "Debug Files\\";
        public const string TEMP_FOLDER_NAME = "Temp\\";
        public const string LOGS_FOLDER_NAME = "Logs\\";
        public const string LOCAL_DB_FOLDER_NAME = "Local DB\\";
        public const string USER_SETTINGS_FOLDER_NAME = "User Settings\\";
        public const string BLE_FOLDER_NAME = "Zalvefen Ble\\";
        public const string TROUBLESHOOT_FOLDER_NAME = "TroubleShootDocs\\";
        public const string TEST_RESULTS_FOLDER_NAME = "Test Results\\";
        /// <summary>
        /// Spans two folder levels. Directory.CreateDirectory on the joined path creates both
        /// System View and Presets if they are missing.
        /// </summary>
        public const string SYSTEM_VIEW_PRESETS_FOLDER_NAME = "System View\\Presets\\";
        public const string SYSTEM_VIEW_RECORDINGS_FOLDER_NAME = "System View\\Recordings\\";
        #endregion

        #region LOCAL_DATA_BASE_DIRECTORY
        /// <summary>
        /// A property value cannot be const, so this field is static readonly and takes its value
        /// once, during type initialisation.
        /// </summary>
        public static readonly string LOCAL_ZALVEFEN_SQL_SERVER_PATH = DirectoryHelper.LocalDataBasePath;
        /// <summary>
        /// Unlike RNDTOOLS_LOCAL_FOLDER, these database paths have no trailing backslash, so a file
        /// name needs a separator before it.
        /// </summary>
        public const string LOCAL_ROBOTESTS_SQL_SERVER_PATH = @"C:\RenbeLio\Robotests\Project\Files\Local DB";
        public const string LOCAL_RNDTOOLS_SQL_SERVER_PATH = @"C:\RenbeLio\RndTools\Project\Files\Local DB";
        #endregion

        #region ZALVEFEN_HTTP_CONFIGURTION
        /// <summary>
        /// These settings are read once, when the class is first touched, so changes to the
        /// configuration while the program runs are not picked up.
        /// </summary>
        public static string HTTP_ZALVEFEN_SERVER_DNS_MAIN = ConfigurationHelper.AppSettings["HTTP_ZALVEFEN_SERVER_DNS_MAIN"];
        public static string HTTP_ZALVEFEN_SERVER_DNS_BACKUP1 = ConfigurationHelper.AppSettings["HTTP_ZALVEFEN_SERVER_DNS_BACKUP1"];
        public static string HTTP_ZALVEFEN_SERVER_DNS_BACKUP2 = ConfigurationHelper.AppSettings["HTTP_ZALVEFEN_SERVER_DNS_BACKUP2"];

        /// <summary>
        /// A main address and two backups, in the same main, backup1, backup2 order as the
        /// configured addresses above.
        /// </summary>
        public const string HTTP_ROBOTESTS_SERVER_DNS_MAIN = "http://fsmain.files.example";
        public const string HTTP_ROBOTESTS_SERVER_DNS_BACKUP1 = "http://fsback1.files.example";
        public const string HTTP_ROBOTESTS_SERVER_DNS_BACKUP2 = "http://fsback2.files.example";

        /// <summary>
        /// These hold path segments with a leading and a trailing slash. They fit after a base
        /// address without a trailing slash, such as the HTTP_ROBOTESTS addresses, and before one
        /// of the HTTP folder names below.
        /// </summary>
        public const string HTTP_SERVER_PORT_ZALVEFEN = @"/rt/CommonData/";
        public const string HTTP_SERVER_PORT_ROBOTESTS = @"/rtst/CommonData/";
        public const string HTTP_SERVER_PORT_RNDTOOLS = @"/rndt/Files/";

        /// <summary>
        /// Forward-slash forms of local folder names that have the same text, for use in URLs
        /// rather than file paths.
        /// </summary>
        public const string HTTP_BUTTONS_ICON_FOLDER_NAME = "Button Icons/"; //[Icon name].png;
        public const string HTTP_LOCAL_DB_FOLDER_NAME = "Local DB/";   //[FILE name];
        public const string HTTP_SOFTWARE_VERSIONS_FOLDER_NAME = "Software Versions/"; //[VERSION]/[FILE][FILE NAME]

        public const string LOCAL_ZIP_FILE_NAME_ZALVEFEN_BLE = "Zalvefen Ble V2.zip";
        public const string LOCAL_ZIP_FILE_NAME_STM_PROGRAMER = "STM Software Programmer.zip";
        #endregion

        #region ROBOTESTS_FTP_CONFIGURTION
        public static string FTP_ZALVEFEN_SERVER_DNS_MAIN = ConfigurationHelper.AppSettings["FTP_ZALVEFEN_SERVER_DNS_MAIN"];
        public static string FTP_ZALVEFEN_SERVER_DNS_BACKUP1 = ConfigurationHelper.AppSettings["FTP_ZALVEFEN_SERVER_DNS_BACKUP1"];
        public static string FTP_ZALVEFEN_SERVER_DNS_BACKUP2 = ConfigurationHelper.AppSettings["FTP_ZALVEFEN_SERVER_DNS_BACKUP2"];

        /// <summary>
        /// These FTP addresses already carry port 2120 and the CommonData path. MAIN is written as
        /// a verbatim string but contains no backslashes, so it equals the plain literal form.
        /// </summary>
        public const string FTP_ROBOTESTS_SERVER_DNS_MAIN = @"ftp://testsfsmain.files.example:2120/CommonData/";
        public const string FTP_ROBOTESTS_SERVER_DNS_BACKUP1 = "ftp://testsfsback1.files.example:2120/CommonData/";
        public const string FTP_ROBOTESTS_SERVER_DNS_BACKUP2 = "ftp://testsfsback2.files.example:2120/CommonData/";
        /// <summary>
        /// Parsed while the class is first initialised. A missing or non-numeric FTP_SERVER_PORT
        /// setting throws at that point, and the first access to any static member of
        /// GlobalVariables then fails with a TypeInitializationException.
        /// </summary>
        public static int FTP_SERVER_PORT = int.Parse(ConfigurationHelper.AppSettings["FTP_SERVER_PORT"]);

        public const string FTP_ROBOTESTS_CLIENT_USERNAME = "RoboTests";
        public const string FTP_RNDTOOLS_CLIENT_USERNAME = "RndTools";
        public const string FTP_BUTTONS_ICON_FOLDER_NAME = "Button Icons/"; //[Icon name].png;
        public const string FTP_LOCAL_DB_FOLDER_NAME = "Local DB/";   //[FILE name];
        public const string FTP_SOFTWARE_VERSIONS_FOLDER_NAME = "Software Versions/";
        #endregion

        #region SQL_CONFIGURTION
        /// <summary>
        /// Kept as strings, including SQL_SERVER_PORT. Unlike FTP_SERVER_PORT, a non-numeric port
        /// here does not stop type initialisation.
        /// </summary>
        public static string SQL_SERVER_DNS_MAIN = ConfigurationHelper.AppSettings["SQL_SERVER_DNS_MAIN"];
        public static string SQL_SERVER_DNS_BACKUP1 = ConfigurationHelper.AppSettings["SQL_SERVER_DNS_BACKUP1"];
        public static string SQL_SERVER_DNS_BACKUP2 = ConfigurationHelper.AppSettings["SQL_SERVER_DNS_BACKUP2"];
        public static string SQL_SERVER_PORT = ConfigurationHelper.AppSettings["SQL_SERVER_PORT"];

        /// <summary>
        /// A separate server with one address and a port, and with no backup addresses.
        /// </summary>
        public static string OPERATION_DATA_SQL_SERVER_DNS_MAIN = ConfigurationHelper.AppSettings["OPERATION_DATA_SQL_SERVER_DNS_MAIN"];
        public static string OPERATION_DATA_SQL_SERVER_PORT = ConfigurationHelper.AppSettings["OPERATION_DATA_SQL_SERVER_PORT"];
        #endregion


        /// <summary>
        /// Preamble byte 0xAA = 170. The start byte sits at index 0 in both the short and the long
        /// packet layouts below.
        /// </summary>
        public const int API_MSG_PREAMBLE = 0xaa;

        //     uart message structure defines
        public const int COM_PACKET_INDEX_START_BYTE = 0;
        /// <summary>
        /// Short layout, in order: start byte 0, size 1, type 2, id 3, indications 4 and 5, and the
        /// payload from 6. Only one byte is given to the size here.
        /// </summary>
        public const int COM_PACKET_INDEX_MESSAGE_SIZE = 1;
        public const int COM_PACKET_INDEX_MESSAGE_TYPE = 2;
        public const int COM_PACKET_INDEX_MESSAGE_ID = 3;
        public const int COM_PACKET_INDEX_INDICATION_1 = 4;
        public const int COM_PACKET_INDEX_INDICATION_2 = 5;
        public const int COM_PACKET_INDEX_START_DATA = 6;

        /// <summary>
        /// Long packet layout. The size takes two bytes and a format byte is added, so the payload
        /// starts two bytes later than in the short layout, at 8.
        /// </summary>
        public const int COM_LONG_PACKET_INDEX_START_BYTE = 0;//preamble
        public const int COM_LONG_PACKET_INDEX_MESSAGE_FORMAT = 1;//short/long, reply south detect
        public const int COM_LONG_PACKET_INDEX_MESSAGE_SIZE_1 = 2;//size byte 1
        public const int COM_LONG_PACKET_INDEX_MESSAGE_SIZE_2 = 3;//size byte 2
        public const int COM_LONG_PACKET_INDEX_DEVICE_TYPE = 4;
        public const int COM_LONG_PACKET_INDEX_MESSAGE_ID = 5;
        public const int COM_LONG_PACKET_INDEX_INDICATION_1 = 6;
        public const int COM_LONG_PACKET_INDEX_INDICATION_2 = 7;
        public const int COM_LONG_PACKET_INDEX_START_DATA = 8;

        /// <summary>
        /// Offsets counted from the short-packet payload start of 6: the reading count is at 6 and
        /// the readings start at 7. The real-time graph field also uses index 7.
        /// </summary>
        public const int API_MSG_TYPE_A2D_INDEX_A2D_READING_NUMBER = (COM_PACKET_INDEX_START_DATA + 0);
        public const int API_MSG_TYPE_A2D_INDEX_A2D_READINGS = (COM_PACKET_INDEX_START_DATA + 1);
        public const int API_MSG_TYPE_REAL_TIME_GRAPH = (COM_PACKET_INDEX_START_DATA + 1);
        /// <summary>
        /// Debug string at 6 + 3 = 9 and debug data at 6 + 4 = 10, both counted from the
        /// short-layout payload start.
        /// </summary>
        public const int API_MSG_TYPE_DEBUG_STR = (COM_PACKET_INDEX_START_DATA + 3);
        public const int API_MSG_TYPE_DEBUG_DATA = (COM_PACKET_INDEX_START_DATA + 4);

        /// <summary>
        /// Declared as byte, so these codes can be stored into a byte array without a cast: 30, 31
        /// and 32.
        /// </summary>
        public const byte API_MSG_TYPE_UART				= 30;
        public const byte API_MSG_TYPE_MOBILE_APPLICATION = 31;
        public const byte API_MSG_TYPE_BLUETOOTH          = 32;

        /// <summary>
        /// Declared int, unlike the byte codes above, so writing it into a byte array needs an
        /// explicit cast.
        /// </summary>
        public const int API_MSG_TYPE_ROBOT_CONFIGURATION     = 15;

        public const int OLD_BIT_TEST_SIZE = 8;

        public const byte COMMUNICATION_CONNECTOR_KEEP_ALIVE_TIME = 60;
        public const int MAX_PORTS_SETTING_TO_SAVE = 5;

        public static List<TranslationRowType> New_translation_keys;
        public const int RS_RED_2_CONFIGURATION = 3;
        public const int RC_RED_2_CONFIGURATION = 4;
        /// <summary>
        /// Handle states 0 to 2. CLEAR is 0 here and for the bumper below, so a zero reading means
        /// clear for either sensor.
        /// </summary>
        public const int HANDLE_STATE_CLEAR = 0;
        public const int HANDLE_STATE_LIFT = 1;
        public const int HANDLE_STATE_PRESS = 2;
        /// <summary>
        /// Bumper states 0 to 3. FRONT 3 is its own value and is not LEFT | RIGHT, even though 1 |
        /// 2 also equals 3.
        /// </summary>
        public const int BUMPER_STATE_CLEAR = 0;
        public const int BUMPER_STATE_LEFT = 1;
        public const int BUMPER_STATE_RIGHT = 2;
        public const int BUMPER_STATE_FRONT = 3;

        /// <summary>
        /// The charge stages run without gaps from 0x01 to 0x2C, which is 1 to 44, and no stage has
        /// the value 0. A zero therefore matches none of them.
        /// </summary>
        public const int CHARGE_STAGE_INIT = 0x01;
        public const int CHARGE_STAGE_CHARGE_START = 0x02;
        public const int CHARGE_STAGE_BATTERY_DEAD = 0x03;
        public const int CHARGE_STAGE_CHARGE_1 = 0x04;
        public const int CHARGE_STAGE_CHARGE_2 = 0x05;
        public const int CHARGE_STAGE_CHARGE_3 = 0x06;
        public const int CHARGE_STAGE_CHARGE_END = 0x07;
        public const int CHARGE_STAGE_PROBLEM_START = 0x08;
        public const int CHARGE_STAGE_PROBLEM_CHARGE_VOLT = 0x09;                
        public const int CHARGE_STAGE_PROBLEM_CHARGE_CURRENT = 0x0A;
        public const int CHARGE_STAGE_PROBLEM_END = 0x0B;
        /// <summary>
        /// The protocol stages fill 0x0C to 0x1E, which is 12 to 30, nineteen values from START to
        /// END.
        /// </summary>
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_START = 0x0C;
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TRIGGER_1 = 0x0D;                                
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TRIGGER_2 = 0x0E;                                
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_CHARGE_SOURCE_1 = 0x0F;                                
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_CHARGE_SOURCE_2 = 0x10;                                
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_CHARGE_VOLT_ON = 0x11;                                        
       	public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_INIT = 0x12;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_1 = 0x13;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_2 = 0x14;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_3 = 0x15;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_4 = 0x16;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_5 = 0x17;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_RECEIVE_6 = 0x18;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_TELEMETRY_ANALYZE = 0x19;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_SUCCESS = 0x1A;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_FAILURE = 0x1B;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_ITERATION_1 = 0x1C;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_ITERATION_2 = 0x1D;			
        public const int CHARGE_STAGE_CHARGE_PROTOCOL_END = 0x1E;			
        /// <summary>
        /// DISCHARGE 0x1F = 31 stands alone between the protocol block and the calibration block.
        /// </summary>
        public const int CHARGE_STAGE_BATTERY_DISCHARGE = 0x1F;			
        /// <summary>
        /// Current calibration spans 0x20 to 0x26, which is 32 to 38, seven stages from START to
        /// END.
        /// </summary>
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_START = 0x20;			
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_INIT = 0x21;			
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_WAIT_1 = 0x22;			
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_WAIT_2 = 0x23;			
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_PERFORM = 0x24;			
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_COMPLETE = 0x25;			
        public const int CHARGE_STAGE_BATTERY_CURRENT_CALIBRATION_END = 0x26;			
        /// <summary>
        /// Capacity check spans 0x27 to 0x2C, which is 39 to 44, six stages, and ends the
        /// charge-stage range.
        /// </summary>
        public const int CHARGE_STAGE_BATTERY_CAPACITY_CHECK_START = 0x27;			
        public const int CHARGE_STAGE_BATTERY_CAPACITY_CHECK_INIT = 0x28;			
        public const int CHARGE_STAGE_BATTERY_CAPACITY_CHECK_WAIT = 0x29;			
        public const int CHARGE_STAGE_BATTERY_CAPACITY_CHECK_PERFORM = 0x2A;			
        public const int CHARGE_STAGE_BATTERY_CAPACITY_CHECK_COMPLETE = 0x2B;			
        public const int CHARGE_STAGE_BATTERY_CAPACITY_CHECK_END = 0x2C;			

        /// <summary>
        /// ZONE_ALL_ZONE_NUMBER = 3 separated zones + 4 subzones = 7, matching the seven entries in
        /// Zone_name.
        /// </summary>
        public const int ZONE_SEPARATED_ZONE_NUMBER = 3;
        public const int ZONE_MAIN_SUBZONE_NUMBER = 4;
        public const int ZONE_ALL_ZONE_NUMBER = 7;

        /// <summary>
        /// MARKER_NUMBER = 3 + 10 = 13. marker_name has 14 entries because "None" follows the 13
        /// markers.
        /// </summary>
        public const int MARKER_DS_NUMBER = 3;
        public const int MARKER_MISC_NUMBER = 10;
        public const int MARKER_NUMBER = 13;
        /// <summary>
        /// 24 h × 60 min = 1440.
        /// </summary>
        public const long TIME_MINUTE_IN_DAY = 1440;

        public const int ACTIVE_ZONE_NOT_SET_INDEX = 3;
        /// <summary>
        /// 255 is the byte value that marks an active zone as unset.
        /// </summary>
        public const int ACTIVE_ZONE_NOT_SET_VALUE = 255;

        /// <summary>
        /// 0xffff = 65535, a 16-bit sentinel for no departure time, outside any minute-of-day value
        /// (at most 1439).
        /// </summary>
        public const int PRGORAM_MOW_DEPARTURE_TIME_NOT_SET = 0xffff;

        /// <summary>
        /// Static auto-properties, null or default until assigned. Setting them raises no change
        /// event, so anything showing their values is not told of a new one.
        /// </summary>
        public static IUserInteractionService UserIntrcationService { get; set; }

        public static LanguagesType Selected_language { get; set; }

        /// <summary>
        /// Every item is followed by one space, including the last: ["a", "b"] gives "a b ". An
        /// empty list gives an empty string.
        /// </summary>
        public static string ConvertToRow(this List<string> array)
        {
            // One StringBuilder collects all items, instead of a new string being built for each
            // item.
            StringBuilder ss = new StringBuilder();
            // A null list makes the foreach throw NullReferenceException. A null item is written
            // as an empty string by AppendFormat, so [null, "x"] gives " x ".
            foreach (string b in array)
                ss.AppendFormat("{0} ", b);
            return ss.ToString();
        }

        /// <summary>
        /// Adds up TotalBytes over all files. An empty list gives 0.
        /// </summary>
        public static long TotalBytes(this List<MtdFile> fileInfoList)
        {
            // A null list throws ArgumentNullException from Sum, and a null element throws
            // NullReferenceException inside the selector. As an extension method, it is called as
            // list.TotalBytes().
            long res = fileInfoList.Sum(oneF => oneF.TotalBytes);

            return res;
        }
        #region ENUM's

        #region Lawn_Options

        /// <summary>
        /// Sunday is first with value 0, through Saturday 6, the same numbering as
        /// System.DayOfWeek, so a cast between the two keeps the day.
        /// </summary>
        public enum Days { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday };

        /// <summary>
        /// Holds two optional inactive periods. The _1 from/to times go with incative_time1_enable
        /// and the _2 times with incative_time2_enable. Nothing here checks that a from time is
        /// earlier than its to time.
        /// </summary>
        public class LawnOptionsInfo
        {
            public bool program_enable;
            public bool show_program_enable;
            public bool incative_time1_enable;
            public bool incative_time2_enable;
            public TimeSpan inactive_hour_from_1;
            public TimeSpan inactive_hour_to_1;
            public TimeSpan inactive_hour_from_2;
            public TimeSpan inactive_hour_to_2;
            public bool turbo_mode;
            /// <summary>
            /// One flag per day, seven entries.
            /// </summary>
            public bool[] inactive_days = new bool[7];
            /// <summary>
            /// Eight zone flags, indexed from 0 (the main yard) to 7 (subzone 4).
            /// </summary>
            public bool[] program_zones_enabled = new bool[8];                                          // From 0 Main yard to 7 subzone 4
        }

        /// <summary>
        /// Each array holds one entry per day, seven in all, and the arrays are read together by
        /// the same index.
        /// </summary>
        public class LawnOptionsAlternativeInfo
        {
            /// <summary>
            /// The arrays are created with length 7, but the fields are public, so other code can
            /// replace them with arrays of another length.
            /// </summary>
            public bool program_schedule_on_off;
            public bool[] active_days = new bool[7];
            public TimeSpan[] departure_time = new TimeSpan[7];
            /// <summary>
            /// The required mow time is kept as text, while departure_time is a TimeSpan.
            /// Mow_cycle_required is one byte per day, so it holds 0 to 255.
            /// </summary>
            public string[] mow_time_required = new string[7];
            public int[] active_zones = new int[7];
            public byte[] Mow_cycle_required = new byte[7];
        }
        #endregion
        #region General_Settings

        public enum DealerDetails { logo_path }

        /// <summary>
        /// No constructor is declared, so Last_used_com_ports starts null and must be created
        /// before items are added.
        /// </summary>
        public class ServerSettingsInfo
        {
            public string update_version_baud_rate;
            public List<string> Last_used_com_ports;
            public bool distance_format_feet;
            public bool time_format_twelve_hours;
            public string Dealer_logo_image_path;
        }

        #endregion

        /// <summary>
        /// Every property is a string, Date included, so no date format is enforced. The empty
        /// constructor leaves each of them null.
        /// </summary>
        public class MTDProductionLabel
        {
            public string RobotSerialNumber { get; set; }
            public string Test { get; set; }
            public string Command { get; set; }
            public string Tolerances { get; set; }
            public string StationName { get; set; }
            public string Date { get; set; }
            public string MainboardSerialNumber { get; set; }

            public MTDProductionLabel()
            {
            }
        }

        /// <summary>
        /// The fields are named after their types. Inside the class the name DateTime refers to the
        /// field, so the constructor's DateTime = dateTime assigns the field.
        /// </summary>
        public class DateTimeStringPair
        {
            public DateTime DateTime;
            public string String;

            public DateTimeStringPair(DateTime dateTime, string _string)
            {
                DateTime = dateTime;
                String = _string;
            }
        }

        /// <summary>
        /// X_axis_names is optional and stays null when it is not passed. The title and the graphs
        /// list are stored as the references given, so later changes to that list show here.
        /// </summary>
        public class GraphType
        {
            public string Title;
            public List<string> X_axis_names;
            public List<Graph> Graphs;

            public GraphType(string title, List<Graph> graphs, List<string> x_axes_name = null)
            {
                Title = title;
                Graphs = graphs;
                X_axis_names = x_axes_name;
            }

            /// <summary>
            /// One series of points on a graph. It keeps the caller's list reference.
            /// </summary>
            public class Graph
            {
                public List<Parameter> Parameters;

                public Graph(List<Parameter> parameters)
                {
                    Parameters = parameters;
                }
            }

            public class Parameter
            {
                public DateTime X_value_date_time;
                public string X_value_string;
                public double Y_value;
                public string Tooltip;
                public Type X_axis_type;
                public string Date_time_format;

                /// <summary>
                /// X_axis_type records which constructor built the point: DateTime here, string in
                /// the other overload. It tells which X value field is filled.
                /// </summary>
                public Parameter(DateTime x_value, double y_value, string date_time_format, string tooltip = "")
                {
                    // DateTime is a struct, so GetType here always gives typeof(DateTime) and
                    // cannot throw.
                    X_axis_type = x_value.GetType();
                    X_value_date_time = x_value;
                    Y_value = y_value;
                    // Tooltip defaults to "" in this overload but to null in the string overload,
                    // so a tooltip check has to handle both.
                    Tooltip = tooltip;
                    Date_time_format = date_time_format;
                }

                /// <summary>
                /// Reads x_value.GetType(), so a null x_value throws NullReferenceException.
                /// </summary>
                public Parameter(string x_value, double y_value, string tooltip = null)
                {
                    X_axis_type = x_value.GetType();
                    X_value_string = x_value;
                    Y_value = y_value;
                    Tooltip = tooltip;
                }
            }
        }

        /// <summary>
        /// Keys are Tuples, which compare by their components, so (1, "a") passed twice finds the
        /// same entry. Add throws on a duplicate pair, and the getter throws KeyNotFoundException
        /// for an absent pair. The setter adds or overwrites.
        /// </summary>
        public class TwoKeyDictionary<TKey1, TKey2, TValue> : Dictionary<Tuple<TKey1, TKey2>, TValue>
        {
            /// <summary>
            /// Each access builds a new Tuple. The lookup still finds the entry because Tuple
            /// equality compares Item1 and Item2, not references.
            /// </summary>
            public TValue this[TKey1 key1, TKey2 key2]
            {
                get { return base[Tuple.Create(key1, key2)]; }
                set { base[Tuple.Create(key1, key2)] = value; }
            }

            /// <summary>
            /// An overload that takes the two keys separately. The inherited Add(Tuple, value) is
            /// still available next to it.
            /// </summary>
            public void Add(TKey1 key1, TKey2 key2, TValue value)
            {
                base.Add(Tuple.Create(key1, key2), value);
            }

            /// <summary>
            /// A null component is allowed, as in (null, 2), because the tuple itself is never null
            /// and Tuple equality handles null items.
            /// </summary>
            public bool ContainsKey(TKey1 key1, TKey2 key2)
            {
                return base.ContainsKey(Tuple.Create(key1, key2));
            }
        }

        /// <summary>
        /// Sub_api_command lets a command hold child commands, forming a tree. It is null when the
        /// argument is omitted, so the child list needs a null check before it is walked.
        /// </summary>
        public class ApiMessageCommandType
        {
            public string Name;
            public int Api_message_id;
            public List<string> Result_Values;
            public List<ApiMessageParameterType> Parameters;
            public List<ApiMessageCommandType> Sub_api_command;

            public ApiMessageCommandType(string name, int api_message_id, List<string> result_Values, List<ApiMessageParameterType> parameters, List<ApiMessageCommandType> sub_api_command = null)
            {
                Name = name;
                Api_message_id = api_message_id;
                Parameters = parameters;
                Result_Values = result_Values;
                // The lists are stored as the references given, not copied.
                Sub_api_command = sub_api_command;
            }
        }

        /// <summary>
        /// Min_value is int? but Max_value is long?, so the upper bound can go past int.MaxValue,
        /// for example 4294967295 for a full 32-bit range.
        /// </summary>
        public class ApiMessageParameterType
        {
            public string Name;
            public ParameterType Type;
            public ParameterOptions Parameter_value_type;
            public Dictionary<string, int> Values;
            public int? Default_value;
            public int? Min_value;
            public long? Max_value;
            /// <summary>
            /// Always starts at 0 and is not set from any constructor argument.
            /// </summary>
            public int Calculated_value;
            public bool Save_only_changes;
            public bool extend_this_values;

            /// <summary>
            /// Values is built only when both name and value lists are given; otherwise it stays
            /// null. Names are paired with values by position: ["Off", "On"] with [0, 1] gives
            /// {Off: 0, On: 1}. A duplicate name throws, a values list shorter than the names
            /// throws ArgumentOutOfRangeException, and extra values are ignored.
            /// </summary>
            public ApiMessageParameterType(string name, ParameterType type, ParameterOptions parameter_value_type = ParameterOptions.Value, List<string> parameters_name = null, List<int> parameters_value = null, int? default_value = null, int? min_value = null, long? max_value = null)
            {
                Name = name;
                Type = type;
                Parameter_value_type = parameter_value_type;
                if (parameters_name != null && parameters_value != null)
                    Values = parameters_name.Select((k, i) => new { k, v = parameters_value[i] }).ToDictionary(x => x.k, x => x.v);
                Default_value = default_value;
                Min_value = min_value;
                Max_value = max_value;
                Calculated_value = 0;
                Save_only_changes = false;
                extend_this_values = false;
            }

            /// <summary>
            /// Values 0 to 5 in declaration order, from Value 0 to Table 5. Value is the
            /// constructor's default.
            /// </summary>
            public enum ParameterOptions
            {
                Value,
                List,
                Bool,
                Bitmap,
                TimeSpan,
                Table
            }

            /// <summary>
            /// Byte 0, Short 1 and Long 2. The constructor gives no default for this argument, so
            /// callers always pass it.
            /// </summary>
            public enum ParameterType
            {
                Byte,
                Short,
                Long
            }
        }

        /// <summary>
        /// The three field strings start empty, while the two image-path properties declared below
        /// start null.
        /// </summary>
        public class UserInfoType
        {
            public string Logo_image_path;
            public string Company_name;
            public string State;

            public UserInfoType()
            {
                Logo_image_path = string.Empty;
                Company_name = string.Empty;
                State = string.Empty;
            }

            public string Log_out_image_path { get; set; }
            public string Restart_As_image_path { get; set; }
        }

        /// <summary>
        /// One debug name with its parameters. Each parameter holds its own list of timestamped
        /// values, and the constructor creates the top list empty.
        /// </summary>
        public class DebugFileDataType
        {
            public string Debug_name;
            public List<DebugFileParamType> Debug_parameters;

            public DebugFileDataType()
            {
                Debug_name = string.Empty;
                Debug_parameters = new List<DebugFileParamType>();
            }
        }

        /// <summary>
        /// Show_data has an internal setter, so only code in the same assembly can change it. Both
        /// flags start true.
        /// </summary>
        public class DebugFilter
        {
            public bool Show_header { get; set; }
            public List<Param> Parameters { get; set; }
            public bool Show_data { get; internal set; }

            public DebugFilter()
            {
                Parameters = new List<Param>();
                Show_header = true;
                Show_data = true;
            }

            /// <summary>
            /// Enabled_params holds WPF CheckBox controls. Reading their properties from a thread
            /// other than the one that made them throws InvalidOperationException.
            /// </summary>
            public class Param
            {
                public int Row_number { get; set; }
                public int Debug_type { get; set; }
                public List<int> Param_ids { get; set; }
                public List<CheckBox> Enabled_params { get; set; }

                public Param()
                {
                    Row_number = 0;
                    Debug_type = 0;
                    Param_ids = new List<int>();
                    Enabled_params = new List<CheckBox>();
                }

                /// <summary>
                /// This overload leaves Enabled_params null, unlike the parameterless one, and
                /// keeps the caller's param_ids list rather than a copy.
                /// </summary>
                public Param(int debug_type, int row_number, List<int> param_ids)
                {
                    Debug_type = debug_type;
                    Row_number = row_number;
                    Param_ids = param_ids;
                }
            }
        }

        /// <summary>
        /// Row_id is text while Param_id is a double. The constructor starts them at "" and 0.0,
        /// with an empty list of values.
        /// </summary>
        public class DebugFileParamType
        {
            public string Name;
            public string Row_id;
            public double Param_id;
            public List<DebugFileParamvaluesType> Values;

            public DebugFileParamType()
            {
                Name = string.Empty;
                Row_id = string.Empty;
                Param_id = 0.0;
                Values = new List<DebugFileParamvaluesType>();
            }
        }

        public class DebugFileParamvaluesType
        {
            public DateTime Timestamp;
            public double Value;
            public string Value_string;

            public DebugFileParamvaluesType()
            {
                // new DateTime() is DateTime.MinValue, so an unset value sorts before any real
                // timestamp.
                Timestamp = new DateTime();
                Value = 0.0;
                Value_string = string.Empty;
            }
        }

        /// <summary>
        /// Pairs a parameter name with one timestamped reading.
        /// </summary>
        public class DebugGraphParameterType
        {
            public string Parameter_name;
            public GraphValueType Graph_Value;

            public DebugGraphParameterType(string parameter_name, GraphValueType graph_Value)
            {
                Parameter_name = parameter_name;
                Graph_Value = graph_Value;
            }

            public class GraphValueType
            {
                public DateTime Timestamp { get; set; }
                public double Value { get; set; }

                public GraphValueType(DateTime timestamp, double value)
                {
                    Timestamp = timestamp;
                    Value = value;
                }
            }
        }

        /// <summary>
        /// A saved debug record: an id and a name, then rows. Each row is a timestamped list of
        /// name/value parameters, each with a selection flag, and the values are kept as strings.
        /// </summary>
        public class DebugSaveType
        {
            public int Debug_id;
            public string Debug_name;
            public List<RowType> Debug_rows;

            public DebugSaveType(int debug_id, string debug_name, List<RowType> debug_rows)
            {
                Debug_id = debug_id;
                Debug_name = debug_name;
                Debug_rows = debug_rows;
            }

            public class RowType
            {
                public string Row_name;
                public List<Parameter> Parameters;
                public DateTime Time_stamp;

                public RowType(string debug_row_name, List<Parameter> parameters, DateTime timestamp)
                {
                    Row_name = debug_row_name;
                    Parameters = parameters;
                    Time_stamp = timestamp;
                }

                public class Parameter
                {
                    public string Name;
                    public string Value;
                    public bool Is_selected;

                    public Parameter(string name, string value, bool is_selected)
                    {
                        Name = name;
                        Value = value;
                        Is_selected = is_selected;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a table name with its DataTable.
        /// </summary>
        public class LocalDatabaseBackupType
        {
            public string Table_name;
            public DataTable Table;

            public LocalDatabaseBackupType(string table_name, DataTable table)
            {
                Table_name = table_name;
                // The DataTable reference is kept, not cloned, so later changes to that table show
                // through this object.
                Table = table;
            }
        }

        /// <summary>
        /// Both lists are created empty, so callers can add to them without a null check.
        /// </summary>
        public class DBComplexStringParse
        {
            public List<int> range1;
            public List<int> range2;

            public DBComplexStringParse()
            {
                range1 = new List<int>();
                range2 = new List<int>();
            }
        }

        #region Data_History
        /// <summary>
        /// ClassData_History
        /// </summary>
        public class ImagePathAttribute : Attribute
        {
            public string Path { get; set; }

            /// <summary>
            /// With no AttributeUsage declared, the defaults apply: it can go on any target, at
            /// most once per target, and it is inherited. DataHistoryFilter reads it back through
            /// Path.
            /// </summary>
            public ImagePathAttribute(string path)
            {
                Path = path;
            }
        }

        /// <summary>
        /// Implicit values 0 to 5 in declaration order. The trailing comma after the last member is
        /// allowed.
        /// </summary>
        public enum ImageType
        {
            Operation_status,
            Active_zone,
            Data_history_schema_charging_status,
            Data_history_schema_depart,
            Data_history_schema_operation_starting_mode,
            Data_history_schema_wire_distance,
        }

        /// <summary>
        /// The Selected... properties are set to one of the entries of the matching list, not to a
        /// copy of it.
        /// </summary>
        public class DataHistoryFilter
        {
            public Dictionary<DataHistoryDateRange, string> Periods { get; set; }
            public KeyValuePair<DataHistoryDateRange, string> SelectedPeriod { get; set; }
            public List<int> SoftwareVersions { get; set; }
            public int? SelectedSoftwareVersion { get; set; }

            public List<ComboBoxItems> OperationStatus { get; set; }
            public ComboBoxItems SelectedOperationStatus { get; set; }
            public ComboBoxItems SelectedOperationStatusDetailed { get; set; }
            public List<ComboBoxItems> OperationStatusDetailed { get; set; }
            public Zones? SelectedZone { get; set; }
            public List<ComboBoxItems> StartOperationModes { get; set; }
            public ComboBoxItems SelectedStartOperationMode { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }

            /// <summary>
            /// Builds the combo box sources from the enums' Description and ImagePath attributes. A
            /// member without an attribute gets an empty string for it. Each Selected... default is
            /// looked up by its All value, so First throws if that member is removed from its enum.
            /// </summary>
            public DataHistoryFilter(List<int> softwareVersions, DateTime startDate, DateTime endDate)
            {
                // The version list is kept as given. No software version and no zone are selected
                // at the start.
                SoftwareVersions = softwareVersions;
                SelectedSoftwareVersion = null;
                SelectedZone = null;
                StartDate = startDate;
                EndDate = endDate;

                //Periods
                Type type;
                // These locals are shared by the four loops below. Each loop resets path and val
                // for every member, so a member without an attribute does not inherit the previous
                // member's text.
                MemberInfo[] memInfo;
                var val = "";
                Object[] attributes;
                Periods = new Dictionary<DataHistoryDateRange, string>();
                // Enum.GetValues returns members sorted by numeric value, so the list order
                // follows the enum values, not their order in the source.
                foreach (DataHistoryDateRange enum_value in Enum.GetValues(typeof(DataHistoryDateRange)))
                {
                    type = enum_value.GetType();
                    // ToString gives the member name, and GetMember on that name returns the
                    // member's field, whose attributes are read next.
                    memInfo = type.GetMember(enum_value.ToString());
                    val = "";
                    // Only the first attribute is read. DescriptionAttribute does not allow
                    // multiple copies, so there is at most one.
                    attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        val = ((DescriptionAttribute)attributes[0]).Description;
                    }
                    // Add throws ArgumentException if two members ever share a numeric value,
                    // because GetValues would then return that value twice.
                    Periods.Add(enum_value, val);
                }

                // The default period is "all", the widest range.
                SelectedPeriod = Periods.First(a => a.Key == DataHistoryDateRange.all);

                //OperationStatus              
                OperationStatus = new List<ComboBoxItems>();
                string path;
                path = "";
                val = "";
                // Sorted by value: stuck 0, Return_to_base 1, All 2, so All is the last entry of
                // this list.
                foreach (RobotOperationStatus enum_value in Enum.GetValues(typeof(RobotOperationStatus)))
                {
                    type = enum_value.GetType();
                    memInfo = type.GetMember(enum_value.ToString());

                    // Reset for each member. RobotOperationStatus.All has no ImagePath attribute,
                    // so its path stays "".
                    path = "";
                    attributes = memInfo[0].GetCustomAttributes(typeof(ImagePathAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        path = ((ImagePathAttribute)attributes[0]).Path;
                    }

                    val = "";
                    attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        val = ((DescriptionAttribute)attributes[0]).Description;
                    }

                    // The enum value is boxed into Selected_item, and later lookups cast it back
                    // to RobotOperationStatus.
                    OperationStatus.Add(new ComboBoxItems(enum_value, val, path));
                }
                // SelectedOperationStatus refers to the same object as its list entry, so changing
                // the selection's properties also changes the entry.
                SelectedOperationStatus = OperationStatus.First(a => (RobotOperationStatus)a.Selected_item == RobotOperationStatus.All);

                //Operation StatusDetailed
                OperationStatusDetailed = new List<ComboBoxItems>();
                path = "";
                val = "";
                // Sorted by value: All 0, Good 1, Follow_up 2, stuck 3, Red_flag 4,
                // non_applicable_2 5.
                foreach (RobotOperationStatusDetailed enum_value in Enum.GetValues(typeof(RobotOperationStatusDetailed)))
                {
                    type = enum_value.GetType();
                    memInfo = type.GetMember(enum_value.ToString());

                    path = "";
                    // For All the attribute exists but holds an empty path, which gives the same
                    // "" as a member that has no attribute.
                    attributes = memInfo[0].GetCustomAttributes(typeof(ImagePathAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        path = ((ImagePathAttribute)attributes[0]).Path;
                    }

                    val = "";
                    attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        val = ((DescriptionAttribute)attributes[0]).Description;
                    }

                    OperationStatusDetailed.Add(new ComboBoxItems(enum_value, val, path));
                }
                // In RobotOperationStatusDetailed, All is 0, so the first item after sorting by
                // value is already All. The assignment below writes the same value back into that
                // item.
                SelectedOperationStatusDetailed = OperationStatusDetailed.First();
                SelectedOperationStatusDetailed.Selected_item = RobotOperationStatusDetailed.All;

                //Start Operation Modes
                StartOperationModes = new List<ComboBoxItems>();

                path = "";
                val = "";

                // Sorted by value, Auto_from_base 0 to Manual_from_lawn 3, then All 4, so All is
                // again the last entry.
                foreach (RobotOperationStartMode enum_value in Enum.GetValues(typeof(RobotOperationStartMode)))
                {
                    type = enum_value.GetType();
                    memInfo = type.GetMember(enum_value.ToString());

                    path = "";
                    attributes = memInfo[0].GetCustomAttributes(typeof(ImagePathAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        path = ((ImagePathAttribute)attributes[0]).Path;
                    }

                    val = "";
                    attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        val = ((DescriptionAttribute)attributes[0]).Description;
                    }

                    StartOperationModes.Add(new ComboBoxItems(enum_value, val, path));
                }
                SelectedStartOperationMode = StartOperationModes.First(a => (RobotOperationStartMode)a.Selected_item == RobotOperationStartMode.All);
            }
        }

        /// <summary>
        /// The numbers are set explicitly. The Description text is what DataHistoryFilter shows in
        /// its period list.
        /// </summary>
        public enum DataHistoryDateRange
        {
            [Description("Last day")]
            last_day = 0,
            [Description("Last 7 days")]
            last_7_days = 1,
            [Description("Last 30 days")]
            last_30_days = 2,
            [Description("Last 3 months")]
            last_3_months = 3,
            [Description("Last year")]
            last_year = 4,
            [Description("All")]
            all = 5
        }

        /// <summary>
        /// Each member's Description and ImagePath are read by reflection in DataHistoryFilter. All
        /// is the value used as the no-filter default there.
        /// </summary>
        public enum RobotOperationStatus
        {
            /// <summary>
            /// stuck is 0 here but 3 in RobotOperationStatusDetailed, even though both carry
            /// "Analysis" and the X icon. A value cast from one enum to the other therefore names a
            /// different member.
            /// </summary>
            [Description("Analysis")]
            [ImagePathAttribute(@"\Icons\Data History\X.png")]
            stuck = 0,
            [Description("Reached base")]
            [ImagePathAttribute(@"\Icons\Data History\V.png")]
            Return_to_base = 1,
            [Description("All")]
            All = 2
        }

        public enum RobotOperationStatusDetailed
        {
            [Description("All")]
            [ImagePathAttribute(@"")]
            All = 0,
            [Description("Good")]
            [ImagePathAttribute(@"\Icons\Data History\V.png")]
            Good=1,
            [Description("Follow Up")]
            [ImagePathAttribute(@"\Icons\Data History\follow up.png")]
            Follow_up=2,
            [Description("Analysis")]
            [ImagePathAttribute(@"\Icons\Data History\X.png")]
            stuck=3,
            [Description("Red Flag")]
            [ImagePathAttribute(@"\Icons\Data History\red flag.png")]
            Red_flag =4,
            [Description("None Applicable")]
            [ImagePathAttribute(@"\Icons\Data History\non applicable.png")]
            non_applicable_2=5
        }

        /// <summary>
        /// All = 4 follows the four start modes and is used as the no-filter default in
        /// DataHistoryFilter.
        /// </summary>
        public enum RobotOperationStartMode
        {
            [Description("Automatic from base")]
            [ImagePathAttribute(@"\Icons\Data History\BS Automatic_grey.png")]
            Auto_from_base = 0,
            [Description("Automatic from lawn")]
            [ImagePathAttribute(@"\Icons\Data History\Automatic from lawn_grey.png")]
            Auto_from_lawn = 1,
            [Description("Manual from base")]
            [ImagePathAttribute(@"\Icons\Data History\BS Manual_grey.png")]
            Manual_from_base = 2,
            [Description("Manual from lawn")]
            [ImagePathAttribute(@"\Icons\Data History\Manual_grey.png")]
            Manual_from_lawn = 3,
            [Description("All")]
            All = 4
        }

        /// <summary>
        /// Summary of one robot for the data history view.
        /// </summary>
        public class DataHistoryRobotInfo
        {
            public string SerialNumber { get; set; }
            public string Model { get; set; }
            public TimeSpan TotalWorKTime { get; set; }
            public int OperationCycle { get; set; }
            public Zones ActiveZone { get; set; }

            public string SWVersion { get; set; }
            public string MonitorVersion { get; set; }
            /// <summary>
            /// UI Firmware
            /// </summary>
            public int UIVersion { get; set; } // ui firmware
            public int RBLEVersion { get; set; }
            public DateTime LastSoftwareUpdate { get; set; }

            public DataHistoryRobotInfo()
            {
            }

            /// <summary>
            /// Copies each property one by one. The members are strings, numbers, TimeSpan,
            /// DateTime and Zones, which must be a value type since Zones? compiles, so the copy
            /// shares no mutable state with the source. A null argument throws
            /// NullReferenceException.
            /// </summary>
            public DataHistoryRobotInfo(DataHistoryRobotInfo dataHistoryRobotInfo)
            {
                SerialNumber = dataHistoryRobotInfo.SerialNumber;
                Model = dataHistoryRobotInfo.Model;
                TotalWorKTime = dataHistoryRobotInfo.TotalWorKTime;
                OperationCycle = dataHistoryRobotInfo.OperationCycle;
                ActiveZone = dataHistoryRobotInfo.ActiveZone;
                SWVersion = dataHistoryRobotInfo.SWVersion;
                MonitorVersion = dataHistoryRobotInfo.MonitorVersion;
                UIVersion = dataHistoryRobotInfo.UIVersion;
                RBLEVersion = dataHistoryRobotInfo.RBLEVersion;
                LastSoftwareUpdate = dataHistoryRobotInfo.LastSoftwareUpdate;
            }          
        }

        /// <summary>
        /// Each row fills either OperationStatus or OperationStatusDetailed, depending on which
        /// constructor builds it.
        /// </summary>
        public class DataHistoryOperationList
        {
            public int ID { get; set; }
            public DateTime StartTime { get; set; }
            public RobotOperationStatus OperationStatus { get; set; }
            public RobotOperationStatusDetailed OperationStatusDetailed { get; set; }
            public RobotOperationStartMode StartMode { get; set; }

            public DataHistoryOperationList()
            {
            }

            /// <summary>
            /// OperationStatusDetailed is left at its 0 value, which is All.
            /// </summary>
            public DataHistoryOperationList(int id, DateTime startTime, RobotOperationStatus operationStatus, RobotOperationStartMode startMode)
            {
                ID = id;
                StartTime = startTime;
                OperationStatus = operationStatus;
                StartMode = startMode;
            }
            /// <summary>
            /// OperationStatus is left at its 0 value, which is stuck.
            /// </summary>
            public DataHistoryOperationList(int id, DateTime startTime, RobotOperationStatusDetailed operationStatus, RobotOperationStartMode startMode)
            {
                ID = id;
                StartTime = startTime;
                OperationStatusDetailed = operationStatus;
                StartMode = startMode;
            }
            public DataHistoryOperationList(DataHistoryOperationList dataHistoryOperationList)
            {
                ID = dataHistoryOperationList.ID;
                StartTime = dataHistoryOperationList.StartTime;
                OperationStatus = dataHistoryOperationList.OperationStatus;
                OperationStatusDetailed = dataHistoryOperationList.OperationStatusDetailed;
                StartMode = dataHistoryOperationList.StartMode;
            }
        }

        #endregion
        /// <summary>
        /// An address, a message and credentials kept as plain strings, stored as given.
        /// </summary>
        public class HttpParamType
        {
            public string Dns_path;
            public string Message;
            public string User_name;
            public string Password;

            public HttpParamType(string dns_path, string message, string user_name, string password)
            {
                Dns_path = dns_path;
                Message = message;
                User_name = user_name;
                Password = password;
            }
        }

        /// <summary>
        /// The same four fields as HttpParamType, as a separate type.
        /// </summary>
        public class FtpParamType
        {
            public string Dns_path;
            public string Message;
            public string User_name;
            public string Password;

            public FtpParamType(string dns_path, string message, string user_name, string password)
            {
                Dns_path = dns_path;
                Message = message;
                User_name = user_name;
                Password = password;
            }
        }

        /// <summary>
        /// Adds Port, kept as a string, and Default_db, which is filled from the default_catalog
        /// argument.
        /// </summary>
        public class SqlParamType
        {
            public string Dns_path;
            public string Message;
            public string User_name;
            public string Password;
            public string Port;

            public string Default_db;

            public SqlParamType(string dns_path, string message, string user_name, string password, string port, string default_catalog)
            {
                Dns_path = dns_path;
                Message = message;
                User_name = user_name;
                Password = password;
                Port = port;
                Default_db = default_catalog;
            }
        }

        /// <summary>
        /// Table, CreationScript and NeedToNotify are set by neither constructor, so they start
        /// null, null and false.
        /// </summary>
        public class DbTablesType
        {
            public string Table_name;
            public Func<DataTable, object, bool> Save_table_function;

            /// <summary>
            /// Has a private setter, so only the first constructor can set it. The second
            /// constructor leaves it null.
            /// </summary>
            public object ObjectToUpdate { get; private set; }
            public List<string> Column_name_for_sorting;
            public string CreationScript;
            public bool Update;
            public bool NeedToNotify;

            public DataTable Table;

            public DbTablesType(string table_name, Func<DataTable, object, bool> save_table_function, object objectToUpdate, List<string> column_name_for_sorting = null, bool update = true)
            {
                Table_name = table_name;
                Save_table_function = save_table_function;
                Column_name_for_sorting = column_name_for_sorting;
                Update = update;
                ObjectToUpdate = objectToUpdate;
            }

            public DbTablesType(string table_name, Func<DataTable, object, bool> save_table_function, List<string> column_name_for_sorting = null, bool update = true)
            {
                Table_name = table_name;
                Save_table_function = save_table_function;
                Column_name_for_sorting = column_name_for_sorting;
                Update = update;
            }
        }

        /// <summary>
        /// The same fields as DbTablesType, with objectToUpdate as an optional last argument
        /// instead of a separate overload.
        /// </summary>
        public class DbTablesDescriptor<T>
        {
            public string Table_name;
            public Func<DataTable, object, bool> Save_table_function;
            public object ObjectToUpdate { get; private set; }
            public List<string> Column_name_for_sorting;
            public string CreationScript;
            public bool Update;
            public bool NeedToNotify;

            public DataTable Table;

            /// <summary>
            /// With objectToUpdate omitted, ObjectToUpdate stays null. Update defaults to true.
            /// </summary>
            public DbTablesDescriptor(string table_name, Func<DataTable, object, bool> save_table_function, List<string> column_name_for_sorting = null, bool update = true, object objectToUpdate = null)
            {
                Table_name = table_name;
                Save_table_function = save_table_function;
                Column_name_for_sorting = column_name_for_sorting;
                Update = update;
                ObjectToUpdate = objectToUpdate;
            }
        }

        public class FtpFileInfoType
        {
            public string Path;
            public DateTime Date_time;
            /// <summary>
            /// A long size, so files over 2 GB fit.
            /// </summary>
            public long Size;

            public FtpFileInfoType(string path, DateTime date_time, long size)
            {
                Path = path;
                Date_time = date_time;
                Size = size;
            }
        }

        public class ZalvefenTranslateUserType : ZalvefenTranslateUserTypeBase
        {
            /// <summary>
            /// Every permission and language flag starts false, and the strings start empty.
            /// </summary>
            public ZalvefenTranslateUserType()
            {
                User_name = string.Empty;
                Password = string.Empty;
                Translate_tab = false;
                Active = false;
                Version_managemant_tab = false;
                Packer_tab = false;
                Update_data_general_tables = false;
                User_confirm_version_type = UserConfirmVersionType.General;
                Admin_managment = false;
                Admin_name = string.Empty;

                German = false;
                Danish = false;
                French = false;
                Italian = false;
                Norwegian = false;
                Swedish = false;
                Dutch = false;
                Spanish = false;
                English_validation = false;
                Language_option = false;
                Export_to_excel = false;
                Controller_column = false;
                Delete_rows = false;
                First_validation = false;
            }

            /// <summary>
            /// Hands the row to the base constructor and skips the defaults that the parameterless
            /// constructor sets.
            /// </summary>
            public ZalvefenTranslateUserType(DataRow dataRow) : base(dataRow)
            {
            }
        }

        /// <summary>
        /// Mail settings. Max_size is a double and its unit is not stated here.
        /// </summary>
        public class MailConfigurationType
        {
            public string Application_type;
            public MailFeedbackType Feedback_type;
            public string Source_mail;
            public string User_name;
            public string Password;
            public int Port;
            public List<string> Mail_adresses;
            public string Smtp;
            public double Max_size;

            /// <summary>
            /// Smtp is left null. Port 0 and Max_size 0 are the unset defaults.
            /// </summary>
            public MailConfigurationType()
            {
                Application_type = string.Empty;
                Feedback_type = MailFeedbackType.None;
                Source_mail = string.Empty;
                User_name = string.Empty;
                Password = string.Empty;
                Port = 0;
                // Starts as an empty list, so addresses can be added without a null check.
                Mail_adresses = new List<string>();
                Max_size = 0;
            }
        }

        /// <summary>
        /// None is 0, so an unset feedback type reads as None, the constructor's default.
        /// </summary>
        public enum MailFeedbackType
        {
            None,
            Comments,
            Bug_report,
            Questions,
        }

        /// <summary>
        /// Marked serializable, so items can go through BinaryFormatter-style serialization.
        /// Selected_item must then also be serializable.
        /// </summary>
        [Serializable]
        public class ComboBoxItems
        {
            /// <summary>
            /// Typed as object so one item class can carry any enum value. Readers cast it back to
            /// the enum they expect.
            /// </summary>
            public object Selected_item
            {
                get;
                set;
            }

            public string Name
            {
                get;
                set;
            }
            public string Image_path
            {
                get;
                set;
            }

            public ComboBoxItems(object selected_item, string name, string image_path)
            {
                Selected_item = selected_item;
                Name = name;
                Image_path = image_path;
            }
            /// <summary>
            /// Leaves Selected_item null. The DataHistoryFilter lookups cast Selected_item to an
            /// enum, so they need items built with the other constructor.
            /// </summary>
            public ComboBoxItems(string name, string image_path)
            {
                Name = name;
                Image_path = image_path;
            }
        }

        /// <summary>
        /// Seven DataTables whose columns are defined below. The constructor adds no rows.
        /// </summary>
        public class SQLTestingTableType
        {
            public DataTable TVP_test;
            public DataTable TVP_test_command;
            public DataTable TVP_test_command_params;
            public DataTable TVP_user_test;
            public DataTable TVP_client_test_result;
            public DataTable TVP_client_test_result_details;
            public DataTable TVP_bit_test_result;
            /// <summary>
            /// Procedure parameters by name, plus a list of output parameter names. Both start
            /// empty.
            /// </summary>
            public Dictionary<string, object> Proc_parameters;
            public List<string> Stored_proc_output_param;
            public SQLTestingTableType()
            {
                Proc_parameters = new Dictionary<string, object>();
                Stored_proc_output_param = new List<string>();

                TVP_test = new DataTable();
                TVP_test_command = new DataTable();
                TVP_test_command_params = new DataTable();
                TVP_client_test_result = new DataTable();
                TVP_client_test_result_details = new DataTable();
                TVP_bit_test_result = new DataTable();
                TVP_user_test = new DataTable();
                #region TVP_test_definition
                // Columns added without a type default to string, so these values are stored as
                // text.
                TVP_test.Columns.Add("TestName");
                TVP_test.Columns.Add("RequiredLoops");
                TVP_test.Columns.Add("RequiredTime");
                TVP_test.Columns.Add("ButtonText");
                TVP_test.Columns.Add("ButtonImagePath");
                TVP_test.Columns.Add("TestMessage");
                TVP_test.Columns.Add("TestImagePath");
                TVP_test.Columns.Add("IndicationID");
                TVP_test.Columns.Add("TestDescription");
                TVP_test.Columns.Add("WhenToRun");
                TVP_test.Columns.Add("TestVersion");
                TVP_test.Columns.Add("SaveToDB"); // bool
                TVP_test.Columns.Add("SaveToFile");
                TVP_test.Columns.Add("BIShow");
                TVP_test.Columns.Add("LabelPrinterEnable");
                TVP_test.Columns.Add("EndingFailedTestID");
                TVP_test.Columns.Add("AutoTestConnection");
                TVP_test.Columns.Add("AutoChargeCheck");
                TVP_test.Columns.Add("TestDesigner");
                #endregion

                #region TVP_test_command_param
                // Typed columns here, unlike the other tables, so values of another type are
                // converted on assignment, and the assignment fails if they cannot be.
                TVP_test_command.Columns.Add("CommandID", typeof(int));
                TVP_test_command.Columns.Add("LoopID", typeof(int));
                TVP_test_command.Columns.Add("TestDeviceID", typeof(int));
                TVP_test_command.Columns.Add("CommandFunctionID", typeof(int));
                TVP_test_command.Columns.Add("CommandName", typeof(string));
                TVP_test_command.Columns.Add("APIMessageID", typeof(int));
                TVP_test_command.Columns.Add("APIMessageType", typeof(int));
                TVP_test_command.Columns.Add("SubAPIMessageType", typeof(int));
                TVP_test_command.Columns.Add("WaitForResult", typeof(bool));
                TVP_test_command.Columns.Add("CommandParameters", typeof(string));
                TVP_test_command.Columns.Add("UserMessage", typeof(string));
                TVP_test_command.Columns.Add("ImagePath", typeof(string));
                TVP_test_command.Columns.Add("PassNextCommand", typeof(int));
                // FailNextCommand is a string column while PassNextCommand is int, so the two take
                // different value forms, and a non-numeric value fails only for PassNextCommand.
                TVP_test_command.Columns.Add("FailNextCommand", typeof(string));
                TVP_test_command.Columns.Add("PassUserMessage", typeof(string));
                TVP_test_command.Columns.Add("PassImagePath", typeof(string));
                TVP_test_command.Columns.Add("FailUserMessage", typeof(string));
                TVP_test_command.Columns.Add("FailImagePath", typeof(string));
                TVP_test_command.Columns.Add("OkButtonText", typeof(string));
                TVP_test_command.Columns.Add("CancelButtonText", typeof(string));
                TVP_test_command.Columns.Add("InternalCommandID", typeof(int));
                TVP_test_command.Columns.Add("InternalTestID", typeof(int));
                TVP_test_command.Columns.Add("MaxCommunicationRetry", typeof(int));
                TVP_test_command.Columns.Add("CommandDelay", typeof(int));
                TVP_test_command.Columns.Add("IsCancelButtonStopTest", typeof(bool));
                TVP_test_command.Columns.Add("InternalBitCommand", typeof(string));
                TVP_test_command.Columns.Add("ResponseTimeout", typeof(int));
                TVP_test_command.Columns.Add("MaxFailedCount", typeof(int));
                TVP_test_command.Columns.Add("CommandParameterString", typeof(string));
                TVP_test_command.Columns.Add("CommandErrorGroup", typeof(string));
                TVP_test_command.Columns.Add("TestDesigner", typeof(string));
                #endregion

                #region TVP_test_command_params
                // Untyped again, so the expected-value columns hold text. DataTable filtering or
                // sorting on them compares as strings, where "10" sorts before "9".
                TVP_test_command_params.Columns.Add("CommandID");
                TVP_test_command_params.Columns.Add("LoopID");
                TVP_test_command_params.Columns.Add("ParamIndex");
                TVP_test_command_params.Columns.Add("ParamName");
                TVP_test_command_params.Columns.Add("MinExpectedValue");
                TVP_test_command_params.Columns.Add("MaxExpectedValue");
                TVP_test_command_params.Columns.Add("AnalizeFunction");
                TVP_test_command_params.Columns.Add("SamplingTime");
                TVP_test_command_params.Columns.Add("SamplingNumber");
                TVP_test_command_params.Columns.Add("SamplingDelay");
                TVP_test_command_params.Columns.Add("SamplingTimeout");
                TVP_test_command_params.Columns.Add("RequiredValueMin");
                TVP_test_command_params.Columns.Add("RequiredValueMax");
                TVP_test_command_params.Columns.Add("ExpectedValues");
                TVP_test_command_params.Columns.Add("InputMask");
                TVP_test_command_params.Columns.Add("MaxRetry");
                #endregion

                #region TVP_user_test_definition
                TVP_user_test.Columns.Add("TestID");
                TVP_user_test.Columns.Add("TestName");
                TVP_user_test.Columns.Add("RobotType");
                TVP_user_test.Columns.Add("TestOrderID");
                TVP_user_test.Columns.Add("IsTest");
                TVP_user_test.Columns.Add("IsCalibration");
                TVP_user_test.Columns.Add("IsBITTest");
                TVP_user_test.Columns.Add("IsBITCalibration");
                TVP_user_test.Columns.Add("AllowedUsers");
                TVP_user_test.Columns.Add("Comments");
                #endregion
            }


        }

        public class SdFileType
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public double Size { get; set; }
            public string Content { get; set; }
            public DateTime Datetime { get; set; }
            public bool Is_read { get; set; }
            public string ColorSet { get; set; }

            /// <summary>
            /// Datetime keeps the default DateTime value, and ColorSet stays null.
            /// </summary>
            public SdFileType(bool is_read = false)
            {
                Id = 0;
                Name = string.Empty;
                Size = 0.0;
                Content = string.Empty;
                Is_read = is_read;
            }
        }

        /// <summary>
        /// A priority queue of outgoing byte packets held in a list and searched in order. A Mutex
        /// guards the list in Enqueue, Index_get_by_priority, Dequeue and Packet_exist.
        /// </summary>
        public class OutgoingPacketsQueue
        {
            public class OutgoingPacketsQueueItem
            {
                /// <summary>
                /// The priority range is 0 to 10, and these constants are private to the item
                /// class.
                /// </summary>
                const int PRIORITY_VALUE_MAX = 10;
                const int PRIORITY_VALUE_MIN = 0;

                public byte[] Values;
                public int Priority;
                public CommunicationType Communication;
                /// <summary>
                /// Stays at the default DateTime value unless the constructor is given a later
                /// time.
                /// </summary>
                public DateTime End_time = new DateTime();

                /// <summary>
                /// Priority is clamped to PRIORITY_VALUE_MIN..PRIORITY_VALUE_MAX: a request of 15
                /// is stored as 10 and one of -3 as 0.
                /// </summary>
                public OutgoingPacketsQueueItem(byte[] new_value, ref CommunicationType new_communication, int new_priority, DateTime new_end_time)
                {
                    Values = new_value;
                    Priority = new_priority;
                    // The communication argument is passed by ref but only read, so the caller's
                    // variable is not changed here.
                    Communication = new_communication;
                    End_time = new_end_time;

                    if (Priority > PRIORITY_VALUE_MAX)
                        Priority = PRIORITY_VALUE_MAX;
                    if (Priority < PRIORITY_VALUE_MIN)
                        Priority = PRIORITY_VALUE_MIN;
                }
            }





            /// <summary>
            /// The list is static, so every OutgoingPacketsQueue instance shares it. Constructing
            /// another queue replaces the list for all of them and drops any packets still waiting.
            /// </summary>
            public static volatile List<OutgoingPacketsQueueItem> m_items;
            /// <summary>
            /// Starts unsignalled. Each Set releases one waiting thread and then resets, and
            /// several Sets before a wait count as one, so one wake can stand for several queued
            /// packets.
            /// </summary>
            public AutoResetEvent m_outgoing_communication_auto_reset_event;
            /// <summary>
            /// A Mutex is owned by the thread that takes it, so each WaitOne must be released on
            /// that same thread. The mutex belongs to each instance, while m_items is shared by all
            /// instances.
            /// </summary>
            Mutex mutex;

            /// <summary>
            /// Reads as 0 while the shared list is null, so callers can loop on Count before any
            /// queue has been constructed.
            /// </summary>
            public int Count
            {
                get
                {
                    if (m_items == null) return 0;
                    return m_items.Count;
                }
            }

            public OutgoingPacketsQueue()
            {
                m_items = new List<OutgoingPacketsQueueItem>();
                m_outgoing_communication_auto_reset_event = new AutoResetEvent(false);
                mutex = new Mutex();
            }



            /// <summary>
            /// Adds a packet for the sender and wakes it. new_timeout is in seconds: with 5,
            /// End_time becomes now + 5 s. With 0 or a negative value, End_time keeps its default
            /// DateTime value. new_priority is clamped to 0..10 by the item constructor.
            /// </summary>
            public void Enqueue(byte[] new_value, ref CommunicationType communication, int new_priority, int new_timeout = -1, bool remote_control_is_on = false)
            {
                try
                {
                    // new DateTime() is DateTime.MinValue. An item queued without a timeout
                    // therefore has an End_time earlier than now, and Item_is_timeout reports true
                    // for it.
                    DateTime new_end_time;
                    new_end_time = new DateTime();
                    if (new_timeout > 0)
                    {
                        new_end_time = DateTime.Now.AddSeconds(new_timeout);
                    }

                    // A packet whose bytes match one already queued is not added again, but the
                    // event is still set so the sender wakes and handles the queued copy. With
                    // remote control on, the check is skipped and every repeat is queued.
                    if (Packet_exist(new_value)&&!remote_control_is_on)
                    {
                        m_outgoing_communication_auto_reset_event.Set();
                        return;
                    }

                    OutgoingPacketsQueueItem outgoingPacketsQueueItem = new OutgoingPacketsQueueItem(new_value, ref communication, new_priority,new_end_time);
                    if (outgoingPacketsQueueItem == null)
                    {
                        Logger.Log.Info(string.Format("Enqueue outgoing Packet NULL,new_value.Count = {0}, communication = {1}, new_priority = {2}", 
                            new_value.Count(), communication, new_priority));
                    }
                    // WaitOne blocks while another method holds the mutex. Index_get_by_priority
                    // holds it for its whole scan, so Enqueue can wait there.
                    mutex.WaitOne();
                    m_items.Add(outgoingPacketsQueueItem);
                    mutex.ReleaseMutex();
                    // The event is set after the add, so a sender woken by it finds the new item
                    // in the list.
                    m_outgoing_communication_auto_reset_event.Set();
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so a failed Enqueue returns normally and
                    // the caller is not told of the failure.
                    Logger.Log.Error("Array error - " + e.Message);
                }
            }

            /// <summary>
            /// Returns the index of the highest-priority item, or -1 when the list is null or
            /// empty. The comparison is strictly greater, so among equal priorities the earliest
            /// item wins: for priorities [3, 7, 7] the result is 1. Pair this with Dequeue(index)
            /// to take the item out.
            /// </summary>
            public int Index_get_by_priority()
            {
                int Index = -1;
                // Starts at 0, the lowest clamped priority, and is overwritten from the first item
                // before the loop runs.
                int Max_Priority = 0;
                if (m_items == null)
                    return Index;
                // Holds the mutex for the whole scan so Dequeue and Packet_exist cannot change the
                // list meanwhile. The release at the end also runs after a caught exception.
                mutex.WaitOne();
                try
                {
                    if (Count > 0)
                    {
                        if (m_items.Count > 0)
                        {
                            if (m_items[0] != null)
                            {
                                Max_Priority = m_items[0].Priority;
                                Index = 0;
                            }
                        }
                    }

                    // The loop starts again at 0, so item 0 is compared with itself and keeps
                    // Index 0 unless a later item has a higher priority.
                    for (int i = 0; i < Count; i++)
                    {
                        if (m_items[i] == null)  // Prevent crash
                        {
                            m_items.RemoveAt(i);
                        }
                        else if (m_items.Count >= i)
                        {
                            if (m_items.Count > 0)
                            {
                                if (m_items[i] != null)
                                {
                                    int new_max_Priority = m_items[i].Priority;
                                    if (Max_Priority < new_max_Priority)
                                    {
                                        Max_Priority = new_max_Priority;
                                        Index = i;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                    //  Prevent crash
                    Logger.Log.Error(string.Format("Variables - m_items={0},  m_items.count= {1}, Count={2} - {3}", m_items, m_items != null ? m_items.Count : 0, Count, error.Message));
                }

                mutex.ReleaseMutex();
                return Index;
            }

            /// <summary>
            /// Removes and returns the item at index, or returns null when index is negative or not
            /// below Count. The value from Index_get_by_priority can be passed straight in, and -1
            /// yields null.
            /// </summary>
            public OutgoingPacketsQueueItem Dequeue(int index)
            {
                OutgoingPacketsQueueItem outgoingPacketsQueueItem = null;

                mutex.WaitOne();
                try
                {
                    // Count is read inside the mutex, so the bounds check sees the list as it
                    // stands under the lock.
                    if ((Count > index) && (index >= 0))
                    {
                        outgoingPacketsQueueItem = m_items[index];
                        m_items.RemoveAt(index);
                    }
                }
                catch (Exception e)
                {
                    // Logs at debug level and returns null, the same result as an out-of-range
                    // index.
                    Logger.Log.DebugFormat("List have total {0} items, error  - {1}", m_items.Count, e.Message);
                }

                mutex.ReleaseMutex();
                return outgoingPacketsQueueItem;
            }

            /// <summary>
            /// Compares packet contents byte by byte with SequenceEqual, not by array reference, so
            /// a freshly built array equal to a queued one counts as present. A null packet returns
            /// false without taking the mutex.
            /// </summary>
            private bool Packet_exist(byte[] new_value)
            {
                if (new_value == null)
                {
                    return false;
                }

                mutex.WaitOne();

                try
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (m_items != null)
                        {
                            if (m_items.Count > i)
                            {
                                if (m_items[i] != null)
                                {
                                    if (m_items[i].Values != null)
                                    {
                                        var value = m_items[i].Values;
                                        // SequenceEqual needs the same length and the same bytes
                                        // in the same order: {1, 2} matches {1, 2} but not {1, 2,
                                        // 0}.
                                        if (value.SequenceEqual(new_value))
                                        {
                                            // This return leaves before the release at the end of
                                            // the method, so the mutex is released here. Without
                                            // it the mutex would stay held.
                                            mutex.ReleaseMutex();
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception is logged and treated as not found, so Enqueue then goes on to
                    // add the packet.
                    Logger.Log.Warn(string.Format("Do nothing, variables : m_items={0}, m_items.count={1} Count={2}, error - {3} inner error - {4}", m_items, m_items != null ? m_items.Count : 0, Count, e.Message, e.InnerException == null ? "none" : e.InnerException.Message));
                }

                mutex.ReleaseMutex();
                return false;
            }

            /// <summary>
            /// True when the item's End_time is earlier than the current local time. An index out
            /// of range gives false. This method reads the list without taking the mutex.
            /// </summary>
            public bool Item_is_timeout(int index)
            {
                bool Is_timeout = false;
                if (Count > index && index >= 0)
                {
                    var item_in_queue = m_items[index];

                    // With a 5-second timeout, End_time is 5 s after the enqueue, and the item
                    // counts as timed out once that moment has passed.
                    if (item_in_queue.End_time < DateTime.Now)
                    {
                        Is_timeout = true;
                    }
                }

                return Is_timeout;
            }
        }

        /// <summary>
        /// One binary to pack: its target, its Mcu text, the source file path, the Fbuff_offset and
        /// Target_offset offsets, and a three-part version, all stored as given.
        /// </summary>
        public class PackerFile
        {
            public PackerTargetType Target;
            public string Mcu;
            public string BinFilePath;
            public int Fbuff_offset;
            public int Target_offset;
            public int Version_major;
            public int Version_minor;
            public int Version_patch;

            public PackerFile(PackerTargetType target,
                string mcu,
                string bin_file,
                int fbuff_offset,
                int target_offset,
                int version_major,
                int version_minor,
                int version_patch)
            {
                Target = target;
                Mcu = mcu;
                BinFilePath = bin_file;
                Fbuff_offset = fbuff_offset;
                Target_offset = target_offset;
                Version_major = version_major;
                Version_minor = version_minor;
                Version_patch = version_patch;
            }

            /// <summary>
            /// The Description text is the label for each target.
            /// </summary>
            public enum PackerTargetType
            {
                [Description("Controller")]
                Controller,
                [Description("Monitor")]
                Monitor,
                /// <summary>
                /// The labels differ from the member names: UI_loader is shown as "UI Firmware" and
                /// UI_app as "UI".
                /// </summary>
                [Description("UI Firmware")]
                UI_loader,
                [Description("UI")]
                UI_app
            }
        }

        /// <summary>
        /// String names with mixed casing, for example "Bit" next to "eeprom_string_set". A
        /// case-sensitive comparison needs the exact text.
        /// </summary>
        public static class ApiMessageIdNames
        {
            public const string A2D = "A2d";
            public const string TELEMETRY = "Telemetry";
            public const string BIT = "Bit";
            public const string ACKNOWLEDGE = "Acknowledge";
            public const string DUMMY = "Dummy";
            public const string EEPROM_PARAM_GET = "Eeprom_param_get";
            public const string EEPROM_PARAM_SET = "Eeprom_param_set";
            public const string FACTORY_DEFAULT = "Factory_default";
            public const string EEPROM_STRING_GET = "Eeprom_string_get";
            public const string MENU_PLACE_SET = "Menu_place_set";
            public const string FAKE_BUTTON_PRESS = "Fake_button_press";
            public const string EEPROM_PARAM_GET_DEFAULT = "Eeprom_param_get_default";
            public const string FINAL_TEST_ENABLE = "Final_test_enable";
            public const string RESET = "Reset";
            public const string ROBOT_CONFIGURATION = "Robot_configuration";
            public const string SLEEP = "Sleep";
            public const string CHARGE_PREPARE = "Charge_prepare";
            public const string CHARGE_EXIT = "Charge_exit";
            public const string MOW_MOTOR = "Mow_motor";
            public const string DRIVE_NAVIGATION = "Drive_navigation";
            public const string AUTOMATIC_OPERATION = "Automatic_operation";
            public const string MISCELLANEOUS = "Miscellaneous";
            /// <summary>
            /// The entries from here on are all lowercase, unlike the capitalised names above.
            /// </summary>
            public const string EEPROM_STRING_SET = "eeprom_string_set";
            public const string DRIVE_MOTOR = "drive_motor";
            public const string EEPROM_PARAMS_GET = "eeprom_params_get";
            public const string REMOTE_CONTROL = "remote_control";
            public const string USER_MESSAGE = "user_message";
            public const string SPECIAL_INFORMATION = "special_information";
            public const string EXTERNAL_DATA = "external_data";
            public const string EEPROM_DEFAULT_PARAMS_GET = "eeprom_default_params_get";
            public const string EEPROM_PARAMS_SET = "eeprom_params_set";
            public const string EEPROM_PARAMS_GET_1 = "eeprom_params_get_1";
            public const string ROBOT_OPERATION_INFORMATION_GET = "robot_operation_information_get";
            public const string ROM_MEMORY_TEST          = "rom_memory_test";
            public const string FINAL_TEST_DISABLE       = "disable_final_test";
            public const string SWITCH_TO_BOOT_MODE      = "switch_to_boot_mode";
            public const string SEND_STRING_COMMAND_TO_GSM_JALVEMEX = "send_string_command_to_gsm_jalvemex";
            public const string SET_SETTINGS = "set_settings";
            public const string SAFTY_EVENT = "safty_event";
            public const string SAFTY_SENSOR_ON_OFF = "safty_sensor_on_off";
        }

        public enum BackgroundThreadState
        {
            Start,
            Search_robot_configuration,
            Get_settings,
            Download_from_WCF,
            Check_For_New_Version,
            Insert_new_traslations,
            Extract_zip_tamlates,
            Update_remote_sql_data,
            Download_stm_files,
            /// <summary>
            /// The earlier members take 0 to 8 implicitly, so 9 is not used by any state.
            /// </summary>
            Finish = 10
        }
        /// <summary>
        /// Ids at the top of the byte range, 0xFF and 0xFE, so they do not overlap ordinary string
        /// ids below them.
        /// </summary>
        public enum EepromStringIdType
        {
            eeprom_string_index = 0xFF,
            fixed_eeprom_string_id = 0xFE,
        }

        /// <summary>
        /// Implicit values from go 0 to stop 4, so an unset field reads as go.
        /// </summary>
        public enum FakeButtons
        {
            go,
            cancel,
            up,
            down,
            stop
        }

        public enum ProductionProcedureState
        {
            Init,
            Get_parameters,
            Update_result
        }

        /// <summary>
        /// Implicit values 0 to 6. init is 0 and is what an unset field reads as, and Finish,
        /// Paused and Falure are 4, 5 and 6.
        /// </summary>
        public enum ProcesState
        {
            init,
            in_process,
            file_download,
            programming,
            Finish,
            Paused,
            Falure
        }

        /// <summary>
        /// Invalid is 0, so a default-initialised mode reads as Invalid.
        /// </summary>
        public enum RobotSystemMode
        {
            [Description("Invalid")]
            Invalid,
            [Description("Idle")]
            Idle,
            [Description("Charge")]
            Charge,
            [Description("Automatic operation")]
            AutomaticOperation,
            [Description("Remote control")]
            RemoteControl,
            [Description("Test")]
            Test,
        }

        public static class RobotState
        {
            /// <summary>
            /// Sensor values keyed by int, null until assigned elsewhere.
            /// </summary>
            public static Dictionary<int, double> Robot_sensors_state;

            /// <summary>
            /// Member values are implicit, 0 to 15 in order. Inserting or reordering a member
            /// shifts every later value and breaks the bit allocation the comment below refers to.
            /// </summary>
            public enum StateDebug
            {
                // CONTROLLER SECTION 
                // Don't Change order , the spread sheet allocate those bits.
                Bumper_state,
                Wire_state,
                Lift_state,
                Lift_press_state,
                Tilt_state,
                Slope_state,
                Battery_state,
                Mow_motor_overheat_detect_left,
                Mow_motor_overheat_detect_right,
                local_skill_info_state_cur,
                global_skill_info_state_cur,
                automatic_operation_info_state_cur,
                DS_search,
                System_mode,
                Robot_button_press_bitmap,
                drive_overcurrent_type

            }
        }
        public enum SdCardCommand
        {
            /// <summary>
            /// The values are explicit, so reordering the members keeps the numbers. None 0 is the
            /// unset default.
            /// </summary>
            None = 0,
            Get_files_name = 1,
            Get_file_content = 2,
            Delete_file = 3,
            Delete_all_files = 4
        }

        /// <summary>
        /// Keys of a software-update command's parameters: key 0 the release, key 1 the override
        /// flag, key 2 the test version.
        /// </summary>
        public enum ERPDefaultDictionary
        {
            Test_release_id = 0,
            Test_id = 2
        }

        /// <summary>
        /// Success is 0, so an unassigned result of this type reads as Success.
        /// </summary>
        public enum GsmConnectionErrorType
        {
            Success,
            ServerConnectionError,
            GsmNotFoundOnServer,
            ExpectedDataNotRecived,
            Exeption,
            GsmNotIncludePriorityData,
            GsmDisable,
            lowRssi
        }

        /// <summary>
        /// The numeric values are given explicitly and stay fixed when members are reordered.
        /// </summary>
        public enum NextCommandType
        {
            [Description("Go To Next Command")]
            Next = 0,
            [Description("Finish Test")]
            End = 1,
            [Description("Select Next Command By Id")]
            Custom = 2
        }

        /// <summary>
        /// none is 0 and is the default of an unset field.
        /// </summary>
        public enum SearchRobotComPortMode
        {
            none,
            single_port,
            all_ports
        }
        /// <summary>
        /// None is 0 and is the default of an unset field.
        /// </summary>
        public enum TestingConfigurationParamType
        {
            None,
            Eeprom,
            SignalType
        }

        #endregion ENUM's
    }
}
