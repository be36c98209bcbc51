/*
 * Manages the station's connected hardware and its outside links through the shared static state
 * of Manager. Connection_test runs four checks in turn: remote SQL, a local flag, the file server
 * over WcfAPI, and the ERP through PriorityAPI. It publishes each outcome as an event and raises
 * or clears a no-connection note. Add_new_device builds a device API object for a DeviceType and
 * stores it in the Devices array at the slot given by the enum's integer value. Later calls look
 * the device up in that slot, mostly through a TestDevice's TestDeviceType, and cast it to the
 * expected API class. The other methods wrap single robot commands, adding a default wait time
 * when none is given, or open, close and retarget ports.
 */
using Infra;
using Infra.DatabaseObjects;
using Infra.Exceptions;
using Infra.GlobalVariables;
using Infra.Testing;
using Infra.Translation;
using Newtonsoft.Json;
using Server.API;
using Server.ConnectionSM;
using Server.Device_Types;
using Server.Events;
using Server.Events.Notify;
using Server.Helpers;
using Server.Scheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Server
{
    public static partial class Manager
    {
        /// <summary>
        /// Runs the four checks in a fixed order and returns their flags in an
        /// ExternalDataConnectionResult; the same flags live in static fields. Those fields are
        /// reset to false first, so a check that throws leaves its own flag and every later one
        /// false. With withPopup false the event carries null instead of the collected text.
        /// </summary>
        public static ExternalDataConnectionResult Connection_test(bool withPopup = true)
        {
            ExternalDataConnectionResult connectionResult = new ExternalDataConnectionResult();
            Remote_db_connected = false;
            Local_db_connected = false;
            MTD_files_server_connected = false;
            Priotity_connected = false;
            // Nothing fills faileProcedures in this method, so the event gets an empty string for
            // it.
            string faileProcedures = string.Empty;
            // Each check adds one translated line; the last one uses Append, so the text ends
            // without a trailing newline.
            StringBuilder timeoutResult = new StringBuilder();
            string no_internet_connection;
            try
            {
                // The counter rises by one per call while it is at most 5: starting from 0 it
                // reaches 6 after six calls and then stays at 6.
                if (Check_ftp_connection_timeout <= 5)
                    Check_ftp_connection_timeout++;

                Remote_db_connected = CheckRemoteSQLConnection();
                if (Remote_db_connected)
                    timeoutResult.AppendLine(TranslationHelper.Translate("SQL Server Connection test success."));
                else
                    timeoutResult.AppendLine(TranslationHelper.Translate("SQL Server Connection test fail."));

                Local_db_connected = true;
                if (Local_db_connected)
                    timeoutResult.AppendLine(TranslationHelper.Translate("Local SQL Server Connection test success."));
                else
                    timeoutResult.AppendLine(TranslationHelper.Translate("Local SQL Server Connection test fail."));

                MTD_files_server_connected = CheckWCFConnection();
                if (MTD_files_server_connected)
                    timeoutResult.AppendLine(TranslationHelper.Translate("Remote Server Connection test success."));
                else
                    timeoutResult.AppendLine(TranslationHelper.Translate("Remote Server Connection test fail."));

                Priotity_connected = Check_priority_connection();
                if (Priotity_connected)
                    timeoutResult.Append(TranslationHelper.Translate("ERP (Priority) Connection test success."));
                else
                    timeoutResult.Append(TranslationHelper.Translate("ERP (Priority) Connection test fail."));
            }
            catch (Exception ex)
            {
                // An exception skips the remaining checks; flags already set keep their values,
                // and the result is still built and published below.
                Logger.Log.Error("Problem with connection - " + ex.Message);
            }
            connectionResult.Remote_db_connected = Remote_db_connected;
            connectionResult.Local_db_connected = Local_db_connected;
            connectionResult.MTD_files_server_connected = MTD_files_server_connected;
            connectionResult.Priotity_connected = Priotity_connected;
            // All_pass needs all four flags, the local database one included.
            connectionResult.All_pass = Remote_db_connected && Local_db_connected && MTD_files_server_connected && Priotity_connected;
            Publish(new ConnectionTestEvent(Remote_db_connected, Local_db_connected, MTD_files_server_connected, Priotity_connected, withPopup ? timeoutResult.ToString() : null, faileProcedures));
            // This method only ever raises Network_connection_online; a later failing test does
            // not set it back to false here.
            if (Remote_db_connected && Local_db_connected && MTD_files_server_connected && Priotity_connected)
                Network_connection_online = true;

            no_internet_connection = TranslationHelper.Translate("No Connection to the server, please check your network.");
            // The no-connection note follows three of the flags and ignores the local database
            // one. All three true removes the note; any one false adds it for the robot's serial
            // number.
            if (Remote_db_connected && MTD_files_server_connected && Priotity_connected)
                EventAggregator.GetEvent<RemoveWittedNotesEvent>()
                        .Publish(new RemoveWittedNotesEvent(no_internet_connection));
            else
                EventAggregator.GetEvent<AddWittedNoteEvent>()
                        .Publish(new AddWittedNoteEvent(no_internet_connection, true, true, null, GlobalVariables.Robot_info.RobotSerialNumber));
            return connectionResult;
        }

        /// <summary>
        /// Makes a new WcfAPI on each call, asks whether the file server exists, and publishes the
        /// answer as an HTTPConnectionEvent before returning it.
        /// </summary>
        public static bool CheckWCFConnection()
        {
            WcfAPI wcfAPI = new WcfAPI();
            bool isOnline = wcfAPI.ServerExists(true);
            string result = $"File server connected = {isOnline}";
            Publish(new HTTPConnectionEvent(isOnline, result));
            return isOnline;
        }


        /// <summary>
        /// Reports connected only when both the client and the common database accessors exist and
        /// each says it is connected; a missing accessor counts as not connected.
        /// </summary>
        public static bool CheckRemoteSQLConnection()
        {
            bool connected = false;
            string errorString = "";
            try
            {
                // && short-circuits, so the common database is not asked if the client one reports
                // false.
                if (DatabaseAccessors.ClientDataBaseAPI != null && DatabaseAccessors.CommonDataBaseAPI != null)
                    connected = DatabaseAccessors.ClientDataBaseAPI.IsConnected() && DatabaseAccessors.CommonDataBaseAPI.IsConnected();
                if (!connected) errorString += "SQL server connection test fail." + Environment.NewLine;
            }
            catch (Exception ex)
            { }
            // An exception is swallowed; if it came before the failure text was added, the event
            // carries false with an empty message.
            Publish(new SQLServerConnectionEvent(connected, errorString));
            return connected;
        }

        /// <summary>
        /// Fetches robot data from PriorityAPI for a fixed identifier and lets ReadAndValidate
        /// decide the result through its out flag. The response text goes into the published event.
        /// </summary>
        public static bool Check_priority_connection()
        {
            // The starting true is overwritten by ReadAndValidate's out parameter on every run
            // that reaches it, and by false in the catch.
            bool flag = true;
            string responce = "";
            try
            {
                List<string> data = PriorityAPI.Get_all_robot_data_from_priority("RC1751024068");
                responce = PriorityAPI.ReadAndValidate(data, out flag);
                if (!flag)
                    Logger.Log.Error("Priority issue - " + responce);
            }
            catch(Exception ex)
            {
                // Any exception, from the fetch or from the validation, counts as no connection.
                Logger.Log.Fatal("Responce check issue - " + ex.Message +" ");
                flag = false;
            }
            Publish(new PriorityConnectionEvent(flag, responce));
            return flag;
        }

        /// <summary>
        /// Returns the ERP details for the same fixed identifier used by the connection check;
        /// errors from the call are not caught here.
        /// </summary>
        public static System.Collections.Generic.Dictionary<ERPRobot, string> Priority_get_robot_info()
        {
            System.Collections.Generic.Dictionary<ERPRobot, string> data = PriorityAPI.Get_robot_info_details("RC1751024068");
            return data;
        }

        /// <summary>
        /// Builds the API object for one device, stores it in Devices at slot (int)deviceType and
        /// attaches the optional TestDevice. Calling it again for the same type replaces the object
        /// in that slot and in the matching static field.
        /// </summary>
        public static void Add_new_device(DeviceType deviceType, ConnectionType connection_type, RobotType robot_type, string com_port = null, TestDevice testDevice = null)
        {
            switch (deviceType)
            {
                case DeviceType.Robot:
                    // The robot type is recorded globally before the switch. An unsupported type
                    // therefore still overwrites it, even though the method then returns without
                    // building a device.
                    GlobalVariables.Robot_info.RobotType = robot_type;
                    switch (robot_type)
                    {
                        case RobotType.RS:
                            Robot_api = new RsAPI(connection_type, com_port);
                            break;
                        case RobotType.RC:
                            Robot_api = new RcAPI(connection_type, com_port);
                            break;
                        case RobotType.RX:
                            Robot_api = new RxAPI(connection_type, com_port);
                            break;
                        // RQ is served by the RxAPI class.
                        case RobotType.RQ:
                            Robot_api = new RxAPI(connection_type, com_port);
                            break;
                        case RobotType.RK:
                            Robot_api = new RkAPI(connection_type, com_port);
                            break;
                        case RobotType.RT:
                            Robot_api = new RtAPI(connection_type, com_port);
                            break;
                        // An unlisted robot type returns at once, leaving Devices and the
                        // connection manager as they were.
                        default:
                            return;
                    }
                    Devices[(int)deviceType] = Robot_api;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    // Only the main robot gets a ConnectionManager. A fresh one is made on each
                    // call and pointed at the new device; ConnectToDevice and DisconnectFromDevice
                    // act through it.
                    RobotConnectionManager = new ConnectionManager(Logger.Log);
                    RobotConnectionManager.Connection.Device = Devices[(int)deviceType];
                    break;
                case DeviceType.Robot2:
                    // The second robot accepts only RQ and RK; it gets no ConnectionManager, and
                    // its Device_type is set explicitly.
                    switch (robot_type)
                    {
                        case RobotType.RQ:
                            SecondRobot = new RxAPI(connection_type, com_port);
                            break;
                        case RobotType.RK:
                            SecondRobot = new RkAPI(connection_type, com_port);
                            break;
                        default:
                            return;
                    }
                    SecondRobot.Device_type = deviceType;
                    Devices[(int)deviceType] = SecondRobot;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    break;
                case DeviceType.Docking_station:
                    Docking_station_api = new DockingStationAPI(connection_type, com_port);
                    Docking_station_api.Device_type = deviceType;
                    Devices[(int)DeviceType.Docking_station] = Docking_station_api;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    break;
                case DeviceType.Ate:
                    Ate_api = new AteAPI(connection_type, com_port);
                    Devices[(int)deviceType] = Ate_api;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    break;
                case DeviceType.Mulitimeter:
                    Multimeter_api = new MultimeterAPI(connection_type, com_port);
                    Devices[(int)deviceType] = Multimeter_api;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    break;
                case DeviceType.Mulitimeter2:
                    Multimeter_api_2 = new MultimeterAPI(connection_type, com_port);
                    Devices[(int)deviceType] = Multimeter_api_2;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    break;
                case DeviceType.MultimeterU1232A:
                    // The local variable shares the static field's name, so the field is written
                    // through Manager.M_U1232A.
                    MultimeterU1232A M_U1232A = new MultimeterU1232A(connection_type, com_port);
                    Manager.M_U1232A = M_U1232A;
                    Devices[(int)deviceType] = M_U1232A;
                    M_U1232A.TestDevice = testDevice;
                    break;
                case DeviceType.Gsm:
                    Gsm_jalvemex_api = new GsmJalvemexAPI(connection_type, com_port);
                    Devices[(int)deviceType] = Gsm_jalvemex_api;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    break;
                case DeviceType.Cobot:
                    // The cobot is always built for a serial port, whatever connection_type says,
                    // and unlike the other devices it is connected right away.
                    Cobot_api = new CobotAPI(ConnectionType.Serial_port, com_port);
                    Devices[(int)deviceType] = Cobot_api;
                    Devices[(int)deviceType].TestDevice = testDevice;
                    Cobot_api.Connect();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Closes the communication device of the object in the slot for deviceType, testing the
        /// robot, multimeter, GSM and cobot classes in that order. Another class, an empty slot or
        /// a null communication device leaves it untouched, and any exception is swallowed.
        /// </summary>
        public static void Release_device(DeviceType deviceType, ConnectionType connection_type)
        {
            try
            {
                if (Devices[(int)deviceType] is RobotAPI && Devices[(int)deviceType] != null && (Devices[(int)deviceType] as RobotAPI).Communication_device != null)
                    (Devices[(int)deviceType] as RobotAPI).Communication_device.Close();
                else if (Devices[(int)deviceType] is MultimeterAPI && Devices[(int)deviceType] != null && (Devices[(int)deviceType] as MultimeterAPI).Communication_device != null)
                    (Devices[(int)deviceType] as MultimeterAPI).Communication_device.Close();
                else if (Devices[(int)deviceType] is GsmJalvemexAPI && Devices[(int)deviceType] != null && (Devices[(int)deviceType] as GsmJalvemexAPI).Communication_device != null)
                    (Devices[(int)deviceType] as GsmJalvemexAPI).Communication_device.Close();
                else if (Devices[(int)deviceType] is CobotAPI && Devices[(int)deviceType] != null && (Devices[(int)deviceType] as CobotAPI).Communication_device != null)
                    (Devices[(int)deviceType] as CobotAPI).Communication_device.Close();
            }
            catch { }
        }

        /// <summary>
        /// Slot 0 is assumed to be the robot; this puts Robot_api back there after the connection
        /// type changes. An HTTP robot's port is its serial number, which its link needs.
        /// </summary>
        public static void SetConnectionType(ConnectionType connectionType, string portName = "")
        {
            Robot_api.Set_Connection_Type(connectionType, portName); //BLE, USB or HTTP
            Devices[(int)DeviceType.Robot] = Robot_api;
        }

        /// <summary>
        /// Only changes the stored connection info and opens nothing; an empty robot slot makes
        /// this a no-op.
        /// </summary>
        public static void SetDevicePortName(string portName, bool isAutoSearch = false)
        {
            if (Devices[(int)DeviceType.Robot] != null)
            {
                Devices[(int)DeviceType.Robot].ConnectInfo.Name = portName;
                Devices[(int)DeviceType.Robot].ConnectInfo.Auto_search = isAutoSearch;
            }
        }

        /// <summary>
        /// Only a BLE link has the pairing setting; other connection types ignore the call.
        /// Robot_api must already exist.
        /// </summary>
        public static void SetKeepBLEParing(bool enable)
        {
            if (Robot_api.Communication_device.ConnectionType == ConnectionType.BLE)
                (Robot_api.Communication_device as BLE).SetKeepBLEParing(enable);
        }

        public static void DisconnectFromDevice()
        {
            // Does nothing until Add_new_device has created the robot's connection manager.
            if (RobotConnectionManager != null)
                RobotConnectionManager.Disconnect();
        }

        public static void ConnectToDevice(CancellationToken cancellationToken)
        {
            // As with disconnect, nothing happens before the robot's connection manager exists.
            if (RobotConnectionManager != null)
                RobotConnectionManager.Connect(cancellationToken);
        }

        /// <summary>
        /// Checks one TestDevice according to its TestDeviceType and returns whether it answered.
        /// Nothing is awaited, so the method runs synchronously and returns a finished task.
        /// </summary>
        public static async Task<bool> Robotest_connection_test(TestDevice device_type, int? max_waiting_time = null)
        {
            bool connect = false;
            // Without a value the wait is 500 ms; only the docking station check reads it.
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // True for Robot, Robot2 and Ate: the first part negates "neither robot", and the
            // second part adds Ate.
            if (!(device_type.TestDeviceType != DeviceType.Robot && device_type.TestDeviceType != DeviceType.Robot2) || device_type.TestDeviceType == DeviceType.Ate)
            {
                // Find_robot searches the port named in the TestDevice; any type other than None
                // counts as found.
                RobotType found_robot = (Devices[(int)device_type.DeviceType] as RobotAPI).Find_robot(device_type.Port, CancellationToken.None);
                if (found_robot != RobotType.None)
                {
                    connect = true;
                    // Over BLE, finding the robot is enough. Other links also open the port, and
                    // for the main robot this marks it connected, resets its sleep counter and
                    // starts RobotSettingsScheduler at once.
                    if ((Devices[(int)device_type.TestDeviceType] as RobotAPI).ConnectInfo.Connection_type != ConnectionType.BLE)
                    {
                        (Devices[(int)device_type.TestDeviceType] as RobotAPI).Communication_device.Try_open();
                        if (device_type.TestDeviceType == DeviceType.Robot)
                        {
                            GlobalVariables.Robot_info.Connected = true;
                            Robot_api.Robot_reset_sleep_counter();
                            SchedulerManager.Start("RobotSettingsScheduler", 0);
                        }
                    }
                }
            }
            else if (device_type.TestDeviceType == DeviceType.Mulitimeter || device_type.TestDeviceType == DeviceType.Mulitimeter2)
            {
                connect = (Devices[(int)device_type.TestDeviceType] as MultimeterAPI).TestConnection();
            }
            else if (device_type.TestDeviceType == DeviceType.MultimeterU1232A)
            {
                connect = (Devices[(int)device_type.TestDeviceType] as MultimeterU1232A).TestConnection();
            }
            else if (device_type.TestDeviceType == DeviceType.Docking_station)
            {
                // The docking station is the only device here whose test takes the wait time.
                connect = (Devices[(int)device_type.TestDeviceType] as DockingStationAPI).TestConnection(true, max_waiting_time.Value);
            }
            else if (device_type.TestDeviceType == DeviceType.Gsm)
            {
                // The GSM modem is reached at 115200 baud, told to switch to 9600, and reached
                // again at 9600 before the rate is saved. If the port cannot be opened at its
                // current rate, nothing else runs and the result is false.
                if (((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Try_open())
                {
                    ((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Close();
                    ((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Update_port_baudrate(115200);
                    ((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Try_open();
                    // Example: a modem that answers at 115200 but not at 9600 gives true here and
                    // receives the change command. The second test then sets the result to false,
                    // so no save is sent.
                    connect = (Devices[(int)device_type.TestDeviceType] as GsmJalvemexAPI).TestConnection();
                    if (connect)
                        (Devices[(int)device_type.TestDeviceType] as GsmJalvemexAPI).send(
                            GsmJalvemexAPI.GsmJalvemexCommands.ChangeBaudRateTo9600, true);
                    ((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Close();
                    ((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Update_port_baudrate(9600);
                    ((Devices[(int)device_type.TestDeviceType]) as GsmJalvemexAPI).Communication_device.Try_open();
                    // The result is the test at 9600, replacing the first one.
                    connect = (Devices[(int)device_type.TestDeviceType] as GsmJalvemexAPI).TestConnection();
                    if (connect)
                        (Devices[(int)device_type.TestDeviceType] as GsmJalvemexAPI).send(
                            GsmJalvemexAPI.GsmJalvemexCommands.SaveBaudRate, true);
                }

            }
            else if (device_type.TestDeviceType == DeviceType.Cobot)
            {
                (Devices[(int)device_type.TestDeviceType] as CobotAPI).Connect();
                // The cobot is connected first, then tested.
                connect = (Devices[(int)device_type.TestDeviceType] as CobotAPI).TestConnection();
            }
            return connect;
        }

        /// <summary>
        /// Returns the port name of the main robot's link; Robot_api must exist.
        /// </summary>
        public static string Get_com_setting()
        {
            return Robot_api.Communication_device.Get_port_name();
        }

        /// <summary>
        /// Returns the port names a device's link can see. The list is empty when no matching
        /// device is stored, when the type is the cobot, or when an exception occurs.
        /// </summary>
        public static List<string> Get_all_ports(DeviceType? device_type = null)
        {
            try
            {
                // The lookup matches each stored object's own Device_type property; with no match
                // the method returns an empty list at once.
                DeviceTypeAPI device = Devices.FirstOrDefault(anyD => anyD?.Device_type == device_type);
                if (device == null)
                    return new List<string>();
                // The U1232A meter is read through the found object; the other types read their
                // slot and cast it to their API class.
                if (device_type == DeviceType.MultimeterU1232A)
                    return (device as MultimeterU1232A).Communication_device.Get_available_port_names(true);
                else if (device_type == null)
                    return Robot_api.Communication_device.Get_available_port_names(true);
                else if (device_type == DeviceType.Robot || device_type == DeviceType.Robot2 || device_type == DeviceType.Ate)
                    return (Devices[(int)device_type] as RobotAPI).Communication_device.Get_available_port_names(true);
                else if (device_type == DeviceType.Mulitimeter || device_type == DeviceType.Mulitimeter2)
                    return (Devices[(int)device_type] as MultimeterAPI).Communication_device.Get_available_port_names(true);
                else if (device_type == DeviceType.Docking_station)
                    return (Devices[(int)device_type] as DockingStationAPI).Communication_device.Get_available_port_names(true);
                else if (device_type == DeviceType.Gsm)
                    return (Devices[(int)device_type] as GsmJalvemexAPI).Communication_device.Get_available_port_names(true);
                else if (device_type == DeviceType.Cobot)
                    return new List<string>();
            }
            catch(Exception ex)
            {
                // An exception is logged and falls through to the empty list.
                DebugExceptionCategory.Bug(Logger.Log, "Ports not good!", ex);
            }
            return new List<string>();
        }

        /// <summary>
        /// true closes the robot port and then pauses every scheduler; false resumes the schedulers
        /// and then reopens the port, so the two calls mirror each other.
        /// </summary>
        public static void Close_com_port(bool close)
        {
            if (close)
            {
                Robot_api.Communication_device.Close();
                SchedulerManager.PauseAll();
            }
            else
            {
                SchedulerManager.ContinueAll();
                Robot_api.Communication_device.Try_open();
            }
        }

        /// <summary>
        /// Replaces Robot_api with a new object for the given type, then applies the port settings
        /// to its link. Only RK takes the port in its constructor; the others get it only through
        /// Update_port_parameters.
        /// </summary>
        public static void Set_robot_params(RobotType robot_type, string port, ConnectionType connectionType)
        {
            switch (robot_type)
            {
                case RobotType.RS:
                    Robot_api = new RsAPI(connectionType, null);
                    break;
                case RobotType.RC:
                    Robot_api = new RcAPI(connectionType, null);
                    break;
                case RobotType.RX:
                    Robot_api = new RxAPI(connectionType, null);
                    break;
                case RobotType.RK:
                    Robot_api = new RkAPI(connectionType, port);
                    break;
                case RobotType.RT:
                    Robot_api = new RtAPI(connectionType, null);
                    break;
                // An unlisted type, RQ included, keeps the previous Robot_api, and the port update
                // below applies to that object.
                default:
                    break;
            }
            Robot_api.Communication_device.Update_port_parameters(port, DeviceType.Robot, robot_type);
        }

        public static void Set_connect_robot_wating_time(int time)
        {
            // Sets how long the robot link waits for the configuration reply; Robot_api must
            // exist.
            Robot_api.Communication_device.Robot_get_configuration_wait_time = time;
        }

        /// <summary>
        /// Points a device at a new port name and, for most types, opens it at once. Any error is
        /// swallowed, so the caller gets no sign of failure.
        /// </summary>
        public static void Change_com_port(DeviceType device_type, string port_name)
        {
            try
            {
                // Any slot holding a robot object is handled here, whatever device_type names,
                // ahead of the checks below.
                if (Devices[(int)device_type] is RobotAPI)
                {
                    (Devices[(int)device_type] as RobotAPI).Communication_device.Update_port_name(port_name);
                    bool opend = (Devices[(int)device_type] as RobotAPI).Communication_device.Try_open();
                }
                else if (device_type == DeviceType.Mulitimeter && Multimeter_api != null)
                {
                    // The current connection type is applied again with the new name before the
                    // port is updated and opened.
                    Multimeter_api.Set_Connection_Type(Multimeter_api.Communication_device.ConnectionType, port_name);
                    Multimeter_api.Communication_device.Update_port_name(port_name);
                    Multimeter_api.Communication_device.Try_open();
                }
                else if (device_type == DeviceType.Mulitimeter2)
                {
                    Multimeter_api_2.Set_Connection_Type(Multimeter_api_2.Communication_device.ConnectionType, port_name);
                    Multimeter_api_2.Communication_device.Update_port_name(port_name);
                    Multimeter_api_2.Communication_device.Try_open();
                }
                else if (device_type == DeviceType.Gsm)
                {
                    Gsm_jalvemex_api.Communication_device.Update_port_name(port_name);
                    // The GSM port is set back to 115200, the rate the connection test starts
                    // from.
                    Gsm_jalvemex_api.Communication_device.Update_port_baudrate(115200);
                    Gsm_jalvemex_api.Communication_device.Try_open();
                }
                else if (device_type == DeviceType.Cobot)
                {
                    // The cobot and the U1232A meter only take the new name; they are not opened
                    // here.
                    Cobot_api.Communication_device.Update_port_name(port_name);
                }
                else if (device_type == DeviceType.MultimeterU1232A)
                {
                    (Devices[(int)device_type] as MultimeterU1232A).Communication_device.Update_port_name(port_name);
                }
            }
            catch { }
        }

        /// <summary>
        /// None means use the robot type stored in GlobalVariables. RS, RC and RX send nothing.
        /// </summary>
        public static void bit_test_stop(RobotType robotType = RobotType.None, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            if (robotType == RobotType.None)
                robotType = GlobalVariables.Robot_info.RobotType;
            // The wait time is read only by the RK case.
            if (max_waiting_time == null)
                max_waiting_time = 500;
            switch (robotType)
            {
                case RobotType.RS:
                    break;
                case RobotType.RC:
                    break;
                case RobotType.RX:
                    break;
                // RK sends end_bit_test as a miscellaneous command with no parameters; for an
                // int-based enum, GetHashCode yields its numeric value. A null Robot_api means
                // nothing is sent.
                case RobotType.RK:
                    if (Robot_api != null)
                        Robot_api.RobotSendMiscellaneous(RkAPI.MiscellaneousType.end_bit_test.GetHashCode(), new List<byte>(), wait_for_ack, max_waiting_time.Value);
                    break;
                case RobotType.RT:
                    // RT presses stop through a simulated button and waits 1.5 s. It then sends an
                    // automatic operation with a single 0 byte, without waiting for an ack, with a
                    // 3000 ms limit.
                    Robot_fake_button_press((byte)Get_index_of_enum_value("FakeButtonPressType", "button_stop"));
                    Thread.Sleep(1500);
                    Robot_api.RobotSendAutomaticOperation(new List<byte>() { 0 }, false, 3000);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears Is_bit_test, then runs Testing.Start_test on a pool thread. An async void method
        /// cannot pass errors back to its caller, so every exception from the run is caught and
        /// dropped here.
        /// </summary>
        public static async void Start_test(Test test, CancellationTokenSource cancellation_token)
        {
            Is_bit_test = false;
            try
            {
                await Task.Run(async () =>
                {
                    Testing.Start_test(test, cancellation_token);
                });
            }
            catch (TimeoutException ex)
            {
            }
            catch (OperationCanceledException ex)
            {
            }
            catch (WorkflowAbortException ex)
            {
            }
            catch
            {

            }
        }

        public static async void StopTest()
        {
            // Nothing is awaited, so Testing.TestStoped runs synchronously on the caller's thread.
            Testing.TestStoped();
        }

        /// <summary>
        /// Sends miscellaneous command 99 with 1 for enable or 0 for disable to each main-robot
        /// TestDevice whose robot object is an RK. Returns false only when an ack was awaited and a
        /// send failed, or when an exception occurred; with no matching device it returns true.
        /// </summary>
        public static bool Robot_disable_ui_messages(List<TestDevice> devices, bool enable = true, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            bool result = true;
            try
            {
                // Both -1 and null select the 500 ms default.
                if (max_waiting_time == -1 || max_waiting_time == null)
                    max_waiting_time = 500;
                foreach (TestDevice device in devices.FindAll((device) => device.TestDeviceType == DeviceType.Robot))
                {
                    if (Devices[(int)device.TestDeviceType] is RobotAPI && (Devices[(int)device.TestDeviceType] as RobotAPI).Robot_type == RobotType.RK)
                    {
                        bool send_result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendMiscellaneous(99,
                            new List<byte>() { Convert.ToByte(enable) }, wait_for_ack, max_waiting_time.Value);
                        if (wait_for_ack && send_result == false)
                            result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "UI message problem!", ex);
                return false;
            }
            return result;
        }
        /// <summary>
        /// Sends a miscellaneous command to the robot in the device's slot; a slot without a robot
        /// object returns false.
        /// </summary>
        public static bool Miscellaneous_send(TestDevice device, int miscellaneous_type, List<byte> parameters, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            if (!(Devices[(int)device.TestDeviceType] is RobotAPI robot))
                return false;
            bool result = robot.RobotSendMiscellaneous(miscellaneous_type, parameters, wait_for_ack, max_waiting_time.Value);
            // Without waiting for an ack, the send result is ignored and the method reports true.
            if (wait_for_ack)
                return result;
            return true;
        }

        public static bool Eeprom_param_get(TestDevice device, int param_index, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // The get request waits for an ack for up to 500 ms. param_index is then stored in the
            // static RobotAPI.Requested_eeprom_param_index, which all robot objects share.
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendEepromParamGet(param_index, true, 500);
            RobotAPI.Requested_eeprom_param_index = param_index;
            return result;
        }

        /// <summary>
        /// Opens the port of every TestDevice whose slot holds a robot object and skips the rest. A
        /// failed open makes the result false. An exception is logged and the loop goes on without
        /// changing the result.
        /// </summary>
        public static bool Device_open_port(List<TestDevice> devices)
        {
            bool result = true;
            foreach (TestDevice device in devices)
            {
                try
                {
                    if (!(Devices[(int)device.TestDeviceType] is RobotAPI))
                        continue;
                    if (!(Devices[(int)device.TestDeviceType] as RobotAPI).Communication_device.Try_open())
                        result = false;
                    continue;
                }
                catch (Exception ex)
                {
                    DebugExceptionCategory.Bug(Logger.Log, "Devise not opened!", ex);
                    continue;
                }
            }
            return result;
        }

        public static bool Automatic_operation_start(TestDevice device, List<byte> parameters, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // The default wait here is 1500 ms, longer than the 500 ms most commands use.
            if (max_waiting_time == null)
                max_waiting_time = 1500;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendAutomaticOperation(parameters, wait_for_ack, max_waiting_time.Value);
            return result;
        }

        public static bool Drive_navigation(TestDevice device, List<byte> parameters, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // parameters must hold at least four bytes, passed in order.
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendDriveNavigation(parameters[0],
                         parameters[1], parameters[2], parameters[3], wait_for_ack, max_waiting_time.Value);

            return result;
        }

        public static bool Drive_motors_enable(TestDevice device, List<byte> parameters, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // Needs at least five bytes. The second and third are passed crosswise, so
            // parameters[2] goes before parameters[1]. The fifth byte becomes a flag, any non-zero
            // value meaning true.
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendDriveMotorsEnable(parameters[0],
                          parameters[2], parameters[1], parameters[3], parameters[4] != 0 ? true : false, wait_for_ack, max_waiting_time.Value);

            return result;
        }

        public static bool Mow_motors_enable(TestDevice device, List<byte> parameters, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // Needs at least seven bytes. The first two form the ushort rpm, then come one byte
            // each for height position, sensitivity, heavy mode power and cross height. The last
            // byte is true for any non-zero value.
            ushort rpm = GlobalFunctions.Convert_byte_array_to_ushort_value(parameters.ToArray(), 0);
            byte height_position = parameters[2];
            byte sensitivity = parameters[3];
            byte heavy_mode_power = parameters[4];
            byte cross_height = parameters[5];
            bool reverse_after_threshold = parameters[6] != 0 ? true : false;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendMowMotorsEnable(rpm, height_position,
            sensitivity, heavy_mode_power, cross_height, reverse_after_threshold, wait_for_ack, max_waiting_time.Value);

            return result;
        }
        
        public static bool Robot_menu_set_place(TestDevice device, List<byte> parameters, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // With fewer than two bytes it returns false before anything is sent.
            if (parameters.Count < 2)
                return false;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendMenuSetPlace(parameters[0], parameters[1], wait_for_ack, max_waiting_time.Value);

            return result;
        }

        public static async Task<bool> Robot_reset_send(TestDevice device, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // Nothing is awaited, so the reset is sent synchronously and the task is already
            // finished when returned.
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendReset(wait_for_ack, max_waiting_time.Value);
            return result;
        }

        public static async Task<bool> RobotChargeOutSend(TestDevice device, List<byte> parameters, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // Needs at least two bytes; like the reset, it completes synchronously.
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendChargeOut(parameters[0], parameters[1], wait_for_ack, max_waiting_time.Value);

            return result;
        }

        public static bool Enter_sleep_mode(TestDevice device, int sleep_type, int wake_up_by_charge_voltage = 1, bool wait_for_ack = false, int? max_waiting_time = null, int? wake_up_by_lift = 0)
        {
            if (max_waiting_time == null)
                max_waiting_time = 500;
            // The wake-up flags pass through as given; by default it wakes on charge voltage (1)
            // and not on lift (0).
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendEnterSleepMode(sleep_type, wake_up_by_charge_voltage, wait_for_ack, max_waiting_time.Value, wake_up_by_lift);
            return result;
        }

        public static bool Eeprom_param_set(TestDevice device, int param_id, uint param_value, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            // The 5000 ms default is the longest wait in this file.
            if (max_waiting_time == null)
                max_waiting_time = 5000;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendEepromParamSet(param_id, param_value, wait_for_ack, max_waiting_time.Value);
            return result;
        }

        public static bool Eeprom_string_set(TestDevice device, int param_id, string param_value, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            // The string set and string get both default to 3000 ms.
            if (max_waiting_time == null)
                max_waiting_time = 3000;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendEepromStringSet(param_id, param_value, wait_for_ack, max_waiting_time.Value);
            return result;
        }

        public static bool Eeprom_string_get(TestDevice device, int param_id, bool wait_for_ack = true, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 3000;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendEepromStringGet(param_id, wait_for_ack, max_waiting_time.Value);

            return result;
        }

        public static string Get_eeprom_string_result(TestDevice device, int index)
        {
            // Reads the reply stored on the robot object by an earlier string get; an index past
            // the stored values throws.
            return (Devices[(int)device.TestDeviceType] as RobotAPI).RobotResponse.EepromString.Values[index].Value;
        }

        public static bool Factory_default(TestDevice device, int factory_default, bool wait_for_ack = false, int? max_waiting_time = null)
        {
            if (max_waiting_time == null)
                max_waiting_time = 3000;
            // The int is cast straight to FactoryDefaultType. C# accepts any int in such a cast,
            // so a value outside the enum still reaches the robot.
            FactoryDefaultType factoryDefaultValue = (FactoryDefaultType)factory_default;
            bool result = (Devices[(int)device.TestDeviceType] as RobotAPI).RobotSendFactoryDefault(factoryDefaultValue, wait_for_ack, max_waiting_time.Value);
            return result;
        }
    }
}
