namespace Server
{
    /// <summary>
    /// Wave form of the perimeter wire signal; the value is sent to the robot's coprocessor.
    /// </summary>
    public enum SignalTypes
    {
        Sinusoidal,
        Square
    }
}
