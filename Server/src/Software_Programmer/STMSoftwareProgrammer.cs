/*
 * Drives the STM32 system-memory bootloader over a serial or BLE link to erase flash, write a
 * firmware image, optionally read each block back to verify it, and jump to the new code. Each
 * command method sets current_command and RequestedPacketSize, sends bytes with Write_packet and
 * then blocks on the static incoming_packet_auto_reset_event. A background thread, started by the
 * constructor, drains the device's cyclic receive buffer and cuts it into packets of
 * RequestedPacketSize bytes. It hands each packet to Analyze_incoming_communication_packet, which
 * sets that event when the reply fits the current command. Programm runs the whole sequence, and
 * EndProgramming restores the link and stops the thread.
 */
using System;
using System.Linq;

namespace Server.Software_Programmer
{
    public class STMSoftwareProgrammer
    {
        /// <summary>
        /// Command codes of the STM32 bootloader protocol. Each command goes out as its code
        /// followed by the code XOR 0xFF, which is what ComputeChecksum returns for one byte. INIT
        /// is the single 0x7F byte that opens a session.
        /// </summary>
        public enum STCmds
        {
           INIT = 0x7F,
           GET = 0x00,
           GET_PROT = 0x01,
           GET_ID = 0x02,
           READ = 0x11,
           GO = 0x21,
           WRITE = 0x31,
           ERASE = 0x43,
           EXT_ERASE = 0x44,
           WR_PROTECT = 0x63,
           WR_UNPROTECT = 0x73,
           RD_PROTECT = 0x82,
           RD_UNPROTECT = 0x92
        }

        /// <summary>
        /// Outcome codes. Programm returns only Success and the five failure codes of its own
        /// stages, and no member has the value 6.
        /// </summary>
        public enum STMoftwareProgrammerResultType
        {
            Success = 0,
            Allready_updated = 1,
            No_response = 2,
            Crc_validation_error = 3,
            Download_to_target_failed = 4,
            Firmwarm_update_required=5,
            File_is_missing=7,
            Parsing_error=8,
            No_response_from_bootloader_to_start_dfu=9,
            Erase_memory_failed=10,
            Get_bootloader_commands_failed=11,
            Jump_to_application_failed=12,
            Read_unprotect_failed = 13
        }


        /// <summary>
        /// Reply bytes of the bootloader. For the single-byte stages only ACK sets the event; any
        /// other byte leaves the waiting call to time out.
        /// </summary>
        public enum STResps
        {
            ACK = 0x79,
            NACK = 0x1F
        }

        /// <summary>
        /// Loop flag of the handler thread. It is set true only by EndProgramming and is never
        /// cleared, so an instance stops receiving for good after that.
        /// </summary>
        private bool Need_to_stop;

        /// <summary>
        /// Optional progress callback that gets the stage text and a percent from 0 to 100; when it
        /// is null, no progress is reported.
        /// </summary>
        private System.Action<string, double> ProcessUpdate;
        /// <summary>
        /// Static, and replaced by every constructor call.
        /// </summary>
        private static System.Threading.Thread incoming_communication_buffer_handler_thread;
        /// <summary>
        /// Static and recreated by every constructor, so all instances signal and wait on the event
        /// of the one built last. The analyzer sets it when a reply fits, and Write_packet resets
        /// it before each send.
        /// </summary>
        public static System.Threading.AutoResetEvent incoming_packet_auto_reset_event;
        /// <summary>
        /// The device's byte-arrival event. It is the same object the constructor stored on the
        /// device, and the handler thread waits on it.
        /// </summary>
        private System.Threading.AutoResetEvent Incoming_auto_reset_event;

        /// <summary>
        /// Start of main flash on STM32 parts. Programm writes the image here and sends GO to this
        /// address.
        /// </summary>
        public const int START_ROM_PROGRAMMING_ADDRESS = 0x08000000;
        /// <summary>
        /// Command codes from the GET reply. It stays null until Get_commands gets a valid reply,
        /// and Write_to_memory and Read_all_memory need it set.
        /// </summary>
        private System.Collections.Generic.List<STCmds> Commands;
        /// <summary>
        /// Bytes received toward the next packet. Once it holds RequestedPacketSize bytes, it is
        /// handed on and replaced.
        /// </summary>
        private System.Collections.Generic.List<byte> analyze_packet;

        /// <summary>
        /// Tells the handler thread how to read replies, so each command method sets it before its
        /// first send.
        /// </summary>
        private STCmds current_command;
        public string Version;
        public ushort ProductID;

        /// <summary>
        /// Result flag of the retry loops. It is static, so every instance shares it.
        /// </summary>
        public static bool ack;
        /// <summary>
        /// Data bytes of a READ reply, gathered across packets until a full block has arrived.
        /// </summary>
        public System.Collections.Generic.List<byte> compare_packets;
        /// <summary>
        /// Expected bytes of the block being verified. A READ reply must equal them unless
        /// Read_to_buffer is set.
        /// </summary>
        public System.Collections.Generic.List<byte> Read_memory_list;
        /// <summary>
        /// True for plain reads made by Read_all_memory, and false for the verify reads made by
        /// Write.
        /// </summary>
        private bool Read_to_buffer;
        /// <summary>
        /// Finished READ data passed from the handler thread to Read_memory. It is cleared before
        /// each read, so null means no data arrived.
        /// </summary>
        private byte[] Read_reply;
        /// <summary>
        /// Bootloader READ and WRITE carry at most 256 bytes, because the length byte holds the
        /// count minus one.
        /// </summary>
        public const int BLE_PACKET_SIZE = 256;
        /// <summary>
        /// Block size that Programm uses on BLE when verifying.
        /// </summary>
        public const int RT_PACKET_SIZE = 16;
        public const int UART_PACKET_SIZE = 256;

        /// <summary>
        /// Number of bytes the handler thread gathers before it analyzes a packet: 1 for ACK
        /// stages, 15 for GET, and the block size plus one for READ data.
        /// </summary>
        public int RequestedPacketSize;

        /// <summary>
        /// Last percent that Read_all_memory or Write_to_memory computed.
        /// </summary>
        private double progress;

        /// <summary>
        /// Largest block per READ or WRITE. It is 256 unless Programm lowers it to 16. It is also
        /// the byte count that completes a READ reply whose first byte is not ACK.
        /// </summary>
        private int Packet_size;
        public CommunicationType Communication_device;

        /// <summary>
        /// Swaps only the device. The byte event, the packet size and the running thread set up by
        /// the constructor stay as they were.
        /// </summary>
        public void Set_Communication_Type(ref CommunicationType communication_device)
        {
            Communication_device = communication_device;
        }


        /// <summary>
        /// Two-byte special codes of the extended erase command: mass erase, erase of bank 1, or
        /// erase of bank 2.
        /// </summary>
        public enum STExtendedEraseMode
        {
            GLOBAL = 0xFFFF,
            BANK1 = 0xFFFE,
            BANK2 = 0xFFFD
        }

        /// <summary>
        /// One-byte mass-erase code of the older ERASE command. Erase_cpu turns it into the
        /// extended code 0xFFFF.
        /// </summary>
        public enum STEraseMode
        {
            GLOBAL = 0xFF
        }

        public STMSoftwareProgrammer(ref CommunicationType communication_device, Action<string, double> processUpdate = null)
        {
            // The thread starts before the fields below are set. The null checks in the handler
            // keep it idle until the device and the event are assigned.
            incoming_communication_buffer_handler_thread = new System.Threading.Thread(Incoming_communication_handler);
            incoming_communication_buffer_handler_thread.Start();

            incoming_packet_auto_reset_event = new System.Threading.AutoResetEvent(false);
            // A new byte event is placed on the device and the same object is kept here, so a
            // signal from the device side wakes the handler thread.
            communication_device.Incoming_byte_software_programmer_auto_reset_event = new System.Threading.AutoResetEvent(false);
            Incoming_auto_reset_event = communication_device.Incoming_byte_software_programmer_auto_reset_event;
            analyze_packet = new System.Collections.Generic.List<byte>();
            compare_packets = new System.Collections.Generic.List<byte>();
            Communication_device = communication_device;
            Read_memory_list = new System.Collections.Generic.List<byte>();
            Need_to_stop = false;
            ProcessUpdate = processUpdate;
            // Both branches give 256, so the block size starts at 256 whatever the device type.
            Packet_size = Communication_device is BLE ? BLE_PACKET_SIZE : BLE_PACKET_SIZE;
        }

        /// <summary>
        /// For BLE it ends the programming mode, waits 1 s and reconnects to portName; the result
        /// of the finish call is what is returned. For a ComPort it sets even parity, drops RTS,
        /// applies baudrate and closes the port, then gives true unless one of those calls throws.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> EndProgramming(string portName, int baudrate)
        {
            var isok = false;
            try
            {
                if (Communication_device is BLE)
                {
                    isok = await (Communication_device as BLE).Finish_rt_rx_programming();
                    await System.Threading.Tasks.Task.Delay(1000);
                    if (Communication_device is BLE) (Communication_device as BLE).Connect(portName);
                }
                else if (Communication_device is ComPort)
                {
                    (Communication_device as ComPort).Parity_configuration_to_even(true);
                    (Communication_device as ComPort).Rts_enable(false);
                    (Communication_device as ComPort).Update_port_baudrate(baudrate);
                    (Communication_device as ComPort).Close();
                    isok = true;
                }
                // Reached only if the device calls above did not throw.
                Need_to_stop = true;
                // Setting the event wakes the handler from its 1 s wait, so it sees Need_to_stop
                // at once.
                Incoming_auto_reset_event.Set();
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Failed to exit boot mode", ex);
                isok = false;
            }
            return isok;
        }

        /// <summary>
        /// The third argument is a byte count, as the default path shows by passing arr.Length.
        /// start and offset must be given together; if only start is given, offset.Value throws
        /// InvalidOperationException.
        /// </summary>
        public bool Write_packet(System.Byte[] arr, int? start = null, int? offset = null)
        {
            // Reset before sending, so a signal left over from an earlier reply cannot pass as the
            // answer to this one.
            incoming_packet_auto_reset_event.Reset();
            if (!start.HasValue && !offset.HasValue)
                return Communication_device.Write(arr, 0, arr.Length);
            return Communication_device.Write(arr, start.Value, offset.Value);
        }

        /// <summary>
        /// Runs on the background thread until Need_to_stop is set. It waits up to 1 s for new
        /// bytes, then copies every byte between its own read index and the device's write index.
        /// </summary>
        public void Incoming_communication_handler()
        {
            byte data = 0;
            int index_read = 0;
            while (!Need_to_stop)
            {
                if (Communication_device != null && Incoming_auto_reset_event != null)
                {
                    // The 1 s timeout lets the loop recheck Need_to_stop and pick up bytes whose
                    // signal was missed.
                    Incoming_auto_reset_event.WaitOne(1000);
                    while (Communication_device.Receive_buffer_cyclic_index != index_read)
                    {
                        data = Communication_device.Incomming_buffer[index_read];
                        // Wraps after 1023 back to 0, the buffer size this loop assumes for
                        // Incomming_buffer.
                        index_read = (index_read + 1) % 1024;

                        analyze_packet.Add(data);
                        // Packets are cut by count alone. With RequestedPacketSize 1 each byte is
                        // analyzed on its own; a shorter run waits for more bytes, even across
                        // commands.
                        if (analyze_packet.Count() == RequestedPacketSize)
                        {
                            Analyze_incoming_communication_packet(analyze_packet.ToArray());
                            Communication_device.Incoming_byte_auto_reset_event.Reset();
                            // A new list starts the next packet; the analyzer works on its own
                            // array copy.
                            analyze_packet = new System.Collections.Generic.List<byte>();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the handler thread and reads each packet according to current_command. It sets
        /// incoming_packet_auto_reset_event only when a reply completes; in every other case
        /// nothing is set, so the waiting call times out.
        /// </summary>
        public void Analyze_incoming_communication_packet(System.Byte[] data)
        {

            switch (current_command)
            {
                case STCmds.GO:
                case STCmds.WRITE:
                case STCmds.ERASE:
                case STCmds.EXT_ERASE:
                case STCmds.INIT:
                    // Single-byte stages. Only an ACK releases the waiting call; a NACK or any
                    // other byte leads to its timeout and retry.
                    if (data[0] == (byte)STResps.ACK)
                    {
                        incoming_packet_auto_reset_event.Set();
                    }
                    break;
                case STCmds.GET:
                    if (data[0] != (byte)STResps.ACK)
                    {
                        return;
                    }

                    // A 15-byte GET reply passes only when its second byte is 11, which gives len
                    // 13.
                    int len = data[1] + 2;

                    if (len != 13 /* includes N and two ACKs*/)
                    {
                        return;
                    }

                    Version = (data[0] >> 4) + "." + (data[0] & 0xF);
                    Commands = new System.Collections.Generic.List<STCmds>();
                    // Bytes 1 through len-2, that is 11 bytes, are stored as command codes.
                    for (int i = 1; i < len - 1; i++)
                        Commands.Add((STCmds)data[i]);

                    incoming_packet_auto_reset_event.Set();
                    break;
                case STCmds.GET_PROT:
                    // not using because it does not have erase command and therefore it is currently irrelevant
                    break;
                case STCmds.GET_ID:
                    // not using
                    break;
                case STCmds.READ:
                    // A packet that starts with ACK. A lone ACK answers the command or address
                    // stage; a longer packet carries data after the ACK.
                    if (data[0] == (byte)STResps.ACK)
                    {
                        if (data.Count() > 1)
                        {
                            for (int i = 1; i < data.Count(); i++)
                            {
                                compare_packets.Add(data[i]);
                            }

                            // For a 16-byte block, RequestedPacketSize is 17, so 16 data bytes
                            // complete the block.
                            if (compare_packets.Count == RequestedPacketSize - 1)
                            {
                                // A verify read must equal Read_memory_list. On a mismatch nothing
                                // is signalled, so Read_memory times out and Write fails.
                                if (Read_to_buffer || compare_packets.SequenceEqual(Read_memory_list))
                                {
                                    Read_reply = compare_packets.ToArray();
                                    compare_packets = new System.Collections.Generic.List<byte>();
                                    incoming_packet_auto_reset_event.Set();
                                }
                            }
                        }
                        else
                            incoming_packet_auto_reset_event.Set();
                    }
                    else if (data.Count() > 1)
                    {
                        // A multi-byte packet that does not start with ACK is taken as all data,
                        // and it completes at Packet_size bytes.
                        for (int i = 0; i < data.Count(); i++)
                        {
                            compare_packets.Add(data[i]);
                        }

                        if (compare_packets.Count == Packet_size)
                        {
                            if (Read_to_buffer || compare_packets.SequenceEqual(Read_memory_list))
                            {
                                Read_reply = compare_packets.ToArray();
                                compare_packets = new System.Collections.Generic.List<byte>();
                                incoming_packet_auto_reset_event.Set();
                            }
                        }
                    }

                    // Bytes gathered beyond one block are dropped, so leftovers from an unmatched
                    // reply start over.
                    if (compare_packets.Count() > Packet_size)
                        compare_packets = new System.Collections.Generic.List<byte>();

                    break;

                case STCmds.WR_PROTECT:
                    //Unnecessary
                    break;
                case STCmds.WR_UNPROTECT:
                    break;
                case STCmds.RD_PROTECT:
                    break;
                case STCmds.RD_UNPROTECT:
                    break;
            }
        }

        /// <summary>
        /// Runs start, GET, mass erase, the write from START_ROM_PROGRAMMING_ADDRESS and, except
        /// over BLE, GO. It stops at the first stage that fails and returns that stage's code.
        /// </summary>
        public STMoftwareProgrammerResultType Programm(byte[] file_data, bool verify = false)
        {

            // Verifying over BLE uses 16-byte blocks. The change stays on the instance for later
            // calls.
            if (verify && Communication_device is BLE)
                Packet_size = RT_PACKET_SIZE;

            if (!Start_dfu())
            {
                return STMoftwareProgrammerResultType.No_response_from_bootloader_to_start_dfu;
            }
            else if (!Get_commands())
            {
                return STMoftwareProgrammerResultType.Get_bootloader_commands_failed;
            }

            // Delete all the memory to satisfy the firmware write area
            System.Threading.Thread.Sleep(200);
            if (!Erase_memory())
            {
                return STMoftwareProgrammerResultType.Erase_memory_failed;
            }

            // Download firmware
            if (!Write_to_memory((uint)START_ROM_PROGRAMMING_ADDRESS, file_data, 0, file_data.Length, verify))
            {
                return STMoftwareProgrammerResultType.Download_to_target_failed;
            }


            // No GO is sent over BLE.
            if (!(Communication_device is BLE))
            {
                if (!Jump_to_application((uint)START_ROM_PROGRAMMING_ADDRESS))
                {
                    return STMoftwareProgrammerResultType.Jump_to_application_failed;
                }
            }

            return STMoftwareProgrammerResultType.Success;
        }

        /// <summary>
        /// Sends command to start the dfu
        /// </summary>
        /// <returns>Returns true if successful</returns>
        public bool Start_dfu()
        {
            // Sends 0x7F up to 15 times, waiting at most 500 ms each time, so it gives up after
            // about 7.5 s with no ACK. The bootloader uses this byte to detect the baud rate.
            current_command = STCmds.INIT;
            RequestedPacketSize = 1;
            byte[] packet = new byte[1];
            packet[0] = 0x7f;
            ack = false;
            for (int i = 0; i < 15; i++)
            {
                Write_packet(packet);
                if (incoming_packet_auto_reset_event.WaitOne(500))
                {
                    ack = true;
                    break;
                }
            }
            if (!ack)
                return false;

            return true;
        }

        /// <summary>
        /// Sends command to get the bootloader commands
        /// </summary>
        /// <returns>Returns true if successful</returns>
        public bool Get_commands()
        {
            // The reply is gathered as one 15-byte packet for the GET check in the analyzer. Any
            // other shape never signals, and the call fails after 8 s.
            RequestedPacketSize = 15;

            current_command = STCmds.GET;
            byte[] packet = new byte[2];
            packet[0] = 0x00;
            // 0xFF ^ 0x00 = 0xFF, the complement of the code.
            packet[1] = ComputeChecksum(packet, 0, 1);

            Write_packet(packet);
            if (incoming_packet_auto_reset_event.WaitOne(8000))
            {
            }
            else return false;

            return true;
        }

        /// <summary>
        /// Sends command to remove readout protect memory. After removing the readout protected the memory will be deleted and THE DEVICE WILL BE RESET
        /// </summary>
        /// <returns>Returns true if successful</returns>
        private bool Read_unprotect()
        {
            // Sends 0x92 and then 0x6D (0x92 XOR 0xFF), up to three times, waiting up to 15 s each
            // time.
            current_command = STCmds.RD_UNPROTECT;
            RequestedPacketSize = 1;
            byte[] packet = new byte[2];

            packet[0] = 0x92;
            packet[1] = ComputeChecksum(packet.ToArray(), 0, 1);

            try
            {
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet, 0, 2);
                    if (incoming_packet_auto_reset_event.WaitOne(15000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends command to remove write protect memory. After removing the write protected the device will be reset
        /// </summary>
        /// <returns>Returns true if successful</returns>
        private bool Write_unprotect()
        {
            // Sends 0x73 and then 0x8C, up to three times, waiting up to 15 s each time.
            current_command = STCmds.WR_UNPROTECT;
            RequestedPacketSize = 1;
            byte[] packet = new byte[2];
            packet[0] = 0x73;
            packet[1] = ComputeChecksum(packet.ToArray(), 0, 1);

            try
            {
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet, 0, 2);
                    if (incoming_packet_auto_reset_event.WaitOne(15000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Erase all the memory to satisfy the firmware write area
        /// </summary>
        /// <returns>Returns true if successful</returns>
        private bool Erase_memory()
        {
            try
            {
                // The packet holds two stages: 0x44 with its checksum 0xBB, then the mass-erase
                // code FF FF with its checksum 0x00 (0xFF XOR 0xFF).
                current_command = STCmds.EXT_ERASE;
                RequestedPacketSize = 1;

                System.Collections.Generic.List<byte> packet = new System.Collections.Generic.List<byte>();
                packet.Add(0x44);
                packet.Add(ComputeChecksum(packet.ToArray(), 0, 1));
                packet.Add(0xff);
                packet.Add(0xff);
                packet.Add(0x00);
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    // First stage, the two command bytes: up to three tries of 8 s each.
                    Write_packet(packet.ToArray(), 0, 2);
                    if (incoming_packet_auto_reset_event.WaitOne(8000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    // Second stage, bytes 2 to 4: up to three tries of 15 s each.
                    Write_packet(packet.ToArray(), 2, 3);
                    if (incoming_packet_auto_reset_event.WaitOne(15000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Sends command to jump to the firmware (exit bootloader)
        /// </summary>
        /// <param name="address">Starting address of firmware</param>
        /// <returns>Returns true if successful</returns>
        private bool Jump_to_application(uint address)
        {
            // GO is sent in two stages: first 0x21 0xDE, then the four address bytes, high byte
            // first, followed by their XOR.
            current_command = STCmds.GO;
            RequestedPacketSize = 1;
            System.Collections.Generic.List<byte> packet = new System.Collections.Generic.List<byte>();
            packet.Add(0x21);
            packet.Add(ComputeChecksum(packet.ToArray(), 0, 1));
            packet.Add((byte)((address >> 24) & 0xFF));
            packet.Add((byte)((address >> 16) & 0xFF));
            packet.Add((byte)((address >> 8) & 0xFF));
            packet.Add((byte)((address & 0xFF)));
            // For 0x08000000 the bytes are 08 00 00 00. ComputeChecksum gives 0xFF ^ 0x08 = 0xF7,
            // and ~ turns that into 0x08, the plain XOR.
            packet.Add((byte)(~(ComputeChecksum(packet.ToArray(), 2, 4))));

            try
            {
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet.ToArray(), 0, 2);
                    if (incoming_packet_auto_reset_event.WaitOne(15000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet.ToArray(), 2, 5);
                    if (incoming_packet_auto_reset_event.WaitOne(15000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the whole extended-erase packet in one write and waits for one ACK. For GLOBAL the
        /// packet is 44 BB FF FF 00.
        /// </summary>
        public bool Erase_cpu(STEraseMode mode)
        {
            current_command = STCmds.EXT_ERASE;
            RequestedPacketSize = 1;
            byte[] packet = new byte[5];
            byte[] recv = new byte[1];
            packet[0] = (byte)STCmds.EXT_ERASE;
            packet[1] = this.ComputeChecksum(packet, 0, 1);
            // Mode is sent as two bytes, high byte first. GLOBAL is sent as the extended code 0xFFFF.
            ushort code = mode == STEraseMode.GLOBAL ? (ushort)STExtendedEraseMode.GLOBAL : (ushort)mode;
            packet[2] = (byte)(code >> 8);
            packet[3] = (byte)code;
            // packet[4] is still 0 when it is included here, so the result is the plain XOR of the
            // two code bytes: FF ^ FF gives 0x00.
            packet[4] = (byte)(~ComputeChecksum(packet, 2, 3));

            try
            {
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet);
                    if (incoming_packet_auto_reset_event.WaitOne(15000))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Erases one page. The count field 00 00 means one page, and the page number follows, high
        /// byte first; only its low 16 bits are sent.
        /// </summary>
        public bool Erase_page(uint page_number)
        {
            current_command = STCmds.EXT_ERASE;
            RequestedPacketSize = 1;
            byte[] packet = new byte[7];

            packet[0] = (byte)STCmds.EXT_ERASE;
            packet[1] = this.ComputeChecksum(packet, 0, 1);
            packet[2] = 0x00;
            packet[3] = 0x00;
            packet[4] = (byte)(page_number >> 8);
            packet[5] = (byte)((ushort)page_number);
            // packet[6] is still 0 here. For page 5, the bytes 00 00 00 05 give 0xFF ^ 0x05 =
            // 0xFA, and ~ makes it 0x05.
            packet[6] = (byte)~ComputeChecksum(packet, 2, 5);

            try
            {
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet, 0, 2);
                    if (incoming_packet_auto_reset_event.WaitOne(8000))
                    {
                        ack = true;
                        break;
                    }

                    // A 300 ms pause follows each try that gets no answer.
                    System.Threading.Thread.Sleep(300);
                }
                if (!ack)
                    return false;
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    Write_packet(packet, 2, 5);
                    if (incoming_packet_auto_reset_event.WaitOne(8000))
                    {
                        ack = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(300);
                }
                if (!ack)
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Reads size bytes from address into buf at offset, in blocks of up to Packet_size, trying
        /// each block up to three times. For example, size 600 with 256-byte blocks reads 256, 256
        /// and 88 bytes and reports 42.67, 85.33 and 100 percent.
        /// </summary>
        public bool Read_all_memory(uint address, System.Byte[] buf, int offset, int size)
        {
            int progress_sum = 0;
            int progress_devider = size;

            // Needs Commands to have been filled by Get_commands first.
            if (!Commands.Contains(STCmds.READ)) return false;
            // Lets the analyzer accept any data. The flag stays true until Write sets it false.
            Read_to_buffer = true;

            while (size > 0)
            {
                int len = Math.Min(size, Packet_size);
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    if (Read_memory(address, buf, offset, len))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;

                size -= len;
                offset += len;
                address += (uint)len;

                progress_sum += len;
                progress = ((double)(progress_sum * 100) / progress_devider);

                if (ProcessUpdate != null)
                    ProcessUpdate("Programming STM Boot Loader", progress);
            }

            return true;
        }

        /// <summary>
        /// Write data to flash memory
        /// </summary>
        /// <param name="address">Starting address</param>
        /// <param name="buf">Byte buffer that contains the data to write the flash memory. The array size will be determined by the size parameter</param>
        /// <param name="offset">The zero-based byte offset in buf at which to begin reading the data</param>
        /// <param name="size">Length of the data to write</param>
        /// <returns>Returns true if successful</returns>
        public bool Write_to_memory(uint address, byte[] buf, int offset, int size, bool verify)
        {
            int progress_sum = 0;

            int progress_devider = size;

            // Needs Commands to have been filled by Get_commands first.
            if (!Commands.Contains(STCmds.WRITE)) return false;

            while (size > 0)
            {
                // Each block is written by Write, up to three times, and a block that fails three
                // times ends the whole write with false. For example, 1000 bytes with 256-byte
                // blocks go to 0x08000000, 0x08000100, 0x08000200 and 0x08000300, and the last
                // block is 232 bytes.
                int len = Math.Min(size, Packet_size);
                ack = false;
                for (int i = 0; i < 3; i++)
                {
                    if (Write(address, buf, offset, len, verify))
                    {
                        ack = true;
                        break;
                    }
                }
                if (!ack)
                    return false;


                size -= len;
                offset += len;
                address += (uint)len;

                progress_sum += len;
                progress = ((double)(progress_sum * 100) / progress_devider);

                if (ProcessUpdate != null)
                    ProcessUpdate("Programming STM Boot Loader", progress);
            }

            return true;
        }

        /// <summary>
        /// Writes one block of at most 256 bytes in three stages, each needing an ACK within 4 s:
        /// the command 0x31 0xCE, the address with its XOR, then the length byte, the data and the
        /// checksum. With verify, it reads the block back and succeeds only if the bytes match.
        /// </summary>
        private bool Write(uint address, byte[] data, int offset, int length, bool verify)
        {
            current_command = STCmds.WRITE;
            RequestedPacketSize = 1;
            System.Collections.Generic.List<byte> packet = new System.Collections.Generic.List<byte>();
            packet.Add(0x31);
            packet.Add(ComputeChecksum(packet.ToArray(), 0, 1));
            packet.Add((byte)((address >> 24) & 0xFF));
            packet.Add((byte)((address >> 16) & 0xFF));
            packet.Add((byte)((address >> 8) & 0xFF));
            packet.Add((byte)((address & 0xFF)));
            packet.Add((byte)(~(ComputeChecksum(packet.ToArray(), 2, 4))));

            // The count is sent minus one, so a 256-byte block sends 0xFF.
            packet.Add((byte)(length - 1));

            // This reduces to the plain XOR of the length byte and every data byte, because ~(0xFF
            // ^ x ^ N) = x ^ N.
            packet.Add((byte)(~(ComputeChecksum(data, offset, length) ^ packet[7])));

            try
            {
                Write_packet(packet.ToArray(), 0, 2);
                if (incoming_packet_auto_reset_event.WaitOne(4000))
                {
                }
                else return false;
            }
            catch
            {
                return false;
            }

            try
            {
                Write_packet(packet.ToArray(), 2, 5);
                if (incoming_packet_auto_reset_event.WaitOne(4000))
                {
                }
                else return false;
            }
            catch
            {
                return false;
            }

            try
            {
                // The last stage goes out as three writes, and one ACK answers the length byte,
                // the data and the checksum together.
                Write_packet(packet.ToArray(), 7, 1);
                Write_packet(data, offset, length);
                Write_packet(packet.ToArray(), 8, 1);

                if (incoming_packet_auto_reset_event.WaitOne(4000))
                {
                }
                else return false;

                if (verify)
                {
                    // Verify read: the analyzer signals only after it sees exactly these bytes.
                    Read_to_buffer = false;
                    Read_memory_list = new System.Collections.Generic.List<byte>();
                    Read_memory_list.AddRange(SubArray(data, offset, length).ToArray());
                    // The read-back is copied onto the source bytes, which it equals whenever this
                    // succeeds.
                    if (Read_memory(address, data, offset, length))
                    {
                    }
                    else return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private bool Read_memory(uint address, byte[] buf, int offset, int size)
        {

            // READ is sent in three stages: 0x11 0xEE, the address with its XOR, then the count
            // minus one and its complement.
            current_command = STCmds.READ;
            System.Collections.Generic.List<byte> packet = new System.Collections.Generic.List<byte>();
            packet.Add(0x11);
            packet.Add(ComputeChecksum(packet.ToArray(), 0, 1));
            packet.Add((byte)((address >> 24) & 0xFF));
            packet.Add((byte)((address >> 16) & 0xFF));
            packet.Add((byte)((address >> 8) & 0xFF));
            packet.Add((byte)((address) & 0xFF));
            packet.Add((byte)~(ComputeChecksum(packet.ToArray(), 2, 4)));

            packet.Add((byte)(size - 1));
            // For a 16-byte read the last stage is 0F F0.
            packet.Add(ComputeChecksum(packet.ToArray(), 7, 1));

            try
            {
                // The command and address stages each expect a lone ACK.
                RequestedPacketSize = 1;
                Write_packet(packet.ToArray(), 0, 2);
                if (incoming_packet_auto_reset_event.WaitOne(15000))
                {
                }
                else return false;
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Write_packet(packet.ToArray(), 2, 5);
                if (incoming_packet_auto_reset_event.WaitOne(15000))
                {
                }
                else return false;
            }
            catch (Exception)
            {
                return false;
            }


            try
            {
                // The final reply is framed as one packet: the ACK plus size data bytes, so 17
                // bytes for 16.
                RequestedPacketSize = size + 1;
                Read_reply = null;

                Write_packet(packet.ToArray(), 7, 2);

                if (incoming_packet_auto_reset_event.WaitOne(10000))
                {
                    // If the event was set without data in Read_reply, nothing is copied and true
                    // is still returned.
                    if (Read_reply != null)
                        Array.Copy(Read_reply, 0, buf, offset, Math.Min(size, Read_reply.Length));
                }
                else return false;
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// XOR of the bytes seeded with 0xFF, which is the complement of their plain XOR. One byte
        /// b gives ~b (for example 0x31 gives 0xCE), and a count of 0 gives 0xFF. Callers that need
        /// the plain XOR apply ~ to the result.
        /// </summary>
        private byte ComputeChecksum(byte[] data, int offset, int count)
        {
            byte checksum = 0xFF;
            for (int i = offset; i < (offset + count); i++)
                checksum ^= data[i];

            return checksum;
        }

        /// <summary>
        /// Only six result types have text. Every other value, including the erase and jump
        /// failures that Programm returns, gives an empty string.
        /// </summary>
        public string Prepare_user_result_info(STMoftwareProgrammerResultType sTMoftwareProgrammerResultType)
        {
            //The result will be sent to the display screen
            string result = string.Empty;

            switch (sTMoftwareProgrammerResultType)
            {
                case STMoftwareProgrammerResultType.Success:
                    result += "Software update succeeded";
                    break;
                case STMoftwareProgrammerResultType.No_response:
                    result += "Unable to communicate with the robot";
                    break;
                case STMoftwareProgrammerResultType.Download_to_target_failed:
                    result += "Software update failed (unexpected error)";
                    break;
                case STMoftwareProgrammerResultType.Allready_updated:
                    result += "The robot version is up-to-date";
                    break;
                case STMoftwareProgrammerResultType.Crc_validation_error:
                    result += "Software update failed (CRC error)";
                    break;
                case STMoftwareProgrammerResultType.File_is_missing:
                    result += "File is missing";
                    break;
            }


            return result;
        }

        /// <summary>
        /// Copies length bytes starting at index into a new array. Array.Copy throws if the range
        /// runs past the end of data.
        /// </summary>
        public byte[] SubArray(byte[] data, int index, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}
