/*
 * These tests run the program's start-up against its own App.config and check what it leaves in
 * the static stores. StartProgram calls BootStrap's private Init steps by reflection, once per
 * application domain, and seeds the automation store's Tests collection just for
 * InitTablesToBalance. Each test runs its body through ProgramSettings.RunInProgram and calls
 * StartProgram first. The station test overrides app settings and the attached work station,
 * reruns InitStationSettings, and puts everything back in finally so later tests see the
 * configured values.
 */
using System.Configuration;
using System.Reflection;
using Infra.Helpers;
using Infra.Information;
using Server;
using Xunit;

namespace RoboTests.Tests
{
    public class BootStrapTests
    {
        /// <summary>
        /// This flag is static and read without a lock, so the steps run once for all tests in the
        /// application domain, and later calls return at once.
        /// </summary>
        static bool started;

        /// <summary>
        /// BootStrap.Run's steps that run under Mono, in its order, once: InitLogger reads the screen
        /// size through WPF, and ConfigurationHelper.Init a configuration member that Mono lacks, so
        /// ProgramSettings.Load fills the settings and the logger in their place. The automation
        /// store holds one private test when the tables are set up.
        /// </summary>
        internal static void StartProgram()
        {
            if (started)
                return;
            started = true;
            var bootStrap = new BootStrap();
            // GetMethod gives null for a name BootStrap lacks, so a renamed step fails here with a
            // NullReferenceException.
            void Step(string name) => typeof(BootStrap).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bootStrap, null);
            ProgramSettings.Load();
            Step("InitStationSettings");
            Step("InitDatabaseAccessors");
            Step("InitMTDCredentials");
            // Clearing first leaves exactly one test in the store, which the Assert.Single in
            // StartUp depends on.
            DatabaseAccessors.AutomationDocumentDataBaseAPI.DeleteCollection("Tests");
            DatabaseAccessors.AutomationDocumentDataBaseAPI.InsertDocument("Tests", new Infra.Testing.Test { TestId = 5, Name = "Private" });
            Step("InitTablesToBalance");
            // The seeded document is removed again, so the store does not keep it after start-up.
            DatabaseAccessors.AutomationDocumentDataBaseAPI.DeleteCollection("Tests");
        }

        [Fact]
        public void Start_up_opens_the_local_stores_and_loads_the_private_tests_from_the_automation_store()
        {
            ProgramSettings.RunInProgram(StartUp);
        }

        static void StartUp()
        {
            StartProgram();

            Assert.Equal("Private", Assert.Single(DataStore.PrivateTestList).Name);
            Assert.NotNull(DatabaseAccessors.DocumentDataBaseAPI);
            Assert.NotNull(DatabaseAccessors.DataHistoryDataBaseAPI);
            Assert.Equal(17, DataStore.TablesToBalance.Count);
            Assert.NotNull(Manager.Connected_Mtd_Session);
            Assert.Equal(DTO.ClientType.Robotests, Infra.GlobalVariables.ClientData.Client);
        }

        [Fact]
        public void Station_settings_from_the_config_and_the_attached_work_station_reach_MachineInfo()
        {
            ProgramSettings.RunInProgram(StationSettings);
        }

        static void StationSettings()
        {
            StartProgram();
            var settingsType = typeof(BootStrap).Assembly.GetType("RoboTests.Properties.Settings");
            // Default is a static property, so it is read with a null target.
            var userSettings = settingsType.GetProperty("Default").GetValue(null);
            var attached = settingsType.GetProperty("WorkStation");
            void ReadAtStart() => typeof(BootStrap).GetMethod("InitStationSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new BootStrap(), null);
            // The current work station is saved so that finally can restore it.
            var station = MachineInfo.WorkStation;
            ConfigurationHelper.AppSettings["HaveCobot"] = "True";
            ConfigurationHelper.AppSettings["PrimaryCameraName"] = "Top camera";
            // The attached work station is stored as JSON, and InitStationSettings reads it into
            // MachineInfo.WorkStation, as the EOL 2 assertion checks.
            attached.SetValue(userSettings, "{\"WorkStationId\":7,\"WorkStationName\":\"EOL 2\"}");
            try
            {
                ReadAtStart();

                Assert.True(MachineInfo.HaveCobot);
                Assert.False(MachineInfo.CobotEnabled);
                Assert.Equal("Top camera", MachineInfo.PrimaryCameraName);
                Assert.Null(MachineInfo.SecondaryCameraName);
                Assert.Equal("EOL 2", MachineInfo.WorkStation.WorkStationName);
            }
            finally
            {
                // ConfigurationManager still holds the values from the config file, so copying
                // them back undoes the overrides.
                ConfigurationHelper.AppSettings["HaveCobot"] = ConfigurationManager.AppSettings["HaveCobot"];
                ConfigurationHelper.AppSettings["PrimaryCameraName"] = ConfigurationManager.AppSettings["PrimaryCameraName"];
                attached.SetValue(userSettings, "");
                // The settings are read again with the work station cleared, and only after that
                // is the saved station set back, so the reread cannot overwrite it.
                ReadAtStart();
                MachineInfo.WorkStation = station;
            }
        }
    }
}
