/*
 * Decides whether a newer client release is available and announces it. Check_for_new_version
 * first narrows begin_of_work to a real app start, using the process age from
 * CheckRealyStartOfApp, and checks the file server through WcfAPI. For mobile-style client types
 * it then reads the SWReleases table and takes the first row matching this project's generation
 * and client type. If that row's version differs from the installed one, it publishes an app-wide
 * NewVersionAvailableEvent at start of work, or a note through the injected aggregator otherwise,
 * and returns true. Every other path returns false.
 */
using DTO;

using Prism.Events;
using System;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Version = System.Version;

namespace Server.Other_API
{
    internal class VersionAPI
    {
        #region Fields

        private ClientType Calling_Client_type;

        private Infra.Interfaces.IDataBaseAPI commonDB;

        private Infra.ProjectType Project_type;

        private IEventAggregator EventAggregator;

        #endregion Fields

        #region Constructors

        public VersionAPI(ClientType client_type, Infra.Interfaces.IDataBaseAPI database, Infra.ProjectType project_type, IEventAggregator aggregator)
        {
            Calling_Client_type = client_type;
            commonDB = database;
            EventAggregator = aggregator;
            Project_type = project_type;
        }

        #endregion Constructors

        public bool New_version_exists { get; internal set; }

        public bool Check_for_new_version(bool begin_of_work, bool forceInstall)
        {
            // With forceInstall, begin_of_work is kept exactly as passed, so a forced check can
            // announce through the start-of-work event no matter how long the process has run.
            if (!forceInstall)
            {
                if (begin_of_work)
                {
                    begin_of_work = CheckRealyStartOfApp();
                }
            }

            bool phoneCheckRes = false;
            WcfAPI wcfAPi = new WcfAPI();
            if (!wcfAPi.ServerExists(true))
            {
                Logger.Log.Warn("No new verision when no connection to file server!");
                return phoneCheckRes;
            }

            // Other client types skip the lookup entirely and get false.
            if ((Calling_Client_type == ClientType.Apk) ||
                (Calling_Client_type == ClientType.JalvemexOneEdge) ||
                 (Calling_Client_type == ClientType.Mobile) ||
                 (Calling_Client_type == ClientType.Ios) ||
                 (Calling_Client_type == ClientType.SmartHomeMobile)
                )
            {
                string resultLink = null;
                if (commonDB == null)
                {
                    return false;
                }
                DataTable query = commonDB.GetTable("SWReleases", null);

                Version lastVersion = null;
                bool isMandatory = false;
                string projectType = Project_type.ToString();

                // Rows are scanned in the order the table returns them, and the first row matching
                // both generation and client type wins; client type is compared
                // case-insensitively.
                foreach (DataRow versionQuery in query.Rows)
                {
                    // A version text that fails to parse leaves version null, so a matching row
                    // with a bad version ends in no announcement.
                    Version.TryParse(versionQuery["Version"].ToString(), out Version version);

                    if (versionQuery["Generation"].ToString() == projectType.ToString() && versionQuery["ClientType"].ToString().ToLower() == Calling_Client_type.ToString().ToLower())
                    {
                        lastVersion = version;
                        resultLink = versionQuery["DownloadLink"].ToString();
                        // bool.Parse throws on text other than True or False in either case, and
                        // nothing here catches it.
                        isMandatory = bool.Parse(versionQuery["IsMandatory"].ToString());
                        break;
                    }
                }

                // Any difference counts, including a table version older than the installed one.
                if (lastVersion != null && lastVersion != Infra.Helpers.RegistryHelper.GetAppVersion())
                {
                    if (begin_of_work)
                    {
                        // With a synchronization context present, publishing moves to the thread
                        // pool so subscribers do not run on the calling context; the method
                        // returns true without waiting.
                        if (SynchronizationContext.Current == null)
                        {
                            Infra.Events.EventManager.AppInfoEventAggregator.GetEvent<Infra.Events.General.NewVersionAvailableEvent>().Publish(new Infra.Events.General.NewVersionAvailableEventArgs(lastVersion.ToString(), resultLink, isMandatory));

                            phoneCheckRes = true;
                        }
                        else
                        {
                             phoneCheckRes = true;
                             Task.Run(() => { Infra.Events.EventManager.AppInfoEventAggregator.GetEvent<Infra.Events.General.NewVersionAvailableEvent>().Publish(new Infra.Events.General.NewVersionAvailableEventArgs(lastVersion.ToString(), resultLink, isMandatory)); });

                        }
                    }
                    else
                    {
                        // For client type Apk and version 2.1.0 the text reads "Apk(<project
                        // type>).2.1.0 avaliable!", tagged with the robot serial number.
                        string newVersionMessage = $"{Calling_Client_type}({Project_type}).{lastVersion} avaliable!";
                        EventAggregator.GetEvent<Events.Notify.AddWittedNoteEvent>().Publish(new Events.Notify.AddWittedNoteEvent(newVersionMessage, false, true, "Install.", GlobalVariables.Robot_info.RobotSerialNumber));
                        phoneCheckRes = true;
                    }
                }
            }

            return phoneCheckRes;
        }

        /// <summary>
        /// Returns true only within 50 seconds of process start: a process started 30 seconds ago
        /// counts as a start, one started 60 seconds ago does not.
        /// </summary>
        private bool CheckRealyStartOfApp()
        {
            Process currentProcess = Process.GetCurrentProcess();
            DateTime startTime = currentProcess.StartTime;
            TimeSpan processDuration = DateTime.Now - startTime;
            double processDurationInSeconds = processDuration.TotalSeconds;
            if (processDurationInSeconds > 50)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
