/*
 * Drives a cobot over a CobotMaster link by writing coils and registers. A program name is written
 * to registers and started by pulsing coils, and then StartProgram and ProgramFinshed poll
 * GetOperationStatus until InProcess or Idle shows up. The constructor creates the master and
 * hands it Incoming_auto_reset_event. Every command either casts the inherited
 * Communication_device back to CobotMaster or calls its Write overloads. A normal run is
 * StartProgram, which sends the program and confirms the start, followed by ProgramFinshed, which
 * waits for the cobot to return to Idle.
 */
using Infra;
using Server.Communication_Types;
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.ConstrainedExecution;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Device_Types
{
    public class CobotAPI : DeviceTypeAPI
    {
        /// <summary>
        /// Created signaled and handed to the CobotMaster in the constructor; nothing else in this
        /// class touches it after that.
        /// </summary>
        public AutoResetEvent Incoming_auto_reset_event;
        /// <summary>
        /// Created signaled, reset at the start of ProgramSend and set again only after its last
        /// write, so it stays unsignaled when any write in that sequence throws.
        /// </summary>
        public AutoResetEvent ProgramSentAutoResetEvent;
        /// <summary>
        /// com_port goes straight to CobotMaster and is null by default; the base always gets
        /// DeviceType.Cobot and RobotType.None, so the connection type and port are the only caller
        /// choices.
        /// </summary>
        public CobotAPI(ConnectionType connection_type, string com_port = null) : base(connection_type, DeviceType.Cobot, RobotType.None)
        {
            Incoming_auto_reset_event = new AutoResetEvent(true);
            ProgramSentAutoResetEvent = new AutoResetEvent(true);
            // Communication_device must hold a CobotMaster, because StartProgram, ProgramFinshed,
            // AskForData, Connect and ResetConnection all cast it to that type.
            Communication_device = new CobotMaster(Incoming_auto_reset_event, com_port);
        }

        /// <summary>
        /// Sends the program only when the cobot reports Idle. It then polls until InProcess shows
        /// up within the timeout and returns OperationFinished. Otherwise it returns the last state
        /// read, which can be NotResponding, InProcess or whatever the final poll gave.
        /// </summary>
        public async Task<CobotOperationState> StartProgram(string programmName, int timeout = 2000)
        {
            CobotOperationState IsCobotBusy;
            // The first read alone picks the branch: only Idle leads to a send, so a cobot that is
            // busy or silent is never given a new program here.
            IsCobotBusy = ((CobotMaster)Communication_device).GetOperationStatus(timeout);
            switch (IsCobotBusy)
            {
                case CobotOperationState.NotResponding:
                    Logger.Log.InfoFormat("Cobot not responding, timeout = {0}", timeout);
                    break;
                case CobotOperationState.Idle:
                    // The bool result of ProgramSend is ignored. A failed write still goes on to
                    // the InProcess polling and ends by returning the last polled state.
                    ProgramSend(programmName);                                       
                    Logger.Log.Info("Cobot Program Send " + programmName);
                    CobotLogCategory.Cobot(Logger.Log, "Cobot Program Send " + programmName);
                    System.Diagnostics.Stopwatch stopwatch =  new System.Diagnostics.Stopwatch();                    
                    // The clock starts after ProgramSend returns, so its three 50 ms sleeps (about
                    // 150 ms) and the writes themselves do not count against the timeout.
                    stopwatch.Restart();
                    // Seeing InProcess after an Idle start is taken as proof that the cobot picked up
                    // the program. With timeout 2000 and a 10 ms delay there are at most about 200
                    // polls, fewer if reads are slow.
                    while (stopwatch.ElapsedMilliseconds <= timeout)
                    {                        
                        IsCobotBusy = ((CobotMaster)Communication_device).GetOperationStatus(timeout);
                        if (IsCobotBusy == CobotOperationState.InProcess)
                        {
                            Logger.Log.Info("Cobot Program Sent successfully");
                            CobotLogCategory.Cobot(Logger.Log, "Cobot Program Sent successfully");
                            // OperationFinished here only confirms the start; completion is what
                            // ProgramFinshed waits for.
                            return CobotOperationState.OperationFinished;
                        }     
                        // Task.Delay frees the caller between polls, but each GetOperationStatus
                        // call runs synchronously on the calling thread.
                        await Task.Delay(10);
                    }                   
                    break;
                case CobotOperationState.InProcess:
                    Logger.Log.Info("Cobot Busy, requsted program " + programmName);                   
                    break;
                // Any other first state, for example OperationFinished, is returned as read and no
                // program is sent.
                default:
                    break;
            }            
            return IsCobotBusy;
        }

        /// <summary>
        /// Waits for the cobot to return to Idle, which marks the program as done
        /// (OperationFinished). A timeout returns InProcess no matter which state was actually seen
        /// last, so callers can only tell success from "not finished".
        /// </summary>
        public async Task<CobotOperationState> ProgramFinshed(int timeout = 10000)
        {            
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Restart();
            CobotOperationState IsCobotBusy;
            // A do-while polls at least once, so even timeout 0 gets one chance to see Idle; with
            // the default 10000 and 10 ms delays there are at most about 1000 polls.
            do
            {
                IsCobotBusy = ((CobotMaster)Communication_device).GetOperationStatus(timeout);
                if (IsCobotBusy == CobotOperationState.Idle)
                {
                    Logger.Log.Info("Cobot Program finshed");
                    CobotLogCategory.Cobot(Logger.Log, "Cobot Program finshed");
                    return CobotOperationState.OperationFinished;                    
                }
                await Task.Delay(10);
            } while (stopwatch.ElapsedMilliseconds <= timeout);
            // The log keeps the real last state, since the value returned below is always
            // InProcess.
            Logger.Log.Info($"Cobot Program failed - {IsCobotBusy}");
            CobotLogCategory.Cobot(Logger.Log, $"Cobot Program failed - {IsCobotBusy}");
            return CobotOperationState.InProcess;
        }

        /// <summary>
        /// Despite its name this runs synchronously: it performs the whole blocking write sequence,
        /// ignores ProgramSend's bool, never checks the cobot state and always returns true.
        /// </summary>
        public bool StartProgramAsync(string programmName)
        {
            ProgramSend(programmName);
            Logger.Log.Info("Cobot begin " + programmName + " no check");                        
            return true;
        }

        /// <summary>
        /// ask for holding register and coil for sync variable between server to cobot
        /// </summary>
        public void AskForData()
        {
            // i starts at 0 and i += 13 takes it straight to 13, so the loop body runs exactly
            // once, with i = 0.
            for (ushort i = 0; i < 13; i += 13)
            {
                ((CobotMaster)Communication_device).ReadData(CobotMessageType.Read_holding_register, 0, i, 13);
            }
            ((CobotMaster)Communication_device).ReadOneCoil(0, CobotCommandFunctions.WorkingNow);
        }
        public bool TestConnection()
        {
            // Returns only the master's Is_open result; nothing is sent to the cobot to test the
            // link.
            return Communication_device.Is_open();
        }
     

        /// <summary>
        /// Cobot TakeControl send signal to stop, return to home, and puts a test not running
        /// </summary>
        public void TakeControl()
        {
            // Same coil and register sequence as ProgramSend, with the fixed text DUMMY in place
            // of a program name, but without try, event or result. An exception from any Write
            // skips the remaining writes and reaches the caller. GetHashCode on these int-backed
            // enum values yields their numbers, e.g. 5 for Write_single_coil.
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int) CobotCommandFunctions.Hold, 0, true.ToString());           
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.WorkingNow, 0, true.ToString());
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.TestFalure, 0, false.ToString());
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, true.ToString());            
            // Each ReturnHome and StartMain pulse is held 50 ms between its true and false writes,
            // so TakeControl blocks its thread for about 150 ms in total.
            Thread.Sleep(50);
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, false.ToString());            
            Communication_device.Write(CobotMessageType.Write_multiple_register.GetHashCode(), 0, 0, 10, "DUMMY");
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, true.ToString());
            Thread.Sleep(50);
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, false.ToString());
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.StartMain, 0, true.ToString());
            Thread.Sleep(50);
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.StartMain, 0, false.ToString());
        }

        public bool ProgramSend(string programName)
        {          
            try
            {
                // Reset before any write so a waiter sees no finished send until the Set at the
                // end of the sequence.
                ProgramSentAutoResetEvent.Reset();
                // A null name throws here, inside the try, and ends as a logged false with the
                // event left reset.
                programName = programName.ToUpper();
                // Order: hold, mark working, clear test failure, pulse ReturnHome, write the name
                // into registers, pulse ReturnHome again, then pulse StartMain.
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.Hold, 0, true.ToString());                
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.WorkingNow, 0, true.ToString());
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.TestFalure, 0, false.ToString());
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, true.ToString());
                System.Threading.Thread.Sleep(50);
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, false.ToString());

                // The upper-cased name goes out as a multiple-register write; for example "pick"
                // is sent as "PICK".
                Communication_device.Write(CobotMessageType.Write_multiple_register.GetHashCode(), 0, 0, 10, programName);
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, true.ToString());
                System.Threading.Thread.Sleep(50);
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.ReturnHome, 0, false.ToString());                
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.StartMain, 0, true.ToString());
                System.Threading.Thread.Sleep(50);
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.StartMain, 0, false.ToString());                
                ProgramSentAutoResetEvent.Set();
            }
            catch (Exception ex)
            {
                // Any exception from ToUpper or a write becomes false here; StartProgram and
                // StartProgramAsync both ignore this value.
                Logger.Log.Error("Program start issue! - " + ex.Message);
                return false;
            }
            return true;
        }

        public bool Connect()
        {
            // Returns the master's own connect result.
            return ((CobotMaster)Communication_device).Connect();
        }

        /// <summary>
        /// Replies arrive through the master's Modbus events, so there is no byte stream to handle.
        /// </summary>
        public override void IncomingCommunicationHandler(byte[] message)
        {
        }

        /// <summary>
        /// Does nothing, like the other two communication hooks of this type.
        /// </summary>
        public override void Incoming_communication_handler()
        {
        }

        public override void Outgoing_communication_handler()
        {
        }

        public bool ResetConnection(string ip)
        {
           // Passes the address to the master and returns its flag.
           return((CobotMaster)Communication_device).ResetConnection(ip);
        }
        public bool ResetAlarm()
        {
            try
            {      
                // A 10 ms true-then-false pulse on the AlarmReset coil; if the first write throws,
                // the release write is skipped and false is returned.
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.AlarmReset, 0, true.ToString());
                System.Threading.Thread.Sleep(10);
                Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), 0, (int)CobotCommandFunctions.AlarmReset, 0, false.ToString());                
            }
            catch (Exception ex)
            {
                Logger.Log.Error("Alarm not cleared! - " + ex.Message);
                return false;
            }
            return true;

        }
        public bool ResetOneBit(ushort bit)
        {
            byte place = 0;
            // Pulses the given coil for a full second, blocking the thread, and passes 10 as the
            // fourth argument where other coil writes pass 0. Without a try, a write exception
            // reaches the caller; otherwise the result is always true.
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), place, bit, 10, true.ToString());
            System.Threading.Thread.Sleep(1000);
            Communication_device.Write(CobotMessageType.Write_single_coil.GetHashCode(), place, bit, 10, false.ToString());
            return true;
        }

        public bool OverrideSpeed(int percent)
        {
            // Out-of-range input is replaced, not rejected: 150 or -5 both become 60, and the call
            // still returns true.
            if (percent > 100 || percent < 0)
            {
                Logger.Log.Warn($"Parameter {percent} cannot be more then 100 and less than 0 , will be changed to 60! ");
                percent = 60;
            }
            short spead = (short)percent;
            Logger.Log.Debug($"Begin to write {spead} to adress={CobotCommandFunctions.OverrideAdress}!");
            // HostToNetworkOrder followed by GetBytes yields the big-endian byte pair on any host;
            // for example 60 becomes {0x00, 0x3C}.
            byte[] value = BitConverter.GetBytes((System.Net.IPAddress.HostToNetworkOrder(spead)));
            // The literal 41 equals CobotCommandFunctions.OverrideAdress, the address named in the
            // debug log, and 2 equals the array length.
            Communication_device.Write(value, 41, 2);
            return true;
        }
        #region cobot CMD functions

        /// <summary>
        /// With no explicit values the members number from 0 (Connect) to 7 (ExecuteProgram), so
        /// reordering them changes those numbers.
        /// </summary>
        public enum ApiMessageId
        {
            Connect,
            ResetAlarms,
            PerformProgram,
            OverrideSpeed,
            TakeControl,
            PerformProgramASYNC,
            CobotProcedure,
            ExecuteProgram,
        }

        /// <summary>
        /// Numbered 0 to 3 in declaration order; no method in this class takes this type.
        /// </summary>
        public enum CobotProcedures
        {
            ReachMaxMowingDeckHight,
            ReachMinMowingDeckHight,
            CalibrateMinMowingDeckHight,
            CalibrateMaxMowingDeckHight,
        }

        public enum CobotCommandFunctions
        {            
            /// <summary>
            /// Coil numbers passed as the third Write argument; OverrideAdress appears only in the
            /// OverrideSpeed log text, while that write passes 41 as a literal.
            /// </summary>
            StartMain = 5,
            AlarmReset = 6,
            Hold = 8,
            ReturnHome = 10,
            WorkingNow = 14,
            TestFalure = 15,
            OverrideAdress = 41,
        };


        public enum CobotMessageType
        {
            /// <summary>
            /// Values reach the master either through GetHashCode as the first Write argument or
            /// directly in ReadData; only Read_holding_register, Write_single_coil and
            /// Write_multiple_register are used in this class.
            /// </summary>
            Read_coils = 0x01,
            Read_discrete_inputs = 0x02,
            Read_holding_register = 0x03,
            Read_input_register = 0x04,
            Write_single_coil = 0x05,
            Write_multiple_coils = 0x06,
            Write_single_register = 0x07,
            Write_multiple_register = 0x08,
        }
        #endregion cobot CMD functions
    }
}
