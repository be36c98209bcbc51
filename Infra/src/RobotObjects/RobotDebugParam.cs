/*
 * Extends RobotDebugParamBase with a string timestamp and a debug row count.
 */
using Infra.DatabaseObjects;
using System;

namespace Infra.RobotObjects
{
  public class RobotDebugParam : RobotDebugParamBase
  {
    public String TimeStamp;
    public int DebugRowCount;
    public RobotDebugParam()
    {
    }
  }
}
