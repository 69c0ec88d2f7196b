/*
 * Prints product labels for a sale, either on a background thread or synchronously from JSON. It
 * chooses between a user-defined label template and the fallback BuildLabelInfoStr path based on
 * GlobalData.SysParainfo settings, where "0" counts as no value. Sale data comes either from
 * saleMasterInfo and saleDetailInfo objects or from a JObject; each becomes a
 * PrnUserDefReceiptInfo whose detail lines are walked by index. When LabelPrintMode is not "0",
 * lines go to PrintBQDByDriver. Before each call, the code sets the static fields labelSerialNo,
 * printCount and labelPriceText, which are shared by every thread these methods start.
 */
using ZalroDex.Entity;
using ZalroDex.Service;
using log4net;
using Lierda.WPFHelper;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace ZalroDex.Service
{
    public partial class LptControl
    {
        /// <summary>
        /// Hands the whole job to a new thread and returns at once, so the caller never waits for
        /// printing. The empty catch covers only creating and starting the thread. Exceptions
        /// thrown inside ConvertLabelInfoHandle surface on that thread, not here.
        /// </summary>
        public static void PrintLabelInfo(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList,
  bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint)
        {

            try
            {
                Thread myThread = new Thread(() =>
                {
                    ConvertLabelInfoHandle(SaleMasterInfo, SaleDetailList, IsRePrint,
                PrinterCheck, PrintReceipt, IsPrePrint);
                });
                // The thread runs in a single-threaded apartment and is a background thread, so it
                // does not keep the process alive on exit.
                myThread.SetApartmentState(ApartmentState.STA);
                myThread.IsBackground = true;
                myThread.Start();
            }
            catch { }
        }





        /// <summary>
        /// 标签打印线程：PrintReceipt 为真时按 PrintLabelInfoHandle 打印
        /// </summary>
        public static void ConvertLabelInfoHandle(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList,
  bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint)
        {
            // Parameters map to LabelPrintState fields under different names: PrintReceipt goes to
            // printLabelFlag, IsRePrint to isCombULabel, PrinterCheck to microFlag and IsPrePrint
            // to labelFlag. All printing then happens inside PrintLabelProc.
            LabelPrintState state = new LabelPrintState { printLabelFlag = PrintReceipt, SaleMaster = SaleMasterInfo, SaleDetailList = SaleDetailList, isCombULabel = IsRePrint, microFlag = PrinterCheck, labelFlag = IsPrePrint };
            state.PrintLabelProc();
        }

        /// <summary>
        /// Works like PrintLabelInfo but runs ScanCodePrintLabelInfoHandle directly. PrintReceipt
        /// is accepted but not passed on to that handler.
        /// </summary>
        public static void ScanCodePrintLabelInfo(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList,
    bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint)
        {

            try
            {
                Thread myThread = new Thread(() =>
                {
                    ScanCodePrintLabelInfoHandle(SaleMasterInfo, SaleDetailList, IsRePrint,
                PrinterCheck, IsPrePrint);
                });
                myThread.SetApartmentState(ApartmentState.STA);
                myThread.IsBackground = true;
                myThread.Start();
            }
            catch { }
        }

        /// <summary>
        /// Prints labels synchronously from a JSON sale object. It runs only when both LabelRepName
        /// and LabelPrnName are set. Failures are logged and not rethrown.
        /// </summary>
        public static void PrintLabelSocekt(JObject ob, int l)
        {

            PrnUserDefReceiptInfo prnInfo;

            try
            {
                // Restarts the shared serial counter at 1 for this sale. Unlike the two handlers
                // below, this method sets neither printCount nor labelPriceText, so those fields
                // keep whatever values an earlier job left.
                labelSerialNo = 1;
                if (GlobalData.SysParainfo.LabelRepName != "0" && GlobalData.SysParainfo.LabelPrnName != "0")
                {
                    prnInfo = new PrnUserDefReceiptInfo(ob, l);
                    // A non-blank BQDUserRepName selects the per-line template route. Otherwise
                    // the whole sale goes to BuildLabelInfoStr.
                    if (GlobalData.SysParainfo.BQDUserRepName != "0" && !string.IsNullOrWhiteSpace(GlobalData.SysParainfo.BQDUserRepName))
                    {
                        int p = 0;
                        // Mode "0" prints through PrintBQDByNet. Any other value prints through
                        // PrintBQDByDriver, passing the line quantity as the copy count.
                        if (GlobalData.SysParainfo.LabelPrintMode == "0")
                        {
                            // p rises on every line, printed or skipped, so it always equals i.
                            // For example, with three lines where only the third has LabelFlag 1,
                            // PrintBQDByNet receives p = 2, the index of that line.
                            for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                            {

                                if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                {
                                    Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                    PrintBQDByNet(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p);
                                }
                                else
                                {
                                    Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 已跳过");

                                }

                                p++;
                            }
                        }
                        else
                        {
                            for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                            {
                                if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                {
                                    Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                    // Convert.ToInt16 throws on a quantity above 32767. The outer
                                    // catch then logs the error and no further lines are printed.
                                    PrintBQDByDriver(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p, Convert.ToInt16(prnInfo.SaleDetailList[i].Qty));
                                }
                                else
                                {
                                    Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 已跳过");
                                }

                                p++;
                            }
                        }
                    }
                    else
                    {

                        // All three flags are false on this path, whatever the JSON carried.
                        BuildLabelInfoStr(prnInfo.saleMasterInfo, prnInfo.SaleDetailList, false, false, false);
                    }
                }
                else
                {
                    Helpers.NotesToFile("模板打印机为空：打印模板:" + GlobalData.SysParainfo.LabelRepName + ",打印机名称:" + GlobalData.SysParainfo.LabelPrnName);

                }


            }
            catch (Exception ex)
            {

                Helpers.NotesToFile("自定义标签打印机异常PrintLabelSocekt:" + ex.Message);

            }

        }

        /// <summary>
        /// Scan-code handler, run on the thread from ScanCodePrintLabelInfo. It requires only
        /// LabelPrnName up front. LabelRepName is checked only on the fallback branch, so a set
        /// template name alone can still print.
        /// </summary>
        public static void ScanCodePrintLabelInfoHandle(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList,
bool IsRePrint, bool PrinterCheck, bool IsPrePrint)
        {
            try
            {

                labelSerialNo = 1;
                if (GlobalData.SysParainfo.LabelPrnName != "0")
                {
                    if (GlobalData.SysParainfo.BQDUserRepName != "0" && !string.IsNullOrWhiteSpace(GlobalData.SysParainfo.BQDUserRepName))
                    {
                        // Member and takeout-order records are loaded so PrnUserDefReceiptInfo can
                        // build the full print model. The payment-way list is passed as null.
                        memberInfo memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, Convert.ToInt64(SaleMasterInfo.MemberID));
                        List<salePayWayInfo> salePayWayInfo = new List<salePayWayInfo>();
                        salePayWayInfo = null;
                        togoflowInfo toflow = DbService.GetTakeoutOrderMasterInfo(SaleMasterInfo.ID);
                        PrnUserDefReceiptInfo prnInfo = new PrnUserDefReceiptInfo(SaleMasterInfo, SaleDetailList, salePayWayInfo, memberInfo, toflow, IsRePrint);
                        string jparam = JsonConvert.SerializeObject(prnInfo);
                        int p = 0;
                        // In mode "0", printCount and labelPriceText are not assigned, so the net
                        // route sees their previous values.
                        if (GlobalData.SysParainfo.LabelPrintMode == "0")
                        {
                          
                            for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                            {
                                if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                {
                                    Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                    PrintBQDByNet(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p);
                                }

                                p++;
                            }
                        }
                        else
                        {
                            // If any line has SalePriceType 15, printCount is zeroed and the price
                            // text is built per line, with a per-portion format available.
                            // Otherwise printCount holds the total label count for the order.
                            if (prnInfo.SaleDetailList.FindAll(s => s.SalePriceType == 15).Count > 0)
                            {
                                printCount = 0;
                                for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                                {

                                    if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                    {
                                        Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                        // With EditNumFlag 1, the text shows the line total over
                                        // the portion count: RRAmt 12.5 with Qty 2 gives
                                        // "12.50/2份".
                                        if (prnInfo.SaleDetailList[i].EditNumFlag == 1)
                                        {
                                            labelPriceText = prnInfo.SaleDetailList[i].RRAmt.ToString("F2") + @"/" +
                                                prnInfo.SaleDetailList[i].Qty.ToString() + "份";
                                        }
                                        else
                                        {
                                            // Otherwise the text shows the unit price: RRAmt 12.5
                                            // with Qty 2 gives "6.25元/个". A Qty of zero is not
                                            // guarded before this division.
                                            labelPriceText = (prnInfo.SaleDetailList[i].RRAmt / prnInfo.SaleDetailList[i].Qty).ToString("F2") + "元/个";
                                        }



                                        // labelPriceText and p are set before this call, so the
                                        // template sees the current line's price text. The copy
                                        // count is Qty converted to Int16.
                                        PrintBQDByDriver(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p, Convert.ToInt16(prnInfo.SaleDetailList[i].Qty));
                                    }
                                    p++;
                                }
                            }
                            else
                            {
                                // The total excludes lines of price type 15 and 30. For example,
                                // Qty 2 (type 0), 1 (type 0) and 3 (type 30) gives printCount 3.
                                // labelSerialNo is reset again just before the loop.
                                printCount = Convert.ToInt16(prnInfo.SaleDetailList.Where(s => s.SalePriceType != 15 && s.SalePriceType != 30).Sum(s => s.Qty));
                                labelSerialNo = 1;
                                for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                                {

                                    if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                    {
                                        Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                        
                                        labelPriceText = (prnInfo.SaleDetailList[i].RRAmt / prnInfo.SaleDetailList[i].Qty).ToString("F2") + "元/个";
                                        
                                        PrintBQDByDriver(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p, Convert.ToInt16(prnInfo.SaleDetailList[i].Qty));
                                    }

                                    p++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Fallback route without a user-defined template. printCount is set by the
                        // same 15/30 rule as above before BuildLabelInfoStr runs, and
                        // labelPriceText is left untouched.
                        if (GlobalData.SysParainfo.LabelRepName != "0")
                        {
                            if (SaleDetailList.FindAll(s => s.SalePriceType == 15).Count > 0)
                            {
                                printCount = 0;
                            }
                            else { 
                            printCount = Convert.ToInt16(SaleDetailList.Where(s => s.SalePriceType !=15 && s.SalePriceType !=30).Sum(s => s.Qty));
                            }
                            BuildLabelInfoStr(SaleMasterInfo, SaleDetailList,
                      IsRePrint, PrinterCheck, IsPrePrint);
                        }
                    }
                }



            }
            catch (Exception e)
            {

                // Errors from the database lookups, conversions or printing calls all end here.
                // They are logged and the remaining lines are not printed.
                Helpers.NotesToFile("未能读取到打印名称，" + e.Message);
            }
        }

        /// <summary>
        /// Handler with the same structure as ScanCodePrintLabelInfoHandle. The only difference is
        /// the printCount total in the driver branch when no line has price type 15.
        /// </summary>
        public static void PrintLabelInfoHandle(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList,
bool IsRePrint, bool PrinterCheck, bool IsPrePrint)
        {

            try
            {
                // labelSerialNo starts at 1 for each sale, so numbering does not carry over
                // between sales handled one after another.
                labelSerialNo = 1;
                if (GlobalData.SysParainfo.LabelPrnName != "0")
                {
                    if (GlobalData.SysParainfo.BQDUserRepName != "0" && !string.IsNullOrWhiteSpace(GlobalData.SysParainfo.BQDUserRepName))
                    {
                        memberInfo memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, Convert.ToInt64(SaleMasterInfo.MemberID));
                        List<salePayWayInfo> salePayWayInfo = new List<salePayWayInfo>();
                        salePayWayInfo = null;
                        togoflowInfo toflow = DbService.GetTakeoutOrderMasterInfo(SaleMasterInfo.ID);
                        PrnUserDefReceiptInfo prnInfo = new PrnUserDefReceiptInfo(SaleMasterInfo, SaleDetailList, salePayWayInfo, memberInfo, toflow, IsRePrint);
                        string jparam = JsonConvert.SerializeObject(prnInfo);
                        int p = 0;
                        if (GlobalData.SysParainfo.LabelPrintMode == "0")
                        {
                            for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                            {
                                if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                {
                                    Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                    PrintBQDByNet(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p);
                                }

                                p++;
                            }
                        }
                        else
                        {
                            // The type-15 branch matches the scan handler: printCount is 0 and
                            // each labelled line gets its own price text before PrintBQDByDriver.
                            if (prnInfo.SaleDetailList.FindAll(s => s.SalePriceType == 15).Count > 0)
                            {
                                printCount = 0;
                                for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                                {

                                    if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                    {
                                        Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                        if (prnInfo.SaleDetailList[i].EditNumFlag == 1)
                                        {
                                            labelPriceText = prnInfo.SaleDetailList[i].RRAmt.ToString("F2") + @"/" +
                                                prnInfo.SaleDetailList[i].Qty.ToString() + "份";
                                        }
                                        else
                                        {
                                            labelPriceText = (prnInfo.SaleDetailList[i].RRAmt / prnInfo.SaleDetailList[i].Qty).ToString("F2") + "元/个";
                                        }



                                        PrintBQDByDriver(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p, Convert.ToInt16(prnInfo.SaleDetailList[i].Qty));
                                    }
                                    p++;
                                }
                            }
                            else
                            {
                                // Only type 15 lines are excluded here, so type 30 lines count.
                                // Qty 2 (type 0) plus Qty 1 (type 30) gives 3 here, where the scan
                                // handler and the fallback branch below would give 2.
                                printCount = Convert.ToInt16(prnInfo.SaleDetailList.Where(s => s.SalePriceType != 15).Sum(s => s.Qty));
                                labelSerialNo = 1;
                                for (int i = 0; i <= prnInfo.SaleDetailList.Count - 1; i++)
                                {

                                    if (prnInfo.SaleDetailList[i].LabelFlag == 1)
                                    {
                                        Helpers.NotesToFile(prnInfo.SaleDetailList[i].ProductName + " 开始打印");
                                        
                                        labelPriceText = (prnInfo.SaleDetailList[i].RRAmt / prnInfo.SaleDetailList[i].Qty).ToString("F2") + "元/个";

                                        PrintBQDByDriver(GlobalData.SysParainfo.BQDUserRepName, prnInfo, p, Convert.ToInt16(prnInfo.SaleDetailList[i].Qty));
                                    }

                                    p++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The fallback branch excludes both 15 and 30, matching the scan handler
                        // rather than the driver branch above.
                        if (GlobalData.SysParainfo.LabelRepName != "0")
                        {
                            if (SaleDetailList.FindAll(s => s.SalePriceType == 15).Count > 0)
                            {
                                printCount = 0;
                            }
                            else { 
                            printCount = Convert.ToInt16(SaleDetailList.Where(s => s.SalePriceType !=15 && s.SalePriceType !=30).Sum(s => s.Qty));
                            }
                            BuildLabelInfoStr(SaleMasterInfo, SaleDetailList,
                      IsRePrint, PrinterCheck, IsPrePrint);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is written to the note file with the handler name. Labels already
                // sent stay printed and the rest are dropped.
                Helpers.NotesToFile("标签打印异常PrintLabelInfoHandle:" + e.Message);
            }
        }
    }
}
