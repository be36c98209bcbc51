namespace Infra
{
    /// <summary>
    /// Readings of one mow or drive motor during a robot operation.
    /// </summary>
    public class Motor
    {
        public int AVG_current { get; set; }
        public int Over_current_event { get; set; }
        public int AVG_speed { get; set; }
        public int AVG_temperature { get; set; }
        public int Max_temperature { get; set; }
    }
}
