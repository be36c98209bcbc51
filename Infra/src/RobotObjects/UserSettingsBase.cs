using System;
using System.Collections.Generic;
using System.Linq;
using Infra.General_Classes;
using Newtonsoft.Json;

namespace Infra.RobotObjects
{
    /// <summary>
    /// The user settings of a robot, as read from and written to its EEPROM. Each settings group
    /// is a Setting, whose Success tells whether it was read from the robot or confirmed by it.
    /// </summary>
    public abstract class UserSettingsBase : NotifyBase
    {
        public class Setting
        {
            public bool Success { get; set; }
        }

        public class OnOffSetting : Setting
        {
            public bool OnOff { get; set; }
        }

        public class SignalTypeSetting : Setting
        {
            public RobotSignalType SignalType { get; set; }
        }

        /// <summary>
        /// The days of the week in DayOfWeek order; a day's Index is its bit in the robot's day
        /// bitmap and State is true when the robot mows on that day.
        /// </summary>
        public class SchedulerSettingBase : Setting
        {
            [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
            public List<BitState> ActiveDays { get; set; } =
                Enumerable.Range(0, 7).Select(i => new BitState(i, ((DayOfWeek)i).ToString(), false)).ToList();
        }

        /// <summary>
        /// True when every settings group succeeded.
        /// </summary>
        public bool Success()
        {
            return GetType().GetProperties().Select(p => p.GetValue(this)).OfType<Setting>().All(s => s.Success);
        }

        /// <summary>
        /// Marks every settings group as not succeeded, so a group that a send never reaches
        /// reports false.
        /// </summary>
        public void ClearSuccess()
        {
            foreach (Setting setting in GetType().GetProperties().Select(p => p.GetValue(this)).OfType<Setting>())
                setting.Success = false;
        }
    }
}
