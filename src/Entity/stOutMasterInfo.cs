/*
 * Builds a master record for transfer and outbound bills, either empty or from a JSON object
 * returned by the server, together with its list of stOutDetailInfo lines. Every property stores
 * its value in a private field and then passes its own name to NotifyPropertyChanged. The JSON
 * constructor assigns through those same setters, so each field it reads also sends a
 * notification. It copies only the keys that are present and, for numbers and dates, not blank. It
 * then turns the "Detail" array into detail objects numbered from 1 in array order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 调拨单、出库单主表数据类.提供属性为：主表相关的属性，如BillNo，Amt等。
    /// 子表用List类型DetailList记录，每个子表数据类为stOutDetailInfo对象。
    /// 包含用来通过从服务器端读取到的JSON对象数据来生成对象数据的构造函数，构造函数包括：stOutMasterInfo(JObject).
    /// </summary>
    [Serializable]
    public class stOutMasterInfo : NewClass
    {
        #region 属性
        /// <summary>
        /// Every property below follows this pattern: the setter stores the value and then calls
        /// NotifyPropertyChanged with the property name. It does so on every assignment, even when
        /// the new value equals the old one.
        /// </summary>
        private int _ID;
        public virtual int ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        private long _SPID;
        public virtual long SPID
        {
            get
            {
                return this._SPID;
            }
            set
            {
                this._SPID = value;
                NotifyPropertyChanged("SPID");
            }
        }

        private long _SID;
        public virtual long SID
        {
            get
            {
                return this._SID;
            }
            set
            {
                this._SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        /// <summary>
        /// SheetType starts at 21 and keeps that value when the JSON omits the key or gives a blank
        /// value.
        /// </summary>
        private int _SheetType = 21;
        public virtual int SheetType
        {
            get
            {
                return this._SheetType;
            }
            set
            {
                this._SheetType = value;
                NotifyPropertyChanged("SheetType");
            }
        }

        private string _BillNo;
        public virtual string BillNo
        {
            get
            {
                return this._BillNo;
            }
            set
            {
                this._BillNo = value;
                NotifyPropertyChanged("BillNo");
            }
        }

        /// <summary>
        /// OperID, AuditFlag and AuditID start at 0, so a bill read from JSON without these keys,
        /// or with blank values, reports 0.
        /// </summary>
        private int _OperID = 0;
        public virtual int OperID
        {
            get
            {
                return this._OperID;
            }
            set
            {
                this._OperID = value;
                NotifyPropertyChanged("OperID");
            }
        }

        private int _AuditFlag = 0;
        public virtual int AuditFlag
        {
            get
            {
                return this._AuditFlag;
            }
            set
            {
                this._AuditFlag = value;
                NotifyPropertyChanged("AuditFlag");
            }
        }

        private int _AuditID = 0;
        public virtual int AuditID
        {
            get
            {
                return this._AuditID;
            }
            set
            {
                this._AuditID = value;
                NotifyPropertyChanged("AuditID");
            }
        }

        /// <summary>
        /// AuditTime is nullable and stays null unless the JSON supplies non-blank text. IOTime and
        /// CreateTime are not nullable, so without JSON data they stay at DateTime.MinValue.
        /// </summary>
        private DateTime? _AuditTime = null;
        public virtual DateTime? AuditTime
        {
            get
            {
                return this._AuditTime;
            }
            set
            {
                this._AuditTime = value;
                NotifyPropertyChanged("AuditTime");
            }
        }

        private decimal _Amt;
        public virtual decimal Amt
        {
            get
            {
                return this._Amt;
            }
            set
            {
                this._Amt = value;
                NotifyPropertyChanged("Amt");
            }
        }

        private string _Memo;
        public virtual string Memo
        {
            get
            {
                return this._Memo;
            }
            set
            {
                this._Memo = value;
                NotifyPropertyChanged("Memo");
            }
        }

        private DateTime _IOTime;
        public virtual DateTime IOTime
        {
            get
            {
                return this._IOTime;
            }
            set
            {
                this._IOTime = value;
                NotifyPropertyChanged("IOTime");
            }
        }

        private DateTime _CreateTime;
        public virtual DateTime CreateTime
        {
            get
            {
                return this._CreateTime;
            }
            set
            {
                this._CreateTime = value;
                NotifyPropertyChanged("CreateTime");
            }
        }
        private int _Seq;
        public virtual int Seq
        {
            get
            {
                return this._Seq;
            }
            set
            {
                this._Seq = value;
                NotifyPropertyChanged("Seq");
            }
        }

        /// <summary>
        /// The setter notifies only when the whole list is replaced. Adding or removing lines
        /// through List methods does not call NotifyPropertyChanged.
        /// </summary>
        private List<stOutDetailInfo> _DetailList;
        public virtual List<stOutDetailInfo> DetailList
        {
            get
            {
                return this._DetailList;
            }
            set
            {
                this._DetailList = value;
                NotifyPropertyChanged("DetailList");
            }
        }
        private decimal _allamt;
        public virtual decimal allamt
        {
            get
            {
                return this._allamt;
            }
            set
            {
                this._allamt = value;
                NotifyPropertyChanged("allamt");
            }
        }
        private decimal _allqty;
        public virtual decimal allqty
        {
            get
            {
                return this._allqty;
            }
            set
            {
                this._allqty = value;
                NotifyPropertyChanged("allqty");
            }
        }


        #endregion 属性

        /// <summary>
        /// Creates an empty DetailList so callers can add lines without checking for null.
        /// </summary>
        public stOutMasterInfo()
        {
            DetailList = new List<stOutDetailInfo>();
        }
        /// <summary>
        /// Fills the record from one server JSON object and then builds DetailList from its
        /// "Detail" array. Keys that are missing leave the property at its default.
        /// </summary>
        public stOutMasterInfo(JObject item)
        {
            DetailList = new List<stOutDetailInfo>();
            // ID is required: it is read without a null check, so a missing "ID" key makes the
            // ToObject call throw a NullReferenceException.
            ID = item["ID"].ToObject<Int32>();
            // SPID and SID are checked only for the key being present, not for a blank value.
            if (item["SPID"] != null)
                SPID = item["SPID"].ToObject<long>();
            if (item["SID"] != null)
                SID = item["SID"].ToObject<long>();
            // Numeric fields are skipped when the key is missing or its text is empty or
            // whitespace, which leaves the default. For example, "OperID": "" leaves OperID at 0.
            if (item["SheetType"] != null && !string.IsNullOrWhiteSpace(item["SheetType"].ToString()))
                SheetType = item["SheetType"].ToObject<Int32>();
            // BillNo and Memo are copied as the token's text with only a key check, so an empty
            // JSON string is stored as an empty string.
            if (item["BillNo"] != null)
                BillNo = item["BillNo"].ToString();
            if (item["OperID"] != null && !string.IsNullOrWhiteSpace(item["OperID"].ToString()))
                OperID = item["OperID"].ToObject<Int32>();
            if (item["AuditFlag"] != null && !string.IsNullOrWhiteSpace(item["AuditFlag"].ToString()))
                AuditFlag = item["AuditFlag"].ToObject<Int32>();
            if (item["AuditID"] != null && !string.IsNullOrWhiteSpace(item["AuditID"].ToString()))
                AuditID = item["AuditID"].ToObject<Int32>();
            // Convert.ToDateTime parses the text with the current culture's rules and throws a
            // FormatException if the text cannot be parsed.
            if (item["AuditTime"] != null && !string.IsNullOrWhiteSpace(item["AuditTime"].ToString()))
                AuditTime = Convert.ToDateTime(item["AuditTime"].ToString());
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString()))
                Amt = item["Amt"].ToObject<decimal>();
            if (item["Memo"] != null)
                Memo = item["Memo"].ToString();
            if (item["IOTime"] != null && !string.IsNullOrWhiteSpace(item["IOTime"].ToString()))
                IOTime = Convert.ToDateTime(item["IOTime"].ToString());
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
                CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());
            if (item["allamt"] != null && !string.IsNullOrWhiteSpace(item["allamt"].ToString()))
                allamt = item["allamt"].ToObject<decimal>();
            if (item["allqty"] != null && !string.IsNullOrWhiteSpace(item["allqty"].ToString()))
                allqty = item["allqty"].ToObject<decimal>();
            // A non-blank "Detail" must be a JSON array, and each element must be an object;
            // otherwise the casts throw an InvalidCastException.
            if (item["Detail"] != null && !string.IsNullOrWhiteSpace(item["Detail"].ToString()))
            {
                var detailList = (JArray)item["Detail"];
                // Lines are numbered from 1 in array order, overwriting any Seq the detail
                // constructor set. An array of three elements gives Seq values 1, 2 and 3, and an
                // empty array adds no lines.
                int seq=1;
                foreach (var dd in detailList)
                {
                    var ddobj=(JObject)dd;
                    stOutDetailInfo detailInfo = new stOutDetailInfo(ddobj);
                    detailInfo.Seq = seq;
                    DetailList.Add(detailInfo);
                    seq++;
                }
            }
        }
    }

}
