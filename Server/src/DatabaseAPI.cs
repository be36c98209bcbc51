/*
 * Abstract base that holds database connection settings. Write-only properties store the path,
 * user name, password and initial catalog in protected fields for subclasses to use. The SQL
 * Express flag is read-only and stays false unless a subclass sets the field.
 */
namespace Server
{
    public abstract class DatabaseAPI
    {
        protected string database_path;
        protected string database_username;
        protected string database_password;
        protected string database_initial;
        protected bool is_sql_express = false;

        public string Database_path
        {
            set { database_path = value; }
        }

        public string Database_username
        {
            set { database_username = value; }
        }

        public string Database_password
        {
            set { database_password = value; }
        }

        public string Database_initial_catalog
        {
            set { database_initial = value; }
        }

        public bool Is_sql_express
        {
            get { return is_sql_express; }
        }
    }
}
