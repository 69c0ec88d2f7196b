/*
 * Handles the reservation and member parts of the POS main window. In table reservation mode, the
 * convert button copies the bill lines into reservation detail records through ReserveService. It
 * then prints a pre-order receipt if a receipt printer is configured, and BackClick resets the
 * window and returns to the table list. The cancel button goes straight to BackClick. Member
 * shortcuts set or clear memberInfo and SaleMaster.MemberID, and clearing a member restores line
 * prices through CancelMemberSales. Other helpers check product category visibility, persist
 * already ordered lines in one table mode, and warn about merged duplicate dishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dapper;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Service;
namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : NewWindow
    {
        #region 预订单转销售单

        /// <summary>
        /// 预订单转销售单
        /// </summary>
        private void btnReserveToSales_Click(object sender, RoutedEventArgs e)
        {
            // Only acts while the window is in table reservation mode; in any other mode the click
            // is ignored without a message.
            if (enumPosMainModeType != EnumPosMainModeType.TableReserve)
            {
                return;
            }
            //线下需要拦截
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            ReserveService reserveService;
            BusinessResult reserveResult;
            // The reservation master must be loaded; without it the click only writes a log entry
            // and leaves the window as it is.
            if (ReserveMaster == null)
            {
                Diagnostics2.FileLogger.NotesToFile("预订信息为空！");
                return;
            }
            // An empty bill shows the no-goods message instead of saving an empty reservation.
            if (MBillItemsList.Count > 0)
            {
                // Only a sale trade type proceeds; for any other type with lines present, the
                // click does nothing further.
                if (type == tradetype.sale)
                {
                    Diagnostics2.FileLogger.NotesToFile("预订信息[" + ReserveMaster.billno + "]转销售单成功！");
                    //预点菜品
                    List<t_reserve_detail_Model> lst_t_reserve_detail_Model = new List<t_reserve_detail_Model>();
                    List<PrnDishDetail> PrnDishDetaillst = new List<PrnDishDetail>();
                    PrnDishDetail PrnDishDetailInfo = new PrnDishDetail();

                    // Each bill line becomes one reservation detail tied to the reservation's
                    // billno and billid. A null memo is stored as an empty string, and an unset
                    // CreateTime is replaced by the time from BaseService.GetNow.
                    foreach (var v in MBillItemsList)
                    {
                        t_reserve_detail_Model theData =
                            new t_reserve_detail_Model
                            {
                                spid = AppContext.CurrentSession.SPID,
                                sid = AppContext.CurrentSession.SID,
                                billno = ReserveMaster.billno,
                                mbillid = ReserveMaster.billid,
                                productid = v.ID,
                                productname = v.GoodsName,
                                qty = v.GoodsNum,
                                price = v.GoodsPrice,
                                memo = v.MemoDesc == null ? "" : v.MemoDesc,
                                createtime = v.CreateTime == default(DateTime) ? BaseService.GetNow() : v.CreateTime
                            };

                        // A print detail holding the line's name and quantity is also collected
                        // for each line, alongside the reservation detail.
                        PrnDishDetailInfo = new PrnDishDetail();
                        PrnDishDetailInfo.PrnDetailInfo = new printLogInfo();
                        PrnDishDetailInfo.PrnDetailInfo.SID = AppContext.CurrentSession.SID;
                        PrnDishDetailInfo.PrnDetailInfo.SPID = AppContext.CurrentSession.SPID;
                        PrnDishDetailInfo.PrnDetailInfo.ProductName = v.GoodsName;
                        PrnDishDetailInfo.PrnDetailInfo.Qty = v.GoodsNum;
                        PrnDishDetaillst.Add(PrnDishDetailInfo);
                        lst_t_reserve_detail_Model.Add(theData);
                    }
                    reserveService = new ReserveService();
                    // The whole detail list is sent for the reservation's billid in one call. On
                    // failure the message is shown and the window stays open with its lines, so
                    // the click can be repeated.
                    reserveResult = reserveService.UpdateDetail(ReserveMaster.billid, lst_t_reserve_detail_Model);
                    if (!reserveResult.Success)
                    {
                        CMessageBox.Show(reserveResult.Message);
                    }
                    else
                    {
                        printInfo receiptPrinter = new printInfo();

                        #region 前台小票打印

                        // Printing errors are caught and logged, so a failed print does not stop
                        // the BackClick that follows.
                        try
                        {
                            // The receipt is skipped when no printer name is set, or when the
                            // upper-cased name equals the "无打印" setting.
                            if (!string.IsNullOrWhiteSpace(AppContext.CurrentSession.SysParainfo.ReceiptPrinterName) &&
                                AppContext.CurrentSession.SysParainfo.ReceiptPrinterName.ToUpper() != "无打印")
                            {
                                string NoteTitle = string.Empty;
                                // The title falls back to the login store name when no note title
                                // is configured.
                                if (string.IsNullOrWhiteSpace(AppContext.CurrentSession.SysParainfo.NoteTitle))
                                {
                                    NoteTitle = BaseService.GetLoginStoreName();
                                }
                                else
                                {
                                    NoteTitle = AppContext.CurrentSession.SysParainfo.NoteTitle;
                                }

                                List<PrnTicketInfo> lstPrintLine = new List<PrnTicketInfo>();
                                receiptPrinter.sPrinterName = AppContext.CurrentSession.SysParainfo.ReceiptPrinterName;
                                printSendInfo printSendInfoInfo = new printSendInfo();
                                printSendInfoInfo.Printer = receiptPrinter;
                                // Width in characters defaults to 32. It also falls back to 32
                                // when ReceiptLength does not parse as an integer, for example an
                                // empty string.
                                int receiptWidth = 32;
                                try
                                {
                                    receiptWidth = int.Parse(AppContext.CurrentSession.SysParainfo.ReceiptLength);
                                }
                                catch
                                {
                                    receiptWidth = 32;
                                }
                                //Title
                                PrnTicketInfo vpiTicket = new PrnTicketInfo();
                                // The title line is indented by three spaces and printed in font
                                // 12 with iSolid set to 1; every other line here uses font 8.
                                vpiTicket.sPrnLineStr = "   " + NoteTitle;
                                vpiTicket.iPrnFontNo = 12;
                                vpiTicket.iSolid = 1;
                                lstPrintLine.Add(vpiTicket);

                                //对齐
                                vpiTicket = new PrnTicketInfo();
                                // Centers the reservation heading within the full receipt width,
                                // padded with "=".
                                vpiTicket.sPrnLineStr = StringExtensions.SubStringByCharCenter("预订单", receiptWidth, "=", 1);
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                vpiTicket = new PrnTicketInfo();
                                vpiTicket.sPrnLineStr = "位台：" + ReserveMaster.tablename;
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                vpiTicket = new PrnTicketInfo();
                                vpiTicket.sPrnLineStr = "单号：" + ReserveMaster.billno;
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                vpiTicket = new PrnTicketInfo();
                                vpiTicket.sPrnLineStr = "客户：" + ReserveMaster.custname.ToString();
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                vpiTicket = new PrnTicketInfo();
                                // The arrival time comes from the reservation; the order time
                                // printed below is the local clock at print time.
                                vpiTicket.sPrnLineStr = "来店时间：" + ReserveMaster.cometime.ToString("yyyy-MM-dd  HH:mm:ss");
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                vpiTicket = new PrnTicketInfo();
                                vpiTicket.sPrnLineStr = "下单时间：" + DateTime.Now.ToString("yyyy-MM-dd  HH:mm:ss");
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                //对齐
                                vpiTicket = new PrnTicketInfo();
                                // A full-width dash rule separates the header block from the
                                // column header.
                                vpiTicket.sPrnLineStr = StringExtensions.SubStringByCharRight("", receiptWidth, "-");
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                vpiTicket = new PrnTicketInfo();
                                // This header uses the same receiptWidth - 8 / 8 split as the item rows
                                // below, so the columns line up.
                                vpiTicket.sPrnLineStr = StringExtensions.SubStringByCharRight("名称", receiptWidth - 8, "") +
                                                        StringExtensions.SubStringByCharLeft("数量", 8, "");
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);

                                //对齐
                                vpiTicket = new PrnTicketInfo();
                                vpiTicket.sPrnLineStr = StringExtensions.SubStringByCharRight("", receiptWidth, "-");
                                vpiTicket.iPrnFontNo = 8;
                                lstPrintLine.Add(vpiTicket);
                                // Each item row gives the name receiptWidth - 8 characters and the
                                // quantity the last 8. At the default width of 32, the name gets
                                // 24 and the quantity 8.
                                foreach (billItemInfo v in MBillItemsList)
                                {
                                    vpiTicket = new PrnTicketInfo();
                                    vpiTicket.sPrnLineStr = StringExtensions.SubStringByCharRight(v.GoodsName, receiptWidth - 8, "") +
                                                            StringExtensions.SubStringByCharLeft(v.GoodsNum.ToString(), 8,
                                                                "");
                                    vpiTicket.iPrnFontNo = 8;
                                    lstPrintLine.Add(vpiTicket);
                                }
                                printSendInfoInfo.PrnTicketInfoList = lstPrintLine;
                                // The assembled lines and the target printer are handed to
                                // LptControl as one job.
                                LptControl.DriverPrintHandle(printSendInfoInfo);
                            }
                        }
                        catch (Exception ex)
                        {
                            Diagnostics2.FileLogger.NotesToFile("[新增预点菜信息]打印预点菜失败" + ex.Message);
                        }

                        #endregion

                        // Reached only after a successful update; the window is reset and the
                        // table list is shown.
                        BackClick();
                    }
                }
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        public static List<PrnTicketInfo> PrintPreGetInfo()
        {
            List<PrnTicketInfo> lstPrintLine = new List<PrnTicketInfo>();

            return lstPrintLine;
        }


        /// <summary>
        /// 取消预订单哈台并返回本单操作
        /// </summary>
        private void btnCancelReserveToBill_Click(object sender, RoutedEventArgs e)
        {
            // Like the convert button, this does nothing outside table reservation mode.
            if (enumPosMainModeType != EnumPosMainModeType.TableReserve)
            {
                return;
            }
            Diagnostics2.FileLogger.NotesToFile("预订信息点击了【取消预点单并恢复本单归属】哈台按钮");
            // Leaves without sending anything to ReserveService; the log entry is the only record
            // of the choice.
            BackClick();

        }

        /// <summary>
        /// 点击返回
        /// </summary>
        private void BackClick()
        {
            // Resets the window back to the table list. SettableTableBillNo runs while tableInfo
            // and ReserveMaster are still set, and the panel and welcome tags are rebuilt only
            // when the bill has lines. Afterwards the table, union table flag, member, SaleMaster
            // member ID and reservation are cleared. A later reservation click then stops at the
            // null ReserveMaster check until a new reservation is loaded.
            delBillItemsList.Clear();
            AppContext.CurrentSession.PosMainActive = false;
            cancelledByUser = true;
            SettableTableBillNo();
            if (MBillItemsList.Count > 0)
            {
                InitialPanel();
                ShowWelcomeTags(true, 0);
            }
            tableInfo = null;
            UnionTableOperFlag = 0; //清空哈台的状态
            Visibility = Visibility.Hidden;
            memberInfo = null; //会员
            SaleMaster.MemberID = 0;
            ReserveMaster = null; //预订相关
            panelTableReserveOrder.Visibility = Visibility.Collapsed;
            txtTableReserveBillNo.Visibility = Visibility.Collapsed;
            AppContext.CurrentSession.TableListView.Visibility = System.Windows.Visibility.Visible;
            AppContext.CurrentSession.TableListView.ShowAllTable();
        }

        #endregion

        #region 需要搬走的方法

        private int CheckProduct(productInfo product)
        {
            // Returns 1 when the product may be sold and -1 after warning the user. The category
            // check applies only when not all categories are shown and ShowProductAllTypeOnlyShow
            // is not "1". In that case a product whose TypeID fails DbService.CheckIsShowType is
            // refused.
            if (AppContext.CurrentSession.SysParainfo.ShowProductAllType != "1") //（1-显示全部分类，0-部分显示分类）
            {
                if (AppContext.CurrentSession.SysParainfo.ShowProductAllTypeOnlyShow != "1" && DbService.CheckIsShowType(product.TypeID) == false)
                {
                    CMessageBox.Show(Constants.ProductNotExistShowTypeWarning);
                    Diagnostics2.FileLogger.NotesToFile("[" + product.Name + "]的分类[" + product.TypeID.ToString() + "]不是可控制显示分类,不能销售！");
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 快捷键 折扣会员按钮 点击事件
        /// </summary>
        public void ShortCutMemberRead()
        {
            // Reading a member needs the online connection; offline it shows the warning and
            // stops.
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            AppContext.CurrentSession.MemberReadWindow = new MemberRead(EnumWinMemberRead.PosMainInputMember);
            bool? dialog = AppContext.CurrentSession.MemberReadWindow.ShowDialog();
            // A dialog result of false ends here; true or null continue. The member is then taken
            // from memberInfo, so a null memberInfo after the dialog changes nothing.
            if (dialog == false) return;
            if (memberInfo == null)
            {
                return;
            }
            // memberChanged records the change, and the member ID is copied onto SaleMaster only
            // when a sale master exists.
            memberChanged = true;

            if (SaleMaster != null)
                SaleMaster.MemberID = memberInfo.ID;
        }

        /// <summary>
        /// 快捷键 清会员按钮 点击事件
        /// </summary>
        public void ShortCutMemberClear()
        {
            // With no member there is nothing to clear, and no prompt is shown.
            if (memberInfo == null)
            {
                return;
            }

            if (CMessageBox.Show(Constants.MemberClearWarning, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                memberChanged = true;
                // memberInfo is cleared before CancelMemberSales, because that method returns at
                // once while a member is still set.
                memberInfo = null;
                if (SaleMaster != null)
                {
                    SaleMaster.MemberID = 0;
                }
                CancelMemberSales();  
                Diagnostics2.FileLogger.NotesToFile("[快捷键]-执行清除会员操作");
            }
        }

        /// <summary>
        /// 如果会员清空则销售折扣恢复
        /// </summary>  
        public void CancelMemberSales()
        {
            // Runs only when no member is set; with a member it leaves every line untouched and
            // skips the total recalculation.
            if (memberInfo != null)
            {
                return;
            }
            for (int i = 0; i < MBillItemsList.Count; i++)
            {
                billItemInfo item = MBillItemsList[i];
                // Lines with PresentFlag 1 keep their values and are not repriced.
                if (item.PresentFlag == 1)
                {
                    continue;
                }
                // A line is recalculated only when its discount or price changed. For example, a
                // line at Discount 90 and price 18 with GoodsPriceOrg 20 becomes Discount 100 and
                // price 20, then runs Caluate.
                bool recal = false;
                if (item.Discount != 100)
                {
                    item.Discount = 100;
                    recal = true;
                }
                if (item.GoodsPrice != item.GoodsPriceOrg)
                {
                    item.GoodsPrice = item.GoodsPriceOrg;
                    recal = true;
                }
                if (recal)
                {
                    item.Caluate();
                }
                // ReloadPrice runs for every line not flagged with PresentFlag 1, whether or not
                // it changed. The bill total is recalculated once after the loop.
                ReloadPrice(MBillItemsList[i], true);
            }
            CalculateTotalAmount();
        }


        /// <summary>
        /// 保存当前账单所有已下单明细
        /// </summary>
        public void SaveOrderedDetails()
        {
            // This method only works in table mode 1; in any other mode it does nothing.
            if (BaseService.GetShowTableMode(AppContext.CurrentSession.SID) != ((int)ShowTableMode.Sqlite).ToString())
                return;
            // An empty bill saves nothing and writes no log.
            if (MBillItemsList.Count() > 0)
            {
                // The master is deep-cloned, so setting its ID below leaves SaleMaster itself
                // unchanged.
                saleMasterInfo sm = SaleMaster.DeepClone();
                for (int i = 0; i < MBillItemsList.Count; i++)
                {
                    // Only lines with a nonzero SqlFlag and DetailID are updated, and each update
                    // uses the line's DetailID as the detail ID.
                    if (MBillItemsList[i].SqlFlag == 0 || MBillItemsList[i].DetailID == 0)
                        continue;
                    saleDetailInfo saleDetail = new saleDetailInfo(MBillItemsList[i]);
                    saleDetail.ID = MBillItemsList[i].DetailID;
                    // The clone takes the MasterID of each built detail, so after the loop it
                    // holds the last one's. The master is then updated when that ID is positive,
                    // or, if no line qualified, when the cloned ID is positive.
                    sm.ID = saleDetail.MasterID;
                    TableService.UpdateDetail(saleDetail, 0);
                }
                if (sm.ID > 0)
                {
                    TableService.UpdateMaster(sm);
                }
                Diagnostics2.FileLogger.NotesToFile("[" + tableInfo.Name + "][会员:" + sm.MemberID + "]保存所有已点菜品" + "[" +
                                         sm.ID);
            }
        }

        /// <summary>
        /// 检查重复菜品 2018-2-27 提取方法 
        /// </summary>  
        public int CheckDuplicateItem()
        {
            //检查菜品是否存在重复
            if (AppContext.CurrentSession.SysParainfo.DuplicateItemWarnFlag != "1")
                return 1;

            var details = new List<billItemInfo>();
            // In table mode 1 with a real table, only lines that already carry SqlFlag or
            // DetailID are counted. Otherwise only lines with an empty MemoStatus are counted.
            if (BaseService.GetShowTableMode(AppContext.CurrentSession.SID) == ((int)ShowTableMode.Sqlite).ToString() && tableInfo != null && tableInfo.ID > 0)
                details = MBillItemsList.Where(t => t.SqlFlag > 0 || t.DetailID > 0).ToList();
            else
                details = MBillItemsList.Where(t => t.MemoStatus == "").ToList();

            // Lines are merged by dish ID, price and memo, so the same dish at two prices or with
            // different memos forms separate groups. For example, two lines of one dish with the
            // same price and memo and quantity 1 each give qtySum 2 and trigger the prompt.
            var detailsSum = (from bi in details
                              group bi by new { bi.ID, bi.GoodsPrice, bi.MemoDesc } into g
                              select new
                              {
                                  g.Key.ID,
                                  name = g.First().GoodsName,
                                  qtySum = g.Sum(k => k.GoodsNum),
                                  g.First().changeQtyFlag
                              }).ToList();

            if (detailsSum.Any())
            {
                foreach (var detailSum in detailsSum)
                {
                    // The group is skipped when its merged quantity is at most 1 or when
                    // changeQtyFlag is 1. The flag is read from the first line of the group only.
                    if (detailSum.qtySum <= 1 || detailSum.changeQtyFlag == 1) //存在赠送或时价菜品跳过
                        continue;
                    // Confirming moves on to the next group, while declining any group returns -1
                    // at once. 1 is returned when every group passes or when the warning flag is
                    // not "1".
                    if (
                        CMessageBox.Show(
                            string.Format("提示,菜品 [{0}] 合并统计后数量为 [{1}] 个，请确认是否继续下单！", detailSum.name, detailSum.qtySum),
                            CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                        continue;
                    else
                        return -1;
                }
            }

            return 1;
        }

        #endregion
    }
}
