/*
 * Sets a new unit price on PosMain's current bill item, then recomputes that item and the bill
 * total.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 快餐模式的单品改价打折：输入新单价
    /// </summary>
    public class DiscountChangePrice : MainDialog
    {
        public DiscountChangePrice() : base("改价")
        {
            PosMain main = GlobalData.main;
            // Requires a current bill item. Its original price is shown beside the name.
            billItemInfo item = main.CurrentBillItem;
            AddText(item.GoodsName + "  原价：" + item.GoodsPriceOrg);
            System.Windows.Controls.TextBox price = AddBox("新单价", item.GoodsPrice.ToString());
            AddOkCancel(() =>
            {
                decimal value;
                // Zero is accepted as a price. A negative value or unparsable text keeps the
                // dialog open.
                if (!decimal.TryParse(price.Text.Trim(), out value) || value < 0)
                {
                    CMessageBox.Show("请输入正确的金额");
                    return false;
                }
                item.GoodsPrice = value;
                // The item is recalculated before the bill total, so the total picks up the new
                // line amount.
                item.Caluate();
                main.CalculateTotalAmount();
                return true;
            });
        }
    }
}
