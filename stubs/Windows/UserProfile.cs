// Stand-in for Windows.System.UserProfile (WinRT, not on this machine): the user's home region,
// taken from the current region settings.
using System.Globalization;

namespace Windows.System.UserProfile
{
    public static class GlobalizationPreferences
    {
        /// <summary>Two-letter region code, for example "DE".</summary>
        public static string HomeGeographicRegion => RegionInfo.CurrentRegion.TwoLetterISORegionName;
    }
}
