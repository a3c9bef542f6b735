// Stand-in for System.Data.OleDb with the Microsoft ACE provider, which run on Windows only.
namespace System.Data.OleDb
{
    /// <summary>
    /// Reads one sheet's data rows forward; an empty cell is DBNull.Value.
    /// </summary>
    public class OleDbDataReader : IDisposable
    {
        private DataTableReader mReader;

        internal OleDbDataReader(DataTable sheet)
        {
            mReader = sheet.CreateDataReader();
        }

        public int FieldCount
        {
            get { return mReader.FieldCount; }
        }

        public bool Read()
        {
            return mReader.Read();
        }

        public string GetName(int ordinal)
        {
            return mReader.GetName(ordinal);
        }

        public Type GetFieldType(int ordinal)
        {
            return mReader.GetFieldType(ordinal);
        }

        public object GetValue(int ordinal)
        {
            return mReader.GetValue(ordinal);
        }

        public void Dispose()
        {
            mReader.Dispose();
        }
    }
}
