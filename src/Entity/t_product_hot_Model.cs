/*
 * Holds one product entry with selection, sales quantity, sort, pricing, unit, code and display
 * fields, plus the ids spid, sid and productid. Each property pairs a private backing field with a
 * setter that stores the value and then calls the inherited NotifyPropertyChanged with the
 * property's name, whether or not the value changed. Defaults differ by field: unit and spec start
 * empty; macno, memo, opername, name and code start null; both nullable prices start at zero; the
 * font size starts at 16. Only IsSelected, appupdateflag and ShowFontSize are virtual.
 */
namespace ZalroDex.Entity
{
    using System;

    /// <summary>
    /// [Serializable] binary serialization writes the private fields, so renaming a backing field
    /// changes the stored form.
    /// </summary>
    [Serializable]
    public class t_product_hot_Model : NewClass
    {
        /// <summary>
        /// 获取或设置IsSelected
        /// </summary>
        private bool _IsSelected = false;
        /// <summary>
        /// IsSelected is tied to no other field here; setting it only stores and announces the
        /// flag.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// 获取或设置id
        /// </summary>
        private long _id = 0;
        public long id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("id"); }
        }

        /// <summary>
        /// 获取或设置spid
        /// </summary>
        private long _spid = 0;
        public long spid
        {
            get { return _spid; }
            set { _spid = value; NotifyPropertyChanged("spid"); }
        }

        /// <summary>
        /// 获取或设置sid
        /// </summary>
        private long _sid = 0;
        public long sid
        {
            get { return _sid; }
            set { _sid = value; NotifyPropertyChanged("sid"); }
        }

        /// <summary>
        /// 获取或设置productid
        /// </summary>
        private long _productid = 0;
        public long productid
        {
            get { return _productid; }
            set { _productid = value; NotifyPropertyChanged("productid"); }
        }

        /// <summary>
        /// 获取或设置saleqty
        /// </summary>
        private decimal _saleqty = 0;
        /// <summary>
        /// saleqty is decimal, so a fractional quantity such as 1.5 is held exactly, without binary
        /// floating-point rounding.
        /// </summary>
        public decimal saleqty
        {
            get { return _saleqty; }
            set { _saleqty = value; NotifyPropertyChanged("saleqty"); }
        }

        /// <summary>
        /// 获取或设置isort
        /// </summary>
        private int _isort = 0;
        /// <summary>
        /// isort is stored as given; nothing here sorts by it or checks its range.
        /// </summary>
        public int isort
        {
            get { return _isort; }
            set { _isort = value; NotifyPropertyChanged("isort"); }
        }

        /// <summary>
        /// 获取或设置macno
        /// </summary>
        private string _macno = null;
        public string macno
        {
            get { return _macno; }
            set { _macno = value; NotifyPropertyChanged("macno"); }
        }

        /// <summary>
        /// 获取或设置memo
        /// </summary>
        private string _memo = null;
        public string memo
        {
            get { return _memo; }
            set { _memo = value; NotifyPropertyChanged("memo"); }
        }

        /// <summary>
        /// 获取或设置status
        /// </summary>
        private int _status = 0;
        public int status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("status"); }
        }

        /// <summary>
        /// 获取或设置createtime
        /// </summary>
        private DateTime _createtime = default(DateTime);
        /// <summary>
        /// createtime and updatetime start as default(DateTime), that is DateTime.MinValue, until a
        /// caller assigns them.
        /// </summary>
        public DateTime createtime
        {
            get { return _createtime; }
            set { _createtime = value; NotifyPropertyChanged("createtime"); }
        }

        /// <summary>
        /// 获取或设置updatetime
        /// </summary>
        private DateTime _updatetime = default(DateTime);
        public DateTime updatetime
        {
            get { return _updatetime; }
            set { _updatetime = value; NotifyPropertyChanged("updatetime"); }
        }

        /// <summary>
        /// 获取或设置operid
        /// </summary>
        private int _operid = 0;
        /// <summary>
        /// operid is an int while id, spid, sid and productid are long, so copying one of those ids
        /// into operid needs an explicit narrowing cast.
        /// </summary>
        public int operid
        {
            get { return _operid; }
            set { _operid = value; NotifyPropertyChanged("operid"); }
        }

        /// <summary>
        /// 获取或设置opername
        /// </summary>
        private string _opername = null;
        public string opername
        {
            get { return _opername; }
            set { _opername = value; NotifyPropertyChanged("opername"); }
        }

        /// <summary>
        /// 获取或设置name
        /// </summary>
        private string _name = null;
        public string name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("name"); }
        }

        /// <summary>
        /// 获取或设置price1
        /// </summary>
        private decimal? _price1 = decimal.Zero;
        /// <summary>
        /// price1 is nullable but starts at decimal.Zero, so a fresh object reports 0, not null;
        /// null appears only when a caller assigns it, and reading .Value then throws.
        /// </summary>
        public decimal? price1
        {
            get { return _price1; }
            set { _price1 = value; NotifyPropertyChanged("price1"); }
        }

        private int _appupdateflag = 0;
        /// <summary>
        ///  App商品是否更新了【0 表示 未修改，1 表示 已修改】
        /// </summary>
        public virtual int appupdateflag
        {
            // The 0/1 meaning in the summary is not enforced; the setter accepts and announces any
            // int.
            get { return _appupdateflag; }
            set { _appupdateflag = value; NotifyPropertyChanged("appupdateflag"); }
        }

        /// <summary>
        /// mprice1 follows the same rule as price1: zero by default, null only when assigned.
        /// </summary>
        private decimal? _mprice1 = decimal.Zero;
        /// <summary>
        /// 获取或设置mprice1
        /// </summary>
        public decimal? mprice1
        {
            get { return _mprice1; }
            set { _mprice1 = value; NotifyPropertyChanged("mprice1"); }
        }

        /// <summary>
        /// unit and spec default to an empty string while the other strings here default to null,
        /// so a check such as string.IsNullOrEmpty covers both starting states.
        /// </summary>
        private string _unit = "";
        /// <summary>
        /// 获取或设置unit
        /// </summary>
        public string unit
        {
            get { return _unit; }
            set { _unit = value; NotifyPropertyChanged("unit"); }
        }

        private string _spec = "";
        /// <summary>
        /// 获取或设置spec
        /// </summary>
        public string spec
        {
            get { return _spec; }
            set { _spec = value; NotifyPropertyChanged("spec"); }
        }

        /// <summary>
        /// 获取或设置商品扫描码
        /// </summary>
        private string _code = null;
        public string code
        {
            get { return _code; }
            set { _code = value; NotifyPropertyChanged("code"); }
        }

        /// <summary>
        /// 商品的显示字号
        /// </summary>
        private int _ShowFontSize = 16;
        /// <summary>
        /// ShowFontSize starts at 16, and the setter accepts any int, including zero or negative
        /// values.
        /// </summary>
        public virtual int ShowFontSize
        {
            get { return _ShowFontSize; }
            set { _ShowFontSize = value; NotifyPropertyChanged("ShowFontSize"); }
        }
    }
}
