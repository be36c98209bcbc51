/*
 * Reads fourteen named columns, the first seven as performed counts and the next seven as required
 * counts per day. It returns the DayResultInfo with the highest performed count, replacing the
 * best so far only on a strictly greater count, so ties keep the earlier day. Fewer than fourteen
 * names make the indexing throw.
 */
namespace Server.Data_History.Mapping
{
    public class RtWeekResultsAttribute : RtSimpleAttribute
    {
        private string[] ColNames;

        public RtWeekResultsAttribute(params string[] colNames) : base("none", true)
        {
            this.ColNames = colNames;
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            Infra.DayResultInfo the_biggest = new Infra.DayResultInfo();
            for (int colI = 0; colI < 7; colI++)
            {
                Infra.DayResultInfo day = new Infra.DayResultInfo();

                //set result
                day.Required = (int)GetAnyLikeInteger(db_Source[ColNames[colI + 7]]);
                //set actual
                day.Performed = (int)GetAnyLikeInteger(db_Source[ColNames[colI]]);

                if (the_biggest.Performed < day.Performed)
                    the_biggest = day;
                the_biggest.Required = day.Required;
            }

            return the_biggest;
        }
    }
}
