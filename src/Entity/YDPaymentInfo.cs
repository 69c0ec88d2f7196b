/*
 * Serializable payment record built on NewClass, where each property setter stores its value in a
 * private field and then raises PropertyChanged through the base class so bound views see the
 * update. For each property except RID, the notification name is fetched at set time from
 * StringTable.StringLookup.GetString, using an integer key computed inline. RID passes its name as
 * a literal instead. Setters do no validation or equality check, so assigning the same value again
 * still raises a notification.
 */
using System;
using System.Text;
using System.Data;
using System.  Runtime.  Serialization;

namespace ZalroDex.Entity
{
    #region YDPaymentInfo
    [Serializable]
    public class
    YDPaymentInfo
    : NewClass
    {
        long _id = 0L;
        /// <summary>
        /// A long key with no range check. Any value, including zero or a negative one, is stored
        /// and announced as it is.
        /// </summary>
        public virtual long ID
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(1572586717 ^ 1572651057));
            }
        }

        long _sid = 0L;

        public virtual long SID
        {
            get { return _sid; }
            set
            {
                _sid = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(-856794977 ^ -857121685));
            }
        }

        /// <summary>
        /// Unlike the amount fields, the bill number starts as null, so readers must allow for a
        /// missing value on a fresh record.
        /// </summary>
        string _billNo = null;

        public virtual string BillNo
        {
            get { return _billNo; }
            set
            {
                _billNo = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(1526653169 ^ 1526650433));
            }
        }

        /// <summary>
        /// Although the field is nullable, it starts at 0 rather than null, so a new record reports
        /// table 0 until the property is assigned.
        /// </summary>
        int? _tableId = 0;

        public virtual int? TableID
        {
            get { return _tableId; }
            set
            {
                _tableId = value;
                // This setter raises two notifications in turn, each named by a separate lookup
                // key, so listeners bound to either name hear about a table change.
                NotifyPropertyChanged(StringTable.StringLookup.GetString(-1505313199 ^ -792637446 ^ 1988162721));
                NotifyPropertyChanged(StringTable.StringLookup.GetString(32247355 ^ 32190841));
            }
        }

        /// <summary>
        /// Each nullable amount starts at decimal.Zero. A null value therefore only appears after
        /// an explicit assignment or a CopyModel copy.
        /// </summary>
        decimal? _otherAmt = decimal.Zero;

        public virtual decimal? OtherAmt
        {
            get { return _otherAmt; }
            set
            {
                _otherAmt = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(-205728044 ^ -205792614));
            }
        }

        int _dscId = 0;

        public virtual int DscID
        {
            get { return _dscId; }
            set
            {
                _dscId = value;
                // The key is built with unchecked arithmetic, so the constant is allowed to wrap
                // around the int range instead of being rejected before the XOR is applied.
                NotifyPropertyChanged(StringTable.StringLookup.GetString(unchecked(1660839907 - -2132043019) ^ -501901526));
            }
        }

        decimal? _dscAmt = decimal.Zero;

        public virtual decimal? DscAmt
        {
            get { return _dscAmt; }
            set
            {
                _dscAmt = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(unchecked(-(1863142102)) ^ -1862946602));
            }
        }

        int _dscOperId = 0;

        public virtual int DscOperID
        {
            get { return _dscOperId; }
            set
            {
                _dscOperId = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(unchecked(2021651704 - -250700012) ^ -2022306250));
            }
        }

        int _discount = 0;

        public virtual int Discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(1987583447 ^ 1988040461));
            }
        }

        decimal? _presentAmt = decimal.Zero;

        public virtual decimal? PresentAmt
        {
            get { return _presentAmt; }
            set
            {
                _presentAmt = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(~-221757819 ^ 221302250));
            }
        }

        /// <summary>
        /// This total is not nullable and starts at default(decimal), which is 0, so it can never
        /// hold null even when copied from a nullable source property.
        /// </summary>
        decimal _totalDecAmount = default(decimal);

        public virtual decimal TotalDecAmount
        {
            get { return _totalDecAmount; }
            set
            {
                _totalDecAmount = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(-1237288466 ^ -1236918780));
            }
        }

        decimal? _decAmt = decimal.Zero;

        public virtual decimal? DecAmt
        {
            get { return _decAmt; }
            set
            {
                _decAmt = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(unchecked(1660839907 - -2132043019) ^ -501890356));
            }
        }

        decimal? _amt = decimal.Zero;

        public virtual decimal? Amt
        {
            get { return _amt; }
            set
            {
                _amt = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(1893371979 ^ 1893569977));
            }
        }

        decimal? _rrAmt = decimal.Zero;

        public virtual decimal? RRAmt
        {
            get { return _rrAmt; }
            set
            {
                _rrAmt = value;
                NotifyPropertyChanged(StringTable.StringLookup.GetString(1927668741 ^ 1927507455));
            }
        }

        int _rid = 0;

        public virtual int RID
        {
            get { return _rid; }
            set
            {
                _rid = value;
                // Here the notification name is the literal property name, not a lookup result.
                NotifyPropertyChanged("RID");
            }
        }

        /// <summary>
        /// Leaves every field at its initializer value: zeros for the numbers and null for BillNo.
        /// </summary>
        public YDPaymentInfo()
        {
        }
    }
    #endregion
}
