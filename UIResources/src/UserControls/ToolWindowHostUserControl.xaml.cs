/*
 * Code-behind for the tool window host user control; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls
{
    /// <summary>
    /// Interaction logic for ToolWindowHostUserControl.xaml
    /// </summary>
    public partial class ToolWindowHostUserControl : UserControl
    {
        public ToolWindowHostUserControl()
        {
            InitializeComponent();
        }
    }
}
