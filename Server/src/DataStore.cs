using Infra.Interfaces;
using Infra.RobotObjects;
using Infra.Testing;
using System.Collections.Generic;
using Infra.SystemViem;
using System;
using Infra.GlobalVariables;
using Infra.Translation;
using Infra.Events;

namespace Server
{
    /// <summary>
    /// Process-wide in-memory store shared through static fields. Nothing here locks, so callers
    /// that touch a list from several threads must coordinate themselves.
    /// </summary>
    public class DataStore
    {
        /// <summary>
        /// contain all robot configuration read from config defenition file
        /// </summary>
        public static List<RobotConfiguration> RobotConfigurations = new List<RobotConfiguration>();
        /// <summary>
        /// contain all messages readden from RobotMessages file
        /// </summary>
        public static List<RobotMessage> RobotMessages = new List<RobotMessage>();
        /// <summary>
        /// RobotModels
        /// </summary>
        public static List<RobotModel> RobotModels = new List<RobotModel>();
        /// <summary>
        /// Not in use. SPACE and ZONE conversion.
        /// </summary>
        public static List<OperationZonesArea> AllZonesAreas = new List<OperationZonesArea>();
        /// <summary>
        /// Contains all robots available software versions from WebService
        /// </summary>
        public static List<SoftwareVersion> SoftwareVersions = new List<SoftwareVersion>();
        /// <summary>
        /// Contains all robots available software versions from local DB
        /// </summary>
        public static List<SoftwareVersionHistory> SoftwareVersionsHistory = new List<SoftwareVersionHistory>();
        /// <summary>
        /// Default test configuration
        /// </summary>
        public static List<TestHashTag> TestHashTags = new List<TestHashTag>();
        /// <summary>
        /// Main view parameters list
        /// </summary>
        public static List<SystemViewParameter> SystemViewParametersList = new List<SystemViewParameter>();

        public static List<SystemViewCategory> SystemViewCategories = new List<SystemViewCategory>();
        /// <summary>
        /// For the view parameters control combo
        /// </summary>
        public static List<SystemViewPreset> SystemViewPresets = new List<SystemViewPreset>();
        /// <summary>
        /// Testing BIT list (Actually Horizon BIT group)
        /// </summary>
        public static List<BIT> BITList = new List<BIT>();
        /// <summary>
        /// Testing Cobot commands list
        /// </summary>
        public static List<CobotCommand> CobotCommandList = new List<CobotCommand>();
        /// <summary>
        /// Testing suggested action of any BIT that in treatment
        /// </summary>
        public static List<TestSuggestedAction> BITSuggestedActionsList = new List<TestSuggestedAction>();
        public static List<TestDevice> TestDeviceList = new List<TestDevice>();
        public static List<UserTest> UserTestsList = new List<UserTest>();
        public static List<Test> VisibleTestList = new List<Test>();
        public static List<Test> TestList = new List<Test>();
        public static List<TestCommand> TestCommandList = new List<TestCommand>();
        public static List<TestCommandParam> TestCommandParamList = new List<TestCommandParam>();
        public static List<Test> PrivateTestList = new List<Test>();
        public static List<RobotDebugParam> RobotDebugParamList = new List<RobotDebugParam>();
        /// <summary>
        /// Jalvemex onEdge username and Password (Actually only one use)
        /// </summary>
        public static List<JalvemexOneEdgeUser> JalvemexOneEdgeUserList = new List<JalvemexOneEdgeUser>();
        //Translation
        public static List<TranslationRowType> TranslationList = new List<TranslationRowType>();
        /// <summary>
        /// Keyed by translation row type; each entry maps that row type to a language string.
        /// </summary>
        public static Dictionary<TranslationRowType, string> Languages_dictionary = new Dictionary<TranslationRowType, string>();
        /// <summary>
        /// Lookup from a source string to its translated string; adding a key that already exists
        /// throws.
        /// </summary>
        public static Dictionary<string, string> TranslationDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Maps a table name to the action to run for it; names are unique keys.
        /// </summary>
        public static Dictionary<string , Action> TablesToBalance = new Dictionary<string, Action>();

        /// <summary>
        /// Never initialised here, so it stays null until some caller assigns it.
        /// </summary>
        public static Dictionary<int,IViewDataObjectBase> SystemViewActiveParameters;
        /// <summary>
        /// Holds the most recent data status; null until the first one is stored.
        /// </summary>
        public static DataStatusEventArgs LastDataStatus;
    }
}
