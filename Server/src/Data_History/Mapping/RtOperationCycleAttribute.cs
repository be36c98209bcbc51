/*
 * Joins a high and a low 16-bit column into one 32-bit int, returning 0 if either column is
 * DBNull.
 */
using System;
using System.Data;

namespace Server.Data_History.Mapping
{
    public class RtOperationCycleAttribute : RtSimpleAttribute
    {
        string LowByteColumn;
        string HighByteColumn;

        public RtOperationCycleAttribute(string lowByte, string highByte)
            : base("")
        {
            this.LowByteColumn = lowByte;
            this.HighByteColumn = highByte;
        }
        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            int val = 0;
            if (db_Source[HighByteColumn] != DBNull.Value && db_Source[LowByteColumn] != DBNull.Value)
            {
                // Both columns must hold Int16, or the unboxing casts throw. The low word goes
                // through UInt16 so that its sign is not extended: high 1 and low −1 give 0x1FFFF,
                // that is 131071.
                val = ((Int16)db_Source[HighByteColumn]) << 16 | (UInt16)((Int16)db_Source[LowByteColumn]);
            }

            return val;
        }
    }
}
