using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for CameraUserControl.xaml
    /// </summary>
    public partial class CameraUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML, which holds a WPFMediaKit video capture element.
        /// </summary>
        public CameraUserControl()
        {
            InitializeComponent();
        }
    }
}
