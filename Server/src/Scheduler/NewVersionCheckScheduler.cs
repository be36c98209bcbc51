/*
 * Checks for a new release every two minutes by default. While the common database is connected,
 * it reads SWReleases and takes the first row for this client's project and client type.
 * AnnounceNewVersion acts only when that version differs from the installed one. The first check
 * shows a blocking download dialog, or publishes NewVersionAvailableEvent when a synchronization
 * context exists. Later checks add a note instead. Ticks are paused during a check and overlapping
 * ticks are skipped.
 */
using System;
using System.Threading;
using System.ComponentModel;
using Infra;
using System.Data;
using Infra.Helpers;
using Infra.Events;
using Infra.Events.General;
using Infra.UserInteractions;
using Server.Events.Notify;
using System.Threading.Tasks;
using Infra.Dialog;

namespace Server.Scheduler
{
    [Description("New Version Check")]
    public class NewVersionCheckScheduler : SchedulerBase
    {
        /// <summary>
        /// Cleared after the first tick that doesn't throw, even when the database wasn't connected
        /// then, so later announcements become notes.
        /// </summary>
        private bool firstTime = true;

        /// <summary>
        /// 1000 * 60 * 2 = 120000 ms, that is two minutes.
        /// </summary>
        public NewVersionCheckScheduler(int interval = 1000 * 60 * 2) : base(interval) { }

        private object locker = new object();
        protected override void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(locker))
            {
                // Paused for the whole check, including up to about 19 s of waiting in
                // AnnounceNewVersion (15 s plus 4 s), so ticks don't pile up.
                Pause();
                try
                {
                    if (DatabaseAccessors.CommonDataBaseAPI.IsConnected())
                        CheckNewVersion();

                    firstTime = false;
                }
                catch(Exception ex) { Logger.Log.Error("error in check new version", ex); }
                finally
                {
                    Continue();
                    Monitor.Exit(locker);
                }
            }
        }      

        private void CheckNewVersion()
        {
            DataTable result = DatabaseAccessors.CommonDataBaseAPI.GetTable("SWReleases");
            Version lastVersion = null;
            bool isMandatory = false;
            string resultLink = null;
            foreach(DataRow row in result.Rows)
            {
                // The parse result is ignored. An unparsable Version on the matching row leaves
                // lastVersion null, and nothing is announced.
                Version.TryParse(row["Version"].ToString(), out Version resultVersion);

                // Generation is compared case-sensitively and ClientType case-insensitively. Only
                // the first matching row counts, so row order decides.
                if (row["Generation"].ToString() == Infra.GlobalVariables.ClientData.Project.ToString() 
                   && row["ClientType"].ToString().ToLower() == Infra.GlobalVariables.ClientData.Client.ToString().ToLower())
                {
                    lastVersion = resultVersion;
                    resultLink = row["DownloadLink"].ToString();
                    // A value other than "true" or "false" makes bool.Parse throw; TimerHandler
                    // catches and logs it.
                    isMandatory = bool.Parse(row["IsMandatory"].ToString());
                    break;
                }
            }

            // Called even when no row matched. lastVersion is then null and nothing happens.
            AnnounceNewVersion(lastVersion, resultLink, isMandatory, firstTime);
        }

        /// <summary>
        /// Also announces the release that WebAPIVersionCheckScheduler reads from the REST server.
        /// </summary>
        internal static void AnnounceNewVersion(Version lastVersion, string resultLink, bool isMandatory, bool firstTime)
        {
            // The test is inequality, not greater-than: any version that differs from
            // RegistryHelper.GetAppVersion() is announced.
            if(lastVersion != null && lastVersion != RegistryHelper.GetAppVersion())
            {
                // The wait's result is ignored: after 15 s the code goes on whether or not the
                // client has loaded.
                Manager.WaitForClientLoaded.WaitOne(15000);
                Thread.Sleep(4000);
                if(firstTime)
                {

                    // in case of no UI , that's PC-Fronted... this function is of ServerTask thread,
                    // also we would like to block it for the interaction which is in UI thread..
                    // therefore , we open message dialog immediately.
                    if (SynchronizationContext.Current == null)
                    {
                        var OpenThisDialog = new MessageInteraction(
                                header: $"New Version({lastVersion}) found!",
                                message: "Press OK to Download and install the new version");
                        var interactionType = InteractionTypeEnum.Ok;

                        // Result blocks this thread until the dialog returns, because block is
                        // true.
                        var resultInteraction = 
                            GlobalVariables.UserIntrcationService.OpenMessageDialog(
                                block: true, 
                                msgInteraction: OpenThisDialog, 
                                buttons: interactionType,  
                                handler: null, 
                                timeOutHandler: null).Result;

                        // Any answer other than the OK button ends the process.
                        if (resultInteraction == InteractionTypeEnum.Ok)
                        {
                            var tokenSource = new CancellationTokenSource();
                            CancellationToken ct = tokenSource.Token;
                            Manager.WCF_Download_and_Install_new_version(ct, new NewVersionAvailableEventArgs(lastVersion.ToString(), resultLink, isMandatory));
                        }
                        else
                            Environment.Exit(0);
                    }
                    else
                    {
                        // Published from a pool thread, so the scheduler thread doesn't wait on
                        // subscribers.
                        Task.Run(() =>
                        {
                            EventManager.AppInfoEventAggregator.GetEvent<NewVersionAvailableEvent>()
                                .Publish(new NewVersionAvailableEventArgs(lastVersion.ToString(), resultLink, isMandatory));
                        });
                    }
                }
                else
                {
                    // Builds Client(Project).version plus " avaliable!", for example ending ".2.1
                    // avaliable!" for version 2.1.
                    string body = $"{Infra.GlobalVariables.ClientData.Client}({Infra.GlobalVariables.ClientData.Project}).{lastVersion} avaliable!";                 
                    Manager.EventAggregator.GetEvent<AddWittedNoteEvent>().Publish(new AddWittedNoteEvent(body, false, true, "Install.", ""));
                }
            }
        }
    }
}
