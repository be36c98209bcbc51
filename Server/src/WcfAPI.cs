/*
 * Talks to a remote file service through a WCF client to find which server files are missing or
 * outdated locally, download them whole or in about twenty segments each, upload log files, and
 * delete local files not on an allowed list. The work flows from CheckChanges or GetMTDFiles,
 * which list the server folder, into DownloadFile or DounloadWithProgress, which save each file
 * under a local base folder. One client connection is shared by all operations of an instance, and
 * a faulted one is replaced during DownloadFile. Progress is reported through FileCount and the
 * two events, and ServerExists keeps a static call counter shared by all instances.
 */
using Google.Protobuf;
using Infra.GlobalVariables;
using Infra.Interfaces;
using Infra.RobotObjects;
using MtdDownloadOperations;
using Server.Events;
using Server.VeltevexFilesClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;

namespace Server
{
    public class WcfAPI
    {
        /// <summary>
        /// Server-side root for uploaded feedback logs, and the prefix that ConstructLinks strips
        /// when building a link.
        /// </summary>
        private const string SERVER_LOGS = "C:\\MTD\\FeedbackLogs\\";
        /// <summary>
        /// Static, so the count of ServerExists calls is shared by every instance in the process.
        /// </summary>
        private static int NumberOfCreations;
        private VeltevexFileServiceClient ConnecttoDownload;
        private Infra.UserInteractions.ProgressInteraction ProgressInteraction;
        /// <summary>
        /// Set on the first UploadPersonalFile call and reused afterwards, so every later upload
        /// from the same instance lands in the same server folder.
        /// </summary>
        private string PersonalServerRoot;


        #region EVENTS

        public event EventHandler<EventArgs> OnFileDownloaded;

        public event EventHandler<EventArgs> OnDownloadProgress;

        #endregion

        #region PROPERTIES

        public int FileCount { get; set; }

        public string Message { get; set; }

        #endregion
        #region CLEAN

        /// <summary>
        /// The string chosen by useLongTimeout names an endpoint configuration, either
        /// "LongTimeout" or "MainConnect", from which the client takes its binding and address.
        /// </summary>
        public WcfAPI(bool useLongTimeout, Infra.UserInteractions.ProgressInteraction progressInteraction = null)
        {
            // The download library's logger is pointed at this assembly's logger only when it has
            // none yet, so an existing one is kept.
            if (MtdDownloadOperations.Logger.Log == null)
                MtdDownloadOperations.Logger.Log = Logger.Log;
            ProgressInteraction = progressInteraction;

            if (useLongTimeout)
                ConnecttoDownload = new VeltevexFileServiceClient("LongTimeout");
            else
                ConnecttoDownload = new VeltevexFileServiceClient("MainConnect");
        }
        public WcfAPI()
        {
            if (MtdDownloadOperations.Logger.Log == null)
                MtdDownloadOperations.Logger.Log = Logger.Log;
            ConnecttoDownload = new VeltevexFileServiceClient("MainConnect");
        }


        /// <summary>
        /// Only an opened client is closed and released; in any other state the client is left as
        /// it is.
        /// </summary>
        public void CloseConnection()
        {
            if (ConnecttoDownload.State == CommunicationState.Opened)
            {
                ConnecttoDownload.Close();
                ConnecttoDownload = null;
            }
        }

        /// <summary>
        /// A non-empty Description in the folder reply means the server reported an error, and the
        /// result is then an empty list rather than an exception.
        /// </summary>
        public List<MtdFile> CheckChanges(string local_folder, string server_folder = "")
        {
            MtdFolder allDir = ConnecttoDownload.AllAboutDirectory(server_folder);
            if (!string.IsNullOrEmpty(allDir.Description))
            {
                Logger.Log.ErrorFormat("Response from server - {0}", allDir.Description);
                return new List<MtdFile>();
            }
            else
            {
                List<MtdFile> all = allDir.CollectAllFiles();
                all = Select_needed(all, local_folder);
                return all;
            }
        }

        /// <summary>
        /// When the local folder does not exist every server file is returned. Otherwise the local
        /// path is the folder and the relative name joined as plain text with no separator added,
        /// so one of them has to carry it, and it must match a FileInfo.FullName exactly.
        /// </summary>
        private List<MtdFile> Select_needed(List<MtdFile> allServerFiles, string local_folder)
        {
            if (!Directory.Exists(local_folder))
                return allServerFiles;

            List<MtdFile> needed = new List<MtdFile>();
            string[] allLocal = Directory.GetFiles(local_folder, "*", SearchOption.AllDirectories);
            List<FileInfo> localInfo = LoadFrom(allLocal);
            foreach (MtdFile serverFile in allServerFiles)
            {
                string localFullName = string.Format("{0}{1}", local_folder, serverFile.RelativeName);
                if (Should_be_downloaded(serverFile, localInfo, localFullName))
                {
                    needed.Add(serverFile);
                }
            }
            return needed;
        }

        /// <summary>
        /// A file is downloaded when there is no local copy, when the local copy was created before
        /// the server's CreatedAt, or when the sizes differ; for example, a newer local file of
        /// 1000 bytes against a server size of 1024 is still fetched.
        /// </summary>
        private bool Should_be_downloaded(MtdFile sFile, List<FileInfo> localInfo, string localFullName)
        {
            FileInfo localFile = localInfo.FirstOrDefault((onF) => onF.FullName.Equals(localFullName));
            if (localFile == null)
                return true;
            if (localFile.CreationTime < sFile.CreatedAt)
                return true;
            return localFile.Length != sFile.TotalBytes;
        }

        private List<FileInfo> LoadFrom(string[] allLocal)
        {
            List<FileInfo> localInfo = new List<FileInfo>();
            foreach (string oneF in allLocal)
                localInfo.Add(new FileInfo(oneF));
            return localInfo;
        }

        /// <summary>
        /// The very first call in the process sends the user information and returns true whatever
        /// the service replies. Later calls with do_connect send an empty string and pass back the
        /// service's answer only on every hundredth call, returning true otherwise; calls without
        /// do_connect send the user information and return the answer. Any exception is logged and
        /// gives false.
        /// </summary>
        public bool ServerExists(bool do_connect)
        {
            try
            {
                if (NumberOfCreations == 0)
                {
                    NumberOfCreations++;
                    ConnecttoDownload.StatusOfClient(ConstructUserInformation(), do_connect);
                    Logger.Log.InfoFormat("File server connected = {1} at {0} ", ConnecttoDownload.InnerChannel.RemoteAddress, do_connect);
                    return true;
                }
                else
                {
                    NumberOfCreations++;
                    bool check;
                    if (do_connect)
                    {
                        check = ConnecttoDownload.StatusOfClient("", do_connect);
                        if (NumberOfCreations % 100 == 0)
                        {
                            Logger.Log.Debug(string.Format("WCF check used {0} times, state {1}", NumberOfCreations, ConnecttoDownload.State));
                            return check;

                        }
                        return true;
                    }
                    else
                    {
                        check = ConnecttoDownload.StatusOfClient(ConstructUserInformation(), do_connect);
                        Logger.Log.InfoFormat("File server connected = {1} at {0} ", ConnecttoDownload.InnerChannel.RemoteAddress, do_connect);
                        return check;
                    }
                }
            }
            catch (Exception ex)
            {

                Logger.Log.WarnFormat("File server not connected!  - {0} ", AllErrors(ex));
                return false;
            }
        }

        /// <summary>
        /// Collects the message of the exception and of at most two nested inner exceptions, one
        /// per line.
        /// </summary>
        private string AllErrors(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ex.Message);
            if (ex.InnerException != null)
            {
                sb.AppendLine(" inner error - " + ex.InnerException.Message);
                if (ex.InnerException.InnerException != null)
                {
                    sb.AppendLine(" more inner error - " + ex.InnerException.InnerException.Message);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Sends a hash of "machine.user" together with the client version instead of the raw
        /// names.
        /// </summary>
        public string ConstructUserInformation()
        {
            int Machine_and_user_Hash = (Environment.MachineName + "." + Environment.UserName).GetHashCode();

            return string.Format("{0} on MachineName.UserName = {1}", Infra.GlobalVariables.ClientData.Version, Machine_and_user_Hash);
        }
        /// <summary>
        /// Returns the joined "host.user" text followed by its hash.
        /// </summary>
        public string ConstructHash(string hostName, string userName)
        {
            string hash = hostName + "." + userName;
            int Machine_and_user_Hash = hash.GetHashCode();
            return string.Format("{0} = {1}", hash, Machine_and_user_Hash);
        }
        /// <summary>
        /// Each file gets one retry. If the retry also fails, the exception leaves this method and
        /// the remaining files are not processed, so true is returned only when every file was
        /// saved.
        /// </summary>
        public bool DownloadFile(string localPath, List<MtdFile> files)
        {
            FileCount = files.Count;

            Logger.Log.WarnFormat("Total {0} bytes in directory in {1} files", GlobalVariables.TotalBytes(files), files.Count);
            foreach (MtdFile file in files)
            {
                try
                {
                    DownloadFile(localPath, file);
                    FileCount--;
                    OnFileDownloaded?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.Finish, 100d, file.FullName, ProgressInteraction));
                }
                catch (Exception dErr)
                {
                    Logger.Log.Error("File dounloading error - " + dErr.Message + " , will retry once...");
                    if (ConnecttoDownload.State != CommunicationState.Opened)
                    {
                        // A faulted client can be neither closed nor opened again, so it is
                        // dropped for a new one on the same endpoint.
                        ConnecttoDownload.Abort();
                        ConnecttoDownload = new VeltevexFileServiceClient(ConnecttoDownload.Endpoint.Binding, ConnecttoDownload.Endpoint.Address);
                        ConnecttoDownload.Open();
                    }
                    DownloadFile(localPath, file);
                    FileCount--;
                    OnFileDownloaded?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.Finish, 100d, file.FullName, ProgressInteraction));
                }
            }
            return true;
        }
        /// <summary>
        /// The path is joined from the base folder and the relative name, and then doubled
        /// backslashes are collapsed so a trailing and a leading separator do not stack.
        /// </summary>
        private void DownloadFile(string localPath, MtdFile file)
        {
            MtdFile newMtdFile = ConnecttoDownload.GetFileContent(file);
            newMtdFile.FullName = LocalFullName(localPath, newMtdFile.RelativeName);
            newMtdFile.FullName = newMtdFile.FullName.Replace("\\\\", "\\");
            newMtdFile.SaveAll();
        }

        /// <summary>
        /// A null name is treated as empty, which yields the base folder itself. A name containing
        /// ':' or a path part of two or more characters made only of dots and spaces, such as "..",
        /// is refused with InvalidDataException, while a single "." passes.
        /// </summary>
        private static string LocalFullName(string baseFolder, string relativeName)
        {
            string name = relativeName ?? string.Empty;
            if (name.IndexOf(':') >= 0 || name.Split('\\', '/').Any(part => part.Length > 1 && part.Trim('.', ' ').Length == 0))
                throw new InvalidDataException("File name " + name + " leaves the destination folder");
            return string.Format("{0}{1}", baseFolder, name);
        }
        /// <summary>
        /// On a server error the description is kept in Message and OnFileDownloaded is raised with
        /// Finish; when nothing matches fileName it is raised with init at 10 instead.
        /// </summary>
        internal List<MtdFile> GetMTDFiles(string fileName, string serverRoot)
        {
            Logger.Log.WarnFormat("{0} file requested from {1} on server", fileName, serverRoot);
            List<MtdFile> all;

            MtdFolder allDir = ConnecttoDownload.AllAboutDirectory(serverRoot);
            if (!string.IsNullOrEmpty(allDir.Description))
            {
                Logger.Log.FatalFormat("File cannot be loaded - error on server - {0}", allDir.Description);
                Message = allDir.Description;
                OnFileDownloaded?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.Finish, 100d, " - error on server",null));
                return new List<MtdFile>();
            }

            all = allDir.CollectAllFiles(fileName);
            Logger.Log.WarnFormat("Total {0} bytes in {1} files", GlobalVariables.TotalBytes(all), all.Count);
            if (all.Count == 0)
            {
                OnFileDownloaded?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.init, 10d, " - no file on server!", ProgressInteraction));
            }
            return all;
        }
        /// <summary>
        /// Any exception is caught at the end and reported through OnFileDownloaded with Falure, so
        /// nothing is thrown to the caller.
        /// </summary>
        internal void DounloadWithProgress(string destination, List<MtdFile> donload_needed)
        {
            // Shared across the whole batch, so only the first segment of the first file gets the
            // extra log lines.
            bool firstSegment = true;

            try
            {
                FileCount = donload_needed.Count;
                Logger.Log.WarnFormat("Total {0} bytes in directory in {1} files", GlobalVariables.TotalBytes(donload_needed), donload_needed.Count);
                foreach (MtdFile file in donload_needed)
                {
                    file.OrigineHostInfo = null;
                    long segment_start = 0;
                    // Splits the file into roughly twenty requests: with TotalBytes 100 the length
                    // is (100+2)/20 = 5, so starts 0, 5, ..., 95 give twenty segments. The Max
                    // keeps the step at least 1 for files under 18 bytes, and a file of 0 bytes
                    // makes no request at all.
                    long segment_lenght = Math.Max(1L, (file.TotalBytes + 2) / 20);
                    int i = 1;
                    for (long startSeg = 0; startSeg < file.TotalBytes; startSeg += segment_lenght)
                    {

                        file.CurrentSegment = new MtdFileSegment();
                        file.CurrentSegment.Start = segment_start;
                        file.CurrentSegment.Lenght = segment_lenght;
                        if (firstSegment)
                        {
                            Logger.Log.Debug("First segment of " + file.FullName + " requested!");
                        }
                        MtdFile segment = ConnecttoDownload.GetFileContentSegment(file);
                        // A segment with a server error stops the whole batch: OnDownloadProgress
                        // gets Falure with the failing offset, and neither the current file nor
                        // any later one is saved.
                        if (!string.IsNullOrEmpty(segment.Description))
                        {
                            Logger.Log.ErrorFormat("Segment {0} failed to download, server error - {1} ", startSeg, segment.Description);
                            OnDownloadProgress?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.Falure, startSeg, "Error on server!", ProgressInteraction));
                            return;
                        }

                        if (firstSegment)
                        {
                            firstSegment = false;
                            Logger.Log.Debug(string.Format("First segment {0} Bytes downloaded!", segment.CurrentSegment.Lenght));
                        }
                        else
                        {
                            Logger.Log.Debug(string.Format("Segment {0}, {1} Bytes downloaded!", ++i, segment.CurrentSegment.Content.Length));
                        }

                        file.Add(segment);
                        // The next requested start advances by the length the server actually
                        // returned, while the loop counter advances by the requested length.
                        segment_start += segment.CurrentSegment.Lenght;

                        OnDownloadProgress?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.in_process, Calculate_persents_of(file), " in process", ProgressInteraction));
                    }

                    file.FullName = LocalFullName(destination, file.RelativeName);
                    file.FullName = file.FullName.Replace("\\\\", "\\");
                    file.SaveBig();
                    FileCount--;
                    OnFileDownloaded?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.Finish, 100d, file.FullName, null));
                }
            }
            catch (Exception dErr)
            {
                Logger.Log.Error("Problem to download - " + dErr.Message);
                OnFileDownloaded?.Invoke(this, new UpdateNewVersionEvent(GlobalVariables.ProcesState.Falure, 100d, dErr.Message, null));
            }
        }

        /// <summary>
        /// Percent is the current segment start over the file's total bytes times 100, for example
        /// a start of 50 in a 200 byte file gives 25. It is called only inside the segment loop,
        /// which does not run when TotalBytes is zero.
        /// </summary>
        private double Calculate_persents_of(MtdFile nItem)
        {
            double total_progress = (nItem as MtdInfoUnit).TotalBytes;
            double current_progress = nItem.CurrentSegment.Start;
            double persents = (current_progress / total_progress) * 100;
            return persents;
        }
        
        /// <summary>
        /// The server folder is the log root, the machine name and a month-day-hour-minute stamp. A
        /// failed save returns a Uri built from an empty string.
        /// </summary>
        public Uri UploadPersonalFile(string localFile)
        {
            if (string.IsNullOrEmpty(PersonalServerRoot))
                PersonalServerRoot = SERVER_LOGS + Environment.MachineName + "\\" + DateTime.Now.ToString("MMddHHmm");
            MtdFile personalFile = new MtdFile(localFile, PersonalServerRoot);
            personalFile.ReadAllBytes();
            personalFile.FullName = Path.Combine(PersonalServerRoot, Path.GetFileName(localFile));
            if (ConnecttoDownload.SaveFileContent(personalFile))
            {
                string fix_uri = "http://files.example/logs/";
                Uri logFile = ConstructLinks(fix_uri, personalFile.FullName);
                return logFile;
            }
            else
                return new Uri("");
        }

        /// <summary>
        /// Joins the directory and file name with '/', prefixes the link base and then removes the
        /// log root. For example the full name "C:\MTD\FeedbackLogs\PC1\stamp\a.log" ends as the
        /// base followed by "PC1\stamp/a.log".
        /// </summary>
        private Uri ConstructLinks(string uri, string fullName)
        {
            string time_string = Path.GetDirectoryName(fullName) + "/" + Path.GetFileName(fullName);
            string mylink = (uri + time_string).Replace(SERVER_LOGS, "");
            return new Uri(mylink);
        }

        /// <summary>
        /// Saves under "C:\MTD\" plus the given directory on the server, and turns a refusal or any
        /// exception into false.
        /// </summary>
        public bool UploadSingleFile(string localFile, string toDirectory)
        {
            try
            {
                string root = "C:\\MTD\\" + toDirectory;
                MtdFile logFile = new MtdFile(localFile, root);

                logFile.ReadAllBytes();
                Logger.Log.Debug("Begin to save " + localFile + " to relative " + toDirectory);
                logFile.FullName = Path.Combine(root, Path.GetFileName(localFile));
                if (ConnecttoDownload.SaveFileContent(logFile))
                {
                    Logger.Log.Info("File " + localFile + " saved on server!");
                    return true;
                }
                Logger.Log.Error("File " + localFile + " not saved in " + toDirectory);
                return false;

            }
            catch (Exception upd_error)
            {
                Logger.Log.Fatal("File " + localFile + " not saved in " + toDirectory + " - error - " + upd_error.Message);
                return false;
            }
        }


        #endregion

        #region National method operations



        /// <summary>
        /// An empty allowed list deletes nothing. Only files directly in the folder are checked,
        /// not those in subfolders.
        /// </summary>
        internal void DeleteNotAllovedIn(string destinationDir, List<SoftwareVersion> alloved_by_DB)
        {
            if (alloved_by_DB.Count == 0)
                return;
            if (Directory.Exists(destinationDir))
            {
                string[] allLocal = Directory.GetFiles(destinationDir);
                foreach (string oneF in allLocal)
                {
                    if (ForbiddenFile(oneF, alloved_by_DB))
                    {
                        File.Delete(oneF);
                        Logger.Log.Debug("Obsolete or not alloved " + oneF + " deleted!");
                    }
                }
            }
            else
            {
                Logger.Log.Debug("Directory " + destinationDir + " not exist!");
            }
        }

        /// <summary>
        /// A file is kept when its full path contains any non-null SoftwareVersionName as a
        /// substring; for example, a name "v2" keeps "app_v2.zip" and also every file whose folder
        /// path contains "v2".
        /// </summary>
        private bool ForbiddenFile(string oneF, List<SoftwareVersion> alloved_by_DB)
        {

            SoftwareVersion allowedByDb = alloved_by_DB.Find((allovedF) => allovedF.SoftwareVersionName != null && oneF.Contains(allovedF.SoftwareVersionName));
            return allowedByDb == null;

        }
        #endregion
    }
}
