using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Infra;
using Infra.Interfaces;


namespace Server
{
    public class GsmJalvemexAPI : DeviceTypeAPI
    {

        public List<GlobalVariables.ApiMessageCommandType> ApiMessages;
        public CommunicationType Communication_device;

        /// <summary>
        /// Periodic position sentence. Its status field is checked for VALID_GPS_LOCATION.
        /// </summary>
        private const string GPS_PERIODIC = "$GNRMC";
        private const string GSM_ACK = "OK";
        private const string GSM_ERROR = "ERROR";
        private const string GSM_REG = "REG";
        private const string GSM_ROAMING_IS_OK = "+CGREG: 0,5";
        /// <summary>
        /// Either this line or a BOOTSTRAPPED line sets gsm_data_is_ok.
        /// </summary>
        private const string REGISTERED = "LWM2M-TLT:\"REGISTERED\",SSID=99";
        private const string BOOTSTRAPPED = "BOOTSTRAPPED";
        private const string STARTING_UPLOAD_XML_FILE = ">>>";
        private const string LIST_OF_XML_FILE = "M2MLIST";
        private const string RSSI = "+CSQ: ";
        private const string SIM_ID = "+CCID:";
        private const string GSM_DISCONNECT_FROM_SERVER = "CLIENT_DISABLED";
        private const char VALID_GPS_LOCATION = 'A';
        /// <summary>
        /// Expected replies to the NMEA queries. They must stay equal to the values in SetNMEA and
        /// SetExtendNMEA, or verification never signals.
        /// </summary>
        private const string GSM_GPS_NMUN_CONFIGURATION = "2,1,0,1,0,1,0";
        private const string GSM_GPS_NMUN_EX_CONFIGURATION = "0,1,0,0,0,0,0,1,0,0,0,1,0";
        private const string GSM_GPS_CHECK_CONFIG = "$GPSCFG: 1,2,0,0,1";
        private const string GSM_CHECK_EU_TYPE = "FWSWITCH: 2";
        private const string GSM_CHECK_2G = "WS46: 12";
        private const string GSM_CHECK_IOTECH = "#WS46: 0";
        private const string GSM_CHECK_APN_EU = "nxt20.net";
        private const string GSM_CHECK_GPS = "$GPSCFG: 1,2,0,1,1";
        private const string GSM_CHECK_4G_2G = "WS46: 30";
        private const string GSM_CHECK_APN_US = "nxt17.com.attz";
        private const string GSM_CHECK_4G = "WS46: 28";
        private const string GSM_CHECK_DISABLE_ATNT_SERVER = "LWM2MSKIP: 1,4";
        private const string GSM_CHECK_NUM_OF_REGISTRATION = "#LWM2MGET: ";
        private const string GSM_CHECK_ATNT = "#FWSWITCH: 0";
        /// <summary>
        /// Must match the reply to the HTTP query field for field. It differs from the set command
        /// in its quoted fields.
        /// </summary>
        private const string GSM_CHECK_HTTP = "#HTTPCFG: 0,\"appprod.synodor.com\",443,0,\"\",\"******\",1,60,1,300,0,0";
        private const string GSM_CHECK_SECURITY = "#SSLSECCFG: 1,0,0";
        private const string GPS_CHECK_STATE = "$GPSP:";
        private const string GSM_GPS_NMUN_ALL_CONFIGURATION = "2,1,1,1,1,1,1";
        private const string GSM_GPS_NMUN_EX_ALL_CONFIGURATION = "1,1,1,1,1,1,1,1,1,1,1,1,1";
        
        public AutoResetEvent Incoming_auto_reset_event;
        public AutoResetEvent Connection_auto_reset_event;
        Thread incoming_communication_buffer_handler_thread;

        Infra.RobotObjects.RobotResponse.GSMJalvemexResponse GSM_Jalvemex_Response;

        bool upload_xml = false;
        bool upload_is_complete = false;

        bool start_upload_xml_is_ok = false;
        private bool gps_is_ok;
        bool gsm_roaming_is_ok;
        int gsm_rssi;
        bool gsm_data_is_ok;
        public string gsm_version;
        public string gsm_imei;
        public string gsm_sim_id;
        bool imei_is_ready;
        bool version_is_ready;
        int gsm_registration_max_retry;

        private List<string> xml_data_complete = new List<string>();
        bool gps_on;
        bool cgreg_is_ok;
        bool creg_is_ok;
        private SatelliteData[] satelliteRssi;
        private SatelliteData[] satelliteRssiOrder;
        /// <summary>
        /// ICCID prefix that selects the EU path. Every other prefix takes the US path.
        /// </summary>
        private const string GSM_EU_PERFIX = "8935";
        /// <summary>
        /// Registration-counter limits checked in CheckMaxRetryRange.
        /// </summary>
        private const int GSM_EU_MAX_RETRY = 15;
        private const int GSM_US_MAX_RETRY = 3;

        [Serializable]
        public enum GsmJalvemexCommands
        {
            [Description("AT#FWSWITCH=2")]
            SetSimEUType,
            [Description("AT#FWSWITCH=0")]
            SetSimUSType,
            [Description("AT#WS46=0")]
            IotTech,
            [Description("AT+WS46=12")]
            WirelessNetworkSetGSM,
            [Description("AT+WS46=28")]
            WirelessNetworkSetLTE,
            [Description("AT+WS46=30")]
            WirelessNetworkSetGSMLTE,
            [Description("AT#REBOOT")]
            Reboot,
            [Description("AT+CGDCONT=1,IP,nxt20.net")]
            DefinePDPEU,
            [Description("AT+CGDCONT=1,IP,nxt17.com.attz")]
            DefinePDPUS,
            [Description("AT#LWM2MW=0,33211,0,0,1,1")]
            EnableURCMessages,
            [Description("AT#LWM2MFOTACFG=0,3")]
            EnableFOTA,
            [Description("AT#SGACT=1,1")]
            PDPContextActivation,
            [Description("AT#LWM2MENA=1")]
            ConnectJalvemexOneEdge,
            [Description("AT+CGREG?")]
            CheckGPRSNetwork,
            [Description("AT+CSQ")]
            CheckSignalQuality,
            [Description("AT$GPSP=0")]
            CloseGPS,
            [Description("AT$GPSNMUN=2,1,0,1,0,1,0")]
            SetNMEA,
            [Description("AT$GPSNMUNEX=0,1,0,0,0,0,0,1,0,0,0,1,0")]
            SetExtendNMEA,
            [Description("AT$GPSSAV")]
            SaveNMEA,
            [Description("AT$GPSNMUN?")]
            VerifyNMEA,
            [Description("AT$GPSNMUNEX?")]
            VerifyExtendNMEA,
            [Description("AT$GPSCFG=0,1")]
            SetPriorityParameterToGNSS,
            [Description("AT$GPSCFG=1,2")]
            SetFixTime,
            [Description("AT$GPSCFG=2,0")]
            SetConstellation,
            [Description("AT$GPSCFG=3,0")]
            SetRunTime,
            [Description("AT$GPSP=1")]
            OpenGPS,
            [Description("AT$GPSP?")]
            GPSStatus,
            [Description("AT$GPSCFG=3,1")]
            SwitchToGSMPriority,
            [Description("AT+CGREG?")]
            CheckCgreg,
            [Description("AT+CSQ")]
            CheckRSSI,
            [Description("AT#LWM2MENA=0")]
            DisConnectJalvemexOneEdge,
            [Description("AT#LWM2MSKIP=1,4")]
            CloseAtnt,
            [Description("AT#FWSWITCH?")]
            CheckSimType,
            [Description("AT#SHDN")]
            GSMShutDown,
            [Description("AT#M2MWRITE=/XML/object_26245.xml,2035")]
            UploadGsmXml,
            [Description("AT+CCID")]
            GetSimID,
            [Description("AT+CGSN")]
            GetImei,
            [Description("AT#SWPKGV")]
            GetVersion,
            [Description("AT")]
            CheckGsmResponse,
            [Description("AT#LWM2MNEWINST=0,26245,0")]
            Enableinstance1,
            [Description("AT#LWM2MNEWINST=0,26245,1")]
            Enableinstance2,
            [Description("AT#M2MLIST=/XML")]
            GetXmlList,
            [Description("AT#M2MDEL=/XML/Jalvemex_.xml")]
            DeleteGetXml,
            [Description("AT$GPSCFG?")]
            CheckGpsConfig,
            [Description("AT#FWSWITCH?")]
            CheckSimEUType,
            [Description("AT+WS46?")]
            CheckWirelessNetwork,
            [Description("AT#WS46?")]
            VerifyIotTech,
            [Description("AT+CGDCONT?")]
            VerifyApn,
            [Description("AT$GPSCFG?")]
            VerifyGps,
            [Description("AT+WS46?")]
            CheckWirelessNetwork4G2G,
            [Description("AT+CGDCONT?")]
            VerifyApnUs,
            [Description("AT+WS46?")]
            CheckWirelessNetwork4G,
            [Description("AT#LWM2MSKIP=1,4")]
            DiasbleATnTServer,
            [Description("AT#LWM2MSKIP?")]
            VerifyATnTServer,
            [Description("AT+IPR=9600")]
            ChangeBaudRateTo9600,
            [Description("AT&W")]
            SaveBaudRate,
            [Description("AT+IPR=115200")]
            ChangeBaudRateTo115200,
            [Description("AT#LWM2MGET=3,33205,0,0,0")]
            GetGsmRegistrationRety,
            [Description("AT#FWSWITCH?")]
            ValidateATNT,
            [Description("AT#HTTPCFG=0,appprod.synodor.com,443,0,,,1,60,1,300,0,0")]
            ConfigHTTPParameters,
            [Description("AT#SSLSECCFG=1,0,0")]
            ConfigSecurityParameters,
            [Description("AT#HTTPCFG? ")]
            ValidateHttpConfiguration,
            [Description("AT#SSLSECCFG?")]
            ValidateSecurity,
            [Description("AT+CREG?")]
            CheckCreg,
            [Description("AT$GPSNMUN=2,1,1,1,1,1,1")]
            SetAllNMEA,
            [Description("AT$GPSNMUNEX=1,1,1,1,1,1,1,1,1,1,1,1,1")]
            SetAllExtendNMEA
        }
        
        /// <summary>
        /// The reader thread starts before the port exists. It blocks on the incoming event, which
        /// is created set and then reset here, so the thread waits until the serial layer signals
        /// data.
        /// </summary>
        public GsmJalvemexAPI(ConnectionType connection_type, string com_port = null) : base(connection_type, DeviceType.Gsm, RobotType.None)
        {
            Incoming_auto_reset_event = new AutoResetEvent(true);
            Incoming_auto_reset_event.Reset();
            Reset_Connection();
            
            if (incoming_communication_buffer_handler_thread != null)
            {
                incoming_communication_buffer_handler_thread.Abort();
            }
            incoming_communication_buffer_handler_thread = new Thread(Incoming_communication_handler)
            {
                IsBackground = true,
                Name = "GsmJalvemex Api Incomming thread"
            };
            incoming_communication_buffer_handler_thread.Start();

            Set_Connection_Type(connection_type, com_port);
            GSM_Jalvemex_Response = new Infra.RobotObjects.RobotResponse.GSMJalvemexResponse();
            // 16 slots, covering four satellite sentences of four satellites each.
            satelliteRssi = new SatelliteData[16];

            for (int i = 0; i < satelliteRssi.Length; i++)
                satelliteRssi[i] =  new SatelliteData();

        }
        
        /// <summary>
        /// A new unsignalled event replaces the old one. Any code still waiting on the old instance
        /// is never woken through this field.
        /// </summary>
        public void Reset_Connection()
        {
            Connection_auto_reset_event = new AutoResetEvent(false);
            Connection_auto_reset_event.Reset();
        }

        /// <summary>
        /// update connector mode
        /// </summary>
        public void Set_Connection_Type(ConnectionType connection_type, string com_port = null)
        {
            if (Communication_device != null)
                Communication_device.Close();

            ConnectInfo.Connection_type = connection_type;

            switch (connection_type)
            {
                case ConnectionType.Serial_port:
                    Communication_device = new ComPort(IncomingCommunicationHandler);
                    if (com_port != null)
                    {
                        Communication_device.Update_port_parameters(com_port, this.Device_type, this.Robot_type);
                        Communication_device.Try_open();

                        // DTR is raised after opening.
                        Communication_device.Dtr_enable(true);
                    }
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// send command to the GSM modem
        /// </summary>
        public bool GsmJalvemexSendCommands(GsmJalvemexCommands command_to_send, bool wait_for_ack = false, int max_waiting_time = 500)
        {

            // Each command is framed with CRLF on both sides. The leading CRLF ends any partial
            // input the modem may be holding.
            string command_name = "\r\n" + GlobalFunctions.GetDescription(command_to_send) + "\r\n";
            byte[] messeageBuffer = Encoding.UTF8.GetBytes(command_name);
            Communication_device.Write(messeageBuffer, 0, messeageBuffer.Length);
            // The acknowledge event is reset after the write. An OK that is parsed between the
            // write and this reset is lost, and the wait then runs to its timeout.
            GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.Reset();
            if (wait_for_ack)
            {
                // Each case first resets its own event, then waits for it (set by the echo or the
                // specific reply) and, for many commands, also for OK. Both waits use the full
                // timeout, so one attempt can take up to twice max_waiting_time. Commands with no
                // case here, such as OpenGPS, GPSStatus, CheckCgreg and DeleteGetXml, return true
                // right after the write without waiting.
                switch (command_to_send)
                {
                    
                    case GsmJalvemexCommands.SetSimEUType:
                        {
                            GSM_Jalvemex_Response.SetSimEUType.AutoResetEvent.Reset();
                            // Only the OK is awaited for this command. Its echo event is reset but
                            // not checked.
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                          
                        }
                        break;
                    case GsmJalvemexCommands.SetSimUSType:
                        {
                            GSM_Jalvemex_Response.SetSimUSType.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.IotTech:
                        {
                            GSM_Jalvemex_Response.IotTech.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.IotTech.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.WirelessNetworkSetGSM:
                        {
                            GSM_Jalvemex_Response.WirelessNetworkSetGSM.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.WirelessNetworkSetGSM.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.WirelessNetworkSetLTE:
                        {
                            GSM_Jalvemex_Response.WirelessNetworkSetLTE.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.WirelessNetworkSetLTE.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.WirelessNetworkSetGSMLTE:
                        {
                            GSM_Jalvemex_Response.WirelessNetworkSetGSMLTE.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.WirelessNetworkSetGSMLTE.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.Reboot:
                        {
                            GSM_Jalvemex_Response.Reboot.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Reboot.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.DefinePDPEU:
                        {
                            GSM_Jalvemex_Response.DefinePDPEU.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.DefinePDPEU.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.DefinePDPUS:
                        {
                            GSM_Jalvemex_Response.DefinePDPUS.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.DefinePDPUS.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.EnableURCMessages:
                        {
                            GSM_Jalvemex_Response.EnableURCMessages.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.EnableFOTA:
                        {
                            GSM_Jalvemex_Response.EnableFOTA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.PDPContextActivation:
                        {
                            GSM_Jalvemex_Response.PDPContextActivation.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                              return false;

                        }
                        break;
                    case GsmJalvemexCommands.ConnectJalvemexOneEdge:
                        {
                            GSM_Jalvemex_Response.ConnectJalvemexOneEdge.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.ConnectJalvemexOneEdge.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.CheckGPRSNetwork:
                        {
                            GSM_Jalvemex_Response.CheckGPRSNetwork.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckGPRSNetwork.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                            
                        }
                        break;
                    case GsmJalvemexCommands.CheckSignalQuality:
                        {
                            GSM_Jalvemex_Response.CheckSignalQuality.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckSignalQuality.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                            
                        }
                        break;
                    case GsmJalvemexCommands.CloseGPS:
                        {
                            GSM_Jalvemex_Response.CloseGPS.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CloseGPS.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }
                        break;
                    case GsmJalvemexCommands.SetNMEA:
                        {
                            GSM_Jalvemex_Response.SetNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetExtendNMEA:
                        {
                            GSM_Jalvemex_Response.SetExtendNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetExtendNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetAllNMEA:
                        {
                            GSM_Jalvemex_Response.SetAllNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetAllNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetAllExtendNMEA:
                        {
                            GSM_Jalvemex_Response.SetAllExtendNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetAllExtendNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;


                        }
                        break;
                    case GsmJalvemexCommands.SaveNMEA:
                        {
                            GSM_Jalvemex_Response.SaveNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SaveNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyNMEA:
                        {
                            GSM_Jalvemex_Response.VerifyNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyExtendNMEA:
                        {
                            GSM_Jalvemex_Response.VerifyExtendNMEA.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyExtendNMEA.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetPriorityParameterToGNSS:
                        {
                            GSM_Jalvemex_Response.SetPriorityParameterToGNSS.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetPriorityParameterToGNSS.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetFixTime:
                        {
                            GSM_Jalvemex_Response.SetFixTime.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetFixTime.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetConstellation:
                        {
                            GSM_Jalvemex_Response.SetConstellation.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetConstellation.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SetRunTime:
                        {
                            GSM_Jalvemex_Response.SetRunTime.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.SetRunTime.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.CloseAtnt:
                        {
                            GSM_Jalvemex_Response.CloseAtnt.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CloseAtnt.AutoResetEvent.WaitOne(max_waiting_time) || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.CheckGsmResponse:
                        {
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }
                        break;
                    case GsmJalvemexCommands.GetImei:
                        {
                            GSM_Jalvemex_Response.GetImei.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.GetImei.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }

                        break;

                    case GsmJalvemexCommands.GetSimID:
                        {
                            GSM_Jalvemex_Response.GetSimID.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.GetSimID.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }

                        break;

                   
                    case GsmJalvemexCommands.GetVersion:
                        {
                            GSM_Jalvemex_Response.GetVersion.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.GetVersion.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }

                        break;

                    case GsmJalvemexCommands.DisConnectJalvemexOneEdge:
                        {
                            GSM_Jalvemex_Response.DisConnectJalvemexOneEdge.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.DisConnectJalvemexOneEdge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }

                        break;

                    case GsmJalvemexCommands.UploadGsmXml:
                        {
                            GSM_Jalvemex_Response.UploadGsmXml.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.UploadGsmXml.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }

                        break;
                    case GsmJalvemexCommands.CheckGpsConfig:
                        {
                            GSM_Jalvemex_Response.CheckGpsConfig.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckGpsConfig.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }
                        break;

                    case GsmJalvemexCommands.CheckSimEUType:
                        {
                            GSM_Jalvemex_Response.CheckSimEUType.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckSimEUType.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;
                        }

                        break;
                    case GsmJalvemexCommands.CheckWirelessNetwork:
                        {

                            GSM_Jalvemex_Response.CheckWirelessNetwork.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckWirelessNetwork.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyIotTech:
                        {
                            GSM_Jalvemex_Response.VerifyIotTech.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyIotTech.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyApn:
                        {
                            GSM_Jalvemex_Response.VerifyApn.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyApn.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyGps:
                        {
                            GSM_Jalvemex_Response.VerifyGps.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyGps.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.CheckWirelessNetwork4G2G:
                        {
                            GSM_Jalvemex_Response.CheckWirelessNetwork4G2G.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckWirelessNetwork4G2G.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyApnUs:
                        {
                            GSM_Jalvemex_Response.VerifyApnUs.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyApnUs.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;

                    case GsmJalvemexCommands.CheckWirelessNetwork4G:
                        {
                            GSM_Jalvemex_Response.CheckWirelessNetwork4G.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckWirelessNetwork4G.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.DiasbleATnTServer:
                        {
                            GSM_Jalvemex_Response.DiasbleATnTServer.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.DiasbleATnTServer.AutoResetEvent.WaitOne(max_waiting_time) ||
                                !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.VerifyATnTServer:
                        {
                            GSM_Jalvemex_Response.VerifyATnTServer.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.VerifyATnTServer.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.ChangeBaudRateTo9600:
                        {
                            // For baud changes only the OK is awaited. This second reset
                            // duplicates the one done after the write.
                            GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.SaveBaudRate:
                        {
                            GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.ChangeBaudRateTo115200:
                        {
                            GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.GetGsmRegistrationRety:
                        {
                            GSM_Jalvemex_Response.GetGsmRegistrationRety.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.GetGsmRegistrationRety.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.ValidateATNT:
                        {
                            GSM_Jalvemex_Response.ValidateATNT.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.ValidateATNT.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.ConfigHTTPParameters:
                        {
                            GSM_Jalvemex_Response.ConfigHTTPParameters.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.ConfigHTTPParameters.AutoResetEvent.WaitOne(max_waiting_time)
                                || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.ConfigSecurityParameters:
                        {
                            GSM_Jalvemex_Response.ConfigSecurityParameters.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.ConfigSecurityParameters.AutoResetEvent.WaitOne(max_waiting_time)
                                || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.ValidateHttpConfiguration:
                        {
                            GSM_Jalvemex_Response.ValidateHttpConfiguration.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.ValidateHttpConfiguration.AutoResetEvent.WaitOne(max_waiting_time)
                                 || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false; ;

                        }
                        break;
                    case GsmJalvemexCommands.ValidateSecurity:
                        {
                            GSM_Jalvemex_Response.ValidateSecurity.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.ValidateSecurity.AutoResetEvent.WaitOne(max_waiting_time)
                                 || !GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.WaitOne(max_waiting_time))
                                return false;

                        }
                        break;
                    case GsmJalvemexCommands.CheckCreg:
                        {
                            GSM_Jalvemex_Response.CheckCreg.AutoResetEvent.Reset();
                            if (!GSM_Jalvemex_Response.CheckCreg.AutoResetEvent.WaitOne(max_waiting_time))
                                return false; ;

                        }
                        break;



                    default:
                        break;
                }
            }
            return true;
        }


        public override void IncomingCommunicationHandler(byte[] message)
        {
            foreach (byte incoming_byte in message)
            {
                Communication_device.Incomming_buffer[Communication_device.Receive_buffer_cyclic_index] = incoming_byte;
                Communication_device.Receive_buffer_cyclic_index = (Communication_device.Receive_buffer_cyclic_index + 1) % CommunicationType.COM_INCOMING_BUFFER_BYTES_NUMBER_MAX;
            }
            Incoming_auto_reset_event.Set();
        }

        /// <summary>
        /// incoming buffer handler
        /// </summary>
        public override void Incoming_communication_handler()
        {
            // Only state 5 collects characters. State 0 would drop them, and nothing here changes
            // the state away from 5.
            int state = 5;
            short counter = 0;
            bool string_is_completed = false;
            List<string> incoming_communication_buffer = new List<string>();
            string tmp_char = "";
            int incomingRobotpacketIndex = 0;
            while (true)
            {
                if (Incoming_auto_reset_event != null)
                {
                    // Wakes when the serial layer signals new data, then drains every byte between
                    // the last read position and the writer's cyclic index.
                    Incoming_auto_reset_event.WaitOne();
                    
                    while (Communication_device.Receive_buffer_cyclic_index != incomingRobotpacketIndex)
                    {
                        tmp_char = Encoding.ASCII.GetString(new[] { Communication_device.Incomming_buffer[incomingRobotpacketIndex] });

                        // The receive buffer is circular with 1024 slots. The read index wraps to
                        // stay in step with Receive_buffer_cyclic_index.
                        incomingRobotpacketIndex = (incomingRobotpacketIndex + 1) % 1024;

                        switch (state)
                        {
                            case 0:
                                break;
                            case 5:
                                incoming_communication_buffer.Add(tmp_char);

                                // Leading CR or LF is dropped, so the blank line between a command
                                // echo and its reply does not start a new line.
                                if(incoming_communication_buffer[0] == "\r" || incoming_communication_buffer[0] == "\n")
                                    incoming_communication_buffer.RemoveAt(0);

                                counter++;
                                // A line ends at CRLF. Both terminator characters are removed
                                // before parsing, so the parser sees the text only.
                                if (String.Join("", incoming_communication_buffer.ToArray()).Contains("\r\n"))
                                {
                                    incoming_communication_buffer.RemoveAt(incoming_communication_buffer.Count - 1);
                                    incoming_communication_buffer.RemoveAt(incoming_communication_buffer.Count - 1);
                                    string_is_completed = true;
                                    state = 5;

                                }

                                // The upload prompt has no line ending, so ">>> " ends a line on
                                // its own. Only the trailing space is removed, and ">>>" is kept
                                // for the parser to match.
                                if (String.Join("", incoming_communication_buffer.ToArray()).Contains(">>> "))
                                {
                                    incoming_communication_buffer.RemoveAt(incoming_communication_buffer.Count - 1);
                                    string_is_completed = true;
                                    state = 5;
                                }
                                break;
                            default:
                                break;
                        }
                        if (string_is_completed)
                        {
                            string_is_completed = false;
                            Analyze_Incoming_communication_packet(incoming_communication_buffer);
                            // This is signalled after every parsed line, so anything waiting on it
                            // wakes on each line rather than on one particular reply.
                            Connection_auto_reset_event.Set();
                            incoming_communication_buffer.Clear();
                            counter = 0;
                        }

                    }
                }
            }
        }

        public bool TestConnection()
        {
            return CheckGsmResponse();
        }

        /// <summary>
        /// Analyze incoming message
        /// </summary>
        public void Analyze_Incoming_communication_packet(List<string> incomming_communication_buffer)
        {
            String request = String.Join("", incomming_communication_buffer.ToArray());
            
            // Any line containing "OK" (and a bare "AT" echo) only signals the acknowledge event,
            // and no other parsing runs on it. A data line that happens to contain "OK" is
            // therefore treated as an acknowledgement.
            if (request.Contains(GSM_ACK) || request == "AT")
            {
                GSM_Jalvemex_Response.Acknowledge.AutoResetEvent.Set();

            }
            else
            {
                // Satellite lines are parsed for signal levels, and then fall through to the
                // command checks below like any other line.
                if (request.Contains("$GPGSV"))
                    parse_satellite_rssi(request);

                #region Init modem
                
                // Matching is reversed here: the received line must be a substring of the command
                // text. This catches the modem echoing the command back, and a short echoed
                // fragment can also match.
                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetSimEUType).Contains(request))
                {
                    GSM_Jalvemex_Response.SetSimEUType.AutoResetEvent.Set();
                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetSimUSType).Contains(request))
                {
                    GSM_Jalvemex_Response.SetSimUSType.AutoResetEvent.Set();
                }
              
                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.IotTech).Contains(request))
                {
                    GSM_Jalvemex_Response.IotTech.AutoResetEvent.Set();

                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.WirelessNetworkSetGSM).Contains(request))
                {
                    GSM_Jalvemex_Response.WirelessNetworkSetGSM.AutoResetEvent.Set();

                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.WirelessNetworkSetLTE).Contains(request))
                {
                    GSM_Jalvemex_Response.WirelessNetworkSetLTE.AutoResetEvent.Set();

                }

            

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.WirelessNetworkSetGSMLTE).Contains(request))
                {
                    GSM_Jalvemex_Response.WirelessNetworkSetGSMLTE.AutoResetEvent.Set();

                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.Reboot).Contains(request))
                {
                    GSM_Jalvemex_Response.Reboot.AutoResetEvent.Set();
                }



                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.DefinePDPEU).Contains(request))
                {
                    GSM_Jalvemex_Response.DefinePDPEU.AutoResetEvent.Set();

                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.DefinePDPUS).Contains(request))
                {
                    GSM_Jalvemex_Response.DefinePDPUS.AutoResetEvent.Set();

                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.EnableURCMessages).Contains(request))
                {
                    GSM_Jalvemex_Response.EnableURCMessages.AutoResetEvent.Set();

                }


                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.EnableURCMessages).Contains(request))
                {
                    GSM_Jalvemex_Response.EnableURCMessages.AutoResetEvent.Set();

                }



                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.EnableFOTA).Contains(request))
                {
                    GSM_Jalvemex_Response.EnableFOTA.AutoResetEvent.Set();

                }

                // The activation reply carries the assigned IP address. Three dots means an
                // address of the form a.b.c.d is present, and only then is activation treated as
                // done.
                if (request.Contains("#SGACT:"))
                {
                    if (request.Count(dot => dot == '.') == 3)
                        GSM_Jalvemex_Response.PDPContextActivation.AutoResetEvent.Set();
                }

                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.ConnectJalvemexOneEdge).Contains(request))
                {
                    GSM_Jalvemex_Response.ConnectJalvemexOneEdge.AutoResetEvent.Set();

                }
                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.CheckSignalQuality).Contains(request))
                {
                    GSM_Jalvemex_Response.CheckSignalQuality.AutoResetEvent.Set();

                }


                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.ConfigSecurityParameters).Contains(request))
                {
                    GSM_Jalvemex_Response.ConfigSecurityParameters.AutoResetEvent.Set();

                }


                // The echo of the close command also records GPS as off in the response object.
                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.CloseGPS).Contains(request))
                {
                    GSM_Jalvemex_Response.GPSStatus.Values[0].Value = 0;
                    GSM_Jalvemex_Response.CloseGPS.AutoResetEvent.Set();
                }
               
                // The four NMEA set commands are checked as an else-if chain. Only when none of
                // them match do the checks in the else block below run, and that block holds every
                // other parser, including the identity and registration lines.
                if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetNMEA).Contains(request))
                {
                    GSM_Jalvemex_Response.SetNMEA.AutoResetEvent.Set();

                }
                else if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetExtendNMEA).Contains(request))
                {
                    GSM_Jalvemex_Response.SetExtendNMEA.AutoResetEvent.Set();

                }

                else if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetAllNMEA).Contains(request))
                {
                    GSM_Jalvemex_Response.SetAllNMEA.AutoResetEvent.Set();
                }

                else if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetAllExtendNMEA).Contains(request))
                {
                    GSM_Jalvemex_Response.SetAllExtendNMEA.AutoResetEvent.Set();
                }

                else
                {
                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SaveNMEA).Contains(request))
                    {
                        GSM_Jalvemex_Response.SaveNMEA.AutoResetEvent.Set();

                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetPriorityParameterToGNSS).Contains(request))
                    {
                        GSM_Jalvemex_Response.SetPriorityParameterToGNSS.AutoResetEvent.Set();

                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetFixTime).Contains(request))
                    {
                        GSM_Jalvemex_Response.SetFixTime.AutoResetEvent.Set();

                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetConstellation).Contains(request))
                    {
                        GSM_Jalvemex_Response.SetConstellation.AutoResetEvent.Set();

                    }


                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SetRunTime).Contains(request))
                    {
                        GSM_Jalvemex_Response.SetRunTime.AutoResetEvent.Set();

                    }

                    // The echo of the open command records GPS as on in the response object.
                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.OpenGPS).Contains(request))
                    {
                        GSM_Jalvemex_Response.GPSStatus.Values[0].Value = 1;
                        GSM_Jalvemex_Response.OpenGps.AutoResetEvent.Set();

                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.SwitchToGSMPriority).Contains(request))
                    {
                        GSM_Jalvemex_Response.SwitchToGSMPriority.AutoResetEvent.Set();

                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.DiasbleATnTServer).Contains(request))
                    {
                        GSM_Jalvemex_Response.DiasbleATnTServer.AutoResetEvent.Set();

                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.CloseAtnt).Contains(request))
                    {
                        GSM_Jalvemex_Response.CloseAtnt.AutoResetEvent.Set();

                    }

                    
                    // These verify events fire when the query reply contains exactly the
                    // configured values. Different stored values leave the event unset, and the
                    // waiting verify step fails after its timeout.
                    if (request.Contains(GSM_GPS_NMUN_CONFIGURATION))
                    {
                        GSM_Jalvemex_Response.VerifyNMEA.AutoResetEvent.Set();

                    }

                    if (request.Contains(GSM_GPS_NMUN_EX_CONFIGURATION))
                    {
                        GSM_Jalvemex_Response.VerifyExtendNMEA.AutoResetEvent.Set();

                    }

                    if (request.Contains(GSM_DISCONNECT_FROM_SERVER))
                    {
                        GSM_Jalvemex_Response.DisConnectJalvemexOneEdge.AutoResetEvent.Set();

                    }

                    if (request.Contains(GSM_GPS_CHECK_CONFIG))
                    {
                        GSM_Jalvemex_Response.CheckGpsConfig.AutoResetEvent.Set();

                    }

                    if (request.Contains(GSM_CHECK_EU_TYPE))
                    {
                        GSM_Jalvemex_Response.CheckSimEUType.AutoResetEvent.Set();

                    }

                    if (request.Contains(GSM_CHECK_2G))
                    {
                        GSM_Jalvemex_Response.CheckWirelessNetwork.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_DISABLE_ATNT_SERVER))
                    {
                        GSM_Jalvemex_Response.VerifyATnTServer.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_IOTECH))
                    {
                        GSM_Jalvemex_Response.VerifyIotTech.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_APN_EU))
                    {
                        GSM_Jalvemex_Response.VerifyApn.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_APN_US))
                    {
                        GSM_Jalvemex_Response.VerifyApnUs.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_GPS))
                    {
                        GSM_Jalvemex_Response.VerifyGps.AutoResetEvent.Set();
                    }
                  
                    if (request.Contains(GSM_CHECK_4G_2G))
                    {
                        GSM_Jalvemex_Response.CheckWirelessNetwork4G2G.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_4G))
                    {
                        GSM_Jalvemex_Response.CheckWirelessNetwork4G.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_HTTP))
                    {
                        GSM_Jalvemex_Response.ValidateHttpConfiguration.AutoResetEvent.Set();
                    }

                    if (request.Contains(GSM_CHECK_SECURITY))
                    {
                        GSM_Jalvemex_Response.ValidateSecurity.AutoResetEvent.Set();
                    }

                    if (request.Contains(GPS_CHECK_STATE))
                    {
                        // In "$GPSP: 1" the state digit sits at index 7. Any other character
                        // there, or a shorter line, counts as GPS off.
                        gps_on = request.Length > 7 && request[7] == '1';

                        GSM_Jalvemex_Response.GPSStatus.AutoResetEvent.Set();
                    }

                    // The line must be longer than the prefix so that a number follows.
                    // "#LWM2MGET:" is 10 characters, so Substring(10) of "#LWM2MGET: 5" is " 5",
                    // and int.TryParse accepts the leading space. A failed parse leaves the
                    // counter at 0.
                    if (request.Contains(GSM_CHECK_NUM_OF_REGISTRATION) && request.Count() > GSM_CHECK_NUM_OF_REGISTRATION.Count())
                    {

                        GSM_Jalvemex_Response.GetGsmRegistrationRety.AutoResetEvent.Set();
                        int.TryParse(request.Substring(10),out gsm_registration_max_retry);

                    }

                  

                    if (request.Contains(SIM_ID))
                    {
                        GSM_Jalvemex_Response.GetSimID.AutoResetEvent.Set();
                        // "+CCID: " is 7 characters, so removing them leaves the bare ICCID.
                        gsm_sim_id = request.Remove(0, 7);

                    }

                    // The IMEI and the version have no fixed prefix. The line echoing the command
                    // arms a flag, and the next non-OK line is taken as the value. This check must
                    // stay above the one that arms the flag, so that the echo line itself is not
                    // stored as the value.
                    if (imei_is_ready)
                    {
                        imei_is_ready = false;
                        gsm_imei = request;
                        GSM_Jalvemex_Response.GetImei.AutoResetEvent.Set();
                    }

                    if (version_is_ready)
                    {
                        version_is_ready = false;
                        gsm_version = request;
                        GSM_Jalvemex_Response.GetVersion.AutoResetEvent.Set();
                    }

                    // This arms the capture for the next line. The check has to come after the
                    // capture block above.
                    if (request.Contains("AT+CGSN"))
                        imei_is_ready = true;

                    if (request.Contains("AT#SWPKGV"))
                        version_is_ready = true;

                    // Registration states 1 (home) and 5 (roaming) both count as registered. The
                    // flags are only ever set here and are cleared by the registration routine.
                    if (request.Contains("+CREG: 0,5") || request.Contains("+CREG: 0,1"))
                    {
                        creg_is_ok = true;
                    }

                    if (request.Contains(GSM_ROAMING_IS_OK) || request.Contains("+CGREG: 0,1"))
                    {
                        cgreg_is_ok = true;
                    }

                    if (request.Contains(GPS_PERIODIC))
                    {

                        // RMC fields are comma-separated, and the status letter follows the second
                        // comma. In "$GNRMC,123519,A,..." the character after that comma is 'A',
                        // which means a valid fix. The inner counter shadows no outer variable,
                        // because this method has none by that name.
                        for (int i = 0, counter = 0; i < request.Length; i++)
                        {
                            if (request[i] == ',')
                                counter++;

                            if (counter == 2)
                            {
                                // If the line ends right after the second comma, i+1 is past the
                                // end and the indexer throws.
                                if (request[i + 1] == VALID_GPS_LOCATION)
                                    gps_is_ok = true;
                                else
                                    gps_is_ok = false;

                                break;
                            }
                                
                        }
                        
                    }

                    if (GlobalFunctions.GetDescription(GsmJalvemexCommands.ConfigHTTPParameters).Contains(request))
                    {
                        GSM_Jalvemex_Response.ConfigHTTPParameters.AutoResetEvent.Set();
                    }

                    // Equality is required here, not Contains, so the reply must be exactly this
                    // line.
                    if (request == GSM_CHECK_ATNT)
                    {
                        GSM_Jalvemex_Response.ValidateATNT.AutoResetEvent.Set();
                    }

                    if (request.Contains(REGISTERED) || request.Contains(BOOTSTRAPPED))
                        gsm_data_is_ok = true;


                    
                    #endregion

                    #region Upload file

                    // Only roaming state 5 sets gsm_roaming_is_ok. The registration loop waits on
                    // this flag, while cgreg_is_ok above also accepts state 1.
                    if (request.Contains(GSM_ROAMING_IS_OK))
                    {
                        GSM_Jalvemex_Response.CheckNetReg.AutoResetEvent.Set();

                        gsm_roaming_is_ok = true;
                    }

                    // Every file-list line is collected. The upload check reads the sixth
                    // collected entry.
                    if (request.Contains(LIST_OF_XML_FILE))
                    {
                        xml_data_complete.Add(request);
                    }

                    // The ">>>" prompt means the modem is ready for the file bytes. The line
                    // reader completes a line on ">>> " because the prompt has no line ending.
                    if (request.Contains(STARTING_UPLOAD_XML_FILE))
                    {
                        GSM_Jalvemex_Response.UploadGsmXml.AutoResetEvent.Set();
                    }

                    if (request.Contains(RSSI))
                    {                       
                        // "+CSQ: " is 6 characters. For "+CSQ: 17,99" the first field gives an
                        // RSSI of 17. A failed parse sets gsm_rssi to 0.
                        int.TryParse(request.Substring(6).Split(',')[0], out gsm_rssi);
                    }

                    #endregion


                }
            }
        }

        /// <summary>
        /// Reads the firmware package version and returns the three characters at positions 6 to 8
        /// as a number, so leading zeros are dropped ("010" becomes "10"). Returns an empty string
        /// when all three tries fail.
        /// </summary>
        public string GsmGetVersion()
        {
            string err_msg = "";
            version_is_ready = false;
            gsm_version = "";

            for (int i = 0; i < 3; i++)
            {
                if (send(GsmJalvemexCommands.GetVersion, true, 1500))
                {
                    // The reply line that follows the echo is stored in gsm_version by the
                    // response parser. Substring throws if that line is shorter than 9 characters.
                    return Convert.ToInt16(gsm_version.Substring(6, 3)).ToString();
                }
            }
            return err_msg;

        }

        /// <summary>
        /// The SIM ID is cleared first, so a failed read returns an empty string instead of a stale
        /// value.
        /// </summary>
        public string GsmGetSimID()
        {
            string err_msg = "";
            gsm_sim_id = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                if (send(GsmJalvemexCommands.GetSimID, true, 2500))
                {
                    return gsm_sim_id;
                }
            }
            return err_msg;

        }

        /// <summary>
        /// Returns "0" rather than an empty string when no IMEI line was captured.
        /// </summary>
        public string GsmGetImei()
        {
            imei_is_ready = false;
            gsm_imei = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                if (send(GsmJalvemexCommands.GetImei, true, 3500))
                {
                    return gsm_imei;
                }
            }
            return "0";
        }

        /// <summary>
        /// True once the modem acknowledges a bare "AT". That makes up to 3 × 3 attempts of 1.5 s
        /// each.
        /// </summary>
        public bool CheckGsmResponse()
        {
            for (int i = 0; i < 3; i++)
            {
                if (send(GsmJalvemexCommands.CheckGsmResponse, true, 1500))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Configures GPS output and fix settings, reboots, verifies, then waits for a valid fix.
        /// Every step runs even after a failure, and err_msg keeps only the name of the last
        /// failing step. An empty string means all steps passed.
        /// </summary>
        public string GPSConfiguration()
        {
         
            string err_msg = "";
            gps_is_ok = false;
            gps_on = false;
            if (!send(GsmJalvemexCommands.GPSStatus, true, 1500)) err_msg = "GPSStatus";

            // GPSStatus returns right after the write, so this pause gives the parser time to set
            // gps_on from the "$GPSP:" reply.
            System.Threading.Thread.Sleep(300);
            if (gps_on)
            {
                if (!send(GsmJalvemexCommands.CloseGPS, true, 1500)) err_msg = "CloseGPS";
            }

            // GPS is closed before the NMEA and configuration changes. The pause lets the close
            // take effect.
            System.Threading.Thread.Sleep(1500);

            if (!send(GsmJalvemexCommands.SetNMEA, true, 1500)) err_msg = "SetNMEA";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.SetExtendNMEA, true, 1500)) err_msg = "SetExtendNMEA";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.SaveNMEA, true, 1500)) err_msg = "SaveNMEA";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.SetPriorityParameterToGNSS, true, 1500)) err_msg = "SetPriorityParameterToGNSS";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.SetFixTime, true, 1500)) err_msg = "SetFixTime";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.SetConstellation, true, 1500)) err_msg = "SetConstellation";

            System.Threading.Thread.Sleep(300);
            // The configuration is applied by rebooting, and the 10 s pause waits for the modem to
            // come back before further commands.
            if (!send(GsmJalvemexCommands.Reboot, true, 1500)) err_msg = "Reboot";

            System.Threading.Thread.Sleep(10000);
            if (!send(GsmJalvemexCommands.SetRunTime, true, 1500)) err_msg = "SetRunTime";

            System.Threading.Thread.Sleep(300);

            bool ans = false;
            for (int i = 0; i < 3; i++)
            {
                if (send(GsmJalvemexCommands.VerifyNMEA, true, 2500))
                {
                    ans = true;
                    break;
                }
                
            }

            if (!ans) err_msg = "VerifyNMEA";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.VerifyExtendNMEA, true, 2500)) err_msg = "VerifyExtendNMEA";

            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.CheckGpsConfig, true, 1500)) err_msg = "CheckGpsConfig";

            System.Threading.Thread.Sleep(300);

            Stopwatch stopper = new Stopwatch();
            stopper.Start();
            // Polls for up to 80 s, resending the open command each second, until an RMC sentence
            // reports status 'A'.
            while (stopper.ElapsedMilliseconds < 80000)
            {
                send(GsmJalvemexCommands.OpenGPS, true, 1500);
                if (gps_is_ok)
                {
                    break;
                }
                System.Threading.Thread.Sleep(1000);
            }
            stopper.Restart();
            if (!gps_is_ok)
                err_msg = "OpenGPS";
            
            // Full NMEA output is enabled at the end whether or not a fix was found, and the
            // results of these two sends are ignored.
            send(GsmJalvemexCommands.SetAllNMEA, true, 1500);
            System.Threading.Thread.Sleep(300);
            send(GsmJalvemexCommands.SetAllExtendNMEA, true, 1500);

            return err_msg;
        }

        /// <summary>
        /// EU carrier setup: close GPS, ensure the EU firmware, set the network mode, PDP, HTTP and
        /// TLS, reboot, then verify each value. Returns the name of the first failing step, or an
        /// empty string.
        /// </summary>
        public string GSmEUConfiguration()
        {
            string err_msg = "";

            gps_on = false;
            System.Threading.Thread.Sleep(300);
            if (!send(GsmJalvemexCommands.GPSStatus, true, 1500))
                return "GPSStatus";
            else
            {
                if (gps_on)
                {
                    if (!send(GsmJalvemexCommands.CloseGPS, true, 1500))
                        return "CloseGPS";
                }
                System.Threading.Thread.Sleep(1500);
                // The firmware switch is sent only when the query does not already report EU.
                // After switching, the modem needs about 20 s before it answers again.
                if (!send(GsmJalvemexCommands.CheckSimEUType, true, 1500))
                {

                    if (!send(GsmJalvemexCommands.SetSimEUType, true, 2500))
                        return "SetSimEUType";
                    else
                    {
                        System.Threading.Thread.Sleep(20000);
                        if (!send(GsmJalvemexCommands.CheckSimEUType, true, 1500))
                            return "CheckSimEUType";
                    }
                }

                System.Threading.Thread.Sleep(300);
                // SwitchToGSMPriority has no wait case, so this send only fails if the write
                // throws.
                if (!send(GsmJalvemexCommands.SwitchToGSMPriority, true, 1500))
                    return "SwitchToGSMPriority";
                else
                {
                    System.Threading.Thread.Sleep(500);
                    // This sets mode 30, though the returned error name says GSM.
                    if (!send(GsmJalvemexCommands.WirelessNetworkSetGSMLTE, true, 1500))
                        return "WirelessNetworkSetGSM";
                    else
                    {
                        // The IoT technology is set only when the query does not already report
                        // it.
                        if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                        {
                            if (!send(GsmJalvemexCommands.IotTech, true, 2000))
                                return "IotTech";
                        }
                        
                        System.Threading.Thread.Sleep(1000);

                        System.Threading.Thread.Sleep(300);
                        if (!send(GsmJalvemexCommands.DefinePDPEU, true, 1500))
                            return "DefinePDPEU";
                        else
                        {
                            System.Threading.Thread.Sleep(300);
                            if (!send(GsmJalvemexCommands.ConfigHTTPParameters, true, 1500))
                                return "ConfigHTTPParameters";
                            else
                            {
                                System.Threading.Thread.Sleep(500);
                                if (!send(GsmJalvemexCommands.ConfigSecurityParameters, true, 1500))
                                    return "ConfigSecurityParameters";
                                else
                                {
                                    System.Threading.Thread.Sleep(300);
                                    if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                                        return "Reboot";
                                    
                                    else
                                    {
                                        System.Threading.Thread.Sleep(10000);

                                        if (!send(GsmJalvemexCommands.VerifyGps, true, 1500))
                                            return "VerifyGps";
                                        else
                                        {
                                            System.Threading.Thread.Sleep(1000);
                                            if (!send(GsmJalvemexCommands.CheckWirelessNetwork4G2G, true, 1500))
                                                return "CheckWirelessNetwork4G2G";
                                            else
                                            {
                                                System.Threading.Thread.Sleep(300);
                                                if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                                                    return "VerifyIotTech";
                                                else
                                                {
                                                    System.Threading.Thread.Sleep(300);
                                                    if (!send(GsmJalvemexCommands.VerifyApn, true, 1500))
                                                        return "VerifyApn";
                                                    else
                                                    {
                                                        System.Threading.Thread.Sleep(300);
                                                        if (!send(GsmJalvemexCommands.ValidateHttpConfiguration, true, 1500))
                                                            return "ValidateHttpConfiguration";
                                                        else
                                                        {
                                                            System.Threading.Thread.Sleep(300);
                                                            if (!send(GsmJalvemexCommands.ValidateSecurity, true, 1500))
                                                                return "ValidateSecurity";

                                                            else
                                                                return err_msg;
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                    

                    
                }
                
            }

        }

        /// <summary>
        /// Waits for signal and registration, bumps the stored registration counter and reboots.
        /// Flags are cleared first so that stale replies from an earlier run cannot pass the
        /// checks.
        /// </summary>
        public string GSmEuUsRegistration()
        {
            string err_msg = "";
            int temp_retry = 0;
            gsm_roaming_is_ok = false;
            gsm_data_is_ok = false;
            gps_on = false;
            creg_is_ok = false;
            cgreg_is_ok = false;
            System.Threading.Thread.Sleep(500);
            if (!send(GsmJalvemexCommands.GPSStatus, true, 1500))
                return "GPSStatus";
            else
            {
                if (gps_on)
                {
                    if (!send(GsmJalvemexCommands.CloseGPS, true, 1500))
                        return "CloseGPS";
                }
                 System.Threading.Thread.Sleep(500);

                Stopwatch stopper = new Stopwatch();
                stopper.Start();
                // RSSI 5 to 30 is accepted. 99 (unknown) and very weak values keep the loop
                // polling for up to 45 s.
                while(stopper.ElapsedMilliseconds < 45000)
                {
                    send(GsmJalvemexCommands.CheckRSSI, true, 1500);
                    if(gsm_rssi >= 5 && gsm_rssi <= 30)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(500);
                }
                if(gsm_rssi < 5 || gsm_rssi > 30)
                {
                    return "gsm_rssi" + gsm_rssi.ToString();
                }
                
                stopper.Restart();
                stopper.Start();
                // CheckCreg waits for its reply, so each pass is paced by that timeout. The loop
                // resends for up to 70 s until state 1 or 5 appears.
                while (stopper.ElapsedMilliseconds < 70000)
                {
                    send(GsmJalvemexCommands.CheckCreg, true, 1500);
                    if (creg_is_ok)
                    {
                        break;
                    }
                    
                }
                if (!creg_is_ok)
                    return "!creg_is_ok";

                stopper.Restart();
                stopper.Start();
                // CheckCgreg has no wait case, so this loop writes the query back to back without
                // pausing for up to 70 s, until the roaming reply is parsed.
                while (stopper.ElapsedMilliseconds < 70000)
                {
                    send(GsmJalvemexCommands.CheckCgreg, true, 1500);
                    if (gsm_roaming_is_ok)
                    {
                        break;
                    }
                }
                if (!gsm_roaming_is_ok)
                    return "CheckCgreg";

                System.Threading.Thread.Sleep(200);
                byte[] messeageBuffer;
                // The retry field is written as two digits. Below 9 the incremented value has one
                // digit and gets a leading zero: a count of 3 is sent as "04", and a count of 9 is
                // sent as "10".
                if(gsm_registration_max_retry < 9)
                    messeageBuffer = Encoding.UTF8.GetBytes("\r\nAT#LWM2MSET=3,33205,0,0,0,0" + (gsm_registration_max_retry + 1).ToString() + "\r\n");
                else
                    messeageBuffer = Encoding.UTF8.GetBytes("\r\nAT#LWM2MSET=3,33205,0,0,0," + (gsm_registration_max_retry + 1).ToString() + "\r\n");
                

                Communication_device.Write(messeageBuffer, 0, messeageBuffer.Length);
                System.Threading.Thread.Sleep(300);
                // This holds the value just written, so that the read-back after PDP activation
                // can confirm the modem stored it.
                temp_retry = gsm_registration_max_retry + 1;
                if (!send(GsmJalvemexCommands.PDPContextActivation, true, 5000))
                    return "PDPContextActivation";
                else
                {
                    // This call resets the counter, reads the SIM ID again and reloads the counter
                    // from the modem. The comparison below therefore checks the stored value
                    // against the one written.
                    CheckMaxRetryRange();
                    if (!send(GsmJalvemexCommands.GetGsmRegistrationRety, true, 1500))
                        return "GetGsmRegistrationRety";
                    else
                    {
                        // A mismatch means the modem did not keep the new retry count.
                        // Registration stops before the reboot.
                        if (temp_retry != (gsm_registration_max_retry))
                            return "max_retry";


                        System.Threading.Thread.Sleep(300);


                        if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                            return "Reboot";
                        else
                        {
                            System.Threading.Thread.Sleep(10000);
                            return err_msg;
                        }
                    }
                    
                    
                }
            }
        }
        /// <summary>
        /// Replaces the object XML on the modem, reboots, and confirms it through the file list.
        /// Returns an empty string on success, otherwise the sixth list line or "GetXmlList".
        /// </summary>
        public string upload_xml_to_gsm()
        {
            string err_msg = "";
            int num_of_byte = 0;

            xml_data_complete = new List<string>();
            // DeleteGetXml has no wait case, so only the 10 s pause below covers the deletion.
            if (!send(GsmJalvemexCommands.DeleteGetXml, true, 5000))
                return "DeleteGetXml";
            else
            {
                System.Threading.Thread.Sleep(10000);
                // Waits for the ">>>" prompt. The declared size in the write command, 2035, must
                // match the length of the local file.
                if (!send(GsmJalvemexCommands.UploadGsmXml, true, 5000))
                    return "UploadGsmXml";
                else
                {
                    System.Threading.Thread.Sleep(300);
                    byte[] bytes = System.IO.File.ReadAllBytes(GlobalVariables.ROBO_APP_LOCAL_FOLDER + "GsmJalvemex\\Jalvemex_.xml");

                    // The file is sent in 200-byte chunks with 100 ms gaps. For a 2035-byte file
                    // that is 11 writes, the last one 35 bytes.
                    for (int i = 0; i < bytes.Length; i += 200)
                    {
                        num_of_byte = Math.Min(200, bytes.Length - i);
                        Communication_device.Write(bytes, i, num_of_byte);
                        System.Threading.Thread.Sleep(100);
                    }

                    if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                        return "Reboot";
                    else
                    {
                        System.Threading.Thread.Sleep(7000);

                        xml_data_complete = new List<string>();

                        Stopwatch stopper = new Stopwatch();
                        stopper.Start();
                        // GetXmlList has no wait case, so each pass sends the query and sleeps.
                        // Collection stops once 7 list lines have arrived or after 10 s.
                        while(xml_data_complete.Count < 7 && stopper.ElapsedMilliseconds < 10000)
                        {
                            System.Threading.Thread.Sleep(500);
                            send(GsmJalvemexCommands.GetXmlList, true, 500);
                        }

                        // The expected object file must appear as the sixth list line with size
                        // 2035.
                        if (xml_data_complete.Count > 5)
                            if (xml_data_complete[5].Contains("\"object_26245.xml\",2035"))
                                return err_msg;
                        
                        return xml_data_complete.Count > 5 ? xml_data_complete[5] : "GetXmlList";
                    }
                }
                    
            }
        }

        /// <summary>
        /// US setup before registration. It deliberately uses the EU firmware (FWSWITCH=2), so
        /// registration runs on it. A failed SetConstellation is recorded but does not stop the
        /// flow.
        /// </summary>
        public string GSmUSConfiguration()
        {
            string err_msg = "";

            gps_on = false;
            if (!send(GsmJalvemexCommands.GPSStatus, true, 1500))
                return "GPSStatus";
            else
            {
                System.Threading.Thread.Sleep(1500);
                if (gps_on)
                {
                    if (!send(GsmJalvemexCommands.CloseGPS, true, 1500))
                        return "CloseGPS";
                }
                System.Threading.Thread.Sleep(1500);
                // Unlike the EU path, the switch is always sent here, followed by the 20 s settle
                // time.
                if (!send(GsmJalvemexCommands.SetSimEUType, true, 1500))
                    return "SetSimEUType";
                else
                {
                    System.Threading.Thread.Sleep(20000);
                    if (!send(GsmJalvemexCommands.CheckSimEUType, true, 1500))
                        return "CheckSimEUType";
                    else
                    {

                        System.Threading.Thread.Sleep(300);
                        if (!send(GsmJalvemexCommands.SwitchToGSMPriority, true, 1500))
                            return "SwitchToGSMPriority";
                        else
                        {
                            System.Threading.Thread.Sleep(300);
                            if (!send(GsmJalvemexCommands.WirelessNetworkSetGSMLTE, true, 1500))
                                return "WirelessNetworkSetGSM";
                            else
                            {
                                System.Threading.Thread.Sleep(300);
                                if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                                {
                                    if(!send(GsmJalvemexCommands.IotTech, true, 2000))
                                        return "VerifyIotTech";
                                }                                  

                                System.Threading.Thread.Sleep(300);
                                if (!send(GsmJalvemexCommands.DefinePDPUS, true, 1500))
                                    return "DefinePDPUS";
                                else
                                {
                                    System.Threading.Thread.Sleep(500);
                                    if (!send(GsmJalvemexCommands.ConfigHTTPParameters, true, 1500))
                                        return "ConfigHTTPParameters";
                                    else
                                    {
                                        System.Threading.Thread.Sleep(500);
                                        if (!send(GsmJalvemexCommands.ConfigSecurityParameters, true, 1500))
                                            return "ConfigSecurityParameters";
                                        else
                                        {
                                            System.Threading.Thread.Sleep(300);

                                            if (!send(GsmJalvemexCommands.SetConstellation, true, 1500))
                                            {
                                                err_msg = "SetConstellation";
                                            }

                                            System.Threading.Thread.Sleep(500);
                                            if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                                                return "Reboot";
                                            else
                                            {
                                                System.Threading.Thread.Sleep(10000);
                                                if (!send(GsmJalvemexCommands.CheckWirelessNetwork4G2G, true, 1500))
                                                    return "CheckWirelessNetwork4G2G";
                                                else
                                                {
                                                    System.Threading.Thread.Sleep(300);
                                                    if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                                                        return "VerifyIotTech";
                                                    else
                                                    {
                                                        System.Threading.Thread.Sleep(300);
                                                        if (!send(GsmJalvemexCommands.VerifyApnUs, true, 1500))
                                                            return "VerifyApnUs";
                                                        else
                                                        {
                                                            System.Threading.Thread.Sleep(300);
                                                            if (!send(GsmJalvemexCommands.VerifyGps, true, 2500))
                                                                return "VerifyGps";

                                                            System.Threading.Thread.Sleep(300);
                                                            if (!send(GsmJalvemexCommands.ValidateHttpConfiguration, true, 1500))
                                                                return "ValidateHttpConfiguration";
                                                            else
                                                            {
                                                                System.Threading.Thread.Sleep(300);
                                                                if (!send(GsmJalvemexCommands.ValidateSecurity, true, 1500))
                                                                    return "ValidateSecurity";

                                                                else
                                                                {
                                                                    return err_msg;
                                                                }

                                                            }

                                                        }

                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// US final step after registration: switch to firmware 0 and re-apply the APN and network
        /// mode. If GPS verification fails, the constellation and a reboot are retried once. The
        /// skip setting is applied and verified, then the unit is marked done with 99.
        /// </summary>
        public string GSmUSConfigurationAfterRegistration()
        {
            string err_msg = "";
            System.Threading.Thread.Sleep(500);
            if (!send(GsmJalvemexCommands.SetSimUSType, true, 5000))
                return "SetSimUSType";
            else
            {
                // About 20 s for the modem to restart after the firmware switch.
                System.Threading.Thread.Sleep(20000);

                if (!send(GsmJalvemexCommands.ValidateATNT, true, 1500))
                    return "ValidateATNT";
                else
                {
                    System.Threading.Thread.Sleep(500);
                    if (!send(GsmJalvemexCommands.DefinePDPUS, true, 1500))
                        return "DefinePDPUS";
                    else
                    {
                        System.Threading.Thread.Sleep(1500);
                        if (!send(GsmJalvemexCommands.WirelessNetworkSetGSMLTE, true, 1500))
                            return "WirelessNetworkSetGSM";
                        else
                        {
                            System.Threading.Thread.Sleep(500);
                            if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                                return "Reboot";
                            else
                            {
                                System.Threading.Thread.Sleep(10000);
                                if (!send(GsmJalvemexCommands.SetConstellation, true, 1500))
                                {
                                    err_msg = "SetConstellation";
                                }

                                System.Threading.Thread.Sleep(500);
                                if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                                    return "Reboot";
                                else
                                {
                                    System.Threading.Thread.Sleep(10000);
                                    if (!send(GsmJalvemexCommands.VerifyGps, true, 2500))
                                    {
                                        if (!send(GsmJalvemexCommands.SetConstellation, true, 1500))
                                        {
                                            err_msg = "SetConstellation";
                                        }

                                        System.Threading.Thread.Sleep(500);
                                        if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                                            return "Reboot";
                                        else
                                        {
                                            System.Threading.Thread.Sleep(10000);
                                            if (!send(GsmJalvemexCommands.VerifyGps, true, 2500))
                                                return "VerifyGps";
                                        }

                                    }

                                    System.Threading.Thread.Sleep(300);
                                    if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                                    {
                                        if (!send(GsmJalvemexCommands.IotTech, true, 2000))
                                            return "VerifyIotTech";
                                        else
                                        {
                                            System.Threading.Thread.Sleep(500);
                                            if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                                                return "VerifyIotTech";
                                        }
                                    }


                                    System.Threading.Thread.Sleep(500);
                                    if (!send(GsmJalvemexCommands.CheckWirelessNetwork4G2G, true, 1500))
                                        return "CheckWirelessNetwork4G2G";
                                    else
                                    {
                                        System.Threading.Thread.Sleep(500);
                                        if (!send(GsmJalvemexCommands.VerifyApnUs, true, 1500))
                                            return "VerifyApnUs";
                                        else
                                        {
                                            System.Threading.Thread.Sleep(500);
                                            if (!send(GsmJalvemexCommands.CloseAtnt, true, 1500))
                                                return "CloseAtnt";
                                            else
                                            {
                                                // A 15 s wait before verifying the skip setting.
                                                System.Threading.Thread.Sleep(15000);
                                                if (!send(GsmJalvemexCommands.VerifyATnTServer, true, 1500))
                                                    return "VerifyATnTServer";
                                                else
                                                {
                                                    for (int i = 0; i < 3; i++)
                                                    {

                                                        // Writing 99 into the retry resource marks the unit
                                                        // as finished. CheckMaxRetryRange later rejects a
                                                        // unit with that value.
                                                        byte[] messeageBuffer = Encoding.UTF8.GetBytes("\r\nAT#LWM2MSET=3,33205,0,0,0,99\r\n");
                                                        Communication_device.Write(messeageBuffer, 0, messeageBuffer.Length);
                                                        System.Threading.Thread.Sleep(1500);
                                                        // This call goes straight to the single-try sender.
                                                        // The write plus read is repeated up to three times
                                                        // until the parsed value reads back as 99.
                                                        GsmJalvemexSendCommands(GsmJalvemexCommands.GetGsmRegistrationRety, true, 1500);
                                                        System.Threading.Thread.Sleep(500);
                                                        if (gsm_registration_max_retry == 99)
                                                        {
                                                            break;
                                                        }

                                                    }
                                                    if (gsm_registration_max_retry != 99)
                                                        return "gsm pass" + gsm_registration_max_retry.ToString();



                                                    return err_msg;
                                                }

                                            }

                                        }

                                    }

                                }
                            }

                        }
                    }
                    
                }
                
            }
        }

        /// <summary>
        /// EU final step after registration: re-apply the network mode, reboot, verify the stored
        /// settings, then mark the unit done with 99.
        /// </summary>
        public string GSmEUConfigurationAfterRegistration()
        {
            string err_msg = "";
            
            if (!send(GsmJalvemexCommands.WirelessNetworkSetGSMLTE, true, 1500))
                return "WirelessNetworkSetGSMLTE";
            else
            {
                System.Threading.Thread.Sleep(500);
                if (!send(GsmJalvemexCommands.Reboot, true, 1500))
                    return "Reboot";
                else
                {

                    System.Threading.Thread.Sleep(10000);
                    if (!send(GsmJalvemexCommands.VerifyIotTech, true, 1500))
                        return "VerifyIotTech";
                    else
                    {
                        System.Threading.Thread.Sleep(500);
                        if (!send(GsmJalvemexCommands.CheckWirelessNetwork4G2G, true, 1500))
                            return "CheckWirelessNetwork4G2G";
                        else
                        {
                            System.Threading.Thread.Sleep(500);
                            if (!send(GsmJalvemexCommands.VerifyApn, true, 1500))
                                return "VerifyApn";
                            else
                            {
                                System.Threading.Thread.Sleep(500);
                                if (!send(GsmJalvemexCommands.ValidateHttpConfiguration, true, 1500))
                                    return "ValidateHttpConfiguration";
                                else
                                {
                                    System.Threading.Thread.Sleep(300);
                                    if (!send(GsmJalvemexCommands.ValidateSecurity, true, 1500))
                                        return "ValidateSecurity";
                                    else
                                    {
                                        System.Threading.Thread.Sleep(500);

                                        for (int i = 0; i < 3; i++)
                                        {

                                            // Same completion marker as in the US path: write 99,
                                            // read it back, and allow up to three rounds.
                                            byte[] messeageBuffer = Encoding.UTF8.GetBytes("\r\nAT#LWM2MSET=3,33205,0,0,0,99\r\n");
                                            Communication_device.Write(messeageBuffer, 0, messeageBuffer.Length);
                                            System.Threading.Thread.Sleep(1500);
                                            GsmJalvemexSendCommands(GsmJalvemexCommands.GetGsmRegistrationRety, true, 1500);
                                            System.Threading.Thread.Sleep(500);
                                            if (gsm_registration_max_retry == 99)
                                            {
                                                break;
                                            }
                                                
                                        }
                                        if (gsm_registration_max_retry != 99)
                                            return "gsm pass" + gsm_registration_max_retry.ToString();
                                        return err_msg;
                                    }

                                }

                            }

                        }

                    }


                }

            }

        }

        /// <summary>
        /// Picks the EU or US final step by the SIM prefix. This needs gsm_sim_id to be filled
        /// already, by GsmGetSimID or CheckMaxRetryRange, and to hold at least four characters. The
        /// counter is cleared so that the 99 check in either path reads a fresh value.
        /// </summary>
        public string FinishGSmConfiguration()
        {
            
            gsm_registration_max_retry = 0;
            if (gsm_sim_id.Substring(0,4) == GSM_EU_PERFIX)
                return GSmEUConfigurationAfterRegistration();
            else
                return GSmUSConfigurationAfterRegistration();
        }


        public override void Outgoing_communication_handler()
        {
        }

        /// <summary>
        /// Same SIM-prefix dispatch as above, and it has the same need for gsm_sim_id to be loaded
        /// first.
        /// </summary>
        public string GSmEuUsConfigurationByPerfix()
        {
            
            if (gsm_sim_id.Substring(0,4) == GSM_EU_PERFIX)
                return GSmEUConfiguration();
            else
                return GSmUSConfiguration();
                 
        }

        /// <summary>
        /// Gates a unit on its stored registration counter. SIMs with the EU prefix may go on while
        /// the counter is below 15, and all others while it is below 3. A value of 99 marks a unit
        /// that has already completed. Returns an empty string to allow the unit, "0" when no SIM
        /// ID could be read, and a message otherwise.
        /// </summary>
        public string CheckMaxRetryRange()
        {
            string err_msg = "";
            gsm_registration_max_retry = 0;
            if (GsmGetSimID() == "") return "0";
            if (!send(GsmJalvemexCommands.GetGsmRegistrationRety, true, 1500))
                return "GetGsmRegistrationRety";
            
            // Substring(0,4) throws when the SIM ID has fewer than four characters.
            if (gsm_sim_id.Substring(0,4) == GSM_EU_PERFIX && gsm_registration_max_retry < GSM_EU_MAX_RETRY)
                return err_msg;            

            // An EU SIM at 15 or more also reaches this check, which it fails because 15 is above
            // the US limit. It then gets the "limit" or "already passed" message.
            if (gsm_registration_max_retry < GSM_US_MAX_RETRY)
                return err_msg;
            if (gsm_registration_max_retry != 99)
                return "limit of retry" + gsm_registration_max_retry.ToString();
            return "This unit already passed, you cannot rut it again!!";
        }

        /// <summary>
        /// Wraps the single send with up to three attempts. With a 1500 ms timeout and a two-event
        /// wait, a failing step can block for about 9 s before it reports false.
        /// </summary>
        public bool send(GsmJalvemexCommands command_to_send, bool wait_for_ack = false, int max_waiting_time = 500)
        {
            bool ans = false;
            for (int i = 0; i < 3; i++)
            {
                if (GsmJalvemexSendCommands(command_to_send, wait_for_ack, max_waiting_time))
                {
                    ans = true;
                    break;
                }
            }
            return ans;
        }


        /// <summary>
        /// Returns the SNR of the satellite at this rank in the latest sort, strongest first, or -1
        /// before any satellite line has been parsed. Index must be 0 to 15.
        /// </summary>
        public double get_satellite_rssi_by_index(int index)
        {
            if (satelliteRssiOrder != null)
                return satelliteRssiOrder[index].satellite_rssi;
            else
                return -1;
        }

        private class SatelliteData
        {
            public int satellite_id;
            public int satellite_rssi;
            public SatelliteData()
            { }
        }

        /// <summary>
        /// Parses one satellite-in-view sentence into the 16 slots. Each sentence carries up to
        /// four satellites, so sentence n fills slots 4*(n-1) onward. Sentence 4 and later all map
        /// to slot 12.
        /// </summary>
        public void parse_satellite_rssi(string satellite_data)
        {
            try
            {
                string[] list = satellite_data.Split(new char[] { ',' });
                int counter = 0;
                int satellite_data_index = 0;
                // Field 2 is the sentence number within the group, for example "$GPGSV,3,2,..."
                // gives 2 and a slot offset of 4.
                int message_index = Convert.ToByte(list[2]);
                satellite_data_index = 0;
                if (message_index == 1)
                    satellite_data_index = 0;
                else if (message_index == 2)
                    satellite_data_index += 4;
                else if (message_index == 3)
                    satellite_data_index += 8;
                else
                    satellite_data_index += 12;

                foreach (String item in list)
                {
                    // The last field holds the final SNR before the "*checksum" suffix. It is
                    // stored in the current slot, and parsing stops there.
                    if (item.Contains('*'))
                    {
                        satelliteRssi[satellite_data_index].satellite_rssi = Convert.ToByte(item.Split(new char[] { '*' }).ToArray()[0]);
                        break;
                    }

                    // Satellite blocks start at field 4 and repeat every 4 fields: the id is at 4,
                    // 8, 12 and 16, and the SNR is at 7, 11, 15 and 19. Elevation and azimuth are
                    // skipped.
                    if (counter == 4 ||
                        counter == 8 ||
                        counter == 12 ||
                        counter == 16)
                    {
                        satelliteRssi[satellite_data_index].satellite_id = Convert.ToByte(item);
                    }

                    if (counter == 7 ||
                        counter == 11 ||
                        counter == 15 ||
                        counter == 19)
                    {
                        // The slot advances after each SNR, so the next id lands in the next slot.
                        satelliteRssi[satellite_data_index].satellite_rssi = Convert.ToByte(item);
                        satellite_data_index++;
                    }

                    counter++;
                }

                // The ordered copy is rebuilt on every sentence, so readers may see a mix of old
                // and new slots while a group is still arriving.
                satelliteRssiOrder = satelliteRssi.OrderByDescending(o => o.satellite_rssi).ToArray();
            }

            catch {}

        }
    }
}
