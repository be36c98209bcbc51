/*
 * Code-behind with no logic beyond creating the control from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for RobotControlUserControl.xaml
    /// </summary>
    public partial class RobotControlUserControl : UserControl
    {
        public RobotControlUserControl()
        {
            // Loads and connects the child elements declared in the markup.
            InitializeComponent();
        }
    }
}
