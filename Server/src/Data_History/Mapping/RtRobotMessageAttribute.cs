using System;
using System.Data;
using Infra;
using Infra.RobotObjects;

namespace Server.Data_History.Mapping
{
    /// <summary>
    /// this class is to translate stops id to resposetive stop, form stop list, which brought from database.
    /// SearchCategory - according it, we search in all stop list the righnt robot messages
    /// </summary>
    public class RtRobotMessageAttribute : RtSimpleAttribute
    {
        protected RobotMessageType SearchCategory;
        public RtRobotMessageAttribute(string stopId, RobotMessageType searchCategory) : base(stopId, true)
        {
            this.SearchCategory = searchCategory;
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            // Looks up the message with this ID, type RT and the given category. Returns null when
            // no list is loaded or nothing matches.
            Int32 stop_Id = (Int32)GetAnyLikeInteger(db_Source[this.ColName]);

            if (DataStore.RobotMessages != null)
            {
                RobotMessage stp = DataStore.RobotMessages.Find(stop => stop.RobotType == RobotType.RT &&
                    stop.RobotMessageTypeID == this.SearchCategory && stop.MessageID == stop_Id);

                return stp;
            }
            return null;
        }
    }
}
