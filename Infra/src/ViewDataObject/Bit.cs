/*
 * Extends the on/off parameter with a list of IDMessage entries passed in at construction, and
 * exposes that list through GetBitIDs, which in the base class throws NotImplementedException; the
 * on/off texts and values stay with Bool.
 */
using Infra.General_Classes;
using Infra.Interfaces;
using System.Collections.Generic;

namespace Infra.ViewDataObject
{
    public class Bit : Bool
    {
        public List<IDMessage> BitIDs;
        public Bit(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, List<IDMessage> bitIDs, string onText, string offText, int onValue = 0, int offValue = 1, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, onText, offText, onValue, offValue, commandSource, commandMethod)
        {
            BitIDs = bitIDs;
        }

        public override List<IDMessage> GetBitIDs()
        {
            return BitIDs;
        }
    }
}
