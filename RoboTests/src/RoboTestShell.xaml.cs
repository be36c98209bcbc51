/*
 * Hosts the main frame: once loaded, the window navigates it to a splash page given this window
 * and the MainWindow type, and Window_MouseDown lets a left press drag the window.
 */
using System.Windows;
using System.Windows.Input;

namespace RoboTests
{
    /// <summary>
    /// Interaction logic for RoboTestShell.xaml
    /// </summary>
    public partial class RoboTestShell : Window
    {
        public RoboTestShell()
        {
            InitializeComponent();
            // Navigation waits for Loaded, after InitializeComponent has built MainFrame.
            Loaded += Shell_Loaded;
        }

        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            MainFrame.NavigationService.Navigate(new UIResources.UserControls.SplashScreenPage(this, typeof(MainWindow)));
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove needs the left button held, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left) DragMove();
        }
    }
}
