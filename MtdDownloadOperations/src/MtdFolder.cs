/*
 * Builds a recursive snapshot of a directory tree. The scanning constructor lists files and
 * subfolders, creates an MtdFile or nested MtdFolder for each with the same root, and sums their
 * sizes into TotalBytes. A folder scanned with upFolder equal to root gets an empty ServerRoot, so
 * its own relative name is empty. Every item below keeps the root, so RelativeName strips it.
 * CollectAllFiles walks the tree depth-first to flatten it, optionally keeping only files with a
 * given relative name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;

namespace MtdDownloadOperations
{
    /// <summary>
    /// Folder in MTD - recursive folding
    /// </summary>
    [DataContract]
    public class MtdFolder : MtdInfoUnit
    {
        

        /// <summary>
        /// Names the folder without scanning it, so Files and Direcories stay null.
        /// </summary>
        public MtdFolder(string root)
        {
            ServerRoot = root;
            FullName = root;
        }

        public MtdFolder(string upFolder, string root)
        {
            if (upFolder != root)
            {
                ServerRoot = root;
            }
            else
            {
                ServerRoot = "";
            }
            var folderInfo = new DirectoryInfo(upFolder);
            FullName = upFolder;
            CreatedAt = folderInfo.CreationTime;
            // Files are filled before subfolders, and both add into TotalBytes, so a folder's size
            // includes its whole subtree.
            FillFiles(root);
            FillDirectories(root);
        }
        /// <summary>
        /// Creating directory in a folder and asking it to prepare all of his contents
        /// </summary>
        /// <param name="root">First folder's name to make conten's name relative</param>
        private void FillDirectories(string root)
        {
            Direcories = new List<MtdFolder>();
            var dirs = Directory.GetDirectories(this.FullName);
            foreach (var oneDir in dirs)
            {
                var newObj = new MtdFolder(oneDir, root);
                Direcories.Add(newObj);
                this.TotalBytes += newObj.TotalBytes;

                // Files.Count here is the subfolder's direct files only, not its nested ones.
                Logger.Log.InfoFormat("Directory {0} with date {1} found with {2} files", newObj.FullName, newObj.CreatedAt, newObj.Files.Count);
            }
        }

        [DataMember]
        public List<MtdFolder> Direcories { get; set; }

        [DataMember]
        public List<MtdFile> Files { get; set; }

        /// <summary>
        /// Creating file in a folder will inform recursive creator folder about it
        /// </summary>
        private void FillFiles(string root)
        {
            Files = new List<MtdFile>();
            var files = Directory.GetFiles(this.FullName);
            foreach (var oneFile in files)
            {
                var newObj = new MtdFile(oneFile, root);
                Files.Add(newObj);
                this.TotalBytes += newObj.TotalBytes;
            }
        }

        public override bool SaveAll()
        {
           
            return base.SaveAll();
        }

        /// <summary>
        /// getting all files in this folder
        /// </summary>
        public List<MtdFile> CollectAllFiles()
        {
            // Order is this folder's files, then each subfolder's files before its own subfolders,
            // following Direcories order.
            var result = new List<MtdFile>();
            result.AddRange(Files);
            foreach (var oneSubDir in Direcories)
            {
                CollectFromSub(oneSubDir, result);
            }
            return result;
        }

        public List<MtdFile> CollectAllFiles(string relativeName)
        {
            var result = new List<MtdFile>();
            // RelativeName starts with a backslash, so the name is prefixed with one: root C:\d
            // and file C:\d\x\y.bin give \x\y.bin, which matches relativeName x\y.bin.
            result.AddRange(Files.FindAll(sFile => sFile.RelativeName == string.Format(@"\{0}", relativeName)));
            foreach (var oneSubDir in Direcories)            
            {
                CollectFromSub(oneSubDir, result, relativeName);               
            }
            return result;
        }

        private void CollectFromSub(MtdFolder folderWithFiles, List<MtdFile> result)
        {
            result.AddRange(folderWithFiles.Files);
            foreach (var oneSubDir in folderWithFiles.Direcories)
            {
                CollectFromSub(oneSubDir, result);
            }
        }

        private void CollectFromSub(MtdFolder folderWithFiles, List<MtdFile> result, string relativeName)
        {
            // Same exact match as in CollectAllFiles, applied at each level of the tree.
            result.AddRange(folderWithFiles.Files.FindAll(sFile => sFile.RelativeName == string.Format(@"\{0}", relativeName)));
            foreach (var oneSubDir in folderWithFiles.Direcories)
            {
                CollectFromSub(oneSubDir, result, relativeName);
            }
        }
    }
}
