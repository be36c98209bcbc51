using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralInfoUserControl.xaml
    /// </summary>
    public partial class GeneralInfoUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, whose controls bind the view model set as DataContext by MainWindow.
        /// </summary>
        public GeneralInfoUserControl()
        {
            InitializeComponent();
        }
    }
}
