// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program, not on this machine): a
// block of cells, handed on to EPPlus cells. As through COM, Cells[row, column] and the values
// are late bound (dynamic) for the callers.
using System;
using System.Drawing;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        private readonly Worksheet _sheet;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            if (row < 1 || column < 1 || lastRow > Worksheet.MaxRows || lastColumn > Worksheet.MaxColumns)
                throw new ArgumentOutOfRangeException(nameof(row), "The cell lies outside the worksheet.");
            _sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        /// <summary>Row and column of the first cell.</summary>
        public int Row { get; }
        public int Column { get; }
        internal int LastRow { get; }
        internal int LastColumn { get; }

        private ExcelRange Cells => _sheet.Sheet.Cells[Row, Column, LastRow, LastColumn];

        /// <summary>The cell at row, column counted from this range's first cell (both from 1);
        /// assigning to it sets the cell's value.</summary>
        public dynamic this[object row, object column]
        {
            get => Cell(row, column);
            set => Cell(row, column).SetValue((object)value);
        }

        private Range Cell(object row, object column)
        {
            int r = Row + Convert.ToInt32(row) - 1, c = Column + Convert.ToInt32(column) - 1;
            return new Range(_sheet, r, c, r, c);
        }

        public Interior Interior => new Interior(Cells);

        /// <summary>One cell: its value. More cells: an object[,] indexed from 1, as Excel gives it.</summary>
        public dynamic get_Value(object rangeValueDataType = null)
        {
            if (Row == LastRow && Column == LastColumn)
                return _sheet.Sheet.Cells[Row, Column].Value;
            var values = (object[,])Array.CreateInstance(typeof(object), new[] { LastRow - Row + 1, LastColumn - Column + 1 }, new[] { 1, 1 });
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                    values[r - Row + 1, c - Column + 1] = _sheet.Sheet.Cells[r, c].Value;
            return values;
        }

        /// <summary>Callers write `.value` (COM's late binding ignores case). A 2-D array fills the
        /// cells from its first element on, "#N/A" where it runs short; anything else goes to
        /// every cell.</summary>
        public object value
        {
            get => get_Value();
            set => SetValue(value);
        }

        private void SetValue(object newValue)
        {
            var array = newValue as Array;
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                {
                    object cell = newValue;
                    if (array != null && array.Rank == 2)
                    {
                        int i = r - Row + array.GetLowerBound(0), j = c - Column + array.GetLowerBound(1);
                        cell = i <= array.GetUpperBound(0) && j <= array.GetUpperBound(1) ? array.GetValue(i, j) : "#N/A";
                    }
                    _sheet.Sheet.Cells[r, c].Value = cell;
                }
        }

        /// <summary>xlCellTypeLastCell: the last row and column in use (A1 on an empty sheet).</summary>
        public Range SpecialCells(XlCellType type, object value = null)
        {
            Range used = _sheet.UsedRange;
            return new Range(_sheet, used.LastRow, used.LastColumn, used.LastRow, used.LastColumn);
        }
    }

    public class Interior
    {
        private readonly ExcelRange _cells;
        private object _color;

        internal Interior(ExcelRange cells) { _cells = cells; }

        /// <summary>The fill colour as an OLE colour number (ColorTranslator.ToOle).</summary>
        public object Color
        {
            get => _color;
            set
            {
                _color = value;
                _cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                _cells.Style.Fill.BackgroundColor.SetColor(ColorTranslator.FromOle(Convert.ToInt32(value)));
            }
        }
    }
}
