/*
 * Contract exposing a settable MVVM Light command for closing a window.
 */
using GalaSoft.MvvmLight.Command;

namespace UIResources.Services
{
    public interface ICloseWindow
    {
        RelayCommand CloseWindowCommand { get; set; }
    }
}
