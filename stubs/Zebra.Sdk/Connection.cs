// Stand-in for Zebra.Sdk.Comm (Zebra's printer SDK, not served here): the link to a printer of
// the stand-in, which keeps everything sent to it.
using System.Collections.Generic;
using System.IO;

namespace Zebra.Sdk.Comm
{
    public class Connection
    {
        public bool Connected { get; private set; }

        /// <summary>Every block written to the printer, oldest first.</summary>
        public List<byte[]> Sent { get; } = new List<byte[]>();

        public void Open() => Connected = true;
        public void Close() => Connected = false;

        public void Write(byte[] data)
        {
            if (!Connected)
                throw new IOException("The printer connection is not open.");
            lock (Sent)
                Sent.Add((byte[])data.Clone());
        }
    }
}
