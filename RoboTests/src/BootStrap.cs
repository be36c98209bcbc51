/*
 * Starts the robot test application by setting up, in a fixed order, the current user, logging,
 * configuration, station settings, database accessors, the connected session credentials and the
 * table balance registrations. The private steps share no fields and work only through static
 * state of other classes, such as Logger.Log, MachineInfo, DatabaseAccessors and Server.DataStore.
 * Later steps read what earlier ones set: the session takes Logger.Log and the current user, and
 * the test list is loaded through the accessors set up just before.
 */
using System.Reflection;
using Infra.Helpers;
using Infra.Information;
using log4net;
using MtdDownloadOperations;
using Newtonsoft.Json;
using SolnoTo;
using DatabaseAccessors = Server.DatabaseAccessors;
using Logger = Server.Logger;

namespace RoboTests
{
	public class BootStrap
	{
		public void Run()
		{
			// The current user comes first because InitMTDCredentials, run later, copies it into
			// the session's restart profile.
			Infra.GlobalVariables.ClientData.User.CurrentUser = Properties.Settings.Default.CurrentUser;
			InitLogger();
			ConfigurationHelper.Init();
			// Station settings read ConfigurationHelper.AppSettings, so this runs after
			// ConfigurationHelper.Init.
			InitStationSettings();
			InitDatabaseAccessors();
			InitMTDCredentials();
			// Runs last because it loads the test list through
			// DatabaseAccessors.AutomationDocumentDataBaseAPI, which is only read after the
			// accessor setup above.
			InitTablesToBalance();
		}

		private void InitLogger()
		{
			// Configures log4net from the application config before any logger is fetched; the
			// single logger obtained next is shared with JalteZa.Logger, so both write through it.
			log4net.Config.XmlConfigurator.Configure();
			Logger.Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
			JalteZa.Logger.Log = Logger.Log;
			GlobalContext.Properties["LogRowNumber"] = LogRowCreator.LogRow;
			// The "file" target gets one filter per standard level from Debug to Fatal plus the
			// debug-exception level, the last call passing true where the others pass false.
			Logger.AttachMachFilterTo("file", log4net.Core.Level.Debug, Logger.Log, false);
			Logger.AttachMachFilterTo("file", log4net.Core.Level.Info, Logger.Log, false);
			Logger.AttachMachFilterTo("file", log4net.Core.Level.Warn, Logger.Log, false);
			Logger.AttachMachFilterTo("file", log4net.Core.Level.Error, Logger.Log, false);
			Logger.AttachMachFilterTo("file", log4net.Core.Level.Fatal, Logger.Log, false);
			Logger.AttachMachFilterTo("file", Server.DebugExceptionCategory.DebugExceptionLevel, Logger.Log, true);

			// The cobot and robot incoming categories each get a single filter; the two calls at
			// the end log an opening line through each category.
			Logger.AddSingleMachFilterTo("CobotLog", Server.CobotLogCategory.CobotLevel, Logger.Log);
			Logger.AddSingleMachFilterTo("RobotIncoming", Server.RobotDebugCategory.RobotDebugLevel, Logger.Log);

			Logger.Log.Info($"Application started {Assembly.GetExecutingAssembly().FullName}, MTD version - {RegistryHelper.GetAppVersion()}");
			Logger.Log.InfoFormat("Operation system - {0}", Logger.OpSystemCharacteristic());

			Server.CobotLogCategory.Cobot(Logger.Log, "********************Log started********************");
			Server.RobotDebugCategory.RobotDebug(Logger.Log, "Are you ready to read bytes?");
		}

		/// <summary>
		/// The station's rig from appSettings (a missing key leaves it off, an empty camera name
		/// none), and the work station attached in Define workstation from the user settings.
		/// </summary>
		private void InitStationSettings()
		{
			// Flag is true only when the key exists and its value parses as a boolean: a missing
			// "HaveCobot" gives false, "True" gives true, and other text such as "yes" makes
			// bool.Parse throw FormatException.
			bool Flag(string key) => ConfigurationHelper.AppSettings.TryGetValue(key, out var value) && bool.Parse(value);
			// Name turns both a missing key and an empty value into null, so an empty camera entry
			// and no entry at all mean the same.
			string Name(string key) => ConfigurationHelper.AppSettings.TryGetValue(key, out var value) && value != "" ? value : null;
			MachineInfo.HaveCobot = Flag("HaveCobot");
			MachineInfo.CobotEnabled = Flag("CobotEnabled");
			MachineInfo.WriteToLocalExcel = Flag("WriteToLocalExcel");
			MachineInfo.LabelPrinterEnable = Flag("LabelPrinterEnable");
			MachineInfo.PrimaryCameraName = Name("PrimaryCameraName");
			MachineInfo.SecondaryCameraName = Name("SecondaryCameraName");
			// Until a station is attached, the default station of MachineInfo stays.
			if (!string.IsNullOrEmpty(Properties.Settings.Default.WorkStation))
				MachineInfo.WorkStation = JsonConvert.DeserializeObject<DTO.Read.WorkStation>(Properties.Settings.Default.WorkStation);
		}

		private void InitDatabaseAccessors()
		{
			DatabaseAccessors.InitCommonRemoteDatabaseAccessors();
			DatabaseAccessors.InitClientRemoteDatabaseAccessors(null);
			DatabaseAccessors.InitStatisticsDatabaseAccessors();
			DatabaseAccessors.InitSWGeneralDatabaseAccessors();
			DatabaseAccessors.InitDataHistoryDatabaseAccessors();
			DatabaseAccessors.InitAutomationDocumentDatabaseAccessors();
			DatabaseAccessors.InitDocumentDataBaseAPI();
		}

		private void InitTablesToBalance()
		{
			// Each entry maps a table name to the Server.DatabaseBalanceFunctions method used for
			// that table.
			Server.DataStore.TablesToBalance.Add("RobotConfiguration", Server.DatabaseBalanceFunctions.BalanceRobotConfigurationData);
			Server.DataStore.TablesToBalance.Add("RobotMessages", Server.DatabaseBalanceFunctions.BalanceRobotMessagesData);
			Server.DataStore.TablesToBalance.Add("RobotModel", Server.DatabaseBalanceFunctions.BalanceRobotModelsData);
			Server.DataStore.TablesToBalance.Add("OperationZonesArea", Server.DatabaseBalanceFunctions.BalanceOperationZonesAreaData);
			Server.DataStore.TablesToBalance.Add("SoftwareVersionNew", Server.DatabaseBalanceFunctions.BalanceSoftwareVersionData);
			Server.DataStore.TablesToBalance.Add("SoftwareVersionsHistory", Server.DatabaseBalanceFunctions.BalanceSoftwareVersionsHistoryData);
			Server.DataStore.TablesToBalance.Add("DebugParameters",
				Server.DatabaseBalanceFunctions.BalanceDebugParametersyData);
			Server.DataStore.TablesToBalance.Add("BITSuggestedAction",
				Server.DatabaseBalanceFunctions.BalanceBITSuggestedActionData);
			Server.DataStore.TablesToBalance.Add("TestHashtags", Server.DatabaseBalanceFunctions.BalanceTestHashtagsData);
			Server.DataStore.TablesToBalance.Add("CobotCommands", Server.DatabaseBalanceFunctions.BalanceCobotCommandsData);
			Server.DataStore.TablesToBalance.Add("Devices", Server.DatabaseBalanceFunctions.BalanceDevicesData);
			Server.DataStore.TablesToBalance.Add("Test", Server.DatabaseBalanceFunctions.BalanceTestData);
			Server.DataStore.TablesToBalance.Add("UserTest", Server.DatabaseBalanceFunctions.BalanceUserTestData);
			Server.DataStore.TablesToBalance.Add("TestCommand", Server.DatabaseBalanceFunctions.BalanceTestCommandData);
			Server.DataStore.TablesToBalance.Add("TestCommandParams", Server.DatabaseBalanceFunctions.BalanceTestCommandParamsData);
			Server.DataStore.TablesToBalance.Add("BIT", Server.DatabaseBalanceFunctions.BalanceBITData);
			Server.DataStore.TablesToBalance.Add("JalvemexUsers", Server.DatabaseBalanceFunctions.BalanceJalvemexUsersData);
			// The private test list is replaced with the Infra.Testing.Test documents loaded under
			// the name "Tests".
			Server.DataStore.PrivateTestList =
				DatabaseAccessors.AutomationDocumentDataBaseAPI.LoadDocuments<Infra.Testing.Test>("Tests");
		}

		private void InitMTDCredentials()
		{
			// The owner reads as client, then project in parentheses: client X and project Y give
			// "X (Y)".
			var owner = $"{Infra.GlobalVariables.ClientData.Client} ({Infra.GlobalVariables.ClientData.Project})";
			Server.Manager.Connected_Mtd_Session =
				new MtdCredentials(Logger.Log, new CusomerTag() { ApplicationOwner = owner, ApplicationType = DTO.ClientType.Robotests });
			Server.Manager.Connected_Mtd_Session.AppPersonal.ProfileForRestart =
				Infra.GlobalVariables.ClientData.User.CurrentUser;
		}
	}
}
