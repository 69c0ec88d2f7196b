/*
 * Lookups and small updates against the local SQLite database, covering print-item order, report
 * upload, schema checks, operators, waiters, reasons, print-log status, type discounts, sale
 * masters and payment rows. Most methods take a connection from DbUtils.getConnection, run one or
 * a few Dapper calls, and call DbUtils.Close in a finally block, so calls do not depend on each
 * other's order. Apart from that connection, the state they read is GlobalData.SID and, in some
 * queries, GlobalData.StoreType. Errors are mostly caught inside: lookups then fall back to null,
 * 0, false or an empty collection, some after a line in the log file, and a few writes also show a
 * message box. UpdateAllUserRep runs no query itself; it gets report item sets through
 * PrnRepService and sends them with ClientSynRequest.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using Dapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {
        public static void PrnItemMoveDown(string sRepName, string sMemo, int iAreaSort)
        {
            try
            {
                // iOrder is the item's current sort value; iOrderNext is later compared with it to
                // decide whether to stop.
                int iOrder = 1;
                int iOrderNext = 1;
                // ExecuteScalar gives the first column of the first row. The sort value therefore
                // comes from whichever row of this report and area the database returns first.
                string sql = "SELECT PItemSort FROM cysboprnitem WHERE orgid=" + GlobalData.SID.ToString() + " AND PRCode=@PRCode AND Areasort=" + iAreaSort.ToString();
                object result = null;
                try
                {
                    result = DbUtils.getConnection().ExecuteScalar(sql, new { PRCode = sRepName });
                }
                catch (Exception ex) { }
                finally
                {
                    DbUtils.Close();
                }
                if (result != null)
                {
                    // A value that is not an integer makes Int32.Parse throw, and the outer catch
                    // logs it. A query error is swallowed in the catch above and leaves result
                    // null.
                    iOrder = Int32.Parse(result.ToString());
                }
                else
                {
                    // When no row is found, 10000 is used so that the range check below returns at
                    // once.
                    iOrder = 10000;
                }
                // Anything below 1 or at 10000 or above is left where it is. Values
                // from 1 to 9999 are reserved for ordering.
                if (iOrder < 1 || iOrder >= 10000)
                {
                    return;
                }
                #region //判断下移后的行的Memo为空不动
                // Counts every row of the report whose MEMO equals sMemo, in any area. The move
                // stops when this count equals the current sort value, e.g. iOrder 3 and three
                // matching rows.
                sql = "SELECT COUNT(*) FROM cysboprnitem WHERE orgid=" + GlobalData.SID.ToString() + " AND PRCode=@PRCode AND  MEMO =@MEMO";
                try
                {
                    result = DbUtils.getConnection().ExecuteScalar(sql, new { PRCode = sRepName, MEMO = sMemo });
                }
                catch (Exception ex) { }
                finally
                {
                    DbUtils.Close();
                }
                if (result != null)
                {
                    iOrderNext = Int32.Parse(result.ToString());
                }
                else
                {
                    // -1 can never equal an iOrder that passed the 1..9999 check, so when nothing
                    // is read the move goes ahead.
                    iOrderNext = -1;
                }
                if (iOrderNext == iOrder)
                {
                    return;
                }
                #endregion
                // The swap takes three steps and uses 9999 as a parking value. With iOrder 3, the
                // row at 3 goes to 9999, the row at 4 drops to 3, and then the parked row takes 4.
                // Without parking the row first, the second update would not be able to tell the
                // two rows apart.
                sql = "UPDATE cysboprnitem SET PItemSort=9999 WHERE orgid=@orgid AND PItemSort=@PItemSort AND PRCode=@PRCode AND Areasort=@Areasort";
                try
                {
                    // Dapper's Query runs the UPDATE and the result is discarded. Each step has
                    // its own catch, so an error in one step is swallowed and the following steps
                    // still run.
                    DbUtils.getConnection().Query(sql, new { newsort = 9999, PItemSort = iOrder, orgid = GlobalData.SID, PRCode = sRepName, Areasort = iAreaSort });
                }
                catch (Exception ex) { }
                finally
                {
                    DbUtils.Close();
                }
                #region //对排序进行变动
                sql = "UPDATE cysboprnitem SET PItemSort=@newsort WHERE orgid=@orgid AND PItemSort=@PItemSort AND PRCode=@PRCode AND Areasort=@Areasort";
                try
                {
                    // Moves the row that sat just below (iOrder + 1) up into the slot that was
                    // freed.
                    DbUtils.getConnection().Query(sql, new { newsort = iOrder, PItemSort = (iOrder + 1), orgid = GlobalData.SID, PRCode = sRepName, Areasort = iAreaSort });
                }
                catch (Exception ex) { }
                finally
                {
                    DbUtils.Close();
                }
                sql = "UPDATE cysboprnitem SET PItemSort=@newsort WHERE orgid=@orgid AND PItemSort=9999 AND PRCode=@PRCode AND Areasort=@Areasort";
                try
                {
                    // Every row of this report and area still at 9999 takes iOrder + 1, which
                    // completes the swap.
                    DbUtils.getConnection().Query(sql, new { newsort = (iOrder + 1), PItemSort = 9999, orgid = GlobalData.SID, PRCode = sRepName, Areasort = iAreaSort });
                }
                catch (Exception ex) { }
                finally
                {
                    DbUtils.Close();
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"PrnItemMoveDown->" + ex.Message);
            }
        }

        /// <summary>
        /// Nothing here catches errors, so an exception from fetching or uploading stops the
        /// remaining reports and passes to the caller.
        /// </summary>
        public static void UpdateAllUserRep()
        {
            #region 升商流程数据上传
            // Replaced on each pass. It holds only the item set of the report being uploaded.
            List<PrnItemSet> itemSets = new List<PrnItemSet>();

            ObservableCollection<string> cddRepNames = PrnRepService.GetCDDRepName();
            ObservableCollection<string> ktdRepNames = PrnRepService.GetKTDRepName();
            ObservableCollection<string> jzdRepNames = PrnRepService.GetJZDRepName();
            ObservableCollection<string> bqdRepNames = PrnRepService.GetBQDRepName();
            // The four report groups are read with type codes 1 to 4, in the order of the lists
            // fetched above. Each report is uploaded separately under its own name.
            foreach (string repname in cddRepNames)
            {
                itemSets = PrnRepService.GetRepDBItemSetListOld(repname.ToString(), 1);
                ClientSynRequest.UploadPrnRepInfo(repname.ToString(), itemSets);
            }
            foreach (string repname in ktdRepNames)
            {
                itemSets = PrnRepService.GetRepDBItemSetListOld(repname.ToString(), 2);
                ClientSynRequest.UploadPrnRepInfo(repname.ToString(), itemSets);
            }
            foreach (string repname in jzdRepNames)
            {
                itemSets = PrnRepService.GetRepDBItemSetListOld(repname.ToString(), 3);
                ClientSynRequest.UploadPrnRepInfo(repname.ToString(), itemSets);
            }
            foreach (string repname in bqdRepNames)
            {
                itemSets = PrnRepService.GetRepDBItemSetListOld(repname.ToString(), 4);
                ClientSynRequest.UploadPrnRepInfo(repname.ToString(), itemSets);
            }
            #endregion
        }

        #region 是否存在表
        public static bool TableExist(string sTableName)
        {
            bool result = false;
            int countInt = 0;
            try
            {
                // LIKE matches sTableName as a pattern and is case-insensitive for ASCII letters
                // in SQLite, so "T_SALE_MASTER" finds t_sale_master. Any % or _ in the name acts
                // as a wildcard.
                string selectSql = "select count(*) from sqlite_master where type='table' and name like @tablename";
                object countObj = DbUtils.getConnection().ExecuteScalar(selectSql, new
                {
                    tablename = sTableName
                });
                if (countObj != null)
                    countInt = int.Parse(countObj.ToString());
                // Any count above 0 counts as found. A failed query is logged and gives false, the
                // same as a missing table.
                if (countInt > 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"TableExist->" + ex.Message);
                result = false;
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }
        #endregion

        #region 是否存在字段
        public static bool FieldExist(string sTableName, string sFieldName)
        {
            bool result = false;
            int countInt = 0;
            try
            {
                // The sql column of sqlite_master holds the CREATE TABLE text, so the field check
                // is a substring match on that text. For example, looking for "Amt" also finds a
                // table that only has "RRAmt".
                string selectSql = "select count(*) from sqlite_master where type='table' and name like @tablename AND sql like @fieldname";
                object countObj = DbUtils.getConnection().ExecuteScalar(selectSql, new
                {
                    tablename = sTableName,
                    fieldname = "%" + sFieldName + "%"
                });
                if (countObj != null)
                    countInt = int.Parse(countObj.ToString());
                if (countInt > 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"FieldExist->" + ex.Message);
                result = false;
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }
        #endregion
        #region 获取最后一次订单保存的时间
        public static string Getlastsaletime()
        {
            object ob = null;
            try
            {
                // Reads the latest BillTime over all stores, because no SID filter is applied.
                string selectSql = "select max(BillTime) from t_sale_master";
                ob = DbUtils.getConnection().ExecuteScalar(selectSql);
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
            if (ob != null)
            {
                // Returns the value as text, or null when the query fails or gives no row. The
                // error is not logged.
                return ob.ToString();
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region 获取远端收银员名称
        public static string GetOperraterName(string code, int userTable = 0)
        {
            string sql = string.Empty;
            // userTable 0 reads SboUser; any other value reads cysboUser. Both look up Uname by
            // Ucode.
            if (userTable == 0)
            {
                sql = @"Select Uname from SboUser where Ucode=@code";
            }
            else
            {
                sql = @"Select Uname from cysboUser where Ucode=@code";
            }


            object ob = null;
            try
            {
                ob = DbUtils.getConnection().ExecuteScalar(sql, new { code = code });

            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
            if (ob != null)
            {
                return ob.ToString();
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region 获取服务员权限列表
        /// <summary>
        /// Filters by the SID passed in rather than GlobalData.SID.
        /// </summary>
        public static List<userInfo> GetServeflaglist(long SID)
        {
            List<userInfo> waiters = new List<userInfo>();
            // Leaves out user '000' and keeps only the waiters (serveflag 1).
            string sql = @"SELECT ID, Code , Name, AdminFlag,AppUpdateFlag,SID FROM userInfo WHERE SID = @SID  and Code<>'000' AND serveflag = 1";
            try
            {
                // The rows are copied into a new list, so the caller gets an empty list, never
                // null, when the query fails.
                foreach (var waiter in DbUtils.getConnection().Query<userInfo>(sql, new { SID = SID }))
                {
                    waiters.Add(waiter);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"GetServeflaglist->" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return waiters;
        }
        #endregion

        #region 获取副单原因/退货原因数据集合
        /// <summary>
        /// 获取副单原因/退货原因数据集合
        /// </summary>
        public static ObservableCollection<SOReasonInfo> GetSOReasonList(int rtype)
        {
            ObservableCollection<SOReasonInfo> reasons = new ObservableCollection<SOReasonInfo>();
            // Scoped to the current store through GlobalData.SID. rtype selects which kind of
            // reason is listed, and rows come back in listSort order.
            string sql = @"SELECT msg,soflag,stype,memo ,rtype FROM cysboSOReason WHERE ISid = @SID  AND rtype=@rtype  ORDER BY  listSort";
            try
            {
                foreach (var reason in DbUtils.getConnection().Query<SOReasonInfo>(sql, new
                {
                    SID = GlobalData.SID,
                    rtype = rtype
                }))
                {
                    reasons.Add(reason);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"GetSOReasonList->" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return reasons;
        }
        #endregion
        #region 更新小票打印状态为异常
        public static void UpdatePrintLogException(string id)
        {
            try
            {
                // id is a comma list of print-log IDs. Only rows still at Status 0 are set to 5,
                // so a log entry that has already been processed keeps its status.
                string sql = @"UPDATE printlog SET Status=5 WHERE ID IN @id  AND Status=0";
                // Dapper expands the array into one parameter per element for the IN list. The
                // parts are used exactly as split, so spaces around commas stay part of each
                // value.
                DbUtils.getConnection().Query(sql, new { id = id.Split(',') });
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"UpdatePrintLogException->" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion
        #region 更新收银员密码--更改服务员缓存数据
        /// <summary>
        /// 更新收银员密码--更改服务员缓存数据
        /// </summary>
        public static int UpdateUserPassword(string usercode, string password)
        {
            // Returns 1 when the statement runs, even when no user matches, and 0 only when an
            // exception is caught. The password is stored exactly as passed in.
            int result = 1;
            try
            {
                string sql = @"UPDATE userInfo SET Password=@upassword WHERE SID = @SID AND Code=@ucode";
                DbUtils.getConnection().Query(sql, new
                {
                    SID = GlobalData.SID,
                    ucode = usercode,
                    upassword = password
                });
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"UpdateUserPassword->" + ex.Message);
                result = 0;
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }
        #endregion

        #region 获取餐厅菜类折扣
        public static int GetTypeDiscount(int typeid)
        {
            int discount = 0;//默认10折
            try
            {
                // StoreType is joined into the SQL text as a number, while store and type id are
                // bound as parameters.
                string sql = @"SELECT discount FROM cysboPosType WHERE STYPE = " + GlobalData.StoreType.ToString() + @" AND isid = @SID AND Id = @id";

                object result = null;
                result = DbUtils.getConnection().ExecuteScalar(sql, new
                {
                    SID = GlobalData.SID,
                    id = typeid
                });
                if (result != null)
                {
                    // int.Parse takes only whole-number text, so a stored value such as "8.5"
                    // throws, and the catch turns it into 0.
                    discount = int.Parse(result.ToString());
                }
            }
            catch
            {
                discount = 0;
            }
            finally
            {
                DbUtils.Close();
            }
            return discount;
        }
        #endregion
        #region 获取餐厅菜类折扣列表
        public static List<typeDscInfo> GetTypeDiscountALL()
        {
            List<typeDscInfo> typeDiscounts = new List<typeDscInfo>();
            // The row ID is selected twice, once as ID and once as TypeID. The constant 0 for
            // AppUpdateFlag is replaced for each row below.
            string sql = @"SELECT ID, ID AS TypeID, name AS TypeName, discount AS Dsc,0 AS AppUpdateFlag,devid FROM cysboPostype WHERE ISID= " + GlobalData.SID.ToString() + @" AND stype=" + GlobalData.StoreType.ToString();
            try
            {
                foreach (var item in DbUtils.getConnection().Query<typeDscInfo>(sql, null))
                {
                    // Rows with ID 0 are marked for insert and every other row for update. This is
                    // how the caller tells new rows from existing ones.
                    if (item.ID == 0)
                    {
                        item.AppUpdateFlag = (int)AppUpdateFlag.Insert;
                    }
                    else
                    {
                        item.AppUpdateFlag = (int)AppUpdateFlag.Update;
                    }
                    typeDiscounts.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"GetTypeDiscountALL" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return typeDiscounts;
        }
        #endregion
        #region 更新餐厅菜类折扣
        public static void UpdateTypeDiscount(List<typeDscInfo> typeDiscounts)
        {
            try
            {
                // Each item binds its type (TypeID) and discount (Dsc) by property name; ID is the
                // back office's row by then. One failure stops the rest of the list, and items
                // already written stay written.
                string sql = @"UPDATE cysboPostype SET discount=@Dsc WHERE ID=@TypeID";
                // The statements run one after another on the connection, without a transaction,
                // and the connection is closed once after the loop.
                foreach (var item in typeDiscounts)
                {
                    DbUtils.getConnection().Execute(sql, item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"UpdateTypeDiscount" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        #region 获取销售主表ID【招行插页要使用】
        /// <summary>
        /// 获取销售主表ID【招行插页要使用】
        /// </summary>
        public static int GetSaleMasterID(saleMasterInfo master)
        {
            // RRAmt and BillType are formatted into the SQL text with the current culture, while
            // SPID and BillNo are bound. When several rows match, the highest ID wins.
            string sql = string.Format(@"SELECT id FROM t_sale_master WHERE SPID = @SPID AND BillNo = @BillNo AND RRAmt = {0} AND BillType = {1} ORDER BY ID DESC LIMIT 1", master.RRAmt, master.BillType);
            int masterId = 0;
            try
            {
                object idValue = null;
                idValue = DbUtils.getConnection().ExecuteScalar(sql, new { SPID = master.SPID, BillNo = master.BillNo });
                if (idValue != null)
                { masterId = Int32.Parse(idValue.ToString()); }
            }
            catch
            { }
            // The result is logged on every call. A value of 0 means no match or a swallowed
            // error. This method does not call DbUtils.Close.
            LogUtils.NotesToFile(@"sale master:" + masterId.ToString());
            return masterId;
        }
        #endregion

        #region 通过订单编号获取订单记录数测试用
        /// <summary>
        /// 通过订单编号获取订单记录 测试用
        /// </summary>
        public static int GetSaleMasterCountByOrderNumber(string ordernumber)
        {
            int count = 0;
            try
            {
                // Counts sales of the current store (ISID) whose SPID equals the given order
                // number. Errors give 0.
                string sql = @"SELECT COUNT(*) FROM t_sale_master WHERE ISID = " + GlobalData.SID.ToString() + @"  AND SPID = @SPID";
                object ob = null;
                ob = DbUtils.getConnection().ExecuteScalar(sql, new { SPID = ordernumber });
                if (ob != null) { count = Int32.Parse(ob.ToString()); }
            }
            catch
            {
                count = 0;
            }
            finally
            {
                DbUtils.Close();
            }
            return count;
        }
        #endregion
        #region 通过类型获取当天会员充值单数测试用
        public static int GetMemberRechargeCountByType(int typeid)
        {
            int count = 0;
            try
            {
                // The store type is bound as mkey and typeid as FLAG. The count covers every
                // matching row of the store, with no date filter in the query.
                string sql = @"SELECT COUNT(*) FROM cysboMemberCZ WHERE SID = @SID AND mkey = @mkey AND FLAG = @FLAG";
                object ob = DbUtils.getConnection().ExecuteScalar(sql, new
                {
                    mkey = GlobalData.StoreType,
                    SID = GlobalData.SID,
                    FLAG = typeid
                });
                if (ob != null)
                    count = Int32.Parse(ob.ToString());
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"GetMemberRechargeCountByType->" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return count;
        }
        #endregion
        #region 获取远端收银员ID
        public static string GetOperraterID(string code)
        {
            string sql = string.Empty;
            // Unlike GetOperraterName, this lookup reads the operators (userInfo). It returns null
            // when nothing matches or on error.
            sql = @"Select ID from userInfo where Code=@code";

            object ob = null;
            try
            {
                // Matches on Code alone, with no store filter, and returns the first ID found as
                // text.
                ob = DbUtils.getConnection().ExecuteScalar(sql, new { code = code });
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
            if (ob != null)
            {
                return ob.ToString();
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region 插入销售支付方式
        public static bool InsertSalePaWayInfoList(List<salePayWayInfo> payWays)
        {
            // An empty list returns false without touching the database. A null list throws here,
            // outside the try, and the exception reaches the caller.
            if (payWays.Count <= 0) return false;
            try
            {
                string sql = @"Insert into cysboSalePayWay(SPID, PID, HYKNo, payName, Amt, RRAmt, RRAmt2, Bank, AppCode, MarkNo, salt, OprID, Memo, OrgID, AppID, AppUpdateFlag, AppUpdateTime, BillTime, ComID, classID, PayType, PayCode,TransID,devid) values(@SPID,@PID,@HYKNo,@payName,@Amt,@RRAmt,@RRAmt2,@Bank,@AppCode,@MarkNo,@salt,@OprID,@Memo,@OrgID,@AppID,@AppUpdateFlag,@AppUpdateTime,@BillTime,@ComID,@classID,@PayType,@PayCode,@TransID,@DevID)";
                // Each payment row is inserted with its properties bound by parameter name. No
                // transaction is used, so when a row fails, the rows before it stay inserted, the
                // user sees a message and false is returned.
                foreach (var payWay in payWays)
                {
                    DbUtils.getConnection().Execute(sql, payWay);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"InsertSalePaWayInfoList" + ex.Message);
                CMessageBox.Show(@"数据插入失败:本单支 付方式不支持当前操作");
                return false;
            }
            finally
            {
                DbUtils.Close();
            }
            return true;
        }
        #endregion

        #region 卡/微信退款 根据订单ID获取订单交易记录
        public static int GetSaleMasterCountByOrderID(long orderid)
        {
            int count = 0;
            try
            {
                // orderid is a long, so joining it into the SQL text cannot inject anything. The
                // sale made from a scan order keeps the order's id as BarCodeDishID; a result of 0
                // means no sale of this store was made from it.
                string sql = @"SELECT COUNT(*) FROM t_sale_master WHERE ISID =" + GlobalData.SID.ToString() + @"  AND BarCodeDishID = " + orderid.ToString();
                object ob = null;
                ob = DbUtils.getConnection().ExecuteScalar(sql);
                if (ob != null)
                { count = Int32.Parse(ob.ToString()); }
            }
            catch
            {
                count = 0;
            }
            finally
            {
                DbUtils.Close();
            }
            return count;
        }
        #endregion
        #region 卡/微信退款 根据订单编号获取订单交易记录与检查订单编号是否存
        public static bool CheckSaleMasterBillNo(string billno)
        {
            int count = 0;
            try
            {
                // Unlike the neighbouring queries, this one filters on the SID column rather than
                // ISID. Any error counts as "not found".
                string sql = @"SELECT COUNT(*) FROM t_sale_master WHERE SID = " + GlobalData.SID.ToString() + @"  AND BillNo = @BillNo";
                object ob = null;
                ob = DbUtils.getConnection().ExecuteScalar(sql, new { BillNo = billno });
                if (ob != null)
                { count = Int32.Parse(ob.ToString()); }
            }
            catch
            {
                count = 0;
            }
            finally
            {
                DbUtils.Close();
            }
            if (count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region 更新主单是否打印的退货小票标志
        /// <param name="masterid">订单ID</param>
        /// <param name="flag">0：订单 1：小票已打印 2：退货单</param>
        public static void UpdateMasterPrnReceiptFlag(long masterid, int flag)
        {
            try
            {
                // Both values are numeric and joined into the SQL text. An error is logged and
                // shown in a message box, and no result reaches the caller.
                string sql = @"UPDATE t_sale_master SET prnreceiptflag = " + flag.ToString() + @" WHERE ID = " + masterid.ToString();
                DbUtils.getConnection().Execute(sql);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"UpdateMasterPrnReceiptFlag" + ex.Message);
                CMessageBox.Show(@"数据更新失败");
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion
        #region 银联支付成功后更新实收金额
        /// <param name="masterid">订单ID</param>
        /// <param name="tmpamt">订单金额</param>
        /// <param name="tmprramt">实收金额</param>
        public static void UpdateMasterRRAmt(long masterid, decimal tmpamt, decimal tmprramt)
        {
            try
            {
                // TMPAmt1 receives the order amount and TMPAmt2 the amount actually received. The
                // decimals are written into the SQL text in current-culture format, and the method
                // does not check whether a row matched.
                string sql = string.Format(@"UPDATE t_sale_master SET TMPAmt1={0},TMPAmt2={1} WHERE ID = {2}", tmpamt, tmprramt, masterid);
                DbUtils.getConnection().Execute(sql);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(@"UpdateMasterRRAmt" + ex.Message);
                CMessageBox.Show(@"数据更新失败");
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion
    }
}
