/*
 * Decodes incoming RK packets for ROM memory tests, user messages and settings replies, and builds
 * the BIT command and BIT failure parameter lists. The Analyze methods read 16-bit fields at fixed
 * offsets through GlobalFunctions and either store the result in the shared RobotResponse or raise
 * notifications through Manager. User message fields are matched against DataStore.RobotMessages,
 * filtered by category and by the current robot type in GlobalVariables.Robot_info. The two list
 * builders read DataStore.BITList and the BitFailureType enum and return new lists on each call.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Infra;
using Infra.DatabaseObjects;
using Infra.RobotObjects;
using Infra.Testing;


#endregion

namespace Server
{

    ///<summary>
    /// Robot API class of Server library for a RK.
    /// <para>Contains functions that support API for Black Knight.</para>
    /// <para>Inherits RobotAPI.</para>
    ///</summary>
    public partial class RkAPI : RobotAPI
    {
        /// <summary>
        /// Handles a ROM memory test reply by storing the 16-bit value at offset 8 as the first
        /// RomMemory result.
        /// </summary>
        public override void AnalyzeIncomingRomMemoryTestMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // A zero value is ignored, so RomMemory keeps whatever value it held before.
            if (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8) != 0)
            {
                RobotResponse.RomMemory.Values[0].Value = (int)GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                Thread.Sleep(API_MSG_TYPE_RK_TELEMETRY_WIRE_SIGNAL_DETECT);
            }
        }

        /// <summary>
        /// Reads four 16-bit message IDs from one packet and sends a notification for each one that
        /// matches a stored message. The categories are fault, status, warning and information, so
        /// one packet can raise up to four notifications.
        /// </summary>
        public override void AnalyzeIncomingUserMessageMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            // Without the message table no ID can be resolved, so the whole packet is dropped.
            if (DataStore.RobotMessages == null) return;

            // 0xFFFF in a field means no message of that category, so the lookup is skipped; the
            // fault ID is read at the offset held in this constant.
            if (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, BIT_OUTGOING_BIT_FAIL_STAGE_INDEX) != 0xFFFF)
            {
                // Find returns the first match on category, current robot type and ID, or null
                // when none matches; a null match sends nothing.
                RobotMessage msg = DataStore.RobotMessages.Find(message => message.RobotMessageTypeID == RobotMessageType.FAULT &&
                                                                            message.RobotType == GlobalVariables.Robot_info.RobotType &&
                                                                            message.MessageID == GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, BIT_OUTGOING_BIT_FAIL_STAGE_INDEX));
                if (msg != null)
                {
                    Manager.Send_robot_message_Notification(msg.Message, RobotMessageType.FAULT);

                }
            }
            if (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10) != 0xFFFF)
            {
                RobotMessage msg = DataStore.RobotMessages.Find(message => message.RobotMessageTypeID == RobotMessageType.STATUS &&
                                                                            message.RobotType == GlobalVariables.Robot_info.RobotType &&
                                                                            message.MessageID == GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 10));
                if (msg != null)
                {
                    Manager.Send_robot_message_Notification(msg.Message, RobotMessageType.STATUS);
                }
            }
            if (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 14) != 0xFFFF)
            {
                RobotMessage msg = DataStore.RobotMessages.Find(message => message.RobotMessageTypeID == RobotMessageType.WARNING &&
                                                                            message.RobotType == GlobalVariables.Robot_info.RobotType &&
                                                                            message.MessageID == GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 14));
                // Unlike the other categories, a warning whose ID is 0 is not sent even when a
                // stored message matches it.
                if (msg != null && msg.MessageID != 0)
                {
                    Manager.Send_robot_message_Notification(msg.Message, RobotMessageType.WARNING);
                }
            }
            if (GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8) != 0xFFFF)
            {
                RobotMessage msg = DataStore.RobotMessages.Find(message => message.RobotMessageTypeID == RobotMessageType.INFORMATION &&
                                                                            message.RobotType == GlobalVariables.Robot_info.RobotType &&
                                                                            message.MessageID == GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8));
                if (msg != null)
                {
                    Manager.Send_robot_message_Notification(msg.Message, RobotMessageType.INFORMATION);

                }
            }
        }
        /// <summary>
        /// Marks the settings reply under the name "Success" with the raw byte at offset 8 as its
        /// value, overwriting the first SetUserSettings entry.
        /// </summary>
        public override void AnalyzeIncomingSetSettingsMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            RobotResponse.SetUserSettings.Values[0].Name = "Success";
            RobotResponse.SetUserSettings.Values[0].Value = incoming_packet[8];
        }

        /// <summary>
        /// Builds one command per RK BIT entry, using its test name and number. Each command takes
        /// a single short parameter named after BITType.INPUT, offered as a table of the entry's
        /// actual input parameter names and values.
        /// </summary>
        public List<GlobalVariables.ApiMessageCommandType> get_bit_command()
        {
            List<GlobalVariables.ApiMessageCommandType> _list_of_commands = new List<GlobalVariables.ApiMessageCommandType>();
            foreach (BIT _bit in DataStore.BITList.FindAll(b => b.Robot == RobotType.RK))
            {
                // Any exception while building an entry is swallowed, so that entry is left out
                // and the rest are still added; no RK entries gives an empty list.
                try
                {
                    _list_of_commands.Add(new GlobalVariables.ApiMessageCommandType(_bit.TestName, _bit.Bitnumber, null,
                        new List<GlobalVariables.ApiMessageParameterType>()
                        {
                            new GlobalVariables.ApiMessageParameterType(BITType.INPUT.ToString(),
                                GlobalVariables.ApiMessageParameterType.ParameterType.Short,
                                GlobalVariables.ApiMessageParameterType.ParameterOptions.Table,
                                _bit.Actual_input_parameters.Select(param=> param.Name).ToList(),
                                _bit.Actual_input_parameters.Select(param=> param.Value).ToList())
                        }));
                }
                catch { }
            }
            return _list_of_commands;
        }

        /// <summary>
        /// Returns one byte-typed table parameter for every BitFailureType member, named by the
        /// member, with no option names or values. The parameters follow the order in which
        /// Enum.GetValues returns the members.
        /// </summary>
        public List<GlobalVariables.ApiMessageParameterType> get_bit_failure_command()
        {
            List<GlobalVariables.ApiMessageParameterType> _parameter_list = new List<GlobalVariables.ApiMessageParameterType>();

            foreach (BitFailureType value in Enum.GetValues(typeof(BitFailureType)))
            {
                try
                {
                    _parameter_list.Add(new GlobalVariables.ApiMessageParameterType(value.ToString(),
                        GlobalVariables.ApiMessageParameterType.ParameterType.Byte,
                        GlobalVariables.ApiMessageParameterType.ParameterOptions.Table,
                        null, null));

                }
                catch { }
            }

            return _parameter_list;
        }
    }
}
