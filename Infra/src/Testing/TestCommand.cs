/*
 * Turns a stored test step into a runnable command. EndInit unpacks the parameter text into a
 * dictionary and a byte list, and the JSON columns into error groups and internal BIT messages.
 * Start binds the command to a device, and ClearResults resets the per-run counters and state.
 * Init runs these three in that order, and the copy constructor prepares another run of the same
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.DatabaseObjects;
using Infra.Dialog;
using Newtonsoft.Json;

namespace Infra.Testing
{
    /// <summary>
    /// One step of a test as it runs: the stored command (TestCommandBase), its device, its
    /// parameters and the state of the current run.
    /// </summary>
    public class TestCommand : TestCommandBase, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// ErrorType holds one of these for the current run; ClearResults puts it back to None.
        /// </summary>
        public enum TestCommandErrorType
        {
            None,
            CommandTimeout,
            BelowThreshold,
            AboveThreshold,
        }

        #region Stored fields under the names the test runner uses
        /// <summary>
        /// Each property here reads and writes the stored member it names, so a value set through
        /// either name is seen through the other; for example, setting CommandFunction changes
        /// CommandFunctionID.
        /// </summary>
        public int TestCommandId { get => TestCommandID; set => TestCommandID = value; }
        public int TestId { get => TestID; set => TestID = value; }
        public int CommandId { get => CommandID; set => CommandID = value; }
        public int TestDeviceId { get => TestDeviceID; set => TestDeviceID = value; }
        public int LoopId { get => _loopID; set => _loopID = value; }
        public CommandFunctions CommandFunction { get => CommandFunctionID; set => CommandFunctionID = value; }
        public int ApimessageId { get => _apiMessageID; set => _apiMessageID = value; }
        public int ApimessageType { get => APIMessageType; set => APIMessageType = value; }
        public byte SubApimessageType { get => SubAPIMessageType; set => SubAPIMessageType = value; }
        public string FailNextCommand { get => _failNextCommand; set => _failNextCommand = value; }
        public int InternalCommandId { get => InternalCommandID; set => InternalCommandID = value; }
        public int InternalTestId { get => InternalTestID; set => InternalTestID = value; }
        public int? ResponseTimeout { get => _responseTimeout; set => _responseTimeout = value; }
        public int MaxFailedCount { get => _maxFailedCount; set => _maxFailedCount = value; }
        public int MaxCommunicationRetry { get => _maxCommunicationRetry; set => _maxCommunicationRetry = value; }
        public string CommandErrorGroup { get => _commandErrorGroup; set => _commandErrorGroup = value; }
        public string CommandParameterString { get => CommandParanmeterString; set => CommandParanmeterString = value; }
        public DialogsUserButton OkButton { get => OkButtonText; set => OkButtonText = value; }
        public DialogsUserButton CancelButton { get => CancelButtonText; set => CancelButtonText = value; }
        #endregion

        #region Run members
        public TestDevice TestDevice { get; set; }
        public List<TestCommandParam> TestCommandParams { get; set; }
        public TestCommandParam Current_param { get; set; }
        /// <summary>
        /// CommandParameters by their index, and the same values as bytes.
        /// </summary>
        public Dictionary<int, int> CmdParamsDic { get; set; }
        public List<byte> CommandParametersByte { get; set; }
        public List<ErrorGroup> CommandErrorGroupList { get; set; }
        public List<BITUserMessage> InternalBitCommandList { get; set; }
        public BIT Bit { get; set; }
        public BIT Bit_results { get; set; }
        public bool IsBIT { get; set; }
        public bool Command_enable { get; set; }
        public bool Command_performed { get; set; }
        public bool AckRecived { get; set; }
        public bool Pass { get; set; }
        public TestState Command_state { get; set; }
        public TestState Internal_test_result { get; set; }
        public TestCommandErrorType ErrorType { get; set; }
        /// <summary>
        /// Both counters restart at 0 in ClearResults.
        /// </summary>
        public int CommunicationRetry { get; set; }
        public int FailedCount { get; set; }
        public int? ResponseTimeoutLeft { get; set; }
        public int RemainingDelay { get; set; }
        public string Response_time { get; set; }
        public DateTime CommandStartTime { get; set; }
        public DateTime CommandEndTime { get; set; }
        public TimeSpan Duration { get; set; }
        #endregion

        public TestCommand()
        {
            // ClearResults iterates TestCommandParams, so the list starts empty rather than null.
            TestCommandParams = new List<TestCommandParam>();
            CmdParamsDic = new Dictionary<int, int>();
            CommandParametersByte = new List<byte>();
            CommandErrorGroupList = new List<ErrorGroup>();
            InternalBitCommandList = new List<BITUserMessage>();
            TestDevice = new TestDevice();
            // A new command starts enabled; the copy constructor then takes the value from its
            // source.
            Command_enable = true;
        }

        /// <summary>
        /// Copy for a new run: the stored fields and parameters are copied, the run state starts
        /// clean.
        /// </summary>
        public TestCommand(TestCommand command) : this()
        {
            // Only TestCommandBase's writable public properties and public instance fields are
            // copied here. Run members declared in this class, such as Bit and Command_state, keep
            // the defaults set by this() unless they are assigned below.
            foreach (var property in typeof(TestCommandBase).GetProperties().Where(p => p.CanWrite))
                property.SetValue(this, property.GetValue(command));
            foreach (var field in typeof(TestCommandBase).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                field.SetValue(this, field.GetValue(command));
            // TestCommandParams is copied item by item through TestCommandParam's copy
            // constructor, and the two parameter collections become new containers. The device,
            // error groups, internal BIT messages and Bit_results stay shared references, so
            // editing an error group changes it for the source as well.
            TestDevice = command.TestDevice;
            TestCommandParams = command.TestCommandParams.Select(param => new TestCommandParam(param)).ToList();
            CmdParamsDic = new Dictionary<int, int>(command.CmdParamsDic);
            CommandParametersByte = new List<byte>(command.CommandParametersByte);
            CommandErrorGroupList = command.CommandErrorGroupList;
            InternalBitCommandList = command.InternalBitCommandList;
            Bit_results = command.Bit_results;
            IsBIT = command.IsBIT;
            Command_enable = command.Command_enable;
        }

        /// <summary>
        /// Ready the command to run: find its device among the available ones and unpack what is
        /// stored as text.
        /// </summary>
        public void Init(List<TestDevice> testDevices)
        {
            // Because ClearResults runs last, Init leaves Command_state at None rather than the
            // Running that Start set. Current_param is set to the first parameter only after
            // EndInit has made sure the list exists.
            Start(testDevices);
            EndInit();
            ClearResults();
        }

        /// <summary>
        /// Takes the command's device from the devices available now, as the command starts, and
        /// marks it Running, the state its sending, sampling and analysis steps wait for.
        /// </summary>
        public void Start(List<TestDevice> testDevices)
        {
            // A null list or no matching TestDeviceID keeps the current TestDevice; when several
            // devices share an id, the first match wins.
            var device = testDevices?.Find(d => d.TestDeviceID == TestDeviceID);
            if (device != null)
                TestDevice = device;
            Command_state = TestState.Running;
        }

        #region ISupportInitialize

        public void BeginInit()
        {
        }

        /// <summary>
        /// Unpacks the stored parameters, error groups and internal BIT messages, and finishes the
        /// command's BIT.
        /// </summary>
        public void EndInit()
        {
            // Parameters become consecutive keys from 0: a parsed list of 5 and 300 gives
            // CmdParamsDic {0:5, 1:300}.
            var parameters = GlobalFunctions.Convert_db_string_format_to_List_int(CommandParameters);
            CmdParamsDic = new Dictionary<int, int>();
            for (int i = 0; i < parameters.Count; i++)
                CmdParamsDic[i] = parameters[i];
            // In the default unchecked context the byte cast keeps only the low 8 bits, so 300
            // becomes 44 and -1 becomes 255, while CmdParamsDic keeps the full values.
            CommandParametersByte = parameters.Select(p => (byte)p).ToList();

            // An empty or null column leaves the list as it was, whether from the constructor or
            // from the copy.
            if (!string.IsNullOrEmpty(_commandErrorGroup))
                CommandErrorGroupList = JsonConvert.DeserializeObject<List<ErrorGroup>>(_commandErrorGroup);
            if (!string.IsNullOrEmpty(InternalBitCommand))
                InternalBitCommandList = JsonConvert.DeserializeObject<List<BITUserMessage>>(InternalBitCommand);
            // Skipped when the command has no BIT.
            Bit?.EndInit();
            // Guards the loop in ClearResults, which would throw on a null list.
            if (TestCommandParams == null)
                TestCommandParams = new List<TestCommandParam>();
        }
        #endregion

        /// <summary>
        /// Clears the results of the last run of this command and its parameters.
        /// </summary>
        public void ClearResults()
        {
            foreach (var param in TestCommandParams)
                param.ClearResults();
            // Null when the command has no parameters.
            Current_param = TestCommandParams.FirstOrDefault();
            Command_state = TestState.None;
            Internal_test_result = TestState.None;
            ErrorType = TestCommandErrorType.None;
            Command_performed = false;
            AckRecived = false;
            CommunicationRetry = 0;
            FailedCount = 0;
            // These reload from the stored ResponseTimeout and CommandDelay for each run, so a
            // null ResponseTimeout leaves ResponseTimeoutLeft null.
            ResponseTimeoutLeft = ResponseTimeout;
            RemainingDelay = CommandDelay;
            Response_time = "";
        }
    }
}
