using DTO;
using Infra.Helpers;
using System;
using System.Reflection;

namespace Infra.GlobalVariables
{
    public class ClientData
    {
        #region Static Methods

        /// <summary>
        /// Retrieve assembly info
        /// </summary>
        private static Assembly _entryAssembly;
        /// <summary>
        /// Initialize client data
        /// </summary>
        static ClientData()
        {
            // Order matters: _entryAssembly must be set before the Get*Type calls read it. Client,
            // Project and Version must also be set before the database name is built.
            _entryAssembly = Assembly.GetEntryAssembly();
            Client = GetClientType();
            Project = GetProjectType();
            Version = RegistryHelper.GetAppVersion();
            ClientDatabaseName = string.Format("{0}.{1}.{2}", Client, Project, Version);
            User = new UserData();
        }

        /// <summary>
        /// Client/Product type
        /// </summary>
        public static ClientType Client { get; }
        /// <summary>
        /// Project type
        /// </summary>
        public static ProjectType Project { get; }
        /// <summary>
        /// Application version
        /// </summary>
        public static Version Version { get; }
        /// <summary>
        /// Client database name
        /// </summary>
        public static string ClientDatabaseName { get; }

        /// <summary>
        /// User data
        /// </summary>
        public static UserData User { get; set; }

        /// <summary>
        /// Get project type
        /// </summary>
        /// <returns></returns>
        private static ProjectType GetProjectType()
        {
            string val = null;

            // Find out if Configuration attribute is applied
            object[] config = _entryAssembly.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
            // Declare AssemblyConfigurationAttribute
            AssemblyConfigurationAttribute attr = null; // Create an empty object of type AssemblyConfigurationAttribute

            // If Configuration attribute exists
            if (config.Length != 0)
            {
                // set the value of the Configiruation in AssemblyInfo.cs file
                attr = config[0] as AssemblyConfigurationAttribute;
                val = attr.Configuration;

            }

            // The Configuration string must match a ProjectType member name exactly. Otherwise
            // Enum.Parse throws, and the static constructor fails on first use of ClientData.
            return (ProjectType)Enum.Parse(typeof(ProjectType), val);
        }


        /// <summary>
        /// Get client type
        /// </summary>
        /// <returns></returns>
        private static ClientType GetClientType()
        {
            string val = null;

            // Find out if Product attribute is applied
            object[] product = _entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            // Declare AssemblyProductAttribute
            AssemblyProductAttribute attr = null; // Create an empty object of type AssemblyProductAttribute

            // If Product attribute exists
            if (product.Length != 0)
            {
                // set the value of the Product in AssemblyInfo.cs file
                attr = product[0] as AssemblyProductAttribute;
                val = attr.Product;

            }

            // The Product string must match a ClientType member name exactly, or type
            // initialization fails.
            return (ClientType)Enum.Parse(typeof(ClientType), val);
        }

        #endregion
    }
}
