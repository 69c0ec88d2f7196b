/*
 * Takes the table QR-code payments returned by ClientSynRequest.GetTablePayMx and checks each one
 * against the single open bill on its table. A valid full payment turns that open bill into a
 * finished sale: it writes the master, details, memos, payment line and service charge, clears the
 * table's open data, prints, speaks and starts refresh and upload work. A partial payment is
 * recorded once through InsertAppPayRecord, and CheckAppPayRecordExists stops the same app payment
 * from being recorded twice. Tables whose payment was settled or given up are gathered into one
 * comma-separated list. That list is posted in a single encrypted request on a background thread.
 * TablePayWorking is true while a non-empty batch is handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading;
using System.Windows;
using System.Management;
using Aliyun.OSS;


using Lierda.WPFHelper;
using Dapper;
using Newtonsoft.Json;
using ThoughtWorks.QRCode.Codec;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        /// <summary>
        /// Handles the fetched payments one at a time, in list order. Each one ends in one of four
        /// ways: logged only, refused and its table notified, recorded as a first partial payment,
        /// or settled as a full sale. Database writes, warning messages, printing and voice all run
        /// on the calling thread. Only the refresh, the upload and the batch notification are
        /// handed to other threads.
        /// </summary>
        public static void BarCodeTablePay()
        {
            //获取所有桌台码订单
            List<barCodeTablePayMxInfo> tablePayList = ClientSynRequest.GetTablePayMx();
            // When the list is empty nothing is done, and TablePayWorking is not touched.
            if (tablePayList.Count > 0)
            {
                TablePayWorking = true;
                // Each notified table ID is appended with a trailing comma, for example "12,15,".
                // The last comma is trimmed before sending.
                string instorePaySuccessNotesTable = "";
                //检验订单的合法性，业务逻辑从这里开始
                foreach (barCodeTablePayMxInfo barCodeTablePayMxInfo in tablePayList)
                {
                    //1、默认情况，一个桌子只有一个单据
                    //是否存在同桌子的收银单(正在使用的)
                    List<saleMasterInfo> saleMasterInfoList = GetMasterInfoByTable(barCodeTablePayMxInfo.TableID);
                    //（不存在）情形只发生在本次创建的支付单在正常支付单之前（开台时间），这样的订单支付必须排除！！！！！！
                    if (saleMasterInfoList == null || saleMasterInfoList.Count != 1)
                    {
                        //1、桌台已经清空，则不能支付
                        //2、桌台一个订单，则检查合法性，如果合法进行正常支付
                        //3、桌台存在多个订单，认为本次创建的支付单开始订单在真正支付单的开单时间之前，则根据时间来判定，设置一定时间内可以再次发起收款码支付
                        //30分钟内维持现状
                        //超过设定要求，则不管之后真正的支付怎么样
                        if ((DateTime.Now - barCodeTablePayMxInfo.PayTime).TotalMinutes >= 30)
                        {
                            // This branch covers no open bill, and also two or more open bills, on
                            // the table. Once 30 or more minutes have passed since PayTime, the
                            // payment is given up and its table is notified. Example: PayTime
                            // 10:00 and now 10:31 gives 31 minutes, so this branch runs. At 10:20
                            // only the else branch's log is written, and the table stays out of
                            // the notify list.
                            string war_timeDifferenceNotLessThanThirtyMinutes =
                                "桌台号：" +
                                barCodeTablePayMxInfo.Name +
                                "----桌号：" +
                                barCodeTablePayMxInfo.TableID +
                                "----App订单ID：" +
                                barCodeTablePayMxInfo.ID +
                                "----单号：" +
                                barCodeTablePayMxInfo.BillNo +
                                "----金额：" +
                                barCodeTablePayMxInfo.NetAmount +
                                "----桌台已清空，支付时间距离发起支付时间已经超过30分钟，不再进行支付";
                            LogService.NotesToFile(war_timeDifferenceNotLessThanThirtyMinutes);
                            instorePaySuccessNotesTable += barCodeTablePayMxInfo.TableID + ",";
                        }
                        else
                        {
                            //订单已经清空，在logo界面，事先保存了数据库订单	
                            string war_lessNtwentyMinutes =
                                "桌台号：" +
                                barCodeTablePayMxInfo.Name +
                                "----桌号：" +
                                barCodeTablePayMxInfo.TableID +
                                "----App订单ID：" +
                                barCodeTablePayMxInfo.ID +
                                "----单号：" +
                                barCodeTablePayMxInfo.BillNo +
                                "----金额：" +
                                barCodeTablePayMxInfo.NetAmount +
                                "----桌台已清空，支付时间距离发起支付时间小于30分钟";
                            LogService.NotesToFile(war_lessNtwentyMinutes);
                        }
                    }
                    else
                    {
                        // Exactly one open bill exists on this path, so index 0 is that bill.
                        saleMasterInfo tableMaster = saleMasterInfoList[0];

                        // Keeps the original open-order ID. Later steps that clear or remove the
                        // open table data use this ID, while tableMaster.ID may be replaced once the
                        // sale is inserted.
                        long masterid = tableMaster.ID;
                        //2、检验订单的合法性，查询判定正在使用的订单明细金额和真正支付的金额
                        List<saleDetailInfo> saleDetailInfoList = GetDetailInfo(masterid);
                        // An open bill with no detail lines cannot be paid. It is only logged, and
                        // its table is not added to the notify list.
                        if (saleDetailInfoList.Count <= 0)
                        {
                            //订单已经清空
                            string war = "桌台号：" + barCodeTablePayMxInfo.Name + "----桌号：" + barCodeTablePayMxInfo.TableID + "----App订单ID：" + barCodeTablePayMxInfo.ID + "----单号：" + barCodeTablePayMxInfo.BillNo + "----金额：" + barCodeTablePayMxInfo.NetAmount + "----桌台无消费，订单存在，不能支付";
                            LogService.NotesToFile(war);
                        }
                        else
                        {
                            // The master's amount fields are rebuilt from the current detail
                            // lines, so the comparisons and the payment line below use up-to-date
                            // totals. Example: two details with RRAmt 20 and 35 give RRAmt 55.
                            tableMaster.RRAmt = saleDetailInfoList.Sum(d => d.RRAmt);
                            tableMaster.Amt = saleDetailInfoList.Sum(d => d.Amt);
                            tableMaster.PresentAmt = saleDetailInfoList.Sum(d => d.PresentAmt);
                            tableMaster.DscAmt = saleDetailInfoList.Sum(d => d.DscAmt);
                            tableMaster.OtherAmt = saleDetailInfoList.Sum(d => d.OtherAmt);
                            tableMaster.AddAmt = saleDetailInfoList.Sum(d => d.AddAmt);
                            tableMaster.DecAmt = saleDetailInfoList.Sum(d => d.DecAmt);
                            //订单已经不一样（即订单首先已经发生变化）
                            if (barCodeTablePayMxInfo.BillNo != tableMaster.BillNo)
                            {
                                // A different bill number means the table now holds another bill,
                                // so the payment is refused and logged. The table is notified only
                                // once the 30-minute window has passed.
                                string war_billNoNotEquals =
                                    "桌台号：" +
                                    barCodeTablePayMxInfo.Name +
                                    "----桌号：" +
                                    barCodeTablePayMxInfo.TableID +
                                    "----原订单号：" +
                                    barCodeTablePayMxInfo.BillNo +
                                    "----新订单号：" +
                                    tableMaster.BillNo +
                                    "桌台订单已经发生变化，不能支付";
                                LogService.NotesToFile(war_billNoNotEquals);
                                // Uses the same 30-minute rule as the empty-table case: a mismatch
                                // younger than that leaves the table off the notify list.
                                if ((DateTime.Now - barCodeTablePayMxInfo.PayTime).TotalMinutes >= 30)
                                {
                                    instorePaySuccessNotesTable += barCodeTablePayMxInfo.TableID + ",";
                                }
                            }
                            else if (barCodeTablePayMxInfo.TotalAmount < tableMaster.RRAmt)
                            {
                                //没有发现异常
                                //判断订单的当前金额和支付的金额是否正确
                                //当前情况允许首单收费后加菜等情形的发生								
                                if (barCodeTablePayMxInfo.BillNo == tableMaster.BillNo)
                                {
                                    // The paid total is below the recomputed RRAmt here, so this
                                    // is treated as a first payment made before more dishes were
                                    // added. If this apppayid is already stored, the payment is
                                    // refused, its table is notified, and the loop moves on to the
                                    // next payment.
                                    if (CheckAppPayRecordExists(barCodeTablePayMxInfo.apppayid))
                                    {
                                        string war_firstpayAdd__billNoEqualsamountIniTialPay =
                                            "桌台号：" +
                                            barCodeTablePayMxInfo.Name +
                                            "--存在同桌下单情形--支付金额：" +
                                            barCodeTablePayMxInfo.TotalAmount +
                                            "--首次付款后加菜---只付部分款项的第一次支付功能，该标记说明已经支付了App付款表中一条记录！！！";
                                        BaseService.ShowWarningMsg(war_firstpayAdd__billNoEqualsamountIniTialPay);
                                        LogService.NotesToFile(war_firstpayAdd__billNoEqualsamountIniTialPay +
                                                               "----金额：" +
                                                               tableMaster.RRAmt +
                                                               "----加菜支持----id相同情形但已经支付了一次，仅允许在Lierda.POSAPP系统进行第二次支付，本次支付不成功！！！");
                                        instorePaySuccessNotesTable += barCodeTablePayMxInfo.TableID + ",";
                                        continue;
                                    }
                                    //小于情形支持加菜模拟
                                    barCodeTablePayMxInfo transactionTmpModel =
                                        barCodeTablePayMxInfo.DeepClone();
                                    // The MasterID is set on a deep copy, so the fetched payment
                                    // object is left unchanged. No insert has run on this path, so
                                    // tableMaster.ID still equals masterid.
                                    transactionTmpModel.MasterID = tableMaster.ID;
                                    List<barCodeTablePayMxInfo> tmpList = new List<barCodeTablePayMxInfo>();
                                    tmpList.Add(transactionTmpModel);
                                    // A result of zero or more counts as stored. The partial
                                    // payment is then reported, its table is notified and the loop
                                    // continues. A negative result falls through to the refusal
                                    // below.
                                    if (InsertAppPayRecord(tmpList) >= 0)
                                    {
                                        string war_addInTheFirstPay =
                                            "桌台号：" +
                                            barCodeTablePayMxInfo.Name +
                                            "----桌台存在同桌下单情形----支付金额：" +
                                            barCodeTablePayMxInfo.TotalAmount +
                                            "----首次付款后加菜---只付部分款项的第一次支付功能，该标记说明该条支付记录在AppDB 支付表中没有记录且插入AppDB成功";
                                        BaseService.ShowWarningMsg(war_addInTheFirstPay);
                                        LogService.NotesToFile(war_addInTheFirstPay +
                                                    "----金额：" +
                                                    tableMaster.RRAmt +
                                                    "----加菜支持");
                                        instorePaySuccessNotesTable += barCodeTablePayMxInfo.TableID + ",";
                                        continue;
                                    }
                                }

                                // Reached only when a partial payment could not be stored. It is
                                // shown and logged as refused, and its table is not added to the
                                // notify list.
                                string war_addafterThefirstPay =
                                    "桌台号：" +
                                    barCodeTablePayMxInfo.Name +
                                    "----桌台存在同桌下单情形----支付金额：" +
                                    barCodeTablePayMxInfo.TotalAmount +
                                    "----首次付款后加菜---仅允许在IOS系统进行第二次支付，本次支付不成功！！！";
                                BaseService.ShowWarningMsg(war_addafterThefirstPay);
                                LogService.NotesToFile(war_addafterThefirstPay +
                                            "----金额：" +
                                            tableMaster.RRAmt +
                                            "----加菜支持----id已经减小但已经支付了一次，仅允许在Lierda.POSAPP系统进行第二次支付，本次支付不成功！！！");
                            }
                            else
                            {
                                //判定是否正在发起中
                                if (barCodeTablePayMxInfo.TableID == GlobalData.main.SaleMaster.TableID && BaseService.IsPaying)
                                {
                                    // This is a full payment, with TotalAmount at least the
                                    // recomputed RRAmt. If it is for the table whose bill is open
                                    // on screen while a payment is in progress there, it is
                                    // skipped, and its table is not notified.
                                    string war_paying = "桌台号：" + barCodeTablePayMxInfo.Name + "----单正在支付中，本次支付不进行处理";
                                    BaseService.ShowWarningMsg(war_paying);
                                    LogService.NotesToFile(war_paying);
                                    continue;
                                }

                                //App 付款表插入数据库
                                salePayWayInfo payWay = new salePayWayInfo(barCodeTablePayMxInfo, tableMaster.RRAmt.Value);
                                // The payment line takes the recomputed RRAmt as its amount. On
                                // this path that value is at most TotalAmount.
                                List<salePayWayInfo> payWays = new List<salePayWayInfo>();
                                payWays.Add(payWay);

                                // The open bill is turned into a finished sale here. It takes the
                                // current shop, device and operator, and its discount fields are
                                // reset to zero. BillNo is replaced by GlobalData.main.BillNo only
                                // after the bill-number comparison above has used the old value.
                                tableMaster.SID = GlobalData.SID;
                                tableMaster.SPID = GlobalData.SPID;
                                tableMaster.BillNo = GlobalData.main.BillNo;
                                tableMaster.PayID = GlobalData.main.loginUserID;
                                tableMaster.OperID = GlobalData.main.loginUserID;
                                tableMaster.WDate = System.DateTime.Now;
                                tableMaster.UPFlag = 0;
                                tableMaster.HandOverFlag = 0;
                                tableMaster.MachNo = GlobalData.main.devicecode;
                                tableMaster.DscID = 0;
                                tableMaster.DscOperID = 0;
                                tableMaster.Discount = 0;
                                tableMaster.Status = 1;
                                tableMaster.SaleType = 1;
                                tableMaster.CreateTime = System.DateTime.Now;
                                //取修改客户主单的时间
                                tableMaster.PayTime = BaseService.GetNow();
                                tableMaster.PayID = GlobalData.main.loginUserID;
                                tableMaster.prnreceiptflag = -1;
                                // The master is inserted first because details, memos, payment
                                // lines and the service charge all need its ID. The loops below
                                // depend on tableMaster.ID having been set by this insert.
                                DbService.InsertSaleMasterInfo(tableMaster);
                                foreach (var item in saleDetailInfoList)
                                {
                                    // Every detail is pointed at the new master ID before the
                                    // details are inserted.
                                    item.MasterID = tableMaster.ID;
                                }
                                DbService.InsertSaleDetailInfo(saleDetailInfoList);

                                // Memos from all details are collected and inserted in a single
                                // call. Each memo takes the new master ID and the ID of its
                                // detail. That detail ID is read only after InsertSaleDetailInfo
                                // has run.
                                List<saleMemoInfo> memosToInsert = new List<saleMemoInfo>();
                                foreach (var saleDetailInfo in saleDetailInfoList)
                                {
                                    foreach (var saleMemoInfo in saleDetailInfo.SaleMemoList)
                                    {
                                        saleMemoInfo.MasterID = tableMaster.ID;
                                        saleMemoInfo.DetailID = saleDetailInfo.ID;

                                        memosToInsert.Add(saleMemoInfo);
                                    }
                                }

                                DbService.InsertSaleDetailMemoInfo(memosToInsert);

                                foreach (salePayWayInfo item in payWays)
                                {
                                    // The payment line is pointed at the new master ID before it
                                    // is inserted.
                                    item.MasterID = tableMaster.ID;
                                }
                                DbService.InsertSalePaWayInfo(payWays);

                                // The service charge is matched by the table, the key
                                // GetTableServiceAmt adds it under. It is removed from
                                // the in-memory list so it cannot be saved twice.
                                saleServiceAmtInfo serviceAmtInfo = SaleServiceAmtList.FirstOrDefault(c => c.tableid == tableMaster.TableID);
                                // Only the first service charge that matches the table is used. A
                                // TableID of zero or less skips it, even when a match exists.
                                if (serviceAmtInfo!= null && tableMaster.TableID > 0)
                                {
                                    serviceAmtInfo.masterid = tableMaster.ID;
                                    DbService.InsertSaleServiceAmtInfo(serviceAmtInfo);
                                    SaleServiceAmtList.Remove(serviceAmtInfo);
                                    LogService.NotesToFile(GlobalData.main.BillNo + "桌台附加费----Table_No=" + tableMaster.TableID);
                                }

                                // Runs after every child row has been stored, using the master's
                                // new ID and its final fields.
                                DbService.UpdateMasterInfoAfterSave(tableMaster, false);

                                // When TableToBeCleared is "1", the open order is only passed to
                                // UpdateToBeCleared. Any other value deletes the table's open
                                // data, settles its deposits and deletes the open sale. These
                                // steps are keyed by the original masterid or by the table.
                                if (GlobalData.SysParainfo.TableToBeCleared == "1")
                                {
                                    UpdateToBeCleared(masterid);
                                }
                                else
                                {
                                    // The paid bill's own table is cleared, not the one open on
                                    // screen.
                                    DbService.DeleteDaTaiTableInfo(tableMaster.TableID.Value);
                                    // Called with the same table ID as the DbService call just
                                    // above.
                                    DeleteDaTaiTableInfo(tableMaster.TableID.Value);
                                    //判定该桌是否有寄存
                                    DepositService.ReturnBySettle(masterid, null);
                                    // Uses masterid, the open-order ID, because tableMaster.ID now
                                    // holds the inserted sale's ID.
                                    DeleteSaleInfo(masterid);
                                }

                                // The refresh thread starts only when the bill on screen has a
                                // table. Any failure to start it is ignored.
                                if (GlobalData.main.SaleMaster.TableID > 0)
                                {
                                    try
                                    {
                                        Thread refreshThread = new Thread(new ThreadStart(GetDelPayLFIDByPosnoService.GetDelPayLFIDByPosno));
                                        // The apartment state must be set before Start. As a
                                        // background thread, it will not keep the process alive at
                                        // exit.
                                        refreshThread.SetApartmentState(ApartmentState.STA);
                                        refreshThread.IsBackground = true;
                                        refreshThread.Start();   //启动新线程
                                    }
                                    catch { }
                                }

                                // The table is added only after the sale is fully saved. Printing
                                // and voice come after this.
                                instorePaySuccessNotesTable += barCodeTablePayMxInfo.TableID + ",";
                                if (GlobalData.SysParainfo.QRCodePrintReceipt == "1")
                                {
                                    // A receipt is printed only when QRCodePrintReceipt is "1".
                                    LptControl.PrintScanPaymentInfoPushDrawer(tableMaster, saleDetailInfoList, payWays, false, false, true, false);
                                }
                                PlayVoice.Speak(tableMaster.TableNo + "号桌台结账成功啦");
                                // When QRCodeClearTable is "1", the only action is copying
                                // main.type into main.type1.
                                if (GlobalData.SysParainfo.QRCodeClearTable == "1")
                                {
                                    //清空当前桌台
                                    GlobalData.main.type1 = GlobalData.main.type;
                                }
                                // These run after the sale has taken GlobalData.main.BillNo.
                                GlobalData.main.UpdateOrderNo();
                                GlobalData.main.RefreshBillNo();


                                // Upload starts only when online. Its errors are swallowed, so the
                                // loop goes on with the next payment.
                                if (GlobalData.main.IsOnLine)
                                {
                                    //1、运行数据上传线程 判定订单信息同
                                    try
                                    {
                                        GlobalData.main.RunUpLoadBWorker();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                // The batch is sent only when at least one table was added.
                if (!string.IsNullOrWhiteSpace(instorePaySuccessNotesTable))
                {
                    // Trimming turns "12,15," into "12,15", which is the form sent as tableIdList.
                    instorePaySuccessNotesTable = instorePaySuccessNotesTable.TrimEnd(',');
                    // The async lambda becomes a void ThreadStart, so the new thread itself
                    // returns at the first await that does not complete at once. The rest of the
                    // work, including the logging, carries on as a continuation. The local list
                    // string is captured and is not changed after this point.
                    Thread threadsianAsyn = new Thread(async () =>
                    {
                        // pushResult stays false unless the reply carries a Success value that
                        // converts to true. Every other outcome logs message as the failure
                        // reason.
                        bool pushResult = false;
                        string message = "";
                        var req = new
                        {
                            tableIdList = instorePaySuccessNotesTable
                        };
                        // The body is {"tableIdList":"12,15"}, a single string rather than an
                        // array.
                        var reqJson = JsonConvert.SerializeObject(req);


                        try
                        {
                            string reqUrl = GlobalData.SxjIP + "/api/aop/salescreen/notifypaysucessedbatch";
                            // The key is computed by EncodeMd5_16 over the JSON followed by
                            // GlobalData.SxjKeyWord, so it changes with every body. The same JSON
                            // is then AES-encrypted with that key.
                            string reqKey = Lierda.WPFHelper.CommonTool.EncodeMd5_16(reqJson + GlobalData.SxjKeyWord);
                            string reqSign = Lierda.WPFHelper.CommonTool.AESEncrypt(reqJson, reqKey);
                            // Only the encrypted text and the key are passed. The plain JSON is
                            // not sent.
                            var httpResult = await Lierda.WPFHelper.CommonTool.WebRequestGetOrPostResultWitnTokenBodyRaw(reqUrl, null, reqSign, "POST", reqKey);
                            // A null result is reported as a network failure.
                            if (httpResult == null)
                            {
                                message = "与服务器通讯错误:当前网络不通，请检查网络后再试!";
                            }
                            else if ((int)httpResult.Code != 200)
                            {
                                // For a non-200 status the body is still parsed. message first
                                // takes the message field, then toastMessage replaces it whenever
                                // Success is present. Example: a reply with Success false, message
                                // "a" and toastMessage "b" leaves pushResult false and logs "b".
                                dynamic dynamicJson = null;
                                try
                                {
                                    dynamicJson = JsonConvert.DeserializeObject(httpResult.Content);
                                    if (dynamicJson != null)
                                    {
                                        message = dynamicJson.message;
                                        object oResult = dynamicJson.Success;
                                        if (oResult == null)
                                        {
                                            message = "与服务器通讯错误:Json格式封装错误!";
                                        }
                                        else
                                        {
                                            // Even with a non-200 status, a Success that converts
                                            // to true counts as a successful push.
                                            pushResult = Convert.ToBoolean(oResult);
                                            message = dynamicJson.toastMessage;
                                        }
                                    }
                                    else
                                    {
                                        message = "返回数据异常!";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A parse failure keeps the HTTP status text in the logged
                                    // reason.
                                    message = "http状态码：" + httpResult.StringStatusCode + Environment.NewLine + ex.Message;
                                    Lierda.WPFHelper.CommonTool.AllExceptionCatchProcess(ex);
                                }
                            }
                            else
                            {
                                // A 200 reply is read the same way, except that the message field
                                // is never consulted.
                                dynamic dynamicJson = null;
                                try
                                {
                                    dynamicJson = JsonConvert.DeserializeObject(httpResult.Content);
                                    if (dynamicJson != null)
                                    {
                                        object oResult = dynamicJson.Success;
                                        if (oResult == null)
                                        {
                                            message = "与服务器通讯错误:Json格式封装错误!";
                                        }
                                        else
                                        {
                                            pushResult = Convert.ToBoolean(oResult);
                                            message = dynamicJson.toastMessage;
                                        }
                                    }
                                    else
                                    {
                                        message = "返回数据异常!";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A parse error on a 200 reply becomes the logged reason and
                                    // is also passed to the shared exception handler.
                                    message = ex.Message;
                                    Lierda.WPFHelper.CommonTool.AllExceptionCatchProcess(ex);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // Errors from building, encrypting or sending the request end here.
                            // pushResult then stays false.
                            message = ex.Message;
                            Lierda.WPFHelper.CommonTool.AllExceptionCatchProcess(ex);
                        }

                        // On success the whole table list is logged; otherwise the reason from
                        // above is logged.
                        if (pushResult)
                        {
                            string warnMsg = "成功推送桌台通知,桌台号：" + instorePaySuccessNotesTable;
                            LogService.NotesToFile(warnMsg);
                        }
                        else
                        {
                            LogService.NotesToFile("桌台通知推送失败!错误原因:" + message);
                        }
                    });
                    // The STA setting applies only to the start of the thread, up to the first
                    // await that yields.
                    threadsianAsyn.SetApartmentState(ApartmentState.STA);

                    threadsianAsyn.IsBackground = true;
                    threadsianAsyn.Start();   //启动新线程

                }
                // Lowered once the notification thread has been started, not after the push
                // finishes.
                TablePayWorking = false;
            }
        }

        /// <summary>
        /// Returns true when the app payments that InsertAppPayRecord stored hold this app payment ID.
        /// Any database error is swallowed and treated as not found, which lets the partial payment
        /// be recorded.
        /// </summary>
        public static bool CheckAppPayRecordExists(long apppayid)
        {
            bool exists = false;
            // The ID is a long, so the query text holds only digits, with a leading sign if the
            // value is negative.
            string strSql = @"select count(ID) from barcoderecordinfo where apppayid = " + apppayid.ToString();
            int count = 0;

            try
            {
                count = SqlDbUtils.execSqlInt(strSql);
            }
            catch { }

            // Any positive count means found, including duplicates such as a count of 2.
            if (count > 0)
            {
                exists = true;
            }

            return exists;
        }
    }
}
