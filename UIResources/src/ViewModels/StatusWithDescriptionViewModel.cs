using Infra.Interfaces;

namespace UIResources.ViewModels
{
    /// <summary>
    /// An entry of the blood test view: a pass/fail result with its description; the view follows
    /// the result as it is set.
    /// </summary>
    public class StatusWithDescriptionViewModel : IBloodTestModelBase
    {
        public string Description { get; set; }
        public ITestParamResult Result { get; }

        public StatusWithDescriptionViewModel(ITestParamResult result)
        {
            Result = result;
        }
    }
}
