/*
 * Reinterprets a stored number as a signed 16-bit value by keeping its low 16 bits, so 65535
 * becomes −1 and 32768 becomes −32768.
 */
using System;
using System.Data;

namespace Server.Data_History.Mapping
{
        public class RtNegativeNumAttribute : RtSimpleAttribute
        {
            public RtNegativeNumAttribute(string numColumn) : base(numColumn) { }
            public override object ExtractValue(System.Data.DataRow db_Source)
            {
            long unsignedValAsLong = GetAnyLikeInteger(db_Source[this.ColName]);
            Int16 unsignedVal = (Int16)unsignedValAsLong;
            return (int)unsignedVal;
            }
        }
}
