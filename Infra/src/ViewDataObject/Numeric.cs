/*
 * An integer parameter that sets its minimum and maximum, 0 and 100 unless given, and overrides
 * the int getter and setter that throw in the base class.
 */
using Infra.Interfaces;
using System.Windows;

namespace Infra.ViewDataObject
{
    /// <summary>
    /// Definition of any other
    /// </summary>
    public class Numeric : ViewDataObjectBase<int>
    {
        public Numeric(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, int minValue = 0, int maxValue = 100, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public override int GetIntValue()
        {
            return IntValue;
        }
        /// <summary>
        /// Keeps both representations in step: SetIntValue(42) leaves IntValue at 42 and Value at
        /// "42".
        /// </summary>
        public override void SetIntValue(int value)
        {
            IntValue = value;
            Value = value.ToString();
        }
    }
}
