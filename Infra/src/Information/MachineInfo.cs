/*
 * Holds process-wide machine and test settings as mutable static members that any code can read or
 * overwrite. The static constructor gives WorkStation a default development bench entry in the RND
 * group with id 15.
 */
namespace Infra.Information
{
    public static class MachineInfo
    {
        public static bool HaveCobot { get; set; }
        public static bool CobotEnabled { get; set; }
        public static bool WriteToLocalExcel { get; set; }
        public static string PrimaryCameraName { get; set; }
        public static string SecondaryCameraName { get; set; }
        /// <summary>
        /// WorkStation is a public field rather than a property. The static constructor sets it
        /// before any member of the class is first used.
        /// </summary>
        public static DTO.Read.WorkStation WorkStation;
        public static bool IsZalvefenTranslationTest { get; set; } = false;
        public static bool EnableDebugWhileTesting { get; set; } = false;
        public static bool RestoreDebugsAfterFactoryDefault { get; set; } = false;
        public static int EnabledDebugs { get; set; }
        public static GlobalVariables.JalvemexOneEdgeUser JalvemexOneEdgeUser { get; set; }
        public static bool SaveTestResults { get; set; } = true;
        public static bool LabelPrinterEnable { get; set; } = false;
        static MachineInfo()
        {
            WorkStation = new DTO.Read.WorkStation
            {
                WorkStationName = "BenchStation",
                WorkStationGroup = DTO.WorkStationGroups.RND,
                WorkStationId = 15,
                Type = DTO.WorkStationType.Development
            };
        }
    }
}
