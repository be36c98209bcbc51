/*
 * Id and group name of the group a TestType belongs to.
 */
namespace DTO.Read
{
    public class TestTypeGroup
    {
        public int TestGroupId { get; set; }      
        public string Group { get; set; }       
    }
}
