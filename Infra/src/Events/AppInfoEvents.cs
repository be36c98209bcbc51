using Infra.GlobalVariables;
using Prism.Events;

namespace Infra.Events
{
    /// <summary>
    /// Status text for the user; null clears it.
    /// </summary>
    public class StatusEvent : PubSubEvent<StatusEventArgs> { }

    public class StatusEventArgs
    {
        public string Status { get; private set; }

        public StatusEventArgs(string status)
        {
            Status = status;
        }
    }

    /// <summary>
    /// State of the data the program keeps: whether loading has run and whether the store was
    /// online.
    /// </summary>
    public class DataStatusEvent : PubSubEvent<DataStatusEventArgs> { }

    public class DataStatusEventArgs
    {
        public bool Initd { get; private set; }
        public bool IsConnected { get; private set; }
        public ExternalDataConnectionResult TestResult { get; private set; }

        public DataStatusEventArgs(bool initd, bool isConnected, ExternalDataConnectionResult testResult)
        {
            Initd = initd;
            IsConnected = isConnected;
            TestResult = testResult;
        }
    }

    /// <summary>
    /// Progress of the files download: FileCount files are still to come.
    /// </summary>
    public class FilesDownloadEvent : PubSubEvent<FilesDownloadEventArgs> { }

    public class FilesDownloadEventArgs
    {
        public string Client { get; private set; }
        public bool Downloading { get; private set; }
        public int FileCount { get; private set; }

        public FilesDownloadEventArgs(string client, bool downloading, int fileCount)
        {
            Client = client;
            Downloading = downloading;
            FileCount = fileCount;
        }
    }
}
