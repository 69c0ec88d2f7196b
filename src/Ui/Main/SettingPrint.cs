/*
 * Drives the print-template section of the settings window. It lets the user pick an item on the
 * preview canvas, save that item's style, move it up or down, restore a template's defaults, send
 * a test print and resize the preview to the chosen paper width. CurrRepType (1 to 4) picks which
 * of four name, port and width combo groups each handler reads, and after every database change
 * the matching branch reloads that type's item list and redraws the preview. CanvasPreviewClicl
 * fills the shared fields PrnRepCurrItemInfo, selectedItemName and selectedItemMemo, so the save
 * and move handlers need it to have run first; save and restore clear the name and memo again.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ZalroDex.Ui.Main;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using MenuItem = System.Windows.Controls.MenuItem;

namespace ZalroDex.Ui.Main
{
    //打印设置
    public partial class Setting
    {
        //小票页面设置项目预览点击查看样式
        private void CanvasPreviewClicl(object sender, MouseButtonEventArgs e)
        {
            // Only a click whose original source is a TextBlock on the canvas selects an item;
            // clicks on any other element leave the selection and all fields unchanged.
            TextBlock rect = e.OriginalSource as TextBlock;
            if (rect != null)
            {
                // Every TextBlock child is reset to black before the clicked one turns red, so
                // exactly one item is highlighted as current.
                foreach (UIElement ui in RepCanvasPreview.Children)
                {
                    if (ui is TextBlock)
                    {
                        ((TextBlock)ui).Foreground = new SolidColorBrush(Colors.Black);
                    }
                }

                rect.Foreground = new SolidColorBrush(Colors.Red);

                // The clicked TextBlock's Tag and the current type's template name together select
                // the stored item settings; if CurrRepType is outside 1 to 4, PrnRepCurrItemInfo
                // keeps whatever it held before and the lines below read that older item.
                if (CurrRepType == 1)
                {
                    PrnRepCurrItemInfo = PrnRepService.LoadPrnSpecItemSet(ComboCDDRepName.Text, rect.Tag.ToString());
                }
                if (CurrRepType == 2)
                {
                    PrnRepCurrItemInfo = PrnRepService.LoadPrnSpecItemSet(ComboKTDRepName.Text, rect.Tag.ToString());
                }
                if (CurrRepType == 3)
                {
                    PrnRepCurrItemInfo = PrnRepService.LoadPrnSpecItemSet(ComboJZDRepName.Text, rect.Tag.ToString());
                }
                if (CurrRepType == 4)
                {
                    PrnRepCurrItemInfo = PrnRepService.LoadPrnSpecItemSet(ComboBQDRepName.Text, rect.Tag.ToString());
                }

                // The item name and memo are copied into fields because BtnRepSet, btnUpLevel and
                // btnDownLevel read them later; the memo is the key those handlers pass to the
                // delete and move calls.
                selectedItemName = PrnRepCurrItemInfo.sItemName;
                TxtRepCurrItem.Text = "当前:" + PrnRepCurrItemInfo.sItemName;
                selectedItemMemo = PrnRepCurrItemInfo.sMemo;
                // User-defined items, and any item whose iAreaSort is 2, get the label for a
                // condition set where all conditions must hold; every other item gets the
                // single-condition label.
                if (PrnRepCurrItemInfo.sItemName.Contains("打印自定义") || PrnRepCurrItemInfo.iAreaSort == 2)
                {
                    RepUseDefShowTxt.Text = "显示条件(同时满足,才显示)";
                }
                else
                {
                    RepUseDefShowTxt.Text = "满足此条件,才显示此项";
                }

                // The digit-count setting appears only for items whose iItemValueType is 1; Hidden
                // rather than Collapsed keeps its layout space, so the panel does not shift
                // between items.
                if (PrnRepCurrItemInfo.iItemValueType == 1)
                {
                    RepNumDigitsSet.Visibility = Visibility.Visible;
                }
                else
                {
                    RepNumDigitsSet.Visibility = Visibility.Hidden;
                }

                // Saving is enabled only once an item has been picked; btnUpLevel and btnDownLevel
                // disable it again after a move.
                BtnRepSave.IsEnabled = true;
            }
        }

        //修改项目样式
        private void BtnRepSet(object sender, RoutedEventArgs e)
        {
            string repName = "";
            // selectedItemMemo is cleared after each save, restore and reload, so a length under 2
            // means no preview item has been picked since then. This guard assumes the field is
            // never null.
            if (selectedItemMemo.Length < 2)
            {
                CMessageBox.Show("请选择设置项!");
                return;
            }

            // The current store ID from CYSetting.SID is stamped onto the item before it is
            // written.
            PrnRepCurrItemInfo.sStoreID = CYSetting.SID.ToString();

            // Each type reads template name, port type and paper width from its own combo group.
            // iPrnType takes the port combo's SelectedIndex, so it is -1 when nothing is selected.
            // Convert.ToInt32 throws if the width text is not a whole number, and in that case
            // nothing has yet been written.
            if (CurrRepType == 1)
            {
                PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                repName = ComboCDDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = Convert.ToInt32(comboCDDPrnPortType.SelectedIndex);
                PrnRepCurrItemInfo.iSumWidth = Convert.ToInt32(ComboCDDWidth.Text);
            }

            if (CurrRepType == 2)
            {
                PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                repName = ComboKTDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = Convert.ToInt32(comboKTDPrnPortType.SelectedIndex);
                PrnRepCurrItemInfo.iSumWidth = Convert.ToInt32(ComboKTDWidth.Text);
            }

            if (CurrRepType == 3)
            {
                PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                repName = ComboJZDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = Convert.ToInt32(comboJZDPrnPortType.SelectedIndex);
                PrnRepCurrItemInfo.iSumWidth = Convert.ToInt32(ComboJZDWidth.Text);
            }

            if (CurrRepType == 4)
            {
                PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                repName = ComboBQDRepName.Text;
                PrnRepCurrItemInfo.iPrnType = Convert.ToInt32(comboBQDPrnPortType.SelectedIndex);
                PrnRepCurrItemInfo.iSumWidth = Convert.ToInt32(ComboBQDWidth.Text);
            }


            PrnRepCurrItemInfo.iRepType = CurrRepType;
            PrnRepCurrItemInfo.sItemName = selectedItemName;
            // For user-defined items the custom string held in sUserDefStr becomes the stored
            // value; for any other item sItemValue keeps the value loaded when it was clicked.
            if (selectedItemName.Contains("打印自定义") || selectedItemName.Contains("自定义打印"))
            {
                PrnRepCurrItemInfo.sItemValue = PrnRepCurrItemInfo.sUserDefStr;
            }
            
            PrnRepCurrItemInfo.sMemo = selectedItemMemo;
            //修改
            DbService.DeleteItemSetInfoNoSort(repName, selectedItemMemo);
            // A negative RepExist result means the template name was not found. The user is told,
            // the type's name combo is set back to that type's default template name, and no
            // insert happens.
            if (DbService.RepExist(repName, CurrRepType) < 0)
            {
                if (CurrRepType == 1)
                {
                    CMessageBox.Show("小票模板不存在!");
                    ComboCDDRepName.Text = "小票_回头客";
                }

                if (CurrRepType == 2)
                {
                    CMessageBox.Show("开台单模板不存在!");
                    ComboKTDRepName.Text = "开台单_通用";
                }

                if (CurrRepType == 3)
                {
                    CMessageBox.Show("交接单模板不存在!");
                    ComboJZDRepName.Text = "交接单_通用";
                }

                if (CurrRepType == 4)
                {
                    CMessageBox.Show("标签打印模板不存在!");
                    ComboBQDRepName.Text = "标签_通用";
                }

                // sUserDefStr is cleared on both the not-found path and the success path, so the
                // next item starts without this one's custom string.
                PrnRepCurrItemInfo.sUserDefStr = "";
                return;
            }
            DbService.InsertPrintItemSetInfo(PrnRepCurrItemInfo);
            PrnRepCurrItemInfo.sUserDefStr = "";
            // Emptying the name and memo makes the memo-length guard reject further saves and
            // moves until another item is clicked.
            selectedItemName = "";
            selectedItemMemo = "";
            // After the insert, the type's item collection is reloaded from storage and redrawn so
            // the preview shows the saved style; types 3 and 4 use their own preview routines
            // instead of the Show methods.
            if (CurrRepType == 1)
            {
                PrnRepService.LoadPrnCDDItem(PrnCDDAllItem, repName);
                this.ShowCDDRepItems(this.PrnCDDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            if (CurrRepType == 2)
            {
                PrnRepService.LoadPrnKTDItem(PrnKTDAllItem, repName);
                this.ShowKTDRepItems(this.PrnKTDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            if (CurrRepType == 3)
            {
                PrnRepService.LoadPrnJZDItem(PrnJZDAllItem, repName);
                this.PrintRepPreview(PrnJZDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            if (CurrRepType == 4)
            {
                PrnRepService.LoadPrnBQDItem(PrnBQDAllItem, repName);
                this.DbgPrintReportPreviewBQD(PrnBQDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }
        }


        //恢复小票模板默认设置
        private void RecoverRepDefault(object sender, RoutedEventArgs e)
        {
            // The button is disabled while the restore runs. If the user answers No, it is
            // re-enabled before the method returns.
            BtnRepDefault.IsEnabled = false;
            // The template name comes from the current type's combo; if CurrRepType is outside 1
            // to 4 it stays empty and is still used in the prompt and the restore call.
            string repName = "";
            if (CurrRepType == 1)
            {
                repName = ComboCDDRepName.Text;
            }

            if (CurrRepType == 2)
            {
                repName = ComboKTDRepName.Text;
            }

            if (CurrRepType == 3)
            {
                repName = ComboJZDRepName.Text;
            }

            if (CurrRepType == 4)
            {
                repName = ComboBQDRepName.Text;
            }

            string msg = "是否恢复" + repName + "的默认打印模板?(恢复设备打印列表会同时还原)";
            // Only an explicit No cancels the restore; any other result goes on with it.
            CMessageBoxResult result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (result == CMessageBoxResult.No)
            {
                BtnRepDefault.IsEnabled = true;
                return;
            }

            this.Cursor = Cursors.Wait;
            try
            {
                // LoadSpecRep gets the application base directory and the template name. A return
                // of 0 is reported as a full restore, any other value as missing defaults or an
                // incomplete restore, and a thrown exception is shown with its message.
                if (LptControl.LoadSpecRep(System.AppDomain.CurrentDomain.BaseDirectory, repName) == 0)
                {
                    CMessageBox.Show(repName + "模板恢复成功!");
                }
                else
                {
                    CMessageBox.Show(repName + "不存在默认设置或者恢复不完成!");
                }
            }
            catch (Exception ex)
            {
                CMessageBox.Show(repName + "模板恢复失败!" + ex.Message);
            }
            // Whatever the restore outcome was, the item settings are updated for the current
            // store and the preview is reloaded, so the view reflects storage even after a failed
            // or partial restore.
            DbService.UpdatePrnItemSetByCurrStoreID();
            if (CurrRepType == 1)
            {
                PrnRepService.LoadPrnCDDItem(PrnCDDAllItem, repName);
                this.ShowCDDRepItems(PrnCDDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            if (CurrRepType == 2)
            {
                PrnRepService.LoadPrnKTDItem(PrnKTDAllItem, repName);
                this.ShowKTDRepItems(PrnKTDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            if (CurrRepType == 3)
            {
                PrnRepService.LoadPrnJZDItem(PrnJZDAllItem, repName);
                this.PrintRepPreview(PrnJZDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            if (CurrRepType == 4)
            {
                PrnRepService.LoadPrnBQDItem(PrnBQDAllItem, repName);
                this.DbgPrintReportPreviewBQD(PrnBQDAllItem, repName);
                TxtRepCurrItem.Text = "当前:";
            }

            // Selection is cleared and all four name lists are re-read after the preview reload,
            // so the combos reflect the template names present after the restore.
            selectedItemName = "";
            selectedItemMemo = "";
            RefreshRepNames();
            BtnRepDefault.IsEnabled = true;
        }

        //模板名称列表刷新
        private void RefreshRepNames()
        {
            // All four lists are fetched synchronously into fields. Binding them is queued through
            // Dispatcher.BeginInvoke, so the combos change when the dispatcher runs RebindRepName,
            // not at this point.
            BQDRepNameList = PrnRepService.GetBQDRepName();
            CDDRepNameList = PrnRepService.GetCDDRepName();
            KTDRepNameList = PrnRepService.GetKTDRepName();
            JZDRepNameList = PrnRepService.GetJZDRepName();
            this.Dispatcher.BeginInvoke(new Action(RebindRepName));
        }


        //模板名称列表刷新后重新绑定
        private void RebindRepName()
        {
            // Replacing each ItemsSource rebinds the combo to the list object RefreshRepNames
            // stored, so these fields must be filled before this runs.
            ComboBQDRepName.ItemsSource = BQDRepNameList;
            ComboCDDRepName.ItemsSource = CDDRepNameList;
            ComboKTDRepName.ItemsSource = KTDRepNameList;
            ComboJZDRepName.ItemsSource = JZDRepNameList;
        }

        private void TestDown(object sender, RoutedEventArgs e)
        {
            // Sends a fixed StoreID to the app endpoint under Constants.SERVER_URL and parses the
            // reply text as a JSON object.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            String url = Constants.SERVER_URL + "/app/cyapp";
            dic.Clear();
            dic.Add("StoreID", "50193002002");
            string strmc = ClientSynRequest.CyHttpRequest(url, dic, 0);
            // An empty or whitespace reply skips parsing and reports nothing.
            if (!string.IsNullOrWhiteSpace(strmc))
            {
                // 反序列化
                Newtonsoft.Json.Linq.JObject jsonObj =
                    (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(strmc);

                // On success the "msg" object is turned into a memberInfo. On failure the reply's
                // "Message" field is passed to RequestError together with the URL.
                if (ClientSynRequest.isSuccess(jsonObj))
                {
                    Newtonsoft.Json.Linq.JObject dataObj = (Newtonsoft.Json.Linq.JObject)jsonObj["msg"];
                    memberInfo member = new memberInfo(dataObj);
                }
                else
                {
                    ClientSynRequest.RequestError(url, jsonObj["Message"].ToString(), true);
                }
            }
        }

        //项目数据上滚
        private void btnUpLevel(object sender, RoutedEventArgs e)
        {
            // Uses the same memo guard as saving: a memo shorter than two characters means no item
            // is currently picked.
            if (selectedItemMemo.Length < 2)
            {
                CMessageBox.Show("请先选择要上滚的项目!");
                return;
            }
            string repName = "";

            // Besides choosing the template name, each branch also writes that name into the
            // shared item's sRepName.
            if (CurrRepType == 1)
            {
                PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                repName = ComboCDDRepName.Text;
            }

            if (CurrRepType == 2)
            {
                PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                repName = ComboKTDRepName.Text;
            }

            if (CurrRepType == 3)
            {
                PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                repName = ComboJZDRepName.Text;
            }

            if (CurrRepType == 4)
            {
                PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                repName = ComboBQDRepName.Text;
            }

            // The move is keyed by template name, memo and the item's area sort; iAreaSort.Value
            // throws InvalidOperationException when the loaded item has no area sort.
            DbService.PrnItemMoveUp(repName, selectedItemMemo, PrnRepCurrItemInfo.iAreaSort.Value);
            if (CurrRepType == 1)
            {
                PrnRepService.LoadPrnCDDItem(PrnCDDAllItem, repName);
                this.ShowCDDRepItems(PrnCDDAllItem, repName);
            }

            if (CurrRepType == 2)
            {
                PrnRepService.LoadPrnKTDItem(PrnKTDAllItem, repName);
                this.ShowKTDRepItems(PrnKTDAllItem, repName);
            }

            if (CurrRepType == 3)
            {
                PrnRepService.LoadPrnJZDItem(PrnJZDAllItem, repName);
                this.PrintRepPreview(PrnJZDAllItem, repName);
            }

            if (CurrRepType == 4)
            {
                PrnRepService.LoadPrnBQDItem(PrnBQDAllItem, repName);
                this.DbgPrintReportPreviewBQD(PrnBQDAllItem, repName);
            }

            // The memo is not cleared after a move, so repeated clicks keep moving the same item
            // without picking it again; saving stays disabled until the next canvas click.
            BtnRepSave.IsEnabled = false;
        }

        //项目数据下滚
        private void btnDownLevel(object sender, RoutedEventArgs e)
        {
            // Mirrors btnUpLevel, with the same memo guard and per-type name selection.
            if (selectedItemMemo.Length < 2)
            {
                CMessageBox.Show("请先选择要下滚的项目!");
                return;
            }

            string repName = "";
            if (CurrRepType == 1)
            {
                PrnRepCurrItemInfo.sRepName = ComboCDDRepName.Text;
                repName = ComboCDDRepName.Text;
            }

            if (CurrRepType == 2)
            {
                PrnRepCurrItemInfo.sRepName = ComboKTDRepName.Text;
                repName = ComboKTDRepName.Text;
            }

            if (CurrRepType == 3)
            {
                PrnRepCurrItemInfo.sRepName = ComboJZDRepName.Text;
                repName = ComboJZDRepName.Text;
            }

            if (CurrRepType == 4)
            {
                PrnRepCurrItemInfo.sRepName = ComboBQDRepName.Text;
                repName = ComboBQDRepName.Text;
            }

            // Same arguments as the upward move; afterwards the type's items are reloaded and
            // redrawn so the new order shows.
            DbService.PrnItemMoveDown(repName, selectedItemMemo, PrnRepCurrItemInfo.iAreaSort.Value);
            if (CurrRepType == 1)
            {
                PrnRepService.LoadPrnCDDItem(PrnCDDAllItem, repName);
                this.ShowCDDRepItems(PrnCDDAllItem, repName);
            }

            if (CurrRepType == 2)
            {
                PrnRepService.LoadPrnKTDItem(PrnKTDAllItem, repName);
                this.ShowKTDRepItems(PrnKTDAllItem, repName);
            }

            if (CurrRepType == 3)
            {
                PrnRepService.LoadPrnJZDItem(PrnJZDAllItem, repName);
                this.PrintRepPreview(PrnJZDAllItem, repName);
            }

            if (CurrRepType == 4)
            {
                PrnRepService.LoadPrnBQDItem(PrnBQDAllItem, repName);
                this.DbgPrintReportPreviewBQD(PrnBQDAllItem, repName);
            }

            BtnRepSave.IsEnabled = false;
        }


        private void Print(object sender, RoutedEventArgs e)
        {
            // A test print uses empty info objects whose bill number is "0", printed with the
            // template name for the current type from CYSetting.SysParainfo.
            var printRep = new PrnUserDefInfo();
            var binRep = new PrnUserDefReceiptInfo();
            var _printinfo = new printInfo();
            //门店关键字属性都是0，打印模板样式属性用到，所以赋值0
            printRep.PrnBillNo = "0";
            binRep.BillNo = "0";

            //! 主动打印              
            try
            {
                // Any exception from building or sending the print is caught and discarded below,
                // so a failed test print shows no message. When the port combo shows the
                // network-printer label, a packet is built and sent to the IP typed in boxTestIP
                // on port 9100; otherwise the job goes through the driver to PrnTestName.
                if (CurrRepType == 1)
                {
                    _printinfo.sPrnRepName = CYSetting.SysParainfo.CDDRepName;
                    if (comboCDDPrnPortType.Text == "网口打印机")
                    {
                        _printinfo.IP = boxTestIP.Text;
                        var packet = LptControl.PrintCDDByNet(CYSetting.SysParainfo.CDDRepName, printRep, _printinfo);
                        LptControl.UserSendSocketMsg(_printinfo.IP, 9100, packet);
                    }
                    else
                    {
                        _printinfo.sPrinterName = CYSetting.SysParainfo.PrnTestName;
                        printSendInfo sendinfo = new printSendInfo();
                        sendinfo.PrnTicketInfoList = LptControl.PrintCDDByDriverNew(CYSetting.SysParainfo.CDDRepName, printRep, _printinfo);
                        LptControl.DriverPrintHandle(sendinfo);
                    }
                }

                if (CurrRepType == 2)
                {
                    _printinfo.sPrnRepName = CYSetting.SysParainfo.KTDRepName;
                    if (comboKTDPrnPortType.Text == "网口打印机")
                    {
                        _printinfo.IP = boxTestIP.Text;
                        var packet = LptControl.PrintKTDByNet(CYSetting.SysParainfo.KTDRepName, printRep, _printinfo);
                        LptControl.UserSendSocketMsg(_printinfo.IP, 9100, packet);
                    }
                    else
                    {
                        _printinfo.sPrinterName = CYSetting.SysParainfo.PrnTestName;
                        printSendInfo sendinfo = new printSendInfo();
                        sendinfo.PrnTicketInfoList = LptControl.PrintKTDByDriverNew(CYSetting.SysParainfo.KTDRepName, printRep, _printinfo);
                        LptControl.DriverPrintHandle(sendinfo);
                    }
                }

                // For type 3 both branches set the same printer name and pass only the template
                // name and binRep to the print call.
                if (CurrRepType == 3)
                {
                    //驱动需要传入打印机名称，不然组装打印信息时，判断打印机支持项目不正常，SCom不调用打印机接口，切换线程会清空当前打印机支持项目
                    if (comboJZDPrnPortType.Text == "网口打印机")
                    {
                        _printinfo.sPrinterName = CYSetting.SysParainfo.ReceiptPrinterName;
                        LptControl.PrintJZDByNet(CYSetting.SysParainfo.JZDRepName, binRep);
                    }
                    else
                    {
                        _printinfo.sPrinterName = CYSetting.SysParainfo.ReceiptPrinterName;
                        LptControl.PrintJZDByDriver(CYSetting.SysParainfo.JZDRepName, binRep);
                    }
                }

                if (CurrRepType == 4)
                {
                    // Type 4 prints only when both LabelRepName and LabelPrnName are non-empty;
                    // otherwise the click does nothing.
                    if (CYSetting.SysParainfo.LabelRepName != "" && CYSetting.SysParainfo.LabelPrnName != "")
                    {
                        if (comboBQDPrnPortType.Text == "网口打印机")
                        {
                            _printinfo.sPrinterName = CYSetting.SysParainfo.LabelPrnName;
                            LptControl.PrintBQDByNet(CYSetting.SysParainfo.BQDRepName, binRep, 0);
                        }
                        else
                        {
                            _printinfo.sPrinterName = CYSetting.SysParainfo.LabelPrnName;
                            LptControl.PrintBQDByDriver(CYSetting.SysParainfo.BQDRepName, binRep, 0, 1);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// When a width is selected, the shared preview canvas and grid column 2 are both set to
        /// the pixel width from GetWidthPixesByFont. The "58mm" entry passes 42; any other entry is
        /// parsed as a whole number and passed as is, and int.Parse throws on other text.
        /// ClipToBounds keeps canvas children from drawing past the new width.
        /// </summary>
        private void CanvasWidthChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            string itemvalue = "";
            int sumwidth = 0;
            if (ComboJZDWidth.SelectedValue != null)
            {
                itemvalue = ComboJZDWidth.SelectedValue.ToString();
                if (itemvalue == "58mm纸")
                {
                    RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;
                    this.GridRepPrnALL.ColumnDefinitions[2].Width =
                        new GridLength(LptControl.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                }
                else
                {
                    sumwidth = int.Parse(itemvalue);
                    this.GridRepPrnALL.ColumnDefinitions[2].Width =
                        new GridLength(LptControl.GetWidthPixesByFont(sumwidth, 9, 0), GridUnitType.Pixel);
                    RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(sumwidth, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;
                }
            }
        }

        /// <summary>
        /// Same resizing as CanvasWidthChangeEvent, driven by the CDD width combo and applied to
        /// the same shared canvas and column.
        /// </summary>
        private void CanvasCDDWidthChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            string itemvalue = "";
            int sumwidth = 0;
            if (ComboCDDWidth.SelectedValue != null)
            {
                itemvalue = ComboCDDWidth.SelectedValue.ToString();
                if (itemvalue == "58mm纸")
                {
                    RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;
                    this.GridRepPrnALL.ColumnDefinitions[2].Width =
                        new GridLength(LptControl.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                }
                else
                {
                    sumwidth = int.Parse(itemvalue);
                    this.GridRepPrnALL.ColumnDefinitions[2].Width =
                        new GridLength(LptControl.GetWidthPixesByFont(sumwidth, 9, 0), GridUnitType.Pixel);
                    RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(sumwidth, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;
                }
            }
        }

        /// <summary>
        /// Same resizing again for the BQD width combo; whichever of the three width combos changed
        /// last sets the preview width.
        /// </summary>
        private void CanvasBQDWidthChangeEvent(object sender, SelectionChangedEventArgs e)
        {
            string itemvalue = "";
            int sumwidth = 0;
            if (ComboBQDWidth.SelectedValue != null)
            {
                itemvalue = ComboBQDWidth.SelectedValue.ToString();
                if (itemvalue == "58mm纸")
                {
                    RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(42, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;
                    this.GridRepPrnALL.ColumnDefinitions[2].Width =
                        new GridLength(LptControl.GetWidthPixesByFont(42, 9, 0), GridUnitType.Pixel);
                }
                else
                {
                    sumwidth = int.Parse(itemvalue);
                    this.GridRepPrnALL.ColumnDefinitions[2].Width =
                        new GridLength(LptControl.GetWidthPixesByFont(sumwidth, 9, 0), GridUnitType.Pixel);
                    RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(sumwidth, 9, 0);
                    RepCanvasPreview.ClipToBounds = true;
                }
            }
        }
    }
}
