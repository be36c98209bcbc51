/*
 * Pairs the stored settings of one measured parameter, which are reached through alias properties
 * over the base fields, with the run-time state of one measurement: the result object, its state,
 * a retry count and the sampling time left. The copy constructor carries over the stored settings
 * and the result state. It takes the result from GetNewInstance instead of assigning the same
 * object. ClearResults sets the run-time state back to its start values.
 */
using System.Collections.Generic;
using Infra.DatabaseObjects;
using Infra.Interfaces;
using Newtonsoft.Json;

namespace Infra.Testing
{
    /// <summary>
    /// One measured parameter of a test command, with its result of the current run.
    /// </summary>
    public class TestCommandParam : TestCommandParamBase
    {
        /// <summary>
        /// Each alias reads and writes the base field named on its right, so both names always show
        /// the same value.
        /// </summary>
        public int TestCommandParamsId { get => TestCommandParamID; set => TestCommandParamID = value; }
        public int TestId { get => TestID; set => TestID = value; }
        public int CommandId { get => CommandID; set => CommandID = value; }
        public int LoopId { get => _loopID; set => _loopID = value; }
        public int? SamplingTimeout { get => _samplingTimeout; set => _samplingTimeout = value; }
        /// <summary>
        /// Has no base field. Here only ClearResults sets it, copying SamplingTimeout, so it stays
        /// null until then, or whenever no timeout is stored.
        /// </summary>
        public int? SamplingTimeoutLeft { get; set; }
        public string BlackList { get => BlackListString; set => BlackListString = value; }

        /// <summary>
        /// The black list is stored as a JSON string array; null when none is stored.
        /// </summary>
        public List<string> BlackListList => string.IsNullOrEmpty(BlackListString) ? null : JsonConvert.DeserializeObject<List<string>>(BlackListString);

        public ITestParamResult TestResult { get; set; }
        public TestState Result_state { get; set; }
        public int Retry_count { get; set; }

        public TestCommandParam()
        {
        }

        /// <summary>
        /// Retry_count and SamplingTimeoutLeft are not copied, so a copy starts with 0 and null.
        /// </summary>
        public TestCommandParam(TestCommandParam param)
        {
            TestCommandParamID = param.TestCommandParamID;
            TestID = param.TestID;
            CommandID = param.CommandID;
            _loopID = param._loopID;
            ParamIndex = param.ParamIndex;
            MinValue = param.MinValue;
            MaxValue = param.MaxValue;
            ParamName = param.ParamName;
            AnalizeFunction = param.AnalizeFunction;
            SamplingTime = param.SamplingTime;
            SamplingNumber = param.SamplingNumber;
            SamplingDelay = param.SamplingDelay;
            _samplingTimeout = param._samplingTimeout;
            InputMask = param.InputMask;
            MaxRetry = param.MaxRetry;
            BlackListString = param.BlackListString;
            TestResult = param.TestResult?.GetNewInstance();
            Result_state = param.Result_state;
        }

        /// <summary>
        /// Clears the result of the last run.
        /// </summary>
        public void ClearResults()
        {
            // A null result is skipped, so a parameter without a result object can still be
            // cleared.
            TestResult?.Init();
            Result_state = TestState.None;
            Retry_count = 0;
            SamplingTimeoutLeft = SamplingTimeout;
        }
    }
}
