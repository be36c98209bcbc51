using System;

namespace Infra
{
    /// <summary>
    /// One charge stage of a robot operation: whether it ran (execute), its times and the battery
    /// readings taken in it.
    /// </summary>
    public class StageInfo
    {
        public bool execute { get; set; }
        public DateTime Start_date_time { get; set; }
        public DateTime End_date_time { get; set; }
        public TimeSpan Duration { get; set; }
        public BatteryInfo Battery { get; set; } = new BatteryInfo();
    }
}
