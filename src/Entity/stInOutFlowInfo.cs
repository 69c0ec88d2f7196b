/*
 * Holds one stock in/out flow record, built either empty or from a Json.NET JObject row whose keys
 * match the property names. The JObject constructor copies each key that is present into its
 * property, so values flow from JSON through the setters into the private fields. Each setter
 * stores its field and then calls the base class's NotifyPropertyChanged with the property's name.
 * Quantities, price and amount are decimals and the two times are non-nullable DateTime values.
 */
namespace ZalroDex.Entity
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    public class stInOutFlowInfo : NewClass
    {
        private long sid;
        private string stockMemo;
        private decimal amt;
        private decimal price;
        private decimal newQty;
        /// <summary>
        /// Flag and SheetType start at 0, which is also what they keep when the JSON constructor
        /// finds their keys missing or blank.
        /// </summary>
        private int flag = 0;
        private string billNo;
        private decimal qty;
        private int sheetType = 0;
        private DateTime ioTime;
        private int id;
        private string name;
        private long materialID;
        private int seq;
        private decimal oldQty;
        /// <summary>
        /// createTime is a plain DateTime, so a record without a CreateTime value keeps
        /// DateTime.MinValue rather than null.
        /// </summary>
        DateTime createTime;
        string unitName;

        /// <summary>
        /// Leaves every field at its default: numbers 0, strings null and both times
        /// DateTime.MinValue.
        /// </summary>
        public stInOutFlowInfo()
        {
        }

        /// <summary>
        /// Fills properties through their setters, so each assignment also raises a change
        /// notification while the object is being built.
        /// </summary>
        public stInOutFlowInfo(JObject item)
        {
            // ID is read without a null check, so the row must carry an ID key; when it is
            // missing, ToObject is called on null and throws.
            this.ID = item["ID"].ToObject<int>();
            if (item["SID"] != null)
            {
                this.SID = item["SID"].ToObject<long>();
            }
            // Numeric and date keys are skipped when absent or when their text is empty or
            // whitespace. For example, "SheetType": "" leaves 0, while "SheetType": "3" sets 3.
            // Text that cannot convert to the target type makes ToObject throw.
            if ((item["SheetType"] != null) && !String.IsNullOrWhiteSpace(item["SheetType"] + ""))
            {
                this.SheetType = item["SheetType"].ToObject<int>();
            }
            if (item["BillNo"] != null)
            {
                // String keys are checked only for absence. A JSON null value still passes the
                // check, and appending "" turns it into an empty string rather than null.
                this.BillNo = item["BillNo"] + "";
            }
            if (item["MaterialID"] != null)
            {
                this.MaterialID = item["MaterialID"].ToObject<long>();
            }
            if ((item["Qty"] != null) && !string.IsNullOrWhiteSpace(item["Qty"] + ""))
            {
                this.Qty = item["Qty"].ToObject<decimal>();
            }
            if ((item["Price"] != null) && !string.IsNullOrWhiteSpace(item["Price"] + ""))
            {
                this.Price = item["Price"].ToObject<decimal>();
            }
            if ((item["Amt"] != null) && !string.IsNullOrWhiteSpace(item["Amt"] + ""))
            {
                this.Amt = item["Amt"].ToObject<decimal>();
            }
            if ((item["Flag"] != null) && !string.IsNullOrWhiteSpace(item["Flag"] + ""))
            {
                this.Flag = item["Flag"].ToObject<int>();
            }
            if ((item["IOTime"] != null) && !string.IsNullOrWhiteSpace(item["IOTime"] + ""))
            {
                // Convert.ToDateTime parses the text with the current culture, so the same string
                // can read differently on machines with other date settings. Unparseable text
                // throws a FormatException.
                this.IOTime = Convert.ToDateTime(item["IOTime"] + "");
            }
            if ((item["CreateTime"] != null) && !string.IsNullOrWhiteSpace(item["CreateTime"] + ""))
            {
                this.CreateTime = Convert.ToDateTime(item["CreateTime"] + "");
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"] + "";
            }
            if (item["UnitName"] != null)
            {
                this.UnitName = item["UnitName"] + "";
            }

            if (item["OldQty"] != null && !String.IsNullOrWhiteSpace(item["OldQty"] + ""))
            {
                this.OldQty = item["OldQty"].ToObject<decimal>();
            }

            if (item["NewQty"] != null && !String.IsNullOrWhiteSpace(item["NewQty"] + ""))
            {
                this.NewQty = item["NewQty"].ToObject<decimal>();
            }

            // The JSON key and the property are both spelled in lowercase here, unlike the other
            // keys.
            if (item["stockmemo"] != null)
            {
                this.stockmemo = item["stockmemo"] + "";
            }
        }

        /// <summary>
        /// 库存操作前的数量
        /// </summary>
        public virtual decimal OldQty
        {
            get
            {
                return this.oldQty;
            }
            set
            {
                // Every setter writes the field first and then notifies using a string equal to
                // the property name. Renaming a property therefore also needs this string changed
                // to match.
                this.oldQty = value;
                base.NotifyPropertyChanged("OldQty");
            }
        }
        /// <summary>
        /// 库存操作后的数量
        /// </summary>
        public virtual decimal NewQty
        {
            get
            {
                return this.newQty;
            }
            set
            {
                this.newQty = value;
                base.NotifyPropertyChanged("NewQty");
            }
        }

        public virtual int ID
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
        public virtual long SID
        {
            get
            {
                return this.sid;
            }
            set
            {
                this.sid = value;
                base.NotifyPropertyChanged("SID");
            }
        }
        public virtual string BillNo
        {
            get
            {
                return this.billNo;
            }
            set
            {
                this.billNo = value;
                base.NotifyPropertyChanged("BillNo");
            }
        }
        public virtual int SheetType
        {
            get
            {
                return this.sheetType;
            }
            set
            {
                this.sheetType = value;
                base.NotifyPropertyChanged("SheetType");
            }
        }
        public virtual long MaterialID
        {
            get
            {
                return this.materialID;
            }
            set
            {
                this.materialID = value;
                base.NotifyPropertyChanged("MaterialID");
            }
        }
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
        public virtual decimal Price
        {
            get
            {
                return this.price;
            }
            set
            {
                this.price = value;
                base.NotifyPropertyChanged("Price");
            }
        }
        public virtual decimal Amt
        {
            get
            {
                return this.amt;
            }
            set
            {
                this.amt = value;
                base.NotifyPropertyChanged("Amt");
            }
        }
        public virtual int Flag
        {
            get
            {
                return this.flag;
            }
            set
            {
                this.flag = value;
                base.NotifyPropertyChanged("Flag");
            }
        }

        public virtual  DateTime IOTime
        {
            get
            {
                return this.ioTime;
            }
            set
            {
                this.ioTime = value;
                base.NotifyPropertyChanged("IOTime");
            }
        }

        public virtual DateTime CreateTime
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

        /// <summary>
        /// The JSON constructor does not read Seq, so it stays 0 unless a caller sets it.
        /// </summary>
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

        /// <summary>
        /// Backed by the field stockMemo. The property name, its notification string and the JSON
        /// key all use the lowercase spelling stockmemo.
        /// </summary>
        public virtual string stockmemo
        {
            get
            {
                return this.stockMemo;
            }
            set
            {
                this.stockMemo = value;
                base.NotifyPropertyChanged("stockmemo");
            }
        }
    }
}
