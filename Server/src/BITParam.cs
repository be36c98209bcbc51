namespace Server
{
    /// <summary>
    /// Keys of the BIT command parameters (CmdParamsDic) that the GSM tests fill from the ERP part
    /// info before the test is sent.
    /// </summary>
    public enum BITParam
    {
        NB_and_NB2,
        network_low_high,
        global_US,
        global_NA,
    }
}
