using Prism.Events;

namespace Infra.Events
{
    /// <summary>
    /// The program's event aggregators, one per area; publishers and subscribers of an event meet
    /// on the same aggregator.
    /// </summary>
    public static class EventManager
    {
        /// <summary>
        /// Application state: status text, data loading, file downloads, new versions.
        /// </summary>
        public static IEventAggregator AppInfoEventAggregator { get; } = new EventAggregator();

        /// <summary>
        /// The connected robot: connection state, settings, configuration, operations.
        /// </summary>
        public static IEventAggregator RobotInfoEventAggregator { get; } = new EventAggregator();

        /// <summary>
        /// Test runs: start, commands, timeouts, results, end.
        /// </summary>
        public static IEventAggregator TestingEventAggregator { get; } = new EventAggregator();

        /// <summary>
        /// Workflows: progress updates, questions to the user and results.
        /// </summary>
        public static IEventAggregator WorkflowsAggregator { get; } = new EventAggregator();

        /// <summary>
        /// Questions to the user outside the workflows.
        /// </summary>
        public static IEventAggregator UserInteractionAggregator { get; } = new EventAggregator();
    }
}
