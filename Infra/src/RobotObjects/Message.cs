/*
 * Carries one module/command message as start byte, payload length, payload and checksum, with the
 * length and payload held as int lists.
 */
using System.Collections.Generic;

namespace Infra.RobotObjects
{
  public class Message
  {
    public string MessageID { get; set; }
    public int Module { get; set; }
    public int Command { get; set; }
    public int StartByte { get; set; }
    public List<int> PayloadLength { get; set; }
    public List<int> Payload { get; set; }
    public int CheckSum { get; set; }

    public Message()
    {
    }
  }
}
