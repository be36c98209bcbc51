using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using MtdDownloadOperations;
using Server.MtdFilesClient;

namespace Server.VeltevexFilesClient
{
    [DebuggerStepThrough]
    [GeneratedCodeAttribute ( "System.ServiceModel", "4.0.0.0" )]
    public class VeltevexFileServiceClient : ClientBase<IMtdFileService>, IMtdFileService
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

        public MtdFolder AllAboutDirectory(string name)
        {
            return Channel.AllAboutDirectory(name);
        }

        public MtdFile GetFileContentSegment(MtdFile bigFile)
        {
            return Channel.GetFileContentSegment(bigFile);
        }

        public MtdFile GetFileContent(MtdFile fileToDownload)
        {
            return Channel.GetFileContent(fileToDownload);
        }

        public bool SaveFileContent(MtdFile fileToUpload)
        {
            return Channel.SaveFileContent(fileToUpload);
        }
    }
}
