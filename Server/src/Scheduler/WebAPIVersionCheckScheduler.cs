using System;

namespace Server.Scheduler
{
    public partial class WebAPIVersionCheckScheduler
    {
        /// <summary>
        /// Asks the Web API for the latest release of this client. A version other than the
        /// installed one is announced as NewVersionCheckScheduler does from the database: the
        /// first time the operator is asked to download and install it, later as a note with an
        /// "Install." action.
        /// </summary>
        private void CheckNewVersion()
        {
            var response = WebAPIAccess.RESTAccessor.GetLatestVersionData(Infra.GlobalVariables.ClientData.Client);
            if (response == null || response.Data == null)
                return;

            var client = response.Data;
            var lastVersion = new Version(client.MajorVersion, client.MinorVersion, client.BuildVersion, client.RevisionVersion);
            NewVersionCheckScheduler.AnnounceNewVersion(lastVersion, client.DownloadLink, client.IsMandatory, firstTime);
        }
    }
}
