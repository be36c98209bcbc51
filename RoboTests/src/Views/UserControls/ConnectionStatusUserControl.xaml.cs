/*
 * Code-behind that only loads its XAML through InitializeComponent and adds no logic of its own.
 */
using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for ConnectionStatusUserControl.xaml
    /// </summary>
    public partial class ConnectionStatusUserControl : UserControl
    {
        public ConnectionStatusUserControl()
        {
            InitializeComponent();
        }

    }
}
