using Infra.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Timers;

namespace Server.Scheduler
{
    /// <summary>
    /// Uploads every queued translation row, retrying a failed row on a later tick, then stops.
    /// </summary>
    [Description("Translation Upload")]
    public class TranslationUploadScheduler : SchedulerBase
    {
        private static object locker = new object();
        private List<TranslationRowType> TranslationToUpload;
        private Func<TranslationRowType, bool> TranslationUploadAction;

        public TranslationUploadScheduler(List<TranslationRowType> translationToUpload, Func<TranslationRowType, bool> translationUploadAction, int interval = 1000) : base(interval)
        {
            TranslationToUpload = translationToUpload;
            TranslationUploadAction = translationUploadAction;
        }

        protected override void TimerHandler(object sender, ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(locker))
            {
                try
                {
                    while (TranslationToUpload != null && TranslationToUpload.Count > 0)
                    {
                        var current = TranslationToUpload.First();
                        // Only rows that upload successfully are removed; a row that fails
                        // stays first and is retried on the next tick.
                        if (TranslationUploadAction(current))
                            TranslationToUpload.Remove(current);
                        else
                            return;
                    }
                    Stop();
                }
                finally
                {
                    Monitor.Exit(locker);
                }
            }
        }
    }

}
