/*
 * Decodes replies from the RS robot and sends a few requests to it. BIT replies fill the pending
 * Current_bit object and pass it to Manager.Test_result_handler. EEPROM string replies are parsed
 * by the base class first and then copied into GlobalVariables.Robot_info. Miscellaneous replies
 * carry a type word at offset 6, which picks a slot in RobotResponse.Miscellaneous.Types that the
 * payload is unpacked into. Current_bit is the state shared between sending a BIT and parsing its
 * reply: a reply that arrives after BitClear, or before any BIT is set, is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    #region [--- Constant ---]

    public partial class RsAPI : RobotAPI
    {
        #region [--- BIT And SBIT ---]

        /// <summary>
        /// Parses a BIT reply into Current_bit and reports it. A packet whose parameter count is 8
        /// or less is a plain test and only gets its pass flag. A longer packet is a smart test:
        /// header words give the input and output parameter counts, and the signed words that
        /// follow fill Actual_input_parameters and then OutputParametersList.
        /// Manager.Test_result_handler is called exactly once on each path that passes the guard.
        /// </summary>
        public override void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // Logged at Error level on every BIT reply, before the guard, so the log shows replies
            // even when they are dropped.
            Logger.Log.Error("RS Robot BIT Analyze");

            // With no BIT list or no pending test, there is nothing to fill, so the reply is
            // dropped and the result handler is not called.
            if (DataStore.BITList is null || Current_bit is null)
                return;
            // Byte 1 minus one is taken as the parameter count. For example, byte 1 = 12 gives 11,
            // which is above the threshold on the next line, so the reply is treated as a smart
            // test.
            int paramCount = incoming_packet[1] - 1;
            // A count of 9 or more marks a smart test. 8 or fewer is a plain pass/fail reply.
            Current_bit.IsSmartTest = paramCount > 8; //more then enum size
            // The word at offset 6 is a result code, and only zero counts as passed. Any non-zero
            // code is a failure, whatever its value.
            Current_bit.TestPassed = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6) == 0;
            // Plain tests stop here with only IsSmartTest and TestPassed set, and are reported
            // right away.
            if (!Current_bit.IsSmartTest)
            {
                Manager.Test_result_handler(Current_bit);
                return;
            }
            //------smart Test----------  
            int in_p_count = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
            // start is the number of output values that follow the input values. For example,
            // in_p_count = 10 and out_p_count = 4 give start = 6. If out_p_count exceeds
            // in_p_count, start is negative and the output loop below does not run.
            int out_p_count = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
            int start = in_p_count - out_p_count;
            // The word at offset 16 becomes the high 16 bits and the word at the constant offset
            // becomes the low 16 bits, forming one 32-bit warnings id.
            Current_bit.RecivedWarningsID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 16) << 16 | GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM);
            // Slots 0, 1 and 3 hold the computed start, the output count and the warnings id.
            // OutputParametersList must already have at least four entries or this throws outside
            // any try.
            Current_bit.OutputParametersList[0].Value = start;
            Current_bit.OutputParametersList[1].Value = out_p_count;
            Current_bit.OutputParametersList[3].Value = Current_bit.RecivedWarningsID;
            // Input values are packed as 2-byte words starting at the constant offset, one word
            // per parameter, and read as signed 16-bit numbers.
            if (!(Current_bit.Actual_input_parameters is null))
            {
                try
                {
                    // The loop runs out_p_count times but stops early once the local list is full,
                    // so extra values in the packet are ignored.
                    for (int k = 0; k < out_p_count; k++)
                    {
                        if (k == Current_bit.Actual_input_parameters.Count)
                            break;
                        // Word k is read at base offset + 2k. Convert_ushort_to_short makes a raw
                        // value above 32767 come out negative before the widening cast to int.
                        Current_bit.Actual_input_parameters[k].Value = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT + k * 2)); //20
                    }
                }
                catch
                {

                }
            }
            // Output values come after all the input words, so their offset is base +
            // out_p_count*2 + k*2. For example, with out_p_count = 4, output 0 is read at base +
            // 8.
            if (!(Current_bit.OutputParametersList is null))
            {
                try
                {
                    // Filling always starts at index 0 and is capped by the list length. Any
                    // exception, such as a packet too short for the reported counts, is swallowed,
                    // and entries already written keep their new values.
                    for (int k = 0; k < start; k++)
                    {
                        if (k == Current_bit.OutputParametersList.Count)
                            break;
                        Current_bit.OutputParametersList[k].Value = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT + out_p_count * 2 + k * 2));
                    }
                }
                catch { }
            }
            // A smart test is reported only after both lists are filled, so the handler sees the
            // complete result.
            Manager.Test_result_handler(Current_bit);
        }
        #endregion

        #region [--- API requests ---]


        /// <summary>
        /// Runs the base EEPROM parser first, which fills RobotResponse.EepromString. It then
        /// copies three of its entries into the shared robot info and returns the base result
        /// unchanged. Reversing the order would copy values from the previous reply. Values must
        /// hold at least three entries: index 0 is the version name, 1 the robot serial, and 2 the
        /// mainboard serial.
        /// </summary>
        public override bool AnalyzeIncomingEepromStringGetMessage(byte[] incoming_packet, int message_size, int packet_type,
            int message_id, int indication_byte_1, int indication_byte_2)
        {
            bool result = base.AnalyzeIncomingEepromStringGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);
            GlobalVariables.Robot_info.RobotSerialNumber = RobotResponse.EepromString.Values[1].Value;
            GlobalVariables.Robot_info.MainboardSerialNumber = RobotResponse.EepromString.Values[2].Value;
            GlobalVariables.Robot_info.MainboardVersionName = RobotResponse.EepromString.Values[0].Value;
            return result;
        }
        /// <summary>
        /// Analyzes the incoming miscellaneous message.
        /// </summary>
        /// <param name='incoming_packet'>
        /// Incoming_packet.
        /// </param>
        /// <param name='message_size'>
        /// Message_size.
        /// </param>
        /// <param name='packet_type'>
        /// Packet_type.
        /// </param>
        /// <param name='message_id'>
        /// Message_id.
        /// </param>
        /// <param name='indication_byte_1'>
        /// Indication_byte_1.
        /// </param>
        /// <param name='indication_byte_2'>
        /// Indication_byte_2.
        /// </param>
        public override void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // The type word at offset 6 is read twice: once as an int, used to index the Types
            // table, and once as the enum, used to choose the switch branch.
            int type = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);

            MiscellaneousType mtype = (MiscellaneousType)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            // Types outside the Types table are ignored before any indexing, so an unknown type
            // never throws here. The check runs after mtype is computed, which is harmless because
            // the cast itself does not validate.
            if (type < 0 || type >= RobotResponse.Miscellaneous.Types.Count())
                return;
            // Every accepted reply records its type number in its slot, including cases below that
            // read no payload.
            RobotResponse.Miscellaneous.Types[type].Type = type;
            switch (mtype)
            {
                case MiscellaneousType.Ds_near_by:
                    // Single-byte fields are read straight from the packet. The payload starts at
                    // offset 8, right after the type word.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];//1B near by state:0- not nearby, 1- nearby
                    break;
                case MiscellaneousType.Vb_on_off:
                    RobotResponse.Miscellaneous.Types[type].Values[0] = (int)mtype; //VB on off
                    break;
                case MiscellaneousType.eeprom_param_id_number:
                    // Two unsigned words in a row: the id at offset 8 and its data value at offset
                    // 10.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//1W mannager id
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);//1W data Value
                    break;
                case MiscellaneousType.mainboard_current_consumption:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//2W battery_cal
                    break;
                case MiscellaneousType.battery_current_calibration:
                    // Calibration values are converted through short so that negative offsets and
                    // gains stay negative instead of appearing as values above 32767.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));//2W bat_half_point_offset
                    RobotResponse.Miscellaneous.Types[type].Values[2] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));//2W bat_gain
                    break;
                case MiscellaneousType.mow_configuration:
                    // The layout is not word-aligned: a byte at 8, a signed word at 9–10, then a
                    // byte at 11.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];//1W mow_enable
                    RobotResponse.Miscellaneous.Types[type].Values[2] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9));                               //2W mow_overcurrent_limit
                    RobotResponse.Miscellaneous.Types[type].Values[3] = incoming_packet[11];                               //1W mow_motors_num
                    break;
                case MiscellaneousType.drive_configuration:
                    // Two signed words at 8 and 10 are followed by a single byte at 12, and then
                    // another signed word at the constant offset.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));       //2W drive_max_pwm
                    RobotResponse.Miscellaneous.Types[type].Values[2] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));                     //2W drive_overcurrent_limit
                    RobotResponse.Miscellaneous.Types[type].Values[3] = incoming_packet[12];                              //1W drive_motors_num
                    RobotResponse.Miscellaneous.Types[type].Values[4] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS));                    //2W drive_stuck_timeout_s
                    break;
                case MiscellaneousType.bluetooth_mainboard_serial_number:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];                               //1W status
                    break;
                case MiscellaneousType.bluetooth_device_name:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];                               //1W status
                    break;
                // Status byte first, then a 12-character text from offsets 9 through 20, one byte
                // per character.
                case MiscellaneousType.bluetooth_test:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];                               //1W status
                    // The string is reset before appending, so a new reply does not add to the
                    // text of the previous one.
                    RobotResponse.Miscellaneous.Types[type].ValuesString[1] = string.Empty;
                    for (int i = 0; i <= 11; i++)
                        RobotResponse.Miscellaneous.Types[type].ValuesString[1] += Convert.ToChar(incoming_packet[9 + i]);
                    break;
                case MiscellaneousType.bluetooth_final_test:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];                               //1W status
                    break;
                case MiscellaneousType.battery_current:
                    // All four current readings are signed words, so negative readings are kept.
                    RobotResponse.Miscellaneous.Types[type].Values[0] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));      //2W Isolated measured value
                    RobotResponse.Miscellaneous.Types[type].Values[1] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));                             //2W Not isolated measured value  
                    RobotResponse.Miscellaneous.Types[type].Values[2] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 12));                             //2W Isolated measured value - GAIN
                    RobotResponse.Miscellaneous.Types[type].Values[3] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION));                                     //2W Not isolated measured value - GAIN
                    break;
                // Unpacks a long settings record, writing slots 1 onward in packet order. Several
                // slot indexes and packet offsets are given by named constants rather than
                // literals, so a change to those constants moves both where data is read from and
                // where it is stored.
                case MiscellaneousType.zones_information:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];//1W Zones num
                    RobotResponse.Miscellaneous.Types[type].Values[2] = incoming_packet[9];//1W Work_mode
                    RobotResponse.Miscellaneous.Types[type].Values[3] = incoming_packet[10];//1W Selected_zone
                    RobotResponse.Miscellaneous.Types[type].Values[4] = incoming_packet[11];//1W Ignore friend
                    RobotResponse.Miscellaneous.Types[type].Values[5] = incoming_packet[12];//1W Out friend counter
                    RobotResponse.Miscellaneous.Types[type].Values[6] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS];//1W working_mechanism_current_percent_gain
                    RobotResponse.Miscellaneous.Types[type].Values[7] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION];//1W friend_max_out_session
                    RobotResponse.Miscellaneous.Types[type].Values[8] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID];                   //2W friend_max_out_session
                    RobotResponse.Miscellaneous.Types[type].Values[9] = incoming_packet[16];                   //2W high_current_detect_limit
                    RobotResponse.Miscellaneous.Types[type].Values[10] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID];                   //2W med_current_detect_limit
                    RobotResponse.Miscellaneous.Types[type].Values[11] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM];                   //2W max_mow_period_before_retry_station
                    RobotResponse.Miscellaneous.Types[type].Values[12] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_PWM];                   //2W min_mow_period_before_retry_station
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT];                   //2W stuck robot retry_time
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION] = incoming_packet[21];                   //1W mow_backward_time_on_wire
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_CURRENT];                   //1W mow_backward_time_on_obstacle
                    // The ulong helper's result is cast to int, so any value above int.MaxValue
                    // wraps to a negative number.
                    RobotResponse.Miscellaneous.Types[type].Values[16] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 23);//3W mow_off_wire_max_ticks
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_SPEED);//3W mow_on_wire_max_ticks
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_PWM] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_AMPLITUDE);//3W mow_on_wire_zones_keep_sess
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT);//3W mow_on_wire_time_prediction_sess
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_PWM);//3W mow_off_wire_time_prediction_sess
                    RobotResponse.Miscellaneous.Types[type].Values[21] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_CURRENT);//3W mow_on_wire_extreme_time_prediction_sess
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_CURRENT] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 43);//3W mow_off_wire_extreme_time_prediction_sess
                    RobotResponse.Miscellaneous.Types[type].Values[23] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_IN_OUT_COUNT);//3W no_wire_signal_counter
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_SPEED] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ROBOT_HEADING_DIRECTION];//1W wire_amplitude
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_SPEED] = incoming_packet[56];//1W wire_amplitude
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_OVERCURRENT] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_ACCUMULATE_DISTANCE];//1W obstacle_handle_time_max_duration
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_PWM] = incoming_packet[58];//1W wire_current_limit
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_PWM] = incoming_packet[59];//1W wire_current_detect_period
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_SPEED] = incoming_packet[60];//1W wire_current_gain
                    RobotResponse.Miscellaneous.Types[type].Values[30] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_LEFT_TICKS];//1W wire_amplitude
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_SPEED] = incoming_packet[62];//1W wire_current_level
                    RobotResponse.Miscellaneous.Types[type].Values[32] = incoming_packet[63];//1W wire_amplitude
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_CURRENT] = incoming_packet[64];//1W wire_current_level
                    RobotResponse.Miscellaneous.Types[type].Values[34] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_DRIVE_ODO_RIGHT_TICKS];//1W wire_amplitude
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_CURRENT] = incoming_packet[66];//1W wire_current_level
                    RobotResponse.Miscellaneous.Types[type].Values[36] = incoming_packet[67];//1W wire_amplitude
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_LEFT_TEMPERATURE] = incoming_packet[68];//1W wire_current_level
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_RIGHT_TEMPERATURE] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HUMIDITY_READING];//1W Bumper_status
                    // One flags byte is split into seven separate 0/1 slots, bits 0 through 6. For
                    // example, a byte of 0x05 sets the slots for bits 0 and 2 to 1 and the other
                    // five to 0. Bit 7 is not read.
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_MOW_OVERCURRENT] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] & 0x01; //front_ir_bumper_hitted	Right front IR bumper notification.	bool	Value: 0 - not pressed, 1 - pressed
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_X] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] >> 1) & 0x01; //rear_ir_bumper_hitted	Right rear IR bumper notification.	bool	Value: 0 - not pressed, 1 - pressed
                    RobotResponse.Miscellaneous.Types[type].Values[41] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] >> 2) & 0x01; //front_lidar_bumper_hitted	Left front Lidar bumper notification.	bool	Value: 0 - not pressed, 1 - pressed
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Y] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] >> 3) & 0x01; //rear_lidar_bumper_hitted	Left rear Lidar bumper notification.	bool	Value: 0 - not pressed, 1 - pressed
                    RobotResponse.Miscellaneous.Types[type].Values[43] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] >> 4) & 0x01; //pad_wheel_hitted	Driver bumper wheel notification.	bool	Value: 0 - not pressed, 1 - pressed
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_Z] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] >> 5) & 0x01; //single_bumper_hitted	Single bumper notification.	bool	Value: 0 - not pressed, 1 - pressed
                    RobotResponse.Miscellaneous.Types[type].Values[45] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_FRONT_WHEEL_ODO_TICKS] >> 6) & 0x01; //any_ir_bumper_hitted	Any IR bumper notification.	bool	Value: 0 - not pressed, 1 - pressed
                    // An unsigned word at offset 71, followed by single bytes at 73 and the two
                    // constant offsets.
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_WIRE_STATE] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 71);//2W wire_charge_current_level
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_WIRE_LEFT_AMPLITUDE] = incoming_packet[73];//1W front_lidar_deviation_angle
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_WIRE_RIGHT_AMPLITUDE] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HANDLE_STATE];//1W rear_lidar_deviation_angle
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_WIRE_GAIN] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_HANDLE_READING];//1W robot_heading_direction
                    break;
                // Weekly program fields are packed as bits inside bytes. Byte 8 holds an enable
                // flag in bit 0 and the hour in bits 1–7. For example, 0x1F gives enable 1 and
                // hour 15.
                case MiscellaneousType.weekly_program:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = (incoming_packet[8] & 0x01); //weeklyProgramEnable	Enabling or disabling of automatic operation at predefine hour.	bool	Value: 0 – disallow, 1 – allow
                    RobotResponse.Miscellaneous.Types[type].Values[2] = (incoming_packet[8] >> 1) & 0x7F; //mowWeeklyProgramSettingsHour	Hour period in which weekly mow program can be run.	int	Value in range: 0 - 23
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT] = incoming_packet[23];
                    RobotResponse.Miscellaneous.Types[type].Values[3] = (incoming_packet[9]);
                    RobotResponse.Miscellaneous.Types[type].Values[4] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] & 0x01);
                    RobotResponse.Miscellaneous.Types[type].Values[5] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] >> 1) & 0x01;
                    RobotResponse.Miscellaneous.Types[type].Values[6] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 16);
                    RobotResponse.Miscellaneous.Types[type].Values[7] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM);
                    RobotResponse.Miscellaneous.Types[type].Values[8] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_CURRENT);
                    RobotResponse.Miscellaneous.Types[type].Values[9] = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_CURRENT);
                    // Byte 10 holds three 2-bit fields at bits 0–1, 2–3 and 4–5. For example, 0x39
                    // gives 1, 2 and 3. Bits 6–7 are not read.
                    RobotResponse.Miscellaneous.Types[type].Values[10] = (incoming_packet[10] & 0x03);
                    RobotResponse.Miscellaneous.Types[type].Values[11] = (incoming_packet[10] >> 2) & 0x03;
                    RobotResponse.Miscellaneous.Types[type].Values[12] = (incoming_packet[10] >> 4) & 0x03;
                    // Bytes 11 and 12, and the bytes at the next two constant offsets, each hold
                    // two 4-bit fields, low nibble first. For example, 0xA3 gives 3 and then 10.
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS] = (incoming_packet[11] & 0x0F);
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION] = (incoming_packet[11] >> 4) & 0x0F;
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID] = (incoming_packet[12] & 0x0F);
                    RobotResponse.Miscellaneous.Types[type].Values[16] = (incoming_packet[12] >> 4) & 0x0F;
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS] & 0x0F;
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_LEFT_PWM] = (incoming_packet[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS] >> 4) & 0x0F;
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_DRIVE_RIGHT_PWM] = incoming_packet[API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION] & 0x0F;
                    break;
                // The text is 12 characters from offsets 8 through 19, one byte per character,
                // reset first so it replaces the earlier value.
                case MiscellaneousType.bluetooth_robot_mac_address:
                    RobotResponse.Miscellaneous.Types[type].ValuesString[1] = string.Empty;
                    for (int i = 0; i <= 11; i++)
                        RobotResponse.Miscellaneous.Types[type].ValuesString[1] += Convert.ToChar(incoming_packet[8 + i]);
                    break;
                case MiscellaneousType.robot_state:
                    // Byte 8 packs the state flags. Bits 0–1 form a 2-bit field and bits 2 through
                    // 7 are single flags. For example, 0x45 gives field 1, with bits 2 and 6 set.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = (incoming_packet[8] & 0x03);                   //2W 'is_moving'                                    
                    RobotResponse.Miscellaneous.Types[type].Values[2] = (incoming_packet[8] >> 2) & 0x01;              //1W 'is_battery_charging'                          
                    RobotResponse.Miscellaneous.Types[type].Values[3] = (incoming_packet[8] >> 3) & 0x01;              //1W 'is_nearby_wire'                               Driver buttons pressed
                    RobotResponse.Miscellaneous.Types[type].Values[4] = (incoming_packet[8] >> 4) & 0x01;              //1W 'is_following_wire'                            after mow period complete
                    RobotResponse.Miscellaneous.Types[type].Values[5] = (incoming_packet[8] >> 5) & 0x01;              //1W 'is_picked_up'                                 
                    RobotResponse.Miscellaneous.Types[type].Values[6] = (incoming_packet[8] >> 6) & 0x01;              //1W 'is_sleeping'                                  Driver buttons pressed
                    RobotResponse.Miscellaneous.Types[type].Values[7] = (incoming_packet[8] >> 7) & 0x01;              //1W 'is_self_testing'                              
                    // Byte 9 holds a 3-bit field in bits 0–2 and a 2-bit field in bits 3–4.
                    RobotResponse.Miscellaneous.Types[type].Values[9] = (incoming_packet[9] & 0x07);                   //1W 'sound_ready_to_play'                          
                    RobotResponse.Miscellaneous.Types[type].Values[10] = (incoming_packet[9] >> 3) & 0x03;             //1W 'is_mowing'                                    
                    // Byte 10 is stored whole in slot 11, and its top bit is also stored
                    // separately in slot 8. For example, 0x81 stores 129 in slot 11 and 1 in slot
                    // 8, so slot 11 still includes that top bit.
                    RobotResponse.Miscellaneous.Types[type].Values[11] = (incoming_packet[10]);                        //1W 'mow_enabled'(after enable success) 			Driver buttons pressed after mow period complete
                    RobotResponse.Miscellaneous.Types[type].Values[8] = (incoming_packet[10] >> 7) & (0x01);           //1W 'roller'                                       Driver buttons pressed state                             
                    RobotResponse.Miscellaneous.Types[type].Values[12] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11);          //2W 'battery_voltage'                              
                    RobotResponse.Miscellaneous.Types[type].Values[API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS);    //2W 'battery_amperage'                             
                    break;
                // This type carries no payload that is stored, so only the type number set above
                // is kept.
                case MiscellaneousType.misc_information:
                    break;
                case MiscellaneousType.eeprom_params_check_default:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//2W region
                    break;
                case MiscellaneousType.rom_memory_partition_crc:
                    // The CRC word at offset 8 is written both to RomMemory.Values[0] and to the
                    // miscellaneous slot, so readers of either see the same value.
                    RobotResponse.RomMemory.Values[0].Value = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//2W region
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//ROM_MEMORY_PARTITION_CRC
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);//ERRORS
                    break;
                case MiscellaneousType.menu_place_id_get:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//2W menu place id
                    break;
                case MiscellaneousType.inactive_time_set:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    break;
                case MiscellaneousType.coprocessor_get_wire_history_frequencies_table:
                    // The frequency table is read only when byte 1 is larger than the constant.
                    // Shorter replies leave the previous table values in place.
                    if (incoming_packet[1] > API_MSG_TYPE_RS_TELEMETRY_ACCELEROMETER_X)
                    {
                        // count is the payload length in bytes: byte 1 minus 9 framing bytes. For
                        // example, byte 1 = 19 gives count 10.
                        int count = incoming_packet[1] - 9; //9 bytes from start and end
                        int valuesCount = RobotResponse.Miscellaneous.Types[type].Values.Count();
                        // Steps two bytes at a time and stops at count, at the end of the packet
                        // (both bytes of each word must be present), or at the end of Values. Word
                        // i/2 goes to slot i/2+1, so slot 0 is never written. With count 10, six
                        // signed words from offsets 8 through 18 fill slots 1 to 6.
                        for (int i = 0; i <= count && 9 + i < incoming_packet.Length && i / 2 + 1 < valuesCount; i += 2)
                            RobotResponse.Miscellaneous.Types[type].Values[i / 2 + 1] = (int)GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8 + i));//2W frequency value   
                    }
                    break;
                case MiscellaneousType.coprocessor_get_settings:
                    // A byte at 8 and unsigned words at 9 and 11 are followed by three signed
                    // words at constant offsets.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];//BYTE high_sonar_threshold_in_cm
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9);//WORD high_sonar_rising_boundary_in_cm
                    RobotResponse.Miscellaneous.Types[type].Values[3] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11);//	Value: 1 – ExcessObstacle	
                    RobotResponse.Miscellaneous.Types[type].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_ROBOT_BUTTONS));//WORD
                    RobotResponse.Miscellaneous.Types[type].Values[5] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_SOFTWARE_VERSION_RELEASE_ID));//WORD
                    RobotResponse.Miscellaneous.Types[type].Values[6] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MSG_TYPE_RS_TELEMETRY_HARDWARE_VERSION_ID));//WORD			
                    break;
                case MiscellaneousType.coprocessor_get_version:
                    // A version word at offset 8 is followed by two single bytes at 10 and 11.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);//2W region
                    RobotResponse.Miscellaneous.Types[type].Values[2] = incoming_packet[10];
                    RobotResponse.Miscellaneous.Types[type].Values[3] = incoming_packet[11];
                    break;
                // These types, and any enum value not listed, store nothing beyond the type number
                // written before the switch, because there is no default branch.
                case MiscellaneousType.anti_theft_password_reset:
                    break;
                case MiscellaneousType.bluetooth_operation_mode_set:
                    break;
                case MiscellaneousType.zone_remove:
                    break;
                case MiscellaneousType.anti_theft_lock_deactivate:
                    break;
                case MiscellaneousType.user_message_clear:
                    break;
                case MiscellaneousType.marker_information:
                    break;
                case MiscellaneousType.uart_1_rx_source_connector:
                    break;

                case MiscellaneousType.menu_main_menu_display:
                    break;

                case MiscellaneousType.floater_state:
                    break;

                case MiscellaneousType.spare:
                    break;

                case MiscellaneousType.bluetooth_robot_device_info:
                    break;

                case MiscellaneousType.connector_communication_keep_alive:
                    break;

                case MiscellaneousType.charge_disable:
                    break;

                case MiscellaneousType.set_battery_capacity:
                    break;

                case MiscellaneousType.inactive_time_set_default:
                    break;

                case MiscellaneousType.charge_test:
                    break;
                case MiscellaneousType.bumper_fake_event:
                    break;

                case MiscellaneousType.gsm_on_off:
                    break;

                case MiscellaneousType.coprocessor_set_baud_rate:
                    break;

                case MiscellaneousType.coprocessor_set_settings:
                    break;

            }
        }


        #endregion

        #region [--- Main Request ---]
        /// <summary>
        /// Robots the reset sleep counter.
        /// </summary>
        /// <returns><c>true</c>, if reset sleep counter was robotd, <c>false</c> otherwise.</returns>
        public override bool Robot_reset_sleep_counter(bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // Sends the reset-sleep-counter command with an empty payload. By default it does not
            // wait, and with wait_for_ack it waits up to 500 ms.
            return RobotSendMiscellaneous((int)MiscellaneousType.reset_sleep_counter, new List<byte>(), wait_for_ack, max_waiting_time);
        }



        /// <summary>
		/// Get_calibrations_state
		/// </summary>
		/// <returns></returns>
		public override Dictionary<int, bool> Get_calibrations_state()
        {
            // Always returns a new, empty dictionary, so callers get no calibration entries for
            // this robot.
            System.Collections.Generic.Dictionary<int, bool> result = new System.Collections.Generic.Dictionary<int, bool>();

            return result;
        }

        #endregion

        #region [--- BIT and SBIT Request ---]

        /// <summary>
        /// Clears the pending test, so any BIT reply that arrives afterward is dropped by the guard
        /// in the reply parser.
        /// </summary>
        public override void BitClear()
        {
            Current_bit = null;
        }
        /// <summary>
		/// Robots the send BIT.
		/// </summary>
		/// <returns><c>true</c>, if send BIT was robotd, <c>false</c> otherwise.</returns>
		/// <param name="bit_type">bit type.</param>
		/// <param name="bit_name">bit name.</param>
		/// <param name="params_to_change">Parameters to change.</param>
		/// <param name="wait_for_ack">wait for ack untill max time </param>
        /// <param name="max_waiting_time">max wait time for ack </param>
		public override bool RobotSendBIT(byte bit_type, string bit_name, System.Collections.Generic.Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 3)
        {
            // Enum.Parse matches bit_name against the BitNormalType member names,
            // case-sensitively, and throws ArgumentException when no member matches, before
            // anything is sent.
            BitNormalType type = (BitNormalType)Enum.Parse(typeof(BitNormalType), bit_name);
            // Forwards to the overload that takes the numeric BIT id, passing the change, wait and
            // retry settings through unchanged.
            return RobotSendBIT(bit_type, (int)type, params_to_change, wait_for_ack, max_waiting_time, max_retry);
        }

        #endregion
    }
     #endregion

}
