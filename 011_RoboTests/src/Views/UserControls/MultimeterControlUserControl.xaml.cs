using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for MultimeterControlUserControl.xaml
    /// </summary>
    public partial class MultimeterControlUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML. The layout grid has no content yet.
        /// </summary>
        public MultimeterControlUserControl()
        {
            InitializeComponent();
        }
    }
}
