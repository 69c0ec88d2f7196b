/*
 * Chooses which goods a promotion applies to, in one of two modes picked by the constructor. The
 * first mode edits the Qty of existing detail entries in place. The second appends new detail
 * entries built from the selected cart lines. Both modes require at least one selection before OK
 * closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// N元X件：选择本次优惠的商品。加数量时未选的明细 Qty 置 0（不加）；
    /// 减数量时从购物车的优惠行里选要减的，作为明细加入 detailList
    /// </summary>
    public class ChooseX2XDetail : MainDialog
    {
        public int OldGoodsNum = 0;

        public ChooseX2XDetail(prodPromotionMasterInfo promaster, List<prodPromotionDetailInfo> detailList) : base("选择优惠商品")
        {
            AddText(promaster.ProductName);
            // The list shows the detail entries themselves, so SelectedItems holds the same
            // objects that detailList contains.
            ListBox list = AddList(detailList, "Name", SelectionMode.Multiple);
            AddOkCancel(() =>
            {
                if (list.SelectedItems.Count == 0)
                {
                    CMessageBox.Show(Constants.NoGoodsSelected);
                    return false;
                }
                // Selected entries keep their Qty. For example, with three entries and two
                // selected, only the third ends with Qty 0.
                foreach (prodPromotionDetailInfo detail in detailList.Where(d => !list.SelectedItems.Contains(d)))
                {
                    detail.Qty = 0;
                }
                return true;
            });
        }

        public ChooseX2XDetail(prodPromotionMasterInfo promaster, List<prodPromotionDetailInfo> detailList, List<billItemInfo> promBillItemList) : base("选择优惠商品")
        {
            AddText(promaster.ProductName);
            ListBox list = AddList(promBillItemList, "GoodsName", SelectionMode.Multiple);
            AddOkCancel(() =>
            {
                if (list.SelectedItems.Count == 0)
                {
                    CMessageBox.Show(Constants.NoGoodsSelected);
                    return false;
                }
                foreach (billItemInfo item in list.SelectedItems)
                {
                    // ProductID takes the cart line's ID, and each selected line adds one entry
                    // with Qty 1.
                    detailList.Add(new prodPromotionDetailInfo { ProductID = item.ID, Name = item.GoodsName, SpecID = item.SpecID, Qty = 1 });
                }
                return true;
            });
        }
    }
}
