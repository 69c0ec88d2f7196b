/*
 * Holds one specification of a product: prices, stock quantity, sort order, status and update
 * time, read from JSON or set directly. It also carries fields the JSON constructor never fills,
 * namely SelectedNow, IsSelected, IsGQ, leftOqty, PWInfo, OperType, Name, Depict, FlavorID and
 * IsPriceSet, which keep their defaults until assigned. Every setter stores its value and passes
 * the property name to the inherited NotifyPropertyChanged, and Price1 passes a second name as
 * well.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class productSpecInfo : NewClass
    {
        public productSpecInfo() { }

        /// <summary>
        /// ID is read unconditionally and fails if the key is absent, and ProductID is checked only
        /// for presence. Every other key is skipped when missing or blank, keeping the field
        /// defaults: Price1 and MPrice1 0, Status 1, StockQty 1, UpdateTime null.
        /// </summary>
        public productSpecInfo(JObject item)
        {
            this.ID = item["ID"].ToObject<int>();
            if (item["ProductID"] != null)
            {
                this.ProductID = item["ProductID"].ToObject<long>();
            }
            // For example, {"ID":7,"SpecID":"","Price1":12.5} sets ID 7 and Price1 12.5. SpecID
            // stays 0 because its text is empty, and StockQty stays 1 because its key is absent.
            if (item["SpecID"] != null && !string.IsNullOrWhiteSpace(item["SpecID"].ToString()))
            {
                this.SpecID = item["SpecID"].ToObject<int>();
            }
            if (item["Price1"] != null && !string.IsNullOrWhiteSpace(item["Price1"].ToString()))
            {
                this.Price1 = item["Price1"].ToObject<decimal>();
            }
            if (item["MPrice1"] != null && !string.IsNullOrWhiteSpace(item["MPrice1"].ToString()))
            {
                this.MPrice1 = item["MPrice1"].ToObject<decimal>();
            }
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // Parsed from the token's text with Convert.ToDateTime, so the accepted format
                // follows the current culture.
                this.UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
            if (item["AppUpdateFlag"] != null && !string.IsNullOrWhiteSpace(item["AppUpdateFlag"].ToString()))
            {
                this.AppUpdateFlag = item["AppUpdateFlag"].ToObject<int>();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                this.Status = item["Status"].ToObject<int>();
            }
            if (item["iSort"] != null && !string.IsNullOrWhiteSpace(item["iSort"].ToString()))
            {
                // The key must be spelled iSort exactly, since JObject key lookup is
                // case-sensitive.
                this.iSort = item["iSort"].ToObject<int>();
            }
            if (item["StockQty"] != null && !string.IsNullOrWhiteSpace(item["StockQty"].ToString()))
            {
                this.StockQty = item["StockQty"].ToObject<decimal>();
            }
        }

        private int _id;

        public virtual int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// This flag, the next two, leftOqty and PWInfo are not read by the JSON constructor and
        /// start at false, 0 or null.
        /// </summary>
        private bool _selectednow;

        public virtual bool SelectedNow
        {
            get { return _selectednow; }
            set
            {
                _selectednow = value;
                NotifyPropertyChanged("SelectedNow");
            }
        }

        private bool _isSelected;

        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        private bool _isGQ;

        public virtual bool IsGQ
        {
            get { return _isGQ; }
            set
            {
                _isGQ = value;
                NotifyPropertyChanged("IsGQ");
            }
        }

        private decimal _leftOqty;

        public virtual decimal leftOqty
        {
            get { return _leftOqty; }
            set
            {
                _leftOqty = value;
                NotifyPropertyChanged("leftOqty");
            }
        }

        private ProductWarnInfo _pwInfo;

        public virtual ProductWarnInfo PWInfo
        {
            get { return _pwInfo; }
            set
            {
                _pwInfo = value;
                NotifyPropertyChanged("PWInfo");
            }
        }

        private long _productid = 0L;

        public virtual long ProductID
        {
            get { return _productid; }
            set
            {
                _productid = value;
                this.NotifyPropertyChanged("ProductID");
            }
        }

        private int _specid;

        public virtual int SpecID
        {
            get { return _specid; }
            set
            {
                _specid = value;
                NotifyPropertyChanged("SpecID");
            }
        }

        private decimal _price1 = 0M;

        public virtual decimal Price1
        {
            get { return _price1; }
            set
            {
                _price1 = value;
                NotifyPropertyChanged("Price1");
                // Also announces Price1Display, a name with no property in this class, so
                // listeners watching that name are told of every Price1 change.
                NotifyPropertyChanged("Price1Display");
            }
        }

        private decimal _mprice1 = 0M;

        public virtual decimal MPrice1
        {
            get { return _mprice1; }
            set
            {
                _mprice1 = value;
                this.NotifyPropertyChanged("MPrice1");
            }
        }

        private int _appupdateflag = 0;

        public virtual int AppUpdateFlag
        {
            get { return _appupdateflag; }
            set
            {
                _appupdateflag = value;
                this.NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        private int _isort = 0;

        public virtual int iSort
        {
            get { return _isort; }
            set
            {
                _isort = value;
                this.NotifyPropertyChanged("iSort");
            }
        }

        private string _opertype = "";

        /// <summary>
        /// Starts as an empty string rather than null and, unlike its neighbours, is not virtual,
        /// so a subclass cannot override it.
        /// </summary>
        public string OperType
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                NotifyPropertyChanged("OperType");
            }
        }

        /// <summary>
        /// Status starts at 1, for new objects and for JSON records lacking a usable Status.
        /// </summary>
        private int _status = 1;

        public virtual int Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
            }
        }

        private DateTime? _updatetime = null;

        public virtual DateTime? UpdateTime
        {
            get { return _updatetime; }
            set
            {
                _updatetime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        private string _name = null;

        public virtual string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Starts at decimal.One, the value that remains when the JSON has no usable StockQty, so
        /// such a record reports a quantity of 1 rather than 0.
        /// </summary>
        private decimal _stockqty = decimal.One;

        public virtual decimal StockQty
        {
            get { return _stockqty; }
            set
            {
                _stockqty = value;
                NotifyPropertyChanged("StockQty");
            }
        }

        /// <summary>
        /// 规格描述 ID、口味 ID、是否设置了价格
        /// </summary>
        private long _Depict;
        /// <summary>
        /// These three are not read by the JSON constructor and stay 0 until assigned. IsPriceSet
        /// is held as an int, not a bool.
        /// </summary>
        public virtual long Depict { get { return _Depict; } set { _Depict = value; NotifyPropertyChanged("Depict"); } }
        private int _FlavorID;
        public virtual int FlavorID { get { return _FlavorID; } set { _FlavorID = value; NotifyPropertyChanged("FlavorID"); } }
        private int _IsPriceSet;
        public virtual int IsPriceSet { get { return _IsPriceSet; } set { _IsPriceSet = value; NotifyPropertyChanged("IsPriceSet"); } }
    }
}
