/*
 * Holds a description string through a plain get/set property over a private field, with no
 * validation.
 */
using Infra.Interfaces;
using System.Xml.Serialization;

namespace Infra.BloodTestModels
{
    public class BloodTestModelBase : IBloodTestModelBase
    {
        string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
    }
}
