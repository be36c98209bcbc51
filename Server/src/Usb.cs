/*
 * Serial transport over USB COM ports, built on RJCP SerialPortStream and WMI. Construction scans
 * for matching COM ports, publishes them, and starts WMI watchers for device arrival and removal
 * the first time it runs in the process. Those watchers feed RaisePortsChangedIfNecessary.
 * Ports_name is the shared list of known ports: each scan replaces it, and the change handler
 * compares the old list with a new scan to close the port on removal or reopen it on insertion.
 * Update_port_parameters sets the port name and baud rate before Open runs. Write opens the port
 * on demand, and incoming bytes reach the handler given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using log4net;
using RJCP.IO.Ports;
using System.Threading;
using Newtonsoft.Json;
using Infra;
using Infra.ConnectionObjects;
using System.Diagnostics;

namespace Server
{
    public class Usb : CommunicationType
    {
        private const int ROBOT_GET_CONFIGURATION_WAIT_TIME = 250;
        /// <summary>
        /// These watchers are static, so all instances share them and they are created only once.
        /// Their handlers capture the instance that created them, so device events reach only that
        /// first instance's RaisePortsChangedIfNecessary.
        /// </summary>
        private static ManagementEventWatcher arrival, removal;
        /// <summary>
        /// This event is static but Init replaces it with a new, signaled event on every
        /// construction, so Reconnect always waits on the most recently created one.
        /// </summary>
        protected static AutoResetEvent PortsInsertion;//
        public SerialPortStream SerialPortStream;
        public enum EventType
        {
            Insertion,
            Removal,
        }

        public Usb()
        {
            Init();

        }

        /// <summary>
        /// Only this constructor subscribes IncomingHandler to DataReceived. With the parameterless
        /// constructor, received data is not pushed anywhere and must be read with Read_all or
        /// Read_byte.
        /// </summary>
        public Usb(Action<byte[]> incommingMessageHandler)
        {
            Init();

            IncommingMessageHandler = incommingMessageHandler;
            SerialPortStream.DataReceived += IncomingHandler;

        }

        private void Init()
        {
            SerialPortStream = new SerialPortStream();
            Robot_get_configuration_wait_time = ROBOT_GET_CONFIGURATION_WAIT_TIME;
            Incomming_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];

            PortsInsertion = new AutoResetEvent(true);
            // Fills Ports_name and publishes a ConnectionPortsChangeEvent every time an instance
            // is constructed.
            Get_available_port_names(true);
            string available_ports = "";
            foreach (string port in Ports_name) { available_ports += port + ", "; };

            try
            {
                // If either watcher is missing, both are rebuilt and started.
                if (arrival == null || removal == null)
                {
                    // In Win32_DeviceChangeEvent, EventType 2 marks a device arrival and 3 marks a
                    // removal. Only these two queries get watchers.
                    WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2");
                    WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 3");
                    WqlEventQuery createQuery = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 1");
                    WqlEventQuery deleteQuery = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 4");

                    arrival = new ManagementEventWatcher(insertQuery);
                    removal = new ManagementEventWatcher(removeQuery);
                    arrival.EventArrived -= (o, args) => RaisePortsChangedIfNecessary(EventType.Insertion, args);
                    removal.EventArrived -= (sender, eventArgs) => RaisePortsChangedIfNecessary(EventType.Removal, eventArgs);
                    arrival.EventArrived += (o, args) => RaisePortsChangedIfNecessary(EventType.Insertion, args);
                    removal.EventArrived += (sender, eventArgs) => RaisePortsChangedIfNecessary(EventType.Removal, eventArgs);
                    // Start delivers events on WMI threads, so RaisePortsChangedIfNecessary can
                    // run while other code is using this instance.
                    arrival.Start();
                    removal.Start();

                    Logger.Log.Debug("ManagementEventWatchers started for USB ports!");
                }
            }
            catch (ManagementException err) { DebugExceptionCategory.Bug(Logger.Log, "Ops!...", err); }

            Logger.Log.InfoFormat("Available USB Devices {0}", available_ports);
        }

        /// <summary>
        /// Runs on the stream's event thread. It copies all pending bytes into a new array and
        /// hands that array to IncommingMessageHandler. Exceptions from the read or from the
        /// handler are swallowed.
        /// </summary>
        public virtual void IncomingHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // BytesToRead is read once, so the count passed to Read matches the buffer size.
                int bytes_to_read = SerialPortStream.BytesToRead;
                byte[] local_buffer = new byte[bytes_to_read];
                int bytes_read = SerialPortStream.Read(local_buffer, 0, bytes_to_read);
                if (IncommingMessageHandler != null)
                {
                    // The array is passed whole, so if Read returned fewer than bytes_to_read
                    // bytes, its tail stays zero.
                    IncommingMessageHandler(local_buffer);
                }
            }
            catch (Exception) { }

        }

        public override List<string> Get_available_port_names(bool publish_event = true)
        {
            List<string> availablePorts = new List<string>();

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\cimv2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"");
            ManagementObjectCollection results = searcher.Get();

            foreach (ManagementObject current in searcher.Get())
            {
                // Only devices whose caption contains one of these three substrings count as
                // ports. Any other serial device is ignored.
                if (current["Caption"].ToString().Contains("STMicro") || current["Caption"].ToString().Contains("USB Serial Device") ||
                    current["Caption"].ToString().Contains("Prolific USB-to-Serial Comm Port"))
                {
                    // Takes the text from the last "COM" and drops the brackets. For example, "USB
                    // Serial Device (COM5)" becomes "COM5)" and then "COM5".
                    string caption = current["Caption"].ToString().Substring(current["Caption"].ToString().LastIndexOf("COM"));
                    caption = caption.Replace("(", string.Empty).Replace(")", string.Empty);

                    availablePorts.Add(caption);
                }
            }

            List<DeviceInfo> UsbDev_info_list = new List<DeviceInfo>();
            List<ConnectInfo> new_port_to_connect = new List<ConnectInfo>(), new_port_to_disconnect = new List<ConnectInfo>();

            // Distinct drops duplicate COM names reported by more than one device. Assigning here
            // replaces the shared list that RaisePortsChangedIfNecessary compares against.
            Ports_name = availablePorts.Distinct().ToList();

            foreach (string port_name in Ports_name)
                UsbDev_info_list.Add(new DeviceInfo() { name = port_name });

            // The new and obsolete lists are always empty here. The event carries the full current
            // list, with each port mapped to ConnectionType.USB.
            if (publish_event)
                Manager.Publish(new Events.ConnectionPortsChangeEvent(new Dictionary<string, ConnectionType>(Ports_name.ToDictionary(x => x, x => ConnectionType.USB)),
                                                                      new ChangesForCombo() { New_from_air = new_port_to_connect,
                                                                                              Obsolete_in_air = new_port_to_disconnect,
                                                                                              Source_of_changes = ConnectionType.USB },
                                                                      UsbDev_info_list), false);

            return Ports_name;
        }

        public void RaisePortsChangedIfNecessary(EventType eventType, EventArrivedEventArgs event_args)
        {
            try
            {
                // In programmer mode, device events are ignored and Ports_name is left as it was.
                if (! Software_programmer_mode)
                {                  
                    List<string> ports_diff = new List<string>();

                    if (eventType == EventType.Removal)
                    {
                        // The receiver of Except is evaluated before its argument, so the old list
                        // is captured before the scan replaces Ports_name. For example, old {COM3,
                        // COM5} and new {COM3} give {COM5}.
                        ports_diff = Ports_name.Except(Get_available_port_names(false)).ToList();
                        // Only a difference of exactly one port is acted on. A difference of zero
                        // or of several ports is ignored, though Ports_name has already been
                        // updated by the scan.
                        if (ports_diff.Count == 1)
                        {
                            // Closes this instance's port only when the removed port is this one.
                            if (ports_diff[0] == SerialPortStream.PortName)
                                SerialPortStream.Close();
                            // This flag is set for any single removed port, even when the port
                            // belongs to another device.
                            Testing.DeviceDisconnected = true;
                            Logger.Log.DebugFormat("USB port {0} Removed", ports_diff[0]);
                        }
                    }
                    else if (eventType == EventType.Insertion)
                    {

                       
                        // The copy is needed because Get_available_port_names replaces Ports_name
                        // before Except runs. Without it, the difference would always be empty.
                        List<string> tmp_list = new List<string>(Ports_name);
                       

                        ports_diff = Get_available_port_names(false).Except(tmp_list).ToList();
                        if (ports_diff.Count == 1)
                        {
                            // Notifies the connection manager before this instance tries to
                            // reopen.
                            Manager.RobotConnectionManager.PortInserted();

                            // Reopens this instance's configured PortName, which may not be the
                            // port that was just inserted. The log reports the resulting IsOpen
                            // state.
                            bool is_open = Try_open();
                            Testing.DeviceDisconnected = false;
                            Logger.Log.DebugFormat(string.Format("USB port {0} Added, Is open {1}",ports_diff[0],SerialPortStream.IsOpen));
                        }
                    }
                }
            }
            catch (Exception err) { Logger.Log.DebugFormat("RaisePortsChangedIfNecessary Exception - {0}", err.Message); }
        }

        public override bool Update_port_parameters(string port_name, DeviceType device_type, RobotType robot_type)
        {
            // Chooses the baud rate by device type and, for robots, by robot type. An unknown
            // device or robot returns false and leaves the port settings unchanged.
            switch (device_type)
            {
                case DeviceType.Robot:
                    switch (robot_type)
                    {
                        case RobotType.Seth:
                        case RobotType.PF400:
                            return Update_port_parameters(port_name, 19200);
                        case RobotType.H624:
                        case RobotType.H922:
                        case RobotType.RK:
                        case RobotType.RT:
                        case RobotType.Ate:
                            return Update_port_parameters(port_name, 57600);
                        case RobotType.AutoGamma:
                            return Update_port_parameters(port_name, 115200);
                        default: return false;
                    }

                case DeviceType.RBHS:
                case DeviceType.Bullseye:
                case DeviceType.Ate:
                    return Update_port_parameters(port_name, 57600);

                case DeviceType.Brooks_Smart:
                    return Update_port_parameters(port_name, 2400);

                case DeviceType.Falcon_Vac_Controller:
                case DeviceType.MultimeterU1232A:
                    return Update_port_parameters(port_name, 9600);

                case DeviceType.Autogamma_Scanner:
                    return Update_port_parameters(port_name, 115200);

                default: return false;
            }
        }

        public override bool Update_port_parameters(string port_name, int baud_rate)
        {
            try
            {
                // When both the name and the baud rate already match, nothing is touched and the
                // method still returns true.
                if (port_name != SerialPortStream.PortName || baud_rate != SerialPortStream.BaudRate)
                {
                    if (SerialPortStream.IsOpen)
                    {
                        // An open port is closed before its settings change. It is not reopened
                        // here, so the next Open or Write applies the new settings.
                        Close();
                    }
                    SerialPortStream.PortName = port_name;
                    SerialPortStream.BaudRate = baud_rate;
                }

                return true;
            }
            catch (Exception) { return false; }
        }

        public bool Reconnect(int max_waiting_time = 5000)
        {
            
            // Reset clears any earlier signal, so WaitOne blocks until the event is set again or
            // max_waiting_time milliseconds pass. An open is attempted in either case.
            PortsInsertion.Reset(); // wait for a new insertion to occour                
            PortsInsertion.WaitOne(max_waiting_time);
            return Try_open();
        }

        public override string Get_port_name()
        {
            return SerialPortStream.PortName;
        }

        public override void Disconnect()
        {
            this.Close();
        }

        /// <summary>
        /// Discards the input buffer only when the port's name is still in the device list; the
        /// stream is closed either way.
        /// </summary>
        public override bool Close()
        {
            // A port that is already closed counts as a successful close.
            if (!SerialPortStream.IsOpen)
            {
                return true;
            }
            else
            {
                try
                {
                    // "None" is treated as the name for no selected port, as in Try_open. The list
                    // check is a substring match, so "COM1" also matches a listed "COM12".
                    if (SerialPortStream.PortName != "None" &&
                        Get_available_port_names(false).Where(x => x.Contains(SerialPortStream.PortName)).FirstOrDefault() != null)
                    {
                        SerialPortStream.DiscardInBuffer();
                    }

                    // The buffer is discarded only for a listed port, but the stream is closed
                    // whatever that check found.
                    if (SerialPortStream.IsOpen)
                    {
                        SerialPortStream.Close();
                    }

                    if (!SerialPortStream.IsOpen)
                    {
                        return true;
                    }
                }
                catch (Exception err) { Logger.Log.ErrorFormat("Error - {0}", err.Message); }
                // Reached after an exception, or when the stream still reports open after Close.
                return false;
            }
        }

        public override bool Open(int max_connection_retry = 3, bool send_user_message = false)
        {
            if (SerialPortStream.IsOpen)
            {
                return true;
            }
            else
            {
                // Each attempt either returns or, after an exception, moves on to the next
                // attempt. A max_connection_retry of zero or less returns false without trying.
                for (int connection_attempt = 0; connection_attempt < max_connection_retry; ++connection_attempt)
                {
                   
                    try
                    {
                        // A port missing from a new scan ends the method at once with false. This
                        // case is not retried.
                        if (Get_available_port_names(false).Where(x => x.Contains(SerialPortStream.PortName)).FirstOrDefault() == null)
                        {
                           
                            Logger.Log.ErrorFormat("Port not exist!, Port -{0} cannot be opened  after {1} retryes", SerialPortStream.PortName, max_connection_retry);
                            return false;
                        }

                        // connect to port
                        if (! SerialPortStream.IsOpen)
                            SerialPortStream.OpenDirect();
                        return SerialPortStream.IsOpen;
                    }
                    catch (InvalidOperationException)
                    {
                        try
                        {
                            // reset port
                            SerialPortStream.Close();
                            // After an InvalidOperationException, the stream is closed and
                            // reopened once within the same attempt. If that also throws, the loop
                            // continues.
                            SerialPortStream.OpenDirect();
                            return SerialPortStream.IsOpen;
                        }
                        catch (Exception err) { Logger.Log.Debug(string.Format("Port = {0},Is open = {1}, {2}", SerialPortStream.PortName, SerialPortStream.IsOpen, err.Message)); }                 
                    }
                    catch (Exception err) { Logger.Log.Debug(string.Format("Port = {0},Is open = {1}, {2}",SerialPortStream.PortName,SerialPortStream.IsOpen , err.Message)); }
                }
                return false;
            }
        }

        public override bool Write(string packet_to_send)
        {
            try
            {
                // Opens on demand with Open's default of three attempts, so a write to an
                // unplugged port fails quickly through the port-list check.
                if (Open())
                {
                    // WriteLine appends the stream's NewLine sequence to the packet.
                    SerialPortStream.WriteLine(packet_to_send);
                    return true;
                }
                else return false;

            }
            catch (Exception err) { Logger.Log.ErrorFormat("Send to {0} packet {2} fail - {1}", SerialPortStream.PortName, err.Message, packet_to_send); return false; }
        }

        public override bool Write(byte[] packet_to_send, int offset, int count)
        {
            try
            {
                if (Open())
                {
                    SerialPortStream.Write(packet_to_send, offset, count);
                    return true;
                }
                else return false;

            }
            catch (Exception err) { Logger.Log.ErrorFormat("Send to {0} packet {2} fail - {1}", SerialPortStream.PortName, err.Message, packet_to_send); return false; }
        }

        public override bool Write(int ID, int unit, int startAdress, int lenght, string dataToSend)
        {
            throw new NotSupportedException();
        }

        public override bool Is_buffer_empty()
        {
            if (SerialPortStream.IsOpen)
            {

                // A closed port reports an empty buffer.
                return (SerialPortStream.BytesToRead > 0) ? false : true;


            }
            return true;
        }

        public override byte[] Read_all()
        {

            Stopwatch sw = new Stopwatch();
            byte[] local_reading_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];
            int timeout_ms = 2000;
            int local_buffer_start_index = 0;
            int bytes_to_read = 0;
            sw.Start();
            // Reading stops when no bytes are pending, when 2000 ms have passed, or when the
            // buffer is full. A pause in the incoming data ends the read early.
            while (SerialPortStream.BytesToRead > 0 && sw.ElapsedMilliseconds < timeout_ms)
            {
                // The index moves by the bytes really read, and reading stops once the buffer is
                // full.
                bytes_to_read = Math.Min(SerialPortStream.BytesToRead, local_reading_buffer.Length - local_buffer_start_index);
                if (bytes_to_read <= 0) break;
                local_buffer_start_index += SerialPortStream.Read(local_reading_buffer, local_buffer_start_index, bytes_to_read);
            }
            sw.Restart();
            sw.Stop();
            // The whole fixed-size buffer is returned, so its length does not show how many bytes
            // arrived, and unused bytes stay zero.
            return local_reading_buffer;


        }

        public override byte Read_byte()
        {
            // ReadByte yields an int from 0 to 255, or -1 at end of stream. byte.Parse rejects -1
            // with an OverflowException.
            return byte.Parse(SerialPortStream.ReadByte().ToString());
        }

        public override void Discard_in_buffer()
        {
            if (SerialPortStream.IsOpen)
            {
                SerialPortStream.DiscardInBuffer();
            }
        }

        public override int Bytes_to_read()
        {
            // Unlike Is_open, this has no null check on SerialPortStream.
            return SerialPortStream.BytesToRead;
        }

        public override bool Is_open()
        {
            if (SerialPortStream != null)
                return SerialPortStream.IsOpen;
            else return false;
        }

        public override bool Try_open()
        {
            try
            {
                if (Is_open()) return true;

                // A port named "None" is not opened and yields false. An exception thrown while
                // opening also ends in false.
                if (SerialPortStream.PortName != "None")
                {
                    return Open();
                }
            }
            catch (Exception) { }
            return false;
        }
    }
}
