using Infra.Interfaces;

namespace UIResources.ViewModels
{
    /// <summary>
    /// An entry of the blood test view: a measured value on a gauge; IsMin/IsMax say whether the
    /// test has a lower/upper limit (MinValue/MaxValue).
    /// </summary>
    public class ProgressGaugeViewModel : IBloodTestModelBase
    {
        public string Description { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double Value { get; set; }
        public bool IsMin { get; set; }
        public bool IsMax { get; set; }
    }
}
