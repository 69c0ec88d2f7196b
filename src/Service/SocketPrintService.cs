/*
 * Receives print requests as JSON over a socket and turns them into printing work. SocketPrint
 * parses the message, reads its messageType and hands the data array to the kitchen, checkout or
 * label handler; each handler checks that every order belongs to this store (SID) before acting on
 * it. Checkout and label requests go straight to LptControl. Kitchen requests go through
 * SavePrintLog, which builds print records for kitchen, label, prep and light-box printers from
 * the store's printer settings and system parameters, then writes them with DbService. Every
 * handler answers by filling the shared static sendMessageEntity and serializing it into the
 * helper's SendJson, so the reply left there is the one written last; GetProductType separately
 * picks one label for a sale line.
 */
using Lierda.WPFHelper;
using ZalroDex.Common;
using ZalroDex.Entity;
using ZalroDex.Ui.Utils;
using ZalroDex.Utils;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ZalroDex.Common.GlobalConstant;

namespace ZalroDex.Service
{
    /// <summary>
    /// soket 服务类
    /// </summary>
    public class SocketPrintService
    {
        /// <summary>
        /// Shared reply object reused by every handler. Each reply path sets both code and
        /// exmesaage before serializing it into SendJson, so no field from an earlier reply carries
        /// into a later one.
        /// </summary>
        private static SendMessage sendMessageEntity = new SendMessage();

        /// <summary>
        /// 打印任务接收
        /// </summary>
        /// <param name="Sockethelper"></param>
        public static void SocketPrint(SocektHelpers Sockethelper)
        {
            // Any exception below lands in the catch, which logs it and replies with the fail code
            // and the exception message. This covers a malformed JSON body, a data value that is
            // not an array, and a failure inside a handler or SavePrintLog.
            try
            {
                // The cast needs the body to be a JSON object; a top-level array or scalar makes
                // the cast throw and is reported through the catch.
                JObject json = (JObject)JsonConvert.DeserializeObject(Sockethelper.Json);
                if (json[JsonKeyName.messageType] != null)
                {
                    // Only the three known message types are handled. Any other messageType
                    // matches no case and leaves SendJson as it was.
                    switch (json[JsonKeyName.messageType].ToString())
                    {
                        case SoketDefine.print:
                            // A missing data key gives a null array, and the handler's foreach
                            // then throws, which the catch here reports as a failure.
                            PrintKitChenSocekt(Sockethelper, (JArray)json[JsonKeyName.data]);
                            break;
                        case SoketDefine.printPayment:
                            PrintPaymentScock(Sockethelper, (JArray)json[JsonKeyName.data]);
                            break;
                        case SoketDefine.printLabel://打印日期标签
                            PrintLabelSocekt(Sockethelper, (JArray)json[JsonKeyName.data]);
                            break;
                    }
                }
                else
                {
                    // With no messageType at all, the sendContent constant is logged and the
                    // caller gets the fail code with the Reqst03 message.
                    LogFileHelper.NotesToFile(JsonKeyName.sendContent);
                    sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                    sendMessageEntity.exmesaage = HttpContentConst.Reqst03;
                    Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                }
            }
            catch (Exception ex)
            {
                LogFileHelper.NotesToFile(JsonKeyName.exceptionMessage + ex.Message);
                sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                sendMessageEntity.exmesaage = ex.Message;
                Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
            }
        }

        /// <summary>
        /// 文件打印收货服务
        /// </summary>
        /// <param name="Sockethelper"></param>
        public static void FileSocketPrint(FileSocektHelpers Sockethelper)
        {
            // Only parses the body. A parse failure is reported through the catch with the fail
            // code, while a body that parses leaves SendJson untouched.
            try
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(Sockethelper.Json);

            }
            catch (Exception ex)
            {
                LogFileHelper.NotesToFile(JsonKeyName.exceptionMessage + ex.Message);
                sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                sendMessageEntity.exmesaage = ex.Message;
                Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
            }
        }

        /// <summary>
        /// Used by the checkout handler to read one order object into the master record (table
        /// key), its detail lines (detaile) and its payment lines (payway). It returns false after
        /// writing a fail reply when the table key is missing or blank (Reqst04) or when the
        /// order's SID differs from GlobalData.SID (Reqst03). The detail and payment keys are
        /// optional and default to empty lists.
        /// </summary>
        private static bool InitParam(out saleMasterInfo smInfo, out List<saleDetailInfo> sdList, out List<salePayWayInfo> spList, SocektHelpers Sockethelper, JObject jdata)
        {
            // Both lists are assigned first so that every return path, including the early false
            // returns, leaves the out parameters set as C# requires.
            sdList = new List<saleDetailInfo>();
            spList = new List<salePayWayInfo>();
            if (jdata[JsonKeyName.table] != null && !string.IsNullOrWhiteSpace(jdata[JsonKeyName.table].ToString()))
            {
                JObject tableJson = (JObject)jdata[JsonKeyName.table];
                smInfo = JsonConvert.DeserializeObject<saleMasterInfo>(jdata[JsonKeyName.table].ToString());
                // The store check runs before the detail or payment keys are read, so an order for
                // another store is rejected without parsing its lines.
                if (smInfo.SID != GlobalData.SID)
                {
                    sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                    sendMessageEntity.exmesaage = HttpContentConst.Reqst03;
                    Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                    return false;
                }
            }
            else
            {
                // A blank master is still assigned because out parameters must be set before
                // returning; the caller stops on false and does not use it.
                smInfo = new saleMasterInfo();
                sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                sendMessageEntity.exmesaage = HttpContentConst.Reqst04;
                Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                return false;
            }

            if (jdata[JsonKeyName.detaile] != null && !string.IsNullOrWhiteSpace(jdata[JsonKeyName.detaile].ToString()))
            {
                // A detaile value that is present but not a JSON array makes the deserialization
                // throw, which propagates out of InitParam to SocketPrint's catch.
                sdList = JsonConvert.DeserializeObject<List<saleDetailInfo>>(jdata[JsonKeyName.detaile].ToString()).ToList();
            }
            if (jdata[JsonKeyName.payway] != null && !string.IsNullOrWhiteSpace(jdata[JsonKeyName.payway].ToString()))
            {
                // Payment lines follow the same rule as the detail lines: absent or blank leaves
                // the empty list, and a non-array value throws.
                spList = JsonConvert.DeserializeObject<List<salePayWayInfo>>(jdata[JsonKeyName.payway].ToString()).ToList();
            }
            // Reaching here means the master exists and belongs to this store; either list may
            // still be empty.
            return true;
        }

        /// <summary>
        /// 打印结账服务
        /// </summary>
        /// <param name="Sockethelper"></param>
        /// <param name="jdata"></param>
        private static void PrintPaymentScock(SocektHelpers Sockethelper, JArray jdata)
        {
            // Each array element is one checkout, printed in turn. The first element that fails
            // InitParam stops the loop with its fail reply, so elements before it have already
            // been printed and elements after it are not. When all succeed, the reply is the ok
            // written for the last element.
            foreach (JObject item in jdata)
            {
                saleMasterInfo smInfo = new saleMasterInfo();
                List<saleDetailInfo> sdList = new List<saleDetailInfo>();
                List<salePayWayInfo> spList = new List<salePayWayInfo>();
                if (!InitParam(out smInfo, out sdList, out spList, Sockethelper, item))
                {
                    return;
                }
                // Defaults apply when a flag key is absent or blank: no restart, no drawer, table
                // printed, prnAbo off. Only printTable defaults to true.
                bool IsReStart = false;
                bool printdrawer = false;
                bool printTable = true;
                bool prnAbo = false;
                if (item[JsonKeyName.IsReStart] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.IsReStart].ToString()))
                {
                    // Each flag is parsed from the token's text as JSON, so a value that does not
                    // parse as a boolean throws and is reported by SocketPrint's catch.
                    IsReStart = JsonConvert.DeserializeObject<bool>(item[JsonKeyName.IsReStart].ToString());
                }
                if (item[JsonKeyName.printdrawer] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.printdrawer].ToString()))
                {
                    printdrawer = JsonConvert.DeserializeObject<bool>(item[JsonKeyName.printdrawer].ToString());
                }
                if (item[JsonKeyName.printTable] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.printTable].ToString()))
                {
                    printTable = JsonConvert.DeserializeObject<bool>(item[JsonKeyName.printTable].ToString());
                }
                if (item[JsonKeyName.prnAbo] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.prnAbo].ToString()))
                {
                    prnAbo = JsonConvert.DeserializeObject<bool>(item[JsonKeyName.prnAbo].ToString());
                }
                // The parsed master, lines, payments and the four flags are passed to LptControl
                // in this order, with true as the last argument. Anything that call throws also
                // ends in SocketPrint's catch, and then no ok is written for this element.
                LptControl.PrintPaymentInfoPushDrawerByOldMode(smInfo, sdList, spList, IsReStart, printdrawer, printTable, prnAbo, true);
                // ok is written only after the print call returns, once per element.
                sendMessageEntity.code = ((int)HttpStatus.ok).ToString();
                sendMessageEntity.exmesaage = "";
                Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
            }
        }

        //soket接收的厨打数据
        private static void PrintKitChenSocekt(SocektHelpers Sockethelper, JArray jdata)
        {
            // Kitchen requests print nothing directly; each element's master and lines are turned
            // into print records by SavePrintLog. Validation is the same as in InitParam: a
            // missing table gives Reqst04, a foreign SID gives Reqst03, and either ends the whole
            // loop. Payment lines are not read here.
            foreach (JObject item in jdata)
            {
                saleMasterInfo smInfo = new saleMasterInfo();
                if (item[JsonKeyName.table] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.table].ToString()))
                {
                    JObject tableJson = (JObject)item[JsonKeyName.table];
                    // The table object is read into the master. A foreign SID stops here, before
                    // any line of this element is read or saved.
                    smInfo = JsonConvert.DeserializeObject<saleMasterInfo>(item[JsonKeyName.table].ToString());
                    if (smInfo.SID != GlobalData.SID)
                    {
                        sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                        sendMessageEntity.exmesaage = HttpContentConst.Reqst03;
                        Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                        return;
                    }
                }
                else
                {
                    sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                    sendMessageEntity.exmesaage = HttpContentConst.Reqst04;
                    Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                    return;
                }
                // Missing detail lines leave an empty list. Every routing pass in SavePrintLog
                // iterates the lines, so such an element yields no records.
                List<saleDetailInfo> sdList = new List<saleDetailInfo>();
                if (item[JsonKeyName.detaile] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.detaile].ToString()))
                {
                    sdList = JsonConvert.DeserializeObject<List<saleDetailInfo>>(item[JsonKeyName.detaile].ToString()).ToList();
                }
                // ok is reported once SavePrintLog returns; an exception that escapes it goes to
                // SocketPrint's catch instead.
                SavePrintLog(smInfo, sdList);
                sendMessageEntity.code = ((int)HttpStatus.ok).ToString();
                sendMessageEntity.exmesaage = "";
                Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
            }
        }

        /// <summary>
        /// 保存打印日志
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detaillist"></param>
        public static void SavePrintLog(saleMasterInfo master, List<saleDetailInfo> detaillist)
        {
            // Builds print-log records for one order and writes them in one batch. Three routing
            // stages run in order over the store's printers that are not stopped. The first covers
            // kitchen and label printers, routed by line flags and ZDID. The second covers prep
            // printers, routed by FDID and by dish-type or dish links. The third covers light-box
            // printers, routed by table-type links. All stages add to the single printLogs list.
            ObservableCollection<printInfo> storePrinters = new ObservableCollection<printInfo>();
            // The store's printers are loaded into storePrinters; their types and StopFlag decide
            // which stage each one takes part in.
            DbService.GetPrintInfoList(GlobalData.SID, storePrinters);
            // index counts the detail lines queued for the current kitchen printer. With the
            // change-before setting off and ProdChgFlag 8, a line is queued only at index 0, so
            // each kitchen printer gets the first line that would be queued for it.
            int index = 0;
            // All stages sit inside this check: with no printers for the store, nothing is logged,
            // routed or written.
            if (storePrinters.Count > 0)
            {
                if (master == null)
                {
                    LogFileHelper.NotesToFile("master厨打新增打印记录为空！");
                }
                if (detaillist == null)
                {
                    LogFileHelper.NotesToFile("detaillist厨打新增打印记录为空！");
                }
                // Logs every incoming line's name and its print, call-dish, call-print, hang,
                // hang-print and TPDish flags before any routing. The log therefore shows the raw
                // input even when no record is built.
                foreach (saleDetailInfo item in detaillist)
                {
                    LogFileHelper.NotesToFile("detaillist:" + item.ProductName + ",print:" + item.PrintFlag.ToString() + ",calldish:" + item.CallDishFlag.ToString() + ",callprn:" + item.CallPrnFlag.ToString() + ",hang:" + item.HangDishFlag.ToString() + ",hangprn:" + item.HangPrnFlag.ToString() + ",tdish:" + item.TPDishFlag.ToString());
                }

                List<printLogInfo> printLogs = new List<printLogInfo>();
                List<printInfo> kitchenPrinters = new List<printInfo>();
                // In cytable mode, KITCHEN_LABEL printers join the kitchen stage; in any other
                // mode they are left out of it. StopFlag 1 excludes a printer from every stage.
                if (BaseService.GetShowTableMode(GlobalData.SID) == SocketCallType.cytable)
                {
                    kitchenPrinters = storePrinters.ToList().FindAll(c => (c.PrintType == (int)printType.LABEL || c.PrintType == (int)printType.KITCHEN || c.PrintType == (int)printType.KITCHEN_LABEL) && c.StopFlag != 1);
                }
                else
                {
                    kitchenPrinters = storePrinters.ToList().FindAll(c => (c.PrintType == (int)printType.LABEL || c.PrintType == (int)printType.KITCHEN) && c.StopFlag != 1);
                }
                if (kitchenPrinters != null)
                {
                    // Each kitchen printer walks all detail lines. A line can produce records for
                    // several printers, but at most one per printer in this stage, since each
                    // branch adds the record at most once.
                    foreach (var item in kitchenPrinters)
                    {
                        // One timestamp per printer, so all records this printer receives in this
                        // stage share the same CreateTime. The prep and light-box stages take
                        // their own timestamps.
                        DateTime curTimePoint = BaseService.GetNowWithMillisecond();
                        index = 0;
                        foreach (saleDetailInfo sinfo in detaillist)
                        {
                            // TPDishFlag 1 lines go only to the printer whose ID equals the line's
                            // ZDID, or to any KITCHEN_LABEL printer, and then only when PrintFlag
                            // is 1.
                            if (sinfo.TPDishFlag == 1)
                            {
                                if (item.ID == sinfo.ZDID || item.PrintType == (int)printType.KITCHEN_LABEL)
                                {
                                    if (sinfo.PrintFlag == 1)
                                    {
                                        // The record is built from the bill number, table number,
                                        // the line and this printer's ID. The master fields below
                                        // are copied onto it before the filters decide whether it
                                        // is queued; a record that is not queued is simply
                                        // dropped.
                                        printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, item.ID);
                                        // Take-away info is copied only in this kitchen stage;
                                        // records from the prep and light-box stages never receive
                                        // ToGoInfo.
                                        if (master.ToGoFlag == 1)
                                        {
                                            printlog.ToGoInfo = master.ToGoInfo;
                                        }
                                        if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                        {
                                            printlog.Remark = master.PrintRemark;
                                        }
                                        printlog.ProdChgFlag = master.ProdChgFlag;
                                        printlog.CreateTime = curTimePoint;
                                        printlog.RealBillNo = master.RealBillNo;
                                        // For 约定份数单据 lines, the master's order number is copied as
                                        // is. For other lines, a blank or null value is normalized
                                        // to an empty string and any other value is copied.
                                        if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                        // prnandroidflag is set to 1 outside cypos mode. The save
                                        // step later sets it to 1 again on every record under the
                                        // same condition.
                                        if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                        {
                                            printlog.prnandroidflag = 1;//手点
                                        }
                                        //退菜不打印只丢菜
                                        if (!(GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && sinfo.Qty < 0))
                                        {
                                            //催菜/起菜厨打
                                            if (sinfo.HurryFlag == 1)
                                            {
                                                // A hurried line (HurryFlag 1) is queued only when
                                                // CPrintZDCuiCai is non-zero. The change-before rule
                                                // below does not apply to it.
                                                if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                                {
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                            else
                                            {
                                                //后厨是否打印菜加完之后的菜品后厨单
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //加菜前打印
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        // With ProdChgFlag 8 and the change-before setting
                                                        // off, a line is queued here only while this printer
                                                        // has none queued yet.
                                                        if (index == 0)
                                                        {
                                                            // Example with ProdChgFlag 8 and CPrintChgPrintDtl
                                                            // 0: lines A, B and C reach this printer and A is a
                                                            // returned dish dropped by CNoPrintTuiCaiZD. Because
                                                            // A was not queued, index stays 0 and B is queued.
                                                            // index then becomes 1, so C is dropped.
                                                            printLogs.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {//加菜后打印
                                                        // Any ProdChgFlag other than 8 queues every line
                                                        // that passed the earlier filters.
                                                        printLogs.Add(printlog);
                                                    }
                                                }
                                                else
                                                {//加菜前后都打印
                                                    // A non-zero CPrintChgPrintDtl queues the line
                                                    // whatever the ProdChgFlag is.
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For lines without TPDishFlag 1, a KITCHEN_LABEL printer takes
                                // every line without checking PrintFlag, ZDID or ProdChgFlag. Only
                                // the returned-dish and hurry filters apply.
                                if (item.PrintType == (int)printType.KITCHEN_LABEL)
                                {
                                    printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, item.ID);
                                    if (master.ToGoFlag == 1)
                                    {
                                        printlog.ToGoInfo = master.ToGoInfo;
                                    }
                                    if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                    {
                                        printlog.Remark = master.PrintRemark;
                                    }
                                    printlog.ProdChgFlag = master.ProdChgFlag;
                                    printlog.CreateTime = curTimePoint;
                                    if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                    {
                                        printlog.prnandroidflag = 1;//手点
                                    }
                                    printlog.RealBillNo = master.RealBillNo;
                                    if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                    //退菜不打印只丢菜
                                    if (!(GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && sinfo.Qty < 0))
                                    {
                                        //催菜/起菜厨打
                                        if (sinfo.HurryFlag == 1)
                                        {
                                            if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                            {
                                                printLogs.Add(printlog);
                                            }
                                        }
                                        else
                                        {
                                            // Non-hurried lines are queued here with no
                                            // change-before check, so ProdChgFlag 8 does not limit
                                            // KITCHEN_LABEL output to one line.
                                            printLogs.Add(printlog);
                                        }
                                    }
                                }
                                else if (GlobalData.SysParainfo.CPrintTableOrderPrint == "1")
                                {
                                    // With CPrintTableOrderPrint "1", every PrintFlag 1 line
                                    // without TPDishFlag 1 goes to every kitchen printer in this
                                    // stage. ZDID is not consulted, and the filters are the same
                                    // as in the TPDish branch.
                                    if (sinfo.PrintFlag == 1)
                                    {
                                        printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, item.ID);
                                        if (master.ToGoFlag == 1)
                                        {
                                            printlog.ToGoInfo = master.ToGoInfo;
                                        }
                                        if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                        {
                                            printlog.Remark = master.PrintRemark;
                                        }
                                        printlog.ProdChgFlag = master.ProdChgFlag;
                                        printlog.CreateTime = curTimePoint;
                                        printlog.RealBillNo = master.RealBillNo;
                                        if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                        {
                                            printlog.prnandroidflag = 1;//手点
                                        }
                                        if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                        //退菜不打印只丢菜
                                        if (!(GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && sinfo.Qty < 0))
                                        {
                                            //催菜/起菜厨打
                                            if (sinfo.HurryFlag == 1)
                                            {
                                                if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                                {
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                            else
                                            {
                                                //后厨是否打印菜加完之后的菜品后厨单
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //加菜前打印
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        if (index == 0)
                                                        {
                                                            printLogs.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {//加菜后打印
                                                        printLogs.Add(printlog);
                                                    }
                                                }
                                                else
                                                {//加菜前后都打印
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (sinfo.PrintFlag == 1 && sinfo.CallDishFlag != 1)
                                {//打印对象不是厨打，不能厨打制作单及制作打印数量大于0
                                    // Otherwise the line must have PrintFlag 1 and a CallDishFlag
                                    // other than 1. Such lines also reach every printer in this
                                    // stage regardless of ZDID, under the same filters.
                                    printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, item.ID);
                                    if (master.ToGoFlag == 1)
                                    {
                                        printlog.ToGoInfo = master.ToGoInfo;
                                    }
                                    if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                    {
                                        printlog.Remark = master.PrintRemark;
                                    }
                                    printlog.ProdChgFlag = master.ProdChgFlag;
                                    printlog.CreateTime = curTimePoint;
                                    printlog.RealBillNo = master.RealBillNo;
                                    if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                    {
                                        printlog.prnandroidflag = 1;//手点
                                    }
                                    if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                    //退菜不打印只丢菜
                                    if (!(GlobalData.SysParainfo.CNoPrintTuiCaiZD == "1" && sinfo.Qty < 0))
                                    {
                                        //催菜/起菜厨打
                                        if (sinfo.HurryFlag == 1)
                                        {
                                            if (GlobalData.SysParainfo.CPrintZDCuiCai != 0)
                                            {
                                                printLogs.Add(printlog);
                                            }
                                        }
                                        else
                                        {
                                            //后厨是否打印菜加完之后的菜品后厨单
                                            if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                            {
                                                //加菜前打印
                                                if (master.ProdChgFlag == 8)
                                                {
                                                    if (index == 0)
                                                    {
                                                        printLogs.Add(printlog);
                                                    }
                                                }
                                                else
                                                {//加菜后打印
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                            else
                                            {//加菜前后都打印
                                                printLogs.Add(printlog);
                                            }
                                        }
                                    }
                                }
                            }
                            // Recounted after every line, whether or not the line was queued, as
                            // the number of records so far in printLogs for this printer's ID. A
                            // dropped line leaves the count unchanged, so the next line can still
                            // be treated as the first.
                            index = printLogs.Count(l => l.PrinterID == item.ID);
                        }
                    }
                }
                // Prep printers (PrintType PRINT, not stopped) form the second stage.
                List<printInfo> prepPrinters = storePrinters.ToList().FindAll(c => c.PrintType == (int)printType.PRINT && c.StopFlag != 1);
                if (prepPrinters != null)
                {
                    ObservableCollection<printProductInfo> spinfo = new ObservableCollection<printProductInfo>();
                    // All the store's links, by dish type (IType 1) and by dish (IType 2). When the
                    // store has none, this whole pass is skipped, including the FDID routing,
                    // which does not use the links.
                    DbService.GetPrintProductList(GlobalData.SID, spinfo, 0);
                    if (spinfo.Count > 0)
                    {
                        // Each prep printer runs the FDID routing first and then its links; both
                        // add to the same printLogs list.
                        foreach (printInfo pItem in prepPrinters)
                        {
                            // In this stage, index counts lines matched to the printer, not
                            // records queued. It rises for each FDID match even when the line is
                            // filtered out.
                            index = 0;
                            // Only the links that belong to this printer.
                            List<printProductInfo> linkedProducts = spinfo.ToList().FindAll(c => c.PrinterID == pItem.ID);//打印机关联的厨打菜品
                            // Candidate lines for FDID routing are those with TPDishFlag 1 and
                            // PrintFlag 1. The list is rebuilt for each printer from the same
                            // detail lines.
                            List<saleDetailInfo> tpDishDetails = detaillist.FindAll(c => c.TPDishFlag == 1 && c.PrintFlag == 1);
                            // If no line has both flags set, the FDID routing is skipped and the
                            // printer receives records only through its links.
                            if (tpDishDetails != null && tpDishDetails.Count() > 0)
                            {
                                // One timestamp is shared by every FDID-routed record of this
                                // printer.
                                DateTime curTimePoint = BaseService.GetNowWithMillisecond();
                                foreach (saleDetailInfo sinfo in tpDishDetails)
                                {
                                    // A line is routed here when its FDID equals this prep
                                    // printer's ID.
                                    if (pItem.ID == sinfo.FDID)
                                    {
                                        // Records in this stage carry no ToGoInfo; the remark,
                                        // change flag, time, real bill number, order number and
                                        // take-out fields are copied as in the kitchen stage.
                                        printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, pItem.ID);
                                        if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                        {
                                            printlog.Remark = master.PrintRemark;
                                        }
                                        printlog.ProdChgFlag = master.ProdChgFlag;
                                        printlog.CreateTime = curTimePoint;
                                        printlog.RealBillNo = master.RealBillNo;
                                        if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                        {
                                            printlog.prnandroidflag = 1;//手点
                                        }
                                        if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                        //退菜不打印后厨单
                                        bool noPrint = GlobalData.SysParainfo.CNoPrintTuiCaiFD == "1" && sinfo.Qty < 0;
                                        //招呼单不打印后厨单
                                        noPrint = noPrint || (GlobalData.SysParainfo.CNoPrintCallDishFD == "1" && sinfo.CallDishFlag == 1);
                                        //加菜单不打印后厨单
                                        noPrint = noPrint || (GlobalData.SysParainfo.CNoPrintTableChgSheetFD == "1" && master.ProdChgFlag == (int)ProdChgFlag.加菜改菜);//加菜改单时，设置为不打印后厨制作单后，加菜的菜不打印，之前的菜依然打印.
                                        // noPrint combines three settings: returned lines (Qty
                                        // below 0) with CNoPrintTuiCaiFD "1", call-dish lines with
                                        // CNoPrintCallDishFD "1", and every line of an order whose
                                        // ProdChgFlag is 加菜改菜 with CNoPrintTableChgSheetFD "1".
                                        // Unlike the kitchen stage, hurried lines get no separate
                                        // rule here.
                                        if (!noPrint)
                                        {
                                            //后厨是否打印菜加完之后的菜品后厨单
                                            if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                            {
                                                //加菜前打印
                                                if (master.ProdChgFlag == 8)
                                                {
                                                    // Example with ProdChgFlag 8 and CPrintChgPrintDtl
                                                    // 0: FDID lines A, B and C, where A is a returned
                                                    // dish and CNoPrintTuiCaiFD is "1". A is skipped,
                                                    // but index still becomes 1, so B and C are not
                                                    // queued either. Only a first matched line that
                                                    // passes the filters gets printed.
                                                    if (index == 0)
                                                    {
                                                        printLogs.Add(printlog);
                                                    }
                                                }
                                                else
                                                {//加菜后打印
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                            else
                                            {//加菜前后都打印
                                                printLogs.Add(printlog);
                                            }
                                        }
                                        // Raised for every FDID-matched line, queued or not.
                                        index++;
                                    }
                                }
                            }
                            // This is the second routing for the same printer, by its links.
                            // linkedDetails starts empty here and is filled only by this loop, so
                            // the FDID routing above does not exclude a line from it.
                            if (linkedProducts != null)
                            {
                                // One timestamp is shared by all link-routed records of this
                                // printer, separate from the FDID timestamp above.
                                DateTime curTimePoint = BaseService.GetNowWithMillisecond();
                                List<saleDetailInfo> linkedDetails = new List<saleDetailInfo>();
                                foreach (printProductInfo prodPrinter in linkedProducts)
                                {
                                    // Matches the line's TypeID against the link's ProductID (the dish
                                    // type): a type link covers every line of that type, a dish link
                                    // the one dish (productdetailid), as the kitchen queue does. A line
                                    // already taken by an earlier link of this printer is skipped.
                                    List<saleDetailInfo> matchedDetails = detaillist.FindAll(c => c.TypeID == prodPrinter.ProductID && (prodPrinter.IType == 1 || c.ProductID == prodPrinter.productdetailid) && c.PrintFlag == 1 && !linkedDetails.Contains(c));//菜品设置关联的
                                    linkedDetails.AddRange(matchedDetails);
                                    if (matchedDetails != null)
                                    {
                                        // index restarts for each link. With ProdChgFlag 8 and
                                        // CPrintChgPrintDtl 0, each link can therefore yield at
                                        // most its first matched line, and only if that line
                                        // passes the filters.
                                        index = 0;
                                        foreach (saleDetailInfo sinfo in matchedDetails)
                                        {
                                            // The record is addressed to the link's PrinterID,
                                            // which equals this printer's ID through the filter
                                            // above.
                                            printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, prodPrinter.PrinterID);
                                            if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                            {
                                                printlog.Remark = master.PrintRemark;
                                            }
                                            printlog.ProdChgFlag = master.ProdChgFlag;
                                            printlog.CreateTime = curTimePoint;
                                            printlog.RealBillNo = master.RealBillNo;
                                            if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                            {
                                                printlog.prnandroidflag = 1;//手点
                                            }
                                            if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                            // The CNoPrintTuiCaiFD setting is logged once for
                                            // every link-matched line.
                                            LogFileHelper.NotesToFile("CNoPrintTuiCaiFD----------:" + GlobalData.SysParainfo.CNoPrintTuiCaiFD);
                                            //退菜不打印后厨单
                                            bool noPrint = GlobalData.SysParainfo.CNoPrintTuiCaiFD == "1" && sinfo.Qty < 0;
                                            //招呼单不打印后厨单
                                            noPrint = noPrint || (GlobalData.SysParainfo.CNoPrintCallDishFD == "1" && sinfo.CallDishFlag == 1);
                                            //加菜单不打印后厨单
                                            noPrint = noPrint || (GlobalData.SysParainfo.CNoPrintTableChgSheetFD == "1" && master.ProdChgFlag == (int)ProdChgFlag.加菜改菜);//加菜改单时，设置为不打印后厨制作单后，加菜的菜不打印，之前的菜依然打印.
                                            // The same three noPrint settings and change-before
                                            // rule apply as in the FDID routing. index again rises
                                            // for every matched line, queued or not.
                                            if (!noPrint)
                                            {
                                                //后厨是否打印菜加完之后的菜品后厨单
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //加菜前打印
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        if (index == 0)
                                                        {
                                                            printLogs.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {//加菜后打印
                                                        printLogs.Add(printlog);
                                                    }
                                                }
                                                else
                                                {//加菜前后都打印
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                            index++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Light-box printers (not stopped) form the third stage and are routed by the
                // table types linked to them.
                List<printInfo> lightBoxPrinters = storePrinters.ToList().FindAll(c => c.PrintType == (int)printType.LIGHT_BOX && c.StopFlag != 1);
                if (lightBoxPrinters != null)
                {
                    ObservableCollection<printTableTypeInfo> stinfo = new ObservableCollection<printTableTypeInfo>();
                    // Loads the store's table-type links; only links with IType 1 are used below.
                    DbService.GetPrintTableTypeList(GlobalData.SID, stinfo);
                    // With no table-type links for the store, the light-box stage is skipped.
                    if (stinfo.Count > 0)
                    {
                        foreach (printInfo pItem in lightBoxPrinters)
                        {
                            // Only this printer's links with IType 1 are kept; other IType values
                            // are ignored.
                            List<printTableTypeInfo> linkedTableTypes = stinfo.ToList().FindAll(c => c.PrinterID == pItem.ID && c.IType == 1);//打印机关联的桌台类型
                            if (linkedTableTypes != null)
                            {
                                DateTime curTimePoint = BaseService.GetNowWithMillisecond();
                                foreach (printTableTypeInfo ptinfo in linkedTableTypes)
                                {
                                    // Takes every PrintFlag 1 line whose TableTypeID equals the
                                    // link's. No line is excluded for having matched an earlier
                                    // link of the same printer.
                                    List<saleDetailInfo> matchedDetails = detaillist.FindAll(c => c.TableTypeID == ptinfo.TableTypeID && c.PrintFlag == 1);
                                    if (matchedDetails != null)
                                    {
                                        // index restarts per link, as with the prep links, and
                                        // counts matched lines rather than queued records.
                                        index = 0;
                                        foreach (saleDetailInfo sinfo in matchedDetails)
                                        {
                                            // The record is addressed to the link's PrinterID,
                                            // equal to this printer's ID through the filter above.
                                            printLogInfo printlog = new printLogInfo(master.BillNo, master.TableNo, sinfo, ptinfo.PrinterID);
                                            if (!string.IsNullOrWhiteSpace(master.PrintRemark))
                                            {
                                                printlog.Remark = master.PrintRemark;
                                            }
                                            printlog.ProdChgFlag = master.ProdChgFlag;
                                            printlog.CreateTime = curTimePoint;
                                            printlog.RealBillNo = master.RealBillNo;
                                            if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)
                                            {
                                                printlog.prnandroidflag = 1;//手点
                                            }
                                            if (sinfo.datatype == (int)SaleDetailDataType.约定份数单据)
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
                                            //退菜不打印后厨单
                                            bool noPrint = GlobalData.SysParainfo.CNoPrintTuiCaiFD == "1" && sinfo.Qty < 0;
                                            //招呼单不打印后厨单
                                            noPrint = noPrint || (GlobalData.SysParainfo.CNoPrintCallDishFD == "1" && sinfo.CallDishFlag == 1);
                                            //加菜单不打印后厨单
                                            noPrint = noPrint || (GlobalData.SysParainfo.CNoPrintTableChgSheetFD == "1" && master.ProdChgFlag == (int)ProdChgFlag.加菜改菜);//加菜改单时，设置为不打印后厨制作单后，加菜的菜不打印，之前的菜依然打印.
                                            // Light-box records use the same three noPrint
                                            // settings and change-before rule as the prep stage.
                                            if (!noPrint)
                                            {
                                                //后厨是否打印菜加完之后的菜品后厨单
                                                if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0)
                                                {
                                                    //加菜前打印
                                                    if (master.ProdChgFlag == 8)
                                                    {
                                                        if (index == 0)
                                                        {
                                                            printLogs.Add(printlog);
                                                        }
                                                    }
                                                    else
                                                    {//加菜后打印
                                                        printLogs.Add(printlog);
                                                    }
                                                }
                                                else
                                                {//加菜前后都打印
                                                    printLogs.Add(printlog);
                                                }
                                            }
                                            index++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //插入打印队列
                if (printLogs.Count > 0)
                {
                    // Outside cypos mode, the order is also stored in the Android sale tables
                    // before the records are written, and each record is tied to the stored master
                    // and lines.
                    if (BaseService.GetShowTableMode(GlobalData.SID) != SocketCallType.cypos)//云餐饮保存送菜队列信息
                    {
                        // Any exception inside this block is discarded. The records are still
                        // sorted and written below, carrying whatever IDs they had reached.
                        try
                        {
                            saleMasterInfo savedMaster = null;
                            List<saleDetailInfo> savedDetails = null;
                            List<saleDetailInfo> deeptable = detaillist.DeepClone<List<saleDetailInfo>>();//深度赋值，避免打印队列影响实体类数据
                            {
                                //主表
                                DbService.InsertAndroidSaleMasterInfo(master);
                                // The master is read back by store and bill number to get its
                                // stored ID, which then becomes MasterID on every line, memo and
                                // record.
                                savedMaster = DbService.GetAndroidSaleMasterInfo(GlobalData.SID, master.BillNo);
                                //明细表
                                foreach (var item in detaillist)
                                {
                                    // MasterID links the line to the stored master before the
                                    // lines are inserted.
                                    item.MasterID = savedMaster.ID;
                                    // Androiddetailid keeps the ID each line had on arrival; the
                                    // record remapping below uses it to find the line again after
                                    // the insert.
                                    item.Androiddetailid = item.ID;
                                }
                                DbService.InsertAndroidSaleDetailInfo(detaillist);

                                savedDetails = DbService.GetAndroidSaleDetailInfoWithMemo(savedMaster.ID);

                                //菜品备注表
                                foreach (saleDetailInfo savedDetail in detaillist)
                                {
                                    // Memo rows take the line's ID and the stored master ID; lines
                                    // without memos are skipped.
                                    if (savedDetail.SaleMemoList != null)
                                    {
                                        foreach (var memoInfo in savedDetail.SaleMemoList)
                                        {
                                            memoInfo.DetailID = savedDetail.ID;
                                            memoInfo.MasterID = savedMaster.ID;
                                        }
                                    }
                                }
                                //打印列表
                                foreach (var printLog in printLogs)
                                {
                                    // Every record gets prnandroidflag 1 and the stored master's
                                    // ID.
                                    printLog.prnandroidflag = 1;
                                    printLog.MasterID = savedMaster.ID;
                                    // A record whose DetailID equals a line's Androiddetailid is
                                    // moved to that line's current ID; records with no such line
                                    // keep their DetailID.
                                    var matchedDetail = detaillist.FirstOrDefault(a => a.Androiddetailid == printLog.DetailID);
                                    if (matchedDetail != null)
                                    {
                                        printLog.DetailID = detaillist.FirstOrDefault(a => a.Androiddetailid == printLog.DetailID).ID;
                                    }
                                }
                                //菜品备注表
                                DbService.InsertAndroidSaleDetailMemoInfo(detaillist);
                            }

                        }
                        catch (Exception e)
                        {
                        }
                    }
                    // Records are grouped by printer and, within one printer, ordered by line ID.
                    // OrderBy is stable, so records with equal keys keep the order in which the
                    // stages added them.
                    printLogs = printLogs.OrderBy(i => i.PrinterID).ThenBy(i => i.DetailID).ToList();
                    // All records from all stages are written in a single call.
                    DbService.InsertPrintLog(printLogs);
                }
            }

        }

        /// <summary>
        /// 打印接收标签打印数据
        /// </summary>
        /// <param name="Sockethelper"></param>
        /// <param name="jdata"></param>
        private static void PrintLabelSocekt(SocektHelpers Sockethelper, JArray jdata)
        {
            // Same SID and table checks as the kitchen handler, and the first failure ends the
            // whole loop. The deserialized master serves only that check. The whole element, not
            // the master, is passed to LptControl.PrintLabelSocekt with 1 as the second argument.
            foreach (JObject item in jdata)
            {
                if (item[JsonKeyName.table] != null && !string.IsNullOrWhiteSpace(item[JsonKeyName.table].ToString()))
                {
                    JObject tableJson = (JObject)item[JsonKeyName.table];
                    saleMasterInfo smInfo = JsonConvert.DeserializeObject<saleMasterInfo>(item[JsonKeyName.table].ToString());
                    if (smInfo.SID != GlobalData.SID)
                    {
                        sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                        sendMessageEntity.exmesaage = HttpContentConst.Reqst03;
                        Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                        return;
                    }
                }
                else
                {
                    sendMessageEntity.code = ((int)HttpStatus.fail).ToString();
                    sendMessageEntity.exmesaage = HttpContentConst.Reqst04;
                    Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
                    return;
                }
                // Anything this call throws ends in SocketPrint's catch, and then no ok is written
                // for this element.
                LptControl.PrintLabelSocekt(item, 1);
                // ok is written per element, so when every element is accepted the reply left is
                // the last ok.
                sendMessageEntity.code = ((int)HttpStatus.ok).ToString();
                sendMessageEntity.exmesaage = "";
                Sockethelper.SendJson = JsonConvert.SerializeObject(sendMessageEntity);
            }
        }

        #region 公用方法

        /// <summary>
        /// 获取菜品类型
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static string GetProductType(saleDetailInfo info)
        {
            // Returns one label for a line, or the initial empty result when no flag applies. The
            // checks run in order and each match overwrites the result, so the last matching check
            // wins. From weakest to strongest: weight, temporary price, gift or discount, hang,
            // returned, hurry, edit-quantity.
            string result = "";
            try
            {
                if (info.CurFlag == 1)
                {
                    result = GlobalConstant.Product.WEIGHT;
                }
                if (info.SpecpriceFlag == 1)
                {
                    result = GlobalConstant.Product.TEMP;
                }
                if (info.PresentFlag == 1)
                {
                    result = GlobalConstant.Product.GIFT;
                }
                else if (info.DscFlag == 1 && info.Discount > 0 && info.Discount < 100)
                {
                    // Discount is labelled only for non-gift lines with DscFlag 1 and a Discount
                    // strictly between 0 and 100. For example, 85 gives DISCOUNT, while 0 or 100
                    // gives nothing.
                    result = GlobalConstant.Product.DISCOUNT;
                }
                if (info.HangDishFlag == 1)
                {
                    result = HangDishState.挂单;
                }
                // A negative quantity counts as returned only in cypos mode; in other modes such a
                // line keeps whichever earlier label it had.
                if (BaseService.GetShowTableMode(GlobalData.SID) == GlobalConstant.SocketCallType.cypos && info.Qty < 0)
                {
                    result = GlobalConstant.Product.RETURN;
                }
                if (info.HurryFlag == 1)
                {
                    result = GlobalConstant.Product.HURRYREASON;
                }
                if (info.EditNumFlag == 1)
                {
                    // Example: a weighed gift line that was also hurried and had its quantity
                    // edited ends as EDITNUM, because this check runs last.
                    result = GlobalConstant.Product.EDITNUM;
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the label reached so far is returned. A null line
                // fails at the first flag read and yields the initial result.
                LogFileHelper.NotesToFile(JsonKeyName.exceptionMessage + ex.Message);
            }
            return result;
        }
        #endregion
    }
}
