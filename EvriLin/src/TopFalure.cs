/*
 * Holds one failure message with its count; ToString turns MessageId 12, MessageType "W" and Total
 * 3 into "12.W, 3 errors.".
 */
using JalteZa;

namespace EvriLin
{
    public class TopFalure : IndexDB
    {
        public int MessageId { get; set; }
        public int Total { get; set; }
        public string Name { get; set; }
        public string MessageText { get; set; }
        public string MessageType { get; set; }

        public override string ToString()
        {
            return string.Format("{0}.{1}, {2} errors.", MessageId, MessageType, Total);
        }
    }
}
