using System.Collections.Generic;
using System.Threading;
using Infra.General_Classes;
using Infra.Testing;

namespace Infra.RobotObjects
{
    /// <summary>
    /// The last replies received from a device, one slot per message kind. The incoming handler
    /// writes a reply into its slot and sets the slot's AutoResetEvent; a sender resets the event
    /// and waits on it. The robot model builds the Values tables in its constructor; the slots
    /// that the parsers write by position are created here with their positions.
    /// </summary>
    public class RobotResponse
    {
        /// <summary>
        /// A reply slot: the event set when the reply arrives and the values read from it.
        /// </summary>
        public class Response
        {
            public AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
            public List<IDNameValue> Values = new List<IDNameValue>();

            public Response(int values_count = 0)
            {
                for (int i = 0; i < values_count; i++)
                    Values.Add(new IDNameValue(i, ""));
            }
        }

        public class BITResponse
        {
            public AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
            public List<BIT> Values = new List<BIT>();
        }

        public class EEpromResponse
        {
            /// <summary>
            /// One EEPROM parameter: its id, its name in the model's EepromParameterId and the
            /// values last read from the robot.
            /// </summary>
            public class EEpromParameter
            {
                public int ID;
                public string Name;
                public int Value;
                public int DefaultValue;

                public EEpromParameter(int id, string name)
                {
                    ID = id;
                    Name = name;
                }
            }

            public List<EEpromParameter> Values = new List<EEpromParameter>();
            /// <summary>
            /// Number of parameters in the last multi-parameter reply.
            /// </summary>
            public int ValuesRecivedCount;
            public AutoResetEvent EepromParamGetAutoResetEvent = new AutoResetEvent(false);
            public AutoResetEvent EepromParamGetDefaultAutoResetEvent = new AutoResetEvent(false);
            public AutoResetEvent EepromParamsGetAutoResetEvent = new AutoResetEvent(false);
            public AutoResetEvent EepromParamsGetDefaultAutoResetEvent = new AutoResetEvent(false);
            public AutoResetEvent EepromParamsSetAutoResetEvent = new AutoResetEvent(false);
        }

        public class EEpromStringResponse
        {
            public List<IDNameStringValue> Values = new List<IDNameStringValue>();
            public AutoResetEvent EepromStringGetAutoResetEvent = new AutoResetEvent(false);
            public AutoResetEvent EepromStringSetAutoResetEvent = new AutoResetEvent(false);
        }

        public class MiscellaneousResponse
        {
            /// <summary>
            /// The values of one miscellaneous type: numbers and texts share the same positions.
            /// </summary>
            public class MiscellaneousParameter
            {
                public int Type;
                public string Name;
                public List<int> Values = new List<int>();
                public List<string> ValuesString = new List<string>();

                public MiscellaneousParameter(int values_count, string name = "", int type = 0)
                {
                    Name = name;
                    Type = type;
                    for (int i = 0; i < values_count; i++)
                    {
                        Values.Add(0);
                        ValuesString.Add("");
                    }
                }
            }

            public AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
            public List<MiscellaneousParameter> Types = new List<MiscellaneousParameter>();
        }

        public class SpecialInformationResponse
        {
            /// <summary>
            /// The values of one special information type; ValuesCount of them came in the last
            /// reply.
            /// </summary>
            public class SpecialInformationParameter
            {
                public int Type;
                public int ValuesCount;
                public List<int> Values = new List<int>();

                public SpecialInformationParameter(int values_count)
                {
                    for (int i = 0; i < values_count; i++)
                        Values.Add(0);
                }
            }

            public AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
            public List<SpecialInformationParameter> Types = new List<SpecialInformationParameter>();
        }

        /// <summary>
        /// The replies of the GSM modem's AT commands. GPSStatus value 0 is 1 while the GPS is open.
        /// </summary>
        public class GSMJalvemexResponse
        {
            public Response Acknowledge = new Response();
            public Response CheckCreg = new Response();
            public Response CheckGPRSNetwork = new Response();
            public Response CheckGpsConfig = new Response();
            public Response CheckNetReg = new Response();
            public Response CheckSignalQuality = new Response();
            public Response CheckSimEUType = new Response();
            public Response CheckWirelessNetwork = new Response();
            public Response CheckWirelessNetwork4G = new Response();
            public Response CheckWirelessNetwork4G2G = new Response();
            public Response CloseAtnt = new Response();
            public Response CloseGPS = new Response();
            public Response ConfigHTTPParameters = new Response();
            public Response ConfigSecurityParameters = new Response();
            public Response ConnectJalvemexOneEdge = new Response();
            public Response DefinePDPEU = new Response();
            public Response DefinePDPUS = new Response();
            public Response DiasbleATnTServer = new Response();
            public Response DisConnectJalvemexOneEdge = new Response();
            public Response EnableFOTA = new Response();
            public Response EnableURCMessages = new Response();
            public Response GPSStatus = new Response(1);
            public Response GetGsmRegistrationRety = new Response();
            public Response GetImei = new Response();
            public Response GetSimID = new Response();
            public Response GetVersion = new Response();
            public Response IotTech = new Response();
            public Response OpenGps = new Response();
            public Response PDPContextActivation = new Response();
            public Response Reboot = new Response();
            public Response SaveNMEA = new Response();
            public Response SetAllExtendNMEA = new Response();
            public Response SetAllNMEA = new Response();
            public Response SetConstellation = new Response();
            public Response SetExtendNMEA = new Response();
            public Response SetFixTime = new Response();
            public Response SetNMEA = new Response();
            public Response SetPriorityParameterToGNSS = new Response();
            public Response SetRunTime = new Response();
            public Response SetSimEUType = new Response();
            public Response SetSimUSType = new Response();
            public Response SwitchToGSMPriority = new Response();
            public Response UploadGsmXml = new Response();
            public Response ValidateATNT = new Response();
            public Response ValidateHttpConfiguration = new Response();
            public Response ValidateSecurity = new Response();
            public Response VerifyATnTServer = new Response();
            public Response VerifyApn = new Response();
            public Response VerifyApnUs = new Response();
            public Response VerifyExtendNMEA = new Response();
            public Response VerifyGps = new Response();
            public Response VerifyIotTech = new Response();
            public Response VerifyNMEA = new Response();
            public Response WirelessNetworkSetGSM = new Response();
            public Response WirelessNetworkSetGSMLTE = new Response();
            public Response WirelessNetworkSetLTE = new Response();
        }

        /// <summary>
        /// Set on every reply, whatever its kind.
        /// </summary>
        public AutoResetEvent ApiParmetersReturnAutoResetEvent = new AutoResetEvent(false);

        public Response A2D = new Response();
        public Response Telemetry = new Response();
        public Response RobotConfiguration = new Response();
        /// <summary>
        /// Values 0 and 1 are the two packet-id bytes that the robot acknowledged.
        /// </summary>
        public Response Acknowledge = new Response(2);
        public Response AutomaticOperation = new Response(1);
        public Response RomMemory = new Response(1);
        /// <summary>
        /// Value 0 is the robot's answer to the last set_settings message: 1 when it took it.
        /// </summary>
        public Response SetUserSettings = new Response(1);
        public BITResponse BIT = new BITResponse();
        public EEpromResponse EepromParameter = new EEpromResponse();
        public EEpromStringResponse EepromString = new EEpromStringResponse();
        public MiscellaneousResponse Miscellaneous = new MiscellaneousResponse();
        public SpecialInformationResponse SpecialInformation = new SpecialInformationResponse();
        public Response Dummy = new Response();
        public Response UserMessage = new Response();
        public Response DriveNavigation = new Response();
        public Response MenuPlaceSet = new Response();
        public Response FakeButton = new Response();
        public Response FinalTestEnable = new Response();
        public Response Sleep = new Response();
        public Response ChargePrepare = new Response();
        public Response ChargeExit = new Response();
        public Response MowMotors = new Response();
        public Response DriveMotors = new Response();
        public Response ExternalData = new Response();
        public Response FactoryDefault = new Response();
    }
}
