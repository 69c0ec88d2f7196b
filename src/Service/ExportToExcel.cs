/*
 * Exports the visible contents of a WPF DataGrid to an Excel file. Export asks for a path, copies
 * the visible columns and each cell's text into a DataTable, and writes it with NPOI. It uses HSSF
 * for .xls and XSSF for .xlsx, chosen by the file extension. Both writers put column names in row
 * 0 and data from row 1 onward, with every value stored as text. The two static dialog helpers use
 * a Windows Forms dialog and only return a path; they do not call the writers.
 */
using ZalroDex.Controls;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Service
{
    public class ExportToExcel
    {
        /// <summary>
        /// Excel数据导出
        /// </summary>
        public void Export(DataGrid dataGrid)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "Excel Files （*.xls）|*.xls|Excel Files（*.xlsx）|*.xlsx"
            };
            // A cancelled dialog returns false, and nothing is exported.
            if (sfd.ShowDialog().Value)
            {
                try
                {
                    DataTable dt = DataGridConvertToDataTable(dataGrid);
                    // The comparison ignores case, so "report.XLSX" goes to the XLSX writer; any
                    // other extension, including .xls, gets the XLS format.
                    if (string.Equals(Path.GetExtension(sfd.FileName), ".xlsx", StringComparison.OrdinalIgnoreCase))
                        TableToExcelForXLSX(dt, sfd.FileName);
                    else
                        TableToExcelForXLS(dt, sfd.FileName);
                    // The message appears only after the file is written; errors from conversion
                    // or writing show the exception message instead.
                    CMessageBox.Show("导出完成请点击查看！");
                }
                catch (Exception ex)
                {
                    CMessageBox.Show("导出文件错误：" + ex.Message);
                }
            }
        }


        /// <summary>
        /// DataGrid转DataTable表格
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public DataTable DataGridConvertToDataTable(DataGrid dataGrid)
        {
            DataTable dt = new DataTable();
            // Only visible columns become DataTable columns, named by their header text, so
            // visible headers must be distinct for DataTable to accept them.
            for (int i = 0; i < dataGrid.Columns.Count; i++)
            {
                if (dataGrid.Columns[i].Visibility == Visibility.Visible)
                {
                    dt.Columns.Add(dataGrid.Columns[i].Header.ToString());
                }
            }
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                // j counts DataTable columns and k counts grid columns; j advances only on visible
                // columns. For grid columns A (visible), B (hidden), C (visible), C at k=2 is
                // written to j=1.
                int j = 0;
                DataRow dr = dt.NewRow();
                // Bring rows that are not realized yet into view so their cells exist.
                if (dataGrid.Items[i] != null && dataGrid.ItemContainerGenerator.ContainerFromIndex(i) == null)
                {
                    dataGrid.ScrollIntoView(dataGrid.Items[i]);
                    dataGrid.UpdateLayout();
                }
                for (int k = 0; k < dataGrid.Columns.Count; k++)
                {
                    if (dataGrid.Columns[k].Visibility == Visibility.Visible)
                    {
                        // Only cells whose content is a TextBlock are copied; other content, such
                        // as a CheckBox, and null items become "".
                        if (dataGrid.Items[i] != null && dataGrid.Columns[k].GetCellContent(dataGrid.Items[i]) is TextBlock)
                        {
                            dr[j] = (dataGrid.Columns[k].GetCellContent(dataGrid.Items[i]) as TextBlock).Text.ToString();
                        }
                        else
                            dr[j] = "";
                        
                        j++;
                    }
                }
                // A DataTable row is added for every item, including null items, which give an
                // all-empty row.
                dt.Rows.Add(dr);
            }
            return dt;
        }


        /// <summary>
        /// Table数据转Excel表格 XLS(2003) Excel2003版本仅支持6万5千行
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="file"></param>
        public static void TableToExcelForXLS(DataTable dt, string file)
        {
            var workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            IRow header = sheet.CreateRow(0);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                ICell headerCell = header.CreateCell(i);
                headerCell.SetCellValue(dt.Columns[i].ColumnName);
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Data rows are offset by one because row 0 holds the headers.
                IRow dataRow = sheet.CreateRow(i + 1);
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    ICell dataCell = dataRow.CreateCell(j);
                    // ToString turns every value into text, so numbers land in Excel as string
                    // cells.
                    dataCell.SetCellValue(dt.Rows[i][j].ToString());
                }
            }
            // The workbook is first serialized into memory, and the bytes are then written out;
            // FileMode.Create replaces any existing file at that path.
            var ms = new MemoryStream();
            workbook.Write(ms);
            byte[] bytes = ms.ToArray();
            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
            }
        }


        /// <summary>
        /// Table数据转Excel表格 XLSX(2007) 最多1048576行
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="file"></param>
        public static void TableToExcelForXLSX(DataTable dt, string file)
        {
            // Same layout as the XLS writer, but XSSFWorkbook writes the OOXML .xlsx format.
            var workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            IRow header = sheet.CreateRow(0);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                ICell headerCell = header.CreateCell(i);
                headerCell.SetCellValue(dt.Columns[i].ColumnName);
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IRow dataRow = sheet.CreateRow(i + 1);
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    ICell dataCell = dataRow.CreateCell(j);
                    dataCell.SetCellValue(dt.Rows[i][j].ToString());
                }
            }
            var ms = new MemoryStream();
            workbook.Write(ms);
            byte[] bytes = ms.ToArray();
            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
            }
        }


        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="sDefaultName">默认文件名</param>
        public static string SaveExcelFileDialogDefaultName(string sDefaultName)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog
            {
                DefaultExt = ".xls",
                Filter = "Excel files (*.xls)|*.xls|all files (*.*)|*.*",
                FilterIndex = 1,
                FileName = sDefaultName
            };
            // Any result other than OK, including Cancel, returns null.
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return sfd.FileName;
            }
            return null;
        }


        /// <summary>
        /// 打开导出文件对话框，返回选择的文件路径，取消时返回空字符串
        /// </summary>
        /// <param name="sDefaultFileName">默认文件名</param>
        /// <returns></returns>
        public static string OpenExportFileDialog(string sDefaultFileName)
        {
            string sFilePath = "";
            var isExportToFolder = SaveExcelFileDialogDefaultName(sDefaultFileName);
            // Null from the dialog is turned into "", so callers test for an empty string instead.
            if (isExportToFolder == null)
            {
                sFilePath = "";
            }
            else
            {
                sFilePath = isExportToFolder.ToString();
            }
            return sFilePath;
        }


    }
}
