/*
 * Represents one material stock line of a warehouse: quantity, unit price, supplier, phone and
 * status, plus an Amount that is derived, not read. The JObject constructor copies each field it
 * finds. It skips absent keys and, for Qty, Price and Status, also blank values. It then calls
 * Calulate, so Amount becomes Qty × Price rounded to two decimals. Calulate writes _Amount
 * directly, so no change notification is raised for Amount. Changing Qty or Price through their
 * setters does not recompute it; Calulate has to be called again.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class stMaterialStorageInfo : NewClass
    {
        long _ID;
        long _SID;
        long _MaterialID;
        Decimal _Qty;
        Decimal _Price;
        String _Provider;
        String _Tel;
        string _Name;
        string _UnitName;
        Decimal _Amount;
        int _Seq;

        /// <summary>
        /// 主键
        /// </summary>
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        /// <summary>
        /// 仓库ID
        /// </summary>
        public virtual long SID { get { return _SID; } set { _SID = value; NotifyPropertyChanged("SID"); } }
        /// <summary>
        /// 物料ID
        /// </summary>
        public virtual long MaterialID { get { return _MaterialID; } set { _MaterialID = value; NotifyPropertyChanged("MaterialID"); } }
        /// <summary>
        /// 数量
        /// </summary>
        public virtual Decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }
        /// <summary>
        /// 单价
        /// </summary>
        public virtual Decimal Price { get { return _Price; } set { _Price = value; NotifyPropertyChanged("Price"); } }
        /// <summary>
        /// 供应商
        /// </summary>
        public virtual String Provider { get { return _Provider; } set { _Provider = value; NotifyPropertyChanged("Provider"); } }
        /// <summary>
        /// 电话
        /// </summary>
        public virtual String Tel { get { return _Tel; } set { _Tel = value; NotifyPropertyChanged("Tel"); } }
        /// <summary>
        /// 状态
        /// </summary>
        public virtual int Status { get { return _Status; } set { _Status = value; NotifyPropertyChanged("Status"); } }
        /// <summary>
        /// 物料
        /// </summary>
        public virtual string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        /// <summary>
        /// 单位
        /// </summary>
        public virtual string UnitName { get { return _UnitName; } set { _UnitName = value; NotifyPropertyChanged("UnitName"); } }
        /// <summary>
        /// 金额
        /// </summary>
        public virtual Decimal Amount { get { return _Amount; } set { _Amount = value; NotifyPropertyChanged("Amount"); } }
        /// <summary>
        /// Status is 1 whenever no value is supplied, whether built with the parameterless
        /// constructor or from a JObject with no usable Status.
        /// </summary>
        private int _Status = 1;

        /// <summary>
        /// 排序
        /// </summary>
        public virtual int Seq { get { return _Seq; } set { _Seq = value; NotifyPropertyChanged("Seq"); } }
        /// <summary>
        /// Leaves numbers at zero, Status at 1 and Amount at 0 until Calulate runs.
        /// </summary>
        public stMaterialStorageInfo() { }

        public void Calulate()
        {
            // Math.Round defaults to banker's rounding, so Qty 3 × Price 0.335 = 1.005 becomes
            // 1.00, not 1.01.
            _Amount = Math.Round((_Qty * _Price), 2);
        }


        public stMaterialStorageInfo(JObject item)
        {
            // Read unconditionally: a missing "ID" key makes the lookup null and the call throws.
            this.ID = item["ID"].ToObject<long>();

            // Only key presence is checked for SID and MaterialID, so a present key is always
            // converted.
            if (item["SID"] != null)
                this.SID = item["SID"].ToObject<long>();

            if (item["MaterialID"] != null)
                this.MaterialID = item["MaterialID"].ToObject<long>();

            // The blank check keeps ToObject<decimal> from seeing an empty string; such values
            // leave Qty at 0.
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
                this.Qty = item["Qty"].ToObject<decimal>();

            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString()))
                this.Price = item["Price"].ToObject<decimal>();

            // Text fields take the token's string form as is; a JSON null token prints as an empty
            // string.
            if (item["Provider"] != null)
                this.Provider = item["Provider"].ToString();

            if (item["Tel"] != null)
                this.Tel = item["Tel"].ToString();

            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
                this.Status = item["Status"].ToObject<int>();

            if (item["Name"] != null)
                this.Name = item["Name"].ToString();

            if (item["UnitName"] != null)
                this.UnitName = item["UnitName"].ToString();

            // Must run after Qty and Price are assigned, since Amount is never read from the JSON.
            Calulate();
        }
    }
}
