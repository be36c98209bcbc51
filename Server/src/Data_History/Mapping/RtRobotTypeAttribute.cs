/*
 * Casts a column holding an Int16 to RobotType; DBNull or any other stored type makes the unboxing
 * cast throw.
 */
using System;
using System.Data;
using Infra;

namespace Server.Data_History.Mapping
{
    public class RtRobotTypeAttribute : RtSimpleAttribute
    {
        public RtRobotTypeAttribute(string column) : base(column)
        {
        }

        public override object ExtractValue(System.Data.DataRow db_Source)
        {
            RobotType value = RobotType.RS;

            value = (RobotType)(Int16)db_Source[this.ColName];

            return value;
        }
    }
}
