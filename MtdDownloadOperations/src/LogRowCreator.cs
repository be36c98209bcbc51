/*
 * Supplies increasing log row numbers through one shared static object.
 */
using System.Threading;

namespace MtdDownloadOperations
{
    public class LogRowCreator
    {
        public LogRowCreator()
        { }

        public class LogRowSource
        {
            long logRow = 0;
            public override string ToString()
            {
                // Each ToString call atomically increments and returns the counter, so two
                // formattings in a row give "1" then "2".
                return string.Format("{0}", Interlocked.Increment(ref logRow));
            }
        }
        /// <summary>
        /// Seri thread safe row log id sender
        /// </summary>
        public static LogRowSource LogRow = new LogRowSource();
    }
    
}
