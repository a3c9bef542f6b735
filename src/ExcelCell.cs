/*
 * Holds one value read from a sheet cell, fixed when the cell is constructed.
 */
namespace ExcelTools
{
    public class ExcelCell
    {
        private object mValue;

        public ExcelCell(object value)
        {
            mValue = value;
        }

        public object Value
        {
            get { return mValue; }
        }
    }
}
