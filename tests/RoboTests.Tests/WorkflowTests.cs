/*
 * Runs robot workflows inside a started program and checks what they report when cancelled. Each
 * test hands a static method to ProgramSettings.RunInProgram, and that method starts the program
 * before running its scenario. Shared statics are swapped out for the run and put back in a
 * finally block so later tests see the originals: the connection manager and connected flag in one
 * test, and the software version list in the other. The factory default scenario talks to the
 * workflow through the workflows event aggregator, answering its question and waiting for its
 * result event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Infra;
using Infra.Dialog;
using Infra.Events;
using Infra.Events.Workflows;
using Infra.Programming;
using Infra.RobotObjects;
using Infra.Workflows;
using Server;
using Server.ConnectionSM;
using Server.Workflows.Robot;
using Xunit;

namespace RoboTests.Tests
{
    public class WorkflowTests
    {
        /// <summary>
        /// Manager.FactoryDefault asks for approval; the operator answers OK and then cancels the
        /// run, so the next stage ends it through the workflow's catch of the cancellation.
        /// </summary>
        [Fact]
        public void A_factory_default_cancelled_after_its_question_is_answered_reports_its_own_error_and_stage_log()
        {
            ProgramSettings.RunInProgram(CancelFactoryDefault);
        }

        static void CancelFactoryDefault()
        {
            BootStrapTests.StartProgram();
            RunFactoryDefault();
        }

        /// <summary>
        /// Apart from the start-up, as Mono sets up the Server statics (which read the settings)
        /// when it compiles a method that uses them.
        /// </summary>
        static void RunFactoryDefault()
        {
            // These are saved so the finally block can restore them.
            var connectionManager = Manager.RobotConnectionManager;
            var connected = GlobalVariables.Robot_info.Connected;
            Manager.RobotConnectionManager = new ConnectionManager(Logger.Log);
            GlobalVariables.Robot_info.Connected = true;
            var cancel = new CancellationTokenSource();
            FactoryDefaultResult result = null;
            var done = new ManualResetEventSlim();
            // It cancels first and sets Result before ContinueEvent, so the waiting workflow
            // resumes with both the OK answer and an already cancelled token.
            Action<WorkflowInteractionEventArgs> answer = question =>
            {
                cancel.Cancel();
                question.Result = DialogsUserButton.OK;
                question.ContinueEvent.Set();
            };
            // The result is written on the thread that raises the event, and done wakes the test
            // thread waiting below.
            Action<FactoryDefaultEventArgs> report = e => { result = e.Result; done.Set(); };
            var questions = EventManager.WorkflowsAggregator.GetEvent<WorkflowInteractionEvent>();
            var reports = EventManager.WorkflowsAggregator.GetEvent<FactoryDefaultEvent>();
            // Both handlers are lambdas with no other reference, so they are held strongly to keep
            // them alive until the workflow has used them.
            questions.Subscribe(answer, keepSubscriberReferenceAlive: true);
            reports.Subscribe(report, keepSubscriberReferenceAlive: true);
            try
            {
                Manager.FactoryDefault(cancel.Token, FactoryDefaultType.Factory_default_hardware);
                // The test fails here if no FactoryDefaultEvent arrives within 10 seconds.
                Assert.True(done.Wait(10000));
            }
            finally
            {
                questions.Unsubscribe(answer);
                reports.Unsubscribe(report);
                Manager.RobotConnectionManager = connectionManager;
                GlobalVariables.Robot_info.Connected = connected;
            }

            // This runs only after done was set, so result has been assigned by then.
            Assert.Equal(FactoryDefaultResult.Errors.Canceled, result.Error);
            Assert.Contains("GetUserApproval - Finished.", result.ProcessLog);
            Assert.Contains(result.ProcessLog, line => line.StartsWith("Operation Canceled"));
        }

        [Fact]
        public void A_cancelled_software_version_read_returns_its_cancelled_result()
        {
            ProgramSettings.RunInProgram(CancelSoftwareVersionRead);
        }

        static void CancelSoftwareVersionRead()
        {
            BootStrapTests.StartProgram();
            var versions = DataStore.SoftwareVersions;
            // A one-item list holding a default SoftwareVersion stands in for the shared list
            // during this read.
            DataStore.SoftwareVersions = new List<SoftwareVersion> { new SoftwareVersion() };
            var cancel = new CancellationTokenSource();
            // The token is cancelled before Execute is called, so the activity receives it already
            // cancelled.
            cancel.Cancel();
            try
            {
                Assert.Equal(GetSWVersionResult.Errors.Cancelled, GetSWVersionActivity.Execute(cancel.Token, new RobotInfoType()).Error);
            }
            finally
            {
                DataStore.SoftwareVersions = versions;
            }
        }
    }
}
