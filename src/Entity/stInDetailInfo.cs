/*
 * Holds one detail line under a master record: its ID, MasterID, a material id, name and unit,
 * quantity, price, amount, creation time and a sequence number. Each value sits in a property
 * whose setter stores it and then calls NotifyPropertyChanged from NewClass with the property's
 * name. The JSON constructor reads every field except Seq. The numeric and time fields are taken
 * only when present and not blank; otherwise they keep their defaults. No member ties the amount
 * to quantity and price.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable()]
    public class stInDetailInfo : NewClass
    {
        /// <summary>
        /// Desc:ID 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private int _ID;
        public virtual int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                this.NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// Desc:母ID 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private int _MasterID;
        public virtual int MasterID
        {
            get { return _MasterID; }
            set
            {
                _MasterID = value;
                this.NotifyPropertyChanged("MasterID");
            }
        }
        /// <summary>
        /// Desc:MaterialID 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private long _MaterialID;
        public virtual long MaterialID
        {
            get { return _MaterialID; }
            set
            {
                _MaterialID = value;
                this.NotifyPropertyChanged("MaterialID");
            }
        }
        /// <summary>
        /// Desc:Name 
        /// Default:
        /// Nullable:True
        /// </summary>           
        private string _Name = "";
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                this.NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Desc:UnitName 
        /// Default:
        /// Nullable:True
        /// </summary>           
        private string _UnitName;
        /// <summary>
        /// With no initializer, UnitName is null when the key is absent, while Name falls back to
        /// an empty string.
        /// </summary>
        public virtual string UnitName
        {
            get { return _UnitName; }
            set
            {
                _UnitName = value;
                this.NotifyPropertyChanged("UnitName");
            }
        }
        /// <summary>
        /// Desc:Qty 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private decimal _Qty;
        public virtual decimal Qty
        {
            get { return _Qty; }
            set
            {
                _Qty = value;
                this.NotifyPropertyChanged("Qty");
            }
        }
        /// <summary>
        /// Desc:Price 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private decimal _Price=0;
        public virtual decimal Price
        {
            get { return _Price; }
            set
            {
                _Price = value;
                this.NotifyPropertyChanged("Price");
            }
        }
        /// <summary>
        /// Desc:Amt 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private decimal _Amt=0;
        /// <summary>
        /// Amt is only stored: setting Qty or Price does not recompute it, and the constructor
        /// copies it from JSON as sent. A line with Qty 2 and Price 5 therefore keeps whatever Amt
        /// the JSON carried.
        /// </summary>
        public virtual decimal Amt
        {
            get { return _Amt; }
            set
            {
                _Amt = value;
                this.NotifyPropertyChanged("Amt");
            }
        }
        /// <summary>
        /// Desc:CreateTime 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private DateTime _CreateTime;
        /// <summary>
        /// This is non-nullable, so a line whose JSON has no usable CreateTime holds
        /// default(DateTime) rather than null. Code that tests for a missing time has to compare
        /// against that value.
        /// </summary>
        public virtual DateTime CreateTime
        {
            get { return _CreateTime; }
            set
            {
                _CreateTime = value;
                this.NotifyPropertyChanged("CreateTime");
            }
        }
        /// <summary>
        /// Desc:Seq 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private int _Seq = 0;
        /// <summary>
        /// Seq is never read from JSON, so every line built by the constructor starts at 0.
        /// </summary>
        public virtual int Seq
        {
            get { return _Seq; }
            set
            {
                _Seq = value;
                this.NotifyPropertyChanged("Seq");
            }
        }
        public stInDetailInfo() { }

        /// <summary>
        /// ID must be present because it is read unchecked; MasterID, MaterialID, Name and UnitName
        /// are read whenever their key exists.
        /// </summary>
        public stInDetailInfo(Newtonsoft.Json.Linq.JObject item)
        {
            this.ID = item["ID"].ToObject<int>();
            if (item["MasterID"] != null)
            {
                this.MasterID = item["MasterID"].ToObject<int>();
            }
            if (item["MaterialID"] != null)
            {
                this.MaterialID = item["MaterialID"].ToObject<long>();
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"].ToString();
            }
            if (item["UnitName"] != null)
            {
                this.UnitName = item["UnitName"].ToString();
            }
            // A blank Qty, such as "Qty":"", is skipped and leaves 0, so an empty field from the
            // source never reaches the decimal conversion.
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
            {
                this.Qty = item["Qty"].ToObject<decimal>();
            }
            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString()))
            {
                this.Price= item["Price"].ToObject<decimal>();
            }
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString()))
            {
                this.Amt = item["Amt"].ToObject<decimal>();
            }
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
            {
                // Convert.ToDateTime parses the token's text using the current culture and throws
                // FormatException if the text is not a date.
                this.CreateTime = System.Convert.ToDateTime(item["CreateTime"].ToString());
            }

        }
    }
}
