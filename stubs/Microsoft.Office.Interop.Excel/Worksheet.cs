// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program, not on this machine): a
// worksheet, handed on to an EPPlus worksheet.
using OfficeOpenXml;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        private readonly Workbook _book;
        internal readonly ExcelWorksheet Sheet;

        internal Worksheet(Workbook book, ExcelWorksheet sheet)
        {
            _book = book;
            Sheet = sheet;
            Range = new RangeLookup(this);
        }

        public string Name
        {
            get => Sheet.Name;
            set
            {
                if (_book.ActiveSheetName == Sheet.Name)
                    _book.ActiveSheetName = value;
                Sheet.Name = value;
            }
        }

        /// <summary>1-based position in the workbook.</summary>
        public int Index => Sheet.Index;

        public bool DisplayRightToLeft
        {
            get => Sheet.View.RightToLeft;
            set => Sheet.View.RightToLeft = value;
        }

        /// <summary>Every cell of the sheet; Cells[row, column] is one cell.</summary>
        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns);

        /// <summary>From the first to the last cell in use; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                ExcelAddressBase used = Sheet.Dimension;
                return used == null
                    ? new Range(this, 1, 1, 1, 1)
                    : new Range(this, used.Start.Row, used.Start.Column, used.End.Row, used.End.Column);
            }
        }

        /// <summary>Range[cell1, cell2]: the block spanned by two cells, each an address such as
        /// "A1" or a Range.</summary>
        public RangeLookup Range { get; }

        public void Activate()
        {
            _book.ActiveSheetName = Sheet.Name;
            Sheet.Select();
        }

        public void Select(object replace = null) => Activate();
    }

    public class RangeLookup
    {
        private readonly Worksheet _sheet;

        internal RangeLookup(Worksheet sheet) { _sheet = sheet; }

        public Range this[object cell1, object cell2]
        {
            get
            {
                Range first = ToRange(cell1), second = ToRange(cell2);
                return new Range(_sheet,
                    System.Math.Min(first.Row, second.Row), System.Math.Min(first.Column, second.Column),
                    System.Math.Max(first.LastRow, second.LastRow), System.Math.Max(first.LastColumn, second.LastColumn));
            }
        }

        private Range ToRange(object cell)
        {
            if (cell is Range range)
                return range;
            var address = new ExcelAddressBase((string)cell);
            return new Range(_sheet, address.Start.Row, address.Start.Column, address.End.Row, address.End.Column);
        }
    }
}
