/*
 * Supplies the choice lists and stored print-template settings that the printing screens bind to,
 * and declares the native Windows and cash-drawer functions used for printing. Most list methods
 * return a fresh ObservableCollection: fixed option strings, installed printer names, label
 * template files on disk, or template names read from the local SQLite database. The database
 * methods scope every query to the current org through GlobalData.SID. Each one pairs
 * DbUtils.getConnection with DbUtils.Close in a finally block, so the shared connection is
 * released whether the query succeeds or fails. One method instead reads the full item-setting
 * list from the server over HTTP.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace ZalroDex.Service
{
    public partial class PrnRepService
    {
        /// <summary>
        /// Static, so a single port object is shared process-wide by every caller of this partial
        /// class.
        /// </summary>
        private static SerialPort receiptSerialPort;
        /// <summary>
        /// Starts at 0. Its int type matches the handle type that the kernel32 imports below take
        /// and return.
        /// </summary>
        private static int m_fid = 0;
        /// <summary>
        /// Declared with int in place of a native handle type. The returned handle is what
        /// WriteFile, ReadFile and CloseHandle expect as their first argument.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        /// <summary>
        /// The OVERLAPPED structure is passed by reference and uses the layout defined in
        /// LptControl.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool WriteFile(int hFile, Byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, ref LptControl.OVERLAPPED lpOverlapped);

        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(int hObject);

        /// <summary>
        /// Public so other classes can open the cash drawer directly. The StdCall convention must
        /// match the native export, or the stack is left unbalanced after the call.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ISmartEvoOpenDrawer();

        /// <summary>
        /// Maps a DOS device name to a target path, using the same int-handle style as the other
        /// kernel32 imports.
        /// </summary>
        [DllImport("kernel32.dll ", EntryPoint = "DefineDosDevice")]
        static extern bool DefineDosDevice(int flags, string lpDeviceName, string lpTargetPath);

        [DllImport("kernel32.dll ", EntryPoint = "ReadFile")]
        static extern bool ReadFile(int hFile, Byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, int lpOverlapped);

        /// <summary>
        /// Takes the printer name exactly as it appears in the installed-printer list.
        /// </summary>
        [DllImport("winspool.drv")]
        private static extern bool SetDefaultPrinter(string name);

        /// <summary>
        /// Builds a new three-item list on every call, so a caller that changes its copy does not
        /// affect other bindings.
        /// </summary>
        public static ObservableCollection<String> GetLabelPrintMode()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("激光模式");
            lst.Add("低速模式");
            lst.Add("常规模式");
            return lst;
        }

        /// <summary>
        /// The prompt entry is always at index 0, so a real printer is never at index 0. If
        /// enumerating installed printers throws, the exception is swallowed and the list holds
        /// only the prompt.
        /// </summary>
        public static ObservableCollection<String> GetLabelPrnName()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("请选择打印机");
            try
            {
                foreach (string sInstalledPrinter in PrinterSettings.InstalledPrinters)
                {
                    lst.Add(sInstalledPrinter);
                }
            }
            catch (Exception ex)
            {
            }

            return lst;
        }

        public static ObservableCollection<String> GetLabelRepName()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            // Resolved from the application base directory, not the working directory, so the path
            // is the same however the program is launched.
            string filepath = AppDomain.CurrentDomain.BaseDirectory + @"ReportFiles\Label";
            DirectoryInfo folder = new DirectoryInfo(filepath);
            lst.Add("请选择要打印的模板");
            // There is no try block here, so a missing folder makes GetFiles throw to the caller.
            // For a folder holding a.fr3 and b.fr3, the result is the prompt, a.fr3, b.fr3, then
            // the three fixed names below.
            foreach (FileInfo file in folder.GetFiles("*.fr3"))
            {
                lst.Add(file.Name);
            }
            lst.Add("超市条码标签-30");
            lst.Add("超市条码标签-20");
            lst.Add("超市条码标签-10");
            return lst;
        }

        /// <summary>
        /// The widths are returned as strings so they bind directly to a text selector.
        /// </summary>
        public static ObservableCollection<String> GetPrnPageWidth()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("40");
            lst.Add("58");
            lst.Add("77");
            return lst;
        }

        /// <summary>
        /// Returns the prompt followed by the names of templates with rep_type '7' for the current
        /// org. Rows whose name is exactly "--" are dropped.
        /// </summary>
        public static ObservableCollection<String> GetCDDRepName()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("请选择打印模板");
            try
            {
                String strSQL = "SELECT rep_english_name FROM _prn_user_rep_library where rep_type = '7' AND org_id= " + GlobalData.SID;
                SQLiteConnection conn = DbUtils.getConnection();
                IEnumerable<String> drDatas = conn.Query<String>(strSQL);
                foreach (String drData in drDatas)
                {
                    if (drData != "--")
                    {
                        lst.Add(drData);
                    }

                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the list still holds at least the prompt, so
                // callers never receive null.
                Outmsg.NotesToFile("获取吃到点打印模板异常: " + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return lst;
        }

        /// <summary>
        /// Same pattern as the method above, but for rep_type '6'.
        /// </summary>
        public static ObservableCollection<String> GetKTDRepName()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("请选择打印模板");
            try
            {
                String strSQL = "SELECT rep_english_name FROM _prn_user_rep_library where rep_type = '6' AND org_id= " + GlobalData.SID;
                SQLiteConnection conn = DbUtils.getConnection();
                IEnumerable<String> drDatas = conn.Query<String>(strSQL);
                foreach (String drData in drDatas)
                {
                    if (drData != "--")
                    {
                        lst.Add(drData);
                    }

                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取抬头打印模板异常: " + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return lst;
        }

        /// <summary>
        /// Same pattern for rep_type '5'.
        /// </summary>
        public static ObservableCollection<String> GetJZDRepName()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("请选择打印模板");
            try
            {
                String strSQL = "SELECT rep_english_name FROM _prn_user_rep_library where rep_type = '5' AND org_id= " + GlobalData.SID;
                SQLiteConnection conn = DbUtils.getConnection();
                IEnumerable<String> drDatas = conn.Query<String>(strSQL);
                foreach (String drData in drDatas)
                {
                    if (drData != "--")
                    {
                        lst.Add(drData);
                    }

                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取绝对值打印模板异常: " + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return lst;
        }

        /// <summary>
        /// Same pattern for rep_type '4'. Together these four methods cover the type values 4 to 7
        /// that GetPrnUserRepType can return.
        /// </summary>
        public static ObservableCollection<String> GetBQDRepName()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("请选择打印模板");
            try
            {
                String strSQL = "SELECT rep_english_name FROM _prn_user_rep_library where rep_type = '4' AND org_id= " + GlobalData.SID;
                SQLiteConnection conn = DbUtils.getConnection();
                IEnumerable<String> drDatas = conn.Query<String>(strSQL);
                foreach (String drData in drDatas)
                {
                    if (drData != "--")
                    {
                        lst.Add(drData);
                    }

                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取标签打印模板异常: " + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return lst;
        }



        /// <summary>
        /// Fixed alignment choices, in the order shown.
        /// </summary>
        public static ObservableCollection<String> GetItemAlignment()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("左对齐");
            lst.Add("居中");
            lst.Add("右对齐");
            return lst;
        }

        /// <summary>
        /// Fixed choices for handling text wider than its field: truncate, wrap, or widen.
        /// </summary>
        public static ObservableCollection<String> GetItemOverWidth()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("截断");
            lst.Add("换行");
            lst.Add("扩展宽度");
            return lst;
        }

        /// <summary>
        /// Fixed choices for the output port type, in the order shown.
        /// </summary>
        public static ObservableCollection<String> GetItemRepPortType()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("虚拟打印");
            lst.Add("标签打印");
            return lst;
        }

        /// <summary>
        /// Fixed multiplier choices from 1 to 4, held as strings.
        /// </summary>
        public static ObservableCollection<String> GetItemRepBeiShu()
        {
            ObservableCollection<String> lst = new ObservableCollection<string>();
            lst.Add("1");
            lst.Add("2");
            lst.Add("3");
            lst.Add("4");
            return lst;
        }

        /// <summary>
        /// Loads every item-setting row for one report name in the current org. Dapper maps columns
        /// to PrnItemSet properties by name.
        /// </summary>
        public static List<PrnItemSet> UpLoadPrnRepItemSetList(String sRepName)
        {
            List<PrnItemSet> retList = new List<PrnItemSet>();

            try
            {
                // The report name is bound as the @RepName parameter, while the org id is appended
                // into the SQL text.
                String strSQL = "SELECT * FROM _prn_user_rep_item_set where prn_rep_name = @RepName AND org_id= " + GlobalData.SID;

                SQLiteConnection conn = DbUtils.getConnection();
                // Dapper buffers the rows by default, so a query error is thrown here, before
                // anything is added. The caller then gets an empty list.
                IEnumerable<PrnItemSet> drDatas = conn.Query<PrnItemSet>(strSQL, new { RepName = sRepName });
                foreach (PrnItemSet drData in drDatas)
                {
                    retList.Add(drData);
                }
            }
            catch (Exception ex)
            { Outmsg.NotesToFile("获取打印设置数据列表异常" + ex.Message); }
            finally
            {
                DbUtils.Close();
            }
            return retList;
        }


        /// <summary>
        /// Fetches the complete template item-setting list from the server instead of the local
        /// database, so no DbUtils call is made here.
        /// </summary>
        public static List<PrnItemSet> GetPrnAllItemSetList()
        {
            List<PrnItemSet> retList = new List<PrnItemSet>();

            try
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                string uri = Constants.SERVER_URL + "prnrep/getalllist";
                // The parameter dictionary is empty, so the endpoint receives no filter values.
                var response = ClientSynRequest.CyHttpRequest(uri, parameter, 0);

                // The raw response is logged before it is parsed, which keeps the payload on
                // record even when parsing later fails.
                Outmsg.NotesToFile("请求数据返回值" + response);

                if (!string.IsNullOrWhiteSpace(response))
                {
                    // If the response is valid JSON but not an object, this cast throws. The catch
                    // below logs the error and returns an empty list.
                    Newtonsoft.Json.Linq.JObject jo = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(response);
                    if (ClientSynRequest.isSuccess(jo))
                    {

                        // An empty array "[]" passes this check, because its string form is not
                        // blank. The loop below then simply adds nothing.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            Newtonsoft.Json.Linq.JArray jaData = (Newtonsoft.Json.Linq.JArray)jo["data"];

                            foreach (var item in jaData)
                            {
                                // Each array element must be a JSON object; any other element type
                                // throws. In that case the list keeps the items added before it.
                                JObject parm = (JObject)item;
                                PrnItemSet prnSet = new PrnItemSet(parm);
                                retList.Add(prnSet);
                            }
                        }
                    }
                    else
                    {
                        // A failure reply is passed to RequestError together with the server's
                        // message, and the method returns an empty list.
                        ClientSynRequest.RequestError(uri, jo["message"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            { Outmsg.NotesToFile("云端模板设置数据列表异常" + ex.Message); }

            return retList;
        }



        /// <summary>
        /// Returns the highest sort number across all areas of a report. For stored values 3, 7 and
        /// 5 it returns 7. It returns 0 when the report has no rows, because MAX yields NULL, and 0
        /// when an error occurs.
        /// </summary>
        public static int GetPrnMaxSortNo(String sRepName)
        {
            int iMaxSortNo = 0;
            try
            {
                String strSql = "SELECT max(prn_item_sortno) FROM _prn_user_rep_item_set where prn_rep_name= @RepName AND org_id= " + GlobalData.SID;
                SQLiteConnection conn = DbUtils.getConnection();
                var maxSortNo = conn.ExecuteScalar(strSql, new { RepName = sRepName });
                if (maxSortNo != null)
                {
                    iMaxSortNo = int.Parse(maxSortNo.ToString());
                }
                else
                {
                    iMaxSortNo = 0;
                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取打印设置最大排序号异常" + ex.Message);
                iMaxSortNo = 0;
            }
            finally
            {
                DbUtils.Close();
            }
            return iMaxSortNo;
        }

        /// <summary>
        /// Same as GetPrnMaxSortNo, but limited to area type '1'. The inner try guarantees Close
        /// runs; the outer catch handles a failing int.Parse.
        /// </summary>
        public static int GetPrnMaxHeadAreaNo(String sRepName)
        {
            try
            {
                String strSql = "SELECT max(prn_item_sortno) FROM _prn_user_rep_item_set where prn_rep_name= @RepName AND prn_report_area_type='1' AND org_id= " + GlobalData.SID;
                object obj = null;
                try
                {
                    SQLiteConnection conn = DbUtils.getConnection();
                    obj = conn.ExecuteScalar(strSql, new { RepName = sRepName });
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    DbUtils.Close();
                }
                if (obj != null)
                {
                    return int.Parse(obj.ToString());
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取打印设置表头当前最大排序号异常" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Area type '2' variant of the same lookup, returning 0 when the area has no items.
        /// </summary>
        public static int GetPrnMaxMiddleAreaNo(String sRepName)
        {
            try
            {
                String strSql = "SELECT max(prn_item_sortno) FROM _prn_user_rep_item_set where prn_rep_name= @RepName AND prn_report_area_type='2' AND org_id= " + GlobalData.SID;
                object obj = null;
                try
                {
                    SQLiteConnection conn = DbUtils.getConnection();
                    obj = conn.ExecuteScalar(strSql, new { RepName = sRepName });
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    DbUtils.Close();
                }
                if (obj != null)
                {
                    return int.Parse(obj.ToString());
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取打印设置票体，票身当前最大排序号异常" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Area type '3' variant of the same lookup, returning 0 when the area has no items.
        /// </summary>
        public static int GetPrnMaxEndAreaNo(String sRepName)
        {
            try
            {
                String strSql = "SELECT max(prn_item_sortno) FROM _prn_user_rep_item_set where prn_rep_name= @RepName AND prn_report_area_type='3' AND org_id= " + GlobalData.SID;
                object obj = null;
                try
                {
                    SQLiteConnection conn = DbUtils.getConnection();
                    obj = conn.ExecuteScalar(strSql, new { RepName = sRepName });
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    DbUtils.Close();
                }
                if (obj != null)
                {
                    return int.Parse(obj.ToString());
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取打印设置票尾当前最大排序号异常" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads prn_mid_nums from the head library, not the item table. If several rows match,
        /// ExecuteScalar takes the first column of the first row.
        /// </summary>
        public static int GetPrnMiddleNums(String sRepName)
        {
            try
            {
                String strSql = "SELECT prn_mid_nums FROM _prn_user_rep_head_library where prn_rep_name= @RepName AND org_id= " + GlobalData.SID;
                object obj = null;
                try
                {
                    SQLiteConnection conn = DbUtils.getConnection();
                    obj = conn.ExecuteScalar(strSql, new { RepName = sRepName });
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    DbUtils.Close();
                }
                if (obj != null)
                {
                    // A stored value that is not an integer makes int.Parse throw. The outer catch
                    // logs it and returns 0.
                    return int.Parse(obj.ToString());
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取打印报表明细记录数异常" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Looks up the type of a template by its English name, considering only rows with
        /// rep_port_type '1'. A template stored with rep_type '6' returns 6.
        /// </summary>
        public static int GetPrnUserRepType(String sRepName)
        {
            try
            {
                String strSql = "SELECT rep_type FROM _prn_user_rep_library where rep_english_name = @RepName AND org_id= " + GlobalData.SID + " AND rep_port_type ='1'";
                object obj = null;
                try
                {
                    SQLiteConnection conn = DbUtils.getConnection();
                    obj = conn.ExecuteScalar(strSql, new { RepName = sRepName });
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    DbUtils.Close();
                }
                if (obj != null)
                {
                    return int.Parse(obj.ToString());
                }
                else
                {
                    // The fallback here is 1, not 0 as in the sort-number methods, so an unknown
                    // or missing template is treated as type 1.
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Outmsg.NotesToFile("获取模板类型异常" + ex.Message);
                return 1;
            }
        }


    }
}
