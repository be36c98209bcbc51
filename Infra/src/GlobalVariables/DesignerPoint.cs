/*
 * Holds an integer Top and Left position, both zero by default; the copy constructor takes both
 * values, so the copy can change without touching its source.
 */
namespace Infra.GlobalVariables
{
    public class DesignerPoint
    {
        public int Top
        {
            get;
            set;
        }

        public int Left
        {
            get;
            set;
        }

        public DesignerPoint()
        {
        }

        public DesignerPoint(DesignerPoint copy)
        {
            Top = copy.Top;
            Left = copy.Left;
        }
    }
}
