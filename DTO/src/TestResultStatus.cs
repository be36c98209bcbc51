/*
 * Implicit values: Passed is 0 and so the default, and Failed is 1.
 */
namespace DTO
{
    public enum TestResultStatus
    {
        Passed,
        Failed
    }
}
