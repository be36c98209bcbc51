using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace RoboTests.Tests
{
    /// <summary>
    /// An HTTP listener on 127.0.0.1 and a free port that answers the next request with a JSON
    /// body.
    /// </summary>
    public sealed class LocalHttpServer
    {
        readonly HttpListener _listener = new HttpListener();
        public string BaseAddress { get; }
        /// <summary>The body of the last request answered.</summary>
        public string Body { get; private set; }

        public LocalHttpServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseAddress = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(BaseAddress);
            _listener.Start();
        }

        /// <summary>Answers the next request; gives back the path and query it asked for.</summary>
        public Task<string> Answer(int status, string json) => Answer(status, path => json);

        /// <summary>Answers the next request with the body its path and query call for.</summary>
        public async Task<string> Answer(int status, Func<string, string> json)
        {
            var context = await _listener.GetContextAsync();
            Body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var body = Encoding.UTF8.GetBytes(json(context.Request.Url.PathAndQuery));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
            return context.Request.Url.PathAndQuery;
        }
    }
}
