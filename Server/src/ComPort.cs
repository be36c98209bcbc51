/*
 * Wraps a SerialPort as a CommunicationType. Construction fixes 8-N-1 framing, enumerates ports
 * through WMI, and routes every open, close, reset, reconfigure, write and read through the one
 * Serial_port instance. The constructor picks how incoming data reaches callers: through the
 * caller's own DataReceived handler, as bytes copied one at a time into a cyclic buffer with an
 * AutoResetEvent signal, or as whole chunks passed to an Action<byte[]>. Ports_name is filtered by
 * a static locked list shared by every instance, and each enumeration with publish_event set
 * publishes a ConnectionPortsChangeEvent through Manager. Once started, WMI device-change watchers
 * diff current port names against the All_ports snapshot and update Ports_name.
 */
using Infra;
using log4net;
using Server.Events;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading;
using Infra.ConnectionObjects;
using System.Runtime.Remoting;

namespace Server
{
    public class ComPort : CommunicationType
    {
        public SerialPort Serial_port;
       
        /// <summary>
        /// Static, so a port locked through any instance is hidden from every instance's
        /// enumeration; Begin_watch_to_changes replaces it with an empty list, which drops all
        /// locks.
        /// </summary>
        static private List<string> Locked_comports;
        /// <summary>
        /// Filled only by Begin_watch_to_changes, from every PnP entity whose caption holds "(COM"
        /// apart from one excluded vendor marker.
        /// </summary>
        static private List<string> PC_comports;
        #region events
        /// <summary>
        /// Tells RaisePortsChangedIfNecessary which diff to act on: ports that appeared, or ports
        /// that vanished.
        /// </summary>
        public enum EventType
        {
            Insertion,
            Removal,
        }
        #endregion
        #region Nested classes for port change events.
        /// <summary>
        /// InitCom copies this into Robot_get_configuration_wait_time.
        /// </summary>
        private const int ROBOT_GET_CONFIGURATION_WAIT_TIME = 250; // [ms]
        /// <summary>
        /// Passes DataReceived straight to the caller's handler, so none of this class's buffering
        /// or signalling runs.
        /// </summary>
        public ComPort(Action<object, SerialDataReceivedEventArgs> incommingHandler)
        {
            InitCom();
            Serial_port.DataReceived += new SerialDataReceivedEventHandler(incommingHandler);
        }

        /// <summary>
        /// Byte-wise mode: Incoming_Handler fills the cyclic Incomming_buffer and signals the given
        /// event, which a waiting receive call blocks on.
        /// </summary>
        public ComPort(AutoResetEvent incoming_byte_auto_reset_event)
        {
            InitCom();
            Serial_port.DataReceived += new SerialDataReceivedEventHandler(Incoming_Handler);
            Incoming_byte_auto_reset_event = incoming_byte_auto_reset_event;
        }

        /// <summary>
        /// Chunk mode: IncomingHandler hands each batch of available bytes to the delegate as a
        /// fresh array.
        /// </summary>
        public ComPort(Action<byte[]> incommingMessageHandler)
        {
            this.InitCom();
            this.IncommingMessageHandler = incommingMessageHandler;
            this.Serial_port.DataReceived += IncomingHandler;
        }

        /// <summary>
        /// Read incoming data from serial port
        /// </summary>
        /// <param name="sender">Serial port IO object</param>
        /// <param name="e">Received data event arguments.    </param>
        public virtual void IncomingHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // BytesToRead is read once, so the count passed to Read matches the buffer size.
                int bytesToRead = Serial_port.BytesToRead;
                byte[] buffer = new byte[bytesToRead];
                int bytesRead = Serial_port.Read(buffer, 0, bytesToRead);
                // The delegate gets the whole buffer even if it is null-checked out; with no
                // delegate the bytes are read and dropped. Any read exception is swallowed, so a
                // failed read delivers nothing.
                if (IncommingMessageHandler != null)
                {
                    IncommingMessageHandler(buffer);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Read incoming data from serial port
        /// </summary>
        /// <param name="sender">Serial port IO object</param>
        /// <param name="e">Received data event arguments.    </param>
        public virtual void Incoming_Handler(object sender, SerialDataReceivedEventArgs e)
        {
            // The sending port is used rather than Serial_port, though both are the same object
            // when this handler is wired by the constructor.
            SerialPort serial_port = sender as SerialPort;
            try
            {
                // Loops until the driver queue is empty or the port closes, so one event drains
                // every byte that arrived before it ran.
                while (serial_port.IsOpen && serial_port.BytesToRead > 0)
                {
                    //get incomming message from robot
                    this.Incomming_buffer[Receive_buffer_cyclic_index] = (byte)serial_port.ReadByte();
                    // Wraps the write index. If the maximum were 256, index 255 becomes 0, and the
                    // oldest bytes are overwritten once a reader falls a full buffer behind.
                    Receive_buffer_cyclic_index = (Receive_buffer_cyclic_index + 1) % (COM_INCOMING_BUFFER_BYTES_NUMBER_MAX);

                    // An AutoResetEvent set several times before a waiter runs stays one signal,
                    // so a woken reader must consume every byte written since its last read, not
                    // just one.
                    if(!Software_programmer_mode)
                        Incoming_byte_auto_reset_event.Set(); //release thread waiting on receive function
                    else
                        Incoming_byte_software_programmer_auto_reset_event.Set();

                }
            }
            catch (Exception ex)
            {
                Logger.Log.ErrorFormat("Problem while reading from {0} - {1}", serial_port.PortName, ex.Message);
            }
        }
        private const Parity PARITY = Parity.None;
        private const byte DATA_BYTES = 8;
        private const StopBits STOP_BIT = StopBits.One;
        private const Handshake HAND_SHAKE = Handshake.None;
        private const bool DTR_ENABLE = false;
        private const int WRITE_TIMEOUT = 5000;
        private const int MAX_CONNECTION_RETRY = 3;
        /// <summary>
        /// Shared setup for all three constructors. It must run before any handler is attached,
        /// because it creates the SerialPort those handlers subscribe to.
        /// </summary>
        private void InitCom()
        {            
            Receive_buffer_cyclic_index = 0;
            Serial_port = new SerialPort();
            // A 3 ms read timeout means Read_byte and Read_line throw TimeoutException almost at
            // once when no data is queued.
            Serial_port.ReadTimeout = 3;
            Serial_port.Parity = PARITY;
            Serial_port.DataBits = DATA_BYTES;
            Serial_port.StopBits = STOP_BIT;
            Serial_port.Handshake = HAND_SHAKE;
            Serial_port.DtrEnable = DTR_ENABLE;
            Serial_port.WriteTimeout = WRITE_TIMEOUT;
            // The later assignment wins, so writes time out after 500 ms, not WRITE_TIMEOUT.
            Serial_port.WriteTimeout = 500;
            Ports_name = new List<string>();
            // Enumerates with publishing on, so every new ComPort publishes a
            // ConnectionPortsChangeEvent during construction.
            Get_available_port_names(true);
            // A threshold of 1 raises DataReceived as soon as any single byte is queued.
            Serial_port.ReceivedBytesThreshold = 1;
            Incomming_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];
            Robot_get_configuration_wait_time = ROBOT_GET_CONFIGURATION_WAIT_TIME;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string port in Ports_name)
            {
                sb.AppendFormat("{0}, ", port);
            }
            Logger.Log.InfoFormat("Available COM ports - {0}", sb);
        }

        #region COm configuration
        /// <summary>
        /// Static watchers are created once for all instances. Their lambdas capture the instance
        /// that created them, so device-change events are always handled by that first ComPort.
        /// </summary>
        static ManagementEventWatcher arrival;
        static ManagementEventWatcher removal;
        protected static AutoResetEvent PortsInsertion;
        /// <summary>
        /// Resets the captured-port lists and takes the All_ports snapshot that later change events
        /// diff against, then starts the WMI watchers if none exist yet.
        /// </summary>
        private void Begin_watch_to_changes()
        {
            PC_comports = new List<string>();
            Locked_comports = new List<string>();
            // Baseline for RaisePortsChangedIfNecessary; without it the first diff would compare
            // against whatever All_ports held before.
            All_ports = SerialPort.GetPortNames().ToList();
            ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity");

            foreach (var dm in mos.Get())
            {
                // The null check guards entities without a caption; the "(COM" test keeps only
                // entries that name a COM port in brackets.
                if (dm["Caption"] != null && dm["Caption"].ToString().Contains("(COM") && !dm["Caption"].ToString().Contains("STMicro"))
                {
                    // From the last "COM" onward, then the closing bracket is removed: a caption
                    // "Device (COM3)" becomes "COM3)" and then "COM3".
                    string port = dm["Caption"].ToString().Substring(dm["Caption"].ToString().LastIndexOf("COM"));
                    port = port.Remove(port.Length - 1);
                    PC_comports.Add(port);
                }

            }
            try
            {
                // The watchers are created only when either is missing, so later calls refresh the
                // lists but do not add a second pair of watchers.
                if (arrival == null || removal == null)
                {
                    // Win32_DeviceChangeEvent type 2 feeds the arrival watcher and type 3 the
                    // removal watcher; each fires for any device, not only serial ports.
                    var deviceArrivalQuery = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2");
                    var deviceRemovalQuery = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 3");
                    arrival = new ManagementEventWatcher(deviceArrivalQuery);
                    removal = new ManagementEventWatcher(deviceRemovalQuery);
                    arrival.EventArrived -= (o, args) => RaisePortsChangedIfNecessary(EventType.Insertion, args);
                    removal.EventArrived -= (sender, eventArgs) => RaisePortsChangedIfNecessary(EventType.Removal, eventArgs);
                    // Both handlers run on WMI threads, so Ports_name and All_ports change off the
                    // caller's thread.
                    arrival.EventArrived += (o, args) => RaisePortsChangedIfNecessary(EventType.Insertion, args);
                    removal.EventArrived += (sender, eventArgs) => RaisePortsChangedIfNecessary(EventType.Removal, eventArgs);
                    
                    arrival.Start();
                    removal.Start();
                    Logger.Log.Debug("ManagementEventWatchers started for COM ports!");

                }
              
 
            }
            catch (ManagementException err)
            {

                Logger.Log.ErrorFormat("Port changes init error - {0}", err.Message);
            }
        }

        /// <summary>
        /// This function is the responder for ports change
        /// </summary>
        /// <param name="eventType">Port removal or power</param>
        /// <param name="event_args">EventArrivedEventArgs</param>
        public void RaisePortsChangedIfNecessary(EventType eventType, EventArrivedEventArgs event_args)
        {

            try
            {
                // Returning before All_ports is refreshed means changes made while these flags are
                // set show up in the first diff after they clear.
                if (this.Software_programmer_mode || Testing.IgnorDeviceDisconnection) return;

                // Snapshot minus current ports gives the ports that vanished. With snapshot {COM3,
                // COM4} and current {COM3, COM5}, this yields {COM4}, and the next line yields
                // {COM5}.
                List<string> before_change_serial_ports = All_ports.Except(SerialPort.GetPortNames().ToList()).ToList();

                // Ports present now that were not in the snapshot. All_ports is then refreshed,
                // so the next diff is against the current ports.
                List<string> after_change_serial_ports = SerialPort.GetPortNames().ToList().Except(All_ports).ToList();
                All_ports = SerialPort.GetPortNames().ToList();

                bool changed = false;
                // Checked after the snapshot refresh, so a null Ports_name still leaves All_ports
                // current.
                if (Ports_name == null) return;
                // Only the first new or vanished port is acted on; the full re-enumeration below
                // rebuilds Ports_name anyway.
                if (eventType == EventType.Insertion && after_change_serial_ports.Count != 0)
                {
                    changed = true;
                    // Distinct keeps a port from being listed twice if it was already present.
                    Ports_name.Add(after_change_serial_ports[0]);
                    Ports_name = Ports_name.Distinct().ToList();

                    //dispatch message to comport manager to search for new ports
                    //Dispatcher  to connections manager
                    Manager.RobotConnectionManager.PortInserted();

                    // to fire event to any one wanting that event
                    
                    PortsInsertion.Set();
                }
                else if (eventType == EventType.Removal && before_change_serial_ports.Count != 0)
                {
                    changed = true;
                    // Removing only when present keeps a repeated removal event harmless.
                    if (Ports_name.Contains(before_change_serial_ports[0]))
                        Ports_name.Remove(before_change_serial_ports[0]);
                }
                if (changed)
                {
                    // Re-enumerates from WMI with publishing, which replaces the Ports_name edits
                    // above with the filtered device list. Any exception in this handler is
                    // swallowed.
                    List<string> ports = Get_available_port_names(true);
                    Logger.Log.DebugFormat("Ports changed - {0}", Combine_to_message(Connect_info_list));
                }

            }
            catch
            {


            }

        }
        /// <summary>
        /// get list of all avaialble ports connected to the system
        /// </summary>
        public override List<string> Get_available_port_names(bool publish_event = true)
        {

            List<string> available_port_names = new List<string>();
            // Restricts the query to a single device class by its GUID, so non-port devices never
            // reach the caption filter.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\cimv2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"");
            foreach (var dm in mos.Get())
            {
                // Keeps captions that mention COM and one of three USB-serial markers, and drops
                // those with the excluded vendor marker or Bluetooth.
                if (!dm["Caption"].ToString().Contains("STMicro") && dm["Caption"].ToString().Contains("COM") && (dm["Caption"].ToString().Contains("USB Serial Port") || dm["Caption"].ToString().Contains("USB-SERIAL") || dm["Caption"].ToString().Contains("ATEN USB to Serial")) && !dm["Caption"].ToString().Contains("Bluetooth"))
                {
                    // Brackets are stripped after the cut: "USB Serial Port (COM7)" gives "COM7)"
                    // and then "COM7".
                    string port = dm["Caption"].ToString().Substring(dm["Caption"].ToString().LastIndexOf("COM"));
                    port = port.Replace("(", String.Empty).Replace(")", String.Empty);
                    available_port_names.Add(port);
                }
            }

            // Built after Ports_name is deduplicated and stripped of locked ports, so each
            // DeviceInfo is one unlocked port.
            List<DeviceInfo> Robot_ports = new List<DeviceInfo>();
            var new_ports = new List<ConnectInfo>();
            var Obsolete_ports = new List<ConnectInfo>();

            // port connection search 
            Ports_name = available_port_names.Distinct().Where(x => Locked_comports == null || !Locked_comports.Contains(x)).ToList();

            foreach (string port in Ports_name)
            {
                Robot_ports.Add(new DeviceInfo() { name = port });
               
            }

            // Result should be published as event for manual enumeration functionality
            if (publish_event) Manager.Publish(new ConnectionPortsChangeEvent(new Dictionary<string, ConnectionType>((Ports_name).ToDictionary(x => x, x => ConnectionType.USB)), new ChangesForCombo() { New_from_air = new_ports, Obsolete_in_air = Obsolete_ports, Source_of_changes = ConnectionType.USB }, Robot_ports), false);
            // Returns the field itself, so callers holding the result see later in-place edits by
            // the change handler.
            return Ports_name;

        }
        /// <summary>
        /// get the serial/usb port in use of active communication
        /// </summary>
        public override string Get_port_name()
        {
            return this.Serial_port.PortName;
        }
        #endregion

        #region Public traffic control
        /// <summary>
        /// To add new comports like STM VirtualCOM that should be ignored in my search
        /// </summary>
        /// <param name="comport_name"></param>
        public override void Add_new_locked_comport(string comport_name)
        {
            if (Locked_comports == null)
            {
                Locked_comports = new List<string>();
            }
            if (!Locked_comports.Contains(comport_name))
            {
                Locked_comports.Add(comport_name);
            }
            // The locked port is removed and a change is published at once, instead of waiting for
            // the next enumeration.
            if (Ports_name.Contains(comport_name))
            {
                Ports_name.Remove(comport_name);
                // Published with null change details and a null device list; only the port
                // dictionary is filled.
                Manager.Publish(new ConnectionPortsChangeEvent(new Dictionary<string, ConnectionType>((Ports_name).ToDictionary(x => x, x => ConnectionType.USB)), null, null), false);
            }
        }
        /// <summary>
        /// try to open connection on this port
        /// called with the name of port we want to open
        /// </summary>
        /// <returns>return true/success in case of success and false in case of failure to open </returns>
        public override bool Try_open()
        {
            try
            {
                // An already open port counts as success without touching its settings.
                if (this.Is_open())
                    return true;
                // "None" is treated as meaning no port is assigned, so nothing is opened and the
                // method returns false.
                if (this.Serial_port.PortName != "None")
                {
                    return Open();
                }
            }
            catch (Exception)
            {

            }
            return false;
        }
        /// <summary>
        /// Open the port connection to serial port
        /// </summary>
        /// <returns>true for success or false for faiulre to connect</returns>
        public override bool Open(int max_connection_retry = MAX_CONNECTION_RETRY, bool send_user_message = false)
        {
            // Returning early skips the WMI enumeration below when the port is already in use.
            if (Serial_port.IsOpen) return true;
            bool open_status = Serial_port.IsOpen;
            string portname = Serial_port.PortName;
            // Only exceptions from opening use up a retry; a missing port ends the loop at once.
            for (int i = 0; i < max_connection_retry; ++i)
            {
                try
                {
                    // Re-enumerates without publishing on every attempt, so a device unplugged
                    // between retries is caught.
                    if (Get_available_port_names(false).Where(x => x.Contains(Serial_port.PortName)).FirstOrDefault() == null)
                    {
                        Logger.Log.ErrorFormat("Port not exist!, Port -{0} cannot be opened  after {1} retryes", Serial_port.PortName, max_connection_retry);
                        return false;
                    }
                    if (!this.Serial_port.IsOpen)
                    {
                        // A success on any attempt returns straight away; the loop only repeats
                        // after an exception.
                        Serial_port.Open();
                    }
                    return Serial_port.IsOpen;
                }
                catch (Exception ex)
                {
                    // Logged at debug level, so failed attempts are quiet unless all of them fail
                    // and the caller reports it.
                    Logger.Log.Debug(String.Format("Port = {0},Is open = {1}, {2}", Serial_port.PortName, Serial_port.IsOpen, ex.Message));
                }
              
            }
            return false;
        }


        /// <summary>
        /// Close the port connection to serial port
        /// </summary>
        /// <returns>true for Success or false for failure to close</returns>
        public override bool Close()
        {
            // Already closed counts as success.
            if (!Serial_port.IsOpen) return true;
            try
            {
                // If the device is gone the port handle is released and false is returned.
                if (Serial_port.PortName == "None" || Get_available_port_names(false).Where(x => x.Contains(Serial_port.PortName)).FirstOrDefault() == null)
                {
                    // The handle is released even though false is returned, so callers cannot read
                    // false as "still open".
                    Serial_port.Close();
                    return false;
                }
                // Unread input is thrown away, so bytes received before the close are not readable
                // after a reopen.
                this.Serial_port.DiscardInBuffer();

                if (Serial_port.IsOpen) //device may get disconnected meanwhile
                {
                    Serial_port.Close();
                }

                // A port that is still open after Close falls through and returns false.
                if (!Serial_port.IsOpen)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Log.ErrorFormat("Error - {0}", ex.Message);

            }
            return false;
        }
        #endregion

        public override bool PortReset(System.Threading.CancellationToken cancellationToken, TimeSpan timeout)
        {
            // One stopwatch covers both phases, so time spent waiting for the close is taken from
            // the reopen budget.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // Close's return value is ignored; the loop below checks IsOpen directly.
                Close();
                while (Serial_port.IsOpen)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (sw.ElapsedMilliseconds > timeout.TotalMilliseconds) return false;
                    Thread.Sleep(50);
                }
                // Retries Open every 50 ms until it succeeds. With a 1 s timeout and a quick
                // close, that is roughly 20 attempts, fewer if each Open is slow.
                while (!Serial_port.IsOpen)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (sw.ElapsedMilliseconds > timeout.TotalMilliseconds) return false;
                    Thread.Sleep(50);
                    // Open itself retries up to MAX_CONNECTION_RETRY times per call, so each loop
                    // pass may try several opens.
                    Open();
                }

            }
            catch (Exception ex)
            {
                // Cancellation surfaces here as OperationCanceledException and gives false, just
                // as a timeout does.
                Logger.Log.Debug("No reset - " + ex.Message);
                return false;
            }
            sw.Stop();
            return Serial_port.IsOpen;
        }

        /// <summary>
        /// update port name and if needed open the port and save status
        /// </summary>
        /// <param name="port_name">port name as string e.g. - "/dev/ttyS3"</param>
        public override void Update_port_name(string port_name)
        {
            // SerialPort refuses a PortName change while open, so an open port is closed, renamed
            // and reopened.
            if (this.Serial_port.IsOpen)
            {
                this.Close();
                this.Serial_port.PortName = port_name;
                this.Open();

            }
            else
            {
                this.Serial_port.PortName = port_name;
            }
        }
        /// <summary>
        /// update port baud rate and if needed open the port and save status
        /// </summary>
        public override void Update_port_baudrate(int baudrate)
        {
            // The port is closed around the change and reopened, so the new rate takes effect on a
            // fresh open.
            if (this.Serial_port.IsOpen)
            {
                this.Close();
                this.Serial_port.BaudRate = baudrate;
                this.Open();

            }
            else
            {
                this.Serial_port.BaudRate = baudrate;
            }
        }
        /// <summary>
        /// update port parameters available -  name, baudrate
        /// </summary>
        /// <param name="port_name">port name as string</param>
        /// <param name="robot_type">type of device robot/treadmill...</param>
        public override bool Update_port_parameters(string port_name, DeviceType device_type, RobotType robot_type)
        {
            // Baud rate by device: XT/Hybrid 19200, G/PRO and the RK/RT robots and the ATE 57600,
            // ERGO 115200, treadmills 57600, knee orthoses and the multimeters 2400, bike table
            // 9600, Technosense and the GSM modem 115200. Unknown types return false and leave the
            // port unchanged.
            switch (device_type)
            {
                // Each inner case returns, so control never falls from the robot switch into the
                // device cases below.
                case DeviceType.Robot:
                    switch (robot_type)
                    {
                        case RobotType.XT:
                        case RobotType.Hybrid:
                            return Update_port_parameters(port_name, 19200);
                        case RobotType.G:
                        case RobotType.PRO:
                        case RobotType.RK:
                        case RobotType.RT:
                        case RobotType.Ate:
                            return Update_port_parameters(port_name, 57600);
                        case RobotType.ERGO:
                            return Update_port_parameters(port_name, 115200);

                        case RobotType.None:
                        default:
                            return false;
                    }

                case DeviceType.TREADMILL_91:
                case DeviceType.TREADMILL_92:
                case DeviceType.Ate:
                    return Update_port_parameters(port_name, 57600);

                case DeviceType.KNEE_ORTHOSES:
                case DeviceType.Mulitimeter:
                case DeviceType.Mulitimeter2:
                    return Update_port_parameters(port_name, 2400);

                case DeviceType.BIKE_TABLE:
                    return Update_port_parameters(port_name, 9600);

                case DeviceType.Technosense:
                case DeviceType.Gsm:
                    return Update_port_parameters(port_name, 115200);
            }
            return false;
        }
        /// <summary>
        /// Update port parameters to connect to device: update name and/or baudrate. if needed close port, update exist port parameters and open it 
        /// </summary>
        public override bool Update_port_parameters(string port_name, int baud_rate)
        {
            try
            {
                // When neither name nor rate differs, nothing is touched and true is returned,
                // even if the port is closed.
                if (port_name != this.Serial_port.PortName || baud_rate != this.Serial_port.BaudRate)
                {
                    if (this.Serial_port.IsOpen)
                    {
                        Close();
                    }
                    // The port is left closed after a change; Write and Try_open reopen it on
                    // demand.
                    Serial_port.PortName = port_name;
                    Serial_port.BaudRate = baud_rate;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Using ascii encoding to write packets from TXT files
        /// </summary>
        /// <returns>bool if succeeded send</returns>
        public override bool Write(string packet_to_send)
        {
            try
            {
                // Opening before each write lets a port closed by Update_port_parameters reopen
                // without a separate call.
                this.Open();
                if (this.Is_open())
                {
                    // WriteLine appends the port's NewLine, by default "\n", after the text.
                    Serial_port.WriteLine(packet_to_send);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Log.ErrorFormat("Send to {0} packet {2} fail - {1}", Serial_port.PortName, ex.Message, packet_to_send);
                return false;
            }
        }
        /// <summary>
        /// Send packets over high level communication
        /// </summary>
        public override bool Write(byte[] packet_to_send, int offset, int count)
        {
            try
            {
                this.Open();
                if (this.Is_open())
                {
                    // Exceptions include the write timeout of 500 ms set in InitCom; they are
                    // logged and return false.
                    Serial_port.Write(packet_to_send, offset, count);                    
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // The failing packet is logged as decimal bytes for diagnosis.
                Logger.Log.ErrorFormat("Send to {0} packet {2} fail - {1}", Serial_port.PortName, ex.Message, Message_of(packet_to_send));
                return false;
            }
        }

        /// <summary>
        /// Formats each byte in decimal followed by a space, so {1, 2, 255} becomes "1 2 255 ".
        /// </summary>
        private object Message_of(byte[] packet_to_send)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte b in packet_to_send) sb.AppendFormat("{0} ", b);
            return sb.ToString();
        }

        public override void Disconnect()
        {
            this.Close();
        }

        public override bool Is_open()
        {
            // A null port reads as closed instead of throwing.
            if (Serial_port != null)
                return Serial_port.IsOpen;
            return false;
        }

        public override bool Write(int ID, int unit, int startAdress, int lenght, string dataToSend)
        {
            throw new NotSupportedException();
        }

        public override bool Is_buffer_empty()
        {
            // A closed port is reported as empty, because BytesToRead would throw on it.
            if (Serial_port.IsOpen)
            {
                return Serial_port.BytesToRead <= 0;
            }
            return true;

        }

        /// <summary>
        /// Reads for at most 2000 ms; the returned array is always full buffer size, so callers
        /// cannot tell how many bytes are real. Reading stops once the buffer is full.
        /// </summary>
        public override byte[] Read_all()
        {
            Stopwatch sw = new Stopwatch();
            var buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];
            int elapsed_time_max = 2000;
            int offset = 0;
            int num_bytes = 0;
            sw.Start();
            while (Serial_port.BytesToRead > 0 && sw.ElapsedMilliseconds < elapsed_time_max)
            {
                // Caps each read at the space left. With 10 bytes queued and 4 free, 4 are read;
                // once offset equals the buffer length, num_bytes is 0 and the next line stops.
                num_bytes = Math.Min(Serial_port.BytesToRead, buffer.Length - offset);
                if (num_bytes <= 0) break;
                offset += Serial_port.Read(buffer, offset, num_bytes);

            }
            sw.Restart();
            sw.Stop();
            return buffer;
        }


        public override byte Read_byte()
        {
            // With the 3 ms read timeout, this throws TimeoutException when no byte arrives
            // quickly.
            return byte.Parse(this.Serial_port.ReadByte().ToString());
        }
        public override void Discard_in_buffer()
        {
        }
        /// <summary>
        /// Discard serial port output buffer
        /// </summary>
        public void Discard_out_buffer()
        {
            // DiscardOutBuffer throws on a closed port, so a closed port is left alone.
            if (Serial_port.IsOpen)
            {
                Serial_port.DiscardOutBuffer();
            }
        }
        public int Baud_rate()
        {
            return this.Serial_port.BaudRate;
        }
        public override int Bytes_to_read()
        {
            return this.Serial_port.BytesToRead;
        }
        public string Read_line()
        {
            // Blocks only up to the 3 ms read timeout, so a line not already fully queued throws
            // TimeoutException.
            return this.Serial_port.ReadLine();
        }
        public void Rts_enable(bool status)
        {
            this.Serial_port.RtsEnable = status;
        }
        public override void Dtr_enable(bool status)
        {
            this.Serial_port.DtrEnable = status;
        }
        public void Parity_configuration_to_even(bool none)
        {
            // True selects no parity; false selects even parity.
            this.Serial_port.Parity = none ? Parity.None : Parity.Even;

        }
        public void Stop_bit_configuration(bool none)
        {
            // True selects one stop bit; false selects StopBits.None.
            this.Serial_port.StopBits = none ? StopBits.One : StopBits.None;
        }
        public override int Get_baudrate()
        {

            return this.Serial_port.BaudRate;
        }

        /// <summary>
        /// Builds the debug text for port changes: each entry's ToString followed by ", ".
        /// </summary>
        internal string Combine_to_message(List<ConnectInfo> ports)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (ConnectInfo port in ports)
            {
                // Auto-search entries are left out of the message.
                if (!port.Auto_search)
                    sb.AppendFormat("{0}, ", port);
            }
            return sb.ToString();

        }
        #endregion
    }
}
