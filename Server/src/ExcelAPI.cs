/*
 * Drives one Excel instance through COM interop to build, fill, save and read workbooks. The
 * application, workbook and current worksheets sit in static fields, so every ExcelAPI instance
 * works on the same Excel session, and Create_excel_application must run before the other Excel
 * methods. Rows and single values go to the current sheet, tables go to worksheet 1 through
 * Add_table, and Save_excel writes the workbook as .xlsx. Get_sheet_data_to_data_table reads a
 * sheet back as strings, ToDataTable turns plain objects into a DataTable, and Release_excel
 * closes without saving and ends the Excel process. Most failures are logged and reported as -1 or
 * false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace Server
{
    public class ExcelAPI
    {
        /// <summary>
        /// Static, so one Excel session is shared by all instances; set by Create_excel_application
        /// and read by every other Excel method here.
        /// </summary>
        private static Excel.Application excel_app;
        private static Excel.Workbook excel_workbook;
        private static Excel.Worksheet excel_worksheet;
        /// <summary>
        /// Sheet used by Add_table, Insert_table_to_excel and Save_excel, apart from the sheet that
        /// Add_row and Add_value write to.
        /// </summary>
        private static Excel.Worksheet excel_worksheet_focus;
        private static Excel.Range excel_Range;
        /// <summary>
        /// Row chosen by the last Add_row or Add_value call; each call recomputes it before use.
        /// </summary>
        private int Last_row;

        [DllImport("user32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Starts Excel, adds one workbook, names its last worksheet and returns that sheet's
        /// 1-based index, or -1 if any step throws.
        /// </summary>
        public int Create_excel_application(string default_sheet_name = "sheet1", bool vis = true)
        {
            try
            {
                excel_app = new Excel.Application();
                excel_app.Visible = vis;
                excel_workbook = excel_app.Workbooks.Add(Type.Missing);
                excel_worksheet = (Excel.Worksheet)excel_workbook.Worksheets[excel_workbook.Worksheets.Count];
                excel_worksheet.Activate();
                excel_worksheet.DisplayRightToLeft = false;
                excel_worksheet.Name = default_sheet_name;

                return ((Excel.Worksheet)excel_workbook.Worksheets[excel_workbook.Worksheets.Count]).Index;
            }
            catch (Exception ex)
            {
                Logger.Log.Bug("Problem to create " + default_sheet_name + "!", ex);
                return -1;
            }
        }

        /// <summary>
        /// Appends a worksheet after the last one and returns its 1-based index, or -1 on failure;
        /// it also becomes the sheet Add_value writes to.
        /// </summary>
        public int Create_new_sheet(string sheet_name = "sheet1")
        {
            try
            {
                excel_worksheet = (Excel.Worksheet)excel_workbook.Worksheets.Add(After: excel_workbook.Sheets[excel_workbook.Worksheets.Count]);
                // Reads the new sheet back by position, so it is the last sheet whatever the Add
                // call returned.
                excel_worksheet = (Excel.Worksheet)excel_workbook.Worksheets[excel_workbook.Worksheets.Count];
                excel_worksheet.Activate();
                excel_worksheet.DisplayRightToLeft = false;
                excel_worksheet.Name = sheet_name;

                return ((Excel.Worksheet)excel_workbook.Worksheets[excel_workbook.Worksheets.Count]).Index;
            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Error on creating the document - " + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Writes the strings across one row below the used area of the given 1-based sheet,
        /// starting in column A, and leaves that sheet as the target for Add_value.
        /// </summary>
        public bool Add_row(int sheet_number, List<string> data_row, bool vertical_adding = true, int shift = 0)
        {
            try
            {
                excel_worksheet = (Excel.Worksheet)excel_workbook.Worksheets[sheet_number];
                excel_worksheet.Activate();
                excel_worksheet.DisplayRightToLeft = false;

                Excel.Range last = excel_worksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, Type.Missing);
                Excel.Range usedRange = excel_worksheet.UsedRange;
                // get_Value returns null only when the used range holds no values, so an empty
                // sheet starts at row 1; otherwise the row goes one below the last used cell. For
                // example, a last cell at row 5 puts the new row at row 6. A one-cell range gives
                // its value rather than an array.
                Last_row = usedRange.get_Value(Type.Missing) == null ? 1 : last.Row + 1;

                for (int i = 0; i < data_row.Count(); i++)
                {
                    // Column i + 1 turns the 0-based list index into Excel's 1-based column, so
                    // item 0 lands in column A.
                    excel_worksheet.Cells[Last_row, i + 1] = data_row[i];

                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Error on adding the row to the document - " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes to whichever sheet was last set as excel_worksheet; with no row given it appends
        /// below the used area, so a last cell at row 3 puts the value in row 4.
        /// </summary>
        public void Add_value(string value, int column_index, int? row_number = null)
        {
            if (!row_number.HasValue)
            {
                Excel.Range last = excel_worksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, Type.Missing);
                Excel.Range usedRange = excel_worksheet.UsedRange;
                Last_row = usedRange.get_Value(Type.Missing) == null ? 1 : last.Row + 1;
                row_number = Last_row;
            }
            excel_worksheet.Cells[row_number, column_index] = value;

        }

        /// <summary>
        /// Adds worksheets until the workbook holds sheet_number of them, then writes the table to
        /// worksheet 1, renaming it; Excel redraws are switched off while the table is written.
        /// </summary>
        public bool Add_table(DataTable data_table, int sheet_number = 1, string sheet_name = "sheet", bool vertical_adding = true, int shift = 0, List<KeyValuePair<int, int>> red_cells = null, List<KeyValuePair<int, int>> orange_cells = null)
        {
            try
            {
                excel_app.Visible = false;
                excel_app.ScreenUpdating = false;
                if (sheet_number > excel_workbook.Sheets.Count)
                {
                    // Each Add raises the count by one, so the loop stops once the count reaches
                    // sheet_number.
                    while (sheet_number != excel_workbook.Sheets.Count)
                    {
                        excel_worksheet = (Excel.Worksheet)excel_workbook.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                }


                // Sheet names cannot hold a colon, so every colon is dropped.
                if (sheet_name.Contains(":"))
                    sheet_name = sheet_name.Replace(":", "");
                // Slashes become the character "2".
                if (sheet_name.Contains("/"))
                    sheet_name = sheet_name.Replace("/", "2");


                excel_worksheet_focus = (Excel.Worksheet)excel_workbook.Worksheets[1];
                excel_worksheet_focus.Activate();
                excel_worksheet_focus.DisplayRightToLeft = false;
                excel_worksheet_focus.Name = sheet_name;

                // The last used cell's row and column are passed on, along with shift and
                // vertical_adding.
                Excel.Range last_cell = excel_worksheet_focus.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, Type.Missing);
                Excel.Range range = excel_worksheet_focus.Range["A1", last_cell];

                int sheet_last_row = last_cell.Row;
                int sheet_last_column = last_cell.Column;

                return Insert_table_to_excel(data_table, sheet_last_row, sheet_last_column, shift, vertical_adding, red_cells, orange_cells);
            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Error with table in the document - " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Puts the column names in row 1 and the data from row 2 on, so data row r and column c
        /// land at Excel row r + 2, column c + 1; for example, the pair (0, 1) in red_cells colours
        /// cell B2.
        /// </summary>
        private bool Insert_table_to_excel(DataTable data_table, int last_row, int last_column, int shift, bool vertical_adding, List<KeyValuePair<int, int>> red_cells = null, List<KeyValuePair<int, int>> orange_cells = null)
        {
            try
            {
                int i = 1;
                foreach (DataColumn col in data_table.Columns)
                {
                    excel_worksheet_focus.Cells[1, i] = col.ColumnName;
                    i++;
                }
                int row_number = 0;
                // Values are gathered into a 2D array so that all data goes to Excel in one range
                // assignment instead of one COM call per cell.
                string[,] value = new string[data_table.Rows.Count, data_table.Columns.Count + 1];

                foreach (DataRow row in data_table.Rows)
                {
                    int column_number = 0;
                    foreach (DataColumn col in data_table.Columns)
                    {
                        value[row_number, column_number] = row[col].ToString();
                        if (orange_cells != null)
                        {
                            // Keys are 0-based data row numbers and values 0-based column numbers,
                            // matched against the loop counters.
                            if (orange_cells.Where(v => v.Key == row_number && v.Value == column_number).ToList().Count > 0)
                            {
                                excel_worksheet_focus.Cells[row_number + 2, column_number + 1].Interior.Color = ColorTranslator.ToOle(Color.Orange);
                            }
                        }
                        // Red is applied after orange, so a cell listed in both ends up red.
                        if (red_cells != null)
                        {
                            if (red_cells.Where(v => v.Key == row_number && v.Value == column_number).ToList().Count > 0)
                            {
                                excel_worksheet_focus.Cells[row_number + 2, column_number + 1].Interior.Color = ColorTranslator.ToOle(Color.Red);
                            }
                        }
                        column_number++;
                    }
                    row_number++;
                }
                // The target range spans rows 2 to Rows.Count + 1 and columns 1 to Columns.Count,
                // so 3 rows and 4 columns fill A2:D4.
                excel_worksheet_focus.Range[excel_worksheet_focus.Cells[2, 1], excel_worksheet_focus.Cells[data_table.Rows.Count + 1, data_table.Columns.Count]].value = value;

            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Not inserted!  - " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves to the desktop when no folder is given, adds ".xlsx" if missing, and returns false
        /// if anything throws.
        /// </summary>
        public bool Save_excel(string file_path = "", string file_name = "debug file 1", bool override_file = true)
        {
            try
            {
                if (file_path == String.Empty)
                    file_path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                if (!file_name.EndsWith(".xlsx"))
                    file_name = file_name + ".xlsx";

                // With alerts off, SaveAs replaces an existing file without a prompt, which is
                // what override_file = true relies on.
                excel_app.DisplayAlerts = false;

                while (File.Exists(file_path + @"\" + file_name) && !override_file)
                {
                    // This takes the single character six places from the end, the digit just
                    // before ".xlsx", and adds one until the name is free: "debug file 1.xlsx"
                    // becomes "debug file 2.xlsx". A non-digit there makes int.Parse throw, and
                    // the method returns false.
                    int number = int.Parse(file_name.Substring(file_name.Length - 6, 1)) + 1;
                    file_name = file_name.Remove(file_name.Length - 6, 6) + number.ToString() + ".xlsx";
                }
                // The last worksheet is selected so the file opens on it.
                excel_worksheet_focus = (Excel.Worksheet)excel_workbook.Worksheets[excel_workbook.Worksheets.Count];
                var r = excel_worksheet_focus.Range["A1", "A1"];
                ((Excel.Worksheet)excel_app.ActiveWorkbook.Sheets[excel_worksheet_focus.Name]).Select(Type.Missing);

                // Saved as an Open XML workbook with exclusive access mode.
                excel_workbook.SaveAs(file_path + @"\" + file_name, Excel.XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlExclusive, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Not saved!  - " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the file read-only, uses row 1 of the sheet's used range as column names and each
        /// later row as a row of strings, with empty cells as "".
        /// </summary>
        public DataTable Get_sheet_data_to_data_table(string file_path, string sheet_name)
        {
            DataTable dTable = new DataTable();
            try
            {
                // The opened workbook replaces excel_workbook, so later calls work on this file,
                // not the one built earlier.
                excel_workbook = excel_app.Workbooks.Open(file_path, Type.Missing, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                excel_worksheet = excel_workbook.Worksheets.get_Item(sheet_name);

                excel_Range = excel_worksheet.UsedRange;
                excel_app.ScreenUpdating = true;
                excel_app.Calculation = Excel.XlCalculation.xlCalculationManual;
                List<string> results = new List<string>();

                // get_Value gives a 1-based array, which is why the loops start at 1. A sheet
                // whose used range is one cell gives a single value, the cast throws, and an empty
                // table comes back.
                object[,] arr = excel_Range.get_Value(Type.Missing);
                int numberOfRows = arr.GetLength(0);
                int numberOfColumns = arr.GetLength(1);

                for (int i = 1; i < numberOfColumns + 1; i++)
                {
                    // Blank headers are added as "", which DataTable names automatically. A
                    // repeated non-empty header throws, and the table is returned with only the
                    // columns read so far.
                    if (arr[1, i] != null)
                        dTable.Columns.Add(arr[1, i].ToString());
                    else
                        dTable.Columns.Add("");
                }
                for (int j = 2; j < numberOfRows + 1; j++)
                {
                    List<string> results_list = new List<string>();
                    for (int k = 1; k < numberOfColumns + 1; k++)
                    {
                        if (arr[j, k] != null)
                            results_list.Add(arr[j, k].ToString());
                        else
                            results_list.Add("");
                    }
                    // Each row holds exactly numberOfColumns strings, matching the columns added
                    // above.
                    dTable.Rows.Add(results_list.ToArray());
                }
                Logger.Log.Info("Prepared!");
                return dTable;

            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Prepared with error  - " + ex.Message);
                // On error the table is returned as far as it was filled, not null.
                return dTable;

            }
        }

        /// <summary>
        /// Builds one column per public instance property of T and one row per item, with values
        /// read by reflection in the same property order.
        /// </summary>
        public static DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            //Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                //Defining type of data column gives proper data table 
                var type = (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) ? Nullable.GetUnderlyingType(prop.PropertyType) : prop.PropertyType);
                //Setting column names as Property names
                dataTable.Columns.Add(prop.Name, type);
            }
            foreach (T item in items)
            {
                var values = new object[Props.Length];
                for (int i = 0; i < Props.Length; i++)
                {
                    //inserting property values to datatable rows
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        /// <summary>
        /// Closes the workbook without saving, quits Excel and kills the process behind its window
        /// if it is still running; returns false if any step before the kill throws.
        /// </summary>
        public bool Release_excel()
        {
            uint excel_process_id = 0;
            try
            {
                // The process id is read from the window handle before Quit, while the window
                // still exists.
                GetWindowThreadProcessId(new IntPtr(excel_app.Hwnd), out excel_process_id);
                excel_workbook.Close(false, Type.Missing, Type.Missing);
                excel_app.Quit();

                Process[] excelProcs = Process.GetProcessesByName("Excel");
                foreach (Process procs in excelProcs)
                {
                    if (procs.Id == excel_process_id)
                    {
                        try
                        {
                            // Kill errors are ignored, since the process may already have exited
                            // after Quit.
                            procs.Kill();
                        }
                        catch { }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Log.Warn("Released with error  - " + ex.Message);
                return false;
            }
            return true;
        }

    }
}
