/*
 * Workstation roles by fixed ids 0 to 13 with none skipped; NotSet, value 0, is what an unset
 * WorkStation.Type holds.
 */
namespace DTO
{
   public enum WorkStationType
    {
        NotSet = 0,
        Service = 1,
        MainboardTester = 2,
        FrontBoardTester = 3,
        UITester = 4,
        GSMJalvemexTester = 5,
        BaseStationTester = 6,
        EOL = 7,
        Development = 8,
        Management = 9,
        Alpha = 10,
        Automation = 11,
        Engineering = 12,
        Technician = 13
    }
}
