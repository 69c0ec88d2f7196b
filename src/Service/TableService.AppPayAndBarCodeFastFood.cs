/*
 * Turns paid H5 fast-food orders into stored, printed and uploaded sales, and records and reads
 * back app-side payment rows. InsertAppPayRecord writes one barcoderecordinfo row per payment
 * item, and GetAppPayRecordInfo reads the rows for one master id that are not soft-deleted.
 * GenFastFoodByBarCodeDish checks each order against the sale tables and the shared
 * barCodeDishMxList cache, then writes one sale in this order: master, detail lines (with an
 * optional packing-fee line), memos, takeaway flow and payments. It then updates the master,
 * prints, and may start an upload. The ids of handled or already-present orders are collected and
 * sent to ClientSynRequest.BarCodeDishUpdate on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using ZalroDex.Entity;
using log4net;
using ZalroDex.Controls;
using Newtonsoft.Json;
using System.Threading;


namespace ZalroDex.Service
{
    /// <summary>
    /// APP端支付记录信息
    /// </summary>
    public partial class TableService
    {
        /// <summary>
        /// 保存APP端支付记录
        /// </summary>
        /// <param name="payList"></param>
        public static int InsertAppPayRecord(List<barCodeTablePayMxInfo> payList)
        {
            // An empty list counts as success and touches no table.
            if (payList.Count==0)
            {
                return 1;
            }
                
            // The column list and the parameter list match by position, so PayType takes @PayWay,
            // SubPayType takes @SubPayWay, Amt takes @TotalAmount and NetAmt takes @NetAmount.
            string sql = "insert into barcoderecordinfo(BizType,SID,SPID,TableID,TradeNo,ClientSN,BarCodeDishID,PayType,SubPayType,Amt,NetAmt,MasterID,PayCode,PayName,Voucher,MemberID,apppayid,wdate,temppaymentid,changeamt,operid)";
            sql += "values(@BizType,@SID,@SPID,@TableID,@TradeNo,@ClientSN,@BarCodeDishID,@PayWay,@SubPayWay,@TotalAmount,@NetAmount,@MasterID,@PayCode,@PayName,@Voucher,@MemberID,@apppayid,@wdate,@temppaymentid,@changeamt,@operid)";
            // Each item is a separate ExecuteSql call with its own parameter array, so the rows
            // are not written as one batch.
            foreach (var item in payList)
            {
                // BarCodeDishID is filled from item.SN, and wdate is the local clock formatted as
                // text at the moment the row is built.
                SqlParameter[] sqlParameters = {
                                              new SqlParameter("@BizType", item.BizType),
                                              new SqlParameter("@SID", item.SID),
                                              new SqlParameter("@SPID", item.SPID),
                                              new SqlParameter("@TableID", item.TableID),
                                              new SqlParameter("@BarCodeDishID", item.SN),
                                              new SqlParameter("@ClientSN", item.ClientSN),
                                              new SqlParameter("@TradeNo", item.TradeNo),
                                              new SqlParameter("@PayWay", item.PayWay),
                                              new SqlParameter("@SubPayWay", item.SubPayWay),
                                              new SqlParameter("@TotalAmount",item.TotalAmount),
                                              new SqlParameter("@NetAmount",item.NetAmount),
                                              new SqlParameter("@MasterID",item.MasterID),
                                              new SqlParameter("@PayCode",item.PayCode),
                                              new SqlParameter("@PayName",item.PayName),
                                              new SqlParameter("@Voucher",item.Voucher),
                                              new SqlParameter("@MemberID",item.MemberID),
                                              new SqlParameter("@apppayid",item.apppayid),
                                              new SqlParameter("@wdate",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                              new SqlParameter("@temppaymentid",item.temppaymentid),
                                              new SqlParameter("@changeamt",item.changeamt),
                                              new SqlParameter("@operid",item.operid)
            };

                try
                {
                    // If any row fails, the error is shown to the user and the method stops with
                    // -1. Rows inserted before the failing one are not undone by this method, and
                    // later items are not attempted.
                    SqlDbUtils.ExecuteSql(sql, sqlParameters);
                }
                catch (Exception ex)
                {
                    CMessageBox.Show(ex.Message);
                    return -1;
                }
 
            }
            // 1 is returned only after every item has been inserted.
            return 1;
        }
        /// <summary>
        /// 获取APP端支付记录
        /// </summary>
        /// <param name="masterid"></param>
        /// <returns></returns>
        public static List<barCodeTablePayMxInfo> GetAppPayRecordInfo(long masterid)
        {
            List<barCodeTablePayMxInfo> list = new List<barCodeTablePayMxInfo>();
            // Only rows whose softdelete is 0 and whose masterid equals the given value are
            // returned, mapped by ExecuteList to barCodeTablePayMxInfo.
            string sql = "select * from barcoderecordinfo where softdelete=0 and masterid=" + masterid.ToString();
            return SqlDbUtils.ExecuteList<barCodeTablePayMxInfo>(sql);
        }
        /// <summary>
        /// Turns paid takeaway (TableID -1) or self-service (TableID -2) orders into finished
        /// fast-food sales. For each order it writes the master, detail lines, memos, takeaway flow
        /// and payments, then prints and starts upload. At the end the handled order ids are passed
        /// to ClientSynRequest.BarCodeDishUpdate.
        /// </summary>
        public static void GenFastFoodByBarCodeDish(List<barCodeDishMxInfo> dishList)
        {
            // Collects order ids as "id," pieces, for example "12,15,", and trims the trailing
            // comma before the sync call at the end.
            string orderIds = "";
            // The product catalog for the current shop is loaded once and reused to copy flags
            // onto every detail line.
            List<productInfo> products = DbService.QueryProducts(fncp.SPID, false);
            // Counts every dish in the list, including skipped ones, so it matches the dish's
            // position for the last-item check further down.
            int orderIndex = 0;
            foreach (var dish in dishList)
            {
                orderIndex = orderIndex + 1;

                // Orders with no lines, a table id other than -1 or -2, or no payments are skipped
                // and are not reported back.
                if(dish.DishDetailList.Count<=0)
                {
                    continue;
                }
                if (!(dish.TableID == -1 || dish.TableID == -2))
                {
                    continue;
                }
                if (dish.DishPayList == null || dish.DishPayList.Count <= 0)
                {
                    continue;
                }

                // An order that already has a sale master is not written again, but its id is
                // still reported so the server side gets updated.
                int count = DbService.GetSaleMasterCountByOrderID(dish.ID);

                if (count > 0)
                {
                    orderIds = orderIds + dish.ID.ToString() + ",";
                    VmPosOperation.NotesToFile(DateTime.Now.ToString() + "  barcodedish记录生成   " + dish.ID.ToString() + "交易生成");
                    continue;
                }
                // The cache check compares against the cached dish's own CreateTime. A match
                // created within 30 minutes is skipped and reported. An older match falls through
                // and is processed again.
                var cachedDish = barCodeDishMxList.FirstOrDefault(m => m.ID == dish.ID);
                if (cachedDish != null)
                {
                    if ((DateTime.Now - cachedDish.CreateTime).TotalMinutes <= 30)//存在 但是已经修改
                    {
                        orderIds = orderIds + dish.ID.ToString() + ",";
                        VmPosOperation.NotesToFile(DateTime.Now.ToString() + "  barcodedish记录存在不作处理   " + dish.ID.ToString() + "交易已经生成");
                        continue;
                    }
                }
              
                // The dish is cached before any sale rows are written, so a second call in the
                // same window sees it even if writing stops partway.
                barCodeDishMxList.Add(dish);

                // These totals are summed over the cloned detail lines. When there is a packing
                // fee they exclude it, because the fee has been taken off the first line before
                // the loop.
                decimal subtotalRRAmt = 0;//原单价*数量
                decimal subtotalAddAmt = 0;//加价*数量
                decimal subtotalPresentAmt = 0;
                decimal subtotalDscAmt = 0;//折扣
                decimal subtotalOtherAmt = 0;
                decimal subtotalDecAmt = 0;//抹零
                decimal subtotalAmt = 0;//实际成交金额=加价的单价*数量*折扣+其他服务费=每项实际支付金额

                List<ProductWarnInfo> warnEntries = new List<ProductWarnInfo>();
                List<saleDetailInfo> details = new List<saleDetailInfo>();
                decimal bagFee = 0;
                // For mealtype 2 with a positive bag amount, the fee is taken off the first detail
                // line of the input dish itself, which is also the object held in the cache. For
                // example, a first line with Amt 30 and a fee of 2 becomes 28. The fee returns as
                // a separate line after the master insert.
                if (dish.mealtype == 2 && dish.bagamttt > 0 && dish.DishDetailList.Count() > 0)
                {
                    bagFee = (decimal)dish.bagamttt;
                    dish.DishDetailList[0].RRAmt -= bagFee;
                    dish.DishDetailList[0].AddAmt -= bagFee;
                    dish.DishDetailList[0].Amt -= bagFee;
                }

                foreach (var d in dish.DishDetailList)
                {
                    // Lines are deep-cloned, so the flag, machine and operator changes below stay
                    // off the input dish. A line whose product is not in the catalog keeps its
                    // incoming flags.
                    var detail = d.DeepClone();
                    var product = products.FirstOrDefault(m => m.ID == detail.ProductID);
                    if (product != null)
                    {
                        detail.DscFlag = product.DscFlag;
                        detail.PrintFlag = product.PrintFlag;
                        detail.LabelFlag = product.LabelFlag;
                    }
                    detail.MachNo = BaseService.GetDeviceCode(fncp.SID);
                    // An operator id of 0 is replaced with the logged-in user's id, which is
                    // parsed from text.
                    if (detail.OperID == 0)
                    {
                        detail.OperID = int.Parse(BaseService.GetLoginUserId());
                    }
                    // Every line is stored, as every line is added to the totals below.
                    details.Add(detail);
                    subtotalRRAmt = subtotalRRAmt + detail.RRAmt;
                    subtotalAddAmt = subtotalAddAmt + detail.AddAmt;
                    subtotalPresentAmt = subtotalPresentAmt + detail.PresentAmt;
                    subtotalDscAmt = subtotalDscAmt + detail.DscAmt;
                    subtotalOtherAmt = subtotalOtherAmt + detail.OtherAmt;
                    subtotalDecAmt = subtotalDecAmt + detail.DecAmt.Value;
                    subtotalAmt = subtotalAmt + detail.Amt;

                    // The warning entry is the shared object from GetProductWarnData, so saleqty
                    // grows in place. A product that appears on two lines is added to warnEntries
                    // twice.
                    if (fncp.main.GetProductWarnData != null)
                    {
                        var warn = fncp.main.GetProductWarnData.FirstOrDefault(m => m.productid == detail.ProductID);
                        if (warn != null)
                        {
                            warn.saleqty = warn.saleqty + detail.Qty;
                            warnEntries.Add(warn);
                        }
                    }

                }
                List<salePayWayInfo> payments = new List<salePayWayInfo>();
                foreach (var p in dish.DishPayList)
                {
                    // Each payment is built from the app payment record with its TotalAmount as
                    // the paid amount.
                    salePayWayInfo payway = new salePayWayInfo(p, p.TotalAmount);
                    payments.Add(payway);
                }

                // No sale is written unless the order has at least one detail line and one
                // payment.
                if (details.Count > 0 && payments.Count > 0)
                {
                    #region M-SaleMasterInfo
                    saleMasterInfo master = new saleMasterInfo();
                    master.SID = fncp.SID;
                    master.SPID = fncp.SPID;
                    master.BillNo = fncp.main.BillNo;
                    master.PayID = fncp.main.loginUserID;
                    master.OperID = fncp.main.loginUserID;
                    master.WDate = DateTime.Now;
                    master.UPFlag = (int)UPFlag.NoAction;
                    // Self-service orders (-2) get no to-go flag, while takeaway orders (-1) are
                    // marked TakeOut.
                    if (dish.TableID == -2)
                    {
                        master.ToGoFlag = (int)ToGoFlag.NoAction;
                    }
                    else
                    {
                        master.ToGoFlag = (int)ToGoFlag.TakeOut;
                    }
                    master.HandOverFlag = (int)HandOver.NoAction;
                    master.MachNo = fncp.main.devicecode;
                    master.DscID = 0;
                    master.DscOperID = 0;
                    master.Discount = 0;
                    master.Status = (int)PayStatus.HadPay;
                    master.SaleType = (int)SaleType.FastFood;
                    master.CreateTime = DateTime.Now;
                    // PayTime comes from BaseService.GetNow, while WDate and CreateTime use the
                    // local clock.
                    master.PayTime = BaseService.GetNow();
                    master.PayID = fncp.main.loginUserID;
                    master.RRAmt = subtotalRRAmt;
                    master.Amt = subtotalAmt;
                    master.PresentAmt = subtotalPresentAmt;
                    master.DscAmt = subtotalDscAmt;
                    master.OtherAmt = subtotalOtherAmt;
                    master.DecAmt = subtotalDecAmt;
                    master.AddAmt = subtotalAddAmt;
                    master.BillType = (int)BillType.Mix;
                    master.TakeOut = (int)TakeOutType.H5Cashier;
                    master.TakeOutOrder = dish.SerialCode.ToString();
                    // The table number shown for H5 orders is the H5 prefix followed by the
                    // order's serial code.
                    master.TableNo = Constants.H5OrderTableName + dish.SerialCode.ToString();
                    master.PrintReceiptType = 1;
                    master.PrintRemark = dish.Remark;
                    master.Remark = dish.Remark;
                    master.address = dish.address;
                    master.customername = dish.customername;
                    master.tel = dish.tel;
                    master.ordernumber = dish.ordernumber;
                    master.BarCodeDishID = dish.ID;
                    master.makeflag = 1;
                    master.prnreceiptflag = -1;
                    // The member record is updated before the master insert, and the member id is
                    // copied onto the master.
                    if (dish.memberPayInfo != null)
                    {
                        DbService.UpdateMemberInfo(dish.memberPayInfo);
                        master.MemberID = dish.memberPayInfo.ID;
                    }
                    // master.ID is read after this insert to link the details, memos, to-go flow
                    // and payments, so those writes have to follow it.
                    DbService.InsertSaleMasterInfo(master);
                    #endregion

                    //更新saledetail的masterID
                    foreach (var detail in details)
                    {
                        detail.MasterID = master.ID;
                    }
                    saleDetailInfo bagdetail = null;
                    // The packing fee becomes its own one-quantity line built from a product with
                    // id 0 and the PackageProduct code, with Amt and RRAmt both equal to the fee.
                    // It is linked to the master and added to details before the detail insert.
                    if (bagFee > 0)
                    {
                        productInfo bagProduct = new productInfo(0);
                        bagProduct.GoodsName = "打包费";
                        bagProduct.Name = "打包费";
                        bagProduct.Code = Constants.PackageProduct;
                        bagProduct.TM = Constants.PackageProduct;
                        bagProduct.GoodsPrice = bagFee;
                        bagProduct.Price1 = bagFee;
                        bagProduct.MPrice1 = bagFee;
                        billItemInfo bagItem = new billItemInfo(bagProduct);
                        bagdetail = new saleDetailInfo(bagItem);
                        bagdetail.MasterID = master.ID;
                        bagdetail.Qty =1;
                        bagdetail.Amt = bagFee;
                        bagdetail.RRAmt = bagFee;
                        details.Add(bagdetail);
                    }
                    // The bag line, if any, is stored together with the real lines in one call.
                    DbService.InsertSaleDetailInfo(details);

                    #region MZ-SaleDetailMemoInfo
                    //复制后用于打印
                    List<saleDetailInfo> printDetails = details.DeepClone();
                    // The print copy above is taken before the memo ids are assigned. detail.ID is
                    // read after InsertSaleDetailInfo, so each memo gets whatever id that insert
                    // left on its line.
                    List<saleMemoInfo> memolist = new List<saleMemoInfo>();
                    foreach (var detail in details)
                    {
                        foreach (var memo in detail.SaleMemoList)
                        {
                            memo.MasterID = master.ID;
                            memo.DetailID = detail.ID;
                            memolist.Add(memo);
                        }
                    }
                    DbService.InsertSaleDetailMemoInfo(memolist);
                    #endregion

                    #region togoflowinfo
                    togoflowInfo toGoFlow = new togoflowInfo();
                    toGoFlow.MasterID = master.ID;
                    // Inside this branch payments is never empty, so the flow status is set to
                    // HadTake.
                    if (payments.Count > 0)
                    {
                        toGoFlow.Status = (int)ToGoFlag.HadTake; //已取餐
                    }
                    else
                    {
                        toGoFlow.Status = (int)ToGoFlag.Booking;  //未取餐
                    }
                    toGoFlow.Address = dish.address;
                    toGoFlow.Name = dish.customername;
                    toGoFlow.Mobile = dish.tel;
                    if (!string.IsNullOrWhiteSpace(toGoFlow.Address))
                    {
                        // A spelling of the address is stored only when an address is present.
                        toGoFlow.Spell = BaseService.GetChineseSpell(toGoFlow.Address);
                    }
                    DbService.InsertToGoFlow(toGoFlow);
                    #endregion

                    #region MP-salePayWayInfo
                    //更新支付方式的masterID
                    foreach (var payment in payments)
                    {
                        // Payments are linked to the master only here, after the master insert,
                        // and are then stored.
                        payment.MasterID = master.ID;
                    }
                    DbService.InsertSalePaWayInfo(payments);
                    #endregion

                    if (bagFee > 0)
                    {
                        decimal totalAmt = 0;
                        decimal totalRRAmt= 0;
                        foreach (var detail in details)
                        {
                            totalAmt = totalAmt +detail.Amt;//支付总和
                            totalRRAmt = totalRRAmt + detail.RRAmt;
                        }
                        master.Amt = totalAmt;
                        master.RRAmt = totalRRAmt;

                    }

                    //支付成功后
                    //主体信息更新
                    if (bagFee > 0)
                    {
                        // The second argument tells the update whether a packing-fee line was
                        // added.
                        DbService.UpdateMasterInfoAfterSave(master,true);
                    }
                    else
                    {
                        DbService.UpdateMasterInfoAfterSave(master, false);
                    }  

                    //外卖换时间更新
                    if (BaseService.GetShowTableMode(fncp.SID) == ShowTableMode.GQDishTime.GetHashCode().ToString() && warnEntries.Count() > 0)
                    {
                        // Dish-time updates run once per warning entry, so a product counted twice
                        // is updated twice.
                        foreach (var p in warnEntries)
                        {
                            TUpdateGQDT(p);
                        }
                    }
                    // The order is reported as done once its sale rows are written.
                    orderIds = orderIds + dish.ID.ToString() + ",";

                    //更新订单号
                    fncp.main.UpdateOrderNo();

                    //刷新单据号
                    fncp.main.RefreshBillNo();

                    // A missing order number on the master is filled from the first dish in the
                    // whole list, not from the current dish.
                    var printService = new PrintService();

                    if (string.IsNullOrWhiteSpace(master.ordernumber) && dishList.Count()>0)
                    {
                        master.ordernumber = dishList.First().ordernumber;
                    }
                    // A failure while writing the log line is swallowed, so printing still runs.
                    try
                    {
                        VmPosOperation.NotesToFile(DateTime.Now.ToString() + "  barcodedish记录生成   " + master.BarCodeDishID.ToString() + "交易生成"+ master.BillNo + "detailscount" + details.Count);

                    }
                    catch
                    {
                    }
                    // Label printing gets the live details, while payment printing gets the copy
                    // taken before the memo ids were set.
                    printService.SavePrintLogOld(master, details);
                    LptControl.ScanCodePrintLabelInfo(master, details, false, false, true, false);
                    // The global member payment info is set to this order's member, or cleared,
                    // just before the payment print, so a previous order's member is not left in
                    // place.
                    if (dish.memberPayInfo != null)
                    {
                        fncp.memberPayInfo = dish.memberPayInfo;
                    }
                    else
                    {
                        fncp.memberPayInfo = null;
                    }
                    LptControl.PrintPaymentInfoPushDrawer(master, printDetails, payments, false, false, true, false);

                    // For every order except the last position in the list, OpenCSwithTime runs on
                    // a background STA thread, followed by a one-second pause before the next
                    // order.
                    if (!(orderIndex == dishList.Count))
                    {
                        Thread thread = new Thread(dish.OpenCSwithTime);
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();//启动线程1
                        System.Threading.Thread.Sleep(1000);
                    }

                    //尝试自动上传数据
                    if (fncp.main.IsOnLine)
                    {
                        // Upload errors are swallowed, so the order still counts as handled and
                        // the loop continues.
                        try
                        {
                            fncp.main.RunUpLoadBWorker();
                            if (BaseService.GetShowTableMode(fncp.SID) == ShowTableMode.GQDishTime.GetHashCode().ToString() && GlobalData.tableMain != null)
                            {
                                GlobalData.tableMain.RunUpLoadGQDatasBWorker();
                            }                            
                        }
                        catch
                        {

                        }
                    }
                }
            }

            // If at least one id was collected, the trimmed list such as "12,15" is sent on a
            // background STA thread, and the method returns without waiting for it.
            if (!string.IsNullOrWhiteSpace(orderIds))
            {
                orderIds = orderIds.TrimEnd(',');
                Thread thread = new Thread(() =>
                {
                    ClientSynRequest.BarCodeDishUpdate(orderIds);
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();//启动线程                
            }
        }
    }
}
