/*
 * Carries one named output value, with its Id, for NewBitresult.OutputParameters.
 */
namespace DTO.Create
{
    public class BitoutputResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
