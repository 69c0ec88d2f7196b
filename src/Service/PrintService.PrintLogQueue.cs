/*
 * Turns a sale's dish lines into print-log rows for three kinds of printers and handles the
 * background jobs that print queued work. SavePrintLogOld builds rows for table printers, for
 * kitchen printers bound by dish type or dish, and for kitchen printers bound by table area, then
 * writes them with a single DbService.InsertPrintLog call. Pending jobs sit in SendList:
 * AddSendLog appends to it, and GetSendList takes and removes a printer's jobs, both under
 * SendListLocker. worker_GongDanMain prints a job on a BackgroundWorker, and its completion
 * handler records success in SuccessLogList and the database. CheckAllSuccess reads
 * SuccessLogList, and every access to that list holds SuccessLogLocker.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Lierda.WPFHelper;
using ZalroDex.Entity;
using System.Data.SQLite;
using System.Data;
using Dapper;
using System.Net.Sockets;
using System.ComponentModel;
namespace ZalroDex.Service
{
    public partial class PrintService
    {
        /// <summary>
        /// Pending print jobs, shared between threads. Every read and write goes through the lock
        /// in GetSendList and AddSendLog.
        /// </summary>
        public List<printSendInfo> SendList;
        /// <summary>
        /// Rows from jobs that printed with Normal status. AddSuccessLog appends to this list and
        /// CheckAllSuccess searches it, both under SuccessLogLocker.
        /// </summary>
        public List<printLogInfo> SuccessLogList;
        /// <summary>
        /// Builds print-log rows for one sale from master and detaillist and inserts them. Table
        /// printers come first, then kitchen printers with single-order dishes and dish bindings,
        /// then area kitchen printers. Each section has its own filters, driven by
        /// GlobalData.SysParainfo and the dish flags.
        /// </summary>
        public void SavePrintLogOld(saleMasterInfo master, List<saleDetailInfo> detaillist)
        {
            // Filled in place by DbService with the printer settings of store GlobalData.SID. ZDID
            // then picks the section each printer belongs to.
            ObservableCollection<printInfo> printinfolist = new ObservableCollection<printInfo>();
            DbService.GetPrintInfoList(GlobalData.SID,printinfolist);
            // j is a shared counter. The table-printer section resets it per printer and counts
            // the rows added for that printer. When the order is a table change, only the position
            // where j is 0 is added in that section. The kitchen sections reset it per printer or
            // per area.
            int j = 0;
            // A store with no printers configured writes nothing and logs nothing.
            if (printinfolist.Count > 0)
            {
                // A null master or detaillist is only logged here, and the method carries on past
                // the check.
                if (master == null)
                {
                    LogHelper.NotesToFile(ZalroDex.Resource.Resource.masternull);
                }
                if (detaillist == null)
                {
                    LogHelper.NotesToFile(ZalroDex.Resource.Resource.detaillistnull);
                }
                //记录所有菜品
                foreach (saleDetailInfo info in detaillist)
                {
                    // The zzz specifier writes the UTC offset after the seconds, not a fraction of
                    // a second.
                    LogHelper.NotesToFile(ZalroDex.Resource.Resource.PrintDetail + info.ProductName + ZalroDex.Resource.Resource.printflag + info.PrintFlag.ToString() + ZalroDex.Resource.Resource.calldishflag + info.CallDishFlag.ToString() + ZalroDex.Resource.Resource.calltableflag + info.CallPrnFlag.ToString() + ZalroDex.Resource.Resource.handdishflag + info.HangDishFlag.ToString() + ZalroDex.Resource.Resource.handtableflag + info.HangPrnFlag.ToString() + ZalroDex.Resource.Resource.tpdishflag + info.TPDishFlag.ToString() + ZalroDex.Resource.Resource.dishMasterID + info.MasterID.ToString() + ZalroDex.Resource.Resource.createtime + info.CreateTime.ToString("yyyy-MM-dd HH:mm:ss:zzz"));
                }
                // Rows from all three sections collect here, in build order, for the single insert
                // at the end.
                List<printLogInfo> loglist = new List<printLogInfo>();
                List<printInfo> TableList;
                // GetShowTableMode returns a string, so the enum's number is compared as text. In
                // AppOrder mode the table printers are those with ZDID -1, otherwise those with
                // ZDID 0.
                if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.AppOrder).ToString())
                {
                    TableList = printinfolist.ToList().FindAll(f => f.ZDID == -1);
                }
                else
                {
                    TableList = printinfolist.ToList().FindAll(f => f.ZDID == 0);
                }
                // FindAll returns an empty list rather than null, so this check always passes.
                // With no table printers the loop simply does nothing.
                if (TableList != null)
                {
                    foreach (printInfo tableinfo in TableList)
                    {
                        // One timestamp per printer, so all of that printer's rows share a
                        // CreateTime and stay together after the final sort.
                        DateTime nowtime = BaseService.GetNowWithMillisecond();
                        j = 0;
                        //小票
                        foreach (saleDetailInfo detailinfo in detaillist)
                        {
                            // A TPDishFlag 1 dish needs PrintFlag 1 and a printer that is the
                            // dish's ZDID or has PrintType 4 or 1. Any other dish goes to every
                            // PrintType 4 printer, and to the remaining table printers only when
                            // its PrintFlag is 1.
                            if (detailinfo.TPDishFlag == 1)
                            {
                                if ((tableinfo.ID == detailinfo.ZDID || tableinfo.PrintType == 4) || tableinfo.PrintType == 1)//如果是总单子，菜品分单表格设置也应该属于总单子
                                {
                                    if (detailinfo.PrintFlag == 1)
                                    {
                                        // The constructor takes the bill number, table number,
                                        // dish and printer ID, and the lines below copy the rest
                                        // from master.
                                        printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, detailinfo, tableinfo.ID);
                                        // Takeaway details are copied only when ToGoFlag is 1. The
                                        // kitchen and area sections never set ToGoInfo.
                                        if (master.ToGoFlag == 1)
                                        {
                                            printlog.ToGoInfo = master.ToGoInfo;
                                        }
                                        // A blank PrintRemark leaves Remark as the constructor set
                                        // it.
                                        if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                        {
                                            printlog.Remark = master.PrintRemark;
                                        }
                                        printlog.ProdChgFlag = master.ProdChgFlag;
                                        printlog.CreateTime = nowtime;
                                        printlog.RealBillNo = master.RealBillNo;
                                        // datatype 3 copies ordernumber as it is, null included.
                                        // Every other type turns a null or blank value into "".
                                        // For example, with ordernumber null a datatype 3 row
                                        // keeps null, while a datatype 1 row gets "".
                                        if (detailinfo.datatype == 3)
                                        {
                                            printlog.ordernumber = master.ordernumber;
                                        }
                                        else
                                        {
                                            if (string.IsNullOrWhiteSpace(master.ordernumber))
                                            {
                                                printlog.ordernumber = "";
                                            }
                                            else
                                            {
                                                printlog.ordernumber = master.ordernumber;
                                            }
                                        }
                                        printlog.TakeOut = master.TakeOut;
                                        printlog.TakeOutSort = master.TakeOutSort;
                                        printlog.PersonNum = master.PersonNum;
                                        // The empty branch drops the row. When CNoPrintTuiCaiZD is
                                        // "1", dishes with a negative quantity never reach the
                                        // table printers.
                                        if (GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && detailinfo.Qty < 0)
                                        {

                                        }
                                        else
                                        {
                                            // Rush rows (HurryFlag 1) skip the table-change rule
                                            // and are added only when CPrintZDCuiCai is non-zero.
                                            if (detailinfo.HurryFlag == 1)
                                            {
                                                if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                                {
                                                    loglist.Add(printlog);
                                                }
                                            }
                                            else
                                            {
                                                //需要打印
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //如果为换台，只打印修改前的余桌
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        // Example: a table change (ProdChgFlag 8) with three
                                                        // dishes for this printer. The first dish is added
                                                        // and j becomes 1, so the other two are dropped. If
                                                        // the first dish were dropped by the quantity rule,
                                                        // j would stay 0 and the second dish would be the
                                                        // one added.
                                                        if (j == 0)
                                                        {
                                                            loglist.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        loglist.Add(printlog);
                                                    }
                                                }
                                                else
                                                {
                                                    // With CPrintChgPrintDtl non-zero every passing row
                                                    // is added, table change or not.
                                                    loglist.Add(printlog);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A PrintType 4 printer takes these dishes whatever their
                                // PrintFlag, and the one-row table-change rule does not apply to
                                // it.
                                if (tableinfo.PrintType == 4)
                                {
                                    printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, detailinfo, tableinfo.ID);
                                    if (master.ToGoFlag == 1)
                                    {
                                        printlog.ToGoInfo = master.ToGoInfo;
                                    }
                                    if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                    {
                                        printlog.Remark = master.PrintRemark;
                                    }
                                    printlog.ProdChgFlag = master.ProdChgFlag;
                                    printlog.CreateTime = nowtime;
                                    printlog.RealBillNo = master.RealBillNo;
                                    if (detailinfo.datatype == 3)
                                    {
                                        printlog.ordernumber = master.ordernumber;
                                    }
                                    else
                                    {
                                        if (string.IsNullOrWhiteSpace(master.ordernumber))
                                        {
                                            printlog.ordernumber = "";
                                        }
                                        else
                                        {
                                            printlog.ordernumber = master.ordernumber;
                                        }
                                    }
                                    printlog.TakeOut = master.TakeOut;
                                    printlog.TakeOutSort = master.TakeOutSort;
                                    printlog.PersonNum = master.PersonNum;
                                    if (GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && detailinfo.Qty < 0)
                                    {

                                    }
                                    else
                                    {
                                        if (detailinfo.HurryFlag == 1)
                                        {
                                            if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                            {
                                                loglist.Add(printlog);
                                            }
                                        }
                                        else
                                        {
                                            // No CPrintChgPrintDtl check here, so a table change
                                            // adds every row to the PrintType 4 printer.
                                            loglist.Add(printlog);
                                        }
                                    }
                                }
                                else
                                {
                                    // Here the printer ID is never compared, so a PrintFlag 1 dish
                                    // reaches every table printer in this branch.
                                    if (detailinfo.PrintFlag == 1)
                                    {

                                        printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, detailinfo, tableinfo.ID);
                                        if (master.ToGoFlag == 1)
                                        {
                                            printlog.ToGoInfo = master.ToGoInfo;
                                        }
                                        if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                        {
                                            printlog.Remark = master.PrintRemark;
                                        }
                                        printlog.ProdChgFlag = master.ProdChgFlag;
                                        printlog.CreateTime = nowtime;
                                        printlog.RealBillNo = master.RealBillNo;
                                        if (detailinfo.datatype == 3)
                                        {
                                            printlog.ordernumber = master.ordernumber;
                                        }
                                        else
                                        {
                                            if (string.IsNullOrWhiteSpace(master.ordernumber))
                                            {
                                                printlog.ordernumber = "";
                                            }
                                            else
                                            {
                                                printlog.ordernumber = master.ordernumber;
                                            }
                                        }
                                        printlog.TakeOut = master.TakeOut;
                                        printlog.TakeOutSort = master.TakeOutSort;
                                        printlog.PersonNum = master.PersonNum;
                                        if (GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && detailinfo.Qty < 0)
                                        {

                                        }
                                        else
                                        {
                                            if (detailinfo.HurryFlag == 1)
                                            {
                                                if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                                {
                                                    loglist.Add(printlog);
                                                }
                                            }
                                            else
                                            {
                                                //需要打印
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //如果为换台，只打印修改前的余桌
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        // The same j is used as in the TPDishFlag 1 branch,
                                                        // so both branches together add at most one row per
                                                        // printer on a table change.
                                                        if (j == 0)
                                                        {
                                                            loglist.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        loglist.Add(printlog);
                                                    }
                                                }
                                                else
                                                {
                                                    loglist.Add(printlog);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Counts the rows added for this printer, so a table change still
                            // adds the first row each table printer would get.
                            j = loglist.Count(l => l.PrinterID == tableinfo.ID);
                        }
                    }
                }
                //厨打
                List<printInfo> KitchenList = printinfolist.ToList().FindAll(f => f.ZDID == 1);
                // Kitchen printers are those with ZDID 1. FindAll never gives null here either.
                if (KitchenList != null)
                {
                    ObservableCollection<printProductInfo> productlist = new ObservableCollection<printProductInfo>();
                    // The last argument 0 asks for all the store's bindings, by dish type (IType 1)
                    // and by dish (IType 2). With none configured, the whole kitchen section is
                    // skipped, including the single-order dishes.
                    DbService.GetPrintProductList(GlobalData.SID,productlist,0);
                    if (productlist.Count > 0)
                    {
                        foreach (printInfo kitcheninfo in KitchenList)
                        {
                            // In this section j counts the single-order dishes seen for the
                            // printer. It goes up whether or not a row was added, because the j++
                            // sits outside the filters.
                            j = 0;
                            // The dish-type and dish bindings of this printer, used after the
                            // single-order pass.
                            List<printProductInfo> produselect = productlist.ToList().FindAll(f => f.PrinterID == kitcheninfo.ID);
                            //单点
                            List<saleDetailInfo> singleOrderDetails = detaillist.FindAll(f => f.CallPrnFlag == 1);
                            // Single-order dishes (CallPrnFlag 1) are handled before the bindings
                            // and need no binding at all.
                            if (singleOrderDetails != null && singleOrderDetails.Count() > 0)
                            {
                                // This timestamp covers the single-order rows, and the bindings
                                // below take a fresh one.
                                DateTime nowtime = BaseService.GetNowWithMillisecond();
                                foreach (saleDetailInfo info in singleOrderDetails)
                                {
                                    // A single-order dish goes only to the kitchen printer whose
                                    // ID equals the dish's FDID.
                                    if (kitcheninfo.ID == info.FDID)
                                    {
                                        printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, info, kitcheninfo.ID);
                                        if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                        {
                                            printlog.Remark = master.PrintRemark;
                                        }
                                        printlog.ProdChgFlag = master.ProdChgFlag;
                                        printlog.CreateTime = nowtime;
                                        printlog.RealBillNo = master.RealBillNo;
                                        if (info.datatype == 3)
                                        {
                                            printlog.ordernumber = master.ordernumber;
                                        }
                                        else
                                        {
                                            if (string.IsNullOrWhiteSpace(master.ordernumber))
                                            {
                                                printlog.ordernumber = "";
                                            }
                                            else
                                            {
                                                printlog.ordernumber = master.ordernumber;
                                            }
                                        }
                                        printlog.TakeOut = master.TakeOut;
                                        printlog.TakeOutSort = master.TakeOutSort;
                                        printlog.PersonNum = master.PersonNum;
                                        // Three rules drop a row, each only when its parameter has
                                        // the value shown. A negative quantity is dropped when
                                        // CNoPrintTuiCaiFD is "1". A called dish (CallDishFlag 1)
                                        // is dropped when CNoPrintCallDishFD is "0". Any table
                                        // change (ProdChgFlag 8) is dropped when
                                        // CNoPrintTableChgSheetFD is "0". Only rows that pass all
                                        // three reach the j rule.
                                        if (GlobalData.SysParainfo.CNoPrintTuiCaiFD == "1" && info.Qty < 0)
                                        {

                                        }
                                        else if (GlobalData.SysParainfo.CNoPrintCallDishFD == "0" && info.CallDishFlag == 1)
                                        {

                                        }
                                        else if (GlobalData.SysParainfo.CNoPrintTableChgSheetFD == "0" && master.ProdChgFlag == 8)
                                        {

                                        }
                                        else
                                        {
                                            //需要打印
                                            if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                            {
                                                //如果为换台，只打印修改前的余桌
                                                if (master.ProdChgFlag == 8)
                                                {
                                                    // Example: a table change with two single-order
                                                    // dishes for this printer and CPrintChgPrintDtl 0.
                                                    // The first has j 0 and is added, and the second has
                                                    // j 1 and is dropped. Because j rises even for
                                                    // dropped rows, a first dish dropped as a refund
                                                    // still leaves the second dish with j 1.
                                                    if (j == 0)
                                                    {
                                                        loglist.Add(printlog);
                                                    }
                                                }
                                                else
                                                {
                                                    loglist.Add(printlog);
                                                }
                                            }
                                            else
                                            {
                                                loglist.Add(printlog);
                                            }
                                        }
                                        j++;
                                    }
                                }
                            }
                            if (produselect != null)
                            {
                                //product为该厨打、打印机下所设置菜品
                                DateTime nowtime = BaseService.GetNowWithMillisecond();
                                // Collects the dishes already claimed by this printer's earlier
                                // bindings. It is rebuilt per printer, so one dish can still print
                                // on several kitchen printers.
                                List<saleDetailInfo> boundDetails = new List<saleDetailInfo>();
                                // The order of the bindings decides which binding claims a dish
                                // first, and rows are added in that order.
                                foreach (printProductInfo productinfo in produselect)
                                {
                                    // ProductID is the dish type: a type binding covers the dishes of
                                    // that type, a dish binding the one dish (productdetailid). A dish
                                    // already taken by an earlier binding of this printer is skipped.
                                    List<saleDetailInfo> boundProductDetails = (detaillist.FindAll(f => f.TypeID == productinfo.ProductID && (productinfo.IType == 1 || f.ProductID == productinfo.productdetailid) && !boundDetails.Contains(f)));
                                    // The exclusion looks only at this list, not at the
                                    // single-order rows above, so a dish printed as a single order
                                    // can also match a binding.
                                    boundDetails.AddRange(boundProductDetails);
                                    if (boundProductDetails != null)
                                    {
                                        //detail为匹配菜品的销售菜品
                                        j = 0;
                                        // j resets per binding, so on a table change the first
                                        // dish of each binding can be added, not just the first
                                        // for the printer.
                                        foreach (saleDetailInfo info in boundProductDetails)
                                        {
                                            // The binding's PrinterID equals kitcheninfo.ID,
                                            // because produselect was filtered on it.
                                            printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, info, productinfo.PrinterID);
                                            if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                            {
                                                printlog.Remark = master.PrintRemark;
                                            }
                                            printlog.ProdChgFlag = master.ProdChgFlag;
                                            printlog.CreateTime = nowtime;
                                            printlog.RealBillNo = master.RealBillNo;
                                            if (info.datatype == 3)
                                            {
                                                printlog.ordernumber = master.ordernumber;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrWhiteSpace(master.ordernumber))
                                                {
                                                    printlog.ordernumber = "";
                                                }
                                                else
                                                {
                                                    printlog.ordernumber = master.ordernumber;
                                                }
                                            }
                                            printlog.TakeOut = master.TakeOut;
                                            printlog.TakeOutSort = master.TakeOutSort;
                                            printlog.PersonNum = master.PersonNum;
                                            // These are the same three drop rules as in the
                                            // single-order pass.
                                            if (GlobalData.SysParainfo.CNoPrintTuiCaiFD == "1" && info.Qty < 0)
                                            {

                                            }
                                            else if (GlobalData.SysParainfo.CNoPrintCallDishFD == "0" && info.CallDishFlag == 1)
                                            {

                                            }
                                            else if (GlobalData.SysParainfo.CNoPrintTableChgSheetFD == "0" && master.ProdChgFlag == 8)
                                            {

                                            }
                                            else
                                            {
                                                //需要打印
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //如果为换台，只打印修改前的余桌
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        if (j == 0)
                                                        {
                                                            loglist.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        loglist.Add(printlog);
                                                    }
                                                }
                                                else
                                                {
                                                    loglist.Add(printlog);
                                                }
                                            }
                                            j++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //厨打分区
                List<printInfo> areaKitchenList = printinfolist.ToList().FindAll(f => f.ZDID == 2);
                // Area kitchen printers are those with ZDID 2. They print by table area rather
                // than by dish.
                if (areaKitchenList != null)
                {
                    ObservableCollection<printTableTypeInfo> productlist = new ObservableCollection<printTableTypeInfo>();
                    // Fills the list with bindings between printers and table types (areas) for
                    // the store. With none, the whole area section is skipped.
                    DbService.GetPrintTableTypeList(GlobalData.SID,productlist);
                    if (productlist.Count > 0)
                    {
                        foreach (printInfo kitcheninfo in areaKitchenList)
                        {
                            //按分区查找该打印机的菜品
                            List<printTableTypeInfo> printareas = productlist.ToList<printTableTypeInfo>().FindAll(f => f.PrinterID == kitcheninfo.ID);
                            if (printareas != null)
                            {
                                DateTime nowtime = BaseService.GetNowWithMillisecond(); 
                                foreach (printTableTypeInfo kdAreaTable in printareas)
                                {
                                    // Takes every dish whose TableTypeID is this area. CallPrnFlag
                                    // and the dish bindings play no part here.
                                    List<saleDetailInfo> areaDetails = detaillist.FindAll(f => f.TableTypeID == kdAreaTable.TableTypeID);                                  
                                    if (areaDetails != null)
                                    {
                                        j = 0;
                                        // Example: ProdChgFlag 0 and BillType 2, with at least one
                                        // dish whose CallDishFlag is 0, makes ProdChgFlag 6. Flags
                                        // 1 and 8 are left unchanged.
                                        saleDetailInfo normalDish = areaDetails.FirstOrDefault(f => f.CallDishFlag == 0);
                                        if (normalDish != null)
                                        {
                                            if (master.ProdChgFlag != 1 && master.ProdChgFlag != 8 && master.BillType == 2)//修改过菜品
                                            {
                                                // The value is written to master itself. It stays 6
                                                // for the later areas and printers in this loop and
                                                // for the caller holding master.
                                                master.ProdChgFlag = 6;
                                            }
                                        }
                                        foreach (saleDetailInfo info in areaDetails)
                                        {
                                            printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, info, kdAreaTable.PrinterID);
                                            if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                            {
                                                printlog.Remark = master.PrintRemark;
                                            }
                                            printlog.ProdChgFlag = master.ProdChgFlag;
                                            printlog.CreateTime = nowtime;
                                            printlog.RealBillNo = master.RealBillNo;
                                            if (info.datatype == 3)
                                            {
                                                printlog.ordernumber = master.ordernumber;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrWhiteSpace(master.ordernumber))
                                                {
                                                    printlog.ordernumber = "";
                                                }
                                                else
                                                {
                                                    printlog.ordernumber = master.ordernumber;
                                                }
                                            }
                                            printlog.TakeOut = master.TakeOut;
                                            printlog.TakeOutSort = master.TakeOutSort;
                                            printlog.PersonNum = master.PersonNum;
                                            // Unlike the kitchen rules, the table-change rule here
                                            // uses CNoPrintTableChgSheetArea and covers flag 1 as
                                            // well as 8. There is no j rule, so every passing row
                                            // is added.
                                            if (GlobalData.SysParainfo.CNoPrintTuiCaiFD == "1" && info.Qty < 0)
                                            {

                                            }
                                            else if (GlobalData.SysParainfo.CNoPrintCallDishFD == "0" && info.CallDishFlag == 1)
                                            {

                                            }
                                            else if (GlobalData.SysParainfo.CNoPrintTableChgSheetArea == "0" && (master.ProdChgFlag == 1 || master.ProdChgFlag == 8))
                                            {

                                            }
                                            else
                                            {
                                                //需要打印
                                                loglist.Add(printlog);
                                            }
                                            j++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // When every row is filtered out, nothing is written.
                if (loglist.Count > 0)
                {
                    // OrderBy and ThenBy keep equal keys in their original order. So rows with the
                    // same ReTimes and CreateTime keep their build order: table, then
                    // single-order, then bindings, then area.
                    loglist = loglist.OrderBy(f => f.ReTimes).ThenBy(t => t.CreateTime.Ticks).ToList();
                    // All of the sale's rows go in one call.
                    DbService.InsertPrintLog(loglist);
                }
            }
        }

        
        /// <summary>
        /// Sets CDStatue to 0 on every online-payment entry. Entries whose XPStatue is also 0 are
        /// removed from GlobalData.OLpayList.
        /// </summary>
        public void delOLpaylist()
        {
            // Any exception is swallowed. Entries handled before the failure keep their changes.
            try
            {
                if (GlobalData.OLpayList.Count > 0)
                {
                    // The loop runs over a copy, so removing from OLpayList does not break the
                    // enumeration.
                    List<OLpayInfo> selectlist = GlobalData.OLpayList.ToList();

                    foreach (OLpayInfo info in selectlist)
                    {
                        // CDStatue is forced to 0 before the test, so removal depends only on
                        // XPStatue. Entries with a non-zero XPStatue stay, now with CDStatue 0.
                        info.CDStatue = 0;
                        if (info.CDStatue == 0 && info.XPStatue == 0)
                        {
                            GlobalData.OLpayList.Remove(info);
                        }
                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs after worker_GongDanMain finishes. It takes the status, job and printer that the
        /// DoWork handler packed into e.Result.
        /// </summary>
        void worker_GongDanMainCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result rethrows the DoWork exception if that handler threw, as
            // RunWorkerCompletedEventArgs does whenever Error is set.
            var status = ((Entity.Result)e.Result).Status;
            var printersend = ((Entity.Result)e.Result).Send;
            var printerInfo = ((Entity.Result)e.Result).Printer;
            // Only Normal status records success. Any other status leaves the database rows,
            // NoPrintCount and OLpayList as they were, but SetPrintStatus still runs.
            if (status == EnumPrinterStatus.Normal)
            {
                // The rows go to the in-memory list first, so CheckAllSuccess can find them, and
                // then their status is updated in the database.
                AddSuccessLog(printersend.PrintLogList);
                DbService.UpdatePrintLogStatus(printersend.PrintLogList);
                //连接数减一
                printerInfo.NoPrintCount--;
                // NoPrintCount drops by one per successful job, not per row in the job.
                delOLpaylist();
            }
            // Runs for every status, so the printer's state follows each finished job.
            SetPrintStatus(status, printerInfo);
            Entity.Result result = new Result { Printer = printerInfo, Send = printersend };
            var backWorker = ((BackgroundWorker)sender);
            // The worker has already finished when this handler runs, so CancelAsync only sets its
            // cancellation flag.
            backWorker.CancelAsync();
        }

        /// <summary>
        /// 后台打印工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_GongDanMain(object sender, DoWorkEventArgs e)
        {
            // The argument is an Entity.Result with Send and Printer already set by whoever
            // started the worker.
            var sendInfo = ((Entity.Result)e.Argument).Send;
            // PrintHandle runs on the worker thread, and its status decides what the completion
            // handler records.
            var printStatus = PrintHandle(sendInfo);
            // The job and printer are passed on unchanged, so the completion handler can log the
            // rows and update that printer.
            e.Result = new Entity.Result { Status = printStatus, Send = sendInfo, Printer = ((Entity.Result)e.Argument).Printer };
        }

        /// <summary>
        /// 得到小票，厨打发送信息
        /// </summary>
        /// <returns></returns>
        List<printSendInfo> GetSendList(int printerID)
        {
            // Takes every queued job for one printer and removes them all under the same lock.
            // This keeps a concurrent AddSendLog from slipping an item in between the read and
            // the removal.
            lock (SendListLocker)
            {
                List<printSendInfo> selectlist = SendList.FindAll(f => f.PrinterID == printerID);
                List<printSendInfo> newSendList = new List<printSendInfo>();
                foreach (var item in selectlist)
                {
                    // Callers receive deep copies, not the objects that were queued.
                    newSendList.Add(item.DeepClone());
                }
                // Uses the same predicate as the FindAll above, so exactly the returned jobs leave
                // the queue. A printer with no jobs gets an empty list.
                SendList.RemoveAll(f => f.PrinterID == printerID);
                return newSendList;
            }
        }

        /// <summary>
        /// 添加需打印信息
        /// </summary>
        /// <param name="sendInfo"></param>
        void AddSendLog(List<printSendInfo> sendInfo)
        {
            lock (SendListLocker)
            {
                // Nothing checks for duplicates, so a job added twice is returned twice by
                // GetSendList.
                SendList.AddRange(sendInfo);
            }
        }

        void AddSuccessLog(List<printLogInfo> logs)
        {
            lock (SuccessLogLocker)
            {
                // Rows are appended as they are, with no duplicate check.
                SuccessLogList.AddRange(logs);
            }
        }

        /// <summary>
        /// True only if every given row matches a printed row on BillNo, DetailID and SID. An empty list
        /// gives true.
        /// </summary>
        bool CheckAllSuccess(List<printLogInfo> logs)
        {
            lock (SuccessLogLocker)
            {
                foreach (var info in logs)
                {
                    // Matching ignores PrinterID. A detail printed on one printer therefore counts
                    // as printed for any row with the same BillNo, DetailID and SID. Each row
                    // scans the whole success list.
                    printLogInfo finds = SuccessLogList.FirstOrDefault(f => f.BillNo == info.BillNo && f.DetailID == info.DetailID && f.SID == info.SID);
                    if (finds == null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
