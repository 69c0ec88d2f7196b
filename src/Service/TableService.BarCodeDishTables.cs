/*
 * Pulls pending scan-to-order dish orders from the server and turns each one into table bill
 * records on this terminal. If the first order's TableID is -1 or -2, the whole batch goes to
 * GenFastFoodByBarCodeDish. Otherwise each order is attached to an open bill on its table, or the
 * table is opened first. Detail rows, memo rows, master totals and pay records are then written in
 * that order, followed by printing and, in settle mode, a saved sale bill and table release. The
 * static GenBarCodeDishWorking flag is true while the method runs and is set false again before
 * every return. IDs of handled orders are collected in orderIDs and sent back to the server at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZalroDex.Entity;


namespace ZalroDex.Service
{
    public partial class TableService
    {
        /// <summary>
        /// 生成码菜
        /// </summary>
        public static void GenTableByBarCodeDish()
        {
            // Raised first so other code can see a run in progress; each of the three exits below
            // clears it again.
            GenBarCodeDishWorking = true;
            List<barCodeDishMxInfo> barCodeDishList = ClientSynRequest.GetBarCodeDishMx();
            // An empty batch clears the flag and returns without sound, writes or a server update.
            if (barCodeDishList.Count <= 0)
            {
                GenBarCodeDishWorking = false;
                return;
            }
            // The notify sound plays whenever this setting is anything other than "关闭"; when it is
            // "关闭", spoken announcements are used instead (the fast-food message and the per-table
            // message further down).
            if (_ZalroDexWeb.SysParainfo.AliPayPlayVoiceTwo != "关闭")
            {
                PlayerNotify();
            }
            // Only the first order decides the mode. If it is fast food, the whole list goes to
            // the fast-food path, including any dine-in orders in it; the loop below also skips
            // -1/-2 orders one by one.
            bool isFastFoodOrder = barCodeDishList[0].TableID == -1 || barCodeDishList[0].TableID == -2;
            //如果是快餐扫码付，跳转到快餐界面处理
            if (isFastFoodOrder)
            {
                //语音播报
                if (_ZalroDexWeb.SysParainfo.AliPayPlayVoiceTwo == "关闭")
                {
                    PlayVoice.Speak("您的订单已准备");
                }
                GenFastFoodByBarCodeDish(barCodeDishList);
                GenBarCodeDishWorking = false;
                return;
            }

            //正餐先保存账单，再处理其余
            string orderIDs = "";
            // Tables and products are loaded once per run and reused for every order in the loop.
            List<tableInfo> tableList = DbService.QueryTableInfo(_ZalroDexWeb.SID);
            List<productInfo> products = DbService.QueryProducts(_ZalroDexWeb.SPID, false);
            //绑台台位列表
            List<int> TableIDList = new List<int>();
            // i counts every order visited, skipped ones included, so i == barCodeDishList.Count
            // marks the last order in the list for the box-print step at the end of the loop.
            var i = 0; //生成订单的个数（for循环）
            foreach (barCodeDishMxInfo barCodeDish in barCodeDishList)
            {
                i++;
                // Orders without dishes are skipped and their IDs are not added to orderIDs, so
                // the server is not told about them.
                if (barCodeDish.DishDetailList.Count <= 0)
                {
                    //点菜列表为空
                    continue;
                }

                if (barCodeDish.TableID == -1 || barCodeDish.TableID == -2)
                {
                    continue;//由前端页面处理
                }

                // Checked inside the loop, so when table mode is not 1 every order is skipped
                // and none is added to orderIDs.
                if (BaseService.GetShowTableMode(_ZalroDexWeb.SID) != ((int)ShowTableMode.Sqlite).ToString())
                {
                    continue;//不显示台位
                }

                // An order already tied to a saved bill counts as done: its ID goes into orderIDs
                // so the server is updated, but nothing is written again.
                List<saleMasterInfo> savedMasters = GetMasterInfoByBarCodeDish(barCodeDish.ID);
                if (savedMasters.Count > 0)
                {
                    orderIDs = orderIDs + barCodeDish.ID + ",";
                    //已经生成过的
                    LogHelper.NotesToFile("已经生成过的" + barCodeDish.ID + "不再生成");
                    continue;
                }
                //是否已在30分钟内生成过码菜
                barCodeDishMxInfo barCodeDishTemp = barCodeDishMxList.FirstOrDefault(p => p.ID == barCodeDish.ID);
                if (barCodeDishTemp != null)
                {
                    // barCodeDishMxList outlives this call, and the age is measured from the
                    // stored order's CreateTime. Example: created 10:00 and seen again at 10:25
                    // gives 25 ≤ 30, so it is skipped. At 10:31 it falls through and is processed
                    // again.
                    if ((DateTime.Now - barCodeDishTemp.CreateTime).TotalMinutes <= 30)
                    {
                        orderIDs = orderIDs + barCodeDish.ID + ",";
                        LogHelper.NotesToFile("已经生成过的" + barCodeDish.ID + "不再生成（30分钟内的）");
                        continue;
                    }
                }
                //在此记录码菜订单
                barCodeDishMxList.Add(barCodeDish);

                tableInfo table = tableList.FirstOrDefault(p => p.ID == barCodeDish.TableID);
                saleMasterInfo newMaster = null;
                int orderType = 0;
                long openMasterId = 0;

              
                // An open bill on the table receives the new dishes. orderType 6 later becomes the
                // bill's ProdChgFlag, and openMasterId keeps this bill's ID for settling.
                var openMasters = GetMasterInfoByTable(barCodeDish.TableID);
                if (openMasters.Count > 0)
                {
                    newMaster = openMasters[0];
                    openMasterId = newMaster.ID;
                    orderType = 6;
                    UpdatOrdernumber(barCodeDish.ordernumber, newMaster.SPID, newMaster.BillNo, Convert.ToInt32(newMaster.TableID ?? 0));

                    if (string.IsNullOrWhiteSpace(newMaster.TableName))
                        newMaster.TableName = table?.Name;
                    LogHelper.NotesToFile("生成码菜GetMasterInfoByTable：GetMasterInfoByTable(barCodeDish.TableID);账单号："+ newMaster.BillNo+"，台名称："+ newMaster.TableName+ ",ordernumber:"+ newMaster.ordernumber+",应收："+newMaster.RRAmt);
                }

                // Filled only when the table is reopened with ScanCodeType other than "否". It is
                // used only to add those earlier dishes to the kitchen print.
                List<saleDetailInfo> appDetailList = new List<saleDetailInfo>();//开台前已点的菜

                if (newMaster == null)
                {
                    //新开台
                    tableInfo tableCopy;
                    // A table missing from the local list cannot be opened, so the order is
                    // skipped without being reported back.
                    if (table == null)
                    {
                        continue;
                    }
                    else
                    {
                        // Cloned so the cached tableList entry is not changed by the person count,
                        // operator and order fields set below.
                        tableCopy = table.DeepClone();
                    }
                    tableCopy.Person = barCodeDish.PersonNum;
                    tableCopy.ActPerson = barCodeDish.PersonNum;
                    tableCopy.OpenTime = barCodeDish.CreateTime;
                    // An operid of 0 means the order carries no operator, so the logged-in user is
                    // used; int.Parse throws if that login ID is not numeric.
                    if (barCodeDish.operid == 0)
                    {
                        tableCopy.OperID = int.Parse(BaseService.GetLoginUserId());
                        tableCopy.OperCode = BaseService.GetLoginUserCode();
                    }
                    else
                    {
                        tableCopy.OperID = barCodeDish.operid;
                        tableCopy.OperCode = barCodeDish.opercode;
                    }
                    tableCopy.BillType = 2;
                    tableCopy.ordernumber = barCodeDish.ordernumber;
                    tableCopy.serveid = barCodeDish.serveid;
                    
                    // ScanCodeType "否" opens with flag 1, anything else with flag 0. Founding's
                    // result is only checked for > 0, and the new bill is then read back from the
                    // table.
                    if (_ZalroDexWeb.SysParainfo.ScanCodeType == "否")
                    {
                        if (Founding(tableCopy, 1) > 0)
                        {
                            var openedMasters = GetMasterInfoByTable(barCodeDish.TableID);
                            if (openedMasters.Count > 0)
                            {
                                newMaster = openedMasters[0];

                            }
                        }
                    }
                    else
                    {
                        if (Founding(tableCopy, 0) > 0)
                        {
                            var openedMasters = GetMasterInfoByTable(barCodeDish.TableID);
                            if (openedMasters.Count > 0)
                            {
                                newMaster = openedMasters[0];
                                //如果闭台了，通过台位绑定码菜流程重新开台，必须添加原先的菜品信息
                                var earlierDetails = GetDetailInfo(newMaster.ID);
                                if (earlierDetails != null && earlierDetails.Count > 0)
                                {
                                    var tablesByNo = DbService.QuerySpecTableInfo(newMaster.TableNo);
                                    var tableRow = new tableInfo();
                                    if (tablesByNo != null && tablesByNo.Count > 0)
                                    {
                                        tableRow = tablesByNo[0];
                                        if (tableRow != null)
                                        {
                                            LogHelper.NotesToFile("tableinfo.TypeID：" + tableRow.TypeID);
                                        }
                                    }
                                    foreach (var item in earlierDetails)
                                    {
                                        LogHelper.NotesToFile(newMaster.TableNo + "添加原菜品" + item.ProductName);
                                        if (tableRow != null)
                                        {
                                            item.TableTypeID = tableRow.TypeID;
                                        }
                                    }
                                    appDetailList.AddRange(earlierDetails);
                                }
                            }
                        }
                    }
                    LogHelper.NotesToFile("生成码菜" + barCodeDish.ordernumber + "_" + "开台完成");
                }

                // Reached when there was no open bill and opening the table failed or could not be
                // read back. The order is skipped and not reported.
                if (newMaster == null)
                {
                    //开台失败
                    LogHelper.NotesToFile("生成码菜：newMaster==null");
                    continue;
                }

                // Running totals of the scanned dishes. They are either added onto the bill, or in
                // settle mode only dscAmt and addAmt are used.
                decimal amt = 0, rramt = 0, addAmt = 0, dscAmt = 0;

                List<ProductWarnInfo> listProdweb = new List<ProductWarnInfo>();
                List<saleDetailInfo> scannedDetails = new List<saleDetailInfo>();//扫码点的菜

                foreach (saleDetailInfo orderedDetail in barCodeDish.DishDetailList)
                {
                    // Each dish is cloned so the incoming order keeps its list as received. The
                    // clone is bound to the bill, marked datatype 3, and takes its discount, print
                    // and label flags from the local product when one matches.
                    var detail = orderedDetail.DeepClone();
                    detail.MasterID = newMaster.ID;
                    detail.datatype = 3;//微信点单
                    productInfo product = products.FirstOrDefault(p => p.ID == detail.ProductID);
                    if (product != null)
                    {
                        detail.DscFlag = product.DscFlag;
                        detail.PrintFlag = product.PrintFlag;
                        detail.LabelFlag = product.LabelFlag;
                    }



                    detail.MachNo = BaseService.GetDeviceCode(_ZalroDexWeb.SID);
                    if (detail.OperID == 0)
                    {
                        detail.OperID = int.Parse(BaseService.GetLoginUserId());
                    }
                    // The default DateTime (year 1) is replaced with 1900-01-01 before the insert;
                    // CancelTime below gets the same treatment.
                    if (detail.PresentTime == new DateTime())
                    {
                        detail.PresentTime = Convert.ToDateTime("1900-01-01 00:00:00.000");
                    }

                    if (detail.CancelTime == new DateTime())
                    {
                        detail.CancelTime = Convert.ToDateTime("1900-01-01 00:00:00.000");
                    }

                    // When two dishes share an ID, only the first goes into scannedDetails. The
                    // amount totals and warning quantities still include every dish.
                    var sameIdDetail = scannedDetails.FirstOrDefault(p => p.ID == detail.ID);
                    if (sameIdDetail == null)
                    {
                        scannedDetails.Add(detail);
                    }

                    amt = amt + detail.Amt;
                    rramt = rramt + detail.RRAmt;
                    addAmt = addAmt + detail.AddAmt;
                    dscAmt = dscAmt + detail.DscAmt;
                    // Warning entries are changed in place in the shared GetProductWarnData list.
                    // A product ordered twice puts the same entry into listProdweb twice, and each
                    // one is later passed to TUpdateGQDT.
                    if (_ZalroDexWeb.main.GetProductWarnData != null)
                    {
                        var warnEntry = _ZalroDexWeb.main.GetProductWarnData.FirstOrDefault(p => p.productid == detail.ProductID);
                        if (warnEntry != null)
                        {
                            warnEntry.saleqty += detail.Qty;
                            listProdweb.Add(warnEntry);
                        }
                    }

                    LogHelper.NotesToFile("生成码菜" + barCodeDish.ordernumber + "_" + orderedDetail.ProductName + "_" + orderedDetail.RRAmt + "_" + amt + "_" + rramt);
                }



                // A negative result from this or any later insert or update skips the rest of the
                // order. Rows already written stay, and the ID is not added to orderIDs.
                if (InsertDetail(scannedDetails) < 0)
                {
                    LogHelper.NotesToFile("生成码菜" + barCodeDish.ordernumber + "_" + "插入明细失败");
                    continue;
                }

                // The bill is read again after the details are stored, and the update below works
                // on that row. ProdChgFlag becomes 6 when dishes were added to an open bill and 0
                // for a newly opened table.
                var storedMasters = GetMasterInfoByTable(barCodeDish.TableID);
                if (storedMasters.Count > 0)
                {
                    newMaster = storedMasters[0];
                    openMasterId = newMaster.ID;
                    //根据实际菜状态累加
                    newMaster.ProdChgFlag = orderType;
                    newMaster.TableName = table?.Name;
                }

                string remark = string.Empty;
                string memoList = string.Empty;
                List<saleMemoInfo> saleComboMemoList = new List<saleMemoInfo>();//特殊做法子表
                foreach (saleDetailInfo orderedDetail in scannedDetails)
                {
                    foreach (saleMemoInfo memo in orderedDetail.SaleMemoList)
                    {
                        // Each memo is linked to its detail's bill and ID. Each also adds an
                        // OLpayInfo to the shared OLpayList, carrying the first payment's
                        // ClientSN, or "" when the order is unpaid.
                        memo.MasterID = orderedDetail.MasterID;
                        memo.DetailID = orderedDetail.ID;
                        saleComboMemoList.Add(memo);

                        OLpayInfo olPay = new OLpayInfo();
                        olPay.BillNo = barCodeDish.DishPayList.Count() > 0 ? barCodeDish.DishPayList.First().ClientSN : "";
                        olPay.MasterID = memo.MasterID;
                        olPay.DetailID = memo.DetailID;
                        olPay.memoName = string.IsNullOrWhiteSpace(memo.MemoName) ? "" : memo.MemoName;
                        olPay.Price = memo.Price ?? 0;
                        olPay.CDStatue = 1;
                        olPay.XPStatue = 1;
                        olPay.Qty = memo.Qty;
                        _ZalroDexWeb.OLpayList.Add(olPay);//保存上传小票打印机的信息

                    }
                }

                if (InsertMemo(saleComboMemoList) < 0)
                {
                    LogHelper.NotesToFile("生成码菜" + barCodeDish.ordernumber + "_" + "插入做法子表失败");
                    continue;
                }
                #region 社保卡绑台
                // Settle mode means QRCodeClearTable "是" and the order has payments. The bill
                // takes the order's own Amt and RRAmt, minus addAmt from Amt (order Amt 100 with
                // addAmt 20 gives 80). Otherwise nulls become 0 and the scanned totals are added
                // on (RRAmt 50 plus 30 gives 80).
                if (_ZalroDexWeb.SysParainfo.QRCodeClearTable == "是" && barCodeDish.DishPayList.Count > 0)
                {
                    newMaster.Amt = barCodeDish.Amt;
                    newMaster.RRAmt = barCodeDish.RRAmt;
                    newMaster.DscAmt = dscAmt;
                    if (addAmt != 0)//社保绿色通道
                    {
                        //包含社保绿色通道
                        newMaster.Amt = newMaster.Amt - addAmt;
                    }
                }
                else
                {
                    if (newMaster.RRAmt == null)
                        newMaster.RRAmt = 0;
                    if (newMaster.Amt == null)
                        newMaster.Amt = 0;
                    if (newMaster.DscAmt == null)
                        newMaster.DscAmt = 0;

                    newMaster.Amt += amt;
                    newMaster.RRAmt += rramt;
                    newMaster.DscAmt += dscAmt;
                }
                #endregion
                newMaster.AddAmt += addAmt;
                newMaster.BarCodeDishID = barCodeDish.ID;
                newMaster.MachNo = BaseService.GetDeviceCode(_ZalroDexWeb.SID);
                if (!string.IsNullOrWhiteSpace(barCodeDish.Remark))
                {
                    newMaster.PrintRemark = barCodeDish.Remark;
                    newMaster.Remark = barCodeDish.Remark;
                }
                // RealBillNo is the first payment's ClientSN, or "" for an unpaid order.
                newMaster.RealBillNo = barCodeDish.DishPayList.Count() > 0 ? barCodeDish.DishPayList.First().ClientSN : "";
                newMaster.ordernumber = barCodeDish.ordernumber;


                #region 通过台位码绑台的订单，是自动推送至后台打印小票的
                // makeflag follows the same ScanCodeType test that chose the Founding flag above:
                // 1 for "否", otherwise 0.
                if (_ZalroDexWeb.SysParainfo.ScanCodeType == "否")
                {
                    newMaster.makeflag = 1;
                }
                else
                {
                    newMaster.makeflag = 0;
                }
                #endregion
                #region 更新客户信息
                // Member details are saved locally and linked to the bill before the master
                // update, so the stored bill carries the MemberID.
                if (barCodeDish.memberPayInfo != null)
                {
                    //更新会员信息，用于传小票回显
                    DbService.UpdateMemberInfo(barCodeDish.memberPayInfo);
                    newMaster.MemberID = barCodeDish.memberPayInfo.ID;
                    
                }
                #endregion
                // The bill is stored before the pay records. A MemberID taken from a payment below
                // changes only the in-memory bill used for printing and settling.
                if (UpdateMaster(newMaster) < 0)
                {
                    LogHelper.NotesToFile("生成码菜" + barCodeDish.ordernumber + "_" + "更新主表失败");
                    continue;
                }

                //生成支付方式
                if (barCodeDish.DishPayList.Count > 0)
                {

                    foreach (barCodeTablePayMxInfo payMx in barCodeDish.DishPayList)
                    {
                        payMx.MasterID = newMaster.ID;
                        //更新会员信息，用于传小票回显
                        if (payMx.MemberID > 0)
                        {
                            newMaster.MemberID = payMx.MemberID;
                        }
                    }
                    // A failed pay insert skips warning updates, reporting, printing and settling
                    // for this order.
                    if (InsertAppPayRecord(barCodeDish.DishPayList) < 0)
                    {
                        continue;
                    }
                }

                //更新产品微信售卖量
                if (listProdweb.Count() > 0)
                {
                    foreach (ProductWarnInfo warnEntry in listProdweb)
                    {
                        TUpdateGQDT(warnEntry);
                    }
                }

                // Reached only when every write for this order succeeded.
                orderIDs = orderIDs + barCodeDish.ID + ",";

                #region 语音播报 微信扫码播报功能
                if (_ZalroDexWeb.SysParainfo.AliPayPlayVoiceTwo == "关闭")
                {
                    PlayVoice.Speak("微信" + table?.Code + "桌生成新的码菜");
                }
                #endregion

                #region 打印点单内容
                // In settle mode this print log is skipped; the settle block writes it after the
                // bill gets its new ID. Otherwise earlier dishes from a reopened table are
                // appended here, so the label print and receipt below also see them.
                if (!(_ZalroDexWeb.SysParainfo.QRCodeClearTable == "是" && barCodeDish.DishPayList.Count > 0))
                {
                    if (appDetailList.Count > 0)
                    {
                        scannedDetails.AddRange(appDetailList);
                    }

                    PrintService pService = new PrintService();
                    pService.SavePrintLogOld(newMaster, scannedDetails);
                }
                #endregion
                #region APP交易门店扫一扫打印点单小票
                // Built for every order from the pay records with their NetAmount; it is empty for
                // unpaid orders and is reused by the receipt and the settle block.
                var payList = new List<salePayWayInfo>();
                foreach (var pay in barCodeDish.DishPayList)
                {
                    var saleWay = new salePayWayInfo(pay, pay.NetAmount);
                    payList.Add(saleWay);
                }
                // The label print runs for every order that reaches this point, whatever the
                // settings.
                LptControl.ScanCodePrintLabelInfo(newMaster, scannedDetails, false, false, true, false);
                #endregion
                #region 商米打印机自动打印小票内容
                //自动打印，参数设置，收银台自动打印小票
                if (_ZalroDexWeb.SysParainfo.QRCodePrintReceipt == "是" && barCodeDish.DishPayList.Count > 0)
                {
                    // A receipt here only when QRCodePrintReceipt is "是" and the table is not
                    // cleared; the cleared case prints inside the settle block when the setting is
                    // "是".
                    if (!(_ZalroDexWeb.SysParainfo.QRCodeClearTable == "是" && barCodeDish.DishPayList.Count > 0))
                    {
                        if (barCodeDish.memberPayInfo != null)
                        {
                            _ZalroDexWeb.memberPayInfo = barCodeDish.memberPayInfo;
                        }
                        else
                        {
                            _ZalroDexWeb.memberPayInfo = null;
                        }
                        // The shared memberPayInfo is set or cleared just before the call so it
                        // matches this order. Copies are passed so the printer works on a snapshot
                        // of the bill, dishes and payments.
                        LptControl.PrintScanPaymentInfoPushDrawer(newMaster.DeepClone(), scannedDetails.DeepClone(), payList.DeepClone(), false, false, true, false);
                    }
                }
                #endregion

                // TableID.Value throws if the stored bill has no TableID.
                TableIDList.Add(newMaster.TableID.Value);

                #region 社保卡绑台支付后生成账单并释放桌台
                // Settle block: the same bill object is stamped with a new BillNo, current
                // operator, times and status, and inserted as a sale bill. Details, memos and pay
                // lines are then re-pointed to the stored ID and inserted.
                if (_ZalroDexWeb.SysParainfo.QRCodeClearTable == "是" && barCodeDish.DishPayList.Count > 0)
                {
                    LogHelper.NotesToFile("开始生成账单，ordernumber：" + barCodeDish.ordernumber);
                    newMaster.SID = _ZalroDexWeb.SID;
                    newMaster.SPID = _ZalroDexWeb.SPID;
                    newMaster.BillNo = _ZalroDexWeb.main.GetBillNo();
                    newMaster.PayID = _ZalroDexWeb.main.loginUserID;
                    newMaster.OperID = _ZalroDexWeb.main.loginUserID;
                    newMaster.WDate = DateTime.Now;
                    newMaster.UPFlag = 0;
                    newMaster.HandOverFlag = 0;
                    newMaster.MachNo = _ZalroDexWeb.main.devicecode;
                    newMaster.DscID = 0;
                    newMaster.DscOperID = 0;
                    newMaster.Discount = 0;
                    newMaster.Status = 1;
                    newMaster.SaleType = 1;
                    newMaster.CreateTime = DateTime.Now;
                    newMaster.PayTime = BaseService.GetNow();
                    newMaster.BillType = 2;
                    newMaster.SuspendFlag = 0;
                    //1在用餐前打印，-1在用餐后打印,3已打印
                    newMaster.prnreceiptflag = -1;
                    //生成账单
                    DbService.InsertSaleMasterInfo(newMaster);
                    LogHelper.NotesToFile("开始保存账单，ordernumber：" + barCodeDish.ordernumber + "，BillNo：" + newMaster.BillNo + "，应收：" + newMaster.RRAmt);
                    // If the stored sale bill has a different ID, that ID replaces newMaster.ID
                    // before the child rows are linked; openMasterId still holds the open bill's
                    // ID.
                    int saleMasterID = DbService.GetSaleMasterID(newMaster);
                    if (saleMasterID > 0 && saleMasterID != newMaster.ID)
                    {
                        newMaster.ID = saleMasterID;
                    }
                    //生成账单详情
                    foreach (saleDetailInfo item in scannedDetails)
                    {
                        item.MasterID = newMaster.ID;
                    }
                    DbService.InsertSaleDetailInfo(scannedDetails);
                    LogHelper.NotesToFile("开始保存账单详情，ordernumber：" + barCodeDish.ordernumber + "，BillNo：" + newMaster.BillNo + "，账单详情数量：" + scannedDetails.Count());
                    //做法子表
                    List<saleMemoInfo> memolist = new List<saleMemoInfo>();
                    foreach (saleDetailInfo item in scannedDetails)
                    {
                        foreach (saleMemoInfo memo in item.SaleMemoList)
                        {
                            memo.MasterID = newMaster.ID;
                            memo.DetailID = item.ID;
                            memolist.Add(memo);
                        }
                    }
                    DbService.InsertSaleDetailMemoInfo(memolist);
                    LogHelper.NotesToFile("开始保存账单详情子表，ordernumber：" + barCodeDish.ordernumber + "，BillNo：" + newMaster.BillNo + "，账单详情子表数量：" + memolist.Count());
                    foreach (salePayWayInfo pay in payList)
                    {
                        pay.MasterID = newMaster.ID;
                    }
                    //生成支付行
                    DbService.InsertSalePaWayInfo(payList);
                    LogHelper.NotesToFile("开始保存账单支付明细表，ordernumber：" + barCodeDish.ordernumber + "，BillNo：" + newMaster.BillNo + "，账单支付明细数量：" + payList.Count());
                    if (_ZalroDexWeb.SysParainfo.TableToBeCleared == "是")
                    {
                        // openMasterId is the open bill's ID taken before this block; the table is
                        // either marked to be cleared or released at once, depending on
                        // TableToBeCleared.
                        UpdateToBeCleared(openMasterId);
                    }
                    else
                    {
                        //清台 解除副卡冻结金额，关闭openMasterId台位
                        DepositService.ReturnBySettle(openMasterId, null);
                        //删除大台缓存表
                        DbService.DeleteDaTaiTableInfo(newMaster.TableID.Value);
                        DeleteDaTaiTableInfo(newMaster.TableID.Value);
                        //删除账单缓存表(传入账单ID)
                        DeleteSaleInfo(openMasterId);
                        LogHelper.NotesToFile("社保卡绑台已发生消费，释放桌台_" + barCodeDish.ordernumber);
                    }
                    // The box-item print runs on its own background STA thread only for a positive
                    // TableID; any error starting it is ignored.
                    if (newMaster.TableID > 0)
                    {
                        try
                        {
                            Thread boxPrint = new Thread(() => _ZalroDexWeb.main.ASynPrintBoxItemInfo(newMaster.TableID.Value));
                            boxPrint.SetApartmentState(ApartmentState.STA);
                            boxPrint.IsBackground = true;
                            boxPrint.Start();
                        }
                        catch { }
                    }
                    //自动打印，参数设置，收银台自动打印小票
                    if (_ZalroDexWeb.SysParainfo.QRCodePrintReceipt == "是")
                    {
                        if (barCodeDish.memberPayInfo != null)
                        {
                            _ZalroDexWeb.memberPayInfo = barCodeDish.memberPayInfo;
                        }
                        else
                        {
                            _ZalroDexWeb.memberPayInfo = null;
                        }
                        LptControl.PrintScanPaymentInfoPushDrawer(newMaster.DeepClone(), scannedDetails.DeepClone(), payList.DeepClone(), false, false, true, false);
                    }
                    // type1 takes the current type before the bill number is advanced and
                    // refreshed for the next sale.
                    _ZalroDexWeb.main.type1 = _ZalroDexWeb.main.type;
                    //保存成功后更新账单号
                    _ZalroDexWeb.main.UpdateOrderNo();
                    _ZalroDexWeb.main.RefreshBillNo();

                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(newMaster, scannedDetails);
                }
                #endregion

                // Every order that gets this far, except the last one in the list, starts a
                // background box-item print for its table. A one-second pause follows before the
                // next order.
                if (i != barCodeDishList.Count)
                {
                    Thread print = new Thread(() => _ZalroDexWeb.main.ASynPrintBoxItemInfo(barCodeDish.TableID));
                    print.SetApartmentState(ApartmentState.STA);
                    print.IsBackground = true;
                    print.Start();
                    Thread.Sleep(1000);
                }
            }


            // Upload workers start only when online, once for the whole batch; any exception they
            // throw at start is ignored.
            if (_ZalroDexWeb.main.IsOnLine)
            {
                try
                {
                    _ZalroDexWeb.main.RunUpLoadBWorker();
                    if (GlobalData.tableMain != null)
                    {
                        GlobalData.tableMain.RunUpLoadGQDatasBWorker();
                    }
                }
                catch { }
            }

            // "12,15," is trimmed to "12,15" and sent on a background thread, so the method does
            // not wait for the server.
            if (!string.IsNullOrWhiteSpace(orderIDs))
            {
                orderIDs = orderIDs.TrimEnd(',');
                Thread MsgPush = new Thread(() => ClientSynRequest.BarCodeDishUpdate(orderIDs));
                MsgPush.SetApartmentState(ApartmentState.STA);
                MsgPush.IsBackground = true;
                MsgPush.Start();
            }
            // Normal exit of the dine-in path: the working flag is cleared after the report thread
            // has been started.
            GenBarCodeDishWorking = false;
        }


    }
}
