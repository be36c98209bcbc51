/*
 * Computes a duration from three step counters: the third minus the first, or the second minus the
 * first when the third is 0xffff, or zero when both are 0xffff. Each step lasts MilisecondsPerStep
 * milliseconds. A negative result is returned as null.
 */
using System;
using System.Data;

namespace Server.Data_History.Mapping
{
    public class RtDurationTimeSpanAttribute : RtSimpleAttribute
    {
        string Time1;
        string Time2;
        string Time3;
        int MilisecondsPerStep;

        /// <summary>
        /// we have 3 numbers points, so 2 "duration" options
        /// </summary>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="time3"></param>
        public RtDurationTimeSpanAttribute(string time1, string time2, string time3, int milisPerStep)
        {
            this.Time1 = time1;
            this.Time2 = time2;
            this.Time3 = time3;
            this.MilisecondsPerStep = milisPerStep;
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            TimeSpan tm = CalculateDuration(db_Source);
            // A counter that runs backwards, e.g. the chosen end below t1, gives a negative span
            // and therefore null.
            if (tm.TotalMilliseconds < 0)
                return null;

            return tm;
        }

        private TimeSpan CalculateDuration(System.Data.DataRow db_Source)
        {
            // GetSafe turns missing columns and DBNull into 0; other non-integer text makes
            // long.Parse throw.
            long t1 =long.Parse( GetSafe(this.Time1, db_Source).ToString());
            long t2 = long.Parse(GetSafe(this.Time2, db_Source).ToString());
            long t3 = long.Parse(GetSafe(this.Time3, db_Source).ToString());

            // Example: t1 100, t2 160, t3 0xffff and 1000 ms per step give (160 − 100) × 1000 ms,
            // one minute.
            if (t3 != 0xffff)
                return new TimeSpan(((long)t3 - t1) * 10000 * this.MilisecondsPerStep);
            else if (t2 != 0xffff)
                return new TimeSpan(((long)t2 - t1) * 10000 * this.MilisecondsPerStep);
            
            return new TimeSpan(0,0,0);
        }

        private Object GetSafe(string column, DataRow db_Source)
        {
            if(db_Source.Table.Columns.Contains(column))
            {
                Object val = db_Source[column];

                if (val == DBNull.Value)
                    return 0;

                return val;
            }
            else
            {
                return 0;
            }
        }
    }
}
