/*
 * Menu dialog with two buttons that open CargoOperation modally, passing 1 for the 入库 button and 2
 * for the 取货 button.
 */
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Ui.Main.CargoManage;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 货品管理：入库、取货
    /// </summary>
    public class CargoManageIndex : MainDialog
    {
        public CargoManageIndex() : base("货品管理")
        {
            Open("入库", 1);
            Open("取货", 2);
            AddButton("关闭", null).IsCancel = true;
        }

        private void Open(string text, int isStoring)
        {
            Button button = new Button { Content = text, MinHeight = 40, Margin = new Thickness(5) };
            // A new CargoOperation is built on every click, so no window state carries over
            // between openings.
            button.Click += (s, e) => new CargoOperation(isStoring).ShowDialog();
            Body.Children.Add(button);
        }
    }
}
