/*
 * Names part types by fixed numeric ids starting at 2, so default(PartTypeEnum), which is 0, has
 * no name.
 */
namespace DTO
{
    public enum PartTypeEnum
    {        
        MainBoard = 2,
        FrontBoard = 3,
        BaseStation = 4,
        MowMotor = 5,
        DriveMotor = 6,
        GSM = 7,
        Batter = 8,
        PowerSupply = 9,
        JoyStick = 10,
        DeckHeight = 11,
        QStop = 12,
        UI = 13
    }
}
