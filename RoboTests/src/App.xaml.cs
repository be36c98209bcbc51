using System.Windows;

namespace RoboTests
{
    /// <summary>
    /// Starts the tool: the server side first (BootStrap), then the shell, which signs the operator
    /// in and opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new BootStrap().Run();
            new RoboTestShell().Show();
        }
    }
}
