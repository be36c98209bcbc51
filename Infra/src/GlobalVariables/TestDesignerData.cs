/*
 * Holds start and end DesignerPoint positions plus the ID of the starting test command, which
 * defaults to 0. The copy constructor gives the copy its own points, so moving one test's points
 * leaves the other's unchanged.
 */
namespace Infra.GlobalVariables
{
    public class TestDesignerData
    {
        #region Properties

        public DesignerPoint StartLocation
        {
            get;
            set;
        }

        public DesignerPoint EndLocation
        {
            get;
            set;
        }

        public int StartTestCommandID
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public TestDesignerData()
        {
            StartTestCommandID = 0;
        }

        public TestDesignerData(TestDesignerData copy)
        {
            // A null point in the source stays null in the copy.
            StartLocation = copy.StartLocation != null ? new DesignerPoint(copy.StartLocation) : null;
            EndLocation = copy.EndLocation != null ? new DesignerPoint(copy.EndLocation) : null;
            StartTestCommandID = copy.StartTestCommandID;
        }
        #endregion
    }
}
