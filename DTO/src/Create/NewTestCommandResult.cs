/*
 * Records the outcome of one test command within a test result: its raw value, limits, retries and
 * timing, plus an optional Bit result and failure detail.
 */
namespace DTO.Create
{
    using System;

    public class NewTestCommandResult
    {
        public int TestResultId { get; set; }
        public int TestCommandId { get; set; }
        /// <summary>
        /// The limits and ValueString are text, while Value is a nullable int, so a command may
        /// report only text.
        /// </summary>
        public string ValueString { get; set; }
        public bool Pass { get; set; }
        public int Retries { get; set; }
        public DateTime StartTime { get; set; }
        public TimeSpan Duration { get; set; }

        public long ClientTestResultDetailsId { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public int? Value { get; set; }
        /// <summary>
        /// Both references start as null and stay null unless a caller assigns them.
        /// </summary>
        public NewBitresult Bitresult { get; set; }
        public NewTestFailure TestFailure { get; set; }
    }
}
