/*
 * Maps one software package row to typed properties through three local helpers. Column yields
 * null for an absent column or DBNull. Number turns that null into 0 and converts anything else
 * with Convert.ToInt32. Flag turns it into false and converts anything else with
 * Convert.ToBoolean. The parameterless constructor leaves every property at its default for
 * filling by hand.
 */
using System;
using System.Data;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// One software package row: the versions of each processor it carries and for which robots,
    /// clients and projects it is meant. Missing or DBNull columns leave the defaults.
    /// </summary>
    public class SoftwareVersionBase
    {
        public int SoftwareVersionsID { get; set; }
        public int SoftwareVersionHistoryID { get; set; }
        public RobotType RobotType { get; set; }
        public int ClientID { get; set; }
        public int ProjectID { get; set; }
        public string SoftwareVersionName { get; set; }
        public string FileName { get; set; }
        public int SoftwareVersionRelease { get; set; }
        public int SoftwareVersionTest { get; set; }
        public int MonitorVersion { get; set; }
        public int UIVersion { get; set; }
        public int BLEVersion { get; set; }
        public int ControllerBootloaderVersion { get; set; }
        public int UIBootloaderVersion { get; set; }
        /// <summary>
        /// JSON int array of the mainboard versions the package fits.
        /// </summary>
        public string MainboardVersions { get; set; }
        public string ESB { get; set; }
        public bool MustUpdateBootloaderVersion { get; set; }
        public bool MustUpdateBLEVersion { get; set; }
        public bool ForceControllerProgramming { get; set; }
        public bool ForceMonitorProgramming { get; set; }
        public bool ForceUIProgramming { get; set; }
        public bool ForceUIBootloaderProgramming { get; set; }

        public SoftwareVersionBase()
        {
        }

        public SoftwareVersionBase(DataRow dataRow)
        {
            // Contains is tested before the indexer because indexing a DataRow by an unknown
            // column name throws. This lets rows from queries that omit columns still load.
            object Column(string name) => dataRow.Table.Columns.Contains(name) && dataRow[name] != DBNull.Value ? dataRow[name] : null;
            // Reads the column twice. A DBNull gives 0, while text that is not a number throws
            // FormatException and a value beyond int range throws OverflowException.
            int Number(string name) => Column(name) == null ? 0 : Convert.ToInt32(Column(name));
            // Absent or DBNull gives false. A numeric 0 gives false and any other number gives
            // true, following Convert.ToBoolean.
            bool Flag(string name) => Column(name) != null && Convert.ToBoolean(Column(name));

            SoftwareVersionsID = Number("SoftwareVersionsID");
            SoftwareVersionHistoryID = Number("SoftwareVersionHistoryID");
            // The cast accepts any int whether or not RobotType defines it, so a missing column
            // yields the enum value 0.
            RobotType = (RobotType)Number("RobotType");
            ClientID = Number("ClientID");
            ProjectID = Number("ProjectID");
            // Text columns stay null, not empty, when absent or DBNull.
            SoftwareVersionName = Column("SoftwareVersionName")?.ToString();
            FileName = Column("FileName")?.ToString();
            SoftwareVersionRelease = Number("SoftwareVersionRelease");
            SoftwareVersionTest = Number("SoftwareVersionTest");
            MonitorVersion = Number("MonitorVersion");
            UIVersion = Number("UIVersion");
            BLEVersion = Number("BLEVersion");
            ControllerBootloaderVersion = Number("ControllerBootloaderVersion");
            UIBootloaderVersion = Number("UIBootloaderVersion");
            // Kept as the raw column text; no JSON parsing or validation happens here.
            MainboardVersions = Column("MainboardVersions")?.ToString();
            ESB = Column("ESB")?.ToString();
            MustUpdateBootloaderVersion = Flag("MustUpdateBootloaderVersion");
            MustUpdateBLEVersion = Flag("MustUpdateBLEVersion");
            ForceControllerProgramming = Flag("ForceControllerProgramming");
            ForceMonitorProgramming = Flag("ForceMonitorProgramming");
            ForceUIProgramming = Flag("ForceUIProgramming");
            ForceUIBootloaderProgramming = Flag("ForceUIBootloaderProgramming");
        }
    }
}
