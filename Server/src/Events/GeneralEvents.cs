/*
 * Defines the event-argument payloads the server raises to report connections, device responses,
 * database and file results, progress and user-interface selections. Every other class derives
 * from BaseEventArgs, which adds a Sender and a Publish_time. Of the constructors here, only
 * FactoryDefaultEvent fills Sender and none fills Publish_time, so raisers set those through the
 * properties. Constructors copy their arguments straight into public fields and store list and
 * table references rather than copies, so the event and its raiser share them. Many parameters are
 * optional and default to null, false, zero or empty text, so handlers must allow for those
 * values.
 */
using Infra;
using Infra.Testing;
using System.Collections.Generic;
using Infra.ConnectionObjects;
using Infra.DatabaseObjects;
using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.UserInteractions;
using Server.Data_History;
using System;
using System.Data;
using System.Reflection;
using Newtonsoft.Json;

namespace Server.Events
{
    /// <summary>
    /// Base event that init Publish_Time & sender
    /// </summary>
    public class BaseEventArgs : System.EventArgs
    {
        //General
        private object sender;        // object attecched to event
        /// <summary>
        /// Stays DateTime.MinValue until the Publish_time setter is called.
        /// </summary>
        private DateTime publish_Time;
        /// <summary>
        /// Leaves Sender null and Publish_time at DateTime.MinValue; each derived constructor here
        /// calls it implicitly.
        /// </summary>
        public BaseEventArgs()
        {
        }
        /// <summary>
        /// sender object
        /// </summary>
        public object Sender
        {
            // Plain pass-through to the field, with no copy and no check.
            get { return sender; }
            set { sender = value; }
        }

        /// <summary>
        /// date time of event publish
        /// </summary>
        public DateTime Publish_time
        {
            // Plain pass-through; nothing here stamps the current time automatically.
            get { return publish_Time; }
            set { publish_Time = value; }
        }
    }    

    #region Specific events
    // Specific event will send

    /// <summary>
    /// Sent to create a command list for cobot
    /// </summary>
    public class CobotCommandEvent : BaseEventArgs
    {
        /// <summary>
        /// Holds the caller's list itself, so later changes to that list show through the event.
        /// </summary>
        public List<CobotCommand> CobotCommandTable;
        
        public CobotCommandEvent(List<CobotCommand> cobotCommandTable)
        {
            CobotCommandTable = cobotCommandTable;
        }
    }
    public class ConnectDisconnectEvent : BaseEventArgs
    {
        public bool Connect_to_robot;
        public string Port;
        /// <summary>
        /// port defaults to the empty string, not null, when only the connect flag is given.
        /// </summary>
        public ConnectDisconnectEvent(bool connect_to_robot, string port = "")
        {
            this.Connect_to_robot = connect_to_robot;
            Port = port;
        }
    }
    public class ERPRobotInfoEvent : BaseEventArgs
    {
        /// <summary>
        /// Keyed by ERPRobot objects, so dictionary lookups depend on how that type defines
        /// equality and hashing.
        /// </summary>
        public Dictionary<ERPRobot, string> ERPRobotInfo;
        public ERPRobotInfoEvent(Dictionary<ERPRobot, string> eRPRobotInfo)
        {
            ERPRobotInfo = eRPRobotInfo;
        }
    }

    public class ERPPartInfoEvent : BaseEventArgs
    {
        /// <summary>
        /// Keyed by ERPPart objects, with the same dependence on that type's equality and hashing.
        /// </summary>
        public Dictionary<ERPPart, string> ERPPartInfo;
        public ERPPartInfoEvent(Dictionary<ERPPart, string> eRPPartInfo)
        {
            ERPPartInfo = eRPPartInfo;
        }
    }

    public class SystemViewPresetLoadedEvent : BaseEventArgs
    {
        /// <summary>
        /// Stores the caller's list reference unchanged; a null argument is kept as null.
        /// </summary>
        public List<Infra.SystemViem.SystemViewPreset> SystemViewPresetObject;
        public SystemViewPresetLoadedEvent(List<Infra.SystemViem.SystemViewPreset> systemViewPresetObject)
        {
            SystemViewPresetObject = systemViewPresetObject;
        }
    }

    public class FrontboardReplecementEvent : BaseEventArgs
    {
        public bool Pass;
        public string Message;
        public string BLE_name;

        /// <summary>
        /// All three values are stored as given; nothing ties Message or BLE_name to the Pass
        /// result.
        /// </summary>
        public FrontboardReplecementEvent(bool pass,string message, string ble_name)
        {
            Pass = pass;
            Message = message;
            BLE_name = ble_name;
        }
    }

    /// <summary>
    /// Sent to notify server that FTP connection is established
    /// </summary>
    public class FTPConnectionEvent : BaseEventArgs
    {
        public bool Connected;
        public string Message;

        /// <summary>
        /// Same Connected and Message shape as the HTTP, local SQL, remote SQL and priority
        /// connection events, but they share no type below BaseEventArgs, so each one needs its own
        /// handler.
        /// </summary>
        public FTPConnectionEvent(bool connected, string message)
        {
            Connected = connected;
            Message = message;
        }
    }

    /// <summary>
    /// Sent to Notify server that HTTPs connection is established     
    /// </summary>
    public class HTTPConnectionEvent : BaseEventArgs
    {
        public bool Connected;
        public string Message;

        /// <summary>
        /// Both values are required; nothing checks that Message agrees with Connected.
        /// </summary>
        public HTTPConnectionEvent(bool connected, string message)
        {
            Connected = connected;
            Message = message;
        }
    }

    /// <summary>
    /// Sent to notify server that Local DB connection is established
    /// </summary>
    public class LocalSQLConnectionEvent : BaseEventArgs
    {
        public bool Connected;
        public string Message;

        /// <summary>
        /// Stored as given, with no default for either value.
        /// </summary>
        public LocalSQLConnectionEvent(bool connected, string message)
        {
            Connected = connected;
            Message = message;
        }
    }

    /// <summary>
    /// Sent when associated events for checking communication connections are completed.
    /// triggered by ConnectionTest/
    /// </summary>
    public class ConnectionTestEvent : BaseEventArgs
    {
        /// <summary>
        /// One flag per connection target; the flags are independent, so any mix of true and false
        /// can arrive in one event.
        /// </summary>
        public bool Remote_db_connected;
        public bool Local_db_connected;
        public bool MTD_file_server_connected;
        public bool ERP_server_connected;
        public string Test_connection_messages;
        public string Notification_message;

        /// <summary>
        /// All six values are required and stored as given; the two texts are kept apart, one for
        /// the test results and one for notification.
        /// </summary>
        public ConnectionTestEvent(bool remote_db_connected, bool local_db_connected, bool mtd_file_server_connected, bool erp_server_connected, string test_connection_messages, string notification_message)
        {
            Remote_db_connected = remote_db_connected;
            Local_db_connected = local_db_connected;
            MTD_file_server_connected = mtd_file_server_connected;
            ERP_server_connected = erp_server_connected;
            Test_connection_messages = test_connection_messages;
            Notification_message = notification_message;
        }
    }

    /// <summary>
    /// Sent when changes in ports names or type.
    /// Including open,close,insert, move ports between types
    /// </summary>
    public  class ConnectionPortsChangeEvent : BaseEventArgs
    {
        /// <summary>
        /// Has a private setter, so only the constructor fills it; it is null when the caller omits
        /// devices.
        /// </summary>
        public List<DeviceInfo> Devices { get; private set; }

        public Dictionary<string, ConnectionType> All_ports;
        /// <summary>
        /// Null by default, like Devices, so an event built with only the port map carries just
        /// All_ports.
        /// </summary>
        public ChangesForCombo All_connections_changes;

        public ConnectionPortsChangeEvent(Dictionary<string, ConnectionType> all_ports, ChangesForCombo all_connections_changes = null, List<DeviceInfo> devices = null)
        {
            All_ports = all_ports;
            All_connections_changes = all_connections_changes;
            Devices = devices;
        }
    }

    /// <summary>
    /// Sent when Update software version table event occur (triggerd by boot automation)
    /// </summary>
    public class SoftwareVersionEvent : BaseEventArgs
    {
        public List<SoftwareVersion> Software_verions;
        public DataTable Software_verions_dataTable;

        /// <summary>
        /// The list is required but the DataTable form defaults to null; nothing checks that the
        /// two describe the same rows.
        /// </summary>
        public SoftwareVersionEvent(List<SoftwareVersion> software_verions, DataTable software_verions_dataTable = null)
        {
            Software_verions = software_verions;
            Software_verions_dataTable = software_verions_dataTable;
        }
    }

    /// <summary>
    /// Sent to notify server that remote SQL DB connection is established 
    /// </summary>
    public class SQLServerConnectionEvent : BaseEventArgs
    {
        public bool Connected;
        public string Message;

        /// <summary>
        /// Same required pair as the other connection events, stored without checks.
        /// </summary>
        public SQLServerConnectionEvent(bool connected, string message)
        {
            Connected = connected;
            Message = message;
        }
    }
    public class SystemViewResultsEvent : BaseEventArgs
    {
        /// <summary>
        /// RecordingItem is null after the two-argument constructor and holds the given item after
        /// the three-argument one.
        /// </summary>
        public List<IViewDataObjectBase> SystemViewResults;
        public Infra.SystemViem.SystemViewRecordingItem RecordingItem;       
        public MethodInfo CommandMethodInfo;

        /// <summary>
        /// Sets RecordingItem to null explicitly, which matches the field's default.
        /// </summary>
        public SystemViewResultsEvent(MethodInfo commandMethodInfo, List<IViewDataObjectBase> systemViewResults)
        {           
            CommandMethodInfo = commandMethodInfo;
            SystemViewResults = systemViewResults;
            RecordingItem = null;
        }

        /// <summary>
        /// Same as the two-argument form, plus the recording item, which may itself be passed as
        /// null.
        /// </summary>
        public SystemViewResultsEvent(MethodInfo commandMethodInfo, List<IViewDataObjectBase> systemViewResults, Infra.SystemViem.SystemViewRecordingItem recordingItem)
        {
            CommandMethodInfo = commandMethodInfo;
            SystemViewResults = systemViewResults;
            RecordingItem = recordingItem;
        }
    }

    /// <summary>
    /// Sent when trigger System view commands events
    /// </summary>
    public class SystemViewObjectsEvent : BaseEventArgs
    {
        public List<Infra.SystemViem.SystemViewParameter> SystemViewObjectList;

        /// <summary>
        /// Stores the caller's list reference; a null argument stays null.
        /// </summary>
        public SystemViewObjectsEvent(List<Infra.SystemViem.SystemViewParameter> systemViewObjectList)
        {
            SystemViewObjectList = systemViewObjectList;
        }
    }
    public class SystemViewCategoriesEvent : BaseEventArgs
    {
        public List<Infra.SystemViem.SystemViewCategory> SystemViewCategories;

        /// <summary>
        /// Stores the caller's list reference without a copy.
        /// </summary>
        public SystemViewCategoriesEvent(List<Infra.SystemViem.SystemViewCategory> systemViewCategories)
        {
            SystemViewCategories = systemViewCategories;
        }
    }

    /// <summary>
    /// Sent when triggerd background workers for connecting priority received.
    /// Once back ground works complete their job and send data back.
    /// </summary>
    public class PriorityConnectionEvent : BaseEventArgs
    {
        public bool Connected;
        public string Message;

        /// <summary>
        /// Same Connected and Message pair as the connection events above.
        /// </summary>
        public PriorityConnectionEvent(bool connected, string message)
        {
            Connected = connected;
            Message = message;
        }
    }   

    #endregion Specific Events

    /// <summary>
    /// Sent when user click on time scatter graph in analysis module
    /// </summary>
    public class LineChartChangePointEvent : BaseEventArgs
    {
        public DateTime Date_time;
        public double Y_value;

        /// <summary>
        /// Both values are stored as given; assigning Y_value first has no effect on the result.
        /// </summary>
        public LineChartChangePointEvent(DateTime date_time, double y_value)
        {
            Y_value = y_value;
            Date_time = date_time;
        }
    }

    /// <summary>
    /// Sent with every device communication new object retrive event
    /// </summary>
    public class RobotStateEvent : BaseEventArgs
    {
        // currently empty
        public RobotStateEvent()
        {
        }
    }

    /// <summary>
    /// Sent when received from device, sd card state change event
    /// </summary>
    public class SdCardEvent : BaseEventArgs
    {
        /// <summary>
        /// The command, file list, end flag and count are required, while File_name and
        /// File_content default to null, so handlers must check them before use.
        /// </summary>
        public List<GlobalVariables.SdFileType> Sd_files;
        public GlobalVariables.SdCardCommand Sd_card_command;
        public string File_name;
        public string File_content;
        public bool Proccess_end;
        /// <summary>
        /// Stored as given and not derived from Sd_files.Count, so the two can differ.
        /// </summary>
        public int Files_count;

        public SdCardEvent(GlobalVariables.SdCardCommand sd_card_command, List<GlobalVariables.SdFileType> sd_files, bool proccess_end, int files_count, string file_name = null, string file_content = null)
        {
            Sd_card_command = sd_card_command;
            Sd_files = sd_files;
            Proccess_end = proccess_end;
            Files_count = files_count;
            File_name = file_name;
            File_content = file_content;
        }
    }  

    /// <summary>
    /// Sent when polt point is selected in analysis module
    /// </summary>
    public class ChartSelectedPointEvent : BaseEventArgs
    {
        /// <summary>
        /// Typed as object, so handlers must cast it to whatever type the chart supplies.
        /// </summary>
        public object Point;

        public ChartSelectedPointEvent(object point)
        {
            Point = point;
        }
    }

    /// <summary>
    /// Sent with every device communication event
    /// </summary>
    public class GeneralEvent : BaseEventArgs
    {
        public bool? Debug_enable;
        /// <summary>
        /// Not a constructor parameter, so it stays null unless assigned after construction.
        /// </summary>
        public int? Rom_crc;
        public bool? Send_rom_crc;
        public bool? Factory_default;
        public bool? Robot_connected_not_support;
        public GeneralEvent(bool? debug_enable = null, bool? send_rom_crc = null, bool? factory_default = null, bool? robot_connected_not_support = null)
        {
            // Each check only skips an assignment that would leave the field null anyway, so the
            // four fields end up equal to their arguments; an event built with no arguments has
            // all five nullable fields null.
            if (debug_enable != null) Debug_enable = debug_enable;
            if (send_rom_crc != null) Send_rom_crc = send_rom_crc;
            if (factory_default != null) Factory_default = factory_default;
            if (robot_connected_not_support != null) Robot_connected_not_support = robot_connected_not_support;
        }
    }

    /// <summary>
    /// Sent when response from device message is processed in device api
    /// </summary>
    public class DeviceResponseEvent : BaseEventArgs
    {
        public DeviceType Device_type;
        public RobotResponse Response_info;

        /// <summary>
        /// The constructor takes response_info first and device_type second, the reverse of the
        /// field order.
        /// </summary>
        public DeviceResponseEvent(RobotResponse response_info, DeviceType device_type)
        {
            Device_type = device_type;
            Response_info = response_info;
        }
    }

    /// <summary>
    /// Sent after pull translate tables from DB
    /// </summary>
    public class LanguageTableEvent : BaseEventArgs
    {
        public DataTable Admin_table;
        public DataTable Language_table;
        public DataTable Stop_reasons;
        public DataTable Departure_disable_reasons;
        public List<ZalvefenTranslateUserTypeBase> Zalvefen_translate_user;
        public DataTable Robot_messages;
        public DataTable Edge_end_reasons_table;
        public DataTable Edge_near_wire_end_reasons;
        public DataTable Operation_stop_states;
        public DataTable Operation_stop_event_types;

        /// <summary>
        /// Every table defaults to null, so one event can carry any subset, for example only
        /// Language_table. Parameter order differs from field order, with zalvefen_translate_user
        /// third, before stop_reasons, so positional arguments must follow the signature.
        /// </summary>
        public LanguageTableEvent(DataTable language_table = null, DataTable admin_table = null, List<ZalvefenTranslateUserTypeBase> zalvefen_translate_user = null, DataTable stop_reasons = null, DataTable departure_disable_reasons = null, DataTable robot_messages = null, DataTable edge_end_reasons_table = null, DataTable edge_near_wire_end_reasons = null, DataTable operation_stop_states = null, DataTable operation_stop_event_types = null)
        {
            Language_table = language_table;
            Admin_table = admin_table;
            Stop_reasons = stop_reasons;
            Departure_disable_reasons = departure_disable_reasons;
            Zalvefen_translate_user = zalvefen_translate_user;
            Robot_messages = robot_messages;
            Edge_end_reasons_table = edge_end_reasons_table;
            Edge_near_wire_end_reasons = edge_near_wire_end_reasons;
            Operation_stop_states = operation_stop_states;
            Operation_stop_event_types = operation_stop_event_types;
        }
    }

    /// <summary>
    /// Sent event after device reads data history (Bootloader)
    /// </summary>
    public class RobotHistoryEvent : BaseEventArgs
    {
        public RobotType Robot_type;
        public DataHistoryAPI Data_history_api;
        public RkDataHistoryAPI Rk_data_history_api;
        public RtDataHistoryAPI Rt_data_history_api;
        public  bool Valid_robot;

        /// <summary>
        /// Only robot_type is required; the three history API references default to null, and
        /// Valid_robot defaults to true unless the caller passes false.
        /// </summary>
        public RobotHistoryEvent(RobotType robot_type, DataHistoryAPI data_history_api = null, RkDataHistoryAPI rk_data_history_api = null, RtDataHistoryAPI rt_data_history_api = null, bool valid_robot = true)
        {
            Robot_type = robot_type;
            Data_history_api = data_history_api;
            Rk_data_history_api = rk_data_history_api;
            Rt_data_history_api = rt_data_history_api;
            Valid_robot = valid_robot;
        }
    }

    /// <summary>
    /// Sent by every StorecProcedure 
    /// </summary>
    public class StoredProcedureEvent : BaseEventArgs
    {
        public string Stored_procedure_name;
        public bool Success;
        public string Error_messages;
        /// <summary>
        /// Neither this field nor Client_test_result_id is set by the constructor, so both stay 0
        /// unless assigned after construction.
        /// </summary>
        public int New_test_id;
        public int Client_test_result_id;

        public StoredProcedureEvent(string stored_procedure_name, bool success, string error_messages)
        {
            Stored_procedure_name = stored_procedure_name;
            Success = success;
            Error_messages = error_messages;
        }
    }
    /// <summary>
    /// Sent when Update "Show settings in debug window" check boxes
    /// (User maintenace settings)
    /// </summary>
    public class DebugWindowConfigurationEvent : BaseEventArgs
    {
        public bool Debug_window_show_params;
        public bool Debug_window_show_raw_data;
        public bool Debug_window_show_selection;
        public bool Debug_window_show_graph;

        /// <summary>
        /// All four check-box states are required and stored unchanged.
        /// </summary>
        public DebugWindowConfigurationEvent(bool debug_window_show_params, bool debug_window_show_raw_data,
            bool debug_window_show_selection, bool debug_window_show_graph)
        {
            Debug_window_show_params = debug_window_show_params;
            Debug_window_show_raw_data = debug_window_show_raw_data;
            Debug_window_show_selection = debug_window_show_selection;
            Debug_window_show_graph = debug_window_show_graph;
        }
    }

    /// <summary>
    /// Sent after feedback send request
    /// </summary>
    public class SendFeedbackResponseEvent : BaseEventArgs
    {
        public bool Success;
        public string Message;

        /// <summary>
        /// Both values are required; Message is stored as given, including null.
        /// </summary>
        public SendFeedbackResponseEvent(bool success, string message)
        {
            Success = success;
            Message = message;
        }
    }

    /// <summary>
    /// Sent after load configuration settings request
    /// </summary>
    public class LoadSettingsResultEvent : BaseEventArgs
    {
        public bool Sucess;

        /// <summary>
        /// Carries only the result flag; no message travels with it.
        /// </summary>
        public LoadSettingsResultEvent(bool sucess)
        {
            Sucess = sucess;
        }
    }

    /// <summary>
    /// Sent after factory default request
    /// </summary>
    public class FactoryDefaultEvent : BaseEventArgs
    {
        public bool Success;
        public string Message;
        public FactoryDefaultType Factory_default_type;

        /// <summary>
        /// The only constructor in this file that fills the base Sender, which defaults to null.
        /// </summary>
        public FactoryDefaultEvent(bool success, string message, FactoryDefaultType factory_default_type, object sender = null)
        {
            Success = success;
            Message = message;
            Factory_default_type = factory_default_type;            
            Sender = sender;
        }
    }

    /// <summary>
    /// Sent when communication process start and end 
    /// </summary>
    public class RemoteAccessEvent : BaseEventArgs
    {
        public bool Is_connected;
        public string Station_name;
        public int Session_id;
        public string Robot_serial_number;
        public bool Is_update_setting_process;
        public string User_message;
        public int Eeprom_count;
        public int Recived_eeprom_index;

        /// <summary>
        /// Only the connection flag, station name and session id are required; robot_serial_number
        /// defaults to null, user_message to empty text rather than null, and both EEPROM counters
        /// to 0.
        /// </summary>
        public RemoteAccessEvent(bool is_connected, string station_name, int session_id, string robot_serial_number = null, bool is_update_setting_process = false, string user_message = "", int eeprom_count = 0, int recived_eeprom_index = 0)
        {
            Is_connected = is_connected;
            Station_name = station_name;
            Session_id = session_id;
            Robot_serial_number = robot_serial_number;
            Is_update_setting_process = is_update_setting_process;
            User_message = user_message;
            Eeprom_count = eeprom_count;
            Recived_eeprom_index = recived_eeprom_index;
        }
    }

    /// <summary>
    /// Sent when interface language change by user
    /// </summary>
    public class SelectedLanguageChangedEvent : BaseEventArgs
    {
        public LanguagesType Selected_languages;

        /// <summary>
        /// Stores the selected language value as given.
        /// </summary>
        public SelectedLanguageChangedEvent(LanguagesType selected_languages)
        {
            Selected_languages = selected_languages;
        }
    }

    /// <summary>
    /// Sent during updating software process (Including menu updates)
    /// </summary>
    public  class UpdateNewVersionEvent : BaseEventArgs
    {
        public  GlobalVariables.ProcesState Proces_state;
        public  double Status_bar_percent;
        public string Message;
        public ProgressInteraction ProgressInteraction;

        /// <summary>
        /// ProgressInteraction defaults to null; Status_bar_percent is a double stored without any
        /// range check.
        /// </summary>
        public UpdateNewVersionEvent(GlobalVariables.ProcesState procces_state, double status_bar_percent, string message, ProgressInteraction progressInteraction = null)
        {
            Proces_state = procces_state;
            Status_bar_percent = status_bar_percent;
            Message = message;
            ProgressInteraction = progressInteraction;
        }
    }

    /// <summary>
    /// Sent after received response from device Crc test event
    /// </summary>
    public class RomCrcTestEvent : BaseEventArgs
    {
        public int Rom_crc_result;
        public bool Pass;
        public string Message;
        public bool Crc_result_recived;

        /// <summary>
        /// message defaults to empty text and Crc_result_recived to false, so a call with only pass
        /// and a number reports that no result was received.
        /// </summary>
        public RomCrcTestEvent(bool pass, int rom_crc_result, string message = "", bool crc_result_recived = false)
        {
            Rom_crc_result = rom_crc_result;
            Pass = pass;
            Message = message;
            Crc_result_recived = crc_result_recived;
        }
    }

    /// <summary>
    /// Sent during saving debug file process
    /// </summary>
    public class SaveDebugFileEvent : BaseEventArgs
    {
        public  GlobalVariables.ProcesState Proces_state;
        public  double Status_bar_percent;
        public string Message;
        

        /// <summary>
        /// Same state, percent and message shape as UpdateNewVersionEvent, without
        /// ProgressInteraction.
        /// </summary>
        public SaveDebugFileEvent(GlobalVariables.ProcesState procces_state, double status_bar_percent, string message)
        {
            Proces_state = procces_state;
            Status_bar_percent = status_bar_percent;
            Message = message;            
        }
    }

    /// <summary>
    /// Sent with every response from device
    /// </summary>
    public class RobotResponseEvent : BaseEventArgs
    {
        /// <summary>
        /// Carries only the base Sender and Publish_time.
        /// </summary>
        public  RobotResponseEvent()
        {
        }
    }

    /// <summary>
    /// Sent after processed new test result debug file
    /// </summary>
    public class DebugFileAnalizeEvent : BaseEventArgs
    {
        public List<string> Fixed_debugs;
        public List<string> Unfixed_debugs;
        public List<GlobalVariables.DebugFileDataType> Standard_debug_file_data;
        public List<GlobalVariables.DebugFileDataType> Special_debug_file_data;
        public List<GlobalVariables.DateTimeStringPair> Undefined_debug_file_data;
        public TimeSpan auto_stop_time_span;

        /// <summary>
        /// All five lists start empty and the time span at zero, so handlers can iterate the lists
        /// without null checks even when the analysis adds nothing.
        /// </summary>
        public DebugFileAnalizeEvent()
        {
            Standard_debug_file_data = new List<GlobalVariables.DebugFileDataType>();
            Special_debug_file_data = new List<GlobalVariables.DebugFileDataType>();
            Undefined_debug_file_data = new List<GlobalVariables.DateTimeStringPair>();
            Fixed_debugs = new List<string>();
            Unfixed_debugs = new List<string>();
            auto_stop_time_span = new TimeSpan();
        }
    }

    /// <summary>
    /// Sent after processed new test result server settings file
    /// </summary>
    public class ServerSettingEvent : BaseEventArgs
    {
        /// <summary>
        /// Not a constructor parameter, so it stays null unless assigned after construction.
        /// </summary>
        public Dictionary<string, ConnectionType> All_ports;
        public List<SoftwareVersion> Software_verions_table;
        public DataTable Row_table;
        public DataTable Robot_operation_data_table;
        public DataTable Opreation_data_per_robot_type_table;
        public ChangesForCombo All_connections_changes;

        /// <summary>
        /// Every parameter defaults to null, so one event can carry any subset of these tables and
        /// lists.
        /// </summary>
        public ServerSettingEvent(DataTable row_table = null, List<SoftwareVersion> software_verions_table = null, DataTable robot_operation_data_table = null, DataTable opreation_data_per_robot_type_table = null, ChangesForCombo all_connections_changes = null)
        {
            Row_table = row_table;
            Software_verions_table = software_verions_table;
            Robot_operation_data_table = robot_operation_data_table;
            Opreation_data_per_robot_type_table = opreation_data_per_robot_type_table;
            All_connections_changes = all_connections_changes;
        }
    }

    /// <summary>
    /// Sent after load up load process from BT
    /// </summary>
    public class OperationLogResponseEvent : BaseEventArgs
    {
        public DataTable Operation_events_log_table;
        public DataTable Battery_run_time_log_table;

        /// <summary>
        /// Both table references are stored together as given; neither is checked for null.
        /// </summary>
        public OperationLogResponseEvent(DataTable operation_events_log_table, DataTable battery_run_time_log_table)
        {
            Operation_events_log_table = operation_events_log_table;
            Battery_run_time_log_table = battery_run_time_log_table;
        }
    }

    /// <summary>
    /// Sent when need to display user message of not error or info state
    /// </summary>
    public class UserMessageEvent : BaseEventArgs
    {
        public string Header;
        public string Message;
        public string Image_path;
        /// <summary>
        /// image_path defaults to null, so handlers must allow an event with no image path.
        /// </summary>
        public UserMessageEvent(string header, string message, string image_path = null)
        {
            Header = header;
            Message = message;
            Image_path = image_path;
        }
    }

    /// <summary>
    /// Sent when need to display metro dialog
    /// </summary>
    public class MetroDialogEvent : BaseEventArgs
    {
        public RobotResponse Response_info;
        public Dictionary<string, int> Analog_data_dictionary;

        /// <summary>
        /// The analog dictionary is stored by reference, keyed by string with int values, so later
        /// changes by the raiser show through the event.
        /// </summary>
        public MetroDialogEvent(RobotResponse response_info, Dictionary<string, int> analog_data_dictionary)
        {
            Response_info = response_info;
            Analog_data_dictionary = analog_data_dictionary;
        }
    }
}
