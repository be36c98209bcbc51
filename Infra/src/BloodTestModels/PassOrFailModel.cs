/*
 * Blood-test model that adds a single pass-or-fail flag, stored in a plain backing field.
 */
namespace Infra.BloodTestModels
{
    public class PassOrFailModel : BloodTestModelBase
    {
        bool pass;
        public bool Pass
        {
            get { return pass; }
            set { pass = value; }
        }
    }
}
