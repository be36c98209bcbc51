/*
 * Base for workflow arguments, holding the CancellationToken passed to its constructor and
 * inheriting change notification from NotifyBase.
 */
using System.Threading;

namespace Infra.Workflows
{
    public abstract class WorkflowArgsBase : NotifyBase
    {
        public CancellationToken CancellationToken;

        public WorkflowArgsBase(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }
    }
}
