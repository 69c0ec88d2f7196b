using ZalroDex.Controls;
using log4net;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json.Linq;
using NPOI.HPSF;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TAlex.WPF.Controls;
using static ZalroDex.Ui.Main.Setting;

namespace ZalroDex.Ui.Main
{
    //系统设置
    public partial class Setting : NewWindow
    {
        internal KeyBinding shortcutKeyBinding;

        //界面元素与事件（元素在 Setting.xaml 中）
        private void InitializeLayout()
        {
            // One KeyBinding is registered on the window. Neither its gesture nor its command is
            // set here.
            shortcutKeyBinding = new KeyBinding();
            InputBindings.Add(shortcutKeyBinding);
            // Adds six CommandBindings that all share the same CanExecute and Executed handlers.
            // No Command is assigned here, so those handlers cannot tell the bindings apart by
            // which binding raised them.
            for (int i = 0; i < 6; i++)
            {
                CommandBinding binding = new CommandBinding();
                binding.CanExecute += ShortCut_CanExecute;
                binding.Executed += ShortCut_Execute;
                CommandBindings.Add(binding);
            }

            BtnUpLoadLog.Click += BtnUpLoadLog_Click;
            // Click bubbles up from any ButtonBase inside this panel to nav_Click. That is
            // why the menu buttons below (General through CPrnUserDef) get no Click handler of
            // their own. Any button placed in this panel reaches that handler.
            menuPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(nav_Click));

            //通用设置
            btnUploadBgImage.Click += btnUploadBgImage_Click;

            //结账单
            receiptGeneral.Click += receiptGeneral_Click;
            receiptTitile.Click += receiptTitile_Click;
            BtnJZDUserDef.Click += ShowJzdSetting;
            BtnPrinterCheck.Click += BtnPrintTest;
            btnHeadLogo.Click += btnHeadLogo_Click;
            btnEndLogo.Click += btnEndLogo_Click;

            //钱箱与客显
            DrawerCheck.Click += BtnDrawerPush;
            DispalyCheck.Click += BtnDisplayTest;

            //厨打
            BtnPrinterSetting.Click += BtnPrintProduct_Click;
            BtnPrintProduct.Click += BtnPrintProductCDD_Click;
            BtnPrintDish.Click += BtnPrintDish_Click;
            BtnPrintTableType.Click += BtnPrintTableType_Click;
            BtnPrintPara.Click += BtnPara_Click;
            BtnCDDUserDef.Click += ShowCddSetting;
            categoriesPrevButton.Click += CategoriesPrev_Click;
            // CategoriesNext_Click serves both category rows, because categoriesNextButton2 is
            // wired to it too. It must work out from the sender which scroller to move.
            categoriesNextButton.Click += CategoriesNext_Click;
            categoriesNextButton2.Click += CategoriesNext_Click;
            // UserControl has no Click event, so paging listens for the release of the left mouse
            // button instead.
            pageUp.MouseLeftButtonUp += PageUp_MouseLeftButtonUp;
            pageDown.MouseLeftButtonUp += PageDown_MouseLeftButtonUp;
            BtnAddProduct.Click += btnOk_Click;
            BtnAddAllProduct.Click += btnOkAll_Click;
            BtnDelAllProduct.Click += btnDelAllProduct_Click;

            //点餐设置

            //客退单
            // Reuses the kitchen printing handler, so BtnPrintProduct_Click has to tell from the
            // sender whether the kitchen or the return-slip grid is meant.
            BtnKTDPrinterSetting.Click += BtnPrintProduct_Click;
            // Shares BtnPara_Click with BtnPrintPara for the same reason.
            BtnKTDPrintPara.Click += BtnPara_Click;
            BtnKTDUserDef.Click += ShowKtdSetting;

            //副屏
            btnPicPath.Click += btnPicPath_Click;
            btnMediaPath.Click += btnMediaPath_Click;

            //标签打印
            BtnBQDUserDef.Click += ShowBqdSetting;

            //自定义打印模板
            // As with menuPanel, clicks from any button in this panel bubble to BtnCDDSet_Click.
            repSetPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BtnCDDSet_Click));
            // The header area reacts only to the left mouse button. The center and end areas below
            // use MouseDown, so they react to any mouse button.
            PnlHeadArea.MouseLeftButtonDown += PnlHeadArea_MouseLeftButtonDown;
            PnlCenterArea.MouseDown += PnlCenterArea_MouseDown;
            PnlEndArea.MouseDown += PnlEndArea_MouseDown;
            BtnRepUpOrder.Click += btnUpLevel;
            BtnRepDownOrder.Click += btnDownLevel;

            //显示方式

            //版本更新
            BtnOK.Click += BtnOK_Click;
        }

        //确定：保存设置
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            if (SaveSetting() == 0)
            {
                CMessageBox.Show(Constants.SaveSuccess);
            }
        }

        //上传日志与数据文件
        private void BtnUpLoadLog_Click(object sender, RoutedEventArgs e)
        {
            if (DownloadCoreFile() > 0)
            {
                CMessageBox.Show(Constants.OperSuccess);
            }
        }

        //结账单：通用设置与抬头设置两页
        private void receiptGeneral_Click(object sender, RoutedEventArgs e)
        {
            receiptPanel1.Visibility = Visibility.Visible;
            receiptPanel2.Visibility = Visibility.Collapsed;
        }

        private void receiptTitile_Click(object sender, RoutedEventArgs e)
        {
            receiptPanel1.Visibility = Visibility.Collapsed;
            receiptPanel2.Visibility = Visibility.Visible;
        }

        //选择文件，取消时为 null
        private string SelectFile()
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private void btnUploadBgImage_Click(object sender, RoutedEventArgs e)
        {
            info.PosMainBgImagePath = SelectFile() ?? info.PosMainBgImagePath;
        }

        private void btnHeadLogo_Click(object sender, RoutedEventArgs e)
        {
            info.HeadLogo = SelectFile() ?? info.HeadLogo;
        }

        private void btnEndLogo_Click(object sender, RoutedEventArgs e)
        {
            info.EndLogo = SelectFile() ?? info.EndLogo;
        }

        private void btnPicPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                info.OtherScreenPicPath = dialog.SelectedPath;
            }
        }

        private void btnMediaPath_Click(object sender, RoutedEventArgs e)
        {
            info.OtherScreenMediaPath = SelectFile() ?? info.OtherScreenMediaPath;
        }

        //厨打：菜品明细打印设置
        private void BtnPrintDish_Click(object sender, RoutedEventArgs e)
        {
            flag1 = true;
            textValue5 = "PrintDish";
            PanelPrinterSetting.Visibility = Visibility.Collapsed;
            PanelPrintProduct.Visibility = Visibility.Collapsed;
            PanelPrintTableType.Visibility = Visibility.Collapsed;
            PanelPrintPara.Visibility = Visibility.Collapsed;
            PanelPrintDish.Visibility = Visibility.Visible;

            LoadPrintProductInfo();
            BtnShortCutAdd.Visibility = Visibility.Collapsed;
            BtnPrinterSetting.Visibility = Visibility.Visible;
        }

        //商品分类左右翻滚
        private void CategoriesPrev_Click(object sender, RoutedEventArgs e)
        {
            CategoriesScroller.ScrollToHorizontalOffset(CategoriesScroller.HorizontalOffset - 100);
        }

        private void CategoriesNext_Click(object sender, RoutedEventArgs e)
        {
            ScrollViewer scroller = sender == categoriesNextButton2 ? CategoriesScroller2 : CategoriesScroller;
            scroller.ScrollToHorizontalOffset(scroller.HorizontalOffset + 100);
        }

        //自定义模板：表头、表体、表尾三个区域，一次展开一个（行 4、6、8）
        private void PnlHeadArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowRepArea(SelectRepHeaderScroller, 4);
        }

        private void PnlCenterArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowRepArea(SelectRepCenterScroller, 6);
        }

        private void PnlEndArea_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowRepArea(SelectRepEndScroller, 8);
        }

        private void ShowRepArea(ScrollViewer scroller, int row)
        {
            SelectRepHeaderScroller.Height = 0;
            SelectRepCenterScroller.Height = 0;
            SelectRepEndScroller.Height = 0;
            GridRepLeft.RowDefinitions[4].Height = new GridLength(0);
            GridRepLeft.RowDefinitions[6].Height = new GridLength(0);
            GridRepLeft.RowDefinitions[8].Height = new GridLength(0);
            scroller.Height = 300;
            GridRepLeft.RowDefinitions[row].Height = new GridLength(300);
        }
    }
}
