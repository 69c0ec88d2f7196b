/*
 * Keeps the discount state in step and supplies the match tests this window's lookups use on bill
 * lines, promotions, warnings, specs, suit items and tables. RefreshDisCount recomputes discounts
 * here and, under one show-table mode, in the shared table window too. Each predicate reads
 * CurrentBillItem, CurrentProduct, SelectSuitBillItem, tableInfo or tempID when it is called, so
 * the field it reads must be set first or the call throws on null.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Utils;
using Lierda.WPFHelper;
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Speech.Synthesis;
using ZalroDex.Common;
using System.Timers;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using TAlex.WPF.Controls;
using Newtonsoft.Json;
using System.Management;

namespace ZalroDex.Ui.Main
{
    #region PosMain
    public partial class PosMain : NewWindow
    {
        #region Update
        /// <summary>
        /// Recomputes the discount state of this window, and also of the table window when the
        /// show-table mode is 0, so both views agree.
        /// </summary>
        private void RefreshDisCount()
        {
            // Any failure is written to the log and swallowed, so a refresh error never reaches
            // the caller.
            try
            {
                // The table window is refreshed only when the stored show-table mode text equals
                // the number of ShowTableMode.Sqlite and that window exists.
                IsDisCount();
                // Mode 1 (tables) is the only case where the second window is also refreshed.
                if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString() && GlobalData.tableMain != null)
                {
                    // The null check above guards this call, since the table window may never have
                    // been opened.
                    GlobalData.tableMain.IsDisCount(); ;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Application.Current.ToString() + ex.Message);
            }
        }
        #endregion Update
        /// <summary>
        /// 获取编辑区商品
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SearchViewEqution(billItemInfo a) => a.PromFlag == 1 && a.PromProductID == CurrentBillItem.ID && a.PromSpecID == CurrentBillItem.SpecID;
        /// <summary>
        /// 获取编辑区商品
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool IsSameProductAndSpecAsCurrentItem(billItemInfo a) => a.ID == CurrentBillItem.ID && a.SpecID == CurrentBillItem.SpecID;
        /// <summary>
        /// 获取编辑区商品
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SearchViewEqution2(billItemInfo a) => a.PromProductID == CurrentBillItem.ID && a.PromSpecID == CurrentBillItem.SpecID;
        /// <summary>
        /// Matches a promotion master by product, with the spec ID compared against ScopeSID.
        /// </summary>
        private bool SearchViewEqution3(prodPromotionMasterInfo a) => a.ProductID == CurrentBillItem.ID && a.ScopeSID == CurrentBillItem.SpecID;
        /// <summary>
        /// 检查档口与商品的关系
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SearchSidesViewEqution(ProductWarnInfo a) => a.productid == CurrentBillItem.ID;
        /// <summary>
        /// This test and the next match on product ID alone, so a warning for any spec of the
        /// product counts.
        /// </summary>
        private bool SearchViewDishbignessEqution(ProductWarnInfo a) => a.productid == CurrentBillItem.ID;
        private bool SearchSidesViewEqution1(ProductWarnInfo a) => a.productid == CurrentBillItem.ID;
        /// <summary>
        /// Also requires the spec to match, so warnings for other specs of the same product are
        /// skipped.
        /// </summary>
        private bool SearchSidesViewEqution2(ProductWarnInfo a) => a.productid == CurrentBillItem.ID && a.specid == CurrentBillItem.SpecID;
        /// <summary>
        /// 获取当前账单是否有该商品
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool ISSidesViewEqution(ProductWarnInfo a) => a.specid == CurrentProduct.SpecID && a.productid == CurrentProduct.ID;
        /// <summary>
        /// These two repeat ISSidesViewEqution against CurrentProduct, with the checks in a
        /// different order.
        /// </summary>
        private bool ISSidesViewEqution1(ProductWarnInfo a) => a.productid == CurrentProduct.ID && a.specid == CurrentProduct.SpecID;
        private bool ISSidesViewEqution2(ProductWarnInfo a) => a.productid == CurrentProduct.ID && a.specid == CurrentProduct.SpecID;
        /// <summary>
        /// Matches only a plain line of the same product: not a gift, at full price (Discount 100),
        /// outside any suit, with no sale memos, spec 0, quantity never edited, SqlFlag not 1 and
        /// quantity above zero; a line at Discount 90 fails.
        /// </summary>
        private bool TemporarilyEqution(billItemInfo a) => a.ID == CurrentProduct.ID && a.PresentFlag != 1 && a.Discount == 100 && a.SuitID == 0 && a.SaleMemoList.Count <= 0 && a.SpecID == 0 && a.EditNumFlag != 1 && a.SqlFlag != 1 && a.GoodsNum > 0;
        /// <summary>
        /// Sold-out warnings are matched by product only, whatever the spec.
        /// </summary>
        private bool SearchViewSoldOutEqution(ProductWarnInfo a) => a.productid == CurrentBillItem.ID;
        /// <summary>
        /// 判断商品规格
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SearchViewAttrGroupIDEqution(productSpecInfo a) => a.SpecID == CurrentBillItem.SpecID;
        /// <summary>
        /// 判断套菜中商品必选
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SearchGroupItemsEqution(suitProductInfo a) => a.ProductID == SelectSuitBillItem.ID && a.MustSelect == 1;
        /// <summary>
        /// Compares with the ID held in this window's tableInfo field.
        /// </summary>
        private bool OrderMasterEqution1(tableInfo a) => a.ID == tableInfo.ID;
        /// <summary>
        /// 获取编辑区套菜GUID
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool SearchViewSuitEqution(billItemInfo a) => a.TempID == tempID && a.SuitFlag == 1;
    }
    #endregion PosMain
}
