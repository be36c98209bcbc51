using System;
using System.Configuration;
using System.IO;
using Infra.Helpers;
using Xunit;

// The program keeps its settings and logger in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RoboTests.Tests
{
    /// <summary>
    /// Fills the program's settings from the program's App.config (the test assembly's config), as
    /// ConfigurationHelper.Init does on Windows; Mono's System.Configuration lacks the member Init
    /// reads them through.
    /// </summary>
    internal static class ProgramSettings
    {
        public static void Load()
        {
            foreach (var key in ConfigurationManager.AppSettings.AllKeys)
                if (!ConfigurationHelper.AppSettings.ContainsKey(key))
                    ConfigurationHelper.InsertConfigValue(key, ConfigurationManager.AppSettings[key]);
            if (Server.Logger.Log == null)
                Server.Logger.Log = log4net.LogManager.GetLogger(typeof(ProgramSettings));
        }

        static AppDomain program;

        /// <summary>
        /// Runs the action in the application domain whose entry assembly is ProgramHost, the way
        /// the program's own code runs in RoboTests.exe; assertions thrown there fail the test. The
        /// domain is made once and kept, as the program's static state and local stores are.
        /// </summary>
        public static void RunInProgram(CrossAppDomainDelegate action)
        {
            if (program == null)
            {
                var folder = AppDomain.CurrentDomain.BaseDirectory;
                var host = Path.Combine(folder, "ProgramHost.exe");
                program = AppDomain.CreateDomain("RoboTests", null, new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = host + ".config" });
                program.ExecuteAssembly(host);
            }
            program.DoCallBack(action);
        }
    }
}
