/*
 * Presents the shared BleAPI singleton as a CommunicationType, so a Bluetooth LE robot link can be
 * used like a serial port. BleAPI discovery events rebuild a name list, strongest signal first,
 * and publish it as a ConnectionPortsChangeEvent; Connect then picks a discovered device by name.
 * Incoming data goes through Incoming_Handler into the cyclic Incomming_buffer and signals a
 * waiting reader. The device list, the current robot name and the BleAPI reference are static, so
 * all instances share them.
 */
using BLELib;
using Infra;
using Infra.ConnectionObjects;
using RJCP.IO.Ports;
using Server.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Server
{
    public class BLE : CommunicationType
    {

        #region Constructor

        /// <summary>
        /// Handlers are attached before Start. The watcher is started, and the static list and name
        /// are initialised, only while its status is still Created, so a later instance reuses the
        /// shared list. The last call publishes whatever has been found so far.
        /// </summary>
        public BLE(AutoResetEvent incoming_byte_auto_reset_event)
        {
            Ports_name = new List<string>();
            Incomming_buffer = new byte[COM_INCOMING_BUFFER_BYTES_NUMBER_MAX];
            Receive_buffer_cyclic_index = 0;
			Robot_get_configuration_wait_time = ROBOT_GET_CONFIGURATION_BLE_WAIT_TIME;
			Incoming_byte_auto_reset_event = incoming_byte_auto_reset_event;
			buffer = new Queue<byte>();
			ble_api = BleAPI.Instance;

			ble_api.DeviceAdded += Ble_api_DeviceFound;
			ble_api.DeviceRemoved += Ble_api_DeviceFound;
			ble_api.DataReceived += Incoming_Handler;
			if (ble_api.Connection_status == Windows.Devices.Bluetooth.Advertisement.BluetoothLEAdvertisementWatcherStatus.Created)
			{
				device_info_list = new List<DeviceInfo>();
				ble_api.Start();
				current_robot_name = "";
			}
			Get_available_port_names();
        }

		#endregion

		#region Vars
		/// <summary>
		/// Static, and Connect sets it even when the attempt then fails.
		/// </summary>
		private static string current_robot_name;
		private const int ROBOT_GET_CONFIGURATION_BLE_WAIT_TIME = 1100;
		/// <summary>
		/// Packet sizes given to BleAPI by Update_port_parameters: 20 for most types, 200 for
		/// OROCHI.
		/// </summary>
		const int BLE_FOUR_PACKET_SIZE = 20;
		const int BLE_FIVE_PACKET_SIZE = 200;
		/// <summary>
		/// Longer names lose their first two characters before listing, so an eight-character
		/// "ABCDEFGH" is shown as "CDEFGH".
		/// </summary>
		const int RT_BLE_NAME_SIZE = 6;


		private static List<DeviceInfo> device_info_list;
		public static BleAPI ble_api;

		#endregion Vars

		#region Methods
		public void Dispose()
		{
			if (BleAPI.Instance != null)
				BleAPI.Instance = null;
		}

		public bool Is_Connect()
		{
			if (ble_api == null)
				return false;
			return ble_api.Connected;
		}

		private Queue<byte> buffer;

		/// <summary>
		/// Bytes are staged in the queue and then drained into Incomming_buffer. At the last slot
		/// the incremented index equals the maximum, and the modulo turns it into 0, so the oldest
		/// bytes are overwritten. Software_programmer_mode selects which AutoResetEvent is set.
		/// There is one Set per byte, but Sets that come before a wait release only one waiter. If
		/// an exception occurs mid-loop, it is logged and the bytes still queued wait for the next
		/// call.
		/// </summary>
		public void Incoming_Handler(object sender, byte[] arr)
		{
			try
			{
				arr.ToList().ForEach(o => buffer.Enqueue(o));

				while (buffer.Count > 0)
				{
					Incomming_buffer[Receive_buffer_cyclic_index] = buffer.Dequeue();
					Receive_buffer_cyclic_index = ++Receive_buffer_cyclic_index % COM_INCOMING_BUFFER_BYTES_NUMBER_MAX;
					if (!Software_programmer_mode)
						Incoming_byte_auto_reset_event.Set();
					else
						Incoming_byte_software_programmer_auto_reset_event.Set();
				}
			}
			catch (Exception e)
			{
				Logger.Log.Error("Incoming problem - " + e.Message);
			}
		}

		/// <summary>
		/// Returns the current names at once; new ones arrive later through the discovery events.
		/// </summary>
		public List<string> Start_scan()
		{
			try
			{
				ble_api.Start();
			}
			catch (Exception ex)
			{
				DebugExceptionCategory.Bug(Logger.Log, "Ops!...", ex);
			}
			return Ports_name;
		}

		/// <summary>
		/// While connected, returns true only if the name matches the one already connected, and
		/// does not reconnect. Otherwise the list is sorted by rssi, descending, so -45 comes
		/// before -80 and the strongest device with that name is chosen. Exceptions are logged and
		/// give false.
		/// </summary>
		public override bool Connect(string robot_name)
		{
			try
			{
				bool ble_connected = false;
				if (ble_api.Connected)
				{
					return robot_name == current_robot_name;
				}
				current_robot_name = robot_name;

				// An empty name is stored as the current robot before this check, and an existing
				// connection returns true only for the name already connected.
				if (robot_name == "")
					return false;

				device_info_list = device_info_list.OrderBy(o => o.rssi).ToList();
				device_info_list.Reverse();
				if (device_info_list.Count == 0)
					return false;

				var Device = device_info_list.FirstOrDefault(PhoneDialOptions => PhoneDialOptions.name == robot_name);
				if (Device != null)
				{
					ConnectInfo connect_info = new ConnectInfo(Device);
					// Such an id is only logged here; the connect attempt still follows.
					if (Device.id.Contains("LE38"))
					{
						Logger.Log.InfoFormat("Ble {0} cannot be used because LE38 local driver {1} - (external BLE dongle needed)", connect_info, connect_info.Id);
					}
					ble_connected = ble_api.Connect(connect_info.Id);
					return ble_connected;
				}
				return false;
			}

			catch (Exception ex)
			{
				Logger.Log.DebugFormat("Problem to connect - {0}", ex.Message);
				return false;
			}

		}

		/// <summary>
		/// Unsubscribing stops the port list from being rebuilt. The 250 ms sleep runs only when a
		/// link was actually closed.
		/// </summary>
		public override void Disconnect()
		{
			ble_api.NeedConnect = false;
			ble_api.DeviceRemoved -= Ble_api_DeviceFound;
			ble_api.DeviceAdded -= Ble_api_DeviceFound;
			if (ble_api.Connected)
			{
				ble_api.Disconnect();
				Thread.Sleep(250);
			}
		}

		public void Terminate()
		{

			string msg_to_write = "$TERMINATE";
			byte[] bytesToWrite = System.Text.Encoding.ASCII.GetBytes(msg_to_write);
			Write(bytesToWrite, 0, bytesToWrite.Length);
		}

		/// <summary>
		/// Text is sent as its ASCII bytes, as Terminate does.
		/// </summary>
		public override bool Write(string packet_to_send)
		{
			byte[] bytesToWrite = System.Text.Encoding.ASCII.GetBytes(packet_to_send);
			return Write(bytesToWrite, 0, bytesToWrite.Length);
		}

		public override bool Write(int ID, int unit, int startAdress, int lenght, string dataToSend)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Skip and Take cut out the slice, so a count past the end just sends fewer bytes.
		/// </summary>
		public override bool Write(byte[] packet_to_send, int offset, int count)
		{
			try
			{
				return ble_api.Write(packet_to_send.Skip(offset).Take(count).ToArray());
			}
			catch (Exception ex)
			{
				Logger.Log.ErrorFormat("Packet with length {0} write error - {1}", packet_to_send.Length, ex.Message);
				return false;
			}
		}
		#region DFU as function
		/// <summary>
		/// Blocks until BleAPI's DFU start task completes.
		/// </summary>
		public bool Start_dfu()
		{
			return ble_api.Start_dfu().Result;
		}

		/// <summary>
		/// The task is not awaited, so this returns before the stop completes.
		/// </summary>
		public void Stop_dfu()
		{
			var task = ble_api.Stop_dfu();
		}
		#endregion
		public bool Check_if_ready_to_send()
		{
			if (ble_api.finish_write)
				return true;
			return true;
		}

		#endregion

		#region Private method
		/// <summary>
		/// Serves both DeviceAdded and DeviceRemoved. It refetches the whole discovered list, and
		/// the argument is only forwarded to Comm_DeviceAdded. Unlike Get_available_port_names, it
		/// publishes nothing when no usable name remains.
		/// </summary>
		private void Ble_api_DeviceFound(SortedDictionary<string, DeviceInfo> new_device_found)
		{
			Ports_name = new List<string>();
			device_info_list = ble_api.GetDiscovered();
			device_info_list = device_info_list.OrderBy(o => o.rssi).ToList();
			device_info_list.Reverse();
			Comm_DeviceAdded(new_device_found);
			foreach (var item in device_info_list)
			{
				if (item.name != null && !item.id.Contains("LE38"))
				{
					if (item.name.Count() > RT_BLE_NAME_SIZE)
						Ports_name.Add(item.name.Remove(0, 2));
					else
						Ports_name.Add(item.name);
				}
			}
			// Else Ports_name is empty

			if (Ports_name.Count == 0)
				return;
			Ports_name = Ports_name.Distinct().ToList();
			Ports_name.RemoveAll(cPort => string.IsNullOrEmpty(cPort));
			if (Ports_name == null || Ports_name.Count == 0)
				return;
			// The change set is attached only if it holds additions or removals.
			Manager.Publish(new ConnectionPortsChangeEvent(Ports_name.ToList().ToDictionary(x => x, x => ConnectionType.BLE), showContainer.HasChanges ? showContainer : null, device_info_list));

		}

		/// <summary>
		/// Same filtering as the discovery handler, but it also tags the change set as BLE and
		/// drops new entries whose id contains "LE38". With publish_event true, even an empty list
		/// is published.
		/// </summary>
		public override List<string> Get_available_port_names(bool publish_event = true)
		{
			try
			{
				Ports_name = new List<string>();
				device_info_list = ble_api.GetDiscovered();
				device_info_list = device_info_list.OrderBy(o => o.rssi).ToList();
				device_info_list.Reverse();
				Comm_DeviceAdded(device_info_list);
				showContainer.Source_of_changes = ConnectionType.BLE;
				showContainer.Clean_incorrect_id("LE38");
				foreach (var item in device_info_list)
				{
					if (item.name != null && !item.id.Contains("LE38"))
					{
						if (item.name.Count() > RT_BLE_NAME_SIZE)
							Ports_name.Add(item.name.Remove(0, 2));
						else
							Ports_name.Add(item.name);
					}
				}
				// Else Ports_name is empty

				Ports_name = Ports_name.Distinct().ToList();
				if (publish_event && Ports_name != null)
				{
					Manager.Publish(new ConnectionPortsChangeEvent(Ports_name.ToList().ToDictionary(x => x, x => ConnectionType.BLE),
						showContainer.HasChanges ? showContainer : null, device_info_list));
				}
			}
			catch (Exception ex)
			{
				DebugExceptionCategory.Bug(Logger.Log, "Bad!", ex);
			}
			return Ports_name;
		}
		#endregion

		#region Inherited method

		public override bool Open(int max_connection_retry = 5, bool send_user_message = false)
		{
			try
			{
				return true;
			}
			catch
			{
				return false;
			}
		}

		public override byte[] Read_all()
		{
			List<byte> arr = new List<byte>();

			arr.AddRange(buffer.ToArray());

			return buffer.ToArray();
		}

		public override byte Read_byte()
		{
			return buffer.Dequeue();
		}

		public override bool Is_buffer_empty()
		{
			return buffer.Count == 0;
		}

		public override void Discard_in_buffer()
		{
			buffer.Clear();
		}

		public override int Bytes_to_read()
		{
			return buffer.Count();
		}

		public override bool Is_open()
		{
			return Is_Connect();
		}

		public override bool Try_open()
		{
			return true;
		}

		public override String Get_port_name()
		{
			return current_robot_name;
		}

		public override bool Close()
		{
			return true;
		}

		/// <summary>
		/// Stored as BleAPI's maximum packet size, not as a baud rate.
		/// </summary>
		public override void Update_port_baudrate(int baudrate)
		{
			ble_api.max_size_packet = baudrate;
		}

		public async Task<bool> Start_rt_rx_programming()
		{
			try
			{
				bool sucsses = await ble_api.start_rt_rx_programming();
				return sucsses;
			}
			catch (Exception ex)
			{
				Logger.Log.Error("Start programming error - " + ex.Message);
			}
			return false;
		}

		public async Task<bool> Finish_rt_rx_programming()
		{
			try
			{
				bool sucsses = await ble_api.finish_rt_rx_programming();
				return sucsses;
			}
			catch (Exception ex)
			{
				Logger.Log.Error("Finish error - " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Unsupported combinations return false and keep the previous packet size; port_name is
		/// not used.
		/// </summary>
		public override bool Update_port_parameters(string port_name, DeviceType device_type, RobotType robot_type)
		{
			switch (device_type)
			{
				case DeviceType.Robot:
					switch (robot_type)
					{
						case RobotType.HORIZON:
						case RobotType.TERMINATOR:
						case RobotType.SAVO:
						case RobotType.TOKA:
						case RobotType.RK:
						case RobotType.RT:
						case RobotType.Ate:
							Update_port_baudrate(BLE_FOUR_PACKET_SIZE);
							break;
						case RobotType.OROCHI:
							Update_port_baudrate(BLE_FIVE_PACKET_SIZE);
							break;
						default:
							return false; //not supported
					}
					break;
				case DeviceType.CHARGER:
				case DeviceType.BODY:
				case DeviceType.Ate:
					Update_port_baudrate(BLE_FOUR_PACKET_SIZE);
					break;
				default:
					return false; //not supported
			}
			return true;
		}

        public void SetKeepBLEParing(bool enable)
        {
            ble_api.SetKeepBLEParing(enable);
        }

        #endregion
    }
}
