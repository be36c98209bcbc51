/*
 * Read-side definition of one command within a test: the command and loop it belongs to, the
 * device and API message it uses, what runs next on pass or fail, the user messages and images
 * shown, retry and timing limits, and links to a Bit and a test device. The constructor starts
 * TestCommandParams as an empty list. Bit and TestDevice stay null until set.
 */
using System.Collections.Generic;

namespace DTO.Read
{
    public class TestCommand
    {
        public TestCommand()
        {
            TestCommandParams = new List<TestCommandParam>();
        }

        public int TestCommandId { get; set; }
        public int TestId { get; set; }
        public int CommandId { get; set; }
        public int LoopId { get; set; }
        public int TestDeviceId { get; set; }
        public int CommandFunctionId { get; set; }
        public string CommandName { get; set; }       
        public int ApimessageId { get; set; }
        public int ApimessageType { get; set; }
        public int SubApimessageType { get; set; }
        /// <summary>
        /// The pass target is an int but the fail target is a string, so the two are not read the
        /// same way.
        /// </summary>
        public int PassNextCommand { get; set; }
        public string FailNextCommand { get; set; }
        public string CommandParameters { get; set; }
        public string UserMessage { get; set; }
        public string ImagePath { get; set; }
        public string PassUserMessage { get; set; }
        public string PassImagePath { get; set; }
        public string FailUserMessage { get; set; }
        public string FailImagePath { get; set; }
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }
        /// <summary>
        /// The nullable ids and limits may be unset, so check HasValue before use, because reading
        /// .Value on null throws.
        /// </summary>
        public int? InternalCommandId { get; set; }
        public int? InternalTestId { get; set; }
        public int MaxCommunicationRetry { get; set; }
        public int CommandDelay { get; set; }
        /// <summary>
        /// A nullable bool, so null is a third state, apart from false.
        /// </summary>
        public bool? IsCancelButtonStopTest { get; set; }
        public string InternalBitCommand { get; set; }
        public bool WaitForResult { get; set; }
        public int? ResponseTimeout { get; set; }
        public int? MaxFailedCount { get; set; }
        public string CommandParameterString { get; set; }
        public string CommandErrorGroup { get; set; }
        public string TestDesigner { get; set; }
        public string RetryMessage { get; set; }
        /// <summary>
        /// Bitid and Bit are set on their own, and nothing here keeps the two in step.
        /// </summary>
        public int? Bitid { get; set; }
        public long OldTestCommandId { get; set; }
        public Bit Bit { get; set; }
        public TestDevice TestDevice { get; set; }
        public IList<TestCommandParam> TestCommandParams { get; set; }
    }
}
