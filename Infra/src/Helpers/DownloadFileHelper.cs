/*
 * Downloads one file synchronously with WebClient and saves it under the same file name in the
 * destination folder. Progress events can be passed on to a callback.
 */
using System;
using System.IO;
using System.Net;

namespace Infra.Helpers
{
    public class DownloadFileHelper
    {
        public static void DownloadFile(string source, string fileName, string destinationFolder, Action<DownloadProgressChangedEventArgs> action = null)
        {
            using (WebClient client = new WebClient())
            {
                if (action != null)
                    client.DownloadProgressChanged += (sender, args) =>
                    {
                        action(args);
                    };

                Uri link = new Uri(Path.Combine(source, fileName));
                // The download address is source and fileName joined by Path.Combine, so source
                // acts as the base path.
                client.DownloadFile(Path.Combine(source, fileName), Path.Combine(destinationFolder, fileName));
            }
        }
    }
}
