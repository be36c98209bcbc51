/*
 * Blood-test model that adds no members to its base, serving only as a separate type.
 */
namespace Infra.BloodTestModels
{ 
    public class ProgressGaugeModel : BloodTestModelBase
    {
    }
}
