/*
 * Holds one sale bill header as a bindable object: the table, operators, amounts, takeout and
 * refund details, print flags and status. Each property setter stores its backing field and then
 * raises NotifyPropertyChanged, inherited from NewClass, so that bound views re-read the value.
 * Some setters also raise the names of derived properties that read the same fields.
 * ReportTotaAmt, ReportTotalDscAmt, TableNameAndNo, BillTypeDesc and the Show amounts are not
 * stored; each is computed from the fields whenever it is read. The Show amounts divide the stored
 * amounts by Rate.
 */
using ZalroDex.Service;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using System.Windows;

namespace ZalroDex.Entity
{
    [Serializable]
    public partial class saleMasterInfo : NewClass
    {
        /// <summary>
        /// Starts at 0 until a caller assigns the bill's key; the constructors never set it.
        /// </summary>
        private long _ID = 0;
        /// <summary>
        /// ID
        /// </summary>
        public virtual long ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }

        private long _SID = 0;
        /// <summary>
        /// SID
        /// </summary>
        public virtual long SID
        {
            get { return _SID; }
            set { _SID = value; NotifyPropertyChanged("SID"); }
        }

        private long _SPID = 0;
        /// <summary>
        /// SPID
        /// </summary>
        public virtual long SPID
        {
            get { return _SPID; }
            set { _SPID = value; NotifyPropertyChanged("SPID"); }
        }

        private string _BillNo = null;
        /// <summary>
        /// 单据号
        /// </summary>
        public virtual string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; NotifyPropertyChanged("BillNo"); }
        }

        /// <summary>
        /// Plain int code with no range check; whatever the caller stores is kept.
        /// </summary>
        private int _PayID = 0;
        /// <summary>
        /// 付款方式
        /// </summary>
        public virtual int PayID
        {
            get { return _PayID; }
            set { _PayID = value; NotifyPropertyChanged("PayID"); }
        }

        /// <summary>
        /// Nullable, but it starts at 0 rather than null, so HasValue is true on a new instance.
        /// </summary>
        private int? _TableID = 0;
        /// <summary>
        /// 桌号
        /// </summary>
        public virtual int? TableID
        {
            get { return _TableID; }
            set
            {
                // The field is written before either notification, so listeners that re-read
                // TableNameAndNo inside the handler see the updated state.
                _TableID = value;
                NotifyPropertyChanged("TableID");
                // A second notification is raised so that the combined table label refreshes
                // whenever the table changes.
                NotifyPropertyChanged("TableNameAndNo");
            }
        }
        /// <summary>
        /// Its setter raises only TableName, so a view bound to TableNameAndNo needs that property
        /// assigned, or TableID set, to refresh.
        /// </summary>
        private string _TableName = null;
        public virtual string TableName
        {
            get { return _TableName; }
            set { _TableName = value; NotifyPropertyChanged("TableName"); }
        }

        private string _TableNo = null;
        public virtual string TableNo
        {
            get { return _TableNo; }
            set { _TableNo = value; NotifyPropertyChanged("TableNo"); }
        }
        /// <summary>
        /// Prefers the table name and falls back to the table number. For example, a TableName of
        /// "" or "  " with TableNo "A3" gives "A3", while TableName "Hall" gives "Hall" whatever
        /// TableNo holds.
        /// </summary>
        public virtual string TableNameAndNo
        {
            get
            {
                string st = "";
                // IsNullOrWhiteSpace treats null, empty and blank names alike, so in all three
                // cases the result is TableNo, which may itself be null.
                if (string.IsNullOrWhiteSpace(_TableName)) st = _TableNo;
                else st = _TableName;
                return st;
            }
            // The assigned value is discarded. Assigning anything here only raises a refresh,
            // because the getter always recomputes the label from the two fields.
            set
            {
                this.NotifyPropertyChanged("TableNameAndNo");
            }
        }

        private int _PersonNum = 0;
        /// <summary>
        /// 人数
        /// </summary>
        public virtual int PersonNum
        {
            get { return _PersonNum; }
            set { _PersonNum = value; NotifyPropertyChanged("PersonNum"); }
        }

        private int _OperID = 0;
        /// <summary>
        /// 服务员ID
        /// </summary>
        public virtual int OperID
        {
            get { return _OperID; }
            set { _OperID = value; NotifyPropertyChanged("OperID"); }
        }

        /// <summary>
        /// Nullable and starting at 0. A null amount makes ReportTotaAmt return 0 outright, and
        /// GetValueOrDefault makes ShowAmt treat it as 0.
        /// </summary>
        private decimal? _Amt = 0;
        /// <summary>
        /// 金额
        /// </summary>
        public virtual decimal? Amt
        {
            get { return _Amt; }
            // The setter also notifies ReportTotaAmt, because that total is computed from this
            // field.
            set { _Amt = value; NotifyPropertyChanged("Amt"); NotifyPropertyChanged("ReportTotaAmt"); }
        }

        /// <summary>
        /// Read by ReportTotalDscAmt, which counts null as 0. Rate's setter raises this name too.
        /// </summary>
        private decimal? _DscAmt = 0;
        /// <summary>
        /// 折扣金额
        /// </summary>
        public virtual decimal? DscAmt
        {
            get { return _DscAmt; }
            set { _DscAmt = value; NotifyPropertyChanged("DscAmt"); }
        }

        /// <summary>
        /// Counted in ReportTotaAmt only when TakeOut is 0 or negative; for bills with a positive
        /// TakeOut it is left out.
        /// </summary>
        private decimal? _ServiceAmt = 0;
        /// <summary>
        /// 服务费
        /// </summary>
        public virtual decimal? ServiceAmt
        {
            get { return _ServiceAmt; }
            set { _ServiceAmt = value; NotifyPropertyChanged("ServiceAmt"); }
        }

        /// <summary>
        /// Whatever the summary above says, ReportTotalDscAmt adds this value to the discount side,
        /// together with DscAmt and PresentAmt.
        /// </summary>
        private decimal? _OtherAmt = 0;
        /// <summary>
        /// 税额
        /// </summary>
        public virtual decimal? OtherAmt
        {
            get { return _OtherAmt; }
            set { _OtherAmt = value; NotifyPropertyChanged("OtherAmt"); }
        }

        /// <summary>
        /// ShowRRAmt divides this value by Rate for display.
        /// </summary>
        private decimal? _RRAmt = 0;
        /// <summary>
        /// 抹零
        /// </summary>
        public virtual decimal? RRAmt
        {
            get { return _RRAmt; }
            // The setter raises ReportTotalDscAmt as well as its own name.
            set { _RRAmt = value; NotifyPropertyChanged("RRAmt"); NotifyPropertyChanged("ReportTotalDscAmt"); }
        }

        private int _ToGoFlag = 0;
        /// <summary>
        /// 是否打包 1 是 0 否
        /// </summary>
        public virtual int ToGoFlag
        {
            get { return _ToGoFlag; }
            set { _ToGoFlag = value; NotifyPropertyChanged("ToGoFlag"); }
        }

        private string _ToGoUser = null;
        /// <summary>
        /// 打包侍者
        /// </summary>
        public virtual string ToGoUser
        {
            get { return _ToGoUser; }
            set { _ToGoUser = value; NotifyPropertyChanged("ToGoUser"); }
        }

        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so this date and the other DateTime fields
        /// initialised the same way hold that value until assigned.
        /// </summary>
        private DateTime _WDate = new DateTime();
        public virtual DateTime WDate
        {
            get { return _WDate; }
            set { _WDate = value; NotifyPropertyChanged("WDate"); }
        }

        private int _MemberID = 0;
        /// <summary>
        /// 操作员
        /// </summary>
        public virtual int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; NotifyPropertyChanged("MemberID"); }
        }

        private DateTime _CreateTime = new DateTime();
        /// <summary>
        /// 开单时间
        /// </summary>
        public virtual DateTime CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); }
        }

        /// <summary>
        /// A plain int flag. This class gives it no meaning beyond what callers store.
        /// </summary>
        private int _UPFlag = 0;
        /// <summary>
        /// 上传标志
        /// </summary>
        public virtual int UPFlag
        {
            get { return _UPFlag; }
            set { _UPFlag = value; NotifyPropertyChanged("UPFlag"); }
        }

        private int _HandOverFlag = 0;
        /// <summary>
        /// 交班据单标志 1 是与交班无关的单  0 是交班相关的单
        /// </summary>
        public virtual int HandOverFlag
        {
            get { return _HandOverFlag; }
            set { _HandOverFlag = value; NotifyPropertyChanged("HandOverFlag"); }
        }

        private string _MachNo = null;
        /// <summary>
        /// 开单机器号
        /// </summary>
        public virtual string MachNo
        {
            get { return _MachNo; }
            set { _MachNo = value; NotifyPropertyChanged("MachNo"); }
        }

        private DateTime _UpdateTime = new DateTime();
        public virtual DateTime UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }

        private int _DscID = 0;
        /// <summary>
        /// 折扣方案
        /// </summary>
        public virtual int DscID
        {
            get { return _DscID; }
            set { _DscID = value; NotifyPropertyChanged("DscID"); }
        }

        private int _DscOperID = 0;
        /// <summary>
        /// 操作工号
        /// </summary>
        public virtual int DscOperID
        {
            get { return _DscOperID; }
            set { _DscOperID = value; NotifyPropertyChanged("DscOperID"); }
        }

        private int _Discount = 0;
        /// <summary>
        /// 折扣百分比
        /// </summary>
        public virtual int Discount
        {
            get { return _Discount; }
            set { _Discount = value; NotifyPropertyChanged("Discount"); }
        }

        private int _SuspendFlag = 0;
        /// <summary>
        /// 是否微单
        /// </summary>
        public virtual int SuspendFlag
        {
            get { return _SuspendFlag; }
            set { _SuspendFlag = value; NotifyPropertyChanged("SuspendFlag"); }
        }

        /// <summary>
        /// A new bill starts as 1, the open state in the summary's list. Values outside 1, 2 and 4
        /// are not rejected.
        /// </summary>
        private int _Status = 1;
        /// <summary>
        /// 状态 1 开单 2 结单 4 作废
        /// </summary>
        public virtual int Status
        {
            get { return _Status; }
            set { _Status = value; NotifyPropertyChanged("Status"); }
        }

        private DateTime _PayTime = new DateTime();
        public virtual DateTime PayTime
        {
            get { return _PayTime; }
            set { _PayTime = value; NotifyPropertyChanged("PayTime"); }
        }

        /// <summary>
        /// ShowDueinAmt divides this value by Rate for display.
        /// </summary>
        private decimal? _DueinAmt = 0;
        /// <summary>
        /// 付款金额
        /// </summary>
        public virtual decimal? DueinAmt
        {
            get { return _DueinAmt; }
            // ChangeAmt is also notified, but its getter returns its own stored field, so the
            // change amount has to be assigned separately for the refreshed binding to show a new
            // value.
            set { _DueinAmt = value; NotifyPropertyChanged("DueinAmt"); NotifyPropertyChanged("ChangeAmt"); }
        }

        /// <summary>
        /// Stored rather than computed; nothing in this class derives it from DueinAmt and Amt.
        /// </summary>
        private decimal? _ChangeAmt = 0;
        /// <summary>
        /// 找零金额
        /// </summary>
        public virtual decimal? ChangeAmt
        {
            get
            {
                return _ChangeAmt;
            }
            set
            {
                _ChangeAmt = value;
                NotifyPropertyChanged("ChangeAmt");
            }
        }

        /// <summary>
        /// Added into ReportTotalDscAmt, with null counted as 0.
        /// </summary>
        private decimal? _PresentAmt = 0;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public virtual decimal? PresentAmt
        {
            get { return _PresentAmt; }
            set { _PresentAmt = value; NotifyPropertyChanged("PresentAmt"); }
        }

        /// <summary>
        /// Non-nullable, unlike most other amounts; neither report total reads it.
        /// </summary>
        private decimal _TotalDecAmount = 0;
        /// <summary>
        /// 总减免金额
        /// </summary>
        public virtual decimal TotalDecAmount
        {
            get { return _TotalDecAmount; }
            set { _TotalDecAmount = value; NotifyPropertyChanged("TotalDecAmount"); }
        }

        /// <summary>
        /// Non-nullable and added into ReportTotaAmt in both branches, so it always raises the
        /// reported total.
        /// </summary>
        private decimal _AddAmt = 0;
        /// <summary>
        /// 总增加金额
        /// </summary>
        public virtual decimal AddAmt
        {
            get { return _AddAmt; }
            set { _AddAmt = value; NotifyPropertyChanged("AddAmt"); }
        }

        /// <summary>
        /// Gross total for reporting: Amt plus AddAmt plus minsalesdiffamt, plus ServiceAmt unless
        /// the bill is a takeout. For example, with Amt 100, AddAmt 5, ServiceAmt 10 and
        /// minsalesdiffamt 3, this gives 118 when TakeOut is 0 and 108 when TakeOut is 1.
        /// </summary>
        public virtual decimal ReportTotaAmt
        {
            get
            {
                // A missing base amount short-circuits the sum to 0, even if the added and service
                // amounts are nonzero.
                if (!_Amt.HasValue) return 0;
                // Past the check above, _Amt always has a value, so the fallback to 0 is never
                // taken here.
                decimal w_Amt = _Amt.HasValue ? _Amt.Value : 0;
                decimal w_sdf = _AddAmt;
                decimal w_ServiceAmt = _ServiceAmt.HasValue ? _ServiceAmt.Value : 0;
                decimal w_packageAmt = _minsalesdiffamt;
                // Any positive TakeOut value takes this branch; 0 and negative values fall through
                // to include the service fee.
                if (_TakeOut > 0)
                {
                    return w_Amt + w_sdf + w_packageAmt;
                }
                else
                {
                    return w_Amt + w_sdf + w_ServiceAmt + w_packageAmt;
                }
            }
        }

        /// <summary>
        /// Discount total for reporting: DscAmt plus PresentAmt plus OtherAmt, with each null taken
        /// as 0. For example, 10, 5 and null give 15. RRAmt and TotalDecAmount are not part of this
        /// sum.
        /// </summary>
        public virtual decimal ReportTotalDscAmt
        {
            get
            {
                decimal w_DscAmt = 0;
                decimal w_PresentAmt = 0;
                decimal w_TotalDecAmount = 0;
                if (_DscAmt.HasValue) w_DscAmt = _DscAmt.Value;
                if (_PresentAmt.HasValue) w_PresentAmt = _PresentAmt.Value;
                // The local is named after TotalDecAmount, but it is filled from OtherAmt.
                if (_OtherAmt.HasValue) w_TotalDecAmount = _OtherAmt.Value;
                return w_DscAmt + w_PresentAmt + w_TotalDecAmount;
            }
        }

        private int _Seq = 0;
        public virtual int Seq
        {
            get { return _Seq; }
            set { _Seq = value; NotifyPropertyChanged("Seq"); }
        }

        /// <summary>
        /// Starts at 1, the catering kind in the summary's list. BillType's setter raises this name
        /// as well.
        /// </summary>
        private int _SaleType = 1;
        /// <summary>
        /// 1 餐饮销售单 2 零售单
        /// </summary>
        public virtual int SaleType
        {
            get { return _SaleType; }
            set { _SaleType = value; NotifyPropertyChanged("SaleType"); }
        }

        private string _ToGoInfo = null;
        /// <summary>
        /// 打包描述
        /// </summary>
        public virtual string ToGoInfo
        {
            get { return _ToGoInfo; }
            set { _ToGoInfo = value; NotifyPropertyChanged("ToGoInfo"); }
        }

        /// <summary>
        /// Decides which ReportTotaAmt branch is used; any value above 0 excludes ServiceAmt.
        /// </summary>
        private int _TakeOut = 0;
        /// <summary>
        /// 是否外卖单 1 是 0 不是
        /// </summary>
        public virtual int TakeOut
        {
            get { return _TakeOut; }
            set { _TakeOut = value; NotifyPropertyChanged("TakeOut"); }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so string calls on a new instance do not
        /// need a null check.
        /// </summary>
        private string _TakeOutOrder = "";
        /// <summary>
        /// 外卖单号
        /// </summary>
        public virtual string TakeOutOrder
        {
            get { return _TakeOutOrder; }
            set { _TakeOutOrder = value; NotifyPropertyChanged("TakeOutOrder"); }
        }

        /// <summary>
        /// Stored only; neither report total reads it.
        /// </summary>
        private decimal _DeliverAmt = 0;
        /// <summary>
        /// 外卖送菜费
        /// </summary>
        public virtual decimal DeliverAmt
        {
            get { return _DeliverAmt; }
            set { _DeliverAmt = value; NotifyPropertyChanged("DeliverAmt"); }
        }

        /// <summary>
        /// Stored only. ReportTotaAmt adds minsalesdiffamt, not this field.
        /// </summary>
        private decimal _PackageAmt = 0;
        /// <summary>
        /// 外卖打包费
        /// </summary>
        public virtual decimal PackageAmt
        {
            get { return _PackageAmt; }
            set { _PackageAmt = value; NotifyPropertyChanged("PackageAmt"); }
        }

        private string _OperCode = null;
        /// <summary>
        /// 操作员工号
        /// </summary>
        public virtual string OperCode
        {
            get { return _OperCode; }
            set { _OperCode = value; NotifyPropertyChanged("OperCode"); }
        }

        private int _PrintCount = 0;
        /// <summary>
        /// 打印次数
        /// </summary>
        public virtual int PrintCount
        {
            get { return _PrintCount; }
            set { _PrintCount = value; NotifyPropertyChanged("PrintCount"); }
        }

        /// <summary>
        /// The summary says takeout orders set this to 1 when placed; this class itself never sets
        /// it.
        /// </summary>
        private int _HangDishFlag = 0;
        /// <summary>
        /// 是否挂菜  外卖下单即为1
        /// </summary>
        public virtual int HangDishFlag
        {
            get { return _HangDishFlag; }
            set { _HangDishFlag = value; NotifyPropertyChanged("HangDishFlag"); }
        }

        private int _UnionTableID = 0;
        /// <summary>
        /// 并台tableID
        /// </summary>
        public virtual int UnionTableID
        {
            get { return _UnionTableID; }
            set { _UnionTableID = value; NotifyPropertyChanged("UnionTableID"); }
        }

        private string _UnionTableNo = null;
        /// <summary>
        /// 并单TableNo
        /// </summary>
        public virtual string UnionTableNo
        {
            get { return _UnionTableNo; }
            set { _UnionTableNo = value; NotifyPropertyChanged("UnionTableNo"); }
        }

        private string _UnionTableNoList = null;
        /// <summary>
        /// 并单TableNo
        /// </summary>
        public virtual string UnionTableNoList
        {
            get { return _UnionTableNoList; }
            set { _UnionTableNoList = value; NotifyPropertyChanged("UnionTableNoList"); }
        }



        private string _PrintRemark = null;
        public virtual string PrintRemark
        {
            get { return _PrintRemark; }
            set { _PrintRemark = value; NotifyPropertyChanged("PrintRemark"); }
        }

        private int _ProdChgFlag = 0;
        /// <summary>
        /// 修改明细列表
        /// </summary>
        public virtual int ProdChgFlag
        {
            get { return _ProdChgFlag; }
            set { _ProdChgFlag = value; NotifyPropertyChanged("ProdChgFlag"); }
        }

        private string _ThirdOrderID = null;
        /// <summary>
        /// ThirdOrderID
        /// </summary>
        public virtual string ThirdOrderID
        {
            get { return _ThirdOrderID; }
            set { _ThirdOrderID = value; NotifyPropertyChanged("ThirdOrderID"); }
        }

        private string _QrCodePath = null;
        /// <summary>
        /// QrCodePath
        /// </summary>
        public virtual string QrCodePath
        {
            get { return _QrCodePath; }
            set { _QrCodePath = value; NotifyPropertyChanged("QrCodePath"); }
        }

        private long _BarCodeDishID = 0;
        /// <summary>
        /// BarCodeDishID
        /// </summary>
        public virtual long BarCodeDishID
        {
            get { return _BarCodeDishID; }
            set { _BarCodeDishID = value; NotifyPropertyChanged("BarCodeDishID"); }
        }

        /// <summary>
        /// A nonzero type here marks a receipt print that, per the summary, does not settle the
        /// bill.
        /// </summary>
        private int _PrintReceiptType = 0;
        /// <summary>
        /// 打印小票，但是不算结账
        /// </summary>
        public virtual int PrintReceiptType
        {
            get { return _PrintReceiptType; }
            set { _PrintReceiptType = value; NotifyPropertyChanged("PrintReceiptType"); }
        }

        private string _RefundBillNo = null;
        /// <summary>
        /// RefundBillNo
        /// </summary>
        public virtual string RefundBillNo
        {
            get { return _RefundBillNo; }
            set { _RefundBillNo = value; NotifyPropertyChanged("RefundBillNo"); }
        }

        /// <summary>
        /// Separate from RRAmt, and not read by either report total.
        /// </summary>
        private decimal? _DecAmt = 0;
        /// <summary>
        /// 抹零调整
        /// </summary>
        public virtual decimal? DecAmt
        {
            get { return _DecAmt; }
            set { _DecAmt = value; NotifyPropertyChanged("DecAmt"); }
        }

        private string _Remark = null;
        public virtual string Remark
        {
            get { return _Remark; }
            set { _Remark = value; NotifyPropertyChanged("Remark"); }
        }

        /// <summary>
        /// Starts at 1, which BillTypeDesc maps to the empty label.
        /// </summary>
        private int _BillType = 1;
        public virtual int BillType
        {
            get { return _BillType; }
            // Also raises SaleType, although SaleType reads its own field and is not changed by
            // this assignment.
            set { _BillType = value; NotifyPropertyChanged("BillType"); NotifyPropertyChanged("SaleType"); }
        }

        /// <summary>
        /// Display prefix chosen from BillType: 2 and 3 each return a bracketed takeout label, and
        /// every other value, including the default 1, returns an empty string, so the prefix can
        /// be concatenated without null checks.
        /// </summary>
        public virtual string BillTypeDesc
        {
            get
            {
                switch (_BillType)
                {
                    case 2:
                        return "[外卖单]";
                    case 3:
                        return "[外卖寄存单]";
                    default:
                        return "";
                }

            }
        }

        private int _RefundID = 0;
        /// <summary>
        /// RefundID
        /// </summary>
        public virtual int RefundID
        {
            get { return _RefundID; }
            set { _RefundID = value; NotifyPropertyChanged("RefundID"); }
        }

        /// <summary>
        /// Nullable, but it starts at DateTime.MinValue rather than null, so a check for "no refund
        /// time" has to test for that value as well as for null.
        /// </summary>
        private DateTime? _RefundTime = DateTime.MinValue;
        /// <summary>
        /// RefundTime
        /// </summary>
        public virtual DateTime? RefundTime
        {
            get { return _RefundTime; }
            set { _RefundTime = value; NotifyPropertyChanged("RefundTime"); }
        }

        private string _customername = null;
        /// <summary>
        /// customername
        /// </summary>
        public virtual string customername
        {
            get { return _customername; }
            set { _customername = value; NotifyPropertyChanged("customername"); }
        }

        private string _tel = null;
        /// <summary>
        /// tel
        /// </summary>
        public virtual string tel
        {
            get { return _tel; }
            set { _tel = value; NotifyPropertyChanged("tel"); }
        }

        private string _address = null;
        /// <summary>
        /// address
        /// </summary>
        public virtual string address
        {
            get { return _address; }
            set { _address = value; NotifyPropertyChanged("address"); }
        }

        private string _RealBillNo = null;
        /// <summary>
        /// RealBillNo
        /// </summary>
        public virtual string RealBillNo
        {
            get { return _RealBillNo; }
            set { _RealBillNo = value; NotifyPropertyChanged("RealBillNo"); }
        }

        private int _serveid = 0;
        /// <summary>
        /// 上菜Id
        /// </summary>
        public virtual int serveid
        {
            get { return _serveid; }
            set { _serveid = value; NotifyPropertyChanged("serveid"); }
        }

        private string _ordernumber = null;
        /// <summary>
        /// ordernumber
        /// </summary>
        public virtual string ordernumber
        {
            get { return _ordernumber; }
            set { _ordernumber = value; NotifyPropertyChanged("ordernumber"); }
        }

        private string _localbillno = null;
        /// <summary>
        /// localbillno
        /// </summary>
        public virtual string localbillno
        {
            get { return _localbillno; }
            set { _localbillno = value; NotifyPropertyChanged("localbillno"); }
        }

        /// <summary>
        /// 1 marks a member payment in the summary; other values are stored as given.
        /// </summary>
        private int _MenberPayFlag = 0;
        /// <summary>
        /// 是否为会员支付 1是
        /// </summary>
        public virtual int MenberPayFlag
        {
            get { return _MenberPayFlag; }
            set { _MenberPayFlag = value; NotifyPropertyChanged("MenberPayFlag"); }
        }

        /// <summary>
        /// Per the summary, this orders takeout bills for printing; 0 until assigned.
        /// </summary>
        private int _TakeOutSort = 0;
        /// <summary>
        /// 外卖单唯一标识，用于判断打单顺序
        /// </summary>
        public virtual int TakeOutSort
        {
            get { return _TakeOutSort; }
            set { _TakeOutSort = value; NotifyPropertyChanged("TakeOutSort"); }
        }

        private string _deratereason = null;
        /// <summary>
        /// 金额减免原因
        /// </summary>
        public virtual string deratereason
        {
            get { return _deratereason; }
            set { _deratereason = value; NotifyPropertyChanged("deratereason"); }
        }

        private string _lockmachno = null;
        /// <summary>
        /// 锁台机器号
        /// </summary>
        public virtual string lockmachno
        {
            get { return _lockmachno; }
            set { _lockmachno = value; NotifyPropertyChanged("lockmachno"); }
        }

        private int _makeflag = 0;
        /// <summary>
        /// 并台标志[大单并小单]
        /// </summary>
        public virtual int makeflag
        {
            get { return _makeflag; }
            set { _makeflag = value; NotifyPropertyChanged("makeflag"); }
        }

        private int _tobeclearedflag = 0;
        /// <summary>
        /// 清台标志
        /// </summary>
        public virtual int tobeclearedflag
        {
            get { return _tobeclearedflag; }
            set { _tobeclearedflag = value; NotifyPropertyChanged("tobeclearedflag"); }
        }

        /// <summary>
        /// Defaults to 1, at which the Show amounts return the raw stored amounts unchanged.
        /// </summary>
        private decimal _Rate = 1;
        /// <summary>
        /// 外卖单汇率
        /// </summary>
        public decimal Rate
        {
            get { return _Rate; }
            set 
            {
                // The new rate is stored before notifying, so bindings that re-read ShowAmt
                // compute with the updated divisor.
                _Rate = value;
                NotifyPropertyChanged("Rate");
                NotifyPropertyChanged("ChangeAmt");
                // Raising ChangeAmt and DscAmt refreshes their bindings, but both return stored
                // fields that Rate does not scale.
                NotifyPropertyChanged("DscAmt");
                NotifyPropertyChanged("ShowAmt");
            }
        }

        /// <summary>
        /// 外卖单显示的金额
        /// </summary>
        public virtual decimal ShowAmt
        {
            get 
            {
                // Rate 0 is excluded alongside 1, so a zero rate shows the raw amount instead of
                // throwing DivideByZeroException.
                if (_Rate != 1 && _Rate != 0)
                {
                    // Amt is divided by the rate and passed to BaseService.Round with 2 decimals.
                    // For example, Amt 100 with Rate 7 gives 100 / 7 = 14.2857…, which shows as
                    // 14.29.
                    return BaseService.Round(_Amt.GetValueOrDefault() / _Rate, 2);
                }
                // Reached for Rate 1 or 0; a null Amt shows as 0.
                return _Amt.HasValue ? _Amt.Value : 0;
            }
            set
            {
                _ShowAmt = value;
               NotifyPropertyChanged("ShowAmt");
            }
        }


        /// <summary>
        /// 外卖单显示的收款金额
        /// </summary>
        public virtual decimal ShowDueinAmt
        {
            get
            {
                // Same guard as ShowAmt: a rate of 1 or 0 leaves the amount unscaled and avoids a
                // division by zero.
                if (_Rate != 1 && _Rate != 0)
                {
                    // DueinAmt 50 with Rate 4 gives 12.5, so 12.50 is shown; a null DueinAmt
                    // counts as 0 and shows 0.
                    return BaseService.Round(_DueinAmt.GetValueOrDefault() / _Rate, 2);
                }
                return _DueinAmt.HasValue ? _DueinAmt.Value : 0;
            }
            set
            {
                _ShowDueinAmt = value;
                NotifyPropertyChanged("ShowDueinAmt");
            }
        }

        /// <summary>
        /// 外卖单显示的营业额
        /// </summary>
        public virtual decimal ShowRRAmt
        {
            get
            {
                // Uses the same rate rule as ShowAmt and ShowDueinAmt, applied to RRAmt.
                if (_Rate != 1 && _Rate != 0)
                {
                    return BaseService.Round(_RRAmt.GetValueOrDefault() / _Rate, 2);
                }
                return _RRAmt.HasValue ? _RRAmt.Value : 0;
            }
            set
            {
                _ShowRRAmt = value;
                NotifyPropertyChanged("ShowRRAmt");
            }
        }


        private decimal _ShowAmt = 0;
        private decimal _ShowDueinAmt = 0;
        private decimal _ShowRRAmt = 0;



        /// <summary>
        /// Added into ReportTotaAmt in both the takeout and the non-takeout branch.
        /// </summary>
        private decimal _minsalesdiffamt = 0;
        /// <summary>
        /// 外卖打包费
        /// </summary>
        public virtual decimal minsalesdiffamt
        {
            get { return _minsalesdiffamt; }
            set { _minsalesdiffamt = value; NotifyPropertyChanged("minsalesdiffamt"); }
        }

        /// <summary>
        /// Starts at -1, distinct from 0 and 1, so an unset flag can be told apart from an explicit
        /// "no".
        /// </summary>
        private int _prnreceiptflag = -1;
        /// <summary>
        /// 外卖单打印是否有小票
        /// </summary>
        public virtual int prnreceiptflag
        {
            get { return _prnreceiptflag; }
            set { _prnreceiptflag = value; NotifyPropertyChanged("prnreceiptflag"); }
        }

        /// <summary>
        /// A plain int flag. Per the summary it marks a negotiated-price bill; 0 until assigned.
        /// </summary>
        private int _temppaymentflag = 0;
        /// <summary>
        /// 是否是议价单
        /// </summary>
        public virtual int temppaymentflag
        {
            get { return _temppaymentflag; }
            set { _temppaymentflag = value; NotifyPropertyChanged("temppaymentflag"); }
        }

        /// <summary>
        /// Starts as an empty string, like TakeOutOrder, so reading it before assignment never
        /// yields null.
        /// </summary>
        private string _changememo = "";//开单的时候输入

        /// <summary>
        /// 转台备注
        /// </summary>
        public virtual string changememo
        {
            get { return _changememo; }
            set { _changememo = value; NotifyPropertyChanged("changememo"); }
        }



        /// <summary>
        /// Sets nothing, so every field keeps the initial value given at its declaration, such as
        /// Status 1, Rate 1 and prnreceiptflag -1.
        /// </summary>
        public saleMasterInfo()
        {

        }
        /// <summary>
        /// The item argument is not read. An instance built this way has the same defaults as one
        /// from the parameterless constructor.
        /// </summary>
        public saleMasterInfo(JObject item)
        {

        }

        /// <summary>
        /// 餐台状态
        /// </summary>
        private int _TableStatus;
        /// <summary>
        /// Has no initializer, so it starts at int's default of 0; the setter notifies under the
        /// property's own name.
        /// </summary>
        public virtual int TableStatus { get { return _TableStatus; } set { _TableStatus = value; NotifyPropertyChanged("TableStatus"); } }
    }
}
