/*
 * Writes a bill's dishes to saleDetail and their options to saleMemo, and reads bills, dishes and
 * options back by bill, table, union table or scan order id. InsertDetail numbers new dishes after
 * the bill's highest Sort, inserts them one at a time and copies each new row's key back into
 * item.ID. InsertMemo binds DetailID as the dish key, so dishes must be inserted before their
 * options. The dish readers query saleDetail once, load every saleMemo row of the same bill
 * through GetMemoInfo and attach each option to the dish whose ID equals its DetailID.
 * InsertDetail and GetCallDishDetailInfo first check the show-table mode and the ScanCodeType
 * setting; on refusal they log, show a message box and stop.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ZalroDex.Service
{
    public partial class TableService
    {

        /// <summary>
        /// 向主机 saleDetail 插入菜品.
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public static int InsertDetail(List<saleDetailInfo> detailList)
        {
            //如果启用总部从表点菜. 就不允许外部开单
            if (
                (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
                && (GlobalData.SysParainfo.ScanCodeType != "1")
                )
            {
                #region 记录日志

                // The guard lets the call through only when the show-table mode equals Sqlite's
                // enum number as text, or when ScanCodeType is "1". Otherwise the refusal is
                // logged, shown to the user and -1 is returned before any query runs.
                LogHelper.NotesToFile(
                    "菜品总部启用点菜，且自动生成，外部不允许点菜。"
                    );

                #endregion

                CMessageBox.Show("菜品总部启用点菜，且自动生成，外部不允许点菜。");
                return -1;
            }

            // An empty list returns success without touching the database. The check also has to
            // come before the Sort query, which reads detailList[0].
            if (!(detailList.Count > 0))
            {
                return 1;
            }
            //记录菜品序号
            int index = 1;
            //计算菜品排序依据
            //InsertDetail方法中，插入菜品在上一次插入菜品的序号上顺延。原来的修改中菜品排序号总是park上一次的数值；
            string maxSortSql = string.Format("Select MAX(Sort) from saleDetail with (nolock) where spid = {0} and sid = {1} and MasterID = {2}",
               detailList[0].SPID, detailList[0].SID, detailList[0].MasterID);
            //获取点菜的菜品排序依据
            int maxSort = SqlDbUtils.execSqlInt(maxSortSql);
            // MAX(Sort) yields no positive value when the bill has no dishes yet, so numbering
            // then starts at 1. Otherwise it continues from the highest stored value; for example,
            // a stored maximum of 7 and three new dishes give sorts 8, 9 and 10.
            if (maxSort > 0)
                index = maxSort + 1;
            //添加菜品
            foreach (var d in detailList)
            {
                // The first item's SPID, SID and MasterID set the starting number, so every item
                // is numbered as part of that one bill. Sort is written onto the caller's objects
                // and stays set after the method returns.
                d.Sort = index;
                index++;
            }
            // The column list and the Values list pair up by position, each with one SqlParameter
            // below. Adding a column means changing all three places. CreateTime is taken from
            // BaseService.GetNow() at insert time, not from the item.
            string strSql = "Insert into saleDetail(SID,SPID,MasterID,ProductID,Unit,SpecID,Qty,SubQty,PriceOrg,Price,Discount,DisOperID,Amt,DscAmt,OtherAmt,RRAmt,SuitFlag,SuitID,SuitGroupID,PresentOperID,PresentTime,PresentFlag,MachNo,OperID,SaleDuctAmt,ToGoDuctAmt,CreateTime,CancelID,CancelTime,CurFlag,EditNumFlag,FavourID,FavourFlag,SpecpriceFlag,PackFlag,PresentAmt,ProductName,AddAmt,PrintFlag,TypeID,DeliverAmt,PackageAmt,HangDishFlag,OriginalFlag,DscFlag,PromProductID,PromSpecID,PromFlag,PromBatchNo,PromUsedQty,OrgTableID,HurryFlag,CallDishFlag,discountreason,presentreason,retirereason,MemoDesc,PointFlag,ZDID,FDID,TPDishFlag,datatype,Sort,TableTypeID)" +
               "Values(@cdSID,@cdSPID,@cdBCMMasterID,@cdProductID ,@cdUnit,@cdSpecID,@cdQty,@cdSubQty,@cdPriceOrg,@cdPrice,@cdDiscount, @cdDisOperID,@cdAmt,@cdDscAmt,@cdOtherAmt,@cdRRAmt,@cdSuitFlag,@cdSuitIDBind,@cdSuitGroupIDBind,@cdPresentOperID,@cdPresentTime,@cdPresentFlag,@cdMachNo,@cdOperID,@cdSaleDUCTAmt,@cdTOGODUCTAmt,@cdInputTime,@cdCancelID,@cdCancelTime,@cdCurFlag,@cdEditNumFlag,@cdFavourID,@cdFavourFlag,@cdSpecpriceFlag,@cdPackFlag,@cdPresentAmt,@cdProductName,@cdProductAmtAdd,@cdPrintFlag,@cdTypeID,@cdDeliverAmt,@cdPackageAmt,@cdHangDishFlag,@cdOriginalFlag,@cdDscFlag,@cdPromProductID,@cdPromSpecID,@cdPromFlag,@cdPromBatchNO,@cdPromUsedQty,@cdOrgTableID,@cdHurryUpFlag,@cdCallDishFlag,@cdDisReason,@cdPresentReason,@cdRetireReason,@cdMemoDesc,@cdPointFlag,@cdZDID,@cdFDID,@cdTPDishFlag,@cdDataType,@cdSORT,@cdTableTypeID)";
            // Each dish is sent as its own statement. If a later item throws, the rows inserted
            // before it stay in the table as far as this method is concerned, because it returns
            // -1 without removing them.
            foreach (var item in detailList)
            {

                //手动处理时间中的null值问题 
                item.PresentTime = SetSqlMinDateTime(item.PresentTime);
                // Both adjusted times are stored back on the item itself, so the caller's objects
                // carry the new values after the call, whether or not the insert succeeds.
                item.CancelTime = SetSqlMinDateTime(item.CancelTime);
                // Null discount, present and retire reasons and a null MemoDesc are sent as empty
                // strings, and PointFlag is sent as its ToString text. Every other field is bound
                // exactly as it is on the item.
                SqlParameter[] sqlValues = new SqlParameter[]{
               new SqlParameter("@cdSID", item.SID),
                   new SqlParameter("@cdSPID", item.SPID),
                   new SqlParameter("@cdBCMMasterID", item.MasterID),
                   new SqlParameter("@cdProductID", item.ProductID),
                   new SqlParameter("@cdUnit", item.Unit),
                   new SqlParameter("@cdSpecID", item.SpecID),
                   new SqlParameter("@cdQty", item.Qty),
                   new SqlParameter("@cdSubQty", item.SubQty),
                   new SqlParameter("@cdPriceOrg", item.PriceOrg),
                   new SqlParameter("@cdPrice", item.Price),
                   new SqlParameter("@cdDiscount", item.Discount),
                   new SqlParameter("@cdDisOperID", item.DisOperID),
                   new SqlParameter("@cdAmt", item.Amt),
                   new SqlParameter("@cdDscAmt", item.DscAmt),
                   new SqlParameter("@cdOtherAmt", item.OtherAmt),
                   new SqlParameter("@cdRRAmt", item.RRAmt),
                   new SqlParameter("@cdSuitFlag", item.SuitFlag),
                   new SqlParameter("@cdSuitIDBind", item.SuitID),
                   new SqlParameter("@cdSuitGroupIDBind", item.SuitGroupID),
                   new SqlParameter("@cdPresentOperID", item.PresentOperID),
                   new SqlParameter("@cdPresentTime", item.PresentTime),
                   new SqlParameter("@cdPresentFlag", item.PresentFlag),
                   new SqlParameter("@cdMachNo", item.MachNo),
                   new SqlParameter("@cdOperID", item.OperID),
                   new SqlParameter("@cdSaleDUCTAmt", item.SaleDuctAmt),
                   new SqlParameter("@cdTOGODUCTAmt", item.ToGoDuctAmt),
                   new SqlParameter("@cdInputTime", BaseService.GetNow()),
                   new SqlParameter("@cdCancelID", item.CancelID),
                   new SqlParameter("@cdCancelTime", item.CancelTime),
                   new SqlParameter("@cdCurFlag", item.CurFlag),
                   new SqlParameter("@cdEditNumFlag", item.EditNumFlag),
                   new SqlParameter("@cdFavourID", item.FavourID),
                   new SqlParameter("@cdFavourFlag", item.FavourFlag),
                   new SqlParameter("@cdSpecpriceFlag", item.SpecpriceFlag),
                   new SqlParameter("@cdPackFlag", item.PackFlag),
                   new SqlParameter("@cdPresentAmt", item.PresentAmt),
                   new SqlParameter("@cdProductName", item.ProductName),
                   new SqlParameter("@cdProductAmtAdd", item.AddAmt),
                   new SqlParameter("@cdPrintFlag", item.PrintFlag),
                   new SqlParameter("@cdTypeID", item.TypeID),
                   new SqlParameter("@cdDeliverAmt", item.DeliverAmt),
                   new SqlParameter("@cdPackageAmt", item.PackageAmt),
                   new SqlParameter("@cdHangDishFlag", item.HangDishFlag),
                   new SqlParameter("@cdOriginalFlag", item.OriginalFlag),
                   new SqlParameter("@cdDscFlag", item.DscFlag),
                   new SqlParameter("@cdPromProductID", item.PromProductID),
                   new SqlParameter("@cdPromSpecID", item.PromSpecID),
                   new SqlParameter("@cdPromFlag", item.PromFlag),
                   new SqlParameter("@cdPromBatchNO", item.PromBatchNo),
                   new SqlParameter("@cdPromUsedQty", item.PromUsedQty),
                   new SqlParameter("@cdOrgTableID", item.OrgTableID),
                   new SqlParameter("@cdHurryUpFlag", item.HurryFlag),
                   new SqlParameter("@cdCallDishFlag", item.CallDishFlag),
                   new SqlParameter("@cdDisReason", item.discountreason==null?"":item.discountreason),
                   new SqlParameter("@cdPresentReason", item.presentreason==null?"":item.presentreason),
                   new SqlParameter("@cdRetireReason", item.retirereason==null?"":item.retirereason),
                   new SqlParameter("@cdMemoDesc", item.MemoDesc==null?"":item.MemoDesc),
                   new SqlParameter("@cdPointFlag",item.PointFlag.ToString()),
                   new SqlParameter("@cdZDID", item.ZDID),
                   new SqlParameter("@cdFDID", item.FDID),
                   new SqlParameter("@cdTPDishFlag", item.TPDishFlag),
                   new SqlParameter("@cdDataType", item.datatype),
                   new SqlParameter("@cdSORT",item.Sort),
                   new SqlParameter("@cdTableTypeID",item.TableTypeID)
               };
                // The try covers both the insert and the key read. Any exception shows the error
                // text and returns -1 at once, so the remaining items are neither inserted nor
                // numbered in the database.
                try
                {
                    // If the insert reports zero affected rows without throwing, the key read is
                    // skipped, item.ID is left as it was, and the loop goes on to the next dish.
                    if (SqlDbUtils.ExecuteSql(strSql, sqlValues) > 0)
                    {
                        #region 回传主键ID到SaleDish表 
                        // After each successful insert, the highest ID for this SID is taken
                        // as the new row's key and written back to item.ID, so memo rows can later
                        // point at it through DetailID. This assumes no other insert for the same
                        // SID lands between the insert and this read; if id is not positive,
                        // item.ID keeps its previous value.
                        string strSqlGetKey = "SELECT MAX(ID) from saleDetail  where SID=" + item.SID;
                        int id = SqlDbUtils.execSqlInt(strSqlGetKey);
                        if (id > 0)
                        {
                            item.ID = id;
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    CMessageBox.Show("菜品表插入数据错误\r\n" + ex.Message);
                    return -1;
                }


            }


            // Success is reported once the loop ends, even if some inserts affected no rows.
            // Callers can only tell those rows apart by their unchanged ID.
            return 1;
        }

        /// <summary>
        /// 向主机 saleMemo 插入菜品选项.
        /// </summary>
        /// <param name="memoList"></param>
        /// <returns></returns>
        public static int InsertMemo(List<saleMemoInfo> memoList)
        {
            if (!(memoList.Count > 0))
            {
                //如果长度为 0，就不需要插入菜品选项.
                return 1;
            }
            // The seven columns and seven parameters pair by position. DetailID is bound from
            // @cmCDID, and MasterID is taken from each memo item, not from any dish.
            string strSql = "Insert into saleMemo(MasterID,DetailID,MemoID,MemoName,IType,Price,Qty)" +
               "Values(@cmBCMMasterID,@cmCDID,@cmMemoID,@cmMemoName,@cmIType,@cmPrice,@cmQty)";
            foreach (var item in memoList)
            {
                // DetailID fills the memo's DetailID, so it has to hold the dish key that InsertDetail wrote
                // back to item.ID before this runs.
                SqlParameter[] sqlValues = new SqlParameter[]{
                   new SqlParameter("@cmBCMMasterID", item.MasterID),
                       new SqlParameter("@cmCDID", item.DetailID),
                       new SqlParameter("@cmMemoID", item.MemoID),
                       new SqlParameter("@cmMemoName", item.MemoName),
                       new SqlParameter("@cmIType", item.IType),
                       new SqlParameter("@cmPrice", item.Price),
                       new SqlParameter("@cmQty", item.Qty),
                   };
                try
                {
                    // The affected-row count is ignored, so only an exception counts as failure.
                    // It shows the raw message and returns -1, leaving earlier options inserted
                    // and later ones not sent.
                    SqlDbUtils.ExecuteSql(strSql, sqlValues);
                }
                catch (Exception ex)
                {
                    CMessageBox.Show(ex.Message);
                    return -1;
                }
            }

            // 1 means every option was sent without an exception. It does not confirm that each
            // insert actually added a row.
            return 1;
        }

        /// <summary>
        /// 通过主表ID获取菜品信息
        /// </summary>
        /// <param name="masterid">主表ID</param>
        /// <returns></returns>
        public static List<saleDetailInfo> GetDetailInfo(long masterid)
        {
            // This empty list is replaced by the query result two lines below.
            List<saleDetailInfo> detailList = new List<saleDetailInfo>();
            // Returns only rows with del 0, leaving out those with present flag 2 and those
            // with call flag 1.
            string strSql = "Select * from saleDetail where MasterID = " + masterid.ToString() + " and del=0   and PresentFlag <> 2 and CallDishFlag <> 1 ";

            detailList = SqlDbUtils.ExecuteList<saleDetailInfo>(strSql);
            // All options of the bill are fetched in one query and then shared out in memory. For
            // example, with memos whose DetailID is 5, 5 and 9 and dishes with ID 5 and 7: dish 5
            // gets two options, dish 7 gets none, and the memo for 9 is attached nowhere.
            List<saleMemoInfo> memoList = GetMemoInfo(masterid);
            if (memoList.Count > 0)
            {
                // FindAll scans the whole memo list once per dish. Matches are appended to
                // whatever the dish's SaleMemoList already holds.
                foreach (var d in detailList)
                {
                    List<saleMemoInfo> detailMemos = memoList.FindAll(delegate(saleMemoInfo memo)
                    {
                        return (d.ID == memo.DetailID);
                    });
                    foreach (var memo in detailMemos)
                    {
                        d.SaleMemoList.Add(memo);
                    }
                }
            }

            // Callers get an empty list rather than null when ExecuteList returns nothing.
            if (detailList == null)
            {
                detailList = new List<saleDetailInfo>();
            }

            return detailList;

        }

        /// <summary>
        /// 兼容服务器方案，获取开台原始菜
        /// </summary>
        /// <param name="tableID"></param>
        /// <returns></returns>
        public static List<saleDetailInfo> GetOriginalByTable(int tableID)
        {
            // This list is replaced by the query result before it is returned.
            List<saleDetailInfo> detailList = new List<saleDetailInfo>();
            // Matches on the originating table (OrgTableID) rather than the bill, returning
            // original dishes whose del is not 1.
            string strSql = "select * from saleDetail with (nolock) where OrgTableID = " + tableID.ToString() +
                " and OriginalFlag = 1 and del!=1";
            // No options are attached here, and the result is returned without a null check,
            // unlike GetDetailInfo.
            detailList = SqlDbUtils.ExecuteList<saleDetailInfo>(strSql);

            return detailList;
        }

        /// <summary>
        /// 通过主表ID获取菜品信息
        /// </summary>
        /// <param name="masterid">主表ID</param>
        /// <returns></returns>
        public static List<saleDetailInfo> GetHangDishDetailInfo(long masterid)
        {
            List<saleDetailInfo> detailList = new List<saleDetailInfo>();
            // No del, PresentFlag or CallDishFlag filter is applied, so every saleDetail row of
            // the bill comes back, including ones GetDetailInfo leaves out.
            string strSql = "Select * from saleDetail where MasterID = " + masterid.ToString();

            detailList = SqlDbUtils.ExecuteList<saleDetailInfo>(strSql);
            // Options are attached by DetailID in the same way as in GetDetailInfo.
            List<saleMemoInfo> memoList = GetMemoInfo(masterid);
            if (memoList.Count > 0)
            {
                foreach (var d in detailList)
                {
                    List<saleMemoInfo> detailMemos = memoList.FindAll(delegate(saleMemoInfo memo)
                    {
                        return (d.ID == memo.DetailID);
                    });
                    foreach (var memo in detailMemos)
                    {
                        d.SaleMemoList.Add(memo);
                    }
                }
            }
            // Returned as ExecuteList gave it, with no null replacement.
            return detailList;

        }

        /// <summary>
        /// 通过主表ID获取呼叫菜品信息
        /// </summary>
        /// <param name="masterid">主表ID</param>
        /// <returns></returns>
        public static List<saleDetailInfo> GetCallDishDetailInfo(long masterid)
        {
            //是点菜系统从表，并且是从表本地服务使用
            if (
                    (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
                    && (GlobalData.SysParainfo.ScanCodeType != "0")
                    )
            {
                #region 记录日志

                // Unlike InsertDetail's check, this one accepts ScanCodeType "0" rather than "1",
                // or the Sqlite show-table mode. On refusal it logs, shows a message and returns
                // null, so callers must handle null, which the other readers in this class do not
                // return.
                LogHelper.NotesToFile(
                     "外部不允许点菜。" + GlobalData.SysParainfo.ScanCodeType);
                #endregion

                CMessageBox.Show("外部不允许点菜。." + GlobalData.SysParainfo.ScanCodeType);
                return null;
            }
            // This list is replaced by the query result.
            List<saleDetailInfo> detailList = new List<saleDetailInfo>();
            // Only rows with del 0 are returned; the present and call flags are not filtered
            // here.
            string strSql = "Select * from saleDetail where del=0   and MasterID = " + masterid.ToString();

            // Only del=0 rows of the bill are read; present and call flags are not filtered, as
            // the comment above says.
            detailList = SqlDbUtils.ExecuteList<saleDetailInfo>(strSql);
            // Options are matched to dishes by DetailID as in GetDetailInfo; options whose
            // DetailID matches no returned dish are dropped.
            List<saleMemoInfo> memoList = GetMemoInfo(masterid);
            if (memoList.Count > 0)
            {
                foreach (var d in detailList)
                {
                    List<saleMemoInfo> detailMemos = memoList.FindAll(delegate(saleMemoInfo memo)
                    {
                        return (d.ID == memo.DetailID);
                    });
                    foreach (var memo in detailMemos)
                    {
                        d.SaleMemoList.Add(memo);
                    }
                }
            }
            // The list is returned as is, with no null replacement.
            return detailList;

        }

        /// <summary>
        /// 通过主表ID获取菜选信息
        /// </summary>
        /// <param name="masterid">主表ID</param>
        /// <returns></returns>
        public static List<saleMemoInfo> GetMemoInfo(long masterid)
        {
            List<saleMemoInfo> memoList = new List<saleMemoInfo>();
            // Every option of the bill is returned, whichever dish it belongs to; the dish readers
            // do the matching. WITH (NOLOCK) reads without taking shared locks, so rows from
            // uncommitted transactions can show up.
            string strSql = "Select * from saleMemo with (nolock) where MasterID = " + masterid.ToString();

            // The result of ExecuteList is returned directly; the dish readers call Count on it
            // straight away.
            return SqlDbUtils.ExecuteList<saleMemoInfo>(strSql);


        }

        /// <summary>
        /// 通过桌台ID获取点菜信息
        /// </summary>
        /// <param name="id">桌台ID</param>
        /// <returns></returns>
        public static List<saleMasterInfo> GetMasterInfoByTable(long id)
        {
            List<saleMasterInfo> masterList = new List<saleMasterInfo>();
            // Results are limited to the current store's GlobalData.SID and exclude IsDeleted
            // rows. More than one bill can come back for one table, and the caller decides which
            // to use.
            string strSql = "Select * from saleMaster with (nolock) where SID = " + GlobalData.SID.ToString() + " and TableID = " +
                id.ToString() + " and IsDeleted=0";

            // The list from ExecuteList is returned without a null check.
            return SqlDbUtils.ExecuteList<saleMasterInfo>(strSql);

        }

        /// <summary>
        /// 通过桌台ID获取点菜信息
        /// </summary>
        /// <param name="id">桌台ID</param>
        /// <returns></returns>
        public static List<saleMasterInfo> GetMasterInfoByBarCodeDish(long id)
        {
            List<saleMasterInfo> masterList = new List<saleMasterInfo>();
            // The bill that a scan order was added to keeps the order's id as BarCodeDishID.
            string strSql = "Select * from saleMaster with (nolock) where SID = " + GlobalData.SID.ToString() + " and BarCodeDishID = " +
                id.ToString() + " and IsDeleted=0";

            // Scoped to the current SID and IsDeleted=0 like the table lookup, so a scan order id
            // gives the bills that still hold it.
            return SqlDbUtils.ExecuteList<saleMasterInfo>(strSql);

        }

        /// <summary>
        /// 通过桌台ID获取联台点菜信息
        /// </summary>
        /// <param name="id">桌台ID</param>
        /// <returns></returns>
        public static List<saleMasterInfo> GetMasterInfoByUnionTable(int id)
        {
            List<saleMasterInfo> masterList = new List<saleMasterInfo>();
            // This matches UnionTableID instead of TableID, so it finds the bills of tables
            // linked under this id.
            string strSql = "Select * from saleMaster with (nolock) where SID = " + GlobalData.SID.ToString() + " and UnionTableID = " +
                id.ToString() + " and IsDeleted=0";

            // The id here is an int, while the other master lookups take a long. The same SID and
            // IsDeleted filters apply.
            return SqlDbUtils.ExecuteList<saleMasterInfo>(strSql);

        }
    }


}
