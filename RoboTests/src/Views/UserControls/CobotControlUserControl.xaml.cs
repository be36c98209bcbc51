using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for CobotControlUserControl.xaml
    /// </summary>
    public partial class CobotControlUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, whose controls bind the view model set as DataContext by MainWindow.
        /// </summary>
        public CobotControlUserControl()
        {
            InitializeComponent();
        }
    }
}
