using Infra.DatabaseObjects;

namespace Infra.RobotObjects
{
    /// <summary>
    /// Adds nothing to OperationZonesAreaBase.
    /// </summary>
    public class OperationZonesArea : OperationZonesAreaBase
    {
        public OperationZonesArea()
        {
        }
    }
}
