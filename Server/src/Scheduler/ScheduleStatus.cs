namespace Server.Scheduler
{
    /// <summary>
    /// State of a scheduler's timer; a new scheduler is Stopped.
    /// </summary>
    public enum ScheduleStatus
    {
        Stopped,
        Running,
        Paused
    }
}
