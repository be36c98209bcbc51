namespace Infra
{
    /// <summary>
    /// Stages of one robot operation, in the order they run; FailStage names the one where it
    /// stopped.
    /// </summary>
    public enum RobotOperationStages
    {
        Charge,
        Depart,
        Zone,
        Mow,
        Base
    }
}
