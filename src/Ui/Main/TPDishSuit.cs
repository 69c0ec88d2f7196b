/*
 * Lets the cashier choose a set-meal product (one with SuitFlag 1) and a count, so the dishes
 * already ordered can be wrapped as a temporary set meal. The dialog only checks that a product is
 * selected. The caller reads the chosen productInfo and the raw Qty text, which defaults to "1"
 * and is not parsed here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 临时套餐：选一个套餐商品和份数，已点的菜作为它的明细
    /// </summary>
    public class TPDishSuit : MainDialog
    {
        public TextBox Qty;
        public productInfo productInfo;

        public TPDishSuit(ObservableCollection<billItemInfo> suitDetailList) : base("临时套餐")
        {
            AddText("明细：" + suitDetailList.Count);
            List<productInfo> suits = DbService.QueryProducts(GlobalData.SPID, false).FindAll(p => p.SuitFlag == 1);
            ListBox list = AddList(suits, "Name");
            Qty = AddBox("份数", "1");
            AddOkCancel(() =>
            {
                productInfo = list.SelectedItem as productInfo;
                if (productInfo == null)
                {
                    CMessageBox.Show(Constants.NoGoodsSelected);
                    return false;
                }
                return true;
            });
        }
    }
}
