namespace MTD.Server.QWERM.DAL
{
    /// <summary>
    /// IDs of the production database (DALRONO_GRR_DB) that the GSM import code writes: PartTypeID 7
    /// is a GSM module, status 2 a part that passed, platform 4 the GSM testers' platform, GSM type
    /// 2 Jalvemex.
    /// </summary>
    public static class DALResult
    {
        public enum GSM_Serial_Status
        {
            GSM_in_Success = 4
        }

        public enum PartType
        {
            GSM = 7
        }

        public enum PartStatus
        {
            Available = 2
        }

        public enum GSMHW
        {
            SIMCom = 1,
            Jalvemex = 2
        }
    }
}
