using System.Collections.Generic;
using System.Text;

namespace Server
{
    /// <summary>
    /// Turns a robot debug packet into the text RobotAPI's debug analysis shows for it, without
    /// its filters, UI or debug file.
    /// </summary>
    public class IncomeMessageParser
    {
        /// <summary>
        /// A text debug packet gives its text, a buffer debug packet its values separated by
        /// spaces; any other packet gives an empty string.
        /// </summary>
        public string SameAs_Analyze_incoming_communication_packet_debug(byte[] incoming_packet)
        {
            if (incoming_packet[2] == RobotAPI.DEBUG_STR_ID)
                return Encoding.UTF8.GetString(incoming_packet, 3, incoming_packet[1] - 3 - 1);
            if (incoming_packet[2] != RobotAPI.DEBUG_BUFFER_ID)
                return string.Empty;

            List<string> values = new List<string>();
            for (int i = 1; i <= incoming_packet[1] - 3 - 2; )
            {
                switch (incoming_packet[3])
                {
                    case RobotAPI.BYTE_TYPE:
                        values.Add(GlobalFunctions.Convert_ubyte_to_sbyte(incoming_packet[3 + i]).ToString());
                        i += 1;
                        break;
                    case RobotAPI.SHORT_TYPE:
                        values.Add(GlobalFunctions.Convert_ushort_to_short(GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 3 + i)).ToString());
                        i += 2;
                        break;
                    case RobotAPI.LONG_TYPE:
                        values.Add(GlobalFunctions.Convert_ulong_to_slong(GlobalFunctions.Convert_byte_array_to_ulong_value(incoming_packet, 3 + i)).ToString());
                        i += 4;
                        break;
                    default:
                        return string.Empty;
                }
            }
            return string.Join(" ", values);
        }
    }
}
