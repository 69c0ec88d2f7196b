/*
 * Exports a two-row sales table to .xls and .xlsx temp files through ExportToExcel, then reopens
 * each with the NPOI reader for its format (HSSF or XSSF) and runs the same sheet checks on both.
 * The files are deleted afterwards.
 */
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// A small table exported as .xls and .xlsx and read back: header row first, every value as text.
    /// </summary>
    public class ExportToExcelTests
    {
        private static DataTable Sales()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("菜品");
            dt.Columns.Add("数量", typeof(decimal));
            dt.Rows.Add("鱼香肉丝", 2m);
            dt.Rows.Add("米饭", 3.5m);
            return dt;
        }

        private static void AssertSheet(ISheet sheet)
        {
            Assert.Equal("Sheet1", sheet.SheetName);
            // LastRowNum is zero-based, so 2 means the header row plus the two data rows.
            Assert.Equal(2, sheet.LastRowNum);
            Assert.Equal("菜品", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("数量", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("鱼香肉丝", sheet.GetRow(1).GetCell(0).StringCellValue);
            // The decimal 3.5m must come back as a string cell reading "3.5", not as a numeric
            // cell.
            Assert.Equal(CellType.String, sheet.GetRow(2).GetCell(1).CellType);
            Assert.Equal("3.5", sheet.GetRow(2).GetCell(1).StringCellValue);
        }

        [Fact]
        public void XlsAndXlsxAreReadBack()
        {
            // A GUID name keeps runs from colliding; each format appends its own extension to this
            // base name.
            string file = Path.Combine(Path.GetTempPath(), "zalrodex-export-" + Guid.NewGuid().ToString("N"));
            try
            {
                ExportToExcel.TableToExcelForXLS(Sales(), file + ".xls");
                ExportToExcel.TableToExcelForXLSX(Sales(), file + ".xlsx");
                using (FileStream fs = File.OpenRead(file + ".xls"))
                {
                    AssertSheet(new HSSFWorkbook(fs).GetSheetAt(0));
                }
                using (FileStream fs = File.OpenRead(file + ".xlsx"))
                {
                    AssertSheet(new XSSFWorkbook(fs).GetSheetAt(0));
                }
            }
            finally
            {
                // Runs even when an assertion fails, and File.Delete does not throw for a file
                // that was never written.
                File.Delete(file + ".xls");
                File.Delete(file + ".xlsx");
            }
        }
    }
}
