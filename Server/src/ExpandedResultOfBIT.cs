/*
 * Writes the output parameters of one BIT command into a spreadsheet. Each distinct parameter name
 * gets a header in row 1, and all of its values go into a single new row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.General_Classes;
using Infra.Testing;
using Server;

namespace Server
{
    class ExpandedResultOfBIT
    {
        public int InsertRow(List<string> exel_columns, ExcelAPI local_excel, int LastRow, TestCommand command)
        {

            // The row is advanced once, so every parameter of this command shares the row; the
            // returned number feeds the next call.
            LastRow++;

            for (int i = 0; i < command.Bit_results.OutputParametersList.Count(); i++)

            {

                // The label in column 1 and the timestamp in column 3 are written again on each
                // iteration, into the same cells.
                local_excel.Add_value("Bilt-In test", 1, LastRow);

                local_excel.Add_value(DateTime.Now.ToString("yy/MM/dd HH:mm:ss"), 3, LastRow);

                {
                    string name = command.Bit_results.OutputParametersList[i].Name+" ";
                    // Names carry a trailing space. When the list has exactly one entry, the name
                    // is appended regardless; otherwise only unseen names are appended, with the
                    // header at column = new list count.
                    if (exel_columns.Count == 1 || !exel_columns.Contains(name))
                    {
                        exel_columns.Add(name);
                        local_excel.Add_value(name, exel_columns.Count, 1);
                    }

                    // Columns are 1-based, so list position 0 maps to column 1.
                    int index = exel_columns.IndexOf(name) + 1;
                    var valueToAdd = command.Bit_results.OutputParametersList[i].Value.ToString();
                    local_excel.Add_value(valueToAdd, index, LastRow);
                }
            }


            return LastRow;

        }
    }
}
