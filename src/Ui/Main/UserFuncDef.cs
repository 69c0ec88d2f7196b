/*
 * Offers buttons for common back-office functions of the cashier screen, each running one of its
 * shortcut methods.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 常用功能
    /// </summary>
    public class UserFuncDef : MainDialog
    {
        public UserFuncDef() : base("常用功能")
        {
            // The main screen is read once here, so each button runs the methods of the instance
            // present when the dialog was built.
            PosMain main = GlobalData.main;
            Function("基础资料", main.ShortCutProduct);
            Function("会员管理", main.ShortCutVIP);
            Function("库存管理", main.ShortCutStockMgmt);
            Function("促销管理", main.ShortCutPromotionMgmt);
            Function("报表", main.ShortCutReport);
            Function("交接班", main.ShortCutChangeShifts);
            Function("系统设置", main.ShortCutParameter);
            AddButton("关闭", null).IsCancel = true;
        }

        private void Function(string text, Action action)
        {
            Button button = new Button { Content = text, MinHeight = 40, Margin = new Thickness(5) };
            // The dialog closes before the function runs, so the function starts only after this
            // dialog is gone.
            button.Click += (s, e) => { Close(); action(); };
            Body.Children.Add(button);
        }
    }
}
