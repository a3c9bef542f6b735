using System;
using System.Collections.Generic;
using ExcelTools;

namespace Example
{
    /// <summary>
    /// Prints each sheet of the workbook named by the one argument: its name, its columns with
    /// their types, then its rows, values separated by tabs.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            ExcelReader reader = new ExcelReader(args[0]);
            foreach (ExcelSheet sheet in reader.Sheets)
            {
                Console.WriteLine(sheet.Name);
                List<string> columns = new List<string>();
                foreach (ExcelColumn column in sheet.Columns)
                {
                    columns.Add(column.Name + " (" + column.DataType.Name + ")");
                }
                Console.WriteLine(string.Join("\t", columns));
                foreach (ExcelRow row in sheet.Rows)
                {
                    List<string> values = new List<string>();
                    foreach (ExcelCell cell in row.Cells)
                    {
                        values.Add(Convert.ToString(cell.Value));
                    }
                    Console.WriteLine(string.Join("\t", values));
                }
            }
        }
    }
}
