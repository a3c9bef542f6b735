/*
 * Opens an Excel workbook through the ACE OLE DB provider and reads every worksheet into memory in
 * the constructor. The constructor opens one connection, gets the worksheet names from the
 * provider's Tables schema, then loads each name in schema order through LoadSheet before the
 * connection is disposed. After construction the reader does not touch the file again, and Sheets
 * only returns the loaded data.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;

namespace ExcelTools
{
    /// <summary>
    /// Allows for reading of Excel files.
    /// </summary>
    public class ExcelReader
    {
        /// <summary>
        /// HDR=Yes makes the provider use the first sheet row as column names instead of returning
        /// it as data; the filename fills the {0} slot.
        /// </summary>
        private const string mConnectionStringTemplate = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=Yes;IMEX=1\"";
        private const string mSheetNameColumn = "TABLE_NAME";
        private const string mSheetSchemaContainer = "Tables";
        /// <summary>
        /// The trailing $ addresses a whole worksheet, and the brackets let names containing
        /// spaces, such as Test Sheet 1, pass as one identifier.
        /// </summary>
        private const string mSelectTemplate = "SELECT * FROM [{0}$]";

        /// <summary>
        /// The constructor assigns this field again, which a readonly field allows, sizing the list
        /// to the number of worksheet names found.
        /// </summary>
        private readonly List<ExcelSheet> mSheets = new List<ExcelSheet>();
        public List<ExcelSheet> Sheets
        {
            get { return mSheets; }
        }

        private static OleDbConnection GetConnection(string filename)
        {
            string connectionString = string.Format(mConnectionStringTemplate, filename);
            return new OleDbConnection(connectionString);
        }

        private static string[] GetSheetNames(OleDbConnection connection)
        {
            // The schema table has one row per table-like object in the workbook, which includes
            // defined names as well as sheets.
            DataTable sheetSchema = connection.GetSchema(mSheetSchemaContainer);
            List<string> result = new List<string>();
            for (int i = 0; i < sheetSchema.Rows.Count; i++)
            {
                string name = (string)sheetSchema.Rows[i][mSheetNameColumn];
                // Names with spaces come back quoted, so both quote characters are cut off before
                // the $ check: 'Test Sheet 1$' becomes Test Sheet 1$ and then Test Sheet 1.
                if (name.EndsWith("'"))
                {
                    name = name.Remove(0, 1);
                    name = name.Remove(name.Length - 1);
                }
                // A defined name or an autofilter range is listed without the trailing $ and is no
                // worksheet, so it is left out.
                if (name.EndsWith("$"))
                {
                    result.Add(name.Remove(name.Length - 1));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Reads every data row of the named sheet in order, and takes the column names and types
        /// from the first row read, so a sheet with no data rows ends with an empty Columns list.
        /// </summary>
        private static ExcelSheet LoadSheet(OleDbConnection connection, string sheetName)
        {
            string query = string.Format(mSelectTemplate, sheetName);
            ExcelSheet sheet = new ExcelSheet(sheetName);

            using (OleDbCommand command = new OleDbCommand(query, connection))
            using (OleDbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // This is true only for the first row, because that row adds FieldCount
                    // columns.
                    bool populateColumns = (sheet.Columns.Count == 0);

                    ExcelRow row = new ExcelRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (populateColumns)
                            sheet.Columns.Add(new ExcelColumn(reader.GetName(i), reader.GetFieldType(i)));
                        // Empty cells come back from GetValue as DBNull.Value, not null.
                        row.Cells.Add(new ExcelCell(reader.GetValue(i)));
                    }
                    sheet.Rows.Add(row);
                }
            }
            return sheet;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelReader"/> class.
        /// </summary>
        /// <param name="filename">Filename of the excel spreadsheet to be loaded.</param>
        public ExcelReader(string filename)
        {
            // The connection must stay open for GetSheetNames and every LoadSheet call; the using
            // block closes it only after the last sheet is loaded.
            using (OleDbConnection connection = GetConnection(filename))
            {
                connection.Open();
                string[] sheetNames = GetSheetNames(connection);
                mSheets = new List<ExcelSheet>(sheetNames.Length);
                foreach (string name in sheetNames)
                {
                    mSheets.Add(LoadSheet(connection, name));
                }
            }
        }
    }
}
