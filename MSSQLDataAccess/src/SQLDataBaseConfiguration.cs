/*
 * Holds the settings SQLDataBaseAPI uses; its constructor builds the connection string from the
 * username, password, database name and connection path.
 */
namespace MSSQLDataAccess
{
    public class SQLDataBaseConfiguration
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string DataBaseName { get; set; }
        public string ConnectionPath { get; set; }
        public int ConnectionTimeout { get; set; }
        public string LocalDatabasePath { get; set; }
    }
}
