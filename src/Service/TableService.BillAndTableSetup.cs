/*
 * Handles bill and table setup for the point-of-sale client across three back ends: sale master
 * and detail rows in SQL Server through SqlDbUtils, original-price products and tables in a local
 * SQLite connection through DbUtils, and batch table opening through an HTTP call. The repricing
 * path runs from RefreshOriginalAmount, which rewrites each original-flag line by guest count,
 * through UpdateDetail for each line, and ends with one RefreshMasterAmount call that rebuilds the
 * bill totals. Each SQLite method here takes the shared connection from DbUtils.getConnection and
 * closes it in a finally block. Upload starts at UpLoadTableDish, which builds an id list, selects
 * unsent bills and lines, and hands both to ClientSynRequest. Most failures are swallowed and
 * reported as a return code, a log entry or a message box rather than thrown.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using System.Data.SQLite;

using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Utils;
using ZalroDex.Common;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        /// <summary>
        /// 修改账单用餐人数
        /// </summary>
        /// <param name="table"></param>
        /// <param name="person"></param>
        /// <returns></returns>
        public static int UpdatePerson(tableInfo table, int person)
        {
            // Returns 1 whenever ExecuteSql finishes without an exception and 0 when it throws, so
            // the result does not tell whether any row actually matched.
            int isSuccess = 0;
            // The serveid condition only touches the bill when its stored serveid is not below the
            // table's; for example, stored 3 and table.serveid 4 updates no row, yet the method
            // still returns 1.
            string sql = "update saleMaster set PersonNum=@person where ID=@SaleID and serveid>=@serveid";
            SqlParameter[] param =
            {
                new SqlParameter("@SaleID", table.SaleID),
                new SqlParameter("@person",person),
                new SqlParameter("@serveid",table.serveid)
            };
            try
            {
                SqlDbUtils.ExecuteSql(sql, param);
                isSuccess = 1;
            }
            catch { }
            return isSuccess;
        }

        /// <summary>
        /// 操作时更新保存
        /// </summary>
        /// <param name="item">当前数据</param>
        /// <param name="upFlag">0更新信息，1为新增菜品，2为修改编号</param>
        /// <returns></returns>
        public static int UpdateDetail(saleDetailInfo item, int upFlag = 0)
        {
            // A null item is reported as success (1), so callers carry on without any write.
            if (item == null) return 1;
            string sqlStr = "";
            // upFlag selects the statement: 0 updates price, discount and present fields by ID, 1
            // inserts a full detail row, and any other value renumbers ServeNo within a SID.
            if (upFlag == 0)
                sqlStr = "Update saleDetail Set PriceOrg = @PriceOrg,Qty=@Qty,Price=@Price,Discount=@Discount,DisOperID=@DisOperID,Amt=@Amt,DscAmt=@DscAmt,OtherAmt=@OtherAmt,RRAmt=@RRAmt,PresentOperID=@PresentOperID,PresentTime=@PresentTime,PresentFlag=@PresentFlag,PresentAmt=@PresentAmt,HurryFlag=@HurryFlag,CallDishFlag=@CallDishFlag,HangDishFlag=@HangDishFlag,presentreason=@presentreason,AddAmt=@AddAmt,discountreason=@discountreason Where ID = @ID";
            else if (upFlag == 1)
                sqlStr = "insert into saleDetail (Qty,Price,Discount,DisOperID,Amt,DscAmt,OtherAmt,RRAmt,PresentOperID,PresentTime,PresentFlag,PresentAmt,HurryFlag,CallDishFlag,HangDishFlag,NewDish,SendDish,KitchenPrint,OriginalFlag,PriceOrg,ID,SID,GoodsID,InputCode,GoodsName,GoodsCode,PubCode,unit,TypeID,PType,IsWeight,IsCooks,CookMode1,CookMode2,CookMode3,CookMode4,CookMode5,CookMode6,CookMode7,CookMode8,ProdSmallType,NameChar,TasteCost,TasteNum,ComboType,IsMemo,status,clientid,Counts,FoodScaleFlag,SpecTypeID,PrepareId,PrepareGroup,ServeNo,HurryId,RelationDetailId,PresentBCFlag,PresentReason,GoodsSpec,OldAmt,OldPrice,PackageType,priceid,pricename,serveid) values (@Qty,@Price,@Discount,@DisOperID,@Amt,@DscAmt,@OtherAmt,@RRAmt,@PresentOperID,@PresentTime,@PresentFlag,@PresentAmt,@HurryFlag,@CallDishFlag,@HangDishFlag,@NewDish,@SendDish,@KitchenPrint,@OriginalFlag,@PriceOrg,@ID,@SID,@GoodsID,@InputCode,@GoodsName,@GoodsCode,@PubCode,@unit,@TypeID,@PType,@IsWeight,@IsCooks,@CookMode1,@CookMode2,@CookMode3,@CookMode4,@CookMode5,@CookMode6,@CookMode7,@CookMode8,@ProdSmallType,@NameChar,@TasteCost,@TasteNum,@ComboType,@IsMemo,@status,@clientid,@Counts,@FoodScaleFlag,@SpecTypeID,@PrepareId,@PrepareGroup,@ServeNo,@HurryId,@RelationDetailId,@PresentBCFlag,@PresentReason,@GoodsSpec,@OldAmt,@OldPrice,@PackageType,@priceid,@pricename,@serveid)";
            else
                sqlStr = "update saleDetail set ServeNo=@ServeNo where SID=@SID and ServeNo=@OldNo and status > 0";

            item.PresentTime = SetSqlMinDateTime(item.PresentTime);     //将日期值限制在SQL Server所支持的范围
            // Null presentreason and discountreason are bound as empty strings; the same parameter
            // array is built whatever upFlag is.
            SqlParameter[] param =
            {
                new SqlParameter("@ID", item.ID),
                new SqlParameter("@Qty", item.Qty),
                new SqlParameter("@Price", item.Price),
                new SqlParameter("@Discount", item.Discount),
                new SqlParameter("@DisOperID", item.DisOperID),
                new SqlParameter("@Amt", item.Amt),
                new SqlParameter("@DscAmt", item.DscAmt),
                new SqlParameter("@OtherAmt", item.OtherAmt),
                new SqlParameter("@RRAmt", item.RRAmt),
                new SqlParameter("@PresentOperID", item.PresentOperID),
                new SqlParameter("@PresentTime", item.PresentTime),
                new SqlParameter("@PresentFlag", item.PresentFlag),
                new SqlParameter("@PresentAmt", item.PresentAmt),
                new SqlParameter("@HurryFlag", item.HurryFlag),
                new SqlParameter("@CallDishFlag", item.CallDishFlag),
                new SqlParameter("@HangDishFlag", item.HangDishFlag),
                new SqlParameter("@presentreason", item.presentreason==null?"":item.presentreason),
                new SqlParameter("@PriceOrg",item.PriceOrg),
                new SqlParameter("@AddAmt",item.AddAmt),
                new SqlParameter("@discountreason",item.discountreason==null?"":item.discountreason)
            };

            try
            {
                SqlDbUtils.ExecuteSql(sqlStr, param);
            }
            catch (System.Exception ex)
            {
                // The exception text goes to the user in a message box and -1 is returned; success
                // returns 1.
                CMessageBox.Show(ex.Message);   
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 刷新订单金额
        /// </summary>
        /// <param name="masterid"></param>
        public static void RefreshMasterAmount(Int64 masterid)
        {
            // A master id of 0 or below is ignored, so no update runs for a bill without a
            // positive SaleID.
            if (masterid <= 0)
                return;
            // Rebuilds every master total from its detail rows in one statement, with net =
            // Amt-DscAmt+OtherAmt. PayAmt and ClearAmt take non-present lines without
            // PresentBCFlag, Transfer takes non-present lines with PresentBCFlag>0, PresentAmt and
            // ReceivableAmt take present lines, and ArrearsAmt takes IsPayRoll lines without
            // OtherAmt. OverFlowAmt is what rounding to one decimal removes, e.g. net 12.36 gives
            // 12.36-12.4 = -0.04. PersonNum is written back with its own current value.
            string sqlStr = "update saleMaster SET SumQty=b.SumQty,ActualAmt=b.ActualAmt,Amt=b.SumAmt,DscAmt=b.SumDscAmt,PayAmt=b.PayAmt,ClearAmt=b.PayAmt,PersonNum=b.Person,Transfer=b.Transfer,ReceivableAmt=b.PresentAmt,PresentAmt=b.PresentAmt,ArrearsAmt=b.ArrearsAmt,OverFlowAmt=b.OverFlowAmt FROM (SELECT SUM(Qty) as SumQty,Round(SUM(Amt-DscAmt+OtherAmt),2) AS ActualAmt,SUM(Amt) as SumAmt,SUM(DscAmt) as SumDscAmt,SUM((case when PresentFlag=0 and isnull(PresentBCFlag,0)=0 then Amt-DscAmt+OtherAmt else 0 end)) as PayAmt,SUM(case when isnull(PresentBCFlag,0)>0 and PresentFlag=0 then Amt-DscAmt+OtherAmt else 0 end) as Transfer,SUM(case when PresentFlag=1 and isnull(PresentBCFlag,0)=0 then Amt-DscAmt+OtherAmt else 0 end) as PresentAmt,SUM(case when IsPayRoll=1 then Amt-DscAmt else 0 end) as ArrearsAmt,SUM(case when PresentFlag=0 and IsPayRoll=0 then Amt-DscAmt+OtherAmt-ROUND(Amt-DscAmt+OtherAmt,1) else 0 end) AS OverFlowAmt,(select PersonNum from saleMaster where ID= @masterid) AS Person FROM saleDetail where MasterID= @masterid ) b WHERE ID= @masterid;";
            SqlParameter[] param =
            { 
                    new SqlParameter("@masterid",masterid)
            };
            try
            {
                // Errors surface only as a message box; nothing is returned, so callers cannot
                // tell whether totals were refreshed.
                SqlDbUtils.ExecuteSql(sqlStr, param);
            }
            catch (Exception ex)
            {
                CMessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 更新原价菜
        /// </summary>
        /// <param name="table"></param>
        /// <param name="person"></param>
        public static void RefreshOriginalAmount(tableInfo table, int person)
        {            
            // The original-price products configured for this table's type; with none configured
            // there is nothing to reprice.
            List<originalProductInfo> list = GetOriginalProductList(table.TypeID);
            if (list == null || list.Count <= 0)
                return;

            bool hasOriginal = false;
            // The detail lines currently on the bill; an empty bill ends here without touching the
            // master.
            List<saleDetailInfo> saleList = GetDetailInfo(table.SaleID);
            if (saleList == null || saleList.Count <= 0)
                return;
            foreach(saleDetailInfo info in saleList)
            {
                // Only lines flagged as original dishes whose product is in the configured list
                // are repriced; all other lines are left as they are.
                if(info.OriginalFlag != 1)
                    continue;
                originalProductInfo originalProduct = list.FirstOrDefault(e => e.ProductID == info.ProductID);
                if (originalProduct == null)
                    continue;

                hasOriginal = true;
                // Quantity follows the guest count and is multiplied by the configured quantity
                // when that is above 1, e.g. 4 guests, Qty 2 and Price 3.50 give Qty 8 and Amt
                // 28.00.
                info.Qty = person;
                if (originalProduct.Qty > 1)
                    info.Qty = info.Qty * originalProduct.Qty;
                info.Amt = BaseService.Round(info.Qty * info.Price, 2);
                info.RRAmt = info.Amt;
                // A product configured as free becomes a present line: the whole amount moves to
                // PresentAmt, RRAmt drops to 0 and the logged-in user is recorded as the present
                // operator; otherwise all present fields are cleared.
                if (originalProduct.PresentFlag == 1)
                {
                    info.PresentFlag = 1;
                    info.PresentAmt = info.Amt;
                    info.PresentOperID = AppGlobal.main.loginUserID;
                    info.RRAmt = 0;
                }
                else
                {
                    info.PresentFlag = 0;
                    info.PresentAmt = 0;
                    info.PresentOperID = 0;
                }
                // Each line is saved with upFlag 0, an update by ID; the return value is not
                // checked, so a failed line does not stop the loop.
                TableService.UpdateDetail(info);
            }
            // Totals are rebuilt once, after every line is written, so the sums see the new
            // amounts, and only when at least one line was repriced.
            if(hasOriginal)
                TableService.RefreshMasterAmount(table.SaleID);
        }

        /// <summary>
        /// 锁定时更新估清
        /// </summary>
        /// <param name="subQty"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int UpdateDetailSubQty(decimal subQty, long id)
        {
            // As in UpdatePerson, 1 means no exception was raised, not that a row changed.
            int isSuccess = 0;
            // The subtraction applies only while SubQty is positive, e.g. 5 minus 2 leaves 3; a
            // row already at 0 is untouched, but 1 minus 2 is still applied and leaves -1.
            string sql = "update saleDetail set SubQty=SubQty-@SubQty where ID=@ID and SubQty>0";
            SqlParameter[] param =
            {
                new SqlParameter("@ID", id),
                new SqlParameter("@SubQty",subQty)
            };
            try
            {
                SqlDbUtils.ExecuteSql(sql, param);
                isSuccess = 1;
            }
            catch { }
            return isSuccess;
        }

        /// <summary>
        /// 获取指定类型原价菜列表信息
        /// </summary>
        /// <param name="typeid">类型ID，为0时取所有</param>
        /// <returns></returns>
        public static void GetOriginalProductList(long sid, int typeid,ObservableCollection<originalProductInfo> list)
        {
            // The caller's collection is cleared first, so after an error it holds nothing or only
            // the rows read before the failure.
            list.Clear();
            try
            {
                string sql;
                // The left join attaches this bill's original-flag lines by goodsid: IselectFlag
                // carries the ordered quantity as an integer, or null when the product has no line
                // on the bill.
                sql = "SELECT p.id as OriginalProdId,p.name as OriginalProdName,p.subid as SubId,p.pubcode as PubCode,CAST(p.QTY as DECIMAL(18,3)) as Qty,p.presentflag as PresentFlag,"
                    + "p.sort as Sort,CAST(d.qty AS INT) as IselectFlag from "
                    + "originalproduct as p left join (select * from saledetail where originalflag=1 AND SID=@SID) as d on p.id=d.goodsid";
                // A nonzero typeid keeps only products whose subid equals that id, and only if
                // that producttype row also has the PType value given here.
                if (typeid != 0)
                    sql += " where p.subid in (select id from producttype where PType=(1 | 0x40) and id=@subid)";
                SQLiteConnection connect = DbUtils.getConnection();
                // Seq numbers the rows from 1 in the order the query returns them.
                int seq = 1;
                foreach (originalProductInfo item in connect.Query<originalProductInfo>(sql, new { SID = sid,subid = typeid }))
                {
                    item.Seq = seq;
                    list.Add(item);
                    seq++;
                }
            }
            catch (Exception ex)
            {
                // The log entry contains the exception message, not the SQL text.
                NLogHelper.NotesToFile("GetOriginalProductList 异常，SQL语句:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 更新原价菜信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateOriginalProdInfo(List<originalProductInfo> list)
        {
            // An empty list returns before any connection is opened.
            if (list.Count <= 0)
                return;
            try
            {
                SQLiteConnection connect = DbUtils.getConnection();
                // Each product is updated by its own statement on the same connection with no
                // transaction, so an exception midway leaves earlier rows changed; it stops the
                // loop and is logged.
                foreach (originalProductInfo item in list)
                {
                    connect.Execute("update originalproduct set name = @OriginalProdName,QTY = @Qty,presentflag = @PresentFlag where id=@OriginalProdId", item);
                }
            }
            catch (Exception ex)
            {
                NLogHelper.NotesToFile("UpdateOriginalProdInfo 异常，SQL语句:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }

        }

        /// <summary>
        /// 批量开台
        /// </summary>
        /// <param name="info">开关条件数据</param>
        /// <param name="list">返回新开台单</param>
        public static int BatchAddTable(memberBatchAddInfo info, List<tableInfo> list)
        {
            // Stays -1 for a null list, a blank reply, a failure reported by the server or any
            // exception; only a reply that reports success sets 1.
            int isSuccess = -1;
            if (list == null)
                return isSuccess;
            // The caller's list is emptied so that afterwards it holds only the tables returned by
            // this call.
            list.Clear();

            try
            {
                Dictionary<string, string> paramlist = new Dictionary<string, string>();
                paramlist.Add("TypeID", info.TypeID.ToString());
                paramlist.Add("Num", info.Num.ToString());
                paramlist.Add("Prefix", info.Prefix);
                paramlist.Add("Start", info.Start.ToString());
                paramlist.Add("End", info.End.ToString());
                // SNum is the configured code length minus the prefix length, e.g. Length 5 with
                // Prefix "A" sends 4.
                paramlist.Add("SNum", (info.Length - info.Prefix.Length).ToString());
                paramlist.Add("FilterString", info.FilterString);

                string url = Constants.SERVER_URL + @"lwb/cliapi/Table/BatchAdd";
                // A blank or whitespace reply is neither parsed nor logged and leaves the result
                // at -1.
                string result = ClientSynRequest.CyHttpRequest(url, paramlist);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var datajson = JsonConvert.DeserializeObject(result) as JObject;
                    // When the server reports failure, its "info" text goes to RequestError and
                    // the result stays -1.
                    if (ClientSynRequest.isSuccess(datajson))
                    {
                        isSuccess = 1;
                        // Each element of the reply's List array becomes a tableInfo; UpdateTime
                        // is set to new DateTime(), the minimum DateTime value.
                        JArray tableArray = datajson["List"] as JArray;
                        foreach (var tableToken in tableArray)
                        {
                            var tableJson = tableToken as JObject;
                            tableInfo item = new tableInfo(tableJson);
                            item.UpdateTime = new DateTime();
                            list.Add(item);
                        }
                    }
                    else
                        ClientSynRequest.RequestError(url, datajson["info"].ToString());
                }
            }
            catch (Exception ex)
            {
                NLogHelper.NotesToFile("批量开台服务异常" + ex.Message);
            }
            return isSuccess;
        }

        /// <summary>
        /// 获取指定类型的桌台列表信息
        /// </summary>
        /// <param name="sid">桌台ID</param>
        /// <param name="typeid">类型ID，为0时取所有</param>
        /// <returns></returns>
        public static void GetTableList(long sid, string parm, int typeid,ObservableCollection<tableInfo> list)
        {
            // Same clear-then-fill pattern as GetOriginalProductList; on error the collection may
            // be empty or partly filled.
            list.Clear();
            try
            {
                // parm is raw SQL appended twice, once inside the tableinfo filter and again after
                // the saleMaster join, so it must be valid in both places, for example text
                // starting with " and ". sid is compared with saleMaster.DayID, and bills join on
                // table sid and serveid to supply sumamt. Table id 1000 is excluded at both
                // levels.
                string sql = "select * from (select a.*,b.sumamt from (select * from (select * from tableinfo where id!=1000 " + parm + ") as t left join tabletype as tt on t.typeid=tt.sid) as a left join (SELECT DayID,SID,tableid,serveid, sumamt,status from saleMaster WHERE DayID =@sid ) as b on a.sid = b.tableid  and a.serveid = b.serveid " + parm + " ) as a where a.id!=1000";
                // typeid is appended as an integer literal; 0 keeps every type.
                if (typeid != 0)
                    sql += " and typeid=" + typeid.ToString();
                SQLiteConnection connect = DbUtils.getConnection();
                int seq = 1;
                foreach (tableInfo item in connect.Query<tableInfo>(sql, new { sid = sid }))
                {
                    item.Seq = seq;
                    list.Add(item);
                    seq++;
                }
            }
            catch(Exception ex)
            {
                NLogHelper.NotesToFile("GetTableList 异常，SQL语句:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }

            return;
        }

        /// <summary>
        /// 更新桌台信息
        /// </summary>
        /// <param name="info"></param>
        public static int UpdateTableInfo(tableInfo info)
        {
            // Starts at 1, and only an exception from the update sets -1.
            int isSuccess = 1;
            try
            {
                // The write goes through CompareSynVersion.UpdateTableInfo with a one-item list;
                // the connection taken here is not passed to it but is still closed in finally.
                SQLiteConnection connect = DbUtils.getConnection();
                CompareSynVersion.UpdateTableInfo(new List<tableInfo> { info });
            }
            catch (Exception ex)
            {
                NLogHelper.NotesToFile("UpdateTableInfo 异常，SQL语句:" + ex.Message);
                isSuccess = -1;
            }
            finally
            {
                DbUtils.Close();
            }
            return isSuccess;
        }

        /// <summary>
        /// 桌台是否使用
        /// </summary>
        /// <param name="tableid">桌台ID</param>
        /// <returns></returns>
        public static bool CheckTableUsed(int tableid)
        {
            // Stays null unless the query returns a row, and only the first row is read.
            saleMasterInfo info = null;
            try
            {
                SQLiteConnection connect = DbUtils.getConnection();
                // Reads from a table named master, not saleMaster; any row with this tableid
                // counts as used, and a query error is logged and treated as unused.
                foreach (saleMasterInfo item in connect.Query<saleMasterInfo>("SELECT * FROM master WHERE tableid = @tableid", new { tableid = tableid }))
                {
                    info = item;
                    break;
                }
            }
            catch (Exception ex)
            {
                NLogHelper.NotesToFile("CheckTableUsed 异常，SQL语句:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }

            if (info == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 桌台是否使用
        /// </summary>
        /// <param name="tableid">桌台ID</param>
        /// <returns></returns>
        public static bool CheckTableUsedBySql(int tableid)
        {
            // Counts saleMaster rows in SQL Server for this table; an exception leaves the count
            // at 0, so it reports unused.
            string sql = "SELECT COUNT(1) FROM saleMaster WHERE tableid=" + tableid.ToString();
            int usedCount = 0;
            try
            {
                usedCount = SqlDbUtils.execSqlInt(sql);
            }
            catch { }
            if (usedCount > 0)
                return true;
            return false;
        }

        /// <summary>
        /// 自动生成桌台编码，取桌台编码最大+1
        /// </summary>
        /// <returns></returns>
        public static string GenTableCode()
        {
            string result = "";
            try
            {
                // Takes the largest code as an integer among this SID's tables with a nonzero
                // typeid and adds one, e.g. codes "7" and "12" give "13"; in SQLite a non-numeric
                // code casts to 0.
                string sql = "select max(cast(code as int)) from tableinfo where typeid != 0 and SID=@SID";

                object maxCode = null;
                SQLiteConnection connect = DbUtils.getConnection();
                maxCode = connect.ExecuteScalar(sql, new { SID = AppGlobal.SID });
                // Any query or parse failure is swallowed and leaves the result empty.
                if (maxCode != null)
                {
                    result = (int.Parse(maxCode.ToString()) + 1).ToString();
                }
            }
            catch { }
            finally
            {
                DbUtils.Close();
            }

            // An empty result falls back to "1", so the first table gets code 1.
            if (string.IsNullOrWhiteSpace(result))
                result = "1";               //无数据则返回1
            return result;
        }

        /// <summary>
        /// 更新桌台类型信息
        /// </summary>
        /// <param name="info"></param>
        public static int UpdateTableTypeInfo(tableTypeInfo info)
        {
            // Same pattern as UpdateTableInfo: the write goes through CompareSynVersion, and only
            // an exception returns -1.
            int isSuccess = 1;
            try
            {
                SQLiteConnection connect = DbUtils.getConnection();
                CompareSynVersion.UpdateTableTypeInfo(new List<tableTypeInfo> { info });
            }
            catch (Exception ex)
            {
                NLogHelper.NotesToFile("UpdateTableTypeInfo 异常，SQL语句:" + ex.Message);
                isSuccess = -1;
            }
            finally
            {
                DbUtils.Close();
            }
            return isSuccess;
        }

        /// <summary>
        /// 获取参数上传餐桌菜品时收银单
        /// </summary>
        public static List<saleMasterInfo> GetUpLoadMasterInfo(string masterIds)
        {
            List<saleMasterInfo> saleMasterInfoList = new List<saleMasterInfo>();
            // Selects bills with draworderflag 1 and sendflag 0 for the current SID; masterIds
            // must be a comma-separated id list for the IN clause, and a blank value keeps all
            // such bills.
            string sqlSelect = "select * from saleMaster where draworderflag=1 and sendflag=0 and SID=" + AppGlobal.SID.ToString();
            if (!string.IsNullOrWhiteSpace(masterIds))
            {
                sqlSelect = sqlSelect + " and ID in (" + masterIds + ")";
            }
            return SqlDbUtils.ExecuteList<saleMasterInfo>(sqlSelect);
        }

        /// <summary>
        /// 获取参数上传餐桌菜品时收银细单
        /// </summary>
        public static List<saleDetailInfo> GetUploadDetailInfo(string masterIds)
        {
            List<saleDetailInfo> saleDetailInfoList = new List<saleDetailInfo>();
            string sqlSelect = "";
            // Without ids, every unsent line for the SID is returned in no set order; with ids,
            // only lines of those bills, ordered by ServeNo then SubGroupID. This query does not
            // check draworderflag.
            if (string.IsNullOrWhiteSpace(masterIds))
            {
                sqlSelect = "select * from saleDetail where sendflag=0 and SID=" + AppGlobal.SID.ToString();
            }
            else
            {
                sqlSelect = "select * from saleDetail where sendflag=0 and SID=" + AppGlobal.SID.ToString() + " and MasterID in (" + masterIds + ") order by ServeNo,SubGroupID";
            }
            return SqlDbUtils.ExecuteList<saleDetailInfo>(sqlSelect);
        }

        /// <summary>
        /// 上传收银单
        /// </summary>
        public static void UpLoadTableDish(bool all, List<int> uploadList)
        {
            List<saleMasterInfo> masters = null;
            List<saleDetailInfo> details = null;
            // all uploads every pending bill; otherwise only the ids in uploadList are used.
            if (all)
            {
                masters = TableService.GetUpLoadMasterInfo("");
                details = TableService.GetUploadDetailInfo("");
            }
            else
            {
                string masterIds = "";
                foreach (var id in uploadList)
                {
                    // Builds the IN list, e.g. [12, 15] becomes "12,15," and the trim then leaves
                    // "12,15".
                    masterIds += id.ToString() + ",";
                }
                // An empty uploadList leaves masters and details null, so the return below skips
                // the upload.
                if (masterIds.Length > 0)
                {
                    masterIds = masterIds.TrimEnd(new char[] { ',' });

                    masters = TableService.GetUpLoadMasterInfo(masterIds);
                    details = TableService.GetUploadDetailInfo(masterIds);
                }
            }
            if (masters == null || details == null)
                return;

            // Bills and lines go to ClientSynRequest together, along with the same all flag used
            // to select them.
            ClientSynRequest.UploadTableDishInfo(all, masters, details);           
        }

        /// <summary>
        /// 参数日期值，返回SQL Server所支持的范围内的值 （1753 到 9999 之间）
        /// 因为存在数据用的DataTable获取dr["xx"].toString()，空日期的值存为了1888或1858，所以要做转化
        /// </summary>
        /// <param name="dtCheck">需要转化的日期Nullable</param>
        /// <returns>在SQL Server所支持的范围内的值</returns>
        public static DateTime SetSqlMinDateTime(DateTime? dtCheck)
        {
            DateTime sqlMinDate;
            System.Data.SqlTypes.SqlDateTime sqldt = System.Data.SqlTypes.SqlDateTime.MinValue;      //9999 - 12 - 31 23:59:59.997  到 1753 - 1 - 1 00:00:00.000
            sqlMinDate = Convert.ToDateTime(sqldt.ToString());                                                      //取1753 - 1 - 1 00:00:00.000
            // Null, default(DateTime) or anything earlier than SQL Server's minimum returns that
            // minimum, e.g. default(DateTime) comes back as the minimum and any later value comes
            // back unchanged.
            if (dtCheck == null || dtCheck == default(DateTime) || dtCheck < sqlMinDate)
            {
                return sqlMinDate;
            }
            return (DateTime)dtCheck;
        }
    }
}
