/*
 * Code-behind for the status description-value user control; it only loads the control's XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls
{
    /// <summary>
    /// Interaction logic for StatusDescriptionValueUserControl.xaml
    /// </summary>
    public partial class StatusDescriptionValueUserControl : UserControl
    {
        public StatusDescriptionValueUserControl()
        {
            InitializeComponent();
        }
    }
}
