/*
 * Runs the device set-up screen against a fake Modbus TCP cobot on loopback port 502. The view
 * model first fails to connect at an address where nothing listens, then connects and keeps the
 * device, and the Manager adds that device and runs a cobot program. A CobotTranslator is also fed
 * coil readings directly. The finally block clears the cobot from Manager and DataStore so later
 * tests start without it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Infra;
using Infra.Testing;
using RoboTests.ViewModels;
using Server;
using Server.Communication_Types;
using Xunit;

namespace RoboTests.Tests
{
    public class DeviceConnectionTests
    {
        [Fact]
        public void The_set_up_screen_keeps_the_connected_cobot_and_at_the_next_start_its_first_program_starts()
        {
            ProgramSettings.RunInProgram(ConnectCobot);
        }

        static void ConnectCobot()
        {
            BootStrapTests.StartProgram();
            var cobot = new TestDevice { TestDeviceID = 70, DeviceType = DeviceType.Cobot, DeviceName = "Cobot" };
            DataStore.TestDeviceList.Add(cobot);
            var setUp = new DeviceConnectionViewModel { SelectedDevice = cobot, Port = "127.0.0.2" };
            // The fake cobot listens before any Connect; disposing it stops the listener and
            // closes every accepted client.
            using (new Cobot())
            {
                try
                {
                    // Nothing answers there: a device that does not connect is not kept.
                    setUp.Connect().Wait();
                    Assert.DoesNotContain(setUp.GetLocalDevices(), d => d.TestDeviceID == 70);
                    setUp.Port = "127.0.0.1";
                    setUp.Connect().Wait();
                    // A second connect must not add a second kept entry, which Assert.Single
                    // checks below.
                    setUp.Connect().Wait();
                    var kept = Assert.Single(setUp.GetLocalDevices(), d => d.TestDeviceID == 70);
                    Assert.Equal("127.0.0.1", kept.Port);

                    // The next start adds the kept devices as MainWindow does; the cobot's first
                    // program starts at once.
                    Manager.Add_new_device(kept.DeviceType, kept.ConnectionType, kept.RobotType, kept.Port, kept);
                    Assert.Equal(CobotOperationState.OperationFinished, Manager.CobotStartProgram("EOLHomePosition", 5000).Result);

                    // One stray idle reading while the cobot works leaves it working.
                    var translator = new CobotTranslator();
                    // Twelve readings, the eleventh with the coil clear; each coil value goes in
                    // as the first of two data bytes.
                    foreach (byte coil in new byte[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 1 })
                        translator.Analize(1, 0, 1, new byte[] { coil, 0 });
                    Assert.Equal(CobotOperationState.InProcess, translator.CobotOperationStatus);
                }
                finally
                {
                    setUp.Remove();
                    // Disables the status timer, if a cobot master exists, so it stops firing
                    // after the test.
                    if (Manager.Cobot_api?.Communication_device is CobotMaster master)
                        master.CobotOperationStatusTimer.Enabled = false;
                    // Manager is static and shared, so its cobot slot and API are cleared for
                    // later tests.
                    Manager.Devices[(int)DeviceType.Cobot] = null;
                    Manager.Cobot_api = null;
                    DataStore.TestDeviceList.Remove(cobot);
                }
            }
        }

        /// <summary>
        /// The cobot on the Modbus TCP port of 127.0.0.1: it keeps its coils, so the working coil
        /// reads back as the program start wrote it; other writes are echoed.
        /// </summary>
        sealed class Cobot : IDisposable
        {
            /// <summary>
            /// 502 is the standard Modbus TCP port; Start fails if something else already holds it.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 502);
            /// <summary>
            /// Coils shared by every connection, so a value written on one connection reads back on
            /// any other.
            /// </summary>
            readonly bool[] coils = new bool[64];
            readonly List<TcpClient> clients = new List<TcpClient>();

            public Cobot()
            {
                listener.Start();
                new Thread(Accept) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Loops until Stop makes AcceptTcpClient throw a SocketException; each client is
            /// served on its own background thread.
            /// </summary>
            void Accept()
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        lock (clients)
                            clients.Add(client);
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
            }

            /// <summary>
            /// Handles one request per loop: the 7-byte MBAP header, then a PDU whose size is the
            /// header's length field less the unit id byte. Function 1 returns the coil bits;
            /// function 5 sets a coil when its value's high byte is 0xFF. Every reply other than
            /// function 1 echoes the first five PDU bytes.
            /// </summary>
            void Serve(TcpClient client)
            {
                using (client)
                {
                    try
                    {
                        var stream = client.GetStream();
                        var header = new byte[7];
                        while (Read(stream, header))
                        {
                            var pdu = new byte[((header[4] << 8) | header[5]) - 1];
                            Read(stream, pdu);
                            int address = (pdu[1] << 8) | pdu[2], count = (pdu[3] << 8) | pdu[4];
                            var reply = pdu.Take(5).ToArray();
                            if (pdu[0] == 1)
                            {
                                // Bits pack eight coils to a byte, lowest first: a count of 10
                                // gives (10+7)/8 = 2 data bytes and a byte count of 2.
                                reply = new byte[2 + (count + 7) / 8];
                                reply[0] = 1;
                                reply[1] = (byte)(reply.Length - 2);
                                for (int i = 0; i < count; i++)
                                    if (coils[address + i])
                                        reply[2 + i / 8] |= (byte)(1 << (i % 8));
                            }
                            else if (pdu[0] == 5)
                                coils[address] = pdu[3] == 0xFF;
                            // Copies the transaction and protocol ids, sets the length to the
                            // reply plus the unit id byte with a high byte of 0, and copies the
                            // unit id.
                            var frame = header.Take(4).Concat(new[] { (byte)0, (byte)(reply.Length + 1), header[6] }).Concat(reply).ToArray();
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                    catch (IOException) { }
                    catch (ObjectDisposedException) { }
                }
            }

            /// <summary>
            /// Reads until the buffer is full, because one read may return fewer bytes; returns
            /// false when the peer closes and Read returns 0.
            /// </summary>
            static bool Read(Stream stream, byte[] buffer)
            {
                for (int read = 0, n; read < buffer.Length; read += n)
                    if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                        return false;
                return true;
            }

            public void Dispose()
            {
                listener.Stop();
                lock (clients)
                    clients.ForEach(c => c.Close());
            }
        }
    }
}
