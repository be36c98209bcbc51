/*
 * Drives a U1232A multimeter over a USB serial port using text commands. Each public command
 * resets its AutoResetEvent, writes the command, and waits up to max_waiting_time ms for
 * IncomingHandler to parse the reply line and set that event. RobotPreparePacketToSend records the
 * command in CurrentMessageType, and the handler uses it to pick a parser, so only one request can
 * be outstanding at a time.
 */
using Infra;
using Infra.Multimeter;
using RJCP.IO.Ports;
using System;
using System.Globalization;


namespace Server
{
	public class MultimeterU1232A : DeviceTypeAPI
	{
		#region Const/Enums

		private const int RESPONSE_TIMOUT = 100; //mS
		private enum APIMessages
		{
			GetIdentity,
			Read,
			Reset,
			CheckBattery
		}

		#endregion Const/Enums

		#region Vars

		private MultimeterResponse MultimeterResponse;
		private APIMessages CurrentMessageType;

		#endregion Vars

		#region Constructor

		/// <summary>
		/// Only USB is configured: 9600 baud, 8 data bits, no parity, no write timeout. Any other
		/// type is logged and leaves Communication_device unassigned.
		/// </summary>
		public MultimeterU1232A(ConnectionType connection_type, string com_port) : base(connection_type, DeviceType.MultimeterU1232A, RobotType.None)
		{
			MultimeterResponse = new MultimeterResponse();
			if (connection_type == ConnectionType.USB)
			{
				Usb usb = new Usb();
				usb.SerialPortStream.DataReceived += IncomingHandler;
				usb.SerialPortStream.PortName = com_port;
				usb.SerialPortStream.BaudRate = 9600;
				usb.SerialPortStream.DataBits = 8;
				usb.SerialPortStream.Parity = RJCP.IO.Ports.Parity.None;
				usb.SerialPortStream.WriteTimeout = -1;

				Communication_device = usb;
			}
			else
			{
				Logger.Log.Warn($"{connection_type} not supported.");
			}

		}

		#endregion

		#region Methods

		private string RobotPreparePacketToSend(APIMessages messages)
		{
			string packet_string = "";
			switch (messages)
			{
				case APIMessages.GetIdentity:
					packet_string = "*IDN?";
					break;
				case APIMessages.Read:
					packet_string = "READ?";
					break;
				case APIMessages.Reset:
					packet_string = "*RST";
					break;
				case APIMessages.CheckBattery:
					packet_string = "STAT?";
					break;
				default:
					break;
			}
			CurrentMessageType = messages;
			return packet_string;
		}

		public override void Outgoing_communication_handler()
		{ }
		public override void Incoming_communication_handler()
		{ }
		public override void IncomingCommunicationHandler(byte[] message)
		{ }
		/// <summary>
		/// Reads one line per DataReceived event. Lines starting with "*" are dropped as
		/// acknowledgements. For Read and Reset the event is set only if the line parses as a
		/// number, so a bad reply makes the caller time out. For CheckBattery it is set whatever
		/// the parse gives.
		/// </summary>
		private void IncomingHandler(object sender, SerialDataReceivedEventArgs eventArgs)
		{
			SerialPortStream serial_port = sender as SerialPortStream;

			string incommingPacket = serial_port.ReadLine();

			if (incommingPacket.StartsWith("*"))
			{
				//ACK!
				return;
			}
			switch (CurrentMessageType)
			{
				case APIMessages.GetIdentity:
					if (AnalyzeGetIdentity(incommingPacket))
						MultimeterResponse.GetIdentity.AutoResetEvent.Set();
					break;
				case APIMessages.Read:
					if (AnalyzeReadValue(incommingPacket))
						MultimeterResponse.ReadValues.AutoResetEvent.Set();
					break;

				case APIMessages.Reset:
					{
						if (AnalyzeReset(incommingPacket))
							MultimeterResponse.Reset.AutoResetEvent.Set();
						break;
					}
				case APIMessages.CheckBattery:

					AnalyzeBattery(incommingPacket);
					MultimeterResponse.BatteryOk.AutoResetEvent.Set();
					break;
				default:
					break;
			}
		}

		#region Edit

		private bool AnalyzeGetIdentity(string incommingPacket)
		{
			MultimeterResponse.GetIdentity.Value = incommingPacket;
			return true;
		}
		private bool AnalyzeReadValue(string incommingPacket)
		{
			// The invariant culture parses "1.5" with a dot on any system locale, and because
			// thousands separators are allowed, "1,234.5" reads as 1234.5.
			return Double.TryParse(incommingPacket, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out MultimeterResponse.ReadValues.Value);

		}

		private bool AnalyzeReset(string incommingPacket)
		{
			return Double.TryParse(incommingPacket, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out MultimeterResponse.Reset.Value);
		}

		private bool AnalyzeBattery(string incommingPacket)
		{
			// Only the BatteryOk flag of the parsed status is kept.
			U1232aStatParcer statResult = new U1232aStatParcer(incommingPacket);
			MultimeterResponse.BatteryOk.Value = statResult.BatteryOk;

			return statResult.BatteryOk;
		}
		#endregion

		/// <summary>
		/// True when a non-empty identity reply arrives within 100 ms.
		/// </summary>
		internal bool TestConnection()
		{
			return !string.Equals(GetIdentity(true, RESPONSE_TIMOUT), string.Empty);
		}

		/// <summary>
		/// Returns "" when waiting is off or no reply arrives in time.
		/// </summary>
		public string GetIdentity(bool wait_for_ack = true, int max_waiting_time = 100)
		{
			// The event is reset before the command is written, so a very fast reply is not cleared.
			MultimeterResponse.GetIdentity.AutoResetEvent.Reset();
			Communication_device.Write(RobotPreparePacketToSend(APIMessages.GetIdentity));
			if (wait_for_ack)
			{
				if (MultimeterResponse.GetIdentity.AutoResetEvent.WaitOne(max_waiting_time))
					return MultimeterResponse.GetIdentity.Value;
			}
			return "";
		}

		/// <summary>
		/// Returns -1 when waiting is off or no valid reading arrives within the wait; Reset does
		/// the same.
		/// </summary>
		public double ReadValue(bool wait_for_ack = true, int max_waiting_time = 100)
		{

			MultimeterResponse.ReadValues.AutoResetEvent.Reset();
			Communication_device.Write(RobotPreparePacketToSend(APIMessages.Read));
			if (wait_for_ack)
			{
				if (MultimeterResponse.ReadValues.AutoResetEvent.WaitOne(max_waiting_time))
					return MultimeterResponse.ReadValues.Value;
			}
			return -1;
		}
		public double Reset(bool wait_for_ack = true, int max_waiting_time = 100)
		{
			MultimeterResponse.Reset.AutoResetEvent.Reset();
			Communication_device.Write(RobotPreparePacketToSend(APIMessages.Reset));
			if (wait_for_ack)
			{
				if (MultimeterResponse.Reset.AutoResetEvent.WaitOne(max_waiting_time))
					return MultimeterResponse.Reset.Value;
			}
			return -1;
		}

		/// <summary>
		/// false covers a timeout, waiting turned off, and a battery reported as not OK alike.
		/// </summary>
		public bool CheckBattery(bool wait_for_ack = true, int max_waiting_time = 100)
		{
			MultimeterResponse.BatteryOk.AutoResetEvent.Reset();
			Communication_device.Write(RobotPreparePacketToSend(APIMessages.CheckBattery));
			if (wait_for_ack)
			{

				if (MultimeterResponse.BatteryOk.AutoResetEvent.WaitOne(max_waiting_time))
					return MultimeterResponse.BatteryOk.Value;
			}
			return false;
		}

		#endregion
	}
}
