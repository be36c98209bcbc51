using System;

namespace Infra.GlobalVariables
{
    /// <summary>
    /// Object for report connection status on client/server startup
    /// </summary>
    public class ExternalDataConnectionResult
    {
        /// <summary>
        /// Remote database connection status
        /// </summary>
        public bool Remote_db_connected;
        /// <summary>
        /// Local database connection status
        /// </summary>
        public bool Local_db_connected;
        /// <summary>
        /// MtdFiles server connection status
        /// </summary>
        public bool MTD_files_server_connected;
        /// <summary>
        /// Priotity database connection status
        /// </summary>
        public bool Priotity_connected;
        /// <summary>
        /// Did all client connection passed (other variables are true)
        /// </summary>
        public bool All_pass;

        /// <summary>
        /// Ctor
        /// </summary>
        public ExternalDataConnectionResult()
        {
            // Every status starts false. All_pass is not set here and keeps its default of false.
            Remote_db_connected = false;
            Local_db_connected = false;
            MTD_files_server_connected = false;
            Priotity_connected = false;
        }
    }
}
