/*
 * Builds and sends robot command packets, and decodes A2D readings from incoming packets. Every
 * sender puts its payload into a byte list and hands it to RobotPreparePacketToSend, with the
 * message ID looked up by name through Manager (RunBIT uses ApiMessageId.Bit instead). It then
 * sends the result through RobotPacketSend. When the caller asks for an acknowledgement, the
 * sender blocks on the matching RobotResponse AutoResetEvent. It returns false if that event is
 * not signalled within max_waiting_time milliseconds.
 */
using Infra;
using Infra.General_Classes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {

        /// <summary>
        /// Starts the built-in test held in Current_bit and returns false at once if none is set.
        /// The payload is 0, 1 and the bit number, then a parameter count and two bytes per
        /// parameter. For example, bit number 7 with two parameters gives eight bytes: 0, 1, 7, 2,
        /// then two bytes for each value.
        /// </summary>
        private bool RunBIT(Dictionary<int, int> params_to_change = null, bool wait_for_ack = false, int max_waiting_time = 3000, int max_retry = 10)
        {
            List<byte> command_data = new List<byte>();
            if (Current_bit == null)
                return false;
            // Resets the test's result state before sending, so results that arrive later belong
            // to this run.
            Current_bit.Clear();
            Current_bit.TestFinished = false;
            command_data.Add(0);
            command_data.Add(1);
            command_data.Add((byte)Current_bit.Bitnumber);
            Bit_result_recive_counter = 5;
            Current_bit.LastMessageID = 0;
            if (params_to_change != null)
                Current_bit.Params_to_change = params_to_change;

            if (Current_bit.Actual_input_parameters.Count > 0)
            {
                command_data.Add((byte)Current_bit.Actual_input_parameters.Count);
                // Each key is used as an index into Actual_input_parameters, so keys must fall
                // inside that list's range.
                foreach (KeyValuePair<int, int> ptc in Current_bit.Params_to_change)
                {
                    Current_bit.Actual_input_parameters[ptc.Key].Value = ptc.Value;
                }

                foreach (NameValue param in Current_bit.Actual_input_parameters)
                {
                    // Each value is cast to short, so only the low 16 bits are sent, in the byte
                    // order of Convert_short_value_to_byte_array.
                    byte[] bytes = GlobalFunctions.Convert_short_value_to_byte_array((short)param.Value);
                    command_data.Add(bytes[0]);
                    command_data.Add(bytes[1]);
                }

            }
            else
            {
                // A zero count tells the receiver that no parameter bytes follow.
                command_data.Add(0);
            }
            // Times the send and the acknowledgement wait, only for the log lines below.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Restart();
            // Passes 5 as the final argument to RobotPacketSend.
            RobotPacketSend(RobotPreparePacketToSend(ApiMessageId.Bit.GetHashCode(), null, null, command_data, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED), 5);

            if (wait_for_ack)
            {
                RobotResponse.Acknowledge.AutoResetEvent.Reset();
                // On timeout, asks the robot whether the test is running. The send is still
                // treated as a success when BitTestActive reports true; null or false returns
                // false.
                if (!RobotResponse.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                {
                    Logger.Log.Info($"RK Bit send,BIT ID = {Current_bit.Bitid}, Ack didnt recived, timeout = {stopwatch.Elapsed.TotalMilliseconds}");
                    stopwatch.Stop();
                    // Check is Test Active
                    bool? res = BitTestActive();
                    if (res == null)
                    {
                        Logger.Log.Info($"RK Bit send, TestActive not responding");
                    }
                    else if (res.Value == true)
                    {
                        Logger.Log.Info($"RK Bit send, Test Active.");
                        return true;
                    }
                    return false;
                }
            }
            // Without wait_for_ack, this line is reached right after sending, so it logs and
            // returns true without any acknowledgement.
            Logger.Log.Info($"RK Bit send, BIT ID = {Current_bit.Bitid}, Ack recived , timeout = {stopwatch.Elapsed.TotalMilliseconds}");
            stopwatch.Stop();
            return true;
        }

        public override bool RobotSendEepromParamSet(int param_id, uint param_value, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            // The uint is converted with the long converter, so the payload has as many bytes as
            // Convert_long_value_to_byte_array produces.
            List<byte> parameters = GlobalFunctions.Convert_long_value_to_byte_array(param_value).ToList();
            if (wait_for_ack)
                RobotResponse.EepromParameter.EepromParamsSetAutoResetEvent.Reset();
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Eeprom_param_set"), null, null, parameters, param_id, API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_PERCENT, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                if (!RobotResponse.EepromParameter.EepromParamsSetAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendEepromStringSet(int param_id, string param_value, bool wait_for_ack = true, int max_waiting_time = 3000)
        {
            // A null string returns false without sending anything.
            if (param_value == null)
                return false;
            List<byte> parameters = new List<byte>();
            // Encoding.ASCII replaces characters outside ASCII with '?', so each character yields
            // exactly one byte.
            List<byte> value_as_byte_list = Encoding.ASCII.GetBytes(param_value.ToCharArray()).ToList();
            // Length-prefixed payload: for example, "AB" becomes 2, 65, 66.
            parameters.Add((byte)value_as_byte_list.Count);

            foreach (byte b in value_as_byte_list)
            {
                parameters.Add(b);
            }

            if (wait_for_ack)
                RobotResponse.EepromString.EepromStringSetAutoResetEvent.Reset();
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("eeprom_string_set"), null, null, parameters, param_id, API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_PERCENT, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                if (!RobotResponse.EepromString.EepromStringSetAutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the caller's bytes unchanged as the payload.
        /// </summary>
        public override bool RobotSendAutomaticOperation(List<byte> parameters, bool wait_for_ack = false, int max_waiting_time = 3000)
        {
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Automatic_operation"), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                RobotResponse.AutomaticOperation.AutoResetEvent.Reset();
                if (!RobotResponse.AutomaticOperation.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotFakeButtonPress(byte button_index, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            // The payload is two bytes: the button index, then the constant
            // API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_PERCENT.
            List<byte> parameters = new List<byte>() { button_index, API_MSG_TYPE_RK_TELEMETRY_BATTERY_1_PERCENT };
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Fake_button_press"), null, null, parameters, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                RobotResponse.FakeButton.AutoResetEvent.Reset();
                if (!RobotResponse.FakeButton.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendEnterSleepMode(int sleep_type, int wake_up_by_charge_voltage, bool wait_for_ack = false, int max_waiting_time = 500, int? wake_up_by_lift = 0)
        {
            // Each of the three arguments is cast to byte, so only its low 8 bits are sent;
            // wake_up_by_lift defaults to 0.
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Sleep"), null, null, new List<byte>() { (byte)sleep_type, (byte)wake_up_by_charge_voltage, (byte)wake_up_by_lift }, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                RobotResponse.Sleep.AutoResetEvent.Reset();
                if (!RobotResponse.Sleep.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendFinalTestEnable(bool wait_for_ack = false, int max_waiting_time = 500)
        {

            // This command carries no payload, so null is passed as the data list.
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Final_test_enable"), null, null, null, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                RobotResponse.FinalTestEnable.AutoResetEvent.Reset();
                if (!RobotResponse.FinalTestEnable.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendChargePrepare(bool wait_for_ack = false, int max_waiting_time = 500)
        {

            // Like the final test enable command, this one sends no payload bytes.
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Charge_prepare"), null, null, null, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                RobotResponse.ChargePrepare.AutoResetEvent.Reset();
                if (!RobotResponse.ChargePrepare.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }
            return true;
        }

        public override bool RobotSendChargeExit(short charge_postpone_time_menu, byte charge_postpone_time_charge_volt, bool wait_for_ack = false, int max_waiting_time = 500)
        {

            List<byte> data_to_send = new List<byte>();
            // The payload is three bytes: the short postpone time as two bytes, then the
            // charge-voltage byte.
            data_to_send.AddRange(GlobalFunctions.Convert_short_value_to_byte_array(charge_postpone_time_menu).ToList());
            data_to_send.Add(charge_postpone_time_charge_volt);
            RobotPacketSend(RobotPreparePacketToSend(Manager.GetAPIMessageID("Charge_exit"), null, null, data_to_send, 0, 0, API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_SPEED));
            if (wait_for_ack)
            {
                RobotResponse.ChargeExit.AutoResetEvent.Reset();
                if (!RobotResponse.ChargeExit.AutoResetEvent.WaitOne(max_waiting_time))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the entry count from byte 8 of the packet, then unsigned 16-bit values starting at
        /// byte 9. For example, a count of 3 reads values at offsets 9, 11 and 13 into
        /// A2D.Values[0..2].
        /// </summary>
        public override void AnalyzeIncomingA2DMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int i, counter = (int)incoming_packet[8];

            for (i = 0; i < counter; ++i)
            {
                try
                {
                    // An entry whose index is outside Values or has no A2dIndex name throws here.
                    // The exception is swallowed, so the remaining entries are still processed.
                    RobotResponse.A2D.Values[i].Value = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9 + i * 2);
                    RobotResponse.A2D.Values[i].Name = Enum.GetName(typeof(A2dIndex), i).ToString();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Reads one byte for byte, or two bytes as an unsigned 16-bit value for short, at index.
        /// Any other type returns -1.
        /// </summary>
        public int ConvertObject(byte[] incoming_packet, int index, Type type)
        {
            if (type == typeof(byte))
                return incoming_packet[index];
            else if (type == typeof(short))
                return GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, index);
            return -1;
        }
    }
}
