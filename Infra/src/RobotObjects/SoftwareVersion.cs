/*
 * Describes a software package to be programmed, adding to SoftwareVersionBase a parsed list of
 * mainboard versions and flags for the current run. EndInit fills the list from the stored JSON
 * text, and the copy constructor clones a version without sharing that list.
 */
using System.Collections.Generic;
using Infra.DatabaseObjects;
using Newtonsoft.Json;

namespace Infra.RobotObjects
{
    /// <summary>
    /// A software package chosen for programming. EndInit turns MainboardVersions into
    /// MainboardVersionsList; Manual, Force and the path belong to the current programming.
    /// </summary>
    public class SoftwareVersion : SoftwareVersionBase, System.ComponentModel.ISupportInitialize
    {
        public List<int> MainboardVersionsList { get; set; }
        public bool Manual { get; set; }
        public bool Force { get; set; }
        public bool UILoaderVersionUpdated { get; set; }
        public string SoftwareVersionPath { get; set; }
        public int? RomCRC { get; set; }
        public RobotCpuMemorySize CPUMemorySize { get; set; }
        public bool IncludeNewEEproms { get; set; }

        public SoftwareVersion()
        {
            MainboardVersionsList = new List<int>();
        }

        public SoftwareVersion(SoftwareVersion softwareVersion)
        {
            // Copies every writable public property, inherited ones included.
            // MainboardVersionsList is then given its own list, so a change to the copy leaves the
            // source as it was, and a null source list becomes empty.
            foreach (var property in typeof(SoftwareVersion).GetProperties())
                if (property.CanWrite)
                    property.SetValue(this, property.GetValue(softwareVersion));
            MainboardVersionsList = new List<int>(softwareVersion.MainboardVersionsList ?? new List<int>());
        }

        #region ISupportInitialize

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // A stored value such as [3,4] gives the list 3 and 4; an empty or null value keeps
            // the current list.
            if (!string.IsNullOrEmpty(MainboardVersions))
                MainboardVersionsList = JsonConvert.DeserializeObject<List<int>>(MainboardVersions);
        }
        #endregion
    }
}
