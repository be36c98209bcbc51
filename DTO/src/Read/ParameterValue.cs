/*
 * A named integer value with an id, used for Bit input and output results.
 */
namespace DTO.Read
{
    public class ParameterValue
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
