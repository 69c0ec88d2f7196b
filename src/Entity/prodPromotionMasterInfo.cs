/*
 * Holds one promotion master record as a set of change-notifying properties, built either empty
 * from the field initializers or from a Json.NET JObject. The JSON constructor assigns through the
 * public setters, so each value it copies also raises NotifyPropertyChanged with that property's
 * name. A key that is absent, or for most fields blank or JSON null, leaves its field at the
 * initializer, which is why defaults such as Qty 1, LimitType 2 and Status 1 matter. Some
 * properties are never read from JSON and only change when callers set them.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Formatters that honor this attribute persist the private backing fields, so the field names
    /// below are part of the serialized shape.
    /// </summary>
    [Serializable]
    public class prodPromotionMasterInfo : NewClass
    {
        /// <summary>
        /// Leaves every field at its initializer; unlike the JSON constructor it needs no ID.
        /// </summary>
        public prodPromotionMasterInfo()
        {
        }

        /// <summary>
        /// Keys are looked up by exact name through the JObject indexer, and unknown keys are
        /// ignored. Values are assigned in the order written, so change notifications fire in that
        /// order too.
        /// </summary>
        public prodPromotionMasterInfo(JObject item)
        {
            // ID has no presence check: a missing "ID" key makes the indexer return null and the
            // ToObject call on it throws, so every JSON source must include ID.
            ID = item["ID"].ToObject<long>();

            // SID, SPID and ScopeSID only test that the key exists; unlike the fields from
            // ProductID on, a present JSON null or blank string is still handed to ToObject<long>
            // instead of being skipped.
            if (item["SID"] != null)
            {
                SID = item["SID"].ToObject<long>();
            }

            if (item["SPID"] != null)
            {
                SPID = item["SPID"].ToObject<long>();
            }

            if (item["ScopeSID"] != null)
            {
                ScopeSID = item["ScopeSID"].ToObject<long>();
            }

            // From here on a key is also skipped when its text is empty or whitespace. A JSON null
            // token turns into an empty string, so {"ProductID": null} leaves productId at 0
            // rather than being converted.
            if (item["ProductID"] != null && !string.IsNullOrWhiteSpace(item["ProductID"].ToString()))
            {
                ProductID = item["ProductID"].ToObject<long>();
            }

            if (item["SpecID"] != null && !string.IsNullOrWhiteSpace(item["SpecID"].ToString()))
            {
                SpecID = item["SpecID"].ToObject<int>();
            }

            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
            {
                // ToObject<decimal> keeps fractions, so a Qty of 1.5 stays 1.5; the int fields
                // that follow have no such room.
                Qty = item["Qty"].ToObject<decimal>();
            }

            if (item["AddPrice"] != null && !string.IsNullOrWhiteSpace(item["AddPrice"].ToString()))
            {
                AddPrice = item["AddPrice"].ToObject<decimal>();
            }

            if (item["Type"] != null && !string.IsNullOrWhiteSpace(item["Type"].ToString()))
            {
                Type = item["Type"].ToObject<int>();
            }

            if (item["LimitType"] != null && !string.IsNullOrWhiteSpace(item["LimitType"].ToString()))
            {
                LimitType = item["LimitType"].ToObject<int>();
            }

            if (item["LimitQty"] != null && !string.IsNullOrWhiteSpace(item["LimitQty"].ToString()))
            {
                LimitQty = item["LimitQty"].ToObject<int>();
            }

            if (item["Customer"] != null && !string.IsNullOrWhiteSpace(item["Customer"].ToString()))
            {
                Customer = item["Customer"].ToObject<int>();
            }

            if (item["MemberTypeID"] != null && !string.IsNullOrWhiteSpace(item["MemberTypeID"].ToString()))
            {
                MemberTypeID = item["MemberTypeID"].ToObject<int>();
            }

            // Dates go through ToString and Convert.ToDateTime, so the text is parsed with the
            // current thread culture instead of by Json.NET's own converter. A string that does
            // not parse raises a FormatException from Convert.
            if (item["StartDate"] != null && !string.IsNullOrWhiteSpace(item["StartDate"].ToString()))
            {
                StartDate = Convert.ToDateTime(item["StartDate"].ToString());
            }

            if (item["EndDate"] != null && !string.IsNullOrWhiteSpace(item["EndDate"].ToString()))
            {
                EndDate = Convert.ToDateTime(item["EndDate"].ToString());
            }

            if (item["StartTime"] != null && !string.IsNullOrWhiteSpace(item["StartTime"].ToString()))
            {
                StartTime = Convert.ToDateTime(item["StartTime"].ToString());
            }

            if (item["EndTime"] != null && !string.IsNullOrWhiteSpace(item["EndTime"].ToString()))
            {
                EndTime = Convert.ToDateTime(item["EndTime"].ToString());
            }

            if (item["Seq"] != null && !string.IsNullOrWhiteSpace(item["Seq"].ToString()))
            {
                // Seq is filled from the "Seq" key.
                Seq = item["Seq"].ToObject<int>();
            }

            // CreateTime and UpdateTime are nullable, so a skipped key leaves them null. StartDate
            // through EndTime instead stay at DateTime.MinValue.
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
            {
                CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());
            }

            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }

            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                Status = item["Status"].ToObject<int>();
            }
        }

        private long id;

        public virtual long ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                // Every setter stores the value first and then calls NotifyPropertyChanged with
                // the property name as a literal string, so renaming a property means updating
                // that string as well. The call is made even when the new value equals the old
                // one.
                NotifyPropertyChanged("ID");
            }
        }
        private long sid;

        public virtual long SID
        {
            get
            {
                return sid;
            }
            set
            {
                sid = value;
                NotifyPropertyChanged("SID");
            }
        }
        private long spid;

        public virtual long SPID
        {
            get
            {
                return spid;
            }
            set
            {
                spid = value;
                NotifyPropertyChanged("SPID");
            }
        }
        /// <summary>
        /// Backing fields without an explicit initializer, such as id, sid and spid above, start at
        /// 0 just like the ones set to 0 here.
        /// </summary>
        private long scopeSid = 0;

        public virtual long ScopeSID
        {
            get
            {
                return scopeSid;
            }
            set
            {
                scopeSid = value;
                NotifyPropertyChanged("ScopeSID");
            }
        }
        private long productId = 0;

        public virtual long ProductID
        {
            get
            {
                return productId;
            }
            set
            {
                productId = value;
                NotifyPropertyChanged("ProductID");
            }
        }
        private int specId = 0;

        public virtual int SpecID
        {
            get
            {
                return specId;
            }
            set
            {
                specId = value;
                NotifyPropertyChanged("SpecID");
            }
        }
        /// <summary>
        /// Qty starts at one, not zero, so a record built without a usable Qty key carries a
        /// quantity of 1.
        /// </summary>
        private decimal qty = decimal.One;

        public virtual decimal Qty
        {
            get
            {
                return qty;
            }
            set
            {
                qty = value;
                NotifyPropertyChanged("Qty");
            }
        }
        private decimal addPrice = 0;

        public virtual decimal AddPrice
        {
            get
            {
                return addPrice;
            }
            set
            {
                addPrice = value;
                NotifyPropertyChanged("AddPrice");
            }
        }
        /// <summary>
        /// Type defaults to 1 when the key is absent or blank.
        /// </summary>
        private int type = 1;

        public virtual int Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                NotifyPropertyChanged("Type");
            }
        }
        /// <summary>
        /// LimitType defaults to 2, so an object whose LimitType key is missing or null does not
        /// end up as 0.
        /// </summary>
        private int limitType = 2;

        public virtual int LimitType
        {
            get
            {
                return limitType;
            }
            set
            {
                limitType = value;
                NotifyPropertyChanged("LimitType");
            }
        }
        /// <summary>
        /// LimitQty defaults to 1 rather than 0.
        /// </summary>
        private int limitQty = 1;

        public virtual int LimitQty
        {
            get
            {
                return limitQty;
            }
            set
            {
                limitQty = value;
                NotifyPropertyChanged("LimitQty");
            }
        }
        private int customer = 0;

        public virtual int Customer
        {
            get
            {
                return customer;
            }
            set
            {
                customer = value;
                NotifyPropertyChanged("Customer");
            }
        }
        private int memberTypeId = 0;

        public virtual int MemberTypeID
        {
            get
            {
                return memberTypeId;
            }
            set
            {
                memberTypeId = value;
                NotifyPropertyChanged("MemberTypeID");
            }
        }
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so StartDate, EndDate, StartTime and EndTime
        /// hold that value until a date is supplied.
        /// </summary>
        private DateTime startDate = new DateTime();

        public virtual DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }
        private DateTime endDate = new DateTime();

        public virtual DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }
        private DateTime startTime = new DateTime();

        public virtual DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                NotifyPropertyChanged("StartTime");
            }
        }
        private DateTime endTime = new DateTime();

        public virtual DateTime EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
                NotifyPropertyChanged("EndTime");
            }
        }
        /// <summary>
        /// OperID is not read by the JSON constructor; it stays 0 unless a caller sets it.
        /// </summary>
        private int operId = 0;

        public virtual int OperID
        {
            get
            {
                return operId;
            }
            set
            {
                operId = value;
                NotifyPropertyChanged("OperID");
            }
        }
        /// <summary>
        /// Status defaults to 1, so both constructors yield 1 when no Status value is given.
        /// </summary>
        private int status = 1;

        public virtual int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                NotifyPropertyChanged("Status");
            }
        }
        private DateTime? createTime;

        public virtual DateTime? CreateTime
        {
            get
            {
                return createTime;
            }
            set
            {
                createTime = value;
                NotifyPropertyChanged("CreateTime");
            }
        }
        private DateTime? updateTime;

        public virtual DateTime? UpdateTime
        {
            get
            {
                return updateTime;
            }
            set
            {
                updateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
        /// <summary>
        /// AppUpdateFlag is not read from JSON either and stays 0 until set.
        /// </summary>
        private int appUpdateFlag = 0;

        public virtual int AppUpdateFlag
        {
            get
            {
                return appUpdateFlag;
            }
            set
            {
                appUpdateFlag = value;
                NotifyPropertyChanged("AppUpdateFlag");
            }
        }
        private int seq = 0;

        public virtual int Seq
        {
            get
            {
                return seq;
            }
            set
            {
                seq = value;
                NotifyPropertyChanged("Seq");
            }
        }
        /// <summary>
        /// ProductCode and ProductName are not read from JSON, so they stay null until a caller
        /// assigns them.
        /// </summary>
        private string productCode;

        public virtual string ProductCode
        {
            get
            {
                return productCode;
            }
            set
            {
                productCode = value;
                NotifyPropertyChanged("ProductCode");
            }
        }
        private string productName;

        public virtual string ProductName
        {
            get
            {
                return productName;
            }
            set
            {
                productName = value;
                NotifyPropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// 促销适用的商品（分类）ID 串和促销类型
        /// </summary>
        private string _ProdIDs;
        /// <summary>
        /// ProdIDs and PromType follow the same store-then-notify pattern in compact form. Neither
        /// is read from JSON, so both are null until set.
        /// </summary>
        public virtual string ProdIDs { get { return _ProdIDs; } set { _ProdIDs = value; NotifyPropertyChanged("ProdIDs"); } }
        private string _PromType;
        public virtual string PromType { get { return _PromType; } set { _PromType = value; NotifyPropertyChanged("PromType"); } }
    }
}
