/*
 * Converts a step counter column to a TimeSpan at MilisecondsPerStep milliseconds per step. For
 * example, 90 steps at 1000 ms give 900,000,000 ticks, 90 seconds. DBNull and non-integer text
 * give zero.
 */
using System;
using System.Data;

namespace Server.Data_History.Mapping
{
        public class RtTimeSpanAttribute : RtSimpleAttribute
        {
            private int MilisecondsPerStep;
            public RtTimeSpanAttribute(string column, int milisecondsPerStep) : base(column) {
                this.MilisecondsPerStep = milisecondsPerStep;
            }

            public override object ExtractValue(System.Data.DataRow db_Source)
            {
            long durationAsInt = GetAnyLikeInteger(db_Source[this.ColName]);
            TimeSpan durationAsTimeSpan = new TimeSpan(durationAsInt * this.MilisecondsPerStep * 10000);

                    return durationAsTimeSpan;
            }
        }
}
