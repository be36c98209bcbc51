/*
 * Describes one Bit definition as read back: its id, number, robot type and configuration, and its
 * parameter, message, error and stage definitions.
 */
namespace DTO.Read
{
    public class Bit
    {
        public int Bitid { get; set; }
        public int RobotType { get; set; }
        public int Bitnumber { get; set; }
        public string RobotConfiguration { get; set; }
        public string TestName { get; set; }
        /// <summary>
        /// Input, output and error definitions arrive as single strings, not lists, and this class
        /// sets no format for them.
        /// </summary>
        public string InputParameters { get; set; }
        public string OutputParameters { get; set; }
        public string ErrorMessages { get; set; }
        public string UserMessages { get; set; }
        public string SoftwareReleaseId { get; set; }
        public string SoftwareTestId { get; set; }
        public string BitresultsDefinition { get; set; }
        public string BiterrorGroup { get; set; }
        public string ErrorPreamble { get; set; }
        /// <summary>
        /// The optional values are nullable ints, but OldBitid is a plain int, so it reads 0 when
        /// nothing sets it.
        /// </summary>
        public int? BitinputTimeoutIndex { get; set; }
        public string CobotCommands { get; set; }
        public int? Gsmtype { get; set; }
        public string Bitstages { get; set; }
        public int OldBitid { get; set; }
    }
}
