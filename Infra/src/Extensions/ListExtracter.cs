/*
 * Extension that writes each byte of the list as a decimal number followed by a comma, so {1, 20}
 * gives "1,20," and an empty list gives an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Infra.Extensions
{
    public static class ListExtracter
    {
        public static string ContentToSeparated(this List<byte> listToParce)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte part in listToParce)
            {
                stringBuilder.Append(part);
                stringBuilder.Append(',');
            }

            return stringBuilder.ToString();
        }

    }
}
