namespace Infra
{
    /// <summary>
    /// Operation cycles of one day: how many were required and how many were performed.
    /// </summary>
    public class DayResultInfo
    {
        public int Required { get; set; }
        public int Performed { get; set; }
    }
}
