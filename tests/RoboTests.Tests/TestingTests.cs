/*
 * Runs whole tests through the program's Manager inside its application domain. A two-command test
 * is loaded from the local REST server and started, and the result it posts is captured and
 * parsed. An Operator stands in for the dialogs, confirming each one or pressing Stop on the first
 * blocking one. One test runs to a pass and checks the posted result and the printed label; the
 * other runs the loaded test again and stops it.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Infra;
using Infra.Events;
using Infra.Information;
using Infra.Interfaces;
using Infra.UserInteractions;
using LabelPrinter;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;
using Zebra.Sdk.Printer.Discovery;

namespace RoboTests.Tests
{
    public class TestingTests
    {
        [Fact]
        public void A_test_the_station_received_runs_to_its_end_posts_its_passed_result_and_prints_its_label()
        {
            ProgramSettings.RunInProgram(RunToTheEnd);
        }

        [Fact]
        public void A_run_stopped_by_the_operator_after_a_passed_run_ends_as_stopped_and_posts_no_pass()
        {
            ProgramSettings.RunInProgram(StopARun);
        }

        /// <summary>
        /// The operator: answers each dialog at once with OK or, when stopping, presses Stop while
        /// the first blocking dialog is open, which closes it.
        /// </summary>
        class Operator : IUserInteractionService
        {
            /// <summary>
            /// Read and cleared on the first blocking dialog, so Stop is pressed at most once per
            /// Operator.
            /// </summary>
            public bool PressStop;

            public Task<InteractionTypeEnum> OpenMessageDialog(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, Action<InteractionTypeEnum> handler = null, Action timeOutHandler = null)
            {
                if (block && PressStop)
                {
                    PressStop = false;
                    // StopTest is called from inside the dialog call, so the run is stopped while
                    // the command that opened the dialog is still waiting for its answer.
                    Manager.StopTest();
                    return Task.FromResult(InteractionTypeEnum.ForecedClose);
                }
                return Task.FromResult(InteractionTypeEnum.Ok);
            }

            public Task CloseInteraction(string caller = null, int cLine = 0) => Task.CompletedTask;
            /// <summary>
            /// Dialogs these tests do not open throw, which fails the run if one is reached.
            /// </summary>
            public Task<InputInteraction> OpenMessageWithInputDialog(MessageInteraction msgInteraction, InteractionTypeEnum buttons, Action<InputInteraction> inputInteraction = null, string inputRegexFormat = null) => throw new NotSupportedException();
            public Task<InteractionTypeEnum> OpenProgressbarDialog(bool block, MessageInteraction msgInteraction, InteractionTypeEnum buttons, ProgressInteraction progress1, Action<InteractionTypeEnum> handler = null) => throw new NotSupportedException();
        }

        /// <summary>
        /// Loads from the REST server a test of two commands on the station PC: the operator
        /// confirms a dialog, then the station checks the operator's response and waits 100 ms.
        /// Runs it as the Start button does (again when a test is given), answers the result it
        /// posts, and gives back that result once the test has ended.
        /// </summary>
        static JObject Run(bool pressStop, ref Infra.Testing.Test test)
        {
            BootStrapTests.StartProgram();
            var rest = WebAPIAccessTests.Server;
            string posted = null;
            // A test is loaded from the server only when none was given; with a given test, only
            // the result post is answered.
            bool load = test == null;
            var answered = Task.Run(async () =>
            {
                if (load)
                {
                    await rest.Answer(200, "{\"Success\":true,\"Data\":[{\"TestDeviceId\":7,\"DeviceType\":26,\"DeviceName\":\"PC\"}]}");
                    await rest.Answer(200, "{\"Success\":true,\"Data\":[{\"TestId\":11,\"Name\":\"Assembly\",\"TestVisibility\":{\"PlatformId\":4},\"TestCommands\":[" +
                        "{\"TestCommandId\":101,\"TestId\":11,\"CommandId\":1,\"LoopId\":1,\"TestDeviceId\":7,\"TestDevice\":{\"TestDeviceId\":7},\"CommandFunctionId\":4,\"CommandName\":\"Cover\",\"UserMessage\":\"Is the cover closed?\"," +
                        "\"PassNextCommand\":2,\"FailNextCommand\":\"-1\",\"MaxCommunicationRetry\":1,\"OkButtonText\":\"Ok\",\"CancelButtonText\":\"Cancel\"," +
                        "\"TestCommandParams\":[{\"TestCommandParamsId\":201,\"TestId\":11,\"CommandId\":1,\"LoopId\":1,\"ParamName\":\"answer\"}]}," +
                        "{\"TestCommandId\":102,\"TestId\":11,\"CommandId\":2,\"LoopId\":1,\"TestDeviceId\":7,\"TestDevice\":{\"TestDeviceId\":7},\"CommandFunctionId\":12,\"ApimessageId\":26,\"CommandName\":\"Wait\",\"CommandDelay\":100," +
                        "\"PassNextCommand\":-1,\"FailNextCommand\":\"-1\",\"MaxCommunicationRetry\":1,\"OkButtonText\":\"Ok\",\"CancelButtonText\":\"Cancel\"," +
                        "\"TestCommandParams\":[{\"TestCommandParamsId\":202,\"TestId\":11,\"CommandId\":2,\"LoopId\":1,\"ParamName\":\"response\"}]}]}]}");
                }
                // Body is read right after the post is answered, so posted holds the result JSON
                // the station sent.
                await rest.Answer(200, "{\"Success\":true,\"Data\":1}");
                posted = rest.Body;
            });
            var ended = new ManualResetEventSlim();
            Action<TestEndEventArgs> onEnd = e => ended.Set();
            // keepSubscriberReferenceAlive keeps the lambda from being collected; it is
            // unsubscribed in finally so a later run's end does not reach this run's event.
            EventManager.TestingEventAggregator.GetEvent<TestEndEvent>().Subscribe(onEnd, keepSubscriberReferenceAlive: true);
            // The Operator replaces the program's dialog service for this run.
            GlobalVariables.UserIntrcationService = new Operator { PressStop = pressStop };
            try
            {
                if (load)
                {
                    // The return value is not checked here; the Single below fails if the load did
                    // not give exactly one test.
                    WEBAPIBalanceFunctions.DataStoreInitTests();
                    test = DataStore.TestList.Single();
                }

                Manager.Start_test(test, new CancellationTokenSource());

                // The end is detected through TestEndEvent within 20 seconds, and the post is
                // answered within 5 more.
                Assert.True(ended.Wait(TimeSpan.FromSeconds(20)));
                Assert.True(answered.Wait(TimeSpan.FromSeconds(5)));
                // The Wait above ensures the answering task has set posted before it is parsed.
                return JObject.Parse(posted);
            }
            finally
            {
                EventManager.TestingEventAggregator.GetEvent<TestEndEvent>().Unsubscribe(onEnd);
            }
        }

        static void RunToTheEnd()
        {
            var printer = new DiscoveredUsbPrinter("usb-station");
            UsbDiscoverer.AddPrinter(printer);
            // Labels go through a ZebraPrinterAPI with the test printer registered, and printing
            // is on only for this run; finally switches it off and clears the device list in the
            // shared domain.
            Testing.LabelPrinter = new ZebraPrinterAPI();
            MachineInfo.LabelPrinterEnable = true;
            Infra.Testing.Test test = null;
            try
            {
                var result = Run(false, ref test);

                Assert.Equal(TestState.Passed, test.Test_state);
                Assert.Equal("Test Passed", test.TestErrorMessage);
                // TestStatus 1 is what a passed run posts; the stop test expects 2.
                Assert.Equal(1, (int)result["TestStatus"]);
                Assert.Equal(11, (int)result["TestId"]);
                // Both commands' results are posted in run order, 101 then 102, and each one
                // passed.
                Assert.Equal(new[] { 101, 102 }, result["TestCommandResults"].Select(c => (int)c["TestCommandId"]));
                Assert.All(result["TestCommandResults"], c => Assert.True((bool)c["Pass"]));
                var zpl = Encoding.UTF8.GetString(printer.GetConnection().Sent.Single());
                // The label names the test as [id] name, here [11] Assembly.
                Assert.Contains("Test : [11] Assembly", zpl);
            }
            finally
            {
                MachineInfo.LabelPrinterEnable = false;
                DataStore.TestDeviceList.Clear();
            }
        }

        static void StopARun()
        {
            Infra.Testing.Test test = null;
            try
            {
                // The first run loads the test and passes; the same test object is then run again
                // with Stop pressed.
                Assert.Equal(1, (int)Run(false, ref test)["TestStatus"]);
                var result = Run(true, ref test);

                Assert.Equal(TestState.Stopped, test.Test_state);
                Assert.Equal(Testing.STOP_BUTTON_PRESSED_MESSAGE, test.TestErrorMessage);
                Assert.Equal(2, (int)result["TestStatus"]);
                // Only command 101 has a result, and it failed: Stop was pressed during its
                // dialog, so the run ended before command 102.
                var command = Assert.Single(result["TestCommandResults"]);
                Assert.Equal(101, (int)command["TestCommandId"]);
                Assert.False((bool)command["Pass"]);
            }
            finally
            {
                // Clears the devices the first run loaded from the shared domain's DataStore.
                DataStore.TestDeviceList.Clear();
            }
        }
    }
}
