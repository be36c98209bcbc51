/*
 * Tests the spreadsheet output paths: the local testing file that the Manager fills with one
 * command result per row, the DataTable export with coloured cells, and the ExcelAPI wrapper's row
 * adding and numbered saves. Each body runs through ProgramSettings.RunInProgram after the program
 * start, writes into a random temporary folder and deletes it afterwards. The written files are
 * read back with EPPlus.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Infra.Testing;
using OfficeOpenXml;
using Server;
using Xunit;

namespace RoboTests.Tests
{
    public class ExcelTests
    {
        /// <summary>
        /// Builds a command carrying one parameter whose double result is already set.
        /// </summary>
        static TestCommand Command(int id, string name, string param, double value)
        {
            var result = new TestResult<double>(param);
            result.SetValue(value);
            return new TestCommand { CommandId = id, CommandName = name, TestCommandParams = { new TestCommandParam { ParamName = param, TestResult = result } } };
        }

        [Fact]
        public void Local_testing_file_is_saved_with_one_column_per_header_and_each_value_under_its_header()
        {
            ProgramSettings.RunInProgram(LocalTestingFile);
        }

        static void LocalTestingFile()
        {
            BootStrapTests.StartProgram();
            var local_folder = Manager.Application_local_folder_path;
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // The Manager's local folder is pointed at the temporary folder and restored in
                // finally.
                Manager.Application_local_folder_path = folder + Path.DirectorySeparatorChar;
                Manager.Create_new_local_testing_file();
                // The second argument lands in the Retries column: 0 for the first row, 2 for the
                // second.
                Manager.Save_local_testing_file(Command(20, "Drive", "Speed", 3.5), 0, "Motors", "Forward");
                Manager.Save_local_testing_file(Command(21, "Reverse", "Current", 1.25), 2, "Motors", "Back");

                using (var package = new ExcelPackage(new FileInfo(Directory.GetFiles(Path.Combine(folder, "Test Results"), "*.xlsx").Single())))
                {
                    var sheet = package.Workbook.Worksheets.First();
                    // Three fixed columns, then one header per command as
                    // group\sub\command_parameter - id_0; a row has a value only under its own
                    // command's header and null under the other.
                    Assert.Equal(new object[] { "Retries", "ExcelWritingTime", "Time", @"Motors\Forward\Drive_Speed - 20_0", @"Motors\Back\Reverse_Current - 21_0" },
                        Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[1, c].Value));
                    Assert.Equal(new object[] { "0", "3.5", null }, new[] { 1, 4, 5 }.Select(c => sheet.Cells[2, c].Value));
                    Assert.Equal(new object[] { "2", null, "1.25" }, new[] { 1, 4, 5 }.Select(c => sheet.Cells[3, c].Value));
                }
            }
            finally
            {
                Manager.Application_local_folder_path = local_folder;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Exported_table_colours_the_data_cells_it_is_given_and_keeps_their_row()
        {
            ProgramSettings.RunInProgram(ExportTable);
        }

        static void ExportTable()
        {
            BootStrapTests.StartProgram();
            var table = new DataTable();
            table.Columns.Add("Serial");
            table.Columns.Add("Result");
            table.Rows.Add("SN1", "Fail");
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // Cells are addressed by data row and column: (0,1), the Result, is coloured red
                // and (0,0), the Serial, orange; both sit on sheet row 2, below the header.
                Assert.True(Manager.Export_to_excel(table, "Results", folder, "export", new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(0, 1) }, new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(0, 0) }));

                using (var package = new ExcelPackage(new FileInfo(folder + @"\export.xlsx")))
                {
                    var sheet = package.Workbook.Worksheets["Results"];
                    Assert.Equal("Fail", sheet.Cells[2, 2].Value);
                    // The ARGB value is formatted as eight hex digits to match the cell's stored
                    // Rgb string.
                    Assert.Equal(Color.Red.ToArgb().ToString("X8"), sheet.Cells[2, 2].Style.Fill.BackgroundColor.Rgb);
                    Assert.Equal(Color.Orange.ToArgb().ToString("X8"), sheet.Cells[2, 1].Style.Fill.BackgroundColor.Rgb);
                }

                // A colon inside the sheet name is dropped, and the table is still written.
                Assert.True(Manager.Export_to_excel(table, "Run 1: Results", folder, "run"));
                using (var package = new ExcelPackage(new FileInfo(folder + @"\run.xlsx")))
                    Assert.Equal("Fail", package.Workbook.Worksheets["Run 1 Results"].Cells[2, 2].Value);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Rows_go_below_the_last_used_row_and_a_kept_file_is_saved_under_the_next_free_number()
        {
            ProgramSettings.RunInProgram(RowsAndNumberedSaves);
        }

        static void RowsAndNumberedSaves()
        {
            BootStrapTests.StartProgram();
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var excel = new ExcelAPI();
            try
            {
                excel.Create_excel_application("Parts", false);
                // The first row holds one value, so the used range is a single cell.
                Assert.True(excel.Add_row(1, new List<string> { "Serial" }));
                // The second row lands below the last used row, at sheet row 2.
                Assert.True(excel.Add_row(1, new List<string> { "SN1" }));
                // Saving three times under "parts 1" keeps the earlier files, and the third save
                // is found as parts 3.
                for (int i = 0; i < 3; i++)
                    Assert.True(excel.Save_excel(folder, "parts 1", false));

                using (var package = new ExcelPackage(new FileInfo(folder + @"\parts 3.xlsx")))
                    Assert.Equal("SN1", package.Workbook.Worksheets["Parts"].Cells[2, 1].Value);
            }
            finally
            {
                // Released in finally, so the workbook is let go even when an assert fails.
                excel.Release_excel();
                Directory.Delete(folder, true);
            }
        }
    }
}
