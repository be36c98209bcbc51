// Stand-in for DirectShowLib (not served here): a DirectShow device; with no camera attached none
// is ever listed.
namespace DirectShowLib
{
    public class DsDevice
    {
        public string Name { get; }
    }
}
