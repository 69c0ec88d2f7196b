/*
 * Holds a product line as a bindable entity: each property setter stores its value and then calls
 * the inherited NotifyPropertyChanged with the property's own name, even when the value is
 * unchanged. The JObject constructor fills the entity from JSON, reading only the keys that are
 * present and leaving the defaults for the rest. Because it assigns through the setters, it raises
 * a notification for each field it sets.
 */
namespace ZalroDex.Entity
{
    using System;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The field initializers below set the defaults that the parameterless constructor keeps and
    /// that any skipped JSON key leaves in place.
    /// </summary>
    [Serializable()]
    public class originalProductInfo : NewClass
    {
        private int _ID = 0;
        public int ID
        {
            get { return _ID; }
            set
            {
                this._ID = value;
                // The string passed must match the property name exactly, or listeners won't know
                // which property changed; the same holds for every setter here.
                this.NotifyPropertyChanged("ID");
            }
        }

        private long _SID = 0L;

        public virtual long SID
        {
            get { return _SID; }
            set
            {
                this._SID = value;
                this.NotifyPropertyChanged("SID");
            }
        }

        private int _TableTypeID = 0;

        public virtual int TableTypeID
        {
            get { return _TableTypeID; }
            set
            {
                this._TableTypeID = value;
                this.NotifyPropertyChanged("TableTypeID");
            }
        }

        private long _ProductID = 0;

        public virtual long ProductID
        {
            get { return _ProductID; }
            set
            {
                this._ProductID = value;
                this.NotifyPropertyChanged("ProductID");
            }
        }

        private int _AccMethod = 0;

        public virtual int AccMethod
        {
            get { return _AccMethod; }
            set
            {
                this._AccMethod = value;
                this.NotifyPropertyChanged("AccMethod");
            }
        }

        private int _PresentFlag = 0;

        public virtual int PresentFlag
        {
            get { return _PresentFlag; }
            set
            {
                this._PresentFlag = value;
                this.NotifyPropertyChanged("PresentFlag");
            }
        }

        private decimal _Qty = 0M;

        public virtual decimal Qty
        {
            get { return _Qty; }
            set
            {
                this._Qty = value;
                this.NotifyPropertyChanged("Qty");
            }
        }


        /// <summary>
        /// Status defaults to 1, not 0, so a JSON item with no usable Status key still yields 1.
        /// </summary>
        private int _Status = 1;

        public virtual int Status
        {
            get { return _Status; }
            set
            {
                this._Status = value;
                this.NotifyPropertyChanged("Status");
            }
        }

        private int _SpecID = 0;

        public virtual int SpecID
        {
            get { return _SpecID; }
            set
            {
                this._SpecID = value;
                this.NotifyPropertyChanged("SpecID");
            }
        }
        /// <summary>
        /// Seq, AppUpdateFlag and OperType are never read from JSON, so after the JObject
        /// constructor they keep their defaults until set.
        /// </summary>
        private int _Seq = 0;

        public virtual int Seq
        {
            get { return _Seq; }
            set
            {
                this._Seq = value;
                this.NotifyPropertyChanged("Seq");
            }
        }
        private int _AppUpdateFlag = 0;
        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set
            {
                this._AppUpdateFlag = value;
                this.NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        private string _OperType = "";

        /// <summary>
        /// Unlike the other properties apart from ID, OperType is not virtual.
        /// </summary>
        public string OperType
        {
            get { return _OperType; }
            set
            {
                this._OperType = value;
                this.NotifyPropertyChanged("OperType");
            }
        }

        private int _HurryFlag = 0;

        public virtual int HurryFlag
        {
            get { return _HurryFlag; }
            set
            {
                this._HurryFlag = value;
                this.NotifyPropertyChanged("HurryFlag");
            }
        }

        private DateTime? _UpdateTime;

        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                this._UpdateTime = value;
                this.NotifyPropertyChanged("UpdateTime");
            }
        }


        public originalProductInfo() { }

        public originalProductInfo(JObject item)
        {
            // ID is read without a presence check, so the JSON must contain it; the other keys are
            // optional.
            this.ID = item["ID"].ToObject<int>();

            // SID is checked only for presence, unlike the fields below, which are also skipped
            // when their text is blank. A JSON null token prints as empty text, so those fields
            // keep their defaults on null as well.
            if (item["SID"] != null)
            {
                this.SID = item["SID"].ToObject<long>();

            }

            if (item["TableTypeID"] != null && !string.IsNullOrWhiteSpace(item["TableTypeID"].ToString()))
            {
                this.TableTypeID = item["TableTypeID"].ToObject<int>();

            }

            if (item["ProductID"] != null && !string.IsNullOrWhiteSpace(item["ProductID"].ToString()))
            {
                this.ProductID = item["ProductID"].ToObject<long>();

            }

            if (item["AccMethod"] != null && !string.IsNullOrWhiteSpace(item["AccMethod"].ToString()))
            {
                this.AccMethod = item["AccMethod"].ToObject<int>();

            }

            if (item["PresentFlag"] != null && !string.IsNullOrWhiteSpace(item["PresentFlag"].ToString()))
            {
                this.PresentFlag = item["PresentFlag"].ToObject<int>();

            }

            if (item["HurryFlag"] != null && !string.IsNullOrWhiteSpace(item["HurryFlag"].ToString()))
            {
                this.HurryFlag = item["HurryFlag"].ToObject<int>();

            }

            // Example: {"ID":5,"Qty":"","Status":2} leaves Qty at 0 because its text is blank,
            // sets Status to 2, and leaves the other fields at their defaults.
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
            {
                this.Qty = item["Qty"].ToObject<decimal>();

            }

            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                this.Status = item["Status"].ToObject<int>();

            }

            if (item["SpecID"] != null && !string.IsNullOrWhiteSpace(item["SpecID"].ToString()))
            {
                this.SpecID = item["SpecID"].ToObject<int>();

            }

            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // The value is converted through its string form by Convert.ToDateTime, so the
                // parse follows the current culture's date rules, and unparseable text throws.
                this.UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());

            }
        }
    }
}
