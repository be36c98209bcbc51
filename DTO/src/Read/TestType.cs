/*
 * A test type record whose constructor creates an empty TestGroup, so the group starts out
 * non-null.
 */
namespace DTO.Read
{
    public class TestType
    {
        public TestType()
        {
            TestGroup = new TestTypeGroup();
        }

        public int TestTypeId { get; set; }        
        public string Type { get; set; }           
        public TestTypeGroup TestGroup { get; set; }        
    }
}
