/*
 * Holds the read-back result of a Bit: id, name, pass flag, and lists of input, output and error
 * values.
 */
using System.Collections.Generic;

namespace DTO.Read
{
    public class BitResult
    {
        /// <summary>
        /// Starts all three lists empty, so consumers can enumerate or add without null checks,
        /// unless a caller later replaces one with null.
        /// </summary>
        public BitResult()
        {
            BitInputResults = new List<ParameterValue>();
            BitOutputResults = new List<ParameterValue>();
            BitErrorResults = new List<Error>();
        }

        public int Bitid { get; set; }
        public string Name { get; set; }
        public bool Pass { get; set; }
        public IList<ParameterValue> BitInputResults { get; set; }
        public IList<ParameterValue> BitOutputResults { get; set; }
        public IList<Error> BitErrorResults { get; set; }
    }
}
