/*
 * Reads the entry assembly's product, title and configuration attributes once, in the static
 * constructor, and exposes them as static strings that only this class can set.
 */
using System.Reflection;

namespace Infra.Helpers
{
    public static class ApplicationHelper
    {
        static ApplicationHelper()
        {
            Assembly asm = Assembly.GetEntryAssembly();
            // Only the first attribute of each kind is read. When the assembly does not declare
            // that attribute, the matching property stays null.
            var agroup = asm.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (agroup.Length > 0)
            {
                ApplicationName = (agroup[0] as AssemblyProductAttribute).Product;
            }
            agroup = asm.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            if (agroup.Length > 0)
            {
                ApplicationTitle = (agroup[0] as AssemblyTitleAttribute).Title;
            }
            agroup = asm.GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
            if (agroup.Length > 0)
            {
                // ProjectType holds the AssemblyConfiguration text as written, not a value derived
                // from it.
                ProjectType = (agroup[0] as AssemblyConfigurationAttribute).Configuration;
            }
        }
        public static string ApplicationName { get; private set; }
        public static string ProjectType { get; private set; }
        public static string ApplicationTitle { get; private set; }
    }
}
