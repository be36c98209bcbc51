// Stand-in for Windows.Devices.Radios (WinRT, not on this machine). BleAPI.cs imports the
// namespace but calls nothing from it; this one type makes the namespace exist.
namespace Windows.Devices.Radios
{
    public enum RadioState
    {
        Unknown,
        On,
        Off,
        Disabled
    }
}
