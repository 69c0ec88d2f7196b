/*
 * Menu handlers and helpers for the table screen: keeping the table list in step with the DaTai
 * list, opening a table's saved order, reservations, pre-order returns, deposits, unlocking,
 * clearing a table, the background image and window-state handling. Most handlers first check
 * CurrentTable, online state, a permission or a system parameter, then open a modal dialog.
 * SpecTableOrder hides this screen and loads the current table and its saved detail lines into
 * main.main, consuming the shared TempID. State shared with the rest of the class includes
 * CurrentTable, AllTableList, TempID, Tips and the main references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Speech.Recognition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using ZalroDex.Common;
using ZalroDex.Ui.Main.CargoManage;
using Brushes = System.Windows.Media.Brushes;
using Microsoft.Win32;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableMain.xaml 的交互逻辑
    /// </summary>
    public partial class TableMain : NewWindow
    {
        /// <summary>
        /// 检查新台灾台桌实体，应对台桌调整了之后，前台虽然创建了新台灾但没在台桌表里创建导致客显出错
        /// </summary>
        private void CheckNewTable()
        {
            // Either direction of mismatch sets this flag, and the table list is reloaded at most
            // once, after both checks.
            bool needReQueryTable = false;

            List<tableInfo> daTaiTables = TableService.GetDaTaiTableList();
            // A null result becomes an empty list, so if any filtered table exists the first check
            // finds it missing and forces a reload.
            if (daTaiTables == null)
            {
                daTaiTables = new List<tableInfo>();
            }

            // Tables whose lowercased name ends with "taian" are left out of the first check only;
            // the second check looks in the full AllTableList.
            List<tableInfo> filteredTables =
                AllTableList.FindAll(t => !t.Name.ToLower().ToString().EndsWith("taian")).ToList();

            //台灾是前台创建的，检查台桌是否有台灾
            if (filteredTables.Count() > 0)
            {
                // The loop stops at the first table with no DaTai row of the same ID, so its
                // direction does not change the result. Example: table IDs {1,2,3} against DaTai
                // IDs {1,2} stops at 3 and sets the flag.
                for (int i = filteredTables.Count - 1; i >= 0; i--)
                {
                    tableInfo t = filteredTables[i];
                    tableInfo matchingDaTai = daTaiTables.FirstOrDefault(db => db.ID == t.ID);
                    if (matchingDaTai == null)
                    {
                        needReQueryTable = true;
                        break;
                    }
                }
            }

            //台桌是后台调整的，检查台灾是否都创建了对应的台桌
            if (daTaiTables.Count() > 0)
            {
                // Reverse check: each DaTai row needs a table of the same ID in AllTableList, e.g.
                // DaTai ID 7 with no table 7 sets the flag.
                foreach (tableInfo t in daTaiTables)
                {
                    tableInfo matchingTable = AllTableList.FirstOrDefault(item => item.ID == t.ID);
                    if (matchingTable == null)
                    {
                        needReQueryTable = true;
                        break;
                    }
                }
            }

            if (needReQueryTable)
            {
                // The list is re-queried for main.SID and redrawn only on a mismatch, so the usual
                // case costs no extra query.
                AllTableList = DbService.QueryTableInfo(main.SID);
                ShowAllTableForThead();
            }
        }

        public void SetReLogin()
        {
            // Rebuilds the operator label from the current login code and name, ending with the F8
            // login hint.
            TxtOperator.Text = "用户：" + BaseService.GetLoginUserCode() + " " + BaseService.GetLoginUserName() + "[F8登录]";
            
        }
        /// <summary>
        /// 订单转台后的处理
        /// </summary>
        /// <param name="spectable"></param>
        /// <param name="TmpProductList"></param>
        /// <param name="TmpNumsList"></param>
        public int SpecTableOrder(tableInfo spectable, List<productInfo> TmpProductList, List<decimal> TmpNumsList)
        {
            // Result codes: -1 when TableCheck fails, -2 for a free table (also setting Tips), -3
            // for a locked table, -4 when tobeclearedflag is 1, 0 on success. The checks run in
            // this order, so the first failure decides the code.
            if (TableCheck() < 0)
            {
                LogHelper.NotesToFile("台桌为空，或台桌ID为0，终端机ID"+(CurrentTable== null?"null": CurrentTable.Name));
                return -1;
            }
            else if (TableService.isFreeTable(CurrentTable))
            {
                LogHelper.NotesToFile("点单前检查台桌不可用：台桌为免单不能下单，终端机ID"+CurrentTable.Name);
                Tips = Constants.FreeTableWarning;
                return -2;
            }
            else if (TableService.isLockTable(CurrentTable))
            {

                LogHelper.NotesToFile("点单前校验台桌不可用：该台桌已锁定，终端机ID" + CurrentTable.Name);
                return -3;
            }
            else if(CurrentTable.tobeclearedflag == 1)
            {
                LogHelper.NotesToFile("台桌" + CurrentTable.Name + "已转台打扫，PC不能继续点单");
                return -4;
            }
            else
            {
                LogHelper.NotesToFile("转台处理完牌台号" + CurrentTable.Name);
                // The table screen is hidden and main.main.tableInfo is set before any bill items
                // are added to main.main.
                main.tableMain.Visibility = Visibility.Hidden;
                
                main.main.tableInfo = CurrentTable;
                long saleId = CurrentTable.SaleID;

                // A non-zero amount with SaleID 0 falls back to the first master record for this
                // table ID. If there is none, saleId stays 0 and no items are loaded.
                if (CurrentTable.Amt != 0 && saleId == 0)
                {
                    List<saleMasterInfo> saleMasterInfos = TableService.GetMasterInfoByTable(CurrentTable.ID);
                    if (saleMasterInfos.Count > 0)
                    {
                        saleId = saleMasterInfos[0].ID;
                    }
                }
              

                // When saleId is still 0 or below, the method returns 0 with the table assigned
                // but no items loaded.
                if (saleId > 0)
                {
                    List<saleDetailInfo> details = TableService.GetDetailInfo(saleId);
                    if (details.Count > 0)
                    {
                        foreach (saleDetailInfo detail in details)
                        {


                            billItemInfo billItem = new billItemInfo(detail);

                            // Lines with SuitGroupID 0 are added as plain items with quantity 1;
                            // others go through the suit path, stamped with TempID when it is
                            // non-zero.
                            if (billItem.SuitGroupID == 0)
                            {
                                main.main.AddBillItems(billItem, 1);
                            }
                            else
                            {
                                if (TempID != 0)
                                {
                                    billItem.TempID = TempID;
                                }

                                main.main.AddSuitBillItem(billItem);

                            }
                        }
                        // TempID is cleared only after details were loaded; if there is no sale or
                        // no details it keeps its value.
                        TempID = 0;
                    }
                }
                

                return 0;
            }
        }

        /// <summary>
        /// 货品管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdmissionIssueIndex_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks this handler until the goods management window closes.
            CargoManageIndex d = new CargoManageIndex();
            d.ShowDialog();
        }

        /// <summary>
        /// 预约管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReserveMenu_Click(object sender, RoutedEventArgs e)
        {
            // Reservations need the online state; offline use only shows a warning.
            if (!main.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Without the permission a warning is shown and then UserAuth is asked; a null result
            // aborts, any returned user lets the flow continue.
            bool allow = BaseService.CheckPermission(EnumPermission.ReserveMgmt);
            if (!allow)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                var authUser = BaseService.UserAuth(EnumPermission.ReserveMgmt);
                if (authUser == null)
                {
                    return; 
                }
               
            }


            // Reservation tables are synced before the dialog is built; the table screen is hidden
            // here and this handler does not make it visible again.
            RunBWSyncReverseTable();
            main.reserveMgmt = new ReserveManage.ReserveMgmt();
            main.tableMain.Visibility = Visibility.Hidden;
            main.reserveMgmt.ShowDialog();

        }

        /// <summary>
        /// 退预点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TempPaySubtract_Click(object sender, RoutedEventArgs e)
        {
            // Only the exact parameter value "1" enables the return of pre-ordered items.
            if (main.SysParainfo.TableTempPayment != "1")
            {
                CMessageBox.Show("没启用预点餐参数");
                return;
            }

            if (TableCheck() < 0)
            {
                return; 
            }
           

            // The rest of the handler and the return dialog work on the DeepClone result, with
            // saleId taken from it.
            tableInfo currentTable = CurrentTable.DeepClone();
            long saleId = currentTable.SaleID;

            // This ID check comes after TableCheck, so a table that passed it can still be refused
            // here with ID 0 or below.
            if (currentTable.ID <= 0)
            {
                CMessageBox.Show("当前无账单，请先点击左侧台桌！");
                return;
            }

            // Only tables whose temppaymentflag is exactly 1 can open the return window.
            if (currentTable.temppaymentflag != 1)
            {
                CMessageBox.Show("该台桌未点过预退菜");
                return; 
            }

            LogHelper.NotesToFile(currentTable.Name + "正发起退菜申请");
            TempPaymentReturn createWindow = new TempPaymentReturn(saleId, currentTable);
            createWindow.ShowDialog();
        }

        /// <summary>
        /// 定金 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuDeposit_Click(object sender, RoutedEventArgs e)
        {
            // A selected table is required; free tables may not record a deposit.
            if (CurrentTable == null)
            {
                CMessageBox.Show("请先选择台桌！");
                return; 
            }
            if (TableService.isFreeTable(CurrentTable)==false)
            {
                DepositManage.DepositInput w = new DepositManage.DepositInput(CurrentTable);
                w.ShowDialog(); 
            }
            else
            {
                CMessageBox.Show("免单状态下无法记录定金！");
                return;

            }
        
        }

        /// <summary>
        /// 定金退款 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuDepositRefund_Click(object sender, RoutedEventArgs e)
        {
            // The refund list opens only for a selected table that is not in free state.
            if (CurrentTable == null)
            {
                CMessageBox.Show("请先选择台桌！");
                return; 
            }
            if (TableService.isFreeTable(CurrentTable))
            {
                CMessageBox.Show("免单状态下无法退定金！");
                return;
            }
            DepositManage.DepositList w = new DepositManage.DepositList(CurrentTable);
            w.ShowDialog(); 
        }

        /// <summary>
        /// 手动解锁台桌
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UnlockTable_Click(object sender, RoutedEventArgs e)
        {
            // Unlocking is keyed by the sale ID; with no table or SaleID 0 the click does nothing
            // and shows no message.
            if(CurrentTable!=null && CurrentTable.SaleID>0)
            {
                TableService.unLockTable(CurrentTable.SaleID);
                CMessageBox.Show("台桌" + CurrentTable.Name + "解锁成功！");
                LogHelper.NotesToFile("手动解锁台桌" + CurrentTable.Name);
            }
        }

        /// <summary>
        /// 窗口最小化时关闭常驻屏幕键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewWindow_StateChanged(object sender, EventArgs e)
        {
            // WindowMinimizedFlag in main.main follows the window state on every change, whether
            // or not the keyboard parameter is set.
            if (this.WindowState == WindowState.Minimized)
            {
                main.main.WindowMinimizedFlag = true;
                // Keyboard windows are found by their exact title and closed only when
                // LongShowKeyboard is "1".
                if (main.SysParainfo.LongShowKeyboard == "1")
                {
                    foreach (Window win in Application.Current.Windows)
                    {
                        if (win.Title == "onscreenkeyboardnw")
                        {
                            win.Close();
                        }
                    }
                }
            }
            else
            {
                main.main.WindowMinimizedFlag = false;
            }
        }

        /// <summary>
        /// 设置台桌背景
        /// </summary>
        private void SetTableImg()
        {
            string bgImagePath = "";
            
            // Types "1" and "0" load the same built-in pack image; "3" uses the configured file
            // only if its path is non-blank and the file exists.
            if (main.SysParainfo.PosMainBgImageType == "1")   //内置
            {
                bgImagePath = "pack://application:,,,/ZalroDex;component/Images/NoPicture.jpg";
            }
            else if (main.SysParainfo.PosMainBgImageType == "0")//默认
            {
                bgImagePath = "pack://application:,,,/ZalroDex;component/Images/NoPicture.jpg";
            }
            else if (main.SysParainfo.PosMainBgImageType == "3")//自定义（设置中选的图片）
            {
                if (!string.IsNullOrWhiteSpace(main.SysParainfo.PosMainBgImagePath) && File.Exists(main.SysParainfo.PosMainBgImagePath))
                {
                    bgImagePath = main.SysParainfo.PosMainBgImagePath;
                }
            }

            // Any other type, or a missing custom file, leaves the path empty and the current
            // brush image unchanged.
            if (!string.IsNullOrWhiteSpace(bgImagePath))
            {
                // RelativeOrAbsolute lets the same call accept both the pack URI and a plain file
                // path.
                BitmapImage bitmapImage =
                    new BitmapImage(new Uri(bgImagePath, UriKind.RelativeOrAbsolute));

                BackgroundImageBrush.ImageSource = bitmapImage;   
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public void ShortCutDrawer()
        {
            // The drawer is opened through main.main; this method only forwards the call.
            main.main.ShortCutDrawer();
        }

        private void ClearTable_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show("未选中台桌");
                return;
            }
            // The clear request is sent for the selected table ID; on failure its Message is
            // shown, on success the generic success text.
            var data = ClientSynRequest.WXClearTablePro(CurrentTable.ID);
            if (!data.Success)
            {
                CMessageBox.Show(data.Message);
                return;
            }
            CMessageBox.Show(Constants.OperSuccess);
        }
    }
}
