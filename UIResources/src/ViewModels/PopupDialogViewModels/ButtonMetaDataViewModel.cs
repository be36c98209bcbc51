using GalaSoft.MvvmLight.Command;
using Infra;
using System.Windows.Input;

namespace UIResources.ViewModels.PopupDialogViewModels
{
    /// <summary>
    /// One button of a pop-up; Key is the shortcut key of the button (Key.None for none).
    /// </summary>
    public class ButtonMetaDataViewModel
    {
        public string Text { get; set; }
        public InteractionTypeEnum ButtonType { get; set; }
        public Key Key { get; set; }
        public RelayCommand ClickCommand { get; set; }
    }
}
