/*
 * Describes one product line of a takeout order: item and spec codes and names, packaging box
 * count and price, unit price, quantity, memo and a line total. Each setter stores its value and
 * then calls the inherited NotifyPropertyChanged with the property's name. Instances are created
 * empty or from a Newtonsoft JObject. The JSON constructor assigns through the setters, reads ID
 * unconditionally and every other key only when present, and never reads Seq, which stays 0 until
 * a caller sets it.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 外卖订单商品结构体。
    /// </summary>
    [Serializable]
    public class takeoutOrderDetailInfo : NewClass
    {
        /// <summary>
        /// 流水ID。
        /// </summary>
        public virtual Int32 Seq
        {
            get { return _Seq; }
            set
            {
                _Seq = value;
                NotifyPropertyChanged("Seq");
            }
        }
        /// <summary>
        /// ＩＤ。
        /// </summary>
        public virtual Int64 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 主档ＩＤ。
        /// </summary>
        public virtual Int64 MasterID
        {
            get { return _MasterID; }
            set
            {
                _MasterID = value;
                NotifyPropertyChanged("MasterID");
            }
        }
        /// <summary>
        /// 商品编号。
        /// </summary>
        public virtual String Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        /// <summary>
        /// 商品名称。
        /// </summary>
        public virtual String Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 规格编号。
        /// </summary>
        public virtual String SkuCode
        {
            get { return _SkuCode; }
            set
            {
                _SkuCode = value;
                NotifyPropertyChanged("SkuCode");
            }
        }
        /// <summary>
        /// 规格名称。
        /// </summary>
        public virtual String SkuName
        {
            get { return _SkuName; }
            set
            {
                _SkuName = value;
                NotifyPropertyChanged("SkuName");
            }
        }
        /// <summary>
        /// 盒子数。
        /// </summary>
        public virtual Int32 BoxNum
        {
            get { return _BoxNum; }
            set
            {
                _BoxNum = value;
                NotifyPropertyChanged("BoxNum");
            }
        }
        /// <summary>
        /// 盒子价。
        /// </summary>
        public virtual Decimal BoxPrice
        {
            get { return _BoxPrice; }
            set
            {
                _BoxPrice = value;
                NotifyPropertyChanged("BoxPrice");
            }
        }
        /// <summary>
        /// 价格。
        /// </summary>
        public virtual Decimal Price
        {
            get { return _Price; }
            set
            {
                _Price = value;
                NotifyPropertyChanged("Price");
            }
        }
        /// <summary>
        /// 数量。
        /// </summary>
        public virtual Decimal Qty
        {
            // Qty is a Decimal rather than an integer, so a fractional quantity such as 0.5 is
            // held exactly as given.
            get { return _Qty; }
            set
            {
                _Qty = value;
                NotifyPropertyChanged("Qty");
            }
        }
        /// <summary>
        /// 备注。
        /// </summary>
        public virtual String Memo
        {
            get { return _Memo; }
            set
            {
                _Memo = value;
                NotifyPropertyChanged("Memo");
            }
        }
        /// <summary>
        /// 合计。
        /// </summary>
        public virtual Decimal Total
        {
            // Total is stored as supplied and is never derived here from Price, Qty or the box
            // fields; with Price 12.50, Qty 2 and Total 20 in the JSON, Total stays 20.
            get { return _Total; }
            set
            {
                _Total = value;
                NotifyPropertyChanged("Total");
            }
        }
        #region 初始化字段
        /// <summary>
        /// Fields without an initializer start at C# defaults, 0 for the numbers and null for the
        /// strings, so _BoxNum's explicit 0 gives the same result.
        /// </summary>
        private Int32 _Seq;
        private Int64 _ID;
        private Int64 _MasterID;
        private String _Code;
        private String _Name;
        private String _SkuCode;
        private String _SkuName;
        private Decimal _BoxPrice;
        private Decimal _Price;
        private Decimal _Qty;
        private String _Memo;
        private Decimal _Total;
        /// <summary>
        /// 初始化盒子数。
        /// </summary>
        private Int32 _BoxNum = 0;
        #endregion
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public takeoutOrderDetailInfo() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="item">传入Json对象</param>
        public takeoutOrderDetailInfo(Newtonsoft.Json.Linq.JObject item)
        {
            // ID must be present. It is read without a null check, so for a JObject lacking the
            // key ToObject is called on null and throws before any other property is set.
            ID = item["ID"].ToObject<Int64>();
            if (item["MasterID"] != null) MasterID = item["MasterID"].ToObject<Int64>();
            // The string keys are copied through ToString with only a presence test, so a key
            // holding JSON null stores an empty string rather than null.
            if (item["Code"] != null) Code = item["Code"].ToString();
            if (item["Name"] != null) Name = item["Name"].ToString();
            if (item["SkuCode"] != null) SkuCode = item["SkuCode"].ToString();
            if (item["SkuName"] != null) SkuName = item["SkuName"].ToString();
            // The numeric keys are skipped when absent or when their text is blank, which covers
            // both "" and JSON null, so the property keeps 0; for example {"ID":1,"BoxNum":""}
            // leaves BoxNum at 0.
            if (item["BoxNum"] != null && !string.IsNullOrWhiteSpace(item["BoxNum"].ToString())) BoxNum = item["BoxNum"].ToObject<Int32>();
            // Money and quantity fields, like BoxNum, use ToObject, which reads the JSON
            // independently of the current culture, so "12.50" reads alike where the decimal
            // separator is a comma.
            if (item["BoxPrice"] != null && !string.IsNullOrWhiteSpace(item["BoxPrice"].ToString())) BoxPrice = item["BoxPrice"].ToObject<decimal>();
            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString())) Price = item["Price"].ToObject<decimal>();
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString())) Qty = item["Qty"].ToObject<decimal>();
            if (item["Memo"] != null) Memo = item["Memo"].ToString();
            if (item["Total"] != null && !string.IsNullOrWhiteSpace(item["Total"].ToString())) Total = item["Total"].ToObject<decimal>();
        }
    }
}
