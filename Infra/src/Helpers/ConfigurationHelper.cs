/*
 * Holds application settings in one static string dictionary. Init fills it from the executable's
 * appSettings section, and callers can add values of their own.
 */
using System.Collections.Generic;
using System.Configuration;

namespace Infra.Helpers
{
    public static class ConfigurationHelper
    {

        public static Dictionary<string, string> AppSettings { get; } = new Dictionary<string, string>();

        public static void InsertConfigValue(string key, string value)
        {
            // Add throws on a key that is already present, so running Init twice or inserting a
            // key the config file already set fails.
            AppSettings.Add(key, value);
        }

        public static void InsertVisibilityValues(Dictionary<string, bool> manyValues)
        {
            foreach (var onePair in manyValues)
            {
                // Existing keys win. A visibility flag is stored only when no setting has that
                // key, as "True" or "False".
                if (!AppSettings.ContainsKey(onePair.Key))
                    AppSettings.Add(onePair.Key, onePair.Value.ToString());
                
            }
        }

        public static void Init()
        {

            Configuration configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigurationSection appSettings = configFile.GetSection("appSettings");
            if (appSettings != null)
            {
                foreach (KeyValueConfigurationElement item in appSettings.CurrentConfiguration.AppSettings.Settings)
                {
                    InsertConfigValue(item.Key, item.Value);
                }
            }
        }
    }
}
