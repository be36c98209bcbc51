/*
 * Shows a view model modally in a new tool-style window that hosts ToolWindowHostUserControl with
 * the view model as DataContext. The one-argument overload also catches and ignores any exception.
 * The titled overload centres on the screen, keeps the size within fixed bounds, and gives an
 * ICloseWindow view model a command that closes its own window.
 */
using GalaSoft.MvvmLight.Command;
using Infra.Interfaces;
using System.Windows;

namespace UIResources.Services
{
    public class WindowService : IWindowService
    {
        public void ShowToolWindowDialog(object viewModel)
        {
            try
            {

                Window win = new Window();
                win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                win.SizeToContent = SizeToContent.WidthAndHeight;
                var ucItemToolWindow = new UserControls.ToolWindowHostUserControl();


                ucItemToolWindow.DataContext = viewModel;
                win.Content = ucItemToolWindow;
                win.WindowStyle = WindowStyle.ToolWindow;

                // ShowDialog blocks until the window closes; any exception from building or
                // showing it is caught and ignored here.
                win.ShowDialog();


            }
            catch
            {

            }
        }
        /// <summary>
        /// Holds the last window opened by the titled overload.
        /// </summary>
        static Window win;

        /// <summary>
        /// A call with only a view model binds to the other overload, since C# prefers the
        /// candidate that needs no default argument; this overload needs an explicit title
        /// argument, null included.
        /// </summary>
        public void ShowToolWindowDialog(object viewModel, string title = null)
        {
            win = new Window();
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            win.SizeToContent = SizeToContent.WidthAndHeight;

            win.ResizeMode = ResizeMode.NoResize;
            // Combined with SizeToContent, the window takes the content's size within 600 to 800
            // wide and 400 to 600 high, and the user cannot resize it.
            win.MinHeight = 400;
            win.MinWidth = 600;
            win.MaxHeight = 600;
            win.MaxWidth = 800;
            var ucItemToolWindow = new UserControls.ToolWindowHostUserControl();

            ucItemToolWindow.DataContext = viewModel;
            if(viewModel is ICloseWindow)
            {
                // Captured in a local, so the command closes this window even after the static
                // field points to a later one.
                var ownWin = win;
                (viewModel as ICloseWindow).CloseWindowCommand = new RelayCommand(() => ownWin.Close());
            }
            win.Content = ucItemToolWindow;
            win.WindowStyle = WindowStyle.ToolWindow;
            // A null title becomes an empty title.
            win.Title = title == null ? "" : title;
            win.ShowDialog();


        }
    }
}
