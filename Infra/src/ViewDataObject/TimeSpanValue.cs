/*
 * A schedule-time parameter that, like DateTimeValue, stores a format string and returns it from
 * GetFormat, the only override it adds over the base class, whose version throws
 * NotImplementedException.
 */
using Infra.Interfaces;
using System;

namespace Infra.ViewDataObject
{
    /// <summary>
    /// Definition of schedule time parameter
    /// </summary>    
    public class TimeSpanValue : ViewDataObjectBase<DateTime>
    {
        public string Format { get; set; }

        public TimeSpanValue(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, string format, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            Format = format;
        }

        public override string GetFormat()
        {
            return Format;
        }
    }
}
