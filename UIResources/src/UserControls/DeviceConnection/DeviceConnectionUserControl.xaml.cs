/*
 * Code-behind for the device connection user control; it only loads the control's XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls.DeviceConnection
{
    /// <summary>
    /// Interaction logic for DeviceConnectionUserControl.xaml
    /// </summary>
    public partial class DeviceConnectionUserControl : UserControl
    {
        public DeviceConnectionUserControl()
        {
            InitializeComponent();
        }
    }
}
