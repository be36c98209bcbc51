using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Infra.Testing
{
    [Serializable]
    public class BITResultsDefinition
    {
        /// <summary>
        /// Chooses how the measured output is judged against its thresholds, or whether it is only
        /// recorded.
        /// </summary>
        public enum BITOutputAnalizeFunction
        {
            Record,
            Min,
            Max,
            BetweenThresholds,
            BooleanRecord
        }
        /// <summary>
        /// For smart test, use output index of variable from "OutputParametersList()"
        /// mins, maxes currently unrelated agains output index
        /// </summary>
        public int? Min_threshold_index;             // use output index value
        public int? Measured_index;                  // use output index value
        public int? Max_threshold_index;             // use output index value
        public int? Large_Delta_index;               // use output index value
        public int? Small_Delta_index;               // use output index value
        public List<int> Output_list_index;          // use output index value
        public BITOutputAnalizeFunction BIT_output_analize_function;
        /// <summary>
        /// Fixed thresholds; the index fields above instead point into OutputParametersList.
        /// </summary>
        public int? Min_threshold_value;
        public int? Max_threshold_value;
        public String Description;
    }
}
