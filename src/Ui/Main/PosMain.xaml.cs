/*
 * Handles a custom window message from another process that takes part in meal ordering. The first
 * such message only stores the sender's window handle in mealorderHandle, so the sender must
 * announce itself before it sends requests. Later messages carry a code in lParam. Codes 10 and 11
 * write a broadcast file. Any other code reads a request file named after the code, passes its
 * lines through MealOrderInfoProcess, and writes the reply lines back to a file. Each of these
 * paths then notifies the stored handle, echoing the code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Web;
using System.Windows.Interop;
using Lierda.WPFHelper;
using System.Data.SQLite;
using Newtonsoft.Json;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Service;
using log4net;
using Aliyun.OSS;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 正常模式的主页面
    /// </summary>
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// 窗体程序显示顶层句柄 + 监听消息处理（自己定义）
        /// </summary>
        /// <param name="hwnd">窗体本身的句柄，可看做是窗体的唯一标识</param>
        /// <param name="msg">1280消息，就是自己定义的</param>
        /// <param name="wParam">CMD命令行传递的参数</param>
        /// <param name="lParam">用于CMD命令行返回句柄</param>
        /// <param name="handled"></param>
        /// <returns></returns>
        public IntPtr WpfHandleWinowMsg(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //CMD返回消息
            string m_Wparam = "";
            string m_lParam = "";
            string replyText = "";

            string receivedText = "";
            //转换为易理解的消息区域数据
            int wParams = 0;
            int Lparams = 0;
            List<string> receivedLines = new List<string>();
            List<string> replyLines = new List<string>();
            {
                // Other message numbers fall through untouched and get IntPtr.Zero, with handled
                // left unchanged.
                if (msg == WMA_InterPro)
                {
                    //WIN32API函数：拦截系统消息

                    //接收消息参数,wParam,lParam
                    //msg-----消息（消息区域数据）     
                    //wParam-----消息参数
                    //lParam-----CMD命令行代码

                    //确认WPF消息区域数据无误（是否需要解析）
                    //wParam----得到消息代码（可以用来做监控的判断条件）
                    m_Wparam = wParam.ToString();
                    //得到CMD命令行代码
                    m_lParam = lParam.ToString();

                    // A pointer value outside the int range makes int.Parse throw here.
                    wParams = int.Parse(m_Wparam);
                    Lparams = int.Parse(m_lParam);

                    // The message that fills in the handle does no file work; only the final log
                    // line runs for it.
                    if (mealorderHandle == IntPtr.Zero)
                    {
                        mealorderHandle = lParam;//第一次进来拿到过来的句柄，后续的操作就可以进行操作
                    }
                    else//保存
                    {
                        // Codes 10 and 11 are treated alike and never touch a request file.
                        if (Lparams == 10 || Lparams == 11)
                        {
                            //买菜单 广播数据
                            BaseService.MealOrderSaveFile(PubStaticResource.ConfigBaseDir, TransForUTF.DecodeString("oRPmoOjl8+Hj5EYh6Nk9aRhBY3tQ"));

                            // The notification always sends wParam 0 and the same lParam that
                            // arrived, so the receiver gets back its own code.
                            SendMessage(mealorderHandle, WMA_InterPro, new IntPtr(0), lParam);
                        }
                        else//下单
                        {
                            // The code is placed between two fixed pieces of the name, so code 12
                            // and code 13 use separate files.
                            receivedLines = BaseService.MealOrderReadFile(TransForUTF.DecodeString("WwAVFpiTgspYs1nOLY3S3KO4kXq7QHw=")+ Lparams + TransForUTF.DecodeString("IBEH1oCVWUdEDbw0sUcHfXw="));
                            // A null or empty read leaves receivedText empty, but processing and
                            // saving still run on that same list.
                            if (receivedLines != null && receivedLines.Count() > 0) //广播收到的相关消息记录
                            {
                                foreach (var str in receivedLines)
                                {
                                    // Each line is followed by a separator, including the last
                                    // one; this text is used only for the log.
                                    receivedText = receivedText + str + TransForUTF.DecodeString("LGE=");
                                }
                            }
                            NotesLogger.NotesToFile(TransForUTF.DecodeString("eYRQZWcK7WGF8l1HiIw4geKLCkXt7MVspODMabGku+YVK0CoutzxI3tfou5r")+ receivedText);
                            replyLines = MealOrderInfoProcess(receivedLines);
                            foreach (var str in replyLines)
                            {
                                // The reply text also keeps a trailing separator after its last
                                // line.
                                replyText = replyText + str + TransForUTF.DecodeString("LA==");
                            }
                            // Writing the reply before the notification on the next line means the
                            // file is already saved when the sender is told.
                            BaseService.MealOrderSaveFile(PubStaticResource.ConfigBaseDir+ TransForUTF.DecodeString("WwAVFpiTgspYs1nOLY3S3KO4kXq7QHw=")  + Lparams +  TransForUTF.DecodeString("IBEH1oCVWUdEDbw0sUcHfXw="), replyText);
                            SendMessage(mealorderHandle, WMA_InterPro, new IntPtr(0), lParam);
                        }
                    }
                    // Runs for every message of this number, including the first one that only
                    // stores the handle.
                    NotesLogger.NotesToFile(TransForUTF.DecodeString("eYRQbmcK7WGF8l1HiIw4geKLCkXt7MVspODMabGku+YVK0CoutzxI3tfou1sUC3kXpxBHQ==") + Lparams);
                }
            }
            // The result is always zero, whatever path was taken.
            return IntPtr.Zero;
        }
    }
}

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 与点餐程序交换的文件所在的目录（相对当前目录）
    /// </summary>
    public static class PubStaticResource
    {
        /// <summary>
        /// Static and shared by every caller. It starts empty and is used as the prefix of the
        /// paths that files are saved to.
        /// </summary>
        public static string ConfigBaseDir = "";
    }
}
