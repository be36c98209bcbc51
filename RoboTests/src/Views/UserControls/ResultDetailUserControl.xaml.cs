/*
 * Code-behind whose constructor just builds the control from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for ResultDetailUserControl.xaml
    /// </summary>
    public partial class ResultDetailUserControl : UserControl
    {
        public ResultDetailUserControl()
        {
            // This must run before any XAML element is used.
            InitializeComponent();
        }
    }
}
