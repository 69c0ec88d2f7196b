/*
 * Holds one memo entry tied to master, detail and memo IDs, and each setter stores its value and
 * then calls NotifyPropertyChanged, inherited from NewClass, with the property's name. An instance
 * is either built empty or filled from a JObject, copying each key only when it is present.
 * MemoNameWithQty is not stored but rebuilt from MemoName and Qty on every read, so the setters of
 * those two also announce MemoNameWithQty.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Service;
namespace ZalroDex.Entity
{
    [Serializable]
    public class saleMemoInfo : NewClass
    {
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        private long _ID = 0;
        public virtual long MasterID { get { return _MasterID; } set { _MasterID = value; NotifyPropertyChanged("MasterID"); } }
        public virtual long ProductID { get { return _ProductID; } set { _ProductID = value; NotifyPropertyChanged("ProductID"); } }
        private long _ProductID = 0;
        private long _MasterID = 0;
        public virtual long DetailID { get { return _DetailID; } set { _DetailID = value; NotifyPropertyChanged("DetailID"); } }
        private long _DetailID = 0;
        public virtual long MemoID { get { return _MemoID; } set { _MemoID = value; NotifyPropertyChanged("MemoID"); } }
        private long _MemoID = 0;
        public virtual string MemoName { get { return _MemoName; } set { _MemoName = value; NotifyPropertyChanged("MemoName"); NotifyPropertyChanged("MemoNameWithQty"); } }
        private string _MemoName = null;
        public virtual int IType { get { return _IType; } set { _IType = value; NotifyPropertyChanged("IType"); } }
        private int _IType = 0;
        public virtual decimal? Price { get { return _Price; } set { _Price = value; NotifyPropertyChanged("Price"); } }
        private decimal? _Price = 0;
        public virtual decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); NotifyPropertyChanged("MemoNameWithQty"); } }
        /// <summary>
        /// Qty starts at 1, which MemoNameWithQty treats as a single portion, so the bare name is
        /// shown.
        /// </summary>
        private decimal _Qty = 1;

        public virtual string MemoNameWithQty
        {
            get 
            {
                // Any Qty of 1 or less, including 0 and negatives, yields MemoName alone, which
                // may be null. Larger values are prefixed with up to two decimals, so Qty 2 gives
                // "2份 " before the name and Qty 2.5 gives "2.5份 ".
                if (_Qty <= 1)
                {
                    return _MemoName;
                }
                else
                {
                    return _Qty.ToString("#.##")+"份 "+_MemoName;
                }
            }
            set { _MemoNameWithQty = value; NotifyPropertyChanged("MemoNameWithQty"); }
        }
        private string _MemoNameWithQty = null;

        public saleMemoInfo()
		{
		}
        /// <summary>
        /// Numeric keys are read only when present and not blank, so a missing or empty value keeps
        /// the field default of 0. Key lookups are case-sensitive as written, mixing MasterID and
        /// DetailID with memoID, memoname, price, tp and qty.
        /// </summary>
        public saleMemoInfo(JObject item)
        {
            if (item["MasterID"] != null && !string.IsNullOrWhiteSpace(item["MasterID"].ToString()))
            {
                this.MasterID = item["MasterID"].ToObject<long>();
            }
            if (item["DetailID"] != null && !string.IsNullOrWhiteSpace(item["DetailID"].ToString()))
            {
                this.DetailID = item["DetailID"].ToObject<long>();
            }
            if (item["memoID"] != null && !string.IsNullOrWhiteSpace(item["memoID"].ToString()))
            {
                this.MemoID = item["memoID"].ToObject<long>();
            }
            // memoname is copied whenever the key exists, even when blank, so an empty string can
            // replace the null default.
            if (item["memoname"] != null)
            {
                this.MemoName = item["memoname"].ToString();
            }
            if (item["price"] != null && !string.IsNullOrWhiteSpace(item["price"].ToString()))
            {
                this.Price = item["price"].ToObject<decimal>();
            }
            if (item["tp"] != null && !string.IsNullOrWhiteSpace(item["tp"].ToString()))
            {
                this.IType = item["tp"].ToObject<int>();
            }
            // qty is converted as an int before it is widened to decimal. An absent or blank qty
            // sets 1 explicitly, matching the field default and the single-portion display.
            if (item["qty"] != null && !string.IsNullOrWhiteSpace(item["qty"].ToString()))
            {
                this.Qty = item["qty"].ToObject<int>();
            }
            else
            {
                this.Qty = 1;
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _Selected;
        public virtual bool Selected { get { return _Selected; } set { _Selected = value; NotifyPropertyChanged("Selected"); } }
    }
}
