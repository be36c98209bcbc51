using System;

namespace Infra.Exceptions
{
    /// <summary>
    /// Thrown when data loaded from a database does not hold what is expected (an empty table).
    /// </summary>
    public class DatabaseValidaionException : Exception
    {
        public DatabaseValidaionException(string message) : base(message)
        {
        }
    }
}
