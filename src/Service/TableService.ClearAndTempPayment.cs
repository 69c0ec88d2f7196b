/*
 * Handles a table's bills around settlement. It clears a settled table by returning its deposits
 * and deleting its bill, works out how far a bill falls short of the table's minimum spend, opens
 * a new bill for a table, and checks tables against the reverse-settlement list. It also keeps
 * temporary payments: InsertTempPayment makes one new temppaymentid shared by all of a batch's
 * payment rows, and the other temp-payment methods take that ID to tag, read, reset or delete the
 * bill's detail and payment rows. All state is held in static fields, so it is shared by every
 * caller in the process.
 */
using ZalroDex.Common;
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        /// <summary>
        /// Static, so one value is shared by every caller in the process; nothing in this part of
        /// the class reads or sets these flags.
        /// </summary>
        public static bool GenBarCodeDishWorking = false;
        public static bool TablePayWorking = false;

        /// <summary>
        /// Shared static list, created empty once for the process.
        /// </summary>
        private static List<barCodeDishMxInfo> barCodeDishMxList = new List<barCodeDishMxInfo>();

        /// <summary>
        /// 特殊收费
        /// </summary>
        public static List<saleServiceAmtInfo> SaleServiceAmtList = new List<saleServiceAmtInfo>();

        /// <summary>
        /// 反结账台位明细
        /// </summary>
        public static List<tableInfo> ReverseTableList = new List<tableInfo>();

        /// <summary>
        /// 清空餐台：退回押金，删除主单、明细及餐台信息
        /// </summary>
        public static void ClearTables(saleMasterInfo master)
        {
            // Runs first, while the bill's master ID still points at existing rows; the deletes
            // below come after it.
            DepositService.ReturnBySettle(master.ID, null);

            //删除主单表，明细表
            DeleteSaleInfo(master.ID);

            //删除餐台单身信息
            DeleteDaTaiTableInfo(master.TableID.Value);
            // Two separate deletes run for the same table ID, the class's own one above and this
            // DbService one. master.TableID must have a value, or .Value throws before the
            // positive-ID check below is reached.
            DbService.DeleteDaTaiTableInfo(master.TableID.Value);
            // Logs the bill number followed by a decoded message.
            LogHelper.NotesToFile(master.BillNo + StringCipher.Decode(~-245955654 ^ 246349097));
            // The screen refresh only happens for a positive table ID; the clearing steps above
            // run in every case.
            if (master.TableID > 0)
            {
                //结账后刷新中控屏信息,开启线程
                Thread refreshThread = new Thread(new ThreadStart(() => RefreshControlScreen(master)));
                // The refresh runs on its own STA thread so ClearTables returns without waiting.
                // IsBackground lets the process exit even if the thread is still running.
                refreshThread.SetApartmentState(ApartmentState.STA);
                refreshThread.IsBackground = true;
                refreshThread.Start();
            }
        }

        /// <summary>
        /// Returns how much more the bill must reach to meet the table's minimum spend, or zero
        /// when it is already met. Zero is also returned for a null table, a table ID with no
        /// stored row, or a minimum of zero or less. For example, with minsalestype 1, Person 4 and
        /// minsalesamt 50, the minimum is 200. Qualifying items of 150 plus a service charge of 20
        /// (minsalesamtflag 1) count as 170, so the method returns 30.
        /// </summary>
        public static decimal GetTableMinSalesDiffAmt(saleMasterInfo masterInfo, tableInfo currentTable, ObservableCollection<billItemInfo> detailList)
        {
            if (currentTable == null)
            {
                return decimal.Zero;
            }

            // The minimum-spend settings come from the stored table row, while the head count used
            // for per-person minimums comes from the currentTable passed in.
            tableInfo tableInfo = DbService.QueryTableInfoByID(currentTable.ID);
            if (tableInfo == null)
            {
                return decimal.Zero;
            }

            if (tableInfo.minsalesamt <= decimal.Zero)
            {
                return decimal.Zero;
            }

            decimal countedAmt = default(decimal);
            foreach (billItemInfo dataItem in detailList)
            {
                // Only items with minsaleflag 1 count toward the minimum, each at its goods amount
                // plus its added amount.
                if (dataItem.minsaleflag != 1)
                {
                    continue;
                }

                countedAmt += dataItem.GoodsAmount + dataItem.AddAmt;
            }

            if (tableInfo.minsalesamtflag == 1)
            {
                // The service charge is added only when the table's minsalesamtflag is 1; a null
                // ServiceAmt counts as zero.
                countedAmt += (!masterInfo.ServiceAmt.HasValue) ? decimal.Zero : masterInfo.ServiceAmt.Value;
            }

            decimal minimumAmt = default(decimal);
            // Type 0 is a fixed minimum and type 1 is per person, rounded to 2 places. Any other
            // type leaves the minimum at zero, so the method returns zero.
            switch (tableInfo.minsalestype)
            {
                case 0:
                    minimumAmt = tableInfo.minsalesamt;
                    break;
                case 1:
                    minimumAmt = Math.Round(currentTable.Person * tableInfo.minsalesamt, 2);
                    break;
            }

            if (countedAmt < minimumAmt)
            {
                return minimumAmt - countedAmt;
            }

            return decimal.Zero;
        }

        /// <summary>
        /// Empties the caller's collection and refills it from a query on the given master ID, so
        /// UI bindings on list see the new rows in place.
        /// </summary>
        public static void GetSaleDetailGroupListByID(long masterid, ObservableCollection<saleDetailInfo> list)
        {
            list.Clear();
            try
            {
                // The master ID is appended into the SQL text as a number.
                string sql = StringCipher.Decode(unchecked(1789250806 + 1077110418) ^ -1428213002) + masterid;
                sql += StringCipher.Decode(1026195506 ^ 1026327400);
                foreach (saleDetailInfo item in SqlDbUtils.ExecuteList<saleDetailInfo>(sql))
                {
                    list.Add(item);
                }
                if (list.Count > 0)
                {
                    // OrderBy returns a new sequence and leaves list untouched, so the sorted copy
                    // has to be written back into the same collection; callers that bound to list
                    // then see rows ordered by ID.
                    list.OrderBy(w => w.ID).ToList().ToObservableCollection(list);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not thrown again; list may then hold the rows added before
                // the failure.
                LogHelper.NotesToFile(StringCipher.Decode(-1791192739 ^ 967898168 ^ -1400215855) + ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Inserts a bill for a copy of the table and returns 1 when a row is inserted, otherwise
        /// 0. Working on a deep clone keeps the OpenTime change away from the caller's table
        /// object.
        /// </summary>
        public static int MealOrderFounding(tableInfo table, int skipOriginalProducts = 0)
        {
            tableInfo tableCopy = table.DeepClone<tableInfo>();
            string sql = StringCipher.Decode(730917450 ^ 731310520);
            tableCopy.OpenTime = SetSqlMinDateTime(tableCopy.OpenTime);
            // After SetSqlMinDateTime, an open time equal to the SQL Server minimum date counts as
            // unset and is replaced with the current time.
            if (tableCopy.OpenTime == Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MinValue.ToString()))
            {
                tableCopy.OpenTime = DateTime.Now;
            }
            SqlParameter[] parameterArray = new SqlParameter[] {
                new SqlParameter(StringCipher.Decode(846165523 ^ 845979483), SystemInfo.SID),
                new SqlParameter(StringCipher.Decode(unchecked(1547282068 + -739177282) ^ 808016390), SystemInfo.SPID),
                new SqlParameter(StringCipher.Decode(-1237288466 ^ -1236931904), GetMaxBillNo()),
                new SqlParameter(StringCipher.Decode(730917450 ^ 731054898), tableCopy.ID),
                new SqlParameter(StringCipher.Decode(349566984 ^ 349203272), tableCopy.Code),
                new SqlParameter(StringCipher.Decode(438055886 ^ 437887130), tableCopy.Person),
                new SqlParameter(StringCipher.Decode(1927668741 ^ 1927313257), tableCopy.OperCode),
                new SqlParameter(StringCipher.Decode(677100924 ^ -908260886 ^ -511353330), tableCopy.OpenTime),
                new SqlParameter(StringCipher.Decode(-205728044 ^ -205961898), tableCopy.BillType),
                new SqlParameter(StringCipher.Decode(-1465673322 ^ -1465513458), tableCopy.serveid),
                new SqlParameter(StringCipher.Decode(-334522638 ^ -334887586), tableCopy.ordernumber == null ? "" : tableCopy.ordernumber),
                new SqlParameter(StringCipher.Decode(-1465673322 ^ -1465880490), tableCopy.OperID)
            };
            int result = 0;
            try
            {
                // The bill serial is updated only after a row is inserted; with skipOriginalProducts
                // other than 0 the original products are not generated.
                if (SqlDbUtils.ExecuteSql(sql, parameterArray) > 0)
                {
                    upSqlMasterServeId();
                    if (skipOriginalProducts == 0)
                    {
                        LogHelper.NotesToFile(StringCipher.Decode(-1639355269 ^ -1638962777) + tableCopy.TypeID);
                        GenOriginalProduct(tableCopy);
                    }
                    result = 1;
                }
                else
                {
                    // When the insert affected no rows, the order number is updated using the
                    // original table's values, not the copy's.
                    UpdatOrdernumber(table.ordernumber, table.SPID, table.BillNo, table.ID);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from GenOriginalProduct after a successful insert,
                // is logged and leaves the result at 0.
                LogHelper.NotesToFile(StringCipher.Decode(821117701 ^ 821511425) + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns -1 when the table matches an entry in ReverseTableList by both Code and ID, and
        /// the user answers anything but Yes or showmsg is false. Otherwise it returns 1, and that
        /// includes a null or empty list.
        /// </summary>
        public static int ReverseTableCheck(tableInfo table, bool showmsg = true)
        {
            if (ReverseTableList != null && ReverseTableList.Count() > 0)
            {
                if (ReverseTableList.Any(u => u.Code == table.Code && u.ID == table.ID))
                {
                    if (showmsg)
                    {
                        CMessageBoxResult answer = CMessageBox.Show(StringCipher.Decode(730917450 ^ 731018042) + table.Name + StringCipher.Decode(-503318854 ^ -503713552), CMessageBoxButton.YesNO);
                        if (answer != CMessageBoxResult.Yes)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Builds one barCodeTablePayMxInfo per payment, all tagged with a single new
        /// temppaymentid, and saves them in one InsertAppPayRecord call. It returns -1 if that call
        /// reports a negative result, otherwise 1. tempPayID is set before anything else, so the
        /// caller gets it even on failure. An empty payList still calls InsertAppPayRecord with an
        /// empty list.
        /// </summary>
        public static int InsertTempPayment(saleMasterInfo masterInfo, List<salePayWayInfo> payList, out string tempPayID)
        {
            tempPayID = BaseService.GetVarcharPrimaryID();
            List<barCodeTablePayMxInfo> barCodeTablePayMxInfoList = new List<barCodeTablePayMxInfo>();
            foreach (salePayWayInfo payment in payList)
            {
                barCodeTablePayMxInfo payMxInfoItem = new barCodeTablePayMxInfo()
                {
                    BizType = 99,
                    SID = SystemInfo.SID,
                    SPID = SystemInfo.SPID,
                    ClientSN = string.IsNullOrWhiteSpace(payment.wx_client_sn) ? "" : payment.wx_client_sn,
                    TradeNo = string.IsNullOrWhiteSpace(payment.wx_trade) ? "" : payment.wx_trade,
                    TotalAmount = payment.PayAmt.Value,
                    NetAmount = payment.RRAmt.Value,
                    MasterID = payment.MasterID,
                    TableID = masterInfo.TableID.Value,
                    PayCode = payment.PayCode,
                    PayName = payment.PayName,
                    Voucher = string.IsNullOrWhiteSpace(payment.Voucher) ? "" : payment.Voucher,
                    MemberID = payment.MemberID,
                    temppaymentid = tempPayID,
                    changeamt = payment.ChangeAmt.HasValue ? payment.ChangeAmt.Value : decimal.Zero,
                    operid = int.Parse(BaseService.GetLoginUserId())
                };
                barCodeTablePayMxInfoList.Add(payMxInfoItem);
            }
            if (InsertAppPayRecord(barCodeTablePayMxInfoList) < 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Runs a parameterised update keyed by id with the given flag. Any exception is swallowed,
        /// so the caller cannot tell whether the update took effect.
        /// </summary>
        public static void UpdateTableTempPayment(long id, int flag)
        {
            string sql = StringCipher.Decode(-148279062 ^ 514179842 ^ -376785526);
            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter(StringCipher.Decode(unchecked(553515579 + 1642175732) ^ -2099480185), id), new SqlParameter(StringCipher.Decode(1730708764 ^ -2123649635 ^ -431673457), flag) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameterArray);
            }
            catch
            { }
        }

        /// <summary>
        /// Tags the bill's detail rows with a temppaymentid through a parameterised statement.
        /// Errors are swallowed silently.
        /// </summary>
        public static void UpdateDetailTempPaymentID(long masterid, string temppaymentid)
        {
            string sql = StringCipher.Decode(48625501 ^ 48492609);
            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter(StringCipher.Decode(2034057018 ^ 2034161240), masterid), new SqlParameter(StringCipher.Decode(unchecked(1789250806 + 1077110418) ^ -1428366536), temppaymentid) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameterArray);
            }
            catch
            { }
        }

        /// <summary>
        /// 发生反结账且存在换台的情况时，将对应菜品的tempid设置为空
        /// </summary>
        public static void ResetDetailTempPaymentID(long masterid, string temppaymentid)
        {
            // The log line below runs only if the statement did not throw; a failure is swallowed
            // without any log.
            string sql = StringCipher.Decode(unchecked(152882073 - 827726992) ^ -675240189);
            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter(StringCipher.Decode(unchecked(-231619338 - -573989263) ^ 342609895), masterid), new SqlParameter(StringCipher.Decode(152882073 - 827726992 ^ -675067975), temppaymentid) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameterArray);
                LogHelper.NotesToFile(StringCipher.Decode(797571752 ^ 797962824) + temppaymentid);
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes the rows for one temppaymentid. Both the success and the failure are logged, and
        /// a failure is not thrown again.
        /// </summary>
        public static void DeleteTempPaymentInfo(string temppaymentid)
        {
            string sql = StringCipher.Decode(-1657744694 ^ -1657349578);
            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter(StringCipher.Decode(2034057018 ^ 2033768330), temppaymentid) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameterArray);
                LogHelper.NotesToFile(StringCipher.Decode(1755544455 ^ 1755673093) + temppaymentid);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StringCipher.Decode(unchecked(-231619338 - -573989263) ^ 342765343) + ex.Message);
            }
        }

        /// <summary>
        /// Reads the bill's detail rows selected by the decoded query around the master ID, then
        /// attaches each row's memos from GetMemoInfo.
        /// </summary>
        public static List<saleDetailInfo> GetDetailInfoWithOutTempPayment(long masterid)
        {
            List<saleDetailInfo> list = new List<saleDetailInfo>();
            // The master ID is appended into the SQL text as a number.
            string strSql = StringCipher.Decode(438055886 ^ 437881386) + masterid + StringCipher.Decode(-904818320 ^ -904423238);
            list = SqlDbUtils.ExecuteList<saleDetailInfo>(strSql);

            List<saleMemoInfo> memoList = GetMemoInfo(masterid);
            // Memos are matched to detail rows by DetailID; each row's SaleMemoList must already be
            // non-null.
            if (memoList.Count > 0)
            {
                foreach (saleDetailInfo detailItem in list)
                {
                    List<saleMemoInfo> detailMemos = memoList.FindAll(m => m.DetailID == detailItem.ID);
                    foreach (saleMemoInfo memoItem in detailMemos)
                    {
                        detailItem.SaleMemoList.Add(memoItem);
                    }
                }
            }

            if (list == null)
            {
                list = new List<saleDetailInfo>();
            }
            return list;
        }

        /// <summary>
        /// Reads one total from the decoded query for the given master ID.
        /// </summary>
        public static decimal GetDetailRRAmtWithOutTempPayment(long masterid)
        {
            string strSql = StringCipher.Decode(1171221285 << 6 ^ 1943847766) + masterid + StringCipher.Decode(32247355 ^ 32114673);
            decimal total;
            total = default(decimal);
            try
            {
                object result = SqlDbUtils.ExecuteObject(strSql);
                // A null result gives a total of zero; an error while reading or converting is
                // logged and passed on to the caller.
                if (result != null)
                {
                    total = Convert.ToDecimal(result);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(ex.Message);
                throw;
            }
            return total;
        }

        /// <summary>
        /// Reads the bill's detail rows that match one temppaymentid, then attaches each row's
        /// memos in the same way as GetDetailInfoWithOutTempPayment.
        /// </summary>
        public static List<saleDetailInfo> GetSaleDetailByTempPayment(long masterid, string temppaymentid)
        {
            List<saleDetailInfo> list = new List<saleDetailInfo>();
            // A null temppaymentid is treated as empty, and single quotes are doubled so the ID
            // sits inside an SQL string literal.
            string strSql = StringCipher.Decode(unchecked(-(-1670387989)) ^ 1670750449) + masterid + StringCipher.Decode(-302047094 ^ -1966342204 ^ 1731384776) + (temppaymentid ?? "").Replace("'", "''") + StringCipher.Decode(-1639355269 ^ -1639371117);
            list = SqlDbUtils.ExecuteList<saleDetailInfo>(strSql);

            List<saleMemoInfo> memoList = GetMemoInfo(masterid);
            // Each memo goes to the detail row whose ID equals its DetailID, and each row's
            // SaleMemoList must already be non-null.
            if (memoList.Count > 0)
            {
                foreach (saleDetailInfo detailItem in list)
                {
                    List<saleMemoInfo> detailMemos = memoList.FindAll(m => m.DetailID == detailItem.ID);
                    foreach (saleMemoInfo memoItem in detailMemos)
                    {
                        detailItem.SaleMemoList.Add(memoItem);
                    }
                }
            }

            if (list == null)
            {
                list = new List<saleDetailInfo>();
            }
            return list;
        }

        /// <summary>
        /// Builds the query from a base filter on the current SPID and SID, then appends optional
        /// filters and a fixed tail. With UserID 0 and blank MinDate and MaxDate, only the base and
        /// the tail are used.
        /// </summary>
        public static List<salePayWayInfo> GetTempPaymentListByHandOver(queryInfo info)
        {
            List<salePayWayInfo> list = new List<salePayWayInfo>();
            string strSqlWhere = string.Format(StringCipher.Decode(-346378035 ^ -346244605), SystemInfo.SPID, SystemInfo.SID);
            if (info.UserID > 0)
            {
                // The user filter is added only for a positive UserID; the ID is appended as a
                // number.
                strSqlWhere = strSqlWhere + StringCipher.Decode(1171221285 << 6 ^ 1943848244) + info.UserID + StringCipher.Decode(unchecked(-(-1726033777)) ^ 1726049689);
            }
            if (!string.IsNullOrWhiteSpace(info.MinDate))
            {
                // Date bounds are inserted as text with single quotes doubled; a blank bound adds
                // no filter.
                strSqlWhere = strSqlWhere + StringCipher.Decode(~1362267712 ^ -1362395863) + info.MinDate.Replace("'", "''") + StringCipher.Decode(-366018527 ^ -366001463);
            }
            if (!string.IsNullOrWhiteSpace(info.MaxDate))
            {
                strSqlWhere = strSqlWhere + StringCipher.Decode(unchecked(-(1899834594)) ^ -1899700260) + info.MaxDate.Replace("'", "''") + StringCipher.Decode(-473971603 ^ -473987451);
            }
            strSqlWhere += StringCipher.Decode(897941220 ^ 897806858);

            strSqlWhere += StringCipher.Decode(797571752 ^ 797964160);
            list = SqlDbUtils.ExecuteList<salePayWayInfo>(strSqlWhere);
            return list;
        }

        /// <summary>
        /// Updates the amount for the given id with a parameterised statement. Errors are swallowed
        /// silently.
        /// </summary>
        public static void UpdateTableTempPaymentDecAmount(long id, decimal decamt)
        {
            string sql = StringCipher.Decode(-1357550151 ^ -1357684517);
            SqlParameter[] parameterArray = new SqlParameter[] { new SqlParameter(StringCipher.Decode(~1827200324 ^ -1827353581), id), new SqlParameter(StringCipher.Decode(-1505313199 ^ -792637446 ^ 1988231645), decamt) };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameterArray);
            }
            catch
            { }
        }

        /// <summary>
        /// 结账后刷新中控屏：此功能的代码不在本源码中，只记日志
        /// </summary>
        private static void RefreshControlScreen(saleMasterInfo master)
        {
            // Runs on the background thread started by ClearTables, so this log write happens off
            // the caller's thread.
            LogHelper.NotesToFile("RefreshControlScreen：此功能不在本源码中，" + master.BillNo);
        }
    }
}
