/*
 * Defines memberGiftInfo, a serializable record derived from NewClass whose setters each store a
 * value and call NotifyPropertyChanged with the property name. It can be created empty, relying on
 * the field defaults, or from a Newtonsoft JObject. The JSON constructor requires ID and treats
 * every other key as optional. For most numeric and date keys it also skips values whose text is
 * empty or whitespace, so those fields keep their defaults instead of attempting a conversion.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class memberGiftInfo : NewClass
    {
        /// <summary>
        /// ID is Int32 here, while SID, SPID and ProductID are Int64. The JSON constructor reads it
        /// with ToObject&lt;int&gt; to match.
        /// </summary>
        private Int32 _ID = 0;
        public virtual Int32 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        private Int64 _SID = 0;
        public virtual Int64 SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        private Int64 _SPID = 0;
        public virtual Int64 SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }
        }

        private Int64 _ProductID = 0;
        public virtual Int64 ProductID
        {
            get { return _ProductID; }
            set
            {
                _ProductID = value;
                NotifyPropertyChanged("ProductID");
            }
        }

        private Int32 _SpecID = 0;
        public virtual Int32 SpecID
        {
            get { return _SpecID; }
            set
            {
                _SpecID = value;
                NotifyPropertyChanged("SpecID");
            }
        }

        /// <summary>
        /// Count, Status and Qty all default to 1, while the other numeric fields start at 0. A
        /// gift built without these keys therefore has one unit and a Status of 1.
        /// </summary>
        private Int32 _Count = 1;
        public virtual Int32 Count
        {
            get { return _Count; }
            set
            {
                _Count = value;
                NotifyPropertyChanged("Count");
            }
        }

        private Int32 _NeedZF = 0;
        public virtual Int32 NeedZF
        {
            get { return _NeedZF; }
            set
            {
                _NeedZF = value;
                NotifyPropertyChanged("NeedZF");
            }
        }

        /// <summary>
        /// new DateTime() is DateTime.MinValue. A gift built empty, or from JSON without StartTime
        /// or EndTime, carries that value rather than a real time.
        /// </summary>
        private DateTime _StartTime = new DateTime();
        public virtual DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                _StartTime = value;
                NotifyPropertyChanged("StartTime");
            }
        }

        private DateTime _EndTime = new DateTime();
        public virtual DateTime EndTime
        {
            get { return _EndTime; }
            set
            {
                _EndTime = value;
                NotifyPropertyChanged("EndTime");
            }
        }

        private Int32 _Operid = 0;
        public virtual Int32 Operid
        {
            get { return _Operid; }
            set
            {
                _Operid = value;
                NotifyPropertyChanged("Operid");
            }
        }

        /// <summary>
        /// AppUpdateFlag is never read by the JSON constructor, so it stays 0 there unless set
        /// afterwards.
        /// </summary>
        private Int32 _AppUpdateFlag = 0;
        public virtual Int32 AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set
            {
                _AppUpdateFlag = value;
                NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        private Int32 _Status = 1;
        public virtual Int32 Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Although the type is nullable, UpdateTime starts as DateTime.MinValue, not null. It
        /// becomes null only if a caller assigns null.
        /// </summary>
        private DateTime? _UpdateTime = new DateTime();
        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        private String _GiftName = String.Empty;
        public virtual String GiftName
        {
            get { return _GiftName; }
            set
            {
                _GiftName = value;
                NotifyPropertyChanged("GiftName");
            }
        }

        /// <summary>
        /// Qty is not read by the JSON constructor, so it stays 1 regardless of any Count value
        /// found in the JSON.
        /// </summary>
        private Int32 _Qty = 1;
        public virtual Int32 Qty
        {
            get { return _Qty; }
            set
            {
                _Qty = value;
                NotifyPropertyChanged("Qty");
            }
        }

        public memberGiftInfo()
            : base()
        {

        }//end constructor

        /// <summary>
        /// A missing ID key throws, because the indexer returns null and ToObject is then called on
        /// that null.
        /// </summary>
        public memberGiftInfo(Newtonsoft.Json.Linq.JObject item)
        {
            this.ID = item["ID"].ToObject<int>();
            if (item["SID"] != null) { this.SID = item["SID"].ToObject<long>(); }
            if (item["SPID"] != null) { this.SPID = item["SPID"].ToObject<long>(); }
            // For example, {"ID":5,"ProductID":""} sets ID to 5 and leaves ProductID at 0. The
            // empty text fails the IsNullOrWhiteSpace test before any conversion is tried.
            if (item["ProductID"] != null && !String.IsNullOrWhiteSpace(item["ProductID"].ToString())) { this.ProductID = item["ProductID"].ToObject<long>(); }
            if (item["SpecID"] != null && !String.IsNullOrWhiteSpace(item["SpecID"].ToString())) { this.SpecID = item["SpecID"].ToObject<int>(); }
            if (item["Count"] != null && !String.IsNullOrWhiteSpace(item["Count"].ToString())) { this.Count = item["Count"].ToObject<int>(); }
            if (item["NeedZF"] != null && !String.IsNullOrWhiteSpace(item["NeedZF"].ToString())) { this.NeedZF = item["NeedZF"].ToObject<int>(); }
            // Dates are parsed from the token's text by Convert.ToDateTime, which uses the current
            // culture's formats. Non-blank text that it cannot parse throws a FormatException.
            if (item["StartTime"] != null && !String.IsNullOrWhiteSpace(item["StartTime"].ToString())) { this.StartTime = Convert.ToDateTime(item["StartTime"].ToString()); }
            if (item["EndTime"] != null && !String.IsNullOrWhiteSpace(item["EndTime"].ToString())) { this.EndTime = Convert.ToDateTime(item["EndTime"].ToString()); }
            if (item["Operid"] != null && !String.IsNullOrWhiteSpace(item["Operid"].ToString())) { this.Operid = item["Operid"].ToObject<int>(); }
            if (item["Status"] != null && !String.IsNullOrWhiteSpace(item["Status"].ToString())) { this.Status = item["Status"].ToObject<int>(); }
            if (item["UpdateTime"] != null && !String.IsNullOrWhiteSpace(item["UpdateTime"].ToString())) { this.UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString()); }
            // GiftName only checks that the key is present, so a blank or whitespace value is
            // copied as is.
            if (item["GiftName"] != null) { this.GiftName = item["GiftName"].ToString(); }
        }//end constructor
    }
}
