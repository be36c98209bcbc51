/*
 * A plain parameter that adds nothing to the base class, so only the shared members work and every
 * type-specific getter, such as GetFormat or GetIntValue, throws NotImplementedException.
 */
using Infra.Interfaces;

namespace Infra.ViewDataObject
{
    public class TextValue : ViewDataObjectBase<int>
    {
        public TextValue(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
        }
    }
}
