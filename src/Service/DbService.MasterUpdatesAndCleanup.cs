/*
 * Data-access helpers over a local SQLite database, run through Dapper: they set a sale master's
 * receipt-print flag after a save, list masters and print logs waiting to print, look up products
 * and members, purge old sales with a periodic VACUUM, record service charges and report rows,
 * replace and read handover print rows, and list pay ways. Each method gets a connection from
 * DbUtils.getConnection and calls DbUtils.Close in its finally block. Most failures are logged
 * through LogHelper.NotesToFile and not rethrown, so callers get an empty list, null or no change.
 * Shared state comes from GlobalData (SID, SPID, SysParainfo) and the DeleteSaleBySaveTimeFlag
 * field.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {
        /// <summary>
        /// Chooses the PrnReceiptFlag for a saved master. A Normal bill gets Yes when QR receipt
        /// printing is not CMD_TRUE, otherwise No. A non-Normal bill gets Yes when the store-level
        /// receipt flag from GetReceiptPrintFlag is not Yes, otherwise No. When bupdateamt is true
        /// on a Normal bill, the amounts are written first. int.Parse throws on a non-numeric store
        /// flag, and nothing here catches it.
        /// </summary>
        public static void UpdateMasterInfoAfterSave(saleMasterInfo masterInfo, bool bupdateamt = false)
        {
            // A null master or one with ID <= 0 leaves the database untouched.
            if (masterInfo != null && masterInfo.ID > 0)
            {
                //账单返回，先更新amt
                if (masterInfo.BillType == (int)EnumBillType.Normal && bupdateamt == true)
                    UpdateMasterRRAmt(masterInfo.ID, (decimal)masterInfo.Amt, (decimal)masterInfo.RRAmt);

                //二维码打印小票判断
                if (masterInfo.BillType == (int)EnumBillType.Normal &&
                   GlobalData.SysParainfo.QRCodePrintReceipt != Constants.CMD_TRUE)
                {
                    UpdateMasterPrnReceiptFlag(masterInfo.ID, (int)EnumPrintReceiptFlag.Yes);
                    LogHelper.NotesToFile(masterInfo.BillNo + "--账单更新自动需要打印小票,amt=" + masterInfo.RRAmt.ToString() + "--1");
                }
                else
                {
                    // This branch is reached for Normal bills with QR printing on as well. Those
                    // fail the BillType check here and land on No below.
                    if (masterInfo.BillType != (int)EnumBillType.Normal &&
                    !(int.Parse(GetReceiptPrintFlag(GlobalData.SID)) == (int)EnumPrintReceiptFlag.Yes))
                    {
                        //退货&&反结账自动收款时默认打印小票
                        UpdateMasterPrnReceiptFlag(masterInfo.ID, (int)EnumPrintReceiptFlag.Yes);
                        LogHelper.NotesToFile(masterInfo.BillNo + "--退货&&反结账更新自动需要打印小票,amt=" + masterInfo.RRAmt.ToString() + "--1");
                    }
                    else
                    {
                        UpdateMasterPrnReceiptFlag(masterInfo.ID, (int)EnumPrintReceiptFlag.No);
                        LogHelper.NotesToFile(masterInfo.BillNo + "--退货&&正结账不打印,amt=" + masterInfo.RRAmt.ToString() + "--1");
                    }
                }
            }
        }

        /// <summary>
        /// 查询打印小票结算账单
        /// </summary>
        /// <returns></returns>
        public static List<saleMasterInfo> GetPrintReceiptMasterList()
        {
            List<saleMasterInfo> list = new List<saleMasterInfo>();

            try
            {
                // Flags are compared against literal 0 rather than the enum. Rows come back oldest
                // first, so receipts print in creation order.
                string sql = "select * from t_sale_master where PrnReceiptFlag = 0 and PayFlag = 0 order by CreateTime";

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<saleMasterInfo>(sql))
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetPrintReceiptMasterList:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return list;
        }

        /// <summary>
        /// 查询打印日志列表
        /// </summary>
        /// <returns></returns>
        public static List<printLogInfo> GetPrintLogListByID(long sid, int printerID)
        {
            List<printLogInfo> list = new List<printLogInfo>();

            try
            {
                string sql = "select * from printlog where SID=" + sid + " and PrinterID = " + printerID +
                    " and [Status] = 0  order by CreateTime";

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<printLogInfo>(sql))
                {
                    // TimeOut holds the minutes waited, rounded up. A log created 150 seconds ago
                    // gives 2.5 minutes and so 3. One created 10 seconds ago gives 1.
                    var delayPrintTicks = GetNow().Ticks - item.CreateTime.Ticks;
                    TimeSpan delayPrintTs = new TimeSpan(delayPrintTicks);
                    item.TimeOut = Math.Ceiling(delayPrintTs.TotalMinutes);

                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                // On failure, any items collected before the exception are still returned.
                LogHelper.NotesToFile("GetPrintLogListByID:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return list;
        }

        /// <summary>
        /// 查询商品信息
        /// </summary>
        /// <param name="spid"></param>
        /// <returns></returns>
        public static List<ProductExtension> GetProductInfos(long spid, string parm, int productType)
        {
            try
            {
                // Only rows with UsedFlag = 0 for the given store are read. A product with several
                // productPayType rows appears once per pay type because of the left join.
                string sql = string.Format("select p.*,pp.PayType from product_copy p left join productPayType pp on pp.PID=p.ID where p.UsedFlag = 0 and p.SID={0} ", spid);

                // Any type other than 套餐 also excludes ptype values 2 and 7 along with the
                // requested type. For example, productType 1 yields "not in (1,2,7)". 套餐 applies
                // no ptype filter.
                if (productType != (int)EnumProductType.套餐)
                {
                    sql = sql + " and p.ptype not in (" + productType.ToString() + ",2,7) ";
                }

                if (!string.IsNullOrWhiteSpace(parm))
                {
                    // A substring match on NameSpell, built with SQLite's || concatenation. The
                    // parm value is passed to the query even when this clause is absent.
                    sql = sql + " and p.NameSpell like '%' || @parm || '%'";
                }

                var conn = DbUtils.getConnection();
                IEnumerable<ProductExtension> t = conn.Query<ProductExtension>(sql, new { parm = parm });

                return t.ToList();
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetProductInfos:" + ex.Message);
                // Failure returns null here, unlike the list readers in this class, which return
                // an empty list.
                return null;
            }
            finally { DbUtils.Close(); }
        }

        /// <summary>
        /// Instance lookup that matches one value against MemberNo, OpenID or MobileNo. It returns
        /// the first matching non-deleted member, or null when nothing matches or the query fails.
        /// A null Birthday comes back as an empty string.
        /// </summary>
        public memberInfo GetMemberInfo(string parm, long spid)
        {
            try
            {
                string sql = @"select ID, OpenID, MemberNo, MemberType, NickName, CertificateNo, MobileNo ,
                                                                ifnull(Birthday,'') as Birthday, Points, ReservePrice
                                                                ,isHalfDisc from member where DelFlag = 0";
                sql = String.Concat(sql, " and SID=", spid.ToString());
                sql = String.Concat(sql, " and (MemberNo=@parm");
                sql = String.Concat(sql, " or OpenID=@parm");
                sql = String.Concat(sql, " or MobileNo=@parm)");

                var conn = DbUtils.getConnection();

                return conn.Query<memberInfo>(sql, new { parm = parm }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetMemberInfo:" + ex.Message);
                return null;
            }
            finally { DbUtils.Close(); }
        }

        /// <summary>
        /// 更新账单打印信息
        /// </summary>
        /// <param name="masterInfo"></param>
        public static void UpdatePrintLogSaveOkTime(printLogInfo masterInfo)
        {
            try
            {
                // Setting PrnReceiptFlag back to 0 on an unpaid master makes it reappear in
                // GetPrintReceiptMasterList. Paid masters (PayFlag not 0) are left as they are.
                string sql = "Update t_sale_master set PrnReceiptFlag = 0 where ID = " + masterInfo.MasterID + " and PayFlag = 0";

                var conn = DbUtils.getConnection();
                conn.Execute(sql);

                LogHelper.NotesToFile("ConnectState:" + masterInfo.TableNo + "," + masterInfo.BillNo);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateMasterPayFlag:" + masterInfo.ID + "," + ex.Message);
                // Failure is shown to the user through a message box as well as logged.
                CMessageBox.Show("账单打印服务获取日志出错,请买单到收银台补打小票");
            }
            finally { DbUtils.Close(); }
        }

        /// <summary>
        /// 销售日清理--在这里做清理
        /// </summary>
        public static void DeleteSaleBySaveTime()
        {
            //--首先判断设置是否日清--设置为0不开启日清,填写周期--比如：1--保留最近一天的数据
            if (string.IsNullOrWhiteSpace(GetCashFlowSaveTime())) return;

            // An unparsable setting leaves saveday at 0, and the method returns just as it does
            // for a 0 or negative setting.
            int saveday = 0;
            int.TryParse(GetCashFlowSaveTime(), out saveday);
            if (saveday <= 0) return;

            try
            {
                // The flag is 0 only while the purge runs. The finally block sets it back to 1
                // whether the purge succeeds or fails.
                DeleteSaleBySaveTimeFlag = 0;

                // The cutoff is midnight at the start of the day saveday days back. Running at
                // 15:30 with saveday 1 removes everything before yesterday 00:00, which keeps
                // yesterday and today.
                DateTime cutoffDay = DateTime.Now.AddDays(-1 * saveday);
                DateTime cutoffTime = new DateTime(cutoffDay.Year, cutoffDay.Month, cutoffDay.Day, 0, 0, 0);

                LogHelper.NotesToFile("DeleteDateFlag:" + cutoffTime.ToString("yyyy-MM-dd HH:mm:ss") + "删除");

                var conn = DbUtils.getConnection();

                //-----删除日销售明细-----
                string sql_detail = @"delete from t_sale_detail where  DetailID in ( select DetailID from t_sale_master where CreateTime< @save_time and SID = @sid)";
                // The child tables are cleared first because their subqueries read DetailID from
                // t_sale_master. Deleting the masters first would leave those subqueries empty and
                // the child rows behind.
                conn.Query(sql_detail, new { spid = GlobalData.SPID, sid = GlobalData.SID, save_time = cutoffTime });
                LogHelper.NotesToFile("t_sale_detail --清除" + cutoffTime.ToString("yyyy-MM-dd HH:mm:ss") + "之前的数据-OK");

                //-----删除日子账单明细-----
                string sql_pay = @"delete from t_pay_detail where  DetailID in ( select DetailID from t_sale_master where CreateTime< @save_time and SID = @sid)";
                conn.Query(sql_pay, new { spid = GlobalData.SPID, sid = GlobalData.SID, save_time = cutoffTime });
                LogHelper.NotesToFile("t_pay_detail --清除" + cutoffTime.ToString("yyyy-MM-dd HH:mm:ss") + "之前的数据-OK");

                //-----删除子账单-----
                string sql_detailnum = @"delete from t_pay_detail_num where  DetailID IN (select DetailID from t_sale_master where CreateTime< @save_time and SID = @sid)";
                conn.Query(sql_detailnum, new { spid = GlobalData.SPID, sid = GlobalData.SID, save_time = cutoffTime });
                LogHelper.NotesToFile("t_pay_detail_num --清除" + cutoffTime.ToString("yyyy-MM-dd HH:mm:ss") + "之前的数据-OK");

                //-----删除日销售-----
                string sql_master = @"delete from t_sale_master where CreateTime< @save_time and SID = @sid";
                conn.Query(sql_master, new { spid = GlobalData.SPID, sid = GlobalData.SID, save_time = cutoffTime });
                LogHelper.NotesToFile("t_sale_master --清除" + cutoffTime.ToString("yyyy-MM-dd HH:mm:ss") + "之前的数据-OK");

                //--清除设置参数中保留天数内删除操作
                LogHelper.NotesToFile("clearOldSQLiteData-clear 7 days before-OK");

                //-- 1）30天进行一次SQLite执行VACUUMclearOldSQLiteData-vacuum
                DateTime lastVacuumtime = GetLastDBVACUUMDate();
                // VACUUM runs only when more than 30 days have passed since the date returned by
                // GetLastDBVACUUMDate. That date is then rewritten, so the next VACUUM waits
                // another 30 days.
                TimeSpan sinceVacuum = DateTime.Now - lastVacuumtime;
                if (sinceVacuum.TotalDays > 30)
                {
                    // The exclusive-transaction VACUUM script is handed to RunCmd together with
                    // the ./initdb path.
                    RunCmd(@"./initdb", @"BEGIN EXCLUSIVE TRANSACTION;VACUUM;COMMIT;");
                    //--保存执行时间
                    InsertSysParams(new Sysparms(GlobalData.SID, Constants.LastDBVACUUMDate, BaseService.GetNow().ToString("yyyy-MM-dd HH:mm:ss")));

                    LogHelper.NotesToFile("clearOldSQLiteData-vacuum-OK");
                }

                LogHelper.NotesToFile("clearOldSQLiteData-OK");

                DeleteSaleBySaveTimeFlag = 1;
            }
            catch (Exception ex)
            {
                // An exception stops the remaining deletes and the VACUUM step. Tables already
                // cleared stay cleared.
                LogHelper.NotesToFile("DeleteSaleBySaveTimeError:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
                DeleteSaleBySaveTimeFlag = 1;
            }
        }

        /// <summary>
        /// 记录服务金额
        /// </summary>
        /// <param name="info"></param>
        public static void InsertSaleServiceAmtInfo(saleServiceAmtInfo info)
        {
            // A null charge is ignored without logging.
            if (info == null) return;

            try
            {
                // The charge is stored under the entity's own field names.
                string str_sql = @"insert into t_part_service_amt 
                (spid,sid,masterid,tableid,starttime,endtime,totalminutes,serviceamt,baseminutes,baseamt,exceedminutes,exceedamt,addminutes,addamt,nightminutes,nightamt) VALUES 
                (@spid,@sid,@masterid,@tableid,@starttime,@endtime,@totalminutes,@serviceamt,@baseminutes,@baseamt,@exceedminutes,@exceedamt,@addminutes,@addamt,@nightminutes,@nightamt
)";

                var conn = DbUtils.getConnection();
                // Dapper fills each @name from the matching property of info.
                conn.Execute(str_sql, info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("InsertSaleServiceAmtInfo:" + ex.Message);
            }
            finally { DbUtils.Close(); }
        }

        /// <summary>
        /// 保存销售报表内容
        /// </summary>
        /// <param name="info"></param>
        public static void SaveDelRepList(t_delrep_list_model info)
        {
            // Rows without a report name are skipped without logging.
            if (info == null || string.IsNullOrWhiteSpace(info.sRepName)) return;

            try
            {
                // The insert has no column list, so the sixteen values must follow the table's
                // column order exactly.
                string str_sql = @"INSERT into t_delrep_list 
                VALUES 
                (@ID,@SID,@dDateTime,@iFlag,@TID,@sRepName,@sKeyName,@iStaffID,
@sPayWayName,@iPayWayID,@iCntSale,@iCntProduct,@fSale,@fDiscAmt,@fZeroAmt,@fDiscRate)";

                var conn = DbUtils.getConnection();
                conn.Execute(str_sql, info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("SaveDelRepList:" + ex.Message);
            }
            finally { DbUtils.Close(); }
        }

        /// <summary>
        /// 获取销售报表列表
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static List<t_delrep_list_model> GetDelRepList(long sid)
        {
            // Returns every report row for the store, in whatever order the database yields.
            List<t_delrep_list_model> list = new List<t_delrep_list_model>();

            try
            {
                string sql = @"select * from t_delrep_list where SID =" + sid;

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<t_delrep_list_model>(sql))
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetDelRepList:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return list;
        }

        /// <summary>
        /// 按类型保存交班打印信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateTypeHandOverPrn(List<t_type_handover_prn_Model> list, int type = 0)
        {
            try
            {
                // Rows for this SID and Type are deleted and then rewritten from list, so the
                // stored set ends up as the new list. The delete and the inserts are separate
                // statements. An exception partway through is logged and keeps only the rows
                // inserted so far. A null list throws after the delete has run.
                string str_sql = "delete from t_type_handover_prn where SID = @sid and Type= @type";

                var conn = DbUtils.getConnection();
                conn.Query(str_sql, new { sid = GlobalData.SPID, type = type });

                foreach (t_type_handover_prn_Model item in list)
                {
                    conn.Execute(@"INSERT into t_type_handover_prn VALUES (@ID,@SID,@ResID,@BillNO,@Amt,@Refund,@Discount,
                            @Prn,@Type,@BillType,@Tag1,@Tag2)", item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateTypeHandOverPrn:" + ex.Message);
            }
            finally { DbUtils.Close(); }
        }

        /// <summary>
        /// 按类型获取交班打印list
        /// </summary>
        /// <param name="spid"></param>
        /// <returns></returns>
        public static List<t_type_handover_prn_Model> GetTypeHandOverPrn(long spid, int type = 0)
        {
            List<t_type_handover_prn_Model> list = new List<t_type_handover_prn_Model>();

            try
            {
                // Reads back the same SID and Type pair that UpdateTypeHandOverPrn replaces.
                string sql = @"select * from t_type_handover_prn where SID =" + spid + " and Type= " + type;

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<t_type_handover_prn_Model>(sql))
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetTypeHandOverPrn:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return list;
        }

        /// <summary>
        /// Static lookup by member ID that keeps only the first row. It returns null when no row
        /// matches or the query fails.
        /// </summary>
        public static memberInfo GetMemberInfo(int memberid)
        {
            memberInfo info = null;
            try
            {
                string sql = @"select ID,OpenID,MemberNo,MemberType,NickName,CertificateNo,MobileNo,
                                                                ifnull(Birthday,'') as Birthday,Points,ReservePrice,isHalfDisc from member where DelFlag = 0 and ID= @memberid";

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<memberInfo>(sql, new { sid = GlobalData.SPID, memberid = memberid }))
                {
                    info = item;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetMemberInfo:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return info;
        }

        /// <summary>
        /// 提供退菜方式列表
        /// </summary>
        /// <returns></returns>
        public static List<paywayInfo> GetReturnPayWayList()
        {
            List<paywayInfo> items = new List<paywayInfo>();

            try
            {
                // Pay ways available for returns: active (Flag=0), PayFlag=1, and PayType strictly
                // between 4 and 14, so 5 through 13. They are ordered by OrderBy.
                string sql = "select * from paywayInfo where Flag=0 and SID=@sid and PayFlag=1 and PayType>4 and PayType<14 order by OrderBy";

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<paywayInfo>(sql, new { sid = GlobalData.SPID.ToString() }))
                {
                    items.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetReturnPayWayList:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return items;
        }

        /// <summary>
        /// 预结方式
        /// </summary>
        /// <returns></returns>
        public static List<paywayInfo> GetRevervePayWayList()
        {
            List<paywayInfo> items = new List<paywayInfo>();

            try
            {
                // Same filter as the return list, except it requires MarkFlag=1 and applies no
                // PayType range.
                string sql = "select * from paywayInfo where Flag=0 and SID=@sid and MarkFlag=1 and PayFlag=1 order by OrderBy";

                var conn = DbUtils.getConnection();
                foreach (var item in conn.Query<paywayInfo>(sql, new { sid = GlobalData.SPID.ToString() }))
                {
                    items.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetRevervePayWayList:" + ex.Message);
            }
            finally { DbUtils.Close(); }

            return items;
        }
    }
}
