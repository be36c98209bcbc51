using Infra.Workflows;
using Prism.Events;

namespace Infra.Events.Workflows
{
    /// <summary>
    /// A programming run ended with Result.
    /// </summary>
    public class ProgrammingEvent : PubSubEvent<ProgrammingEventArgs> { }

    public class ProgrammingEventArgs
    {
        public ProgrammingResult Result { get; private set; }

        public ProgrammingEventArgs(ProgrammingResult result)
        {
            Result = result;
        }
    }

    /// <summary>
    /// A factory default run ended with Result.
    /// </summary>
    public class FactoryDefaultEvent : PubSubEvent<FactoryDefaultEventArgs> { }

    public class FactoryDefaultEventArgs
    {
        public FactoryDefaultResult Result { get; private set; }

        public FactoryDefaultEventArgs(FactoryDefaultResult result)
        {
            Result = result;
        }
    }

    /// <summary>
    /// A mainboard replacement run ended with Result.
    /// </summary>
    public class MainbordReplacementResponseEvent : PubSubEvent<MainbordReplacementResponseEventArgs> { }

    public class MainbordReplacementResponseEventArgs
    {
        public MainboardReplacementResult Result { get; private set; }

        public MainbordReplacementResponseEventArgs(MainboardReplacementResult result)
        {
            Result = result;
        }
    }
}
