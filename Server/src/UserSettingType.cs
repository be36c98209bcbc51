/*
 * A named integer setting with an index. It is parsed from a comma-separated "index,name,value"
 * row, and ToString writes back the same format the row constructor reads.
 */
using System;

namespace Server
{
    public class  UserSettingType
    {
        public int Param_index ;
        public string Param_name ;
        public Int64 Param_value ;

        public UserSettingType(string oneRow)
        {
            // For example, "3,Speed,1200" gives index 3, name Speed and value 1200. Any other
            // field count yields index -1, name "none" and value 0. Non-numeric fields throw
            // FormatException.
            string[] parms = oneRow.Split(',');
            if (parms.Length == 3)
            {
                Param_index = int.Parse(parms[0]);
                Param_name = parms[1];
                Param_value = Int64.Parse(parms[2]);
            }
            else
            {
                Param_index = -1;
                Param_name = "none";
            }
        }

        public bool ContainZero
        {
            get
            {
                // True only when the value is 0, which includes rows that failed to parse.
                if (Param_value == 0)
                    return true;
                return false;
            }
        }


        public UserSettingType(int param_index, string param_name, Int64 param_value)
        {
            Param_index = param_index;
            Param_name = param_name;
            Param_value = param_value;
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2}", Param_index, Param_name, Param_value);
        }
    }
}
