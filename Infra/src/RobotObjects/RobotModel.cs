/*
 * Derives from RobotModelBase without adding members beyond a parameterless constructor.
 */
using Infra.DatabaseObjects;

namespace Infra.RobotObjects

{
  public class RobotModel : RobotModelBase
  {
    public RobotModel()
    {
    }
  }
}
