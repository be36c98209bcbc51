/*
 * Holds the server's process-wide state in one static class: device API slots, connection flags,
 * server and backup settings, debug-window switches and the System View recording being made or
 * played back. The static constructor runs once, on first use of Manager. It registers the
 * schedulers, sets the defaults, loads dealer info and server settings, and creates the wait
 * handles. A System View recording is started and stopped through SystemViewStateChanged, written
 * and read as JSON files, and replayed by SystemViewRecordingTimer. Robot queries send a request
 * through Robot_api and read the answer from Robot_api.RobotResponse, returning null, -1 or false
 * when there is no answer. User settings run through workflows on a worker task and report their
 * result through RobotInfoEventAggregator events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using DTO;
using Infra;
using Infra.AppStatistics;
using Infra.DatabaseObjects;
using Infra.Events;
using Infra.Exceptions;
using Infra.Extensions;
using Infra.General_Classes;
using Infra.RobotObjects;
using Infra.Translation;
using SolnoTo;
using MtdDownloadOperations;
using Newtonsoft.Json;
using Prism.Events;
using Server.ConnectionSM;
using Server.Device_Types;
using Server.Events;
using Server.Properties;
using Server.Scheduler;
using WebAPIAccess;
using Infra.SystemViem;
using Server.Workflows.RobotWorkflows;
using Infra.Workflows;

namespace Server
{
    public static partial class Manager
    {
        public static ConnectedMtdUserInfo UserInfo;
        private static CultureInfo _culture;
        /// <summary>
        /// SQL credentials kept as SecureString values; the static constructor sets both of them.
        /// </summary>
        private static System.Security.SecureString _sqlUser;
        private static System.Security.SecureString _sqlPass;
        public static List<string> AppStatisticProcessLog;
        private static ProgrammingProcessDetail ProgrammingProcessDetail;
        public static UserType User_type;
        public static bool Programming_mode;
        private static string Start_application_date_time;
        public static GlobalVariables.UserInfoType Dealer_info;
        public static bool Factory_deafult_is_on;
        /// <summary>
        /// Indexed directly by (int)DeviceType and sized in the static constructor so every enum
        /// value has a slot; a slot can be null, which Set_connection_type and Get_connection_type
        /// check before use.
        /// </summary>
        public static DeviceTypeAPI[] Devices;
        /// <summary>
        /// Keyed by the pair of device type and robot type, each pair mapping to its own list of
        /// message commands.
        /// </summary>
        public static GlobalVariables.TwoKeyDictionary<DeviceType, RobotType, List<GlobalVariables.ApiMessageCommandType>> Api_messages;
        public static RobotAPI Robot_api;
        public static RobotAPI SecondRobot;
        public static AteAPI Ate_api;
        public static DockingStationAPI Docking_station_api;
        public static MultimeterAPI Multimeter_api;
        public static MultimeterAPI Multimeter_api_2;
        public static MultimeterU1232A M_U1232A;
        public static GsmJalvemexAPI Gsm_jalvemex_api;
        public static CobotAPI Cobot_api;
        public static System.Diagnostics.Stopwatch Debuger_stopwatch;
        public static ConnectionManager RobotConnectionManager;
        public static bool Ble_dongle_driver_install;
        public static bool Is_bit_test;
        public static int Check_ftp_connection_timeout;
        private const int MAX_FTP_CONNECTION_TIMEOUT = 5;
        public static List<GlobalVariables.MailConfigurationType> Mails_configuration;
        public static GlobalVariables.MailConfigurationType Selected_mail_configuration;
        public static MailAPI Send_feedback_mail_api;
        public static List<ZalvefenTranslateUserTypeBase> Zalvefen_translate_users;
        /// <summary>
        /// Created by the field initializer, so it exists before the static constructor body runs.
        /// </summary>
        public static IEventAggregator EventAggregator = new EventAggregator();
        public static System.Timers.Timer CheckNewVersionTimer;
        private static bool Log_DebugRobot_firstTime = true;
        private static bool Log_DebugRobotFiltered_firstTime = true;
        public static Dictionary<string, bool> UpdatedTables= new Dictionary<string, bool>();
        /// <summary>
        /// The static constructor creates this unsignalled, so a WaitOne on it blocks until
        /// something calls Set.
        /// </summary>
        public static AutoResetEvent WaitForClientLoaded;
        public static string Application_local_folder_path;
        public static string Http_server_folder_path;
        public static string Http_server_user_name;
        public static string Http_server_pass;
        public static string Ftp_server_folder_path;
        public static string Ftp_server_user_name;
        public static string Ftp_server_pass;
        //Local Testing
        public static string Local_testing_file_path;
        public static string Local_testing_file_name;
        public static List<string> Local_testing_file_columns;
        private static ExcelAPI Local_testing_excel;
        public static int Local_testing_last_row;

        //Local DB Backup
        private static List<GlobalVariables.DbTablesType> Db_tables_to_backup;
        private static List<GlobalVariables.DbTablesType> Db_tables_to_backup_automation;
        private static List<GlobalVariables.DbTablesType> Db_Common_tables_to_backup;
        private static List<GlobalVariables.DbTablesType> Db_store_procedures_to_backup;
        private static List<GlobalVariables.DbTablesType> Db_user_defined_tables_to_backup;
        private static List<GlobalVariables.DbTablesType> Db_Statistics_store_procedures_to_backup;
        private static List<GlobalVariables.DbTablesType> Db_Statistics_user_defined_tables_to_backup;
        private static List<GlobalVariables.DbTablesType> Db_local_db_tables_to_upload;
        private static List<GlobalVariables.DbTablesType> Db_local_statistics_db_tables_to_upload;

        //Servers Configuration
        private static List<GlobalVariables.HttpParamType> Http_server_dns_list;
        private static List<GlobalVariables.FtpParamType> Ftp_server_dns_list;
        private static List<GlobalVariables.SqlParamType> Sql_server_dns_list;

        public static List<MtdFile> WCF_donload_needed;
        public static List<MtdFile> WCF_needed_software;
        public static bool Local_db_tamplates_exist;
        /// <summary>
        /// Starts at zero here and is set to zero again by the static constructor.
        /// </summary>
        public static int BalanceDBMaxRetry = 0;

        /// <summary>
        /// Network_connection_online is set to false by the static constructor; the other flags
        /// start at the bool default of false.
        /// </summary>
        public static bool Network_connection_online;
        public static bool MTD_files_server_connected;
        public static bool Remote_db_connected;
        public static bool Local_db_connected;
        public static bool Priotity_connected;

        /// <summary>
        /// Created empty by its field initializer, so it is never null when first read.
        /// </summary>
        public static List<GlobalVariables.LocalDatabaseBackupType> Local_sql_server_tables_to_upload = new List<GlobalVariables.LocalDatabaseBackupType>();


        /// <summary>
        /// When a recording starts, SystemViewStateChanged reads the user id and dealer id from
        /// ConnectedUser.Body on this session.
        /// </summary>
        public static MtdCredentials Connected_Mtd_Session;

        public static List<RobotDebugParam> Debug_selection_data_to_save;

        public static bool Debug_show_params_window;
        public static bool Debug_show_raw_data_window;
        public static bool Debug_show_selection_window;
        public static bool Debug_show_graph_window;

        public static string Excel_writing_time;

        private static string software_version_local_full_path;

        public static bool Robot_get_eeprom_params_enable;
        public static bool Robot_get_eeprom_strings_enable;
        public static bool Robot_get_debug_enable;
        public static bool Download_ble_files_success;

        private static List<string> Search_robot_com_ports;

        /// <summary>
        /// The static constructor records the id of whichever thread first touched Manager.
        /// </summary>
        public static int main_thread_id;
        public static int outgoing_thread_id;
        public static int incoming_thread_id;


        /// <summary>
        /// Last state applied by SystemViewStateChanged; the static constructor sets it to
        /// Not_Recording.
        /// </summary>
        private static SystemViewState SystemViewState;
        private static SystemViewPreset SystemViewPreset;
        /// <summary>
        /// Stays null until SystemViewStateChanged or SystemViewLoadRecording assigns it;
        /// SystemViewSetPoint and SystemViewSaveRecording dereference it.
        /// </summary>
        private static SystemViewRecording SystemViewRecording;
        /// <summary>
        /// Drives playback. Its Elapsed handler is attached in the static constructor, only the
        /// Playing state starts it, and its interval comes from the recording's GetInterval.
        /// </summary>
        private static System.Timers.Timer SystemViewRecordingTimer;

        /// <summary>
        /// Created signalled. The first Paused transition therefore passes its WaitOne at once and
        /// consumes the signal; later pauses block for up to two seconds unless Set is called.
        /// </summary>
        public static AutoResetEvent SystemViewPausedAutoResetEvent;
        /// <summary>
        /// Runs once per process. Robot_info has to exist before InitSchedulers, because each robot
        /// scheduler is given that same instance. Dealer info and server settings are loaded after
        /// the timers, lists and flags are in place.
        /// </summary>
        static Manager()
        {
            _sqlUser = "<SQL_USER>".ToSecuredString();
            _sqlPass = "<SQL_PASSWORD>".ToSecuredString();

            _culture = new CultureInfo("en-US");

            GlobalVariables.Robot_info = new RobotInfoType();
            // Runs before Start_application_date_time and the other fields are assigned, so the
            // schedulers are built while those fields still hold their defaults.
            InitSchedulers();
            Start_application_date_time =
                DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss.ffff");

            Debuger_stopwatch = new System.Diagnostics.Stopwatch();
            Network_connection_online = false;
            Robot_get_eeprom_params_enable = false;
            Robot_get_eeprom_strings_enable = false;
            Robot_get_debug_enable = false;
            Download_ble_files_success = true;
            SystemViewState = SystemViewState.Not_Recording;
            SystemViewPreset = new SystemViewPreset();
            main_thread_id = System.Threading.Thread.CurrentThread.ManagedThreadId;
            Clear_notification();
            Check_ftp_connection_timeout = 0;
            BalanceDBMaxRetry = 0;
            Api_messages = new GlobalVariables.TwoKeyDictionary<DeviceType, RobotType, List<GlobalVariables.ApiMessageCommandType>>();
            // Example: if the largest DeviceType value is 3, the array gets 4 slots (0 to 3), even
            // if some numbers in between are not used by the enum.
            Devices = new DeviceTypeAPI[Enum.GetValues(typeof(DeviceType)).Cast<int>().Max() + 1];
            Is_bit_test = false;
            SystemViewRecordingTimer = new System.Timers.Timer();
            // Only the handler is attached here; the timer runs only after
            // SystemViewStateChanged(Playing) starts it.
            SystemViewRecordingTimer.Elapsed += PlaySystemViewRecordTimerElapsed;
            Search_robot_com_ports = new List<string>();

            Load_dealer_info();
            GlobalVariables.Server_settings = Get_server_settings_info();
            GlobalVariables.New_translation_keys = new List<TranslationRowType>();
            GlobalVariables.RobotState.Robot_sensors_state = new Dictionary<int, double>();
            DataStore.SystemViewActiveParameters = new Dictionary<int, Infra.Interfaces.IViewDataObjectBase>();
            SystemViewPausedAutoResetEvent = new AutoResetEvent(true);
            WaitForClientLoaded = new AutoResetEvent(false);
            WaitForClientLoaded.Reset();
        }
        /// <summary>
        /// Registers every scheduler under a string name in SchedulerManager. The client type
        /// decides whether TestingScheduler gets true and whether a SystemViewScheduler is added at
        /// all. The number passed last to each constructor is that scheduler's own setting; robot
        /// schedulers also receive a callback such as Get_robot_telemetry or Disable_Sleep.
        /// </summary>
        private static void InitSchedulers()
        {
            if (Infra.GlobalVariables.ClientData.Client == ClientType.IndesignZalveFen)
            {
                SchedulerManager.Add("TestingScheduler", new TestingScheduler(GlobalVariables.Robot_info, true, 500));
                SchedulerManager.Add("SystemViewScheduler", new SystemViewScheduler(GlobalVariables.Robot_info, SystemViewHendler, 250));
            }
            else
                SchedulerManager.Add("TestingScheduler", new TestingScheduler(GlobalVariables.Robot_info, false, 500));

            SchedulerManager.Add("RobotConfigurationScheduler", new RobotConfigurationScheduler(GlobalVariables.Robot_info, 500));
            SchedulerManager.Add("RobotSettingsScheduler", new RobotSettingsScheduler(GlobalVariables.Robot_info, 5000));
            SchedulerManager.Add("UploadStatisticsScheduler", new UploadStatisticsScheduler(10000));
            SchedulerManager.Add("RobotTelemetryScheduler", new RobotTelemetryScheduler(GlobalVariables.Robot_info, Get_robot_telemetry, 250));
            SchedulerManager.Add("RobotAnalogReadingsScheduler", new RobotAnalogReadingsScheduler(GlobalVariables.Robot_info, Get_robot_analog_data, 500));
            SchedulerManager.Add("RobotSleepDisableScheduler", new RobotSleepDisableScheduler(GlobalVariables.Robot_info, Disable_Sleep, 40000));
            SchedulerManager.Add("RobotUserMessageScheduler", new RobotUserMessageScheduler(GlobalVariables.Robot_info, GetRobotUserMessage, 5000));
            // Robot_api is read when this line runs, so the scheduler receives whatever value the
            // field holds at registration time.
            SchedulerManager.Add("UserSettingsScheduler", 
                new UserSettingsScheduler(Robot_api, GlobalVariables.Robot_info, GetUserSettingsWorkflow.Execute, 5000));
            SchedulerManager.Add("BalanceLocalDatabaseScheduler", new BalanceLocalDatabaseScheduler(20000));
            SchedulerManager.Add("BalanceWebAPIDataScheduler", new BalanceWebAPIDataScheduler(20000));
            SchedulerManager.Add("UploadTestResultScheduler", new WebAPIUploadTestResultScheduler(10000));
            SchedulerManager.Add("NewVersionCheckScheduler", new WebAPIVersionCheckScheduler(120000));
            SchedulerManager.Add("CheckNewRobotSWScheduler", new CheckNewRobotSWScheduler(GlobalVariables.Robot_info, 1000));
            // Subscribes the periodic schedulers (telemetry, analog, sleep, user messages, keep-alive)
            // to the connected robot changes.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(PeriodicSchedulers).TypeHandle);

            // Only these two schedulers are started here; the rest are registered by name and stay
            // idle until something calls Start with that name.
            SchedulerManager.Start("UploadStatisticsScheduler");
            SchedulerManager.Start("UploadTestResultScheduler");
        }

        /// <summary>
        /// Elapsed handler that forwards to Install_by_notification with both flags set to false.
        /// </summary>
        private static void _checkNewWersionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Install_by_notification(false, false);
        }

        /// <summary>
        /// The stored preset is copied into a new recording in the Recording state and attached to
        /// the recording again in SystemViewSaveRecording.
        /// </summary>
        public static void SystemViewPresetChanged(SystemViewPreset systemViewPreset)
        {
            SystemViewPreset = systemViewPreset;
        }
        /// <summary>
        /// Moves playback to the given index and sets the timer to that item's interval.
        /// When GetInterval returns no value the timer keeps its previous interval. Calling the
        /// elapsed handler directly shows the selected item at once instead of after the next tick.
        /// </summary>
        public static SystemViewRecordingItem SystemViewSetPoint(int index)
        {
            var ret = SystemViewRecording.SetSelectedItem(index);
            if (SystemViewRecording.GetInterval().HasValue)
                SystemViewRecordingTimer.Interval = SystemViewRecording.GetInterval().Value.TotalMilliseconds;
            PlaySystemViewRecordTimerElapsed(null, null);
            return ret;
        }
        /// <summary>
        /// Reads the whole file, deserializes it into the shared SystemViewRecording field, selects
        /// item 0 and takes the timer interval from it. Any exception, such as a missing file or
        /// bad JSON, is swallowed. The caller then gets a new empty recording, and that empty
        /// instance is not stored in the field.
        /// </summary>
        public static SystemViewRecording SystemViewLoadRecording(string path)
        {
            try
            {
                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
                jsonSerializerSettings.Formatting = Newtonsoft.Json.Formatting.None;
                string allText = File.ReadAllText(path);
                SystemViewRecording = JsonConvert.DeserializeObject(allText, typeof(SystemViewRecording)) as SystemViewRecording;
                SystemViewRecording.SetSelectedItem(0);
                if(SystemViewRecording.GetInterval().HasValue)
                    SystemViewRecordingTimer.Interval = SystemViewRecording.GetInterval().Value.TotalMilliseconds;
                return SystemViewRecording;
            }
            catch 
            { }
            return new SystemViewRecording();
        }
        /// <summary>
        /// Stamps EndDateTime and names the file serial_start_duration.txt. Each preset ViewModel
        /// is swapped for its type name while the file is written. Recordings longer than 50000
        /// items are split into numbered part files. Any exception returns false, and the finally
        /// block puts the ViewModels back in either case.
        /// </summary>
        public static bool SystemViewSaveRecording(string path)
        {
            List<object> originalViewModels = null;
            try
            {
                SystemViewRecording.EndDateTime = DateTime.Now;
                var systemViewInterval = SystemViewRecording.EndDateTime - SystemViewRecording.StartDateTime;
                // The duration uses the TimeSpan custom format hh, which is the hours component
                // only, so whole days of recording time do not appear in the name.
                string fileName = GlobalVariables.Robot_info.RobotSerialNumber + "_" + SystemViewRecording.StartDateTime.ToString("ddMMyy_HH-mm-ss") + "_" + String.Format("{0:hh\\-mm\\-ss}",systemViewInterval) + ".txt";
                //File partiotioning
                JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
                jsonSerializerSettings.Formatting = Newtonsoft.Json.Formatting.None;
                // Stores each ViewModel as its type's full name so it serializes as a string. The
                // live preset items are changed for the write and restored afterwards.
                SystemViewRecording.SystemViewPreset = SystemViewPreset;
                // The original ViewModels are captured before they are overwritten, so the finally
                // block can restore them even if serialization throws part way through.
                originalViewModels = SystemViewRecording.SystemViewPreset.Items.Select(item => item.ViewModel).ToList();
                for (int i = 0; i < SystemViewRecording.SystemViewPreset.Items.Count; i++)
                {
                    SystemViewRecording.SystemViewPreset.Items[i].ViewModel = SystemViewRecording.SystemViewPreset.Items[i].ViewModel.GetType().FullName;
                }
                int partitionsz = 50000;
                // The test is strictly greater than: a recording of exactly 50000 items goes to
                // the single-file branch.
                if (SystemViewRecording.RocordingItems.Count > partitionsz)
                {
                    // Example: 120000 items gives partitions 0, 1 and 2 holding 50000, 50000 and
                    // 20000 items; partition 3 stops the loop because 150000 is not below 120000.
                    for (int partition = 0; partition * partitionsz < SystemViewRecording.RocordingItems.Count; partition++)
                    {
                        var rocordingItems = SystemViewRecording.RocordingItems.Skip(partition * partitionsz).Take(partitionsz).ToList();
                        // Each part repeats the recording's metadata. Its CurrentIndex is the
                        // Index of its first item, and its start and end times come from its own
                        // first and last item timestamps.
                        var recordingpart = new SystemViewRecording() { RocordingItems = rocordingItems , CurrentIndex = rocordingItems.First().Index, DelearID = SystemViewRecording.DelearID,
                            RobotSerial = SystemViewRecording.RobotSerial,
                            RobotType = SystemViewRecording.RobotType,
                            SystemViewPreset = SystemViewRecording.SystemViewPreset,
                            UserId = SystemViewRecording.UserId,
                            UserType = SystemViewRecording.UserType,
                            StartDateTime = rocordingItems.First().Timestamp,
                            EndDateTime = rocordingItems.Last().Timestamp};
                        // Part names use minute precision plus the partition number. The duration
                        // in the name is still the whole recording's interval, not the part's own
                        // span.
                        fileName = GlobalVariables.Robot_info.RobotSerialNumber + "_" + recordingpart.StartDateTime.ToString("ddMMyy_HH-mm") + "_" + String.Format("{0:hh\\-mm}", systemViewInterval) + "_" + partition + ".txt";
                        var srecording = JsonConvert.SerializeObject(recordingpart, typeof(SystemViewRecording), jsonSerializerSettings);
                        // Each part file is written into the given folder, joined with a
                        // backslash.
                        File.WriteAllText(path + "\\" + fileName, srecording);
                    }
                }
                else
                {
                    var srecording = JsonConvert.SerializeObject(SystemViewRecording, typeof(SystemViewRecording), jsonSerializerSettings);
                    File.WriteAllText(path + "\\" + fileName, srecording);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // originalViewModels is null when the code threw before capturing them; in that
                // case there is nothing to restore.
                if (originalViewModels != null)
                    for (int i = 0; i < originalViewModels.Count; i++)
                        SystemViewRecording.SystemViewPreset.Items[i].ViewModel = originalViewModels[i];
            }
            return true;
        }
        /// <summary>
        /// Applies a System View state change. Not_Recording discards the recording, Recording
        /// starts a new one with the current preset and user, Paused stops the timer and waits, and
        /// Playing starts the timer. The new state is stored after the switch. Any exception, for
        /// example when no session is connected, is swallowed and leaves the previous state in
        /// place.
        /// </summary>
        public static void SystemViewStateChanged(SystemViewState state)
        {
            try
            {
                switch (state)
                {
                    case SystemViewState.Not_Recording:
                        SystemViewRecordingTimer.Stop();
                        SystemViewRecording = new SystemViewRecording();
                        break;
                    case SystemViewState.Recording:
                        SystemViewRecordingTimer.Stop();
                        // TryParse leaves uid at 0 when the user id is not numeric.
                        int.TryParse(Connected_Mtd_Session.ConnectedUser.Body.UserId, out int uid);
                        SystemViewRecording = new SystemViewRecording()
                        {
                            RobotSerial = GlobalVariables.Robot_info.RobotSerialNumber,
                            StartDateTime = DateTime.Now,
                            RobotType = GlobalVariables.Robot_info.RobotType,
                            RocordingItems = new List<SystemViewRecordingItem>(),
                            SystemViewPreset = SystemViewPreset,
                            DelearID = Connected_Mtd_Session.ConnectedUser.Body.DealerId.Value,
                            UserId = uid,
                            UserType = GetUserType()
                        };
                        break;
                    case SystemViewState.Paused:
                        SystemViewRecordingTimer.Stop();
                        // Blocks the calling thread for up to 2000 ms unless the event is already
                        // signalled or is set meanwhile.
                        SystemViewPausedAutoResetEvent.WaitOne(2000);
                        break;
                    case SystemViewState.Playing:
                        SystemViewRecordingTimer.Start();
                        break;
                }
                SystemViewState = state;
            }
            catch { }
        }
        /// <summary>
        /// Copies the four debug-window flags from saved settings into the static fields, logs
        /// them, and publishes them as a DebugWindowConfigurationEvent.
        /// </summary>
        public static void LoadDebugButtonsAndEventAboutThis()
        {
            Debug_show_params_window = Settings.Default.Debug_window_show_params;
            Debug_show_raw_data_window = Settings.Default.Debug_window_show_raw_data;
            Debug_show_selection_window = Settings.Default.Debug_window_show_selection;
            Debug_show_graph_window = Settings.Default.Debug_window_show_graph;

            Logger.Log.Debug(string.Format(
                 "Loaded debug buttons active(params, raw, selection, graf: {0},{1},{2},{3}",
                 Debug_show_params_window, Debug_show_raw_data_window, Debug_show_selection_window,
                 Debug_show_graph_window));
            Publish(new DebugWindowConfigurationEvent(Debug_show_params_window, Debug_show_raw_data_window, Debug_show_selection_window, Debug_show_graph_window));
        }

        /// <summary>
        /// Returns null when the robot is not connected, when the telemetry request fails, or when
        /// anything throws.
        /// </summary>
        public static List<IDNameValue> Get_telemetry(bool wait_for_ack = true, int max_waiting_time = 500)
        {
            try
            {
                if (GlobalVariables.Robot_info.Connected &&
                    Robot_api.RobotSendTelemetry(wait_for_ack, max_waiting_time))
                {
                    // A new list is built, so the caller does not get the response's own
                    // collection object.
                    return new List<IDNameValue>(Robot_api.RobotResponse.Telemetry.Values);
                }
            }
            catch { }
            return null;
        }
        public static List<IDNameValue> Get_scheduler(bool wait_for_ack = true, int max_waiting_time = 500)
        {
            // Resolves the MiscellaneousType id by its enum name and fetches that block through
            // GetMiscellaneous.
            return GetMiscellaneous(Get_index_of_enum_value("MiscellaneousType", "get_scheduler_data"), wait_for_ack, max_waiting_time);
        }
        public static List<IDNameValue> Get_gsm_jalvemex_data(bool wait_for_ack = true, int max_waiting_time = 500)
        {
            return GetMiscellaneous(Get_index_of_enum_value("MiscellaneousType", "get_gsm_parameters"), wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// Sends the request with an empty payload, then looks for the response entry whose Type
        /// matches the id. Entry i of Values becomes IDNameValue i, carrying the entry's Name and
        /// both the numeric and the string value. Null is returned when the robot is disconnected,
        /// the send fails, no entry matches, or anything throws. An entry with no values gives an
        /// empty list.
        /// </summary>
        public static List<IDNameValue> GetMiscellaneous(int MiscellaneousID, bool wait_for_ack = true, int max_waiting_time = 500)
        {
            try
            {
                List<IDNameValue> IdValueList = new List<IDNameValue>();
                if (GlobalVariables.Robot_info.Connected &&
                    Robot_api.RobotSendMiscellaneous(MiscellaneousID, new List<byte>(), wait_for_ack, max_waiting_time))
                {
                    RobotResponse.MiscellaneousResponse.MiscellaneousParameter miscellaneousParameter = Robot_api.RobotResponse.Miscellaneous.Types.Find(a => a.Type == MiscellaneousID);
                    if (miscellaneousParameter != null)
                    {
                        for (int i = 0; i < miscellaneousParameter.Values.Count(); i++)
                            IdValueList.Add(new IDNameValue(i, miscellaneousParameter.Name, miscellaneousParameter.Values[i], miscellaneousParameter.ValuesString[i]));
                        return IdValueList;
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Replaces the dictionary instead of clearing it, so code still holding the old reference
        /// keeps the old entries.
        /// </summary>
        public static void SystemViewClearParameters()
        {
            DataStore.SystemViewActiveParameters = new Dictionary<int, Infra.Interfaces.IViewDataObjectBase>();
        }
        /// <summary>
        /// Entries are keyed by GetParamID; removing an id that is not present does nothing.
        /// </summary>
        public static void SystemViewParameterRemoved(Infra.Interfaces.IViewDataObjectBase viewDataObjectBase)
        {
            if (DataStore.SystemViewActiveParameters.ContainsKey(viewDataObjectBase.GetParamID()))
                DataStore.SystemViewActiveParameters.Remove(viewDataObjectBase.GetParamID());

        }
        /// <summary>
        /// Adds the object under its param id only if that id is absent, so the first object
        /// dropped for an id stays and later ones are ignored.
        /// </summary>
        public static void SystemViewParameterDroped(Infra.Interfaces.IViewDataObjectBase viewDataObjectBase)
        {
            try
            {
                if (!DataStore.SystemViewActiveParameters.ContainsKey(viewDataObjectBase.GetParamID()))
                    DataStore.SystemViewActiveParameters.Add(viewDataObjectBase.GetParamID(), viewDataObjectBase);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stores and publishes the flag and logs the caller, which the compiler fills in through
        /// CallerMemberName. The robot is updated only when Robot_api exists and either
        /// update_robot is true with the robot connected, or the client is Dealer or
        /// SmartConfigurator. For those two clients the command is sent even when update_robot is
        /// false or the robot is disconnected.
        /// </summary>
        public static void Robot_debug_enable(bool robot_get_debug_enable, bool update_robot = true, [System.Runtime.CompilerServices.CallerMemberName] string caller_name = null)
        {
            Robot_get_debug_enable = robot_get_debug_enable;
            Publish(new GeneralEvent(new Nullable<bool>(Robot_get_debug_enable)));
            Logger.Log.InfoFormat("Set Robot Debug Bitmap caller_name - {0}, Robot Type = {1} , Value = {2}", caller_name, GlobalVariables.Robot_info.RobotType, robot_get_debug_enable);
            if (Robot_api != null &&
                ((update_robot && GlobalVariables.Robot_info.Connected) || Infra.GlobalVariables.ClientData.Client == ClientType.Dealer || Infra.GlobalVariables.ClientData.Client == ClientType.SmartConfigurator))
            {
                Robot_api.debug_enable_disable(robot_get_debug_enable);
            }
        }

        /// <summary>
        /// Disconnects the device's current link before changing its connection type. The new type
        /// is recorded only when both the device slot and its communication device exist. For BLE
        /// it warns the user if the PC adapter is off and disconnects an existing BLE link of the
        /// robot. Ports are then rescanned. Failures are logged and never thrown.
        /// </summary>
        public static void Set_connection_type(ConnectionType connection_type, DeviceType device_type = DeviceType.Robot)
        {
            try
            {
                if (Devices[(int)device_type] != null && Devices[(int)device_type].Communication_device != null) Devices[(int)device_type].Communication_device.Disconnect();

                if (Devices[(int)device_type] != null && Devices[(int)device_type].Communication_device != null)
                {
                    Devices[(int)device_type].ConnectInfo.Connection_type = connection_type;
                    if (Devices[(int)device_type].Device_type == DeviceType.Robot) Robot_api.Set_Connection_Type(Devices[(int)device_type].ConnectInfo.Connection_type);
                }

                if (connection_type == ConnectionType.BLE)
                {
                    try
                    {
                        if(!Is_ble_enabled())
                        {
                            Show_user_message("Bluetooth connection",$"The PC Bluetooth device manager is off, Please turn ON.");
                        }

                        if (device_type == DeviceType.Robot)
                        {
                            // The as cast yields null when the robot's link is not BLE, and the
                            // disconnect is then skipped.
                            BLE current = ((Devices[(int)device_type] as RobotAPI).Communication_device as BLE);
                            if(current != null)
                            {
                                current.Disconnect();
                            }
                        }
                    }
                    catch(Exception e)
                    {
                        // Reads the current link type only to log it.
                        ConnectionType current_connection_type = (Devices[(int)device_type] as RobotAPI).Communication_device.ConnectionType;
                        Logger.Log.DebugFormat("Current device {0} is not BLE - {1}", current_connection_type, e.Message);
                    }
                }

                Get_all_ports();
                Logger.Log.DebugFormat("Connection type {0} will be saved for next start", connection_type);
                Logger.Log.InfoFormat("Connection type {0} saved for next start", connection_type);
            }
            catch (Exception exp)
            {
                Logger.Log.InfoFormat("Problem to save Connection type {0} - {1}", connection_type, exp.Message);
            }
        }

        /// <summary>
        /// Returns No_connection when the device slot is empty.
        /// </summary>
        public static ConnectionType Get_connection_type(DeviceType device_type = DeviceType.Robot)
        {
            ConnectionType con_type = ConnectionType.No_connection;
            if (Devices[(int)device_type] != null) con_type = Devices[(int)device_type].ConnectInfo.Connection_type;
            return con_type;
        }

        /// <summary>
        /// Runs the workflow on a thread-pool task. Cancellation maps to Canceled and a workflow
        /// abort maps to OperationAborted. Any other exception is only logged, and the result keeps
        /// the default it was constructed with. A GetUserSettingsEvent is published in every case
        /// before the result is returned.
        /// </summary>
        public static async Task<UserSettingsResult> GetUserSettings(CancellationToken cancellationToken, Infra.RobotType robotType)
        {
            System.Diagnostics.Stopwatch getUserSettingsStopWatch = new System.Diagnostics.Stopwatch();
            getUserSettingsStopWatch.Start();

            UserSettingsResult getUserSettingsResult = new UserSettingsResult(robotType);
            try
            {
                await Task.Run(async () =>
                {
                    // On success, the workflow's own result object replaces the initial one; on an
                    // exception, the initial one carries the error code.
                    getUserSettingsResult = await GetUserSettingsWorkflow.Execute(cancellationToken, Robot_api, robotType);
                });
            }
            catch (OperationCanceledException oce)
            {
                getUserSettingsResult.Error = UserSettingsResult.Errors.Canceled;
            }
            catch(WorkflowAbortException workflowAbortException)
            {
                getUserSettingsResult.Error = UserSettingsResult.Errors.OperationAborted;
            }
            catch(Exception e)
            {
                Logger.Log.Debug("No user settings loaded! - " + e.Message);
            }
            getUserSettingsStopWatch.Stop();
            EventManager.RobotInfoEventAggregator.GetEvent<GetUserSettingsEvent>().Publish(new GetUserSettingsEventArgs(getUserSettingsResult, robotType));

            return getUserSettingsResult;
        }

        /// <summary>
        /// async void, so callers cannot await it or catch its errors; the outcome is reported only
        /// through SetUserSettingsEvent. Errors are mapped to result codes the same way as in
        /// GetUserSettings.
        /// </summary>
        public static async void SetUserSettings(CancellationToken cancellationToken, UserSettingsBase userSettings, Infra.RobotType robotType)
        {
            System.Diagnostics.Stopwatch setgetUserSettingsStopWatch = new System.Diagnostics.Stopwatch();
            setgetUserSettingsStopWatch.Start();

            UserSettingsResult setUserSettingsResult = new UserSettingsResult(robotType);
            try
            {
                await Task.Run(async () =>
                {
                    setUserSettingsResult = 
                    await SetUserSettingsWorkflow.Execute(cancellationToken, userSettings, Robot_api, robotType, true);
                });
            }
            catch (OperationCanceledException oce)
            {
                setUserSettingsResult.Error = UserSettingsResult.Errors.Canceled;
            }
            catch (WorkflowAbortException workflowAbortException)
            {
                setUserSettingsResult.Error = UserSettingsResult.Errors.OperationAborted;
            }
            catch (Exception e)
            {
                Logger.Log.Debug("US not set! - " + e.Message);
            }
            setgetUserSettingsStopWatch.Stop();
            EventManager.RobotInfoEventAggregator.GetEvent<SetUserSettingsEvent>().Publish(new SetUserSettingsEventArgs(setUserSettingsResult, robotType));
        }

        /// <summary>
        /// Sends no request. It reads the string list from the last response Robot_api received,
        /// and an id outside that list throws.
        /// </summary>
        public static string Get_robot_eeprom_string_value_by_id(int parameter_id)
        {
            return Robot_api.RobotResponse.EepromString.Values[parameter_id].Value;
        }

        /// <summary>
        /// Reads the value from the static RobotAPI.Requested_eeprom_param_value after a successful
        /// fetch with up to 2 tries. A failed fetch returns -1, which is the same result as a
        /// stored value of -1.
        /// </summary>
        public static long Get_robot_eeprom_parameter_value_by_index(short param_index, bool get_default = false, bool wait_for_ack = true, int max_waiting_time = 3000)
        {
            if (Get_robot_eeprom_parameter_by_index(param_index, 2, get_default, wait_for_ack, max_waiting_time))
            {
                return RobotAPI.Requested_eeprom_param_value;
            }
            else
                return -1;
        }

        /// <summary>
        /// Makes up to max_retries requests, stopping at the first success. Example with 2: the
        /// first failure drops the count to 1 and a second request is sent; if that fails, the
        /// count reaches 0 and false is returned. A max_retries of zero or less sends nothing and
        /// returns false.
        /// </summary>
        public static bool Get_robot_eeprom_parameter_by_index(short param_index, int max_retries = 2, bool get_default = false, bool wait_for_ack = true, int max_waiting_time = 3000)
        {
            bool succeeded = false;

            while (!succeeded && max_retries > 0)
            {
                if (get_default)
                    succeeded = Robot_api.RobotSendEepromParamGetDefault(param_index, wait_for_ack: wait_for_ack, max_waiting_time: max_waiting_time);
                else
                    succeeded = Robot_api.RobotSendEepromParamGet(param_index, wait_for_ack: wait_for_ack, max_waiting_time: max_waiting_time);

                if (succeeded)
                {
                    string param_name = Get_robot_eeprom_param_names().ContainsKey((int)param_index) ? Get_robot_eeprom_param_names()[(int)param_index] : string.Empty;
                    break;
                }
                else
                    max_retries--;
            }
            return succeeded;
        }
    }
}
