/*
 * Stores, totals, refunds and synchronizes deposit rows in the depositdetail table, always
 * filtered or stamped with the global SPID and SID values. Save inserts a row, and the two total
 * queries sum payamt under different status filters. Return works out the refundable remainder
 * and, for WeChat or Alipay pay codes, confirms with the user and calls WechatPayReturn to refund
 * through the configured payment platform. It then saves a negative row with status 2 and writes
 * the refund id back onto the source row. UploadDepositList sends rows whose upflag is 0 and flags
 * the accepted ones, and DeleteDepositByDays removes only flagged rows older than a cutoff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using ZalroDex.Controls;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using ZalroDex.Ui.Main;

namespace ZalroDex.Service
{
    /// <summary>
    /// Holds no state of its own; every method reads store and SID scope from GlobalData and
    /// reaches the database through SqlDbUtils.
    /// </summary>
    public static class DepositService
    {
        /// <summary>
        /// 保存定金
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int Save(depositDetailInfo info)
        {
            // Of the 21 inserted columns, sid and storeid come from GlobalData and the other 19
            // from info; id, deductedamt and upflag are not in the column list.
            string sql = "insert into depositdetail(sid,storeid,masterid,tableid,tablename,localbillno,payid,paycode,payname,payamt,rate,rramt,wx_trade,wx_refund,wx_client_sn,remark,status,createtime,operid,opername,machno) values(@sid,@storeid,@masterid,@tableid,@tablename,@localbillno,@payid,@paycode,@payname,@payamt,@rate,@rramt,@wx_trade,@wx_refund,@wx_client_sn,@remark,@status,@createtime,@operid,@opername,@machno)";
            // The time is first passed through TableService.SetSqlMinDateTime; whenever the result
            // equals SqlDateTime.MinValue (compared through a string round-trip), the row is
            // stamped with the current time instead.
            info.createtime = TableService.SetSqlMinDateTime(info.createtime);
            if (info.createtime==Convert.ToDateTime(SqlDateTime.MinValue.ToString()))
            {
                info.createtime = DateTime.Now;
            }
            SqlParameter[] parameters = {
					                        new SqlParameter("@sid", GlobalData.SID),
                                            new SqlParameter("@storeid", GlobalData.SPID),
					                        new SqlParameter("@masterid", info.masterid),
					                        new SqlParameter("@tableid", info.tableid),
					                        new SqlParameter("@tablename", info.tablename),
					                        new SqlParameter("@localbillno", info.localbillno),
					                        new SqlParameter("@payid", info.payid),
                                            new SqlParameter("@paycode", info.paycode),
					                        new SqlParameter("@payname", info.payname),
					                        new SqlParameter("@payamt", info.payamt),
                                            new SqlParameter("@rate", info.rate),
					                        new SqlParameter("@rramt", info.rramt),
                                            new SqlParameter("@wx_trade", info.wx_trade),
					                        new SqlParameter("@wx_refund", info.wx_refund),
                                            new SqlParameter("@wx_client_sn", info.wx_client_sn),
					                        new SqlParameter("@remark", info.remark),
					                        new SqlParameter("@status", info.status),
					                        new SqlParameter("@createtime", info.createtime),
					                        new SqlParameter("@operid", info.operid),
					                        new SqlParameter("@opername", info.opername),
                                            new SqlParameter("@machno",info.machno)};

            // Result stays 0 unless the insert reports at least one affected row; callers such as
            // Return test for a value above 0.
            int Result = 0;
            try
            {
                if (SqlDbUtils.ExecuteSql(sql, parameters) > 0)
                {
                    Result = 1;
                }
                else
                {
                    // A zero row count is logged but not thrown, so the caller only sees 0.
                    LogHelper.NotesToFile("");
                }
            }
            catch(Exception ex)
            {
                // An exception is logged with its message and also yields 0, so a failed insert
                // never propagates.
                LogHelper.NotesToFile(""+ex.Message);
            }

            return Result;
        }

        /// <summary>
        /// 获得所有定金总额
        /// </summary>
        /// <param name="masterid"></param>
        public static decimal GetDepositTotalAmt(long masterid)
        {
            // Sums only status 1 rows for the bill; SUM over no rows gives NULL, which the check
            // below turns into zero.
            string sql = string.Format("select sum(payamt) from depositdetail where storeid={0} and sid={1} and masterid={2} and status=1", GlobalData.SPID, GlobalData.SID, masterid);
            try
            {
                object obDepositTotalAmt = SqlDbUtils.ExecuteObject(sql);
                // Covers both a null result and a database NULL, whose ToString is empty,
                // returning 0 in each case.
                if (obDepositTotalAmt == null || string.IsNullOrWhiteSpace(obDepositTotalAmt.ToString()))
                {
                    return Decimal.Zero;
                }
                return Convert.ToDecimal(obDepositTotalAmt);
            }
            catch (Exception ex)
            {
                // Any query or conversion error is logged and reported as a zero total rather than
                // thrown.
                LogHelper.NotesToFile("获得定金总额出错：" + ex.Message);
                return Decimal.Zero;
            }
        }


        /// <summary>
        /// 获得原始所有定金总额
        /// </summary>
        /// <param name="masterid"></param>
        public static decimal GetOrgDepositTotalAmt(long masterid)
        {
            // Uses status<3, so negative status 2 return rows are added in. Example: a 100 deposit
            // (status 1, left at 1 by Return) plus its -100 return row gives 0 here but 100 from
            // GetDepositTotalAmt.
            string sql = string.Format("select sum(payamt) from depositdetail where storeid={0} and sid={1} and masterid={2} and status<3", GlobalData.SPID, GlobalData.SID, masterid);
            try
            {
                object obDepositTotalAmt = SqlDbUtils.ExecuteObject(sql);
                if (obDepositTotalAmt == null || string.IsNullOrWhiteSpace(obDepositTotalAmt.ToString()))
                {
                    return Decimal.Zero;
                }
                return Convert.ToDecimal(obDepositTotalAmt);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("获得原始定金总额出错：" + ex.Message);
                return Decimal.Zero;
            }
        }

        /// <summary>
        /// 获得定金支付明细列表
        /// </summary>
        /// <param name="masterid"></param>
        /// <returns></returns>
        public static List<depositDetailInfo> GetDepositList(long masterid)
        {
            List<depositDetailInfo> depositlist = new List<depositDetailInfo>();
            // Returns rows of every status for the bill, ordered by id, with storeid repeated
            // under the column name spid.
            string sql = string.Format("select *,storeid as spid from depositdetail where storeid={0} and sid={1} and masterid={2} order by id", GlobalData.SPID, GlobalData.SID, masterid);
            return SqlDbUtils.ExecuteList<depositDetailInfo>(sql);
        }

        /// <summary>
        /// Changes only wx_refund on the row with the given id; status is left unchanged, and any
        /// database error is swallowed without logging.
        /// </summary>
        public static void UpdateReturnedDeposit(depositDetailInfo info)
        {
            string sql = "update depositdetail set wx_refund=@wx_refund where id=@id";
            SqlParameter[] parameters = { new SqlParameter("@id", info.id), new SqlParameter("@wx_refund", info.wx_refund) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameters);
            }
            catch 
            {
                
            }
        }

        /// <summary>
        /// 微信支付定金退款
        /// </summary>
        /// <param name="info">定金</param>
        /// <returns></returns>
        public static BusinessResult WechatPayReturn(depositDetailInfo info,decimal returnAmt)
        {
            // Stays empty unless a platform branch succeeds, and is returned as the Data of the
            // result.
            string wxrefund = "";

            string terminalsn = BaseService.GetWoSaiTerminalSN(GlobalData.SID);
            string terminalkey = BaseService.GetWoSaiTerminalKey(GlobalData.SID);
            // When the terminal serial number or key is blank, the whole refund block is skipped
            // and the method still returns success with an empty refund id.
            if (!string.IsNullOrWhiteSpace(terminalsn) && !string.IsNullOrWhiteSpace(terminalkey))
            {
                // A refund is attempted only for a row with a trade number and no recorded refund
                // id, so a row whose wx_refund was already written is rejected below.
                if (!string.IsNullOrWhiteSpace(info.wx_trade) && string.IsNullOrWhiteSpace(info.wx_refund))
                {
                    switch (BaseService.PaymentPlatform)
                    {
                        case EnumPaymentPlatform.ShouQianBa:
                            // Amounts go to the platform in fen: a returnAmt of 12.34 becomes
                            // 1234.
                            int AmtValueInt = Convert.ToInt32(returnAmt * 100);//金额，单位分

                            // A yyyyMMddHHmmss timestamp of the current time is passed as the
                            // second argument of the refund call.
                            string cTimeval = DateTime.Now.ToString("yyyyMMddHHmmss");
                            PaymentService.PaymentResult result = PaymentService.ShowQianBav2_refund(info.wx_trade, cTimeval, AmtValueInt.ToString());
                            if (result.Success)
                            {
                                wxrefund = result.OrderNo;
                            }
                            else
                            {
                                // A failed ShouQianBa refund returns at once with the platform
                                // message; no status query is made for this platform.
                                return new BusinessResult(false, "退款报错：" + result.Message);
                            }
                            break;
                        case EnumPaymentPlatform.LeShua:
                            //退款
                            LeshuaService.LeshuaPaymentResult leshuaPaymentResult = LeshuaService.Refund(info.wx_client_sn, info.wx_trade, Convert.ToInt32(returnAmt * 100).ToString());
                            if (leshuaPaymentResult.Success)
                            {
                                wxrefund = leshuaPaymentResult.refund_id;
                            }
                            else
                            {
                                // A non-blank RespCode or ResultCode other than "0000" fails
                                // immediately; only when both are blank or "0000" does the code
                                // fall through to a status query.
                                if (!string.IsNullOrWhiteSpace(leshuaPaymentResult.RespCode) && !leshuaPaymentResult.RespCode.Equals("0000"))
                                {
                                    return new BusinessResult(false, "退款报错-" + leshuaPaymentResult.Message);
                                }
                                if (!string.IsNullOrWhiteSpace(leshuaPaymentResult.ResultCode) && !leshuaPaymentResult.ResultCode.Equals("0000"))
                                {
                                    return new BusinessResult(false, "退款报错-" + leshuaPaymentResult.Message);
                                }
                                //退款失败（接口返回错误码）返回错误信息）
                                leshuaPaymentResult = LeshuaService.RefundQuery(info.wx_client_sn, info.wx_trade, leshuaPaymentResult);
                                if (leshuaPaymentResult.Success)//退款订单状态查询
                                {
                                    // Only query statuses 11, 10 and 0 count as refunded and
                                    // supply the refund id; any other status fails with the query
                                    // message.
                                    if (leshuaPaymentResult.status == 11 || leshuaPaymentResult.status == 10 || leshuaPaymentResult.status == 0)
                                    {
                                        wxrefund = leshuaPaymentResult.refund_id;
                                    }
                                    else
                                    {
                                        return new BusinessResult(false, "退款失败-" + leshuaPaymentResult.Message);
                                    }
                                }
                                else
                                {
                                    return new BusinessResult(false, "退款查询失败" + leshuaPaymentResult.Message);
                                }
                            }
                            break;
                        case EnumPaymentPlatform.NorvaNo:
                            // Passes both the refund amount and the full payamt in fen: with
                            // payamt 50 and deductedamt 20, the call gets "3000" and "5000". The
                            // refund id is read from leshua_order_id.
                            NorvaNoService.NorvaNoResult norvanoResult = NorvaNoService.Refund(info.wx_client_sn, info.wx_trade, Convert.ToInt32(returnAmt * 100).ToString(), Convert.ToInt32(info.payamt * 100).ToString());
                            if (norvanoResult.Success)
                            {
                                wxrefund = norvanoResult.leshua_order_id;
                            }
                            else
                            {
                                // Applies the same two-code rule as the LeShua branch before
                                // falling back to a refund status query.
                                if (!string.IsNullOrWhiteSpace(norvanoResult.RespCode) && !norvanoResult.RespCode.Equals("0000"))
                                {
                                    return new BusinessResult(false, "退款报错-" + norvanoResult.Message);
                                }
                                if (!string.IsNullOrWhiteSpace(norvanoResult.ResultCode) && !norvanoResult.ResultCode.Equals("0000"))
                                {
                                    return new BusinessResult(false, "退款报错-" + norvanoResult.Message);
                                }
                                //退款失败（接口返回错误码）返回错误信息）
                                norvanoResult = NorvaNoService.RefundQuery(info.wx_client_sn, info.wx_trade, norvanoResult);
                                if (norvanoResult.Success)//退款订单状态查询
                                {
                                    // Accepts the same three query statuses as the LeShua branch.
                                    if (norvanoResult.status == 11 || norvanoResult.status == 10 || norvanoResult.status == 0)
                                    {
                                        wxrefund = norvanoResult.leshua_order_id;
                                    }
                                    else
                                    {
                                        return new BusinessResult(false, "退款失败-" + norvanoResult.Message);
                                    }
                                }
                                else
                                {
                                    return new BusinessResult(false, "退款查询失败" + norvanoResult.Message);
                                }
                            }
                            break;
                        default:
                            // Any other platform value fails with an empty message.
                            return new BusinessResult(false, "");

                    }
                }
                else
                {
                    return new BusinessResult(false, "无交易支付订单号 不进行撤销操作");
                }
            }
            // Reached on success or when terminal credentials are blank; in the latter case Data
            // is an empty string.
            return new BusinessResult(true, "", wxrefund);
        }

        /// <summary>
        /// 退定金
        /// </summary>
        /// <param name="detailInfo"></param>
        /// <returns></returns>
        public static int Return(depositDetailInfo detailInfo)
        {
            string refund = "";
            // The refundable amount is payamt less deductedamt: 100 paid with 30 deducted leaves
            // 70. Zero or less returns 1 without writing anything.
            decimal returnAmt =  detailInfo.payamt - detailInfo.deductedamt ;
            if (returnAmt <= decimal.Zero)
            {
                return 1;
            }
            // Only WeChat and Alipay pay codes are refunded online; every other pay code goes
            // straight to writing the return row with an empty refund id.
            if (detailInfo.paycode==Constants.PAY_WECHAT || detailInfo.paycode==Constants.PAY_ALIPAY)
            {
                AlipayReturnWarning dialog = new AlipayReturnWarning(detailInfo.payname);
                // Only a false dialog result cancels, returning -1 with nothing written.
                if (dialog.ShowDialog()==false)
                {
                    return -1;
                }
                BusinessResult businessResult = WechatPayReturn(detailInfo, returnAmt);
                if (!businessResult.Success)
                {
                    // The platform error is shown to the user and -1 is returned before any row is
                    // saved.
                    CMessageBox.Show(businessResult.Message);
                    return -1;
                }
                else
                {
                    if (businessResult.Data != null)
                    {
                        refund = businessResult.Data.ToString();
                    }
                }
            }
            // The return row starts from a DeepClone of the source row, so it keeps masterid,
            // table, bill and pay fields.
            depositDetailInfo returnInfo = detailInfo.DeepClone();
            // Amounts are stored negated, so a return of 70 gives payamt and rramt of -70, which
            // lets status<3 sums net it out.
            returnInfo.payamt = returnAmt * -1;
            returnInfo.rramt = returnAmt * -1;
            returnInfo.status = 2;
            // On the return row, wx_trade holds the refund id from the platform, not the original
            // trade number.
            returnInfo.wx_trade = refund;
            returnInfo.createtime = DateTime.Now;
            // The logged-in user id must parse as an int; int.Parse throws otherwise, and this
            // call is not inside a try block.
            returnInfo.operid = int.Parse(BaseService.GetLoginUserId());
            returnInfo.opername = BaseService.GetLoginUserName();

            //保存到定金表

            if (Save(returnInfo)>0)
            {
                // Only after the return row is saved does the source row get its wx_refund, which
                // makes a later online refund of that row fail the trade check in WechatPayReturn.
                depositDetailInfo origInfo = detailInfo.DeepClone();
                origInfo.wx_refund = refund;
                // 修改原始的微信退款
                UpdateReturnedDeposit(origInfo);
                LogHelper.NotesToFile(string.Format("定金退款成功: 单据号：{0} 生产订单：{1} 支付方式： {2} 金额 {3} 抵扣金额 {4} 本次操作退款金额{5}", origInfo.localbillno, origInfo.tablename, origInfo.payname, origInfo.payamt, origInfo.deductedamt, returnAmt));
                return 1;
            }
            else
            {
                // Reached when Save returns 0; any platform refund requested above has already
                // been sent.
                CMessageBox.Show("定金退款失败");
                return -1;
            }
        }

        /// <summary>
        /// 定金退款最后手动退款
        /// </summary>
        /// <param name="list"></param>
        public static void ReturnBySettle(long masterid,List<depositDetailInfo> list = null)
        {
            // When the caller passes a list, its in-memory deductedamt values are written to the
            // database before each refund. When the list is read from the database, those values
            // are already stored, so the write is skipped.
            bool deduct = true;
            if (list == null)
            {
                list = GetDepositList(masterid);
                deduct = false;
            }
            if (list == null || list.Count() <= 0)
            {
                return;
            }
            foreach (depositDetailInfo info in list)
            {
                // Only status 1 rows are refunded, so status 2 return rows in the list are passed
                // over.
                if (info.status != 1)
                {
                    continue;
                }
                if (deduct)
                {
                    UpdateDeductedAmt(info); //保存一下抵扣金额
                }
                // The result of Return is ignored: a cancelled or failed row does not stop the
                // loop over the others.
                Return(info);
            }
        }
        public static void UpdateDeductedAmt(List<depositDetailInfo> list)
        {
            if (list == null || list.Count() <= 0)
            {
                return;
            }
            foreach (depositDetailInfo info in list)
            {
                // Unlike the single-row overload called from ReturnBySettle, this skips rows whose
                // deducted amount is zero as well as rows whose status is not 1.
                if (info.status != 1 || info.deductedamt == decimal.Zero)
                {
                    continue;
                }
                UpdateDeductedAmt(info);
            }
        }
        public static void UpdateDeductedAmt(depositDetailInfo info)
        {
            // Writes deductedamt by row id; any database error is swallowed.
            string sql = "update depositdetail set deductedamt=@deductedamt where id=@id";
            SqlParameter[] parameters = { new SqlParameter("@id", info.id), new SqlParameter("@deductedamt", info.deductedamt) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameters);
            }
            catch
            {

            }
        }
        public static List<salePayWayInfo> GetDepositAmtListByHandOver(queryInfo info)
        {
            List<salePayWayInfo> list = new List<salePayWayInfo>();
            // Builds the handover query from parts. Operator and date filters are added only when
            // UserID is above 0 or the dates are non-blank, and single quotes in text values are
            // doubled.
            string sqlsalelist = string.Format("select * from depositdetail where storeid={0} and sid={1}", GlobalData.SPID, GlobalData.SID);

            if (info.UserID > 0)
            {
                sqlsalelist += " and operid=" + info.UserID.ToString() + " ";
            }
            //根据用户选择的时间查询
            if (!string.IsNullOrWhiteSpace(info.MinDate))
            {
                // Both date bounds are strict, so rows stamped exactly at MinDate or MaxDate are
                // excluded.
                sqlsalelist += " and createtime>'" + info.MinDate.Replace("'", "''") + "' ";
            }
            if (!string.IsNullOrWhiteSpace(info.MaxDate))
            {
                sqlsalelist += " and createtime<'" + info.MaxDate.Replace("'", "''") + "' ";
            }
            string deviceCode = BaseService.GetDeviceCode(GlobalData.SID);
            // A null device code concatenates as empty text, giving machno='' so that only rows
            // with an empty machine number match.
            sqlsalelist += " and machno='" + (deviceCode == null ? null : deviceCode.Replace("'", "''")) + "' ";//机器号
            sqlsalelist += " and status=1 ";//已收

            // The depositdetail columns are mapped onto salePayWayInfo objects by ExecuteList.
            list = SqlDbUtils.ExecuteList<salePayWayInfo>(sqlsalelist);

            return list;
        }

        public static void TableChange(long masterid, tableInfo newTable)
        {
            // Moves every row of the bill to the new table regardless of status, including return
            // rows; errors are swallowed.
            string sql = "update depositdetail set tableid=@tableid,tablename=@tablename where masterid=@masterid";
            SqlParameter[] parameters = { new SqlParameter("@masterid", masterid), new SqlParameter("@tableid", newTable.ID), new SqlParameter("@tablename", newTable.Name) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameters);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获得上传未上传的定金
        /// </summary>
        /// <returns></returns>
        public static List<depositDetailInfo> GetUpLoadDepositList()
        {
            List<depositDetailInfo> list = new List<depositDetailInfo>();
            // Selects rows with upflag 0 of any status, so return rows are uploaded too.
            string sql = string.Format("select *,storeid as spid from depositdetail where storeid='{0}' and sid={1} and upflag=0 ", GlobalData.SPID, GlobalData.SID);
            return SqlDbUtils.ExecuteList<depositDetailInfo>(sql);
        }
        /// <summary>
        /// 更改上传标志
        /// </summary>
        /// <param name="id"></param>
        public static void UpdateUpFlag(int id)
        {
            // Flags a single row as uploaded so GetUpLoadDepositList stops returning it; errors
            // are swallowed.
            string sql = "update depositdetail set upflag=1 where id=@id";
            SqlParameter[] parameters = { new SqlParameter("@id", id) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameters);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 上传流水
        /// </summary>
        public static void UploadDepositList()
        {

            // Uploading runs only in table mode 1 (main machine). In any other mode it returns at once.
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                // The mode is compared as the string form of the ShowTableMode.Sqlite value.
                return;
            }
            // An empty list returns without any request.
            List<depositDetailInfo> list = GetUpLoadDepositList();
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                string uploadcmd = "UploadDepositList";
                // The whole pending list is sent as one JSON array together with a command name.
                string jsonstr = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                string result = ClientSynRequest.TableUpdate(uploadcmd, jsonstr, 0);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    //解析结果
                    Newtonsoft.Json.Linq.JObject jobjectA = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
                    //上传成功的流水
                    Newtonsoft.Json.Linq.JArray salelist = (Newtonsoft.Json.Linq.JArray)jobjectA["uploadlist"];
                    foreach (Newtonsoft.Json.Linq.JToken item in salelist)
                    {
                        Newtonsoft.Json.Linq.JObject jobject = (Newtonsoft.Json.Linq.JObject)item;
                        //请求结果正常
                        if (ClientSynRequest.isSuccess(jobject))
                        {
                            //更新上传标志
                            UpdateUpFlag(Convert.ToInt32(jobject["id"]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A request, cast or parse error is logged; rows not yet flagged stay pending.
                LogHelper.NotesToFile("上传定金出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 根据指定天数删除定金记录
        /// </summary>
        /// <param name="days"></param>
        public static void DeleteDepositByDays(int days = 30)
        {

            // Uses the same mode guard as UploadDepositList, so deletion runs only where uploading
            // runs.
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return;
            }

            // Deletes only rows already flagged as uploaded; getdate()-{2} subtracts whole days,
            // so the default 30 keeps the last 30 days. The values are formatted into the text,
            // which leaves the parameter array below empty.
            string sql = string.Format("delete from depositdetail where storeid='{0}' and sid={1} and upflag=1 and createtime<getdate()-{2}", GlobalData.SPID, GlobalData.SID, days);
            SqlParameter[] parameters = { };

            try
            {
                SqlDbUtils.ExecuteSql(sql, parameters);
            }
            catch
            {
                
            }
        }


    }
}
