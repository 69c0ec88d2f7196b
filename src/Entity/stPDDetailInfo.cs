/*
 * Holds one line of a stock-count (inventory check) bill, with current and previous quantity and
 * price. It is built either empty or from a server JSON object. Each property stores its value and
 * then calls NotifyPropertyChanged with its name, and the JSON constructor assigns through these
 * setters. Optional keys keep their defaults when missing, and numeric and date keys also keep
 * them when blank.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 盘点明细表子表数据类.提供属性有：盘点明细相关的MasterID,ID,MaterialID,Name,UnitName,Qty,Price,Amt,CreateTime,Seq等。
    /// 子表数据包含用来通过从服务器端读取到的JSON对象数据来生成对象数据的构造函数,构造函数包括：stPDDetailInfo(JObject).  
    /// </summary>
    [Serializable]
    public class stPDDetailInfo : NewClass
    {
        #region 属性
        /// <summary>
        /// Every property below follows this pattern: store the value, then call
        /// NotifyPropertyChanged with the property name on every assignment.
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
        private int _MasterID;
        public virtual int MasterID
        {
            get
            {
                return this._MasterID;
            }
            set
            {
                this._MasterID = value;
                NotifyPropertyChanged("MasterID");
            }
        }

        private long _MaterialID;
        public virtual long MaterialID
        {
            get
            {
                return this._MaterialID;
            }
            set
            {
                this._MaterialID = value;
                NotifyPropertyChanged("MaterialID");
            }
        }

        /// <summary>
        /// Name starts as an empty string while UnitName starts as null. A line built with the
        /// parameterless constructor, or from JSON without "UnitName", therefore has a null
        /// UnitName.
        /// </summary>
        private string _Name = "";
        public virtual string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                this._Name = value;
                NotifyPropertyChanged("Name");
            }
        }
        private string _UnitName;
        public virtual string UnitName
        {
            get
            {
                return this._UnitName;
            }
            set
            {
                this._UnitName = value;
                NotifyPropertyChanged("UnitName");
            }
        }
        private decimal _Qty;
        public virtual decimal Qty
        {
            get
            {
                return this._Qty;
            }
            set
            {
                this._Qty = value;
                NotifyPropertyChanged("Qty");
            }
        }
        private decimal _Price;
        public virtual decimal Price
        {
            get
            {
                return this._Price;
            }
            set
            {
                this._Price = value;
                NotifyPropertyChanged("Price");
            }
        }
        /// <summary>
        /// Amt holds whatever value was assigned or read from JSON. Nothing here calculates it from
        /// Qty and Price.
        /// </summary>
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
        /// <summary>
        /// Seq is not read from JSON, so it stays 0 until a caller assigns it.
        /// </summary>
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
        /// OldQty and OldPrice sit alongside Qty and Price and are loaded under the same rules,
        /// staying 0 when the keys are missing or blank.
        /// </summary>
        private decimal _OldQty;
        public virtual decimal OldQty
        {
            get
            {
                return this._OldQty;
            }
            set
            {
                this._OldQty = value;
                NotifyPropertyChanged("OldQty");
            }
        }
        private decimal _OldPrice;
        public virtual decimal OldPrice
        {
            get
            {
                return this._OldPrice;
            }
            set
            {
                this._OldPrice = value;
                NotifyPropertyChanged("OldPrice");
            }
        }
        
        #endregion 属性
        /// <summary>
        /// Leaves every property at its field default: 0 for numbers, DateTime.MinValue for
        /// CreateTime, "" for Name and null for UnitName.
        /// </summary>
        public stPDDetailInfo()
        {
        }

        /// <summary>
        /// Copies the line's fields from one server JSON object. It reads each key independently,
        /// so a partial object yields a partly filled line.
        /// </summary>
        public stPDDetailInfo(JObject item)
        {
            // ID is required: a missing "ID" key makes the ToObject call throw a
            // NullReferenceException.
            ID = item["ID"].ToObject<Int32>();
            // MasterID and MaterialID are checked only for the key being present, not for a blank
            // value.
            if (item["MasterID"] != null)
                MasterID = item["MasterID"].ToObject<Int32>();
            if (item["MaterialID"] != null)
                MaterialID = item["MaterialID"].ToObject<long>();
            if (item["Name"] != null)
                Name = item["Name"].ToString();
            if (item["UnitName"] != null)
                UnitName = item["UnitName"].ToString();
            // Numeric values are skipped when their text is empty or whitespace. For example,
            // "Qty": "" leaves Qty at 0, while "Qty": "2.5" sets it to 2.5.
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
                Qty = item["Qty"].ToObject<decimal>();
            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString()))
                Price = item["Price"].ToObject<decimal>();
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString()))
                Amt = item["Amt"].ToObject<decimal>();
            // CreateTime is parsed from text with Convert.ToDateTime under current culture rules,
            // and text that cannot be parsed throws a FormatException.
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
                CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());
            if (item["OldQty"] != null && !string.IsNullOrWhiteSpace(item["OldQty"].ToString()))
                OldQty = item["OldQty"].ToObject<decimal>();
            if (item["OldPrice"] != null && !string.IsNullOrWhiteSpace(item["OldPrice"].ToString()))
                OldPrice = item["OldPrice"].ToObject<decimal>();
        }
    }
}
