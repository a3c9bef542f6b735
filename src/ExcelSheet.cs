/*
 * Holds a named sheet's rows and column descriptions, which ExcelReader fills after construction
 * so that a cell's index matches its column's index.
 */
using System.Collections.Generic;

namespace ExcelTools
{
    public class ExcelSheet
    {
        private List<ExcelRow> mRows = new List<ExcelRow>();
        public List<ExcelRow> Rows
        {
            get { return mRows; }
        }

        private string mName = null;
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// The reader fills this from the first data row only, so it stays empty when the sheet has
        /// no data rows.
        /// </summary>
        private List<ExcelColumn> mColumns = new List<ExcelColumn>();
        public List<ExcelColumn> Columns
        {
            get { return mColumns; }
        }

        public ExcelSheet(string name)
        {
            mName = name;
        }
    }
}
