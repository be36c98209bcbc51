/*
 * Base for label elements; each yields its ZPL text via DataString.
 */
using System.Drawing;

namespace LabelPrinter
{
    public abstract class ElementBase
    {
        public abstract string DataString { get;  }
        public Point Margin { get; set; }
        public Size Size { get; set; }
    }
}
