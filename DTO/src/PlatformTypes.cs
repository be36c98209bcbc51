/*
 * Names platform types by fixed ids 1 to 8; zero has no name.
 */
namespace DTO
{
    public enum PlatformTypes
    {
        RKS = 1,
        RKM = 2,
        RKL = 3,
        RT300 = 4,
        RT500 = 5,
        RT700 = 6,
        TP400ZC = 7,
        U1232A = 8
    }
}
