/*
 * Wraps a Modbus TCP master on port 502 as the cobot's CommunicationType. Connect and
 * ResetConnection tear down any previous Master and build a new one bound to IP. Replies flow into
 * Incomming_handler, which feeds the shared CobotTranslator and signals the AutoResetEvent handed
 * in by the owner. Modbus exceptions build a separate translator, store it in LastResponse and
 * raise OnCobotFinished. GetOperationStatus depends on a 100 ms timer that polls coils through
 * ReadOneCoil. The byte-stream members inherited from CommunicationType mostly return fixed values
 * or throw.
 */
using Infra;
using ModbusTCP;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Timer = System.Timers.Timer;

using static Server.Device_Types.CobotAPI;

namespace Server.Communication_Types
{
    public class CobotMaster : CommunicationType
    {
        /// <summary>
        /// Set only by MBmaster_OnException, to the translator built from the latest Modbus
        /// exception.
        /// </summary>
        private CobotTranslator LastResponse;

        /// <summary>
        /// Raised only from the exception path in this class, carrying the exception's translator
        /// in a CobotEventArg.
        /// </summary>
        public EventHandler OnCobotFinished;
        private string IP;
        private const int PORT = 502;
        private Master MBmaster;
        /// <summary>
        /// Stays disabled until GetOperationStatus enables it. After that, only Dispose turns it
        /// off, so polling continues between status queries.
        /// </summary>
        public Timer CobotOperationStatusTimer;
        /// <summary>
        /// The one translator that accumulates coil replies. Its debounce counters persist across
        /// GetOperationStatus calls.
        /// </summary>
        private CobotTranslator CobotTranslator;

        public CobotMaster(AutoResetEvent incoming_byte_auto_reset_event, string ip)
        {
            Ports_name = new List<string>();
            // Shared with the owner: Incomming_handler sets it on every reply and
            // GetOperationStatus waits on it.
            Incoming_byte_auto_reset_event = incoming_byte_auto_reset_event;
            CobotTranslator = new CobotTranslator();
            IP = ip;

            CobotOperationStatusTimer = new Timer();
            CobotOperationStatusTimer.Enabled = false;
            // At 100 ms per tick, the default 500 ms wait in GetOperationStatus leaves room for
            // about five polls.
            CobotOperationStatusTimer.Interval = 100;
            CobotOperationStatusTimer.Elapsed += CobotOperationStatusHandler;
        }

        /// <summary>
        /// Returns true once a new Master is built and wired. If building or wiring throws, it logs
        /// a fatal message and returns false.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (MBmaster != null)
                {
                    // Handlers are detached before disconnecting so that events from the old
                    // master no longer reach this object.
                    MBmaster.OnResponseData -= Incomming_handler;
                    MBmaster.OnException -= MBmaster_OnException;
                    MBmaster.disconnect();
                    MBmaster.Dispose();
                }
                MBmaster = new Master(IP, PORT, true);
                MBmaster.OnResponseData += Incomming_handler;
                MBmaster.OnException += MBmaster_OnException;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log.Fatal("Cobot cannot connect to  " + IP + "  - " + ex.Message + "!");
                return false;
            }
        }

        private void MBmaster_OnException(ushort id, byte unit, byte function, byte exception)
        {
            // This local shadows the field of the same name, so the field is reached through this.
            CobotTranslator LastResponse = new CobotTranslator(id, unit, function, exception);

            this.LastResponse = null;
            this.LastResponse = LastResponse;
            string message = "Error - " + LastResponse.Info;
            // Subscribers are notified before the error is logged. The null check covers the case
            // where nobody has attached.
            if(OnCobotFinished != null)
                OnCobotFinished(this, new CobotEventArg { CobotFinished = LastResponse });
            Logger.Log.Error("Communication error - " + message);
        }

        /// <summary>
        /// Every reply, including each timer poll, goes through Analize before the event is set. If
        /// Analize throws, the event stays unset and the waiter times out.
        /// </summary>
        private void Incomming_handler(ushort id, byte unit, byte function, byte[] data)
        {
            try
            {
                CobotTranslator.Analize(id, unit, function, data);
                Incoming_byte_auto_reset_event.Set();
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Exception", ex);
            }
        }

        /// <summary>
        /// Marks status NotResponding, starts polling, then waits for one reply; with no reply
        /// within the timeout the result is NotResponding.
        /// </summary>
        public CobotOperationState GetOperationStatus(int timout = 500)
        {
            // Init runs first so that a late Analize result from an earlier poll can't be mistaken
            // for this call's answer.
            CobotTranslator.Init();
            CobotOperationStatusTimer.Enabled = true;
            // Reset discards any signal left from replies that arrived before this query.
            Incoming_byte_auto_reset_event.Reset();
            if (Incoming_byte_auto_reset_event.WaitOne(timout))
            {
                // Returns whatever the debounce in Analize decided on the reply that woke this
                // thread.
                return CobotTranslator.CobotOperationStatus;
            }

            return CobotOperationState.NotResponding;
        }

        private void CobotOperationStatusHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Despite its name, ReadOneCoil requests 10 coils starting at the WorkingNow address.
            ReadOneCoil(0, CobotCommandFunctions.WorkingNow);
        }

        /// <summary>
        /// Sends the program name as a multiple-register write on unit 0. The length of 0 is
        /// ignored on that path, and the result is true whatever Write returns.
        /// </summary>
        public bool WriteString(string programName, int startRegister)
        {
            var unit = (byte)0;

            ushort lenght = 0;
            // The enum is turned into the int ID that Write casts back to CobotMessageType.
            Write(CobotMessageType.Write_multiple_register.GetHashCode(), unit, (ushort)startRegister, lenght, programName);
            return true;
        }

        /// <summary>
        /// ID serves both as the message type and as the transaction id given to the master. Text
        /// that parses as a bool ("true" or "false", in any case) can only be a single-coil write.
        /// Any other text is sent as ASCII.
        /// </summary>
        public override bool Write(int ID, int unit, int startAdress, int lenght, string dataToSend)
        {
            try
            {
                CobotMessageType MB = (CobotMessageType)ID;
                bool value;
                if (Boolean.TryParse(dataToSend, out value))
                {
                    // Only Write_single_coil is accepted here. Any other type logs a warning, and
                    // the method still returns true.
                    switch ((CobotMessageType)ID)
                    {
                        case CobotMessageType.Write_single_coil:
                            MBmaster.WriteSingleCoils((ushort)ID, (byte)unit, (ushort)startAdress, value);
                            break;
                        default:
                            Logger.Log.Warn(string.Format("{0}  - is not for write!", ID));
                            break;
                    }
                }
                else
                {
                    // The text is zero-padded to 20 bytes. After swapping, text longer than 20
                    // bytes makes CopyTo throw, and the catch turns that into false.
                    var sendData = new byte[20];
                    // Upper-casing happens before the pair swap. Example: "Ab1" becomes "AB1",
                    // then "BA\01", which is 4 bytes.
                    dataToSend = AdaptLettersOrder(dataToSend.ToUpper());

                    // Characters outside ASCII are encoded as '?'.
                    var textBytes = Encoding.ASCII.GetBytes(dataToSend);

                    textBytes.CopyTo(sendData, 0);


                    // Every case sends the whole 20-byte buffer. lenght is used only for multiple
                    // coils.
                    switch (MB)
                    {
                        case CobotMessageType.Write_multiple_coils:
                            MBmaster.WriteMultipleCoils((ushort)ID, (byte)unit, (ushort)startAdress, (ushort)lenght, sendData);
                            break;
                        case CobotMessageType.Write_multiple_register:
                            MBmaster.WriteMultipleRegister((ushort)ID, (byte)unit, (ushort)startAdress, sendData);
                            break;
                        case CobotMessageType.Write_single_register:
                            MBmaster.WriteSingleRegister((ushort)ID, (byte)unit, (ushort)startAdress, sendData);
                            break;
                        default:
                            Logger.Log.Warn(string.Format("{0}  - is not for write!", ID));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Cobot error", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Swaps each adjacent pair of characters. An odd final character is preceded by a NUL, so
        /// the output length is always even. Examples: "ABCD" gives "BADC", "ABC" gives "BA\0C",
        /// and an empty string gives an empty string.
        /// </summary>
        private string AdaptLettersOrder(string programName)
        {
            int wordLength = programName.Length;
            StringBuilder builder = new StringBuilder();

            if (wordLength % 2 == 0)
            {
                for (int i = 1; i < programName.Length; i+=2)
                {
                    builder.Append(programName[i]);
                    builder.Append(programName[i-1]);                 
                }
                return builder.ToString();
            }
            else
            {
                for (int i = 1; i <= programName.Length; i += 2)
                {
                    if(i == programName.Length)
                    {
                        builder.Append('\0');
                        builder.Append(programName[i - 1]);
                    } 
                    else
                    {
                        builder.Append(programName[i]);
                        builder.Append(programName[i - 1]);
                    }
                        
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// The type's numeric value is also sent as the transaction id. Analize casts the reply id
        /// back to CobotMessageType, which is how it knows which kind of read answered.
        /// </summary>
        internal void ReadData(CobotMessageType ID, byte unit, ushort startAdress, ushort lenght)
        {
            switch (ID)
            {
                case CobotMessageType.Read_coils:
                    MBmaster.ReadCoils((ushort)ID, unit, startAdress, lenght);
                    break;
                case CobotMessageType.Read_discrete_inputs:
                    MBmaster.ReadDiscreteInputs((ushort)ID, unit, startAdress, lenght);
                    break;
                case CobotMessageType.Read_holding_register:
                    MBmaster.ReadHoldingRegister((ushort)ID, unit, startAdress, lenght);
                    break;
                case CobotMessageType.Read_input_register:
                    MBmaster.ReadInputRegister((ushort)ID, unit, startAdress, lenght);
                    break;
                default:
                    Logger.Log.Warn(string.Format("{0}  - is not for read!", ID));
                    break;
            }
        }

        /// <summary>
        /// The transaction id Read_coils lets Analize recognise the reply. 10 coils pack into 2
        /// data bytes, the length Analize requires. Without a master the call returns silently.
        /// </summary>
        public void ReadOneCoil(byte unit, CobotCommandFunctions bit)
        {
            if (MBmaster == null) return;
            MBmaster.ReadCoils((ushort)CobotMessageType.Read_coils, unit, (ushort)bit, 10);
        }

        /// <summary>
        /// The new address only takes effect at the next Connect or ResetConnection.
        /// </summary>
        public override void Update_port_name(string port_name)
        {
            IP = port_name;
        }

        /// <summary>
        /// Same teardown and rebuild as Connect, but with no try/catch, so a construction failure
        /// propagates to the caller.
        /// </summary>
        public bool ResetConnection(string ip)
        {
            if (MBmaster != null)
            {
                MBmaster.OnResponseData -= Incomming_handler;
                MBmaster.OnException -= MBmaster_OnException;
                MBmaster.disconnect();
                MBmaster.Dispose();
            }

            MBmaster = new Master(IP, PORT, true);
            MBmaster.OnResponseData += Incomming_handler;
            MBmaster.OnException += MBmaster_OnException;

            return true;
        }

        /// <summary>
        /// MBmaster must be set when this is called. Afterwards the timer is null, and Connect
        /// rebuilds the master but not the timer.
        /// </summary>
        public void Dispose()
        {
            MBmaster.OnResponseData -= Incomming_handler;
            MBmaster.OnException -= MBmaster_OnException;
            MBmaster.disconnect();
            // string.Format renders the master through its ToString.
            Logger.Log.Debug(string.Format("Cobot {0} disconnected!", MBmaster));
            MBmaster.Dispose();

            CobotOperationStatusTimer.Enabled = false;
            CobotOperationStatusTimer = null;
            MBmaster = null;
        }

        /// <summary>
        /// Only disconnects; the master and its handlers are kept until the next Connect replaces
        /// them. Returns false only if disconnect throws.
        /// </summary>
        public override bool Close()
        {
            try
            {
                if(MBmaster != null)
                    MBmaster.disconnect();
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Cobot", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Before the first Connect there is no master, so this reports closed.
        /// </summary>
        public override bool Is_open()
        {
            if (MBmaster != null)
            {
                return MBmaster.connected;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Requests 200 registers from address 0. The 200-byte buffer is passed by ref to the
        /// master and returned after the call.
        /// </summary>
        public override byte[] Read_all()
        {
            byte[] result = new byte[200];
            MBmaster.ReadHoldingRegister(444, 44,0 , 200, ref result);
            return result;
        }

        /// <summary>
        /// offset becomes the register address and the whole packet is passed along. The result is
        /// always true.
        /// </summary>
        public override bool Write(byte[] packet_to_send, int offset, int count)
        {
            MBmaster.WriteSingleRegister(7, 0, (ushort)offset, packet_to_send);
            return true;
        }

        /// <summary>
        /// Opening the link is connecting the Modbus master.
        /// </summary>
        public override bool Open(int max_connection_retry = 3, bool send_user_message = false)
        {
            return Connect();
        }

        /// <summary>
        /// Short-circuits: Open, and so Connect, runs only when the link isn't already open.
        /// </summary>
        public override bool Try_open()
        {
            return Is_open() || Open();
        }

        /// <summary>
        /// Text goes to registers and coils through Write(ID, unit, startAdress, lenght, dataToSend).
        /// </summary>
        public override bool Write(string packet_to_send)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Replies come as Modbus events to CobotTranslator; no bytes are buffered here.
        /// </summary>
        public override bool Is_buffer_empty()
        {
            return true;
        }

        public override byte Read_byte()
        {
            throw new NotSupportedException();
        }

        public override void Discard_in_buffer()
        {
        }

        /// <summary>
        /// Always 0, consistent with Is_buffer_empty reporting an empty buffer.
        /// </summary>
        public override int Bytes_to_read()
        {
            return 0;
        }
    }

    /// <summary>
    /// Carries the translator built from a Modbus exception to OnCobotFinished subscribers.
    /// </summary>
    public class CobotEventArg : EventArgs
    {
        public CobotTranslator CobotFinished { get; set; }
    }
}
