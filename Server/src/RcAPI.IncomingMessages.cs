/*
 * Parses reply packets from the robot into shared state and overrides a few outgoing commands. A
 * BIT reply fills the test object held in Current_bit and is then handed to
 * Manager.Test_result_handler, so Current_bit must be set before the reply arrives. An EEPROM
 * string reply is first parsed by the base class into RobotResponse.EepromString, and three of its
 * entries are then copied into GlobalVariables.Robot_info. A miscellaneous reply carries its type
 * number at offset 6 and its data from offset 8. The switch unpacks that data into the numbered
 * Values and ValuesString slots of RobotResponse.Miscellaneous.Types for that type.
 */
using System;

namespace Server
{
    public partial class RcAPI : RobotAPI
    {
        /// <summary>
        /// Packet layout as read here: byte 1 is a length, offset 6 the result word, offsets 8 and
        /// 10 the total and input parameter counts, and offset 20 onward the parameter values,
        /// inputs first and then outputs.
        /// </summary>
        public override void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // With no BIT list loaded or no test in progress the reply is dropped silently, and
            // Manager is not notified.
            if (DataStore.BITList == null || Current_bit == null)
                return;

            // Byte 1 counts the packet_type byte as well, so one is taken off. For example, a byte
            // 1 of 9 gives 8, which is a regular test, and a byte 1 of 10 gives 9, which is a
            // smart test.
            int packet_size = incoming_packet[1] - 1; // decrease one byte for packet_type

            // Only a payload longer than 8 bytes has room for the parameter counts and values read
            // below.
            Current_bit.IsSmartTest = (packet_size > 8) ? true : false; // Regular tests vs Smart tests
            // Any nonzero word at offset 6 marks the test as failed; only zero counts as a pass.
            Current_bit.TestPassed = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6) == 0) ? true : false;
            
            // Regular tests report straight away, with no counts, warnings or parameters parsed.
            if (!Current_bit.IsSmartTest)
            {
                Manager.Test_result_handler(Current_bit);
                return;
            }
            // The output count is derived as total minus inputs. For example, a total of 5 with 2
            // inputs gives 3 outputs. If the inputs exceed the total, the result is negative and
            // the output loop below does not run.
            int totalParameters = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
            int inputParameters = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
            int outputParameters = totalParameters - inputParameters;

            // Two 16-bit words are joined into one warnings value. The word read at the offset
            // named by the constant is shifted left by that same constant and then ORed with the
            // word at offset 18. The & 65535 masks keep only the low 16 bits of each word.
            Current_bit.RecivedWarningsID = ((GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM) & 65535) << API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM) |
                                    ((GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 18) & 65535));

            // The output loop below also starts writing at index 0. These header values therefore
            // remain only in slots whose index is not below the number of outputs parsed.
            Current_bit.OutputParametersList[0].Value = outputParameters;
            Current_bit.OutputParametersList[1].Value = inputParameters;
            Current_bit.OutputParametersList[3].Value = Current_bit.RecivedWarningsID;

            //parse input parameters
            if (Current_bit.Actual_input_parameters != null)
            {
                // Any exception inside the loop is swallowed. Inputs assigned before it stay set,
                // and parsing moves on to the outputs.
                try
                {
                    // Input i sits at offset 20 + 2i, so input 2 is read from offset 24. Each
                    // 16-bit word is turned into a signed value with Convert_ushort_to_short.
                    for (int i = 0; i < inputParameters; i++)
                    {
                        // Values beyond the number of expected input slots are ignored rather than
                        // added.
                        if (i == Current_bit.Actual_input_parameters.Count)
                        {
                            break;
                        }
                        Current_bit.Actual_input_parameters[i].Value = GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 20 + i * 2)));
                    }
                }
                catch
                {
                    //do nothing
                }
            }
            // parse output parameters
            if (Current_bit.OutputParametersList != null)
            {
                // A failure part-way through leaves the earlier outputs set, and the result is
                // still reported below.
                try
                {
                    // Outputs follow all the inputs. Output i is at offset 20 + 2 × inputs + 2i,
                    // so with 2 inputs, output 1 is read from offset 26.
                    for (int i = 0; i < outputParameters; i++)
                    {
                        // Outputs beyond the list's length are ignored, in the same way as the
                        // inputs.
                        if (i == Current_bit.OutputParametersList.Count)
                        {
                            break;
                        }
                        Current_bit.OutputParametersList[i].Value = GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 20 + inputParameters * 2 + i * 2)));
                    }
                }
                catch
                {
                    //do nothing
                }
            }
            // The smart path always reports, even if either parsing block was cut short by an
            // exception.
            Manager.Test_result_handler(Current_bit);
        }

        /// <summary>
        /// The base call must run first, because it is what fills RobotResponse.EepromString. The
        /// three entries are copied whatever the base returns, and its result is passed back
        /// unchanged. The enum values' GetHashCode is used as the slot index.
        /// </summary>
        public override bool AnalyzeIncomingEepromStringGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            bool res = base.AnalyzeIncomingEepromStringGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
            GlobalVariables.Robot_info.RobotSerialNumber = RobotResponse.EepromString.Values[EepromStringId.robot_serial_number.GetHashCode()].Value;
            GlobalVariables.Robot_info.MainboardSerialNumber = RobotResponse.EepromString.Values[EepromStringId.mainboard_serial_number.GetHashCode()].Value;
            GlobalVariables.Robot_info.MainboardVersionName = RobotResponse.EepromString.Values[EepromStringId.board_name.GetHashCode()].Value;
            return res;
        }

        /// <summary>
        /// The type number at offset 6 selects both the slot in Types and the switch case. Each
        /// case reads its data from offset 8 onward, as single bytes, 16-bit words, signed words,
        /// bit fields or character strings.
        /// </summary>
        public override void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // Only the two index-range exception types are caught. Slots written before the
            // failing read keep their new values, and any other exception propagates to the
            // caller.
            try
            {
            //check type
            int misc_type = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            // The cast does not validate the number. An unknown type simply falls to the default
            // case, although Types must still have a slot at that index.
            MiscellaneousType misc_type_enum = (MiscellaneousType)misc_type;
            // The raw type number is stored before the switch, so even types with no case below
            // get their Type field set.
            RobotResponse.Miscellaneous.Types[misc_type].Type = misc_type;

            switch (misc_type_enum)
            {
                // This type carries one status byte, stored in slot 1.
                case MiscellaneousType.Ds_near_by:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    break;

                // The bytes from offset 8 onward are copied one by one into slots 1 upward. A run
                // of wider values then follows, starting where the uint from
                // Convert_byte_array_to_ulong_value is cast to int. Next come single bytes, seven
                // flags unpacked from one byte, a 16-bit word at offset 71, and single bytes at
                // offsets 73 to 75.
                case MiscellaneousType.Zones_information:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = incoming_packet[9];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = incoming_packet[10];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[5] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[6] = incoming_packet[13];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[7] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[8] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[9] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[10] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION] = incoming_packet[18];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_CURRENT];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[13] = incoming_packet[20];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_SPEED];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED];
                    // The uint returned by the reader is cast to int. These wider fields sit 4
                    // bytes apart, for example at offsets 43, 47 and 51.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_X);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_CURRENT] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 47);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[18] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_AMPLITUDE);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[20] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_MOW_CURRENT);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_SPEED] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Z);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 43);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 51);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_MOW_PWM] = incoming_packet[55];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_MOW_SPEED] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_RIGHT_TICKS];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[26] = incoming_packet[57];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_MOW_CURRENT] = incoming_packet[58];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[28] = incoming_packet[59];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_MOW_TEMPERATURE] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_HUMIDITY_READING];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_MOW_OVERCURRENT] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_FRONT_WHEEL_ODO_TICKS];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_X] = incoming_packet[62];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[32] = incoming_packet[63];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Y] = incoming_packet[64];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[34] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CAPACITY_MAX];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_ACCELEROMETER_Z] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_VOLT];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[36] = incoming_packet[67];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_STATE] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_1_VOLT];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_AMPLITUDE] = incoming_packet[69];
                    // Bits 0 to 6 of the same byte each go to their own slot as 0 or 1. For
                    // example, a byte of 5 (binary 101) gives 1, 0, 1 and then four zeros.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_AMPLITUDE] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] & 1);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] >> 1) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_SIGNAL_DETECT] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] >> 2) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] >> 3) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[43] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] >> 4) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_WIRE_RIGHT_IN_OUT_COUNT] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] >> 5) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[45] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_2_VOLT] >> 6) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 71);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[47] = incoming_packet[73];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_BATTERY_CELL_4_VOLT];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[49] = incoming_packet[75];
                    break;

                // Byte 8 is a bit field: its low two bits give a value from 0 to 3, and bits 2 to
                // 7 each give a flag. For example, a byte of 45 (binary 00101101) gives slot 1 =
                // 1, and slots 2 to 7 = 1, 1, 0, 1, 0, 0.
                case MiscellaneousType.robot_state:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (incoming_packet[8] & 3);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = (incoming_packet[8] >> 2) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = (incoming_packet[8] >> 3) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = (incoming_packet[8] >> 4) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[5] = (incoming_packet[8] >> 5) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[6] = (incoming_packet[8] >> 6) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[7] = (incoming_packet[8] >> 7) & 1;
                    // Byte 9 holds a 3-bit field (0 to 7) in bits 0 to 2 and a 2-bit field (0 to
                    // 3) in bits 3 and 4.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[9] = (incoming_packet[9] & 7);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[10] = (incoming_packet[9] >> 3) & 3;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION] = incoming_packet[10];
                    // Slot 8 gets the top bit of byte 10, which is also stored whole on the line
                    // above.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[8] = (incoming_packet[10] >> 7) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[13] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13);
                    break;

                // The marker id is built from a fixed number of bytes starting at offset 8, one
                // character per byte, with no trimming. Zero bytes therefore become '\0'
                // characters in the string. A bitmap is then read from offset 20, and its three
                // low bits become flags.
                case MiscellaneousType.marker_information:
                    string marker_id = "";
                    for (int i = 0; i < API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID; i++)
                    {
                        marker_id += Convert.ToChar(incoming_packet[8 + i]).ToString();
                    }
                    uint bitmap = GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 20);

                    RobotResponse.Miscellaneous.Types[misc_type].ValuesString[1] = marker_id;

                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = (int)bitmap & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = ((int)(bitmap >> 1)) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = ((int)(bitmap >> 2)) & 1;
                    // These three values are read as 16-bit words and converted to signed values,
                    // so they can be negative.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[5] = (GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_MOW_PWM))));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[6] = (GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 26))));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[7] = (GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 28))));
                    break;

                // The reply carries two 16-bit words, at offsets 8 and 10.
                case MiscellaneousType.eeprom_param_id_number:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    break;

                // Byte 8 splits into a flag in bit 0 and a 7-bit number (0 to 127) in bits 1 to 7.
                // For example, a byte of 7 gives slot 1 = 1 and slot 2 = 3.
                case MiscellaneousType.weekly_program:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (incoming_packet[8] & 1);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = (incoming_packet[8] >> 1) & 127;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[20] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_OVERCURRENT]);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = (incoming_packet[9]);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM]) & 1;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[5] = ((incoming_packet[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM] >> 1) & 1);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[6] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[7] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 18);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[8] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 20);
                    RobotResponse.Miscellaneous.Types[misc_type].Values[9] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_SPEED);
                    // Byte 10 packs three 2-bit fields. For example, 27 (binary 00011011) gives 3,
                    // 2 and 1 for bits 0–1, 2–3 and 4–5.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[10] = incoming_packet[10] & 3;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION] = (incoming_packet[10] >> 2) & 3;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] = (incoming_packet[10] >> 4) & 3;
                    // The following bytes each split into a low and a high 4-bit field. For
                    // example, 167 (hex A7) gives 7 and 10.
                    RobotResponse.Miscellaneous.Types[misc_type].Values[13] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION]) & 15;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION] >> 4) & 15;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID]) & 15;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_PWM] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] >> 4) & 15;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT] = (incoming_packet[13]) & 15;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[18] = (incoming_packet[13] >> 4) & 15;
                    RobotResponse.Miscellaneous.Types[misc_type].Values[API_MSG_TYPE_RC_TELEMETRY_DRIVE_RIGHT_CURRENT] = (incoming_packet[API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID]) & 15;
                    break;

                // The reply carries a single unsigned 16-bit word at offset 8.
                case MiscellaneousType.mainboard_current_consumption:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    break;

                case MiscellaneousType.battery_current_calibration:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    break;

                case MiscellaneousType.bluetooth_mainboard_serial_number:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    break;

                case MiscellaneousType.bluetooth_device_name:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    break;

                // A status byte at offset 8 is followed by a fixed-length character string
                // starting at offset 9. The string is stored in ValuesString slot 1.
                case MiscellaneousType.bluetooth_test:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    string bt_mac = "";
                    for (int i = 0; i < API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID; i++)
                    {
                        bt_mac += Convert.ToChar(incoming_packet[9 + i]).ToString();
                    }
                    RobotResponse.Miscellaneous.Types[misc_type].ValuesString[1] = bt_mac;
                    break;

                // The signed word at offset 9 spans bytes 9 and 10, so the next field starts after
                // it.
                case MiscellaneousType.mow_configuration:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9)));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION];
                    break;

                // Two signed words, a byte and a third signed word start at offsets 8, 10, the
                // named constant and 13.
                case MiscellaneousType.drive_configuration:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8)));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13)));
                    break;

                case MiscellaneousType.bluetooth_final_test:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    break;

                // The slot order does not follow packet order: offset 8 goes to slot 2 and offset
                // 10 to slot 1. Readers must go by slot index.
                case MiscellaneousType.battery_current:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_HARDWARE_VERSION_ID));
                    break;

                // Unlike the other string replies, this one is stored in ValuesString slot 0.
                case MiscellaneousType.bluetooth_robot_mac_address:
                    string fw_mac = "";
                    for (int i = 0; i < API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID; i++)
                    {
                        fw_mac += Convert.ToChar(incoming_packet[8 + i]).ToString();
                    }
                    RobotResponse.Miscellaneous.Types[misc_type].ValuesString[0] = fw_mac;
                    break;

                case MiscellaneousType.eeprom_params_check_default:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    break;

                // The word at offset 8 is stored in two places: in slot 1 and in the main
                // application CRC entry of RobotResponse.RomMemory.
                case MiscellaneousType.rom_memory_partition_crc:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.RomMemory.Values[RMCheckType.main_app_software_crc.GetHashCode()].Value = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    break;

                // The reply carries a single 16-bit word at offset 8.
                case MiscellaneousType.menu_place_id_get:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    break;
                
                case MiscellaneousType.inactive_time_set:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    break;

                // The table is parsed only when the length in byte 1 exceeds the constant. Signed
                // words from offset 8 then fill slots 1 upward while i ≤ length − 9. For example,
                // a length of 13 gives i = 0, 2 and 4, which reads three words at offsets 8, 10
                // and 12. If there are more words than slots, the range exception ends the loop
                // and the earlier slots are kept.
                case MiscellaneousType.coprocessor_get_wire_history_frequencies_table:
                    if (incoming_packet[1] > API_MSG_TYPE_RC_TELEMETRY_WIRE_GAIN)
                    {
                        int value_indx = 1;
                        for (int i = 0; i <= incoming_packet[1] - 9; i += 2)
                        {
                            RobotResponse.Miscellaneous.Types[misc_type].Values[value_indx] = (GlobalFunctions.Convert_ushort_to_short((ushort)(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8 + i))));
                            value_indx++;
                        }
                    }
                    break;

                // A byte and two unsigned words are followed by three signed words, each read from
                // a fixed offset.
                case MiscellaneousType.coprocessor_get_settings:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[4] = (GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13)));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[5] = (GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_PWM)));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[6] = (GlobalFunctions.Convert_ushort_to_short((ushort)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RC_TELEMETRY_DRIVE_LEFT_CURRENT)));
                    break;


                // A 16-bit version word is followed by two single bytes.
                case MiscellaneousType.coprocessor_get_version:
                    RobotResponse.Miscellaneous.Types[misc_type].Values[1] = (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[misc_type].Values[2] = incoming_packet[10];
                    RobotResponse.Miscellaneous.Types[misc_type].Values[3] = incoming_packet[API_MSG_TYPE_RC_TELEMETRY_SOFTWARE_VERSION];
                    break;

                // Unhandled types keep only the Type field set above.
                default:
                    break;

            }
            }
            catch (IndexOutOfRangeException)
            {
                // reply shorter than its layout or with an unknown type index: ignore it
            }
            catch (ArgumentOutOfRangeException)
            {
                // reply shorter than its layout or with an unknown type index: ignore it
            }
        }

        /// <summary>
        /// Sends the reset command as a miscellaneous message with an empty payload. The
        /// acknowledgement settings pass straight through, and the sender's result is returned.
        /// </summary>
        public override bool Robot_reset_sleep_counter(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return RobotSendMiscellaneous(MiscellaneousType.reset_sleep_counter.GetHashCode(), new System.Collections.Generic.List<byte>(), wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// Enum.Parse matches the name case-sensitively and also accepts numeric strings. It throws
        /// when no member matches, so callers must pass a valid BitNormalType name.
        /// </summary>
        public override int Get_bit_test_id(string test_name)
        {
            return (int)Enum.Parse(typeof(BitNormalType), test_name);

        }

        /// <summary>
        /// The param_id argument is ignored, and the debug miscellaneous bitmap parameter id is
        /// always passed to the base.
        /// </summary>
        public override bool Robot_get_debug_misc_bitmap(int param_id = 0, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            return base.Robot_get_debug_misc_bitmap(EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP.GetHashCode(),wait_for_ack, max_waiting_time);
        }

        /// <summary>
        /// As with the getter, parameter_id is ignored in favour of the debug miscellaneous bitmap
        /// id.
        /// </summary>
        public override bool Robot_set_debug_misc_bitmap(uint param_value, int parameter_id = 0)
        {
            return base.Robot_set_debug_misc_bitmap(param_value, EepromParameterId.API_EEPROM_PARAM_ID_DEBUG_MISC_BITMAP.GetHashCode());
        }

    }
}
