/*
 * Code-behind for the wait sign control; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls
{
    /// <summary>
    /// Interaction logic for WaitSignControl.xaml
    /// </summary>
    public partial class WaitSignControl : UserControl
    {
        public WaitSignControl()
        {
            InitializeComponent();
        }
    }
}
