// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program, not on this machine): the
// application and its workbooks, handed on to EPPlus, so saved files are real .xlsx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using OfficeOpenXml;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCellType
    {
        xlCellTypeLastCell
    }

    public enum XlFileFormat
    {
        xlOpenXMLWorkbook
    }

    public enum XlSaveAsAccessMode
    {
        xlExclusive
    }

    public enum XlCalculation
    {
        xlCalculationManual
    }

    /// <summary>
    /// No Excel window or process exists: Visible, ScreenUpdating, DisplayAlerts and Calculation
    /// are only kept, and Hwnd is 0.
    /// </summary>
    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); }

        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public XlCalculation Calculation { get; set; }
        public int Hwnd => 0;
        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }

        /// <summary>Closes every open workbook without saving.</summary>
        public void Quit()
        {
            foreach (Workbook book in Workbooks.OpenBooks.ToList())
                book.Close(false);
        }
    }

    public class Workbooks
    {
        private readonly Application _application;
        internal readonly List<Workbook> OpenBooks = new List<Workbook>();

        internal Workbooks(Application application) { _application = application; }

        /// <summary>A new workbook with one empty sheet, "Sheet1"; it becomes the active one.</summary>
        public Workbook Add(object template = null)
        {
            var package = new ExcelPackage();
            package.Compatibility.IsWorksheets1Based = true;
            package.Workbook.Worksheets.Add("Sheet1");
            return Track(new Workbook(_application, package));
        }

        /// <summary>Loads an .xlsx file; the further Excel options are not read.</summary>
        public Workbook Open(string filename, params object[] options)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("Excel cannot find the file.", filename);
            var package = new ExcelPackage(new FileInfo(filename));
            package.Compatibility.IsWorksheets1Based = true;
            return Track(new Workbook(_application, package));
        }

        private Workbook Track(Workbook book)
        {
            OpenBooks.Add(book);
            _application.ActiveWorkbook = book;
            return book;
        }
    }

    public class Workbook
    {
        private readonly Application _application;
        internal readonly ExcelPackage Package;
        internal string ActiveSheetName;

        internal Workbook(Application application, ExcelPackage package)
        {
            _application = application;
            Package = package;
            ActiveSheetName = package.Workbook.Worksheets.First().Name;
            Worksheets = new Sheets(this);
        }

        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;

        /// <summary>Saves as .xlsx, the only format the stand-in writes; an existing file is
        /// replaced.</summary>
        public void SaveAs(object filename, object fileFormat, params object[] options)
        {
            if (!(fileFormat is null || fileFormat == Type.Missing || fileFormat is XlFileFormat.xlOpenXMLWorkbook))
                throw new NotSupportedException("Only the .xlsx format is written.");
            Package.SaveAs(new FileInfo((string)filename));
        }

        /// <summary>Closes without saving (saveChanges true is not supported).</summary>
        public void Close(object saveChanges, params object[] options)
        {
            if (saveChanges is true)
                throw new NotSupportedException("Save with SaveAs before closing.");
            Package.Dispose();
            _application.Workbooks.OpenBooks.Remove(this);
            if (_application.ActiveWorkbook == this)
                _application.ActiveWorkbook = _application.Workbooks.OpenBooks.LastOrDefault();
        }
    }

    /// <summary>The worksheets of a workbook, by 1-based position or by name.</summary>
    public class Sheets
    {
        private readonly Workbook _book;

        internal Sheets(Workbook book) { _book = book; }

        public int Count => _book.Package.Workbook.Worksheets.Count;

        // get_Item is a method of its own (callers call it), so the indexer's accessor takes
        // another name.
        [IndexerName("Sheet")]
        public Worksheet this[object index] => get_Item(index);

        public Worksheet get_Item(object index)
        {
            ExcelWorksheets sheets = _book.Package.Workbook.Worksheets;
            ExcelWorksheet sheet = index is string name ? sheets[name] : sheets[Convert.ToInt32(index)];
            if (sheet == null)
                throw new ArgumentException("No worksheet " + index + ".", nameof(index));
            return new Worksheet(_book, sheet);
        }

        /// <summary>
        /// Adds one sheet named "SheetN" before Before, after After, or (neither given) before the
        /// active sheet; the new sheet becomes active.
        /// </summary>
        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            ExcelWorksheets sheets = _book.Package.Workbook.Worksheets;
            int number = sheets.Count + 1;
            while (sheets.Any(s => string.Equals(s.Name, "Sheet" + number, StringComparison.OrdinalIgnoreCase)))
                number++;
            ExcelWorksheet added = sheets.Add("Sheet" + number);

            if (After is Worksheet after)
                sheets.MoveAfter(added.Name, after.Name);
            else if (Before is Worksheet before)
                sheets.MoveBefore(added.Name, before.Name);
            else
                sheets.MoveBefore(added.Name, _book.ActiveSheetName);

            var worksheet = new Worksheet(_book, sheets[added.Name]);
            worksheet.Activate();
            return worksheet;
        }
    }
}
