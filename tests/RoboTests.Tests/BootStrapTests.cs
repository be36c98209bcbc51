using System.Reflection;
using Server;
using Xunit;

namespace RoboTests.Tests
{
    public class BootStrapTests
    {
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
            void Step(string name) => typeof(BootStrap).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bootStrap, null);
            ProgramSettings.Load();
            Step("InitDatabaseAccessors");
            Step("InitMTDCredentials");
            DatabaseAccessors.AutomationDocumentDataBaseAPI.DeleteCollection("Tests");
            DatabaseAccessors.AutomationDocumentDataBaseAPI.InsertDocument("Tests", new Infra.Testing.Test { TestId = 5, Name = "Private" });
            Step("InitTablesToBalance");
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
    }
}
