/*
 * Holds an optional DesignerPoint location; copying builds a new point instead of sharing the
 * source's, and a null location stays null.
 */
namespace Infra.GlobalVariables
{
    public class TestCommandDesignerData
    {
        public DesignerPoint Location
        {
            get;
            set;
        }

        public TestCommandDesignerData()
        {
        }

        public TestCommandDesignerData(TestCommandDesignerData copy)
        {
            if (copy.Location != null)
                Location = new DesignerPoint(copy.Location);
        }
    }
}
