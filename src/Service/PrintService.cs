/*
 * Runs the kitchen print queue. InitThreadByPrinter loads the store's printers and resets the
 * pending-send and success-log lists. Each PrintStart round then takes the unprinted logs of one
 * bill for every idle, non-stopped printer and hands them to a BackgroundWorker. PrintHandle
 * prints either over a raw socket for network printers or through the driver path, and
 * SetPrintStatus records the outcome. The printer's isWorking flag links these steps: PrintStart
 * sets it, SetPrintStatus clears it, and PrintStart skips a printer while it is set.
 */
using ZalroDex.Entity;
using ZalroDex.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ZalroDex.Service
{
    public partial class PrintService
    {
        public List<System.Threading.Thread> PrintThreadList;

        /// <summary>
        /// Filled by InitThreadByPrinter and walked by each PrintStart round; the printer objects
        /// also carry the busy flag and status written in this class.
        /// </summary>
        public ObservableCollection<printInfo> PrinterList;
        public ObservableCollection<printInfo> PrinterALLList;

        /// <summary>
        /// 并台打印为一张单（CPrintUnionTableOneTableFlag 的取值）
        /// </summary>
        public const string OneTable = "1";

        /// <summary>
        /// 需要打印（CPrintTableHangPrint、CPrintTableOrderPrint 的取值）
        /// </summary>
        public const string PrintNeed = "1";

        /// <summary>
        /// SendList 的锁
        /// </summary>
        private readonly object SendListLocker = new object();

        /// <summary>
        /// SuccessLogList 的锁
        /// </summary>
        private readonly object SuccessLogLocker = new object();

        /// <summary>
        /// 保存厨打记录
        /// </summary>
        public void SavePrintLog(saleMasterInfo master, List<saleDetailInfo> detaillist)
        {
            SavePrintLogOld(master, detaillist);
        }

        /// <summary>
        /// 初始化厨打队列：读取本店打印机，清空待发送和已打印记录
        /// </summary>
        public void InitThreadByPrinter()
        {
            // PrintStart iterates PrinterList, so this must run first; building new lists also
            // discards any pending sends and success records left from an earlier run.
            PrinterList = new ObservableCollection<printInfo>();
            DbService.GetPrintInfoList(GlobalData.SID, PrinterList);
            SendList = new List<printSendInfo>();
            SuccessLogList = new List<printLogInfo>();
        }

        /// <summary>
        /// 厨打队列的一轮（PosMain 每 500 毫秒调用）：每台空闲的打印机取出最早一个单号的未打印记录，合成一张单交给后台线程打印
        /// </summary>
        public void PrintStart()
        {
            foreach (printInfo printer in PrinterList)
            {
                // A printer whose batch is still in progress, or that is stopped, is left for a
                // later round.
                if (printer.isWorking || printer.StopFlag == 1)
                {
                    continue;
                }
                // Each log is checked on its own with CheckAllSuccess, and only the logs it does
                // not report as successful are kept.
                List<printLogInfo> logs = DbService.GetPrintLogListByID(GlobalData.SID, printer.ID).FindAll(f => !CheckAllSuccess(new List<printLogInfo> { f }));
                if (logs.Count == 0)
                {
                    continue;
                }
                printSendInfo sendInfo = new printSendInfo();
                sendInfo.Printer = printer;
                // One bill per round: only logs sharing the bill number of the first returned log
                // go into this batch, and other bills wait for later rounds.
                sendInfo.PrintLogList = logs.FindAll(f => f.BillNo == logs[0].BillNo);
                AddSendLog(new List<printSendInfo> { sendInfo });
                foreach (printSendInfo send in GetSendList(printer.ID))
                {
                    // Setting isWorking before the worker starts keeps later rounds from picking
                    // this printer until SetPrintStatus clears it.
                    printer.isWorking = true;
                    printer.NoPrintCount++;
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.WorkerSupportsCancellation = true;
                    worker.DoWork += worker_GongDanMain;
                    worker.RunWorkerCompleted += worker_GongDanMainCompleted;
                    // The worker receives the send batch and its printer together through this
                    // Result argument.
                    worker.RunWorkerAsync(new Entity.Result { Send = send, Printer = printer });
                }
            }
        }

        /// <summary>
        /// 打印一张厨打单：网口打印机（PrinterPortType 1）先查状态（应答 22）再发送，其他打印机走驱动
        /// </summary>
        EnumPrinterStatus PrintHandle(printSendInfo sendInfo)
        {
            printInfo printer = sendInfo.Printer;
            PrnUserDefInfo prnInfo = new PrnUserDefInfo(printer, sendInfo.PrintLogList);
            if (printer.PrinterPortType == 1)
            {
                byte[] packet = LptControl.PrintKTDByNet(printer.sPrnRepName, prnInfo, printer);
                int port;
                // 端口列表也给出非数字的项（虚拟打印、标签打印），这时用网口打印机的 9100
                if (!int.TryParse(printer.Port, out port))
                {
                    port = 9100;
                }
                // Nothing is sent when the packet could not be built or the status query returns
                // anything other than 22; the caller gets Exception instead.
                if (packet == null || LptControl.UserSendSocketCmd(printer.IP, port, PrinterCmdUtils.GetStatusCmd()) != 22)
                {
                    return EnumPrinterStatus.Exception;
                }
                LptControl.UserSendSocketMsg(printer.IP, port, packet);
                return EnumPrinterStatus.Normal;
            }
            // Non-network printers keep the built tickets on sendInfo, and DriverPrintHandle
            // derives the status from that send info.
            sendInfo.PrnTicketInfoList = LptControl.PrintKTDByDriverNew(printer.sPrnRepName, prnInfo, printer);
            return LptControl.DriverPrintHandle(sendInfo);
        }

        /// <summary>
        /// 记录打印机状态（1 正常，0 异常并记下开始异常的时间），打印机可接下一张单
        /// </summary>
        void SetPrintStatus(EnumPrinterStatus status, printInfo printerInfo)
        {
            if (status == EnumPrinterStatus.Normal)
            {
                printerInfo.PrintStatus = 1;
                printerInfo.StatusDesc = "";
            }
            else
            {
                // The exception start time is reset only when the printer was previously normal or
                // never had one, so repeated failures keep the first time: failing at t1 and again
                // at t2 leaves ExceptionTime at t1.
                if (printerInfo.PrintStatus == 1 || printerInfo.ExceptionTime == DateTime.MinValue)
                {
                    printerInfo.ExceptionTime = DateTime.Now;
                }
                printerInfo.PrintStatus = 0;
                printerInfo.StatusDesc = "打印机异常";
            }
            // Cleared in both branches, so a failed printer is tried again on the next PrintStart
            // round.
            printerInfo.isWorking = false;
        }
    }
}
