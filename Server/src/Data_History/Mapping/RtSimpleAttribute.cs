/*
 * Passes each constructor through to MappingAttribute. RtDataHistoryAPI maps with this type as the
 * root, so the Rt attributes derive from it in order to be found.
 */
namespace Server.Data_History.Mapping
{
    public class RtSimpleAttribute : MappingAttribute
    {
        public RtSimpleAttribute()
        {
        }

        public RtSimpleAttribute(string columnName): base(columnName)
        {
        }

        public RtSimpleAttribute(string columnName, bool settable) : base(columnName, settable)
        {
        }

        public RtSimpleAttribute(string columnName, long maxAllowed) : base(columnName, maxAllowed)
        {
        }
    }
}
