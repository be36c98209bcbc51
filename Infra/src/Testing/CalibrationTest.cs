/*
 * Plain data record tying a calibration test ID to a test ID, button text, button image path and
 * indication ID.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace Infra.Testing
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
