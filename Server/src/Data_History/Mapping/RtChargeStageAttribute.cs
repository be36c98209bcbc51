/*
 * Builds a StageInfo from several columns of one row. The duration comes from start and end minute
 * counters, the battery from the end voltage and maximum current, and the start time from
 * GetWeekDay placed in the operation date's week. The attribute is settable, so the mapper assigns
 * the returned object whole.
 */
using System;
using System.Data;

namespace Server.Data_History.Mapping
{
    public class RtChargeStageAttribute : RtSimpleAttribute
    {
        string StartMunutes;
        string EndMunutes;
        string EndVoltage;
        string MaxCurrent;

        public RtChargeStageAttribute(string operationDate, string munuteOfStart, string endVoltage, string maxCurrent, string minutesOfEnd)
            : base(operationDate, true)
        {
            this.StartMunutes = munuteOfStart;
            this.EndMunutes = minutesOfEnd;
            this.EndVoltage = endVoltage;
            this.MaxCurrent = maxCurrent;
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            Infra.StageInfo tmp_stage_info = new Infra.StageInfo();
            
            long start_mintues = GetAnyLikeInteger(db_Source[this.StartMunutes]);
            long end_minutes = GetAnyLikeInteger(db_Source[this.EndMunutes]);

            // CalculateCorrect gives zero when either counter is 0xFFFF or end is below start;
            // otherwise start 10 and end 25 give 15 minutes.
            tmp_stage_info.Duration = CalculateCorrect(start_mintues, end_minutes);

            int end_voltage = (Int32)GetAnyLikeInteger(db_Source[this.EndVoltage]);
            int max_current = (Int32)GetAnyLikeInteger(db_Source[this.MaxCurrent]);

            tmp_stage_info.Battery = new Infra.BatteryInfo(){AVG_current=-1,Max_current=max_current,Min_voltage=-1,Voltage=end_voltage};


            // Start_date_time keeps its default when the operation date is DBNull; the multiplier
            // 60000 turns the start minute count into milliseconds for GetWeekDay.
            DateTime dtNow = DateTime.MinValue;
            if (db_Source[this.ColName] != DBNull.Value)
            {
                dtNow = (DateTime)db_Source[this.ColName];
                tmp_stage_info.Start_date_time = GetWeekDay(dtNow, this.SureSunday, db_Source[this.StartMunutes], 60000);
            }

            return tmp_stage_info;
        }

        private TimeSpan CalculateCorrect(long start, long end)
        {
            if (end == 0xFFFF || start == 0xFFFF)
            {
                return new TimeSpan();
            }
            long sum = end - start;
            
            if (sum >= 0)
                {
                return new TimeSpan(sum * 60 * 1000 * 10000);
            }
            return new TimeSpan();
        }
    }
}
