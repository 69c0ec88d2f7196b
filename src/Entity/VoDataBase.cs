/*
 * Holds kitchen-printing records: a printer setting (name, port kind, network address and a list
 * of print solutions), a queued kitchen-print log row, and two rows that bind products to
 * printers. Each property writes its backing field and then calls NotifyPropertyChanged, inherited
 * from NewClass, with its own name, so listeners learn of the change. ReTimes is the one property
 * that skips this. printLogInfo can be built from a sale detail line plus a bill number, table
 * number and printer ID. printProductInfo can be built from a JSON object: ID is always read, and
 * every other key is read only when present.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    ///  系统打印计算机名称设置
    /// </summary>
    public class CPrinterInfo : NewClass
    {
        /// <summary>
        ///  打印机名
        /// </summary>
        private string _sPrinterName = "";

        /// <summary>
        /// The field starts as an empty string rather than null, so reading the name from a fresh
        /// instance returns "" and not null.
        /// </summary>
        public virtual string sPrinterName
        {
            get { return _sPrinterName; }
            set
            {
                // The field is written before NotifyPropertyChanged runs, so a listener that reads
                // sPrinterName during the notification already sees the new value. There is no
                // equality check, so assigning the same name again still raises a notification.
                _sPrinterName = value;
                NotifyPropertyChanged("sPrinterName");
            }
        }

        /// <summary>
        ///  设置打印机类型，0:COM口，1：网口
        /// </summary>
        private int _PrinterPortType = 0;

        /// <summary>
        /// Only 0 and 1 are described for this value. The setter accepts any int without checking,
        /// and a new instance starts at 0.
        /// </summary>
        public virtual int PrinterPortType
        {
            get { return _PrinterPortType; }
            set
            {
                _PrinterPortType = value;
                NotifyPropertyChanged("PrinterPortType");
            }
        }

        /// <summary>
        ///  网口打印机的IP
        /// </summary>
        private string _IP;

        /// <summary>
        /// IP has no initializer, so it is null until set, unlike Port, which starts with a value.
        /// </summary>
        public virtual string IP
        {
            get { return _IP; }
            set
            {
                _IP = value;
                NotifyPropertyChanged("IP");
            }
        }

        /// <summary>
        /// 网口打印机的端口号
        /// </summary>
        private string _Port = "9100";

        /// <summary>
        /// The port is kept as text, not a number. The setter does no parsing, so any string,
        /// including one that is not a valid port, is stored exactly as given.
        /// </summary>
        public virtual string Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                NotifyPropertyChanged("Port");
            }
        }

        /// <summary>
        ///  打印单据
        /// </summary>
        private List<printInfo> _printSolutionsList;

        /// <summary>
        /// The list starts as null, so readers must handle that case. Replacing the whole list
        /// raises a notification, but adding or removing items in the current list goes through
        /// List&lt;T&gt; directly and never reaches this setter, so those changes raise none.
        /// </summary>
        public virtual List<printInfo> printSolutionsList
        {
            get { return _printSolutionsList; }
            set
            {
                _printSolutionsList = value;
                NotifyPropertyChanged("printSolutionsList");
            }
        }
    }

    /// <summary>
    ///  厨打队列记录
    /// </summary>
    [Serializable]
    public class printLogInfo : NewClass
    {
        /// <summary>
        ///  ID
        /// </summary>
        private int _ID;

        public virtual int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        ///  商家ID
        /// </summary>
        private long _SID;

        /// <summary>
        /// In the detail constructor SID is copied first, because the device-code lookup later
        /// passes this property to GetDeviceCode.
        /// </summary>
        public virtual long SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        /// <summary>
        ///  门店ID
        /// </summary>
        private long _SPID;

        public virtual long SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }
        }

        /// <summary>
        ///  账单编号
        /// </summary>
        private string _BillNo = null;

        /// <summary>
        /// Starts as null. The detail constructor fills it from its billno argument, not from the
        /// sale detail, and stores null if null is passed.
        /// </summary>
        public virtual string BillNo
        {
            get { return _BillNo; }
            set
            {
                _BillNo = value;
                NotifyPropertyChanged("BillNo");
            }
        }

        /// <summary>
        ///  账单明细ID
        /// </summary>
        private long _MasterID = 0;

        /// <summary>
        /// The detail constructor copies the detail's MasterID here, while DetailID takes the
        /// detail's own ID. A log row therefore carries both identifiers of the sale line it came
        /// from.
        /// </summary>
        public virtual long MasterID
        {
            get { return _MasterID; }
            set
            {
                _MasterID = value;
                NotifyPropertyChanged("MasterID");
            }
        }

        /// <summary>
        ///  明细记录ID
        /// </summary>
        private long _DetailID = 0;

        public virtual long DetailID
        {
            get { return _DetailID; }
            set
            {
                _DetailID = value;
                NotifyPropertyChanged("DetailID");
            }
        }

        /// <summary>
        ///  数量
        /// </summary>
        private decimal _Qty = 0;

        /// <summary>
        /// Quantity is a decimal, so fractional amounts such as 0.5 are kept exactly. The detail
        /// constructor copies it straight from the sale line.
        /// </summary>
        public virtual decimal Qty
        {
            get { return _Qty; }
            set
            {
                _Qty = value;
                NotifyPropertyChanged("Qty");
            }
        }

        /// <summary>
        /// 打印内容
        /// </summary>
        private string _PrintMsg = null;

        public virtual string PrintMsg
        {
            get { return _PrintMsg; }
            set
            {
                _PrintMsg = value;
                NotifyPropertyChanged("PrintMsg");
            }
        }

        /// <summary>
        ///  点菜机器号
        /// </summary>
        private string _MachNo = null;

        public virtual string MachNo
        {
            get { return _MachNo; }
            set
            {
                _MachNo = value;
                NotifyPropertyChanged("MachNo");
            }
        }

        /// <summary>
        ///  厨打机
        /// </summary>
        private int _PrinterID = 0;

        /// <summary>
        /// Set from the constructor's printerID argument rather than from the detail. The same
        /// detail can therefore be passed again with a different printer ID to get a separate row
        /// for each printer.
        /// </summary>
        public virtual int PrinterID
        {
            get { return _PrinterID; }
            set
            {
                _PrinterID = value;
                NotifyPropertyChanged("PrinterID");
            }
        }

        /// <summary>
        ///  厨打时间
        /// </summary>
        private DateTime _PrintTime = new DateTime();

        /// <summary>
        /// Unlike the other properties, PrintTime is not virtual, so a subclass cannot override it.
        /// Its field starts at default(DateTime), that is DateTime.MinValue, and neither
        /// constructor changes it.
        /// </summary>
        public DateTime PrintTime
        {
            get { return _PrintTime; }
            set
            {
                _PrintTime = value;
                NotifyPropertyChanged("PrintTime");
            }
        }

        /// <summary>
        /// 打印状态
        /// 0:未打印，1：成功，2：打印成功，3：打印失败
        /// </summary>
        private int _Status = 0;

        /// <summary>
        /// Neither constructor sets Status, so every new row starts at 0. The setter does not
        /// restrict it to the values listed in the field comment.
        /// </summary>
        public virtual int Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        ///  上传标志
        /// </summary>
        private int _UPFlag = 0;

        public virtual int UPFlag
        {
            get { return _UPFlag; }
            set
            {
                _UPFlag = value;
                NotifyPropertyChanged("UPFlag");
            }
        }

        /// <summary>
        ///  产品名称
        /// </summary>
        private string _ProductName = null;

        public virtual string ProductName
        {
            get { return _ProductName; }
            set
            {
                _ProductName = value;
                NotifyPropertyChanged("ProductName");
            }
        }

        /// <summary>
        ///  桌台号
        /// </summary>
        private string _TableNo = null;

        public virtual string TableNo
        {
            get { return _TableNo; }
            set
            {
                _TableNo = value;
                NotifyPropertyChanged("TableNo");
            }
        }

        /// <summary>
        /// 外送信息
        /// </summary>
        private string _ToGoInfo = null;

        public virtual string ToGoInfo
        {
            get { return _ToGoInfo; }
            set
            {
                _ToGoInfo = value;
                NotifyPropertyChanged("ToGoInfo");
            }
        }

        /// <summary>
        ///  产品变更标志
        /// </summary>
        private int _ProdChgFlag = 0;

        public virtual int ProdChgFlag
        {
            get { return _ProdChgFlag; }
            set
            {
                _ProdChgFlag = value;
                NotifyPropertyChanged("ProdChgFlag");
            }
        }

        /// <summary>
        ///  备注
        /// </summary>
        private string _Remark = null;

        public virtual string Remark
        {
            get { return _Remark; }
            set
            {
                _Remark = value;
                NotifyPropertyChanged("Remark");
            }
        }

        /// <summary>
        ///  打印机状态超时时间
        /// </summary>
        private double _TimeOut = 0;

        /// <summary>
        /// A double starting at 0. Neither constructor assigns it, so it stays 0 until a caller
        /// sets it.
        /// </summary>
        public virtual double TimeOut
        {
            get { return _TimeOut; }
            set
            {
                _TimeOut = value;
                NotifyPropertyChanged("TimeOut");
            }
        }

        /// <summary>
        ///  重打次数
        /// </summary>
        public virtual int ReTimes { get; set; }

        /// <summary>
        ///  创建时间
        /// </summary>
        private DateTime _CreateTime = new DateTime();

        /// <summary>
        /// The detail constructor stamps this from BaseService.GetNowWithMillisecond(). A row made
        /// with the parameterless constructor keeps the default DateTime value instead.
        /// </summary>
        public virtual DateTime CreateTime
        {
            get { return _CreateTime; }
            set
            {
                _CreateTime = value;
                NotifyPropertyChanged("CreateTime");
            }
        }

        /// <summary>
        ///  实际消费码
        /// </summary>
        private string _RealBillNo = null;

        /// <summary>
        /// Neither constructor fills RealBillNo or ordernumber, so both stay null until set.
        /// </summary>
        public virtual string RealBillNo
        {
            get { return _RealBillNo; }
            set
            {
                _RealBillNo = value;
                NotifyPropertyChanged("RealBillNo");
            }
        }

        /// <summary>
        ///  订单号
        /// </summary>
        private string _ordernumber = null;

        public virtual string ordernumber
        {
            get { return _ordernumber; }
            set
            {
                _ordernumber = value;
                NotifyPropertyChanged("ordernumber");
            }
        }

        /// <summary>
        /// 点菜员ID
        /// </summary>
        private int _serveid = 0;

        public virtual int serveid
        {
            get { return _serveid; }
            set
            {
                _serveid = value;
                NotifyPropertyChanged("serveid");
            }
        }

        /// <summary>
        /// 外卖标志 0其他，1是微信外卖，2是饿了么外卖 3美团外卖 4抖音外卖
        /// </summary>
        private int _TakeOut = 0;

        /// <summary>
        /// Neither constructor sets TakeOut, so rows built here start at 0, the first value listed
        /// in the field comment.
        /// </summary>
        public virtual int TakeOut
        {
            get { return _TakeOut; }
            set
            {
                _TakeOut = value;
                NotifyPropertyChanged("TakeOut");
            }
        }

        /// <summary>
        /// 外卖菜品流程
        /// </summary>
        private int _TakeOutSort = 0;

        public virtual int TakeOutSort
        {
            get { return _TakeOutSort; }
            set
            {
                _TakeOutSort = value;
                NotifyPropertyChanged("TakeOutSort");
            }
        }

        /// <summary>
        /// 消费人数
        /// </summary>
        private int _PersonNum = 0;

        public virtual int PersonNum
        {
            get { return _PersonNum; }
            set
            {
                _PersonNum = value;
                NotifyPropertyChanged("PersonNum");
            }
        }

        /// <summary>
        /// 延菜标记
        /// </summary>
        private string _PrnDishFlagMemo = "";

        /// <summary>
        /// Defaults to an empty string. The detail constructor resets it to "" and may then replace
        /// it with one of two marker strings.
        /// </summary>
        public virtual string PrnDishFlagMemo
        {
            get { return _PrnDishFlagMemo; }
            set
            {
                _PrnDishFlagMemo = value;
                NotifyPropertyChanged("PrnDishFlagMemo");
            }
        }

        /// <summary>
        /// 退菜原因
        /// </summary>
        private string _PrnRetireReason = "";
        public virtual string PrnRetireReason
        {
            get { return _PrnRetireReason; }
            set
            {
                _PrnRetireReason = value;
                NotifyPropertyChanged("PrnRetireReason");
            }
        }

        /// <summary>
        /// 可修改数量标记
        /// </summary>
        private int _prnedtflag = 0;

        /// <summary>
        /// Filled from the detail's EditNumFlag. prnandroidflag, just below, is reset to 0 by the
        /// same constructor no matter what the detail holds.
        /// </summary>
        public virtual int prnedtflag
        {
            get { return _prnedtflag; }
            set
            {
                _prnedtflag = value;
                NotifyPropertyChanged("prnedtflag");
            }
        }

        /// <summary>
        /// Android安卓端厨打机修改数量标记
        /// </summary>
        private int _prnandroidflag = 0;

        public virtual int prnandroidflag
        {
            get { return _prnandroidflag; }
            set
            {
                _prnandroidflag = value;
                NotifyPropertyChanged("prnandroidflag");
            }
        }

        /// <summary>
        /// Leaves every field at its initializer, so callers can fill the properties one at a time.
        /// </summary>
        public printLogInfo()
        {
        }

        /// <summary>
        /// Builds a log row for one sale detail and one printer. detail must not be null, because
        /// its members are read on the first line. billno and tableno are stored as passed, null
        /// included. Every assignment goes through a setter, so each one raises a notification as
        /// the row is built.
        /// </summary>
        public printLogInfo(string billno, string tableno, saleDetailInfo detail, int printerID)
        {
            SID = detail.SID;
            SPID = detail.SPID;
            BillNo = billno;
            MasterID = detail.MasterID;
            DetailID = detail.ID;
            Qty = detail.Qty;
            ProductName = detail.ProductName;
            PrinterID = printerID;
            prnedtflag = detail.EditNumFlag;
            prnandroidflag = 0;
            TableNo = tableno;
            // This runs after SID has been assigned, so GetDeviceCode receives the detail's SID
            // rather than the default 0. Moving it above the SID line would change the argument it
            // gets.
            MachNo = ZalroDex.Service.BaseService.GetDeviceCode(SID);
            CreateTime = ZalroDex.Service.BaseService.GetNowWithMillisecond();
            // Set explicitly to "" so that a detail with neither flag ends with an empty memo.
            PrnDishFlagMemo = "";
            if (detail.HangDishFlag == 1)
            {
                PrnDishFlagMemo = "【延菜】";
            }
            // The field's "" default is replaced by whatever the detail holds, including null.
            PrnRetireReason = detail.retirereason;
            // This check comes after the hang-dish check and assigns rather than appends. When
            // HangDishFlag and CallDishFlag are both 1, the memo ends as 【叫起】 alone. With
            // HangDishFlag 1 and CallDishFlag 0, it stays 【延菜】.
            if (detail.CallDishFlag == 1)
            {
                PrnDishFlagMemo = "【叫起】";
            }
        }
    }

    /// <summary>
    ///  厨打产品方案对应打印机设置
    /// </summary>
    [Serializable]
    public class printProductDetail : NewClass
    {
        /// <summary>
        ///  ID
        /// </summary>
        private int _ID;

        public virtual int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        ///  商家ID
        /// </summary>
        private long _SID;

        public virtual long SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        /// <summary>
        ///  厨打机
        /// </summary>
        private int _PrinterID = 0;

        public virtual int PrinterID
        {
            get { return _PrinterID; }
            set
            {
                _PrinterID = value;
                NotifyPropertyChanged("PrinterID");
            }
        }

        /// <summary>
        /// 类型，0:类别，1：产品，2：全部
        /// </summary>
        private int _IType = 2;

        /// <summary>
        /// This class starts IType at 2, while printProductInfo starts at 1, so new rows of the two
        /// classes begin with different type values.
        /// </summary>
        public virtual int IType
        {
            get { return _IType; }
            set
            {
                _IType = value;
                NotifyPropertyChanged("IType");
            }
        }

        /// <summary>
        /// 产品ID（或者类别ID）
        /// </summary>
        private long _ProductID = 0;

        /// <summary>
        /// Holds either a product ID or a category ID, depending on IType. The setter does not
        /// check that the two agree.
        /// </summary>
        public virtual long ProductID
        {
            get { return _ProductID; }
            set
            {
                _ProductID = value;
                NotifyPropertyChanged("ProductID");
            }
        }

        /// <summary>
        /// 编码
        /// </summary>
        private string _Code = null;

        public virtual string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Name = null;

        public virtual string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        ///  类型名称
        /// </summary>
        private string _TypeName = null;

        public virtual string TypeName
        {
            get { return _TypeName; }
            set
            {
                _TypeName = value;
                NotifyPropertyChanged("TypeName");
            }
        }

        /// <summary>
        ///  单位
        /// </summary>
        private string _UnitName = "";

        /// <summary>
        /// Starts as an empty string, while Code, Name and TypeName above start as null.
        /// </summary>
        public virtual string UnitName
        {
            get { return _UnitName; }
            set
            {
                _UnitName = value;
                NotifyPropertyChanged("UnitName");
            }
        }

        /// <summary>
        ///  价格
        /// </summary>
        private decimal _Price1 = 0;

        /// <summary>
        /// A decimal starting at 0. The setter does no range check, so a negative price is stored
        /// as given.
        /// </summary>
        public virtual decimal Price1
        {
            get { return _Price1; }
            set
            {
                _Price1 = value;
                NotifyPropertyChanged("Price1");
            }
        }
    }

    /// <summary>
    ///  厨打打印机项目设置
    /// </summary>
    [Serializable]
    public class printProductInfo : NewClass
    {
        /// <summary>
        ///  ID
        /// </summary>
        private int _ID;

        public virtual int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        ///  商家ID
        /// </summary>
        private long _SID;

        public virtual long SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        /// <summary>
        ///  厨打机
        /// </summary>
        private int _PrinterID = 0;

        public virtual int PrinterID
        {
            get { return _PrinterID; }
            set
            {
                _PrinterID = value;
                NotifyPropertyChanged("PrinterID");
            }
        }

        /// <summary>
        /// 类型，0:类别，1：产品，2：全部
        /// </summary>
        private int _IType = 1;

        /// <summary>
        /// The settings pages store 1 for a dish-type binding and 2 for a dish binding. The default
        /// here is 1, so a row built without an IType binds a dish type.
        /// </summary>
        public virtual int IType
        {
            get { return _IType; }
            set
            {
                _IType = value;
                NotifyPropertyChanged("IType");
            }
        }

        /// <summary>
        /// 产品ID（或者类别ID）
        /// </summary>
        private long _ProductID = 0;

        public virtual long ProductID
        {
            get { return _ProductID; }
            set
            {
                _ProductID = value;
                NotifyPropertyChanged("ProductID");
            }
        }

        /// <summary>
        /// 厨打产品方案对应打印机设置ID
        /// </summary>
        private long _productdetailid = 0;

        public virtual long productdetailid
        {
            get { return _productdetailid; }
            set
            {
                _productdetailid = value;
                NotifyPropertyChanged("productdetailid");
            }
        }

        /// <summary>
        ///  安卓厨打机修改标或 0 是 1 否
        /// </summary>
        private int _AppUpdateFlag = 0;

        /// <summary>
        /// Starts at 0, and the JSON constructor never reads it, so rows built from JSON always
        /// keep 0.
        /// </summary>
        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set
            {
                _AppUpdateFlag = value;
                NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        /// <summary>
        /// Leaves IType at 1 and every other numeric field at 0.
        /// </summary>
        public printProductInfo()
        {
        }

        /// <summary>
        /// Reads one JSON row. Only ID is read without a presence check, so the object must contain
        /// an ID key that converts to int. Any other missing key leaves its property at the
        /// default. For example, an object holding only ID 5 yields PrinterID 0, IType 1, ProductID
        /// 0 and productdetailid 0.
        /// </summary>
        public printProductInfo(Newtonsoft.Json.Linq.JObject item)
        {
            // If the ID key is absent, the indexer returns null and the ToObject call on it
            // throws, so nothing after this line runs.
            ID = item["ID"].ToObject<int>();

            // A present key is converted with ToObject<long>. A value that cannot be converted
            // throws rather than being skipped.
            if (item["SID"] != null)
            {
                SID = item["SID"].ToObject<long>();
            }

            if (item["PrinterID"] != null)
            {
                PrinterID = item["PrinterID"].ToObject<int>();
            }

            // IType is skipped when the key is missing or its text is blank, for example "". It
            // then keeps this class's default of 1 (a dish type). Without the blank check, an empty
            // string would fail to convert to int and throw.
            if (item["IType"] != null && !string.IsNullOrWhiteSpace(item["IType"].ToString()))
            {
                // The text check only covers blank values. A non-blank value that is not a number,
                // such as "a", still throws here.
                IType = item["IType"].ToObject<int>();
            }

            // ProductID is the dish type in both kinds of binding; a dish binding (IType 2) names
            // its dish in productdetailid.
            if (item["ProductID"] != null)
            {
                ProductID = item["ProductID"].ToObject<long>();
            }

            // The bound dish (productInfo ID) of a dish binding.
            if (item["productdetailid"] != null)
            {
                // When the key is absent, productdetailid stays at 0.
                productdetailid = item["productdetailid"].ToObject<long>();
            }
        }
    }
}
