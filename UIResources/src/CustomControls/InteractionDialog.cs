using System.Windows;
using System.Windows.Controls;
using UIResources.UserControls.PopupDialogViews;

namespace UIResources.CustomControls
{
    /// <summary>
    /// The place where UserInteractionService shows its pop-ups: the content (a
    /// PopupDialogViewModel) is drawn by a PopupMessageView, and the control is shown only while
    /// IsOpen is set.
    /// </summary>
    public class InteractionDialog : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(InteractionDialog),
                new PropertyMetadata(false, (d, e) => ((InteractionDialog)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public InteractionDialog()
        {
            Visibility = Visibility.Collapsed;
            ContentTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(PopupMessageView)) };
        }
    }
}
