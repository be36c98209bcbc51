/*
 * Holds the results of one BIT for the blood test view. SetDataToBloodTest turns each result into
 * one entry of ProgressTestResults, and the view binds to that list. The name, error text, error
 * entry and state properties each raise a change notice through OnPropertyChanged when they are
 * set.
 */
using Infra;
using Infra.Interfaces;
using Infra.Testing;
using System.Collections.ObjectModel;

namespace UIResources.ViewModels
{
    /// <summary>
    /// The results of one BIT as the blood test view shows them.
    /// </summary>
    public class BloodTestContainerViewModel : NotifyBase
    {
        /// <summary>
        /// This property is get-only, so the view binds to one collection for the life of the
        /// object and only its items change.
        /// </summary>
        public ObservableCollection<IBloodTestModelBase> ProgressTestResults { get; } = new ObservableCollection<IBloodTestModelBase>();
        public ObservableCollection<ProgressGaugeViewModel> ProgressTestResultsMin { get; } = new ObservableCollection<ProgressGaugeViewModel>();
        public ObservableCollection<ProgressGaugeViewModel> ProgressTestResultsMax { get; } = new ObservableCollection<ProgressGaugeViewModel>();
        public ObservableCollection<ProgressGaugeViewModel> ProgressTestResultsBand { get; } = new ObservableCollection<ProgressGaugeViewModel>();

        private string _blood_test_name;
        public string Blood_test_name
        {
            get { return _blood_test_name; }
            // The setter does not compare values, so setting the same name again still raises a
            // change notice.
            set
            {
                _blood_test_name = value;
                OnPropertyChanged();
            }
        }

        private string _blood_test_errors;
        public string Blood_test_errors
        {
            get { return _blood_test_errors; }
            set
            {
                _blood_test_errors = value;
                OnPropertyChanged();
            }
        }

        private DescriptionValueViewModel _blood_test_error;
        public DescriptionValueViewModel Blood_test_error
        {
            get { return _blood_test_error; }
            set
            {
                _blood_test_error = value;
                OnPropertyChanged();
            }
        }

        private StatusWithDescriptionViewModel _blood_test_state;
        public StatusWithDescriptionViewModel Blood_test_state
        {
            get { return _blood_test_state; }
            set
            {
                _blood_test_state = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// One entry per BIT result, in the form the server gave it for display: a number becomes
        /// a gauge against its limits, a test state a pass/fail status, anything else a text value.
        /// </summary>
        public void SetDataToBloodTest(BIT bit)
        {
            // Results are read in the order of bit.BITResults and appended after any entries
            // already in the list, so calling this again for another BIT adds to the earlier
            // entries instead of replacing them.
            foreach (ITestParamResult result in bit.BITResults)
            {
                // A missing limit becomes 0 and its flag is false. For example, a result with only
                // MaxValue 5 gives MinValue 0, MaxValue 5, IsMin false and IsMax true.
                if (result.GetValueType() == typeof(double))
                    ProgressTestResults.Add(new ProgressGaugeViewModel
                    {
                        Description = result.GroupName,
                        Value = result.GetValue<double>(),
                        MinValue = result.MinValue ?? 0,
                        MaxValue = result.MaxValue ?? 0,
                        IsMin = result.MinValue.HasValue,
                        IsMax = result.MaxValue.HasValue
                    });
                else if (result.GetValueType() == typeof(TestState))
                    ProgressTestResults.Add(new StatusWithDescriptionViewModel(result) { Description = result.GroupName });
                else
                    ProgressTestResults.Add(new DescriptionValueViewModel { Description = result.GroupName, Value = result.GetValueString() });
            }
        }
    }
}
