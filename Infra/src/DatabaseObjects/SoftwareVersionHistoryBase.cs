/*
 * Maps a SoftwareVersionsHistory row the same way SoftwareVersionBase does, using local Column and
 * Number helpers. The one difference is that the CRC stays null when the column is absent or
 * DBNull.
 */
using System;
using System.Data;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// One row of SoftwareVersionsHistory: where a released package lies and the versions, CRC and
    /// memory size that come with it. Missing or DBNull columns leave the defaults.
    /// </summary>
    public class SoftwareVersionHistoryBase
    {
        public int SoftwareVersionHistoryID { get; set; }
        public string SoftwareVersionPath { get; set; }
        public int SoftwareVersionReleaseID { get; set; }
        public int SoftwareVersionTestID { get; set; }
        public int? ROMCRC { get; set; }
        public RobotCpuMemorySize CPUMemorySize { get; set; }
        public int MonitorVersion { get; set; }
        public int UIVersion { get; set; }
        public int ControllerBootloaderVersion { get; set; }
        public int UIBootloaderVersion { get; set; }
        public bool VersionIncludeNewEeproms { get; set; }

        public SoftwareVersionHistoryBase()
        {
        }

        public SoftwareVersionHistoryBase(DataRow dataRow)
        {
            object Column(string name) => dataRow.Table.Columns.Contains(name) && dataRow[name] != DBNull.Value ? dataRow[name] : null;
            int Number(string name) => Column(name) == null ? 0 : Convert.ToInt32(Column(name));

            SoftwareVersionHistoryID = Number("SoftwareVersionHistoryID");
            SoftwareVersionPath = Column("SoftwareVersionPath")?.ToString();
            SoftwareVersionReleaseID = Number("SoftwareVersionReleaseID");
            SoftwareVersionTestID = Number("SoftwareVersionTestID");
            // Nullable so "no CRC" differs from a CRC of 0. A DBNull gives null, and a stored 0
            // gives 0.
            ROMCRC = Column("ROMCRC") == null ? (int?)null : Number("ROMCRC");
            // An absent column casts 0 to RobotCpuMemorySize, and the cast accepts values the enum
            // does not name.
            CPUMemorySize = (RobotCpuMemorySize)Number("CPUMemorySize");
            MonitorVersion = Number("MonitorVersion");
            UIVersion = Number("UIVersion");
            ControllerBootloaderVersion = Number("ControllerBootloaderVersion");
            UIBootloaderVersion = Number("UIBootloaderVersion");
            // The same rule as a Flag helper: absent or DBNull gives false, otherwise
            // Convert.ToBoolean decides.
            VersionIncludeNewEeproms = Column("VersionIncludeNewEeproms") != null && Convert.ToBoolean(Column("VersionIncludeNewEeproms"));
        }
    }
}
