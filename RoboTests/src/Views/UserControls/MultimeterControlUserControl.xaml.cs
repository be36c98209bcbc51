using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for MultimeterControlUserControl.xaml
    /// </summary>
    public partial class MultimeterControlUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, whose controls bind the view model set as DataContext by MainWindow.
        /// </summary>
        public MultimeterControlUserControl()
        {
            InitializeComponent();
        }
    }
}
