using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralInfoUserControl.xaml
    /// </summary>
    public partial class GeneralInfoUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The layout grid has no content yet.
        /// </summary>
        public GeneralInfoUserControl()
        {
            InitializeComponent();
        }
    }
}
