/*
 * Holds one material record with its price, unit, quantity, status and audit times. It can be
 * built empty, from a Json.NET JObject row, or by copying from an stInDetailInfo or an
 * stMaterialStorageInfo. The copy constructors take the material's ID, name, unit, price and
 * quantity, and take SPID from GlobalInfo.CurrentSPID. Each setter stores its field and then calls
 * the base NotifyPropertyChanged with the property's name.
 */
namespace ZalroDex.Entity
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class stMaterialInfo : NewClass
    {
     
        private string name;
        private string createBy;
        private decimal inPrice;
        /// <summary>
        /// The create and update times are nullable, so a row without them keeps null instead of
        /// DateTime.MinValue.
        /// </summary>
        private Nullable<DateTime> createTime;
        private long id;
        private long spid;
        private string memo;
        private Nullable<DateTime> updateTime;
        private int seq;
        private bool isSelected;
        /// <summary>
        /// The default of 1 survives the parameterless and both copy constructors. The JSON
        /// constructor replaces it with 0 whenever the Status key is missing or blank.
        /// </summary>
        private int status = 1;
        private string unitName;
        private decimal qty;

        public stMaterialInfo()
        {
        }

        /// <summary>
        /// Uses the same rules as the flow-record constructor. A missing key leaves the default,
        /// and numeric or date keys are also skipped when their text is blank.
        /// </summary>
        public stMaterialInfo(JObject item)
        {
            // ID must be present and is read as a long; a missing key makes ToObject throw on
            // null.
            this.ID = item["ID"].ToObject<long>();
            if (item["SPID"] != null)
            {
                this.SPID = item["SPID"].ToObject<long>();
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"] + "";
            }
            if (item["UnitName"] != null)
            {
                this.UnitName = item["UnitName"] + ""; 
           }
            if ((item["InPrice"] != null) && !string.IsNullOrWhiteSpace(item["InPrice"] + ""))
            {
                this.InPrice = item["InPrice"].ToObject<decimal>();
            }
               if (item["CreateBy"] != null)
            {
                this.CreateBy = item["CreateBy"] + "";
            }
            if ((item["CreateTime"] != null) && !string.IsNullOrWhiteSpace(item["CreateTime"] + ""))
            {
                // Wraps the parsed value explicitly, so CreateTime becomes non-null only when the
                // row carried non-blank text. Convert.ToDateTime uses the current culture.
                this.CreateTime = new Nullable<DateTime>(Convert.ToDateTime(item["CreateTime"] + ""));
            }
            if ((item["Status"] != null) && !string.IsNullOrWhiteSpace(item["Status"] + ""))
            {
                this.Status = item["Status"].ToObject<int>();
            }
            else
            {
                // A row with "Status": "" or no Status key ends with Status 0, not the field's
                // default of 1.
                this.Status = 0;
            }
            if (item["Memo"] != null)
            {
                this.Memo = item["Memo"] + "";
            }
            if ((item["UpdateTime"] != null) && !string.IsNullOrWhiteSpace(item["UpdateTime"] + ""))
            {
                this.UpdateTime = new Nullable<DateTime>(Convert.ToDateTime(item["UpdateTime"] + ""));
            }
            if ((item["Qty"] != null) && !string.IsNullOrWhiteSpace(item["Qty"] + ""))
            {
                this.Qty = item["Qty"].ToObject<decimal>();
            }
        }

        /// <summary>
        /// Maps a detail line onto a material: the detail's MaterialID becomes ID and its Price
        /// becomes InPrice. Status stays 1, and the two times stay null.
        /// </summary>
        public stMaterialInfo(stInDetailInfo detail)
        {
            ID = detail.MaterialID;
            Name = detail.Name;
            UnitName = detail.UnitName;
            InPrice = detail.Price;
            Qty = detail.Qty;
            // SPID is read from the static GlobalInfo at construction time, so later changes to
            // CurrentSPID do not alter objects already built.
            SPID = GlobalInfo.CurrentSPID;
        }

        /// <summary>
        /// Applies the same mapping as the detail constructor but reads from a storage record:
        /// MaterialID becomes ID and Price becomes InPrice.
        /// </summary>
        public stMaterialInfo(stMaterialStorageInfo storage)
        {
            ID = storage.MaterialID;
            Name = storage.Name;
            UnitName = storage.UnitName;
            InPrice = storage.Price;
            Qty = storage.Qty;
            SPID = GlobalInfo.CurrentSPID;
        }
 
        public virtual long ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                base.NotifyPropertyChanged("ID");
            }
        }
        public virtual long SPID
        {
            get
            {
                return this.spid;
            }
            set
            {
                this.spid = value;
                base.NotifyPropertyChanged("SPID");
            }
        }
        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                base.NotifyPropertyChanged("Name");
            }
        }

        public virtual string UnitName
        {
            get
            {
                return this.unitName;
            }
            set
            {
                this.unitName = value;
                base.NotifyPropertyChanged("UnitName");
            }
        }

        public virtual decimal InPrice
        {
            get
            {
                return this.inPrice;
            }
            set
            {
                this.inPrice = value;
                base.NotifyPropertyChanged("InPrice");
            }
        }

            public virtual string CreateBy
        {
            get
            {
                return this.createBy;
            }
            set
            {
                this.createBy = value;
                base.NotifyPropertyChanged("CreateBy");
            }
        }
        
        public virtual Nullable<DateTime> CreateTime
        {
            get
            {
                return this.createTime;
            }
            set
            {
                this.createTime = value;
                base.NotifyPropertyChanged("CreateTime");
            }
        }
        
        public virtual int Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
                base.NotifyPropertyChanged("Status");
            }
        }
        
        public virtual string Memo
        {
            get
            {
                return this.memo;
            }
            set
            {
                this.memo = value;
                base.NotifyPropertyChanged("Memo");
            }
        }
        
        public virtual Nullable<DateTime> UpdateTime
        {
            get
            {
                return this.updateTime;
            }
            set
            {
                this.updateTime = value;
                base.NotifyPropertyChanged("UpdateTime");
            }
        }
        
        public virtual int Seq
        {
            get
            {
                return this.seq;
            }
            set
            {
                this.seq = value;
                base.NotifyPropertyChanged("Seq");
            }
        }

        /// <summary>
        /// None of the constructors set IsSelected, so it starts false.
        /// </summary>
        public virtual bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
                base.NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// The JSON constructor fills Qty only from non-blank text; the copy constructors take it
        /// from the source record's Qty.
        /// </summary>
        public virtual decimal Qty
        {
            get
            {
                return this.qty;
            }
            set
            {
                this.qty = value;
                base.NotifyPropertyChanged("Qty");
            }
        }
    }
}
