using Infra.Interfaces;

namespace UIResources.ViewModels
{
    /// <summary>
    /// An entry of the blood test view: a description and a value as text.
    /// </summary>
    public class DescriptionValueViewModel : IBloodTestModelBase
    {
        public string Description { get; set; }
        public string Value { get; set; }
    }
}
