using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using MtdDownloadOperations;

namespace Server.VeltevexFilesClient
{
    [DebuggerStepThrough]
    [GeneratedCodeAttribute ( "System.ServiceModel", "4.0.0.0" )]
    public class VeltevexFileServiceClient : ClientBase<IVeltevexFileService>, IVeltevexFileService
    {

        public VeltevexFileServiceClient()
        {
        }

        public VeltevexFileServiceClient( String endpointConfigurationName )
            : base( endpointConfigurationName )
        {
        }

        public VeltevexFileServiceClient( String endpointConfigurationName, String remoteAddress )
            : base( endpointConfigurationName, remoteAddress )
        {
        }

        public VeltevexFileServiceClient( String endpointConfigurationName, EndpointAddress remoteAddress )
            : base( endpointConfigurationName, remoteAddress )
        {
        }

        public VeltevexFileServiceClient( Binding binding, EndpointAddress remoteAddress )
            : base( binding, remoteAddress )
        {
        }
        public bool StatusOfClient(String hostname, bool connected)
        {
            return Channel.StatusOfClient(hostname, connected);
        }

        public VeltevexFolder AllAboutDirectory(string name)
        {
            return Channel.AllAboutDirectory(name);
        }

        public VeltevexFile GetFileContentSegment(VeltevexFile bigFile)
        {
            return Channel.GetFileContentSegment(bigFile);
        }

        public VeltevexFile GetFileContent(VeltevexFile fileToDownload)
        {
            return Channel.GetFileContent(fileToDownload);
        }

        public bool SaveFileContent(VeltevexFile fileToUpload)
        {
            return Channel.SaveFileContent(fileToUpload);
        }
    }
}
