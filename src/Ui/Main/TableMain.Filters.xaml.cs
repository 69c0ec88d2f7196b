/*
 * Holds filter predicates for the main table window. Each one tests a tableInfo against window
 * state: CurrentTable's ID, FilterTable's ID as a room type, or the store SID in PosInfo. The
 * per-room checks also match a numeric TableStatus. RefreshPage reloads permissions and product
 * controls, and tipsPaymentNo continues scan-pay for the table that was current when it was
 * called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;

namespace ZalroDex.Ui.Main
{
    public partial class TableMain : NewWindow
    {
        #region 辅助方法



        /// <summary>
        /// 判断是否是当前餐台
        /// </summary>
        /// <param name="table"></param>
        private bool IsCurrentFilter(tableInfo table)
        {
            // Same test as IsCurrentTable: a match on ID alone, with no room or status check.
            return table.ID == CurrentTable.ID;
        }

        /// <summary>
        /// 判断是不是当前房间
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsFilter(tableInfo table)
        {
            // FilterTable's ID is compared with the table's TypeID, not its ID, so every table in
            // the selected room matches.
            if (table.TypeID == FilterTable.ID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void GetFoodData()
        {
            // Only delegates; it adds no behaviour of its own to LoadFoodData.
            LoadFoodData();
        }

        /// <summary>
        /// 判断是不是当前房间和是不是未开台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsFilterWK(tableInfo table)
        {
            // Combines a status code with the room test; here status 0 in the FilterTable room,
            // for example TypeID 5 with FilterTable.ID 5 and status 0.
            return table.TableStatus == 0 && table.TypeID == FilterTable.ID;
        }
        /// <summary>
        /// 判断是不是当前房间和是不是开台未锁台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsFilterKT(tableInfo table)
        {
            return table.TableStatus == 1 && table.TypeID == FilterTable.ID;
        }
        /// <summary>
        /// 判断是不是当前房间和是不是已锁台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsFilterCT(tableInfo table)
        {
            return table.TableStatus == 4 && table.TypeID == FilterTable.ID;
        }

        /// <summary>
        /// 判断是不是当前房间和是不是已预定
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsFilterBK(tableInfo table)
        {
            return table.TableStatus == 3 && table.TypeID == FilterTable.ID;
        }


        /// <summary>
        /// 刷新数据
        /// </summary>
        void RefreshPage()
        {
            try
            {
                // Permissions are refreshed before the products are rebuilt, so the steps that
                // follow run after the permission reload.
                RefreshUserPermiss();
                // ShowProduct runs only after this succeeds, because an exception jumps straight
                // to the empty catch.
                InitProductControls(AllProduct, Catecontrols);  //初始化商品
                ShowProduct();
            }
            catch
            {

            }
        }

        /// <summary>
        /// 获取能并台的餐台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsUnionOrder(tableInfo table)
        {
            // Matches tables whose OrgTableID points to CurrentTable, not CurrentTable itself.
            return table.OrgTableID == CurrentTable.ID;
        }
        /// <summary>
        /// 判断是不是当前餐台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool IsCurrentTable(tableInfo table)
        {
            return table.ID == CurrentTable.ID;
        }

        /// <summary>
        /// 判断是不是当前房间和同一门店
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private bool ISCurrentTableAndSID(tableInfo table)
        {
            // Both the store SID and the room type must match; a table of another store in the
            // same room is excluded.
            return table.SID == PosInfo.getObj.SID && table.TypeID == FilterTable.ID;
        }
        #endregion

        #region ******************付款相关******************
        /// <summary>
        /// 支付成功后继续处理当前餐台
        /// </summary>
        void tipsPaymentNo(PaymentService.PaymentResult rpy)
        {
            // CurrentTable is read once here, so the delegate works on this table rather than
            // reading the field whenever it runs.
            tableInfo table = CurrentTable;
            Run(() =>
            {
                try
                {
                    ScanPayNext(table, null, rpy);
                }
                catch (Exception ex)
                {
                    // Exceptions from ScanPayNext are logged under this logger name and are not
                    // rethrown to the caller.
                    LogUtil.GetLogger("TableMain.tipsPaymentNo").Fail(LanguageHelper.GetLanguage("1597439385029"), ex);
                }
            });
        }
        #endregion

    }
}
