namespace Server
{
    /// <summary>
    /// Message ids of the commands a test sends to a Miscellaneous test device.
    /// </summary>
    public enum MiscTests
    {
        Special_information,
        Telemetry,
        Miscellaneous,
        A2d,
        Eeprom_Get_Parameter,
        Eeprom_Get_DefaultParameter,
        Automatic_operation,
        Set_Robot_configuration,
        Eeprom_Get_String,
        Eeprom_String_Set,
        SetSpeed
    }
}
