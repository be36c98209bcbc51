/*
 * Exercises the device links below the robot APIs: an HTTP link to a remote access server served
 * by a local HTTP server, the packets that ATE, RC and RT commands queue, and the parsing of
 * multimeter frames. API objects are made with FormatterServices.GetUninitializedObject, so only
 * the fields each test sets by hand are filled. Tests that change the static Manager.Devices slots
 * restore them in finally blocks. Tests that need the program's settings and start-up run their
 * body through ProgramSettings.RunInProgram.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using Server;
using Xunit;

namespace RoboTests.Tests
{
    /// <summary>
    /// The links to the robot and the ATE below RobotAPI. RobotAPI itself does not load under Mono:
    /// its constructor builds the debug filter, whose parameters hold WPF check boxes.
    /// </summary>
    public class DeviceLinkTests
    {
        /// <summary>
        /// Builds the RemoteClient XML body the server returns; these tests answer status 2 with an
        /// id for an opened session, 1 for an accepted request and 0 for a refusal.
        /// </summary>
        static string Client(int status, int id = 0, string message = "") =>
            $"<RemoteClient><status>{status}</status><id>{id}</id><message>{message}</message></RemoteClient>";

        /// <summary>
        /// An HTTP link whose remote server (the REMOTE_ACCESS_SERVER setting, read by each new
        /// device) is a local one answering by request, two at a time.
        /// </summary>
        static HttpClientDevice HttpLink(AutoResetEvent arrived, Func<string, string> reply)
        {
            ProgramSettings.Load();
            var server = new LocalHttpServer();
            // Each loop awaits one request and then registers the next answer, so at most two
            // requests are served at once and neither loop ever stops.
            for (int i = 0; i < 2; i++)
                Task.Run(async () => { while (true) await server.Answer(200, reply); });
            Infra.Helpers.ConfigurationHelper.AppSettings["REMOTE_ACCESS_SERVER"] = server.BaseAddress;
            return new HttpClientDevice(arrived);
        }

        [Fact]
        public void Http_link_opens_a_session_pushes_a_frame_and_pulls_the_robots_reply_into_the_ring_buffer()
        {
            var pushed = new ConcurrentQueue<string>();
            var reply = Client(1, message: "AA0B");
            var arrived = new AutoResetEvent(false);
            // polling counts pulls in progress and most_polling records the highest count seen, to
            // show that pulls never overlap.
            int polling = 0, most_polling = 0;
            var device = HttpLink(arrived, path =>
            {
                if (path.StartsWith("/CreateRemoteSession")) return Client(2, 7);
                if (path.StartsWith("/RemoteClientPullData"))
                {
                    // Each poll outlasts the 200 ms timer.
                    most_polling = Math.Max(most_polling, Interlocked.Increment(ref polling));
                    Thread.Sleep(300);
                    Interlocked.Decrement(ref polling);
                    // The first pull returns the AA0B message and swaps in an empty reply, so
                    // later pulls bring no data.
                    return Interlocked.Exchange(ref reply, Client(1));
                }
                pushed.Enqueue(path);
                return Client(1);
            });
            try
            {
                Assert.True(device.Open(2));
                // Offset 1 and length 7 skip the leading zero byte; the pushed query carries the
                // frame as upper-case hex.
                Assert.True(device.Write(new byte[] { 0, 0xAA, 0x07, 0x1E, 0x0F, 0x0F, 0x0F, 0xC3 }, 1, 7));
                Assert.StartsWith("/RemoteClientPushData?sessionid=7&message=AA071E0F0F0FC3&", pushed.Single());

                // The event handed to the device is signalled once pulled data has arrived.
                Assert.True(arrived.WaitOne(5000));
                // Two bytes written into the cyclic buffer move its index to 2.
                Assert.True(SpinWait.SpinUntil(() => device.Receive_buffer_cyclic_index == 2, 5000));
                Assert.Equal(new byte[] { 0xAA, 0x0B }, device.Incomming_buffer.Take(2));
                Assert.False(device.Is_buffer_empty());
                Assert.Equal(2, device.Bytes_to_read());
                // Read one byte, then the rest, which the read hands over before it clears the buffer.
                Assert.Equal(0xAA, device.Read_byte());
                Assert.Equal(0x0B, device.Read_all()[0]);
                Assert.True(device.Is_buffer_empty());
                // A tick that comes while a poll is still out does not start a second one.
                Assert.Equal(1, most_polling);
            }
            finally
            {
                device.Close();
            }
        }

        [Fact]
        public async Task Http_link_gives_up_when_the_server_refuses_the_session_the_frame_or_the_drop()
        {
            // Status 0 refuses the session; it is switched to 2 below so that the second Open
            // succeeds.
            int sessionStatus = 0;
            var device = HttpLink(new AutoResetEvent(false), path =>
                path.StartsWith("/CreateRemoteSession") ? Client(sessionStatus, 7) :
                path.StartsWith("/RemoteClientPushData") || path.StartsWith("/DropRemoteSession") ? Client(0) : Client(1));
            try
            {
                var open = Task.Run(() => device.Open(3));
                // Each call runs on a task raced against a 10 s delay, so a call that never
                // returns fails the test instead of hanging it.
                Assert.Same(open, await Task.WhenAny(open, Task.Delay(10000)));
                Assert.False(await open);

                sessionStatus = 2;
                // Push and drop answers always carry status 0, so both the write and the closing
                // drop are refused.
                Assert.True(device.Open(3));
                var write = Task.Run(() => device.Write(new byte[] { 0xAA, 0x07, 0x1E, 0x0F, 0x0F, 0x0F, 0xC3 }, 0, 7));
                Assert.Same(write, await Task.WhenAny(write, Task.Delay(10000)));
                Assert.False(await write);
            }
            finally
            {
                // Close is timed too, because the server refuses the drop request.
                var close = Task.Run(() => device.Close());
                Assert.Same(close, await Task.WhenAny(close, Task.Delay(10000)));
            }
        }

        [Fact]
        public void Http_robot_link_opens_its_session_with_the_serial_number_and_station_it_is_handed_and_disconnects_by_closing_it()
        {
            var asked = new ConcurrentQueue<string>();
            HttpLink(new AutoResetEvent(false), path =>
            {
                asked.Enqueue(path);
                return path.StartsWith("/CreateRemoteSession") ? Client(2, 7) : Client(1);
            });
            // Taken without its constructor (see above); the framing thread is not started.
            var robot = (RkAPI)FormatterServices.GetUninitializedObject(typeof(RkAPI));
            // Set by hand because no constructor ran.
            robot.ConnectInfo = new Infra.ConnectionObjects.ConnectInfo();
            // Given the current thread because the framing thread is never created.
            robot.incoming_communication_buffer_handler_thread = Thread.CurrentThread;

            robot.Set_Connection_Type(ConnectionType.Http_client, "SN42");
            var link = robot.Communication_device;

            Assert.True(link.Open(1));
            // The session request carries the serial number, a fixed sender, session id 0 and the
            // workstation name.
            Assert.StartsWith("/CreateRemoteSession?sn=SN42&sender=toolkit&sessionid=0&stationname=" + Infra.Information.MachineInfo.WorkStation.WorkStationName + "&", asked.First());
            Assert.Equal("SN42", link.Get_port_name());
            link.Disconnect();
            Assert.False(link.Is_open());
            Assert.Contains(asked, p => p.StartsWith("/DropRemoteSession?sessionid=7&"));
            // Waiting for the robot connects through the link again.
            Assert.True(link.Connect(link.Get_port_name()));
            // Two session requests in all: one from Open and one from Connect after the
            // disconnect.
            Assert.Equal(2, asked.Count(p => p.StartsWith("/CreateRemoteSession?sn=SN42&")));
            link.Disconnect();
        }

        [Fact]
        public void An_ATE_command_takes_the_ATE_message_id_when_no_robot_is_connected()
        {
            ProgramSettings.RunInProgram(AteCommandWithoutRobot);
        }

        static void AteCommandWithoutRobot()
        {
            BootStrapTests.StartProgram();
            // Taken without its constructor, which Mono cannot run (see above).
            var ate = (AteAPI)FormatterServices.GetUninitializedObject(typeof(AteAPI));
            ate.Device_type = DeviceType.Ate;
            // RobotSendMiscellaneous queues its packet here, so the queue must exist first.
            ate.Outgoing_packets_queue = new Server.GlobalVariables.OutgoingPacketsQueue();
            var robot = Manager.Devices[(int)DeviceType.Robot];
            // With the robot slot empty the ATE message id is expected; the previous robot is put
            // back in finally.
            Manager.Devices[(int)DeviceType.Robot] = null;
            Manager.Devices[(int)DeviceType.Ate] = ate;
            try
            {
                Assert.True(ate.RobotSendMiscellaneous((int)AteAPI.MiscellaneousType.Open_leds, new List<byte> { 0x05 }));

                // Byte 3 of a queued packet is the message id, and byte 8 here holds the 0x05 data
                // byte.
                var packet = ate.Outgoing_packets_queue.Dequeue(0).Values;
                Assert.Equal((byte)AteAPI.ApiMessageId.Miscellaneous, packet[3]);
                Assert.Equal(0x05, packet[8]);
            }
            finally
            {
                Manager.Devices[(int)DeviceType.Robot] = robot;
                Manager.Devices[(int)DeviceType.Ate] = null;
            }
        }

        [Fact]
        public void RC_drive_motors_go_out_as_a_drive_motor_message_and_RT_schedule_times_in_minutes()
        {
            ProgramSettings.RunInProgram(RobotCommands);
        }

        static void RobotCommands()
        {
            BootStrapTests.StartProgram();
            // Taken without their constructors, which Mono cannot run (see above).
            T Robot<T>() where T : RobotAPI
            {
                var api = (T)FormatterServices.GetUninitializedObject(typeof(T));
                api.Device_type = DeviceType.Robot;
                api.RobotResponse = new Infra.RobotObjects.RobotResponse();
                api.Outgoing_packets_queue = new Server.GlobalVariables.OutgoingPacketsQueue();
                Manager.Devices[(int)DeviceType.Robot] = api;
                return api;
            }
            var robot = Manager.Devices[(int)DeviceType.Robot];
            try
            {
                var rc = Robot<RcAPI>();
                Assert.True(rc.RobotSendDriveMotorsEnable(1, 1, 50, 50, false));
                Assert.Equal((byte)RcAPI.ApiMessageId.drive_motor, rc.Outgoing_packets_queue.Dequeue(0).Values[3]);

                var rt = Robot<RtAPI>();
                var settings = new Infra.RobotObjects.RTUserSettings();
                // 390 minutes after midnight is 6:30; DailyTimeReq[6] is 1 h 30 min, which the
                // packet holds as 90 at byte 28.
                settings.Scheduler.ActiveHoursFrom = new DateTime().AddMinutes(390);
                settings.Scheduler.DailyTimeReq[6] = new TimeSpan(1, 30, 0);
                // Wait blocks until the settings task ends, so the packet is queued before it is
                // dequeued.
                rt.SetSchedulerSettings(settings, 0).Wait();
                var packet = rt.Outgoing_packets_queue.Dequeue(0).Values;
                // Group, enable and day bitmap come first; Sunday's mow time follows the hours,
                // their enable and the seven zones and cycles.
                Assert.Equal(new byte[] { 0x01, 0x86 }, packet.Skip(9).Take(2));
                Assert.Equal(90, packet[28]);
            }
            finally
            {
                Manager.Devices[(int)DeviceType.Robot] = robot;
            }
        }

        [Fact]
        public void A_multimeter_frame_is_kept_under_its_own_unit_and_an_overload_clears_the_reading()
        {
            // Taken without its constructor, which opens the serial port.
            var meter = (MultimeterAPI)FormatterServices.GetUninitializedObject(typeof(MultimeterAPI));
            // The measurement arrays are private and set by reflection, nine slots each.
            typeof(MultimeterAPI).GetField("Measurement", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(meter, new double[9]);
            typeof(MultimeterAPI).GetField("Measurement_valid", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(meter, new bool[9]);
            // 12.34 on the display; byte 10 carries the u prefix and byte 13 the A unit.
            var microAmpere = new List<byte> { 0x1A, 0x20, 0x35, 0x45, 0x5B, 0x69, 0x7F, 0x82, 0x97, 0xA8, 0xB0, 0xC0, 0xD8, 0xE0 };
            meter.Analyze_Incoming_communication_packet(microAmpere);
            // Readings are kept per unit, so a micro-ampere frame leaves the milliampere reading
            // invalid.
            Assert.False(meter.Measurement_valid_mampere());

            // Copies the frame and replaces bytes 9 and 10, so the same digits now read as 12.34
            // mA.
            var milliAmpere = new List<byte>(microAmpere) { [9] = 0xA0, [10] = 0xB8 };
            meter.Analyze_Incoming_communication_packet(milliAmpere);
            Assert.Equal(12.34, meter.Measurement_get_mAmpere());

            // A blank first digit, as the meter shows on an overload.
            milliAmpere[2] = 0x20;
            meter.Analyze_Incoming_communication_packet(milliAmpere);
            Assert.False(meter.Measurement_valid_mampere());
        }
    }
}
