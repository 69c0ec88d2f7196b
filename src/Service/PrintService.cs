using ZalroDex.Common;
using ZalroDex.CommunalClass;
using ZalroDex.Database;
using ZalroDex.Entity;
using ZalroDex.Page.Print;
using ZalroDex.Page.Setting;
using Lierda.WPFHelper.ListBoxChecked;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;

namespace ZalroDex.Service
{
    public partial class PrintService
    {
        /// <summary>
        /// Worker threads that print. Nothing shown here creates, starts or stops them.
        /// </summary>
        public List<System.Threading.Thread> PrintThreadList;

        public ObservableCollection<printInfo> PrinterList;
        public ObservableCollection<printInfo> PrinterALLList;

        /// <summary>
        /// Print jobs waiting to be sent.
        /// </summary>
        public List<printSendInfo> SendList;

        /// <summary>
        /// Log of jobs that printed successfully.
        /// </summary>
        public List<printLogInfo> SuccessLogList;
    }
}
