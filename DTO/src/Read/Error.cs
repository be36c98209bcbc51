/*
 * Id and name of one Bit error, as held in BitResult.BitErrorResults.
 */
namespace DTO.Read
{
    public class Error
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
