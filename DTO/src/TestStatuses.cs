/*
 * Pass is 1 and Failed is 2, so the default value 0 has no name.
 */
namespace DTO
{
    public enum TestStatuses
    {
        Pass=1,
        Failed=2
    }
}
