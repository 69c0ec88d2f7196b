/*
 * Holds one bill line: a bill number, master and detail IDs, a memo name, a price, a quantity and
 * two status codes. Each setter passes its property name to NotifyPropertyChanged. MemoNameWithQty
 * is computed from Qty and memoName, so both of those setters also report it.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class OLpayInfo : NewClass
    {
        /// <summary>
        /// Starts with Price 0 and Qty 1, so MemoNameWithQty at first returns memoName with no
        /// quantity prefix.
        /// </summary>
        public OLpayInfo()
        {
            Price = 0;
            Qty = 1;
            MemoNameWithQty = null;
        }

        private string _BillNo;
        public virtual string BillNo { get { return _BillNo; } set { _BillNo = value; NotifyPropertyChanged("BillNo"); } }
        private Int64 _MasterID;
        public virtual Int64 MasterID { get { return _MasterID; } set { _MasterID = value; NotifyPropertyChanged("MasterID"); } }
        private Int64 _DetailID;
        public virtual Int64 DetailID { get { return _DetailID; } set { _DetailID = value; NotifyPropertyChanged("DetailID"); } }
        private string _memoName;
        public virtual string memoName { get { return _memoName; } set { _memoName = value; NotifyPropertyChanged("memoName"); NotifyPropertyChanged("MemoNameWithQty"); } }
        private decimal? _Price;
        public virtual decimal? Price { get { return _Price; } set { _Price = value; NotifyPropertyChanged("Price"); } }
        private int _CDStatue;
        public virtual int CDStatue { get { return _CDStatue; } set { _CDStatue = value; NotifyPropertyChanged("CDStatue"); } }
        private Int64 _XPStatue;
        public virtual Int64 XPStatue { get { return _XPStatue; } set { _XPStatue = value; NotifyPropertyChanged("XPStatue"); } }
        private decimal _Qty;
        public virtual decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); NotifyPropertyChanged("MemoNameWithQty"); } }
        public virtual string MemoNameWithQty {
            // A Qty of 1 or less, including zero and fractions, shows the bare name. Above 1, the
            // quantity is written with at most two decimals in the current culture: Qty 2.5 with
            // name X gives "2.5 x X", and 1.256 gives "1.26 x X".
            get
            {
                if (_Qty <= 1)
                {
                    return memoName;
                }
                else
                {
                    return _Qty.ToString("0.##") +" x "+ memoName;
                }
            }
            set { _MemoNameWithQty = value; NotifyPropertyChanged("MemoNameWithQty"); }
        }
        private string _MemoNameWithQty;
    }
}
