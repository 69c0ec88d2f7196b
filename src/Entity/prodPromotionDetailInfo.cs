/*
 * Holds one promotion detail row as a bindable entity. Every property setter stores its backing
 * field and then calls NotifyPropertyChanged with that property's name. An instance is built
 * either empty, keeping the field defaults, or from a JObject. The JObject constructor copies only
 * ID, MasterID, ProductID, SpecID, Qty, UpdateTime and Status, so the remaining properties are
 * left for other code to set.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 促销明细
    /// </summary>
    [Serializable]
    public class prodPromotionDetailInfo : NewClass
    {
        /// <summary>
        /// ID
        /// </summary>
        private long _ID;
        /// <summary>
        /// The setter passes the property name as a literal string, so renaming a property here
        /// also means changing that string, or listeners keep receiving the old name.
        /// </summary>
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }

        private bool _IsCSelected;
        public virtual bool IsCSelected { get { return _IsCSelected; } set { _IsCSelected = value; NotifyPropertyChanged("IsCSelected"); } }
        /// <summary>
        /// MasterID
        /// </summary>
        private long _MasterID;
        public virtual long MasterID { get { return _MasterID; } set { _MasterID = value; NotifyPropertyChanged("MasterID"); } }
        /// <summary>
        /// ProductID
        /// </summary>
        private long _ProductID = 0;
        public virtual long ProductID { get { return _ProductID; } set { _ProductID = value; NotifyPropertyChanged("ProductID"); } }
        /// <summary>
        /// SpecID
        /// </summary>
        private int _SpecID = 0;
        public virtual int SpecID { get { return _SpecID; } set { _SpecID = value; NotifyPropertyChanged("SpecID"); } }
        /// <summary>
        /// Qty
        /// </summary>
        private decimal _Qty = 0;
        public virtual decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }
        /// <summary>
        /// Status
        /// </summary>
        private int _Status = 1;
        /// <summary>
        /// Status starts at 1 rather than 0, so an object built from JSON without a usable Status
        /// value keeps 1.
        /// </summary>
        public virtual int Status { get { return _Status; } set { _Status = value; NotifyPropertyChanged("Status"); } }
        /// <summary>
        /// UpdateTime
        /// </summary>
        private DateTime? _UpdateTime;
        public virtual DateTime? UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); } }
        /// <summary>
        /// AppUpdateFlag
        /// </summary>
        private int _AppUpdateFlag = 0;
        public virtual int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }
        /// <summary>
        /// 排序
        /// </summary>
        private int _Seq = 0;
        public virtual int Seq { get { return _Seq; } set { _Seq = value; NotifyPropertyChanged("Seq"); } }

        private string _Code;
        public virtual string Code { get { return _Code; } set { _Code = value; NotifyPropertyChanged("Code"); } }

        private string _Name;
        public virtual string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        private bool _IsSelected;
        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); } }

        private int _StopFlag;
        public virtual int StopFlag { get { return _StopFlag; } set { _StopFlag = value; NotifyPropertyChanged("StopFlag"); } }

        private int _SuitFlag;
        public virtual int SuitFlag { get { return _SuitFlag; } set { _SuitFlag = value; NotifyPropertyChanged("SuitFlag"); } }

        private string _leftOqty;
        /// <summary>
        /// Held as a string, unlike the decimal Qty, and never filled by the JSON constructor.
        /// </summary>
        public virtual string leftOqty { get { return _leftOqty; } set { _leftOqty = value; NotifyPropertyChanged("leftOqty"); } }

        /// <summary>
        /// Leaves every field at its initializer value, so Status is 1, the numeric fields are 0
        /// and the strings are null.
        /// </summary>
        public prodPromotionDetailInfo()
        {

        }

        /// <summary>
        /// Each optional key is copied only when it is present and, except for MasterID, only when
        /// its text is not blank. Otherwise the field default stays. For example, {"ID":5,"Qty":""}
        /// yields ID 5, Qty 0 and Status 1.
        /// </summary>
        public prodPromotionDetailInfo(JObject item)
        {
            // ID is read with no presence check, so the JObject must carry an ID key. A missing
            // key makes the indexer return null, and this call then throws.
            ID = item["ID"].ToObject<long>();

            // MasterID is only tested for presence, not for blank text as the later keys are.
            if (item["MasterID"] != null)
            {
                MasterID = item["MasterID"].ToObject<long>();
            }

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
                Qty = item["Qty"].ToObject<decimal>();
            }
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // The value goes through its string form and Convert.ToDateTime, which parses
                // using the current culture, instead of through ToObject.
                UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                Status = item["Status"].ToObject<int>();
            }
        }
    }
}
