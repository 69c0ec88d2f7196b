/*
 * Static data-access helpers over a local SQLite database, using Dapper, for members, member
 * gifts, recharge scopes, product remarks, take-out records, shift hand-overs, next table numbers
 * and printers. Each method takes a connection from DbUtils.getConnection and calls DbUtils.Close
 * in its finally block, so the methods share no transaction and each call stands alone. Errors are
 * caught inside every method: most are written with LogHelper.NotesToFile, some also show a
 * CMessageBox, and a few are swallowed silently. Callers therefore get an empty or partly filled
 * collection, null, 0, -1 or a default DateTime instead of an exception. Rows are mostly scoped to
 * one store through codeid, SID or spid, taken either from the arguments or from
 * StaticMessageUtils.
 */
#pragma warning disable CS0105,CS0108,CS0465,CS1591,CS1573,CS1574,CS8019,CS1584,CS8981
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Dynamic;
using System.Linq;
using System.Collections.ObjectModel;
using Dapper;
using ZalroDex.Controls;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {
        /// <summary>
        /// 获取会员信息列表
        /// </summary>
        /// <param name="rfid"></param>
        /// <param name="memberList"></param>
        public static void GetMemberList(string rfid,ObservableCollection<memberInfo> memberList)
        {
            memberList.Clear();
            // The store scope comes from StaticMessageUtils.Splitid and is bound in its string
            // form against codeid. The card number must match exactly, so rfid "A1" finds cardno
            // "A1" but not "A10".
            long spid = StaticMessageUtils.Splitid;
            try
            {
                string sql = "select * from memberInfo where ((codeid = @codeid and (cardno = @cardno)))";
                SQLiteConnection conn = DbUtils.getConnection();
                // Dapper yields rows here and each one is appended to the observable collection,
                // so every Add raises its own change notification.
                foreach (memberInfo info in conn.Query<memberInfo>(sql, new { codeid = spid.ToString(), cardno = rfid }))
                {
                    memberList.Add(info);
                }
            }
            catch (Exception ex)
            {
                // The error is only logged and the method returns normally, leaving whatever rows
                // were added before the failure.
                LogHelper.NotesToFile("语音接口[会员列表]报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// Loads every row of memberInfo into a plain list, across all stores, after clearing the
        /// list the caller passed in.
        /// </summary>
        public static void GetMemberList(List<memberInfo> memberList)
        {
            memberList.Clear();
            try
            {
                string sql = "select * from memberInfo";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberInfo info in conn.Query<memberInfo>(sql, new { spid = StaticMessageUtils.Splitid }))
                {
                    memberList.Add(info);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("查询会员信息:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int UpdateMemberInfo(memberInfo info)
        {
            // Returns 1 unless CompareSynVersion.UpdateMemberInfo throws, in which case it returns
            // -1.
            int state = 1;
            try
            {
                // The whole row is stored as the sync stores it, so a new member gets its row; that
                // store logs its own errors.
                CompareSynVersion.UpdateMemberInfo(new List<memberInfo> { info });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("更新会员信息报错:" + ex.Message);
                state = -1;
            }
            finally
            {
                DbUtils.Close();
            }
            return state;
        }
        /// <summary>
        /// Changes only dyeardate and smobile, matched by id. A list entry whose id has no row
        /// changes nothing and inserts nothing.
        /// </summary>
        public static int UpdateMemberInfo(List<memberInfo> list)
        {
            int state = 1;
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var info in list)
                {
                    // Each update runs as its own statement with no transaction, so a failure
                    // partway leaves the earlier rows already updated while the method returns -1.
                    conn.Execute("update memberInfo set dyeardate = @dyeardate,smobile=@smobile where id = @id", info);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("同步会员接口报错:" + ex.Message);
                state = -1;
            }
            finally
            {
                DbUtils.Close();
            }
            return state;
        }
        /// <summary>
        /// 获取产品备注信息
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="list"></param>
        public static void GetProductMemoList(long productID, List<productMemoInfo> list)
        {
            list.Clear();
            try
            {
                // Only valid remarks (Status = 1) for the current Splitid are listed.
                string sql = "select * from productMemoInfo where (productid = @productid and Status = 1) and (SPID = @splitid)";
                SQLiteConnection conn = DbUtils.getConnection();
                // productID is bound as a number, while Splitid is bound as a string against SPID.
                foreach (var info in conn.Query<productMemoInfo>(sql, new { productid = productID, splitid = StaticMessageUtils.Splitid.ToString() }))
                {
                    list.Add(info);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("查询产品备注信息:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新备注信息
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="productid"></param>
        /// <param name="list"></param>
        public static void UpdateProductMemoInfo(long spid, long productid, List<productMemoInfo> list)
        {
            // The delete and the inserts share no transaction. If an insert fails, the old remarks
            // are already gone and only the memos inserted before the failure remain.
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Removes every remark for this spid and product first, so the list fully replaces
                // the stored set. An empty list leaves the product with no remarks.
                conn.Query("delete from productMemoInfo where spid = @spid and productid = @productid", new { spid = spid, productid = productid });
                foreach (productMemoInfo memo in list)
                {
                    // Dapper binds spid and productid from each memo's own properties, not from
                    // the method arguments, so every memo is stored under whatever values it
                    // carries.
                    conn.Execute("insert into productMemoInfo(id,MemoID,Status,spid,productid) "
                        + "values (@id,@MemoID,@Status,@spid,@productid)", memo);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("更新产品备注信息报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 获取会员积分礼品信息
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="parm"></param>
        /// <param name="memberGiftList"></param>
        public static void GetMemberGiftList(long spid, string parm, ObservableCollection<memberGiftInfo> memberGiftList)
        {
            memberGiftList.Clear();
            try
            {
                string sql = "select * from memberGiftInfo where (spid = @spid)";
                // Without parm, every gift of the store is listed. With it, the same text is tried
                // against xid, scardno and smobile, so "A7" matches a row where any one of the
                // three equals "A7" exactly.
                if (!string.IsNullOrWhiteSpace(parm))
                {
                    sql += " and (xid = @xid or scardno = @scardno or smobile = @smobile)";
                }
                SQLiteConnection conn = DbUtils.getConnection();
                // xid, scardno and smobile are always supplied, even when the filter clause is not
                // added, in which case they go unused by the SQL.
                foreach (memberGiftInfo gift in conn.Query<memberGiftInfo>(sql, new { spid = spid, xid = parm, scardno = parm, smobile = parm }))
                {
                    memberGiftList.Add(gift);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("指定积分选择数据源报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新会员礼品信息
        /// </summary>
        /// <param name="giftList"></param>
        public static void UpdateMemberGift(List<memberGiftInfo> giftList)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberGiftInfo gift in giftList)
                {
                    // Writes only isvalid and isgiftasset for each gift, keyed by id, and leaves
                    // the other columns untouched. There is no transaction, so an error stops the
                    // loop with earlier gifts already saved.
                    conn.Execute("update memberGiftInfo set isvalid = @isvalid,isgiftasset = @isgiftasset where id = @id",gift);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("修改指定积分现报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 获取会员充值范围
        /// </summary>
        public static void GetMemberReChargeScope(long spid,long typeid,ObservableCollection<memberReChargeScopeInfo> scopeList)
        {
            scopeList.Clear();
            try
            {
                // No ORDER BY is given, so the scopes appear in whatever order SQLite returns
                // them.
                string sql = "select * from memberReChargeScopeInfo where spid = @spid and typeid = @typeid";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberReChargeScopeInfo scope in conn.Query<memberReChargeScopeInfo>(sql, new { spid = spid,typeid = typeid }))
                {
                    scopeList.Add(scope);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("获取会员充值范围报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新会员充值范围
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMemberReChargeScope(List<memberReChargeScopeInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach(memberReChargeScopeInfo scope in list)
                {
                    // Each scope is written by id with its five editable columns. An id with no
                    // row changes nothing, and there is no transaction across the list.
                    conn.Execute("update memberReChargeScopeInfo set scopemoney = @scopemoney,scopemoneytype = @scopemoneytype,giftmoney = @giftmoney,giftscoretimes = @giftscoretimes,memo = @memo where id = @id", scope);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("更新会员充值范围报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static memberInfo GetMemberInfo(long spid, string code)
        {
            // Stays null both when no member matches and when the query throws, because the catch
            // below is empty, so callers cannot tell the two cases apart.
            memberInfo info = null;
            try
            {
                // One code is tried as mobile, card number or barcode, and every returned row gets
                // an extra SelectType column with the text '1'.
                string sql = "select *,'1' as SelectType from memberInfo where (codeid = @codeid and (mobile = @mobile or cardno = @cardno or barcode = @barcode))";
                SQLiteConnection conn = DbUtils.getConnection();
                // info is overwritten on each pass, so when several members match, the last row
                // returned is the one kept.
                foreach (memberInfo member in conn.Query<memberInfo>(sql, new { codeid = spid, mobile = code, cardno = code, barcode = code }))
                {
                    info = member;
                }
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
            return info;
        }
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static memberInfo GetMemberInfo(long spid, long id)
        {
            memberInfo info = null;
            try
            {
                // Looks up by id within the store. The result is null on no match or on any error,
                // because the catch is empty.
                string sql = "select * from memberinfo where (codeid = @codeid and id = @id)";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberInfo member in conn.Query<memberInfo>(sql, new { codeid = spid, id = id }))
                {
                    info = member;
                }
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
            return info;
        }
        /// <summary>
        /// 按口味查
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="togouser"></param>
        /// <param name="settle"></param>
        /// <param name="masterInfo"></param>
        public static void GetToGoMaster(long sid, string togouser, int settle, ObservableCollection<togoflowInfo> masterInfo)
        {
            masterInfo.Clear();
            try
            {
                // The take-out record (togoflow) with its bill's number, amount and time from the
                // sale master (t_sale_master) of this store.
                string sql = "select t1.ID,t1.MasterID,t1.Name,t1.Mobile,t1.Address,t1.ToGoUser,t1.Remark,t1.Status,t1.Spell,t1.FID,"
                           + "t2.BillNo,t2.RRAmt,t2.CreateTime "
                           + "from togoflow as t1 "
                           + "join t_sale_master as t2 on t1.MasterID = t2.ID where t2.SID = " + sid.ToString() + " ";
                if (!string.IsNullOrWhiteSpace(togouser))
                {
                    // togouser is wrapped in % on both sides, so any take-out user that contains
                    // the text matches. The parameter is always bound, even when this clause is
                    // not added.
                    sql = sql + " and (t1.ToGoUser like @togouser) ";
                }
                // A settle value of 0 or below means every status is included.
                if (settle > 0)
                {
                    sql = sql + " and t1.Status = " + settle.ToString();
                }
                // Newest bill first, ordered by the sale master's CreateTime.
                sql = sql + " order by t2.CreateTime desc";
                SQLiteConnection conn = DbUtils.getConnection();
                // Seq is renumbered from 1 on every call in the display order, so three rows from
                // newest to oldest get 1, 2 and 3.
                int i = 1;
                foreach (togoflowInfo flow in conn.Query<togoflowInfo>(sql, new { togouser = "%" + togouser + "%" }))
                {
                    flow.Seq = i;
                    masterInfo.Add(flow);
                    i++;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("按口味查报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 插入交接表主资料
        /// </summary>
        /// <param name="info"></param>
        public static void InsertHandOverMasterInfo(handoverMasterInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // codeid is filled from @SID and isupload from @UpFlag. GetHandOverTime filters on
                // codeid and GetHandOverMasterInfo(sid, upflag) filters on isupload, so those two
                // properties decide which later lookups find this row.
                conn.Execute("insert into handoverMasterInfo(SID,SPID,StartTime,EndTime,OperID,DBAmt,Amt,RRAmt,MAmt,MRRAmt,CreateTime,MachID,IdentID,UpFlag,AppUpdateFlag,MachNo,PayAmt,codeid,isupload) "
                        + "values (@SID,@SPID,@StartTime,@EndTime,@OperID,@DBAmt,@Amt,@RRAmt,@MAmt,@MRRAmt,@CreateTime,@MachID,@IdentID,@UpFlag,@AppUpdateFlag,@MachNo,@PayAmt,@SID,@UpFlag)", info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("插入交接表资料准备" + ex.Message);
                // Besides logging, the user sees a failure message box; nothing is rethrown, so
                // the caller cannot detect the failure.
                CMessageBox.Show("操作失败!");
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 上一次交接时间
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="operid"></param>
        /// <returns></returns>
        public static DateTime GetHandOverTime(long sid, long operid)
        {
            // default(DateTime) marks "no start found yet" for the checks further down.
            DateTime startTime = new DateTime();
            try
            {
                string sql = "select * from handoverMasterInfo where codeid = @codeid and operid = @operid order by id desc";
                handoverMasterInfo info = null;
                SQLiteConnection conn = DbUtils.getConnection();
                // Ordered by id descending, so the first row is this operator's latest hand-over,
                // and the break stops after it.
                foreach (handoverMasterInfo handover in conn.Query<handoverMasterInfo>(sql, new { codeid = sid, operid = operid }))
                {
                    info = handover;
                    break;
                }
                if (info != null)
                {
                    // The new shift starts where the operator's last hand-over ended.
                    startTime = info.EndTime;
                }
                else
                {
                    // With no earlier hand-over, the newest sale row with status 9, happentimes 0
                    // and this operator as handoverappid is used as one candidate.
                    sql = "select * from saleMasterInfo where codeid = @codeid and status = 9 and happentimes = 0 and handoverappid = @operid order by id desc";
                    saleMasterInfo lastSettledSale = null;
                    foreach (saleMasterInfo sale in conn.Query<saleMasterInfo>(sql, new { codeid = sid, operid = operid }))
                    {
                        lastSettledSale = sale;
                        break;
                    }
                    systemLogInfo logInfo = null;
                    sql = "select * from systemLogInfo where codeid = @codeid and modeid = @modeid and operid = @operid order by id desc";
                    // The other candidate is the operator's newest system log entry with modeid
                    // 11.
                    foreach (systemLogInfo logEntry in conn.Query<systemLogInfo>(sql, new { codeid = sid, modeid = 11, operid = operid }))
                    {
                        logInfo = logEntry;
                        break;
                    }
                    if (lastSettledSale != null)
                    {
                        startTime = lastSettledSale.CreateTime;
                    }
                    if (logInfo != null)
                    {
                        // The earlier of the two candidate times wins. A sale at 10:00 and a log
                        // at 08:30 give 08:30, and with only a log entry its time is taken.
                        if (startTime == default(DateTime) ||startTime > logInfo.CreateTime)
                        {
                            startTime = logInfo.CreateTime;
                        }
                    }
                    // If neither source has a row, the start of the current day is used, so the
                    // caller never gets default(DateTime) from this path. After a caught
                    // exception, though, startTime can still be default.
                    if (startTime == default(DateTime))
                    {
                        DateTime now = DateTime.Now;
                        // Formatting with a zero time and parsing the text back gives midnight of
                        // the current day, so 14:25 becomes 00:00 on the same day.
                        startTime = Convert.ToDateTime(now.ToString("yyyy-MM-dd 00:00:00"));
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, and startTime keeps whatever value it had reached when
                // the exception was thrown.
                LogHelper.NotesToFile("上一次交接时间接口报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return startTime;
        }
        /// <summary>
        /// 交接表主资料
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="operid"></param>
        public static void GetHandOverMasterInfo(long sid, int operid, ObservableCollection<handoverMasterInfo> list)
        {
            list.Clear();
            try
            {
                // sid and operid are appended to the SQL text as numbers. An operid of 0 or below
                // lists hand-overs of every operator.
                string sql = "select * from handoverMasterInfo where codeid = " + sid.ToString();
                if (operid > 0)
                {
                    sql = sql + " and operid = " + operid.ToString();
                }
                // Newest first by Id, and Seq is numbered from 1 in that order on every call.
                sql = sql + " order by Id desc";
                SQLiteConnection conn = DbUtils.getConnection();
                int i = 1;
                foreach (handoverMasterInfo handover in conn.Query<handoverMasterInfo>(sql))
                {
                    handover.Seq = i;
                    list.Add(handover);
                    i++;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("交接表查询(主)报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 交接表主资料
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="upflag"></param>
        /// <returns></returns>
        public static List<handoverMasterInfo> GetHandOverMasterInfo(long sid, int upflag)
        {
            List<handoverMasterInfo> list = new List<handoverMasterInfo>();
            try
            {
                // Returns the store's hand-overs whose isupload equals upflag, the value
                // InsertHandOverMasterInfo copies from UpFlag.
                string sql = "select * from handoverMasterInfo where codeid = @codeid and isupload = @isupload";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (handoverMasterInfo handover in conn.Query<handoverMasterInfo>(sql, new { codeid = sid, isupload = upflag }))
                {
                    list.Add(handover);
                }
            }
            catch { }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }
        /// <summary>
        /// 获取指定时间内的最大桌号
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static int GetMaxTableNo(long sid, DateTime today)
        {
            int result = 0;
            try
            {
                //-----------当天最大桌号
                string sql = "select max(cast(TableNo as int)) from t_sale_master where SID = " + sid.ToString() + " and createtime like '" 
                    + today.ToString("yyyy-MM-dd") + "%'";
                SQLiteConnection conn = DbUtils.getConnection();
                object obj = conn.ExecuteScalar(sql);
                // If the lookup fails, the error is logged and result stays 0, so the number
                // offered below starts from 1.
                if (obj != null)
                    result = int.Parse(obj.ToString());
            }
            catch(Exception ex)
            {
                LogHelper.NotesToFile("取得第一个为空闲的桌子接口报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            // The next table number follows the day's highest one, so a maximum of 12 gives 13.
            result = result + 1;
            //--------------过滤不要的桌号
            if (!string.IsNullOrWhiteSpace(StaticMessageUtils.SysParainfo.TableNoFilterString.Trim()))
            {
                string[] filters = StaticMessageUtils.SysParainfo.TableNoFilterString.Trim().Split(',');
                for (int i = 0; i < filters.Length; i++)
                {
                    string filter = filters[i].Trim();
                    if (!string.IsNullOrWhiteSpace(filter))
                    {
                        // A number whose digits contain a filter text is skipped upward. With
                        // filter "4", 14 becomes 15. Filters are applied one after another, so
                        // with "5,4" the value 14 is not changed by "5" and is then moved to 15 by
                        // "4", which is kept.
                        while (result.ToString().IndexOf(filter) >= 0)
                        {
                            result++;
                        }
                    }
                }
            }
            // TableNoStart and TableNoEnd are parsed from text outside the try block, so a
            // non-numeric setting throws to the caller.
            int tableStart = int.Parse(StaticMessageUtils.SysParainfo.TableNoStart);
            int tableEnd = int.Parse(StaticMessageUtils.SysParainfo.TableNoEnd);
            // A number past the end wraps back to the start, and one below the start is raised to
            // it. With start 1 and end 50, a result of 51 returns 1.
            if (result > tableEnd)
            {
                return int.Parse(StaticMessageUtils.SysParainfo.TableNoStart);
            }
            if (result < tableStart)
            {
                return tableStart;
            }
            return result;
        }
        /// <summary>
        /// 打印机写入厨打队列读取的列（ID 为 0 时由数据库编号）；设置对话框和打印机下载共用
        /// </summary>
        internal const string InsertPrintInfoSql = "replace into printInfo(ID,SID,Name,PrintTitle,IP,Port,Cut,FreeCount,PageType,PrintType,PrintWay,PrinterType,StopFlag,UpdateID,Status,PageCharNum,BeepTimes,BeepTimeLen,ChkStatus,StatusCmd,PrintTimes,sPrnRepName,sPrinterName,PrinterPortType,ZDID) "
            + "values (nullif(@ID,0),@SID,@Name,@PrintTitle,@IP,@Port,@Cut,@FreeCount,@PageType,@PrintType,@PrintWay,@PrinterType,@StopFlag,@UpdateID,@Status,@PageCharNum,@BeepTimes,@BeepTimeLen,@ChkStatus,@StatusCmd,@PrintTimes,@sPrnRepName,@sPrinterName,@PrinterPortType,@ZDID)";

        /// <summary>
        /// 插入打印机设备数据
        /// </summary>
        public static void InsertPrintInfo(printInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // A row whose ID already exists is replaced as a whole by the replace statement.
                conn.Execute(InsertPrintInfoSql, info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("插入打印机设备表报错:" + ex.Message);
                // Failures are logged and shown in a message box, and nothing is rethrown.
                CMessageBox.Show("操作失败!");
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新打印机设备数据
        /// </summary>
        public static void UpdatePrintInfo(printInfo info)
        {
            try
            {
                // The row is matched by id. If no row has that id, nothing changes and no error is
                // raised.
                SQLiteConnection conn = DbUtils.getConnection();
                // SID is not changed by an update; it is fixed when the row is inserted.
                conn.Execute("update printInfo set Name=@Name,PrintTitle=@PrintTitle,IP=@IP,Port=@Port,Cut=@Cut,FreeCount=@FreeCount,PageType=@PageType,PrintType=@PrintType,PrintWay=@PrintWay,PrinterType=@PrinterType,StopFlag=@StopFlag,UpdateID=@UpdateID,Status=@Status,PageCharNum=@PageCharNum,"
                    + "BeepTimes=@BeepTimes,BeepTimeLen=@BeepTimeLen,ChkStatus=@ChkStatus,StatusCmd=@StatusCmd,PrintTimes=@PrintTimes,sPrnRepName=@sPrnRepName,sPrinterName=@sPrinterName,PrinterPortType=@PrinterPortType,ZDID=@ZDID "
                    + "where id =@id", info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("更新打印机设备表报错:" + ex.Message);
                CMessageBox.Show("操作失败!");
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 查询打印机数量
        /// </summary>
        /// <returns></returns>
        public static int GetPrnInfoCount()
        {
            int result = 0;
            try
            {
                string sql = "select count(*) from printInfo where SID = @SID and Status<>0";
                SQLiteConnection conn = DbUtils.getConnection();
                // Counts only printers for the current SID that are not deleted (Status 0), and
                // returns 0 when the query fails.
                object obj = conn.ExecuteScalar(sql, new { SID = StaticMessageUtils.SID});
                // The count comes back as an object and is parsed through its text form into an
                // int.
                if (obj != null)
                    result = int.Parse(obj.ToString());
            }
            catch(Exception ex)
            {
                LogHelper.NotesToFile("查询打印机数量报错:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }
    }
}
