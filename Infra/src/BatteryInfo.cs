namespace Infra
{
    /// <summary>
    /// Battery readings of one moment of a robot operation, as kept in the data history.
    /// </summary>
    public class BatteryInfo
    {
        public int Voltage { get; set; }
        public int Capacity { get; set; }
        public int Capacity_calc { get; set; }
        public int Percent { get; set; }
        public int WSOC { get; set; }
        public int Cells_max_diffrence { get; set; }
        public int Max_temperaure { get; set; }
        public int Min_current { get; set; }
        public int Max_current { get; set; }
        public int AVG_current { get; set; }
        public int Min_voltage { get; set; }
    }
}
