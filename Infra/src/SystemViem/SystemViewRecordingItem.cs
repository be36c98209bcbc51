using System;
using System.Collections.Generic;
using Infra.General_Classes;

namespace Infra.SystemViem
{
    /// <summary>
    /// One sample of a system-view recording: the results of each command method at one time.
    /// </summary>
    public class SystemViewRecordingItem
    {
        public int Index;
        public DateTime Timestamp;
        public Dictionary<string, List<IDNameValue>> RocordingItem;

        public SystemViewRecordingItem()
        {
            RocordingItem = new Dictionary<string, List<IDNameValue>>();
        }

        /// <summary>
        /// The sample takes the time of its latest result; a method's earlier results are replaced.
        /// </summary>
        public void AddItem(DateTime timestamp, string methodName, List<IDNameValue> results)
        {
            Timestamp = timestamp;
            RocordingItem[methodName] = results;
        }
    }
}
