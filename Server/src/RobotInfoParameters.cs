namespace Server
{
    /// <summary>
    /// Which robot info field the Set_robot_info procedure fills (test command parameter 2); the
    /// value is stored with the test command, so keep the order fixed.
    /// </summary>
    public enum RobotInfoParameters
    {
        RobotSerialNumber = 1,
        MainboardSerialNumber,
        BatterySerialNumber,
        BSSerialNumber,
        UISerialNumber,
        FrontboardSerialNumber,
        GSMSerialNumber,
    }
}
