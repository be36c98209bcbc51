/*
 * Decodes a 32-bit flag word split over two columns into the list of robot messages whose flags
 * are set. The candidates are the messages of the chosen robot type and category in
 * DataStore.RobotMessages, which must be loaded, and bit i selects the candidate with MessageID i.
 */
using System.Collections.Generic;
using System.Data;
using Infra;
using Infra.RobotObjects;

namespace Server.Data_History.Mapping
{
    public class RtRobotMessageListAttribute : RtRobotMessageAttribute
    {
        string LowByte;
        RobotType AnyRobot;

        public RtRobotMessageListAttribute(string highByte, string lowByte, RobotMessageType searchCategory) : base(highByte, searchCategory)
        {
            this.LowByte = lowByte;
            this.AnyRobot = RobotType.RT;
        }

        public RtRobotMessageListAttribute(string highByte, string lowByte, RobotMessageType searchCategory, RobotType rType) : base(highByte, searchCategory)
        {
            this.LowByte = lowByte;
            this.AnyRobot = rType;
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            List<RobotMessage> messages = new List<RobotMessage>();

            long t2Bit = 1;
            long subORStopsHigh = GetAnyLikeInteger(db_Source[this.ColName]);
            long subORStopsLow = (GetAnyLikeInteger(db_Source[this.LowByte]));
            // The highByte column fills bits 0–15 and the LowByte column bits 16–31; for example 5
            // and 2 give 0x20005, which sets bits 0, 2 and 17.
            long subORStops = (subORStopsLow << 16) | subORStopsHigh;


            //take all findings
            List<RobotMessage> messagesPossible = DataStore.RobotMessages.FindAll(a => a.RobotType== AnyRobot &&
                a.RobotMessageTypeID == this.SearchCategory);

            // Bits are tested from 0 up to one less than the candidate count, and each set bit
            // adds the candidate with that MessageID if there is one.
            for (int i = 0; i < messagesPossible.Count; i++)
            {
                if ( (subORStops & t2Bit) != 0)
                {
                    RobotMessage rm = messagesPossible.Find(r => r.MessageID == i);
                    if (rm != null)
                    {
                        messages.Add(rm);
                    }
                }
                t2Bit <<= 1;
            }

            return messages;
        }
    }
}
