/*
 * Two XAML markup extensions read a setting from ConfigurationHelper.AppSettings by Key once, when
 * the markup is loaded. The first returns it as a double if it parses, else as a bool, else as the
 * raw string, and null when the key is absent. The second turns a parsable boolean setting into
 * Visible or FalseMode, and any other case into FalseMode.
 */
using Infra.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace UIResources.MarkupExtensions
{
    public class ConfigurationValueMarkupExtension : MarkupExtension
    {
        public string Key { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
           
            if (ConfigurationHelper.AppSettings.ContainsKey(Key))
            {
                // The double parse runs first, so "1" yields the double 1.0 and never true, while
                // "true" fails as a double and comes back as a bool.
                if(double.TryParse(ConfigurationHelper.AppSettings[Key], out double num))
                    return num;
                else if(bool.TryParse(ConfigurationHelper.AppSettings[Key], out bool b))
                    return b;
                return ConfigurationHelper.AppSettings[Key];
            }
            else
                return null;
        }
       
    }

    public class ConfigurationVisibilityMarkupExtension : MarkupExtension
    {
        public string Key { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            
            if (ConfigurationHelper.AppSettings.ContainsKey(Key) && bool.TryParse(ConfigurationHelper.AppSettings[Key], out bool v))
            {
                return v ? Visibility.Visible : FalseMode;
            }
            else
                return FalseMode;
        }
        /// <summary>
        /// Used both for a false setting and for a missing or unparsable one; it defaults to
        /// Collapsed.
        /// </summary>
        public Visibility FalseMode { get; set; } = Visibility.Collapsed;
    }
}
