using System;
using System.Reflection;

namespace Infra.Helpers
{
    public class RegistryHelper
    {
        // AppType must be set in project properties (AssemblyInfo)
        private static string AppType = null;
        private static string ProjType = null;
        private static string COMPANY_NAME = "DALRONO";

        /// <summary>
        /// Opened once during static initialization. It is null if HKCU\Software cannot be opened,
        /// and GetAppVersion relies on it being non-null.
        /// </summary>
        private static Microsoft.Win32.RegistryKey SOFTWARE_KEY = GetSoftwareSubKey();

        public static Version GetAppVersion()
        {
            Version version = new Version("0.0.0.0");//default version value
            Microsoft.Win32.RegistryKey currentAppVersionKey = SOFTWARE_KEY.OpenSubKey(COMPANY_NAME + "\\" + GetAppType() + " (" + GetProjectType() + ")");
            if (currentAppVersionKey != null)//if the application version registry value is exists
            {
                object ver = currentAppVersionKey.GetValue("Version");
                if (ver != null)//if version value exists
                {
                    Version.TryParse(ver.ToString(), out version);
                }
            }
            return version;
        }

        private static Microsoft.Win32.RegistryKey GetSoftwareSubKey()
        {
            Microsoft.Win32.RegistryKey software = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software");

            if (software != null)
                return software;
            else
                return null;
        }

        /// <summary>
        /// The Configuration attribute is cached after the first hit. When the attribute is absent,
        /// the result stays null and the lookup repeats on every call.
        /// </summary>
        private static string GetProjectType()
        {
            if (ProjType != null)
                return ProjType;

            // Get Basic Assembly Information by casting the return value of the GetEntryAssembly method
            //   GetEntryAssembly returns an object of type System.Reflection.Assembly
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // Find out if any attributes are applied to the entry point
            object[] config = entryAssembly.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
            // Declare AssemblyConfigurationAttribute
            AssemblyConfigurationAttribute ConfigurationAttribute = null; // Create an empty object of type AssemblyConfigurationAttribute
            if (config.Length != 0) // if Configuration attribute exists
            {
                ConfigurationAttribute = config[0] as AssemblyConfigurationAttribute; // set the value of the Configuration in AssemblyInfo.cs file
                ProjType = ConfigurationAttribute.Configuration;
            }
            return ProjType;
        }

        /// <summary>
        /// The Product attribute is cached after the first hit. When it is absent, null is returned
        /// and used in the registry path.
        /// </summary>
        private static string GetAppType()
        {
            // If AppType already cached, return it
            if (AppType != null)
                return AppType;

            // Get Basic Assembly Information by casting the return value of the GetEntryAssembly method
            //   GetEntryAssembly returns an object of type System.Reflection.Assembly
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // Find out if any attributes are applied to the entry point
            object[] product = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // Declare AssemblyProductAttribute
            AssemblyProductAttribute productAttribute = null; // Create an empty object of type AssemblyProductAttribute
            if (product.Length != 0) // if AssemblyProduct attribute exists
            {
                productAttribute = product[0] as AssemblyProductAttribute; // set the value of the Product in AssemblyInfo.cs file
                AppType = productAttribute.Product;
            }
            return AppType;
        }

    }

}
