using GalaSoft.MvvmLight.Command;
using Infra;
using System.Windows.Input;

namespace UIResources.ViewModels.PopupDialogViewModels
{
    /// <summary>
    /// The text box of a pop-up; the keys pressed in it go to KeyPressedCommand.
    /// </summary>
    public class InputTextViewModel : NotifyBase
    {
        public bool IsVisible { get; set; } = true;
        public string WaterMark { get; set; }
        public string RegexFormat { get; set; }
        public RelayCommand<KeyEventArgs> KeyPressedCommand { get; set; }

        private string _inputText;
        public string InputText
        {
            get { return _inputText; }
            set
            {
                _inputText = value;
                OnPropertyChanged();
            }
        }
    }
}
