/*
 * Bundles a printer status with a printer, a single send record and a list of send records,
 * calling NotifyPropertyChanged with each property's name after every assignment.
 */
using ZalroDex.Service;
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    [Serializable]
    public class Result : NewClass
    {
        /// <summary>
        /// Until assigned, Status holds the enum's zero value, while Send, Printer and SendList
        /// start as null.
        /// </summary>
        private EnumPrinterStatus _Status;
        /// <summary>
        /// 打印机状态
        /// </summary>
        public EnumPrinterStatus Status
        {
            set { this._Status = value; NotifyPropertyChanged("Status"); }
            get { return this._Status; }
        }

        private printSendInfo _Send;
        public printSendInfo Send
        {
            set { this._Send = value; NotifyPropertyChanged("Send"); }
            get { return this._Send; }
        }

        private printInfo _Printer;
        public printInfo Printer
        {
            set { this._Printer = value; NotifyPropertyChanged("Printer"); }
            get { return this._Printer; }
        }

        private List<printSendInfo> _SendList;
        public List<printSendInfo> SendList
        {
            // Only assigning a whole new list makes the notification call; adding to or removing
            // from SendList in place does not.
            set { this._SendList = value; NotifyPropertyChanged("SendList"); }
            get { return this._SendList; }
        }
    }
}
