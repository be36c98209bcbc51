/*
 * Names product kinds by ids 0 to 5; the default is Robot.
 */
namespace DTO
{
    public enum ProductTypes
    {
        Robot = 0,
        Ate = 1,
        BaseStation = 2,
        Multimeter = 3,
        GSM = 4,
        Cobot = 5
    }
}
