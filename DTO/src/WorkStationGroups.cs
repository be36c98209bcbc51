/*
 * Workstation groups by fixed ids 0 to 6; NotSet is the default.
 */
namespace DTO
{
    public enum WorkStationGroups
    {        
        NotSet = 0,
        IsraelProduction = 1,
        USTIProduction = 2,
        TopBand = 3,
        Vexos = 4,
        Service = 5,
        RND = 6
    }
}
