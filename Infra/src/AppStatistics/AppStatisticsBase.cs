/*
 * Base of each process-detail record: it gives the record a fresh Guid on creation and holds its
 * shared AppStatistics data.
 */
using System;

namespace Infra.AppStatistics
{
    public abstract class AppStatisticsBase
    {
        public Guid Id { get; set; }
        public AppStatisticsBase()
        {
            Id = Guid.NewGuid();
        }
        public AppStatistics AppStatisticsData;
    }
}
