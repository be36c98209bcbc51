/*
 * Represents one transferable file. Built from a path on disk, it records the file's size and
 * creation time. It either carries the whole content for SaveAll or collects received segments
 * through Add for SaveBig. Both save methods recreate the folder, write the bytes and stamp the
 * file with the carried CreatedAt instead of the local time. On failure they log and return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;


namespace MtdDownloadOperations
{
    /// <summary>
    /// File to be transfered
    /// </summary>
    [DataContract]
    public class MtdFile: MtdInfoUnit
    {
        /// <summary>
        /// Collects segment bytes in arrival order and is created on the first Add.
        /// </summary>
        private List<byte> tempContent;
        /// <summary>
        /// Creating file in a folder will inform answer creator about it
        /// </summary>
        public MtdFile(string name, string root)
        {
            ServerRoot = root;
            FullName = name;
            // FileInfo.Length throws when the file does not exist, so name must point to an
            // existing file.
            var tempDetails = new FileInfo(name);
            CreatedAt = tempDetails.CreationTime;
            TotalBytes = tempDetails.Length;
        }

        /// <summary>
        /// Sets only the root; FullName, size and date stay unset until assigned.
        /// </summary>
        public MtdFile(string root)
        {
            ServerRoot = root;
        }

        [DataMember]
        public byte[] FileContent { get; set; }
        [DataMember]
        public MtdFileSegment CurrentSegment { get; set; }

        public void ReadAllBytes()
        {
            if(!string.IsNullOrEmpty(FullName) )
                this.FileContent = File.ReadAllBytes(FullName);
            else
            {
                // An unset name gives empty content rather than an exception.
                this.FileContent = new byte[] {};
            }
        }

        public override bool SaveAll()
        {
            var createFolder = Path.GetDirectoryName(FullName);
            Logger.Log.InfoFormat("Saving {0} server time {1} will be used as Creation" , FullName, CreatedAt);
            try
            {
                if (!Directory.Exists(createFolder)) Directory.CreateDirectory(createFolder);
                File.WriteAllBytes(FullName, FileContent);
                File.SetCreationTime(FullName, CreatedAt);
                return true;
            }
            catch(Exception ex)
            {
                Logger.Log.FatalFormat("{0} not saved! Error - {1}", FullName, ex.Message);
                return false;
            }
            
        }
        /// <summary>
        ///  when file biger then segment length - saving to temp
        /// </summary>
        public bool SaveBig()
        {
            var createFolder = Path.GetDirectoryName(FullName);
            Logger.Log.InfoFormat("Saving {0} server time {1} will be used as Creation Time", FullName, CreatedAt);
            try
            {
                if (!Directory.Exists(createFolder)) Directory.CreateDirectory(createFolder);
                File.WriteAllBytes(FullName, tempContent.ToArray());
                File.SetCreationTime(FullName, CreatedAt);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log.FatalFormat("{0} not saved! Error - {1}", FullName, ex.Message);
                return false;
            }

        }

        public void Add(MtdFile particle)
        {
            if(tempContent == null)
            {
                tempContent = new List<byte>();
            }
            // Segments are appended as given, so they must be added in file order; Start is not
            // checked.
            tempContent.AddRange(particle.CurrentSegment.Content);
        }
        
        public override string ToString()
        {
            return this.FullName;
        }
    }
}
