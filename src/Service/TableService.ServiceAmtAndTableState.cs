/*
 * Computes the service charge for a table's open bill and keeps the cloud hall sub-tables, bill
 * locks, remarks and cleaning flags in the SQL Server tableinfo and saleMaster tables.
 * GetTableServiceAmt picks a charge rule from the table's ServiceFlag. Its HourAddAmt rule goes
 * through GetBaseAndExceedServiceAmt, which writes a breakdown into the table's entry in the
 * shared SaleServiceAmtList. The hall methods act only when the show-table mode for Global.SID
 * equals ShowTableMode.Sqlite, and otherwise return null, zero or nothing. isLockTable reads the
 * machine number that lockTable writes and unLockTable clears, and every write here catches its
 * own exceptions.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// 桌台服务
    /// </summary>
    public partial class TableService
    {
        /// <summary>
        /// 是否需要修改编号
        /// </summary>
        /// <param name="Productid"></param>
        /// <returns></returns>
        public static bool IsEditNumFlag(long Productid)
        {
            // The result is true only when the stored flag reads exactly "False". No row, a
            // database null or any failed query all leave it false.
            bool EditNum = false;
            string sql = "select EditNumFlag from saleset" + Productid;
            object storedFlag = null;
            try
            {
                var conn = DbUtils.getConnection();
                storedFlag = conn.ExecuteScalar(sql);
            }
            catch { }
            finally
            {
                // Runs in finally, so the shared connection is closed even when the query throws.
                DbUtils.Close();
            }
            if (storedFlag != null)
            {
                //修改一次过后，就是False，反之就是True
                if (storedFlag.ToString().Equals("False"))
                {
                    EditNum = true;
                }
            }
            return EditNum;
        }
        /// <summary>
        /// Returns 0 when no rule applies, when the table row is missing or when a time rule has no
        /// open time. The rule comes from the database row for tableid, while the open time comes
        /// from currentTable.
        /// </summary>
        public static decimal GetTableServiceAmt(int tableid, saleMasterInfo masterInfo, tableInfo currentTable)
        {
            if (tableid == 0)
            {
                return 0;
            }
            // While the pay form is open for the table on the main sale master, the amount already
            // on the bill is returned as is. This keeps the time-based rules from changing the
            // figure during payment.
            if (BaseService.IsPayFormOpen && Global.main.SaleMaster.TableID == currentTable.ID)
            {
                return masterInfo.ServiceAmt ?? 0;
            }
            tableInfo table = DbService.QueryTableInfoByID(tableid);
            if (table != null)
            {
                switch ((TableServiceFlag)table.ServiceFlag)
                {
                    case TableServiceFlag.Amt:
                        {
                            //消费金额
                            decimal tableSaledAmt = (decimal)(masterInfo.Amt + masterInfo.AddAmt);
                            // ServiceAmt is a percentage here and is used only if above 0 and at
                            // most 100. For example, Amt + AddAmt of 250 at 10 gives 25.00. Any
                            // other value falls through to 0.
                            if (table.ServiceAmt > 0 && table.ServiceAmt <= 100)
                            {
                                return Math.Round(tableSaledAmt * table.ServiceAmt / 100, 2);
                            }
                        }
                        break;
                    // A flat charge per opening, with no regard to time or spend.
                    case TableServiceFlag.Table:
                        //开房服务费
                        return table.ServiceAmt;
                    case TableServiceFlag.Hour1:
                        if (currentTable.OpenTime != null && currentTable.OpenTime != DateTime.MinValue)
                        {
                            DateTime nowTime = DateTime.Now;
                            TimeSpan elapsed = nowTime - (DateTime)currentTable.OpenTime;
                            // The cast truncates to whole hours, and the next test adds one more
                            // hour only if the leftover minutes exceed overminute. For example, 2
                            // h 20 min with overminute 15 gives 3 hours, but with overminute 30 it
                            // gives 2.
                            int hour = (int)elapsed.TotalHours;
                            if ((elapsed.TotalHours - hour) * 60 > table.overminute)
                            {
                                hour += 1;
                            }
                            // Math.Round on a decimal with no digits rounds to a whole number,
                            // using round-half-to-even.
                            return Math.Round(table.ServiceAmt * hour);
                        }
                        break;
                    case TableServiceFlag.HourAddAmt:
                        if (currentTable.OpenTime != null && currentTable.OpenTime != DateTime.MinValue)
                        {
                            return GetBaseAndExceedServiceAmt(table, (DateTime)currentTable.OpenTime, masterInfo);
                        }
                        break;

                }
            }
            return 0;
        }

        /// <summary>
        /// The total is base amount + exceed blocks + add-period blocks + a flat night fee per day.
        /// Every part that applies is also stored on the table's saleServiceAmtInfo.
        /// </summary>
        public static decimal GetBaseAndExceedServiceAmt(tableInfo table, DateTime openTime, saleMasterInfo masterInfo)
        {
            // Reuses the table's cached entry, so repeated calls overwrite the same breakdown.
            saleServiceAmtInfo saleServiceAmt = SaleServiceAmtList.FirstOrDefault(m => m.tableid == table.ID);
            if (saleServiceAmt == null)
            {
                saleServiceAmt = new saleServiceAmtInfo();
                saleServiceAmt.spid = Global.SPID;
                saleServiceAmt.sid = Global.SID;
                saleServiceAmt.tableid = table.ID;
                var list = GetMasterInfoByTable(table.ID);
                // A new entry joins the shared list only when the table has bills. Otherwise it is
                // filled in and then dropped when the method returns.
                if (list != null && list.Count > 0)
                {
                    SaleServiceAmtList.Add(saleServiceAmt);
                }
            }
            int exceedminutes = 0;
            DateTime endTime = DateTime.Now;
            TimeSpan elapsed = endTime - openTime;
            // Rounded up, so 61.2 elapsed minutes count as 62.
            int minutes = (int)Math.Ceiling(elapsed.TotalMinutes);
            // An open time equal to now or in the future returns 0 before any breakdown field is
            // written.
            if (minutes <= 0)
            {
                return 0;
            }
            saleServiceAmt.starttime = openTime;
            saleServiceAmt.endtime = endTime;
            //跨天数
            DateTime openDate = Convert.ToDateTime(openTime.ToShortDateString());
            // Both dates have their time part removed, so days counts the calendar days crossed.
            // Open at 22:00 on one day and end at 02:00 two days later gives days = 2, and the
            // loops below run three times.
            DateTime endDate = Convert.ToDateTime(endTime.ToShortDateString());
            int days = endDate.Subtract(openDate).Days;

            decimal nightamt = 0;
            // The night rule applies when either night time is set and nightbaseamt is positive.
            if ((table.nightstarttime != DateTime.MinValue || table.nightendtime != DateTime.MinValue)
                && table.nightbaseamt > 0)
            {
                int nightexceedminutes = 0;
                for (int i = 0; i <= days; i++)
                {
                    DateTime overlapStart;
                    DateTime overlapEnd;
                    DateTime day = openTime.AddDays(i);
                    // Builds the night window on day i from the time of day only. The window never
                    // crosses midnight here: if the end is earlier than the start, overlapStart is
                    // later than overlapEnd and that day is skipped.
                    DateTime windowStart = new DateTime(day.Year, day.Month, day.Day,
                        table.nightstarttime.Hour, table.nightstarttime.Minute, table.nightstarttime.Second);
                    // Clips each day's window to the open time here and to the end time below.
                    // Example: window 00:00–06:00, open 22:30, end 01:30 the next day. Day 0 ends
                    // at 06:00, before 22:30, so it is skipped. Day 1 gives 00:00–01:30, which is
                    // 90 minutes.
                    if (openTime < windowStart)
                    {
                        overlapStart = windowStart;
                    }
                    else
                    {
                        overlapStart = openTime;
                    }
                    DateTime windowEnd = new DateTime(day.Year, day.Month, day.Day,
                        table.nightendtime.Hour, table.nightendtime.Minute, table.nightendtime.Second);
                    if (windowEnd < endTime)
                    {
                        overlapEnd = windowEnd;
                    }
                    else
                    {
                        overlapEnd = endTime;
                    }

                    // Any overlap, even zero minutes, adds one full nightbaseamt for that day. The
                    // minutes are truncated.
                    if (overlapStart <= overlapEnd)
                    {
                        TimeSpan overlap = overlapEnd - overlapStart;
                        nightexceedminutes += (int)overlap.TotalMinutes;
                        nightamt += table.nightbaseamt;
                    }
                }
                if (nightexceedminutes > 0)
                {
                    //需要从总时间里减掉在优惠时段内的分钟数
                    minutes -= nightexceedminutes;
                }
                // In the example above, 180 total minutes less 90 night minutes leaves 90 minutes
                // for the base and exceed rules.
                saleServiceAmt.nightminutes = nightexceedminutes;
                saleServiceAmt.nightamt = nightamt;
            }
            decimal baseamt = table.baseamt;
            // The base amount is always charged in full, even when fewer than basemin minutes were
            // used.
            if (minutes > table.basemin)
            {
                exceedminutes = minutes - table.basemin;
            }

            saleServiceAmt.baseminutes = table.basemin;
            saleServiceAmt.baseamt = baseamt;

            decimal exceedamt = 0;
            //超出部分的金额
            if (table.exceedbasemin > 0 && table.exceedbaseamt > 0 && exceedminutes > 0)
            {
                // i counts whole exceed blocks and j is the minutes left over.
                int i = exceedminutes / table.exceedbasemin;
                exceedamt = i * table.exceedbaseamt;
                int? j = exceedminutes - i * table.exceedbasemin;
                // The exceedmin2 tier is tested before exceedmin1, and only one tier can add a
                // part block. Example: exceedbasemin 60, exceedbaseamt 30, 135 exceed minutes
                // gives 2 blocks = 60 and j = 15. With exceedmin1 10 and exceedminok1 30, 15 > 10
                // adds 30/60 × 30 = 15, for a total of 75.
                if (table.exceedmin2 > 0 && table.exceedminok2 > 0 && j > table.exceedmin2)
                {
                    exceedamt += Math.Round((decimal)table.exceedminok2 / table.exceedbasemin * table.exceedbaseamt, 2);
                }
                else if (table.exceedmin1 > 0 && table.exceedminok1 > 0 && j > table.exceedmin1)
                {
                    exceedamt += Math.Round((decimal)table.exceedminok1 / table.exceedbasemin * table.exceedbaseamt, 2);
                }
                saleServiceAmt.exceedminutes = exceedminutes;
                saleServiceAmt.exceedamt = exceedamt;
            }

            decimal addamt = 0;
            // Same clipping as the night loop, but these minutes are not taken off the total, so
            // they are billed on top of the exceed blocks.
            if ((table.addstarttime != DateTime.MinValue || table.addendtime != DateTime.MinValue)
                && (table.addbasemin > 0 && table.addbaseamt > 0))
            {
                int addexceedminutes = 0;
                //跨天
                for (int i = 0; i <= days; i++)
                {
                    DateTime overlapStart;
                    DateTime overlapEnd;
                    DateTime day = openTime.AddDays(i);
                    DateTime windowStart = new DateTime(day.Year, day.Month, day.Day,
                        table.addstarttime.Hour, table.addstarttime.Minute, table.addstarttime.Second);
                    if (openTime < windowStart)
                    {
                        overlapStart = windowStart;
                    }
                    else
                    {
                        overlapStart = openTime;
                    }
                    DateTime windowEnd = new DateTime(day.Year, day.Month, day.Day,
                        table.addendtime.Hour, table.addendtime.Minute, table.addendtime.Second);
                    if (windowEnd < endTime)
                    {
                        overlapEnd = windowEnd;
                    }
                    else
                    {
                        overlapEnd = endTime;
                    }
                    if (overlapStart <= overlapEnd)
                    {
                        TimeSpan overlap = overlapEnd - overlapStart;
                        addexceedminutes += (int)overlap.TotalMinutes;
                    }
                }
                if (addexceedminutes > 0)
                {
                    // Ceiling division into addbasemin blocks. For example, 70 minutes with
                    // addbasemin 30 gives 2 + 1 = 3 blocks × addbaseamt.
                    addamt = (addexceedminutes / table.addbasemin + ((addexceedminutes % table.addbasemin > 0 ? 1 : 0))) * table.addbaseamt;
                }

                saleServiceAmt.addminutes = addexceedminutes;
                saleServiceAmt.addamt = addamt;
            }
            // totalminutes stored next is the count after night minutes were removed.
            decimal serviceAmt = Math.Round(baseamt + exceedamt + addamt + nightamt, 2);
            saleServiceAmt.totalminutes = minutes;
            saleServiceAmt.serviceamt = serviceAmt;
            return serviceAmt;
        }
        # region 玩家叫餐菜品提示方法
        /// <summary>
        /// 玩家叫餐菜品提示
        /// </summary>
        public static void PlayerNotify()
        {
            // RunWorkerAsync throws on a busy BackgroundWorker, so a call made while it runs is
            // dropped, not queued.
            if (Global.main.BWWeXinDishNotify != null
                && !Global.main.BWWeXinDishNotify.IsBusy)
            {
                Global.main.BWWeXinDishNotify.RunWorkerAsync();
            }
        }
        #endregion

        /// <summary>
        /// 获取云端的大厅数据
        /// </summary>
        /// <returns></returns>
        public static List<tableInfo> GetDaTaiTableList()
        {
            // The hall sub-tables exist only in table mode 1 (main machine). Other modes get null,
            // not an empty list.
            if (BaseService.GetShowTableMode(Global.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return null;
            }
            else
            {
                // Returns only rows of this store with a non-empty Code, in string order of Code.
                string SQL = "Select * From tableinfo Where LEN(Code)>0 And sid =" + Global.SID.ToString() + " order by Code";
                return SqlDbUtils.ExecuteList<tableInfo>(SQL);
            }
        }

        /// <summary>
        /// Counts base tables (OrgTableID null or 0) whose Code has the same length as tableCode
        /// and starts with it. For codes without LIKE wildcards, this counts only codes equal to
        /// tableCode. Single quotes are doubled before the value goes into the SQL text.
        /// </summary>
        public static int GetDaTaiTableCount(string tableCode)
        {
            int count = 0;
            if (BaseService.GetShowTableMode(Global.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return count;
            }
            try
            {
                string SQL = string.Format("Select COUNT(ID) From tableinfo Where ISNULL(OrgTableID,0)=0 And LEN(Code) = {0} And Code like '{1}%'", tableCode.Length, tableCode.Replace("'", "''"));
                try
                {
                    count = SqlDbUtils.execSqlInt(SQL);
                }
                catch (Exception ex)
                {
                    // A failed count is logged and 0 is returned.
                    CIniTool.NotesToFile("GetTableCount.Err01: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                CIniTool.NotesToFile("上传时：" + ex.Message);
                // Reached when building the SQL throws, such as for a null tableCode, and then the
                // result is -1.
                count = -1;
            }

            return count;
        }

        /// <summary>
        /// 云端大厅写入子台（UpdateDaTaiTableInfo）
        /// </summary>
        public static string TmpUpdateCloudTable = "insert into tableinfo(ID,SID,SPID,Code,Name,TypeID,Person,StopFlag,OperID,UpdateTime,SaleID,Status,OrgTableID) values(@ID,@SID,@SPID,@Code,@Name,@TypeID,@Person,@StopFlag,@OperID,@UpdateTime,@SaleID,@Status,@OrgTableID)";

        /// <summary>
        /// 云端大厅删除子台（DeleteDaTaiTableInfo）
        /// </summary>
        public static string TmpDeleteTableInfo = "delete from tableinfo where ID=@TmpTableID";

        /// <summary>
        /// 更新桌台状态
        /// </summary>
        /// <param name="table">桌台信息</param>
        /// <param name="subTableIndex">第几桌台的参数</param>
        public static void UpdateDaTaiTableInfo(tableInfo table, int subTableIndex)
        {
            //等于后台大厅的，就更新
            if (BaseService.GetShowTableMode(Global.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return;
            }
            // The caller's object is changed: SaleID becomes 0 and Name and Code get a suffix.
            // These changes stay even when the insert fails.
            try
            {
                //无论下面是否更新成功，都要清空。
                table.SaleID = 0;

                // Suffixes run from -1 to -6 for subTableIndex 0 to 5. Every larger or negative value
                // gets -7. The suffix is added to the current Name and Code, so calling this twice
                // on one object stacks suffixes.
                switch (subTableIndex)
                {
                    case 0:
                        table.Name = table.Name + "-1";
                        table.Code = table.Code + "-1"; break;
                    case 1:
                        table.Name = table.Name + "-2";
                        table.Code = table.Code + "-2"; break;
                    case 2:
                        table.Name = table.Name + "-3";
                        table.Code = table.Code + "-3"; break;
                    case 3:
                        table.Name = table.Name + "-4";
                        table.Code = table.Code + "-4"; break;
                    case 4:
                        table.Name = table.Name + "-5";
                        table.Code = table.Code + "-5"; break;
                    case 5:
                        table.Name = table.Name + "-6";
                        table.Code = table.Code + "-6"; break;
                    default:
                        table.Name = table.Name + "-7";
                        table.Code = table.Code + "-7"; break;
                }
                // The row is inserted with table.ID as given, so a clash with an existing ID fails
                // the insert, which is then logged.
                SqlParameter[] parms = new SqlParameter[]
                        {
                            new SqlParameter("@ID", table.ID),
                            new SqlParameter("@SID", Global.SID),
                            new SqlParameter("@SPID", Global.SPID),
                            new SqlParameter("@Code", table.Code),
                            new SqlParameter("@Name", table.Name),
                            new SqlParameter("@TypeID", table.TypeID),
                            new SqlParameter("@Person", table.Person),
                            new SqlParameter("@StopFlag", table.StopFlag),
                            new SqlParameter("@OperID", table.OperID),
                            new SqlParameter("@UpdateTime", table.UpdateTime),
                            new SqlParameter("@SaleID", table.SaleID),
                            new SqlParameter("@Status", table.Status),//修复桌台状态
                            new SqlParameter("@OrgTableID", table.OrgTableID)//后台桌台ID
                        };
                try
                {
                    SqlDbUtils.ExecuteSql(TableService.TmpUpdateCloudTable, parms);
                }
                catch (Exception ex)
                {
                    CIniTool.NotesToFile("更新Tab时： " + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                CIniTool.NotesToFile("UpdateDaTaiTableInfo:" + ex.Message);
            }
        }
        /// <summary>
        /// 删除大厅桌位
        /// </summary>
        /// <param name="tableId"></param>
        public static void DeleteDaTaiTableInfo(int tableId)
        {
            //等于后台大厅的，就更新
            if (BaseService.GetShowTableMode(Global.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return;
            }
            try
            {
                SqlParameter[] parms = new SqlParameter[]{
                    new SqlParameter("@TmpTableID", tableId.ToString())
                };
                // Removes the hall row whose ID matches. Failures are only logged.
                SqlDbUtils.ExecuteSql(TableService.TmpDeleteTableInfo, parms);
            }
            catch (Exception ex)
            {
                CIniTool.NotesToFile("DeleteDaTaiTableInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// 桌台是否被锁住
        /// </summary>
        /// <returns></returns>
        public static bool isLockTable(tableInfo table)
        {
            // The lock machine on the passed object is checked first. Only when it is blank is the
            // non-deleted bill of this table read from the server.
            string lockMachNo = table.lockmachno;
            if (string.IsNullOrWhiteSpace(lockMachNo))
            {
                //从服务器取下最新操作这个主单的机器号，是否为空
                string sql = "select lockmachno from saleMaster where SID=" + table.SID + " and TableID =" + table.ID + " and IsDeleted=0";
                object storedMachNo = SqlDbUtils.ExecuteObject(sql);
                if (storedMachNo != null)
                {
                    lockMachNo = storedMachNo.ToString();
                }
            }
            // A lock held by any machine, including this one, blocks opening. In that case the
            // message is shown and true is returned.
            if (!string.IsNullOrWhiteSpace(lockMachNo))
            {
                CMessageBox.Show("此桌台已被【" + lockMachNo + "】操作，暂时无法打开，请稍后重试。");
                return true;
            }
            return false;
        }
        public static void lockTable(long masterid)
        {
            // Stamps the bill with this device's code. This is what isLockTable later reports.
            string sql = "update saleMaster set lockmachno=@lockmachno where id=@id ";
            SqlParameter[] parms = new SqlParameter[]{
                     new SqlParameter("@lockmachno",Global.main.devicecode),
                      new SqlParameter("@id",masterid)};
            try
            {
                // Failures are ignored, so the bill may stay unlocked without notice.
                SqlDbUtils.ExecuteSql(sql, parms);
            }
            catch { }
        }
        public static void unLockTable(long masterid)
        {
            string sql = "update saleMaster set lockmachno=null where id=@id ";
            SqlParameter[] parms = new SqlParameter[]{
                      new SqlParameter("@id",masterid)};
            try
            {
                int rows = SqlDbUtils.ExecuteSql(sql, parms);
                // No matching bill is only logged. The method does not throw.
                if (rows == 0)
                {
                    CIniTool.NotesToFile("saleMaster not exist to Unlock,id=" + masterid.ToString());
                }
            }
            catch { }
        }
        /// <summary>
        /// 更新备注
        /// </summary>
        /// <param name="masterid"></param>
        /// <param name="remark"></param>
        public static void UpdateTableRemark(long masterid, string remark)
        {
            string sql = "update saleMaster set remark=@remark where id=@id";
            SqlParameter[] parms = new SqlParameter[]{
                      new SqlParameter("@id",masterid),
                      new SqlParameter("@remark",remark)};
            try
            {
                // A failed update is ignored.
                SqlDbUtils.ExecuteSql(sql, parms);
            }
            catch { }

        }
        /// <summary>
        /// 返回大厅分区下的台位数
        /// </summary>
        /// <param name="tables"></param>
        /// <returns></returns>
        public static int GetDaTaiTableCountNew(List<tableInfo> tables)
        {
            // The million group of an ID is used as the hall number, and the loop looks for the
            // next one in 1–7 with no table for the last table's OrgTableID. Example: last ID
            // 2000015 with OrgTableID 15 gives hall 2. It tries 3000015, and if that is absent it
            // returns 2. An empty list returns 0.
            int hallNo = 1;
            var lastTable = tables.OrderBy(m => m.ID).LastOrDefault();
            if (lastTable != null)
            {
                //这个值表示这个大厅的编号 001 002 003
                hallNo = lastTable.ID / 1000000;
                int tries = 1;
                //此大厅下，有的桌台数
                do
                {
                    tries = tries + 1;
                    hallNo = hallNo + 1;
                    // Wraps from 7 back to 1. With tries going from 2 to 8, the loop runs at most
                    // seven times.
                    if (hallNo > 7)
                    {
                        hallNo = 1;
                    }
                    int tableId = lastTable.OrgTableID + hallNo * 1000000;
                    int matches = tables.Where(m => m.ID == tableId).Count();
                    if (matches <= 0)
                    {
                        break;
                    }
                }
                while (tries <= 7);
            }
            return hallNo - 1;
        }

        public static void UpdateToBeCleared(long id)
        {
            // The flag is kept on the paid bill (its id), where the map reads tobeclearedflag.
            string sql = "update saleMaster set tobeclearedflag=1 where id=@id ";
            SqlParameter[] parms = new SqlParameter[]{
                      new SqlParameter("@id",id)};
            try
            {
                // A failed update is ignored.
                SqlDbUtils.ExecuteSql(sql, parms);
            }
            catch { }
        }
        public static void UpdateUnionToBeCleared(int unionTableID)
        {
            // Flags the bills of every table of the merge as waiting to be cleaned.
            string sql = "update saleMaster set tobeclearedflag=1 where UnionTableID=@UnionTableID ";
            SqlParameter[] parms = new SqlParameter[]{
                      new SqlParameter("@UnionTableID",unionTableID)};
            try
            {
                // Marks every bill with this UnionTableID. Failures are ignored.
                SqlDbUtils.ExecuteSql(sql, parms);
            }
            catch { }
        }

    }
}
