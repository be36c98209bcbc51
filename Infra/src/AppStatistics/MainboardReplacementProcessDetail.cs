/*
 * Detail record of a main-board replacement run: the board's identity, its ICP and EOL results and
 * the outcome of each follow-up step.
 */
using System;

namespace Infra.AppStatistics
{
    public class MainboardReplacementProcessDetail : AppStatisticsBase
    {
        public int MainboardReplacementProcessDetailID;
        public int MainboardVersion;
        public bool ICPPass;
        public string MainboardSerialNumber;
        public bool EOLPass;
        public int ModelID;
        public string BLEName;
        public int SoftwareID;
        public int BrandID;
        public string FailedReason;
        /// <summary>
        /// Nullable, so it stays null until a result is recorded and can hold three states rather
        /// than two.
        /// </summary>
        public Nullable<bool> SoftwareUpdateRequired;

        public Nullable<bool> FactoryDefaultSuccess;
        public Nullable<bool> SetDateTimeSuccess;
        public Nullable<bool> ClearCalibrationsSuccess;
        public Nullable<bool> UpdateERPSuccess;

        /// <summary>
        /// Unset numbers start at -1. MainboardReplacementProcessDetailID is left at 0.
        /// </summary>
        public MainboardReplacementProcessDetail()
        {
            AppStatisticsData = new AppStatistics(ProcessType.Mainboard_replacement);
            ICPPass = false;
            EOLPass = false;
            MainboardSerialNumber = string.Empty;
            MainboardVersion = -1;
            ModelID = -1;
            BLEName = string.Empty;
            FailedReason = null;
            SoftwareUpdateRequired = null;
            BrandID = -1;
            SoftwareID = -1;
            FactoryDefaultSuccess = null;
            SetDateTimeSuccess = null;
            ClearCalibrationsSuccess = null;
            UpdateERPSuccess = null;
        }

        /// <summary>
        /// Joins the model and the serial with a dot. ModelID 5 with serial X1 gives 5.X1, and the
        /// blank record gives -1 followed by a dot and nothing.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}",ModelID,MainboardSerialNumber);
        }
    }
}
