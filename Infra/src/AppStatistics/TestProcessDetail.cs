/*
 * Detail record of one test or calibration run: its name and ID, how it ended and an optional
 * client result ID.
 */
using System;

namespace Infra.AppStatistics
{
    public class TestProcessDetail : AppStatisticsBase
    {
        public string TestName;
        public int TestID;
        public bool TimeoutReached;
        public bool TestStopped;
        public bool TestCanceled;
        public string FailedReason;
        /// <summary>
        /// The blank constructor puts -1 here, while the full constructor defaults to null when no
        /// ID is given.
        /// </summary>
        public Nullable<int> ClientTestResultID;
        public bool IsTest;
        public bool IsCalibration;
        public TestProcessDetail()
        {
            AppStatisticsData = new AppStatistics(ProcessType.Test);
            TestName = "";
            TestID = -1;
            TimeoutReached = false;
            TestStopped = false;
            TestCanceled = false;
            FailedReason = "";
            ClientTestResultID = -1;
            IsTest = false;
            IsCalibration = false;
        }
        /// <summary>
        /// statData defaults to null, so AppStatisticsData stays null unless a record is passed.
        /// Unlike the blank constructor, this one creates no Test statistics record.
        /// </summary>
        public TestProcessDetail(string testName, int testID, bool timeoutReached, bool testStopped, bool testCanceled, string failedReason,
            bool isTest, bool isCalibration, Nullable<int> clientTestResultID = null, AppStatistics statData = null)
        {
            AppStatisticsData = statData;
            TestName = testName;
            TestID = testID;
            TimeoutReached = timeoutReached;
            TestStopped = testStopped;
            TestCanceled = testCanceled;
            FailedReason = failedReason;
            ClientTestResultID = clientTestResultID;
            IsTest = isTest;
            IsCalibration = isCalibration;
        }
    }
}
