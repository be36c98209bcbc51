/*
 * Plain record of one parameter's measured result within a command, with its result type; the
 * constructor starts every text field empty and sets the type to null.
 */
using System;

namespace Infra.Testing
{
    public class TestResultDetailedJSON
    {
        public string Command_name;
        public string Param_name;
        public Type Result_type;
        public string Measured_result;

        public TestResultDetailedJSON()
        {
            Command_name = String.Empty;
            Param_name = String.Empty;
            Result_type = null;
            Measured_result = String.Empty;
        }
    }
}
