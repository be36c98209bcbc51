/*
 * Drains the progress bar pb from 100 to 0 over a timeout given in milliseconds, so the popup
 * shows how long it has left. The timeout comes from pb.Tag when the bar loads or its visibility
 * changes while visible, and from the view model's TimeOut when that property changes while the
 * bar is visible. A visibility change also subscribes the view to the view model's property
 * changes. Hovering the label fades the whole view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using UIResources.ViewModels.PopupDialogViewModels;

namespace UIResources.UserControls.PopupDialogViews
{
    /// <summary>
    /// Interaction logic for PopupMessageView.xaml
    /// </summary>
    public partial class PopupMessageView : UserControl
    {

        public PopupMessageView()
        {
            InitializeComponent();
            // Both events can start the countdown, so the bar animates whether it is already
            // visible at load or shown later.
            pb.IsVisibleChanged += PopupMessageView_IsVisibleChanged;
            pb.Loaded += Pb_Loaded;
        }

        private void PopupMessageView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs through the application dispatcher so the animation starts on the UI thread,
            // whichever thread raised the event.
            Application.Current.Dispatcher.Invoke(async () =>
            {
                if (e.PropertyName == nameof(PopupDialogViewModel.TimeOut))
                {
                    if (pb.IsVisible)
                    {
                        var t = (DataContext as PopupDialogViewModel).TimeOut;
                        if (t.HasValue)
                        {
                            // Integer division drops the fraction, so a TimeOut of 2500 gives a
                            // 2-second animation. Starting a new animation replaces any running
                            // one on pb.
                            pb.BeginAnimation(ProgressBar.ValueProperty,
                                new DoubleAnimation(100, 0, new Duration(TimeSpan.FromSeconds(t.Value / 1000))));
                        }
                    }
                }
            });
        }

        private void Pb_Loaded(object sender, RoutedEventArgs e)
        {
            if (pb.IsVisible)
            {
                // Tag holds the timeout in milliseconds as an int; a null Tag casts to null and no
                // animation starts.
                var s = (int?)pb.Tag;
                if (s.HasValue)
                    pb.BeginAnimation(ProgressBar.ValueProperty,
                    new DoubleAnimation(100, 0, new Duration(TimeSpan.FromSeconds(s.Value / 1000))));
            }
        }
        private void PopupMessageView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (pb.IsVisible)
            {
                var s = (int?)pb.Tag;
                if (s.HasValue)
                    pb.BeginAnimation(ProgressBar.ValueProperty,
                    new DoubleAnimation(100, 0, new Duration(TimeSpan.FromSeconds(s.Value / 1000))));
            }
            (DataContext as PopupDialogViewModel).PropertyChanged += PopupMessageView_PropertyChanged;
        }

        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            // Fades the entire control, not only the label, while the pointer is over it; leaving
            // restores full opacity.
            this.Opacity = 0.2;
        }

        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Opacity = 1.0;
        }
    }
}
