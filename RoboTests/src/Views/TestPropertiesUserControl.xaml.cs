using System.Windows;
using System.Windows.Controls;

namespace RoboTests.Views
{
    /// <summary>
    /// Interaction logic for TestPropertiesUserControl.xaml
    /// </summary>
    public partial class TestPropertiesUserControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; its data context is the TestPropertiesViewModel.
        /// </summary>
        public TestPropertiesUserControl()
        {
            InitializeComponent();
        }
    }
}
