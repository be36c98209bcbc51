using System;
using System.Linq;

namespace Infra.General_Classes
{
    /// <summary>
    /// methode result for returns from one methode.
    /// </summary>
    public class MethodResult
    {
        /// <summary>
        /// succes: true/false
        /// </summary>
        public bool Success;
        /// <summary>
        /// when Success is false then we can return the exception if any.
        /// </summary>
        public Exception Exception;
        /// <summary>
        /// if string result we can store it in this veriable.
        /// </summary>
        public string ResultString;
        /// <summary>
        /// if integer result we can store it in this veriable.
        /// </summary>
        public int ResultInt;


        /// <summary>
        /// Starts as a failure, so callers must set Success explicitly. ResultInt -1 means no
        /// integer result was set.
        /// </summary>
        public MethodResult()
        {
            Success = false;
            Exception = null;
            ResultString = "";
            ResultInt = -1;
        }
    }
}
