using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for ATEControlUserControl.xaml
    /// </summary>
    public partial class ATEControlUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The layout grid has no content yet.
        /// </summary>
        public ATEControlUserControl()
        {
            InitializeComponent();
        }
    }
}
