/*
 * Carries one named input value, with its Id, for NewBitresult.InputParameters.
 */
namespace DTO.Create
{
    public class BitinputResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
    }
}
