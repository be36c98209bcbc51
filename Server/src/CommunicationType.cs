/*
 * Defines the shared base for a link to a device. It holds the receive buffer, the reset events
 * that signal new bytes, and a list of known connections. Subclasses supply opening, closing,
 * reading and writing, and optional operations default to throwing NotSupportedException or doing
 * nothing. Comm_DeviceAdded takes the current set of devices, turns each into a ConnectInfo and
 * reconciles Connect_info_list with it. It then records the added and removed entries in
 * showContainer.
 */
using Infra;
using Infra.ConnectionObjects;
using Server.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Server
{
    public abstract class CommunicationType : ICommunicationType
    {
        protected Action<byte[]> IncommingMessageHandler;

        public AutoResetEvent Incoming_byte_auto_reset_event;
        public AutoResetEvent Incoming_byte_software_programmer_auto_reset_event;
        public ConnectionType ConnectionType;
        /// <summary>
        /// Subclasses size Incomming_buffer with this value and wrap Receive_buffer_cyclic_index at
        /// it, so the index stays in 0..1023.
        /// </summary>
        public const int COM_INCOMING_BUFFER_BYTES_NUMBER_MAX = 1024;
        public static List<string> All_ports;

        public int Robot_get_configuration_wait_time;
        /// <summary>
        /// Position in Incomming_buffer where the next received byte is written.
        /// </summary>
        public int Receive_buffer_cyclic_index;
        public byte[] Incomming_buffer;

        private const int MAX_CONNECTION_RETRY = 3;

        public List<string> Ports_name { get; set; }

        public bool Software_programmer_mode;

        internal ChangesForCombo showContainer;
        List<ConnectInfo> connect_info_list;

        public CommunicationType()
        {
            Software_programmer_mode = false;
        }

        public abstract bool Close();

        /// <summary>
        /// Default argument values bind to the static type at the call site, so a call made through
        /// a CommunicationType reference retries 3 times even where an override declares a
        /// different default.
        /// </summary>
        public abstract bool Open(int max_connection_retry = MAX_CONNECTION_RETRY, bool send_user_message = false);

        /// <summary>
        /// Duplicate names are dropped, and the remaining names keep the order of their first
        /// occurrence.
        /// </summary>
        public virtual List<string> Get_ports_name()
        {
            return Ports_name.Distinct().ToList();
        }

        public virtual void Dtr_enable(bool status)
        {
            throw new NotSupportedException();
        }

        public virtual void Update_port_name(string port_name)
        { }
        public virtual bool Update_port_parameters(string port_name, int baud_rate)
        { return false; }
        public virtual bool Update_port_parameters(string port_name, DeviceType device_type, RobotType robot_type)
        { return false; }
        public virtual bool Update_port_parameters(string serial_number, string station_name, int session_id, bool is_Remote_robotool_mode)
        { return false; }

        public virtual void Add_new_locked_comport(string comport_name)
        { }

        public abstract bool Write(string packet_to_send);
        public abstract bool Write(byte[] packet_to_send, int offset, int count);
        public abstract bool Write(int ID, int unit, int startAdress, int lenght, string dataToSend);

        public abstract bool Is_buffer_empty();

        public abstract byte[] Read_all();

        public abstract byte Read_byte();

        public abstract void Discard_in_buffer();

        public abstract int Bytes_to_read();

        public abstract bool Is_open();

        public virtual string Get_port_name()
        {
            throw new NotSupportedException();
        }

        public virtual void Disconnect()
        {
            throw new NotSupportedException();
        }

        public virtual List<string> Get_available_port_names(bool publish_event = true)
        {
            throw new NotSupportedException();
        }

        public virtual bool Connect(string robot_name)
        {
            throw new NotSupportedException();
        }

        public abstract bool Try_open();

        public void Set_programmer_mode(bool enable)
        {
            Software_programmer_mode = enable;
        }

        public virtual void Update_port_baudrate(int baudrate)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns 0 for links that have no baud rate.
        /// </summary>
        public virtual int Get_baudrate()
        {
            return 0;
        }

        public virtual bool PortReset(CancellationToken cancellationToken, TimeSpan timeout)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The list is created on first read, so callers never see null, even before any device has
        /// been reported.
        /// </summary>
        public List<ConnectInfo> Connect_info_list
        {
            get
            {
                if (connect_info_list == null)
                {
                    connect_info_list = new List<ConnectInfo>();
                }

                return connect_info_list;
            }
        }

        /// <summary>
        /// Passes the dictionary's values on in SortedDictionary key order; the keys themselves are
        /// dropped.
        /// </summary>
        public void Comm_DeviceAdded(SortedDictionary<string, DeviceInfo> device_info)
        {

            List<DeviceInfo> devices = device_info.Select(eachD =>
            {
                var item = eachD;
                return item.Value;
            }).ToList();

            Comm_DeviceAdded(devices);
        }

        /// <summary>
        /// Returns the entries of incoming that have no ConnectInfo.Equals match in present,
        /// keeping their order and any duplicates. For example, present {A,B} and incoming {B,C}
        /// give {C}.
        /// </summary>
        public List<ConnectInfo> Find_not_exist_in(List<ConnectInfo>present , List<ConnectInfo> incoming)
        {
            var quary = incoming.Where(eachI => !Presents_in(present, eachI));

            return quary.ToList();
        }

        /// <summary>
        /// Linear search with ConnectInfo.Equals; an empty present list always gives false.
        /// </summary>
        private bool Presents_in(List<ConnectInfo> present , ConnectInfo eachI)
        {
            foreach (var item in present)
            {
                if(item.Equals(eachI))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reconciles the known list with a fresh device set. For example, if the list holds {A,B}
        /// and the devices give {B,C}, then New_from_air is {C}, Obsolete_in_air is {A}, and the
        /// list becomes {B,C}. An empty device set returns early, so the list and the previous
        /// added and removed sets stay as they were.
        /// </summary>
        public void Comm_DeviceAdded(List<DeviceInfo> device_info)
        {
            if (showContainer == null)
                showContainer = new ChangesForCombo();

            if(device_info.Count == 0) return;

            var transformed = Transform(device_info);

            var new_from_air = Find_not_exist_in(Connect_info_list, transformed); // i need to add to show.
            // Both differences are taken before the list changes, so neither sees the other's
            // edits; moving them below the loops would change the result.
            var obsolete_in_air = Find_not_exist_in(transformed, Connect_info_list); // i need to remove from show

           foreach (var item in obsolete_in_air)
           {
               // List.Remove deletes only the first entry that Equals item.
               Connect_info_list.Remove(item);
           }

            foreach (var item in new_from_air)
            {
                Connect_info_list.Add(item);
            }

            // The previous sets are replaced, not merged.
            showContainer.New_from_air = new_from_air;
            showContainer.Obsolete_in_air = obsolete_in_air;
        }

        /// <summary>
        /// Produces one ConnectInfo per DeviceInfo, in input order.
        /// </summary>
        private List<ConnectInfo> Transform(List<DeviceInfo> device_info)
        {
            var launch_current_connections = device_info.Select(eachD => new ConnectInfo(eachD));


            return launch_current_connections.ToList();
        }
    }


}
