/*
 * Path constants for the program's folders, built once when the class is first used. Nothing here
 * creates them; callers must call CreateDirectoryIfNotExists before use.
 */
using System;
using System.IO;

namespace Infra
{
    /// <summary>
    /// The program's local folders, under the machine's common application data.
    /// </summary>
    public static class DirectoryHelper
    {
        public static readonly string ProgramDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RoboTests");
        /// <summary>
        /// Under the user's temp folder, not under ProgramDataPath.
        /// </summary>
        public static readonly string TempPath = Path.Combine(Path.GetTempPath(), "VELTEVEX");
        /// <summary>
        /// Static fields initialise in textual order, so ProgramDataPath must stay declared above
        /// these; otherwise it would still be null here and Path.Combine would throw.
        /// </summary>
        public static readonly string IconsPath = Path.Combine(ProgramDataPath, "Button Icons");
        public static readonly string LocalDataBasePath = Path.Combine(ProgramDataPath, "Database");
        public static readonly string LocalMTDSoftVersions = Path.Combine(ProgramDataPath, "SW Versions");
        /// <summary>
        /// A bare relative folder name, not combined with any root in this class.
        /// </summary>
        public static readonly string ServerVELTEVEXSoftVersions = "SW Versions";
        public static readonly string TestImages = Path.Combine(ProgramDataPath, "Test Images");

        public static void CreateDirectoryIfNotExists(string path)
        {
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
