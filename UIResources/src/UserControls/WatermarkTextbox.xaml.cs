/*
 * Text box control exposing two dependency properties: a hint string and the entered text, which
 * bindings can target from outside.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIResources.UserControls
{
    /// <summary>
    /// Interaction logic for WatermarkTextbox.xaml
    /// </summary>
    /// 
    public partial class WatermarkTextbox : UserControl
    {
        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set { SetValue(WatermarkTextProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string, so an unset watermark shows nothing.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty =
            DependencyProperty.Register("WatermarkText", typeof(string), typeof(WatermarkTextbox), new PropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// A binding on Text with no Mode is two-way and updates its source on each change rather
        /// than on focus loss; it starts as null.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register
            (
                "Text",  // Bound property
                typeof(string), // bound property type
                typeof(WatermarkTextbox), // parent type
                new FrameworkPropertyMetadata()
                {
                    BindsTwoWayByDefault = true,
                    DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                    DefaultValue = null
                }
            );



        public WatermarkTextbox()
        {
            InitializeComponent();
        }
    }
}
