/*
 * Unit tests for Infra's test-run objects: initialising a Test against its devices, turning
 * results into table rows, mapping a stored command row, judging numeric and state results, and
 * building a system view parameter from its JSON. None of them starts the program; every test
 * works on objects built in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Infra;
using Infra.DatabaseObjects;
using Infra.Dialog;
using Infra.SystemViem;
using Infra.Testing;
using Infra.Testing.TestResult;
using Xunit;

namespace RoboTests.Tests
{
    public class InfraTests
    {
        [Fact]
        public void Test_init_starts_at_the_lowest_command_and_joins_each_command_to_its_device()
        {
            var robot = new TestDevice { TestDeviceID = 3, DeviceType = DeviceType.Robot };
            // Commands are listed out of order, id 20 before 10, and each carries its own copy of
            // device 3, so Init must replace it.
            var test = new Test
            {
                TestVisibility = new TestVisibilty { PlatformId = (int)RobotType.RK },
                TestCommands = new List<TestCommand>
                {
                    new TestCommand { CommandId = 20, TestDeviceId = 3, TestDevice = new TestDevice { TestDeviceID = 3 }, CommandParameters = "[5, 300]" },
                    new TestCommand { CommandId = 10, TestDeviceId = 3, TestDevice = new TestDevice { TestDeviceID = 3 }, ResponseTimeout = 500 },
                },
            };

            // Init picks the lowest CommandId as the current command, takes the robot type from
            // the platform id, joins each command to the passed device with the same id and parses
            // CommandParameters into an index-to-value map.
            test.Init(new List<TestDevice> { robot });

            Assert.Equal(10, test.Current_command.CommandId);
            Assert.Equal(RobotType.RK, test.RobotType);
            Assert.Equal(3, Assert.Single(test.DeviceList).TestDeviceID);
            // TestCommands keeps its order, so index 0 is still the id 20 command.
            var second = test.TestCommands[0];
            Assert.Same(robot, second.TestDevice);
            // "[5, 300]" maps index 0 to 5 and index 1 to 300.
            Assert.Equal(new Dictionary<int, int> { { 0, 5 }, { 1, 300 } }, second.CmdParamsDic);
            // ResponseTimeoutLeft starts at ResponseTimeout.
            Assert.Equal(500, test.TestCommands[1].ResponseTimeoutLeft);

            // The per-loop copy of a test carries its platform and loops, and initialises too.
            test.RequiredLoops = 3;
            var copy = new Test(test);
            copy.Init(new List<TestDevice> { robot });
            Assert.Equal(3, copy.RequiredLoops);
            Assert.Equal(RobotType.RK, copy.RobotType);
        }

        [Fact]
        public void Result_rows_store_unset_values_as_null()
        {
            var result = new ClientTestResult
            {
                ResultDate = "2020-01-02 03:04:05:678", ProjectID = 1, TestLoop = 1, TestRunTime = TimeSpan.Zero, TestVersion = 1,
                FailCommandID = 0, FailedTestCommandID = 0, CobotEnabled = false, TestStartTime = DateTime.Now,
                ClientTestResultDetailsList = new List<ClientTestResultDetail> { new ClientTestResultDetail { IsBIT = false, Pass = true } },
            };

            // Fields left unset, such as TestCycle and Duration, become DBNull in the rows rather
            // than a default value.
            Assert.Equal(DBNull.Value, result.GetTestResultTable().Rows[0]["TestCycle"]);
            Assert.Equal(DBNull.Value, result.GetResultDetailsTable().Rows[0]["Duration"]);
            Assert.Equal(DBNull.Value, new BITTestResult().GetRow(BITTestResult.InitNewTable())["LoopID"]);
        }

        [Fact]
        public void Command_row_mapper_reads_the_stored_columns()
        {
            // Only the columns the mapper reads are present, with a zero timeout and an empty
            // parameter string.
            var table = new DataTable();
            table.Columns.Add("TestCommandID", typeof(long));
            table.Columns.Add("CommandID", typeof(int));
            table.Columns.Add("OkButtonText", typeof(string));
            table.Columns.Add("ResponseTimeout", typeof(int));
            table.Columns.Add("CommandParameters", typeof(string));
            table.Rows.Add(7L, 2, "Ok", 0, "");

            var command = new TestCommandBase(table.Rows[0]);

            Assert.Equal(7, command.TestCommandID);
            Assert.Equal(DialogsUserButton.Ok, command.OkButtonText);
            // A stored timeout of 0 maps to null, as does the empty parameter string.
            Assert.Null(command._responseTimeout);
            Assert.Null(command.CommandParameters);
        }

        [Fact]
        public void Numeric_result_passes_inside_inclusive_limits_and_fails_outside()
        {
            var result = new TestResult<double>("Voltage", 1, 5);
            // A string value is parsed; 5 equals the upper limit and passes, so the limits are
            // inclusive.
            result.SetValue("5");
            Assert.True(result.Pass);

            result.SetValue(6);
            Assert.False(result.Pass);
            Assert.Equal(TestCommand.TestCommandErrorType.AboveThreshold, result.ErrorType);

            // After a pass, an unparsable string fails and its reason contains the invalid-result
            // text.
            result.SetValue("5");
            result.SetValue("abc");
            Assert.False(result.Pass);
            Assert.Contains("Invalid result.", result.FailedReason);

            // A blacklisted value leaves Pass null and records exactly one failure reason.
            var blackListed = new TestResult<string>("Serial");
            blackListed.SetBlackList(new List<string> { "000" });
            blackListed.SetValue("000");
            Assert.Null(blackListed.Pass);
            Assert.Single(blackListed.FailedReason);
        }

        [Fact]
        public void State_result_reads_one_as_pass_a_limit_as_skipped_and_else_fail()
        {
            var result = new TestResult<TestState>("Flag");
            result.SetValue(1);
            Assert.Equal(TestState.Pass, result.Value);
            Assert.True(result.Pass);

            // short.MaxValue maps to Skipped, while 1 maps to Pass and 0 to Fail.
            result.SetValue(short.MaxValue);
            Assert.Equal(TestState.Skipped, result.Value);

            result.SetValue(0);
            Assert.Equal(TestState.Fail, result.Value);
            Assert.False(result.Pass);
        }

        [Fact]
        public void System_view_parameter_is_built_from_its_json_and_stamped_with_its_id()
        {
            var parameter = new SystemViewParameter
            {
                SystemViewParametersID = 42,
                Type = "Infra.ViewDataObject.Numeric, Infra",
                ViewDataObjectBaseJSON = "{\"paramIndex\":1,\"name\":\"Speed\",\"unit\":\"cm/s\",\"location\":\"\",\"division\":0,\"multiplication\":0,\"upperThreshold\":0,\"lowerThreshold\":0,\"commandSource\":\"\",\"commandMethod\":\"\"}",
            };

            // EndInit deserialises the JSON into the type named by Type and stamps it with the
            // parameter's id, 42.
            parameter.EndInit();

            Assert.Equal(42, parameter.ViewDataObjectBase.GetParamID());
            Assert.Equal("Speed", parameter.ViewDataObjectBase.GetParamName());
            // A division and multiplication stored as 0 read back as 1.
            Assert.Equal(1, parameter.ViewDataObjectBase.GetDivision());
            Assert.Equal(1, parameter.ViewDataObjectBase.GetMultiplication());
        }
    }
}
