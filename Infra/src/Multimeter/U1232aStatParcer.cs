namespace Infra.Multimeter
{
    /// <summary>
    /// Status query parser.
    /// A 24 character response holds the selector position at index 16
    /// and the low battery flag ('1') at index 19.
    /// </summary>
    public class U1232aStatParcer
    {
        /// <summary>
        /// Constructor to parse the response data to certain parameters.
        /// </summary>
        /// <param name="responseData">the answer of the status query</param>
        public U1232aStatParcer(string responseData)
        {
            // Stays -1 unless a 24 character reply has a digit at index 16, so callers can tell an
            // unreadable position apart.
            SelectorPosition = -1;

            if (responseData != null)
            {
                if (responseData.Length == 24)
                {
                    // Any character other than '1' counts as a good battery; on null or wrong
                    // length BatteryOk keeps its default false.
                    BatteryOk = responseData[19] != '1';
                    if (int.TryParse(responseData[16].ToString(), out int val))
                    {
                        SelectorPosition = val;
                    }
                }
            }
        }

        public bool BatteryOk { get; set; }
        public int SelectorPosition { get; set; }
    }
}
