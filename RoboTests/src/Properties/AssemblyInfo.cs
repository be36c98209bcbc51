using System.Reflection;

// ClientData reads the client type from the product name and the project type from the
// configuration (DTO.ClientType and Infra.ProjectType member names).
[assembly: AssemblyTitle("RoboTests")]
[assembly: AssemblyProduct("Robotests")]
[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyVersion("1.0.0.0")]
