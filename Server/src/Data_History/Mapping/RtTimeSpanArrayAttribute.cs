/*
 * Returns a new TimeSpan array with one slot per Zones name and sets only the first slot to a
 * fixed tick count; no row value is read.
 */
using System;
using System.Data;
using Infra;

namespace Server.Data_History.Mapping
{
    public class RtTimeSpanArrayAttribute : RtSimpleAttribute
    {
        public RtTimeSpanArrayAttribute()
        {
        }
        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            TimeSpan[] timeSpanArr = new TimeSpan[Enum.GetNames(typeof(Zones)).Length];

            timeSpanArr[0] = new TimeSpan(2300000);

            return timeSpanArr;
        }
    }
}
