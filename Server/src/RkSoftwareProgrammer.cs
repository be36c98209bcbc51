/*
 * Runs firmware updates on a robot over a byte-stream device, using protobuf DfuMessage requests
 * wrapped in a small framed packet. Requests go out through build_message_packet and Write_packet.
 * A background thread, started by the constructor, reads the device's cyclic receive buffer,
 * rebuilds frames, checks their checksum and passes each payload to
 * Analyze_incoming_communication_packet, which keeps only the latest reply in response_data and
 * signals an event. Download_to_flash_buffer selects the target, reads its current firmware info,
 * declares the pending image, sets up both transfers, streams data blocks while polling progress,
 * then calls Upload_to_target to load and verify it. Each request waits on the one shared event,
 * so only one request may be outstanding at a time.
 */
using Google.Protobuf;
using Infra.RobotObjects;
using Server.Properties;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows;
using static Server.GlobalVariables;
using static Server.Logger;
using static Server.GlobalFunctions;

namespace Server
{
    public class RkSoftwareProgrammer : IDisposable
    {
        #region COM_PACKET_INDEXES
        public const int COM_PACKET_INDEX_START_BYTE = 0;
        public const int COM_PACKET_INDEX_MESSAGE_TYPE = 2;
        public const int COM_PACKET_INDEX_MESSAGE_ID = 3;
        public const int COM_PACKET_INDEX_INDICATION_1 = 4;
        public const int COM_PACKET_INDEX_INDICATION_2 = 5;
        #endregion

        #region Buffers
        public static int Receive_buffer_cyclic_index = 0;
        public static byte[] Incomming_buffer;
        #endregion

        #region Connection Values
        private const int MAX_CONNECTION_RETRY = 5;
        #endregion

        #region DFU targets
        /// <summary>
        /// Target codes compared with Packer.Fw_file.target and cast straight to FwType when
        /// building requests, so their numbers must match the FwType values on the robot side.
        /// </summary>
        private const byte DFU_TARGET_CONTROLLER = 0;
        private const byte DFU_TARGET_MONITOR = 1;
        private const byte DFU_TARGET_UI_LOADER = 2;
        private const byte DFU_TARGET_UI_APP = 3;
        #endregion

        /// <summary>
        /// Size of the device's cyclic receive buffer; the reader wraps its consume index modulo
        /// this value, so it must equal the length of Communication_device.Incomming_buffer.
        /// </summary>
        public const int COM_INCOMING_BUFFER_BYTES_NUMBER_MAX = 1024;
        private const int COM_INCOMMING_BUFFER_BYTES_NUMBER_MAX = 28;

        /// <summary>
        /// Request being built; it is static and reused between steps. Assigning a new oneof member
        /// replaces the previous one, so each send carries only the latest request type.
        /// </summary>
        private static DfuMessage Dfu_message;
        /// <summary>
        /// Holds only the latest parsed reply, keyed by its oneof case. It is replaced as a whole
        /// on every reply, so ElementAt(0) always reads the newest message, whatever request it
        /// answers.
        /// </summary>
        private static Dictionary<DfuMessage.MessageTypeOneofCase, DfuMessage> response_data;
        private static FwTransferStatus fwXstatus;
        /// <summary>
        /// Static fields such as this thread, the reply event and the CRC state are shared by all
        /// instances; each new instance replaces them.
        /// </summary>
        private static Thread incoming_communication_buffer_handler_thread;
        /// <summary>
        /// Signalled by Analyze_incoming_communication_packet after every reply that parses, and
        /// reset by Write_packet just before each send, so a wait after a send reacts to a reply
        /// that came after that send.
        /// </summary>
        public static AutoResetEvent incoming_packet_auto_reset_event;
        public AutoResetEvent Incoming_auto_reset_event;
        /// <summary>
        /// Signalled only for Nack replies while compressed UI data is being sent; the chunk loop
        /// waits on this event instead of the general one.
        /// </summary>
        public static AutoResetEvent Incoming_valid_packet_from_ui;
        private static List<int> crc_calc;
        private static int crc_place;
        public CommunicationType Communication_device;
        /// <summary>
        /// Set when the robot answers with ResponseType.Error, and cleared only at the start of
        /// Download_to_flash_buffer, so one error reply fails every later Error check of that
        /// download.
        /// </summary>
        public bool Error;
        internal bool Ending_flag;
        /// <summary>
        /// Receives a label and a percentage from 0 to 100 during both the buffer transfer and the
        /// load to target; it may be null.
        /// </summary>
        private Action<string, double> ProcessUpdate;



        /// <summary>
        /// The reader thread starts before the events and Communication_device are assigned; the
        /// handler checks both for null on each pass and keeps looping until they are set. The
        /// device's programmer event is replaced here, and the reader waits on that same instance.
        /// </summary>
        public RkSoftwareProgrammer(ref CommunicationType communication_device,
            Action<string, double> processUpdate = null)
        {
            incoming_communication_buffer_handler_thread = new Thread(Incoming_communication_handler);
            incoming_communication_buffer_handler_thread.Start();
            incoming_packet_auto_reset_event = new AutoResetEvent(false);
            communication_device.Incoming_byte_software_programmer_auto_reset_event = new AutoResetEvent(false);
            Incoming_auto_reset_event = communication_device.Incoming_byte_software_programmer_auto_reset_event;
            Incoming_valid_packet_from_ui = new AutoResetEvent(false);
            ProcessUpdate = processUpdate;
            Communication_device = communication_device;
        }

        /// <summary>
        /// Native zlib-style compressor, used only for UI app blocks; a return value of 0 is
        /// treated as success, and cmp_len receives the compressed length.
        /// </summary>
        [DllImport("miniz.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int mz_compress(byte[] comp, out long cmp_len, byte[] src, long src_len);

        /// <summary>
        /// Consumes bytes from Communication_device.Incomming_buffer between its own consume index
        /// and the device's receive index, wrapping at 1024. Frames are parsed by a state machine
        /// that keeps its state across wake-ups, so a frame split over several wake-ups still
        /// completes.
        /// </summary>
        public void Incoming_communication_handler()
        {
            #region Incoming packet values
            // Parser state kept across loop passes: the current frame bytes, the count stored so
            // far and the declared payload length.
            byte data_incoming_tmp = 0;
            int Consume_buffer_cyclic_index = 0;

            byte[]
                packet_input = new byte[505];

            byte modparser_state = 0;
            int length = 0;

            int lengthtmp = 0;

            int message_id = 0;

            int message_type = 0;
            #endregion
            while (!Ending_flag)
            {
                if (Communication_device != null && Incoming_auto_reset_event != null)
                {
                    // Blocks until the device signals new bytes; Dispose also sets this event so
                    // the loop can see Ending_flag and exit.
                    Incoming_auto_reset_event.WaitOne();

                    while (Communication_device.Receive_buffer_cyclic_index != Consume_buffer_cyclic_index)
                    {
                        #region Local variables
                        data_incoming_tmp = Communication_device.Incomming_buffer[Consume_buffer_cyclic_index];
                        Consume_buffer_cyclic_index = (Consume_buffer_cyclic_index + 1) %
                                                      COM_INCOMING_BUFFER_BYTES_NUMBER_MAX;
                        #endregion
                        // States follow the frame built by build_message_packet: 0 waits for start
                        // byte 170, 1 and 2 read the two length bytes, 3 to 5 read the three id
                        // bytes, and 6 collects the payload plus a trailing checksum byte.
                        switch (modparser_state)
                        {
                            case 0: // identifier state
                                // Any byte other than 170 is skipped here, which lets the parser
                                // resync after a broken or rejected frame.
                                if (data_incoming_tmp == 170)
                                {
                                    // A fresh array for each frame, because the previous one may
                                    // still be read by Analyze_incoming_communication_packet
                                    // through its payload list.
                                    packet_input = new byte[505];
                                    length = 0;
                                    lengthtmp = 0;
                                    message_type = 0;
                                    message_id = 0;
                                    packet_input[0] = data_incoming_tmp;
                                    modparser_state = 1;
                                    length++;
                                }

                                break;
                            case 1: //Length 1
                                packet_input[1] = data_incoming_tmp;
                                modparser_state = 2;
                                length++;
                                lengthtmp = data_incoming_tmp;
                                break;
                            case 2: //Length 2
                                modparser_state = 3;
                                packet_input[length] = data_incoming_tmp;
                                // The declared payload length is read from bytes 1 and 2 with the
                                // shared helper, the same layout that
                                // Convert_short_value_to_byte_array writes on the send side.
                                lengthtmp = GlobalFunctions.Convert_byte_array_to_ushort_value(packet_input, 1);
                                length++;
                                break;
                            case 3: //Function Index
                                modparser_state = 4;
                                packet_input[length] = data_incoming_tmp;
                                length++;
                                break;
                            case 4:
                                modparser_state = 5;
                                packet_input[length] = data_incoming_tmp;
                                length++;
                                break;
                            case 5: // Indications
                                packet_input[length] = data_incoming_tmp;
                                // Byte 5 is the last id byte, and Get_id(3) always makes it 50;
                                // any other value drops the frame and returns to hunting for 170.
                                switch (data_incoming_tmp)
                                {
                                    case 50:

                                        length++;
                                        modparser_state = 6;
                                        message_id = data_incoming_tmp;
                                        break;
                                    default:
                                        modparser_state = 0;
                                        break;
                                }

                                break;
                            case 6: //params state
                                // The frame array holds 505 bytes: 6 header bytes, up to 498
                                // payload bytes and 1 checksum. A longer declared length reaches
                                // the else branch once 505 bytes are stored, and the frame is
                                // dropped.
                                if (length < 505)
                                {
                                    message_type = 50;
                                    packet_input[length] = data_incoming_tmp;
                                    length++;
                                    // Completion at 6 header bytes plus payload plus 1 checksum
                                    // byte. Example: a declared length of 10 completes at 17
                                    // stored bytes, with the checksum at index 16. With length 0,
                                    // the single byte in this state is the checksum and the
                                    // payload is empty.
                                    if (length == lengthtmp + 7)
                                    {
                                        modparser_state = 0;
                                        length = 0;
                                        List<byte> data_to_calc_checksum_xor = new List<byte>();
                                        data_to_calc_checksum_xor =
                                            packet_input.Skip(6).Take(lengthtmp).ToList();
                                        // Only the low byte of the encoded checksum is carried in
                                        // the frame. On a mismatch the frame is dropped without
                                        // signalling, so the waiting request times out and is
                                        // resent.
                                        if (packet_input[lengthtmp + 6] ==
                                            RkSoftwareProgrammerCrc.Encode(message_type,
                                                data_to_calc_checksum_xor))
                                        {
                                            Analyze_incoming_communication_packet(packet_input, data_to_calc_checksum_xor);
                                        }

                                        // Resets the device's general byte event after each
                                        // completed frame so it does not stay signalled from this
                                        // frame's bytes.
                                        Communication_device.Incoming_byte_auto_reset_event.Reset();
                                    }
                                }
                                else //bad length packet
                                {
                                    modparser_state = 0;
                                    Communication_device.Incoming_byte_auto_reset_event.Reset();
                                }

                                break;

                            default:
                                // Unknown state; parsing starts again at the start-byte search.
                                modparser_state = 0;
                                length = 0;
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Outcome of one target update. Only Success and AllreadyUpdated carry their own
        /// Description text; every failure value is described as "Failed", and
        /// Prepare_user_result_info builds the detailed wording.
        /// </summary>
        public enum ResultType
        {
            [Description(@"Success")]
            Success,

            [Description(@"up-to-date")]
            AllreadyUpdated,

            [Description(@"Failed")]
            Controller_firmwarm_update_required,

            [Description(@"Failed")]
            No_response,

            [Description(@"Failed")]
            Crc_validation_error,

            [Description(@"Failed")]
            Download_to_target_failed,

            [Description(@"Failed")]
            UI_Firmwarm_update_required,

            [Description(@"Failed")]
            File_is_missing,

            [Description(@"Failed")]
            Parsing_error,

            [Description(@"Failed")]
            Usb_lost_connection,

            [Description(@"Failed")]
            Low_battery,

        }

        /// <summary>
        /// Runs on the reader thread. A payload that fails protobuf parsing is logged and dropped
        /// without signalling, so the sender sees a timeout. Otherwise the reply replaces
        /// response_data and wakes the waiting sender before the Error and Nack flags are handled,
        /// so a sender that checks Error at once may run before Error is set for this reply.
        /// </summary>
        public void Analyze_incoming_communication_packet(byte[] data, List<byte> parameters)
        {
            DfuMessage reply;
            try
            {
                reply = DfuMessage.Parser.ParseFrom(parameters.ToArray());
            }
            catch (InvalidProtocolBufferException ex)
            {
                Log.Fatal("Incoming read issue - " + ex.Message);
                return;
            }
            response_data = new Dictionary<DfuMessage.MessageTypeOneofCase, DfuMessage>();
            response_data.Add(reply.MessageTypeCase, reply);
            incoming_packet_auto_reset_event.Set();

            try
            {
                if (response_data.ElementAt(0).Value.Response != null)
                {
                    if (response_data.ElementAt(0).Value.Response.Val == ResponseType.Error) Error = true;
                    // During compressed UI transfer the robot acknowledges each chunk with a Nack.
                    // With a UI bootloader version other than 0, the chunk counts only when
                    // BytesReceived equals the size just sent, and the compressed offset then
                    // moves forward by that amount. With version 0, any Nack releases the sender.
                    if (response_data.ElementAt(0).Value.Response.Val == ResponseType.Nack)
                    {
                        if (Transfer_datacompress_to_ui)
                        {
                            if (boot_loader_ui_version != 0)
                            {
                                if (response_data.ElementAt(0).Value.Response.BytesReceived ==
                                    data_compress_packet_from_packge)
                                {
                                    Compress_zip_packge += response_data.ElementAt(0).Value.Response.BytesReceived;
                                    Incoming_valid_packet_from_ui.Set();
                                }
                            }
                            else Incoming_valid_packet_from_ui.Set();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log.Fatal("Incoming read issue - " + ex.Message);
            }



        }
        /// <summary>
        /// Compressed byte offset within the current UI block that the robot has acknowledged; it
        /// is sent as CompOffset and reset to 0 for each new block.
        /// </summary>
        private uint Compress_zip_packge = 0;
        private bool Transfer_datacompress_to_ui = false;
        /// <summary>
        /// Size of the compressed chunk in flight, matched against BytesReceived in Nack replies
        /// and set back to 0 once the chunk is acknowledged.
        /// </summary>
        private int data_compress_packet_from_packge = 0;
        /// <summary>
        /// Bootloader versions from the last FwInfo reply; a controller version below 18 blocks UI
        /// loader updates, and a UI version of 0 relaxes the Nack check.
        /// </summary>
        private uint boot_loader_controler_version= 0;
        private uint boot_loader_ui_version = 0;

        /// <summary>
        /// Resetting before writing means a signal left over from an earlier reply cannot satisfy
        /// the wait that follows this send.
        /// </summary>
        public void Write_packet(byte[] arr)
        {
            incoming_packet_auto_reset_event.Reset();
            Communication_device.Write(arr, 0, arr.Length);
        }

        /// <summary>
        /// Start dfu mode
        /// </summary>
        public bool Start_dfu(string robot_ble_name = null)
        {
            // Sends StartDfu with Nop set up to 10 times, 500 ms apart, and returns true on the
            // first reply of any type.
            bool result = false;
            Dfu_message = new DfuMessage();
            Dfu_message.StartDfu = new StartDfu();
            Dfu_message.StartDfu.Nop = true;
            for (int i = 0; i < 10; i++)
            {
                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                if (incoming_packet_auto_reset_event.WaitOne(500))
                {
                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Sends StartDfu with Nop cleared and waits up to 2 s; the outcome of the wait is not
        /// checked.
        /// </summary>
        public void Finish_dfu()
        {
            Dfu_message = new DfuMessage();
            Dfu_message.StartDfu = new StartDfu();
            Dfu_message.StartDfu.Nop = false;
            Write_packet(build_message_packet(Dfu_message.ToByteArray()));
            incoming_packet_auto_reset_event.WaitOne(2000);
        }

        /// <summary>
        /// Func to download a fw file to the robot fbuff
        /// </summary>
        public ResultType Download_to_flash_buffer(Packer.Fw_file file, byte[] file_data, bool force = false, bool check_crc_per_block = false, SoftwareVersion software_version = null)
        {
            // Reset the per-download state: the incremental CRC state, the Error flag, and the
            // resume point of offset 0 with the CRC start value 0xFFFFFFFF.
            Thread.Sleep(500);
            crc_calc = new List<int>();
            crc_place = 0;
            bool update_required = false;
            Error = false;
            bool got_response = false;
            uint old_crc = 0xFFFFFFFF, old_offset = 0;

            // Step 1: select the target; up to 3 tries, 4 s each, 300 ms apart.
            Dfu_message = new DfuMessage();
            Dfu_message.SetDfuTarget = new SetDfuTarget();
            Dfu_message.SetDfuTarget.WhichFw = (FwType)file.target;
            for (int i = 0; i < 3; i++)
            {
                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                if (incoming_packet_auto_reset_event.WaitOne(4000))
                {
                    if (Error) return ResultType.Download_to_target_failed;
                    got_response = true;
                    break;
                }
                Thread.Sleep(300);
            }

            if (got_response)
            {

            }
            else return ResultType.No_response;
            // UI app updates pause 2 s after target selection before DFU mode is started; the
            // Start_dfu result is not checked.
            if (file.target == DFU_TARGET_UI_APP) Thread.Sleep(2000);
            Start_dfu();
            // Step 2: read the current firmware info. Replies of any other type are retried, so
            // only a FwInfo reply ends the loop.
            Dfu_message.GetFwInfo = new GetFwInfo();
            Dfu_message.GetFwInfo.WhichFw = (FwType)file.target;
            Dfu_message.GetFwInfo.Type = InfoType.Current;
            got_response = false;
            for (int i = 0; i < 3; i++)
            {
                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                if (incoming_packet_auto_reset_event.WaitOne(4000))
                {
                    if (Error) return ResultType.Download_to_target_failed;
                    if (response_data.ElementAt(0).Key == DfuMessage.MessageTypeOneofCase.FwInfo)
                    {
                        got_response = true;
                        break;
                    }
                }
                Thread.Sleep(300);
            }

            if (got_response)
            {
                if (response_data.ElementAt(0).Key == DfuMessage.MessageTypeOneofCase.FwInfo)
                {
                    // An update is needed when either the CRC or the size differs from the
                    // installed image; the force flags from software_version can still demand one
                    // for the controller, monitor and UI loader targets.
                    if ((file.crc != response_data.ElementAt(0).Value.FwInfo.Crc) || (file.size != response_data.ElementAt(0).Value.FwInfo.Size))
                    {
                        update_required = true;
                    }

                    if (software_version != null)
                    {
                        if (file.target == DFU_TARGET_UI_LOADER && software_version.ForceUIBootloaderProgramming) force = true;
                        if (file.target == DFU_TARGET_CONTROLLER && software_version.ForceControllerProgramming) force = true;
                        if (file.target == DFU_TARGET_MONITOR && software_version.ForceMonitorProgramming) force = true;
                    }
                    boot_loader_controler_version = response_data.ElementAt(0).Value.FwInfo.BootCntrlVer;
                    boot_loader_ui_version = response_data.ElementAt(0).Value.FwInfo.BootUiVer; 
                    // UI loader programming needs controller bootloader version 18 or newer; this
                    // check runs even when no update would be needed.
                    if (boot_loader_controler_version < 18 && file.target == DFU_TARGET_UI_LOADER) return ResultType.UI_Firmwarm_update_required;
                }
            }
            else return ResultType.No_response;
            if (update_required || force)
            {
                // Reason logs the inverse of update_required together with force; both CRCs and
                // sizes are logged for comparison.
                Log.InfoFormat(string.Format("Programming: Target = {0},Reason-{1},{2},crc - {3},{4},", (FwType)file.target, !update_required, force, file.crc, response_data.ElementAt(0).Value.FwInfo.Crc) + string.Format("Size - {0},{1}.", file.size, response_data.ElementAt(0).Value.FwInfo.Size));
                Dfu_message = new DfuMessage();
                // Step 3: announce the pending image, its size, CRC and version, before any data
                // is sent.
                Dfu_message.SetFwInfo = new SetFwInfo();
                Dfu_message.SetFwInfo.Info = new FwInfo();
                Dfu_message.SetFwInfo.Type = InfoType.Pending;
                Dfu_message.SetFwInfo.Info.Target = (FwType)file.target;
                Dfu_message.SetFwInfo.Info.Size = (uint)file.size;
                Dfu_message.SetFwInfo.Info.Crc = file.crc;
                Dfu_message.SetFwInfo.Info.Major = (uint)file.major;
                Dfu_message.SetFwInfo.Info.Minor = (uint)file.minor;
                Dfu_message.SetFwInfo.Info.Patch = (uint)file.patch;
                got_response = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                    if (incoming_packet_auto_reset_event.WaitOne(2000))
                    {
                        if (Error) return ResultType.Download_to_target_failed;
                        got_response = true;
                        break;
                    }
                    Thread.Sleep(300);
                }
                if (got_response)
                {

                }
                else return ResultType.No_response;
            }
            else return ResultType.AllreadyUpdated;


            Thread.Sleep(100);
            // Step 4: configure the flash-buffer transfer with 4096-byte blocks at fbuff_offset,
            // starting from offset 0 and the CRC start value.
            Dfu_message.SetFwXstatus = new SetFwTransferStatus();
            Dfu_message.SetFwXstatus.Status = new FwTransferStatus();
            Dfu_message.SetFwXstatus.Status.BlockSize = 0;
            Dfu_message.SetFwXstatus.WhichFw = (FwType)file.target;
            Dfu_message.SetFwXstatus.Type = TransferType.Fbuff;
            Dfu_message.SetFwXstatus.Status.BlockSize = 4096;
            Dfu_message.SetFwXstatus.Status.StartAddr = (uint)file.fbuff_offset;
            Dfu_message.SetFwXstatus.Status.Offset = old_offset;
            Dfu_message.SetFwXstatus.Status.CrcAtOffset = old_crc;
            got_response = false;
            for (int i = 0; i < 3; i++)
            {
                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                if (incoming_packet_auto_reset_event.WaitOne(2000))
                {
                    if (Error) return ResultType.Download_to_target_failed;
                    got_response = true;
                    break;
                }
                Thread.Sleep(300);
            }

            if (got_response)
            {

            }
            else return ResultType.No_response;
            Thread.Sleep(100);

            // Step 5: configure the load-to-target transfer at target_offset with the same block
            // size and start point; this reply may take up to 5 s.
            Dfu_message.SetFwXstatus = new SetFwTransferStatus();
            Dfu_message.SetFwXstatus.Status = new FwTransferStatus();
            Dfu_message.SetFwXstatus.WhichFw = (FwType)file.target;
            Dfu_message.SetFwXstatus.Type = TransferType.Target;
            Dfu_message.SetFwXstatus.Status.BlockSize = 4096;
            Dfu_message.SetFwXstatus.Status.StartAddr = (uint)file.target_offset;
            Dfu_message.SetFwXstatus.Status.Offset = old_offset;
            Dfu_message.SetFwXstatus.Status.CrcAtOffset = old_crc;
            got_response = false;
            for (int i = 0; i < 3; i++)
            {
                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                if (incoming_packet_auto_reset_event.WaitOne(5000))
                {
                    if (Error) return ResultType.Download_to_target_failed;
                    got_response = true;
                    break;
                }
                Thread.Sleep(300);
            }

            if (got_response)
            {

            }
            else return ResultType.No_response;
            // Step 6: poll buffer progress and send one block after each poll until the robot
            // reports the full size and the file CRC. nct counts consecutive polls whose offset
            // did not move.
            bool finished = false;
            int nct = 0;
            uint last_offset = 0;
            while (!finished)
            {
                // got_response is cleared before the poll, so only a reply to this poll counts.
                got_response = false;
                Dfu_message.GetFwXstatus = new GetFwTransferStatus();
                Dfu_message.GetFwXstatus.WhichFw = (FwType)file.target;
                Dfu_message.GetFwXstatus.Type = TransferType.Fbuff;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                    if (incoming_packet_auto_reset_event.WaitOne(5000))
                    {
                        if (response_data.ElementAt(0).Key == DfuMessage.MessageTypeOneofCase.FwXstatus)
                        {
                            got_response = true;
                            break;
                        }
                    }
                    Thread.Sleep(300);
                }
                if (got_response)
                {
                    fwXstatus = response_data.ElementAt(0).Value.FwXstatus;
                    // check for errors in robot code
                    if (last_offset > fwXstatus.Offset)
                    {
                        last_offset = fwXstatus.Offset;
                        nct = 0;
                    }
                    else if (last_offset < fwXstatus.Offset)
                    {
                        last_offset = fwXstatus.Offset;
                        nct = 0;
                    }
                    else nct++;
                    // Four polls in a row with an unchanged offset fail the download. From a start
                    // at offset 0, a robot still at offset 0 fails on the fourth poll.
                    if (nct > 3) return ResultType.Download_to_target_failed;
                    if (fwXstatus.Offset < file.size || fwXstatus.CrcAtOffset != file.crc)
                    {
                        // Progress as a percentage of the file; offset 8192 of a 32768-byte file
                        // gives 25.
                        double process = (fwXstatus.Offset * 100) / (double)file.size;
                        ProcessUpdate?.Invoke("Programming " + (FwType)file.target, process);

                        if (check_crc_per_block)
                        {
                            // The CRC-32 polynomial and start value; the CRC covers the file from
                            // start_addr up to the offset the robot reports, and is computed only
                            // for STM32 images.
                            RkSoftwareProgrammerCrc rsc = new RkSoftwareProgrammerCrc(0x04C11DB7, 0xFFFFFFFF);
                            byte[] tmp_data = new byte[fwXstatus.Offset];
                            Array.Copy(file_data, file.start_addr, tmp_data, 0, fwXstatus.Offset);
                            try
                            {
                                if (file.STM32 == 1) old_crc = rsc.Crc_compute(tmp_data, ref crc_place, ref crc_calc, "stm32fast", "big");
                            }
                            catch (Exception ex)
                            {
                                Log.Debug("File crc error - " + ex.Message);
                            }
                        }
                        // The robot's buffer CRC differs from the host's at the same offset, so
                        // the transfer is rewound and the host CRC state is restarted.
                        if (old_crc != fwXstatus.CrcAtOffset && check_crc_per_block)
                        {
                            crc_place = 0;
                            crc_calc = new List<int>();
                            Dfu_message.SetFwXstatus = new SetFwTransferStatus();
                            Dfu_message.SetFwXstatus.Status = new FwTransferStatus();
                            Dfu_message.SetFwXstatus.Status.Offset = 0;
                            if (fwXstatus.BlockSize > fwXstatus.Offset) Dfu_message.SetFwXstatus.Status.Offset = 0;
                            else
                            {
                                uint block_size = file.target == DFU_TARGET_UI_APP ? fwXstatus.BlockSize * 32 : fwXstatus.BlockSize;
                                // Rewinds to the start of the block before the one holding the
                                // offset. Example: block 4096 and offset 10000 gives 4096 * 2 -
                                // 4096 = 4096. For the UI app the block is 32 times larger, and
                                // any offset below one block rewinds to 0.
                                Dfu_message.SetFwXstatus.Status.Offset = fwXstatus.Offset < block_size ? 0u : block_size * (fwXstatus.Offset / block_size) - block_size;
                            }

                            got_response = false;
                            for (int i = 0; i < 3; i++)
                            {
                                // This first send carries only the new offset; the same request is
                                // then completed with target, buffer type, start address, a reset
                                // CRC and the robot's block size, and sent again.
                                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                                if (incoming_packet_auto_reset_event.WaitOne(5000))
                                {
                                    got_response = true;
                                    if (Error) return ResultType.Download_to_target_failed;
                                    break;
                                }
                                Thread.Sleep(300);
                            }

                            if (!got_response) return ResultType.No_response;

                            Dfu_message.SetFwXstatus.WhichFw = (FwType)file.target;
                            Dfu_message.SetFwXstatus.Type = TransferType.Fbuff;
                            Dfu_message.SetFwXstatus.Status.StartAddr = (uint)file.fbuff_offset;
                            Dfu_message.SetFwXstatus.Status.CrcAtOffset = 0xFFFFFFFF;
                            Dfu_message.SetFwXstatus.Status.BlockSize = fwXstatus.BlockSize;

                            got_response = false;
                            for (int i = 0; i < 3; i++)
                            {
                                Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                                if (incoming_packet_auto_reset_event.WaitOne(4000))
                                {
                                    if (Error) return ResultType.Download_to_target_failed;
                                    got_response = true;
                                    break;
                                }
                                Thread.Sleep(300);
                            }

                            if (!got_response) return ResultType.No_response;
                        }
                        else
                        {
                            // Sends the next block in chunks of at most 256 bytes. The block is
                            // the robot's block size, or 32 times that for the UI app, cut to the
                            // bytes still remaining in the file.
                            int dp = 256;
                            int uploaded = (int)fwXstatus.Offset;
                            int block_s = (int)(file.target == DFU_TARGET_UI_APP ? fwXstatus.BlockSize * 32 : fwXstatus.BlockSize);
                            int file_size = file.size;
                            Compress_zip_packge = 0;
                            int remaining = file_size - uploaded;
                            int buffer_size;
                            if (remaining > block_s) buffer_size = block_s;
                            else buffer_size = remaining;
                            int writen = 0;
                            int chunk_size;
                            long packge_size = buffer_size;
                            byte[] tmp_compress_packge = new byte[packge_size];
                            int err;
                            byte[] buffer = new byte[buffer_size];
                            if (file.target == DFU_TARGET_UI_APP)
                            {
                                // UI app blocks are compressed first; buffer_size then becomes the
                                // compressed length and uploaded is reset to 0 so that it indexes
                                // the compressed array. Example: 131072 raw bytes compressing to
                                // 50000 go out as 195 chunks of 256 and a last one of 80.
                                Buffer.BlockCopy(file_data, uploaded + file.start_addr, buffer,  0, buffer_size);
                                err = mz_compress(tmp_compress_packge, out packge_size, buffer, buffer_size);
                                if (err != 0)
                                {
                                    return ResultType.Download_to_target_failed;
                                }

                                buffer_size = (int) packge_size;
                                uploaded = 0;
                            }

                            while (writen < buffer_size)
                            {

                                if (buffer_size - writen > dp) chunk_size = dp;
                                else chunk_size = buffer_size - writen;
                                List<byte> tmp = new List<byte>();
                                if (file.target == DFU_TARGET_UI_APP)
                                {
                                    for (int i = uploaded; i < uploaded + chunk_size; i++)
                                    {
                                        tmp.Add(tmp_compress_packge[i]);
                                    }
                                }
                                else
                                {
                                    // Other targets send raw file bytes, offset by start_addr
                                    // within file_data.
                                    for (int i = uploaded + file.start_addr; i < chunk_size + uploaded + file.start_addr; i++)
                                    {
                                        tmp.Add(file_data[i]);
                                    }
                                }
                                

                            
                                Dfu_message.Data = new Data();
                                Dfu_message.Data.Data_ = ByteString.CopyFrom(tmp.ToArray());
                                if (file.target == DFU_TARGET_UI_APP)
                                {
                                    // For compressed data the robot needs the acknowledged
                                    // compressed offset and the block's total compressed size; the
                                    // chunk size is kept so the Nack handler can match it.
                                    Dfu_message.Data.CompOffset = Compress_zip_packge;
                                    data_compress_packet_from_packge = tmp.ToArray().Length;
                                    Dfu_message.Data.TotalSize = buffer_size;
                                    Transfer_datacompress_to_ui = true;
                                    Incoming_valid_packet_from_ui.Reset();
                                }
                                got_response = false;
                                // Up to 3 sends with no pause between them. Compressed UI chunks
                                // wait on the UI event, so only a matching Nack counts as
                                // delivery.
                                for (int i = 0; i < 3; i++)
                                {
                                    Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                                    if (!Transfer_datacompress_to_ui)
                                    {
                                        if (incoming_packet_auto_reset_event.WaitOne(5000))
                                        {
                                            got_response = true;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                       if (Incoming_valid_packet_from_ui.WaitOne(5000))
                                       {
                                            got_response = true;
                                            break;
                                       }
                                    }
                                }

                                if (!got_response) return ResultType.No_response;
                                data_compress_packet_from_packge = 0;

                                writen += chunk_size;
                                uploaded += chunk_size;

                            }
                        }
                    }
                    else
                    {
                        // The buffer is complete; a matching CRC moves on to loading it into the
                        // target, otherwise the download fails.
                        if (fwXstatus.CrcAtOffset == file.crc)
                        {
                            ResultType result = Upload_to_target(file);
                            if (result == ResultType.Success)
                            {
                                finished = true;
                                return result;
                            }
                            return result;
                        }
                        return ResultType.Download_to_target_failed;
                    }
                }
                else
                {
                    // The last stored reply may come from an earlier request; an Error response
                    // there is reported as a failed download instead of no response.
                    if (response_data.ElementAt(0).Value.Response?.Val == ResponseType.Error) return ResultType.Download_to_target_failed;
                    return ResultType.No_response;
                }
            }
            return ResultType.Download_to_target_failed;
        }


        /// <summary>
        /// Requests pending firmware info twice, 3 s each, asks the robot to load the buffer into
        /// the target, then polls target progress every 700 ms until the reported offset reaches
        /// the file size, and checks the final CRC against the file.
        /// </summary>
        public ResultType Upload_to_target(Packer.Fw_file file)
        {
            Dfu_message.GetFwInfo = new GetFwInfo();
            Dfu_message.GetFwInfo.WhichFw = (FwType)file.target;
            Dfu_message.GetFwInfo.Type = InfoType.Pending;
            // Only the reply and the Error flag are checked for these two requests; their content
            // is not read.
            Write_packet(build_message_packet(Dfu_message.ToByteArray()));
            if (incoming_packet_auto_reset_event.WaitOne(3000))
            {
                if (Error) return ResultType.Download_to_target_failed;
            }
            else return ResultType.No_response;

            Dfu_message.GetFwInfo = new GetFwInfo();
            Dfu_message.GetFwInfo.WhichFw = (FwType)file.target;
            Dfu_message.GetFwInfo.Type = InfoType.Pending;
            Write_packet(build_message_packet(Dfu_message.ToByteArray()));
            if (incoming_packet_auto_reset_event.WaitOne(3000))
            {
                if (Error) return ResultType.Download_to_target_failed;
            }
            else return ResultType.No_response;
            


            Dfu_message = new DfuMessage();
            Dfu_message.LoadToTarget = new LoadToTarget();
            Dfu_message.LoadToTarget.WhichFw = (FwType)file.target;
            Write_packet(build_message_packet(Dfu_message.ToByteArray()));
            if (incoming_packet_auto_reset_event.WaitOne(3000))
            {
                if (Error) return ResultType.Download_to_target_failed;
            }
            else return ResultType.No_response;

            int ct;
            uint old_offset;
            old_offset = 0;
            ct = 0;
            int uploaded = 0;
            while (uploaded < file.size)
            {
                // This compares against the last offset reported by the target, so ct rises only
                // on passes without progress. After more than 120 such passes, about 84 s plus
                // reply time, the load fails.
                if (old_offset != (uint)uploaded) old_offset = (uint)uploaded;
                else ct++;
                if (ct > 120) return ResultType.Download_to_target_failed;
                double process = (uploaded * 100) / (double)file.size;
                ProcessUpdate?.Invoke("Programming " + (FwType)file.target, process);
                Dfu_message.GetFwXstatus = new GetFwTransferStatus();
                Dfu_message.GetFwXstatus.WhichFw = (FwType)file.target;
                Dfu_message.GetFwXstatus.Type = TransferType.Target;
                // The request is written once here and again on the first retry pass, so each poll
                // sends it at least twice; up to 5 tries with 5 s waits and no pause.
                Write_packet(build_message_packet(Dfu_message.ToByteArray()));

                bool result = false;
                for (int i = 0; i < 5; i++)
                {
                    Write_packet(build_message_packet(Dfu_message.ToByteArray()));
                    if (incoming_packet_auto_reset_event.WaitOne(5000))
                    {
                        // Only a FwXstatus reply updates the offset; other reply types use up a
                        // try.
                        if (response_data.ElementAt(0).Key == DfuMessage.MessageTypeOneofCase.FwXstatus)
                        {
                            uploaded = (int)response_data.ElementAt(0).Value.FwXstatus.Offset;
                            result = true;
                            break;
                        }
                    }
                }
                if (!result) return ResultType.No_response;
                if (uploaded < file.size) Thread.Sleep(700);
            }

            if (uploaded >= file.size)
            {
                // The CRC comes from the last progress reply, which covers the whole image once
                // its offset reaches the file size.
                if (response_data.ElementAt(0).Value.FwXstatus.CrcAtOffset == file.crc)
                {
                    return ResultType.Success;
                }
                else return ResultType.Crc_validation_error;
            }
            else return ResultType.Crc_validation_error;
        }

        /// <summary>
        /// Frame layout: start byte 170, 2 length bytes, 3 id bytes, the payload, and 1 checksum
        /// byte, the low byte of the encoded value over the payload. A 10-byte payload gives a
        /// 17-byte frame, which is what the reader's length == lengthtmp + 7 check expects.
        /// </summary>
        public static byte[] build_message_packet(byte[] packet_data)
        {

            int crc = RkSoftwareProgrammerCrc.Encode(50,
                packet_data.ToList());

            // The payload length is cast to short, so it must stay within short range; the reader
            // also limits incoming payloads to 498 bytes.
            byte[] length = GlobalFunctions.Convert_short_value_to_byte_array((short)packet_data.Count());
            byte[] message_id = Get_id(3);
            List<byte> data_to_send = new List<byte>();
            data_to_send.Add(170); //set pc tx
            data_to_send.Add(length[0]); //lenght
            data_to_send.Add(length[1]);
            data_to_send.Add(message_id[0]);
            data_to_send.Add(message_id[1]);
            data_to_send.Add(message_id[2]);
            foreach (var data_ in packet_data.ToList())
            {
                data_to_send.Add(data_);
            }

            data_to_send.Add((byte)crc);
            return data_to_send.ToArray();
        }

        /// <summary>
        /// Writes the constant 50 big-endian into the first boot_loader_id bytes. For 3 the shifts
        /// are 16, 8 and 0, giving {0, 0, 50}; the reader checks the last byte for 50. Values above
        /// 3 would overrun the array.
        /// </summary>
        public static byte[] Get_id(int boot_loader_id)
        {
            byte[] id = new byte[3];
            int shift = 0;
            for (int i = 0; i < boot_loader_id; ++i)
            {
                shift = 8 * (boot_loader_id - 1 - i);
                id[i] = (byte)((50 >> shift) & 0xFF);
            }

            return id;
        }

        /// <summary>
        /// One line per entry, each begun by a newline, so the text starts with a line break and an
        /// empty dictionary gives an empty string. Results without a case below add only the target
        /// label.
        /// </summary>
        public string Prepare_user_result_info(Dictionary<PackerFile.PackerTargetType, ResultType> result_from_rk_software_programmer)
        {
            string info = string.Empty;

            foreach (var result in result_from_rk_software_programmer)
            {
                info += Environment.NewLine;
                switch (result.Key)
                {
                    case PackerFile.PackerTargetType.Controller:
                        info += "Controller : ";
                        break;
                    case PackerFile.PackerTargetType.Monitor:
                        info += "Monitor : ";
                        break;
                    case PackerFile.PackerTargetType.UI_loader:
                        info += "Ui loader : ";
                        break;
                    case PackerFile.PackerTargetType.UI_app:
                        info += "UI app : ";
                        break;
                }

                switch (result.Value)
                {
                    case ResultType.Success:
                        info += "Software update succeeded";
                        break;
                    case ResultType.No_response:
                        info += "Unable to communicate with the robot";
                        break;
                    case ResultType.Download_to_target_failed:
                        info += "Software update failed (unexpected error)";
                        break;
                    case ResultType.AllreadyUpdated:
                        info += "The robot version is up-to-date";
                        break;
                    case ResultType.Crc_validation_error:
                        info += "Software update failed (CRC error)";
                        break;
                    case ResultType.File_is_missing:
                        info += "File is missing";
                        break;
                     
                    case ResultType.Low_battery:
                        info += "Battery capacity is low (below 18V)";
                        break;
                }
            }

            return info;
        }

        /// <summary>
        /// Setting the flag before waking the reader lets it drain any remaining bytes and then
        /// leave its loop.
        /// </summary>
        public void Dispose()
        {
            Ending_flag = true;
            Incoming_auto_reset_event.Set();
        }
    }
}
