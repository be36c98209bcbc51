using MtdDownloadOperations;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace Server.MtdFilesClient
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "MtdFilesClient.IMtdFileService")]
    public interface IMtdFileService
    {
        [OperationContract(Action = "http://tempuri.org/IMtdFileService/StatusOfClient", ReplyAction = "http://tempuri.org/IMtdFileService/StatusOfClientResponse")]
        bool StatusOfClient(string hostname, bool connected);

        [OperationContract(Action = "http://tempuri.org/IMtdFileService/AllAboutDirectory", ReplyAction = "http://tempuri.org/IMtdFileService/AllAboutDirectoryResponse")]
        MtdFolder AllAboutDirectory(string name);

        [OperationContract(Action = "http://tempuri.org/IMtdFileService/GetFileContentSegment", ReplyAction = "http://tempuri.org/IMtdFileService/GetFileContentSegmentResponse")]
        MtdFile GetFileContentSegment(MtdFile bigFile);

        [OperationContract(Action = "http://tempuri.org/IMtdFileService/GetFileContent", ReplyAction = "http://tempuri.org/IMtdFileService/GetFileContentResponse")]
        MtdFile GetFileContent(MtdFile fileToDownload);

        [OperationContract(Action = "http://tempuri.org/IMtdFileService/SaveFileContent", ReplyAction = "http://tempuri.org/IMtdFileService/SaveFileContentResponse")]
        bool SaveFileContent(MtdFile fileToUpload);
    }
}
