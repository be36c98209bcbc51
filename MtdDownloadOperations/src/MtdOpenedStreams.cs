/*
 * Serves requested file segments from temporary copies, keeping readers open so a client reading a
 * file in order reuses one stream. FillSegment picks, under a lock, an idle reader of the same
 * file positioned exactly at the segment start, or creates one. It marks that reader busy, reads
 * outside the lock and then frees it. A new reader copies the source to a random temp path on its
 * first read. The Close methods remove readers under the same lock and delete their temp copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MtdDownloadOperations
{
    /// <summary>
    /// One open reader over a temp copy of a file, with a busy flag that MtdOpenedStreams sets and
    /// clears.
    /// </summary>
    public class StreamToRead
    {
        /// <summary>
        /// Delete temp inf after use
        /// </summary>
        internal void CloseAndDeleteTemp()
        {
            // Also works before any read: with no stream open nothing is closed, and TempFile is
            // then null, which File.Exists treats as missing.
            if (streamRead != null) streamRead.Close();
            if (File.Exists(TempFile))
            {
                File.Delete(TempFile);
                Logger.Log.Debug("Temp file " + TempFile + " deleted!");
            }
        }

        public DateTime CreatedAt { get; set; }

        private FileStream streamRead;

        private readonly MtdFile demandedFile;

        public string TempFile { get; set; }

        public bool InUseNow;

        public StreamToRead(MtdFile clientFile)
        {
            demandedFile = clientFile;
            this.CreatedAt = DateTime.Now;
        }

        public FileStream ReadyToRead
        {
            get
            {
                if (streamRead == null)
                {
                    // Copies the source lazily on first access, so later changes to the source do
                    // not reach this reader.
                    TempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    File.Copy(demandedFile.FullName, TempFile);
                    streamRead = new FileStream(TempFile, FileMode.Open);
                    Logger.Log.Debug("Temp file " + TempFile + " created!");
                }
                return streamRead;
            }
            set { }
        }

        public long Position
        {
            get
            {
                // Returns -1 before the first read, which matches no non-negative segment start.
                if (streamRead == null) return -1;
                if (streamRead.CanRead) return streamRead.Position;
                return -1;
            }
            set { }
        }

        public string FileName
        {
            get { return demandedFile.FullName; }
            set { }
        }

        public MtdFileSegment ReadPartial(MtdFileSegment clientSegment)
        {
            if (this.ReadyToRead.Position != clientSegment.Start) this.ReadyToRead.Position = clientSegment.Start;
            var buffer = new byte[clientSegment.Lenght];
            var readAmount = this.ReadyToRead.Read(buffer, 0, (int)clientSegment.Lenght);
            // A short read is treated as the end: on a 100000-byte file, Start 65536 with Lenght
            // 65536 reads 34464 bytes, which are copied to a trimmed array and flagged LastOne.
            if (readAmount < clientSegment.Lenght)
            {
                var result = new byte[readAmount];
                for (int oZ = 0; oZ < readAmount; oZ++)
                {
                    result[oZ] = buffer[oZ];
                }
                clientSegment.Content = result;
                clientSegment.LastOne = true;
                Logger.Log.Debug(string.Format("Last read {0} of segment is short - {1} - finishing!", clientSegment, readAmount));
                return clientSegment;
            }
            else
            {
                clientSegment.Content = buffer;
                // A full read ending exactly at the file length is also flagged last, for example
                // Start 0 and Lenght 65536 on a 65536-byte file.
                if (this.ReadyToRead.Length == this.ReadyToRead.Position)
                {
                    clientSegment.LastOne = true;
                    Logger.Log.Debug(string.Format("This {0} is last!", clientSegment));
                    return clientSegment;
                }
                return clientSegment;
            }
            
        }

    }

    public class MtdOpenedStreams
    {
        readonly List<StreamToRead> AllInProcess;
        
        public MtdOpenedStreams()
        {
            this.AllInProcess = new List<StreamToRead>();
        }

        public MtdFile FillSegment(MtdFile clientDemand)
        {
            StreamToRead streamReader = null;
            lock (this)//Lock depends on client demand - one stream one demand!
            {
                // Finding and marking busy happen together under the lock, so two requests cannot
                // take the same reader.
                streamReader = FindOrCreate(clientDemand);
            }
            // Reading outside the lock lets different readers work in parallel, while the busy
            // flag keeps this one exclusive.
            clientDemand.CurrentSegment = streamReader.ReadPartial(clientDemand.CurrentSegment);
            streamReader.InUseNow = false;
            return clientDemand;
        }

        private StreamToRead FindOrCreate(MtdFile clientDemand)
        {
            var old = AllInProcess.Find(oneS => FileStreamIsWaiting(oneS, clientDemand));
            if (old == null)
            {
                var createNew = new StreamToRead(clientDemand);
                AllInProcess.Add(createNew);
                return createNew;
            }
            else
                return old;
        }

        private bool FileStreamIsWaiting(StreamToRead oneS, MtdFile clientDemand)
        {
            // Example: after serving 0 -> 65536 a reader sits at 65536, so the next request for
            // the same file with Start 65536 reuses it. A request at another offset gets a new
            // reader and a new temp copy.
            if (oneS.Position == clientDemand.CurrentSegment.Start)
            {
                if (oneS.FileName == clientDemand.FullName)
                {
                    if (!oneS.InUseNow)
                    {
                        oneS.InUseNow = true;
                        return true;
                    }
                }
            }
            return false;
        }

        public void CloseAll()
        {
            lock (this)
            {
            foreach (var oneStream in AllInProcess)
            {
                oneStream.CloseAndDeleteTemp();
            }
            AllInProcess.Clear();
            }
        }

        public void CloseObsolete(TimeSpan timeOut)
        {
            lock (this)
            {
            if (AllInProcess.Count == 0) return;
            // If any reader is busy, nothing is closed this round; only a warning per busy reader
            // is logged.
            var inUseNow = AllInProcess.FindAll(workNow => workNow.InUseNow);
            if (inUseNow.Count > 0)
            {
                foreach (var oneActive in inUseNow)
                {
                    Logger.Log.Warn("File " + oneActive.TempFile + " in use now, no disk operations in this time!");
                }
            }
            else
            {
                // Age counts from CreatedAt, set at construction and never updated on reads. A
                // reader still in sequential use is therefore closed once it is older than timeOut
                // while idle. A later request then gets a new reader that seeks to its Start.
                var checkingTime = DateTime.Now - timeOut;
                var oldStreams = AllInProcess.FindAll(maybeOld => maybeOld.CreatedAt < checkingTime);
                if (oldStreams.Count == 0)
                {
                    Logger.Log.Info(string.Format("No stream older then {0}", checkingTime));
                }
                else
                {
                    foreach (var oneOld in oldStreams)
                    {
                        AllInProcess.Remove(oneOld);
                        oneOld.CloseAndDeleteTemp();
                    }
                }
            }
            }
        }

        public void CloseReader(MtdFile bigFile)
        {
            List<StreamToRead> canClose = null;
            lock (this)
            {
                // Only readers of this file that have reached its end are removed; they are closed
                // after the lock is released.
                canClose = AllInProcess.FindAll(oneS => oneS.FileName == bigFile.FullName && oneS.Position == oneS.ReadyToRead.Length).ToList();
                foreach (var oneClose in canClose)
                {
                    AllInProcess.Remove(oneClose);
                }
           }
            foreach(var oneClose in canClose)
            {
                oneClose.CloseAndDeleteTemp();
            }
        }

        public override string ToString()
        {
            return string.Format("Total {0} streams.", AllInProcess.Count);
        }
    }
}
