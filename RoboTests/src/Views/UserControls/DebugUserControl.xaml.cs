using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for DebugUserControl.xaml
    /// </summary>
    public partial class DebugUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, whose controls bind the view model set as DataContext by MainWindow.
        /// </summary>
        public DebugUserControl()
        {
            InitializeComponent();
        }
    }
}
