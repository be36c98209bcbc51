/*
 * Detail record of a front-board replacement, holding only a BLE name beside the shared
 * statistics.
 */
namespace Infra.AppStatistics
{
    public class FrontboardReplacementProcessDetail : AppStatisticsBase
    {
        public string BLEName;
        
        public FrontboardReplacementProcessDetail()
        {
            BLEName = "";
            AppStatisticsData = new AppStatistics(ProcessType.Frontboard_Replacement);
        }

        /// <summary>
        /// Sets only the name. AppStatisticsData stays null unless the caller assigns it
        /// afterwards.
        /// </summary>
        public FrontboardReplacementProcessDetail(string bLEName)
        {
            BLEName = bLEName;
        }
    }
}
