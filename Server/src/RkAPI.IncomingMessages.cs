/*
 * Decodes robot replies of several kinds (automatic-operation state, BIT progress,
 * acknowledgements, EEPROM numeric and string parameters, special information) by reading fixed
 * byte offsets. The results go into the shared RobotResponse structures, Current_bit and
 * GlobalVariables.Robot_info. Two request methods send miscellaneous commands through
 * RobotSendMiscellaneous, and BitTestActive then reads the reply value stored in
 * RobotResponse.Miscellaneous. The acknowledge and BIT handlers set AutoResetEvent objects to
 * release waiting callers. The EEPROM handlers pick their target slot from
 * Requested_eeprom_param_index or Requested_string_id, whichever value those fields hold when the
 * reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Infra;
using Infra.General_Classes;
using Server;

namespace Server
{
    public partial class RkAPI : RobotAPI
    {
        
        public override void AnalyzeIncomingAutomaticOperationMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            
            // Only byte 8 is kept, in the first AutomaticOperation slot; the size, type, id and
            // indication arguments are not used.
            RobotResponse.AutomaticOperation.Values[0].Value = incoming_packet[8]; 


        }

        public void Robot_get_bit_results()
        {
            // Sends a Get_bit_results request with an empty payload; the bool returned by
            // RobotSendMiscellaneous is not examined here.
            RobotSendMiscellaneous(MiscellaneousType.Get_bit_results.GetHashCode(), new List<byte>(), false, 500);
            
        }
        /// <summary>
        ///     Ask connected Robot whether a Bit test is active. 
        ///</summary>
        ///<returns>Bool if a Bit test is active. Null if no response from Robot.</returns>
        public Nullable<bool> BitTestActive()
        {
            Nullable<Boolean> result;
            result = null;
            // result stays null unless RobotSendMiscellaneous returns true; then the first stored
            // value of the get_bit_state entry decides it: 0 gives false, any other value (for
            // example 3) gives true.
            if (RobotSendMiscellaneous(MiscellaneousType.get_bit_state.GetHashCode(), new List<byte>(), true, 1000))
                result = RobotResponse.Miscellaneous.Types[MiscellaneousType.get_bit_state.GetHashCode()].Values[0] == 0 ? false : true;
             
            return result;
        }

        public override void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // The whole handler sits in a try with an empty catch, so a parse error leaves
            // Current_bit partly updated and calls none of the Testing methods.
            try
            {
                // The message is dropped when there is no BIT list, no current test, or byte 8
                // names a bit number other than Current_bit's.
                if (DataStore.BITList == null)
                    return;
                if (Current_bit == null)
                    return;
                if (Current_bit.Bitnumber != incoming_packet[8])
                    return;
                // Bytes 10 and 11 hold state and stage; the message id is a 2-byte value starting
                // at offset 13.
                Current_bit.State = incoming_packet[10];
                Current_bit.Stage = incoming_packet[11];
                Current_bit.FailStage = incoming_packet[BIT_OUTGOING_BIT_FAIL_STAGE_INDEX];
                Current_bit.MessageID = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 13);
                // Bytes 19 and 20 give the input and output counts for the base layout; for
                // Api_version 1 and above they are read again from other offsets.
                byte payloadInputsCount = incoming_packet[19];
                byte payloadOutputsCount = incoming_packet[20];
                // Both flags are cleared on every accepted message, so they describe only this
                // packet.
                Current_bit.TestAlreadyActive = false;
                Current_bit.TestStoped = false;
                // Stage 1, or a fail stage equal to that constant, marks the test as already
                // running: the acknowledge event is set to release a waiter and no parameters are
                // parsed.
                if (Current_bit.Stage == 1 || Current_bit.FailStage == API_MSG_TYPE_RK_TELEMETRY_BATTERY_2_PERCENT)
                {
                    RobotResponse.Acknowledge.AutoResetEvent.Set();
                    Current_bit.TestAlreadyActive = true;
                    Logger.Log.InfoFormat("BIT Test already active");
                    return;
                }
                else if (Current_bit.Stage == 2)
                {
                    // Stage 2 hands the bit to Testing.BitTestStoped and skips all parameter
                    // parsing.
                    Testing.BitTestStoped(Current_bit, "AnalyzeIncomingBITMessage");
                    return;
                }
                else if (incoming_packet[9] == 2) // Thru put
                {
                    // When byte 9 is 2, a separate local BIT is filled from byte 8 and offset 15;
                    // Current_bit's values and the state switch below are not processed.
                    Infra.Testing.BIT t = new Infra.Testing.BIT();
                    t.Bitnumber = incoming_packet[8];
                    t.RecivedErrorID = GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 15);
                }
                else
                {
                    if (Current_bit == null)
                        return;
                    // Values start at offset 21 in the base layout, right after the count bytes 19
                    // and 20; from Api_version 1 the start offset, the counts and a 64-bit error
                    // id come from the newer layout.
                    int payload_index = 21;
                    if (GlobalVariables.Robot_info.Api_version >= 1)
                    {
                        payloadInputsCount = incoming_packet[API_MSG_TYPE_RK_TELEMETRY_HARDWARE_VERSION_ID];
                        payloadOutputsCount = incoming_packet[API_MSG_TYPE_RK_TELEMETRY_DRIVE_LEFT_PWM];
                        payload_index = API_MSG_TYPE_RK_TELEMETRY_DRIVE_RIGHT_PWM;
                        Current_bit.RecivedErrorID = GlobalFunctions.Convert_byte_array_to_ulong_64_value(incoming_packet, 15);
                    }
                    else
                        Current_bit.RecivedErrorID = GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 15);
                    if (GlobalVariables.Robot_info.Api_version >= 2)
                    {
                        // The duration field follows all input and output values, two bytes each:
                        // with payload_index 21, 3 inputs and 2 outputs it starts at 21 + 6 + 4 =
                        // 31.
                        int currentDurationIndex = payload_index + (Current_bit.Actual_input_parameters.Count() * 2) + (Current_bit.OutputParametersList.Count() * 2);
                        int currentDuration = (int)GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, currentDurationIndex);
                        int durationMiliSec = API_MSG_TYPE_RK_TELEMETRY_WIRE_SIGNAL_DETECT * currentDuration;
                        TimeSpan span = new TimeSpan(0, 0, 0, 0, durationMiliSec);
                    }
                    Current_bit.TestStoped = false;
                    if (Current_bit.Actual_input_parameters != null)
                    {
                        try
                        {
                            // Loops over Actual_input_parameters, not payloadInputsCount; each
                            // value is a 2-byte unsigned read at payload_index + 2i reinterpreted
                            // as signed, and a shorter InputParametersList ends the loop silently
                            // with the earlier entries already written.
                            for (int i = 0; i < Current_bit.Actual_input_parameters.Count(); i++)
                            {

                                Current_bit.InputParametersList[i].Name = Current_bit.Actual_input_parameters[i].Name;
                                Current_bit.InputParametersList[i].Value = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, payload_index + (i * 2)));
                               
                               
                            }
                        }
                        catch
                        {
                        }
                    }
                    if (Current_bit.OutputParametersList != null)
                    {
                        try
                        {
                            for (int i = 0; i < Current_bit.OutputParametersList.Count(); i++)
                            {
                                // Outputs follow the inputs, whose count is taken from the packet:
                                // with payload_index 21 and 4 inputs, output 1 is read at 21 + 8 +
                                // 2 = 31.
                                Current_bit.OutputParametersList[i].Value = GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, payload_index + (payloadInputsCount * 2) + (i * 2)));
                               
                               
                            }
                            

                        }
                        catch
                        {
                        }
                    }

                    // States 0 and 1 change nothing, 2 forwards the bit, 5 is handled as a stop, 3
                    // and 4 set the pass flag before BitTestEnd; any other state is ignored.
                    switch (Current_bit.State)
                    {
                        //0: pending, 1: waiting for respond 2: Getting respond 3: Test passed 4: Test failed
                        case 0:
                            break;
                        case 1:
                            break;
                        case 2:
                            Testing.BitMessageRecived(Current_bit);
                            break;
                        case 5:
                            Current_bit.TestFinished = true;
                            Testing.BitTestStoped(Current_bit, "AnalyzeIncomingBITMessage");
                            break;
                        case 3:
                            Current_bit.TestFinished = true; Current_bit.TestPassed = true;
                            Testing.BitTestEnd(Current_bit);
                            break;
                        case 4:
                            Current_bit.TestFinished = true; Current_bit.TestPassed = false;
                            Testing.BitTestEnd(Current_bit);
                            break;
                    }
                }
            }
            catch
            {
             
            }
        }

        public override void AnalyzeIncomingAcknowledgeMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
           
            // Bytes 6 and 7 go into the first two acknowledge values.
            RobotResponse.Acknowledge.Values[0].Value = incoming_packet[6];
            RobotResponse.Acknowledge.Values[1].Value = incoming_packet[7];
            // An indication byte of 22 in either position also sets the Miscellaneous event, so a
            // caller waiting on a miscellaneous reply is released by this acknowledge.
            if (indication_byte_1 == 22 || indication_byte_2==22)
                RobotResponse.Miscellaneous.AutoResetEvent.Set();
        }

        public override void AnalyzeIncomingEepromParamGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            
            // The signed 4-byte value at offset 8 is written to the slot at
            // Requested_eeprom_param_index and copied to Requested_eeprom_param_value.
            RobotResponse.EepromParameter.Values[Requested_eeprom_param_index].Value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 8);
            Requested_eeprom_param_value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 8);

        }

        /// <summary>
        ///     Analyze eeprom response message from Robot.
        ///</summary>
        ///<param name="incoming_packet">Bytes array incoming_packet buferr</param>
        ///<param name="message_size">Incoming_packet message_size</param>
        ///<param name="packet_type">Incoming_packet packet_type</param>
        ///<param name="message_id">Incoming_packet message_id</param>
        ///<returns>No return value</returns>
        public override void AnalyzeIncomingEepromParamsGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            try
            {
                int parameter_index = 0;
                // Only the first value of the block is copied to Requested_eeprom_param_value.
                Requested_eeprom_param_value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 8);
                // Get number of Integer 32's  
                RobotResponse.EepromParameter.ValuesRecivedCount = ((message_size - 8) - 1) / 4;
                // Get first eeprom param index number
                int first_eeprom_param = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
                // Values are 4 bytes each from offset 8; with message_size 25 the loop reads b =
                // 8, 12, 16, 20, matching ValuesRecivedCount (25 - 8 - 1) / 4 = 4.
                for (int b = 8; b <= (message_size - 4 - 1); b += 4)
                {
                    AddNewEEPROMS(parameter_index, first_eeprom_param, RobotResponse.EepromParameter.Values);
                    // Entries are matched by ID, first index plus position in the block, not by
                    // list position.
                    var EEpromItems = RobotResponse.EepromParameter.Values.Find(param => param.ID == first_eeprom_param + parameter_index);
                    // If no entry has that ID, a placeholder EMPTY_EEPROM_INDEX_n is appended and
                    // the received value is not stored in it.
                    if (EEpromItems != null)
                        EEpromItems.Value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, b);
                    else
                        RobotResponse.EepromParameter.Values.Add(new Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter(
                            first_eeprom_param + parameter_index, string.Format("EMPTY_EEPROM_INDEX_{0}", first_eeprom_param + parameter_index)));
                    parameter_index++;
                }
            }
            catch
            {
            }  

        }

        /// <summary>
        /// Treats list length as the next free ID: for first index 10 at position 2 with 12
        /// entries, one entry with ID 12 and the next NEW_EEPROM number is appended, and eePrCount
        /// rises by one.
        /// </summary>
        private void AddNewEEPROMS(int parameter_index, int first_eeprom_param, List<Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter> eeProms)
        {
            // At most one entry is added per call, so when the ID is well past the list length the
            // new entry's ID and position differ.
            if (first_eeprom_param + parameter_index >= eeProms.Count())
                eeProms.Add(new Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter(
                                first_eeprom_param + parameter_index, string.Format("NEW_EEPROM{0}",  eePrCount++)));
        }
        
        /// <summary>
        /// Reads the same block layout as AnalyzeIncomingEepromParamsGetMessage but fills
        /// DefaultValue; there is no try here, so exceptions reach the caller.
        /// </summary>
        public override void AnalyzeIncomingEepromParamsGetDefaultMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int parameter_index = 0;
            Requested_eeprom_param_value = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, 8);
            // Get number of Integer 32's  
            RobotResponse.EepromParameter.ValuesRecivedCount = ((message_size - 8) - 1) / 4;
            // Get first eeprom param index number
            int first_eeprom_param = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            for (int b = 8; b <= (message_size - 4 - 1); b += 4)
            {
                AddNewEEPROMS(parameter_index, first_eeprom_param, RobotResponse.EepromParameter.Values);
                var EEpromItems = RobotResponse.EepromParameter.Values.Find(param => param.ID == first_eeprom_param + parameter_index);
                // As in the current-value handler, an unmatched ID only gets a placeholder and its
                // default is dropped.
                if (EEpromItems != null)
                    EEpromItems.DefaultValue = (int)GlobalFunctions.Convert_byte_array_to_slong_value(incoming_packet, b);
                else
                    RobotResponse.EepromParameter.Values.Add(new Infra.RobotObjects.RobotResponse.EEpromResponse.EEpromParameter(
                        first_eeprom_param + parameter_index, string.Format("EMPTY_EEPROM_INDEX_{0}", first_eeprom_param + parameter_index)));

                parameter_index++; 
            }

        }
        
        public override bool AnalyzeIncomingEepromStringGetMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            

            // Byte 7 is kept as the received string id, but the text is stored under
            // Requested_string_id.
            Received_string_id = incoming_packet[7];
            try
            {   // Get string length
                // Text runs from offset 8 for message_size - 9 bytes; a size of 20 gives 11
                // characters, each byte mapped directly to the char with the same code.
                int lenght = message_size - 9;
                string result = "";
                for (int i = 0; i < lenght; i++)
                {
                    result += System.Convert.ToChar(incoming_packet[8 + i]).ToString();
                }
                RobotResponse.EepromString.Values[Requested_string_id].Value = result;
                // After every string reply, all four Robot_info fields are refreshed from fixed
                // slots 2, 3, 1 and 16, whichever string actually arrived.
                GlobalVariables.Robot_info.RobotSerialNumber = RobotResponse.EepromString.Values[2].Value;
                GlobalVariables.Robot_info.MainboardSerialNumber = RobotResponse.EepromString.Values[3].Value;
                GlobalVariables.Robot_info.MainboardVersionName = RobotResponse.EepromString.Values[1].Value;
                GlobalVariables.Robot_info.GSMInfo.IMEI = RobotResponse.EepromString.Values[16].Value;
               
                return true;

            }
            catch (Exception ex)
            {
                // Any exception, such as an out-of-range slot, is logged and reported as false
                // instead of propagating.
                Logger.Log.Bug("Ops!...", ex);
                return false;
            }
        }

        public override void AnalyzeIncomingSpecialInformationMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            
            // Get number of following 16's 
            int numberOfUshorts = (message_size - 9 - 1) / 2;
            // Byte 8 is both the slot index and the stored type; values are 2 bytes each from
            // offset 9, so message_size 20 gives (20 - 10) / 2 = 5 values.
            RobotResponse.SpecialInformation.Types[incoming_packet[8]].Type = incoming_packet[8];
            RobotResponse.SpecialInformation.Types[incoming_packet[8]].ValuesCount = numberOfUshorts;
            // Each 2-byte unsigned read is reinterpreted as signed before storing.
            for (int i = 0; i < numberOfUshorts; i++)
            {
                // Get params from buffer
                RobotResponse.SpecialInformation.Types[incoming_packet[8]].Values[i] =
                    GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 9 + (i * 2)));
            }
        }
    }
}
