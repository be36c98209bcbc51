/*
 * Defines one parameter of a test command: its index and name, optional min and max limits,
 * analysis function, sampling settings, input mask, retry count and black list.
 */
namespace DTO.Read
{
    public class TestCommandParam
    {
        public int TestCommandParamsId { get; set; }
        public int TestCommandId { get; set; }
        public int TestId { get; set; }
        public int CommandId { get; set; }
        public int LoopId { get; set; }
        public int ParamIndex { get; set; }
        public string ParamName { get; set; }
        /// <summary>
        /// Min and max are nullable, so either side may be unset.
        /// </summary>
        public int? MinValue { get; set; }
        public int? MaxValue { get; set; }
        public int AnalizeFunctionId { get; set; }
        public int SamplingTime { get; set; }
        public int SamplingNumber { get; set; }
        public int SamplingDelay { get; set; }
        public int? SamplingTimeout { get; set; }
        public string InputMask { get; set; }
        public int MaxRetry { get; set; }
        public string BlackList { get; set; }
    }
}
