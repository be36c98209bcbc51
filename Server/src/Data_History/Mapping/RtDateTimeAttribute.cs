/*
 * Combines a date column with a step counter column into a DateTime inside that date's week, using
 * GetWeekDay; the MinValue that GetWeekDay returns for DBNull or 0xffff counters also becomes
 * null.
 */
using System;
using System.Data;

namespace Server.Data_History.Mapping
{

    /// <summary>
    /// there is attention : if no date, we will return null, not DateTime.MinValue
    /// </summary>
    public class RtDateTimeAttribute : RtSimpleAttribute
    {
        string TimeColumn;
        int MesureStep;

        public RtDateTimeAttribute(string dateColumn, string timeColumn, int mesureStep) : base(dateColumn)
        {
            this.TimeColumn = timeColumn;
            this.MesureStep = mesureStep;
        }
        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            return ExtractDate(db_Source);
        }
        private object ExtractDate(System.Data.DataRow db_Source)
        {
            DateTime dtNow = DateTime.MinValue;
            if (db_Source[this.ColName] != DBNull.Value)
                dtNow = (DateTime)db_Source[this.ColName];
            else
                return null;

            // MesureStep is the number of milliseconds per counter step, e.g. a counter of 3600 at
            // step 1000 lies one hour after the reference, which sets the time of day.
            DateTime stamp = GetWeekDay(dtNow, this.SureSunday, db_Source[this.TimeColumn], this.MesureStep);
            if (stamp == DateTime.MinValue)
                return null;

            return stamp;
        }
    }
}
