/*
 * Names procedure kinds by fixed ids 0 to 8, so the default value is BuildPart.
 */
namespace DTO
{
    public enum ProcedureTypes
    {
        BuildPart = 0,
        BuildProduct = 1,
        ReplacePart = 2,
        PartRepair = 3,
        ProductRepair = 4,
        Test = 5,
        UpdateProduct = 6,
        UpdatePart =7,
        UpdateFailCuase = 8
    }
}
