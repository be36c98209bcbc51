/*
 * Maps a user kind to a new table of control names and on/off flags that decide which screens,
 * tabs and functions are enabled. GenerateProfile is the only public entry. It switches on
 * UserType and calls one private builder per kind, and each builder fills a fresh Dictionary with
 * literal Add calls and returns it. The class keeps no fields, so calls can come in any order and
 * can be repeated without affecting one another. Service kinds and RoboTest test-station kinds
 * take their keys from two separate lists, so a table holds entries only for the controls of its
 * own family.
 */
using System.Collections.Generic;
using Infra;

namespace SolnoTo {
    /// <summary>
    /// Each profile method builds a new dictionary on every call, so a caller may change the
    /// returned table without touching the table given to any other caller or later call. The keys
    /// are control names and the value says whether that control is enabled. Two separate key sets
    /// exist: the service profiles share one long list of screens, tabs and functions, and the
    /// RoboTest profiles share a short list of test-station controls. Only "ChangeAccount" and
    /// "ConnectionTimerIsIntermidiate" appear in both lists.
    /// </summary>
    public class VisibilitySelector
    {
        /// <summary>
        /// Dictionary<string control name, bool enable>
        /// </summary>
        public Dictionary<string, bool> GenerateProfile(UserType profileKey)
        {
            // The switch maps each user kind to its own table. Any value not listed here,
            // including a kind added to UserType later, falls through to the dealer table, which
            // has the fewest functions switched on among the service tables.
            switch (profileKey)
            {
                // UserType.Dealer and the default branch both reach DealerProfile, so a dealer and
                // an unmapped kind get tables with equal contents.
                case UserType.Dealer:
                    return DealerProfile();
                // Example: the repair-centre table has "TabDebug" true, while the dealer table has
                // it false. The lookup must match that exact casing, because these dictionaries
                // use the default ordinal string comparer, so "tabdebug" is not found at all.
                case UserType.RepairCenter:
                    return RepairCenterProfile();
                // Example: support reads "DataHisoryReport" as false even though its other
                // data-history views are on. Only the R&D and developer tables turn the report
                // view on.
                case UserType.VELTEVEXSupport:
                    return VELTEVEXSupportProfile();
                // Example: production reads "RobotDefaultHardware" as true but "RobotDefaultErase"
                // as false. Only R&D and developer have both on.
                case UserType.Production:
                    return ProductionProfile();
                // Example: R&D reads "Debug_function" as true and "Developer_function" as false,
                // while the developer table has both true. Any check for developer-only functions
                // therefore excludes R&D.
                case UserType.MTDRND:
                    return MTDRNDProfile();
                // Example: a beta tester reads "FactoryDefaultRelease" as true, as support does,
                // while the repair-centre table reads false for the same key.
                case UserType.BetaTester:
                    return BetaTesterProfile();
                // Example: the developer table reads "TabCreateIssue" and "ProgramSchedule" as
                // true. No other table in this class enables either of them.
                case UserType.VELTEVEXDeveloper:
                    return VELTEVEXDeveloperProfile();
                // The RoboTest cases return tables that hold only test-station keys. Reading a
                // service key such as "TabDebug" from them with the indexer throws
                // KeyNotFoundException, while TryGetValue returns false and sets the out value to
                // false.
                case UserType.RoboTestProductionTester:
                    return RoboTestProductionTestersProfile();
                // Example: the line table reads "SingleTestEnable" as true and "ChangeAccount" as
                // false, and the tec table reads both as true.
                case UserType.RoboTestProductionLine:
                    return RoboTestProductionLineProfile();
                // Tec is the only production test-station kind with ChangeAccount on. In that it
                // matches AlphaUS, Automation, SWAdmin and every service kind except dealer.
                case UserType.RoboTestProductionTec:
                    return RoboTestProductionTecProfile();
                case UserType.RoboTestAlphaUS:
                    return RoboTestAlphaUSProfile();
                // Example: automation reads "Camera" and "TestLoopIndex" as true, while the
                // tester, line and tec tables all read them as false.
                case UserType.RoboTestAutomation:
                    return RoboTestAutomationProfile();
                // Example: SWAdmin reads "SetStationName" as true. None of the three production
                // test-station tables turns it on.
                case UserType.RoboTestSWAdmin:
                    return RoboTestSWAdminProfile();
                // The fallback reuses DealerProfile, so a change to the dealer table also changes
                // what every unmapped user kind sees.
                default:
                    return DealerProfile();
            }
        }

        private Dictionary<string, bool> DefaultProfile()
        {
            Dictionary<string, bool> profile = new Dictionary<string, bool>();
            Dictionary<string, bool> dealerProfile = DealerProfile();
            Dictionary<string, bool> RtProfile = RoboTestProductionTestersProfile();

            foreach(var item in dealerProfile)
            {
                profile.Add(item.Key, item.Value);
            }

            foreach(var item in RtProfile)
            {
                profile.Add(item.Key, item.Value);
            }

            return profile;
        }

        /// <summary>
        /// Reached from GenerateProfile for UserType.RoboTestProductionTester. All eleven values
        /// are false, so a caller that uses TryGetValue and treats a missing key as off gets "off"
        /// for every control, whether it is a test-station or a service control.
        /// </summary>
        private Dictionary<string, bool> RoboTestProductionTestersProfile()
        {
            // Test-station tables hold only the eleven RoboTest keys. None of the service-screen
            // keys appear here, so these tables leave every service control unset.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            // Every control in this table is off. Line and Tec staff are granted more from this
            // base: Line adds SingleTestEnable and Controls, and Tec adds ChangeAccount as well.
            profile.Add("TestLoopIndex", false);
            profile.Add("Camera", false);
            profile.Add("DebugEnable", false);
            profile.Add("TestResultsNextPassCommand", false);
            profile.Add("TestResultsRetries", false);
            profile.Add("SetStationName", false);
            // Controls sits between SetStationName and TestSelection here, but after
            // SingleTestEnable in the other test-station builders. Lookup by key does not depend
            // on the order of Add calls, so this position has no effect on what a caller reads.
            profile.Add("Controls", false);
            profile.Add("TestSelection", false);
            // ChangeAccount is shared with the service list. A screen that reads it gets false for
            // tester and line, true for tec, AlphaUS, Automation and SWAdmin, and true for every
            // service kind except dealer.
            profile.Add("ChangeAccount", false);
            profile.Add("SingleTestEnable", false);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            return profile;
        }

        /// <summary>
        /// Serves UserType.RoboTestProductionLine. Worked count: two of its eleven values are true,
        /// SingleTestEnable and Controls, against none in the tester table.
        /// </summary>
        private Dictionary<string, bool> RoboTestProductionLineProfile()
        {
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("TestLoopIndex", false);
            profile.Add("Camera", false);
            profile.Add("DebugEnable", false);
            profile.Add("TestResultsNextPassCommand", false);
            profile.Add("TestResultsRetries", false);
            profile.Add("SetStationName", false);
            // TestSelection stays off for tester, line and tec. Only AlphaUS, Automation and
            // SWAdmin have it on.
            profile.Add("TestSelection", false);
            profile.Add("ChangeAccount", false);

            // Line staff may run single tests and use Controls, but they cannot change account.
            // That is the only difference from the Tec table.
            profile.Add("SingleTestEnable", true);
            profile.Add("Controls", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            return profile;
        }

        /// <summary>
        /// Serves UserType.RoboTestProductionTec. Worked count: three of its eleven values are true
        /// (ChangeAccount, SingleTestEnable, Controls), one more than the line table.
        /// </summary>
        private Dictionary<string, bool> RoboTestProductionTecProfile()
        {
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("TestLoopIndex", false);
            profile.Add("Camera", false);
            profile.Add("DebugEnable", false);
            profile.Add("TestResultsNextPassCommand", false);
            profile.Add("TestResultsRetries", false);
            profile.Add("SetStationName", false);

            profile.Add("TestSelection", false);
            // ChangeAccount is the one switch that sets the Tec table apart from the Line table.
            profile.Add("ChangeAccount", true);
            profile.Add("SingleTestEnable", true);
            profile.Add("Controls", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);

            return profile;
        }

        /// <summary>
        /// Serves UserType.RoboTestAlphaUS. Worked count: ten of its eleven values are true, the
        /// widest test-station table in this class, shared with Automation and SWAdmin.
        /// </summary>
        private Dictionary<string, bool> RoboTestAlphaUSProfile()
        {
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            // AlphaUS, Automation and SWAdmin hold identical values. Every control is on except
            // ConnectionTimerIsIntermidiate. To give one of these kinds different rights, edit its
            // own method only.
            profile.Add("TestLoopIndex", true);
            profile.Add("Camera", true);
            profile.Add("DebugEnable", true);
            // TestResultsNextPassCommand and TestResultsRetries move together. Both are on in the
            // AlphaUS, Automation and SWAdmin tables and both are off for tester, line and tec, so
            // no test-station table enables one without the other.
            profile.Add("TestResultsNextPassCommand", true);
            profile.Add("TestResultsRetries", true);
            profile.Add("SetStationName", true);

            profile.Add("TestSelection", true);
            profile.Add("ChangeAccount", true);
            profile.Add("SingleTestEnable", true);
            profile.Add("Controls", true);
            // ConnectionTimerIsIntermidiate is false in every table in this class, for both the
            // service and the test-station kinds.
            profile.Add("ConnectionTimerIsIntermidiate", false);

            return profile;
        }

        /// <summary>
        /// Serves UserType.RoboTestAutomation with the same keys and values as
        /// RoboTestAlphaUSProfile. A key added to one of these three builders must also be added to
        /// the other two, or their tables stop being equal.
        /// </summary>
        private Dictionary<string, bool> RoboTestAutomationProfile()
        {
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("TestLoopIndex", true);
            profile.Add("Camera", true);
            profile.Add("DebugEnable", true);
            profile.Add("TestResultsNextPassCommand", true);
            profile.Add("TestResultsRetries", true);
            profile.Add("SetStationName", true);

            profile.Add("TestSelection", true);
            profile.Add("ChangeAccount", true);
            profile.Add("SingleTestEnable", true);
            profile.Add("Controls", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);

            return profile;
        }

        /// <summary>
        /// Serves UserType.RoboTestSWAdmin. Example: "DebugEnable" reads true here and false in the
        /// line and tec tables, so SWAdmin gets debug controls that production staff do not.
        /// </summary>
        private Dictionary<string, bool> RoboTestSWAdminProfile()
        {
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("TestLoopIndex", true);
            profile.Add("Camera", true);
            profile.Add("DebugEnable", true);
            profile.Add("TestResultsNextPassCommand", true);
            profile.Add("TestResultsRetries", true);
            profile.Add("SetStationName", true);

            profile.Add("TestSelection", true);
            profile.Add("ChangeAccount", true);
            profile.Add("SingleTestEnable", true);
            profile.Add("Controls", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);

            return profile;
        }

        /// <summary>
        /// Used by GenerateProfile for UserType.Dealer and for every kind the switch does not list.
        /// Worked count: one dashboard, one user wire view and five lift readings give seven true
        /// values, and every other key is false.
        /// </summary>
        private Dictionary<string, bool> DealerProfile()
        {
            // The service tables all use the same key names, so a control added for one kind must
            // be added to each of the other service methods too. Otherwise that kind's table has
            // no entry for it. Dictionary.Add throws ArgumentException on a repeated key, so
            // listing a name twice in one method makes that profile fail whenever it is requested.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            // The three accelerometer axes are on only for production, R&D and developer. Dealer,
            // repair centre, support and beta tester have all three off.
            profile.Add("AccelerometerXAxes", false);
            profile.Add("AccelerometerYAxes", false);
            profile.Add("AccelerometerZAxes", false);
            // BLE_marker is on only in the R&D and developer tables.
            profile.Add("BLE_marker", false);
            profile.Add("DataHistoryOperationList", false);
            profile.Add("DataHisoryRTOperationData", false);
            // Dealers see only the real-time dashboard, the user wire view and the lift readings.
            // Everything else in this table is off.
            profile.Add("DataHisoryRTDashboard", true);
            profile.Add("DataHisoryReport", false);
            profile.Add("DataHistoryOperationData", false);
            profile.Add("DataHistorySystemView", false);
            profile.Add("DataHistoryBattery", false);
            profile.Add("DataHistorySettings", false);
            profile.Add("DriveHeadingData", false);
            // ShowDBM, DriveHeadingData and TabLastRobotOperation are off in the dealer,
            // repair-centre, support, production and beta-tester tables, and on for R&D and
            // developer.
            profile.Add("ShowDBM", false);
            profile.Add("TabLastRobotOperation", false);
            profile.Add("TabControlSpecialInformation", false);
            profile.Add("TabLogAnalizer", false);
            profile.Add("TabSdCard", false);
            profile.Add("TabDebug", false);
            // TabAnalogReading is off here and for repair centre, support and beta tester.
            // Production, R&D and developer turn it on.
            profile.Add("TabAnalogReading", false);
            profile.Add("SystemView2", false);
            profile.Add("TabCreateIssue", false);
            profile.Add("Tab_Settings", false);
            profile.Add("ProgramSchedule", false);
            profile.Add("TabControlDeviceSettings", false);
            // TabControlRobotTests and DataHistoryOperationTable, like TabCreateIssue and
            // ProgramSchedule, are enabled only in the developer table.
            profile.Add("TabControlRobotTests", false);
            profile.Add("TabControlService", false);
            profile.Add("TabDev", false);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", false);
            // The three odometer views stay off in every service table up to production and are on
            // for R&D and developer.
            profile.Add("DriveViewOdometer", false);
            profile.Add("DriveViewLOdometer", false);
            profile.Add("DriveViewROdometer", false);
            // The seven ExtraFunction keys move together. All are off for dealer, repair centre,
            // support, production and beta tester, and all are on for R&D and developer.
            profile.Add("ExtraFunctionSaveErrom", false);
            profile.Add("ExtraFunctionGetRomCrc", false);
            profile.Add("ExtraFunctionSetBleName", false);
            profile.Add("ExtraFunctionEpromParams", false);
            profile.Add("ExtraFunctionEpromString", false);
            profile.Add("ExtraFunctionMiscellaneos", false);
            profile.Add("ExtraFunctionApiMessages", false);
            // The five LiftReading keys are true in every service table, so every service kind,
            // including one routed through the default branch, sees the lift readings.
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            // Robot_sleep_mode and RemoteControlMow_background are on only for R&D and developer.
            profile.Add("Robot_sleep_mode", false);
            profile.Add("RemoteControlMow_background", false);
            // In the dealer and repair-centre builders, Debug_auto_start_enable comes after
            // RemoteControlMow_background. Support, production, R&D, developer and beta tester add
            // it after ShowDBM instead. When comparing builders side by side, match entries by
            // key, not by position.
            profile.Add("Debug_auto_start_enable", false);
            profile.Add("Debug_function", false);
            profile.Add("Developer_function", false);
            // The seven remote keys, RemoteZalveFenessionID and the six RemoteRobotool entries,
            // are all true for R&D and developer and all false in every other service table.
            profile.Add("RemoteZalveFenessionID", false);
            profile.Add("RemoteRobotoolHttp", false);
            profile.Add("RemoteRobotoolConfigWaiting", false);
            profile.Add("RemoteRobotoolHttpPull", false);
            profile.Add("RemoteRobotoolTelemetryPush", false);
            profile.Add("RemoteRobotoolCheckConnection", false);
            profile.Add("RemoteRobotoolKeepAlive", false);
            profile.Add("RobotDefaultErase", false);
            profile.Add("RobotDefaultHardware", false);
            profile.Add("RobotUpdateSelectManual", false);
            // The three wire amplitude views are on for production, R&D and developer, and off for
            // dealer, repair centre, support and beta tester.
            profile.Add("WireViewAplitude", false);
            profile.Add("WireViewLeftAplitude", false);
            profile.Add("WireViewRightAplitude", false);
            // Dealer is the only service table with ChangeAccount off, so unmapped kinds that fall
            // back to this table cannot change account either.
            profile.Add("ChangeAccount", false);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            // FrontboardReplacement and MainboardReplacement are off only in this table. Every
            // other service kind may replace both boards.
            profile.Add("FrontboardReplacement", false);
            profile.Add("MainboardReplacement", false);
            // FactoryDefaultRelease is off for dealer and repair centre and on for support,
            // production, R&D, developer and beta tester.
            profile.Add("FactoryDefaultRelease", false);
            // SplashScreenProcessDetail is on only for production, R&D and developer.
            profile.Add("SplashScreenProcessDetail", false);
            profile.Add("NewMainboardReplacement", false);
            return profile;
        }

        /// <summary>
        /// Serves UserType.RepairCenter. Worked count: the dealer's seven true values plus the five
        /// extra ones give twelve.
        /// </summary>
        private Dictionary<string, bool> RepairCenterProfile()
        {
            // This is the dealer table with five more controls switched on: the operation list,
            // the debug tab, account change, and front-board and main-board replacement.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("AccelerometerXAxes", false);
            profile.Add("AccelerometerYAxes", false);
            profile.Add("AccelerometerZAxes", false);
            profile.Add("BLE_marker", false);
            // DataHistoryOperationList is on for every service kind except dealer.
            profile.Add("DataHistoryOperationList", true);
            profile.Add("DataHisoryRTOperationData", false);
            profile.Add("DataHisoryRTDashboard", true);
            profile.Add("DataHisoryReport", false);
            profile.Add("DataHistoryOperationData", false);
            profile.Add("DataHistorySystemView", false);
            profile.Add("DataHistoryBattery", false);
            profile.Add("DataHistorySettings", false);
            profile.Add("DriveHeadingData", false);
            profile.Add("ShowDBM", false);
            profile.Add("TabLastRobotOperation", false);
            profile.Add("TabControlSpecialInformation", false);
            profile.Add("TabLogAnalizer", false);
            profile.Add("TabSdCard", false);
            // TabDebug, like the operation list, is off only in the dealer table and on in every
            // other service table.
            profile.Add("TabDebug", true);
            profile.Add("TabAnalogReading", false);
            profile.Add("SystemView2", false);
            profile.Add("TabCreateIssue", false);
            profile.Add("Tab_Settings", false);
            profile.Add("ProgramSchedule", false);
            profile.Add("TabControlDeviceSettings", false);
            profile.Add("TabControlRobotTests", false);
            profile.Add("TabControlService", false);
            profile.Add("TabDev", false);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", false);
            profile.Add("DriveViewOdometer", false);
            profile.Add("DriveViewLOdometer", false);
            profile.Add("DriveViewROdometer", false);
            profile.Add("ExtraFunctionSaveErrom", false);
            profile.Add("ExtraFunctionGetRomCrc", false);
            profile.Add("ExtraFunctionSetBleName", false);
            profile.Add("ExtraFunctionEpromParams", false);
            profile.Add("ExtraFunctionEpromString", false);
            profile.Add("ExtraFunctionMiscellaneos", false);
            profile.Add("ExtraFunctionApiMessages", false);
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            profile.Add("Robot_sleep_mode", false);
            profile.Add("RemoteControlMow_background", false);
            profile.Add("Debug_auto_start_enable", false);
            profile.Add("Debug_function", false);
            profile.Add("Developer_function", false);
            profile.Add("RemoteZalveFenessionID", false);
            profile.Add("RemoteRobotoolHttp", false);
            profile.Add("RemoteRobotoolConfigWaiting", false);
            profile.Add("RemoteRobotoolHttpPull", false);
            profile.Add("RemoteRobotoolTelemetryPush", false);
            profile.Add("RemoteRobotoolCheckConnection", false);
            profile.Add("RemoteRobotoolKeepAlive", false);
            profile.Add("RobotDefaultErase", false);
            profile.Add("RobotDefaultHardware", false);
            profile.Add("RobotUpdateSelectManual", false);
            profile.Add("WireViewAplitude", false);
            profile.Add("WireViewLeftAplitude", false);
            profile.Add("WireViewRightAplitude", false);
            profile.Add("ChangeAccount", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            // Repair centres may replace both boards but keep FactoryDefaultRelease off, which
            // support and beta tester turn on.
            profile.Add("FrontboardReplacement", true);
            profile.Add("MainboardReplacement", true);
            profile.Add("FactoryDefaultRelease", false);
            profile.Add("SplashScreenProcessDetail", false);
            profile.Add("NewMainboardReplacement", false);
            return profile;
        }
        /// <summary>
        /// Serves UserType.VELTEVEXSupport. Worked count: the repair centre's twelve true values,
        /// plus RT operation data, operation data, system view, battery, settings, manual update
        /// selection and factory-default release, make nineteen.
        /// </summary>
        private Dictionary<string, bool> VELTEVEXSupportProfile()
        {
            // Support gets the dealer set plus data-history views, the debug tab, manual update
            // selection, account change, board replacement and factory-default release.
            // BetaTesterProfile holds the same values, with the keys in a different order.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("AccelerometerXAxes", false);
            profile.Add("AccelerometerYAxes", false);
            profile.Add("AccelerometerZAxes", false);
            profile.Add("BLE_marker", false);
            profile.Add("DataHistoryOperationList", true);
            // From here, five data-history views that are off for the repair centre turn on: RT
            // operation data, operation data, system view, battery and settings.
            profile.Add("DataHisoryRTOperationData", true);
            profile.Add("DataHisoryRTDashboard", true);
            profile.Add("DataHisoryReport", false);
            profile.Add("DataHistoryOperationData", true);
            profile.Add("DataHistorySystemView", true);
            profile.Add("DataHistoryBattery", true);
            profile.Add("DataHistorySettings", true);
            profile.Add("DriveHeadingData", false);
            profile.Add("ShowDBM", false);
            profile.Add("Debug_auto_start_enable", false);
            profile.Add("TabLastRobotOperation", false);
            profile.Add("TabControlSpecialInformation", false);
            profile.Add("TabLogAnalizer", false);
            profile.Add("TabSdCard", false);
            profile.Add("TabDebug", true);
            profile.Add("TabAnalogReading", false);
            profile.Add("SystemView2", false);
            profile.Add("TabCreateIssue", false);
            profile.Add("Tab_Settings", false);
            profile.Add("ProgramSchedule", false);
            profile.Add("TabControlDeviceSettings", false);
            profile.Add("TabControlRobotTests", false);
            profile.Add("TabControlService", false);
            profile.Add("TabDev", false);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", false);
            profile.Add("DriveViewOdometer", false);
            profile.Add("DriveViewLOdometer", false);
            profile.Add("DriveViewROdometer", false);
            profile.Add("ExtraFunctionSaveErrom", false);
            profile.Add("ExtraFunctionGetRomCrc", false);
            profile.Add("ExtraFunctionSetBleName", false);
            profile.Add("ExtraFunctionEpromParams", false);
            profile.Add("ExtraFunctionEpromString", false);
            profile.Add("ExtraFunctionMiscellaneos", false);
            profile.Add("ExtraFunctionApiMessages", false);
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            profile.Add("Robot_sleep_mode", false);
            profile.Add("RemoteControlMow_background", false);
            profile.Add("Debug_function", false);
            profile.Add("Developer_function", false);
            profile.Add("RemoteZalveFenessionID", false);
            profile.Add("RemoteRobotoolHttp", false);
            profile.Add("RemoteRobotoolConfigWaiting", false);
            profile.Add("RemoteRobotoolHttpPull", false);
            profile.Add("RemoteRobotoolTelemetryPush", false);
            profile.Add("RemoteRobotoolCheckConnection", false);
            profile.Add("RemoteRobotoolKeepAlive", false);
            profile.Add("RobotDefaultErase", false);
            profile.Add("RobotDefaultHardware", false);
            // Manual update selection is on for support, production, R&D, developer and beta
            // tester. It is off for dealer and repair centre.
            profile.Add("RobotUpdateSelectManual", true);
            profile.Add("WireViewAplitude", false);
            profile.Add("WireViewLeftAplitude", false);
            profile.Add("WireViewRightAplitude", false);
            profile.Add("ChangeAccount", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            profile.Add("FrontboardReplacement", true);
            profile.Add("MainboardReplacement", true);
            profile.Add("FactoryDefaultRelease", true);
            profile.Add("SplashScreenProcessDetail", false);
            profile.Add("NewMainboardReplacement", false);
            return profile;
        }
        /// <summary>
        /// Serves UserType.Production. Worked count: twenty-three true values, including the three
        /// accelerometer axes, both hardware-default and manual-update keys, the three wire
        /// amplitude views and the splash-screen detail.
        /// </summary>
        private Dictionary<string, bool> ProductionProfile()
        {
            // Production starts from the support-style rights but drops most data-history views.
            // It adds the accelerometer axes, the analog-reading tab, hardware defaults, the wire
            // amplitude views and the splash-screen process detail.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("AccelerometerXAxes", true);
            profile.Add("AccelerometerYAxes", true);
            profile.Add("AccelerometerZAxes", true);
            profile.Add("BLE_marker", false);
            profile.Add("DataHistoryOperationList", true);
            // Production keeps the operation list and the RT dashboard but turns off RT operation
            // data, operation data, system view, battery and settings, the five views that support
            // has on.
            profile.Add("DataHisoryRTOperationData", false);
            profile.Add("DataHisoryRTDashboard", true);
            profile.Add("DataHisoryReport", false);
            profile.Add("DataHistoryOperationData", false);
            profile.Add("DataHistorySystemView", false);
            profile.Add("DataHistoryBattery", false);
            profile.Add("DataHistorySettings", false);
            profile.Add("DriveHeadingData", false);
            profile.Add("ShowDBM", false);
            profile.Add("Debug_auto_start_enable", false);
            profile.Add("TabLastRobotOperation", false);
            profile.Add("TabControlSpecialInformation", false);
            profile.Add("TabLogAnalizer", false);
            profile.Add("TabSdCard", false);
            profile.Add("TabDebug", true);
            profile.Add("TabAnalogReading", true);
            profile.Add("SystemView2", false);
            profile.Add("TabCreateIssue", false);
            profile.Add("Tab_Settings", false);
            profile.Add("ProgramSchedule", false);
            profile.Add("TabControlDeviceSettings", false);
            profile.Add("TabControlRobotTests", false);
            profile.Add("TabControlService", false);
            profile.Add("TabDev", false);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", false);
            profile.Add("DriveViewOdometer", false);
            profile.Add("DriveViewLOdometer", false);
            profile.Add("DriveViewROdometer", false);
            profile.Add("ExtraFunctionSaveErrom", false);
            profile.Add("ExtraFunctionGetRomCrc", false);
            profile.Add("ExtraFunctionSetBleName", false);
            profile.Add("ExtraFunctionEpromParams", false);
            profile.Add("ExtraFunctionEpromString", false);
            profile.Add("ExtraFunctionMiscellaneos", false);
            profile.Add("ExtraFunctionApiMessages", false);
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            profile.Add("Robot_sleep_mode", false);
            profile.Add("RemoteControlMow_background", false);
            profile.Add("Debug_function", false);
            profile.Add("Developer_function", false);
            profile.Add("RemoteZalveFenessionID", false);
            profile.Add("RemoteRobotoolHttp", false);
            profile.Add("RemoteRobotoolConfigWaiting", false);
            profile.Add("RemoteRobotoolHttpPull", false);
            profile.Add("RemoteRobotoolTelemetryPush", false);
            profile.Add("RemoteRobotoolCheckConnection", false);
            profile.Add("RemoteRobotoolKeepAlive", false);
            profile.Add("RobotDefaultErase", false);
            profile.Add("RobotDefaultHardware", true);
            profile.Add("RobotUpdateSelectManual", true);
            profile.Add("WireViewAplitude", true);
            profile.Add("WireViewLeftAplitude", true);
            profile.Add("WireViewRightAplitude", true);
            profile.Add("ChangeAccount", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            profile.Add("FrontboardReplacement", true);
            profile.Add("MainboardReplacement", true);
            profile.Add("FactoryDefaultRelease", true);
            profile.Add("SplashScreenProcessDetail", true);
            profile.Add("NewMainboardReplacement", false);
            return profile;
        }
        /// <summary>
        /// Serves UserType.MTDRND. Worked count: the six keys held off here, plus the RT dashboard
        /// and ConnectionTimerIsIntermidiate, give eight false values.
        /// </summary>
        private Dictionary<string, bool> MTDRNDProfile()
        {
            // R&D matches the developer table except for six controls, which stay off here: the
            // create-issue tab, program schedule, the robot-tests tab, the operation table,
            // Developer_function and new main-board replacement.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("AccelerometerXAxes", true);
            profile.Add("AccelerometerYAxes", true);
            profile.Add("AccelerometerZAxes", true);
            profile.Add("BLE_marker", true);
            profile.Add("DataHistoryOperationList", true);
            profile.Add("DataHisoryRTOperationData", true);
            // The real-time dashboard is off for both R&D and developer, even though every service
            // tier below them has it on.
            profile.Add("DataHisoryRTDashboard", false);
            profile.Add("DataHisoryReport", true);
            profile.Add("DataHistoryOperationData", true);
            profile.Add("DataHistorySystemView", true);
            profile.Add("DataHistoryBattery", true);
            profile.Add("DataHistorySettings", true);
            profile.Add("DriveHeadingData", true);
            profile.Add("ShowDBM", true);
            profile.Add("Debug_auto_start_enable", true);
            profile.Add("TabLastRobotOperation", true);
            profile.Add("TabControlSpecialInformation", true);
            profile.Add("TabLogAnalizer", true);
            profile.Add("TabSdCard", true);
            profile.Add("TabDebug", true);
            profile.Add("TabAnalogReading", true);
            profile.Add("SystemView2", true);
            profile.Add("TabCreateIssue", false);
            profile.Add("Tab_Settings", true);
            profile.Add("ProgramSchedule", false);
            profile.Add("TabControlDeviceSettings", true);
            profile.Add("TabControlRobotTests", false);
            // TabControlService, TabControlDeviceSettings, Tab_Settings, TabDev and SystemView2
            // are on for R&D and developer and off for every other service kind.
            profile.Add("TabControlService", true);
            profile.Add("TabDev", true);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", false);
            profile.Add("DriveViewOdometer", true);
            profile.Add("DriveViewLOdometer", true);
            profile.Add("DriveViewROdometer", true);
            profile.Add("ExtraFunctionSaveErrom", true);
            profile.Add("ExtraFunctionGetRomCrc", true);
            profile.Add("ExtraFunctionSetBleName", true);
            profile.Add("ExtraFunctionEpromParams", true);
            profile.Add("ExtraFunctionEpromString", true);
            profile.Add("ExtraFunctionMiscellaneos", true);
            profile.Add("ExtraFunctionApiMessages", true);
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            profile.Add("Robot_sleep_mode", true);
            profile.Add("RemoteControlMow_background", true);
            profile.Add("Debug_function", true);
            profile.Add("Developer_function", false);
            profile.Add("RemoteZalveFenessionID", true);
            profile.Add("RemoteRobotoolHttp", true);
            profile.Add("RemoteRobotoolConfigWaiting", true);
            profile.Add("RemoteRobotoolHttpPull", true);
            profile.Add("RemoteRobotoolTelemetryPush", true);
            profile.Add("RemoteRobotoolCheckConnection", true);
            profile.Add("RemoteRobotoolKeepAlive", true);
            profile.Add("RobotDefaultErase", true);
            profile.Add("RobotDefaultHardware", true);
            profile.Add("RobotUpdateSelectManual", true);
            profile.Add("WireViewAplitude", true);
            profile.Add("WireViewLeftAplitude", true);
            profile.Add("WireViewRightAplitude", true);
            profile.Add("ChangeAccount", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            profile.Add("FrontboardReplacement", true);
            profile.Add("MainboardReplacement", true);
            profile.Add("FactoryDefaultRelease", true);
            profile.Add("SplashScreenProcessDetail", true);
            profile.Add("NewMainboardReplacement", false);
            return profile;
        }
        private Dictionary<string, bool> VELTEVEXDeveloperProfile()
        {
            // Developer is the widest service table. Every control is on except the real-time
            // dashboard and ConnectionTimerIsIntermidiate.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();

            profile.Add("AccelerometerXAxes", true);
            profile.Add("AccelerometerYAxes", true);
            profile.Add("AccelerometerZAxes", true);
            profile.Add("BLE_marker", true);
            profile.Add("DataHistoryOperationList", true);
            profile.Add("DataHisoryRTOperationData", true);
            profile.Add("DataHisoryRTDashboard", false);
            profile.Add("DataHisoryReport", true);
            profile.Add("DataHistoryOperationData", true);
            profile.Add("DataHistorySystemView", true);
            profile.Add("DataHistoryBattery", true);
            profile.Add("DataHistorySettings", true);
            profile.Add("DriveHeadingData", true);
            profile.Add("ShowDBM", true);
            profile.Add("Debug_auto_start_enable", true);
            profile.Add("TabLastRobotOperation", true);
            profile.Add("TabControlSpecialInformation", true);
            profile.Add("TabLogAnalizer", true);
            profile.Add("TabSdCard", true);
            profile.Add("TabDebug", true);
            profile.Add("TabAnalogReading", true);
            profile.Add("SystemView2", true);
            profile.Add("TabCreateIssue", true);
            profile.Add("Tab_Settings", true);
            profile.Add("ProgramSchedule", true);
            profile.Add("TabControlDeviceSettings", true);
            profile.Add("TabControlRobotTests", true);
            profile.Add("TabControlService", true);
            profile.Add("TabDev", true);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", true);
            profile.Add("DriveViewOdometer", true);
            profile.Add("DriveViewLOdometer", true);
            profile.Add("DriveViewROdometer", true);
            profile.Add("ExtraFunctionSaveErrom", true);
            profile.Add("ExtraFunctionGetRomCrc", true);
            profile.Add("ExtraFunctionSetBleName", true);
            profile.Add("ExtraFunctionEpromParams", true);
            profile.Add("ExtraFunctionEpromString", true);
            profile.Add("ExtraFunctionMiscellaneos", true);
            profile.Add("ExtraFunctionApiMessages", true);
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            profile.Add("Robot_sleep_mode", true);
            profile.Add("RemoteControlMow_background", true);
            profile.Add("Debug_function", true);
            profile.Add("Developer_function", true);
            profile.Add("RemoteZalveFenessionID", true);
            profile.Add("RemoteRobotoolHttp", true);
            profile.Add("RemoteRobotoolConfigWaiting", true);
            profile.Add("RemoteRobotoolHttpPull", true);
            profile.Add("RemoteRobotoolTelemetryPush", true);
            profile.Add("RemoteRobotoolCheckConnection", true);
            profile.Add("RemoteRobotoolKeepAlive", true);
            // RobotDefaultErase is true only here and in the R&D table. To let another kind erase
            // to defaults, its own builder has to be edited.
            profile.Add("RobotDefaultErase", true);
            profile.Add("RobotDefaultHardware", true);
            profile.Add("RobotUpdateSelectManual", true);
            profile.Add("WireViewAplitude", true);
            profile.Add("WireViewLeftAplitude", true);
            profile.Add("WireViewRightAplitude", true);
            profile.Add("ChangeAccount", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            profile.Add("FrontboardReplacement", true);
            profile.Add("MainboardReplacement", true);
            profile.Add("FactoryDefaultRelease", true);
            profile.Add("SplashScreenProcessDetail", true);
            // NewMainboardReplacement is on only in the developer table. Every other service kind
            // has it off.
            profile.Add("NewMainboardReplacement", true);
            return profile;
        }
        private Dictionary<string, bool> BetaTesterProfile()
        {
            // Beta testers get the same rights as support. The two tables are kept apart, so
            // changing one does not change the other.
            Dictionary<string, bool> profile = new Dictionary<string, bool>();
            // Example: a beta tester reads "AccelerometerXAxes" as false, as support does, while
            // production reads it as true.
            profile.Add("AccelerometerXAxes", false);
            profile.Add("AccelerometerYAxes", false);
            profile.Add("AccelerometerZAxes", false);
            profile.Add("BLE_marker", false);
            profile.Add("DataHistoryOperationList", true);
            profile.Add("DataHisoryRTOperationData", true);
            profile.Add("DataHisoryRTDashboard", true);
            profile.Add("DataHisoryReport", false);
            profile.Add("DataHistoryOperationData", true);
            profile.Add("DataHistorySystemView", true);
            profile.Add("DataHistoryBattery", true);
            profile.Add("DataHistorySettings", true);
            profile.Add("DriveHeadingData", false);
            profile.Add("ShowDBM", false);
            profile.Add("Debug_auto_start_enable", false);
            profile.Add("TabLastRobotOperation", false);
            profile.Add("TabControlSpecialInformation", false);
            profile.Add("TabLogAnalizer", false);
            profile.Add("TabSdCard", false);
            profile.Add("TabDebug", true);
            profile.Add("TabAnalogReading", false);
            profile.Add("SystemView2", false);
            profile.Add("TabCreateIssue", false);
            profile.Add("Tab_Settings", false);
            profile.Add("ProgramSchedule", false);
            profile.Add("TabControlDeviceSettings", false);
            profile.Add("TabControlRobotTests", false);
            profile.Add("TabControlService", false);
            profile.Add("TabDev", false);
            profile.Add("WireViewUser", true);
            profile.Add("DataHistoryOperationTable", false);
            profile.Add("DriveViewOdometer", false);
            profile.Add("DriveViewLOdometer", false);
            profile.Add("DriveViewROdometer", false);
            profile.Add("ExtraFunctionSaveErrom", false);
            profile.Add("ExtraFunctionGetRomCrc", false);
            profile.Add("ExtraFunctionSetBleName", false);
            profile.Add("ExtraFunctionEpromParams", false);
            profile.Add("ExtraFunctionEpromString", false);
            profile.Add("ExtraFunctionMiscellaneos", false);
            profile.Add("ExtraFunctionApiMessages", false);
            profile.Add("LiftReading", true);
            profile.Add("LiftReadingLeft", true);
            profile.Add("LiftReadingRight", true);
            profile.Add("LiftReadingRearLeft", true);
            profile.Add("LiftReadingRearRight", true);
            profile.Add("Robot_sleep_mode", false);
            profile.Add("RemoteControlMow_background", false);
            profile.Add("Debug_function", false);
            profile.Add("Developer_function", false);
            profile.Add("RemoteZalveFenessionID", false);
            profile.Add("RemoteRobotoolHttp", false);
            profile.Add("RemoteRobotoolConfigWaiting", false);
            profile.Add("RemoteRobotoolHttpPull", false);
            profile.Add("RemoteRobotoolTelemetryPush", false);
            profile.Add("RemoteRobotoolCheckConnection", false);
            profile.Add("RemoteRobotoolKeepAlive", false);
            profile.Add("RobotDefaultErase", false);
            profile.Add("RobotDefaultHardware", false);
            profile.Add("RobotUpdateSelectManual", true);
            profile.Add("WireViewAplitude", false);
            profile.Add("WireViewLeftAplitude", false);
            profile.Add("WireViewRightAplitude", false);
            profile.Add("ChangeAccount", true);
            profile.Add("ConnectionTimerIsIntermidiate", false);
            profile.Add("FrontboardReplacement", true);
            profile.Add("MainboardReplacement", true);
            profile.Add("FactoryDefaultRelease", true);
            profile.Add("SplashScreenProcessDetail", false);
            profile.Add("NewMainboardReplacement", false);
            return profile;
        }
    }
}
