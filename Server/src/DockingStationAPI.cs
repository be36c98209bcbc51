/*
 * Talks to a docking station through the RobotAPI packet layer with two Miscellaneous
 * sub-commands: set the wire signal type, and read a block of station parameters. Instance returns
 * one shared object created under a lock. Get_docking_station_parameters zeroes the parameter
 * slots and sends the request. AnalyzeIncomingMiscellaneousMessage then fills those slots from the
 * reply at fixed offsets. TestConnection reuses the parameter request as a reachability check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra;

namespace Server
{
    public class DockingStationAPI : RobotAPI
    {
        #region Enums

        public enum MiscellaneousType
        {
            set_signal_type = 0x45,
            get_parameters = 0x46,
        }

        public enum ApiMessageId
        {
            Acknowledge = 0x04,
            Miscellaneous = 0x16,
        }

        public enum WireSignalType
        {
            A = 0,
            B = 1,
            C = 2,
        }

        /// <summary>
        /// Slot numbers in RobotResponse.Miscellaneous.Types[get_parameters].Values, filled from
        /// the get_parameters reply.
        /// </summary>
        public enum DockingStationParameters
        {
            software_version_release_id = 0,
            software_version_test_id = 1,
            monitor_get_signal_type = 2,
            system_mode = 3,
            monitor_get_wire_state = 4,
            amplitude_percent = 5,
            garden_length = 6,
            current_rms = 7,
            rms_peak = 8,
            frequency_peak = 9,
        }
        #endregion

        private static readonly object lockObj = new object();

        private static volatile DockingStationAPI instance;

        public static System.Collections.Generic.List<GlobalVariables.ApiMessageCommandType> ApiMessages;

        /// <summary>
        /// Double-checked locking: the volatile field is tested outside the lock for speed and
        /// again inside, so only one thread constructs the first instance. Arguments given after
        /// that first call are ignored.
        /// </summary>
        public static DockingStationAPI Instance(ConnectionType connection_type, string com_port = null)
        {
            if (instance == null)
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new DockingStationAPI(connection_type, com_port);
                    }
                }
            }
            return instance;
        }

        public DockingStationAPI(ConnectionType connection_type = ConnectionType.Serial_port, string com_port = null)
            : base(connection_type, DeviceType.Docking_station, default(RobotType), com_port)
        {
            // Every direct construction also overwrites the shared instance, so Instance then
            // returns the most recently built object.
            instance = this;
            RobotResponse = new Infra.RobotObjects.RobotResponse();
           
            RobotResponse.Miscellaneous.Types = new List<Infra.RobotObjects.RobotResponse.MiscellaneousResponse.MiscellaneousParameter>();

            // Creates one entry for each number from 0 to 0x46, giving 71 entries, so Types can be
            // indexed directly by the sub-command code.
            for (int i = 0; i <= Enum.GetValues(typeof(MiscellaneousType)).Cast<int>().Max(); i++)
            {
                RobotResponse.Miscellaneous.Types.Add(new Infra.RobotObjects.RobotResponse.MiscellaneousResponse.MiscellaneousParameter(100));
                RobotResponse.Miscellaneous.Types.Last().Type = i;
            }

            RobotResponse.SpecialInformation.Types = new List<Infra.RobotObjects.RobotResponse.SpecialInformationResponse.SpecialInformationParameter>();

            for (int i = 0; i < 100; i++)
            {
                RobotResponse.SpecialInformation.Types.Add(new Infra.RobotObjects.RobotResponse.SpecialInformationResponse.SpecialInformationParameter(100));
            }
			
            RobotResponse.RobotConfiguration.Values = new List<Infra.General_Classes.IDNameValue>();
            for (int i = 0; i <= Enum.GetValues(typeof(RobotConfigurationParameters)).Cast<int>().Max(); i++)
            {
                if (Enum.IsDefined(typeof(RobotConfigurationParameters), i))
                {
                    RobotResponse.RobotConfiguration.Values.Add(new Infra.General_Classes.IDNameValue(i, ((RobotConfigurationParameters)i).ToString()));
                }
                else
                {
                    RobotResponse.RobotConfiguration.Values.Add(new Infra.General_Classes.IDNameValue(i, ""));
                }
            }
        }

        /// <summary>
        /// Zeroes all ten parameter slots before sending, so values from an earlier reply are not
        /// mistaken for new ones if no reply arrives. Returns the result of RobotSendMiscellaneous.
        /// </summary>
        public bool Get_docking_station_parameters(bool wait_for_ack = true, int max_waiting_time = 500)
        {
            foreach(DockingStationParameters item in Enum.GetValues(typeof(DockingStationParameters)))
            {
                RobotResponse.Miscellaneous.Types[(int)MiscellaneousType.get_parameters].Values[(int)item] = 0;
            }
            if (RobotSendMiscellaneous((int)MiscellaneousType.get_parameters, null, wait_for_ack, max_waiting_time))
                return true;
            else
                return false;
        }

        public bool Set_signal_type(WireSignalType Signal_type)
        {
            List<byte> data = new List<byte> { (byte)Signal_type };
            // Waits up to 10000 ms for the acknowledge, which is much longer than the other
            // requests here.
            if (RobotSendMiscellaneous((int)MiscellaneousType.set_signal_type, data, true, 10000))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A connection counts as alive when the parameter request succeeds within max_waiting_time
        /// (3500 ms by default).
        /// </summary>
        public bool TestConnection(bool wait_for_ack = true, int max_waiting_time = 3500)
        {
            return Get_docking_station_parameters(wait_for_ack, max_waiting_time);
        }

        public override void BitClear()
        {
            Current_bit = null;
        }

        /// <summary>
        /// Reply layout after the 16-bit code at offset 6: a 16-bit release ID at 8, then single
        /// bytes 10 to 14 for test ID, signal type, system mode, wire state and amplitude percent.
        /// These are followed by 16-bit values at 15, 17, 19 and 21 for garden length, current RMS,
        /// RMS peak and frequency peak.
        /// </summary>
        public override void AnalyzeIncomingMiscellaneousMessage(byte[] incoming_packet, int message_size, int packet_type, int message_id, int indication_byte_1, int indication_byte_2)
        {
            int misc_type = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 6);
            MiscellaneousType type = (MiscellaneousType)misc_type;
            try
            {
                switch (type)
                {
                    case MiscellaneousType.get_parameters:
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.software_version_release_id] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 8);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.software_version_test_id] = (int)(incoming_packet[10]);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.monitor_get_signal_type] = (int)(incoming_packet[11]);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.system_mode] = (int)(incoming_packet[12]);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.monitor_get_wire_state] = (int)(incoming_packet[13]);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.amplitude_percent] = (int)(incoming_packet[14]);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.garden_length] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 15);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.current_rms] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 17);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.rms_peak] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 19);
                        RobotResponse.Miscellaneous.Types[misc_type].Values[(int)DockingStationParameters.frequency_peak] = GlobalFunctions.Convert_byte_array_to_ushort_value(incoming_packet, 21);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                // Any parse failure, such as a reply too short for these offsets, is logged here
                // instead of propagating. Slots written before the failure keep their new values.
                DebugExceptionCategory.Bug(Logger.Log, "Not converted - ", exp);
            }
        }
    }
}
