/*
 * A date-time parameter that keeps a format string from its constructor and returns it from
 * GetFormat, where the base version throws NotImplementedException; the value itself still lives
 * in the base class's string Value.
 */
using Infra.Interfaces;
using System;

namespace Infra.ViewDataObject
{
    /// <summary>
    /// Definition of value parameter
    /// </summary>
    public class DateTimeValue : ViewDataObjectBase<DateTime>
    {
        public string Format { get; set; }

        public DateTimeValue(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, string format, string commandSource = "", string commandMethod = "")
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
