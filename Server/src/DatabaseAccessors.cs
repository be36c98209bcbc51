/*
 * Holds the program's database handles as static properties: SQL Server APIs for the client,
 * common, statistics, general and data-history databases, and LiteDB document stores. Each public
 * Init method builds one or two handles and assigns them. A property stays null until its Init
 * method has run, so startup code must call the matching Init before anything reads it. Every SQL
 * handle is built the same way, with the shared credentials, the same server address and port, and
 * Logger.Log. The handles differ only in the database name.
 */
using Infra.Interfaces;
using LiteDBDataAccess;
using MSSQLDataAccess;
using Infra;
using System.Security;
using Infra.Extensions;

namespace Server
{
    public class DatabaseAccessors
    {
        /// <summary>
        /// The credentials are held as SecureString and turned back into plain strings each time a
        /// SQL configuration is built.
        /// </summary>
        private static SecureString _sqlUser = "<SQL_USER>".ToSecuredString();
        private static SecureString _sqlPass = "<SQL_PASSWORD>".ToSecuredString();

        public static IDataBaseAPI ClientDataBaseAPI { get; private set; }
        public static IDataBaseAPI CommonDataBaseAPI { get; private set; }
        public static IDataBaseAPI StatisticsDataBaseAPI { get; private set; }
        public static IDataBaseAPI SWGeneralDataBaseAPI { get; private set; }
        public static IDataBaseAPI DataHistoryDataBaseAPI { get; private set; }
        public static IDocumentDataBaseAPI DocumentDataBaseAPI { get; private set; }
        public static IDocumentDataBaseAPI StatisticsDocumentDataBaseAPI { get; private set; }
        public static IDocumentDataBaseAPI AutomationDocumentDataBaseAPI { get; private set; }

        public static void InitDocumentDataBaseAPI()
        {
            // The LiteDB store name joins the application name and the project type with an
            // underscore, so each application and project type pair gets its own local store.
            DocumentDataBaseAPI = new LiteDBAPI(Infra.Helpers.ApplicationHelper.ApplicationName + "_" + Infra.Helpers.ApplicationHelper.ProjectType);
        }

        public static void InitDocumentDataBaseAPI_Mongo()
        {
        }

        public static void InitDocumentDataBaseAPI(string dbName)
        {
        }

        public static void InitClientRemoteDatabaseAccessors(string dataBaseName = null)
        {
            // A null dataBaseName makes InitClientDatabaseAPI fall back to
            // ClientData.ClientDatabaseName, so the client database can be switched by passing a
            // name.
            ClientDataBaseAPI = InitClientDatabaseAPI(dataBaseName);
        }

        public static void InitCommonRemoteDatabaseAccessors()
        {
            CommonDataBaseAPI = InitCommonDatabaseAPI();
        }

        public static void InitAutomationDocumentDatabaseAccessors()
        {
            // Uses a fixed store name, so every caller shares one automation document store.
            AutomationDocumentDataBaseAPI = new LiteDBAPI("Robotests_Automation");
        }

        public static void InitAutomationDocumentDatabaseAccessors_Mongo()
        {
        }

        public static void InitSWGeneralDatabaseAccessors()
        {
            SWGeneralDataBaseAPI = InitSwDataGeneralDatabaseAPI();
        }

        public static void InitStatisticsDatabaseAccessors()
        {
            // Two separate handles are filled here: one for the SQL statistics database and one
            // for a LiteDB store with the same name.
            StatisticsDataBaseAPI = InitStatisticsDatabaseAPI();
            StatisticsDocumentDataBaseAPI = InitStatisticsDocumentDataBaseAPI();
        }

        public static void InitDataHistoryDatabaseAccessors()
        {
            DataHistoryDataBaseAPI = InitDataHistoryDatabaseAPI();
        }

        #region Private methods

        private static IDataBaseAPI InitCommonDatabaseAPI()
        {
            SQLDataBaseConfiguration api_config = new SQLDataBaseConfiguration();
            // SQLDataBaseConfiguration keeps the user name and password as ordinary strings from
            // this point on.
            api_config.Password = _sqlPass.ToUnsecuredString();
            api_config.Username = _sqlUser.ToUnsecuredString();
            api_config.DataBaseName = "VELTEVEX_PC_COMMON";
            // The port constant is appended directly to the server name with no separator added,
            // so any separator must already be part of SQL_SERVER_PORT.
            api_config.ConnectionPath = GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN + GlobalVariables.SQL_SERVER_PORT;
            return new SQLDataBaseAPI(api_config, Logger.Log);
        }

        private static IDataBaseAPI InitClientDatabaseAPI(string dataBaseName = null) 
        {
            SQLDataBaseConfiguration api_config = new SQLDataBaseConfiguration();
            api_config.Password = _sqlPass.ToUnsecuredString();
            api_config.Username = _sqlUser.ToUnsecuredString();
            // A caller-supplied name wins. Only null selects the name from ClientData, so an empty
            // string is passed through as it is.
            api_config.DataBaseName = (dataBaseName == null) ? Infra.GlobalVariables.ClientData.ClientDatabaseName : dataBaseName;
            api_config.ConnectionPath = GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN + GlobalVariables.SQL_SERVER_PORT;
            return new SQLDataBaseAPI(api_config, Logger.Log);
        }

        private static IDataBaseAPI InitStatisticsDatabaseAPI()
        {
            SQLDataBaseConfiguration api_config = new SQLDataBaseConfiguration();
            api_config.Password = _sqlPass.ToUnsecuredString();
            api_config.Username = _sqlUser.ToUnsecuredString();
            api_config.DataBaseName = "VELTEVEX_APP_STATISTICS";
            api_config.ConnectionPath = GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN + GlobalVariables.SQL_SERVER_PORT;
            IDataBaseAPI api = new SQLDataBaseAPI(api_config, Logger.Log);
            return api;
        }


        private static IDocumentDataBaseAPI InitStatisticsDocumentDataBaseAPI_Mongo()
        {
            return null;
        }

        private static IDocumentDataBaseAPI InitStatisticsDocumentDataBaseAPI()
        {
            // A local LiteDB store that shares its name with the SQL statistics database but is a
            // separate store.
            return new LiteDBAPI("VELTEVEX_APP_STATISTICS");
        }

        private static IDataBaseAPI InitSwDataGeneralDatabaseAPI()
        {
            SQLDataBaseConfiguration api_config = new SQLDataBaseConfiguration();
            api_config.Password = _sqlPass.ToUnsecuredString();
            api_config.Username = _sqlUser.ToUnsecuredString();
            // This is the same construction as the common database, aimed at the SW_DATA_GENERAL
            // database.
            api_config.DataBaseName = "SW_DATA_GENERAL";
            api_config.ConnectionPath = GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN + GlobalVariables.SQL_SERVER_PORT;
            return new SQLDataBaseAPI(api_config, Logger.Log);
        }

        private static IDataBaseAPI InitDataHistoryDatabaseAPI()
        {
            SQLDataBaseConfiguration api_config = new SQLDataBaseConfiguration();
            api_config.Password = _sqlPass.ToUnsecuredString();
            api_config.Username = _sqlUser.ToUnsecuredString();
            // This is the same construction again, aimed at the robot operation data database.
            api_config.DataBaseName = "SW_ROBOT_OPERATION_DATA";
            api_config.ConnectionPath = GlobalVariables.OPERATION_DATA_SQL_SERVER_DNS_MAIN + GlobalVariables.SQL_SERVER_PORT;
            return new SQLDataBaseAPI(api_config, Logger.Log);
        }

        #endregion       
    }
}
