/*
 * Code-behind whose constructor only loads the choice view's XAML layout; it adds no logic of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls.PopupDialogViews
{
    /// <summary>
    /// Interaction logic for ChoiceView.xaml
    /// </summary>
    public partial class ChoiceView : UserControl
    {
        public ChoiceView()
        {
            InitializeComponent();
        }
    }
}
