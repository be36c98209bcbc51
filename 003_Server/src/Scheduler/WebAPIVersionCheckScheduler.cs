using System;
using Infra.Events;
using Infra.Events.General;
using Infra.Helpers;
using Server.Events.Notify;

namespace Server.Scheduler
{
    public partial class WebAPIVersionCheckScheduler
    {
        /// <summary>
        /// Asks the Web API for the latest release of this client. A version other than the
        /// installed one is announced: the first time through NewVersionAvailableEvent, later as a
        /// note with an "Install." action, as NewVersionCheckScheduler does from the database.
        /// </summary>
        private void CheckNewVersion()
        {
            var response = WebAPIAccess.RESTAccessor.GetLatestVersionData(Infra.GlobalVariables.ClientData.Client);
            if (response == null || response.Data == null)
                return;

            var client = response.Data;
            var lastVersion = new Version(client.MajorVersion, client.MinorVersion, client.BuildVersion, client.RevisionVersion);
            if (lastVersion == RegistryHelper.GetAppVersion())
                return;

            if (firstTime)
                EventManager.AppInfoEventAggregator.GetEvent<NewVersionAvailableEvent>()
                    .Publish(new NewVersionAvailableEventArgs(lastVersion.ToString(), client.DownloadLink, client.IsMandatory));
            else
            {
                string body = $"{Infra.GlobalVariables.ClientData.Client}({Infra.GlobalVariables.ClientData.Project}).{lastVersion} avaliable!";
                Manager.EventAggregator.GetEvent<AddWittedNoteEvent>().Publish(new AddWittedNoteEvent(body, false, true, "Install.", ""));
            }
        }
    }
}
