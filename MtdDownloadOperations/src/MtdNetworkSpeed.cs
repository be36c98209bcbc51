/*
 * Measures transfer rate in bytes per millisecond from a stopwatch started at construction. Each
 * AddBytes records a step with its time and a link to the previous step. A step's rate is its
 * bytes divided by the time since that previous step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace MtdDownloadOperations
{
    public class MtdNetworkSpeed : IDisposable
    {
        List<MtdNetStep> CalculatedSpeed;

        Stopwatch counter;


        public MtdNetworkSpeed()
        {
            CalculatedSpeed = new List<MtdNetStep>();
            counter = new Stopwatch();
            counter.Start();
        }

        public void AddBytes(long sentAmount)
        {
            var currentTime = counter.ElapsedMilliseconds;
            var currentStep = new MtdNetStep
            {
                Begin = currentTime,
                Previos = this.CalculatedSpeed.LastOrDefault(),
                TotalBytes = sentAmount
            };
            this.CalculatedSpeed.Add(currentStep);
        }

        public void Dispose()
        {
            counter.Stop();
        }

        public double LastSpeed
        {
            get
            {
                var oneStep = this.CalculatedSpeed.LastOrDefault();
                if (oneStep != null)
                {
                    // Returns the rate of the step before the newest one, not of the newest.
                    return oneStep.Previos.Average;
                }
                return 0;
            }
            set{ }
        }

        public double AverageSpeed
        {
            get
            {
                if (this.CalculatedSpeed.Count > 500)
                {
                    // Trimming happens only when this property is read; kept steps still reference
                    // their removed predecessors, so their rates do not change.
                    this.CalculatedSpeed.RemoveRange(0, 300);
                }
                // An unweighted mean of step rates, not total bytes over total time.
                return CalculatedSpeed.Count == 0 ? 0 : CalculatedSpeed.Average(oneD => oneD.Average);
            }
            set { }
        }
    }

    class MtdNetStep
    {
        public long Begin { get; set; }
        public long TotalBytes { get; set; }

        private MtdNetStep prev_step;

        public MtdNetStep Previos
        {
            get
            {
                if(prev_step == null)
                {
                    return new MtdNetStep();
                }
                else
                {
                    return prev_step;
                }
            }
            set
            {
                prev_step = value;
            }
        }

        public double Average {
            get 
            {
                // Example: previous step at 1000 ms and this one at 1500 ms with 50000 bytes gives
                // 100. For the first step, the empty predecessor has Begin 0, the stopwatch start.
                return (double)TotalBytes / (double)(Begin - Previos.Begin);
            }
            set { }
        }
    }
}
