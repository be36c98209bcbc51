/*
 * Statistics used for process capability: mean, population standard deviation, and Cpk from a
 * mean, a deviation and spec limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public class MathHelper
    {
        public static double Mean(List<double> list)
        {
            // An empty list returns 0 instead of dividing by zero.
            if (list.Count == 0)
                return 0;
            return list.Sum() / list.Count;
        }

        /// <summary>
        /// Divides by the count, not count-1, so this is the population deviation. An empty list
        /// gives 0/0, which is NaN.
        /// </summary>
        public static double StandardDeviation(List<double> list)
        {
            List<double> powerResult = new List<double>(list);
            double mean = Mean(list);
            powerResult = powerResult.Select(x => Math.Pow(x - mean, 2)).ToList();
            return Math.Sqrt(powerResult.Sum() / powerResult.Count);
        }

        public static double CPk(double upperBound, double lowerBound, double mean, double standartDeviation)
        {
            // For example, limits 10 and 0 with mean 6 and deviation 1 give min(4,6)/3 ≈ 1.33. A
            // zero deviation yields infinity or NaN.
            return Math.Min(upperBound - mean, mean - lowerBound) / (3 * standartDeviation);
        }
    }
}
