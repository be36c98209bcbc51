using System.Reflection;

// The entry assembly of the application domain that the tests run the program's own code in.
// Like RoboTests.exe, it names the client and project type (ClientData and ApplicationHelper read
// them from the entry assembly) and carries the program's App.config.
[assembly: AssemblyProduct("Robotests")]
[assembly: AssemblyConfiguration("Release")]

namespace ProgramHost
{
    public static class Program
    {
        public static void Main()
        {
        }
    }
}
