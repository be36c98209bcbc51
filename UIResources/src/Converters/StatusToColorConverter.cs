/*
 * Turns a connection status into a WPF Color for one-way data binding. Each of the four named
 * statuses maps to its own hex colour constant, which ColorConverter parses on every call. The
 * remote-connection grey is also the fallback for unlisted enum values and for any input that is
 * not a ConnectionStatusEnum, including null. ConvertBack throws, so the converter cannot write
 * values back to a source.
 */
using Server;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace UIResources.Converters
{
    public class StatusToColorConverter : IValueConverter
    {
        /// <summary>
        /// Strings use the #AARRGGBB form; FF alpha makes each colour fully opaque.
        /// </summary>
        private const string DEFAULT_CONNECTED_COLOR = "#FF008F4A";
        private const string DEFAULT_DISCONNECTED_COLOR = "#FFB40012";
        private const string DEFAULT_DEVICE_CONNECTING_COLOR = "#FFFFDC6B";
        private const string DEFAULT_REMOTE_CONNECTION_COLOR = "#FF4D4D4D";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or other types fail this match and fall through to grey.
            if (value is ConnectionStatusEnum type)
            {
                switch (type)
                {
                    case ConnectionStatusEnum.RemoteConnection:
                        return (Color)ColorConverter.ConvertFromString(DEFAULT_REMOTE_CONNECTION_COLOR);
                    case ConnectionStatusEnum.Disconnected:
                        return (Color)ColorConverter.ConvertFromString(DEFAULT_DISCONNECTED_COLOR);
                    case ConnectionStatusEnum.DeviceConnecting:
                        return (Color)ColorConverter.ConvertFromString(DEFAULT_DEVICE_CONNECTING_COLOR);
                    case ConnectionStatusEnum.Connected:
                        return (Color)ColorConverter.ConvertFromString(DEFAULT_CONNECTED_COLOR);
                    // Reached by integers cast to the enum that match no named member.
                    default:
                        return (Color)ColorConverter.ConvertFromString(DEFAULT_REMOTE_CONNECTION_COLOR);
                }
            }
            return (Color)ColorConverter.ConvertFromString(DEFAULT_REMOTE_CONNECTION_COLOR);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any two-way binding that pushes a value back will raise this.
            throw new NotImplementedException();
        }
    }
}
