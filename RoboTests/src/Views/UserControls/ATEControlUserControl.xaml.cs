using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for ATEControlUserControl.xaml
    /// </summary>
    public partial class ATEControlUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, whose controls bind the view model set as DataContext by MainWindow.
        /// </summary>
        public ATEControlUserControl()
        {
            InitializeComponent();
        }
    }
}
