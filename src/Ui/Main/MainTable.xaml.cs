/*
 * Handles the table map's menu and button actions for a restaurant point of sale. These cover
 * settling and pre-printing merged (union) tables and loading a union table's items into the main
 * order screen. They also open the product change/copy, guest-count, sold-out, shortcut,
 * printer-log and take-out dialogs, and page through the dish list. The table handlers share one
 * gate: an optional permission check with a fallback user authorization, then TableCheck(), where
 * a negative result aborts, then free or empty table checks that set Tips and return. Work passes
 * to other windows through GlobalData fields, mainly GlobalData.main, whose tableInfo and
 * SaleMaster table fields are filled before a dialog and reset after it. Handlers usually end with
 * IsCBtableInfocoll, which hides the CBtableInfo panel unless tableInfoCollapse was false, then
 * sets that flag back to true.
 */
using ZalroDex.Common;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableMain.xaml 的互動邏輯
    /// </summary>
    public partial class TableMain : NewWindow
    {
        #region Properties
        /// <summary>
        /// Backs the printer popup list. The setter raises NotifyPropertyChanged so a binding picks
        /// up a replaced collection, while Clear and Add on the existing ObservableCollection
        /// notify through the collection itself.
        /// </summary>
        public ObservableCollection<printInfo> CheckPrinterList
        {
            get { return printerList; }
            set
            {
                printerList = value;
                NotifyPropertyChanged("CheckPrinterList");
            }
        }
        #endregion

        #region payBillToolStripMenuItem_Click

        /// <summary>
        /// Handles the Click event of the payBillToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void payBillToolStripMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Without the Pay permission a warning is shown and UserAuth asks for an authorizing
            // user. A null result cancels; any other result lets settlement continue.
            bool permit = BaseService.CheckPermission(EnumPermission.Pay);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.Pay) == null)
                {
                    return;
                }
            }

            // The settlement reads amounts and IDs from this deep copy, while later checks of
            // tobeclearedflag, and the Name and UnionTableID written to the log, read the live
            // CurrentTable.
            tableInfo tableInfo = CurrentTable.DeepClone();
            if (TableCheck() < 0) { return; }

            if (TableService.isFreeTable(tableInfo))
            {
                Tips = Constants.FreeTableWarning;
                return;
            }

            // A table whose to-be-cleared flag is 1 returns without any tip.
            if (CurrentTable.tobeclearedflag == 1)
            {
                return;
            }
            else
            {
                // A zero or negative amount means there is nothing to settle, so the tip is shown
                // instead of opening payment.
                if (tableInfo.Amt <= 0)
                {
                    Tips = Constants.TableSettleWarning;
                    return;
                }

                // Only tables with UnionTableID above zero are settled here; any other table gets
                // the not-a-union-table tip in the else branch.
                if (tableInfo.UnionTableID > 0)
                {
                    LogTextHelper.NotesToFile("PayBillToolStripMenuItem 台號:" + CurrentTable.Name + ",UnionTableID=" + CurrentTable.UnionTableID.ToString() + "");
                    GlobalData.main.tableInfo = tableInfo.DeepClone();
                    int unionID = tableInfo.UnionTableID;
                    GlobalData.serveid = TableService.FoundServeId(tableInfo.SaleID, tableInfo.BillNo);
                    List<saleDetailInfo> allDetail = TableService.GetUnionDetailInfo(unionID);
                    // With no detail rows for the union, nothing is loaded and no payment dialog
                    // opens; only IsCBtableInfocoll runs.
                    if (allDetail.Count > 0)
                    {
                        // calcServiceAmt is turned off while the detail rows of every table in the
                        // union are added, and turned back on after the loop; the union's service
                        // charge is then added once from the table data below.
                        GlobalData.main.calcServiceAmt = false;
                        foreach (var item in allDetail)
                        {
                            var billItem = new billItemInfo(item);

                            // SuitGroupID 0 marks a plain item; a non-zero value routes the row
                            // through AddSuitBillItem instead.
                            if (billItem.SuitGroupID == 0)
                            {
                                GlobalData.main.AddBillItems(billItem);
                            }
                            else
                            {
                                GlobalData.main.AddSuitBillItem(billItem);
                            }
                        }

                        GlobalData.main.calcServiceAmt = true;
                        GlobalData.main.SaleMaster.TableID = tableInfo.ID;
                        GlobalData.main.SaleMaster.TableNo = tableInfo.Code;
                        GlobalData.main.SaleMaster.PersonNum = tableInfo.ActPerson;
                        GlobalData.main.SaleMaster.serveid = tableInfo.serveid;
                        // Cleared first so a list left from an earlier sale is not kept when this
                        // union yields no table numbers.
                        GlobalData.main.SaleMaster.UnionTableNoList = "";
                        string unionList = "";
                        decimal salesvcamt = 0;
                        // Each master record adds its TableNo to a comma list. When its table is
                        // found in AllTableList, it also adds that table's SaleServiceAmt.
                        // Example: masters for tables A1 and A2 with 10 and 5 give the list
                        // "A1,A2" and salesvcamt 15.
                        var allamaster = TableService.GetMasterInfoByUnionTable(unionID);
                        foreach (var curmaster in allamaster)
                        {
                            unionList += curmaster.TableNo + ",";
                            //获取桌台加成服务费
                            var curtable = AllTableList.FirstOrDefault(p => p.ID == curmaster.TableID.Value);
                            if (curtable != null)
                            {
                                salesvcamt += curtable.SaleServiceAmt;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(unionList))
                        {
                            GlobalData.main.SaleMaster.UnionTableNoList = unionList.TrimEnd(',');
                        }
                        // A non-zero surcharge is added to RRAmt, stored as ServiceAmt and copied
                        // to TotalAmount before Payment is created. For example, RRAmt 200 with 15
                        // becomes 215.
                        if (salesvcamt != 0)
                        {
                            GlobalData.main.SaleMaster.RRAmt += salesvcamt;
                            GlobalData.main.SaleMaster.ServiceAmt = salesvcamt;
                            GlobalData.main.TotalAmount = GlobalData.main.SaleMaster.RRAmt.Value;
                        }
                        GlobalData.payment = new Payment();

                        // Stays true while the modal payment dialog is open and is reset after it
                        // in both outcomes.
                        BaseService.IsPayFormOpen = true;

                        // On confirmed payment, TableToBeCleared "1" marks the whole union as to
                        // be cleared. Otherwise the union's sale data and each member table's
                        // DaTai records are deleted through both TableService and DbService.
                        // FinishedPayment then runs, and the change and received boxes bind to the
                        // payment object.
                        if (GlobalData.payment.ShowDialog() == true)
                        {
                            CBtableInfo.Visibility = Visibility.Collapsed;
                            if (GlobalData.SysParainfo.TableToBeCleared == "1")
                            {
                                TableService.UpdateUnionToBeCleared(unionID);
                            }
                            else
                            {
                                TableService.DeleteUnionSaleInfo(unionID);
                                foreach (var curmaster in allamaster)
                                {
                                    TableService.DeleteDaTaiTableInfo(curmaster.TableID.Value);
                                    DbService.DeleteDaTaiTableInfo(curmaster.TableID.Value);
                                }
                            }
                            GlobalData.main.FinishedPayment();
                            txtchange.DataContext = GlobalData.payment;
                            txtreceived.DataContext = GlobalData.payment;
                            isshowchange = Visibility.Visible;
                        }
                        else
                        {
                            // A cancelled payment dialog calls TableCancel on the main screen.
                            GlobalData.main.TableCancel();
                        }
                        BaseService.IsPayFormOpen = false;
                        // The table fields filled before the dialog are reset whether or not
                        // payment went through, and the table link on the main screen is dropped.
                        GlobalData.main.SaleMaster.TableID = 0;
                        GlobalData.main.SaleMaster.TableNo = "";
                        GlobalData.main.SaleMaster.PersonNum = 0;
                        GlobalData.main.SaleMaster.serveid = 0;
                        GlobalData.main.tableInfo = null;
                    }
                    IsCBtableInfocoll();
                }
                else
                {
                    Tips = "台號:" + CurrentTable.Name + "不是合桌！";
                }
            }
        }
        #endregion

        #region printPaymentListMenuItem_Click

        /// <summary>
        /// Handles the Click event of the printPaymentListMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void printPaymentListMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Prints the union's pre-bill; free and empty tables are refused with tips before any
            // printing.
            if (TableCheck() < 0) { return; }
            if (TableService.isFreeTable(CurrentTable))
            {
                Tips = Constants.TablePrePrintWarning;
                return;
            }

            LogTextHelper.NotesToFile("Figure 3-8-1 in the doc-2. ");
            if (TableService.isEmptyTable(CurrentTable))
            {
                LogTextHelper.NotesToFile("Figure 3-8-2 in the doc-2. ");
                Tips = Constants.EmptyTableWarning;
                return;
            }
            else
            {
                //获取并打印合台单
                if (CurrentTable.UnionTableID > 0)
                {
                    LogTextHelper.NotesToFile("checkBillMenuItem 台號:" + CurrentTable.Name + ",UnionTableID=" + CurrentTable.UnionTableID.ToString() + "");
                    int unionID = CurrentTable.UnionTableID;
                    var allamaster = TableService.GetMasterInfoByUnionTable(unionID);
                    // The bill is based on the master record of the selected table, or on the
                    // first master when none matches. Its totals are then overwritten with sums
                    // across the union.
                    if (allamaster.Count > 0)
                    {
                        var mastertable = allamaster.FirstOrDefault(p => p.TableID == CurrentTable.ID);
                        if (mastertable == null)
                        {
                            mastertable = allamaster[0];
                        }
                        // Each amount is summed over all masters of the union; two tables with Amt
                        // 120 and 80 print Amt 200, and UnionTableNoList lists both table numbers.
                        decimal add = 0, rr = 0, amt = 0, present = 0, dec = 0, other = 0, dsc = 0;
                        string unionList = "";
                        foreach (var item in allamaster)
                        {
                            add += item.AddAmt;
                            rr += item.RRAmt.Value;
                            amt += item.Amt.Value;
                            present += item.PresentAmt.Value;
                            dec += item.DecAmt.Value;
                            other += item.OtherAmt.Value;
                            dsc += item.DscAmt.Value;
                            unionList += item.TableNo + ",";
                        }
                        mastertable.AddAmt = add;
                        mastertable.RRAmt = rr;
                        mastertable.Amt = amt;
                        mastertable.PresentAmt = present;
                        mastertable.DecAmt = dec;
                        mastertable.OtherAmt = other;
                        mastertable.DscAmt = dsc;
                        // Only this copy used for printing gets the current time; nothing here
                        // writes the master back.
                        mastertable.PayTime = DateTime.Now;
                        if (!string.IsNullOrWhiteSpace(unionList))
                        {
                            mastertable.UnionTableNoList = unionList.TrimEnd(',');
                        }
                        List<saleDetailInfo> queryDetail = TableService.GetUnionDetailInfo(unionID);
                        // No pay-way rows are passed, so the bill prints with an empty payment
                        // list.
                        List<salePayWayInfo> listSalePayWay = new List<salePayWayInfo>();
                        // A JZDUserRepName of "1" or blank selects PrintPaymentInfoHandle; any
                        // other value selects PrintUserJZDHandle. Both receive the same arguments.
                        if (GlobalData.SysParainfo.JZDUserRepName == "1" || string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
                        {
                            LptControl.PrintPaymentInfoHandle(mastertable, queryDetail, listSalePayWay, false, false, true);
                        }
                        else
                        {
                            LptControl.PrintUserJZDHandle(mastertable, queryDetail, listSalePayWay, false, false, true);
                        }
                        // Runs after either print call, so every pre-bill printed for the union is
                        // counted.
                        TableService.UpdateUnionPrintCount(unionID);
                    }
                    IsCBtableInfocoll();
                }
                else
                {
                    Tips = "台號:" + CurrentTable.Name + "不是合桌！";
                }
            }
        }
        #endregion
        #region fixedTableMenuItem_Click

        /// <summary>
        /// Handles the Click event of the fixedTableMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void fixedTableMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (TableCheck() < 0) { return; }
            if (TableService.isFreeTable(CurrentTable))
            {
                Tips = Constants.FreeTableWarning;
                return;
            }

            if (CurrentTable.UnionTableID <= 0)
            {
                Tips = "台號:" + CurrentTable.Name + "已经正在合桌！";
                return;
            }
            else
            {
                // A table flagged as to be cleared returns without a tip.
                if (CurrentTable.tobeclearedflag == 1)
                {
                    return;
                }

                LogTextHelper.NotesToFile("fixedTableMenuItem_Click 台號:" + CurrentTable.Name + "");

                // The main order screen is put into union-table mode before items are added. The
                // unit-type box is hidden, UnionTableOperFlag is set to 1, the live CurrentTable
                // is attached (not a copy) and SetTableMode runs.
                GlobalData.tbUnitType.Visibility = Visibility.Hidden;
                GlobalData.main.UnionTableOperFlag = 1;
                GlobalData.main.tableInfo = CurrentTable;
                GlobalData.main.SetTableMode();

                // Existing items are loaded only when the table already has a sale; set-meal rows
                // again go through AddSuitBillItem.
                if (CurrentTable.SaleID > 0)
                {
                    var allsaledetail = TableService.GetDetailInfo(CurrentTable.SaleID);
                    foreach (var item in allsaledetail)
                    {
                        var billItem = new billItemInfo(item);

                        if (billItem.SuitGroupID == 0)
                        {
                            GlobalData.main.AddBillItems(billItem);
                        }
                        else
                        {
                            GlobalData.main.AddSuitBillItem(billItem);
                        }
                    }
                }

                // Show is non-modal, so IsCBtableInfocoll runs at once rather than after the order
                // screen closes.
                GlobalData.main.Show();
                IsCBtableInfocoll();
            }
        }
        #endregion
        #region changeProductMenuItem_Click

        /// <summary>
        /// Handles the Click event of the changeProductMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void changeProductMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Uses the ChangeTable permission, with the same fallback authorization as payment.
            bool permit = BaseService.CheckPermission(EnumPermission.ChangeTable);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ChangeTable) == null)
                {
                    return;
                }
            }

            if (TableCheck() < 0) { return; }
            if (TableService.isFreeTable(CurrentTable))
            {
                Tips = Constants.FreeTableWarning;
                return;
            }

            LogTextHelper.NotesToFile(string.Format("ChangeProductMenuItem_Click: {0}", CurrentTable.Name));
            if (TableService.isEmptyTable(CurrentTable))
            {
                LogTextHelper.NotesToFile("ChangeEmptyTableWarning");
                Tips = Constants.EmptyTableWarning;
                return;
            }

            // The modal change dialog works on the live CurrentTable; afterwards
            // NoSelectCurrentTable hides the info panel.
            GlobalData.tableProductChange = new TableProductChange(CurrentTable);
            GlobalData.tableProductChange.ShowDialog();

            NoSelectCurrentTable();
        }
        #endregion
        #region copyProductMenuItem_Click

        /// <summary>
        /// Handles the Click event of the copyProductMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void copyProductMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (TableCheck() < 0) { return; }
            if (TableService.isFreeTable(CurrentTable))
            {
                Tips = Constants.FreeTableWarning;
                return;
            }

            LogTextHelper.NotesToFile("CopyProductMenuItem_Click: " + CurrentTable.Name + "");
            if (TableService.isEmptyTable(CurrentTable))
            {
                LogTextHelper.NotesToFile("CopyEmptyTableWarning");
                Tips = Constants.EmptyTableWarning;
                return;
            }

            // Same flow as changing products, but opens the copy dialog and calls
            // IsCBtableInfocoll a second time after NoSelectCurrentTable. The first call re-arms
            // tableInfoCollapse, so the second one always hides the panel.
            GlobalData.tableProductCopy = new TableProductCopy(CurrentTable);
            GlobalData.tableProductCopy.ShowDialog();

            NoSelectCurrentTable();

            IsCBtableInfocoll();
        }
        #endregion
        #region AddUserMenuItem_Click
        /// <summary>
        /// Handles the Click event of the AddUserMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void AddUserMenuItem_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (TableCheck() < 0) { return; }

            // Unlike the other handlers, a free table returns here without setting a tip.
            if (CurrentTable.TableStatus == (int)EnumTableStatus.Free)
            {
                return;
            }
            else
            {
                LogTextHelper.NotesToFile("AddUserMenuItem_Click 台號:" + CurrentTable.Name + "");

                // Reuses the table-opening dialog in UpdatePerson mode on the selected table,
                // shown modally.
                GlobalData.tableFounding = new TableFounding(CurrentTable, EnumTableFoundingType.UpdatePerson);
                GlobalData.tableFounding.ShowDialog();
            }
        }
        #endregion
        #region 取消操作的台号

        /// <summary>
        /// Only hides the info panel through IsCBtableInfocoll; the selection itself is not changed
        /// here.
        /// </summary>
        public void NoSelectCurrentTable()
        {
            IsCBtableInfocoll();
        }
        #endregion
        #region 外卖快捷键
        public void ShortCutTakeOut()
        {
            // Checks the online state of GlobalData.main, not this window's IsOnLine.
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            GlobalData.takeOut = new TakeOut();
            GlobalData.takeOut.ShowDialog();
        }
        #endregion

        private void PosSSOBtn_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                return;
            }
            // When SSOURI is set, the text before its first "/" is kept and "/MainPos.aspx" is
            // appended, overwriting Constants.PosSSOURI. For example, "host:8080/a/b" becomes
            // "host:8080/MainPos.aspx".
            string ssoConfig = System.Configuration.ConfigurationManager.AppSettings["SSOURI"];
            if (!string.IsNullOrWhiteSpace(ssoConfig))
            {
                int curinx = ssoConfig.IndexOf("/");
                Constants.PosSSOURI = ssoConfig.Substring(0, curinx) + "/MainPos.aspx";
            }
            var curssoUri = "";
            // OEMID 0 uses PosSSOURI. Other OEM IDs use a path built from the OEM prefix, or
            // PosSSOURI_ZX when there is no model or the prefix is blank.
            if (OEMService.OEMID == 0)
            {
                curssoUri = Constants.PosSSOURI;
            }
            else
            {
                if (OEMService.OemModel != null && !string.IsNullOrWhiteSpace(OEMService.OemModel.prefix))
                {
                    curssoUri = "/cy2015POS/" + OEMService.OemModel.prefix + "/MainPos.aspx";
                }
                else
                {
                    curssoUri = Constants.PosSSOURI_ZX;
                }
            }
            // Account, user code and password are each escaped with Uri.EscapeDataString, and a
            // null value becomes an empty string.
            curssoUri += "?account=" + Uri.EscapeDataString(BaseService.GetLoginAccount() ?? "") + "&userno=" + Uri.EscapeDataString(BaseService.GetLoginUserCode() ?? "") + "&pwd=" + Uri.EscapeDataString(BaseService.GetLoginPW() ?? "");
            try
            {
                // Process.Start hands the URL to the shell; any exception it throws is caught and
                // ignored.
                System.Diagnostics.Process.Start(curssoUri);
            }
            catch
            {

            }
        }

        private void DataGridPrinter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, such as after the list is cleared, opens nothing; otherwise the
            // chosen printer's log dialog opens modally.
            var curp = DataGridPrinter.SelectedItem as printInfo;
            if (curp == null)
            {
                return;
            }
            GlobalData.printLogQuery = new PrintLogQuery(curp);
            GlobalData.printLogQuery.ShowDialog();
        }
        #region fittingMenuItem_Clcik
        /// <summary>
        /// Handles the Click event of the fittingMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void fittingMenuItem_Clcik(object sender, RoutedEventArgs e)
        {
            bool permit;

            // Uses the foodGQ permission with the same warning and fallback authorization before
            // the GuQing dialog opens.
            permit = BaseService.CheckPermission(EnumPermission.foodGQ);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);

                if (BaseService.UserAuth(EnumPermission.foodGQ) == null)
                {
                    return;
                }
            }

            GlobalData.guQing = new GuQing();
            GlobalData.guQing.ShowDialog();
        }
        #endregion
        private void IsOnLineMouseDown(object sender, RoutedEventArgs e)
        {
            // Checks this window's own IsOnLine and only shows a message; the event is not marked
            // handled.
            if (!IsOnLine)
            {
                CMessageBox.Show("离线模式不支持该功能");
            }
        }
        private void NewWindow_Closed(object sender, EventArgs e)
        {
            // Closing this window ends the application through GlobalData.Exit.
            GlobalData.Exit();
        }
        /// <summary>
        /// 台位图隐藏
        /// </summary>
        public void IsCBtableInfocoll()
        {
            // tableInfoCollapse works as a one-shot skip. When it is false, this call leaves
            // CBtableInfo visible once; either way it is true afterwards, so the next call hides
            // the panel.
            if (tableInfoCollapse)
            {
                CBtableInfo.Visibility = Visibility.Collapsed;
            }
            tableInfoCollapse = true;

        }

        private void btnShortCut_Click(object sender, RoutedEventArgs e)
        {
            GlobalData.userFuncDef = new UserFuncDef();
            GlobalData.userFuncDef.ShowDialog();
        }


        private void up_Click(object sender, RoutedEventArgs e)
        {
            // currentPage and totalPage are strings parsed on each click. On page 3 of 5, up loads
            // page 2 with the same dishRowsPerPage; on page 1 nothing happens.
            int cur = int.Parse(currentPage);
            if (cur > 1)
            {
                RefreshItemInfo(dishRowsPerPage, cur - 1);
            }
        }

        private void down_Click(object sender, RoutedEventArgs e)
        {
            int cur = int.Parse(currentPage);
            // Down stops at the last page; on page 5 of 5, nothing is refreshed.
            if (cur < int.Parse(totalPage))
            {
                RefreshItemInfo(dishRowsPerPage, cur + 1);
            }
        }
        private void btnPrinter_Click(object sender, RoutedEventArgs e)
        {
            // Each click toggles the popup, and the printer list is rebuilt only when it opens, so
            // it reflects the current MainPrintService.PrinterList.
            pop_Printer.IsOpen = !pop_Printer.IsOpen;
            if (pop_Printer.IsOpen)
            {
                // The collection is created once, then cleared and refilled in place so bound
                // views keep the same instance.
                if (CheckPrinterList == null)
                {
                    CheckPrinterList = new ObservableCollection<printInfo>();
                }
                this.CheckPrinterList.Clear();
                foreach (var item in GlobalData.main.MainPrintService.PrinterList)
                {
                    // Printers whose PrintType is 4 are left out of the popup list.
                    if (item.PrintType != 4)
                    {
                        this.CheckPrinterList.Add(item);
                    }
                }
            }
        }
    }
}
