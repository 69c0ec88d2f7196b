/*
 * Holds the state of one dining table for display and binding: identity, guest counts, bill
 * amount, status flags, timed-charge settings and any linked reservation. Each setter stores its
 * value and then calls the inherited NotifyPropertyChanged with its own name. Setters whose value
 * feeds a computed text property also pass that property's name. FormatPerson, FormatPersonRow,
 * FormatAmt, FormatAmtRow, TableStatusDesc, OpenMinutesWords and TableLeftTopTips have no fields
 * of their own and are rebuilt from the stored values on every read. isReservedTable ties the
 * reservation fields to TableStatus, and several of these texts defer to it. The JObject
 * constructor fills most fields from f_-prefixed keys, while guest counts, amount, table status
 * and reservation data keep their initial values until assigned.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Marked serializable so serializers that honour the attribute accept it; every backing field
    /// is a primitive, string, decimal or DateTime.
    /// </summary>
    [Serializable]
    public class tableInfo : NewClass
    {
        /// <summary>
        /// Selection flag that no computed text here reads. Like every setter in this class, its
        /// setter notifies even when the new value equals the old one, because no comparison is
        /// made.
        /// </summary>
        private bool _IsSelected = false;
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        private int _ID = 0;
        /// <summary>
        /// Unlike most properties here, ID and OrgTableID are not virtual, so a subclass cannot
        /// override them. ID is the one key the JObject constructor reads without a presence check.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Filled from f_sid only when that key exists; otherwise it stays 0.
        /// </summary>
        private long _SID = 0;
        public virtual long SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        private long _SPID = 0;
        public virtual long SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }
        }

        private string _Code = "";
        public virtual string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }

        private string _Name = "";
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        private int _TypeID = 0;
        public virtual int TypeID
        {
            get { return _TypeID; }
            set
            {
                _TypeID = value;
                NotifyPropertyChanged("TypeID");
            }
        }

        /// <summary>
        /// Seated or planned head count. The setter also names FormatPerson and FormatPersonRow
        /// because both fall back to Person when ActPerson is not positive.
        /// </summary>
        private int _Person = 0;
        public virtual int Person
        {
            get { return _Person; }
            set
            {
                _Person = value;

                NotifyPropertyChanged("Person");

                NotifyPropertyChanged("FormatPerson");
                NotifyPropertyChanged("FormatPersonRow");
            }
        }

        /// <summary>
        /// Starts as null rather than the empty string used by Code and Name, and the JObject
        /// constructor never sets it.
        /// </summary>
        private string _ordernumber;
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
        /// Text for the head count that prefers ActPerson. For example, Person 4 and ActPerson 6
        /// give "6人", Person 4 and ActPerson 0 give "4人", and zero or negative values in both give
        /// "".
        /// </summary>
        public virtual string FormatPerson
        {
            get
            {
                if (Person == 0 && ActPerson == 0)
                    return "";
                else
                {
                    // ActPerson is checked before Person, so once an actual count is set, the
                    // planned count is ignored.
                    if (ActPerson > 0)
                        return ActPerson.ToString() + "人";
                    else if (Person > 0)
                        return Person.ToString() + "人";
                    else
                        return "";
                }
            }
        }

        /// <summary>
        /// Row-style count text with three tiers. A positive ActPerson wins, optionally followed by
        /// the waiter name. Next, a reserved table shows the booker's name in place of a count.
        /// Otherwise the planned Person count is shown, or "" when it is not positive.
        /// </summary>
        public virtual string FormatPersonRow
        {
            get
            {
                if (ActPerson > 0)
                {
                    // Example: ActPerson 3, servicename "Lee" and TableShowWaiter "1" give
                    // "3人(Lee)". If the flag is anything else, or the name is blank, the result is
                    // just "3人".
                    string str = ActPerson.ToString() + "人";
                    // The null check on GlobalData.SysParainfo keeps the flag lookup from throwing
                    // before system parameters exist; in that case the waiter name is simply
                    // omitted.
                    if (!string.IsNullOrWhiteSpace(servicename) && GlobalData.SysParainfo != null && GlobalData.SysParainfo.TableShowWaiter == "1")
                       str += "(" + servicename + ")";

                    return str;
                }
                else if (isReservedTable())
                {
                    // 预定(预定人姓名)
                    return reverseCustName;
                }
                else
                {
                    // Reached only when ActPerson is not positive and isReservedTable is false.
                    if (Person > 0)
                        return Person.ToString() + "人";
                    else
                        return "";
                }
            }
        }

        /// <summary>
        /// Filled from f_stopflag by the JObject constructor; nothing in this class reads it.
        /// </summary>
        private int _StopFlag = 0;
        public virtual int StopFlag
        {
            get { return _StopFlag; }
            set
            {
                _StopFlag = value;
                NotifyPropertyChanged("StopFlag");
            }
        }

        private int _OperID = 0;
        public virtual int OperID
        {
            get { return _OperID; }
            set
            {
                _OperID = value;
                NotifyPropertyChanged("OperID");
            }
        }

        /// <summary>
        /// OperCode defaults to null, while OperID defaults to 0; only OperID is read from the
        /// JSON.
        /// </summary>
        private string _OperCode = null;
        public virtual string OperCode
        {
            get { return _OperCode; }
            set
            {
                _OperCode = value;
                NotifyPropertyChanged("OperCode");
            }
        }

        /// <summary>
        /// DaTaiTableID and DaTaiFlag are plain stored values here; the JObject constructor forces
        /// DaTaiFlag to 0 as its last step.
        /// </summary>
        private int _DaTaiTableID = 0;
        public virtual int DaTaiTableID
        {
            get { return _DaTaiTableID; }
            set
            {
                _DaTaiTableID = value;
                NotifyPropertyChanged("DaTaiTableID");
            }
        }

        private int _DaTaiFlag = 0;
        public virtual int DaTaiFlag
        {
            get { return _DaTaiFlag; }
            set
            {
                _DaTaiFlag = value;
                NotifyPropertyChanged("DaTaiFlag");
            }
        }

        /// <summary>
        /// Nullable so a missing or blank f_updatetime leaves null instead of a default date.
        /// </summary>
        private DateTime? _UpdateTime = null;
        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        private long _SaleID = 0;
        public virtual long SaleID
        {
            get { return _SaleID; }
            set
            {
                _SaleID = value;
                NotifyPropertyChanged("SaleID");
            }
        }

        /// <summary>
        /// The OpenTime setter is the only place in this class that names OpenMinutesWords. Because
        /// that text is computed from the current clock, it changes over time without any
        /// notification.
        /// </summary>
        private DateTime? _OpenTime = null;
        public virtual DateTime? OpenTime
        {
            get { return _OpenTime; }
            set
            {
                _OpenTime = value;
                NotifyPropertyChanged("OpenTime");
                NotifyPropertyChanged("OpenMinutesWords");
            }
        }

        /// <summary>
        /// Elapsed time since OpenTime as minutes, or hours plus minutes, shown only when
        /// showfoundtimes is true.
        /// </summary>
        public virtual string OpenMinutesWords
        {
            get
            {
                // Because && binds tighter than ||, this returns "" in three cases: OpenTime is
                // null, OpenTime holds default(DateTime), or showfoundtimes is false. The null
                // case is tested first, so OpenTime.Value below is only reached with a value
                // present.
                if ((this.OpenTime == null|| this.OpenTime == default(DateTime) && this.OpenTime != null)||!showfoundtimes)
                    return "";

                // Uses the local DateTime.Now, so OpenTime is assumed to be in local time as well.
                TimeSpan ts = DateTime.Now - this.OpenTime.Value;

                // The cast truncates toward zero. For example, 59 minutes 50 seconds gives 59, not
                // 60.
                int minutes = (int)ts.TotalMinutes;

                if (minutes < 60)
                {
                    // An opening less than a minute ago would read "0分钟", so it is shown as 1
                    // minute instead.
                    if (minutes == 0)
                        minutes = 1;
                    // Example: 135 elapsed minutes is not under 60, so the else branch gives
                    // 135/60 = 2 and 135%60 = 15, producing "2小时15分钟".
                    return  minutes.ToString() + "分钟";
                }
                else
                    return (minutes / 60).ToString() + "小时" + (minutes % 60).ToString() + "分钟";
            }
        }


        /// <summary>
        /// Status starts at 1 and is read from f_status. It is separate from TableStatus, which
        /// drives the status text and reservation check.
        /// </summary>
        private int _Status = 1;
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
        /// Backing value for the table code of a 带台 row; not set by the JObject constructor.
        /// </summary>
        private string _tmp_table_code;
        /// <summary>
        /// 带台所属的餐台编号
        /// </summary>
        public virtual string tmp_table_code
        {
            get { return _tmp_table_code; }
            set
            {
                _tmp_table_code = value;
                NotifyPropertyChanged("tmp_table_code");
            }
        }

        /// <summary>
        /// Bill amount. The setter names both amount texts, since each is derived from Amt on every
        /// read.
        /// </summary>
        private decimal _Amt = 0;
        public virtual decimal Amt
        {
            get { return _Amt; }
            set
            {
                _Amt = value;
                NotifyPropertyChanged("Amt");

                NotifyPropertyChanged("FormatAmt");
                NotifyPropertyChanged("FormatAmtRow");
            }
        }

        /// <summary>
        /// Whole-currency text for any non-zero amount, including negatives. For example, 128.456
        /// becomes "￥128"; 0 gives "".
        /// </summary>
        public virtual string FormatAmt
        {
            get
            {
                if (Amt != 0)
                    return "￥" + Amt.ToString("f0");
                else
                    return "";
            }
        }

        /// <summary>
        /// Two-decimal version of the amount. For example, 128.456 becomes "￥128.46". When the
        /// amount is 0 and the table counts as reserved, the booker's phone number is shown
        /// instead.
        /// </summary>
        public virtual string FormatAmtRow
        {
            get
            {
                if (Amt != 0)
                    return "￥" + Amt.ToString("f2");
                else if (isReservedTable())
                {
                    // 预定(预定人联系电话)
                    return reverseMobile;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Starts at 0, the value isReservedTable requires. A table with a reservation name
        /// therefore counts as reserved until another status is assigned. The setter names both
        /// texts that read it.
        /// </summary>
        private int _TableStatus = 0;
        public virtual int TableStatus
        {
            get { return _TableStatus; }
            set
            {
                _TableStatus = value;
                NotifyPropertyChanged("TableStatus");
                NotifyPropertyChanged("TableStatusDesc");
                NotifyPropertyChanged("TableLeftTopTips");
            }
        }

        /// <summary>
        /// Builds one status word where later checks overwrite earlier ones. The resulting priority
        /// is: payment in progress, then reserved (blank), then awaiting clearing, then refund
        /// bill, then merged table, then the basic status code.
        /// </summary>
        public virtual string TableStatusDesc
        {
            get
            {
                // Codes 1, 4 and 3 map to words. Any other code, including 0 and 2, leaves ""
                // unless a later check sets text.
                string v = "";
                // Reads the backing field directly; the result is the same as reading TableStatus,
                // since its getter returns this field.
                if (_TableStatus == 1)
                    v = "空";
                else if (_TableStatus == 4)
                    v = "清洁";
                else if (_TableStatus == 3)
                    v = "维修";

                // Example: TableStatus 1 with UnionTableNo "A3" gives "并台:A3", replacing "空".
                if (!string.IsNullOrWhiteSpace(this.UnionTableNo))
                    v = "并台:" + this.UnionTableNo;

                if (!string.IsNullOrWhiteSpace(this.RefundBillNo))
                    v = "退菜单";

                // Only the value 1 triggers this; any other number is treated as not waiting.
                if (this.tobeclearedflag == 1)
                    v = "待清台";

                // A reserved table gets a blank status here because its reservation name and phone
                // are shown through FormatPersonRow and FormatAmtRow.
                if (this.isReservedTable())
                    v = "";

                // Checked last, so an unfinished payment overrides every other state, including a
                // reservation.
                if (this.temppaymentflag == 1)
                    v = "结账中(未完成)";   
                  
                return v;
            }
        }

        /// <summary>
        /// Actual seated count; the setter names both count texts because each gives this value
        /// priority over Person.
        /// </summary>
        private int _ActPerson = 0;
        public virtual int ActPerson
        {
            get { return _ActPerson; }
            set
            {
                _ActPerson = value;
                NotifyPropertyChanged("ActPerson");
                NotifyPropertyChanged("FormatPerson");
                NotifyPropertyChanged("FormatPersonRow");
            }
        }

        private string _BillNo = null;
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
        /// Decimal so fractional quantities can be stored; it is never read from JSON here.
        /// </summary>
        private decimal _Qty = 0;
        public virtual decimal Qty
        {
            get { return _Qty; }
            set
            {
                _Qty = value;
                NotifyPropertyChanged("Qty");
            }
        }

        private int _UnionTableID = 0;
        public virtual int UnionTableID
        {
            get { return _UnionTableID; }
            set
            {
                _UnionTableID = value;
                NotifyPropertyChanged("UnionTableID");
            }
        }

        /// <summary>
        /// A non-blank value makes TableStatusDesc report the merged-table text unless a later
        /// check in that getter overrides it.
        /// </summary>
        private string _UnionTableNo = null;
        public virtual string UnionTableNo
        {
            get { return _UnionTableNo; }
            set
            {
                _UnionTableNo = value;
                NotifyPropertyChanged("UnionTableNo");
            }
        }

        private string _ThirdOrderID = null;
        public virtual string ThirdOrderID
        {
            get { return _ThirdOrderID; }
            set
            {
                _ThirdOrderID = value;
                NotifyPropertyChanged("ThirdOrderID");
            }
        }

        private int _Seq = 0;
        public virtual int Seq
        {
            get { return _Seq; }
            set
            {
                _Seq = value;
                NotifyPropertyChanged("Seq");
            }
        }

        private int _AppUpdateFlag = 0;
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
        /// Starts at 20 and is independent of the JSON constructor.
        /// </summary>
        private int _ShowTableFontSize = 20;
        public virtual int ShowTableFontSize
        {
            get
            {
                return _ShowTableFontSize;
            }
            set
            {
                _ShowTableFontSize = value;
                NotifyPropertyChanged("ShowTableFontSize");
            }
        }

        /// <summary>
        /// Starts at 1, not 0, like Status.
        /// </summary>
        private int _BillType = 1;
        public virtual int BillType
        {
            get { return _BillType; }
            set
            {
                _BillType = value;
                NotifyPropertyChanged("BillType");
            }
        }

        /// <summary>
        /// Starts as "" instead of null. Any non-blank value switches TableStatusDesc to the
        /// refund-bill text.
        /// </summary>
        private string _RefundBillNo = "";
        public virtual string RefundBillNo
        {
            get { return _RefundBillNo; }
            set
            {
                _RefundBillNo = value;
                NotifyPropertyChanged("RefundBillNo");
            }
        }
        /// <summary>
        /// Filled from f_serveid when present and non-blank.
        /// </summary>
        private int _serveid;
        public virtual int serveid
        {
            get { return _serveid; }
            set
            {
                _serveid = value;
                NotifyPropertyChanged("serveid");
            }
        }

        private int _ServiceFlag = 0;
        public virtual int ServiceFlag
        {
            get { return _ServiceFlag; }
            set
            {
                _ServiceFlag = value;
                NotifyPropertyChanged("ServiceFlag");
            }
        }

        /// <summary>
        /// Only ServiceAmt is read from f_serviceamt; SaleServiceAmt keeps 0 until assigned.
        /// </summary>
        private decimal _ServiceAmt = 0;
        public virtual decimal ServiceAmt
        {
            get { return _ServiceAmt; }
            set
            {
                _ServiceAmt = value;
                NotifyPropertyChanged("ServiceAmt");
            }
        }

        private decimal _SaleServiceAmt = 0;
        public virtual decimal SaleServiceAmt
        {
            get { return _SaleServiceAmt; }
            set
            {
                _SaleServiceAmt = value;
                NotifyPropertyChanged("SaleServiceAmt");
            }
        }


        private int _TempFlag = 0;
        public virtual int TempFlag
        {
            get { return _TempFlag; }
            set
            {
                _TempFlag = value;
                NotifyPropertyChanged("TempFlag");
            }
        }

        /// <summary>
        /// Starts as null and is stored and announced without any other effect in this class.
        /// </summary>
        private string _lockmachno;
        public virtual string lockmachno
        {
            get { return _lockmachno; }
            set
            {
                _lockmachno = value;

                NotifyPropertyChanged("lockmachno");
            }
        }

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
        /// Not virtual, like ID, and not read from the JSON.
        /// </summary>
        private int _OrgTableID = 0;
        public int OrgTableID
        {
            get { return _OrgTableID; }
            set
            {
                _OrgTableID = value;
                NotifyPropertyChanged("OrgTableID");
            }
        }


        /// <summary>
        /// Integer flag where only 1 changes TableStatusDesc.
        /// </summary>
        private int _tobeclearedflag = 0;
        public virtual int tobeclearedflag
        {
            get { return _tobeclearedflag; }
            set
            {
                _tobeclearedflag = value;
                NotifyPropertyChanged("tobeclearedflag");
            }
        }

        /// <summary>
        /// Starts false, so OpenMinutesWords stays blank until this is set true.
        /// </summary>
        private bool _showfoundtimes = false;
        public virtual bool showfoundtimes
        {
            get { return _showfoundtimes; }
            set
            {
                _showfoundtimes = value;
                NotifyPropertyChanged("showfoundtimes");
            }
        }

        #region 超时

        /// <summary>
        /// Values below are copied from matching f_ keys by the JObject constructor and are not
        /// read by any computed property here.
        /// </summary>
        private int _overminute = 0;
        /// <summary>
        /// 超时时间,分钟数
        /// </summary>
        public virtual int overminute
        {
            get { return _overminute; }
            set
            {
                _overminute = value;
                NotifyPropertyChanged("overminute");
            }
        }

        private int _minsalestype = 0;
        /// <summary>
        /// 开餐低消模式
        /// </summary>
        public virtual int minsalestype
        {
            get { return _minsalestype; }
            set
            {
                _minsalestype = value;
                NotifyPropertyChanged("minsalestype");
            }
        }

        private decimal _minsalesamt = 0;
        /// <summary>
        /// 开餐低消金额
        /// </summary>
        public virtual decimal minsalesamt
        {
            get { return _minsalesamt; }
            set
            {
                _minsalesamt = value;
                NotifyPropertyChanged("minsalesamt");
            }
        }

        /// <summary>
        /// Declared decimal, but the constructor reads the JSON value as an int and casts it, so
        /// only whole numbers reach this field from that path.
        /// </summary>
        private decimal _minsalesamtflag = 0;
        /// <summary>
        /// 开餐低消是否没达到
        /// </summary>
        public virtual decimal minsalesamtflag
        {
            get { return _minsalesamtflag; }
            set
            {
                _minsalesamtflag = value;
                NotifyPropertyChanged("minsalesamtflag");
            }
        }

        private int _basemin = 0;
        /// <summary>
        /// 基础时间（分钟数）
        /// </summary>
        public virtual int basemin
        {
            get { return _basemin; }
            set
            {
                _basemin = value;
                NotifyPropertyChanged("basemin");
            }
        }

        private decimal _baseamt = 0;
        /// <summary>
        /// 基础时间（分钟数）的费用
        /// </summary>
        public virtual decimal baseamt
        {
            get { return _baseamt; }
            set
            {
                _baseamt = value;
                NotifyPropertyChanged("baseamt");
            }
        }

        private int _exceedbasemin = 0;
        /// <summary>
        /// 超出基础时间（分钟数）
        /// </summary>
        public virtual int exceedbasemin
        {
            get { return _exceedbasemin; }
            set
            {
                _exceedbasemin = value;
                NotifyPropertyChanged("exceedbasemin");
            }
        }

        private decimal _exceedbaseamt = 0;
        /// <summary>
        /// 超出基础时间（分钟数）每N分钟的费用
        /// </summary>
        public virtual decimal exceedbaseamt
        {
            get { return _exceedbaseamt; }
            set
            {
                _exceedbaseamt = value;
                NotifyPropertyChanged("exceedbaseamt");
            }
        }

        private int _exceedmin1 = 0;
        /// <summary>
        /// 超出时间A分钟数
        /// </summary>
        public virtual int exceedmin1
        {
            get { return _exceedmin1; }
            set
            {
                _exceedmin1 = value;
                NotifyPropertyChanged("exceedmin1");
            }
        }

        private int _exceedminok1 = 0;
        /// <summary>
        /// 超出时间A分钟数完成状态
        /// </summary>
        public virtual int exceedminok1
        {
            get { return _exceedminok1; }
            set
            {
                _exceedminok1 = value;
                NotifyPropertyChanged("exceedminok1");
            }
        }

        private int _exceedmin2 = 0;
        /// <summary>
        /// 超出时间B分钟数
        /// </summary>
        public virtual int exceedmin2
        {
            get { return _exceedmin2; }
            set
            {
                _exceedmin2 = value;
                NotifyPropertyChanged("exceedmin2");
            }
        }

        private int _exceedminok2 = 0;
        /// <summary>
        /// 超出时间B分钟数完成状态
        /// </summary>
        public virtual int exceedminok2
        {
            get { return _exceedminok2; }
            set
            {
                _exceedminok2 = value;
                NotifyPropertyChanged("exceedminok2");
            }
        }
                
        /// <summary>
        /// Non-nullable, so if f_addstarttime is missing or blank it holds default(DateTime); the
        /// same applies to the other time-of-day fields below.
        /// </summary>
        private DateTime _addstarttime;
        /// <summary>
        /// 加价时段的开始时间
        /// </summary>
        public virtual DateTime addstarttime
        {
            get { return _addstarttime; }
            set
            {
                _addstarttime = value;
                NotifyPropertyChanged("addstarttime");
            }
        }

        private DateTime _addendtime;
        /// <summary>
        /// 加价时段的结束时间
        /// </summary>
        public virtual DateTime addendtime
        {
            get { return _addendtime; }
            set
            {
                _addendtime = value;
                NotifyPropertyChanged("addendtime");
            }
        }

        private int _addbasemin = 0;
        /// <summary>
        /// 加价时段基础时间（分钟数）
        /// </summary>
        public virtual int addbasemin
        {
            get { return _addbasemin; }
            set
            {
                _addbasemin = value;
                NotifyPropertyChanged("addbasemin");
            }
        }

        private decimal _addbaseamt = 0;
        /// <summary>
        /// 加价时段基础时间（分钟数）的费用
        /// </summary>
        public virtual decimal addbaseamt
        {
            get { return _addbaseamt; }
            set
            {
                _addbaseamt = value;
                NotifyPropertyChanged("addbaseamt");
            }
        }

        /// <summary>
        /// Parsed with Convert.ToDateTime, so the date part comes from the text or defaults if only
        /// a time is given.
        /// </summary>
        private DateTime _nightstarttime;
        /// <summary>
        /// 夜间时段的开始时间
        /// </summary>
        public virtual DateTime nightstarttime
        {
            get { return _nightstarttime; }
            set
            {
                _nightstarttime = value;
                NotifyPropertyChanged("nightstarttime");
            }
        }

        private DateTime _nightendtime;
        /// <summary>
        /// 夜间时段的结束时间
        /// </summary>
        public virtual DateTime nightendtime
        {
            get { return _nightendtime; }
            set
            {
                _nightendtime = value;
                NotifyPropertyChanged("nightendtime");
            }
        }

        private decimal _nightbaseamt = 0;
        /// <summary>
        /// 夜间时段基础时间费用
        /// </summary>
        public virtual decimal nightbaseamt
        {
            get { return _nightbaseamt; }
            set
            {
                _nightbaseamt = value;
                NotifyPropertyChanged("nightbaseamt");
            }
        }


        #endregion


        #region 关联预定信息（桌台上）

        /// <summary>
        /// MemberID and ReverseBillID are stored only; neither feeds a computed text here.
        /// </summary>
        private int _MemberID = 0;
        public virtual int MemberID
        {
            get { return _MemberID; }
            set
            {
                _MemberID = value;
                NotifyPropertyChanged("MemberID");
            }
        }

        private string _ReverseBillID = "";
        public virtual string ReverseBillID
        {
            get { return _ReverseBillID; }
            set
            {
                _ReverseBillID = value;
                NotifyPropertyChanged("ReverseBillID");
            }
        }

        /// <summary>
        /// Booker's name. A non-blank value with TableStatus 0 is what makes isReservedTable true.
        /// That is why the setter names all three texts that call it.
        /// </summary>
        private string _reverseCustName = "";
        /// <summary>
        /// 预定人姓名(关联的预定单姓名)
        /// </summary>
        public virtual string reverseCustName
        {
            get { return _reverseCustName; }
            set
            {
                _reverseCustName = value;
                NotifyPropertyChanged("reverseCustName");
                NotifyPropertyChanged("FormatPersonRow");
                NotifyPropertyChanged("TableStatusDesc");
                NotifyPropertyChanged("TableLeftTopTips");
            }
        }

        /// <summary>
        /// Shown by FormatAmtRow for a reserved table with zero amount, so the setter names that
        /// property too.
        /// </summary>
        private string _reverseMobile = "";
        /// <summary>
        /// 预定电话(关联的预定单电话)
        /// </summary>
        public virtual string reverseMobile
        {
            get { return _reverseMobile; }
            set
            {
                _reverseMobile = value;
                NotifyPropertyChanged("reverseMobile");
                NotifyPropertyChanged("FormatAmtRow");
            }
        }

        /// <summary>
        /// Only the value 1 matters; it gives TableStatusDesc its highest-priority text.
        /// </summary>
        private int _temppaymentflag = 0;
        /// <summary>
        /// 是否正在结账过程中
        /// </summary>
        public virtual int temppaymentflag
        {
            get { return _temppaymentflag; }
            set
            {
                _temppaymentflag = value;
                NotifyPropertyChanged("temppaymentflag");
            }
        }


        /// <summary>
        /// Appended in parentheses by FormatPersonRow when the system flag allows it and ActPerson
        /// is positive.
        /// </summary>
        private string _servicename = "";

        /// <summary>
        /// //关联订单服务的状态
        /// </summary>
        public virtual string servicename
        {
            get { return _servicename; }
            set
            {
                _servicename = value;
                NotifyPropertyChanged("servicename");

            }
        }
        /// <summary>
        /// 是否预定锁台
        /// </summary>
        public bool isReservedTable()
        {
            // A reservation is recognised only by status code 0 plus a non-blank booker name.
            // Whitespace-only names do not count, and any other status hides the reservation.
            if (TableStatus == 0 && !string.IsNullOrWhiteSpace(reverseCustName))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Non-nullable; default(DateTime) is treated by TableLeftTopTips as no arrival time.
        /// </summary>
        private DateTime _reverseCometime;
        /// <summary>
        /// 预定单上预定到商家的时间
        /// </summary>
        public virtual DateTime reverseCometime
        {
            get { return _reverseCometime; }
            set
            {
                _reverseCometime = value;
                NotifyPropertyChanged("reverseCometime");
            }
        }

        /// <summary>
        /// Corner hint text: an expected arrival date for a reserved table that has a come time,
        /// else the deposit when it is positive, else "".
        /// </summary>
        public virtual string TableLeftTopTips
        {
            get
            {
                string v = "";
                // Both conditions are needed. A reserved table without a come time falls through
                // to the deposit check instead of showing a blank date.
                if (isReservedTable() && reverseCometime != default(DateTime))
                {
                    // The custom format gives month and day without leading zeros, for example
                    // month 3 day 5 as "3月5日".
                    v = "预计" + reverseCometime.ToString("M月d日") + "到店";
                }
                else if (TableDepositAmount > 0)
                {
                    // Whole-currency deposit. For example, 200.00 becomes "订金:￥200".
                    v = "订金:￥" + TableDepositAmount.ToString("f0");
                }

                return v;
            }
        }
        #endregion

        #region 台位绑定

        /// <summary>
        /// The setter also names TableLeftTopTips, which shows this amount when the table isn't
        /// showing a reservation date.
        /// </summary>
        private decimal _TableDepositAmount = 0;
        /// <summary>
        /// 台位订金（预定模式）
        /// </summary>
        public virtual decimal TableDepositAmount
        {
            get { return _TableDepositAmount; }
            set
            {
                _TableDepositAmount = value;
                NotifyPropertyChanged("TableDepositAmount");
                NotifyPropertyChanged("TableLeftTopTips");
            }
        }

        #endregion

        /// <summary>
        /// Leaves every field at its initializer so callers can assign properties one by one.
        /// </summary>
        public tableInfo() { }

        /// <summary>
        /// Copies fields from a JObject row keyed by f_ names. Each assignment goes through the
        /// property setter, so notifications fire during construction. Keys missing from the object
        /// leave the initializer values in place.
        /// </summary>
        public tableInfo(Newtonsoft.Json.Linq.JObject item)
        {

            // Read without a presence check; a JObject indexer returns null for an absent key, so
            // a row without f_id fails here.
            ID = item["f_id"].ToObject<int>();

            // These four keys are only checked for presence. A JSON null under f_code or f_name
            // yields "" from ToString.
            if (item["f_sid"] != null)
                SID = item["f_sid"].ToObject<long>();

            if (item["f_spid"] != null)
                SPID = item["f_spid"].ToObject<long>();

            if (item["f_code"] != null)
                Code = item["f_code"].ToString();

            if (item["f_name"] != null)
                Name = item["f_name"].ToString();


            // The added blank check skips both JSON nulls and empty strings, which render as "".
            // The numeric conversion only sees real values, and the default remains otherwise.
            if (item["f_typeid"] != null && !string.IsNullOrWhiteSpace(item["f_typeid"].ToString()))
                TypeID = item["f_typeid"].ToObject<int>();

            if (item["f_person"] != null && !string.IsNullOrWhiteSpace(item["f_person"].ToString()))
                Person = item["f_person"].ToObject<int>();

            if (item["f_stopflag"] != null && !string.IsNullOrWhiteSpace(item["f_stopflag"].ToString()))
                StopFlag = item["f_stopflag"].ToObject<int>();

            if (item["f_operid"] != null && !string.IsNullOrWhiteSpace(item["f_operid"].ToString()))
                OperID = item["f_operid"].ToObject<int>();

            // Convert.ToDateTime parses with the current culture, so the text format must match
            // the machine's date settings.
            if (item["f_updatetime"] != null && !string.IsNullOrWhiteSpace(item["f_updatetime"].ToString()))
                UpdateTime = Convert.ToDateTime(item["f_updatetime"].ToString());

            if (item["f_saleid"] != null && !string.IsNullOrWhiteSpace(item["f_saleid"].ToString()))
                SaleID = item["f_saleid"].ToObject<long>();

            if (item["f_status"] != null && !string.IsNullOrWhiteSpace(item["f_status"].ToString()))
                Status = item["f_status"].ToObject<int>();

            if (item["f_serveid"] != null && !string.IsNullOrWhiteSpace(item["f_serveid"].ToString()))
                serveid = item["f_serveid"].ToObject<int>();

            if (item["f_serviceflag"] != null && !string.IsNullOrWhiteSpace(item["f_serviceflag"].ToString()))
                ServiceFlag = item["f_serviceflag"].ToObject<int>();

            if (item["f_serviceamt"] != null && !string.IsNullOrWhiteSpace(item["f_serviceamt"].ToString()))
                ServiceAmt = item["f_serviceamt"].ToObject<decimal>();

            if (item["f_overminute"] != null && !string.IsNullOrWhiteSpace(item["f_overminute"].ToString()))
                overminute = item["f_overminute"].ToObject<int>();

            if (item["f_minsalestype"] != null && !string.IsNullOrWhiteSpace(item["f_minsalestype"].ToString()))
                minsalestype = item["f_minsalestype"].ToObject<int>();

            if (item["f_minsalesamt"] != null && !string.IsNullOrWhiteSpace(item["f_minsalesamt"].ToString()))
                minsalesamt = item["f_minsalesamt"].ToObject<decimal>();

            // Read as int, then cast to the decimal field type.
            if (item["f_minsalesamtflag"] != null && !string.IsNullOrWhiteSpace(item["f_minsalesamtflag"].ToString()))
                minsalesamtflag = (decimal)item["f_minsalesamtflag"].ToObject<int>();

            if (item["f_basemin"] != null && !string.IsNullOrWhiteSpace(item["f_basemin"].ToString()))
                basemin = item["f_basemin"].ToObject<int>();

            if (item["f_baseamt"] != null && !string.IsNullOrWhiteSpace(item["f_baseamt"].ToString()))
                baseamt = item["f_baseamt"].ToObject<decimal>();

            if (item["f_exceedbasemin"] != null && !string.IsNullOrWhiteSpace(item["f_exceedbasemin"].ToString()))
                exceedbasemin = item["f_exceedbasemin"].ToObject<int>();

            if (item["f_exceedbaseamt"] != null && !string.IsNullOrWhiteSpace(item["f_exceedbaseamt"].ToString()))
                exceedbaseamt = item["f_exceedbaseamt"].ToObject<decimal>();


            if (item["f_exceedmin1"] != null && !string.IsNullOrWhiteSpace(item["f_exceedmin1"].ToString()))
                exceedmin1 = item["f_exceedmin1"].ToObject<int>();

            if (item["f_exceedminok1"] != null && !string.IsNullOrWhiteSpace(item["f_exceedminok1"].ToString()))
                exceedminok1 = item["f_exceedminok1"].ToObject<int>();

            if (item["f_exceedmin2"] != null && !string.IsNullOrWhiteSpace(item["f_exceedmin2"].ToString()))
                exceedmin2 = item["f_exceedmin2"].ToObject<int>();

            if (item["f_exceedminok2"] != null && !string.IsNullOrWhiteSpace(item["f_exceedminok2"].ToString()))
                exceedminok2 = item["f_exceedminok2"].ToObject<int>();

            if (item["f_addstarttime"] != null && !string.IsNullOrWhiteSpace(item["f_addstarttime"].ToString()))
                addstarttime = Convert.ToDateTime(item["f_addstarttime"].ToString());

            if (item["f_addendtime"] != null && !string.IsNullOrWhiteSpace(item["f_addendtime"].ToString()))
                addendtime = Convert.ToDateTime(item["f_addendtime"].ToString());

            if (item["f_addbasemin"] != null && !string.IsNullOrWhiteSpace(item["f_addbasemin"].ToString()))
                addbasemin = item["f_addbasemin"].ToObject<int>();

            if (item["f_addbaseamt"] != null && !string.IsNullOrWhiteSpace(item["f_addbaseamt"].ToString()))
                addbaseamt = item["f_addbaseamt"].ToObject<decimal>();

            if (item["f_nightstarttime"] != null && !string.IsNullOrWhiteSpace(item["f_nightstarttime"].ToString()))
                nightstarttime = Convert.ToDateTime(item["f_nightstarttime"].ToString());

            if (item["f_nightendtime"] != null && !string.IsNullOrWhiteSpace(item["f_nightendtime"].ToString()))
                nightendtime = Convert.ToDateTime(item["f_nightendtime"].ToString());

            if (item["f_nightbaseamt"] != null && !string.IsNullOrWhiteSpace(item["f_nightbaseamt"].ToString()))
                nightbaseamt = item["f_nightbaseamt"].ToObject<decimal>();

            // Set explicitly after all keys are copied, so this object starts with DaTaiFlag 0
            // whatever the JSON contains.
            DaTaiFlag = 0;

        }



        /// <summary>
        /// 餐台快捷码
        /// </summary>
        private string _FastCode = "";
        /// <summary>
        /// Declared after the constructors but behaves like the other properties: stores the code
        /// and notifies under "FastCode". It starts as "" and is not read from JSON.
        /// </summary>
        public virtual string FastCode { get { return _FastCode; } set { _FastCode = value; NotifyPropertyChanged("FastCode"); } }
    }
}
