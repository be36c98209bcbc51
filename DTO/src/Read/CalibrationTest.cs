/*
 * Ties a calibration entry to a test id, with button text, a button image path and an indication
 * id.
 */
namespace DTO.Read
{
    public class CalibrationTest
    {

        public int CalibrationTestId { get; set; }
        public int TestId { get; set; }
        public string ButtonText { get; set; }
        public string ButtonImagePath { get; set; }
        public int IndicationId { get; set; }
    }
}
