/*
 * Names platforms by fixed ids; 3 is skipped and 0 has no name.
 */
namespace DTO
{
    public enum Platforms
    {
        TekPower = 1,
        Keysight = 2,
        RKRobot = 4,
        RTRobot = 5
    }
}
