using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using Server.Interfaces;
using Server.Scheduler;
using Server.DataStructures;
using Infra.RobotObjects;
using Infra.Testing;
using Server.Events;
using System.Windows;
using System.Windows.Threading;
using System.Reflection;
using System.Windows.Markup;
using Server.Properties;
using Infra.GlobalVariables;
using System.Collections.Concurrent;
using System.Globalization;
using System.Data;
using Infra.DatabaseObjects;
using System.Xml.Serialization;
using RJCP.IO.Ports;

namespace Server
{
    /// <summary>
    /// Derived robot types plug in by overriding the AnalyzeIncoming* parsers, the label arrays and
    /// the send members that are stubs here, while framing, queueing and reply dispatch stay in
    /// this class and are shared by all of them.
    /// </summary>
    public abstract class RobotAPI : DeviceTypeAPI, IRobotAPI
    {
        #region Consts
        /// <summary>
        /// Positions in RobotResponse.RobotConfiguration.Values that
        /// AnalyzeIncomingRobotConfigurationMessage writes, from family_type at 0 to
        /// UIHardwareVersion at 12. The members rely on implicit numbering, so inserting one in the
        /// middle shifts every later slot.
        /// </summary>
        public enum RobotConfigurationParameters
        {
            family_type = 0,
            robot_configuration_id,
            software_version_release_id,
            mainboard_version,
            Model_id,
            Brand_id,
            Software_test_id,
            Monitor_release_id,
            Monitor_test_id,
            BLE_software_id,
            UI_software_id,
            Wire_signal_type,
            UIHardwareVersion
        };

        /// <summary>
        /// Values for the bitmap byte that eeprom get and set frames carry after the two-byte
        /// parameter id. The send methods in this class use bitmap_type_fixed_id (0xfe), and the
        /// single-bit members run from 1 to 128, so each of them differs from 0xfe and 0xff.
        /// </summary>
        public enum EepromParameterBitmap
        {
            bitmap_type_eeprom_index = 0xff,
            bitmap_type_fixed_id = 0xfe,
            bitmap_type_bitmap_bit_0 = 1 << 0,
            bitmap_type_bitmap_bit_1 = 1 << 1,
            bitmap_type_bitmap_bit_2 = 1 << 2,
            bitmap_type_bitmap_bit_3 = 1 << 3,
            bitmap_type_bitmap_bit_4 = 1 << 4,
            bitmap_type_bitmap_bit_5 = 1 << 5,
            bitmap_type_bitmap_bit_6 = 1 << 6,
            bitmap_type_bitmap_bit_7 = 1 << 7,
        };

        /// <summary>
        /// Compared with byte 2 of a debug packet: DEBUG_STR_ID selects the text-header path and
        /// DEBUG_BUFFER_ID the numeric-data path in Analyze_incoming_communication_packet_debug.
        /// </summary>
        public const int DEBUG_STR_ID = 9;
        public const int DEBUG_BUFFER_ID = 10;
        /// <summary>
        /// Element widths for a debug buffer, read from byte 3: BYTE_TYPE decodes one byte per
        /// value, SHORT_TYPE two and LONG_TYPE four, each then converted to a signed number.
        /// </summary>
        public const int BYTE_TYPE = 0;
        public const int SHORT_TYPE = 1;
        public const int LONG_TYPE = 2;
        /// <summary>
        /// Positions in the list of decoded debug values: element 0 is the row prefix, element 1
        /// the debug type and element 2 the row number. DEBUG_ROW_INDEX and DEBUG_START_DATA_INDEX
        /// are instance fields rather than constants, so each instance holds its own value.
        /// </summary>
        public const int DEBUG_PREFIX_INDEX = 0;
        public const int DEBUG_TYPE_INDEX = 1;
        public int DEBUG_ROW_INDEX = 2;
        public int DEBUG_START_DATA_INDEX = 3;
        /// <summary>
        /// Set from byte 5 of each eeprom string reply; it holds -1 until the first such reply is
        /// parsed.
        /// </summary>
        public int Received_string_id = -1;
        public const int SYSTEM_OPERATION_STOP_EVENT_HISTORY_SIZE = 10;
        public const int BATTERY_RUN_TIME_HISTORY_SIZE = 10;
        public const uint EMPTY_EEPROM = 0xFFFFFFFF;

        #endregion

        /// <summary>
        /// Current robot's labels, in prefered language
        /// </summary>
        public virtual string[] Language_name { get { return default(string[]); } }
        /// <summary>
        /// Like Language_name, these table-column and area-name arrays return null unless a derived
        /// class overrides them. Convert_area_robot_to_pc indexes Zone_area_name_in_meters or
        /// Zone_area_name_in_feet directly, so a type that uses it needs non-empty overrides.
        /// </summary>
        public virtual string[] Lawn_options_table_columns { get { return default(string[]); } }
        public virtual string[] Operation_events_log_table_columns { get { return default(string[]); } }
        public virtual string[] Battery_run_time_log_table_columns { get { return default(string[]); } }
        public virtual string[] Zone_area_name_in_meters { get { return default(string[]); } }
        public virtual string[] Zone_area_name_in_feet { get { return default(string[]); } }

        #region Vars
        public int APIVersionID;
        /// <summary>
        /// Both are restarted in Find_robot right before each configuration request. The sender
        /// thread stops GeneralStopWatch after a non-split write and GeneralStopWatch2 when it
        /// begins a dequeue, so after a probe they cover the time until the sender handles the next
        /// packet.
        /// </summary>
        Stopwatch GeneralStopWatch;
        Stopwatch GeneralStopWatch2;
        public bool Abort_connections;
        public Thread incoming_communication_buffer_handler_thread;
        public Thread outgoing_communication_handler_thread;
        /// <summary>
        /// Shared between every thread that calls RobotPacketSend and the sender thread, which
        /// blocks on the queue's own m_outgoing_communication_auto_reset_event until it is
        /// signalled.
        /// </summary>
        public volatile GlobalVariables.OutgoingPacketsQueue Outgoing_packets_queue;
        /// <summary>
        /// Handed to the Bluetooth and HTTP devices. The framing loop waits on it for at most one
        /// second per pass, so buffered bytes are still read about once a second even if no signal
        /// comes.
        /// </summary>
        public AutoResetEvent Incoming_auto_reset_event;
        public AutoResetEvent Outgoing_auto_reset_event;
        /// <summary>
        /// Reset when the framing loop starts and set in its finally block, so another thread can
        /// wait on it to learn that the loop has exited.
        /// </summary>
        public AutoResetEvent KillIncomingAutoResetEvent;
        /// <summary>
        /// Both background loops run only while this is true. It is set before the sender thread
        /// starts; otherwise that loop would end at its first check.
        /// </summary>
        public bool Is_alive;
        /// <summary>
        /// Static, so one event is shared by every instance; each constructor replaces it with a
        /// new signalled one.
        /// </summary>
        public static AutoResetEvent Sd_card_auto_reset_event;

        protected BIT Current_bit;
        #region ACK Receive Parameters handshake
        /// <summary>
        /// Bytes 4 and 5 of the most recent frame built by RobotPreparePacketToSend, kept after the
        /// call returns.
        /// </summary>
        protected byte Packet_id_1;
        protected byte Packet_id_2;
        /// <summary>
        /// Created signalled, so the first wait on it returns at once.
        /// </summary>
        public AutoResetEvent Eeprom_str_recived_auto_reset_event;
        /// <summary>
        /// Set whenever a packet of type 0x20 arrives on either incoming path;
        /// Wait_for_ble_connection resets it and waits for the next one.
        /// </summary>
        public AutoResetEvent ble_connection_type;
        /// <summary>
        /// These static fields are shared across all instances. Requested_eeprom_param_index is
        /// written by RobotSendEepromParamGet and read by AnalyzeIncomingEepromParamGetMessage to
        /// pick the slot for the reply, so when single-parameter requests overlap, a reply is
        /// written into the slot of whichever request was sent last.
        /// </summary>
        public static bool Acknowledge_recived;
        public static int Requested_eeprom_param_index;
        public static int Requested_eeprom_param_value;
        #endregion

        /// <summary>
        /// Set from the constructor argument after the connection is configured; Find_robot reports
        /// a detected type through its return value and does not change this field.
        /// </summary>
        public RobotType Current_robot_type;
        /// <summary>
        /// Written only by AnalyzeIncomingRobotConfigurationMessage, when a reply names a defined
        /// non-zero robot type; RobotSendRobotConfiguration and Find_robot return it.
        /// Init_Robot_settings sets it to Unknown, and a reply that does not parse leaves the
        /// previous value.
        /// </summary>
        protected RobotType found_robot;
        public bool Remote_control_is_on;

        /// <summary>
        /// Static and created only while still null, so the user's raw-data filter survives when a
        /// new instance is built.
        /// </summary>
        public static GlobalVariables.DebugFilter Debug_Raw_data_filter;
        /// <summary>
        /// Static counter placed in bit 3 and above of the first remote-control bitmap;
        /// RobotSendRemoteControl steps it from 0 to 14 and then back to 0.
        /// </summary>
        public static byte Remote_control_safety_counter;
        /// <summary>
        /// Index into RobotResponse.EepromString.Values where the next string reply is stored; it
        /// is set by RobotSendEepromStringGet.
        /// </summary>
        public int Requested_string_id;

        /// <summary>
        /// Holds the parsed reply values and one AutoResetEvent per message kind. Every send that
        /// waits and every parser dereferences it, so it must be assigned before traffic starts.
        /// </summary>
        public RobotResponse RobotResponse;

        /// <summary>
        /// Debug_info is the catalogue entry matched to the last debug row, or null when none
        /// matched. Debug_graph_parameters is rebuilt for every data row that reaches the catalogue
        /// lookup and travels in each DebugEvent.
        /// </summary>
        public RobotDebugParam Debug_info;
        public List<GlobalVariables.DebugGraphParameterType> Debug_graph_parameters;
        /// <summary>
        /// Add_timestamp appends the receive time to the shown debug text. Either enable flag lets
        /// a data row reach the catalogue lookup, and Debug_graph_enable also gates the adding of
        /// graph points.
        /// </summary>
        public bool Add_timestamp;
        public bool Debug_selection_enable;
        public bool Debug_graph_enable;

        #endregion

        #region Const
        /// <summary>
        /// Placed between a debug row and its time stamp in the text handed to
        /// Manager.Add_debug_row_to_text_file.
        /// </summary>
        public const string DEBUG_FILE_TIMESTAMP_SEPERATOR = " T*";

        #endregion
        #region Ctor

        public enum Markers
        {
            MARKER_ID_DS_ZONE_MAIN = 0,
            MARKER_ID_DS_ZONE_A = 1,
            MARKER_ID_DS_ZONE_B = 2,
            MARKER_ID_MISC_1 = 3,
            MARKER_ID_MISC_2 = 4,
            MARKER_ID_MISC_3 = 5,
            MARKER_ID_MISC_4 = 6,
            MARKER_ID_MISC_5 = 7,
            MARKER_ID_MISC_6 = 8,
            MARKER_ID_MISC_7 = 9,
            MARKER_ID_MISC_8 = 10,
            MARKER_ID_MISC_9 = 11,
            MARKER_ID_MISC_10 = 12,

        }

        /// <summary>
        /// Builds the per-session state and events, starts the sender thread and then opens the
        /// requested connection. A failure while setting the connection is logged as fatal and
        /// construction still completes, so the object can exist without a working connection.
        /// </summary>
        public RobotAPI(ConnectionType connection_type, DeviceType device_type, RobotType robot_type, string com_port = null)
            : base(connection_type, device_type, robot_type)
        {
            Abort_connections = false;
            Init_Robot_settings();

            // These three start signalled, so the first wait on each passes at once; the incoming,
            // outgoing and kill events start clear.
            Eeprom_str_recived_auto_reset_event = new AutoResetEvent(true);
            ble_connection_type = new AutoResetEvent(true);
            Incoming_auto_reset_event = new AutoResetEvent(false);
            KillIncomingAutoResetEvent = new AutoResetEvent(false);
            Outgoing_auto_reset_event = new AutoResetEvent(false);
            Sd_card_auto_reset_event = new AutoResetEvent(true);

            // This must be true before the sender thread starts, or its while loop exits on the
            // first check.
            Is_alive = true;
            Outgoing_packets_queue = new GlobalVariables.OutgoingPacketsQueue();

            KillIncomingAutoResetEvent = new AutoResetEvent(false);
            // Started before any device exists; the thread blocks on the queue's event until a
            // packet is queued. Being a background thread, it does not keep the process alive.
            outgoing_communication_handler_thread = new Thread(Outgoing_communication_handler) { IsBackground = true, Name = "Robo Out" };
            outgoing_communication_handler_thread.Start();

            #region Set connection type
            try { Set_Connection_Type(connection_type, com_port); }
            catch (Exception ex)
            {
                Logger.Log.Fatal($"{connection_type} initialisation falure - {ex.Message}");
            }
            #endregion

            // The caller's type is kept as given.
            Current_robot_type = robot_type;
        }

        /// <summary>
        /// Returns the per-session state to its starting values. It also clears the global
        /// GlobalVariables.Received_all_robot_settings flag, which affects readers outside this
        /// instance.
        /// </summary>
        public void Init_Robot_settings()
        {
            APIVersionID = 0;
            Requested_string_id = 0;
            Packet_id_1 = 0;
            Packet_id_2 = 0;
            GlobalVariables.Received_all_robot_settings = false;

            Requested_eeprom_param_index = 0;
            Requested_eeprom_param_value = 0;
            Remote_control_safety_counter = 0;

            Acknowledge_recived = false;
            Debug_info = new RobotDebugParam();
            Debug_graph_parameters = new List<GlobalVariables.DebugGraphParameterType>();
            Add_timestamp = false;
            Debug_selection_enable = true;
            Debug_graph_enable = true;

            found_robot = RobotType.Unknown;
            Remote_control_is_on = false;
            // An existing debug filter is kept, so a reconnect does not drop the user's choices.
            if (Debug_Raw_data_filter == null) Debug_Raw_data_filter = new GlobalVariables.DebugFilter();
            Current_bit = new BIT();
            GeneralStopWatch = new Stopwatch();
            GeneralStopWatch2 = new Stopwatch();
        }

        /// <summary>
        /// Replaces the communication device: the old one is disconnected, and a new one is made
        /// for the chosen transport and, when a port or name is given, configured and opened.
        /// Serial and USB devices call IncomingCommunicationHandler with each message, while
        /// Bluetooth and HTTP devices signal Incoming_auto_reset_event and are read by the framing
        /// loop. With a null com_port the device is created but left closed.
        /// </summary>
        public virtual void Set_Connection_Type(ConnectionType connection_type, string com_port = null)
        {
            if (Communication_device != null) Communication_device.Disconnect();

            Logger.Log.Info($"Connection to - {connection_type}.{com_port} set!");
            // Find_robot switches on this value and Get_robot_connection_type returns it, so it
            // has to match the device created below.
            ConnectInfo.Connection_type = connection_type;

            switch (connection_type)
            {
                case ConnectionType.Serial_port: //Serial port
                    Communication_device = new ComPort(IncomingCommunicationHandler);
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                        Communication_device.Try_open();
                    }
                    break;

                case ConnectionType.BLE: //BLE
                    Communication_device = new BLE(Incoming_auto_reset_event);
                    // The Bluetooth device name is recorded even when it is null.
                    ConnectInfo.Name = com_port;
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                        bool ok = Communication_device.Connect(com_port);
                    }
                    break;

                case ConnectionType.USB: //USB
                    Communication_device = new Usb(IncomingCommunicationHandler);
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                        Communication_device.Try_open();
                    }
                    break;

                case ConnectionType.Http_client: //Http
                    // An HTTP robot's port is its serial number, by which the server pairs the
                    // session with this station.
                    Communication_device = new HttpClientDevice(Incoming_auto_reset_event);
                    if (com_port != null)
                        Communication_device.Update_port_parameters(com_port, Infra.Information.MachineInfo.WorkStation.WorkStationName, 0, true);
                    break;

                default: break;
            }
            // The device keeps its own transport type, which the sender thread reads to decide
            // whether a frame is split into 150-byte writes.
            Communication_device.ConnectionType = connection_type;

            // The framing loop reads what Bluetooth and HTTP put in the ring buffer; it is started
            // once, as AteAPI starts it for its own.
            if ((connection_type == ConnectionType.BLE || connection_type == ConnectionType.Http_client) && incoming_communication_buffer_handler_thread == null)
            {
                incoming_communication_buffer_handler_thread = new Thread(Incoming_communication_handler) { IsBackground = true, Name = "Robo In" };
                incoming_communication_buffer_handler_thread.Start();
            }
        }

        /// <summary>
        /// Probes each RobotType in enum order, skipping Unknown, and returns the first type the
        /// robot confirms. It returns Unknown on cancellation, in programmer mode or when nothing
        /// matches. Serial and USB need the reply's type to equal the candidate, while Bluetooth
        /// and HTTP accept any known type, so they can return while the first candidate is being
        /// tried.
        /// </summary>
        public RobotType Find_robot(string port, CancellationToken CancelToken)
        {
            // Bytes left from earlier traffic are dropped before probing, so they are not parsed
            // as a reply to the probe.
            Communication_device.Discard_in_buffer();
            
            // In programmer mode nothing is probed; the sender thread also drops queued items for
            // a device in that mode.
            if (Communication_device.Software_programmer_mode)
                return RobotType.Unknown;

            foreach (RobotType rob_type in Enum.GetValues(typeof(RobotType)))
            {
                if (CancelToken.IsCancellationRequested)
                    return RobotType.Unknown;

                if (rob_type == RobotType.Unknown)
                    continue;

                try
                {
                    switch (ConnectInfo.Connection_type)
                    {
                        case ConnectionType.Serial_port:
                        case ConnectionType.USB:

                            // RobotType.Batmobile is never tried over a plain serial port, only
                            // over USB.
                            if (ConnectInfo.Connection_type == ConnectionType.Serial_port)
                            {
                                if (rob_type == RobotType.Batmobile)
                                    continue;
                            }

                            // The port is reconfigured for each candidate type before it is
                            // opened. If opening fails, buffered input is dropped, the parameters
                            // are applied again and one more open is tried.
                            bool is_update = Communication_device.Update_port_parameters(port, DeviceType.Robot, rob_type);
                            
                            bool is_open = Communication_device.Open(3, false);
                            if (!is_open)
                            {
                                Communication_device.Discard_in_buffer();
                                Communication_device.Update_port_parameters(port, DeviceType.Robot, rob_type);
                                is_open = Communication_device.Open(3, false);
                            }

                            // Both stopwatches start just before the configuration request is
                            // queued, and the sender thread stops them once it handles the packet.
                            GeneralStopWatch.Restart();
                            GeneralStopWatch2.Restart();
                            // The request uses this instance's Device_type and the device's
                            // configured wait time. A reply naming a different type counts as a
                            // miss, and the port is closed so the next candidate reopens it with
                            // its own parameters.
                            if (RobotSendRobotConfiguration(true, Communication_device.Robot_get_configuration_wait_time, Device_type) == rob_type)
                            {
                                Logger.Log.InfoFormat("Found Robot of type - {0}", found_robot.ToString());
                                Communication_device.Close();
                                return found_robot;
                            }

                            Communication_device.Close();
                            break;

                        case ConnectionType.BLE:
                            // A Bluetooth name without the "Mo" prefix is given one. A failed
                            // connect is followed by a 2.5 s pause before the link is checked; if
                            // it is still down, the switch is left without a disconnect and the
                            // next type is tried.
                            int maxTime = 20000;
                            Stopwatch StopWatchTime = new Stopwatch();
                            if (port != null && port != "")
                            {
                                if (!port.Contains("Mo"))
                                    port = "Mo" + port;

                                if (!((BLE)Communication_device).Connect(port))
                                    Thread.Sleep(2500);

                                if (CancelToken.IsCancellationRequested)
                                    return RobotType.Unknown;
                                
                                if (!((BLE)Communication_device).Is_Connect())
                                {
                                    break;
                                }

                                StopWatchTime.Reset();
                                StopWatchTime.Start();
                                // Polls for up to 20 s; each pass sends a configuration request,
                                // waits up to the device's wait time and then pauses 30 ms. Any
                                // known type is returned, whatever candidate is being tried, and a
                                // timeout disconnects and moves on.
                                while (StopWatchTime.ElapsedMilliseconds < maxTime)
                                {
                                    if (CancelToken.IsCancellationRequested)
                                        return RobotType.Unknown;

                                    if (RobotSendRobotConfiguration(true, Communication_device.Robot_get_configuration_wait_time) != RobotType.Unknown)
                                    {
                                        Logger.Log.InfoFormat("Found Robot of type - {0}", found_robot.ToString());
                                        return found_robot;
                                    } 
                                    Thread.Sleep(30);
                                }
                                StopWatchTime.Stop();
                            }
                            ((BLE)Communication_device).Disconnect();
                            break;

                        case ConnectionType.Http_client:
                            // Over HTTP any non-Unknown answer is accepted for whichever type is
                            // being tried. The remote session is opened first if it is not open.
                            Communication_device.Try_open();
                            if (RobotSendRobotConfiguration(true, Communication_device.Robot_get_configuration_wait_time) != RobotType.Unknown)
                            {
                                return found_robot;
                            }
                            // After a miss the loop waits 200 ms before the next type is tried.
                            System.Threading.Thread.Sleep(200);
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    if (ex.GetType().IsAssignableFrom(typeof(UnauthorizedAccessException)))
                    {
                        Communication_device.Add_new_locked_comport(port);
                    }

                    // Any exception for one candidate is logged, the device is closed and the loop
                    // continues with the next type.
                    Logger.Log.Error("Not connected = " + ex.Message);
                    Communication_device.Close();
                }
            }
          
            // Reached when every type was tried without a match.
            return RobotType.Unknown;
        }

        /// <summary>
        /// Builds one frame: byte 0 is the preamble, byte 1 the total length, byte 2 the UART type,
        /// byte 3 the message id and bytes 4 and 5 the packet ids; a payload chosen by the
        /// message's name follows, then one checksum byte. A Telemetry request, for example, has no
        /// payload, so six header bytes give a length byte of 7 and a seven-byte frame. The chosen
        /// packet ids are also kept in Packet_id_1 and Packet_id_2.
        /// </summary>
        public virtual byte[] RobotPreparePacketToSend(int message_id, byte? packet_id1 = null, byte? packet_id2 = null,
            List<byte> parameters = null, int parameter_id = 0, byte bitmap = 0, byte uart_type_id = 30)
        {
            // Drarilor mowers on Bluetooth expect UART type 31 instead of the caller's value.
            if (Robot_type == RobotType.Drarilor && Manager.Robot_api.Communication_device.ConnectionType == ConnectionType.BLE)
                uart_type_id = 31;

            List<byte> result;
            // When no packet ids are given, message ids 0x16, 0x0f and 0x03 use their own id for
            // both bytes, so that pair is fixed; every other message gets two random bytes.
            if (packet_id1 == null && packet_id2 == null)
            {
                if (message_id == 0x16 || message_id == 0x0f || message_id == 0x03)
                {
                    packet_id1 = (byte)message_id;
                    packet_id2 = (byte)message_id;

                    Packet_id_1 = (byte)message_id;
                    Packet_id_2 = (byte)message_id;
                }
                else
                {
                    // generate random packet id
                    Random random = new Random();
                    byte[] randomBytes = new byte[2];
                    random.NextBytes(randomBytes);

                    Packet_id_1 = randomBytes[0];
                    Packet_id_2 = randomBytes[1];
                }
            }
            else
            {
                // When only one id is given, the other becomes 0. The remote control sets both,
                // using the two slots to carry its bitmaps.
                if (packet_id1 != null)
                    Packet_id_1 = (byte)packet_id1;
                else
                    Packet_id_1 = 0;

                if (packet_id2 != null)
                    Packet_id_2 = (byte)packet_id2;
                else
                    Packet_id_2 = 0;
            }

            result = new List<byte>();

            result.Add(GlobalVariables.API_MSG_PREAMBLE); // stx
            result.Add(0x00); // packet size
            result.Add(uart_type_id);
            result.Add((byte)message_id);// message id
            result.Add(Packet_id_1); // packet id
            result.Add(Packet_id_2); // packet id
            
            // The payload layout is chosen by name, so an id whose name is not listed below, or
            // that has no name, gets no payload.
            string api_message_id = Manager.Get_api_message_id(message_id, Device_type, null);
            switch (api_message_id)
            {
                case "Telemetry":
                case "Robot_configuration":
                case "Reset":
                case "Final_test_enable":
                case"rom_memory_test":
                case "Charge_prepare":
                case "user_message":
                    break;
                // A2d requests carry a single 0xff byte.
                case "A2d":
                    result.Add(0xff);
                    break;
                case "special_information":
                    // Only the low byte of parameter_id is sent, so 300 (0x12C) goes out as 0x2C,
                    // that is 44.
                    result.Add((byte)parameter_id);
                    break;

                // Bit and Factory_default append the list with AddRange, which throws
                // ArgumentNullException on null, so these two need a parameters list; the other
                // list-carrying cases below skip a null list.
                case "Bit":
                    result.AddRange(parameters);
                    break;

                case "Factory_default":
                    result.AddRange(parameters);
                    break;

                // Single-parameter eeprom requests send the id as two bytes from
                // Convert_short_value_to_byte_array, then the bitmap. The id is first cast to
                // short, so ids above 32767 wrap to negative values before conversion.
                case "Eeprom_string_get":
                case "Eeprom_param_get":
                case "Eeprom_param_get_default":
                    byte[] index = GlobalFunctions.Convert_short_value_to_byte_array((short)parameter_id);
                    result.Add(index[0]);
                    result.Add(index[1]);
                    result.Add(bitmap);
                    break;

                // These messages carry only the caller's bytes, in order. The parameter_id and
                // bitmap arguments are not used for them, which is why the eeprom range requests
                // put their ids inside parameters.
                case "eeprom_default_params_get":
                case "eeprom_params_get":
                case "Fake_button_press":
                case "drive_motor":
                case "Mow_motor":

                case "remote_control":
                case "Automatic_operation":
                case "eeprom_params_get_1":
                case "Sleep":
                case "Charge_exit":
                case "Drive_navigation":
                case "robot_operation_information_get":
                case "switch_to_boot_mode":
                case "set_settings":
                case "safty_sensor_on_off":
                    if (parameters != null)
                        foreach (byte param in parameters)
                        {
                            result.Add(param); // message
                        }
                    break;
                // Set requests put the id first, then the bitmap, then the value bytes.
                case "Eeprom_param_set":
                case "eeprom_string_set":
                    byte[] para_id = GlobalFunctions.Convert_short_value_to_byte_array((short)parameter_id);
                    result.Add(para_id[0]);
                    result.Add(para_id[1]);
                    result.Add(bitmap);
                    if (parameters != null)
                        foreach (byte param in parameters)
                        {
                            result.Add(param); // message
                        }
                    break;
                // The GSM string command sends only the parameters, so a parameter_id or bitmap
                // passed with it does not reach the frame.
                case "send_string_command_to_gsm_jalvemex":
                    if (parameters != null)
                        foreach (byte param in parameters)
                        {
                            result.Add(param); // message
                        }
                    break;
                // These send the two-byte id followed by the data bytes, with no bitmap byte
                // between them.
                case "Miscellaneous":
                case "external_data":
                case "eeprom_params_set":
                    byte[] param_id = GlobalFunctions.Convert_short_value_to_byte_array((short)parameter_id);
                    result.Add(param_id[0]);
                    result.Add(param_id[1]);
                    if (parameters != null)
                        foreach (byte param in parameters)
                        {
                            result.Add(param); // message
                        }
                    break;
                // Menu_place_set reverses the usual order: the bitmap comes before the two-byte
                // id.
                case "Menu_place_set":
                    result.Add(bitmap);
                    byte[] para = GlobalFunctions.Convert_short_value_to_byte_array((short)parameter_id);
                    result.Add(para[0]);
                    result.Add(para[1]);
                    break;
                default: break;
            }

            // The length byte also counts the checksum byte appended next; Check_sum is then given
            // the frame together with that length.
            result[1] = (byte)(result.Count() + 1);
            result.Add((byte)GlobalFunctions.Check_sum(result.ToArray(), result[1]));
            return result.ToArray();
        }

        /// <summary>
        /// Runs on the sender thread for the life of the instance: it sleeps on the queue's event,
        /// then drains the queue by priority until Count reaches 0. A frame is written only when it
        /// has at least two bytes, its length byte fits within the array and its device is open;
        /// any other frame is dropped without notice.
        /// </summary>
        public override void Outgoing_communication_handler()
        {
            try
            {
                bool item_is_timout;
                byte[] outgoing_packet = null;
                int index = 0;
                int count;

                Manager.outgoing_thread_id = Thread.CurrentThread.ManagedThreadId;
                while (Is_alive)
                {
                    Outgoing_packets_queue.m_outgoing_communication_auto_reset_event.WaitOne(Timeout.Infinite);
                    count = Outgoing_packets_queue.Count;
                    while (count > 0 && Is_alive)
                    {
                        GeneralStopWatch2.Stop();
                        // An index out of range is logged as fatal and ends this drain, and the
                        // loop goes back to waiting on the event.
                        index = Outgoing_packets_queue.Index_get_by_priority();
                        if (index < 0 || index > (count - 1))
                        {
                            Logger.Log.FatalFormat("Outgoing_communication_handler index = {0}, outgoing_packet_queue_count = {1}", index, count);
                            break;
                        }

                        item_is_timout = Outgoing_packets_queue.Item_is_timeout(index);

                        GlobalVariables.OutgoingPacketsQueue.OutgoingPacketsQueueItem outgoing_packet_queue_item = Outgoing_packets_queue.Dequeue(index);

                        // Items that are null, or whose device is in software programmer mode, are
                        // dropped. The continue skips the Count refresh at the bottom, so the loop
                        // runs on with the previous count.
                        if (outgoing_packet_queue_item == null || outgoing_packet_queue_item.Communication.Software_programmer_mode)
                            continue;

                        outgoing_packet = outgoing_packet_queue_item?.Values;
                        if (outgoing_packet != null)
                        {
                            // Byte 1 is the frame length written by RobotPreparePacketToSend, and
                            // exactly that many bytes are written, starting at offset 0.
                            if (outgoing_packet.Count() > 1 && outgoing_packet.Count() >= outgoing_packet[1])
                            {
                                if (outgoing_packet_queue_item.Communication.Is_open())
                                {
                                    #region BLE Split the packet to 150 bytes
                                    // Over Bluetooth, frames longer than 150 bytes go out in
                                    // 150-byte pieces 5 ms apart: a 320-byte frame is written at
                                    // offsets 0, 150 and 300 with lengths 150, 150 and 20.
                                    if (outgoing_packet_queue_item.Communication.ConnectionType == ConnectionType.BLE && outgoing_packet[1] > 150)
                                    {
                                        for (int i = 0; i < outgoing_packet[1]; i += 150)
                                        {
                                            outgoing_packet_queue_item.Communication.Write(outgoing_packet, i, (outgoing_packet[1] - i) > 150 ? 150 : outgoing_packet[1] - i);
                                            System.Threading.Thread.Sleep(5);
                                        }
                                    }
                                    #endregion
                                    else
                                    {
                                        outgoing_packet_queue_item.Communication.Write(outgoing_packet, 0, outgoing_packet[1]);
                                        GeneralStopWatch.Stop();
                                    }
                                }
                            }
                        }
                        count = Outgoing_packets_queue.Count;
                    }
                    // The event is cleared once the queue reads empty, and the outer loop then
                    // waits on it again.
                    Outgoing_packets_queue.m_outgoing_communication_auto_reset_event.Reset();
                }
            }
            catch (ThreadAbortException)
            {
                // Nothing to do
            }
            catch (Exception ex)
            {
                // Any other exception starts a new thread running this same method and lets this
                // one end, so queued packets stay queued for the replacement; a thread abort ends
                // sending without starting a replacement.
                outgoing_communication_handler_thread = new Thread(Outgoing_communication_handler) { IsBackground = true, Name = "Robot Api Outgoing thread" };
                outgoing_communication_handler_thread.Start();
            }
        }

        /// <summary>
        /// the function enqueue the given packet
        /// </summary>
        /// <param name="outgoing_packet">The packet to be write to mower</param>
        /// <param name="priority">in case of add new packet, can add high priority packet to be sent first</param>
        /// <param name="remote_control_is_on"></param>
        public void RobotPacketSend(byte[] outgoing_packet, int priority = 5, bool remote_control_is_on = false)
        {
            // A null packet is ignored. The current device is passed to the queue, and the sender
            // writes through the Communication stored in each dequeued item, using it to check
            // that the device is open and to decide on splitting.
            if (outgoing_packet != null)
                Outgoing_packets_queue.Enqueue(outgoing_packet, ref Communication_device, priority, -1, remote_control_is_on);
        }

        /// <summary>
        /// Generic robot send command
        /// </summary>
        /// <param name="message_id"></param>
        /// <param name="parameters"></param>
        /// <param name="parameter_id"></param>
        /// <param name="bitmap"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool Robot_send_api_message(int message_id, List<byte> parameters = null, int parameter_id = 0, byte bitmap = 0,
                                                                    bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Always passes UART type 30, which RobotPreparePacketToSend may still change to 31.
            // The wait is on ApiParmetersReturnAutoResetEvent, which both incoming paths set after
            // every API reply, so an unrelated reply also ends it.
            RobotPacketSend(RobotPreparePacketToSend(message_id, parameters: parameters, parameter_id: parameter_id, bitmap: bitmap, uart_type_id: 30),
                            remote_control_is_on: false);

            if (wait_for_ack)
            {
                RobotResponse.ApiParmetersReturnAutoResetEvent.Reset();
                if (false == RobotResponse.ApiParmetersReturnAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send A2D request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendA2D(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // With wait_for_ack the call returns true only if an A2d reply is parsed within the
            // time allowed. The event is set after RobotResponse.A2D.Values are updated, so those
            // values are current when this returns true.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("A2d")));
            if (wait_for_ack)
            {
                RobotResponse.A2D.AutoResetEvent.Reset();
                if (false == RobotResponse.A2D.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send telemetry request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendTelemetry(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Telemetry parsing does nothing in this class, so a reply wakes the caller but
            // RobotResponse.Telemetry changes only in derived types that override
            // AnalyzeIncomingTelemetryMessage.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Telemetry")));
            if (wait_for_ack)
            {
                RobotResponse.Telemetry.AutoResetEvent.Reset();
                if (false == RobotResponse.Telemetry.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send menu set place request
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="parameter">temp</param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendMenuSetPlace(byte bitmap, short parameter, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The frame carries the bitmap byte before the two-byte parameter, and the robot's
            // answer sets RobotResponse.MenuPlaceSet without any parsing.
            RobotPacketSend(RobotPreparePacketToSend(
                                                        message_id: Manager.GetAPIMessageID("Menu_place_set"),
                                                        parameter_id: parameter,
                                                        bitmap: bitmap));
            if (wait_for_ack)
            {
                RobotResponse.MenuPlaceSet.AutoResetEvent.Reset();
                if (false == RobotResponse.MenuPlaceSet.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send dummy request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendDummy(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The wait is on the Acknowledge event, which only Acknowledge replies set; a Dummy
            // reply sets only the Dummy event and the general API event.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Dummy")));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send eeprom param get request
        /// </summary>
        /// <param name="param_id">EEPROM param ID</param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendEepromParamGet(int param_id, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The index is recorded before the request is queued, so the reply parser writes into
            // that position of RobotResponse.EepromParameter.Values. The id goes out as two bytes,
            // followed by the fixed-id bitmap 0xfe.
            Requested_eeprom_param_index = param_id;
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Eeprom_param_get"), parameter_id: param_id, bitmap: (byte)EepromParameterBitmap.bitmap_type_fixed_id));
            if (wait_for_ack)
            {
                RobotResponse.EepromParameter.EepromParamGetAutoResetEvent.Reset();
                if (false == RobotResponse.EepromParameter.EepromParamGetAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A single default value is fetched as a range whose first and last ids are equal.
        /// </summary>
        public virtual bool RobotSendEepromParamGetDefault(short param_id, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return RobotSendEepromParamsGetDefault(param_id, param_id, wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// The payload is the first id and then the last id, two bytes each, and the first id's two
        /// bytes double as the packet ids. For ids 10 and 20 the frame has six header bytes, four
        /// id bytes and the checksum, eleven bytes in all. The 0xfe bitmap is not written, because
        /// this message carries only its parameters.
        /// </summary>
        public virtual bool RobotSendEepromParamsGetDefault(short param_id_first, short param_id_last, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            List<byte> parameters = new List<byte>();
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(param_id_first).ToList<byte>());
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(param_id_last).ToList<byte>());
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("eeprom_default_params_get"), packet_id1: parameters[0],
                                                        packet_id2: parameters[1], parameters: parameters, bitmap: 0xfe));
            if (wait_for_ack)
            {
                RobotResponse.EepromParameter.EepromParamsGetDefaultAutoResetEvent.Reset();
                if (false == RobotResponse.EepromParameter.EepromParamsGetDefaultAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Same layout as the default-value range request, but the reply fills Value rather than
        /// DefaultValue for each parameter and sets EepromParamsGetAutoResetEvent.
        /// </summary>
        public virtual bool RobotSendGetEepromParams(short param_id_first, short param_id_last, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            List<byte> parameters = new List<byte>();
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(param_id_first).ToList<byte>());
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(param_id_last).ToList<byte>());
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("eeprom_params_get"), packet_id1: parameters[0],
                                                        packet_id2: parameters[1], parameters: parameters, bitmap: 0xfe));
            if (wait_for_ack)
            {
                RobotResponse.EepromParameter.EepromParamsGetAutoResetEvent.Reset();
                if (false == RobotResponse.EepromParameter.EepromParamsGetAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send eeprom param set request
        /// </summary>
        /// <param name="param_id">
        /// The ID of the parameter that need to be changed in EEPROM. 
        /// </param>
        /// <param name="param_value">
        /// The parameter data
        /// </param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendEepromParamSet(int param_id, uint param_value, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            // The value goes out as four bytes from Convert_long_value_to_byte_array, after the
            // two-byte id and the 0xfe bitmap. The Acknowledge event is reset before the packet is
            // queued, so an acknowledgement that arrives during the send is still seen by the
            // wait; the default wait is 3 s.
            List<byte> parameters = new List<byte>(GlobalFunctions.Convert_long_value_to_byte_array(param_value));
            if (wait_for_ack)
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Eeprom_param_set"),
                                                        parameters: parameters, parameter_id: param_id, bitmap: 0xfe));
            if (wait_for_ack)
            {
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send eeprom get request
        /// </summary>
        /// <param name="string_id">EEPROM String ID</param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendEepromStringGet(int string_id, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The packet ids are 0x46 and the second byte of the id. Requested_string_id tells the
            // reply parser which slot of RobotResponse.EepromString.Values to fill.
            byte[] param_byte = GlobalFunctions.Convert_short_value_to_byte_array((short)string_id);
            Requested_string_id = string_id;

            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Eeprom_string_get"), packet_id1: 0x46, packet_id2: param_byte[1], parameter_id: string_id, bitmap: 0xfe));
            if (wait_for_ack)
            {
                RobotResponse.EepromString.EepromStringGetAutoResetEvent.Reset();
                if (false == RobotResponse.EepromString.EepromStringGetAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send eeprom set request
        /// </summary>
        /// <param name="param_id"></param>
        /// <param name="param_value"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendEepromStringSet(int param_id, string param_value, bool wait_for_ack = true, int max_waiting_time = 3000)
        {
            // A null value returns false with nothing sent. The text is ASCII-encoded, so any
            // character outside ASCII becomes '?', and it is preceded by a one-byte length: "abc"
            // becomes 3, 0x61, 0x62, 0x63. For strings longer than 255 characters the length byte
            // wraps.
            if (param_value == null) return false;

            List<byte> parameters = new List<byte>();
            List<byte> value = Encoding.ASCII.GetBytes(param_value.ToCharArray()).ToList();
            parameters.Add((byte)value.Count);
            foreach (byte val in value)
            {
                parameters.Add(val);
            }

            if (wait_for_ack)
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("eeprom_string_set"), parameters: parameters, parameter_id: param_id, bitmap: 0xfe));
            if (wait_for_ack)
            {
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send gsm jalvemex command request
        /// </summary>
        /// <param name="param_value"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendGsmJalvemexCommand(string param_value, bool wait_for_ack = true, int max_waiting_time = 3000)
        {
            // Uses the same length-prefixed ASCII payload as the eeprom string set, but this
            // message's payload case ignores the id 254 and the bitmap 0 given here, so only the
            // length and the text follow the header.
            if (param_value == null) return false;

            List<byte> parameters = new List<byte>();
            List<byte> value = Encoding.ASCII.GetBytes(param_value.ToCharArray()).ToList();
            parameters.Add((byte)value.Count);
            foreach (byte val in value)
            {
                parameters.Add(val);
            }

            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("send_string_command_to_gsm_jalvemex"), parameters: parameters, parameter_id: 254, bitmap: 0));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send Robot Configuration request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual RobotType RobotSendRobotConfiguration(bool wait_for_ack = false, int max_waiting_time = 500, DeviceType device_type = DeviceType.Robot)
        {
            // Returns found_robot after the wait, or at once when not waiting, in which case the
            // value comes from an earlier reply. A reply whose type is not a defined non-zero
            // RobotType still sets the event but leaves found_robot as it was.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Robot_configuration", device_type)));
            if (wait_for_ack)
            {
                RobotResponse.RobotConfiguration.AutoResetEvent.Reset();
                if (false == RobotResponse.RobotConfiguration.AutoResetEvent.WaitOne(max_waiting_time))
                    return RobotType.Unknown;
            }
            return found_robot;
        }

        /// <summary>
        /// Send automatic operation request
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendAutomaticOperation(List<byte> parameters, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Automatic_operation"), parameters: parameters));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send remote control request
        /// </summary>
        /// <param name="mow_enable"></param>
        /// <param name="down_enable"></param>
        /// <param name="up_enable"></param>
        /// <param name="right_enable"></param>
        /// <param name="left_enable"></param>
        public virtual void RobotSendRemoteControl(bool mow_enable, bool down_enable, bool up_enable, bool right_enable, bool left_enable)
        {
            // Builds two bitmaps that travel in the packet-id bytes and one speed byte in the
            // payload. Diagonal pairs are tested before single directions, and up before right,
            // left and down; with no direction the second bitmap stays 0xff and the speed is 0.
            // The first bitmap puts mow in bit 1, the fixed safety flag in bit 2 and the rolling
            // counter from bit 3 on: mow on with counter 5 gives 2 + 4 + 40 = 46 (0x2E).
            byte bit_map_1 = 0;
            byte bit_map_2 = 0xff;
            byte bit_map_3 = 100; // velocity
            byte mow = mow_enable ? (byte)1 : (byte)0;
            byte safety = 1; // client is always 1

            if (up_enable && right_enable) bit_map_2 = 0x16;
            else if (up_enable && left_enable) bit_map_2 = 0x9d;
            else if (down_enable && right_enable) bit_map_2 = 0x43;
            else if (down_enable && left_enable) bit_map_2 = 0x70; 
            else if (up_enable) bit_map_2 = 0x00;
            else if (right_enable) bit_map_2 = 0x2D;
            else if (left_enable) bit_map_2 = 0x87;
            else if (down_enable) bit_map_2 = 0x5a;
            if (bit_map_2 == 0xff) bit_map_3 = 0;

            bit_map_1 |= (byte)(mow << 1);
            bit_map_1 |= (byte)(safety << 2);
            bit_map_1 |= (byte)(Remote_control_safety_counter << 3);

            List<byte> parameters = new List<byte> { bit_map_3, 0, 0 };
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("remote_control"),
                                                        packet_id1: bit_map_1, packet_id2: bit_map_2, parameters: parameters));
            // The counter advances after every send and returns to 0 after 14, so it stays within
            // bits 3 to 6 (14 << 3 is 112).
            Remote_control_safety_counter++;
            if (Remote_control_safety_counter >= 15)
                Remote_control_safety_counter = 0;
        }

        /// <summary>
        /// Send miscelaneous request
        /// </summary>
        /// <param name="parameter_id"></param>
        /// <param name="parameters"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendMiscellaneous(int parameter_id, List<byte> parameters, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The message id is looked up for this instance's Device_type, and the payload is the
            // two-byte parameter_id followed by the given bytes. An Acknowledge reply with an
            // indication byte of 0x16 also sets the Miscellaneous event, so it too can end this
            // wait.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Miscellaneous", Device_type), parameters: parameters, parameter_id: parameter_id));
            if (wait_for_ack)
            {
                RobotResponse.Miscellaneous.AutoResetEvent.Reset();
                if (false == RobotResponse.Miscellaneous.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send special information request
        /// </summary>
        /// <param name="type"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendSpecialInformation(int type, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The reply's byte 6 names the type slot that AnalyzeIncomingSpecialInformationMessage
            // fills. A type beyond RobotResponse.SpecialInformation.Types is ignored, but the
            // event is still set.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("special_information"), parameter_id: type));
            if (wait_for_ack)
            {
                RobotResponse.SpecialInformation.AutoResetEvent.Reset();
                if (false == RobotResponse.SpecialInformation.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send User massages API
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendUserMessages(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The reply goes through AnalyzeIncomingUserMessageMessage, which may raise
            // notifications, before UserMessage's event is set.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("user_message")));

            if (wait_for_ack)
            {
                RobotResponse.UserMessage.AutoResetEvent.Reset();
                if (false == RobotResponse.UserMessage.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send fake button press request
        /// </summary>
        /// <param name="button_index"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotFakeButtonPress(byte button_index, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The payload is the button index followed by 0xfe. The wait is on the Acknowledge
            // event, not on RobotResponse.FakeButton.
            List<byte> parameters = new List<byte>() { button_index, 0xfe };

            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Fake_button_press"), parameters: parameters));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send final test enable request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendFinalTestEnable(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The wait is on Acknowledge; a Final_test_enable reply sets only FinalTestEnable's
            // event and the general API event.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Final_test_enable")));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send enter sleep mode request
        /// </summary>
        /// <param name="sleep_type"></param>
        /// <param name="wake_up_by_charge_voltage"></param>
        /// <param name="wake_up_by_lift"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendEnterSleepMode(int sleep_type, int wake_up_by_charge_voltage, bool wait_for_ack = false, int max_waiting_time = 500, int? wake_up_by_lift = 0)
        {
            // Three bytes go out: the sleep type, the charge-voltage wake flag and the lift wake
            // flag, each cut to its low byte. A null wake_up_by_lift throws
            // InvalidOperationException when cast to byte, so callers must pass a value.
            List<byte> parameters = new List<byte>();
            parameters.Add((byte)sleep_type);
            parameters.Add((byte)wake_up_by_charge_voltage);
            parameters.Add((byte)wake_up_by_lift);

            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Sleep"), parameters: parameters));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send charge prepare request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendChargePrepare(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Charge_prepare")));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send charge exit request
        /// </summary>
        /// <param name="charge_postpone_time_menu"></param>
        /// <param name="charge_postpone_time_charge_volt"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendChargeExit(short charge_postpone_time_menu, byte charge_postpone_time_charge_volt, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The menu postpone time goes out as two bytes and the voltage time as one, three
            // bytes in all. RobotSendChargeOut sends the same message with two one-byte values and
            // waits on the ChargeExit event instead of Acknowledge.
            List<byte> parameters = new List<byte>();
            parameters.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(charge_postpone_time_menu).ToList());
            parameters.Add(charge_postpone_time_charge_volt);

            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Charge_exit"), parameters: parameters));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Send Dridve Navigation request
        /// </summary>
        /// <param name="command_id"></param>
        /// <param name="speed"></param>
        /// <param name="distance"></param>
        /// <param name="radius"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendDriveNavigation(byte command_id, byte speed, byte distance, byte radius, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Sends nothing here and returns false.
            return false;
        }

        /// <summary>
        /// Send Factory Default request
        /// </summary>
        /// <param name="factory_default_type"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendFactoryDefault(FactoryDefaultType factory_default_type, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            // The Manager flag is raised before sending and is not cleared here. With wait_for_ack
            // the call needs an acknowledgement within a fixed 500 ms and then the Factory_default
            // reply within max_waiting_time, so the longest wait is max_waiting_time plus 500 ms.
            Manager.Factory_deafult_is_on = true;

            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Factory_default"), parameters: new List<byte>() { (byte)factory_default_type }));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(500))
                    return false;

                RobotResponse.FactoryDefault.AutoResetEvent.Reset();
                if (false == RobotResponse.FactoryDefault.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;

            }
            return true;
        }

        /// <summary>
        /// Send Reset request
        /// </summary>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendReset(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Reset")));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Send Charge Out request
        /// </summary>
        /// <param name="chargePostponeTime"></param>
        /// <param name="chargePostponeTimeChargeVolt"></param>
        /// <param name="wait_for_ack"></param>
        /// <param name="max_waiting_time"></param>
        /// <returns></returns>
        public virtual bool RobotSendChargeOut(byte chargePostponeTime, byte chargePostponeTimeChargeVolt, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Uses the same message as RobotSendChargeExit, but with two one-byte times instead of
            // a two-byte and a one-byte value.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("Charge_exit"), parameters: new List<byte>() { chargePostponeTime, chargePostponeTimeChargeVolt }));
            if (wait_for_ack)
            {
                RobotResponse.ChargeExit.AutoResetEvent.Reset();
                if (false == RobotResponse.ChargeExit.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        public virtual bool RobotSendExternalData(List<byte> parameters, int parameter_id, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The payload is the two-byte parameter_id followed by the data; Set_robot_date_time
            // sends through this method.
            RobotPacketSend(RobotPreparePacketToSend((int)Manager.GetAPIMessageID("external_data"), parameters: parameters, parameter_id: parameter_id));
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (false == RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Callback that serial and USB devices call with one whole message. Debug types 0x9 and
        /// 0xa go to the debug parser when debugging is enabled, type 0x20 signals the BLE event,
        /// and types 0x1e and 0x1f are API replies; any other type is ignored. For an API reply the
        /// parser runs before the event is set, so a waiting sender reads the new values. Every
        /// exception is swallowed.
        /// </summary>
        public override void IncomingCommunicationHandler(byte[] message)
        {
            try
            {
                if (message == null)
                    return;

                // A message that does not begin with the preamble is dropped.
                if (message[0] != GlobalVariables.API_MSG_PREAMBLE)
                    return;

                int message_size;
                int packet_type;
                int _message_id;
                int indication_byte_1;
                int indication_byte_2;

                // RobotIncommingMessage supplies the size, type, message id and the two indication
                // bytes that the parsers receive.
                RobotIncommingMessage rim = new RobotIncommingMessage(message);
                if (rim == null)
                    return;

                if (rim.Type == 0x9 || rim.Type == 0xa)
                {
                    if (Manager.Get_robot_debug_enable())
                    {
                        Analyze_incoming_communication_packet_debug(message);
                    }
                }
                else if (rim.Type == 0x20)
                {
                    ble_connection_type.Set();
                }
                else if (rim.Type == 0x1f || rim.Type == 0x1e)
                {
                    message_size = rim.Size;
                    packet_type = rim.Type;
                    _message_id = rim.MessageID;
                    indication_byte_1 = rim.IndicationByte1;
                    indication_byte_2 = rim.IndicationByte2;
                    #region Incomming parsing
                    string message_id = Manager.Get_api_message_id(rim.MessageID, Device_type, null);

                    switch (message_id)
                    {
                        case "A2d":
                            AnalyzeIncomingA2DMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.A2D.AutoResetEvent.Set();
                            break;

                        case "Telemetry":
                            AnalyzeIncomingTelemetryMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.Telemetry.AutoResetEvent.Set();
                            break;

                        case "Bit":
                            AnalyzeIncomingBITMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.BIT.AutoResetEvent.Set();
                            break;

                        case "Acknowledge":
                            AnalyzeIncomingAcknowledgeMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.Acknowledge.AutoResetEvent.Set();
                            break;

                        case "Dummy":
                            RobotResponse.Dummy.AutoResetEvent.Set();
                            break;

                        case "Eeprom_param_get":
                            AnalyzeIncomingEepromParamGetMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.EepromParameter.EepromParamGetAutoResetEvent.Set();
                            break;

                        case "Eeprom_param_get_default":
                            AnalyzeIncomingEepromParamGetMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.EepromParameter.EepromParamGetDefaultAutoResetEvent.Set();
                            break;

                        case "eeprom_default_params_get":
                            AnalyzeIncomingEepromParamsGetDefaultMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.EepromParameter.EepromParamsGetDefaultAutoResetEvent.Set();
                            break;

                        case "eeprom_params_get":
                        case "eeprom_params_get_1":
                            AnalyzeIncomingEepromParamsGetMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.EepromParameter.EepromParamsGetAutoResetEvent.Set();
                            break;

                        case "Eeprom_param_set":
                            RobotResponse.EepromParameter.EepromParamsSetAutoResetEvent.Set();
                            break;

                        case "Eeprom_string_get":
                            AnalyzeIncomingEepromStringGetMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.EepromString.EepromStringGetAutoResetEvent.Set();
                            break;

                        case "eeprom_string_set":
                            RobotResponse.EepromString.EepromStringSetAutoResetEvent.Set();
                            break;

                        case "Robot_configuration":
                            AnalyzeIncomingRobotConfigurationMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.RobotConfiguration.AutoResetEvent.Set();
                            break;

                        case "Automatic_operation":
                            AnalyzeIncomingAutomaticOperationMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.AutomaticOperation.AutoResetEvent.Set();
                            break;

                        case "Miscellaneous":
                            AnalyzeIncomingMiscellaneousMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.Miscellaneous.AutoResetEvent.Set();
                            break;

                        case "special_information":
                            AnalyzeIncomingSpecialInformationMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.SpecialInformation.AutoResetEvent.Set();
                            break;

                        case "rom_memory_test":
                            AnalyzeIncomingRomMemoryTestMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.RomMemory.AutoResetEvent.Set();
                            break;

                        case "user_message":
                            AnalyzeIncomingUserMessageMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.UserMessage.AutoResetEvent.Set();
                            break;

                        case "set_settings":
                            AnalyzeIncomingSetSettingsMessage(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            RobotResponse.SetUserSettings.AutoResetEvent.Set();
                            break;

                        case "safty_event":
                            AnalyzeIncomingSaftyEvent(message, message_size, packet_type, _message_id, indication_byte_1, indication_byte_2);
                            break;

                        case "Drive_navigation":
                            RobotResponse.DriveNavigation.AutoResetEvent.Set();
                            break;

                        case "Menu_place_set":
                            RobotResponse.MenuPlaceSet.AutoResetEvent.Set();
                            break;


                        case "Fake_button_press":
                            RobotResponse.FakeButton.AutoResetEvent.Set();
                            break;


                        case "Final_test_enable":
                            RobotResponse.FinalTestEnable.AutoResetEvent.Set();
                            break;


                        case "Sleep":
                            RobotResponse.Sleep.AutoResetEvent.Set();
                            break;


                        case "Charge_prepare":
                            RobotResponse.ChargePrepare.AutoResetEvent.Set();
                            break;


                        case "Charge_exit":
                            RobotResponse.ChargeExit.AutoResetEvent.Set();
                            break;


                        case "Mow_motor":
                            RobotResponse.MowMotors.AutoResetEvent.Set();
                            break;

                        case "drive_motor":
                            RobotResponse.DriveMotors.AutoResetEvent.Set();
                            break;

                        case "external_data":
                            RobotResponse.ExternalData.AutoResetEvent.Set();
                            break;
                        case "Factory_default":
                            RobotResponse.FactoryDefault.AutoResetEvent.Set();
                            break;

                        case "remote_control": break;

                        case "Reset":
                                break;
                    }

                    // Set after every API reply, whatever its message; this is the event
                    // Robot_send_api_message waits on.
                    RobotResponse.ApiParmetersReturnAutoResetEvent.Set();
                    #endregion
                    // Each API reply except message id 0x0F restarts the keep-alive scheduler; on
                    // this path debug and BLE-status packets do not restart it.
                    if (rim.MessageID != 0x0F)
                        SchedulerManager.Restart("DeviceKeepAliveScheduler");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Background loop for the Bluetooth and HTTP devices. It reads bytes from the device's
        /// ring buffer between its own index and Receive_buffer_cyclic_index, wrapping at
        /// COM_INCOMING_BUFFER_BYTES_NUMBER_MAX, and rebuilds frames with a byte-by-byte state
        /// machine. A complete frame whose last byte matches Check_sum goes to
        /// Analyze_incoming_communication_packet, and a frame with a wrong checksum is dropped.
        /// Each pass waits up to 1 s for the device's signal, and the loop runs until Is_alive is
        /// false.
        /// </summary>
        public override void Incoming_communication_handler()
        {
            try
            {
                #region data analyze variables
                byte incomming_data;
                int incomming_data_index = 0;
                int cyclic_buffer_index = 0;
                // A frame holds at most 512 bytes; a longer one sends the state machine back to
                // waiting for a preamble.
                byte[] incoming_packet = new byte[512];
                byte incomming_packet_state = 0;
                int pkt_index = 0;
                int pkt_size = 0;
                int packet_type = 0;
                byte message_id = 0;
                byte indication_byte_1 = 0;
                byte indication_byte_2 = 0;
                bool is_indication_bytes = false;

                #endregion

                Manager.incoming_thread_id = Thread.CurrentThread.ManagedThreadId;
                Logger.Log.InfoFormat("Begin incoming communication with device on {0}", ConnectInfo.Connection_type);
                KillIncomingAutoResetEvent.Reset();

                while (Is_alive)
                {
                    if (Communication_device != null && Incoming_auto_reset_event != null)
                    {
                        Incoming_auto_reset_event.WaitOne(1000);

                        // Reads until this index catches up with the device's write index; bytes
                        // written meanwhile are read in the same pass or in the next one.
                        while (Communication_device.Receive_buffer_cyclic_index != incomming_data_index && Is_alive)
                        {

                            incomming_data = Communication_device.Incomming_buffer[incomming_data_index];
                            incomming_data_index = (incomming_data_index + 1) % CommunicationType.COM_INCOMING_BUFFER_BYTES_NUMBER_MAX;

                            switch (incomming_packet_state)
                            {
                                // State 0 ignores everything until a preamble and then starts a
                                // fresh 512-byte array, so a packet already handed to analysis is
                                // never overwritten by later bytes.
                                case 0x00:
                                    if (incomming_data == GlobalVariables.API_MSG_PREAMBLE)//STX
                                    {
                                        incoming_packet = new byte[512];
                                        pkt_index = 0;
                                        pkt_size = 0;
                                        packet_type = 0;
                                        message_id = 0;
                                        indication_byte_1 = 0;
                                        indication_byte_2 = 0;
                                        is_indication_bytes = false;
                                        incoming_packet[0] = (byte)incomming_data;
                                        incomming_packet_state = 1;
                                        pkt_index++;
                                    }
                                    break;

                                // A size byte of 1 marks an extended frame, whose 16-bit size
                                // follows in bytes 2 and 3 and whose indication bytes are later
                                // taken from bytes 6 and 7. A size of 0 drops the frame, and any
                                // other value is the frame length itself.
                                case 0x01: //Size
                                    incoming_packet[1] = incomming_data;

                                    if (incomming_data == 1)
                                    {
                                        incomming_packet_state = 4;
                                        is_indication_bytes = true;
                                        pkt_index++;
                                    }
                                    else
                                    {
                                        incomming_packet_state = 2;
                                        pkt_index++;
                                        pkt_size = incomming_data;

                                        if(pkt_size == 0)
                                        {
                                            incomming_packet_state = 0x00;
                                        }
                                    }
                                    break;

                                // States 4 and 5 store bytes 2 and 3 and then read them as the
                                // 16-bit size with Convert_byte_array_to_ushort_value; a zero size
                                // drops the frame.
                                case 0x04: //Type
                                    incomming_packet_state = 0x05;
                                    incoming_packet[pkt_index] = (byte)incomming_data;
                                    pkt_index++;
                                    break;
                                case 0x05: //Type
                                    incomming_packet_state = 0x02;
                                    incoming_packet[pkt_index] = (byte)incomming_data;
                                    pkt_size = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 2);

                                    if (pkt_size == 0)
                                    {
                                        incomming_packet_state = 0x00;
                                    }

                                    pkt_index++;
                                    break;

                                // Only types 0x07, 0x09, 0x0a, 0x1e, 0x1f and 0x20 are accepted.
                                // Any other byte resets to state 0, and the next preamble starts a
                                // new frame.
                                case 0x02: //Type
                                    incoming_packet[pkt_index] = (byte)incomming_data;

                                    if(incoming_packet[pkt_index] == 0x07 ||
                                        incoming_packet[pkt_index] == 0x09 ||
                                        incoming_packet[pkt_index] == 0x0a ||
                                        incoming_packet[pkt_index] == 0x1e ||
                                        incoming_packet[pkt_index] == 0x1f ||
                                        incoming_packet[pkt_index] == 0x20)
                                    {
                                        ;
                                    }
                                    else
                                    {
                                        incomming_packet_state = 0;
                                        break;
                                    }
                                    pkt_index++;
                                    incomming_packet_state = 3;
                                    packet_type = incomming_data;
                                    break;

                                // Collects bytes until pkt_index equals the size, and message_id
                                // takes the first non-zero byte collected in this state. A size
                                // beyond 512, or one no larger than the bytes already read (such
                                // as 3 in a normal frame), resets the state, so such a frame is
                                // never delivered.
                                case 0x03:
                                    if ((pkt_index < 512) && (pkt_index < pkt_size))
                                    {
                                        if (message_id == 0)
                                            message_id = incomming_data;
                                        incoming_packet[pkt_index] = (byte)incomming_data;
                                        pkt_index++;

                                        if (pkt_index == pkt_size)
                                        {
                                            // For extended frames the indication bytes come from
                                            // bytes 6 and 7; for normal frames they stay 0.
                                            if(is_indication_bytes)
                                            {
                                                indication_byte_1 = incoming_packet[6];
                                                indication_byte_2 = incoming_packet[7];                                              
                                            }  
                                            incomming_packet_state = 0;
                                            pkt_index = 0;

                                            // The checksum is the last byte within the declared
                                            // size. Matching frames are analysed on this same
                                            // thread, so slow analysis delays the reading of
                                            // further bytes.
                                            if (incoming_packet[pkt_size - 1] == GlobalFunctions.Check_sum(incoming_packet, pkt_size))
                                            {
                                                Analyze_incoming_communication_packet(incoming_packet, pkt_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                            }
                                            Communication_device.Incoming_byte_auto_reset_event.Reset();
                                        }
                                    }
                                    else
                                    {
                                        Communication_device.Incoming_byte_auto_reset_event.Reset();
                                        incomming_packet_state = 0;
                                    }
                                    break;

                                default:
                                    incomming_packet_state = 0; pkt_index = 0;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException ex)
            {
                Logger.Log.ErrorFormat("Aborted - {0}", ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is logged, and a new loop thread is started that begins
                // again from ring index 0 while this one ends; the finally block still sets
                // KillIncomingAutoResetEvent.
                Logger.Log.ErrorFormat("Incomming error - {0}", ex.Message);
                incoming_communication_buffer_handler_thread = new Thread(Incoming_communication_handler)
                {
                    IsBackground = true,
                    Name = "Robo In re-run"
                };
                incoming_communication_buffer_handler_thread.Start();
            }
            finally
            {
                KillIncomingAutoResetEvent.Set();
            }
        }

        /// <summary>
        /// Dispatch for frames from the framing loop, parallel to IncomingCommunicationHandler: the
        /// same mapping from message names to parsers and events, each parser running before its
        /// event is set.
        /// </summary>
        public virtual void Analyze_incoming_communication_packet(byte[] incoming_packet, int message_size,
            int packet_type, byte message_id, byte indication_byte_1, byte indication_byte_2)
        {
            try
            {
                // For the two client types tested here, every framed packet is also rendered as
                // text by IncomeMessageParser and logged through RobotDebugCategory before
                // dispatch.
                if (Infra.GlobalVariables.ClientData.Client == DTO.ClientType.Drarilor || Infra.GlobalVariables.ClientData.Client == DTO.ClientType.Obronex)
                {
                    IncomeMessageParser parser = new IncomeMessageParser();
                    string str = parser.SameAs_Analyze_incoming_communication_packet_debug(incoming_packet);
                    if (!string.IsNullOrEmpty(str))
                    {
                        RobotDebugCategory.RobotDebug(Logger.Log, str);
                    }
                }

                // Type 0x07 passes the framer but reaches the default case, so it only triggers
                // the keep-alive restart below.
                switch (packet_type)
                {
                    case 0x9:
                    case 0xa:
                        if (Manager.Get_robot_debug_enable())
                        {
                            Analyze_incoming_communication_packet_debug(incoming_packet);
                        }
                        break;

                    case 0x20:
                        ble_connection_type.Set();
                        break;

                    case 0x1f:
                    case 0x1e:
                        #region Incomming parsing
                        string api_message = Manager.Get_api_message_id(message_id, Device_type, null);
                        switch (api_message)
                        {
                            case "A2d":
                                AnalyzeIncomingA2DMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.A2D.AutoResetEvent.Set();
                                break;

                            case "Telemetry":
                                AnalyzeIncomingTelemetryMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.Telemetry.AutoResetEvent.Set();
                                break;

                            case "Bit":
                                AnalyzeIncomingBITMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.BIT.AutoResetEvent.Set();
                                break;

                            case "Acknowledge":
                                AnalyzeIncomingAcknowledgeMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.Acknowledge.AutoResetEvent.Set();
                                break;

                            case "Dummy":
                                RobotResponse.Dummy.AutoResetEvent.Set();
                                break;

                            case "Eeprom_param_get":
                                AnalyzeIncomingEepromParamGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.EepromParameter.EepromParamGetAutoResetEvent.Set();
                                break;

                            case "Eeprom_param_get_default":
                                AnalyzeIncomingEepromParamGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.EepromParameter.EepromParamGetDefaultAutoResetEvent.Set();
                                break;

                            case "eeprom_default_params_get":
                                AnalyzeIncomingEepromParamsGetDefaultMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.EepromParameter.EepromParamsGetDefaultAutoResetEvent.Set();
                                break;

                            case "eeprom_params_get":
                            case "eeprom_params_get_1":
                                AnalyzeIncomingEepromParamsGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.EepromParameter.EepromParamsGetAutoResetEvent.Set();
                                break;

                            case "Eeprom_param_set":
                                RobotResponse.EepromParameter.EepromParamsSetAutoResetEvent.Set();
                                break;

                            case "Eeprom_string_get":
                                AnalyzeIncomingEepromStringGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.EepromString.EepromStringGetAutoResetEvent.Set();
                                break;

                            case "eeprom_string_set":
                                RobotResponse.EepromString.EepromStringSetAutoResetEvent.Set();
                                break;

                            case "Robot_configuration":
                                AnalyzeIncomingRobotConfigurationMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.RobotConfiguration.AutoResetEvent.Set();
                                break;

                            case "Automatic_operation":
                                AnalyzeIncomingAutomaticOperationMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.AutomaticOperation.AutoResetEvent.Set();
                                break;

                            case "Miscellaneous":
                                AnalyzeIncomingMiscellaneousMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.Miscellaneous.AutoResetEvent.Set();
                                break;

                            case "special_information":
                                AnalyzeIncomingSpecialInformationMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.SpecialInformation.AutoResetEvent.Set();
                                break;

                            case "rom_memory_test":
                                AnalyzeIncomingRomMemoryTestMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.RomMemory.AutoResetEvent.Set();
                                break;

                            case "user_message":
                                AnalyzeIncomingUserMessageMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.UserMessage.AutoResetEvent.Set();
                                break;

                            case "set_settings":
                                AnalyzeIncomingSetSettingsMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                RobotResponse.SetUserSettings.AutoResetEvent.Set();
                                break;

                            case "safty_event":
                                AnalyzeIncomingSaftyEvent(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
                                break;

                            case "Drive_navigation":
                                RobotResponse.DriveNavigation.AutoResetEvent.Set();
                                break;

                            case "Menu_place_set":
                                RobotResponse.MenuPlaceSet.AutoResetEvent.Set();
                                break;


                            case "Fake_button_press":
                                RobotResponse.FakeButton.AutoResetEvent.Set();
                                break;


                            case "Final_test_enable":
                                RobotResponse.FinalTestEnable.AutoResetEvent.Set();
                                break;


                            case "Sleep":
                                RobotResponse.Sleep.AutoResetEvent.Set();
                                break;


                            case "Charge_prepare":
                                RobotResponse.ChargePrepare.AutoResetEvent.Set();
                                break;


                            case "Charge_exit":
                                RobotResponse.ChargeExit.AutoResetEvent.Set();
                                break;


                            case "Mow_motor":
                                RobotResponse.MowMotors.AutoResetEvent.Set();
                                break;

                            case "drive_motor":
                                RobotResponse.DriveMotors.AutoResetEvent.Set();
                                break;

                            case "external_data":
                                RobotResponse.ExternalData.AutoResetEvent.Set();
                                break;
                            case "Factory_default":
                                RobotResponse.FactoryDefault.AutoResetEvent.Set();
                                break;

                            case "remote_control": break;

                            case "Reset":
                                break;
                        }

                        // Set after every API reply; Robot_send_api_message waits on it, so any
                        // reply ends that wait.
                        RobotResponse.ApiParmetersReturnAutoResetEvent.Set();

                        #endregion
                        break;

                    default: break;
                }

                // Unlike IncomingCommunicationHandler, this restart runs for every packet type,
                // debug and BLE-status packets included, unless the message id is 0x0F.
                if (message_id != 0x0F)
                    SchedulerManager.Restart("DeviceKeepAliveScheduler");
            }
            catch (Exception ex)
            {
                // The failure is logged and the framing thread then sleeps 300 ms, which also
                // pauses reading of the ring buffer.
                DebugExceptionCategory.Bug(Logger.Log, $"Problem to analyze incoming, messageID = {message_id}, RobotType = {this.GetType().ToString()} ", ex);
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Disconnects and then disposes the given device, which is unusable afterwards;
        /// Communication_device itself is not changed.
        /// </summary>
        public void ForceDiconnect(BLE bLE)
        {
            bLE.Disconnect();
            bLE.Dispose();
        }

        /// <summary>
        /// Byte 6 gives a count, and 16-bit values follow from byte 7 in pairs. Reading stops at
        /// the count, at the number of A2D slots or at the end of the array: a count of 3 reads
        /// bytes 7–8, 9–10 and 11–12 into slots 0, 1 and 2.
        /// </summary>
        public virtual void AnalyzeIncomingA2DMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int nbr_bytes_packet = incoming_packet[6];
            int values_count = RobotResponse.A2D.Values.Count();
            for (int i = 0; i < nbr_bytes_packet && i < values_count && (7 + i * 2 + 1) < incoming_packet.Length; i++)
            {
                RobotResponse.A2D.Values[i].Value = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 7 + i * 2);
            }
        }

        /// <summary>
        /// Bytes 4 and 5, the positions where the range request put the first id's bytes, are read
        /// as the first parameter id, and four-byte values from byte 6 on fill consecutive ids. For
        /// a 47-byte frame the count is (47 − 7) / 4 = 10, and i runs 6, 10, … 42, ten values. An
        /// id below the list length that is missing from the list gets a named placeholder and no
        /// value.
        /// </summary>
        public virtual void AnalyzeIncomingEepromParamsGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int parameter_index = 0;
            Requested_eeprom_param_value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 6);
            RobotResponse.EepromParameter.ValuesRecivedCount = (incoming_packet[1] - 7) / 4; // Each param takes 4 bytes of data
            int first_eeprom_param = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 4);

            for (int i = 6; i <= (message_size - 5) && (i + 3) < incoming_packet.Length; i += 4)
            {
                // An id past the end of the list is appended first, with a name counted from the
                // list length: with 50 entries, id 50 is named "New EEprom 1" and is then found
                // and filled by the lookup below.
                if (first_eeprom_param + parameter_index >= RobotResponse.EepromParameter.Values.Count() &&
                    !RobotResponse.EepromParameter.Values.Exists(param => param.ID == (first_eeprom_param + parameter_index))) //Check what happend in the end of the Enum 
                    RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(first_eeprom_param + parameter_index, $"New EEprom {first_eeprom_param + parameter_index + 1 - RobotResponse.EepromParameter.Values.Count()}"));

                RobotResponse.EEpromResponse.EEpromParameter eepromParam = RobotResponse.EepromParameter.Values.Find(param => param.ID == (first_eeprom_param + parameter_index));

                if (eepromParam != null) eepromParam.Value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, i);
                else RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(first_eeprom_param + parameter_index, $"EMPTY EEPROM INDEX {first_eeprom_param + parameter_index}"));
                parameter_index++;
            }
        }

        /// <summary>
        /// Walks the reply the same way as AnalyzeIncomingEepromParamsGetMessage, but each value
        /// goes to DefaultValue; Requested_eeprom_param_value still receives the first value.
        /// </summary>
        public virtual void AnalyzeIncomingEepromParamsGetDefaultMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int parameter_index = 0;
            Requested_eeprom_param_value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 6);
            RobotResponse.EepromParameter.ValuesRecivedCount = (incoming_packet[1] - 7) / 4; // Each param takes 4 bytes of data
            int first_eeprom_param = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 4);

            for (int i = 6; i <= (message_size - 5) && (i + 3) < incoming_packet.Length; i += 4)
            {

                if (first_eeprom_param + parameter_index >= RobotResponse.EepromParameter.Values.Count() &&
                    !RobotResponse.EepromParameter.Values.Exists(param => param.ID == (first_eeprom_param + parameter_index))) //Check what happend in the end of the Enum 
                    RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(first_eeprom_param + parameter_index, $"New EEprom {first_eeprom_param + parameter_index + 1 - RobotResponse.EepromParameter.Values.Count()}"));

                RobotResponse.EEpromResponse.EEpromParameter eepromParam = RobotResponse.EepromParameter.Values.Find(param => param.ID == (first_eeprom_param + parameter_index));

                if (eepromParam != null) eepromParam.DefaultValue = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, i);
                else RobotResponse.EepromParameter.Values.Add(new RobotResponse.EEpromResponse.EEpromParameter(first_eeprom_param + parameter_index, $"EMPTY EEPROM INDEX {first_eeprom_param + parameter_index}"));
                parameter_index++;
            }
        }

        /// <summary>
        /// Empty here; the BIT event is still set after it returns.
        /// </summary>
        public virtual void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
        }

        /// <summary>
        /// Stores byte 8 of the reply in the first AutomaticOperation slot.
        /// </summary>
        public virtual void AnalyzeIncomingAutomaticOperationMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1,
            int indication_byte_2)
        {
            RobotResponse.AutomaticOperation.Values[0].Value = incoming_packet[8];
        }

        public virtual void AnalyzeIncomingTelemetryMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1,
            int indication_byte_2)
        {
        }
        /// <summary>
        /// Bytes 4 and 5 go into the first two Acknowledge slots. When either indication byte is
        /// 0x16, the Miscellaneous event is also set, which can end a RobotSendMiscellaneous wait.
        /// </summary>
        public virtual void AnalyzeIncomingAcknowledgeMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            RobotResponse.Acknowledge.Values[0].Value = (int)incoming_packet[4];
            RobotResponse.Acknowledge.Values[1].Value = (int)incoming_packet[5];
            if(indication_byte_1 == 0x16 || indication_byte_2 == 0x16)
                RobotResponse.Miscellaneous.AutoResetEvent.Set();
        }

        /// <summary>
        /// The four-byte value at byte 6 is stored at the list position recorded by
        /// RobotSendEepromParamGet, which is a position and not a parameter ID. A position outside
        /// the list throws; the calling dispatcher catches the exception, so the event is then not
        /// set.
        /// </summary>
        public virtual void AnalyzeIncomingEepromParamGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            RobotResponse.EepromParameter.Values[Requested_eeprom_param_index].Value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 6);
            Requested_eeprom_param_value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 6);
        }

        /// <summary>
        /// Byte 5 is kept as Received_string_id, but the text is stored in the slot given by
        /// Requested_string_id. The length is byte 1 minus 7, and each byte from byte 6 on becomes
        /// one char by its code value: a byte 1 of 12 gives five characters from bytes 6 to 10. A
        /// failure is logged at debug level and returns false, and the dispatcher sets the event
        /// either way.
        /// </summary>
        public virtual bool AnalyzeIncomingEepromStringGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            Received_string_id = incoming_packet[5];
            try
            {
                int string_size = incoming_packet[1] - 7;
                string value = "";
                for (int i = 0; i < string_size; ++i)
                {
                    value += Convert.ToChar(incoming_packet[6 + i]);
                }
                RobotResponse.EepromString.Values[Requested_string_id].Value = value;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log.Debug("Packet read issue - " + ex.Message);
            }
            return false;
        }

        public virtual void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
        }

        /// <summary>
        /// Byte 6 selects a type slot, and a type beyond the table is ignored. The number of 16-bit
        /// values is (byte 1 − 8) / 2, capped at the slot's capacity; they are read from byte 7 and
        /// converted to signed, so a byte 1 of 16 gives four values from bytes 7 to 14.
        /// </summary>
        public virtual void AnalyzeIncomingSpecialInformationMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int nbr_values = (incoming_packet[1] - 8) / 2;
            if (incoming_packet[6] >= RobotResponse.SpecialInformation.Types.Count())
                return;
            int values_capacity = RobotResponse.SpecialInformation.Types[incoming_packet[6]].Values.Count();
            if (nbr_values > values_capacity)
                nbr_values = values_capacity;
            RobotResponse.SpecialInformation.Types[incoming_packet[6]].Type = incoming_packet[6];
            RobotResponse.SpecialInformation.Types[incoming_packet[6]].ValuesCount = nbr_values;
            for (int i = 0; i < nbr_values && (7 + i * 2 + 1) < incoming_packet.Length; ++i)
            {
                RobotResponse.SpecialInformation.Types[incoming_packet[6]].Values[i] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 7 + i * 2));
            }
        }

        /// <summary>
        /// A zero value at bytes 6–7 leaves the stored result untouched; a non-zero one is stored,
        /// and the thread then sleeps 50 ms before the event is set.
        /// </summary>
        public virtual void AnalyzeIncomingRomMemoryTestMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            if (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6) != 0)
            {
                RobotResponse.RomMemory.Values[0].Value = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Byte 4 is a bitmap of which only bits 0 to 2 are examined, as con moves from 1 to 2 to
        /// 4. Bit 0 looks up a user message by the id in bytes 5–6, bit 1 a stop alert by bytes
        /// 9–10, and bit 2 a warning stop by bytes 7–8, the last only when bytes 9–10 are zero.
        /// Nothing is sent unless the robot type is known and DataStore.RobotMessages is loaded.
        /// </summary>
        public virtual void AnalyzeIncomingUserMessageMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            RobotMessage messageObj;
            string message_text = string.Empty;
            long con = 0x00000001;
            int max_bit = 3;

            if (incoming_packet[4] != 0 &&
                GlobalVariables.Robot_info.RobotType != RobotType.Unknown &&
                DataStore.RobotMessages != null)
            {
                for (int i = 0; i < max_bit; ++i)
                {
                    if (i == 0 && (incoming_packet[4] & con) != 0)
                    {
                        // User messages are skipped for RobotType.Bat08The24V7AH, and a catalogue
                        // text of "N/A" is not sent.
                        if (GlobalVariables.Robot_info.RobotType != RobotType.Bat08The24V7AH)
                        {
                            messageObj = DataStore.RobotMessages.Find(message => message.RobotMessageTypeID == RobotMessageType.User && message.RobotType == GlobalVariables.Robot_info.RobotType && message.MessageID == (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 5)));

                            if (messageObj != null)
                            {

                                message_text = messageObj.Message;
                                if (message_text != "N/A")
                                    Manager.Send_robot_message_Notification(message_text, RobotMessageType.User);
                            }
                            else if (GlobalVariables.Robot_info.RobotType == RobotType.Batmobile)
                            {
                                // With no catalogue match on a Batmobile, the raw number from
                                // bytes 5–6 is sent as the text, unless it is 0.
                                message_text = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 5).ToString();
                                if (message_text != "0" && message_text != "N/A")
                                    Manager.Send_robot_message_Notification(message_text, RobotMessageType.User);
                            }
                        }
                    }
                    else if (i == 1 && (incoming_packet[4] & con) != 0)
                    {
                        messageObj = DataStore.RobotMessages.Find(message =>
                                        message.RobotMessageTypeID == RobotMessageType.RobotStopAlertDue &&
                                        message.RobotType == GlobalVariables.Robot_info.RobotType &&
                                        message.MessageID == (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9)));

                        if (messageObj != null)
                        {
                            message_text = messageObj.Message;
                            Manager.Send_robot_message_Notification(message_text, RobotMessageType.RobotStopAlertDue);
                        }
                        else if (GlobalVariables.Robot_info.RobotType == RobotType.Batmobile)
                        {
                            message_text = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 5).ToString();
                            if (message_text != "0" && message_text != "N/A")
                                Manager.Send_robot_message_Notification(message_text, RobotMessageType.RobotStopAlertDue);
                        }
                    }
                    else if (i == 2 &&
                            (incoming_packet[4] & con) != 0 &&
                            ((GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9)) == 0))
                    {
                        messageObj = DataStore.RobotMessages.Find(message =>
                                        message.RobotMessageTypeID == RobotMessageType.RobotWarningStop &&
                                        message.RobotType == GlobalVariables.Robot_info.RobotType &&
                                        message.MessageID == (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 7)));

                        if (messageObj != null)
                        {
                            message_text = messageObj.Message;
                            Manager.Send_robot_message_Notification(message_text, RobotMessageType.RobotWarningStop);
                        }
                        else if (GlobalVariables.Robot_info.RobotType == RobotType.Batmobile)
                        {
                            message_text = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 5).ToString();
                            if (message_text != "0")
                                Manager.Send_robot_message_Notification(message_text, RobotMessageType.RobotWarningStop);
                        }
                    }
                    con <<= 1;
                }
            }
        }

        /// <summary>
        /// Empty here; a safety event sets no RobotResponse event on either incoming path.
        /// </summary>
        public virtual void AnalyzeIncomingSaftyEvent(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
        }

        /// <summary>
        /// Empty here; the SetUserSettings event is still set after it returns.
        /// </summary>
        public virtual void AnalyzeIncomingSetSettingsMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {

        }

        /// <summary>
        /// Renders one debug packet. If byte 2 equals DEBUG_STR_ID the packet is a text header and
        /// is published at once; if it equals DEBUG_BUFFER_ID it is a buffer of numbers whose width
        /// comes from byte 3. The decoded values are matched against the user's filter and the
        /// robot's debug catalogue, the result is published as a DebugEvent, and the packet's row
        /// is written to the debug text file.
        /// </summary>
        public virtual void Analyze_incoming_communication_packet_debug(byte[] incoming_packet)
        {
            List<string> raw_data_list = new List<string>();
            string time_stamp = DateTime.Now.ToString("HH:mm:ss:ff");
            UTF8Encoding encoding = new UTF8Encoding();
            StringBuilder debug_selection_text = new StringBuilder();
            StringBuilder debug_selection_text_time_stamp = new StringBuilder();
            StringBuilder raw_data = new StringBuilder();
            StringBuilder collectedData = new StringBuilder();
            StringBuilder Selection_raw = new StringBuilder();
            string debug_data;
            // Cleared on every call, so after a text header or an unmatched row Debug_info is
            // null.
            Debug_info = null;
            int debug_type = -1;
            int debug_row = -1;
            if (incoming_packet[2] == DEBUG_STR_ID)
            {
                if (Debug_Raw_data_filter.Show_header)
                {
                    raw_data.AppendLine();
                    // The header text is the UTF-8 decoding of the bytes from byte 3 up to, but
                    // not including, the checksum: a byte 1 of 20 gives 16 bytes, bytes 3 to 18.
                    raw_data.Append(encoding.GetString(incoming_packet, 3, incoming_packet[1] - 3 - 1));
                    debug_selection_text_time_stamp.AppendLine($"{raw_data}{DEBUG_FILE_TIMESTAMP_SEPERATOR}{time_stamp}");
                    Manager.Publish(new DebugEvent(raw_data.ToString(), "", DateTime.Now, false, Debug_graph_parameters, debug_type, debug_row, raw_data_list.Count), false);
                }
            }
            else if (incoming_packet[2] == DEBUG_BUFFER_ID)
            {
                if (Debug_Raw_data_filter.Show_data)
                {
                    switch (incoming_packet[3])
                    {
                        case BYTE_TYPE:
                            // Values start at byte 4, after the width byte, and stop before the
                            // checksum: a byte 1 of 10 gives i from 1 to 5, bytes 4 to 8, each
                            // read as a signed byte. The short and long cases step through the
                            // same range by 2 and by 4.
                            for (int i = 1; i <= (incoming_packet[1] - 3 - 2); i++)
                            {
                                debug_data = GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[3 + i]).ToString();
                                raw_data_list.Add(debug_data);
                                raw_data.Append(debug_data + " ");
                            }
                            break;

                        case SHORT_TYPE:
                            for (int i = 1; i <= (incoming_packet[1] - 3 - 2); i += 2)
                            {
                                byte[] bytes = new byte[2] { incoming_packet[3 + i], incoming_packet[3 + i + 1] };
                                debug_data = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(bytes, 0)).ToString();
                                raw_data_list.Add(debug_data);
                                raw_data.Append(debug_data + " ");
                            }
                            break;
                        case LONG_TYPE:
                            for (int i = 1; i <= (incoming_packet[1] - 3 - 2); i += 4)
                            {
                                byte[] bytes = new byte[4] { incoming_packet[3 + i], incoming_packet[3 + i + 1], incoming_packet[3 + i + 2], incoming_packet[3 + i + 3], };
                                debug_data = GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(bytes, 0)).ToString();
                                raw_data_list.Add(debug_data);
                                raw_data.Append(debug_data + " ");
                            }
                            break;
                        default: break;
                    }

                    if (Debug_Raw_data_filter.Show_data)
                    {
                        // The type needs at least three decoded values and the row at least four;
                        // otherwise they stay -1.
                        if (raw_data_list.Count - 1 > DEBUG_TYPE_INDEX)//DATA
                        {
                            int.TryParse(raw_data_list[DEBUG_TYPE_INDEX], out debug_type);
                        }
                        if (raw_data_list.Count - 1 > DEBUG_ROW_INDEX)
                        {
                            int.TryParse(raw_data_list[DEBUG_ROW_INDEX], out debug_row);
                        }

                        // When a filter is set, only the listed positions of a row whose type and
                        // row number match are kept, in the filter's order, and positions past the
                        // end are skipped.
                        if (Debug_Raw_data_filter.Parameters.Count > 0)
                        {
                            GlobalVariables.DebugFilter.Param selection = Debug_Raw_data_filter.Parameters.Find(a => a.Debug_type == debug_type && a.Row_number == debug_row);
                            if (selection != null)
                            {
                                foreach (int index in selection.Param_ids)
                                {
                                    if (raw_data_list.Count > index) debug_selection_text.Append(raw_data_list[index] + " ");
                                }
                            }
                        }
                    }

                    // In the catalogue lookup, a "100" prefix matches on type, row and prefix and
                    // reads data from position 3; any other prefix matches on the prefix alone and
                    // reads data from position 2. Only catalogue entries for
                    // GlobalVariables.Robot_info.RobotType are considered.
                    if ((Debug_selection_enable || Debug_graph_enable) && raw_data_list.Count() > DEBUG_TYPE_INDEX)//DATA
                    {
                        try
                        {
                            Debug_info = null;
                            Debug_graph_parameters = new List<GlobalVariables.DebugGraphParameterType>();
                            string debug_prefix = raw_data_list[DEBUG_PREFIX_INDEX];
                            int debug_start_data_index;
                            if (debug_prefix == "100")
                            {
                                debug_start_data_index = DEBUG_START_DATA_INDEX;
                                Debug_info = DataStore.RobotDebugParamList.Find(recived_debug => recived_debug.RobotType == GlobalVariables.Robot_info.RobotType && recived_debug.DebugParametersID == debug_type && recived_debug.RowPrefix == debug_prefix && recived_debug.DebugRowNumber == debug_row);
                            }
                            else
                            {
                                debug_start_data_index = DEBUG_TYPE_INDEX + 1;
                                Debug_info = DataStore.RobotDebugParamList.Find(recived_debug => recived_debug.RobotType == GlobalVariables.Robot_info.RobotType && recived_debug.RowPrefix == debug_prefix);
                            }

                            if (Debug_info != null)
                            {
                                bool show_timestamp = true;
                                Debug_info.TimeStamp = time_stamp;

                                collectedData.Append(Debug_info.DebugGruopName + " - ");
                                if (Add_timestamp) collectedData.AppendLine(Debug_info.TimeStamp);
                                else collectedData.AppendLine();

                                // Each catalogue item takes the value at its position when the row
                                // is long enough, and otherwise keeps its old value. Shown items
                                // go into collectedData and, when graphing is on, become graph
                                // points through Double.Parse, which throws on a non-numeric
                                // value; the catch below logs that.
                                for (int i = 0; i < Debug_info.DebugData.Count; ++i)
                                {
                                    if (raw_data_list.Count > (i + debug_start_data_index))
                                    {
                                        Debug_info.DebugData[i].Value = raw_data_list[i + debug_start_data_index];
                                    }

                                    if (Debug_info.DebugData[i].Show_param)
                                    {
                                        collectedData.AppendLine(Debug_info.DebugData[i].Name + ": " + Debug_info.DebugData[i].Value);
                                        show_timestamp = false;

                                        if (Debug_graph_enable) Debug_graph_parameters.Add(new GlobalVariables.DebugGraphParameterType(Debug_info.DebugData[i].Name, new GlobalVariables.DebugGraphParameterType.GraphValueType(DateTime.Now, Double.Parse(Debug_info.DebugData[i].Value))));
                                    }
                                }

                                // show_timestamp stays true when no item was shown, and then the
                                // group heading alone is discarded.
                                if (show_timestamp)
                                {
                                    collectedData.Clear();
                                }
                            }
                        }
                        catch (Exception ex) { Logger.Log.Error("User Selection Data problem - " + ex.Message); }
                    }

                    // The full raw row always goes to the file; the selection text goes alongside
                    // it only when the filter picked something.
                    debug_selection_text_time_stamp.AppendLine($"{raw_data}{DEBUG_FILE_TIMESTAMP_SEPERATOR}{time_stamp}");

                    // A filtered selection is shown whenever it has content, and the full raw row
                    // is shown only when no filter is set, so a row the filter does not match is
                    // written to the file but not shown.
                    if (debug_selection_text.Length > 0)
                    {
                        Selection_raw.AppendLine($"{debug_selection_text}{DEBUG_FILE_TIMESTAMP_SEPERATOR}{time_stamp}");
                        Prepare_to_show(raw_data_list, time_stamp, debug_selection_text, collectedData, debug_type, debug_row);
                    }
                    else
                    {
                        if (Debug_Raw_data_filter.Parameters.Count == 0) Prepare_to_show(raw_data_list, time_stamp, raw_data, collectedData, debug_type, debug_row);
                    }
                }
            }
            Manager.Add_debug_row_to_text_file(debug_selection_text_time_stamp.ToString(), Selection_raw.ToString());
        }

        /// <summary>
        /// The first StringBuilder becomes the event's main text and the second its selection text.
        /// The time stamp is appended when enabled, a line break follows only if the text was
        /// non-empty before that, and nothing is published when there is no WPF Application.
        /// </summary>
        private void Prepare_to_show(List<string> raw_data_list, string time_stamp, StringBuilder collectedData, StringBuilder Selection_raw, int debug_type, int debug_row)
        {
            int length = collectedData.Length;
            if (Add_timestamp)
                collectedData.Append(" - " + time_stamp);
            if (length > 0)
                collectedData.AppendLine();
            if (Application.Current == null)
                return;
            Manager.Publish(new DebugEvent(collectedData.ToString(), Selection_raw.ToString(), DateTime.Now, false, Debug_graph_parameters, debug_type, debug_row, raw_data_list.Count), false);
        }

        /// <summary>
        /// Reads a configuration reply in one of two layouts. An extended frame (byte 1 equal to 1)
        /// carries its type at byte 8 and fields from byte 9, with later fields read only when
        /// message_size is large enough. Otherwise, a frame with a defined non-zero type at byte 4
        /// and a non-zero release id at bytes 6–7 is read from byte 5. Each field is stored both in
        /// GlobalVariables.Robot_info and in its RobotResponse.RobotConfiguration slot, and a reply
        /// matching neither layout leaves everything, found_robot included, unchanged.
        /// </summary>
        public void AnalyzeIncomingRobotConfigurationMessage(byte[] incoming_packet, int message_size,
            int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            try
            {
                if (incoming_packet[1] == 1 && // progress packet
                    incoming_packet[8] != 0 &&
                    Enum.IsDefined(typeof(RobotType), (int)incoming_packet[8]))
                {
                    found_robot = (RobotType)incoming_packet[8];
                    // The family slot takes the type already held in GlobalVariables.Robot_info,
                    // not the type just read into found_robot.
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.family_type].Value = (int)GlobalVariables.Robot_info.RobotType;
                    GlobalVariables.Robot_info.Software_configuration_id = incoming_packet[9];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.robot_configuration_id].Value = GlobalVariables.Robot_info.Software_configuration_id;
                    GlobalVariables.Robot_info.Software_release_id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.software_version_release_id].Value = GlobalVariables.Robot_info.Software_release_id;
                    GlobalVariables.Robot_info.Mainboard_version = incoming_packet[12];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.mainboard_version].Value = GlobalVariables.Robot_info.Mainboard_version;
                    GlobalVariables.Robot_info.ModelID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13);
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Model_id].Value = GlobalVariables.Robot_info.ModelID;
                    GlobalVariables.Robot_info.BrandID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 15);
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Brand_id].Value = GlobalVariables.Robot_info.BrandID;
                    GlobalVariables.Robot_info.Software_test_id = incoming_packet[17];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Software_test_id].Value = GlobalVariables.Robot_info.Software_test_id;
                    GlobalVariables.Robot_info.Monitor_release_id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 18);
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Monitor_release_id].Value = GlobalVariables.Robot_info.Monitor_release_id;
                    GlobalVariables.Robot_info.Monitor_test_id = (byte)incoming_packet[20];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Monitor_test_id].Value = GlobalVariables.Robot_info.Monitor_test_id;
                    GlobalVariables.Robot_info.BLE_software_id = incoming_packet[21];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.BLE_software_id].Value = GlobalVariables.Robot_info.BLE_software_id;
                    GlobalVariables.Robot_info.UI_software_id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 22);
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.UI_software_id].Value = GlobalVariables.Robot_info.UI_software_id;
                    GlobalVariables.Robot_info.WireSignalType = incoming_packet[24];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Wire_signal_type].Value = GlobalVariables.Robot_info.WireSignalType;
                    // From 27 bytes, the one-byte test ids read from bytes 17 and 20 are replaced
                    // by 16-bit values from bytes 25 and 27. From 31 bytes, byte 29 gives the API
                    // version, and from 32 bytes, byte 30 gives the UI hardware version.
                    if (message_size >= 27)
                    {
                        GlobalVariables.Robot_info.Software_test_id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 25);
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Software_test_id].Value = GlobalVariables.Robot_info.Software_test_id;
                        GlobalVariables.Robot_info.Monitor_test_id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 27);
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Monitor_test_id].Value = GlobalVariables.Robot_info.Monitor_test_id;
                    }
                    if (message_size >= 31) GlobalVariables.Robot_info.Api_version = incoming_packet[29];

                    if (message_size >= 32)
                    {
                        GlobalVariables.Robot_info.UIHardwareVersion = incoming_packet[30];
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.UIHardwareVersion].Value = GlobalVariables.Robot_info.UIHardwareVersion;
                    }
                }
                else if (incoming_packet[4] != 0 &&
                        Enum.IsDefined(typeof(RobotType), (int)incoming_packet[4]) &&
                        GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6) != 0)
                {
                    found_robot = (RobotType)incoming_packet[4];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.family_type].Value = (int)GlobalVariables.Robot_info.RobotType;
                    GlobalVariables.Robot_info.Software_configuration_id = incoming_packet[5];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.robot_configuration_id].Value = GlobalVariables.Robot_info.Software_configuration_id;
                    GlobalVariables.Robot_info.Software_release_id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.software_version_release_id].Value = GlobalVariables.Robot_info.Software_release_id;
                    GlobalVariables.Robot_info.Mainboard_version = incoming_packet[8];
                    RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.mainboard_version].Value = GlobalVariables.Robot_info.Mainboard_version;
                    // The short layout carries the model, brand, Bluetooth and wire-signal fields
                    // only from 11 bytes up.
                    if (message_size >= 11)
                    {
                        GlobalVariables.Robot_info.ModelID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9);
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Model_id].Value = GlobalVariables.Robot_info.ModelID;
                        GlobalVariables.Robot_info.BrandID = incoming_packet[11];
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Brand_id].Value = GlobalVariables.Robot_info.BrandID;
                        GlobalVariables.Robot_info.BLE_software_id = incoming_packet[12];
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.BLE_software_id].Value = GlobalVariables.Robot_info.BLE_software_id;
                        GlobalVariables.Robot_info.WireSignalType = incoming_packet[13];
                        RobotResponse.RobotConfiguration.Values[(int)RobotConfigurationParameters.Wire_signal_type].Value = GlobalVariables.Robot_info.WireSignalType;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure part-way is logged, and the fields already stored stay in place.
                Logger.Log.Error("Problem to read configuration - " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the date and time as eight bytes through the external-data message: day, month,
        /// the year as two bytes, day of week with Sunday as 0, hour, minute and a format byte. A
        /// null date_time uses the current local time.
        /// </summary>
        public virtual bool Set_robot_date_time(DateTime? date_time = null, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            byte[] data = new byte[8];
            if (date_time != null)
            {
                data[0] = (byte)date_time.Value.Day;
                data[1] = (byte)date_time.Value.Month;
                data[2] = GlobalFunctions.Convert_short_value_to_byte_array((short)date_time.Value.Year)[0];
                data[3] = GlobalFunctions.Convert_short_value_to_byte_array((short)date_time.Value.Year)[1];
                data[4] = (byte)date_time.Value.DayOfWeek;
                data[5] = (byte)date_time.Value.Hour;
                data[6] = (byte)date_time.Value.Minute;
            }
            else
            {
                data[0] = (byte)DateTime.Now.Day;
                data[1] = (byte)DateTime.Now.Month;
                data[2] = GlobalFunctions.Convert_short_value_to_byte_array((short)DateTime.Now.Year)[0];
                data[3] = GlobalFunctions.Convert_short_value_to_byte_array((short)DateTime.Now.Year)[1];
                data[4] = (byte)DateTime.Now.DayOfWeek;
                data[5] = (byte)DateTime.Now.Hour;
                data[6] = (byte)DateTime.Now.Minute;
            }

            // Bit 0 of the format byte is set unless the culture's short time pattern is exactly
            // "HH:mm", and bit 1 unless its short date pattern is exactly "dd/MM/yyyy". For
            // example, en-US, with "h:mm tt" and "M/d/yyyy", gives 3.
            if (CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.ToString() == "HH:mm")
                data[7] = 0;
            else
                data[7] = 1;

            if (CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToString() == "dd/MM/yyyy")
                data[7] |= 0;
            else
                data[7] |= 2;

            return RobotSendExternalData(data.ToList(), Manager.Get_index_of_enum_value("ExternalDataType", "current_date_and_time"), wait_for_ack, max_waiting_time);
        }

        public virtual int Get_bit_test_id(string test_name)
        {
            return default;
        }

        /// <summary>
        /// Reads the debug bitmap as an ordinary eeprom parameter at param_id; the setter below
        /// writes it through RobotSendEepromParamSet without waiting for an acknowledgement.
        /// </summary>
        public virtual bool Robot_get_debug_misc_bitmap(int param_id = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return RobotSendEepromParamGet(param_id, wait_for_ack, max_waiting_time);
        }

        public virtual bool Robot_set_debug_misc_bitmap(uint param_value, int parameter_id = 0)
        {
            return RobotSendEepromParamSet(parameter_id, param_value);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when two parameters share an ID; the eeprom
        /// range parsers add an ID only after checking that it is absent.
        /// </summary>
        public virtual Dictionary<int, string> Get_eeprom_param_names()
        {
            Dictionary<int, string> eeprom_params = new Dictionary<int, string>();

            foreach (RobotResponse.EEpromResponse.EEpromParameter param in RobotResponse.EepromParameter.Values)
            {
                eeprom_params.Add(param.ID, param.Name);
            }

            return eeprom_params;
        }

        public virtual Dictionary<int, string> Get_eeprom_string_names()
        {
            return new Dictionary<int, string>();
        }

        public virtual Dictionary<int, string> Get_miscellaneous_names()
        {
            return new Dictionary<int, string>();
        }

        public virtual Dictionary<int, string> Get_api_messages_names()
        {
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// With wait_for_ack left false, the set call returns true as soon as the frame is queued,
        /// so the result rests on whether Manager.Get_robot_eeprom_parameter_value_by_index then
        /// reports new_value.
        /// </summary>
        public bool Update_eeprom(int parameter_id, long new_value)
        {
            bool send_status = RobotSendEepromParamSet(parameter_id, (uint)new_value);
            long new_robot_value = Manager.Get_robot_eeprom_parameter_value_by_index((short)parameter_id);

            return send_status && (new_robot_value == new_value);
        }

        public virtual void Erase_operation_log() { }
        public virtual void Erase_battery_run_time_log() { }

        public ConnectionType Get_robot_connection_type()
        {
            return ConnectInfo.Connection_type;
        }

        /// <summary>
        /// Resets first, so only a type 0x20 packet that arrives after the call ends the wait.
        /// </summary>
        public bool Wait_for_ble_connection(int max_waiting_time)
        {
            ble_connection_type.Reset();
            if (false == ble_connection_type.WaitOne(max_waiting_time))
                return false;

            return true;
        }

        public void EnableDebugTimestamp(bool enable)
        {
            Add_timestamp = enable;
        }

        /// <summary>
        /// Picks the feet or metre names by the distance_format_feet setting and returns the name
        /// at the robot's area index. An index outside the array returns the first name, so with
        /// five names an area of 7 gives names[0]; the chosen array must be overridden and
        /// non-empty.
        /// </summary>
        public string Convert_area_robot_to_pc(long area)
        {
            string[] area_names;

            if (Server.Properties.Settings.Default.distance_format_feet)
            {
                area_names = Zone_area_name_in_feet;
            }
            else
            {
                area_names = Zone_area_name_in_meters;
            }

            if (area >= 0 && area < area_names.Length)
                return area_names[area];
            else
                return area_names[0];
        }

        public virtual DataTable Get_lawn_options_table()
        {
            return null;
        }

        public virtual DataTable Get_operation_events_log_table()
        {
            return null;
        }

        public virtual DataTable Get_battery_run_time_log_table()
        {
            return null;
        }

        public virtual GlobalVariables.LawnOptionsInfo Get_lawn_options_info()
        {
            return null;
        }

        public virtual GlobalVariables.LawnOptionsAlternativeInfo Get_lawn_options_alternative_info()
        {
            return null;
        }

        public virtual bool Send_lawn_options_info(GlobalVariables.LawnOptionsInfo lawn_options_info)
        {
            return false;
        }

        public virtual bool Send_lawn_options_info(GlobalVariables.LawnOptionsAlternativeInfo lawn_options_alt_info)
        {
            return false;
        }

        /// <summary>
        /// The members below are sent only by the robot models that support them. Here they send
        /// nothing and return the failure value.
        /// </summary>
        public virtual void BitClear() { }

        /// <summary>
        /// The three overloads name the test by string, by BIT object or by numeric id; each
        /// returns false here without sending.
        /// </summary>
        public virtual bool RobotSendBIT(byte bit_type, string bit_name, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            return false;
        }

        public virtual bool RobotSendBIT(BIT bit, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            return false;
        }

        public virtual bool RobotSendBIT(byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            return false;
        }

        public virtual bool RobotSendLastOperation(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return false;
        }

        public virtual bool RobotSendRomMemoryTest(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return false;
        }

        public virtual bool Robot_reset_sleep_counter(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return false;
        }

        public virtual bool RobotSendGetGSMData(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return false;
        }

        public virtual bool RobotSendMowMotorsEnable(ushort time, byte left_pwm, byte right_pwm, byte left_direction, byte right_direction, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            return false;
        }

        public virtual bool RobotSendDriveMotorsEnable(byte left_direction, byte right_direction, byte left_pwm, byte right_pwm, bool stop_button_respond, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return false;
        }

        public virtual Dictionary<int, bool> Get_calibrations_state()
        {
            return new Dictionary<int, bool>();
        }

        public virtual void Get_sd_card_files_name() { }
        public virtual void Get_sd_card_files_content(List<string> files_name) { }
        public virtual void Delete_sd_card_file(List<string> files_name) { }
        public virtual void debug_enable_disable(bool enable) { }

        /// <summary>
        /// Returns null here, so a type that does not override it yields no settings.
        /// </summary>
        public virtual UserSettingsBase UserSettingsGet(CancellationToken cancellationToken, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return null;
        }

        /// <summary>
        /// Returns an already completed task whose result is null.
        /// </summary>
        public virtual Task<UserSettingsBase> UserSettingsSet(UserSettingsBase baseUserSettings, CancellationToken cancellationToken, Action<string> ProcessUpdateHandler = null, int delay = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return Task.FromResult<UserSettingsBase>(null);
        }
        #endregion
    }
}
