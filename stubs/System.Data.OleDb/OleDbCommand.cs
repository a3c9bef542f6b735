// Stand-in for System.Data.OleDb with the Microsoft ACE provider, which run on Windows only.
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    /// <summary>
    /// Runs SELECT * FROM [name$] against a sheet that the connection has read.
    /// </summary>
    public class OleDbCommand : IDisposable
    {
        private string mCommandText;
        private OleDbConnection mConnection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            mCommandText = commandText;
            mConnection = connection;
        }

        public OleDbDataReader ExecuteReader()
        {
            string sheetName = Regex.Match(mCommandText, @"\[(.*)\$\]").Groups[1].Value;
            return new OleDbDataReader(mConnection.GetSheet(sheetName));
        }

        /// <summary>
        /// Holds nothing to release; the sheet belongs to the connection.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
