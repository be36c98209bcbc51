/*
 * Orders failure entries by Total, largest first, so a list sorted with it has the most frequent
 * failures at the front.
 */
using System.Collections.Generic;

namespace EvriLin
{
    // Used to sort these objects by total falures
    internal class TopFalureTotalComparer : IComparer<TopFalure>
    {
        public int Compare(TopFalure x, TopFalure y)
        {
            if (x == null && y == null)
                return 0;
            // A null y sorts after x.
            if (y == null)
                return -1;
            if (x.Total < y.Total)
                return 1;
            if (x.Total > y.Total)
                return -1;
            return 0;
        }
    }
}
