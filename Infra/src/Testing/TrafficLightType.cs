namespace Infra.Testing
{
    /// <summary>
    /// Which lights of the ATE traffic light are on. Test commands give it as a number, so the
    /// order is fixed.
    /// </summary>
    public enum TrafficLightType
    {
        Off,
        Green,
        Yellow,
        Red,
        GreenPlusYellow,
        GreenPlusRed,
        YellowPlusRed
    }
}
