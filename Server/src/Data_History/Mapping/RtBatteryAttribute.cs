/*
 * Maps one voltage column to a new BatteryInfo holding only that voltage; because it is settable,
 * the mapper assigns the whole object instead of descending into it.
 */
using System;

namespace Server.Data_History.Mapping
{
    public class RtBatteryAttribute : RtSimpleAttribute
    {
        public RtBatteryAttribute(string VoltageColumn) : base(VoltageColumn, true)
        {
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {

            Int32 vol = (Int32)GetAnyLikeInteger(db_Source[this.ColName]);
            Infra.BatteryInfo bat_info = new Infra.BatteryInfo();
            bat_info.Voltage = vol;
            return bat_info;
        }
    }
}
