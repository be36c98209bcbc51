/*
 * A parameter that maps integer codes to display texts and holds a fallback text, returning both
 * through overrides whose base versions throw NotImplementedException.
 */
using Infra.Interfaces;
using System.Collections.Generic;

namespace Infra.ViewDataObject
{
    public class TextList : ViewDataObjectBase<Dictionary<int, string>>
    {
        public Dictionary<int, string> Values;
        public string DefaultText;
        public TextList(int paramIndex, string name, string unit, string location, int division, int multiplication, int upperThreshold, int lowerThreshold, Dictionary<int, string> values, string defaultText, string commandSource = "", string commandMethod = "")
            : base(paramIndex, name, unit, location, division, multiplication, upperThreshold, lowerThreshold, commandSource, commandMethod)
        {
            // Keeps the caller's dictionary itself, not a copy, so later edits to it show through
            // GetTextList.
            Values = values;
            DefaultText = defaultText;
        }
        public override Dictionary<int, string> GetTextList()
        {
            return Values;
        }
        public override string GetDefaultText()
        {
            return DefaultText;
        }
    }
}
