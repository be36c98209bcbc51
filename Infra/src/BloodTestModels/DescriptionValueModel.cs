/*
 * Adds a string Value to the inherited Description, each a plain get/set over a private field.
 */
using System.Xml.Serialization;

namespace Infra.BloodTestModels
{
    public class DescriptionValueModel : BloodTestModelBase
    {
        string _value;

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
