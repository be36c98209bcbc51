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
                Manager.Application_local_folder_path = folder + Path.DirectorySeparatorChar;
                Manager.Create_new_local_testing_file();
                Manager.Save_local_testing_file(Command(20, "Drive", "Speed", 3.5), 0, "Motors", "Forward");
                Manager.Save_local_testing_file(Command(21, "Reverse", "Current", 1.25), 2, "Motors", "Back");

                using (var package = new ExcelPackage(new FileInfo(Directory.GetFiles(Path.Combine(folder, "Test Results"), "*.xlsx").Single())))
                {
                    var sheet = package.Workbook.Worksheets.First();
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
                Assert.True(Manager.Export_to_excel(table, "Results", folder, "export", new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(0, 1) }, new List<KeyValuePair<int, int>> { new KeyValuePair<int, int>(0, 0) }));

                using (var package = new ExcelPackage(new FileInfo(folder + @"\export.xlsx")))
                {
                    var sheet = package.Workbook.Worksheets["Results"];
                    Assert.Equal("Fail", sheet.Cells[2, 2].Value);
                    Assert.Equal(Color.Red.ToArgb().ToString("X8"), sheet.Cells[2, 2].Style.Fill.BackgroundColor.Rgb);
                    Assert.Equal(Color.Orange.ToArgb().ToString("X8"), sheet.Cells[2, 1].Style.Fill.BackgroundColor.Rgb);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
