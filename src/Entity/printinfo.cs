/*
 * Holds one printer's settings and live state as a serializable entity. Each virtual property
 * writes its backing field and then calls the inherited NotifyPropertyChanged with its own name.
 * Fields start at defaults, and the JObject constructor overwrites only the keys it finds, so any
 * key that is missing keeps its default. Runtime state such as SendList, Locker, isWorking,
 * PrintStatus and ExceptionTime is never read from JSON and is left for callers to fill.
 * FormatExceptionTime derives a minutes-since-fault label from ExceptionTime and PrintStatus on
 * every read.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 打印机信息
    /// </summary>
    [Serializable]
    public class printInfo : NewClass
    {
        /// <summary>
        /// 云打印专用 是否选中
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                // The field is assigned before the notification, so a handler that reads
                // IsSelected already sees the new value.
                this.isSelected = value;
                // The setter never compares old and new values, so assigning the same value still
                // raises the notification. The same holds for every setter in this class.
                this.NotifyPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// This is not filled by any constructor, including the JSON one, so a freshly built or
        /// deserialized printer starts unselected (false).
        /// </summary>
        bool isSelected;

        /// <summary>
        /// ID
        /// </summary>
        public virtual int ID
        {
            get
            {
                return _id;
            }
            set
            {
                // Both the (id, name) constructor and the JSON constructor go through this setter,
                // so ID changes during construction also raise notifications.
                this._id = value;
                this.NotifyPropertyChanged("ID");
            }
        }       

        /// <summary>
        /// 服务器基础信息ID
        /// </summary>
        public virtual Int64 SID
        {
            get
            {
                return _sId;
            }
            set
            {
                this._sId = value;
                this.NotifyPropertyChanged("SID");
            }
        }
        /// <summary>
        /// nvarchar 短名
        /// </summary>
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                this._name = value;
                this.NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 打印机标题
        /// </summary>
        public virtual string PrintTitle
        {
            get
            {
                return _printTitle;
            }
            set
            {
                this._printTitle = value;
                this.NotifyPropertyChanged("PrintTitle");
            }
        }

        /// <summary>
        /// nvarchar 出口打印IP
        /// </summary>
        public virtual string IP
        {
            get
            {
                return _ip;
            }
            set
            {
                this._ip = value;
                this.NotifyPropertyChanged("IP");
            }
        }

        /// <summary>
        /// nvarchar 出口打印端口
        /// </summary>
        public virtual string Port
        {
            get
            {
                return _port;
            }
            set
            {
                this._port = value;
                this.NotifyPropertyChanged("Port");
            }
        }

        /// <summary>
        /// int 送出切刀连送数
        /// </summary>
        public virtual int Cut
        {
            get
            {
                return _cut;
            }
            set
            {
                this._cut = value;
                this.NotifyPropertyChanged("Cut");
            }
        }

        /// <summary>
        /// int 每单免费制作数量
        /// </summary>
        public virtual int FreeCount
        {
            get
            {
                return _freeCount;
            }
            set
            {
                this._freeCount = value;
                this.NotifyPropertyChanged("FreeCount");
            }
        }

        /// <summary>
        /// 打印纸张类型（58/80）
        /// </summary>
        public virtual int PageType
        {
            get
            {
                return _pageType;
            }
            set
            {
                this._pageType = value;
                this.NotifyPropertyChanged("PageType");
            }
        }

        /// <summary>
        /// 打印标准（易极付/飞蛙）
        /// </summary>
        public virtual int PrintType
        {
            get
            {
                return _printType;
            }
            set
            {
                this._printType = value;
                this.NotifyPropertyChanged("PrintType");
            }
        }

        /// <summary>
        /// 打印方式（网络/USB）
        /// </summary>
        public virtual int PrintWay
        {
            get
            {
                return _printWay;
            }
            set
            {
                this._printWay = value;
                this.NotifyPropertyChanged("PrintWay");
            }
        }

        /// <summary>
        /// 打印机格式（自定义格式/）
        /// </summary>
        public virtual int PrinterType
        {
            get
            {
                return _printerType;
            }
            set
            {
                this._printerType = value;
                this.NotifyPropertyChanged("PrinterType");
            }
        }

        /// <summary>
        /// int 暂停标志 1暂停 0启用
        /// </summary>
        public virtual int StopFlag        {
            get
            {
                return _stopFlag;
            }
            set
            {
                this._stopFlag = value;
                this.NotifyPropertyChanged("StopFlag");
            }
        }

        /// <summary>
        /// int 更新ID
        /// </summary>
        public virtual int UpdateID
        {
            get
            {
                return _updateID;
            }
            set
            {
                this._updateID = value;
                this.NotifyPropertyChanged("UpdateID");
            }
        }

        /// <summary>
        /// int 状态 1正常 0删除
        /// </summary>
        public virtual int Status
        {
            get
            {
                return _status;
            }
            set
            {
                this._status = value;
                this.NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// 纸张打印数量
        /// </summary>
        public virtual int PageCharNum
        {
            get
            {
                return _pagecharnum;
            }
            set
            {
                this._pagecharnum = value;
                this.NotifyPropertyChanged("PageCharNum");
            }
        }

        /// <summary>
        /// 连续未打印份数
        /// </summary>
        public virtual int NoPrintCount
        {
            get
            {
                return _noPrintCount;
            }
            set
            {
                this._noPrintCount = value;
                this.NotifyPropertyChanged("NoPrintCount");
            }
        }

        /// <summary>
        /// 打印机状态
        /// </summary>
        public virtual int PrintStatus
        {
            get
            {
                return _printStatus;
            }
            set
            {
                // Setting this to 1 makes FormatExceptionTime return an empty string, whatever
                // ExceptionTime holds.
                this._printStatus = value;
                this.NotifyPropertyChanged("PrintStatus");
            }
        }

        /// <summary>
        /// 打印机故障描述
        /// </summary>
        public virtual string StatusDesc
        {
            get
            {
                return _statusDesc;
            }
            set
            { 
                this._statusDesc = value; 
                this.NotifyPropertyChanged("StatusDesc");
            }
        }

        /// <summary>
        /// 打印机异常时间
        /// </summary>
        public virtual DateTime ExceptionTime
        {
            get
            {
                return _exceptionTime;
            }
            set
            {
                // Only "ExceptionTime" is notified here. FormatExceptionTime has no setter and
                // raises nothing of its own; it is recomputed on each read.
                this._exceptionTime = value;
                this.NotifyPropertyChanged("ExceptionTime");
            }
        }

        /// <summary>
        /// 蜂鸣次数
        /// </summary>
        public virtual int BeepTimes
        {
            get
            {
                return _beepTimes;
            }
            set
            {
                this._beepTimes = value;
                this.NotifyPropertyChanged("BeepTimes");
            }
        }
        /// <summary>
        /// 蜂鸣间隔有效时间
        /// </summary>
        public virtual int BeepTimeLen
        {
            get
            {
                return _beepTimelen;
            }
            set
            {
                this._beepTimelen = value;
                this.NotifyPropertyChanged("BeepTimeLen");
            }
        }

        /// <summary>
        /// 查缺（不是很严谨）
        /// </summary>
        public virtual int ChkStatus
        {
            get
            {
                return _chkStatus;
            }
            set
            {
                this._chkStatus = value;
                this.NotifyPropertyChanged("ChkStatus");
            }
        }
        
        /// <summary>
        /// These initializers are the values a printer has until a setter or the JSON constructor
        /// replaces them. For example, PageType stays 80 and Status stays 1 unless the JSON carries
        /// non-blank "PageType" or "Status" keys.
        /// </summary>
        private string _printTitle = null;
        private int _id;
        private Int64 _sId;
        private string _name;
        private string _ip;
        /// <summary>
        /// Port starts as an empty string, while IP and Name start as null, so callers that format
        /// these should expect either.
        /// </summary>
        private string _port = "";
        private int _cut = 0;
        private int _freeCount = 0;
        private int _pageType = 80;
        private int _printType = 3;
        private int _printWay = 1;
        private int _printerType = 1;
        private int _stopFlag = 0;
        private int _updateID = 0;
        /// <summary>
        /// A default of 1 means a new instance counts as normal rather than deleted, according to
        /// the Status comment.
        /// </summary>
        private int _status = 1;
        /// <summary>
        /// This default is kept whenever the JSON lacks "PageCharNum" or has it blank.
        /// </summary>
        private int _pagecharnum = 42;
        private int _noPrintCount = 0;
        /// <summary>
        /// Starting at 1 keeps FormatExceptionTime empty for new instances until PrintStatus is
        /// changed.
        /// </summary>
        private int _printStatus = 1;
        private string _statusDesc = "";
        /// <summary>
        /// This is left at DateTime.MinValue, which FormatExceptionTime treats as "no fault
        /// recorded" and turns into an empty string.
        /// </summary>
        private DateTime _exceptionTime;
        private int _beepTimes = 3;
        private int _beepTimelen = 1;
        private int _chkStatus = 1;
        /// <summary>
        /// This stays null until SendList is assigned, because no constructor creates a list.
        /// Callers must assign one before adding items.
        /// </summary>
        private List<printSendInfo> _sendList;
        /// <summary>
        /// This stays null until Locker is assigned. A C# lock statement on a null reference throws
        /// ArgumentNullException, so the value must be set before anyone locks on it.
        /// </summary>
        private object _locker;
        private string _statusCmd = "";
        private int _printTimes = 1;
        private string _sprnrepname = "";
        private string _sPrinterName = "";
        private int _printerporttype = 0;
        /// <summary>
        /// This starts false and is never read from JSON, so every deserialized printer begins as
        /// not working.
        /// </summary>
        private bool _isworking = false;

        /// <summary>
        /// 格式化后的故障时间
        /// </summary>
        public virtual string FormatExceptionTime {
            get
            {
                // An empty string is returned when no exception time was ever set or when
                // PrintStatus is 1. Either condition alone is enough.
                if (this.ExceptionTime == DateTime.MinValue || this.PrintStatus==1)
                {
                    return "";
                }
                else
                {
                    // Duration() makes the span non-negative, so an ExceptionTime later than
                    // DateTime.Now still yields a positive count. The subtraction uses local time,
                    // so ExceptionTime should be local for the minutes to mean anything.
                    TimeSpan span = System.DateTime.Now.Subtract(this.ExceptionTime).Duration();
                    // Partial minutes round up. A fault 90 seconds old gives TotalMinutes 1.5,
                    // Ceiling gives 2, and the result is "2分钟". An ExceptionTime equal to Now
                    // gives "0分钟".
                    return Math.Ceiling(span.TotalMinutes) + "分钟";
                }
               
            }
        }
        /// <summary>
        /// 发送列表
        /// </summary>
        public virtual List<printSendInfo> SendList
        {
            get
            {
                return _sendList;
            }
            set
            {
                // Only replacing the list reference raises "SendList". Adding or removing items in
                // the existing List<printSendInfo> raises nothing, because List<T> has no change
                // events.
                this._sendList = value;
                this.NotifyPropertyChanged("SendList");
            }
        }

        /// <summary>
        /// 锁对象
        /// </summary>
        public virtual object Locker
        {
            get
            {
                // This returns whatever object was last assigned, which is null by default. The
                // class never locks on it itself.
                return _locker;
            }
            set
            {
                this._locker = value;
                this.NotifyPropertyChanged("Locker");
            }
        }

        /// <summary>
        /// 状态查询CMD
        /// </summary>
        public virtual string StatusCmd
        {
            get
            {
                return _statusCmd;
            }
            set
            {
                this._statusCmd = value;
                this.NotifyPropertyChanged("StatusCmd");
            }
        }

        /// <summary>
        /// 打印次数
        /// </summary>
        public virtual int PrintTimes        
        {
            get
            {
                return _printTimes;
            }
            set
            {
                this._printTimes = value;
                this.NotifyPropertyChanged("PrintTimes");
            }
        }

        /// <summary>
        /// 打印机报表名
        /// </summary>
        public virtual string sPrnRepName
        {
            get
            {
                return _sprnrepname;
            }
            set
            {
                this._sprnrepname = value;
                this.NotifyPropertyChanged("sPrnRepName");
            }
        }

        /// <summary>
        /// 系统中添加的打印机名
        /// </summary>
        public virtual string sPrinterName
        {
            get
            {
                return _sPrinterName;
            }
            set
            {
                this._sPrinterName = value;
                this.NotifyPropertyChanged("sPrinterName");
            }
        }

        /// <summary>
        /// 打印机接口类型
        /// </summary>
        public virtual int PrinterPortType
        {
            get
            {
                return _printerporttype;
            }
            set
            {
                this._printerporttype = value;
                this.NotifyPropertyChanged("PrinterPortType");
            }
        }

        /// <summary>
        /// 打印机打印时间不能重叠
        /// </summary>
        public virtual bool isWorking
        {
            get
            {
                // The flag does not block anything by itself. Reads and writes here are plain
                // field access, so keeping print jobs from overlapping depends on how callers test
                // and set it.
                return _isworking;
            }
            set
            {
                this._isworking = value;
                this.NotifyPropertyChanged("isWorking");
            }
        }

        /// <summary>
        /// 打印机用途：0 小票（桌台模式 2 时为 -1），1 厨打，2 厨打分区
        /// </summary>
        public virtual int ZDID
        {
            get
            {
                // The meaning of each value comes only from the comment above. Nothing in this
                // class checks or limits the number stored.
                return _zdid;
            }
            set
            {
                this._zdid = value;
                this.NotifyPropertyChanged("ZDID");
            }
        }
        /// <summary>
        /// A default of 0 applies whenever the JSON lacks "ZDID" or has it blank.
        /// </summary>
        private int _zdid = 0;

        /// <summary>
        /// All fields keep their initializers, and no notifications are raised, because no setter
        /// runs.
        /// </summary>
        public printInfo()
        {

        }

        public printInfo(int id, string name)
        {
            // ID is set before Name, and each assignment raises its own notification. Every other
            // field keeps its default.
            this.ID = id;
            this.Name = name;
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="item"></param>
        public printInfo(Newtonsoft.Json.Linq.JObject item)
        {
            // "ID" is the one key read without a presence check, so the JObject must contain it.
            // JObject key lookups are case-sensitive, so "id" would not match. Every later key is
            // optional and is applied in the order written here.
            this.ID = item["ID"].ToObject<int>();
            // SID, Name, PrintTitle, IP, Port and StatusCmd are only checked for presence. A
            // present but empty string value still overwrites the default.
            if (item["SID"] != null)
            {
                this.SID = item["SID"].ToObject<Int64>();
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"].ToString();
            }
            if (item["PrintTitle"] != null)
            {
                this.PrintTitle = item["PrintTitle"].ToString();
            }
            if (item["IP"] != null)
            {
                this.IP = item["IP"].ToString();
            }
            if (item["Port"] != null)
            {
                this.Port = item["Port"].ToString();
            }
            // The numeric keys are also skipped when their text is blank, so a value like "Cut":
            // "" never reaches ToObject<int> and Cut stays at 0. A value like "Cut": 2 is
            // converted and replaces it.
            if (item["Cut"] != null && !string.IsNullOrWhiteSpace(item["Cut"].ToString()))
            {
                this.Cut = item["Cut"].ToObject<int>();
            }
            if (item["FreeCount"] != null && !string.IsNullOrWhiteSpace(item["FreeCount"].ToString()))
            {
                this.FreeCount = item["FreeCount"].ToObject<int>();
            }
            if (item["PageType"] != null && !string.IsNullOrWhiteSpace(item["PageType"].ToString()))
            {
                this.PageType = item["PageType"].ToObject<int>();
            }
            if (item["PrintType"] != null && !string.IsNullOrWhiteSpace(item["PrintType"].ToString()))
            {
                this.PrintType = item["PrintType"].ToObject<int>();
            }
            if (item["PrintWay"] != null && !string.IsNullOrWhiteSpace(item["PrintWay"].ToString()))
            {
                this.PrintWay = item["PrintWay"].ToObject<int>();
            }
            if (item["PrinterType"] != null && !string.IsNullOrWhiteSpace(item["PrinterType"].ToString()))
            {
                this.PrinterType = item["PrinterType"].ToObject<int>();
            }
            if (item["StopFlag"] != null && !string.IsNullOrWhiteSpace(item["StopFlag"].ToString()))
            {
                this.StopFlag = item["StopFlag"].ToObject<int>();
            }
            if (item["UpdateID"] != null && !string.IsNullOrWhiteSpace(item["UpdateID"].ToString()))
            {
                this.UpdateID = item["UpdateID"].ToObject<int>();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                this.Status = item["Status"].ToObject<int>();
            }
            if (item["PageCharNum"] != null && !string.IsNullOrWhiteSpace(item["PageCharNum"].ToString()))
            {
                this.PageCharNum = item["PageCharNum"].ToObject<int>();
            }        
            if (item["BeepTimes"] != null && !string.IsNullOrWhiteSpace(item["BeepTimes"].ToString()))
            {
                this.BeepTimes = item["BeepTimes"].ToObject<int>();
            }
            if (item["BeepTimeLen"] != null && !string.IsNullOrWhiteSpace(item["BeepTimeLen"].ToString()))
            {
                this.BeepTimeLen = item["BeepTimeLen"].ToObject<int>();
            }
            if (item["ChkStatus"] != null && !string.IsNullOrWhiteSpace(item["ChkStatus"].ToString()))
            {
                this.ChkStatus = item["ChkStatus"].ToObject<int>();
            }
            // StatusCmd is only null-checked, unlike sPrnRepName and sPrinterName below. An empty
            // "StatusCmd" is therefore copied in, while an empty name is ignored.
            if (item["StatusCmd"] != null)
            {
                this.StatusCmd = item["StatusCmd"].ToString();
            }
            if (item["PrintTimes"] != null && !string.IsNullOrWhiteSpace(item["PrintTimes"].ToString()))
            {
                this.PrintTimes = item["PrintTimes"].ToObject<int>();
            }
            // Blank values are skipped here, so a whitespace-only "sPrnRepName" leaves the default
            // empty string instead of copying the spaces in.
            if (item["sPrnRepName"] != null && !string.IsNullOrWhiteSpace(item["sPrnRepName"].ToString()))
            {
                this.sPrnRepName = item["sPrnRepName"].ToString();
            }
            if (item["sPrinterName"] != null && !string.IsNullOrWhiteSpace(item["sPrinterName"].ToString()))
            {
                this.sPrinterName = item["sPrinterName"].ToString();
            }
            if (item["PrinterPortType"] != null && !string.IsNullOrWhiteSpace(item["PrinterPortType"].ToString()))
            {
                this.PrinterPortType = item["PrinterPortType"].ToObject<int>();
            }
            // This is the last key read. NoPrintCount, PrintStatus, StatusDesc, ExceptionTime,
            // IsSelected, SendList, Locker and isWorking are not taken from JSON, so they keep
            // their defaults after deserialization.
            if (item["ZDID"] != null && !string.IsNullOrWhiteSpace(item["ZDID"].ToString()))
            {
                this.ZDID = item["ZDID"].ToObject<int>();
            }
        }
    }
}
