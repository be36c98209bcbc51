/*
 * Detail record for an application start, tied to a blank Application_loaded statistics record.
 */
namespace Infra.AppStatistics
{
    public class ApplicationLoadedDetail : AppStatisticsBase
    {
        public ApplicationLoadedDetail()
        {
            AppStatisticsData = new AppStatistics(ProcessType.Application_loaded);
            // Every numeric field starts at -1 and every string starts empty until the caller
            // fills it.
            AppicationLoadedDetailID = -1;
            PrimaryScreenWidth = -1;
            PrimaryScreenHeight = -1;
            DPI = -1;
            ScreenCount = -1;
            Language = string.Empty;
            Window = string.Empty;
        }

        public int AppicationLoadedDetailID;
        public double PrimaryScreenWidth;
        public double PrimaryScreenHeight;
        public int DPI;
        public int ScreenCount;
        public string Language;
        public string Window;
    }
}
