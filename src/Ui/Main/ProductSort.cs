/*
 * Lets the user reorder the current SPID's products and saves that order as sort records. Products
 * are first ordered by their saved Sort value; those with no record get int.MaxValue and, since
 * OrderBy is stable, trail in the order the query returned them. The move buttons shift the
 * selected entry within the bound collection, and OK renumbers the whole list from 1.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 商品自定义顺序：上移/下移后保存到 productsortInfo
    /// </summary>
    public class ProductSort : MainDialog
    {
        public ProductSort() : base("商品排序")
        {
            List<productSortInfo> sorts = ProductService.GetProductSort2Info(GlobalData.SPID);
            ObservableCollection<productInfo> products = new ObservableCollection<productInfo>(DbService.QueryProducts(GlobalData.SPID, false)
                .OrderBy(p => sorts.Where(s => s.ProductID == p.ID).Select(s => s.Sort).DefaultIfEmpty(int.MaxValue).First()));
            ListBox list = AddList(products, "Name");
            StackPanel move = new StackPanel { Orientation = Orientation.Horizontal };
            // Each iteration captures its own step, so the first button moves up by one and the
            // second moves down by one.
            foreach (int step in new[] { -1, 1 })
            {
                Button button = new Button { Content = step < 0 ? "上移" : "下移", MinWidth = 80, Margin = new System.Windows.Thickness(5) };
                button.Click += (s, e) =>
                {
                    int i = list.SelectedIndex;
                    // Ignores moves with no selection or past either end, for example moving the
                    // first entry up.
                    if (i >= 0 && i + step >= 0 && i + step < products.Count)
                    {
                        products.Move(i, i + step);
                    }
                };
                move.Children.Add(button);
            }
            Body.Children.Add(move);
            AddOkCancel(() =>
            {
                // Every product gets a fresh Sort equal to its position plus one, so the saved
                // numbers run 1..n without gaps.
                GlobalData.productsortinfos = products.Select((p, i) => new productSortInfo { SPID = GlobalData.SPID, ProductID = p.ID, Sort = i + 1 }).ToList();
                ProductService.InsertProductSortInfo(GlobalData.productsortinfos);
                return true;
            });
        }
    }
}
