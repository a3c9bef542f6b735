/*
 * Describes one sheet column by its header name and the type the reader reported for it, both
 * fixed at construction.
 */
using System;

namespace ExcelTools
{
    public class ExcelColumn
    {
        private Type mDataType;
        private string mName;

        public Type DataType
        {
            get { return mDataType; }
        }

        public string Name
        {
            get { return mName; }
        }

        public ExcelColumn(string name, Type dataType)
        {
            mName = name;
            mDataType = dataType;
        }
    }
}
