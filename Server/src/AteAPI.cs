/*
 * Drives an automated test fixture (ATE) over a selectable link, using binary packets built by the
 * RobotAPI base class. Outgoing calls either start a BIT (built-in test) or send a Miscellaneous
 * sub-command; the sub-commands configure gardens, LEDs, ports, pistons and relays. Most senders
 * pass a payload to RobotSendMiscellaneous and return its result. The drive, safety-sensor and BIT
 * senders instead call RobotPacketSend themselves and then wait on a RobotResponse event. Replies
 * come back through the Analyze* overrides, which parse fixed byte offsets into the RobotResponse
 * tables that the constructor pre-sizes. BIT replies are written into Current_bit, which
 * RobotSendBIT must have set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Infra;

namespace Server
{
    public class AteAPI : RobotAPI
    {
        #region Enums

        public enum BitType
        {
            Check_ds_leds = 0x18,
        }

        /// <summary>
        /// Names accepted by the string overload of RobotSendBIT. Enum.Parse turns a name into its
        /// number, which is matched against Bitid in DataStore.BITList.
        /// </summary>
        public enum BitNormalType
        {
            none = 0x00,
            calibrate_wire = 0x01,
            calibrate_lift = 0x02,
            calibrate_bumper = 0x03,
            calibrate_battery_volt = 0x04,
            calibrate_tilt = 0x05,
            test_drive = 0x06,
            test_mow = 0x07,
            test_bumper = 0x08,
            test_tilt = 0x09,
            test_lift = 0x0A,
            test_cover_closed = 0x0B,
            test_wire = 0x0C,
            test_general = 0x0D,
            test_button = 0x0E,
            test_battery = 0x0F,
            test_gsm_email = 0x10,
            test_ui = 0x11,
            test_gsm_http = 0x12,
            test_bluetooth = 0x13,
            gsm_activate = 0x14,
            test_wire_analyzer = 0x15,
            test_charge = 0x16,
            calibrate_drive = 0x17,
            calibrate_mow = 0x18,
            check_ds_leds = 0x19,
        }

        public enum GardenState
        {
            close = 0x00,
            open = 0x01,
        }

        /// <summary>
        /// Message identifiers given to RobotPreparePacketToSend. For an int-backed enum,
        /// GetHashCode returns the underlying value, so ApiMessageId.Bit.GetHashCode() yields 3.
        /// </summary>
        public enum ApiMessageId
        { 
            A2d = 0x01,
            Bit = 0x03,
            Acknowledge = 0x04,
            Robot_configuration = 0x0F,
            Miscellaneous = 0x16,
            drive_motor = 0x18,
            safty_event = 0x24,
            safty_sensor_on_off = 0x25,
        }

        /// <summary>
        /// Positions in the A2D list and in Analog_data_dictionary. Indices between the defined
        /// values (1 and 2) are kept as unnamed slots.
        /// </summary>
        public enum A2dIndex
        { 
            Mainboard_version = 0x00,
            Garden_current = 0x03,
        }

        /// <summary>
        /// Slot numbers within RobotResponse.Miscellaneous.Types[Get_ate_parameters].Values, filled
        /// by AnalyzeIncomingMiscellaneousMessage from a Get_ate_parameters reply.
        /// </summary>
        public enum AteParametersIndex
        {
            Garden_a_state = 0x00,
            Garden_b_state = 0x01,
            last_garden = 0x02,
            Mainboard_version = 0x03,
            Garden_current = 0x04,
        }

        /// <summary>
        /// Switch_pneumatic_pistons maps each member to the address byte it sends. The Description
        /// attributes give display labels for three of them.
        /// </summary>
        public enum PneumaticPistons
        {
            Pneumatic_pistons_1 = 0x01,
            Pneumatic_pistons_2 = 0x02,
            Pneumatic_pistons_3 = 0x03,
            [Description("BS Select")]
            Pneumatic_pistons_4 = 0x04,
            [Description("Lift")]
            Pneumatic_pistons_5 = 0x05,
            [Description("Charge")]
            Pneumatic_pistons_6 = 0x06,
        }

        public enum OutputRealys
        {
            Relay_5v_1a = 0x01,
            Relay_5v_2a = 0x02,
            Relay_3_3v_1a = 0x03,
            Relay_3_3v_2a = 0x04,
        }

        public enum HighAmperRelays
        {
            Relay_1 = 0x01,
            Relay_2 = 0x02,
            Relay_3 = 0x03,
            Relay_4 = 0x04,
            Relay_5 = 0x05,
            Relay_6 = 0x06,
        }

        /// <summary>
        /// Each member is a single bit, so members can be OR-ed into the bitmap given to Open_leds.
        /// For example, Led_2 | Led_5 gives 0x09.
        /// </summary>
        public enum AteLeds
        { 
            Led_2 = 0x01,
            Led_3 = 0x02,
            Led_4 = 0x04,
            Led_5 = 0x08,
        }
        
        /// <summary>
        /// Sent as the second payload byte of Switch_high_amper_relay. Toggle also appends a toggle
        /// count and a frequency byte.
        /// </summary>
        public enum HighAmperStates
        {
            Close = 0x00,
            Open = 0x01,
            Toggle = 0x02,
        }

        /// <summary>
        /// Sub-command code of a Miscellaneous message. It also indexes
        /// RobotResponse.Miscellaneous.Types directly, because the constructor builds that list
        /// from 0 up to the largest code here (0x54, so 85 entries).
        /// </summary>
        public enum MiscellaneousType
        {
            Set_configuration_port_input_output = 0x48,
            Set_port_enable_disable = 0x49,
            Ate_config_garden = 0x4A,
            Close_all_garden = 0x4B,
            Open_leds = 0x4C,
            Get_ate_parameters = 0x4D,
            Switch_garden_type = 0x4E,
            Inverse_garden = 0x4F,
            Switch_garden_length = 0x50,
            Switch_wire_thickness = 0x51,
            Switch_pneumatic_pistons = 0x52,
            Switch_high_amper_relay = 0x53,
            Switch_output_relay = 0x54,
        }

        public enum MotorDirection
        {
            Forward = 0x01,
            Backwards = 0x02,
        };
        #endregion

        public static List<GlobalVariables.ApiMessageCommandType> ApiMessages;

        /// <summary>
        /// Size of A2d_parameters. AnalyzeIncomingA2DMessage writes one entry for each value count
        /// given in an A2D reply.
        /// </summary>
        private const int MAX_A2D_PARAMETERS = 14;
        public int[] A2d_parameters;

        /// <summary>
        /// Runs the base setup with DeviceType.Ate and the default robot type, then pre-sizes every
        /// response table so that incoming handlers can index them by code. It ends by starting the
        /// receive thread, so the tables exist before any reply is parsed.
        /// </summary>
        public AteAPI(ConnectionType connection_type = ConnectionType.Serial_port, string com_port = null)
            : base(connection_type, DeviceType.Ate, default(RobotType), com_port)
        {
            A2d_parameters = new int[MAX_A2D_PARAMETERS];
            RobotResponse = new Infra.RobotObjects.RobotResponse();
            RobotResponse.A2D.Values = new List<Infra.General_Classes.IDNameValue>();
            GlobalVariables.Analog_data_dictionary = new Dictionary<string, int>();
            // Builds A2D.Values from 0 to the largest A2dIndex (3), giving 4 entries. Defined
            // indices get their enum name and an entry in the name-to-index dictionary, e.g.
            // "Garden_current" maps to 3. Gaps get an empty name. The shared dictionary is
            // replaced on every construction.
            for (int i = 0; i <= Enum.GetValues(typeof(A2dIndex)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(A2dIndex), i))
                {
                    RobotResponse.A2D.Values.Add(new Infra.General_Classes.IDNameValue(i, ((A2dIndex)i).ToString()));
                    GlobalVariables.Analog_data_dictionary.Add(((A2dIndex)i).ToString(), i);
                }
                else
                {
                    RobotResponse.A2D.Values.Add(new Infra.General_Classes.IDNameValue(i, ""));
                }
            }
            RobotResponse.Miscellaneous.Types = new List<Infra.RobotObjects.RobotResponse.MiscellaneousResponse.MiscellaneousParameter>();

            // Adds one MiscellaneousParameter for each number up to the highest MiscellaneousType,
            // not just for defined codes. This keeps list position equal to the Type code.
            for (int i = 0; i <= Enum.GetValues(typeof(MiscellaneousType)).Cast<int>().Max(); i++)
            {
                RobotResponse.Miscellaneous.Types.Add(new Infra.RobotObjects.RobotResponse.MiscellaneousResponse.MiscellaneousParameter(100));
                RobotResponse.Miscellaneous.Types.Last().Type = i;
            }

            RobotResponse.SpecialInformation.Types = new List<Infra.RobotObjects.RobotResponse.SpecialInformationResponse.SpecialInformationParameter>();

            // SpecialInformation gets 100 preallocated entries, each constructed with 100.
            for (int i = 0; i < 100; i++)
            {
                RobotResponse.SpecialInformation.Types.Add(new Infra.RobotObjects.RobotResponse.SpecialInformationResponse.SpecialInformationParameter(100));
            }

            RobotResponse.RobotConfiguration.Values = new List<Infra.General_Classes.IDNameValue>();
            // Same positional scheme as A2D: one entry per number up to the largest
            // RobotConfigurationParameters value, with empty names for undefined numbers.
            for (int i = 0; i <= Enum.GetValues(typeof(RobotConfigurationParameters)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(RobotConfigurationParameters), i))
                {
                    RobotResponse.RobotConfiguration.Values.Add(new Infra.General_Classes.IDNameValue(i, ((RobotConfigurationParameters)i).ToString()));
                }
                else
                {
                    RobotResponse.RobotConfiguration.Values.Add(new Infra.General_Classes.IDNameValue(i, ""));
                }
            }

            // IsBackground lets the process exit without waiting for this reader. The thread runs
            // Incoming_communication_handler for the lifetime of the object.
            incoming_communication_buffer_handler_thread = new Thread(Incoming_communication_handler) {IsBackground = true, Name = "Robo In"};
            incoming_communication_buffer_handler_thread.Start();
        }

        /// <summary>
        /// Disconnects any current device before replacing it, and records the new type in
        /// ConnectInfo. Serial and USB open a port only when com_port is given. BLE treats com_port
        /// as the name and target to connect to. An HTTP client is created without opening
        /// anything.
        /// </summary>
        public override void Set_Connection_Type(ConnectionType connection_type, string com_port = null)
        {
            if (Communication_device != null)
                Communication_device.Disconnect();
            Logger.Log.Info(string.Format("Connection to - {0}.{1} set!", connection_type, com_port));
            ConnectInfo.Connection_type = connection_type;

            switch (connection_type)
            {
                case ConnectionType.Serial_port:
                    Communication_device = new ComPort(Incoming_auto_reset_event);
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                        Communication_device.Try_open();
                    }
                    break;
                case ConnectionType.BLE:
                    Communication_device = new BLE(Incoming_auto_reset_event);
                    ConnectInfo.Name = com_port;
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                        bool mac_res = Communication_device.Connect(com_port);
                    }
                    break;
                case ConnectionType.USB:
                    // The USB device takes the IncomingCommunicationHandler callback. The serial,
                    // BLE and HTTP devices are given the Incoming_auto_reset_event instead.
                    Communication_device = new Usb(this.IncomingCommunicationHandler);
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                        Communication_device.Try_open();
                    }
                    break;
                case ConnectionType.Http_client:
                    Communication_device = new HttpClientDevice(Incoming_auto_reset_event);
                    break;
                default:
                    break;
            }
            Communication_device.ConnectionType = connection_type;
        }

        public override void BitClear()
        {
            // Dropping Current_bit means a later BIT reply has no test to fill until RobotSendBIT
            // sets one again.
            Current_bit = null;
        }

        /// <summary>
        /// Send Bit order to the Robot.
        /// Params_to_change: the index is the position of the parameter in the "Input_parameters", the value is the actual value
        /// </summary>
        /// <param name="bit_type"></param>
        /// <param name="bit_name"></param>
        /// <param name="params_to_change"></param>
        /// <param name="wait_for_ack"></param>
        /// <returns></returns>
        public override bool RobotSendBIT(byte bit_type, string bit_name, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            // Converts the BITNormalType name into its number and delegates to the int overload.
            // For example, "test_mow" becomes 7. Enum.Parse throws ArgumentException for a name
            // that is not in the enum.
            return RobotSendBIT(bit_type, (int)Enum.Parse(typeof(BitNormalType), bit_name), params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }

        /// <summary>
        /// For bit_type 0x01, builds the payload [type, bit number, parameter count, then two bytes
        /// per input parameter]. Otherwise it sends only [0x01, bit number]. Either way,
        /// Current_bit is set to the matching ATE BIT so that AnalyzeIncomingBITMessage can fill it
        /// in. Returns false only when an acknowledge is awaited and max_waiting_time expires.
        /// </summary>
        public override bool RobotSendBIT(byte bit_type, int bit_id, Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        { 
            List<byte> data = new List<byte>();
            byte[] temp1;
            byte[] temp2;
            if (bit_type == 0x01)
            {
                Current_bit = DataStore.BITList.Find(bit => bit.Robot == RobotType.Ate && bit.Bitid == bit_id); 
                // Clears results left over from the previous run before new overrides are stored
                // on the same BIT object.
                Current_bit.Clear();
                data.Add(bit_type);
                data.Add((byte)Current_bit.Bitnumber);
                if(params_to_change != null)
                    Current_bit.Params_to_change = params_to_change;

                if (Current_bit.Actual_input_parameters.Count > 0)
                {
                    // The count and each value are narrowed to byte and short, so values outside
                    // those ranges are truncated when sent.
                    data.Add((byte)Current_bit.Actual_input_parameters.Count);
                    foreach (var param in Current_bit.Actual_input_parameters)
                    {
                        temp1 = GlobalFunctions.Convert_short_value_to_byte_array((short)param.Value);
                        data.Add(temp1[0]);
                        data.Add(temp1[1]);
                    }
                    if (params_to_change != null)
                    {
                        // Overrides are written in place after the defaults. Parameter k occupies
                        // data[3 + 2k] and data[4 + 2k]. For example, with two inputs {10, 20} and
                        // overrides {1: 30}, bytes 5 and 6 (the bytes of 20) are replaced by the
                        // bytes of 30. A key at or beyond the parameter count indexes past the
                        // list and throws.
                        foreach (KeyValuePair<int, int> kvp in Current_bit.Params_to_change)
                        {
                            temp2 = GlobalFunctions.Convert_short_value_to_byte_array((short)kvp.Value);
                            data[(kvp.Key * 2) + 3] = temp2[0];
                            data[(kvp.Key * 2) + 4] = temp2[1];
                        }
                    }
                }
                else
                {
                    data.Add((byte)0);
                }
            }
            else
            {
                // Here the BIT is looked up but not cleared, and no parameter block is sent.
                Current_bit = DataStore.BITList.Find(bit => bit.Robot == RobotType.Ate && bit.Bitid == bit_id); 
                data.Add(0x01);
                data.Add((byte)Current_bit.Bitnumber);
            }


            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.Bit.GetHashCode(), 0x50, 0x50, data), 5);
            // With wait_for_ack false, the method returns true as soon as the packet has been
            // handed to RobotPacketSend. When waiting, the acknowledge event is reset after the
            // send and then awaited.
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;//Timeout
            }
            return true;
        }

        /// <summary>
        /// Sends one Ate_config_garden payload of four bytes: garden type, garden length, wire
        /// thickness, and open as 1 or 0.
        /// </summary>
        public bool Ate_config_garden(ATEGardenType garden_type, ATEGardenLength garden_length, ATEWireThickness wire_thicknes = ATEWireThickness.non_standard, bool open = true, bool wait_for_ack = true, int max_waiting_time = 2000)
        {
			List<byte> data = new List<byte>();
            data.Add((byte)garden_type);
            data.Add((byte)garden_length);
			data.Add((byte)wire_thicknes);
            data.Add(Convert.ToByte(open));

			// With wait_for_ack false the packet is sent without waiting for the acknowledge.
			if (wait_for_ack)
				return RobotSendMiscellaneous((int)MiscellaneousType.Ate_config_garden, data, true, max_waiting_time); 
			else
				return RobotSendMiscellaneous((int)MiscellaneousType.Ate_config_garden, data, false, max_waiting_time); 
        }

        /// <summary>
        /// Sends a single thickness byte as Switch_wire_thickness and waits up to 2000 ms for the
        /// acknowledge.
        /// </summary>
        public bool Ate_config_wire(ATEWireThickness wire_thicknes)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)wire_thicknes);
            if (RobotSendMiscellaneous((int)MiscellaneousType.Switch_wire_thickness, data, true, 2000))
                return true;
            else
                return false;
        }

        /// <summary>
        /// This overload sends Switch_garden_length with a one-byte length and waits up to 2000 ms.
        /// </summary>
        public bool Ate_config_garden(ATEGardenLength garden_length)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)garden_length);
            if (RobotSendMiscellaneous((int)MiscellaneousType.Switch_garden_length, data, true, 2000))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Sends the same Switch_garden_type command as Switch_garden_type, but waits 2000 ms
        /// instead of 500.
        /// </summary>
        public bool Ate_config_garden_type(ATEGardenType garden_type)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)garden_type);
            if (RobotSendMiscellaneous((int)MiscellaneousType.Switch_garden_type, data, true, 2000))
                return true;
            else
                return false;
        }

		/// <summary>
		/// Sends the request with no payload. The reply is parsed by
		/// AnalyzeIncomingMiscellaneousMessage into Types[Get_ate_parameters].Values, at the slots
		/// given by AteParametersIndex.
		/// </summary>
		public bool Get_ate_parameters()
        {			
          
            if (RobotSendMiscellaneous((int)MiscellaneousType.Get_ate_parameters, null, true, 2000))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends an empty payload and allows only 500 ms for the acknowledge.
        /// </summary>
        public bool Close_all_gardens()
        {
            List<byte> data = new List<byte>();
            if (RobotSendMiscellaneous((int)MiscellaneousType.Close_all_garden, data, true, 500))
                return true;
            else
                return false;
        }

        public bool Switch_garden_type(ATEGardenType garden_type)
        {
            List<byte> data = new List<byte> { Convert.ToByte(garden_type) };
            if (RobotSendMiscellaneous((int)MiscellaneousType.Switch_garden_type, data, true, 500))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends the low 16 bits of bitmap, high byte first, followed by the open flag. On a
        /// little-endian host, bitmap 0x0C (Led_4 | Led_5) becomes {0x00, 0x0C, open}. Waits up to
        /// 5000 ms.
        /// </summary>
        public bool Open_leds(int bitmap, bool open)
        { 
			Byte [] b_arr = BitConverter.GetBytes(bitmap);
			List<byte> data = new List<byte> { b_arr[1], b_arr[0], Convert.ToByte(open) };
            if (RobotSendMiscellaneous((int)MiscellaneousType.Open_leds, data, true, 5000))
                return true;
            else
                return false;
        }

        public override bool RobotSendDriveMotorsEnable(byte left_direction, byte right_direction, byte left_pwm, byte right_pwm, bool stop_button_respond, bool wait_for_ack = true, int max_waiting_time = 500)
        {
            // The payload order is left direction, left PWM, right direction, right PWM.
            // stop_button_respond is not placed in the packet.
            List<byte> data = new List<byte> { left_direction, left_pwm, right_direction, right_pwm};
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.drive_motor.GetHashCode(), null, null, data), 5);
            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;//Timeout
            }
            return true;
        }

        /// <summary>
        /// Payload is a port count followed by four bytes per port: {0x01, port, 0x00, flag}. For
        /// example, ports {5, 7} with open true become {2, 1, 5, 0, 1, 1, 7, 0, 1}.
        /// </summary>
        private bool Open_close_ports(List<byte> ports, bool open)
        { 
            List<byte> data = new List<byte>();
            data.Add((byte)ports.Count);
            for (byte i = 0; i < ports.Count; i++)
            {
                data.Add((byte)0x01);
                data.Add(ports.ElementAt(i));
                data.Add((byte)0x00);
                data.Add(Convert.ToByte(open));
            }
            if (RobotSendMiscellaneous((int)MiscellaneousType.Set_port_enable_disable, data, true, 500))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same four-bytes-per-port layout as Open_close_ports, with the flag taken from input.
        /// Sent as Set_configuration_port_input_output.
        /// </summary>
        private bool Configuration_input_output_ports(List<byte> ports, bool input)
        {
            List<byte> data = new List<byte>();
            data.Add((byte)ports.Count);
            for (byte i= 0; i < ports.Count; i++)
            {
                data.Add((byte)0x01);
                data.Add(ports.ElementAt(i));
                data.Add((byte)0x00);
                data.Add(Convert.ToByte(input));
            }
            if (RobotSendMiscellaneous((int)MiscellaneousType.Set_configuration_port_input_output, data, true, 500))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Sends Inverse_garden with one byte, 1 for open and 0 for closed.
        /// </summary>
        public bool capsize_garden(bool open, bool wait_for_ack = true, int max_waiting_time = 500)
        {
            List<byte> data = new List<byte> { Convert.ToByte(open) };
            // With wait_for_ack false the packet is sent without waiting for the acknowledge.
            if (wait_for_ack)
                return RobotSendMiscellaneous((int)MiscellaneousType.Inverse_garden, data, true, max_waiting_time); 
            else
                return RobotSendMiscellaneous((int)MiscellaneousType.Inverse_garden, data, false, max_waiting_time); 
        }

        /// <summary>
        /// Fills Current_bit from a BIT reply and hands it to Manager.Test_result_handler. It reads
        /// a 16-bit error ID at offset 10, and the test passes only when that ID is 0. Output
        /// parameters are read as signed 16-bit values starting at offset 6, two bytes apiece.
        /// Requires Current_bit set by RobotSendBIT, and returns early when no BIT list is loaded.
        /// </summary>
        public override void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            if (DataStore.BITList == null)
                return;

            int bit_number = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);

            Current_bit.RecivedErrorID = (UInt64)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);

            Current_bit.TestPassed = (Current_bit.RecivedErrorID == 0);

            if (Current_bit.OutputParametersList != null)
            {
                // A parse failure on a short packet is swallowed, so outputs read before the
                // failure keep their values and the result is still reported.
                try
                {
                    for (int k = 0; k < Current_bit.OutputParametersList.Count; k++)
                    {
                        if (k == Current_bit.OutputParametersList.Count)
                        {
                            break;
                        }
                        Current_bit.OutputParametersList[k].Value = (int)(GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6 + (k * 2))));
                    }
                }
                catch
                {
                }
            }

            Manager.Test_result_handler(Current_bit);
        }

		/// <summary>
		/// Maps the piston to its address byte and sends {address, open}. A value outside the enum
		/// leaves address 0. wait_for_ack and max_waiting_time are passed straight to
		/// RobotSendMiscellaneous.
		/// </summary>
		public bool Switch_pneumatic_pistons(PneumaticPistons pneumatic_piston, bool open, bool wait_for_ack = true, int max_waiting_time = 2000)
		{
			byte address = 0;
			switch(pneumatic_piston)
            {
				case PneumaticPistons.Pneumatic_pistons_1:
					address = 0x39;
				break;
                case PneumaticPistons.Pneumatic_pistons_2:
                    address = 0x3A;
                    break;
                case PneumaticPistons.Pneumatic_pistons_3:
                    address = 0x3B;
                    break;
                case PneumaticPistons.Pneumatic_pistons_4:
                    address = 0x3C;
                    break;
                case PneumaticPistons.Pneumatic_pistons_5:
                    address = 0x3D;
                    break;
                case PneumaticPistons.Pneumatic_pistons_6:
                    address = 0x3E;
                    break;
            }

			List<byte> data = new List<byte> {Convert.ToByte(address), Convert.ToByte(open)};
			return RobotSendMiscellaneous((int)MiscellaneousType.Switch_pneumatic_pistons, data, wait_for_ack, max_waiting_time);
		}

		/// <summary>
		/// Sends {address, state}. For Toggle, it also appends the toggle count (default 0) and
		/// frequency (default 4). For example, Relay_2 with Toggle and no extras sends {0x5B, 0x02,
		/// 0, 4}.
		/// </summary>
		public bool Switch_high_amper_relays(HighAmperRelays high_amper_relay, HighAmperStates state, bool wait_for_ack = true, int max_waiting_time = 500, byte? num_of_toggle = null, byte? toggle_frequency = null)
		{
			byte address = 0;
			switch(high_amper_relay)
            {
				case HighAmperRelays.Relay_1:
					address = 0x56;
				break;
                case HighAmperRelays.Relay_2:
                    address = 0x5B;
                    break;
                case HighAmperRelays.Relay_3:
                    address = 0x5C;
                    break;
                case HighAmperRelays.Relay_4:
                    address = 0x50;
                    break;
                case HighAmperRelays.Relay_5:
                    address = 0x22;
                    break;
                case HighAmperRelays.Relay_6:
                    address = 0x1D;
                    break;
            }

			List<byte> data = new List<byte> {Convert.ToByte(address), Convert.ToByte(state) };
            if (state == HighAmperStates.Toggle)
            {
                if(num_of_toggle == null)	num_of_toggle = 0;
                if (toggle_frequency == null ) toggle_frequency = 4;
                data.Add(num_of_toggle.Value);
                data.Add(toggle_frequency.Value);
            }
            return RobotSendMiscellaneous((int)MiscellaneousType.Switch_high_amper_relay, data, wait_for_ack, max_waiting_time);
		}

		/// <summary>
		/// This overload drives the output relays. It sends Switch_output_relay as {address, open}
		/// and waits up to 500 ms. An unknown relay sends address 0.
		/// </summary>
		public bool Switch_high_amper_relays(OutputRealys output_relay, bool open)
		{
			byte address = 0;
			switch(output_relay)
            {
				case OutputRealys.Relay_5v_1a:
					address = 0x53;
				break;
                case OutputRealys.Relay_5v_2a:
                    address = 0x54;
                    break;
                case OutputRealys.Relay_3_3v_1a:
                    address = 0x58;
                    break;
                case OutputRealys.Relay_3_3v_2a:
                    address = 0x5A;
                    break;
            }
			List<byte> data = new List<byte> {Convert.ToByte(address), Convert.ToByte(open)};
            if (RobotSendMiscellaneous((int)MiscellaneousType.Switch_output_relay, data, true, 500))
                return true;
            else
                return false; 
		}

        /// <summary>
        /// Sends the on or off byte as its own message ID. It waits on the Miscellaneous event
        /// rather than the Acknowledge event, and returns false on timeout.
        /// </summary>
        public bool SaftySensorOnOff(bool on, bool wait_for_ack = true, int max_waiting_time = 300)
        {
            List<byte> data = new List<byte> { (byte)(on ? 1 : 0) };
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.safty_sensor_on_off.GetHashCode(), null, null, data), 5);
            if (wait_for_ack)
            {
                RobotResponse.Miscellaneous.AutoResetEvent.Reset();
                if (!RobotResponse.Miscellaneous.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;//Timeout
            }
            return true;
        }

        /// <summary>
        /// Reads the sub-command code as a 16-bit value at offset 6. Only Get_ate_parameters
        /// carries data. The other codes are consumed without storing anything.
        /// </summary>
        public override void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int misc_type = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            MiscellaneousType type = (MiscellaneousType)misc_type;
            switch (type)
            {
                case MiscellaneousType.Set_configuration_port_input_output:
                case MiscellaneousType.Set_port_enable_disable:
                case MiscellaneousType.Close_all_garden:
                case MiscellaneousType.Open_leds:
                case MiscellaneousType.Switch_garden_type:
                case MiscellaneousType.Inverse_garden:
                case MiscellaneousType.Switch_garden_length:
                case MiscellaneousType.Switch_wire_thickness:
                    break;
                case MiscellaneousType.Get_ate_parameters:
                    // Reply layout: bytes 8, 9 and 10 are single-byte garden A state, garden B
                    // state and last garden. Bytes 11–12 hold the mainboard version and bytes
                    // 13–14 the garden current, both as 16-bit values.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[(int)AteParametersIndex.Garden_a_state] = (int)incoming_packet[8];
					RobotResponse.Miscellaneous.Types[misc_type].Values[(int)AteParametersIndex.Garden_b_state] = (int)incoming_packet[9];
					RobotResponse.Miscellaneous.Types[misc_type].Values[(int)AteParametersIndex.last_garden] = (int)incoming_packet[10];
					RobotResponse.Miscellaneous.Types[misc_type].Values[(int)AteParametersIndex.Mainboard_version] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11);
					RobotResponse.Miscellaneous.Types[misc_type].Values[(int)AteParametersIndex.Garden_current] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Byte 6 gives the count of values that follow, as 16-bit values from offset 7. Each value
        /// is stored both in A2D.Values[i] and in A2d_parameters[i]. Names come from A2dIndex, with
        /// an empty name for indices it does not define.
        /// </summary>
        public override void AnalyzeIncomingA2DMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int len = incoming_packet[6];
            for (int i = 0; i < len; i++) //cell 6 is the number of sub messages
            {
                RobotResponse.A2D.Values[i].Value = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 7 + (i * 2));
                RobotResponse.A2D.Values[i].Name = Enum.GetName(typeof(A2dIndex), i) ?? "";
                A2d_parameters[i] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 7 + (i * 2));
            }
        }

        /// <summary>
        /// Bytes 6 to 11 are six flags, each true when non-zero: start garden open, start front,
        /// start back, docking open, docking front and docking back. They are only reported as a
        /// text line through Testing.SaftyEvent.
        /// </summary>
        public override void AnalyzeIncomingSaftyEvent(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            bool Start_open = incoming_packet[6] != 0;
            bool Start_Front = incoming_packet[7] != 0;
            bool Start_Back = incoming_packet[8] != 0;

            bool Docking_open = incoming_packet[9] != 0;
            bool Docking_Front = incoming_packet[10] != 0;
            bool Docking_Back = incoming_packet[11] != 0;
            Testing.SaftyEvent($"AnalyzeIncomingSaftyEvent gardenStart:{Start_open} gardenDocking:{Docking_open} StartSafety1_front:{Start_Front} StartSafety1_back:{Start_Back} DockingSafety2_front:{Docking_Front} DockingSafety2_back:{Docking_Back}");
        }
    }
}
