/*
 * Turns two text columns of a row into one of four start modes: the ColName column picks automatic
 * or manual, and the FromBase column picks base or lawn.
 */
namespace Server.Data_History.Mapping
{
    public class RtOperationStartModeAttribute : RtSimpleAttribute
    {
        /// <summary>
        /// Name of the second column read from the row; a row without that column makes the indexer
        /// throw.
        /// </summary>
        string FromBase;

        public RtOperationStartModeAttribute(string automatic, string fromBase) : base(automatic)
        {
            this.FromBase = fromBase;
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            bool isAuto = false;
            // Only text that parses as a boolean, such as "True", counts as true. Anything else,
            // including DBNull, gives false.
            bool.TryParse((db_Source[ColName].ToString()), out isAuto);

            bool isFromBase = false;
            bool.TryParse((db_Source[FromBase].ToString()), out isFromBase);

            // For example, "True" and "False" give Auto_from_lawn, while "False" and "True" give
            // Manual_from_base.
            if (isAuto)
            {
                if (isFromBase)
                    return GlobalVariables.RobotOperationStartMode.Auto_from_base;
                return GlobalVariables.RobotOperationStartMode.Auto_from_lawn;
            }

            //is manual
            if (isFromBase)
                return GlobalVariables.RobotOperationStartMode.Manual_from_base;
            return GlobalVariables.RobotOperationStartMode.Manual_from_lawn;
        }
    }
}
