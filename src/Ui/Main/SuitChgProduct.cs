/*
 * Swaps a set-meal line for another product of the same suit group, editing the passed bill item
 * in place. The new product's ID, spec, name and add-on price replace the old ones. The item
 * recalculates its own amount first, so that the cashier screen's total recalculation picks up the
 * new line value.
 */
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 套餐换菜：用同组的另一个商品替换选中的套餐明细
    /// </summary>
    public class SuitChgProduct : MainDialog
    {
        public SuitChgProduct(billItemInfo item) : base("套餐换菜")
        {
            AddText(item.GoodsName);
            ListBox list = AddList(DbService.GetSuitProdctInfo(item.SuitGroupID), "Name");
            AddOkCancel(() =>
            {
                suitProductInfo chosen = list.SelectedItem as suitProductInfo;
                if (chosen == null)
                {
                    CMessageBox.Show(Constants.NoGoodsSelected);
                    return false;
                }
                item.ID = chosen.ProductID;
                item.SpecID = chosen.SpecID;
                item.GoodsName = chosen.Name;
                item.GoodsPrice = chosen.PriceADD;
                item.Caluate();
                GlobalData.main.CalculateTotalAmount();
                return true;
            });
        }
    }
}
