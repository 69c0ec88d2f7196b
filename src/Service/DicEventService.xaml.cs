/*
 * Click handlers for shortcut buttons defined in a resource dictionary, each handing its action to
 * the main window held in the static ZalroDex_OwnMain.main. Every handler calls one shortcut
 * method on that window and then TxtBarCodeGetFocus, so focus moves back to the barcode input once
 * the action has run. The handlers keep no state of their own: whether anything happens depends
 * only on that static field at the moment of the click. The private handlers can still be attached
 * by the dictionary's compiled markup, which shares this partial class.
 */
using Lierda.WPFHelper;
using System.Windows;
using System.Windows.Controls;

using ZalroDex.Common;


namespace ZalroDex.Service
{
    public partial class DicEventService : ResourceDictionary
    {
        #region 快捷菜单订单区域按键

        #region 赠送
        public void OrderTemplatePresent_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when ZalroDex_OwnMain.main is null (main window not yet created or
            // already gone); the same guard is in every handler here, so a click then neither acts
            // nor moves focus.
            if (ZalroDex_OwnMain.main != null)
            {
                // The action runs first and the focus call second, so the barcode input ends up
                // focused after the shortcut has finished.
                ZalroDex_OwnMain.main.ShortCutPresent();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region 折扣
        public void OrderTemplateDiscount_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // Every handler here follows this same two-call pattern, so a new shortcut button
                // needs both its action call and the focus call.
                ZalroDex_OwnMain.main.ShortCutDiscount();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region 催菜
        public void OrderTemplateHurry_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // The sender and event arguments are ignored, so any button wired to this handler
                // triggers the same action.
                ZalroDex_OwnMain.main.ShortCutHurry();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region 暂停/保留
        public void OrderTemplateSuspendDish_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // The main window is read again for each call, so a shortcut acts on whichever
                // window the static field holds at that moment.
                ZalroDex_OwnMain.main.ShortCutSuspendDish();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region 重叫
        public void OrderTemplateReCall_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                ZalroDex_OwnMain.main.ShortCutReCall();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        }
        #endregion

        #region 备注
        public void OrderTemplateMemo_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // Like the others, this handler does not set e.Handled, so routing of the click
                // event continues past this handler.
                ZalroDex_OwnMain.main.ShortCutMemo();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region 打包
        public void OrderTemplatePack_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                ZalroDex_OwnMain.main.ShortCutPack();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region Num
        public void OrderTemplateNumber_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                ZalroDex_OwnMain.main.ShortCutNumber();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        } 
        #endregion

        #region 删除/退款
        public void OrderTemplateDelete_Click(object sender, RoutedEventArgs e)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // The focus call is reached only if ShortCutDel returns normally; an exception
                // from it skips the refocus.
                ZalroDex_OwnMain.main.ShortCutDel();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        }
        #endregion

        //加菜
        private void NumAdd_Click(object a, RoutedEventArgs c)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // This is the only handler that writes a log line, and it is written before
                // ShortCutNumAdd runs, so the click is recorded even if that call throws.
                LogHelper.NotesToFile("快捷菜单加菜");
                ZalroDex_OwnMain.main.ShortCutNumAdd();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        }
        //减菜
        private void NumDec_Click(object a, RoutedEventArgs c)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // This mirrors NumAdd_Click but writes no log line.
                ZalroDex_OwnMain.main.ShortCutNumDec();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        }        

        //备注
        private void BtnSuitMemo_Click(object a, RoutedEventArgs c)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // ShortCustSuitMemo keeps its name as defined on the main window.
                ZalroDex_OwnMain.main.ShortCustSuitMemo();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        }

        //替换
        private void BtnSuitChg_Click(object a, RoutedEventArgs c)
        {
            if (ZalroDex_OwnMain.main != null)
            {
                // The action is followed by the same refocus step as every other handler.
                ZalroDex_OwnMain.main.ShortCustSuitChgProducts();
                ZalroDex_OwnMain.main.TxtBarCodeGetFocus();
            }
        }

        
        #endregion





    }
}
