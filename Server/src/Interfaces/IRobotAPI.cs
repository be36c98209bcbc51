/*
 * Declares the robot operations a server component implements: parsing incoming packets by kind
 * (general, debug, BIT, A2D, robot configuration), building an outgoing packet, and sending
 * telemetry.
 */
using System.Collections.Generic;

namespace Server.Interfaces
{
    public interface IRobotAPI
    {
        /// <summary>
        /// Header fields arrive as bytes here, while the BIT, A2D and configuration analyzers take
        /// them as int.
        /// </summary>
        void Analyze_incoming_communication_packet(byte[] incoming_packet, int message_size, int packet_type, byte message_id, byte indication_byte_1, byte indication_byte_2);

        void Analyze_incoming_communication_packet_debug(byte[] incoming_packet);

        void AnalyzeIncomingBITMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2);

        void AnalyzeIncomingA2DMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2);

        void AnalyzeIncomingRobotConfigurationMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2);

        /// <summary>
        /// Optional arguments take their declared defaults at each call site.
        /// </summary>
        byte[] RobotPreparePacketToSend(int message_id, byte? packet_id1 = null, byte? packet_id2 = null, List<byte> parametars = null, int string_id = 0, byte string_id_type = 0, byte uart_type_id = 30);

        /// <summary>
        /// Defaults to not waiting for an acknowledgement; the wait limit defaults to 500.
        /// </summary>
        bool RobotSendTelemetry(bool wait_for_ack = false, int max_waiting_time = 500);
    }
}
