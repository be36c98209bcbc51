using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for DebugUserControl.xaml
    /// </summary>
    public partial class DebugUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The layout grid has no content yet.
        /// </summary>
        public DebugUserControl()
        {
            InitializeComponent();
        }
    }
}
