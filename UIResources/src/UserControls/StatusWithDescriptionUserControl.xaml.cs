/*
 * Loads the status-with-description control's layout and defines a converter that turns a color
 * string into a solid brush for bindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace UIResources.UserControls
{
    /// <summary>
    /// Interaction logic for StatusWithDescriptionUserControl.xaml
    /// </summary>
    public partial class StatusWithDescriptionUserControl : UserControl
    {
        public StatusWithDescriptionUserControl()
        {
            InitializeComponent();
        }
    }
    public class StringToBrushConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Accepts anything whose ToString() ColorConverter understands, such as "Red" or
        /// "#FF0000", which gives an opaque red brush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    System.Windows.Media.Color c = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(value.ToString());
                    SolidColorBrush brush = new SolidColorBrush(c);

                    return brush;
                }
                // A null value gives no brush.
                return null;
            }
            catch
            {
                // Unparseable strings give null instead of throwing into the binding.
                return null;
            }
        }


        /// <summary>
        /// Only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }


}
