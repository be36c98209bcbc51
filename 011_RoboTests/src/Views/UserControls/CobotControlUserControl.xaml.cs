using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for CobotControlUserControl.xaml
    /// </summary>
    public partial class CobotControlUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The layout grid has no content yet.
        /// </summary>
        public CobotControlUserControl()
        {
            InitializeComponent();
        }
    }
}
