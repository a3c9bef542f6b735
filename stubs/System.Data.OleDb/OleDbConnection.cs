// Stand-in for System.Data.OleDb with the Microsoft ACE provider, which run on Windows only.
// It reads the workbook through ExcelDataReader and answers as the provider does for
// "Excel 12.0 Xml;HDR=Yes;IMEX=1".
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ExcelDataReader;

namespace System.Data.OleDb
{
    /// <summary>
    /// Opens the workbook named by the connection string's Data Source and holds its sheets.
    /// </summary>
    public class OleDbConnection : IDisposable
    {
        private string mConnectionString;
        private DataSet mSheets = new DataSet();
        private List<string> mDefinedNames = new List<string>();

        public OleDbConnection(string connectionString)
        {
            mConnectionString = connectionString;
        }

        /// <summary>
        /// Reads every sheet. Data Source is a Windows path, so a backslash separates folders.
        /// </summary>
        public void Open()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = mConnectionString;
            string path = ((string)builder["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
            using (FileStream stream = File.OpenRead(path))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = reader.GetValue(i);
                        }
                        rows.Add(values);
                    }
                    mSheets.Tables.Add(LoadTable(reader.Name, rows));
                }
                while (reader.NextResult());
            }
            ReadDefinedNames(path);
        }

        /// <summary>
        /// An .xlsx workbook's defined names, listed as the provider lists them, without a trailing
        /// $: MyRange, or Sheet1$_FilterDatabase for an autofilter range of Sheet1.
        /// </summary>
        private void ReadDefinedNames(string path)
        {
            if (!path.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                return;
            XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            using (ZipArchive archive = ZipFile.OpenRead(path))
            using (Stream workbook = archive.GetEntry("xl/workbook.xml").Open())
            {
                foreach (XElement definedName in XDocument.Load(workbook).Descendants(main + "definedName"))
                {
                    string name = ((string)definedName.Attribute("name")).Replace("_xlnm.", "");
                    string sheetIndex = (string)definedName.Attribute("localSheetId");
                    if (sheetIndex != null)
                        name = GetTableName(mSheets.Tables[int.Parse(sheetIndex)].TableName) + name;
                    mDefinedNames.Add(name);
                }
            }
        }

        /// <summary>
        /// HDR=Yes: the first row names the columns. IMEX=1: a column whose values are not all of
        /// one type is text.
        /// </summary>
        private static DataTable LoadTable(string name, List<object[]> rows)
        {
            DataTable table = new DataTable(name);
            int width = (rows.Count == 0) ? 0 : rows[0].Length;
            for (int col = 0; col < width; col++)
            {
                Type type = null;
                bool mixed = false;
                for (int row = 1; row < rows.Count; row++)
                {
                    object value = rows[row][col];
                    if (value == null)
                        continue;
                    mixed |= (type != null && type != value.GetType());
                    type = value.GetType();
                }
                string header = Convert.ToString(rows[0][col]);
                if (string.IsNullOrEmpty(header))
                    header = "F" + (col + 1);
                table.Columns.Add(header, (mixed || type == null) ? typeof(string) : type);
            }
            for (int row = 1; row < rows.Count; row++)
            {
                table.Rows.Add(rows[row]);
            }
            return table;
        }

        /// <summary>
        /// Sheet1$, or quoted as 'Test Sheet 1$'.
        /// </summary>
        private static string GetTableName(string sheetName)
        {
            string name = sheetName + "$";
            return Regex.IsMatch(sheetName, @"^\w+$") ? name : "'" + name + "'";
        }

        /// <summary>
        /// One TABLE_NAME row a sheet, in workbook order, then one a defined name.
        /// </summary>
        public DataTable GetSchema(string collectionName)
        {
            DataTable schema = new DataTable(collectionName);
            schema.Columns.Add("TABLE_NAME", typeof(string));
            foreach (DataTable sheet in mSheets.Tables)
            {
                schema.Rows.Add(GetTableName(sheet.TableName));
            }
            foreach (string name in mDefinedNames)
            {
                schema.Rows.Add(name);
            }
            return schema;
        }

        internal DataTable GetSheet(string name)
        {
            return mSheets.Tables[name];
        }

        public void Dispose()
        {
            mSheets.Dispose();
        }
    }
}
