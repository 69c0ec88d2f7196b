/*
 * Button and filter handlers for the table overview window. They settle a table through the
 * Payment dialog, open query, member and to-go windows, switch the main window into fast-food or
 * to-go mode, cancel, add or merge tables, and filter the table grid by status or type. All of
 * them work on shared state: CurrentTable, AllTableList, the filtered tableList and the global
 * main window's SaleMaster. Several handlers share one permission pattern: when CheckPermission
 * fails, a warning is shown and UserAuth is asked for a grant, and a null grant ends the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using ZalroDex.Service;
using ZalroDex.Entity;
using System.Collections.Concurrent;
using ZalroDex.Controls;
using Application = System.Windows.Application;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;

namespace ZalroDex.Ui.Main
{
    public partial class TableMain : NewWindow
    {

        #region  方法实现
        //快速取消桌台
        private void btn_fastcanceltable_Click(object sender, RoutedEventArgs e)
        {
            // The payment popup is closed before any check, so it stays closed even when the
            // handler returns early.
            pop_payment.IsOpen = false;
            // Without the Pay right, the operator sees the warning and UserAuth is called. A null
            // result ends the handler; any other result lets settlement continue.
            if (!BaseService.CheckPermission(EnumPermission.Pay))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
                if (BaseService.UserAuth(EnumPermission.Pay) == null)
                {
                    return; //没有授权退出操作 

                }  //否则，组织员已授权,继续后续动作
            }

            // A negative TableCheck result stops the handler. The same gate comes first in every
            // table action in this file.
            if (TableCheck() < 0)
            { return; }

            // The later checks and the SaleMaster fields read from this deep clone, so they use
            // one snapshot of the table. The lock and tobeclearedflag checks still read
            // CurrentTable.
            tableInfo tableCopy = CurrentTable.DeepClone();

            if (TableService.isFreeTable(tableCopy)) { Tips = Constants.TableSettleWarning; return; };

            // A locked table is only logged and then skipped, with no message to the operator.
            if (TableService.isLockTable(CurrentTable))
            {
                Notes notes = new Notes();
                LogHelper.NotesToFile("自动结账失败,临时处理,桌:" + CurrentTable.Name + ",被锁定");
                return;
            }

            // A tobeclearedflag of 1 ends the handler silently.
            if (CurrentTable.tobeclearedflag == 1)
            { return; };

            var unionID = tableCopy.UnionTableID;
            var lockTableList = AllTableList.FindAll(p => p.UnionTableID == unionID);

            // Any dish row with SqlFlag 0 blocks settlement. The rows are copied with ToList
            // before they are filtered.
            if (MDishItemsList.ToList().FindAll(p => p.SqlFlag == 0).Count > 0)
            {
                CMessageBox.Show("桌台存在未确认菜品！");
                return;
            }

            long saleID = tableCopy.SaleID;
            // Both ID checks set Tips and return before the sale is locked. A saleID of 0 or below
            // means the table was never opened.
            if (saleID <= 0) { Tips = "桌台未开台，请换台"; return; };
            if (tableCopy.ID <= 0) { Tips = "未启用桌台，请换台"; return; };

            // Because of the return above, saleID is always positive here, so the lock is always
            // taken. The matching unLockTable runs at the end of the method.
            if(saleID>0)
            {
                TableService.lockTable(saleID);
            }
            Notes notes1 = new Notes();
            LogHelper.NotesToFile("自动结账,临时处理,桌：" + tableCopy.Name);
            // The main window gets its own clone, separate from tableCopy.
            GlobalData.main.tableInfo = tableCopy.DeepClone(); //设置桌号值
            List<saleDetailInfo> details = TableService.GetDetailInfo(saleID); //计算该桌所有菜品的原价、促销、折扣、服务费
            // With no detail rows, the dialog and reset block are skipped and flow goes straight
            // to IsCBtableInfocoll and the unlock.
            if (details.Count > 0)
            {
                //给UI设置相应的值
                try
                {
                    foreach (var detail in details)
                    {
                        var billItem = new billItemInfo(detail);

                        //如果detail已经为临时结账模式，则不加载
                        if (!string.IsNullOrWhiteSpace(detail.temppaymentid)) { continue; }

                        // A SuitGroupID of 0 marks a plain item. Any other value is routed through
                        // AddSuitBillItem.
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
                catch (Exception ex)
                {
                    // On an exception, the full exception is logged, DiscardLoadedBill gets the
                    // sale ID and message, and the method returns before the reset and unlock
                    // steps at its end.
                    Notes notes2 = new Notes();
                    LogHelper.NotesToFile("自动结账加载菜品报错,临时处理" + ex.ToString());
                    DiscardLoadedBill(saleID, "自动结账加载菜品报错 " + ex.Message);
                    return;
                }
                

                // SaleMaster is filled from the snapshot before the Payment dialog opens. The same
                // fields are reset after the dialog closes, whatever its result.
                GlobalData.main.SaleMaster.TableID = tableCopy.ID;
                GlobalData.main.SaleMaster.TableNo = tableCopy.Code;
                GlobalData.main.SaleMaster.PersonNum = tableCopy.ActPerson;
                GlobalData.main.SaleMaster.BillType = tableCopy.BillType;
                GlobalData.main.SaleMaster.serveid = tableCopy.serveid;//2018-10-19 modify增加同桌多开支付时识桌功能,服务员支付后丢失了serveid，导致多次支付时丢失桌身份

                //获取以前折扣单填写内容

                var masters = TableService.GetMasterInfoByTable(tableCopy.ID);
                // Only the first returned master row is used. With none, these SaleMaster fields
                // keep their current values.
                if (masters.Count>0)
                {
                    GlobalData.main.SaleMaster.RefundBillNo = masters[0].RefundBillNo;
                    GlobalData.main.SaleMaster.ordernumber = masters[0].ordernumber;
                    GlobalData.main.SaleMaster.Remark = masters[0].Remark;

                    // That row's BillNo becomes localbillno, which is cleared again after payment.
                    GlobalData.main.SaleMaster.localbillno = masters[0].BillNo;
                    // A MemberID of 0 means no member was saved. Otherwise a memberInfo carrying
                    // only that ID is set.
                    if (masters[0].MemberID != 0)
                    {
                        //如果以前保存了会员信息则加载
                        GlobalData.main.memberInfo = new memberInfo() { ID = masters[0].MemberID };

                    }
                }


                // The same Payment instance is stored in both GlobalData.payment and
                // tempPaymentWindow.
                GlobalData.payment = GlobalData.tempPaymentWindow = new Payment();
                // IsPayFormOpen is true only while the modal Payment dialog is showing.
                BaseService.IsPayFormOpen = true;
                // A true result clears the selection and refreshes the dish list. A false or null
                // result calls TableCancel on the main window.
                if (GlobalData.tempPaymentWindow.ShowDialog() == true)
                {
                    NoSelectCurrentTable();
                    RefreshDishList();
                }
                else
                {
                    GlobalData.main.TableCancel();
                }
                BaseService.IsPayFormOpen = false;

                // The reset runs after both outcomes, so the next settlement starts from empty
                // table, member and bill fields.
                GlobalData.main.SaleMaster.TableID = 0;
                GlobalData.main.SaleMaster.TableNo = "";
                GlobalData.main.SaleMaster.PersonNum = 0;
                GlobalData.main.SaleMaster.serveid = 0;

                GlobalData.main.SaleMaster.RefundBillNo = "";
                GlobalData.main.SaleMaster.ordernumber = "";
                GlobalData.main.SaleMaster.Remark = "";
                GlobalData.main.tableInfo = null;
                GlobalData.main.memberInfo = null;

                GlobalData.main.SaleMaster.localbillno = "";
                // InitialPanel runs only after the shared fields are cleared.
                GlobalData.main.InitialPanel();
            }

            IsCBtableInfocoll();
            if (saleID > 0)
            {
                // The lock is released with the same saleID it was taken with.
                TableService.unLockTable(saleID);
            }
        }

        /// 显示其他功能面板
        /// <summary>
        private void btn_other_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.OtherFunc))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
                if (BaseService.UserAuth(EnumPermission.OtherFunc) == null)
                {
                    return; //没有授权退出操作 
                }  //否则，组织员已授权,继续后续动作
            }
            // Each click toggles the other-functions popup, opening it if closed and closing it if
            // open.
            pop_other.IsOpen = !pop_other.IsOpen;
            IsCBtableInfocoll();
        }

        /// 账单查询
        /// <summary>
        private void btn_allsale_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.BillQuery))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
                if (BaseService.UserAuth(EnumPermission.BillQuery) == null)
                {
                    return; //没有授权退出操作 
                }  //否则，组织员已授权,继续后续动作
            }

            Notes notes = new Notes();
            LogHelper.NotesToFile("账单查询");
            GlobalData.saleQueryWindow = new SaleQuery();
            // After the modal query window closes, the full table list for GlobalData.SID is
            // reloaded and redrawn.
            GlobalData.saleQueryWindow.ShowDialog(); //服务员结账查询
            AllTableList = DbService.QueryTableInfo(GlobalData.SID);
            ShowAllTable();
        }

        /// 会员查询
        /// <summary>
        private void btn_member_Click(object sender, RoutedEventArgs e)
        {
            // Member functions need the main window to be online. When offline, a warning is shown
            // and nothing opens.
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            Notes notes = new Notes();
            LogHelper.NotesToFile("会员查询");
            GlobalData.memberWindow = new Member(EnumMemberOperType.Search); //非服务员操作会员管理
            GlobalData.memberWindow.ShowDialog();
        }
        /// 会员发卡
        /// <summary>
        private void btn_issue_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Unlike the handlers with a UserAuth fallback, a missing MemberIssue right only shows
            // the warning.
            bool hasPermission = BaseService.CheckPermission(EnumPermission.MemberIssue);
            if (hasPermission == false)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
            }
            else
            {
                Notes notes = new Notes();
                LogHelper.NotesToFile("会员发卡");
                GlobalData.memberWindow = new Member(null, 1);
                GlobalData.memberWindow.ShowDialog();
            }
        }
        /// 会员充值
        /// <summary>
        private void btn_recharge_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // A recharge flag of "0" for this SID blocks the window before the permission check
            // runs.
            if (BaseService.GetRechargeFlag(GlobalData.SID) == "0")
            {
                CMessageBox.Show(Constants.OpenRechargeFlagWarning);
                return;
            }
            bool hasPermission = BaseService.CheckPermission(EnumPermission.MemberRecharge);
            if (hasPermission == false)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
            }
            else
            {
                Notes notes = new Notes();
                LogHelper.NotesToFile("会员充值");
                GlobalData.memberReChargeWindow = new MemberReCharge();
                GlobalData.memberReChargeWindow.ShowDialog(); //会员充值界面
            }
        }

        /// 快餐模式
        /// <summary>
        private void btn_fastfood_Click(object sender, RoutedEventArgs e)
        {
            Notes notes = new Notes();
            LogHelper.NotesToFile("快餐");
            pop_other.IsOpen = false;
            // ListenTableNo is set only in fast-food mode. This window is hidden rather than
            // closed, so it can be shown again later.
            GlobalData.main.ListenTableNo = true;
            this.Visibility = System.Windows.Visibility.Hidden;
            GlobalData.main.SetTableFastFoodMode();
            GlobalData.main.Show();
        }
        /// 外带模式
        /// <summary>
        private void btn_takeaway_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.ToGoOper))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
                if (BaseService.UserAuth(EnumPermission.ToGoOper) == null)
                {
                    return; //没有授权退出操作 
                }  //否则，组织员已授权,继续后续动作
            }

            Notes notes = new Notes();
            LogHelper.NotesToFile("外带开台");
            pop_other.IsOpen = false;
            this.Visibility = System.Windows.Visibility.Hidden;
            // The to-go path hides this window the same way, but leaves ListenTableNo unchanged.
            GlobalData.main.SetTableToGoMode();
            GlobalData.main.Show();
        }
        /// 外带管理
        /// <summary>
        private void btn_toGoMgmt_Click(object sender, RoutedEventArgs e)
        {
            Notes notes = new Notes();
            LogHelper.NotesToFile("外带管理");
            GlobalData.toGoMgmtWindow = new ToGoMgmt();
            GlobalData.toGoMgmtWindow.ShowDialog();
            // IsCBtableInfocoll runs after the modal to-go window closes.
            IsCBtableInfocoll();
        }

 
        /// 撤台
        /// <summary>
        private void btn_tableCancel_Click(object sender, RoutedEventArgs e)
        {
            if (TableCheck() < 0) { return; }
            // A free table cannot be cancelled.
            if (CurrentTable.TableStatus == (int)EnumTableStatus.Free)
            {
                Tips = Constants.FreeTableWarning; return;
            }

            int unionID = CurrentTable.UnionTableID;
            var lockTableList = AllTableList.FindAll(p => p.UnionTableID == unionID);

            // An empty table is cancelled directly after confirmation. Any other table goes
            // through the TableChange dialog.
            if (TableService.isEmptyTable(CurrentTable))
            {
                Notes notes10 = new Notes();
                LogHelper.NotesToFile("没有客人桌台撤台，桌：" + CurrentTable.Name);
                string warningMsg = Constants.CancelTableComfirmation + "[" + CurrentTable.Name + "]吗?";
                //订桌留位'桌'没有客人了，是否撤销该桌预约
                CMessageBoxResult result = CMessageBox.Show(warningMsg, "提示", CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
        

                    // The lock is checked only after the operator confirms. A locked table is
                    // logged and skipped.
                    if (TableService.isLockTable(CurrentTable))
                    {
                        Notes notes1 = new Notes();
                        LogHelper.NotesToFile("取消桌台失败,桌:" + CurrentTable.Name + ",被锁定");
                        return;
                    }
                    if (CurrentTable.TableDepositAmount > 0)
                    {
                        // A positive deposit needs a second confirmation. The format "0.##" drops
                        // trailing zeros, so 50.50 shows as 50.5.
                        var boxResult = CMessageBox.Show("桌台存在押金" + CurrentTable.TableDepositAmount.ToString("0.##") + "\n确实要取消预定吗?", "提示", CMessageBoxButton.YesNO);
                        if (boxResult != CMessageBoxResult.Yes) return;
                    }

                    // The deposit is returned first. Then the sale and the table's local and
                    // service records are deleted, and the tables are reloaded.
                    DepositService.ReturnBySettle(CurrentTable.SaleID); //退押金兼容离线模式
                    TableService.DeleteSaleInfo(CurrentTable.SaleID);
                    DbService.DeleteDaTaiTableInfo(CurrentTable.ID);
                    TableService.DeleteDaTaiTableInfo(CurrentTable.ID);
                    AllTableList = DbService.QueryTableInfo(GlobalData.SID); //重新加载桌台，会获取预订桌
                    
                    ShowAllTable();//显示桌台信息
                    Tips = CurrentTable.Name + "该桌台清台成功";
                    Notes notes2 = new Notes();
                    LogHelper.NotesToFile(Tips);

                    // lockTableList was captured before the deletes. TableROM runs only when
                    // exactly one table shares the UnionTableID, since the count must be at most
                    // one and above zero.
                    if (lockTableList.Count() <= 1)
                    {
                        if (lockTableList.Count() > 0)
                        {
                            TableService.TableROM(lockTableList.First().ID);//兼容离线UI恢复
                        }
                    }

                    Task.Factory.StartNew(() =>{
                    });

                }
            }
            else//并台撤台
            {
                // This path needs the ChangeTable right, with the same UserAuth fallback used
                // elsewhere.
                bool hasPermission = BaseService.CheckPermission(EnumPermission.ChangeTable);
                if (hasPermission == false)
                {
                    CMessageBox.Show(Constants.ModulePermitWarning);//操作员没有该功能操作权限
                    if (BaseService.UserAuth(EnumPermission.ChangeTable) == null) { return; } //没有授权退出操作 
                        //否则，组织员已授权,继续后续动作
                }
                Notes notes10 = new Notes();
                LogHelper.NotesToFile("没有撤桌台，桌：" + CurrentTable.Name);
                // The ID is read before the dialog opens and is used for the deletes below.
                int tableID = CurrentTable.ID;
                GlobalData.tableChangeWindow = new TableChange(CurrentTable);
                GlobalData.tableChangeWindow.ShowDialog(); //换桌界面

                // Only a true dialog result deletes the table record, and a locked table still
                // stops it.
                if (GlobalData.tableChangeWindow.DialogResult == true)
                {
                    if (TableService.isLockTable(CurrentTable))
                    {
                        Notes notes1 = new Notes();
                        LogHelper.NotesToFile("取消桌台失败,桌:" + CurrentTable.Name + ",被锁定");
                        return;
                    }

                    Notes notes11 = new Notes();
                    LogHelper.NotesToFile("桌台撤台成功，桌：" + CurrentTable.Name);
                    DbService.DeleteDaTaiTableInfo(tableID);
                    TableService.DeleteDaTaiTableInfo(tableID);
                    AllTableList = DbService.QueryTableInfo(GlobalData.SID); //重新加载桌台信息
                    ShowAllTable();
                }

            }

            // The selection is cleared on every path that reaches here. The early returns above
            // skip this step.
            NoSelectCurrentTable();
        }

        /// 加台
        /// <summary>
        private void btn_tableAdd_Click(object sender, RoutedEventArgs e)
        {
            if (TableCheck() < 0) { return; }

            // Adding checks TableStatus for Free. The merge handler below uses isFreeTable
            // instead.
            if (CurrentTable.TableStatus == (int)EnumTableStatus.Free)
            {
                Tips = "桌台[" + CurrentTable.Name + "]未开台"; return;
            }
            Notes notes10 = new Notes();
            LogHelper.NotesToFile("请求加台，桌：" + CurrentTable.Name);
            GlobalData.tableUnionWindow = new TableUnion(EnumTalbeUnionType.Add, CurrentTable);
            GlobalData.tableUnionWindow.ShowDialog();
            NoSelectCurrentTable();
        }

        /// 并台
        /// <summary>
        private void btn_tableUnion_Click(object sender, RoutedEventArgs e)
        {
            if (TableCheck() < 0) { return; }

            if (TableService.isFreeTable(CurrentTable))
            {
                Tips = Constants.FreeTableWarning; return;
            }
            Notes notes10 = new Notes();
            LogHelper.NotesToFile("请求并台，桌：" + CurrentTable.Name);
            GlobalData.tableUnionWindow = new TableUnion(EnumTalbeUnionType.Union, CurrentTable);
            GlobalData.tableUnionWindow.ShowDialog();
            NoSelectCurrentTable();
        }
        #endregion

        //一级筛选事件响应函数
        private void M1GradeData(EnumTableStatus status)
        {
            // A null currentTableType or one with ID 0 means no table type is chosen, so only the status
            // filter applies.
            if (currentTableType == null || currentTableType.ID == 0)
            {
                // With no type chosen, the only filter is status. Otherwise the table must also
                // match the chosen type ID.
                tableList = AllTableList.FindAll(p => p.TableStatus == (int)status);
            }
            else
            {
                tableList = AllTableList.FindAll(p => p.TableStatus == (int)status && p.TypeID == currentTableType.ID);
            }

            // startIndex goes back to 0, so a new filter always shows its first page.
            // CalculatePageCount runs before InitProductControls reads the index range.
            startIndex = 0;

            CalculatePageCount();
            InitProductControls(startIndex, endIndex);
            ShowProduct();
        }

        private void btnfreetable_Click(object sender, RoutedEventArgs e)//客台
        {
            // Each status button passes one EnumTableStatus value into M1GradeData, which does the
            // filtering and paging.
            M1GradeData(EnumTableStatus.Free);
        }
        //订座／等位触发函数
        private void btnbookingtable_Click(object sender, RoutedEventArgs e)
        {
            M1GradeData(EnumTableStatus.Hang);
        }

        private void btnprepaidtable_Click(object sender, RoutedEventArgs e)
        {
            M1GradeData(EnumTableStatus.PrePrint);
        }
        private void btnusedtable_Click(object sender, RoutedEventArgs e)
        {
            M1GradeData(EnumTableStatus.Occupy);
        }

        private void btnallTable_Click(object sender, RoutedEventArgs e)
        {
            //一次进入页面的时候展示所有---不选类型
            if (currentTableType == null || currentTableType.ID == 0)
            {
                // Without a type, the grid shows only Normal and FastFood bill types. With a type
                // chosen, it shows every bill type of that type.
                tableList = AllTableList.FindAll(p => p.BillType == (Int32)EnumBillType.Normal || p.BillType == (Int32)EnumBillType.FastFood);
            }
            else
            {
                tableList = AllTableList.FindAll(p => p.TypeID == currentTableType.ID);
            }
            // The same paging steps as M1GradeData follow, starting again at the first page.
            startIndex = 0;
            CalculatePageCount();
            InitProductControls(startIndex, endIndex);
            ShowProduct();
        }

    }
}
