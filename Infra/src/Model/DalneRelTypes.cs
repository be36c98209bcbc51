namespace Infra.Model
{
    /// <summary>
    /// IDs of the production database (DALRONO_GRR_DB) rows that the production import code writes.
    /// Module types are PartTypeIDs of the Parts table (as DTO.PartTypeEnum: 2 mainboard, 4 base
    /// station, 5 mowing motor, 6 drive motor, 7 GSM, 9 power supply); procedure types are
    /// ProcedureTypeIDs (DTO.ProcedureTypes + 1: 1 build part, 2 build product, 8 update part).
    /// ChargeCable and LAST_TEST are not named elsewhere and take the next free ID.
    /// </summary>
    public static class DalneRelTypes
    {
        public enum ModuleTypes
        {
            Mainboard = 2,
            DockingStation = 4,
            MowingMotor = 5,
            RearMowingMotor = 5,
            LeftMotor = 6,
            RightMotor = 6,
            GSM = 7,
            PowerSupply = 9,
            ChargeCable = 14
        }

        public enum ResourseTypes
        {
            Station = 2
        }

        public enum GSMStatuses
        {
            PASS = 2,
            FAILED = 5
        }

        public enum ProductLifeCycleStatuses
        {
            LAST_TEST = 1
        }

        public enum ProcedureTypes
        {
            ReplacePart = 3,
            FinalTest = 6
        }

        public static class Globals
        {
            public enum GSM
            {
                EU = 1,
                ROE = 2
            }

            public enum PartType
            {
                Subassemblies = 4
            }
        }
    }
}
