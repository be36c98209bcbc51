/*
 * Decodes reply packets from an RT robot into shared state by reading bytes, 16-bit words and
 * 32-bit values at fixed offsets. The values go into the pending built-in test, the RobotResponse
 * tables, the global Robot_info object or a published event. Each handler overrides a RobotAPI
 * method and receives the raw packet. The BIT handler hands its filled test object to
 * Manager.Test_result_handler, and the previous-operations reply goes out through the robot-info
 * event aggregator instead of being stored. The miscellaneous handler dispatches on a type code at
 * offset 6 and needs RobotResponse.Miscellaneous.Types to already hold an entry for that code; a
 * reply must reach the highest fixed offset its handler reads.
 */
using Infra;
using Infra.Events;
using Infra.GlobalVariables;
using Infra.RobotObjects;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Server
{
    public partial class RtAPI : RobotAPI
    {
        /// <summary>
        /// Fills the pending test object Current_bit from a BIT reply and passes it on to
        /// Manager.Test_result_handler. If either the BIT list or the current test is missing, the
        /// reply is dropped and nothing is updated.
        /// </summary>
        public override void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            if (DataStore.BITList == null || Current_bit == null)
                return;

            var timestamp = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);

            // The error code is first read from the word at offset 12, and the next line turns it
            // into the pass flag.
            Current_bit.RecivedErrorID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 12);
            // bit passed, no errors
            Current_bit.TestPassed = (Current_bit.RecivedErrorID == 0);
            // When the last sent test id was 26, the error code is taken from offset 10 instead.
            // That overwrites the value read from offset 12 and recomputes the pass flag.
            if (bit_send_id == 26)
            {
                Current_bit.RecivedErrorID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
                // bit passed, no errors
                Current_bit.TestPassed = (Current_bit.RecivedErrorID == 0);
            }
            // Output parameters are read as consecutive 16-bit words starting at offset 6, one
            // word per list entry: entry 0 from offset 6, entry 1 from 8, entry 2 from 10 and so
            // on. Each word goes through Convert_ushort_to_short before it is stored.
            if (Current_bit.OutputParametersList != null)
            {
                // Any exception raised while reading is swallowed. Entries written before it keep
                // their new values, later entries keep their previous values, and the result
                // handler below still runs.
                try
                {
                    for (int i = 0; i < Current_bit.OutputParametersList.Count; i++)
                    {
                        if (i == Current_bit.OutputParametersList.Count)
                        {
                            break;
                        }
                        Current_bit.OutputParametersList[i].Value = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6 + (i * 2)));
                    }
                }
                catch { }
            }

            // Runs for every reply that passed the null check, whether or not the test passed.
            Manager.Test_result_handler(Current_bit);
        }
        /// <summary>
        /// Lets the base class parse the EEPROM string reply first, then copies four of its string
        /// entries into the global robot info. The base result is returned unchanged and the copies
        /// are made whatever it was, so the Values collection must have an entry at index 15.
        /// </summary>
        public override bool AnalyzeIncomingEepromStringGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            var retVal = base.AnalyzeIncomingEepromStringGetMessage(incoming_packet, message_size, packet_type, message_id, indication_byte_1, indication_byte_2);

            GlobalVariables.Robot_info.RobotSerialNumber = RobotResponse.EepromString.Values[2].Value;
            GlobalVariables.Robot_info.MainboardSerialNumber = RobotResponse.EepromString.Values[3].Value;
            GlobalVariables.Robot_info.MainboardVersionName = RobotResponse.EepromString.Values[1].Value;

            // The GSM-parameters miscellaneous reply also writes this IMEI, so whichever reply
            // arrives last decides the stored value.
            GlobalVariables.Robot_info.GSMInfo.IMEI = RobotResponse.EepromString.Values[15].Value;
            return retVal;
        }
        /// <summary>
        /// Decodes a miscellaneous reply whose 16-bit type code sits at offset 6 and stores its
        /// payload, from offset 8 on, into the matching entry of RobotResponse.Miscellaneous.Types.
        /// The reply is ignored when RobotResponse is null or no entry matches the code. A matched
        /// code with no case below changes nothing.
        /// </summary>
        public override void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            var miscellaneous_type = (MiscellaneousType)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            // Compares each entry's Type with the enum value's hash code and returns when no entry
            // matches.
            if (this.RobotResponse?.Miscellaneous.Types.Find(param => param.Type == miscellaneous_type.GetHashCode()) == null)
                return;

            // The matched entry's Type is then used as a position in the Types list. The writes
            // below reach the intended entry only while each entry sits at the index equal to its
            // own Type code.
            var type = this.RobotResponse.Miscellaneous.Types.Find(param => param.Type == miscellaneous_type.GetHashCode()).Type.GetHashCode();
            switch (miscellaneous_type)
            {
                case MiscellaneousType.eeprom_param_id_number:
                    // Two words, at offsets 8 and 10, go to Values[1] and Values[2].
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
                    break;
                case MiscellaneousType.mainboard_current_consumption:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    break;
                case MiscellaneousType.battery_current_calibration:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    break;
                // These Bluetooth replies carry a single status byte at offset 8, stored in
                // Values[1].
                case MiscellaneousType.bluetooth_mainboard_serial_number:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    break;
                case MiscellaneousType.bluetooth_device_name:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    break;
                // A status byte at offset 8 is followed by exactly 12 bytes at offsets 9 to 20,
                // each turned into one character of ValuesString[1]. The string is cleared first
                // so a repeated reply does not append to the previous text.
                case MiscellaneousType.bluetooth_test:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[type].ValuesString[1] = string.Empty;
                    for (int i = 0; i < 12; i++)
                        RobotResponse.Miscellaneous.Types[type].ValuesString[1] += Convert.ToChar(incoming_packet[9 + i]);
                    break;
                // Mixed-width layout: a byte at 8, a word spanning 9 and 10 converted with
                // Convert_ushort_to_short, then a byte at 11.
                case MiscellaneousType.mow_configuration:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9));
                    RobotResponse.Miscellaneous.Types[type].Values[3] = incoming_packet[11];

                    break;
                // Two words at 8 and 10 and a byte at 12 come first. The word after them starts at
                // the odd offset 13 because of that single byte.
                case MiscellaneousType.drive_configuration:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.Miscellaneous.Types[type].Values[3] = incoming_packet[12];
                    RobotResponse.Miscellaneous.Types[type].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13));
                    break;
                case MiscellaneousType.bluetooth_final_test:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    break;
                // Words are stored in swapped pairs: offset 8 goes to Values[2] and 10 to
                // Values[1], then 12 goes to Values[4] and 14 to Values[3].
                case MiscellaneousType.battery_current:
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                    RobotResponse.Miscellaneous.Types[type].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 12));
                    RobotResponse.Miscellaneous.Types[type].Values[3] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 14));
                    break;

                // Exactly 12 bytes, offsets 8 to 19, become the 12 characters of ValuesString[0],
                // one character per byte. No separate status byte is kept for this type.
                case MiscellaneousType.bluetooth_robot_mac_address:
                    RobotResponse.Miscellaneous.Types[type].ValuesString[0] = string.Empty;
                    for (int i = 0; i < 12; i++)
                        RobotResponse.Miscellaneous.Types[type].ValuesString[0] += Convert.ToChar(incoming_packet[8 + i]);
                    break;

                case MiscellaneousType.eeprom_params_check_default:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    break;
                // The first word is written both to the miscellaneous entry and to
                // RomMemory.Values[0], so code reading either table sees the same value.
                case MiscellaneousType.rom_memory_partition_crc:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10);
                    RobotResponse.RomMemory.Values[0].Value = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    break;
                // The text length is packet byte 1 minus 10, and len + 1 characters are copied
                // from offset 8 on, stopping early at the end of the array. For example, a byte-1
                // value of 20 gives len 10 and copies 11 characters from offsets 8 to 18; a value
                // of 9 or less leaves an empty string.
                case MiscellaneousType.send_free_text:
                    int len = incoming_packet[1] - 10;
                    RobotResponse.Miscellaneous.Types[type].ValuesString[0] = string.Empty;
                    for (int i = 0; i < len + 1 && 8 + i < incoming_packet.Length; i++)
                        RobotResponse.Miscellaneous.Types[type].ValuesString[0] += Convert.ToChar(incoming_packet[8 + i]);
                    break;
                // The table is parsed only when packet byte 1 exceeds
                // API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_RIGHT; otherwise the entry keeps its old
                // values.
                case MiscellaneousType.get_wire_history_frequencies_table:
                    if (incoming_packet[1] > API_MSG_TYPE_RT_TELEMETRY_WIRE_GAIN_RIGHT)
                    {
                        // Consecutive words from offset 8 fill Values[1], Values[2] and onward,
                        // with i advancing two bytes per word. The loop stops at byte 1 minus 9,
                        // at the packet end or at the end of Values, whichever comes first. With
                        // byte 1 equal to 15, total_len is 6 and i takes 0, 2, 4 and 6, filling
                        // Values[1] to Values[4] from offsets 8, 10, 12 and 14.
                        int total_len = incoming_packet[1] - 9;
                        for (int i = 0; i < total_len + 1 && 9 + i < incoming_packet.Length && i / 2 + 1 < RobotResponse.Miscellaneous.Types[type].Values.Count(); i = i + 2)
                            RobotResponse.Miscellaneous.Types[type].Values[i / 2 + 1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8 + i));
                    }
                    break;
                // A byte at 8 is followed by five words at odd offsets 9 to 17. The first two
                // words are stored as read and the last three go through Convert_ushort_to_short.
                case MiscellaneousType.get_wire_settings:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9);
                    RobotResponse.Miscellaneous.Types[type].Values[3] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11);
                    RobotResponse.Miscellaneous.Types[type].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13));
                    RobotResponse.Miscellaneous.Types[type].Values[5] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 15));
                    RobotResponse.Miscellaneous.Types[type].Values[6] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 17));
                    break;
                // A word at offset 8 and a byte at offset 10.
                case MiscellaneousType.get_wire_version:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                    RobotResponse.Miscellaneous.Types[type].Values[2] = incoming_packet[10];
                    break;
                // Values[0] keeps the type word from offset 6 and Values[1] the count byte at
                // offset 8, and up to that many words from offset 9 then fill Values[2] onward.
                // The loop also stops when offset 10 + 2i is past the packet end or Values has no
                // slot left. A count of 3 fills Values[2] to Values[4] from offsets 9, 11 and 13.
                case MiscellaneousType.bit_dump_output_array:
                    RobotResponse.Miscellaneous.Types[type].Values[0] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    for (int i = 0; i < incoming_packet[8] && 10 + (i * 2) < incoming_packet.Length && i + 2 < RobotResponse.Miscellaneous.Types[type].Values.Count(); i++)
                        RobotResponse.Miscellaneous.Types[type].Values[i + 2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9 + (i * 2)));
                    break;
                // Uses the same count-then-words layout as the BIT dump, but leaves Values[0] as
                // it was.
                case MiscellaneousType.gsm_uart_test:
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[8];
                    for (int i = 0; i < incoming_packet[8] && 10 + (i * 2) < incoming_packet.Length && i + 2 < RobotResponse.Miscellaneous.Types[type].Values.Count(); i++)
                        RobotResponse.Miscellaneous.Types[type].Values[i + 2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9 + (i * 2)));
                    break;
                // Reads ten fixed 14-byte records at offsets 8, 22 and so on up to 134; the loop
                // ends when i reaches 148. The rows are published as an EPROMLast10OperationsEvent
                // and are not stored in the Types table.
                case MiscellaneousType.get_prev_operation_buffer:
                    List<RobotOperationDataRow> ops = new List<RobotOperationDataRow>();
                    for (int i = 8; i < 137 + 10; i = i + 14)
                    {
                        // A record whose first byte is 99 is skipped and produces no row.
                        if (incoming_packet[i] != 99)
                        {
                            // Out-of-range year, month or day bytes make the DateTime constructor
                            // throw. The empty catch drops only that record and the loop moves on.
                            try
                            {
                                RobotOperationDataRow row = new RobotOperationDataRow();
                                // The start date is built from year 2000 plus byte 0, month and
                                // day. The hour and minute from bytes 3 and 4 are added afterwards
                                // rather than passed to the constructor, so an hour of 25 moves
                                // into the next day instead of throwing.
                                DateTime start = new DateTime(2000 + incoming_packet[i], incoming_packet[i + 1], incoming_packet[i + 2]);
                                start = start.AddHours(incoming_packet[i + 3]);
                                start = start.AddMinutes(incoming_packet[i + 4]);
                                row.Date = start;

                                // The stop time takes the start's calendar date plus the hour and
                                // minute from bytes 5 and 6. A stop earlier than the start
                                // therefore stays on the same date rather than rolling forward a
                                // day.
                                DateTime stop = new DateTime(start.Year, start.Month, start.Day);
                                stop = stop.AddHours(incoming_packet[i + 5]);
                                stop = stop.AddMinutes(incoming_packet[i + 6]);

                                row.StopDate = stop;
                                RTZones zone = (RTZones)incoming_packet[i + 7];
                                // A raw STUCK value maps to Zones.Stucked, and every other raw
                                // value is shifted up by two in Zones. For example, raw 1 becomes
                                // the Zones member with value 3.
                                row.Zone = zone == RTZones.STUCK ? Zones.Stucked : (Zones)incoming_packet[i + 7] + 2;
                                // The message is the first RT error message whose ID equals the
                                // word at record offset 8, and it is null when none matches.
                                // Record offset 9 is then read through the ulong converter and
                                // cast to int as the row index.
                                row.Message = DataStore.RobotMessages.FirstOrDefault(a => a.MessageID == GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, i + 8) && a.RobotType == RobotType.RT && a.RobotMessageTypeID == RobotMessageType.Error);
                                row.Index = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, i + 9);
                                ops.Add(row);
                            }
                            catch { }
                        }
                    }
                    // Reversing puts the record from the highest offset first in the published
                    // collection. Skipped or failed records leave no row, so the list can hold
                    // fewer than ten.
                    ops.Reverse();
                    var message = new EPROMLast10OperationsEventArgs(new ObservableCollection<RobotOperationDataRow>(ops));
                    EventManager.RobotInfoEventAggregator.GetEvent<EPROMLast10OperationsEvent>().Publish(message);
                    break;
                // Fills the global GSMInfo first, then mirrors it into the Types entry as strings
                // in ValuesString[1] to [10] and as numbers in Values. The string copies read the
                // GSMInfo fields, so they must come after those fields are set.
                case MiscellaneousType.get_gsm_parameters:
                    GlobalVariables.Robot_info.GSMInfo.Type = (GSMType)incoming_packet[8];
                    // Any type byte other than GSMType.None counts as having a GSM module.
                    GlobalVariables.Robot_info.GSMInfo.HaveGSM = GlobalVariables.Robot_info.GSMInfo.Type != GSMType.None;
                    RobotResponse.Miscellaneous.Types[type].Values[0] = incoming_packet[8];
                    GlobalVariables.Robot_info.GSMInfo.Version = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9);
                    // The IMEI joins four zero-padded decimal words at offsets 11 to 17, the first
                    // three padded to four digits and the last to three. Words 3, 51, 1234 and 5
                    // give 000300511234005, and a word wider than its pad is written in full.
                    GlobalVariables.Robot_info.GSMInfo.IMEI = string.Empty;
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 15).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 17).ToString("000");
                    // The SIM ID joins five words at offsets 19 to 27, each padded to four digits.
                    // That gives 20 characters while every word stays below 10000.
                    GlobalVariables.Robot_info.GSMInfo.SimID = string.Empty;
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 19).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 21).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 23).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 25).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 27).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.Network = (GSMNetwork)incoming_packet[29];
                    GlobalVariables.Robot_info.GSMInfo.RSSI = incoming_packet[30];
                    GlobalVariables.Robot_info.GSMInfo.RSRQ = incoming_packet[31];
                    GlobalVariables.Robot_info.GSMInfo.Mode = (GSMMode)incoming_packet[32];
                    // Latitude and longitude are signed 32-bit values at offsets 33 and 37
                    // multiplied by a fixed scale factor. The custom format .000 keeps three
                    // decimals and drops a leading zero, so a raw 1000 gives 0.1716… and is shown
                    // as .172.
                    GlobalVariables.Robot_info.GSMInfo.Lat = (GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 33) * 0.000171661376953125).ToString(".000");
                    GlobalVariables.Robot_info.GSMInfo.Lon = (GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 37) * 0.000171661376953125).ToString(".000");

                    // A new list replaces the previous satellite levels on every reply. The 12
                    // levels come from every other byte, offsets 41, 43 up to 63, and each is also
                    // copied to Values[17] to Values[28].
                    GlobalVariables.Robot_info.GSMInfo.SatellitesLevel = new List<int>();
                    for (int i = 0; i < 12; i++)
                    {
                        var temp = (int)incoming_packet[41 + (i * 2)];
                        GlobalVariables.Robot_info.GSMInfo.SatellitesLevel.Add(temp);
                        RobotResponse.Miscellaneous.Types[type].Values[17 + i] = temp;
                    }
                    RobotResponse.Miscellaneous.Types[type].ValuesString[1] = GlobalVariables.Robot_info.GSMInfo.Type.GetDescription();
                    RobotResponse.Miscellaneous.Types[type].ValuesString[2] = GlobalVariables.Robot_info.GSMInfo.Version.ToString();
                    RobotResponse.Miscellaneous.Types[type].ValuesString[3] = GlobalVariables.Robot_info.GSMInfo.IMEI;
                    RobotResponse.Miscellaneous.Types[type].ValuesString[4] = GlobalVariables.Robot_info.GSMInfo.SimID;
                    RobotResponse.Miscellaneous.Types[type].ValuesString[5] = GlobalVariables.Robot_info.GSMInfo.Network.GetDescription();
                    RobotResponse.Miscellaneous.Types[type].ValuesString[6] = GlobalVariables.Robot_info.GSMInfo.RSSI.ToString();
                    RobotResponse.Miscellaneous.Types[type].ValuesString[7] = GlobalVariables.Robot_info.GSMInfo.RSRQ.ToString();
                    RobotResponse.Miscellaneous.Types[type].ValuesString[8] = GlobalVariables.Robot_info.GSMInfo.Mode.GetDescription();
                    RobotResponse.Miscellaneous.Types[type].ValuesString[9] = GlobalVariables.Robot_info.GSMInfo.Lat;
                    RobotResponse.Miscellaneous.Types[type].ValuesString[10] = GlobalVariables.Robot_info.GSMInfo.Lon;

                    // Values[1] to Values[16] repeat the same fields as numbers: version, IMEI
                    // words, SIM ID words, network, RSSI, RSRQ, mode, latitude and longitude.
                    RobotResponse.Miscellaneous.Types[type].Values[1] = GlobalVariables.Robot_info.GSMInfo.Version;
                    RobotResponse.Miscellaneous.Types[type].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 11);   //IMEI 1/4
                    RobotResponse.Miscellaneous.Types[type].Values[3] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13);   //IMEI 2/4
                    RobotResponse.Miscellaneous.Types[type].Values[4] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 15);   //IMEI 3/4
                    RobotResponse.Miscellaneous.Types[type].Values[5] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 17);   //IMEI 4/4
                    RobotResponse.Miscellaneous.Types[type].Values[6] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 19);   //SIMID 1/5
                    RobotResponse.Miscellaneous.Types[type].Values[7] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 21);   //SIMID 2/5
                    RobotResponse.Miscellaneous.Types[type].Values[8] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 23);   //SIMID 3/5
                    RobotResponse.Miscellaneous.Types[type].Values[9] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 25);   //SIMID 4/5
                    RobotResponse.Miscellaneous.Types[type].Values[10] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 27);  //SIMID 5/5
                    RobotResponse.Miscellaneous.Types[type].Values[11] = incoming_packet[29];  //Network
                    RobotResponse.Miscellaneous.Types[type].Values[12] = incoming_packet[30];  //RSSI
                    RobotResponse.Miscellaneous.Types[type].Values[13] = incoming_packet[31];  //RSRQ
                    RobotResponse.Miscellaneous.Types[type].Values[14] = incoming_packet[32];  //GSM Mode
                    // The cast to int drops the fraction, so a scaled latitude of 0.1716… is
                    // stored as 0.
                    RobotResponse.Miscellaneous.Types[type].Values[15] = (int)(GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 33) * 0.000171661376953125);  //LAT
                    RobotResponse.Miscellaneous.Types[type].Values[16] = (int)(GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 37) * 0.000171661376953125);  //LON
                    break;
                // Two status bytes, at offsets 8 and 9, go to Values[0] and Values[1].
                case MiscellaneousType.get_cal_state:
                    RobotResponse.Miscellaneous.Types[type].Values[0] = incoming_packet[8];
                    RobotResponse.Miscellaneous.Types[type].Values[1] = incoming_packet[9];
                    break;
            }
        }

        /// <summary>
        /// Stores only the status byte at offset 6 of a set-settings reply, in
        /// SetUserSettings.Values[0]. The entry is always named Success, whatever value the byte
        /// holds.
        /// </summary>
        public override void AnalyzeIncomingSetSettingsMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            this.RobotResponse.SetUserSettings.Values[0].Name = "Success";
            this.RobotResponse.SetUserSettings.Values[0].Value = incoming_packet[6];
        }
    }
}
