/*
 * Read-side result of one command run: name and id, timing, retries, pass flag, value text and
 * limits, and an optional Bit result.
 */
using System;

namespace DTO.Read
{
    public class CommandResult
    {
        public int CommandId { get; set; }
        public string CommandName { get; set; }
        public DateTime StartTime { get; set; }
        public TimeSpan Duration { get; set; }
        public int Retries { get; set; }
        public bool Pass { get; set; }
        public string ValueString { get; set; }
        public string MinValue { get; set; }
        /// <summary>
        /// Unlike NewTestCommandResult.Value, this is a non-nullable int, so a missing value shows
        /// as 0.
        /// </summary>
        public int Value { get; set; }
        public string MaxValue { get; set; }
        public BitResult Bit { get; set; }
    }
}
