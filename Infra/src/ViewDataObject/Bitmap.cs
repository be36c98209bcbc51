/*
 * A parameter that carries a list of BitState entries and returns it from GetBitsState, replacing
 * the base version that throws NotImplementedException.
 */
using Infra.General_Classes;
using Infra.Interfaces;
using System.Collections.Generic;

namespace Infra.ViewDataObject
{
    public class Bitmap : ViewDataObjectBase<bool>
    {
        public List<BitState> BitsState;
        public Bitmap(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, List<BitState> bitsState, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            BitsState = bitsState;
        }

        /// <summary>
        /// Returns the same list object handed to the constructor, so callers see any later changes
        /// to it.
        /// </summary>
        public override List<BitState> GetBitsState()
        {
            return BitsState;
        }
    }
}
