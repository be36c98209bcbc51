/*
 * Message entry tied to a robot type and an ID; ToString joins type and text, e.g. RobotType.None
 * with "Hello" gives "None.Hello".
 */
using Infra.DatabaseObjects;

namespace Infra.RobotObjects
{
  public class RobotMessage : RobotMessageBase
  {
    public RobotMessage(Infra.RobotType type, string message, int messageID) : base(type, message, messageID)
    {
    }

    public RobotMessage()
    {
    }

    public override string ToString()
    {
      return string.Format("{0}.{1}", RobotType, Message);
    }
  }
}
