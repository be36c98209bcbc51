/*
 * Base for workflows. Subclasses implement Run, which takes an optional parameter dictionary and
 * returns a bool, and they share the injected event aggregator and logger. Each instance owns one
 * CancellationTokenSource, which subclasses see as CancellationToken and outsiders trigger through
 * Cancel.
 */
using Infra;
using log4net;
using Prism.Events;
using System.Collections.Generic;
using System.Threading;

namespace Server.Workflows
{
    public abstract class WorkflowBase
    {
        #region Members
        /// <summary>
        /// Created once in the constructor and never replaced. Once cancelled, the token stays
        /// cancelled for this instance's lifetime.
        /// </summary>
        private CancellationTokenSource _cancellationSource;
        protected IEventAggregator _eventAggregator;
        protected ILog _log; 
        #endregion

        #region Public Methods

        public abstract bool Run(Dictionary<string, object> paramsDic = null);

        #endregion

        #region Ctor

        public WorkflowBase(IEventAggregator eventAggregator, ILog log)
        {
            _eventAggregator = eventAggregator;
            _log = log;
            _cancellationSource = new CancellationTokenSource();
        }

        #endregion

        #region Properties

        protected CancellationToken CancellationToken
        {
            get { return _cancellationSource.Token; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only signals the token; Run stops only where it checks CancellationToken.
        /// </summary>
        public void Cancel()
        {
            _cancellationSource.Cancel();
        }

        #endregion


    }
}
