/*
 * Rate-limits a repeated check: IsTimeToCheck returns true once more than the given number of
 * milliseconds has passed since WasChecked, and Status holds the last result; callers must set
 * both.
 */
using System;


namespace MSSQLDataAccess
{
    internal class CheckOptimisator
    {
        private int WaitMiliseconds = 0;
        public DateTime WasChecked;
        public CheckOptimisator(int hopeNothingChanged)
        {
            WaitMiliseconds = hopeNothingChanged;
        }
        public bool Status { get; set; }
        public bool IsTimeToCheck()
        {
            if ((DateTime.Now - WasChecked).TotalMilliseconds > WaitMiliseconds)
            {
                return true;
            }
            return false;
        }
    }
}
