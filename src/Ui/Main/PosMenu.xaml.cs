/*
 * Implements a popup shortcut menu for the main POS window. On load it assigns the letter keys to
 * the key bindings named in the markup. Every shortcut handler closes this menu first. Most then
 * pass control to the session's main window. The lock-screen, change-password and sales-count
 * shortcuts instead open their own modal dialogs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMenu.xaml 的交互逻辑
    /// </summary>
    public partial class PosMenu : NewWindow
    {

        public PosMenu()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The binding elements come from the markup; their keys are set here only after the
            // window has loaded.
            KeyBindingQ.Key = Key.Q;
            KeyBindingW.Key = Key.W;
            KeyBindingE.Key = Key.E;
            KeyBindingR.Key = Key.R;
            KeyBindingA.Key = Key.A;
            KeyBindingS.Key = Key.S;
            KeyBindingD.Key = Key.D;
            KeyBindingF.Key = Key.F;
            KeyBindingZ.Key = Key.Z;
            KeyBindingX.Key = Key.X;
            KeyBindingC.Key = Key.C;
            KeyBindingP.Key = Key.P;
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to false reports a cancel to a caller that opened this menu
            // with ShowDialog. In WPF, setting it on a window not shown modally throws an
            // InvalidOperationException.
            this.DialogResult = false;
            this.Close();
        }

        public void ShortCutBaseData()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutProduct();
        }

        public void ShortCutMemberMgmt()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutVIP();
        }

        public void ShortCutStockMgmt()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutStockMgmt();
        }

        public void ShortCutPromotionMgmt()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutPromotionMgmt();
        }

        public void ShortCutReport()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutReport();
        }

        public void ShortCutDrawer()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutDrawer();
        }

        public void ShortCutLock()
        {
            this.Close();
            // The new lock screen is stored on the session before ShowDialog, so it stays
            // reachable through ActiveLockScreen while that call blocks.
            AppContext.CurrentSession.ActiveLockScreen = new LockScreen();
            AppContext.CurrentSession.ActiveLockScreen.ShowDialog();
        }

        public void ShortCutChgPwd()
        {
            this.Close();
            // The dialog opens in User mode and receives the current login password from
            // BaseService.
            ChangePassword chgPwd = new ChangePassword(EnumChangePassword.User, BaseService.GetLoginPW());
            chgPwd.ShowDialog();
        }

        public void ShortCutSetting()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutParameter();
        }

        public void ShortCutHandOver()
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutChangeShifts();
        }

        public void ShortCutSaleCount()
        {
            this.Close();
            // Without the SaleCount permission, a warning is shown and another user is asked to
            // authorize. If no user number comes back, the method returns before the dialog is
            // created.
            bool hasPermission = BaseService.CheckPermission(EnumPermission.SaleCount);
            if (!hasPermission)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                var userNo = BaseService.UserAuth(EnumPermission.SaleCount);
                if (userNo == null)
                {
                    return;
                }
            }
            // The HandOver window is reused here in its sales-count mode rather than for a shift
            // change.
            HandOver handOver = new HandOver(EnumHandOverType.SaleCount);
            handOver.ShowDialog();
        }

        public void ShortCutExit()
        {
            this.Close();
            // The menu is closed before the main window, so it is not left open on its own.
            AppContext.CurrentSession.MainWindow.CloseWindow();
        }

        private void BtnShortCutToGoMgmt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            AppContext.CurrentSession.MainWindow.ShortCutToGoMgmt();
        }

    }
}
