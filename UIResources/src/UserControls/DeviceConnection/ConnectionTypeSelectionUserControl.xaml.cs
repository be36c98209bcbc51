/*
 * Code-behind for a connection type selection control; its constructor only loads the layout
 * defined in XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls.DeviceConnection
{
    /// <summary>
    /// Interaction logic for ConnectionTypeSelectionUserControl.xaml
    /// </summary>
    public partial class ConnectionTypeSelectionUserControl : UserControl
    {
        public ConnectionTypeSelectionUserControl()
        {
            InitializeComponent();
        }
    }
}
