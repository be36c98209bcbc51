using System.Threading;

namespace Infra.Multimeter
{
    /// <summary>
    /// The last reply of each multimeter request; the reply handler fills Value and then sets the
    /// request's AutoResetEvent, which the sender waits on.
    /// </summary>
    public class MultimeterResponse
    {
        public class Response<T>
        {
            public T Value;
            public AutoResetEvent AutoResetEvent = new AutoResetEvent(false);
        }

        public Response<string> GetIdentity = new Response<string>();
        public Response<double> ReadValues = new Response<double>();
        public Response<double> Reset = new Response<double>();
        public Response<bool> BatteryOk = new Response<bool>();
    }
}
