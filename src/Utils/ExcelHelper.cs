/*
 * Moves tabular data between .xls workbooks and DataTable objects. LoadExcel reads the sheet named
 * by GetExcelSheetName through the ODBC Excel driver into a DataTable. SaveToExcel goes the other
 * way through Excel automation: createApp, then assignValue (the header via createHead, then the
 * data via fillSheet), then saveFile. All of these steps work on the shared COM fields below,
 * which SaveToExcel releases afterwards. Because those fields are instance state, one export must
 * finish before the next begins on the same instance.
 */
using Lierda.WPFHelper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using Aliyun.OSS;
using System.Data.Odbc;
using System.Windows.Input;
using System.Windows;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ZalroDex.Utils
{
    public partial class ExcelHelper
    {
        public DataTable LoadExcel(string pPath)
        {
            OdbcConnection connection;
            string connectionString = "";
            // The ODBC Excel driver opens the workbook given by dbq; no other connection options
            // are set.
            connectionString = connectionString + "Driver={Microsoft Excel Driver (*.xls)};dbq=" + pPath;
            connection = new OdbcConnection();
            connection.ConnectionString = connectionString;

            OdbcCommand command = new OdbcCommand();
            command.Connection = connection;

            string sheetName = GetExcelSheetName(pPath);
            // The driver exposes a worksheet as a table named after the sheet plus a trailing $,
            // in brackets; a period in the name is written as #, so sheet "a.b" is queried as
            // [a#b$].
            string cmdText = "select * from " + "[" + sheetName.Replace('.', '#') + "$]";
            command.CommandText = cmdText;
            OdbcDataAdapter adapter = new OdbcDataAdapter(command);
            DataSet ds = new DataSet();
            try
            {
                // Fill opens the connection itself and closes it again when it was closed
                // beforehand; the result is the DataSet's first table.
                adapter.Fill(ds);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                ds = null;
                // Any error while opening or reading is rethrown as a new Exception with only a
                // fixed message, without the original as inner exception.
                throw new Exception("加载文件出错");
            }
            finally
            {
                command.Dispose();
                command = null;
                adapter.Dispose();
                adapter = null;
                // The connection is closed only when it is still open.
                if (ConnectionState.Open == connection.State)
                {
                    connection.Close();
                }
                connection = null;
            }
        }
        /// <summary>
        /// COM references shared by the export steps and released in SaveToExcel's finally block;
        /// SetTitleFont reads excel_range and stores its Font in excelfont.
        /// </summary>
        private Excel.Application excel_app = null;
        private Excel.Workbooks excel_workbooks = null;
        private Excel._Workbook excel_workBook = null;
        private Excel.Sheets excel_worksheets = null;
        private Excel._Worksheet excel_worksheet = null;
        private Excel.Range excel_range = null;
        private Excel.Font excelfont = null;
        /// <summary>
        /// Passed for optional COM arguments that SaveAs should leave at their defaults.
        /// </summary>
        object missing = Missing.Value;
        /// <summary>
        /// Decrements the COM reference count of the runtime-callable wrapper; a null argument is
        /// ignored, and a failure is rethrown with the object's ToString text.
        /// </summary>
        private void ReleaseObject(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            try
            {
                Marshal.ReleaseComObject(obj);
            }
            catch
            {
                throw new Exception("Exception Occured while releasing object " + obj.ToString());
            }
            finally
            {
                obj = null;
            }
        }
        public void SaveToExcel(string excelName, DataTable dataTable)
        {
            try
            {
                // A null or empty table returns without starting Excel or writing any file.
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    Mouse.SetCursor(Cursors.Wait);
                    createApp();
                    assignValue(dataTable);
                    saveFile(excelName);
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            catch (Exception e)
            {
                // On failure the workbook is closed without saving and Excel is quit; errors from
                // that cleanup are swallowed so the message box still shows, and the original
                // exception is not rethrown.
                try
                {
                    if (excel_workBook != null) excel_workBook.Close(false);
                    if (excel_app != null) excel_app.Quit();
                }
                catch { }
                MessageBox.Show("导出Excel出错");
            }
            finally
            {
                // References are released from the innermost object outward (font, range, sheets,
                // workbook, application), so Excel can shut down once none remain.
                ReleaseObject(excelfont);
                excelfont = null;
                ReleaseObject(excel_range);
                excel_range = null;
                ReleaseObject(excel_worksheet);
                ReleaseObject(excel_worksheets);
                ReleaseObject(excel_workBook);
                ReleaseObject(excel_workbooks);
                ReleaseObject(excel_app);
            }
        }
        private void saveFile(string path)
        {
            excel_app.Visible = false;
            // xlExcel8 writes the Excel 97–2003 .xls format, the same format LoadExcel reads
            // through the .xls driver.
            excel_workBook.SaveAs(path, Excel.XlFileFormat.xlExcel8, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, missing,
                    missing, missing, missing, missing);
            excel_app.Quit();
        }
        private void assignValue(DataTable dt)
        {
            object[] header = createHead(dt);
            fillSheet(header, dt);
        }
        //输入数据data到sheet表
        private void fillSheet(object[] header, DataTable dt)
        {

            // One array row per DataRow and one column per header entry, so the whole block goes
            // out in a single WriteToCell call; for example, 3 rows and 4 columns give a 3×4
            // array.
            object[,] datas = new object[dt.Rows.Count, header.Length]; //创建数据二维数组，行数，列数

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                for (int j = 0; j < header.Length; j++)
                {
                    object obj = dt.Rows[i][j];

                    // Each value is stored as its ToString text, so a DBNull value also becomes an
                    // empty string.
                    datas[i, j] = (obj == null ? "" : obj.ToString());
                }

            }
            // Data starts at A2, below the header in row 1; the border from A1 spans the header
            // plus every data row, so 3 rows and 4 columns give a bordered block 4 rows by 4
            // columns.
            WriteToCell("A2", dt.Rows.Count, header.Length, datas);
            SetRowBorder("A1", dt.Rows.Count + 1, header.Length);
        }
        //头数据
        private object[] createHead(DataTable dt)
        {
            List<object> l = new List<object>();
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Column names are taken in column order, so header position j matches value j in
                // each row.
                l.Add(dt.Columns[i].ColumnName);
            }
            object[] res = l.ToArray();
            WriteToCell("A1", 1, res.Length, res);
            // SetTitleFont bolds the range held in excel_range, so it runs right after the header
            // is written.
            SetTitleFont();
            return res;
        }

        private void SetTitleFont()
        {
            excelfont = excel_range.Font;
            excelfont.Bold = true;
        }
    }
}
