namespace Infra.RobotObjects
{
    // The values of these settings are the robot's own EEPROM numbers; they are kept and sent
    // back as read, so only the members that the code names are listed.

    public enum RobotLanguages
    {
    }

    public enum RobotDateTimeFormats
    {
    }

    public enum RobotUnitsFormat
    {
    }

    public enum RobotProgramIntensity
    {
    }

    public enum RKRobotZoneArea
    {
    }

    public enum RTRobotZoneArea
    {
    }

    /// <summary>
    /// Zone byte of an RT robot: 0 to 6 are the zones in the order of Zones from Zone1, and STUCK
    /// follows them.
    /// </summary>
    public enum RTZones
    {
        STUCK = 7,
    }

    /// <summary>
    /// Index of an RK zone in the user settings arrays: the main zone, zones A and B, then the
    /// subzones.
    /// </summary>
    public enum RKedgeFollowHandleType
    {
        RKEdgeFollowHandleStartStop = 0,
        RKEdgeFollowHandleLeft,
        RKEdgeFollowHandleRight,
        RKEdgeFollowHandleZone1,
        RKEdgeFollowHandleZone2,
        RKEdgeFollowHandleZone3,
        RKEdgeFollowHandleZone4,
    }

    /// <summary>
    /// Index of an RK scheduler time slot.
    /// </summary>
    public enum ProgramSchedulerID
    {
        ProgramSchedule1 = 0,
        ProgramSchedule2,
    }
}
