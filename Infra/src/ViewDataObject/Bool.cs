/*
 * A two-state parameter that stores a text and an integer for its on and off states and returns
 * them through the four getter overrides; the base versions of those getters throw
 * NotImplementedException.
 */
using Infra.Interfaces;


namespace Infra.ViewDataObject
{
    public class Bool : ViewDataObjectBase<bool>
    {
        public string OnText;
        public string OffText;
        public int OnValue;
        public int OffValue;

        /// <summary>
        /// By default OnValue is 0 and OffValue is 1, so callers that omit them get on mapped to 0;
        /// Bit forwards the same defaults.
        /// </summary>
        public Bool(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, string onText, string offText, int onValue = 0, int offValue = 1, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            OnText = onText;
            OffText = offText;
            OnValue = onValue;
            OffValue = offValue;
        }

        public override string GetOnText()
        {
            return OnText;
        }
        public override string GetOffText()
        {
            return OffText;
        }
        public override int GetOnValue()
        {
            return OnValue;
        }
        public override int GetOffValue()
        {
            return OffValue;
        }
    }
}
