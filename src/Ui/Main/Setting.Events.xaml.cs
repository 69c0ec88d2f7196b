/*
 * Connects the settings window's controls to their handlers and holds the handlers that need
 * little code of their own: saving, switching panels, picking files and folders, managing print
 * templates, checking versions and syncing kitchen printer settings with the server.
 * InitializeLayout attaches every handler, so none of them runs before it has been called. Several
 * buttons share one handler, either directly or through bubbling Click events caught on menuPanel
 * and repSetPanel, and those handlers tell the buttons apart by sender or name. Most handlers read
 * or write the info object, the current printer, category and table-type fields, and CurrRepType.
 * TypeDiscountDialog is a separate dialog that edits per-category discounts and sends them to the
 * server when confirmed.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>
        /// Holds the Delete key binding created in InitializeLayout; being internal, other types in
        /// the assembly can reach it after it is added to InputBindings.
        /// </summary>
        internal KeyBinding shortcutKeyBinding;

        //界面元素与事件（元素在 Setting.xaml 中）
        private void InitializeLayout()
        {
            // The Delete key deletes the selected printer or binding (F1 adds and F2 edits, in
            // Setting.xaml).
            shortcutKeyBinding = new KeyBinding((ICommand)FindResource("ShortCutDel"), Key.Delete, ModifierKeys.None);
            InputBindings.Add(shortcutKeyBinding);
            // The printer commands of Setting.xaml (a RoutedUICommand named after its ShortCut
            // method) and the keyboard command share the CanExecute and Executed handlers of
            // NewWindow.
            foreach (string command in new[] { "ShortCutAdd", "ShortCutEdit", "ShortCutDel", "ShortCutCommand" })
            {
                // FindResource throws when a key is not found in the resources, so each of these
                // four names has to exist as a resource key in the window's XAML.
                CommandBinding binding = new CommandBinding((ICommand)FindResource(command));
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
            btnSetTypeDiscount.Click += btnSetTypeDiscount_Click;
            btnUploadBgImage.Click += btnUploadBgImage_Click;

            //结账单
            receiptGeneral.Click += receiptGeneral_Click;
            receiptTitile.Click += receiptTitile_Click;
            BtnJZDUserDef.Click += ShowJzdSetting;
            BtnPrinterCheck.Click += BtnPrintTest;
            BtnRestoreReceipt.Click += BtnRestoreReceipt_Click;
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
            BtnShortCutAddALLPrintTableType.Click += BtnShortCutAddALLPrintTableType_Click;
            BtnShortCutAddALLPrintProduct.Click += BtnShortCutAddALLPrintProduct_Click;
            // Both the product and table-type printer fields take the same selection; with no
            // selection, or an item that is not a printInfo, they become null, which AddAll then
            // reports before adding anything.
            comboCDDPrinter.SelectionChanged += (s, e) => currProductPrinter = currTableTypePrinter = comboCDDPrinter.SelectedItem as printInfo; //品类、菜品、餐区打印的当前打印机
            // The as cast yields null when nothing is selected, leaving currPrintCategory null
            // until a category is picked.
            comboCbPrintType.SelectionChanged += (s, e) => currPrintCategory = comboCbPrintType.SelectedItem as typeInfo; //品类打印的当前品类
            tableTypeGrid.SelectionChanged += (s, e) => currTableType = tableTypeGrid.SelectedItem as tableTypeInfo; //餐区打印的当前餐区
            categoriesPrevButton.Click += CategoriesPrev_Click;
            categoriesNextButton.Click += CategoriesNext_Click;
            // Both next buttons share one handler, which picks CategoriesScroller2 or
            // CategoriesScroller by comparing the sender.
            categoriesNextButton2.Click += CategoriesNext_Click;
            pageUp.MouseLeftButtonUp += PageUp_MouseLeftButtonUp;
            pageDown.MouseLeftButtonUp += PageDown_MouseLeftButtonUp;
            // One product is added by btnOk_Click and all of them by btnOkAll_Click;
            // btnDelAllProduct_Click removes them.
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
            BtnPrnTest.Click += BtnPrnTest_Click;
            BtnSaveRep.Click += BtnSaveRep_Click;

            //自定义打印模板
            // As with menuPanel, clicks from any button in this panel bubble to BtnCDDSet_Click.
            repSetPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(BtnCDDSet_Click));
            // BtnBackSet sits inside repSetPanel: one click runs both BtnBackSet_Click and
            // BtnCDDSet_Click, which passes over its name.
            BtnBackSet.Click += BtnBackSet_Click;
            PnlHeadArea.MouseLeftButtonDown += PnlHeadArea_MouseLeftButtonDown;
            PnlCenterArea.MouseDown += PnlCenterArea_MouseDown;
            PnlEndArea.MouseDown += PnlEndArea_MouseDown;
            BtnRepUpOrder.Click += btnUpLevel;
            BtnRepDownOrder.Click += btnDownLevel;
            BtnDelRep.Click += BtnDelRep_Click;
            BtnRepExport.Click += BtnRepExport_Click;
            BtnRepImport.Click += BtnRepImport_Click;

            //显示方式

            //版本更新
            btnDownTestVer.Click += btnDownTestVer_Click;
            btnDownFormalVer.Click += btnDownFormalVer_Click;
            btnMoreLog.Click += btnMoreLog_Click;
            BtnUpLoadCPrint.Click += BtnUpLoadCPrint_Click;
            BtnDownLoadCPrint.Click += BtnDownLoadCPrint_Click;
            BtnHttpTest.Click += BtnHttpTest_Click;
            BtnOK.Click += BtnOK_Click;
        }

        //确定：保存设置
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // SaveSetting returns 0 on success; any other value shows no message here.
            if (SaveSetting() == 0)
            {
                CMessageBox.Show(Constants.SaveSuccess);
            }
        }

        //上传日志与数据文件
        private void BtnUpLoadLog_Click(object sender, RoutedEventArgs e)
        {
            // Only a positive count from UploadDataFiles shows the success message; zero or a
            // negative result shows nothing here.
            if (UploadDataFiles() > 0)
            {
                CMessageBox.Show(Constants.OperSuccess);
            }
        }

        //分类折扣：各商品分类的折扣，确定时上传后台，后台接受的写回本地
        private void btnSetTypeDiscount_Click(object sender, RoutedEventArgs e)
        {
            new TypeDiscountDialog().ShowDialog();
        }

        //结账单：恢复结账单模板的默认设置
        private void BtnRestoreReceipt_Click(object sender, RoutedEventArgs e)
        {
            // CurrRepType 3 selects the receipt template, so CurrRepName reads ComboJZDRepName;
            // RecoverRepDefault receives the original sender and event data.
            CurrRepType = 3;
            RecoverRepDefault(sender, e);
        }

        //餐区打印、品类打印：全部添加到当前打印机
        private void BtnShortCutAddALLPrintTableType_Click(object sender, RoutedEventArgs e)
        {
            // Each table type in turn becomes currTableType before ShortcutTableType runs, so
            // after the loop currTableType is left on the last item of TableTypeList.
            AddAll(currTableTypePrinter, TableTypeList, tableType => { currTableType = tableType; ShortcutTableType(); });
        }

        private void BtnShortCutAddALLPrintProduct_Click(object sender, RoutedEventArgs e)
        {
            // As with table types, currPrintCategory ends on the last entry of ProductTypeList.
            AddAll(currProductPrinter, ProductTypeList, type => { currPrintCategory = type; ShortcutDetail(); });
        }

        /// <summary>
        /// Checks the printer once before the loop, so a missing printer adds nothing; an empty
        /// item list adds nothing and shows no message.
        /// </summary>
        private void AddAll<T>(printInfo printer, IEnumerable<T> items, System.Action<T> add)
        {
            if (printer == null)
            {
                CMessageBox.Show(Constants.InputPrintFirst);
                return;
            }
            foreach (T item in items)
            {
                add(item);
            }
        }

        //标签打印：用已保存的标签设置打印一张样例标签
        private void BtnPrnTest_Click(object sender, RoutedEventArgs e)
        {
            // One sample line: quantity 1 at price 10 with LabelFlag 1, so the test label shows a
            // single item with an amount of 10.
            List<saleDetailInfo> details = new List<saleDetailInfo>();
            details.Add(new saleDetailInfo() { Qty = 1, ProductName = "经典菜品", PriceOrg = 10, Price = 10, ProductID = 1, RRAmt = 10, LabelFlag = 1 });
            // The sample bill carries the current SID from GlobalData, so the label is printed
            // with the store's own settings.
            LptControl.PrintLabelInfo(new saleMasterInfo() { BillNo = "00000001", TableNo = "1", Amt = 10, SID = GlobalData.SID }, details, false, true, true, false);
        }

        //标签打印：保存标签模板（Config 下的模板文件，与 Window_Loaded 读取的相同）
        private void BtnSaveRep_Click(object sender, RoutedEventArgs e)
        {
            // A LabelRepName of "0" saves nothing and shows no message.
            if (info.LabelRepName != "0")
            {
                // The file path is the application base directory plus Config\ plus the template
                // name, e.g. a name of lbl.xml gives BaseDirectory + Config\lbl.xml.
                PrnRepService.SaveRepByXML(LabelPrnInfo, System.AppDomain.CurrentDomain.BaseDirectory + @"Config\" + info.LabelRepName);
                CMessageBox.Show(Constants.SaveSuccess);
            }
        }

        //自定义模板：返回通用设置页
        private void BtnBackSet_Click(object sender, RoutedEventArgs e)
        {
            CPrnUserDefPanel.Visibility = Visibility.Collapsed;
            GeneralPanel.Visibility = Visibility.Visible;
        }

        //自定义模板：当前小票类型的模板名
        private string CurrRepName()
        {
            ComboBox[] combos = { ComboCDDRepName, ComboKTDRepName, ComboJZDRepName, ComboBQDRepName };
            // CurrRepType 1 to 4 picks ComboCDDRepName, ComboKTDRepName, ComboJZDRepName or
            // ComboBQDRepName; for example 3 gives index 2, the receipt combo. Any other value
            // gives an empty string.
            return CurrRepType >= 1 && CurrRepType <= 4 ? combos[CurrRepType - 1].Text : "";
        }

        //删除自定义模板
        private void BtnDelRep_Click(object sender, RoutedEventArgs e)
        {
            string repName = CurrRepName();
            // Only a No answer stops the deletion; any other result deletes the template.
            if (CMessageBox.Show("是否删除模板" + repName + "?", "提示", CMessageBoxButton.YesNO) == CMessageBoxResult.No)
            {
                return;
            }
            DbService.DelPrnRepName(repName);
            // The name lists are reloaded so the combos no longer offer the deleted template.
            RefreshRepNames();
            CMessageBox.Show(Constants.DeleteSuccess);
        }

        //导出当前模板到所选文件
        private void BtnRepExport_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            // The template name is the suggested file name; the chosen path is then split into
            // folder and file name for RepExport, and a return of 0 counts as success.
            dialog.FileName = CurrRepName();
            if (dialog.ShowDialog() == true)
            {
                CMessageBox.Show(LptControl.RepExport(System.IO.Path.GetDirectoryName(dialog.FileName), CurrRepName(), System.IO.Path.GetFileName(dialog.FileName)) == 0 ? Constants.OperSuccess : Constants.OperFail);
            }
        }

        //导入模板文件，导入的模板归当前门店
        private void BtnRepImport_Click(object sender, RoutedEventArgs e)
        {
            string file = SelectFile();
            if (file == null)
            {
                return;
            }
            // The selected path is split into folder and file name, as in the export.
            int result = LptControl.RepImport(System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileName(file));
            // The imported items are set to the current store and the names reloaded whatever
            // RepImport returned; only the message depends on the result.
            DbService.UpdatePrnItemSetByCurrStoreID();
            RefreshRepNames();
            CMessageBox.Show(result == 0 ? Constants.OperSuccess : Constants.OperFail);
        }

        //版本更新页：当前版本与服务器上的新版本（测试版或正式版）
        private void LoadVersionInfo()
        {
            CurrentVerText = "当前版本：" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // When CheckUpdate returns null, the version texts, latest-version fields and upgrade
            // buttons are left as they were.
            versioninfo version = AutoUpdateService.CheckUpdate();
            if (version == null)
            {
                return;
            }
            // Only one branch runs, so only the test or the formal slot is filled; the other
            // latest-version field keeps its earlier value, which may be null.
            if (BaseService.IsTestVersion)
            {
                latestTestVersion = version;
                TestVerLog = VersionLog(version, false);
                LastestTestButtonText = "升级到 " + version.vname;
                LastestTestButtonVisibility = Visibility.Visible;
            }
            else
            {
                latestFormalVersion = version;
                FormalVerLog = VersionLog(version, false);
                LastestFormalButtonText = "升级到 " + version.vname;
                LastestFormalButtonVisibility = Visibility.Visible;
            }
        }

        private static string VersionLog(versioninfo version, bool more)
        {
            // With more false the result is name, line break, update info; with more true a line
            // break and the remark follow. A null version gives an empty string, which
            // btnMoreLog_Click needs because one slot may be unset.
            return version == null ? "" : version.vname + "\r\n" + version.updateinfo + (more ? "\r\n" + version.remark : "");
        }

        //下载新版本：升级提示，确定后升级
        private void btnDownTestVer_Click(object sender, RoutedEventArgs e)
        {
            // LoadVersionInfo sets latestTestVersion before it makes this button visible; a null
            // updateinfo is passed as an empty string.
            new UpdateMessage(latestTestVersion.vname, latestTestVersion.updateinfo ?? "", latestTestVersion).ShowDialog();
        }

        private void btnDownFormalVer_Click(object sender, RoutedEventArgs e)
        {
            new UpdateMessage(latestFormalVersion.vname, latestFormalVersion.updateinfo ?? "", latestFormalVersion).ShowDialog();
        }

        //更多日志：加上版本说明
        private void btnMoreLog_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds both logs with the remark appended; an unset version leaves its log empty.
            TestVerLog = VersionLog(latestTestVersion, true);
            FormalVerLog = VersionLog(latestFormalVersion, true);
        }

        //上传厨打设置：打印机与其菜品绑定
        private void BtnUpLoadCPrint_Click(object sender, RoutedEventArgs e)
        {
            // The && short-circuits: bindings are uploaded only after the printer upload returns a
            // positive count, and both must be positive to report success.
            CMessageBox.Show(ClientSynRequest.UploadPrinterInfo() > 0 && ClientSynRequest.UploadPrintProductInfo() > 0 ? Constants.OperSuccess : Constants.OperFail);
        }

        //下载厨打设置：打印机与其菜品绑定
        private void BtnDownLoadCPrint_Click(object sender, RoutedEventArgs e)
        {
            // Offline, nothing is requested and the local settings stay untouched.
            if (!GlobalData.main.IsOnLine) { CMessageBox.Show(Constants.OfflineExecutionWaning); return; }
            // A failed answer gives no printers, and the local printers and bindings are then kept.
            List<printInfo> printers = ClientSynRequest.CheckPrinterInfo(false);
            // Printers are written before their product bindings, and both lists are reloaded from
            // local data afterwards.
            CompareSynVersion.UpdatePrintInfo(printers);
            CompareSynVersion.UpdatePrintProductInfo(ClientSynRequest.CheckPrintProductInfo(false));
            LoadPrinterList();
            LoadPrintProductInfo();
            // Success is judged only by the printer count; the binding download result is not
            // checked.
            CMessageBox.Show(printers.Count > 0 ? Constants.OperSuccess : Constants.OperFail);
        }

        //网络测试：后台服务器是否在线
        private void BtnHttpTest_Click(object sender, RoutedEventArgs e)
        {
            CMessageBox.Show(ClientSynRequest.JustCheckIsOnLine() ? "网络连接正常" : "无法连接服务器");
        }

        //结账单：通用设置与抬头设置两页
        private void receiptGeneral_Click(object sender, RoutedEventArgs e)
        {
            // The two receipt pages toggle: one panel is shown while the other is collapsed.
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
            // ShowDialog returns a nullable bool, so only an explicit true returns the file name;
            // cancel or close gives null.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        private void btnUploadBgImage_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling keeps the old path through ??, but the image type below is set either
            // way.
            info.PosMainBgImagePath = SelectFile() ?? info.PosMainBgImagePath;
            // "3": the main and table screens show the chosen image.
            info.PosMainBgImageType = "3";
        }

        private void btnHeadLogo_Click(object sender, RoutedEventArgs e)
        {
            // The same ?? pattern keeps the current logo when the dialog is cancelled; the end
            // logo and media path work alike.
            info.HeadLogo = SelectFile() ?? info.HeadLogo;
        }

        private void btnEndLogo_Click(object sender, RoutedEventArgs e)
        {
            info.EndLogo = SelectFile() ?? info.EndLogo;
        }

        private void btnPicPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            // Only OK changes the folder; cancelling leaves OtherScreenPicPath as it was.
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
            // currPrintPage records that the dish page is open, and the four other kitchen panels
            // are collapsed so only this one shows.
            currPrintPage = "PrintDish";
            PanelPrinterSetting.Visibility = Visibility.Collapsed;
            PanelPrintProduct.Visibility = Visibility.Collapsed;
            PanelPrintTableType.Visibility = Visibility.Collapsed;
            PanelPrintPara.Visibility = Visibility.Collapsed;
            PanelPrintDish.Visibility = Visibility.Visible;

            LoadPrintProductInfo();
            // ToList hands the combo a new list, so later changes to PrinterCDDList appear only
            // when the page is opened again.
            comboCDDPrinter.ItemsSource = PrinterCDDList.ToList();
            // On this page the single-add shortcut is hidden and the printer settings button is
            // shown.
            BtnShortCutAdd.Visibility = Visibility.Collapsed;
            BtnPrinterSetting.Visibility = Visibility.Visible;
        }

        //商品分类左右翻滚
        private void CategoriesPrev_Click(object sender, RoutedEventArgs e)
        {
            // Each click moves 100 pixels left; the ScrollViewer keeps the offset within its
            // scrollable range, so repeated clicks stop at the start.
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

        /// <summary>
        /// Collapses all three scrollers and their rows, then opens only the chosen one to 300; for
        /// example, the end area leaves rows 4 and 6 at 0 and sets row 8 to 300. GridRepLeft needs
        /// at least nine row definitions, and each scroller must be passed with its own row.
        /// </summary>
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

    /// <summary>
    /// 分类折扣：各商品分类的折扣，确定时上传后台，后台接受的写回本地
    /// </summary>
    public class TypeDiscountDialog : MainDialog
    {
        public TypeDiscountDialog() : base("分类折扣")
        {
            // The list is bound directly to the grid, so edits in the Dsc column change the same
            // objects that are later sent by UpdateTypeDiscount.
            List<typeDscInfo> list = DbService.GetTypeDiscountALL();
            System.Windows.Controls.DataGrid grid = new System.Windows.Controls.DataGrid { ItemsSource = list, AutoGenerateColumns = false, CanUserAddRows = false, Height = 300 };
            // The category name is read-only; only the discount column can be edited.
            grid.Columns.Add(new DataGridTextColumn { Header = "分类", Binding = new System.Windows.Data.Binding("TypeName"), IsReadOnly = true });
            grid.Columns.Add(new DataGridTextColumn { Header = "折扣", Binding = new System.Windows.Data.Binding("Dsc") });
            Body.Children.Add(grid);
            // The OK callback reports success when UpdateTypeDiscount returns a null or empty
            // message; any other text is shown to the user and counts as failure.
            AddOkCancel(() =>
            {
                string message = ClientSynRequest.UpdateTypeDiscount(list);
                if (!string.IsNullOrEmpty(message))
                {
                    CMessageBox.Show(message);
                }
                return string.IsNullOrEmpty(message);
            });
        }
    }
}
