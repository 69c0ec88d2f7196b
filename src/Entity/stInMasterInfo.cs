/*
 * Holds one stock-in bill header with its detail lines as a bindable entity: every property setter
 * stores its value and then calls the inherited NotifyPropertyChanged with the property's name.
 * The JObject constructor is the main way data enters. It copies each header field that is present
 * and non-blank, keeps the field initialisers as defaults otherwise, and builds the detail list
 * from a JSON array. Each detail line is numbered by its position in that array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 采购入库单
    /// </summary>
    [Serializable]
    public class stInMasterInfo : NewClass
    {
        /// <summary>
        /// 主ID
        /// </summary>
        private int _ID;
        /// <summary>
        /// 主ID
        /// </summary>
        public virtual int ID
        {
            get { return this._ID; }
            // Every setter in this class notifies on each assignment, even when the value is
            // unchanged. The name is passed as a string literal, so renaming a property means
            // updating its literal too, or listeners will watch the wrong name.
            set
            {
                this._ID = value;
                this.NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 本地服务器主ID
        /// </summary>
        private long _SPID;
        /// <summary>
        /// 本地服务器主ID
        /// </summary>
        public virtual long SPID
        {
            get { return this._SPID; }
            set
            {
                this._SPID = value;
                this.NotifyPropertyChanged("SPID");
            }
        }

        /// <summary>
        /// 本地机台编号
        /// </summary>
        private long _SID;
        /// <summary>
        /// 本地机台编号
        /// </summary>
        public virtual long SID
        {
            get { return this._SID; }
            set
            {
                this._SID = value;
                this.NotifyPropertyChanged("SID");
            }
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        private int _SheetType = 11;
        /// <summary>
        /// 单据类型
        /// </summary>
        public virtual int SheetType
        {
            get { return this._SheetType; }
            // The field starts at 11, and the JSON constructor overwrites it only when SheetType
            // is present and non-blank, so a bill read without one keeps 11.
            set
            {
                this._SheetType = value;
                this.NotifyPropertyChanged("SheetType");
            }
        }

        /// <summary>
        /// 单号
        /// </summary>
        private string _BillNo;
        /// <summary>
        /// 单号
        /// </summary>
        public virtual string BillNo
        {
            get { return this._BillNo; }
            set
            {
                this._BillNo = value;
                this.NotifyPropertyChanged("BillNo");
            }
        }
        /// <summary>
        /// 供应商名称
        /// </summary>
        private string _Provider;
        /// <summary>
        /// 供应商名称
        /// </summary>
        public virtual string Provider
        {
            get { return this._Provider; }
            set
            {
                this._Provider = value;
                this.NotifyPropertyChanged("Provider");
            }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        private string _Tel;
        /// <summary>
        /// 联系电话
        /// </summary>
        public virtual string Tel
        {
            get { return this._Tel; }
            set
            {
                this._Tel = value;
                this.NotifyPropertyChanged("Tel");
            }
        }

        /// <summary>
        /// 制单人ID
        /// </summary>
        private int _OperID = 0;
        /// <summary>
        /// 制单人ID
        /// </summary>
        public virtual int OperID
        {
            get { return this._OperID; }
            set
            {
                // Stays 0 when the JSON omits OperID or gives blank text, since the field
                // initialiser is the fallback.
                this._OperID = value;
                this.NotifyPropertyChanged("OperID");
            }
        }

        /// <summary>
        /// 审核标志 0:没有审核第一级  1：已审核第一级  
        /// </summary>
        private int _AuditFlag = 0;
        /// <summary>
        ///  审核标志 0:没有审核第一级  1：已审核第一级 
        /// </summary>
        public virtual int AuditFlag
        {
            get { return this._AuditFlag; }
            set
            {
                this._AuditFlag = value;
                this.NotifyPropertyChanged("AuditFlag");
            }
        }
        /// <summary>
        /// 审核人ID
        /// </summary>
        private int _AuditID = 0;
        /// <summary>
        /// 审核人ID
        /// </summary>
        public virtual int AuditID
        {
            get { return this._AuditID; }
            set
            {
                this._AuditID = value;
                this.NotifyPropertyChanged("AuditID");
            }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        private DateTime? _AuditTime = null;
        /// <summary>
        /// 审核时间
        /// </summary>
        public virtual DateTime? AuditTime
        {
            get { return this._AuditTime; }
            // Nullable, unlike IOTime and CreateTime, so an unaudited bill can carry no time; the
            // non-nullable dates fall back to DateTime.MinValue when absent.
            set
            {
                this._AuditTime = value;
                this.NotifyPropertyChanged("AuditTime");
            }
        }

        /// <summary>
        /// 总优惠后金额
        /// </summary>
        private decimal _Amt;
        /// <summary>
        /// 总优惠后金额
        /// </summary>
        public virtual decimal Amt
        {
            get { return this._Amt; }
            set
            {
                this._Amt = value;
                this.NotifyPropertyChanged("Amt");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _Memo;
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Memo
        {
            get { return this._Memo; }
            set
            {
                this._Memo = value;
                this.NotifyPropertyChanged("Memo");
            }
        }
        /// <summary>
        /// 单据发生时间
        /// </summary>
        private DateTime _IOTime;
        /// <summary>
        /// 单据发生时间
        /// </summary>
        public virtual DateTime IOTime
        {
            get { return this._IOTime; }
            // When the JSON constructor skips this field because the value is missing or blank, it
            // keeps DateTime.MinValue rather than null.
            set
            {
                this._IOTime = value;
                this.NotifyPropertyChanged("IOTime");
            }
        }
        /// <summary>
        /// 制单时间
        /// </summary>
        private DateTime _CreateTime;
        /// <summary>
        /// 制单时间
        /// </summary>
        public virtual DateTime CreateTime
        {
            get { return this._CreateTime; }
            set
            {
                this._CreateTime = value;
                this.NotifyPropertyChanged("CreateTime");
            }
        }

        /// <summary>
        /// 顺序位置
        /// </summary>
        private int _Seq;
        /// <summary>
        /// 顺序位置
        /// </summary>
        public virtual int Seq
        {
            get { return this._Seq; }
            // The JSON constructor never sets the header's own Seq; it assigns Seq only to detail
            // lines, by position.
            set
            {
                this._Seq = value;
                this.NotifyPropertyChanged("Seq");
            }
        }

        public stInMasterInfo()
        {
            // Starts with an empty list so callers can add detail lines without a null check.
            this.DetailList = new List<stInDetailInfo>();
        }

        /// <summary>
        /// 采购入库单单子
        /// </summary>
        private List<stInDetailInfo> _DetailList;
        /// <summary>
        /// 采购入库单单子
        /// </summary>
        public virtual List<stInDetailInfo> DetailList
        {
            get { return this._DetailList; }
            // Replacing the list notifies, but adding to or removing from the existing List raises
            // nothing, because List<T> has no change events.
            set
            {
                this._DetailList = value;
                this.NotifyPropertyChanged("DetailList");
            }
        }
        /// <summary>
        /// 总金额
        /// </summary>
        private decimal _allamt;
        /// <summary>
        /// 总金额
        /// </summary>
        public virtual decimal allamt
        {
            get { return this._allamt; }
            // Nothing in this class sums DetailList into allamt or allqty, or relates them to Amt.
            // Each holds only what was assigned or read from JSON.
            set
            {
                this._allamt = value;
                this.NotifyPropertyChanged("allamt");
            }
        }
        /// <summary>
        /// 总数量
        /// </summary>
        private decimal _allqty;
        /// <summary>
        /// 总数量
        /// </summary>
        public virtual decimal allqty
        {
            get { return this._allqty; }
            set
            {
                this._allqty = value;
                this.NotifyPropertyChanged("allqty");
            }
        }
        public stInMasterInfo(JObject item)
        {
            // Created first so DetailList is an empty list, not null, even when the JSON has no
            // detail array.
            this.DetailList = new List<stInDetailInfo>();
            // Read without a presence check, so the object must contain an ID convertible to int;
            // other keys are optional.
            this.ID = item["ID"].ToObject<int>();
            // SPID and SID are checked only for presence. Unlike the numeric fields below, blank
            // text is not skipped before conversion.
            if (item["SPID"] != null) { this.SPID = item["SPID"].ToObject<long>(); }
            if (item["SID"] != null) { this.SID = item["SID"].ToObject<long>(); }
            // The whitespace test also covers a JSON null, whose ToString() is empty. For example,
            // "SheetType": "" or null leaves the default 11 in place.
            if (item["SheetType"] != null && !string.IsNullOrWhiteSpace(item["SheetType"].ToString())) { this.SheetType = item["SheetType"].ToObject<int>(); }
            // String fields take the token's text when the key exists. A JSON null therefore
            // becomes an empty string here rather than a null reference.
            if (item["BillNo"] != null) { this.BillNo = item["BillNo"].ToString(); }
            if (item["Provider"] != null) { this.Provider = item["Provider"].ToString(); }
            if (item["Tel"] != null) { this.Tel = item["Tel"].ToString(); }
            if (item["OperID"] != null && !string.IsNullOrWhiteSpace(item["OperID"].ToString())) { this.OperID = item["OperID"].ToObject<int>(); }
            if (item["AuditFlag"] != null && !string.IsNullOrWhiteSpace(item["AuditFlag"].ToString())) { this.AuditFlag = item["AuditFlag"].ToObject<int>(); }
            if (item["AuditID"] != null && !string.IsNullOrWhiteSpace(item["AuditID"].ToString())) { this.AuditID = item["AuditID"].ToObject<int>(); }
            // The date is parsed from the token's text with Convert.ToDateTime, which follows the
            // current culture's date formats. A present, non-blank value is wrapped into the
            // nullable property.
            if (item["AuditTime"] != null && !string.IsNullOrWhiteSpace(item["AuditTime"].ToString())) { this.AuditTime = Convert.ToDateTime(item["AuditTime"].ToString()); }
            // Amt, allamt and allqty are read separately from the same object; none is derived
            // from the others or from the details.
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString())) { this.Amt = item["Amt"].ToObject<decimal>(); }
            if (item["Memo"] != null) { this.Memo = item["Memo"].ToString(); }
            if (item["IOTime"] != null && !string.IsNullOrWhiteSpace(item["IOTime"].ToString())) { this.IOTime = Convert.ToDateTime(item["IOTime"].ToString()); }
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString())) { this.CreateTime = Convert.ToDateTime(item["CreateTime"].ToString()); }
            if (item["allamt"] != null && !string.IsNullOrWhiteSpace(item["allamt"].ToString())) { this.allamt = item["allamt"].ToObject<decimal>(); }
            if (item["allqty"] != null && !string.IsNullOrWhiteSpace(item["allqty"].ToString())) { this.allqty = item["allqty"].ToObject<decimal>(); }
            // An empty array prints as "[]", which passes this check, so the loop then simply adds
            // nothing.
            if (item["DetailList"] != null && !string.IsNullOrWhiteSpace(item["DetailList"].ToString()))
            {
                // The value must be a JSON array and each element a JSON object, because both are
                // cast directly.
                var details = (Newtonsoft.Json.Linq.JArray)item["DetailList"];
                int seqMain = 1;
                foreach (var s in details)
                {
                    JObject sObj = (Newtonsoft.Json.Linq.JObject)s;
                    // Each line is built by its own JObject constructor, so the fields it reads
                    // are decided there, not here.
                    stInDetailInfo detail = new stInDetailInfo(sObj);
                    // Seq is assigned after construction, so the line's position overrides any Seq
                    // the detail constructor set. Numbering starts at 1: three array entries get
                    // Seq 1, 2 and 3 in array order.
                    detail.Seq = seqMain;
                    // Lines are appended in the order of the JSON array, so DetailList order and
                    // Seq agree.
                    this.DetailList.Add(detail);
                    seqMain++;
                }
            }
        }
    }
}
