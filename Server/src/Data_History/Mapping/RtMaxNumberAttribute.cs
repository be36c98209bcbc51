/*
 * Reads two integer columns and returns the larger as an int. DBNull and non-integer text count as
 * 0 through GetAnyLikeInteger, and on a tie the second value is returned.
 */
namespace Server.Data_History.Mapping
{
        public class RtMaxNumberAttribute : RtSimpleAttribute
        {
            string colOne;
            string colTwo;
            public RtMaxNumberAttribute(string columnOne, string columnTwo)
            {
                this.colOne = columnOne;
                this.colTwo = columnTwo;
            }

            public override object ExtractValue(System.Data.DataRow db_Source)
            {
            int one = (int)GetAnyLikeInteger(db_Source[this.colOne]);

            int two = (int)GetAnyLikeInteger(db_Source[this.colTwo]);
                    
            if (one > two)
                return one;

            return two;
            }
        }
}
