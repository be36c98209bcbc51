/*
 * Detail record of a factory-default run, built either blank or around an AppStatistics record the
 * caller supplies.
 */
namespace Infra.AppStatistics
{
    public class FactoryDefaultProcessDetail : AppStatisticsBase
    {
        public int FactoryDefaultProcessDetailID;
        public int FactoryDefaultType;
        public string FactoryDefaultName;
        public FactoryDefaultProcessDetail()
        {
            AppStatisticsData = new AppStatistics(ProcessType.Factory_default);
            FactoryDefaultProcessDetailID = 0;
            FactoryDefaultType = -1;
            FactoryDefaultName = "";
        }

        /// <summary>
        /// Uses the shared record as given, without setting its ProcessID.
        /// FactoryDefaultProcessDetailID stays 0.
        /// </summary>
        public FactoryDefaultProcessDetail(int factoryDefaultType, string factoryDefaultName, AppStatistics appStatistics)
        {
            AppStatisticsData = appStatistics;
            FactoryDefaultType = factoryDefaultType;
            FactoryDefaultName = factoryDefaultName;
        }
    }
}
