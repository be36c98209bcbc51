using System.Collections.Generic;

namespace Infra.Workflows
{
    /// <summary>
    /// Result of a workflow that runs in stages: which stages have ended and the log of the run.
    /// A stage that has ended is skipped when the same result is run again.
    /// </summary>
    public abstract class StagedWorkflowResult<TStage> : WorkflowResultBase
    {
        private readonly HashSet<TStage> endedStages = new HashSet<TStage>();

        public List<string> ProcessLog { get; set; } = new List<string>();

        /// <summary>
        /// True once the stage has ended.
        /// </summary>
        public bool GetStageStatus(TStage stage)
        {
            return endedStages.Contains(stage);
        }

        /// <summary>
        /// The stage runs (again): it is no longer ended.
        /// </summary>
        public void StartStage(TStage stage)
        {
            endedStages.Remove(stage);
        }

        public void StageEnd(TStage stage)
        {
            endedStages.Add(stage);
        }
    }
}
