/*
 * Multi-binding converter that picks one brush from a list by position. For example, values of a
 * two-brush list and index 1 return the second brush.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace UIResources.UserControls
{
    public class IndexToColorConverter : System.Windows.Data.IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be a List<Brush>; anything else, including null, throws.
            if (!(values[0] is List<Brush>))
                throw new Exception();

            List<Brush> brushes = values[0] as List<Brush>;
            // values[1] must be a boxed int, and it must be inside the list's range.
            int index = (int)values[1];
            return brushes[index];
        }


        /// <summary>
        /// Only one-way bindings work, because converting back always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
