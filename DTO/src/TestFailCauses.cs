/*
 * Fail causes by fixed ids; NotSet, value 0, is the default.
 */
namespace DTO
{
    public enum TestFailCauses
    {
        NotSet = 0,
        Operator = 1,
        NFF = 2,
        FaultyPart = 3,
        UntestedPart = 4,
        Assemble=5
    }
}
