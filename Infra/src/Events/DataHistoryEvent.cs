using Infra.Workflows;
using Prism.Events;

namespace Infra.Events
{
    /// <summary>
    /// The operation history of a robot was read, with Result.
    /// </summary>
    public class DataHistoryEvent : PubSubEvent<DataHistoryEventArgs> { }

    public class DataHistoryEventArgs
    {
        public DataHistoryResult Result { get; private set; }

        public DataHistoryEventArgs(DataHistoryResult result)
        {
            Result = result;
        }
    }
}
