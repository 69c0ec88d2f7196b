/*
 * Saves a list of order detail rows to the database one row at a time, after checking that the
 * current mode allows it. A gate on the show-table mode for G.SID or on G.SysParainfo.ScanCodeType
 * decides whether anything runs at all. Rows that pass get sequential Sort numbers and normalized
 * present and cancel times. Each row is then inserted with its own parameter set, and a follow-up
 * query reads back an integer that is stored as the row's ID. The method returns 1 when every row
 * was processed and -1 when the gate fails or any row throws.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// 台位服务类
    /// </summary>
    public partial class TableService
    {
        /// <summary>
        /// 批量插入点菜明细
        /// </summary>
        public static int MealOrderInsertDetail(List<saleDetailInfo> detailList)
        {
            // Either condition is enough to go on: the show-table mode for G.SID matches one
            // constant, or the scan code type matches another. Otherwise the method logs, shows a
            // message and returns -1 without changing the list.
            if (BaseService.GetShowTableMode(G.SID) != ITypeConsts.RALNENOR5765517  && G.SysParainfo.ScanCodeType != ITypeConsts.RALNENOR765)
            {
                Log.NotesToFile(ITypeConsts.RALNENOR19249);
                CMessageBox.Show(ITypeConsts.RALNENOR56357);
                return -1;
            }
            else 
            {

                // An empty list counts as success and returns 1 without touching the database. A
                // null list would throw here, because Count is read on it.
                if (detailList.Count <= 0)
                {
                    return 1;
                }
               
                // Sort is renumbered from 1 in list order, replacing any value the caller set. For
                // example, three rows get 1, 2 and 3. This happens before the insert loop, so
                // every parameter set carries the final Sort.
                int addSort = 1;
                foreach (var item in detailList)
                {
                    
                    item.Sort = addSort;
                    addSort += 1;
                }
                // The same SQL text is reused for every row. Only the parameter values change
                // between executions.
                string sSql = ITypeConsts.RALNENOR852187;  
                foreach (saleDetailInfo mdetailInfo in detailList)
                {
                    // SetSqlMinDateTime writes its result back into the caller's objects. The
                    // caller therefore sees the normalized PresentTime and CancelTime after the
                    // call, even if the insert later fails.
                    mdetailInfo.PresentTime = SetSqlMinDateTime(mdetailInfo.PresentTime);
                    mdetailInfo.CancelTime = SetSqlMinDateTime(mdetailInfo.CancelTime);
                    // A new parameter array is built for each row from that row's current values.
                    // Null discount, present, retire and memo texts are sent as empty strings, and
                    // PointFlag is sent as its string form. The insert time comes from
                    // BaseService.GetNow() at the moment each row is bound, not from the item.
                    SqlParameter[] parms ={
                        new SqlParameter(ITypeConsts.RALNENOR35424,mdetailInfo.SID),
                        new SqlParameter(ITypeConsts.RALNENOR34234,mdetailInfo.SPID),
                        new SqlParameter(ITypeConsts.RALNENOR452,mdetailInfo.MasterID),
                        new SqlParameter(ITypeConsts.RALNENOR48763,mdetailInfo.ProductID),
                        new SqlParameter(ITypeConsts.RALNENOR598,mdetailInfo.Unit),
                        new SqlParameter(ITypeConsts.RALNENOR65321,mdetailInfo.SpecID),
                        new SqlParameter(ITypeConsts.RALNENOR5892535,mdetailInfo.Qty),
                        new SqlParameter(ITypeConsts.RALNENOR453934,mdetailInfo.SubQty),
                        new SqlParameter(ITypeConsts.RALNENOR54375,mdetailInfo.PriceOrg),
                        new SqlParameter(ITypeConsts.RALNENOR324438,mdetailInfo.Price),
                        new SqlParameter(ITypeConsts.RALNENOR5634,mdetailInfo.Discount),
                        new SqlParameter(ITypeConsts.RALNENOR423,mdetailInfo.DisOperID),
                        new SqlParameter(ITypeConsts.RALNENOR87452,mdetailInfo.Amt),
                        new SqlParameter(ITypeConsts.RALNENOR435325,mdetailInfo.DscAmt),
                        new SqlParameter(ITypeConsts.RALNENOR5634,mdetailInfo.OtherAmt),
                        new SqlParameter(ITypeConsts.RALNENOR546436,mdetailInfo.RRAmt),
                        new SqlParameter(ITypeConsts.RALNENOR8654375,mdetailInfo.SuitFlag),
                        new SqlParameter(ITypeConsts.RALNENOR543243,mdetailInfo.SuitID),
                        new SqlParameter(ITypeConsts.RALNENOR65321,mdetailInfo.SuitGroupID),
                        new SqlParameter(ITypeConsts.RALNENOR3432543,mdetailInfo.PresentOperID),
                        new SqlParameter(ITypeConsts.RALNENOR223432,mdetailInfo.PresentTime),
                        new SqlParameter(ITypeConsts.RALNENOR32748234,mdetailInfo.PresentFlag),
                        new SqlParameter(ITypeConsts.RALNENOR3243,mdetailInfo.MachNo),
                        new SqlParameter(ITypeConsts.RALNENOR546546,mdetailInfo.OperID),
                        new SqlParameter(ITypeConsts.RALNENOR6542543,mdetailInfo.SaleDuctAmt),
                        new SqlParameter(ITypeConsts.RALNENOR54534,mdetailInfo.ToGoDuctAmt),
                        new SqlParameter(ITypeConsts.RALNENOR5436424,BaseService.GetNow()),
                        new SqlParameter(ITypeConsts.RALNENOR35243,mdetailInfo.CancelID),
                        new SqlParameter(ITypeConsts.RALNENOR34534,mdetailInfo.CancelTime),
                        new SqlParameter(ITypeConsts.RALNENOR1243234,mdetailInfo.CurFlag),
                        new SqlParameter(ITypeConsts.RALNENOR535345,mdetailInfo.EditNumFlag),
                        new SqlParameter(ITypeConsts.RALNENOR345634,mdetailInfo.FavourID),
                        new SqlParameter(ITypeConsts.RALNENOR23435,mdetailInfo.FavourFlag),
                        new SqlParameter(ITypeConsts.RALNENOR243543,mdetailInfo.SpecpriceFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR324534,mdetailInfo.PackFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR657547,mdetailInfo.PresentAmt),
                        new SqlParameter(ITypeConsts.RALNENOR12312342,mdetailInfo.ProductName),
                        new SqlParameter(ITypeConsts.RALNENOR234234,mdetailInfo.AddAmt),
                        new SqlParameter(ITypeConsts.RALNENOR3476,mdetailInfo.PrintFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR76354,mdetailInfo.TypeID), 
                        new SqlParameter(ITypeConsts.RALNENOR324234,mdetailInfo.DeliverAmt), 
                        new SqlParameter(ITypeConsts.RALNENOR352232,mdetailInfo.PackageAmt),
                        new SqlParameter(ITypeConsts.RALNENOR654534,mdetailInfo.HangDishFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR756765,mdetailInfo.OriginalFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR535325,mdetailInfo.DscFlag),
                        new SqlParameter(ITypeConsts.RALNENOR46436,mdetailInfo.PromProductID),
                        new SqlParameter(ITypeConsts.RALNENOR435643,mdetailInfo.PromSpecID), 
                        new SqlParameter(ITypeConsts.RALNENOR24324,mdetailInfo.PromFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR565467,mdetailInfo.PromBatchNo), 
                        new SqlParameter(ITypeConsts.RALNENOR365563,mdetailInfo.PromUsedQty), 
                        new SqlParameter(ITypeConsts.RALNENOR364647,mdetailInfo.OrgTableID),
                        new SqlParameter(ITypeConsts.RALNENOR52343534,mdetailInfo.HurryFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR234226,mdetailInfo.CallDishFlag), 
                        new SqlParameter(ITypeConsts.RALNENOR46436,mdetailInfo.discountreason == null ?"":mdetailInfo.discountreason),
                        new SqlParameter(ITypeConsts.RALNENOR43245345,mdetailInfo.presentreason == null ?"":mdetailInfo.presentreason),
                        new SqlParameter(ITypeConsts.RALNENOR435354,mdetailInfo.retirereason == null ?"":mdetailInfo.retirereason),
                        new SqlParameter(ITypeConsts.RALNENOR65436547,mdetailInfo.MemoDesc == null ?"":mdetailInfo.MemoDesc), //备注
                        new SqlParameter(ITypeConsts.RALNENOR435345,mdetailInfo.PointFlag.ToString()), //反结账是否赠送积分
                        new SqlParameter(ITypeConsts.RALNENOR436436,mdetailInfo.ZDID),
                        new SqlParameter(ITypeConsts.RALNENOR3254765,mdetailInfo.FDID),
                        new SqlParameter(ITypeConsts.RALNENOR657745,mdetailInfo.TPDishFlag),
                        new SqlParameter(ITypeConsts.RALNENOR123144,mdetailInfo.Sort)
                                          };
                    // The try block covers only the execution of this row. Rows that ran before a
                    // failure are not undone here.
                    try
                    {
                        // The ID lookup runs only when ExecuteSql reports more than zero. If it
                        // reports zero, the row keeps its old ID, the loop goes on and the method
                        // can still return 1.
                        if (SqlDbUtils.ExecuteSql(sSql, parms) > 0)
                        {
                            // The lookup text is a constant with this row's SID appended as a
                            // string, so it depends on SID for that row.
                            string sSqlIdentity = ITypeConsts.RALNENOR57346 + mdetailInfo.SID.ToString();
                            int ID = SqlDbUtils.execSqlInt(sSqlIdentity);
                            // Only a positive result is stored. A zero or negative value leaves
                            // the item's existing ID unchanged.
                            if (ID > 0)
                            {
                                mdetailInfo.ID = ID;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is shown to the user and the method returns -1 at
                        // once. Rows later in the list are skipped, while the Sort and time
                        // changes already made to the list stay in place.
                        CMessageBox.Show(ITypeConsts.RALNENOR546572 + ex.Message);
                        return -1;
                    }
                }

                // Reached only after every row has run without an exception, whether or not each
                // insert reported affected rows.
                return 1;
            }
        }
    }
}
