/*
 * NUnit tests that load sample workbooks from the Tests folder through ExcelReader. They check
 * sheet counts, order and names, row and column counts, header-derived column names and types, and
 * cell values. Each test builds its own reader, so it opens and reads the whole file again.
 */
using System;
using System.Linq;
using NUnit.Framework;

namespace ExcelTools.Tests
{
    [TestFixture]
    public class ExcelReaderTests
    {
        [Test]
        public void OpenTest1()
        {
            string filename = @"Tests\Test1.xls";
            ExcelReader reader = new ExcelReader(filename);
            // Row counts exclude the header row, because HDR=Yes turns it into column names.
            Assert.AreEqual(3, reader.Sheets.Count);
            Assert.AreEqual(5, reader.Sheets[0].Rows.Count);
            Assert.AreEqual("Sheet1", reader.Sheets[0].Name);
            Assert.AreEqual(6, reader.Sheets[1].Rows.Count);
            Assert.AreEqual("Sheet2", reader.Sheets[1].Name);
            Assert.AreEqual(7, reader.Sheets[2].Rows.Count);
            Assert.AreEqual("Sheet3", reader.Sheets[2].Name);
        }

        [Test]
        public void OpenTest2()
        {
            string filename = @"Tests\Test1.xls";
            ExcelReader reader = new ExcelReader(filename);
            Assert.AreEqual(5, reader.Sheets[0].Rows.Count);
            Assert.AreEqual(5, reader.Sheets[0].Columns.Count);
            for (int col = 0; col < reader.Sheets[0].Columns.Count; col++)
            {
                // The header row of Sheet1 holds Col1 to Col5, for example Col3 at index 2.
                Assert.AreEqual("Col" + (col + 1), reader.Sheets[0].Columns[col].Name);
                Assert.AreEqual(typeof(string), reader.Sheets[0].Columns[col].DataType);
            }
            for (int row = 0; row < reader.Sheets[0].Rows.Count; row++)
            {
                for (int col = 0; col < reader.Sheets[0].Rows[row].Cells.Count; col++)
                    Assert.AreEqual(((char)('A' + col)).ToString() + (row + 1).ToString(), reader.Sheets[0].Rows[row].Cells[col].Value);
            }
        }

        [Test]
        public void OpenTest3()
        {
            string filename = @"Tests\Test2.xls";
            ExcelReader reader = new ExcelReader(filename);
            Assert.AreEqual(5, reader.Sheets[0].Rows.Count);
            Assert.AreEqual(2, reader.Sheets[0].Columns.Count);
            for (int row = 0; row < reader.Sheets[0].Rows.Count; row++)
            {
                // The first column holds 1 to 5; NUnit compares numbers across numeric types, so
                // the int expectation can match the numeric value the provider returns.
                Assert.AreEqual(row + 1, reader.Sheets[0].Rows[row].Cells[0].Value);
            }
        }

        [Test]
        public void OpenTest4()
        {
            string filename = @"Tests\Test3.xls";
            ExcelReader reader = new ExcelReader(filename);
            // This name contains spaces, so it passes only because the quote stripping in
            // GetSheetNames removes the surrounding quotes.
            Assert.AreEqual("Test Sheet 1", reader.Sheets[0].Name);
            Assert.AreEqual(5, reader.Sheets[0].Rows.Count);
        }

        [Test]
        public void OpenHeaderOnlySheet()
        {
            string filename = @"Tests\Test3.xls";
            ExcelReader reader = new ExcelReader(filename);
            // A sheet with only its header row has no data rows, so no columns either.
            Assert.AreEqual(0, reader.Sheets[1].Rows.Count);
            Assert.AreEqual(0, reader.Sheets[1].Columns.Count);
        }

        [Test]
        public void OpenWorkbookWithDefinedNames()
        {
            string filename = @"Tests\Test4.xlsx";
            ExcelReader reader = new ExcelReader(filename);
            // The defined name MyRange and the autofilter range of Sheet1 are no worksheets.
            Assert.AreEqual(1, reader.Sheets.Count);
            Assert.AreEqual("Sheet1", reader.Sheets[0].Name);
            Assert.AreEqual(3, reader.Sheets[0].Rows.Count);
        }
    }
}
