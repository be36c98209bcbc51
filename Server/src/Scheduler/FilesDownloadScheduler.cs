/*
 * Runs a timer-driven job that finds files to copy from server folders into local folders, filters
 * them against the software version table, downloads them and then stops itself. On each tick, two
 * lists are built over separate transport connections: one for the client type's server folder and
 * one for the software versions folder. Both lists keep only files that the table allows.
 * StartDowmload then downloads both lists over one connection, prunes the local folders against
 * the table, and reports progress through OnFileDownloaded. The state and the lock are static and
 * shared by all instances, so at most one tick across instances does work at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Infra;
using Infra.DatabaseObjects;
using Infra.GlobalVariables;
using Infra.RobotObjects;
using Infra.Workflows;
using Infra.UserInteractions;
using Infra.Events;
using Prism.Events;
using Server.Events;

namespace Server.Scheduler
{
    [Description("File Downloader")]
    public class FilesDownloadScheduler : SchedulerBase
    {
        public const string PROGRAMMING_DIR = "Software Versions";
        public const string ZALVEFEN_SERVER_PATH = @"C:\MTD\Zalvefen";
        public const string ROBOTESTS_SERVER_PATH = @"C:\MTD\Robotests";
        public const string SW_VERSIONS_SERVER_PATH = @"C:\MTD\MTDSoftwareVersions";

        /// <summary>
        /// These fields are static, so constructing a second instance overwrites the client type,
        /// the server path and the callback used by any existing instance.
        /// </summary>
        static Action CleatNotifications;
        static DTO.ClientType ClientType;
        static string ServerLocalPath; 
        static List<MtdDownloadOperations.MtdFile> FilesToDonload;
        static List<MtdDownloadOperations.MtdFile> SWFilesToDonload;

        public FilesDownloadScheduler(DTO.ClientType clientType, Action cleatNotifications, int interval = 1000) : base(interval) 
        {
            // The path starts empty, so a client type that matches neither branch leaves it empty,
            // and the first tick then stops the timer instead of polling.
            ServerLocalPath = string.Empty;
            CleatNotifications = cleatNotifications;
            ClientType = clientType;

            if (ClientType == DTO.ClientType.Zalvefen)
                ServerLocalPath = ZALVEFEN_SERVER_PATH;
            else
            if (ClientType == DTO.ClientType.Robotests || ClientType== DTO.ClientType.Robotests2)
                ServerLocalPath = ROBOTESTS_SERVER_PATH;
        }

        protected override void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (string.IsNullOrEmpty(ServerLocalPath))
                Stop();
            else
            if (System.Threading.Monitor.TryEnter(locker))
            {
                try
                {
                    // Until the version table has at least one entry, ticks do nothing and the
                    // timer keeps running, because both lists are filtered against that table.
                    if (DataStore.SoftwareVersions.Count > 0)
                    {
                        FilesToDonload = GetFilesToDownload();
                        SWFilesToDonload = GetSWFilesToDownload();

                        // The timer stops when there is nothing to download, or when the download
                        // completes without throwing. A failed download returns false and leaves
                        // the timer running, so the next tick recomputes both lists and tries
                        // again.
                        if ((FilesToDonload != null && FilesToDonload.Count > 0) || (SWFilesToDonload != null && SWFilesToDonload.Count > 0))
                        {
                            if (StartDowmload())
                                Stop();
                        }
                        else Stop();
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(locker);
                }
            }
        }
 
        static bool StartDowmload()
        {
            try
            {
                MtdDownloadOperations.Logger.Log = Logger.Log;
                WcfAPI transport = new WcfAPI(true, null);
                transport.OnFileDownloaded += Dounloader_OnFileDownloaded;
                var localFilesPath = DirectoryHelper.ProgramDataPath;
                // Order matters here. Files first go to the program data path. Then
                // DeleteNotAllovedIn runs on its programming subfolder. Then the software versions
                // list is downloaded. The connection is closed before that second folder is
                // pruned.
                transport.DownloadFile(localFilesPath, FilesToDonload);
                transport.DeleteNotAllovedIn(Path.Combine(localFilesPath, PROGRAMMING_DIR), DataStore.SoftwareVersions);
                transport.DownloadFile(DirectoryHelper.LocalMTDSoftVersions, SWFilesToDonload);
                transport.OnFileDownloaded -= Dounloader_OnFileDownloaded;
                transport.CloseConnection();
                transport.DeleteNotAllovedIn(DirectoryHelper.LocalMTDSoftVersions, DataStore.SoftwareVersions);

                // The lists are cleared only on success; an exception skips this step, is logged,
                // and makes the method return false.
                FilesToDonload.Clear();
                SWFilesToDonload.Clear();
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "No downloading - ", e);
                return false;
            }
            return true;
        }

        private static void Dounloader_OnFileDownloaded(object sender, EventArgs e)
        {
            WcfAPI api = sender as WcfAPI;

            if (api != null)
            {
                // FileCount is checked after each download event. Zero is treated as the end and
                // runs the clear-notifications callback. Otherwise the remaining count is
                // published together with the client name.
                if (api.FileCount == 0)
                {
                    Logger.Log.Debug("All downloaded!");
                    CleatNotifications();
                }
                else
                {
                    EventManager.AppInfoEventAggregator.GetEvent<FilesDownloadEvent>().Publish(
                        new FilesDownloadEventArgs(ClientData.Client.ToString(), true, api.FileCount));
                }
            }
        }

        private static List<MtdDownloadOperations.MtdFile> GetFilesToDownload()
        {
            // The list stays null when the server is unreachable; the tick's null checks then
            // treat that list as empty.
            List<MtdDownloadOperations.MtdFile> filesToDoload = null;

            WcfAPI transport = new WcfAPI();

            if (transport.ServerExists(true))
            {
                filesToDoload = transport.CheckChanges(DirectoryHelper.ProgramDataPath, ServerLocalPath);
                filesToDoload = DeleteUnneededFiles(filesToDoload, DataStore.SoftwareVersions);
                transport.CloseConnection();
            }
            else
            {
                transport.CloseConnection();
            }
            return filesToDoload;
        }
        private static List<MtdDownloadOperations.MtdFile> GetSWFilesToDownload()
        {
            List<MtdDownloadOperations.MtdFile> filesToDoload = null;

            WcfAPI transport = new WcfAPI();

            if (transport.ServerExists(true))
            {
                filesToDoload = transport.CheckChanges(DirectoryHelper.LocalMTDSoftVersions, SW_VERSIONS_SERVER_PATH);
                // On the reachable path this transport is closed after filtering.
                filesToDoload = DeleteUnneededFiles(filesToDoload, DataStore.SoftwareVersions);
                transport.CloseConnection();
            }
            else
            {
                transport.CloseConnection();
            }
            return filesToDoload;
        }

        private static List<MtdDownloadOperations.MtdFile> DeleteUnneededFiles(List<MtdDownloadOperations.MtdFile> serverFiles, List<SoftwareVersion> software_version_table)
        {
            List<MtdDownloadOperations.MtdFile> forDelete = new List<MtdDownloadOperations.MtdFile>();

            // Rejected files are collected first and removed after the loop, because removing
            // items from a list while iterating it with foreach would throw; the same list
            // instance is returned.
            foreach (var fileOnServer in serverFiles)
            {
                if (!File_present_in_allowed_version_or_resorce(software_version_table, fileOnServer))
                {
                    forDelete.Add(fileOnServer);
                }
                else
                {
                    Logger.Log.Info($"{fileOnServer} ready for download!");
                }
            }

            foreach (var m in forDelete)
                serverFiles.Remove(m);

            return serverFiles;
        }

        private static bool File_present_in_allowed_version_or_resorce(List<SoftwareVersion> version_table, MtdDownloadOperations.MtdFile file_on_Server)
        {
            try
            {
                if (version_table == null)
                    return false;

                // Only files under the programming folder or the software versions folder are
                // checked against the table. Any other file falls through to return true and is
                // kept. A null table rejects every file, and an exception during the check keeps
                // the file.
                if (file_on_Server.RelativeName.Contains(PROGRAMMING_DIR))
                {
                    string onlyName = Path.GetFileName(file_on_Server.FullName);
                    // Matching is a substring test on the bare file name: a row whose
                    // SoftwareVersionPath ends in "v2\app.bin" allows a server file named app.bin
                    // from any folder. A row with a null path never matches.
                    var found = version_table.FirstOrDefault(eachV => CheckFileDBRegistration(eachV.SoftwareVersionPath, onlyName));
                    return found != null;
                }
                else
                if (file_on_Server.FullName.Contains("MTDSoftwareVersions"))
                {
                    string onlyName = Path.GetFileName(file_on_Server.FullName);
                    var found = version_table.FirstOrDefault(eachV => CheckFileDBRegistration(eachV.SoftwareVersionPath, onlyName));
                    return found != null;
                }
            }
            catch (Exception e)
            {
                DebugExceptionCategory.Bug(Logger.Log, "Problem - ", e);
            }
            return true;

        }

        private static bool CheckFileDBRegistration(string softwareVersionPath, string onlyName)
        {
            if (softwareVersionPath == null)
                return false;
            else
                return softwareVersionPath.Contains(onlyName);
        }

        static object locker = new object();
    }
}
