/*
 * Edits remarks. For a table it edits the customer remark on the current sale. Otherwise it lists
 * the shop's memos (in ProductMemo mode, only those linked to the product) and pre-selects the
 * ones the bill line already has. On OK it syncs the selection into the line's memo list and
 * recalculates the line and the bill total.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 备注的用途
    /// </summary>
    public enum EnumWindowMemo
    {
        /// <summary>
        /// 当前账单行
        /// </summary>
        Normal,
        /// <summary>
        /// 选中的套餐
        /// </summary>
        Suit,
        /// <summary>
        /// 加菜时的商品备注
        /// </summary>
        ProductMemo,
        /// <summary>
        /// 桌台的顾客备注（单据备注）
        /// </summary>
        TableRemark,
    }

    /// <summary>
    /// 备注：勾选备注加到账单行，顾客备注写到单据
    /// </summary>
    public class Memo : MainDialog
    {
        /// <summary>
        /// 选中的备注（数量由 Settle 的 MemoQty 写入）
        /// </summary>
        public memoInfo CurrentSelectMemo;

        public Memo(EnumWindowMemo type, billItemInfo item = null) : base("备注")
        {
            PosMain main = GlobalData.main;
            // The remark is copied into SaleMaster only when OK is pressed.
            if (type == EnumWindowMemo.TableRemark)
            {
                TextBox remark = AddBox("顾客备注", main.SaleMaster.Remark);
                AddOkCancel(() => { main.SaleMaster.Remark = remark.Text; return true; });
                return;
            }
            // An explicit item wins; otherwise Suit uses the selected suit line and every other
            // type uses the current bill line.
            billItemInfo target = item ?? (type == EnumWindowMemo.Suit ? main.SelectSuitBillItem : main.CurrentBillItem);
            List<memoInfo> memos = DbService.QueryMemoInfo(GlobalData.SPID);
            if (type == EnumWindowMemo.ProductMemo)
            {
                List<productMemoInfo> productMemos = new List<productMemoInfo>();
                DbService.GetProductMemoList(target.ID, productMemos);
                // Keeps only shop memos whose ID appears among the product's memo links for
                // target.ID.
                memos = memos.Where(m => productMemos.Any(p => p.MemoID == m.ID)).ToList();
            }
            AddText(target.GoodsName);
            ListBox list = AddList(memos, "Name", SelectionMode.Multiple);
            // With multiple selection, SelectedItem is the first item in the selection, not the
            // last one clicked.
            list.SelectionChanged += (s, e) => CurrentSelectMemo = list.SelectedItem as memoInfo;
            foreach (memoInfo memo in memos.Where(m => target.SaleMemoList.Any(s => s.MemoID == m.ID)))
            {
                list.SelectedItems.Add(memo);
            }
            AddOkCancel(() =>
            {
                // Only memos shown in this list can be removed, so memos on the line that the list
                // leaves out stay.
                target.SaleMemoList.RemoveAll(s => memos.Any(m => m.ID == s.MemoID && !list.SelectedItems.Contains(m)));
                foreach (memoInfo memo in list.SelectedItems)
                {
                    // Memos already on the line are left as they are, so their quantity is not
                    // reset to the memo's default.
                    if (!target.SaleMemoList.Any(s => s.MemoID == memo.ID))
                    {
                        target.SaleMemoList.Add(new saleMemoInfo { MemoID = memo.ID, MemoName = memo.Name, IType = memo.IType, Price = memo.Price, Qty = memo.Qty });
                    }
                }
                target.MemoDesc = BaseService.GetMemoDesc(target.SaleMemoList);
                target.Caluate();
                main.CalculateTotalAmount();
                return true;
            });
        }
    }
}
