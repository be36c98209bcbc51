using System.Collections.Generic;
using System.Linq;

namespace Infra
{
    public static class GlobalFunctions
    {
        /// <summary>
        /// Reads a list of numbers as the database keeps it, e.g. "[1,2,3]" or "1, 2, 3". Null or
        /// empty text gives an empty list.
        /// </summary>
        public static List<int> Convert_db_string_format_to_List_int(string db_string)
        {
            if (string.IsNullOrWhiteSpace(db_string))
                return new List<int>();
            return db_string.Trim('[', ']', ' ')
                            .Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                            .Select(item => int.Parse(item.Trim()))
                            .ToList();
        }
    }
}
