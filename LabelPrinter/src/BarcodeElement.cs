/*
 * Builds a ZPL fragment placing a Code 39 barcode of the Barcode text at the Margin point, 10,10
 * by default.
 */
namespace LabelPrinter
{
    public class BarcodeElement : ElementBase
    {
        public BarcodeElement()
        {
            Margin = new System.Drawing.Point(10, 10);
            Size = new System.Drawing.Size(500, 100);
        }
        public string Barcode { get; set; }

        public override string DataString { get => string.Format("^XA^FO{0},{1}^B3N,{2},{3},N^FD{4}^FS", Margin.X, Margin.Y, Size.Width, Size.Height, Barcode); }
    }
}
