/*
 * Builds an Infra.Motor from two columns of one row: the average current from the first column and
 * the over-current event count from the second. DBNull reads as 0, and being settable, the object
 * is assigned whole.
 */
using System;

namespace Server.Data_History.Mapping
{
    public class RtMotorAttribute : RtSimpleAttribute
    {
        string OverCurrentEventsColumn;

        public RtMotorAttribute(string currentColumn, string overCurrentColumn) : base(currentColumn, true)
        {
            this.OverCurrentEventsColumn = overCurrentColumn;

        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            long overCurrent = GetAnyLikeInteger(db_Source[OverCurrentEventsColumn]);
            long AVGcurrent = GetAnyLikeInteger(db_Source[ColName]);

            Infra.Motor result = new Infra.Motor();

            result.AVG_current = (Int32)AVGcurrent;
            result.Over_current_event = (Int32)overCurrent;
                
            return result;
            
        }

    }
}
