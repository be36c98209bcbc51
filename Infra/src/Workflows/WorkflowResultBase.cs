/*
 * Empty base for workflow results, adding nothing to NotifyBase; ProgrammingResult derives from
 * it.
 */
namespace Infra.Workflows
{
    public abstract class WorkflowResultBase : NotifyBase
    {
    }
}
