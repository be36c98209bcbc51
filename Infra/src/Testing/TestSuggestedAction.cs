/*
 * Serializable suggested action that adds only constructors to TestSuggestedActionBase, passing
 * the ID, message and priority (default 0) up to the base.
 */
using Infra.DatabaseObjects;
using System;

namespace Infra.Testing
{
    [Serializable]
    public class TestSuggestedAction : TestSuggestedActionBase
    {
        public TestSuggestedAction() : base() { }
        public TestSuggestedAction(int bITSuggestedActionsID, string message, int priority = 0) : base(bITSuggestedActionsID, message, priority) { }

        /// <summary>
        /// Reads the three base values from the source, so a null source throws
        /// NullReferenceException.
        /// </summary>
        public TestSuggestedAction(TestSuggestedAction testSuggestedActions) : base(testSuggestedActions.BITSuggestedActionsID, testSuggestedActions.Message, testSuggestedActions.Priority) { }
    }
}
