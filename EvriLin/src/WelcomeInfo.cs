/*
 * Summarises one robot's mowing results and its failure messages. TopFalures holds the raw list.
 * The first read of SortedTopFalures copies that list, drops entries with MessageId 0, sorts the
 * rest by descending Total and caches the result in topFals. GetFalureCount and GetFalureText look
 * entries up in that cache by rank, so they reflect TopFalures as it stood at the first call.
 * Equality and hashing both use the serial number joined to the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriLin
{
    public class WelcomeInfo
    {
        public List<TopFalure> TopFalures
        {
            get
            {
                // A null list, even one assigned through the setter, is replaced by a new empty
                // list on read.
                if (topFalures == null)
                    topFalures = new List<TopFalure>();
                return topFalures;
            }
            set { topFalures = value; }
        }

        private List<TopFalure> SortedTopFalures
        {
            get {
                if (topFals == null)
                {
                        // ToList makes a separate list, so filtering and sorting leave TopFalures
                        // unchanged.
                        topFals = TopFalures.Cast<TopFalure>().ToList();
                        // remove '0' entries
                        topFals = topFals.FindAll(delegate (TopFalure tF)
                        {
                            return tF.MessageId != 0;
                        });
                        // Totals 2, 7, 5 end up as 7, 5, 2.
                        topFals.Sort(new TopFalureTotalComparer());
                }
                return topFals;
            }
        }

        public string Name { get; set; }

        public string RobotSerialNumber { get; set; }

        public int TotalMowingOperations { get; set; }

        public int PassedMowingOperations { get; set; }

        public int FailedMowingOperations { get; set; }

        public double RatioMowingOperations { get; set; }

        public override string ToString()
        {
            return $"{Name} {RobotSerialNumber} had {RatioMowingOperations} % sucsess";
        }

        public override bool Equals(object obj)
        {
            var info = obj as WelcomeInfo;
            if (info == null)
                return false;

            return RobotSerialNumber + Name == info.RobotSerialNumber + info.Name;
        }

        public override int GetHashCode()
        {
            return (RobotSerialNumber + Name).GetHashCode();
        }

        private List<TopFalure> topFalures;
        private List<TopFalure> topFals;

        public double Planned { get; set; }
        public double Actual { get; set; }
        public int MowingOprtaionsPercent { get; set; }

        public double Missed
        {
            get
            {
                double val = Planned - Actual;
                // Planned 10 and Actual 12 give 0, not -2.
                return val < 0 ? 0 : val;
            }
        }
        // lower level means more fals

        public int GetFalureCount(int level)
        {
            // Reading SortedTopFalures here fills topFals before it is indexed. Level 0 is the
            // largest total, and a level past the end gives -1.
            if (level < SortedTopFalures.Count)
            {
                if (topFals[level].MessageId == 0)
                {
                    return 0;
                }
                return topFals[level].Total;
            }
            else
                return -1;
        }

        public string GetFalureText(int level)
        {
            // Uses the same ranking as GetFalureCount, with "None" for a level past the end.
            if (level < SortedTopFalures.Count)
            {
                if (topFals[level].MessageId == 0)
                {
                    return "None";
                }
                return topFals[level].MessageText;
            }
            else
                return "None";

        }
    }
}
