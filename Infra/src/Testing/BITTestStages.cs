/*
 * Pairs a stage number with a TimeoutInputIndex; filled from JSON in BIT.Init or copied field by
 * field by BIT.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Infra.Testing
{
    [Serializable]
    public class BITTestStages
    {
        public int Stage;
        public int TimeoutInputIndex;

        public BITTestStages(int stage, int timeoutInputIndex)
        {
            Stage = stage;
            TimeoutInputIndex = timeoutInputIndex;
        }
    }
}
