/*
 * Reads a multimeter's display frames from a serial port on a background thread and keeps the
 * latest reading per unit for callers to poll. The constructor wires a ComPort to an event that
 * wakes Incoming_communication_handler, which walks the port's ring buffer, assembles 14-byte
 * frames after a sync byte and hands each one to Analyze_Incoming_communication_packet. That
 * method decodes the digit patterns, sign, decimal points and unit codes, then stores the value in
 * Measurement and Measurement_valid at the slot chosen by prefix plus unit. The public getters and
 * TestConnection read that shared state, and the thread and callers use no lock between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infra;

namespace Server
{
    public class MultimeterAPI : DeviceTypeAPI
    {
        public List<GlobalVariables.ApiMessageCommandType> ApiMessages;
        private ConnectionType Multimeter_connection_type;
        public CommunicationType Communication_device;

        /// <summary>
        /// Values index the Measurement and Measurement_valid arrays; None collects frames whose
        /// prefix and unit match no named slot.
        /// </summary>
        private enum Units_Id
        {
            None = 0,
            Ampere = 1,
            mAmpere = 2,
            uAmpere = 3,
            Celsius = 4,
            Hz = 5,
            Ohm = 6,
            Volt = 7,
            Units_Size = 8, //always add new units above this one
        }

        /// <summary>
        /// Handed to ComPort; the handler thread blocks on it before draining newly received bytes.
        /// </summary>
        public AutoResetEvent Incoming_byte_auto_reset_event;
        /// <summary>
        /// Set by the handler thread after each complete frame is decoded; TestConnection waits on
        /// it.
        /// </summary>
        public AutoResetEvent Connection_auto_reset_event;
        private Thread incoming_communication_buffer_handler_thread;

        private double Measurement_number = 0;
        private string Measurement_units = string.Empty;
        private string Measurement_units_resolution = string.Empty;

        /// <summary>
        /// Sized Units_Size + 1, so slots 0 through 8 exist. Only the handler thread writes these.
        /// </summary>
        private double[] Measurement = new double[(int)Units_Id.Units_Size + 1];
        /// <summary>
        /// A flag goes false only through a frame with an unknown digit pattern for that slot, or
        /// through Measurement_clear.
        /// </summary>
        private bool[] Measurement_valid = new bool[(int)Units_Id.Units_Size + 1];

        private bool connected = false;

        public MultimeterAPI(ConnectionType connection_type, string com_port = null)
            : base(connection_type, DeviceType.Mulitimeter, RobotType.None)
        {
            // Created signaled and reset at once, so it starts unsignaled and the first WaitOne
            // blocks until the port signals.
            Incoming_byte_auto_reset_event = new AutoResetEvent(true);
            Incoming_byte_auto_reset_event.Reset();
            Multimeter_connection_type = connection_type;
            Communication_device = new ComPort(Incoming_byte_auto_reset_event);
            Communication_device.Dtr_enable(true);
            Connection_auto_reset_event = new AutoResetEvent(true);
            Connection_auto_reset_event.Reset();

            // With a port name the port is opened here, and Set_Connection_Type below updates and
            // opens it again with the same arguments, also when com_port is null.
            if (com_port != null)
            {
                Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
                Communication_device.Open((int)DeviceType.Mulitimeter);
            }

            // Start the thread for processing all communication incoming data.
            if (incoming_communication_buffer_handler_thread != null)
            {
                incoming_communication_buffer_handler_thread.Abort();
            }
            // A background thread, so it does not keep the process alive; its loop never exits.
            incoming_communication_buffer_handler_thread = new Thread(Incoming_communication_handler) {IsBackground = true, Name = "Multimeter Api Incomming thread" };
            incoming_communication_buffer_handler_thread.Start();
            Set_Connection_Type(connection_type, com_port);
        }
        public void Set_Connection_Type(ConnectionType connection_type, string com_port = null)
        {
            Communication_device.Update_port_parameters(com_port, Device_type, Robot_type);
            Communication_device.Open((int)DeviceType.Mulitimeter);
        }

        /// <summary>
        /// Returns true only if the handler thread completes a frame within max_waiting_time
        /// milliseconds after the event is reset here, so it proves that live data is arriving, not
        /// merely that the port is open.
        /// </summary>
        public bool TestConnection(int max_waiting_time = 1000)
        {
            if(!Communication_device.Is_open())
            {
                Communication_device.Try_open();
            }
            connected = false;
            Connection_auto_reset_event.Reset();

            bool result = Connection_auto_reset_event.WaitOne(max_waiting_time);

            return result;
        }

        /// <summary>
        /// Parser state survives across wakeups, so a frame split over several port signals is
        /// still assembled.
        /// </summary>
        public override void Incoming_communication_handler()
        {
            int incomming_communication_state = 0;
            Int16 received_bytes = 0;
            bool all_bytes_received = false;
            List<byte> incomming_communication_buffer = new List<byte>();

            byte receivedByte;
            int buffer_index = 0;

            while (true)
            {

                // Check all references for null before accessing and having a null reference exception occur
                if (Incoming_byte_auto_reset_event != null)
                {
                    Incoming_byte_auto_reset_event.WaitOne();

                    // Drains every byte the port has written since the last pass; the local index
                    // chases the device's cyclic write index.
                    while (Communication_device.Receive_buffer_cyclic_index != buffer_index)
                    {
                        receivedByte = Communication_device.Incomming_buffer[buffer_index];
                        // Wraps at 1024, so the code relies on Incomming_buffer being a ring of
                        // that size.
                        buffer_index = (buffer_index + 1) % 1024;

                        switch (incomming_communication_state)
                        {
                            // Waits for a byte whose high nibble is 14; all bytes before it are
                            // skipped.
                            case 0:
                                if ((receivedByte >> 4) == 14)
                                {
                                    incomming_communication_state = 1;
                                }
                                break;

                            // The sync byte itself is not stored, so buffer entry 0 is the first
                            // byte after it, and 14 bytes make a frame.
                            case 1:

                                incomming_communication_buffer.Add(receivedByte);
                                received_bytes++;
                                if (received_bytes >= 14)
                                {
                                    all_bytes_received = true;
                                    incomming_communication_state = 0;
                                }
                                break;
                        }

                        if (all_bytes_received)
                        {
                            all_bytes_received = false;

                            // When more than 28 bytes are pending in the port, they are dropped,
                            // so the next frames come from fresh input rather than a backlog.
                            if (Communication_device.Bytes_to_read() > 28)
                                Communication_device.Discard_in_buffer();


                            // Decoding happens before the event is set, so a caller released from
                            // TestConnection finds the new values already stored.
                            Analyze_Incoming_communication_packet(incomming_communication_buffer);
                            Connection_auto_reset_event.Set();
                            connected = true; ;
                            incomming_communication_buffer.Clear();
                            received_bytes = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects at least 13 entries, since indices 1 through 12 are read; the handler always
        /// passes 14.
        /// </summary>
        public void Analyze_Incoming_communication_packet(List<byte> incomming_communication_buffer)
        {
            // Digits
            List<byte> digits = new List<byte>();
            // Decimal point positions
            List<bool> decimal_points = new List<bool>();

            // Each digit takes the low three bits of one byte over the low nibble of the next,
            // giving a 7-bit pattern; bit 3 of the first of each pair holds the sign or a decimal
            // point flag.
            int status_sign_bit = (incomming_communication_buffer[1] >> 3) & 1;
            int fourth_digit = ((incomming_communication_buffer[1] & 7) << 4) | (incomming_communication_buffer[2] & 0xF);
            int status_fourth_digit_decimal_point_bit = (incomming_communication_buffer[3] >> 3) & 1;
            int third_digit = ((incomming_communication_buffer[3] & 7) << 4) | (incomming_communication_buffer[4] & 0xF);
            int status_third_digit_decimal_point_bit = (incomming_communication_buffer[5] >> 3) & 1;
            int second_digit = ((incomming_communication_buffer[5] & 7) << 4) | (incomming_communication_buffer[6] & 0xF);
            int status_second_digit_decimal_point_bit = (incomming_communication_buffer[7] >> 3) & 1;
            int first_digit = ((incomming_communication_buffer[7] & 7) << 4) | (incomming_communication_buffer[8] & 0xF);
            // The two nibbles are combined into one byte, byte 10 (u, n, k, diode) over byte 11
            // (m, %, M, beep) and byte 12 (F, Ohm, REL, HOLD) over byte 13 (A, V, Hz, BAT), so
            // the codes above 15 in the unit and prefix entries below can be matched.
            int units_resolution = (((incomming_communication_buffer[9] & 0xF) << 4) | (incomming_communication_buffer[10] & 0xF));
            int units = (((incomming_communication_buffer[11] & 0xF) << 4) | (incomming_communication_buffer[12] & 0xF));

            // A segment pattern that is not known (overload, blank) decodes to 0xA; such a frame
            // clears the slot below instead of storing a value.
            digits.AddRange(new byte[] { Digit_get((byte)fourth_digit), Digit_get((byte)third_digit), Digit_get((byte)second_digit), Digit_get((byte)first_digit) }); ;
            decimal_points.AddRange(new bool[] { Convert.ToBoolean(status_fourth_digit_decimal_point_bit), Convert.ToBoolean(status_third_digit_decimal_point_bit), Convert.ToBoolean(status_second_digit_decimal_point_bit) });
            // The decimal point list runs from the fourth digit's flag to the second's, which
            // Display_get_number maps to divisors 1000, 100 and 10.
            Measurement_number = Display_get_number(digits, Convert.ToBoolean(status_sign_bit), decimal_points);
            Measurement_units = Units_get((byte)units);
            Measurement_units_resolution = Units_resolution_get((byte)units_resolution);

            int index = 0;
            // The slot is picked by the joined prefix and unit text, for example "m" and "A" give
            // "mA" and slot 2, while "k" and "Ohms" give "kOhms" and fall to None.
            switch (Measurement_units_resolution + Measurement_units)
            {
                case "A":
                    index = (int)Units_Id.Ampere;
                    break;
                case "mA":
                    index = (int)Units_Id.mAmpere;
                    break;
                case "uA":
                    index = (int)Units_Id.uAmpere;
                    break;
                case "Ohms":
                    index = (int)Units_Id.Ohm;
                    break;
                case "C":
                    index = (int)Units_Id.Celsius;
                    break;
                case "V":
                    index = (int)Units_Id.Volt;
                    break;
                case "H":
                    index = (int)Units_Id.Hz;
                    break;
                default:
                    index = (int)Units_Id.None;
                    break;
            }

            // Only the slot of this frame is invalidated; the other slots keep their flags and
            // values.
            if (digits.Contains((byte)0xA))
            {
                Measurement_valid[index] = false;
                return;
            }

            // Stores the value when the slot was invalid or the value changed, and always for the
            // milliampere slot.
            if (!(Measurement_valid[index] && (Measurement[index] == Measurement_number)) || index == (int)Units_Id.mAmpere)
            {
                Measurement[index] = Measurement_number;
                Measurement_valid[index] = true;
            }
            return;
        }

        /// <summary>
        /// Example: digits 1,2,3,4 with only decimal_points[1] set gives 1234 / 100 = 12.34, and a
        /// set sign makes it -12.34. If several flags are set, their divisors multiply.
        /// </summary>
        private double Display_get_number(List<byte> digits, bool sign, List<bool> decimal_points)
        {
            int sign_value = sign ? -1 : 1;
            double decimal_point_value_0 = decimal_points[2] ? 10 : 1;
            double decimal_point_value_1 = decimal_points[1] ? 100 : 1;
            double decimal_point_value_2 = decimal_points[0] ? 1000 : 1;

            var val = ((1000 * digits[0] + 100 * digits[1] + 10 * digits[2] + digits[3]) / decimal_point_value_0 / decimal_point_value_1 / decimal_point_value_2) * sign_value;
            return val;
        }

        /// <summary>
        /// Only the ten listed patterns map to digits 0 to 9; every other pattern, including a
        /// blank digit, returns 0xA, which the caller treats as no reading.
        /// </summary>
        private byte Digit_get(byte bit_code)
        {
            switch (bit_code)
            {
                case 5:
                    return 1;
                case 91:
                    return 2;
                case 31:
                    return 3;
                case 39:
                    return 4;
                case 62:
                    return 5;
                case 126:
                    return 6;
                case 21:
                    return 7;
                case 127:
                    return 8;
                case 63:
                    return 9;
                case 125:
                    return 0;
                default:
                    return 0xA;
            }
        }

        /// <summary>
        /// Matches only codes with a single bit set; any other combination returns an empty string,
        /// so the frame lands in the None slot unless the prefix alone matches a case.
        /// </summary>
        private string Units_get(byte bit_code)
        {
            switch (bit_code)
            {
                case 2:
                    return "Hz";
                case 4:
                    return "V";
                case 8:
                    return "A";
                case 16:
                    return "H";
                case 32:
                    return "REL";
                case 64:
                    return "Ohms";
                case 128:
                    return "F";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Same single-bit matching as Units_get; an unmatched code adds nothing to the slot key.
        /// </summary>
        private string Units_resolution_get(byte bit_code)
        {
            switch (bit_code)
            {
                case 1:
                    return "X";
                case 2:
                    return "M";
                case 4:
                    return "%";
                case 8:
                    return "m";
                case 16:
                    return "d";
                case 32:
                    return "k";
                case 64:
                    return "n";
                case 128:
                    return "u";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns -1 for an invalid slot, so a genuine reading of -1 looks the same; check the
        /// matching Measurement_valid method first.
        /// </summary>
        private double Measurement_get(Units_Id units_id)
        {
            return (Measurement_valid[(int)units_id]) ? Measurement[(int)units_id] : -1;
        }

        public double Measurement_get_ampere()
        {
            return Measurement_get(Units_Id.Ampere);
        }

        private bool Measurement_valid_get(Units_Id units_id)
        {
            return (Measurement_valid[(int)units_id]);
        }

        public bool Measurement_valid_ampere()
        {
            return Measurement_valid_get(Units_Id.Ampere);
        }

        public bool Measurement_valid_mampere()
        {
            return Measurement_valid_get(Units_Id.mAmpere);
        }

        public bool Measurement_valid_voltage()
        {
            return Measurement_valid_get(Units_Id.Volt);
        }

        /// <summary>
        /// Never null, because Measurement_get returns a plain double, so an invalid slot yields -1
        /// here too.
        /// </summary>
        public double? Measurement_get_voltage()
        {
            return Measurement_get(Units_Id.Volt);
        }

        /// <summary>
        /// True when any slot other than the given one holds a valid reading, for example a volt
        /// reading when amperes are wanted. Flags persist, so call Measurement_clear first to judge
        /// only frames received after that point.
        /// </summary>
        private bool Measurement_invalid_setup(Units_Id units_id)
        {
            int last = Measurement_valid.Count() - 1;

            for (int i = 0; i <= last; ++i)
            {
                if (i != (int)units_id)
                {
                    if (Measurement_valid[i])
                        return true;
                }
            }

            return false;
        }

        public bool Measurement_invalid_setup_ampere()
        {
            return Measurement_invalid_setup(Units_Id.Ampere);
        }

        /// <summary>
        /// Clears only the flags; stored values remain but getters return -1 until a new frame
        /// marks the slot valid again.
        /// </summary>
        public void Measurement_clear()
        {
            int last = Measurement_valid.Count() - 1;

            for (int i = 0; i <= last; ++i)
                Measurement_valid[i] = false;
        }

        public override void Outgoing_communication_handler()
        {
        }

        /// <summary>
        /// Uses the same -1 convention as the other getters when the milliampere slot is invalid.
        /// </summary>
        public double Measurement_get_mAmpere()
        {
            return Measurement_get(Units_Id.mAmpere);
        }

        public override void IncomingCommunicationHandler(byte[] message)
        {
        }
    }
}
