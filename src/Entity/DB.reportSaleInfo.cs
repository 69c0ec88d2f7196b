/*
 * Carries one row of sales-report data: identifiers, names, quantities, amounts, times and status
 * fields, plus a selection flag. Every property follows one pattern: a private backing field with
 * an explicit default, and a virtual property whose setter stores the value and then calls
 * NotifyPropertyChanged with the property's name. No setter checks, converts or derives anything,
 * so each amount stays independent of the others and any totals must be computed by whatever fills
 * the object. Because each property is public and settable, a name-matching mapper such as Dapper
 * can fill it from columns of the same name.
 */
using System;
using Dapper;

namespace ZalroDex.Entity
{
    [Serializable]
    public class reportSaleInfo : NewClass
    {


        /// <summary>
        /// IsSelected starts false, and nothing else in the class reads or sets it, so it holds
        /// only a checked state for this row.
        /// </summary>
        private bool _IsSelected = false;
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Seq defaults to 0, so a row that was never numbered reads as 0 rather than as a missing
        /// value.
        /// </summary>
        private int _Seq = 0;
        public virtual int Seq
        {
            get { return _Seq; }
            set { _Seq = value; NotifyPropertyChanged("Seq"); }
        }

        /// <summary>
        /// String properties such as BillNo start as null, not empty, so callers that format or
        /// compare them need a null check.
        /// </summary>
        private string _BillNo = null;
        public virtual string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; NotifyPropertyChanged("BillNo"); }
        }

        private string _TypeName = null;
        public virtual string TypeName
        {
            set { this._TypeName = value; NotifyPropertyChanged("TypeName"); }
            get { return this._TypeName; }
        }

        private string _Code = null;
        public virtual string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }

        private string _Name = null;
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        private string _PayName = null;
        public virtual string PayName
        {
            get { return _PayName; }
            set { _PayName = value; NotifyPropertyChanged("PayName"); }
        }

        private string _SpecUnit = null;
        public virtual string SpecUnit
        {
            get { return _SpecUnit; }
            set { _SpecUnit = value; NotifyPropertyChanged("SpecUnit"); }
        }

        /// <summary>
        /// Quantities and amounts are decimal, which keeps money and fractional quantities free of
        /// binary floating-point rounding; all of them start at 0.
        /// </summary>
        private decimal _Qty = 0;
        public virtual decimal Qty
        {
            set { this._Qty = value; NotifyPropertyChanged("Qty"); }
            get { return this._Qty; }
        }

        private decimal _PresentQty = 0;
        public virtual decimal PresentQty
        {
            get { return _PresentQty; }
            set { _PresentQty = value; NotifyPropertyChanged("PresentQty"); }
        }

        /// <summary>
        /// Amt, DscAmt, PresentAmt, OtherAmt and AddAmt are stored independently and never combined
        /// here, so setting Amt to 100 and DscAmt to 10 leaves both exactly as given, with no net
        /// amount of 90 produced.
        /// </summary>
        private decimal _Amt = 0;
        public virtual decimal Amt
        {
            get { return _Amt; }
            set { _Amt = value; NotifyPropertyChanged("Amt"); }
        }

        private decimal _DscAmt = 0;
        public virtual decimal DscAmt
        {
            get { return _DscAmt; }
            set { _DscAmt = value; NotifyPropertyChanged("DscAmt"); }
        }

        private decimal _PresentAmt = 0;
        public virtual decimal PresentAmt
        {
            get { return _PresentAmt; }
            set { _PresentAmt = value; NotifyPropertyChanged("PresentAmt"); }
        }

        private decimal _OtherAmt = 0;
        public virtual decimal OtherAmt
        {
            set { this._OtherAmt = value; NotifyPropertyChanged("OtherAmt"); }
            get { return this._OtherAmt; }
        }

        private decimal _AddAmt = 0;
        public virtual decimal AddAmt
        {
            get { return _AddAmt; }
            set { _AddAmt = value; NotifyPropertyChanged("AddAmt"); }
        }

        private decimal _RRAmt = 0;
        public virtual decimal RRAmt
        {
            get { return _RRAmt; }
            set { _RRAmt = value; NotifyPropertyChanged("RRAmt"); }
        }

        private string _OperName = null;
        public virtual string OperName
        {
            set { this._OperName = value; NotifyPropertyChanged("OperName"); }
            get { return this._OperName; }
        }

        /// <summary>
        /// CreateTime defaults to DateTime.MinValue, which differs from any real timestamp and so
        /// can mark a time that was never set.
        /// </summary>
        private DateTime _CreateTime = default(DateTime);
        public virtual DateTime CreateTime
        {
            set { this._CreateTime = value; NotifyPropertyChanged("CreateTime"); }
            get { return this._CreateTime; }
        }

        private decimal _PayAmt = 0;
        public virtual decimal PayAmt
        {
            set { this._PayAmt = value; NotifyPropertyChanged("PayAmt"); }
            get { return this._PayAmt; }
        }

        private decimal _ChangeAmt = 0;
        public virtual decimal ChangeAmt
        {
            get { return _ChangeAmt; }
            set { _ChangeAmt = value; NotifyPropertyChanged("ChangeAmt"); }
        }

        /// <summary>
        /// StartTime and EndTime are not checked against each other, so an EndTime earlier than
        /// StartTime is accepted as is.
        /// </summary>
        private DateTime _StartTime = default(DateTime);
        public virtual DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; NotifyPropertyChanged("StartTime"); }
        }

        private DateTime _EndTime = default(DateTime);
        public virtual DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; NotifyPropertyChanged("EndTime"); }
        }

        private decimal _MRRAmt = 0;
        public virtual decimal MRRAmt
        {
            get { return _MRRAmt; }
            set { _MRRAmt = value; NotifyPropertyChanged("MRRAmt"); }
        }

        private decimal _MAmt = 0;
        public virtual decimal MAmt
        {
            get { return _MAmt; }
            set { _MAmt = value; NotifyPropertyChanged("MAmt"); }
        }

        private string _Remark = null;
        public virtual string Remark
        {
            set { this._Remark = value; NotifyPropertyChanged("Remark"); }
            get { return this._Remark; }
        }

        private string _CardNo = null;
        public virtual string CardNo
        {
            set { this._CardNo = value; NotifyPropertyChanged("CardNo"); }
            get { return this._CardNo; }
        }

        private string _SeatName = null;
        public virtual string SeatName
        {
            set { this._SeatName = value; NotifyPropertyChanged("SeatName"); }
            get { return this._SeatName; }
        }

        private string _UserName = null;
        public virtual string UserName
        {
            set { this._UserName = value; NotifyPropertyChanged("UserName"); }
            get { return this._UserName; }
        }

        private string _TableNo = null;
        public virtual string TableNo
        {
            set { this._TableNo = value; NotifyPropertyChanged("TableNo"); }
            get { return this._TableNo; }
        }

        /// <summary>
        /// Status here is a plain int, unlike the enum-typed Status on Result; no range is
        /// enforced, so any integer is accepted.
        /// </summary>
        private int _Status = 0;
        public virtual int Status
        {
            set { this._Status = value; NotifyPropertyChanged("Status"); }
            get { return this._Status; }
        }

        /// <summary>
        /// MasterID is a long while ID below is an int, so the two cannot be assumed to hold the
        /// same range of values.
        /// </summary>
        private long _MasterID = 0;
        public virtual long MasterID
        {
            set { this._MasterID = value; NotifyPropertyChanged("MasterID"); }
            get { return this._MasterID; }
        }

        private int _PrinterID = 0;
        public virtual int PrinterID
        {
            get { return _PrinterID; }
            set { _PrinterID = value; NotifyPropertyChanged("PrinterID"); }
        }

        private string _Voucher = null;
        public virtual string Voucher
        {
            set { this._Voucher = value; NotifyPropertyChanged("Voucher"); }
            get { return this._Voucher; }
        }

        /// <summary>
        /// The property name keeps its lowercase form and underscore, and the notification string
        /// matches it exactly; any column or binding using this name must spell it the same way.
        /// </summary>
        private string _wx_trade = null;
        public virtual string wx_trade
        {
            get { return _wx_trade; }
            set { _wx_trade = value; NotifyPropertyChanged("wx_trade"); }
        }



        /// <summary>
        /// ID defaults to 0, so an object built without loading data cannot be told apart by ID
        /// from one whose ID really is 0.
        /// </summary>
        private int _ID = 0;
        public virtual int ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }

        private int _Flag = 0;
        public virtual int Flag
        {
            get { return _Flag; }
            set { _Flag = value; NotifyPropertyChanged("Flag"); }
        }

        private string _MachNo = null;
        public virtual string MachNo
        {
            get { return _MachNo; }
            set { _MachNo = value; NotifyPropertyChanged("MachNo"); }
        }

        private decimal _DecAmt = 0;
        public virtual decimal DecAmt
        {
            get { return _DecAmt; }
            set { _DecAmt = value; NotifyPropertyChanged("DecAmt"); }
        }

        /// <summary>
        /// Face uses default(decimal), which is the same 0 the other decimal fields start with.
        /// </summary>
        private decimal _Face = default(decimal);
        public virtual decimal Face
        {
            get { return _Face; }
            set { _Face = value; NotifyPropertyChanged("Face"); }
        }

        private string _StatusInfo = null;
        public virtual string StatusInfo
        {
            get { return _StatusInfo; }
            set { _StatusInfo = value; NotifyPropertyChanged("StatusInfo"); }
        }

        /// <summary>
        /// PayTime, like the other DateTime fields, starts at DateTime.MinValue rather than null,
        /// since DateTime is a value type and this field is not nullable.
        /// </summary>
        private DateTime _PayTime = default(DateTime);
        public virtual DateTime PayTime
        {
            get { return _PayTime; }
            set { _PayTime = value; NotifyPropertyChanged("PayTime"); }
        }

    }
}
