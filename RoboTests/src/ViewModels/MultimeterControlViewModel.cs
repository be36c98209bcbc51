using Infra;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Infra.Testing;
using Server;

namespace RoboTests.ViewModels
{
    /// <summary>
    /// Lets an operator query one multimeter; every command writes its reply into Value for
    /// display.
    /// </summary>
    public class MultimeterControlViewModel : NotifyBase
    {
        private TestDevice Multimeter;

        #region Life Cycle

        /// <summary>
        /// Constructor.
        /// </summary>
        public MultimeterControlViewModel(TestDevice multimeter)
        {
            Multimeter = multimeter;
            // No CanExecute is given, so these commands are always enabled.
            GetIdentityCommand = new RelayCommand(GetIdentity);
            ReadCurrentCommand = new RelayCommand(ReadCurrent);
            ResetCommand = new RelayCommand(Reset);
            CheckBatteryCommand = new RelayCommand(CheckBattery);
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Command to read the Multimeter values.
        /// </summary>
        public RelayCommand ReadCurrentCommand { get; set; }


        /// <summary>
        /// Command to read DMM identity
        /// </summary>
        public RelayCommand GetIdentityCommand { get; set; }

        /// <summary>
        /// Command to reset the DMM
        /// </summary>
        public RelayCommand ResetCommand { get; set; }

        /// <summary>
        /// Command to check Multimeter battery.
        /// </summary>
        public RelayCommand CheckBatteryCommand { get; set; }


        private string _value;

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Raised on every set, even with an unchanged value, so repeating a query still
                // refreshes the view.
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Reads the Multimeter identity
        /// </summary>
        private void GetIdentity()
        {
            // Runs synchronously on the calling thread, so the screen waits until the multimeter
            // replies.
            Value = Manager.MultimeterGetIdentity(Multimeter);
        }

        /// <summary>
        /// Reads the Multimeter values
        /// </summary>
        private void ReadCurrent()
        {
            // Non-text replies are turned into text so one Value property can show every kind of
            // reply.
            Value = Manager.MultimeterReadValues(Multimeter).ToString();
        }

        /// <summary>
        /// Resets the Multimeter
        /// </summary>
        private void Reset()
        {
            Value = Manager.MultimeterReset(Multimeter).ToString();
        }

        /// <summary>
        /// Checks the Multimeter battery
        /// </summary>
        private void CheckBattery()
        {
            Value = Manager.MultimeterCheckBattery(Multimeter).ToString();
        }

        #endregion
    }
}
