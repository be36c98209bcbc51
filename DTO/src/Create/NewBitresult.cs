/*
 * Holds a result to be created for one Bit run: a pass flag, an optional error id, input, output
 * and error lists, and its timing.
 */
using System;
using System.Collections.Generic;

namespace DTO.Create
{
    public class NewBitresult
    {
        public int BitId { get; set; }
        public bool Pass { get; set; }
        /// <summary>
        /// Nullable, so a result can be recorded with no error id.
        /// </summary>
        public int? BitErrorId { get; set; }

        /// <summary>
        /// These lists have no initializer, so they stay null until a caller assigns them.
        /// </summary>
        public List<BitinputResult> InputParameters { get; set; }
        public List<BitoutputResult> OutputParameters { get; set; }
        public List<BiterrorResult> ErrorMessages { get; set; }

        public DateTime StartTime { get; set; }
        public TimeSpan Duration { get; set; }
        public long OldBittestResultId { get; set; }
    }
}
