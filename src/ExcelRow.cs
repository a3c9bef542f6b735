/*
 * Holds the cells of one sheet row in column order.
 */
using System.Collections.Generic;

namespace ExcelTools
{
    public class ExcelRow
    {
        private List<ExcelCell> mCells = new List<ExcelCell>();
        public List<ExcelCell> Cells
        {
            get { return mCells; }
        }
    }
}
