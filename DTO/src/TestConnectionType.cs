/*
 * Connection kinds with values 0, 1, 2 and 4; 3 is skipped.
 */
namespace DTO
{
    public enum TestConnectionType
    {
        None =0,
        SerialPort=1,
        Bluetooth=2,
        USB=4
    }
}
