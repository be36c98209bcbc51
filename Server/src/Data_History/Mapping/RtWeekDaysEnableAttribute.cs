/*
 * Expands a bitmap column into one bool per day, with bit n setting result[n]; 5 (binary 101)
 * enables days 0 and 2. The array length comes from GlobalVariables.Days, and seven entries are
 * always written, so that enum needs at least seven names.
 */
using System;
using System.Data;
using Infra;

namespace Server.Data_History.Mapping
{
    public class RtWeekDaysEnableAttribute : RtSimpleAttribute
    {
        public RtWeekDaysEnableAttribute(string daysBitmapColumn) : base(daysBitmapColumn, true)
        {
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            long value = GetAnyLikeInteger(db_Source[this.ColName]);

            long t2Bit = 1;
            bool[] result = new bool[Enum.GetNames(typeof(GlobalVariables.Days)).Length];
            result[0] = (value & t2Bit) > 0;
            result[1] = ((value >> 1) & t2Bit) > 0;
            result[2] = ((value >> 2) & t2Bit) > 0;
            result[3] = ((value >> 3) & t2Bit) > 0;
            result[4] = ((value >> 4) & t2Bit) > 0;
            result[5] = ((value >> 5) & t2Bit) > 0;
            result[6] = ((value >> 6) & t2Bit) > 0;
            
            return result;
        }
    }
}
