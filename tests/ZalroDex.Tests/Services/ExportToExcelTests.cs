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
            Assert.Equal(2, sheet.LastRowNum);
            Assert.Equal("菜品", sheet.GetRow(0).GetCell(0).StringCellValue);
            Assert.Equal("数量", sheet.GetRow(0).GetCell(1).StringCellValue);
            Assert.Equal("鱼香肉丝", sheet.GetRow(1).GetCell(0).StringCellValue);
            Assert.Equal(CellType.String, sheet.GetRow(2).GetCell(1).CellType);
            Assert.Equal("3.5", sheet.GetRow(2).GetCell(1).StringCellValue);
        }

        [Fact]
        public void XlsIsReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalrodex-export-" + Guid.NewGuid().ToString("N") + ".xls");
            try
            {
                ExportToExcel.TableToExcelForXLS(Sales(), file);
                using (FileStream fs = File.OpenRead(file))
                {
                    AssertSheet(new HSSFWorkbook(fs).GetSheetAt(0));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void XlsxIsReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalrodex-export-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                ExportToExcel.TableToExcelForXLSX(Sales(), file);
                using (FileStream fs = File.OpenRead(file))
                {
                    AssertSheet(new XSSFWorkbook(fs).GetSheetAt(0));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
