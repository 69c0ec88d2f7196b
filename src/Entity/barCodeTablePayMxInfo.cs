/*
 * Holds one payment record as bindable properties and can build it from a Newtonsoft JObject.
 * Every setter stores the new value first and then calls NotifyPropertyChanged from the base class
 * with the property's name, so a listener reading the property sees the new value. The JObject
 * constructor copies only the keys it knows. Properties it never reads (ID, Code, SubPayWay,
 * MasterID, createtime, temppaymentid, changeamt, operid and IsSelected) keep their field defaults
 * until something else sets them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializable lets serializers that honour this attribute store the private backing fields.
    /// The base class NewClass has to be serializable as well for that to succeed.
    /// </summary>
    [Serializable]
    public class barCodeTablePayMxInfo: NewClass
    { 
        /// <summary>
        /// Only ever set from outside. The JObject constructor leaves it false.
        /// </summary>
        private bool _isSelected = false;
        /// <summary>
        /// 是否选中
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            // Notification fires on every assignment, even when the value is unchanged, so writing
            // the same value again raises it again.
            set { _isSelected = value; NotifyPropertyChanged(nameof(IsSelected)); }
        }
        private long _id = 0;
        /// <summary>
        /// ID
        /// </summary>
        public virtual long ID
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged(nameof(ID)); }
        }
        private long _sid = 0;
        /// <summary>
        /// 经销商id
        /// </summary>
        public virtual long SID
        {
            get { return _sid; }
            set { _sid = value; NotifyPropertyChanged(nameof(SID)); }
        }
        private long _spid = 0;
        /// <summary>
        /// 机构id
        /// </summary>
        public virtual long SPID
        {
            get { return _spid; }
            set { _spid = value; NotifyPropertyChanged(nameof(SPID)); }
        }
        /// <summary>
        /// Filled by the JObject constructor from the key "rallid", not from a key named TableID.
        /// </summary>
        private int _tableID = 0;
        /// <summary>
        /// 桌台/房间ID
        /// </summary>
        public virtual int TableID
        {
            get { return _tableID; }
            set { _tableID = value; NotifyPropertyChanged(nameof(TableID)); }
        }
        private string _code = "";
        /// <summary>
        /// 代码
        /// </summary>
        public virtual string Code
        {
            get { return _code; }
            set { _code = value; NotifyPropertyChanged(nameof(Code)); }
        }
        private string _name = "";
        /// <summary>
        /// 描述
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged(nameof(Name)); }
        }
        private string _sn = "";
        /// <summary>
        /// 流水号
        /// </summary>
        public virtual string SN
        {
            get { return _sn; }
            set { _sn = value; NotifyPropertyChanged(nameof(SN)); }
        }
        private string _clientSN = "";
        /// <summary>
        /// 客户端流水
        /// </summary>
        public virtual string ClientSN
        {
            get { return _clientSN; }
            set { _clientSN = value; NotifyPropertyChanged(nameof(ClientSN)); }
        }
        private string _tradeNo = "";
        /// <summary>
        /// 支付流水号
        /// </summary>
        public virtual string TradeNo
        {
            get { return _tradeNo; }
            set { _tradeNo = value; NotifyPropertyChanged(nameof(TradeNo)); }
        }
        private int _payWay = 0;
        /// <summary>
        /// 支付方式
        /// </summary>
        public virtual int PayWay
        {
            get { return _payWay; }
            set { _payWay = value; NotifyPropertyChanged(nameof(PayWay)); }
        }
        /// <summary>
        /// Has no JSON mapping in the constructor, so it stays 0 unless set directly.
        /// </summary>
        private int _subPayWay = 0;
        public virtual int SubPayWay
        {
            get { return _subPayWay; }
            set { _subPayWay = value; NotifyPropertyChanged(nameof(SubPayWay)); }
        }
        /// <summary>
        /// Read from JSON as a decimal: the number 12.5 and the string "12.5" both give 12.5m.
        /// </summary>
        private decimal _totalAmount = 0;
        /// <summary>
        /// 总金额
        /// </summary>
        public virtual decimal TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; NotifyPropertyChanged(nameof(TotalAmount)); }
        }
        private decimal _netAmount = 0;
        /// <summary>
        /// 净金额
        /// </summary>
        public virtual decimal NetAmount
        {
            get { return _netAmount; }
            set { _netAmount = value; NotifyPropertyChanged(nameof(NetAmount)); }
        }
        private int _bizType = 0;
        /// <summary>
        /// 业务类型：0收款，1找零退款
        /// </summary>
        public virtual int BizType
        {
            get { return _bizType; }
            set { _bizType = value; NotifyPropertyChanged(nameof(BizType)); }
        }
        private long _masterID = 0;
        /// <summary>
        /// 主表id
        /// </summary>
        public virtual long MasterID
        {
            get { return _masterID; }
            set { _masterID = value; NotifyPropertyChanged(nameof(MasterID)); }
        }
        private string _payCode = "";
        /// <summary>
        /// 支付代码
        /// </summary>
        public virtual string PayCode
        {
            get { return _payCode; }
            set { _payCode = value; NotifyPropertyChanged(nameof(PayCode)); }
        }
        private string _payName = "";
        /// <summary>
        /// 支付描述
        /// </summary>
        public virtual string PayName
        {
            get { return _payName; }
            set { _payName = value; NotifyPropertyChanged(nameof(PayName)); }
        }
        private string _voucher = "";
        /// <summary>
        /// 凭证
        /// </summary>
        public virtual string Voucher
        {
            get { return _voucher; }
            set { _voucher = value; NotifyPropertyChanged(nameof(Voucher)); }
        }
        private int _memberID = 0;
        /// <summary>
        /// 会员ID
        /// </summary>
        public virtual int MemberID
        {
            get { return _memberID; }
            set { _memberID = value; NotifyPropertyChanged(nameof(MemberID)); }
        }
        private string _billNo = "";
        /// <summary>
        /// 小票号
        /// </summary>
        public virtual string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; NotifyPropertyChanged(nameof(BillNo)); }
        }
        /// <summary>
        /// Has no explicit initializer, so it is DateTime.MinValue when PayTime is missing or blank
        /// in the JSON.
        /// </summary>
        private DateTime _payTime;
        /// <summary>
        /// 支付时间
        /// </summary>
        public virtual DateTime PayTime
        {
            get { return _payTime; }
            set { _payTime = value; NotifyPropertyChanged(nameof(PayTime)); }
        }
        /// <summary>
        /// Filled from the JSON key "apppayid" when present and not blank.
        /// </summary>
        private long _apppayid = 0;
        public virtual long apppayid
        {
            get { return _apppayid; }
            set { _apppayid = value; NotifyPropertyChanged(nameof(apppayid)); }
        }
        /// <summary>
        /// Never set by the JObject constructor, so it stays DateTime.MinValue unless assigned
        /// elsewhere.
        /// </summary>
        private DateTime _createtime;
        public virtual DateTime createtime
        {
            get { return _createtime; }
            set { _createtime = value; NotifyPropertyChanged(nameof(createtime)); }
        }
        private string _temppaymentid = "";
        public virtual string temppaymentid
        {
            get { return _temppaymentid; }
            set { _temppaymentid = value; NotifyPropertyChanged(nameof(temppaymentid)); }
        }
        /// <summary>
        /// Defaults to 0m and is never read from JSON.
        /// </summary>
        private decimal _changeamt;
        public virtual decimal changeamt
        {
            get { return _changeamt; }
            set { _changeamt = value; NotifyPropertyChanged(nameof(changeamt)); }
        }
        private int _operid = 0;
        public virtual int operid
        {
            get { return _operid; }
            set { _operid = value; NotifyPropertyChanged(nameof(operid)); }
        }

        /// <summary>
        /// Leaves every property at its field default: empty strings, zero numbers and
        /// DateTime.MinValue dates.
        /// </summary>
        public barCodeTablePayMxInfo() { }
        /// <summary>
        /// JObject lookups are case-sensitive, so a key "sid" does not fill SID. Each key is
        /// handled on its own, and a missing key leaves that property at its default. Numeric and
        /// date keys go through ToObject, so a non-blank value that cannot convert throws. The
        /// exception then leaves the constructor and no object is returned.
        /// </summary>
        public barCodeTablePayMxInfo(JObject item)
        {
            // A key whose value is JSON null is not a C# null token, so it passes the null test;
            // the blank test then skips it, because ToObject<long> on a null token fails.
            if (item["SID"] != null && !string.IsNullOrWhiteSpace(item["SID"].ToString()))
            {
                this.SID = item["SID"].ToObject<long>();
            }
            if (item["SPID"] != null && !string.IsNullOrWhiteSpace(item["SPID"].ToString()))
            {
                this.SPID = item["SPID"].ToObject<long>();
            }
            // The blank check matters for keys read with ToObject: an empty or whitespace string
            // cannot convert to a number or date and would throw, so such a value is skipped and
            // the default stays. SID, SPID and apppayid use the same check.
            if (item["rallid"] != null && !string.IsNullOrWhiteSpace(item["rallid"].ToString()))
            {
                this.TableID = item["rallid"].ToObject<int>();
            }
            // String properties take ToString with no blank check. A JSON null becomes "", the
            // number 12 becomes "12", and a nested object or array becomes its indented JSON text.
            if (item["paycode"] != null)
            {
                this.PayCode = item["paycode"].ToString();
            }
            if (item["payname"] != null)
            {
                this.PayName = item["payname"].ToString();
            }
            // SN, ClientSN and TradeNo are copied verbatim with the same rule. An empty string in
            // the JSON overwrites the "" default with "".
            if (item["SN"] != null)
            {
                this.SN = item["SN"].ToString();
            }
            if (item["ClientSN"] != null)
            {
                this.ClientSN = item["ClientSN"].ToString();
            }
            if (item["TradeNo"] != null)
            {
                this.TradeNo = item["TradeNo"].ToString();
            }
            // Reads ClientSN a second time by the same rule. The stored value matches the first
            // read, but a second change notification is raised.
            if (item["ClientSN"] != null)
            {
                this.ClientSN = item["ClientSN"].ToString();
            }
            // A string token such as "3" converts to 3. Text such as "cash" is not blank, so
            // ToObject<int> throws on it.
            if (item["PayWay"] != null && !string.IsNullOrWhiteSpace(item["PayWay"].ToString()))
            {
                this.PayWay = item["PayWay"].ToObject<int>();
            }
            if (item["TotalAmount"] != null && !string.IsNullOrWhiteSpace(item["TotalAmount"].ToString()))
            {
                this.TotalAmount = item["TotalAmount"].ToObject<decimal>();
            }
            if (item["NetAmount"] != null && !string.IsNullOrWhiteSpace(item["NetAmount"].ToString()))
            {
                this.NetAmount = item["NetAmount"].ToObject<decimal>();
            }
            // Any integer is accepted; no range check limits BizType to the values in its summary.
            if (item["BizType"] != null && !string.IsNullOrWhiteSpace(item["BizType"].ToString()))
            {
                this.BizType = item["BizType"].ToObject<int>();
            }
            if (item["Voucher"] != null)
            {
                this.Voucher = item["Voucher"].ToString();
            }
            // MemberID is an int. A JSON value beyond the int range makes ToObject<int> throw
            // rather than wrap around.
            if (item["MemberID"] != null && !string.IsNullOrWhiteSpace(item["MemberID"].ToString()))
            {
                this.MemberID = item["MemberID"].ToObject<int>();
            }
            if (item["BillNo"] != null)
            {
                this.BillNo = item["BillNo"].ToString();
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"].ToString();
            }
            // ToObject<DateTime> takes a date token or a parseable date string. Text that is not
            // blank but cannot be parsed as a date throws.
            if (item["PayTime"] != null && !string.IsNullOrWhiteSpace(item["PayTime"].ToString()))
            {
                this.PayTime = item["PayTime"].ToObject<DateTime>();
            }
            // Read last. Every assignment above has already run, along with its notification, by
            // the time this one can throw.
            if (item["apppayid"] != null && !string.IsNullOrWhiteSpace(item["apppayid"].ToString()))
            {
                this.apppayid = item["apppayid"].ToObject<long>();
            }
        }

    }
}
