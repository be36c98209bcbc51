/*
 * Carries one error entry, an Id and Name pair, for the ErrorMessages list of NewBitresult.
 */
namespace DTO.Create
{
    public class BiterrorResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
