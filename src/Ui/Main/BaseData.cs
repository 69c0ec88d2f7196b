/*
 * Builds a menu dialog with five buttons, each opening one base-data maintenance window modally,
 * plus a Close button that dismisses the menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 基础资料：商品、商品分类、商品批量设置、桌台、桌台类型
    /// </summary>
    public class BaseData : MainDialog
    {
        public BaseData() : base("基础资料")
        {
            Open("商品", () => new Product());
            Open("商品分类", () => new ProductType());
            Open("商品批量设置", () => new ProdBatchSetting());
            Open("桌台", () => new Table());
            Open("桌台类型", () => new TableType());
            AddButton("关闭", null).IsCancel = true;
        }

        /// <summary>
        /// The factory runs on every click, so each press shows a new window instance instead of
        /// reusing one. ShowDialog blocks this menu until that window closes.
        /// </summary>
        private void Open(string text, Func<Window> window)
        {
            Button button = new Button { Content = text, MinHeight = 40, Margin = new Thickness(5) };
            button.Click += (s, e) => window().ShowDialog();
            Body.Children.Add(button);
        }
    }
}
