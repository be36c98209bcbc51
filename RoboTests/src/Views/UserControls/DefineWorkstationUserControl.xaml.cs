/*
 * Code-behind that only loads the control's XAML layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace RoboTests.Views.UserControls
{
    /// <summary>
    /// Interaction logic for DefineWorkstationUserControl.xaml
    /// </summary>
    public partial class DefineWorkstationUserControl : UserControl
    {
        public DefineWorkstationUserControl()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
