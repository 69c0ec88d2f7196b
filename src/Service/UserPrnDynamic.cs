/*
 * Reads a user print template's items from the local SQLite table and builds ESC/POS font-size
 * commands for USB printers.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dapper;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// 用户自定义打印模板（_prn_user_rep_item_set）
    /// </summary>
    public class UserPrnDynamic
    {
        /// <summary>
        /// 取模板某一区域的打印项，按 prn_item_sortno 排序
        /// </summary>
        /// <param name="sRepName">模板名称</param>
        /// <param name="iDataSource">单据类型（EnumDataSource），由模板名称确定</param>
        /// <param name="iRepPartType">区域（EnumRepPartType：1 表头，2 表体，3 表尾）</param>
        public List<PrnItemSet> GetRepDBItemSetList(string sRepName, int iDataSource, int iRepPartType)
        {
            List<PrnItemSet> retList = new List<PrnItemSet>();
            try
            {
                // Rows are limited to the current store (GlobalData.SID); the area type is
                // compared as text, so the enum's number is sent as a string.
                string strSQL = "SELECT * FROM _prn_user_rep_item_set where prn_rep_name = @RepName AND prn_report_area_type = @AreaType AND org_id = @OrgID ORDER BY prn_item_sortno";
                SQLiteConnection conn = DbUtils.getConnection();
                retList = conn.Query<PrnItemSet>(strSQL, new { RepName = sRepName, AreaType = iRepPartType.ToString(), OrgID = GlobalData.SID }).ToList();
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("获取打印模板数据异常" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            // On a failed query the empty list created above is returned.
            return retList;
        }
    }

    /// <summary>
    /// USB 打印机字号指令
    /// </summary>
    public class USBControl
    {
        /// <summary>
        /// 中文字号 FS ! n（0 正常，2 倍宽倍高）
        /// </summary>
        public static string SetFontSizeBig(int iSize)
        {
            // 0x0C sets FS ! bits 2 and 3, double width and double height; any nonzero size, not
            // only 2, selects it.
            return "\x1c\x21" + (char)(iSize == 0 ? 0x00 : 0x0C);
        }

        /// <summary>
        /// 英文字号 ESC ! n（0 正常，2 倍宽倍高）
        /// </summary>
        public static string SetFontSizeBigByEN(int iSize)
        {
            // 0x30 sets ESC ! bits 4 and 5, double height and double width.
            return "\x1b\x21" + (char)(iSize == 0 ? 0x00 : 0x30);
        }
    }
}
