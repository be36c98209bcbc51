/*
 * IndexDB supplies the OperationId shared by derived records. It also provides a helper that turns
 * a count of intervals since Sunday into an absolute date anchored on a reference date's week.
 */
using System;

namespace JalteZa
{
    public class IndexDB
    {
        public IndexDB()
        {

        }

        public Int64 OperationId { get; set; }

        protected DateTime DateCombine(DateTime actual, int intervalsFromLastSunday, int multiplyToseconds)
        {
            intervalsFromLastSunday *= multiplyToseconds;

            TimeSpan fromSundayOffset = new TimeSpan(0, 0, intervalsFromLastSunday);

            // The time of day is dropped. Sunday is 0, so offsetSunday is the number of days back
            // to Sunday.
            int actualDat = (int)new DateTime(actual.Year, actual.Month, actual.Day).DayOfWeek;

            int offsetSunday = actualDat - (int)DayOfWeek.Sunday;

            if (intervalsFromLastSunday < 7 * 24 * 3600)
            {
                // On a Saturday with under a day of offset, the base moves to the next Sunday, so
                // 7200 seconds gives 02:00 on the following day.
                if (offsetSunday == (int)DayOfWeek.Saturday && intervalsFromLastSunday < 24 * 3600)
                {
                    offsetSunday = -1;
                }
            }

            DateTime lastDateTimeOfSunday = actual.Date.AddDays(-offsetSunday);

            return lastDateTimeOfSunday + fromSundayOffset;
        }
    }
}
