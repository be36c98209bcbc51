namespace Infra.DataHistory.GlobalVariables {
    /// <summary>
    /// How the operation started; the values follow the robot's operation start mode, which is
    /// cast to this.
    /// </summary>
    public enum DepartMode {
        Auto_from_base = 0,
        Auto_from_lawn = 1,
        Manual_from_base = 2,
        Manual_from_lawn = 3
    }

    /// <summary>
    /// EdgeRun when the operation mowed along the edge, otherwise None.
    /// </summary>
    public enum MowingMode {
        None,
        EdgeRun
    }

    /// <summary>
    /// How the robot found its way back: following the wire near it, or searching for the wire.
    /// </summary>
    public enum GoToBaseMode {
        WireSearch,
        NearWrieFollowing
    }
}
