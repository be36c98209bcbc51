/*
 * Wraps a result of type T with an error list and a success flag; Success defaults to true and
 * Errors starts empty.
 */
using System.Collections.Generic;

namespace DTO
{
    public class ServiceResponse<T>
    {
        public IList<ErrorMessage> Errors { get; set; }        
        /// <summary>
        /// Adding to Errors does not clear this flag, so callers must set it to false themselves.
        /// </summary>
        public bool Success { get; set; } = true;
        public T Data { get; set; }


        public ServiceResponse()
        {
            Errors = new List<ErrorMessage>();
        }
    }
}
