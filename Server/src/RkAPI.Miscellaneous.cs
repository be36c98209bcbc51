/*
 * Decodes the robot's replies in the miscellaneous message family. The type word in each packet
 * selects a case that copies payload bytes, 16-bit words, 4-byte values, bit fields or character
 * strings into fixed positions of the matching entry in RobotResponse.Miscellaneous.Types, mostly
 * into its Values and ValuesString lists, while several acknowledgement replies only mark the
 * entry Done. A GSM parameters reply also rewrites the shared GSMInfo record in
 * GlobalVariables.Robot_info. SD card replies are read according to the pending Sd_card_command;
 * they update the shared Sd_files list, Selected_file_name and stop_watch, and publish SdCardEvent
 * notifications through Manager. GetBoundedCount limits the byte counts handed to the UTF-8
 * decoder to what the packet actually holds.
 */
using System;
using System.Collections.Generic;
using Infra;
using System.Text;
using System.Windows;
using System.Linq;
using Server.Events;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Handles one received miscellaneous packet and returns nothing; every result is written
        /// into shared objects. All offsets in the cases are relative to API_PAYLOAD_INDEX.
        /// Fixed-layout cases index the array directly, so a packet shorter than the layout for its
        /// type makes the array access throw. Only the variable-length cases check
        /// incoming_packet.Length, and message_size is read only by cases whose payload length
        /// varies.
        /// </summary>
        public override void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // The type code is the 16-bit word at API_MESSAGE_TYPE_INDEX, cast straight to
            // MiscellaneousType. A code that passes the lookup below but has no case in the switch
            // has no effect.
            RkAPI.MiscellaneousType type = (MiscellaneousType)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MESSAGE_TYPE_INDEX);

            // Replies are dropped silently when no RobotResponse exists yet, or when its
            // Miscellaneous list has no entry whose Type equals the numeric value of the code.
            // Every case below can therefore assume its entry exists.
            if (RobotResponse == null || RobotResponse.Miscellaneous.Types.Find(type_ => type_.Type == type.GetHashCode()) == null)
                return;

            // The found entry's Type number doubles as its position in Types. The list must be
            // laid out with each entry at the index equal to its own Type: for example, the entry
            // for code 12 must be Types[12], or the writes below land in another entry or past the
            // end of the list.
            int index = RobotResponse.Miscellaneous.Types.Find(type_ => type_.Type == type.GetHashCode()).Type.GetHashCode();
            // Cases write at fixed positions of Values and ValuesString without growing them;
            // bluetooth_test is the only one that appends. Those lists must already be long enough
            // for the highest position a case uses, for example 56 values for get_scheduler_data.
            switch (type)
            {
                case MiscellaneousType.Ds_near_by:
                    // A single payload byte, 0 to 255, is stored in Values[0].
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case MiscellaneousType.eeprom_param_id_number:
                    // The words at payload offsets 0 and 2 go to Values[1] and Values[2].
                    // Values[0] keeps its old value, as in the other cases that start writing at
                    // Values[1].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX);
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 2);
                    break;
                case MiscellaneousType.mainboard_current_consumption:
                    // One 16-bit word from the start of the payload is stored unsigned in
                    // Values[1].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX);
                    break;
                case MiscellaneousType.bluetooth_mainboard_serial_number:
                    // Only the first payload byte is kept, in Values[1]; the device name case
                    // below does the same.
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case MiscellaneousType.bluetooth_device_name:
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case MiscellaneousType.bluetooth_operation_mode_set:
                    // This reply carries nothing to decode. Its arrival alone is recorded by
                    // setting Values[0] to WriteResult.Done, as the kill switch and charge_disable
                    // cases also do.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case MiscellaneousType.perform_kill_switch:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case MiscellaneousType.bluetooth_test:
                    // Each reply appends one value and one empty string, so both lists grow by one
                    // every time this type arrives and are never trimmed here. ValuesString must
                    // hold at least one entry before the first reply; otherwise, after the append,
                    // the list has only position 0 and the write to ValuesString[1] fails.
                    RobotResponse.Miscellaneous.Types[index].Values.Add(incoming_packet[API_PAYLOAD_INDEX]);
                    RobotResponse.Miscellaneous.Types[index].ValuesString.Add("");

                    string name = "";
                    // Twelve bytes, starting one past the byte appended above, become twelve
                    // characters. Each byte value turns into the char with the same code, and no
                    // terminator or length field is checked.
                    for (int i = 0; i < 12; i++)
                    {
                        name += Convert.ToChar(incoming_packet[API_PAYLOAD_INDEX + 1 + i]).ToString();
                    }
                    RobotResponse.Miscellaneous.Types[index].ValuesString[1] = name;

                    break;
                case MiscellaneousType.drive_configuration:
                    // The words at offsets 0, 2 and 5 go through Convert_ushort_to_short, while
                    // the byte at offset 4 between them is stored as is. That byte is why the last
                    // word starts at an odd offset.
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX));
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 2));
                    RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 4];
                    RobotResponse.Miscellaneous.Types[index].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 5));
                    break;
                case MiscellaneousType.bluetooth_final_test:
                    // Only the first payload byte is stored, in Values[1].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case MiscellaneousType.bluetooth_robot_mac_address:
                    string macAddress = "";
                    // Exactly 12 payload bytes from offset 0 become the 12 characters of
                    // ValuesString[0], one char per byte, with no length field consulted.
                    for (int i = 0; i < 12; i++)
                    {
                        macAddress += Convert.ToChar(incoming_packet[API_PAYLOAD_INDEX + i]).ToString();
                    }
                    RobotResponse.Miscellaneous.Types[index].ValuesString[0] = macAddress;
                    break;
                case MiscellaneousType.eeprom_params_check_default:
                    // One unsigned word from the payload start goes to Values[1].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX);
                    break;
                case MiscellaneousType.charge_disable:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case MiscellaneousType.rom_memory_partition_crc:
                    RobotResponse.RomMemory.Values[0].Value = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_MESSAGE_TYPE_INDEX);
                    // The two words at payload offsets 0 and 2 land in Values[1] and Values[2].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX);
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 2);
                    break;
                case MiscellaneousType.send_free_text:
                    // The text length comes from message_size: k is message_size - 11 and the loop
                    // reads k + 1 bytes. A message_size of 20 gives up to 10 characters, 11 gives
                    // one, and 10 or less gives an empty string. The loop also stops at the end of
                    // the packet, so an oversized message_size only shortens the text.
                    int k = message_size - 11;
                    string txt = "";
                    for (int i = 0; i < k + 1 && API_PAYLOAD_INDEX + i < incoming_packet.Length; i++)
                    {
                        txt += Convert.ToChar(incoming_packet[API_PAYLOAD_INDEX + i]).ToString();
                    }
                    RobotResponse.Miscellaneous.Types[index].ValuesString[0] = txt;
                    break;
                case MiscellaneousType.get_wire_history_frequencies_table:
                    // Replies with a message_size of 40 or less are ignored and leave the table as
                    // it was.
                    if (message_size > 40)
                    {
                        int lenBoj = message_size - 9;
                        // i and l always hold the same value, and the word at payload offset l
                        // goes to Values[l / 2 + 1]. The loop continues while l is at most
                        // message_size - 9, while both bytes of the word are inside the packet,
                        // and while the target position exists. For example, message_size 50 gives
                        // lenBoj 41, so l runs 0, 2, … 40 and fills Values[1] through Values[21].
                        for (int l = 0, i = 0; l < lenBoj + 1 && API_PAYLOAD_INDEX + l + 1 < incoming_packet.Length && i / 2 + 1 < RobotResponse.Miscellaneous.Types[index].Values.Count; i += 2, l += 2)
                        {
                            RobotResponse.Miscellaneous.Types[index].Values[i / 2 + 1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + l));
                        }
                    }
                    break;
                case RkAPI.MiscellaneousType.coprocessor_get_wire_settings:
                    // The layout is one byte at offset 0, unsigned words at 1 and 3, then three
                    // words at 5, 7 and 9 passed through Convert_ushort_to_short, filling
                    // Values[1] to Values[6].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX];
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 1);
                    RobotResponse.Miscellaneous.Types[index].Values[3] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 3);
                    RobotResponse.Miscellaneous.Types[index].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 5));
                    RobotResponse.Miscellaneous.Types[index].Values[5] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 7));
                    RobotResponse.Miscellaneous.Types[index].Values[6] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 9));
                    break;
                case RkAPI.MiscellaneousType.get_gsm_parameters:
                    // The GSM reply updates the shared GlobalVariables.Robot_info.GSMInfo record
                    // as well as this entry, so GSMInfo always reflects the last reply received.
                    // The first payload byte is the GSM type, and HaveGSM is true for any nonzero
                    // type.
                    GlobalVariables.Robot_info.GSMInfo.Type = (GSMType)incoming_packet[API_PAYLOAD_INDEX];
                    GlobalVariables.Robot_info.GSMInfo.HaveGSM = GlobalVariables.Robot_info.GSMInfo.Type != 0;
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX];
                    GlobalVariables.Robot_info.GSMInfo.Version = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 1);
                    // IMEI is rebuilt from scratch from the words at offsets 3, 5, 7 and 9. The
                    // first three are zero-padded to at least four digits and the last to at least
                    // three, so words 123, 4567, 8901 and 23 give "012345678901023". A word above
                    // 9999, or above 999 for the last, prints in full and lengthens the string.
                    GlobalVariables.Robot_info.GSMInfo.IMEI = String.Empty;
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 3).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 5).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 7).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.IMEI += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 9).ToString("000");
                    // SimID is built the same way from five words at offsets 11 to 19, each padded
                    // to at least four digits. It has 20 characters when every word is 9999 or
                    // less.
                    GlobalVariables.Robot_info.GSMInfo.SimID = String.Empty;
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 11).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 13).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 15).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 17).ToString("0000");
                    GlobalVariables.Robot_info.GSMInfo.SimID += GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 19).ToString("0000");
                    // Bytes 21 to 24 are cast to the network and mode enums or kept as raw RSSI
                    // and RSRQ numbers. A byte that matches no enum member still casts without
                    // error.
                    GlobalVariables.Robot_info.GSMInfo.Network = (GSMNetwork)incoming_packet[API_PAYLOAD_INDEX + 21];
                    GlobalVariables.Robot_info.GSMInfo.RSSI = incoming_packet[API_PAYLOAD_INDEX + 22];
                    GlobalVariables.Robot_info.GSMInfo.RSRQ = incoming_packet[API_PAYLOAD_INDEX + 23];
                    GlobalVariables.Robot_info.GSMInfo.Mode = (GSMMode)incoming_packet[API_PAYLOAD_INDEX + 24];
                    // Latitude and longitude are 4-byte values at offsets 25 and 29, multiplied by
                    // a fixed factor and formatted with the custom format ".000". That format
                    // rounds to three decimals and drops the zero before the point: a raw 10000
                    // gives 1.71661376953125 and prints "1.717", while 2000 gives 0.3433… and
                    // prints ".343".
                    GlobalVariables.Robot_info.GSMInfo.Lat = (GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, API_PAYLOAD_INDEX + 25) * 0.000171661376953125).ToString(".000");
                    GlobalVariables.Robot_info.GSMInfo.Lon = (GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, API_PAYLOAD_INDEX + 29) * 0.000171661376953125).ToString(".000");

                    // A new list replaces SatellitesLevel on every reply, so earlier readings are
                    // discarded rather than accumulated.
                    GlobalVariables.Robot_info.GSMInfo.SatellitesLevel = new List<int>();
                    for (int i = 0; i < 12; i++)
                    {
                        // Twelve levels are read from every second byte, offsets 33, 35, … 55, so
                        // the byte after each level is skipped. Each level is stored both in
                        // SatellitesLevel and in Values[17] to Values[28].
                        int gpsLevel = incoming_packet[API_PAYLOAD_INDEX + 33 + i * 2];
                        GlobalVariables.Robot_info.GSMInfo.SatellitesLevel.Add(gpsLevel);
                        RobotResponse.Miscellaneous.Types[index].Values[17 + i] = gpsLevel;
                    }

                    //update message values:
                    RobotResponse.Miscellaneous.Types[index].ValuesString[1] = GlobalFunctions.GetDescription(GlobalVariables.Robot_info.GSMInfo.Type);
                    // Together with the line before it, this fills ValuesString[1] to [10] with
                    // display text: enum fields through GlobalFunctions.GetDescription, the rest
                    // as the strings built above. ValuesString must therefore hold at least 11
                    // entries.
                    RobotResponse.Miscellaneous.Types[index].ValuesString[2] = GlobalVariables.Robot_info.GSMInfo.Version.ToString();
                    RobotResponse.Miscellaneous.Types[index].ValuesString[3] = GlobalVariables.Robot_info.GSMInfo.IMEI;
                    RobotResponse.Miscellaneous.Types[index].ValuesString[4] = GlobalVariables.Robot_info.GSMInfo.SimID;
                    RobotResponse.Miscellaneous.Types[index].ValuesString[5] = GlobalFunctions.GetDescription(GlobalVariables.Robot_info.GSMInfo.Network);
                    RobotResponse.Miscellaneous.Types[index].ValuesString[6] = GlobalVariables.Robot_info.GSMInfo.RSSI.ToString();
                    RobotResponse.Miscellaneous.Types[index].ValuesString[7] = GlobalVariables.Robot_info.GSMInfo.RSRQ.ToString();
                    RobotResponse.Miscellaneous.Types[index].ValuesString[8] = GlobalFunctions.GetDescription(GlobalVariables.Robot_info.GSMInfo.Mode);
                    RobotResponse.Miscellaneous.Types[index].ValuesString[9] = GlobalVariables.Robot_info.GSMInfo.Lat;
                    RobotResponse.Miscellaneous.Types[index].ValuesString[10] = GlobalVariables.Robot_info.GSMInfo.Lon;

                    // Values[1] to [16] mirror the same fields numerically: the version, the nine
                    // raw IMEI and SimID words at offsets 3 to 19, the four bytes at 21 to 24, and
                    // the two scaled coordinates.
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalVariables.Robot_info.GSMInfo.Version;
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 3);
                    RobotResponse.Miscellaneous.Types[index].Values[3] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 5);
                    RobotResponse.Miscellaneous.Types[index].Values[4] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 7);
                    RobotResponse.Miscellaneous.Types[index].Values[5] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 9);
                    RobotResponse.Miscellaneous.Types[index].Values[6] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 11);
                    RobotResponse.Miscellaneous.Types[index].Values[7] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 13);
                    RobotResponse.Miscellaneous.Types[index].Values[8] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 15);
                    RobotResponse.Miscellaneous.Types[index].Values[9] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 17);
                    RobotResponse.Miscellaneous.Types[index].Values[10] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 19);
                    RobotResponse.Miscellaneous.Types[index].Values[11] = incoming_packet[API_PAYLOAD_INDEX + 21];
                    RobotResponse.Miscellaneous.Types[index].Values[12] = incoming_packet[API_PAYLOAD_INDEX + 22];
                    RobotResponse.Miscellaneous.Types[index].Values[13] = incoming_packet[API_PAYLOAD_INDEX + 23];
                    RobotResponse.Miscellaneous.Types[index].Values[14] = incoming_packet[API_PAYLOAD_INDEX + 24];
                    // The scaled coordinate is cast to int, which discards the fraction toward
                    // zero, so 1.717 becomes 1 and -0.343 becomes 0. The string forms in
                    // ValuesString keep three decimals.
                    RobotResponse.Miscellaneous.Types[index].Values[15] = (int)(GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, API_PAYLOAD_INDEX + 25) * 0.000171661376953125);
                    RobotResponse.Miscellaneous.Types[index].Values[16] = (int)(GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, API_PAYLOAD_INDEX + 29) * 0.000171661376953125);
                    break;
                case RkAPI.MiscellaneousType.coprocessor_get_wire_version:
                    // The word at offset 0 goes to Values[1] and the byte at offset 2 to
                    // Values[2].
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX);
                    RobotResponse.Miscellaneous.Types[index].Values[2] = incoming_packet[API_PAYLOAD_INDEX + 2];
                    break;
                case RkAPI.MiscellaneousType.gsm_uart_test:
                    // The first payload byte is the count of echoed characters and is also stored
                    // in Values[1]. Each character then occupies a 16-bit word starting at payload
                    // offset 1, stored through Convert_ushort_to_short from Values[2] onward.
                    int number_of_echoed_characters = incoming_packet[API_PAYLOAD_INDEX];
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX];
                    // The loop stops at the declared count, when the second byte of the next word
                    // (offset 2 + 2i) would lie past the packet end, or when Values has no
                    // position i + 2. For example, a count of 5 with enough packet and list room
                    // reads the words at offsets 1, 3, 5, 7 and 9 into Values[2] to Values[6].
                    for (int i = 0; i < number_of_echoed_characters && API_PAYLOAD_INDEX + 2 + i * 2 < incoming_packet.Length && i + 2 < RobotResponse.Miscellaneous.Types[index].Values.Count; i++)
                    {
                        RobotResponse.Miscellaneous.Types[index].Values[i + 2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 1 + i * 2));
                    }
                    break;
                case RkAPI.MiscellaneousType.sd_card_manage:
                    System.Text.UTF8Encoding enctext = new System.Text.UTF8Encoding();
                    // Sd_card_auto_reset_event is set as soon as an SD card reply arrives, before
                    // the payload is decoded. A thread waiting on it is released even if decoding
                    // below throws.
                    Sd_card_auto_reset_event.Set();
                    // One message type serves several SD card operations. The payload is
                    // interpreted according to the operation held in Sd_card_command, not
                    // according to anything in the packet itself.
                    switch (Sd_card_command)
                    {
                        case GlobalVariables.SdCardCommand.Get_files_name:

                            // newFile is created before the END check but is filled and stored
                            // only for a real file name.
                            GlobalVariables.SdFileType newFile = new GlobalVariables.SdFileType(false);
                            // The file name is UTF-8 text starting at payload offset 14. Its byte
                            // count is the word at packet offset 2 minus 25, clamped by
                            // GetBoundedCount, so a word of 37 gives a 12-byte name and a word
                            // below 25 gives an empty one.
                            Selected_file_name = enctext.GetString(incoming_packet, API_PAYLOAD_INDEX + 14, GetBoundedCount(incoming_packet, API_PAYLOAD_INDEX + 14, GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 2) - 25));
                            // The text END marks the end of the listing: no entry is added, and
                            // the event carries the list built so far with the word at payload
                            // offset 0. Selected_file_name is overwritten by every name reply, so
                            // after a complete listing it holds END.
                            if (Selected_file_name == "END")
                            {
                                Manager.Publish(new Server.Events.SdCardEvent(Sd_card_command, GlobalVariables.Sd_files, true, GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX)));
                            }
                            else
                            {
                                newFile.Id = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX);
                                // Size is a 4-byte count divided by 1024 and rounded to two
                                // decimals, so 1536 becomes 1.5 and 1000 becomes 0.98.
                                newFile.Size = Math.Round((double)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 2) / 1024, 2);
                                newFile.Name = Selected_file_name;
                                // date and time are 4-byte reads, of which the masks below use
                                // only the low 16 bits.
                                long date = GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 6);
                                long time = GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 10);
                                // Fields that form no valid date, such as month 0 or day 0, make
                                // the DateTime constructor throw. The empty catch then keeps
                                // whatever Datetime the SdFileType(false) constructor gave the
                                // entry, and the file is still added.
                                try
                                {
                                    // Date bits 15–9 are years added to 1980, bits 8–5 the month
                                    // and bits 4–0 the day. Time bits 15–11 are hours, 10–5
                                    // minutes and 4–0 seconds in two-second steps, so a time word
                                    // of 0x6A25 decodes to 13:17:10.
                                    newFile.Datetime = new DateTime((int)((date & 0xFE00) >> 9) + 1980, (int)((date & 0x01E0) >> 5), (int)(date & 0x1F), (int)((time & 0xF800) >> 11), (int)((time & 0x07E0) >> 5), (int)((time & 0x1F) * 2));
                                }
                                catch
                                {

                                }
                                // Each named file is appended to the shared Sd_files list and
                                // announced at once with its Id, so subscribers see the list grow
                                // one file at a time. A repeated name is added again because
                                // nothing checks for duplicates.
                                GlobalVariables.Sd_files.Add(newFile);
                                Manager.Publish(new Server.Events.SdCardEvent(Sd_card_command, GlobalVariables.Sd_files, true, newFile.Id));
                            }
                            break;
                        case GlobalVariables.SdCardCommand.Get_file_content:
                            // A content chunk is UTF-8 text from the payload start. Its length is
                            // the word at packet offset 2 minus 11, clamped by GetBoundedCount.
                            string fileContent = enctext.GetString(incoming_packet, API_PAYLOAD_INDEX, GetBoundedCount(incoming_packet, API_PAYLOAD_INDEX, GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 2) - 11));
                            // A chunk reading exactly END closes the transfer: stop_watch stops,
                            // Sd_card_proccess_end becomes true, and the event carries the content
                            // gathered so far. Any other chunk is appended to that file's Content
                            // in arrival order. Both branches look the file up by
                            // Selected_file_name, so that name must already be in Sd_files; if it
                            // is missing, Find returns null and the Content access throws.
                            if (fileContent == "END")
                            {
                                stop_watch.Stop();
                                Sd_card_proccess_end = true;
                                Manager.Publish(new Server.Events.SdCardEvent(Sd_card_command, GlobalVariables.Sd_files, Sd_card_proccess_end, GlobalVariables.Sd_files.Count, Selected_file_name, GlobalVariables.Sd_files.Find(file => file.Name == Selected_file_name).Content));
                            }
                            else
                                GlobalVariables.Sd_files.Find(file => file.Name == Selected_file_name).Content += fileContent;
                            break;
                        case GlobalVariables.SdCardCommand.Delete_file:
                            // List.Remove with no match returns false, so a name not found in
                            // Sd_files leaves the list unchanged but the event is still published.
                            // Sd_card_proccess_end is passed on with whatever value it currently
                            // holds.
                            GlobalVariables.Sd_files.Remove(GlobalVariables.Sd_files.Find(file => file.Name == Selected_file_name));
                            Manager.Publish(new Server.Events.SdCardEvent(Sd_card_command, GlobalVariables.Sd_files, Sd_card_proccess_end, GlobalVariables.Sd_files.Count, Selected_file_name, null));
                            break;
                        case GlobalVariables.SdCardCommand.Delete_all_files:
                            // Deleting all files only stops stop_watch here: Sd_files is not
                            // cleared and no event is published. Commands not handled in this
                            // inner switch get nothing beyond the event signal above.
                            stop_watch.Stop();
                            break;
                    }
                    break;
                case RkAPI.MiscellaneousType.robot_state:
                    // The first payload byte is a bitmap whose bits 2 to 7 become Values[0] to
                    // Values[5], one flag each. Bits 0 and 1 are not read.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX], 2);
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX], 3);
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX], 4);
                    RobotResponse.Miscellaneous.Types[index].Values[3] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX], 5);
                    RobotResponse.Miscellaneous.Types[index].Values[4] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX], 6);
                    RobotResponse.Miscellaneous.Types[index].Values[5] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX], 7);
                    // Values[6] and Values[7] use the three-argument form of Get_bit_from_bitmap
                    // on bytes 1 and 2. Values[8] takes bit 7 of byte 1, so byte 1 feeds two
                    // positions.
                    RobotResponse.Miscellaneous.Types[index].Values[6] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX + 1], 0, 2);
                    RobotResponse.Miscellaneous.Types[index].Values[7] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX + 2], 0, 6);
                    RobotResponse.Miscellaneous.Types[index].Values[8] = GlobalFunctions.Get_bit_from_bitmap(incoming_packet[API_PAYLOAD_INDEX + 1], 7);
                    // The words at offsets 3 and 5 pass through Convert_ushort_to_short, and the
                    // plain byte at offset 7 follows.
                    RobotResponse.Miscellaneous.Types[index].Values[9] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 3));
                    RobotResponse.Miscellaneous.Types[index].Values[10] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 5));
                    RobotResponse.Miscellaneous.Types[index].Values[11] = incoming_packet[API_PAYLOAD_INDEX + 7];

                    break;
                case RkAPI.MiscellaneousType.weekly_program:
                    // Byte 0 holds a flag in bit 0 and a 7-bit number in bits 1 to 7, so 0x0B
                    // gives Values[1] = 1 and Values[2] = 5. Positions in this case are not filled
                    // in payload order.
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX] & 0x01;
                    RobotResponse.Miscellaneous.Types[index].Values[2] = (incoming_packet[API_PAYLOAD_INDEX] >> 1) & 0x7F;
                    RobotResponse.Miscellaneous.Types[index].Values[20] = incoming_packet[API_PAYLOAD_INDEX + 15];
                    RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 1];
                    // Byte 7 supplies two single-bit flags, bits 0 and 1, for Values[4] and
                    // Values[5]; its other bits are ignored.
                    RobotResponse.Miscellaneous.Types[index].Values[4] = incoming_packet[API_PAYLOAD_INDEX + 7] & 0x01;
                    RobotResponse.Miscellaneous.Types[index].Values[5] = (incoming_packet[API_PAYLOAD_INDEX + 7] >> 1) & 0x01;
                    // Unsigned words at offsets 8, 10, 12 and 14 fill Values[6] to Values[9].
                    RobotResponse.Miscellaneous.Types[index].Values[6] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 8);
                    RobotResponse.Miscellaneous.Types[index].Values[7] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 10);
                    RobotResponse.Miscellaneous.Types[index].Values[8] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 12);
                    RobotResponse.Miscellaneous.Types[index].Values[9] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 14);
                    // Byte 2 is split into three 2-bit fields from the low end, with bits 6 and 7
                    // unused, so 0x2D gives 1, 3 and 2 in Values[10] to Values[12].
                    RobotResponse.Miscellaneous.Types[index].Values[10] = incoming_packet[API_PAYLOAD_INDEX + 2] & 0x03;
                    RobotResponse.Miscellaneous.Types[index].Values[11] = (incoming_packet[API_PAYLOAD_INDEX + 2] >> 2) & 0x03;
                    RobotResponse.Miscellaneous.Types[index].Values[12] = (incoming_packet[API_PAYLOAD_INDEX + 2] >> 4) & 0x03;
                    // Bytes 3 to 5 each give two 4-bit fields, low nibble first, and byte 6 gives
                    // only its low nibble, filling Values[13] to Values[19]. For example, 0xA3
                    // yields 3 and then 10.
                    RobotResponse.Miscellaneous.Types[index].Values[13] = incoming_packet[API_PAYLOAD_INDEX + 3] & 0x0F;
                    RobotResponse.Miscellaneous.Types[index].Values[14] = (incoming_packet[API_PAYLOAD_INDEX + 3] >> 4) & 0x0F;
                    RobotResponse.Miscellaneous.Types[index].Values[15] = incoming_packet[API_PAYLOAD_INDEX + 4] & 0x0F;
                    RobotResponse.Miscellaneous.Types[index].Values[16] = (incoming_packet[API_PAYLOAD_INDEX + 4] >> 4) & 0x0F;
                    RobotResponse.Miscellaneous.Types[index].Values[17] = incoming_packet[API_PAYLOAD_INDEX + 5] & 0x0F;
                    RobotResponse.Miscellaneous.Types[index].Values[18] = (incoming_packet[API_PAYLOAD_INDEX + 5] >> 4) & 0x0F;
                    RobotResponse.Miscellaneous.Types[index].Values[19] = incoming_packet[API_PAYLOAD_INDEX + 6] & 0x0F;
                    break;
                case RkAPI.MiscellaneousType.coprocessor_set_wire_signal_type:
                    // Success is judged by length alone: a reply longer than 11 bytes counts as
                    // Done, anything else as NotDone.
                    if (message_size > 11) RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    else RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.NotDone;
                    break;
                case RkAPI.MiscellaneousType.coprocessor_signal_type_control_on_off:
                    List<int> currents = new List<int>();
                    List<int> enabled = new List<int>();
                    for (int i = API_PAYLOAD_INDEX; i < 210 && i + 4 < incoming_packet.Length; i += 10)
                    {
                        currents.Add(incoming_packet[i]);
                        enabled.Add(incoming_packet[i + 4]);
                    }
                    break;
                case RkAPI.MiscellaneousType.Clear_ds_pairing_flag:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.NotDone;
                    break;
                case RkAPI.MiscellaneousType.get_last_operation_data:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX); // distance in meters
                    RobotResponse.Miscellaneous.Types[index].Values[1] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 2)); // heading in vector direction (+-=degrees/2)
                    RobotResponse.Miscellaneous.Types[index].Values[2] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 4)); // current*10
                    RobotResponse.Miscellaneous.Types[index].Values[3] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 6)); // speed in meters per sec (+-)
                    break;
                case RkAPI.MiscellaneousType.disable_ds_voltage:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX]; //turn_off_in_sec
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1]; // ds_selected
                    break;
                case RkAPI.MiscellaneousType.get_ble_device_name:
                    // Only the arrival of this reply is recorded; its payload is not read.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case RkAPI.MiscellaneousType.get_cal_state:
                    // The state byte is always stored. The four bytes after it are stored only
                    // when message_size exceeds 12, so a short reply leaves Values[1] to Values[4]
                    // holding the previous reply's values.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX + 0]; //state
                    if (message_size > 12)
                    {
                        RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1]; //question,
                        RobotResponse.Miscellaneous.Types[index].Values[2] = incoming_packet[API_PAYLOAD_INDEX + 2]; //battery,
                        RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 3]; //ds 
                        RobotResponse.Miscellaneous.Types[index].Values[4] = incoming_packet[API_PAYLOAD_INDEX + 4]; //gsm
                    }
                    break;
                // This reply, like the USB reset, user message, release mutex and end-of-BIT
                // replies below, is accepted but stores nothing.
                case RkAPI.MiscellaneousType.Bluetooth_hardware_reset:
                    break;
                case RkAPI.MiscellaneousType.bluetooth_get_parameters:
                    // Seven single-byte settings at offsets 0 to 6 are followed by four words at
                    // 7, 9, 11 and 13 passed through Convert_ushort_to_short, filling Values[0] to
                    // Values[10].
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX + 0]; //local master enable
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1]; //gateway_cnt_enabled,
                    RobotResponse.Miscellaneous.Types[index].Values[2] = incoming_packet[API_PAYLOAD_INDEX + 2]; //connection_fail_occured,
                    RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 3]; //bluetooth_dirty_fix_occured, 
                    RobotResponse.Miscellaneous.Types[index].Values[4] = incoming_packet[API_PAYLOAD_INDEX + 4]; //restart_on_connection_fail, 
                    RobotResponse.Miscellaneous.Types[index].Values[5] = incoming_packet[API_PAYLOAD_INDEX + 5]; //do_startup_restart,
                    RobotResponse.Miscellaneous.Types[index].Values[6] = incoming_packet[API_PAYLOAD_INDEX + 6]; //bluetooth_enabled_for_user,
                    RobotResponse.Miscellaneous.Types[index].Values[7] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 7)); //connection_timeout, 
                    RobotResponse.Miscellaneous.Types[index].Values[8] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 9)); //connected,
                    RobotResponse.Miscellaneous.Types[index].Values[9] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 11)); //bluetooth_device_name_set,
                    RobotResponse.Miscellaneous.Types[index].Values[10] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 13)); //connecting_response_wait

                    // The device name follows the 15 fixed bytes. The loop reads bytes from
                    // startIndex up to index message_size - 1 and stops at the end of the
                    // packet.
                    int startIndex = API_PAYLOAD_INDEX + 15;
                    int length = message_size - 17;
                    string deviceName = "";
                    // i runs one ahead of the byte it reads. A startIndex of 30 with message_size
                    // 40 gives the ten characters at bytes 30 to 39, and a message_size not above
                    // startIndex gives an empty name.
                    for (int i = startIndex + 1; i < message_size + 1 && i - 1 < incoming_packet.Length; i++)
                    {
                        deviceName += Convert.ToChar(incoming_packet[i - 1]).ToString();
                    }
                    RobotResponse.Miscellaneous.Types[index].ValuesString[0] = deviceName;
                    break;
                case RkAPI.MiscellaneousType.ui_get_flags:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX + 0];// LED, 
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1];// haptic_feedback 
                    break;
                case RkAPI.MiscellaneousType.usb_reset:
                    break;
                case RkAPI.MiscellaneousType.user_message:
                    break;
                case RkAPI.MiscellaneousType.release_mutex:
                    break;
                case RkAPI.MiscellaneousType.get_bit_state:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX + 0]; //number_of_signals,
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1];//user_bit_test_in_progress, 
                    RobotResponse.Miscellaneous.Types[index].Values[2] = incoming_packet[API_PAYLOAD_INDEX + 2];//coprocessor_bit_done,
                    RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 3];//coprocessor_bit_pass, 
                    RobotResponse.Miscellaneous.Types[index].Values[4] = incoming_packet[API_PAYLOAD_INDEX + 4];//main_board_bit_done,
                    RobotResponse.Miscellaneous.Types[index].Values[5] = incoming_packet[API_PAYLOAD_INDEX + 5];//main_board_bit_result,
                    RobotResponse.Miscellaneous.Types[index].Values[6] = incoming_packet[API_PAYLOAD_INDEX + 6];//coprocessor_working_mode,
                    // The two fail-stage fields are 4-byte reads cast to int. Values above
                    // 2147483647 wrap to negative numbers under C#'s default unchecked conversion,
                    // so 0x80000000 becomes -2147483648.
                    RobotResponse.Miscellaneous.Types[index].Values[7] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 7);//coprocessor_bit_fail_stage, 
                    RobotResponse.Miscellaneous.Types[index].Values[8] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 11);//main_board_bit_fail_stage
                    break;
                case RkAPI.MiscellaneousType.end_bit_test:
                    break;
                case RkAPI.MiscellaneousType.get_scheduler_data:
                    // The scheduler reply has a fixed layout reaching payload offset 132. The
                    // packet must hold at least 133 payload bytes, and Values at least 56
                    // positions.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX + 0]; //after_cutting_enabled,       
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1]; //find_perimeter_after_cutting,
                    RobotResponse.Miscellaneous.Types[index].Values[2] = incoming_packet[API_PAYLOAD_INDEX + 2]; //coming_back_command,         
                    RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 3]; //hybrid_enabled,
                    RobotResponse.Miscellaneous.Types[index].Values[4] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 4)); //code_will_run_at_end_cutting,
                    RobotResponse.Miscellaneous.Types[index].Values[5] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 6)); //external_command_start_time,    
                    RobotResponse.Miscellaneous.Types[index].Values[6] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 8)); //external_command_stop_time, 
                    RobotResponse.Miscellaneous.Types[index].Values[7] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 10)); //minimum_code_start_in_minutes,
                    RobotResponse.Miscellaneous.Types[index].Values[8] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 12)); //maximum_code_start_in_minutes,
                    RobotResponse.Miscellaneous.Types[index].Values[9] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 14)); //battery_value_for_start_charge,
                    RobotResponse.Miscellaneous.Types[index].Values[10] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 16)); //battery_voltage_for_state_of_charge_100,
                    RobotResponse.Miscellaneous.Types[index].Values[11] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 18)); //battery_voltage_for_state_of_charge_0,
                    RobotResponse.Miscellaneous.Types[index].Values[12] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 20)); //battery_voltage_for_force_charge
                    RobotResponse.Miscellaneous.Types[index].Values[13] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 22)); //ramp_final_battery_percentage,
                    RobotResponse.Miscellaneous.Types[index].Values[14] = incoming_packet[API_PAYLOAD_INDEX + 24]; //ramp_time_in_minutes,
                    RobotResponse.Miscellaneous.Types[index].Values[15] = incoming_packet[API_PAYLOAD_INDEX + 25]; //task2_periphery_repeat,
                    RobotResponse.Miscellaneous.Types[index].Values[16] = incoming_packet[API_PAYLOAD_INDEX + 26]; //task2_cutting_repeat,
                    RobotResponse.Miscellaneous.Types[index].Values[17] = incoming_packet[API_PAYLOAD_INDEX + 27]; //initial_task1_periphery_repeat,
                    RobotResponse.Miscellaneous.Types[index].Values[18] = incoming_packet[API_PAYLOAD_INDEX + 28]; //task1_periphery_repeat,
                    RobotResponse.Miscellaneous.Types[index].Values[19] = incoming_packet[API_PAYLOAD_INDEX + 29]; //task1_cutting_repeat,
                    RobotResponse.Miscellaneous.Types[index].Values[20] = incoming_packet[API_PAYLOAD_INDEX + 30]; //task3_fast_my_yard_repeat,
                    RobotResponse.Miscellaneous.Types[index].Values[21] = incoming_packet[API_PAYLOAD_INDEX + 31]; //task3_fast_my_yard_enable,
                    // Bytes 32 and 33 are stored as is in Values[22] and Values[23].
                    RobotResponse.Miscellaneous.Types[index].Values[22] = incoming_packet[API_PAYLOAD_INDEX + 32];
                    RobotResponse.Miscellaneous.Types[index].Values[23] = incoming_packet[API_PAYLOAD_INDEX + 33];
                    // Twenty 4-byte values at offsets 34 to 110, four bytes apart, fill Values[24]
                    // to Values[43], with the same int cast and wrap-around as in get_bit_state.
                    RobotResponse.Miscellaneous.Types[index].Values[24] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 34);
                    RobotResponse.Miscellaneous.Types[index].Values[25] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 38);
                    RobotResponse.Miscellaneous.Types[index].Values[26] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 42);
                    RobotResponse.Miscellaneous.Types[index].Values[27] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 46);
                    RobotResponse.Miscellaneous.Types[index].Values[28] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 50);
                    RobotResponse.Miscellaneous.Types[index].Values[29] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 54);
                    RobotResponse.Miscellaneous.Types[index].Values[30] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 58);
                    RobotResponse.Miscellaneous.Types[index].Values[31] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 62);
                    RobotResponse.Miscellaneous.Types[index].Values[32] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 66);
                    RobotResponse.Miscellaneous.Types[index].Values[33] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 70);
                    RobotResponse.Miscellaneous.Types[index].Values[34] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 74);
                    RobotResponse.Miscellaneous.Types[index].Values[35] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 78);
                    RobotResponse.Miscellaneous.Types[index].Values[36] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 82);
                    RobotResponse.Miscellaneous.Types[index].Values[37] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 86);
                    RobotResponse.Miscellaneous.Types[index].Values[38] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 90);
                    RobotResponse.Miscellaneous.Types[index].Values[39] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 94);
                    RobotResponse.Miscellaneous.Types[index].Values[40] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 98);
                    RobotResponse.Miscellaneous.Types[index].Values[41] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 102);
                    RobotResponse.Miscellaneous.Types[index].Values[42] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 106);
                    RobotResponse.Miscellaneous.Types[index].Values[43] = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, API_PAYLOAD_INDEX + 110);
                    // The tail is four words at 114 to 120, one byte at 122, three words at 123,
                    // 125 and 127, then four single bytes at 129 to 132. All of those words pass
                    // through Convert_ushort_to_short.
                    RobotResponse.Miscellaneous.Types[index].Values[44] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 114));
                    RobotResponse.Miscellaneous.Types[index].Values[45] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 116));
                    RobotResponse.Miscellaneous.Types[index].Values[46] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 118));
                    RobotResponse.Miscellaneous.Types[index].Values[47] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 120));
                    RobotResponse.Miscellaneous.Types[index].Values[48] = incoming_packet[API_PAYLOAD_INDEX + 122];
                    RobotResponse.Miscellaneous.Types[index].Values[49] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 123));
                    RobotResponse.Miscellaneous.Types[index].Values[50] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 125));
                    RobotResponse.Miscellaneous.Types[index].Values[51] = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, API_PAYLOAD_INDEX + 127));
                    RobotResponse.Miscellaneous.Types[index].Values[52] = incoming_packet[API_PAYLOAD_INDEX + 129];
                    RobotResponse.Miscellaneous.Types[index].Values[53] = incoming_packet[API_PAYLOAD_INDEX + 130];
                    RobotResponse.Miscellaneous.Types[index].Values[54] = incoming_packet[API_PAYLOAD_INDEX + 131];
                    RobotResponse.Miscellaneous.Types[index].Values[55] = incoming_packet[API_PAYLOAD_INDEX + 132];
                    break;
                case RkAPI.MiscellaneousType.Learn_signal_type_without_charge:
                    // Like the next two cases, this only marks the entry Done when the reply
                    // arrives.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case RkAPI.MiscellaneousType.ui_refresh_data:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case RkAPI.MiscellaneousType.clear_ui_masseges:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = (int)WriteResult.Done;
                    break;
                case RkAPI.MiscellaneousType.change_gsm_state:
                    // These replies store only their first payload byte in Values[0].
                    // gps_start_sampling and ds_pairing_perform share one case body.
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case RkAPI.MiscellaneousType.gps_start_sampling:
                case RkAPI.MiscellaneousType.ds_pairing_perform:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case RkAPI.MiscellaneousType.gsm_power_on_off:
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX];
                    break;
                case RkAPI.MiscellaneousType.set_gsm_bit:
                    // Five consecutive payload bytes go unchanged to Values[0] to Values[4].
                    RobotResponse.Miscellaneous.Types[index].Values[0] = incoming_packet[API_PAYLOAD_INDEX];
                    RobotResponse.Miscellaneous.Types[index].Values[1] = incoming_packet[API_PAYLOAD_INDEX + 1];
                    RobotResponse.Miscellaneous.Types[index].Values[2] = incoming_packet[API_PAYLOAD_INDEX + 2];
                    RobotResponse.Miscellaneous.Types[index].Values[3] = incoming_packet[API_PAYLOAD_INDEX + 3];
                    RobotResponse.Miscellaneous.Types[index].Values[4] = incoming_packet[API_PAYLOAD_INDEX + 4];
                    break;
            }
        }

        /// <summary>
        /// Clamps a requested byte count to what remains in buffer after offset, and never returns
        /// less than 0. Buffer length 40, offset 25 and count 30 give 15, while a count of -5, or
        /// an offset past the end, gives 0. The SD card cases use it so the count passed to
        /// GetString never exceeds the bytes left after the offset, and a length word that is too
        /// small yields an empty string.
        /// </summary>
        private static int GetBoundedCount(byte[] buffer, int offset, int count)
        {
            return Math.Max(0, Math.Min(count, buffer.Length - offset));
        }
    }
}
