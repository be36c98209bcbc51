using System;
using System.Runtime.CompilerServices;

namespace Infra.Exceptions
{
    /// <summary>
    /// Thrown to stop a workflow or activity when its result takes an error; CallerName and
    /// CallerLine tell where it was thrown.
    /// </summary>
    public class WorkflowAbortException : Exception
    {
        public string CallerName { get; private set; }
        public int CallerLine { get; private set; }

        public WorkflowAbortException([CallerMemberName] string callerName = null, [CallerLineNumber] int callerLine = 0)
            : base($"{callerName} {callerLine}")
        {
            CallerName = callerName;
            CallerLine = callerLine;
        }
    }
}
