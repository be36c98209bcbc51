using Infra.DatabaseObjects;

namespace Infra.RobotObjects
{
    /// <summary>
    /// A released software package as kept in the history table; software versions take their
    /// path, CRC and versions from it.
    /// </summary>
    public class SoftwareVersionHistory : SoftwareVersionHistoryBase
    {
    }
}
