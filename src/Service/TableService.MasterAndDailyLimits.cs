/*
 * Saves cashier sale headers and daily product limit records, and soft-deletes sale lines, all
 * through SqlDbUtils and scoped to the current store in GlobalData.SID. InsertMaster writes a
 * saleMaster row with a freshly generated bill number and copies the new ID back into the object
 * it was given; Getsqlbillno looks a bill number up again by that ID. The limit methods read
 * BWarnAmt rows for the store, write caller-edited rows back as updates, guarded inserts or
 * deletes, and reduce PStock balances for one limit record. Failures are mostly logged or shown
 * rather than thrown, so callers learn of them only through return values or not at all.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        //插入主单（收银）
        public static int InsertMaster(saleMasterInfo master)
        {
            // A null master returns -1, the same code as a failed insert, so callers cannot tell
            // the two cases apart.
            if (master == null)
            {
                return -1;
            }

            var sql = @"INSERT INTO saleMaster(SID,SPID,BillNo,PayID,TableID,TableNo,PersonNum,OperID,Amt,DscAmt,ServiceAmt,OtherAmt,RRAmt,ToGoFlag,ToGoUser,WDate,MemberID,CreateTime,UPFlag,HandOverFlag,MachNo,DscID,DscOperID,Discount,SuspendFlag,
                                        PresentAmt,AddAmt,SaleType,PayTime,TakeOut,TakeOutOrder,DeliverAmt,PackageAmt,RefundBillNo,DecAmt,BillType,OperCode,makeflag,serveid)
                VALUES(@SID,@SPID,@BillNo,@PayID,@TableID,@TableNo,@PersonNum,@OperID,@Amt,@DscAmt,@ServiceAmt,@OtherAmt,@RRAmt,@ToGoFlag,@ToGoUser,@WDate,@MemberID,@CreateTime,@UPFlag,@HandOverFlag,@MachNo,@DscID,@DscOperID,@Discount,@SuspendFlag,
                                        @PresentAmt,@AddAmt,@SaleType,@PayTime,@TakeOut,@TakeOutOrder,@DeliverAmt,@PackageAmt,@RefundBillNo,@DecAmt,@BillType,@OperCode,@makeflag,@serveid)";

            // Both dates are normalised before the parameter array is built, because each
            // SqlParameter takes the property value when it is constructed; moving these below the
            // array would send the unadjusted values.
            master.WDate = SetSqlMinDateTime(master.WDate);//确保时间符合要求
            master.PayTime = SetSqlMinDateTime(master.PayTime);
            // Any BillNo the caller set is replaced here, and the generated number stays on
            // master, so the caller can read it after the call.
            master.BillNo = GetMaxBillNo();
            SqlParameter[] parameters = {
                                        new SqlParameter("@SID",master.SID),
                                        new SqlParameter("@SPID",master.SPID),
                                        new SqlParameter("@BillNo", master.BillNo),
                                        new SqlParameter("@PayID",master.PayID),
                                        new SqlParameter("@TableID",master.TableID),
                                        new SqlParameter("@TableNo",master.TableNo),
                                        new SqlParameter("@PersonNum",master.PersonNum),
                                        new SqlParameter("@OperID",master.OperID),
                                        new SqlParameter("@Amt",master.Amt),
                                        new SqlParameter("@DscAmt",master.DscAmt),
                                        new SqlParameter("@ServiceAmt",master.ServiceAmt),
                                        new SqlParameter("@OtherAmt",master.OtherAmt),
                                        new SqlParameter("@RRAmt",master.RRAmt),
                                        new SqlParameter("@ToGoFlag",master.ToGoFlag),
                                        new SqlParameter("@ToGoUser",master.ToGoUser),
                                        new SqlParameter("@WDate",master.WDate),
                                        new SqlParameter("@MemberID",master.MemberID),
                                        new SqlParameter("@CreateTime",master.CreateTime),
                                        new SqlParameter("@UPFlag",master.UPFlag),
                                        new SqlParameter("@HandOverFlag",master.HandOverFlag),
                                        new SqlParameter("@MachNo",master.MachNo),
                                        new SqlParameter("@DscID",master.DscID),
                                        new SqlParameter("@DscOperID",master.DscOperID),
                                        new SqlParameter("@Discount",master.Discount),
                                        new SqlParameter("@SuspendFlag",master.SuspendFlag),
                                        new SqlParameter("@PresentAmt",master.PresentAmt),
                                        new SqlParameter("@AddAmt",master.AddAmt),

                                        new SqlParameter("@SaleType",master.SaleType),
                                        new SqlParameter("@PayTime",master.PayTime),
                                        new SqlParameter("@TakeOut",master.TakeOut),
                                        new SqlParameter("@TakeOutOrder",master.TakeOutOrder),
                                        new SqlParameter("@DeliverAmt",master.DeliverAmt),
                                        new SqlParameter("@PackageAmt",master.PackageAmt),
                                        new SqlParameter("@RefundBillNo",master.RefundBillNo),
                                        new SqlParameter("@DecAmt",master.DecAmt),
                                        new SqlParameter("@BillType",master.BillType),
                                        new SqlParameter("@OperCode",master.OperCode),
                                        new SqlParameter("@makeflag",master.makeflag),
                                        new SqlParameter("@serveid",master.serveid)
                                    };
            try
            {
                // If the statement affects no rows, no ID is read back and InsertBillTime is
                // skipped, yet the method still falls through and returns 1.
                if (SqlDbUtils.ExecuteSql(sql, parameters) > 0)
                {
                    // 返回最新ID
                    InsertBillTime();
                    // The new row's ID is the highest of its SID, as InsertDetail reads its own back.
                    string sqlid = "select max(ID) from saleMaster where SID=" + master.SID.ToString();
                    // The ID is the largest one within the same SID. Only a positive result is
                    // assigned, so zero or less leaves master.ID as it was.
                    int id = SqlDbUtils.execSqlInt(sqlid);
                    if (id > 0)
                        master.ID = id;
                }

            }
            catch (Exception ex)
            {
                // An exception from the insert or from the ID read-back is shown to the user in a
                // message box, and the method then returns -1.
                CMessageBox.Show(ex.Message);
                return -1;
            }
            // A return of 1 means only that nothing threw, not that a row was written.
            return 1;
        }

        //补数据商品日限量记录
        public static List<ProductWarnInfo> TGetProductWarnData()
        {
            List<ProductWarnInfo> data = new List<ProductWarnInfo>();

            // Requiring SID>0 as well as equality with GlobalData.SID means a store ID of zero or
            // less yields no rows. Every row also carries a constant extra column Update_Stick set
            // to 0.
            string sql = string.Format("Select *,0 As Update_Stick From BWarnAmt Where SID>0 and (SID={0})", GlobalData.SID); ;
            try
            {
                data = SqlDbUtils.ExecuteList<ProductWarnInfo>(sql);
            }
            catch (Exception ex)
            {
                // A failed query is only logged, and data remains the empty list created above.
                LogHelper.NotesToFile("补数据GetProductWarnData获取出错" + ex.Message);
            }
            // This check covers ExecuteList returning null, so callers never receive null from
            // this method.
            if (data==null)
                data = new List<ProductWarnInfo>();
            return data;
        }
        //更新或者删除商品限量数据
        public static bool TReplaceGQData(ObservableCollection<ProductWarnInfo> Data, string IsDel = "")
        {
            bool flag = false;
            // Each executed statement adds one entry: true if it ran without throwing, false if it
            // threw.
            List<bool> results = new List<bool>();

            string statement = string.Empty;
            foreach (ProductWarnInfo item in Data)
            {
                // Any non-blank IsDel value, whatever its text, switches the whole call to
                // deletion. Otherwise each item is updated and/or inserted according to its own
                // flags, and items with neither flag are skipped.
                if (string.IsNullOrWhiteSpace(IsDel))
                {
                    // Update and IsNew are checked independently, so an item with both flags runs
                    // the update and then the guarded insert.
                    if (item.Update)
                    {
                        // appupdateflag is set only on the in-memory item (3 for update, 1 for
                        // insert) and is not among the parameters sent to the database.
                        item.appupdateflag = 3;
                        // A blank login user id gives 0. Otherwise Convert.ToInt32 parses it, and
                        // a non-numeric id throws outside the try block below.
                        item.updateid = string.IsNullOrWhiteSpace(BaseService.GetLoginUserId()) ? 0 : Convert.ToInt32(BaseService.GetLoginUserId());
                        // The row is matched on store, product and spec. If no row matches,
                        // nothing changes, no error is raised, and the item still counts as a
                        // success.
                        statement = @"Update BWarnAmt Set id=@id,Sid=@Sid,Spid=@Spid,ProductID=@ProductID,SpecID=@SpecID,WarnQty=@WarnQty,SaleQty=@SaleQty,Updateid=@Updateid Where 1=1 and Sid=@Sid And ProductID=@ProductID And SpecID=@SpecID ";
                        SqlParameter[] parameters = {
                                        new SqlParameter("@id",item.id),
                                        new SqlParameter("@Sid",item.sid),
                                        new SqlParameter("@Spid",item.spid),
                                        new SqlParameter("@ProductID",item.productid),
                                        new SqlParameter("@SpecID",item.specid),
                                        new SqlParameter("@WarnQty",item.warnqty),
                                        new SqlParameter("@SaleQty",item.saleqty),
                                        new SqlParameter("@Updateid",item.updateid)};
                        try
                        {
                            SqlDbUtils.ExecuteSql(statement, parameters);
                            results.Add(true);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.NotesToFile("TReplaceGQData商品限量更新中" + "SID:" + GlobalData.SID + "商品:" + item.productid + "规格:" + item.specid + "出现错误:" + ex.Message);
                            results.Add(false);
                        }
                    }
                    if (item.IsNew)
                    {
                        item.appupdateflag = 1;
                        item.updateid = string.IsNullOrWhiteSpace(BaseService.GetLoginUserId()) ? 0 : Convert.ToInt32(BaseService.GetLoginUserId());
                        // The NOT EXISTS guard turns the insert into a no-op when a row for that
                        // store, product and spec already exists. The statement still runs without
                        // error, so it is counted as a success.
                        statement = @"Insert into BWarnAmt ([Sid],[Spid],[ProductID],[SpecID],[WarnQty],[SaleQty],[Updateid]) Select @Sid,@Spid,@ProductID,@SpecID,@WarnQty,@SaleQty,@Updateid Where 1=1 and not Exists(Select 1 From BWarnAmt Where 1=1 and (Sid=@Sid And ProductID=@ProductID And SpecID = @SpecID))";
                        SqlParameter[] parameters = {
                                        new SqlParameter("@Sid",item.sid),
                                        new SqlParameter("@Spid",item.spid),
                                        new SqlParameter("@ProductID",item.productid),
                                        new SqlParameter("@SpecID",item.specid),
                                        new SqlParameter("@WarnQty",item.warnqty),
                                        new SqlParameter("@SaleQty",item.saleqty),
                                        new SqlParameter("@Updateid",item.updateid)
                                    };
                        try
                        {
                            SqlDbUtils.ExecuteSql(statement, parameters);
                            results.Add(true);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.NotesToFile("TReplaceGQData商品限量更新中" + "SID:" + GlobalData.SID + "商品:" + item.productid + "规格:" + item.specid + "出现错误:" + ex.Message);
                            results.Add(false);
                        }
                    }
                }
                else
                {
                    //删除某一条数据
                    statement = string.Format(@"Delete BWarnAmt Where 1=1 and Sid={0} and ProductID={1} and SpecID={2}", GlobalData.SID, item.productid, item.specid);
                    // The delete keys on GlobalData.SID rather than item.sid, so it removes only
                    // the current store's row for that product and spec.
                    try
                    {
                        SqlDbUtils.ExecuteSql(statement);
                        results.Add(true);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.NotesToFile("TReplaceGQData商品限量删除中" + "SID:" + GlobalData.SID + "商品:" + item.productid + "规格:" + item.specid + "出现错误:" + ex.Message);
                        results.Add(false);
                    }
                }
            }
            // For example, three statements where one throws and two succeed give true. An empty
            // Data collection, or items with neither flag set, leave results empty and give false.
            if (Enumerable.Count(results.Where(x => x == true)) > 0)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        //跟新商品限量的进销存数据
        public static void TUpdateGQDT(ProductWarnInfo warn)
        {
            // Stock is only adjusted in table mode 1 (main machine); any other mode returns
            // without touching PStock.
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
                return;
            // Both quantities are subtracted from the balance: a BalaQty of 50 with warnqty 10 and
            // saleqty 5 becomes 35. If no stock row matches the store, product and spec, nothing
            // changes.
            string stockSql = "Update PStock set BalaQty=BalaQty-@Warnqty-@Saleqty Where  Sid=@Sid And ProductID=@ProductID AND SpecID=@SpecID";
            SqlParameter[] parameters = {
                                        new SqlParameter("@id",warn.id),
                                        new SqlParameter("@Sid",warn.sid),
                                        new SqlParameter("@Spid",warn.spid),
                                        new SqlParameter("@ProductID",warn.productid),
                                        new SqlParameter("@SpecID",warn.specid),
                                        new SqlParameter("@Warnqty",warn.warnqty),
                                        new SqlParameter("@Saleqty",warn.saleqty),
                                        new SqlParameter("@Updateid",warn.updateid)};

            try
            {
                SqlDbUtils.ExecuteSql(stockSql, parameters);
                return;
            }
            catch (Exception ex)
            {
                // Errors are only logged and not rethrown, so the caller gets no signal that the
                // stock was not adjusted.
                LogHelper.NotesToFile("TUpdateGQDT更新BalaQty中" + "SID:" + GlobalData.SID + "商品:" + warn.productid + "规格:" + warn.specid + "出现错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 通过id获取单号
        /// </summary>
        /// <returns></returns>
        public static string Getsqlbillno(long id)
        {
            // There is no catch here, so any exception from the query reaches the caller.
            string sql = "select BillNo from saleMaster where id=" + id.ToString();
            string ddate = SqlDbUtils.ExecuteObject(sql).ToString();
            return SqlDbUtils.ExecuteObject(sql).ToString();
        }

        /// <summary>
        /// 把deldb ,deldt 值加到delinfo 中 
        /// </summary>
        public static void deltsaledetailinfo(ObservableCollection<billItemInfo> delBillItemsList)
        {
            foreach (var billItem in delBillItemsList)
            {
                // This is a soft delete that sets del=1 and does not remove the row. A row matches
                // only when DetailID, MasterID and SpecID all agree, within the current store.
                string deleteSql = string.Format(@"Update saleDetail Set del=1 Where SID=" + GlobalData.SID.ToString() + " and ID={0} and MasterID={1} and SpecID={2}", billItem.DetailID, billItem.MasterID, billItem.SpecID);
                try
                {
                    SqlDbUtils.ExecuteSql(deleteSql);
                }
                catch (Exception ex)
                {
                    // A failure is logged and the loop moves on to the next item, so only some of
                    // the list may end up marked.
                    LogHelper.NotesToFile("CDbInfo中deltSaleDetailInfo出现问题 SID为:" + GlobalData.SID.ToString() + " ID为:" + billItem.DetailID.ToString() + "MasterID:" + billItem.MasterID.ToString() + "规格为:" + billItem.SpecID.ToString() + "错误为:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 记录账单时间：此功能的代码不在本源码中，只记日志
        /// </summary>
        private static void InsertBillTime()
        {
            // InsertMaster calls this after a successful insert. It writes only this log line and
            // stores no billing time.
            LogHelper.NotesToFile("InsertBillTime：此功能不在本源码中");
        }
    }

}
