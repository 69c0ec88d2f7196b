/*
 * Holds one sale detail line: a product entry with quantities, prices, amounts, and suit, present,
 * promotion and print flags, plus a list of memo entries. Almost every property setter stores its
 * value and then calls the inherited NotifyPropertyChanged with the property name. Three
 * constructors fill a line from different sources: a billItemInfo copied field by field, a
 * configured original product priced against a table and optional spec, or a JObject read key by
 * key. The first two stamp the line with the current store, device and user from GlobalData.
 * Rcount and SuitDetailFlag are computed on each read rather than stored.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ZalroDex.Service;

namespace ZalroDex.Entity
{
    /// <summary>
    /// One line of a sale. The [Serializable] attribute makes the private fields declared here, the
    /// memo list included, part of the object's serialized state.
    /// </summary>
    [Serializable]
    public class saleDetailInfo : NewClass
    {
        /// <summary>
        /// Selection state. No constructor here sets either flag, so both start false from their
        /// field initializers.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return this._isselected; }
            set { this._isselected = value; this.NotifyPropertyChanged("IsSelected"); }
        }
        public virtual bool IsCurrentSelected
        {
            get { return this._iscurrentselected; }
            set { this._iscurrentselected = value; this.NotifyPropertyChanged("IsCurrentSelected"); }
        }
        /// <summary>
        /// ID is the line's own key. The billItemInfo constructor fills it from info.DetailID and
        /// the JSON constructor from the "ID" key, while DetailID further down is read from a
        /// separate "detailid" key.
        /// </summary>
        public virtual long ID
        {
            get { return this._id; }
            set { this._id = value; this.NotifyPropertyChanged("ID"); }
        }

        /// <summary>
        /// SID and SPID come from GlobalData in the billItemInfo and original-product constructors.
        /// In the JSON constructor they come from the "SID" and "SPID" keys and stay 0 when those
        /// keys are absent.
        /// </summary>
        public virtual long SID
        {
            get { return this._sid; }
            set { this._sid = value; this.NotifyPropertyChanged("SID"); }
        }

        public virtual long SPID
        {
            get { return this._spid; }
            set { this._spid = value; this.NotifyPropertyChanged("SPID"); }
        }

        public virtual long MasterID
        {
            get { return this._masterid; }
            set { this._masterid = value; this.NotifyPropertyChanged("MasterID"); }
        }

        public virtual long ProductID
        {
            get { return this._productid; }
            set { this._productid = value; this.NotifyPropertyChanged("ProductID"); }
        }

        public virtual string Unit
        {
            get { return this._unit; }
            set { this._unit = value; this.NotifyPropertyChanged("Unit"); }
        }

        public virtual int SpecID
        {
            get { return this._specid; }
            set { this._specid = value; this.NotifyPropertyChanged("SpecID"); }
        }

        /// <summary>
        /// The Qty setter also notifies Rcount, because Rcount is computed from Qty and SubQty and
        /// has no field or setter of its own. The SubQty setter below does the same.
        /// </summary>
        public virtual decimal Qty
        {
            get { return this._qty; }
            set { this._qty = value; this.NotifyPropertyChanged("Qty"); this.NotifyPropertyChanged("Rcount"); }
        }
        public virtual decimal SubQty
        {
            get { return this._subqty; }
            set { this._subqty = value; this.NotifyPropertyChanged("SubQty"); this.NotifyPropertyChanged("Rcount"); }
        }
        /// <summary>
        /// Rcount is Qty minus SubQty, recomputed on every read and never clamped. Qty 5 with
        /// SubQty 2 gives 3, and Qty 1 with SubQty 3 gives -2.
        /// </summary>
        public virtual decimal Rcount
        {
            get
            { return this.Qty - this.SubQty; }
        }
        public virtual decimal Icount
        {
            get { return this._icount; }
            set { this._icount = value; this.NotifyPropertyChanged("Icount"); }
        }

        /// <summary>
        /// The original-product constructor sets PriceOrg and Price to the same value. The
        /// billItemInfo constructor copies them separately, from GoodsPriceOrg and GoodsPrice.
        /// </summary>
        public virtual decimal PriceOrg
        {
            get { return this._priceorg; }
            set { this._priceorg = value; this.NotifyPropertyChanged("PriceOrg"); }
        }

        public virtual decimal Price
        {
            get { return this._price; }
            set { this._price = value; this.NotifyPropertyChanged("Price"); }
        }

        public virtual decimal MPrice
        {
            get { return this._mprice; }
            set { this._mprice = value; this.NotifyPropertyChanged("MPrice"); }
        }

        /// <summary>
        /// Discount starts at 100 from its field initializer, not 0. Only the billItemInfo and JSON
        /// constructors overwrite it.
        /// </summary>
        public virtual int Discount
        {
            get { return this._discount; }
            set { this._discount = value; this.NotifyPropertyChanged("Discount"); }
        }

        public virtual int DisOperID
        {
            get { return this._disoperid; }
            set { this._disoperid = value; this.NotifyPropertyChanged("DisOperID"); }
        }

        /// <summary>
        /// The billItemInfo constructor maps Amt from GoodsAmountOrg and RRAmt from GoodsAmount.
        /// The original-product constructor sets both to the rounded Qty times Price, then zeroes
        /// RRAmt for a presented item.
        /// </summary>
        public virtual decimal Amt
        {
            get { return this._amt; }
            set { this._amt = value; this.NotifyPropertyChanged("Amt"); }
        }

        public virtual decimal DscAmt
        {
            get { return this._dscamt; }
            set { this._dscamt = value; this.NotifyPropertyChanged("DscAmt"); }
        }

        public virtual decimal OtherAmt
        {
            get { return this._otheramt; }
            set { this._otheramt = value; this.NotifyPropertyChanged("OtherAmt"); }
        }

        public virtual decimal RRAmt
        {
            get { return this._rramt; }
            set { this._rramt = value; this.NotifyPropertyChanged("RRAmt"); }
        }

        public virtual int SuitFlag
        {
            get { return this._suitflag; }
            set { this._suitflag = value; this.NotifyPropertyChanged("SuitFlag"); }
        }

        public virtual long SuitID
        {
            get { return this._suitid; }
            set { this._suitid = value; this.NotifyPropertyChanged("SuitID"); }
        }

        /// <summary>
        /// Besides its own name, the SuitGroupID setter raises a notification for SuitID, though it
        /// leaves the SuitID value unchanged.
        /// </summary>
        public virtual int SuitGroupID
        {
            get { return this._suitgroupid; }
            set { this._suitgroupid = value; this.NotifyPropertyChanged("SuitGroupID"); this.NotifyPropertyChanged("SuitID"); }
        }

        /// <summary>
        /// Derived on each read from the group field: 1 when SuitGroupID is above 0, otherwise 0. A
        /// group id of 0 and any negative value both give 0.
        /// </summary>
        public int SuitDetailFlag
        {
            get
            {
                if (this._suitgroupid > 0)
                    return 1;
                else
                    return 0;
            }
        }

        public virtual int PresentOperID
        {
            get { return this._presentoperid; }
            set { this._presentoperid = value; this.NotifyPropertyChanged("PresentOperID"); }
        }

        /// <summary>
        /// The original-product constructor replaces a default(DateTime) here with a fixed date.
        /// The JSON constructor parses the "PresentTime" key instead, and the billItemInfo
        /// constructor copies info.PresentTime as is.
        /// </summary>
        public virtual DateTime PresentTime
        {
            get { return this._presenttime; }
            set { this._presenttime = value; this.NotifyPropertyChanged("PresentTime"); }
        }

        public virtual int PresentFlag
        {
            get { return this._presentflag; }
            set { this._presentflag = value; this.NotifyPropertyChanged("PresentFlag"); }
        }

        /// <summary>
        /// The billItemInfo and original-product constructors take MachNo and OperID from
        /// GlobalData.main (devicecode and loginUserID), not from their source objects. Only the
        /// JSON constructor reads them from the data.
        /// </summary>
        public virtual string MachNo
        {
            get { return this._machno; }
            set { this._machno = value; this.NotifyPropertyChanged("MachNo"); }
        }

        public virtual int OperID
        {
            get { return this._operid; }
            set { this._operid = value; this.NotifyPropertyChanged("OperID"); }
        }

        /// <summary>
        /// SaleDuctAmt, ToGoDuctAmt and DecAmt are nullable, but their fields start at 0, not null.
        /// The billItemInfo constructor also resets the first two to 0 instead of copying them.
        /// </summary>
        public virtual decimal? SaleDuctAmt
        {
            get { return this._saleductamt; }
            set { this._saleductamt = value; this.NotifyPropertyChanged("SaleDuctAmt"); }
        }

        public virtual decimal? ToGoDuctAmt
        {
            get { return this._togoductamt; }
            set { this._togoductamt = value; this.NotifyPropertyChanged("ToGoDuctAmt"); }
        }

        public virtual DateTime CreateTime
        {
            get { return this._createtime; }
            set { this._createtime = value; this.NotifyPropertyChanged("CreateTime"); }
        }
        
        public virtual int CancelID
        {
            get { return this._cancelid; }
            set { this._cancelid = value; this.NotifyPropertyChanged("CancelID"); }
        }

        public virtual DateTime CancelTime
        {
            get { return this._canceltime; }
            set { this._canceltime = value; this.NotifyPropertyChanged("CancelTime"); }
        }

        public virtual int CurFlag
        {
            get { return this._curflag; }
            set { this._curflag = value; this.NotifyPropertyChanged("CurFlag"); }
        }

        public virtual int EditNumFlag
        {
            get { return this._editnumflag; }
            set { this._editnumflag = value; this.NotifyPropertyChanged("EditNumFlag"); }
        }

        public virtual int FavourID
        {
            get { return this._favourid; }
            set { this._favourid = value; this.NotifyPropertyChanged("FavourID"); }
        }

        public virtual int FavourFlag
        {
            get { return this._favourflag; }
            set { this._favourflag = value; this.NotifyPropertyChanged("FavourFlag"); }
        }

        public virtual int SpecpriceFlag
        {
            get { return this._specpriceflag; }
            set { this._specpriceflag = value; this.NotifyPropertyChanged("SpecpriceFlag"); }
        }

        public virtual int PackFlag
        {
            get { return this._packflag; }
            set { this._packflag = value; this.NotifyPropertyChanged("PackFlag"); }
        }

        
        /// <summary>
        /// SaleMemoList has no field initializer. Each constructor allocates a new list, except the
        /// billItemInfo and original-product constructors when their null checks fail; in that case
        /// the list stays null.
        /// </summary>
        public virtual List<saleMemoInfo> SaleMemoList
        {
            get { return this._salememolist; }
            set { this._salememolist = value; this.NotifyPropertyChanged("SaleMemoList"); }
        }

        public virtual decimal PresentAmt
        {
            get { return this._presentamt; }
            set { this._presentamt = value; this.NotifyPropertyChanged("PresentAmt"); }
        }

        public virtual string ProductName
        {
            get { return this._productname; }
            set { this._productname = value; this.NotifyPropertyChanged("ProductName"); }
        }

        public virtual decimal AddAmt
        {
            get { return this._addamt; }
            set { this._addamt = value; this.NotifyPropertyChanged("AddAmt"); }
        }

        public virtual int PrintFlag
        {
            get { return this._printflag; }
            set { this._printflag = value; this.NotifyPropertyChanged("PrintFlag"); }
        }

        public virtual int LabelFlag
        {
            get { return this._labelflag; }
            set { this._labelflag = value; this.NotifyPropertyChanged("LabelFlag"); }
        }

        /// <summary>
        /// TypeID holds the product's type (product.TypeID or info.TypeID). TableTypeID below comes
        /// from table.TypeID in the original-product constructor.
        /// </summary>
        public virtual int TypeID
        {
            get { return this._typeid; }
            set { this._typeid = value; this.NotifyPropertyChanged("TypeID"); }
        }

        /// <summary>
        /// Backing field for Type, declared next to its property. No constructor here assigns Type,
        /// unlike TypeID.
        /// </summary>
        private int _type;
        /// <summary>
        /// 商品类别（sale_detail.TYPE）
        /// </summary>
        public virtual int Type
        {
            get { return this._type; }
            set { this._type = value; this.NotifyPropertyChanged("Type"); }
        }

        public virtual int TableTypeID
        {
            get { return this._tabletypeid; }
            set { this._tabletypeid = value; this.NotifyPropertyChanged("TableTypeID"); }
        }

        public virtual int Seq
        {
            get { return this._seq; }
            set { this._seq = value; this.NotifyPropertyChanged("Seq"); }
        }

        public virtual decimal DeliverAmt
        {
            get { return this._deliveramt; }
            set { this._deliveramt = value; this.NotifyPropertyChanged("DeliverAmt"); }
        }
        public virtual decimal PackageAmt
        {
            get { return this._packageamt; }
            set { this._packageamt = value; this.NotifyPropertyChanged("PackageAmt"); }
        }
        public virtual int HurryFlag
        {
            get { return this._hurryflag; }
            set { this._hurryflag = value; this.NotifyPropertyChanged("HurryFlag"); }
        }

        public virtual int HurryPrnFlag
        {
            get { return this._hurryprnflag; }
            set { this._hurryprnflag = value; this.NotifyPropertyChanged("HurryPrnFlag"); }
        }

        public virtual int HangDishFlag
        {
            get { return this._hangdishflag; }
            set { this._hangdishflag = value; this.NotifyPropertyChanged("HangDishFlag"); }
        }

        public virtual int CallDishFlag
        {
            get { return this._calldishflag; }
            set { this._calldishflag = value; this.NotifyPropertyChanged("CallDishFlag"); }
        }

        public virtual int HangPrnFlag
        {
            get { return this._hangprnflag; }
            set { this._hangprnflag = value; this.NotifyPropertyChanged("HangPrnFlag"); }
        }

        public virtual int CallPrnFlag
        {
            get { return this._callprnflag; }
            set { this._callprnflag = value; this.NotifyPropertyChanged("CallPrnFlag"); }
        }

        public virtual int SqlFlag
        {
            get { return this._sqlflag; }
            set { this._sqlflag = value; this.NotifyPropertyChanged("SqlFlag"); }
        }

        public virtual long iSerMasterID
        {
            get { return this._iserMasterID; }
            set { this._iserMasterID = value; this.NotifyPropertyChanged("iSerMasterID"); }
        }

        public virtual long iSerDetailID
        {
            get { return this._iserDetailID; }
            set { this._iserDetailID = value; this.NotifyPropertyChanged("iSerDetailID"); }
        }

        public virtual string LocalBillNo
        {
            get { return this._localbillno; }
            set { this._localbillno = value; this.NotifyPropertyChanged("LocalBillNo"); }
        }

        public virtual string TableNo
        {
            get { return this._tableno; }
            set { this._tableno = value; this.NotifyPropertyChanged("TableNo"); }
        }

        /// <summary>
        /// Only the original-product constructor sets OriginalFlag, to 1. The other constructors
        /// leave it at 0.
        /// </summary>
        public virtual int OriginalFlag
        {
            get { return this._originalflag; }
            set { this._originalflag = value; this.NotifyPropertyChanged("OriginalFlag"); }
        }

        public virtual int DscFlag
        {
            get { return this._dscflag; }
            set { this._dscflag = value; this.NotifyPropertyChanged("DscFlag"); }
        }

        public virtual decimal? DecAmt
        {
            get { return this._decamt; }
            set { this._decamt = value; this.NotifyPropertyChanged("DecAmt"); }
        }

        /// <summary>
        /// The JSON constructor reads the promotion fields from lowercase keys "promproductid",
        /// "promspecid", "promflag", "promactno" and "promqty", not from their property names.
        /// </summary>
        public virtual long PromProductID
        {
            get { return this._promproductid; }
            set { this._promproductid = value; this.NotifyPropertyChanged("PromProductID"); }
        }

        public virtual long PromSpecID
        {
            get { return this._promspecid; }
            set { this._promspecid = value; this.NotifyPropertyChanged("PromSpecID"); }
        }

        public virtual int PromFlag
        {
            get { return this._promflag; }
            set { this._promflag = value; this.NotifyPropertyChanged("PromFlag"); }
        }

        public virtual string PromBatchNo
        {
            get { return this._prombatchno; }
            set { this._prombatchno = value; this.NotifyPropertyChanged("PromBatchNo"); }
        }

        public virtual decimal PromUsedQty
        {
            get { return this._promusedqty; }
            set { this._promusedqty = value; this.NotifyPropertyChanged("PromUsedQty"); }
        }

        /// <summary>
        /// OrgTableID is nullable but starts at 0. The JSON constructor sets it only when
        /// "OrgTableID" has a non-blank value.
        /// </summary>
        public virtual int? OrgTableID
        {
            get { return this._orgtableid; }
            set { this._orgtableid = value; this.NotifyPropertyChanged("OrgTableID"); }
        }

        /// <summary>
        /// These lowercase properties pass their own lowercase names to NotifyPropertyChanged, so
        /// each notification matches its property name exactly.
        /// </summary>
        public virtual int servetype
        {
            get { return _servetype; }
            set { _servetype = value; this.NotifyPropertyChanged("servetype"); }
        }
        public virtual decimal serveamt
        {
            get { return _serveamt; }
            set { _serveamt = value; this.NotifyPropertyChanged("serveamt"); }
        }

        /// <summary>
        /// TPDishFlag is backed by the field _tpdishflags, and the billItemInfo constructor copies
        /// it from info.TPDishFlag.
        /// </summary>
        public virtual int TPDishFlag
        {
            get { return _tpdishflags; }
            set { _tpdishflags = value; this.NotifyPropertyChanged("TPDishFlag"); }
        }

        public virtual int FDID
        {
            get { return this._fdid; }
            set { this._fdid = value; this.NotifyPropertyChanged("FDID"); }
        }

        public virtual int ZDID
        {
            get { return this._zdid; }
            set { this._zdid = value; this.NotifyPropertyChanged("ZDID"); }
        }

        /// <summary>
        /// The three reason strings start as empty strings rather than null. Only presentreason is
        /// ever filled by a constructor here, and only under the system-parameter check in the
        /// billItemInfo constructor.
        /// </summary>
        public virtual string discountreason
        {
            get { return this._discountreason; }
            set { this._discountreason = value; this.NotifyPropertyChanged("discountreason"); }
        }

        public virtual string presentreason
        {
            get { return this._presentreason; }
            set { this._presentreason = value; this.NotifyPropertyChanged("presentreason"); }
        }

        public virtual string retirereason
        {
            get { return this._retirereason; }
            set { this._retirereason = value; this.NotifyPropertyChanged("retirereason"); }
        }

        public virtual string MemoDesc
        {
            get { return this._memodesc; }
            set { this._memodesc = value; this.NotifyPropertyChanged("MemoDesc"); }
        }

        public virtual int PointFlag
        {
            get { return this._pointflag; }
            set { this._pointflag = value; this.NotifyPropertyChanged("PointFlag"); }
        }

        /// <summary>
        /// DetailID is separate from ID. Only the JSON constructor fills it, from the lowercase
        /// "detailid" key.
        /// </summary>
        public virtual long DetailID
        {
            get { return this._detailid; }
            set { this._detailid = value; this.NotifyPropertyChanged("DetailID"); }
        }

        public virtual int datatype
        {
            get { return this._datatype; }
            set { this._datatype = value; this.NotifyPropertyChanged("datatype"); }
        }

        public virtual string temppaymentid
        {
            get { return this._temppaymentid; }
            set { this._temppaymentid = value; this.NotifyPropertyChanged("temppaymentid"); }
        }

        public virtual long Androiddetailid
        {
            get { return this._androiddetailid; }
            set { this._androiddetailid = value; this.NotifyPropertyChanged("Androiddetailid"); }
        }

        public virtual int Sort
        {
            get { return this._sort; }
            set { this._sort = value; this.NotifyPropertyChanged("Sort"); }
        }

        /// <summary>
        /// 菜品状态：0未下单，1已下单，9已完成
        /// </summary>
        public virtual int Status { get; set; }

        /// <summary>
        /// Status, together with these auto-properties, has no backing field and calls no
        /// NotifyPropertyChanged, so their changes are not announced the way the other properties'
        /// are. No constructor here sets them.
        /// </summary>
        public virtual int PrintStatus { get; set; }

        public virtual int ProductKitNo { get; set; }

        public virtual int detailstize { get; set; }

        public virtual int CDPrintFlag { get; set; }

        /// <summary>
        /// Most numeric fields start at 0, strings at null, and the DateTime fields at
        /// default(DateTime). The exceptions noted below keep non-zero or empty-string starting
        /// values whenever a constructor does not overwrite them.
        /// </summary>
        private bool _isselected = false;
        private bool _iscurrentselected = false;
        private long _id = 0;
        private long _sid = 0;
        private long _spid = 0;
        private long _masterid = 0;
        private long _productid = 0;
        private string _unit = null;
        private int _specid = 0;
        private decimal _qty = 0;
        private decimal _subqty = 0;
        private decimal _icount = 0;
        private decimal _priceorg = 0;
        private decimal _price = 0;
        private decimal _mprice = 0;
        private int _discount = 100;
        private int _disoperid = 0;
        private decimal _amt = 0;
        private decimal _dscamt = 0;
        private decimal _otheramt = 0;
        private decimal _rramt = 0;
        private int _suitflag = 0;
        private long _suitid = 0;
        private int _suitgroupid = 0;
        private int _presentoperid = 0;
        /// <summary>
        /// _presenttime, _createtime and _canceltime have no initializer, so each starts as
        /// default(DateTime) until a constructor or caller sets it.
        /// </summary>
        private DateTime _presenttime;
        private int _presentflag = 0;
        private string _machno = null;
        private int _operid = 0;
        private decimal? _saleductamt = 0;
        private decimal? _togoductamt = 0;
        private DateTime _createtime;
        private int _cancelid = 0;
        private DateTime _canceltime;
        private int _curflag = 0;
        private int _editnumflag = 0;
        private int _favourid = 0;
        private int _favourflag = 0;
        private int _specpriceflag = 0;
        private int _packflag = 0;
        private decimal _presentamt = 0;
        private string _productname = null;
        private decimal _addamt = 0;
        /// <summary>
        /// PrintFlag, PointFlag and datatype start at 1. The JSON constructor reads no key for any
        /// of them, so lines built from JSON always keep 1.
        /// </summary>
        private int _printflag = 1;
        private int _labelflag = 0;
        private int _typeid = 0;
        private int _tabletypeid = 0;
        private int _seq = 0;
        private decimal _deliveramt = 0;
        private decimal _packageamt = 0;
        private int _hurryflag = 0;
        private int _hurryprnflag = 0;
        private int _hangdishflag = 0;
        private int _calldishflag = 0;
        private int _hangprnflag = 0;
        private int _callprnflag = 0;
        private int _sqlflag = 0;
        private long _iserMasterID = 0;
        private long _iserDetailID = 0;
        private string _localbillno = null;
        private string _tableno = null;
        private int _originalflag = 0;
        private int _dscflag = 0;
        private decimal? _decamt = 0;
        private long _promproductid = 0;
        private long _promspecid = 0;
        private int _promflag = 0;
        /// <summary>
        /// PromBatchNo starts as an empty string. The billItemInfo constructor copies it from info,
        /// and the JSON constructor replaces it from "promactno".
        /// </summary>
        private string _prombatchno = "";
        private decimal _promusedqty = 0;
        private int? _orgtableid = 0;
        private int _servetype = 0;
        private decimal _serveamt = 0;
        private int _tpdishflags = 0;
        private int _fdid = 0;
        private int _zdid = 0;
        private string _discountreason = "";
        private string _presentreason = "";
        private string _retirereason = "";
        private string _memodesc = null;
        private int _pointflag = 1;
        private long _detailid = 0;
        private int _datatype = 1;
        private string _temppaymentid = "";
        private long _androiddetailid = 0;
        private int _sort = 0;
        private List<saleMemoInfo> _salememolist;
        /// <summary>
        /// Parameterless constructor: only the memo list is allocated, and every other member keeps
        /// its field default.
        /// </summary>
        public saleDetailInfo()
        {
            SaleMemoList = new List<saleMemoInfo>();
        }

        /// <summary>
        /// Copies a billItemInfo into a new line. A null info leaves every member at its default,
        /// with SaleMemoList still null. Line data and identity (ID from info.DetailID, MasterID)
        /// come from info. SID, SPID, MachNo and OperID come from GlobalData, so the line carries
        /// the current store, device and logged-in user.
        /// </summary>
        public saleDetailInfo(billItemInfo info)
        {
            if (info != null)
            {
                SaleMemoList = new List<saleMemoInfo>();
                SID = GlobalData.SID;
                SPID = GlobalData.SPID;
                ProductID = info.ID;
                ProductName = info.GoodsName;
                Unit = info.GoodsUnitName;
                SpecID = info.SpecID;
                Qty = info.GoodsNum;
                SubQty = info.SubQty;
                PriceOrg = info.GoodsPriceOrg;
                Price = info.GoodsPrice;
                MPrice = info.GoodsMPrice;
                Discount = info.Discount;
                DisOperID = info.DisOperID;
                Amt = info.GoodsAmountOrg;
                DscAmt = info.DscAmt;
                OtherAmt = info.OtherAmt;
                RRAmt = info.GoodsAmount;
                SuitFlag = info.SuitFlag;
                SuitID = info.SuitID;
                SuitGroupID = info.SuitGroupID;
                PresentOperID = info.PresentOperID;
                PresentTime = info.PresentTime;
                PresentFlag = info.PresentFlag;
                MachNo = GlobalData.main.devicecode;
                OperID = GlobalData.main.loginUserID;
                // The two deduct amounts are reset to 0 rather than copied from info.
                SaleDuctAmt = 0;
                ToGoDuctAmt = 0;
                CancelID = info.CancelID;
                CancelTime = info.CancelTime;
                CurFlag = info.CurFlag;
                EditNumFlag = info.EditNumFlag;
                FavourID = info.FavourID;
                FavourFlag = info.FavourFlag;
                SpecpriceFlag = info.SpecpriceFlag;
                PackFlag = info.PackFlag;
                PresentAmt = info.PresentAmt;
                AddAmt = info.AddAmt;
                PrintFlag = info.PrintFlag;
                LabelFlag = info.LabelFlag;
                TypeID = info.TypeID;
                TableTypeID = info.TableTypeID;
                HurryFlag = info.HurryFlag;
                CallDishFlag = info.CallDishFlag;
                HangDishFlag = info.HangDishFlag;
                LocalBillNo = info.LocalBillNo;
                TableNo = info.TableNo;
                DscFlag = info.DscFlag;
                MasterID = info.MasterID;
                ID = info.DetailID;
                PromProductID = info.PromProductID;
                PromSpecID = info.PromSpecID;
                PromFlag = info.PromFlag;
                PromBatchNo = info.PromBatchNo;
                PromUsedQty = info.PromUsedQty;
                OrgTableID = info.OrgTableID;
                TPDishFlag = info.TPDishFlag;
                FDID = info.FDID;
                ZDID = info.ZDID;
                MemoDesc = info.MemoDesc;
                // presentreason is copied only when the system parameter presentflag is the string
                // "1". Otherwise it keeps its empty-string default.
                if (GlobalData.SysParainfo.presentflag == "1")
                {
                    presentreason = info.presentreason;
                }
                // Memo entries are appended one by one to the list allocated above. A foreach over
                // a null info.SaleMemoList would throw NullReferenceException.
                foreach (var item in info.SaleMemoList)
                {
                    SaleMemoList.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds a line from a configured original product for a table. original, product and
        /// table must all be non-null, or nothing is set and SaleMemoList stays null. spec may be
        /// null, which only skips the spec step. Name, unit, price and flags come from product, the
        /// table type and head count from table, and the spec, pricing method, quantity and present
        /// flag from original.
        /// </summary>
        public saleDetailInfo(originalProductInfo original, productInfo product, tableInfo table,specInfo spec)
        {
            if (original != null && product != null && table != null )
            {
                SaleMemoList = new List<saleMemoInfo>();
                OriginalFlag = 1;
                SID = GlobalData.SID;
                SPID = GlobalData.SPID;

                ProductID = product.ID;
                ProductName = product.Name;
                Unit = product.UnitName;
                // Both prices start from product.Price1, and the spec block below may replace
                // them.
                PriceOrg = product.Price1;
                Price = product.Price1;
                PrintFlag = product.PrintFlag;
                LabelFlag = product.LabelFlag;
                TypeID = product.TypeID;
                TableTypeID = table.TypeID;
                MachNo = GlobalData.main.devicecode;
                OperID = GlobalData.main.loginUserID;
                DscFlag = product.DscFlag;

                SpecID = original.SpecID;
                // The hurry, hang and call flags are set to 0 explicitly for the new line.
                HurryFlag = 0;
                HangDishFlag = 0;
                CallDishFlag = 0;
                // Runs only when original.SpecID is positive and a spec was passed. The spec name
                // is appended in brackets, so product "Tea" with spec "Large" becomes
                // "Tea[Large]", and the price is then looked up in the product's spec list.
                if (SpecID > 0 && spec!=null)
                {
                    ProductName = ProductName + "[" + spec.Name + "]";

                    List<productSpecInfo> prodspeclist = new List<productSpecInfo>();
                    // DbService.GetProductSpecList fills the list passed in. Find matches on both
                    // ProductID and SpecID, and when nothing matches, the product.Price1 prices
                    // stay.
                    DbService.GetProductSpecList(this.ProductID, prodspeclist);
                    productSpecInfo prodspec = prodspeclist.Find(a => a.ProductID == this.ProductID && a.SpecID == this.SpecID);
                    if (prodspec != null)
                    {
                        Price = prodspec.Price1;
                        PriceOrg = prodspec.Price1;
                    }
                }

                //计价方式  0:单价  1:人数 2:数量
                if (original.AccMethod == 2)
                {
                    Qty = 1;
                }
                else if (original.AccMethod == 1)
                {
                    // With head-count pricing the quantity is the table's ActPerson, so a table of
                    // 4 starts at Qty 4. A head count of 0 gives Qty 0 and a zero amount.
                    Qty = (decimal)table.ActPerson;
                }
                else
                {
                    Qty = 1;
                }
                //默认计算
                if (original.Qty > 1)
                {
                    // original.Qty multiplies only when it is above 1. AccMethod 1 with ActPerson
                    // 4 and original.Qty 2 gives Qty 8, while an original.Qty of 1 or 0.5 leaves
                    // Qty unchanged.
                    Qty = Qty * (decimal)original.Qty;
                }
                // Amt is Qty times Price, rounded to 2 places by BaseService.Round. For example,
                // Qty 8 at Price 12.5 gives 100.00. RRAmt starts equal to Amt.
                Amt = BaseService.Round(Qty * Price, 2);
                RRAmt = Amt;
                // For a presented item the whole amount moves to PresentAmt, the logged-in user
                // becomes PresentOperID, and RRAmt drops to 0. Amt keeps the full value.
                if (original.PresentFlag == 1)
                {
                    PresentFlag = 1;
                    PresentAmt = Amt;
                    PresentOperID = GlobalData.main.loginUserID;
                    RRAmt = 0;
                }
                // Neither date is assigned earlier in this constructor, so each default(DateTime)
                // is replaced by a fixed date. PresentTime gets it even when the item is not
                // presented.
                if (this.PresentTime.Equals(default(System.DateTime)))
                {
                    PresentTime = Convert.ToDateTime("2008-01-01");
                }
                if (this.CancelTime.Equals(default(System.DateTime)))
                {
                    CancelTime = Convert.ToDateTime("2008-01-01");
                }
            }
        }

        /// <summary>
        /// Fills a line from a JObject one key at a time. A missing key leaves the member at its
        /// field default. Members with no key read here, such as MPrice, PrintFlag or FavourFlag,
        /// always keep their defaults. Lookups through the JObject indexer are case-sensitive, so
        /// only the exact spellings used below match.
        /// </summary>
        public saleDetailInfo(JObject item)
        {
            SaleMemoList = new List<saleMemoInfo>();
            // ID, SID, SPID and detailid are checked only for presence. A present value goes
            // straight to ToObject<long>, without the blank-value test most other numeric keys
            // get.
            if (item["ID"] != null)
            {
                ID = item["ID"].ToObject<long>();
                // "iserDetailID" is read only when "ID" is present; a record without it leaves
                // iSerDetailID at its default.
                if (item["iserDetailID"] != null)
                    iSerDetailID = item["iserDetailID"].ToObject<long>();
            }
            if (item["SID"] != null)
                SID = item["SID"].ToObject<long>();
            if (item["SPID"] != null)
                SPID = item["SPID"].ToObject<long>();
            // For most keys the IsNullOrWhiteSpace test also skips a JSON null or an empty string,
            // because a null JValue gives an empty string from ToString. For example, "MasterID":
            // "" leaves MasterID at 0.
            if (item["MasterID"] != null && !string.IsNullOrWhiteSpace(item["MasterID"].ToString()))
                MasterID = item["MasterID"].ToObject<long>();
            if (item["ProductID"] != null && !string.IsNullOrWhiteSpace(item["ProductID"].ToString()))
                ProductID = item["ProductID"].ToObject<long>();
            if (item["TypeID"] != null && !string.IsNullOrWhiteSpace(item["TypeID"].ToString()))
                TypeID = item["TypeID"].ToObject<int>();
            if (item["TableTypeID"] != null && !string.IsNullOrWhiteSpace(item["TableTypeID"].ToString()))
                TableTypeID = item["TableTypeID"].ToObject<int>();
            // String keys such as Unit are copied through ToString with only a presence check, so
            // a JSON null here becomes an empty string rather than null.
            if (item["Unit"] != null)
                Unit = item["Unit"].ToString();
            if (item["SpecID"] != null && !string.IsNullOrWhiteSpace(item["SpecID"].ToString()))
                SpecID = item["SpecID"].ToObject<int>();
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
                Qty = item["Qty"].ToObject<decimal>();
            if (item["SubQty"] != null && !string.IsNullOrWhiteSpace(item["SubQty"].ToString()))
                SubQty = item["SubQty"].ToObject<decimal>();
            if (item["PriceOrg"] != null && !string.IsNullOrWhiteSpace(item["PriceOrg"].ToString()))
                PriceOrg = item["PriceOrg"].ToObject<decimal>();
            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString()))
                Price = item["Price"].ToObject<decimal>();
            if (item["Discount"] != null && !string.IsNullOrWhiteSpace(item["Discount"].ToString()))
                Discount = item["Discount"].ToObject<int>();
            if (item["DisOperID"] != null && !string.IsNullOrWhiteSpace(item["DisOperID"].ToString()))
                DisOperID = item["DisOperID"].ToObject<int>();
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString()))
                Amt = item["Amt"].ToObject<decimal>();
            if (item["DscAmt"] != null && !string.IsNullOrWhiteSpace(item["DscAmt"].ToString()))
                DscAmt = item["DscAmt"].ToObject<decimal>();
            if (item["OtherAmt"] != null && !string.IsNullOrWhiteSpace(item["OtherAmt"].ToString()))
                OtherAmt = item["OtherAmt"].ToObject<decimal>();
            if (item["AddAmt"] != null && !string.IsNullOrWhiteSpace(item["AddAmt"].ToString()))
                AddAmt = item["AddAmt"].ToObject<decimal>();
            if (item["PresentAmt"] != null && !string.IsNullOrWhiteSpace(item["PresentAmt"].ToString()))
                PresentAmt = item["PresentAmt"].ToObject<decimal>();
            if (item["RRAmt"] != null && !string.IsNullOrWhiteSpace(item["RRAmt"].ToString()))
                RRAmt = item["RRAmt"].ToObject<decimal>();
            if (item["SuitFlag"] != null && !string.IsNullOrWhiteSpace(item["SuitFlag"].ToString()))
                SuitFlag = item["SuitFlag"].ToObject<int>();
            if (item["SuitID"] != null && !string.IsNullOrWhiteSpace(item["SuitID"].ToString()))
                SuitID = item["SuitID"].ToObject<long>();
            if (item["SuitGroupID"] != null && !string.IsNullOrWhiteSpace(item["SuitGroupID"].ToString()))
                SuitGroupID = item["SuitGroupID"].ToObject<int>();
            if (item["PresentOperID"] != null && !string.IsNullOrWhiteSpace(item["PresentOperID"].ToString()))
                PresentOperID = item["PresentOperID"].ToObject<int>();
            // Date keys are parsed from their string form with Convert.ToDateTime, which uses the
            // current culture. A string it cannot parse throws FormatException and ends
            // construction.
            if (item["PresentTime"] != null && !string.IsNullOrWhiteSpace(item["PresentTime"].ToString()))
                PresentTime = Convert.ToDateTime(item["PresentTime"].ToString());
            if (item["PresentFlag"] != null && !string.IsNullOrWhiteSpace(item["PresentFlag"].ToString()))
                PresentFlag = item["PresentFlag"].ToObject<int>();
            if (item["HurryFlag"] != null && !string.IsNullOrWhiteSpace(item["HurryFlag"].ToString()))
                HurryFlag = item["HurryFlag"].ToObject<int>();
            if (item["HangDishFlag"] != null && !string.IsNullOrWhiteSpace(item["HangDishFlag"].ToString()))
                HangDishFlag = item["HangDishFlag"].ToObject<int>();
            if (item["CallDishFlag"] != null && !string.IsNullOrWhiteSpace(item["CallDishFlag"].ToString()))
                CallDishFlag = item["CallDishFlag"].ToObject<int>();
            // The lowercase "hurryflag" key is read after "HurryFlag", so when both are present
            // the lowercase value wins.
            if (item["hurryflag"] != null && !string.IsNullOrWhiteSpace(item["hurryflag"].ToString()))
                HurryFlag = item["hurryflag"].ToObject<int>();
            if (item["HangPrnFlag"] != null && !string.IsNullOrWhiteSpace(item["HangPrnFlag"].ToString()))
                HangPrnFlag = item["HangPrnFlag"].ToObject<int>();
            // CallPrnFlag is filled from the "CalldishPrintid" key, while HangPrnFlag uses a key
            // matching its own name.
            if (item["CalldishPrintid"] != null && !string.IsNullOrWhiteSpace(item["CalldishPrintid"].ToString()))
                CallPrnFlag = item["CalldishPrintid"].ToObject<int>();
            if (item["MachNo"] != null)
                MachNo = item["MachNo"].ToString();
            if (item["OperID"] != null && !string.IsNullOrWhiteSpace(item["OperID"].ToString()))
                OperID = item["OperID"].ToObject<int>();
            if (item["SaleDuctAmt"] != null && !string.IsNullOrWhiteSpace(item["SaleDuctAmt"].ToString()))
                SaleDuctAmt = item["SaleDuctAmt"].ToObject<decimal>();
            if (item["ToGoDuctAmt"] != null && !string.IsNullOrWhiteSpace(item["ToGoDuctAmt"].ToString()))
                ToGoDuctAmt = item["ToGoDuctAmt"].ToObject<decimal>();
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
                CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());
            if (item["CancelID"] != null && !string.IsNullOrWhiteSpace(item["CancelID"].ToString()))
                CancelID = item["CancelID"].ToObject<int>();
            if (item["CancelTime"] != null && !string.IsNullOrWhiteSpace(item["CancelTime"].ToString()))
                CancelTime = Convert.ToDateTime(item["CancelTime"].ToString());
            if (item["CurFlag"] != null && !string.IsNullOrWhiteSpace(item["CurFlag"].ToString()))
                CurFlag = item["CurFlag"].ToObject<int>();
            if (item["EditNumFlag"] != null && !string.IsNullOrWhiteSpace(item["EditNumFlag"].ToString()))
                EditNumFlag = item["EditNumFlag"].ToObject<int>();
            if (item["FavourID"] != null && !string.IsNullOrWhiteSpace(item["FavourID"].ToString()))
                FavourID = item["FavourID"].ToObject<int>();
            if (item["SpecpriceFlag"] != null && !string.IsNullOrWhiteSpace(item["SpecpriceFlag"].ToString()))
                SpecpriceFlag = item["SpecpriceFlag"].ToObject<int>();
            if (item["PackFlag"] != null && !string.IsNullOrWhiteSpace(item["PackFlag"].ToString()))
                PackFlag = item["PackFlag"].ToObject<int>();
            if (item["LocalBillNo"] != null)
                LocalBillNo = item["LocalBillNo"].ToString();
            if (item["TableNo"] != null)
                TableNo = item["TableNo"].ToString();
            if (item["ProductName"] != null)
                ProductName = item["ProductName"].ToString();
            if (item["promproductid"] != null && !string.IsNullOrWhiteSpace(item["promproductid"].ToString()))
                PromProductID = item["promproductid"].ToObject<long>();
            // promspecid is converted to int, then widened into the long PromSpecID.
            if (item["promspecid"] != null && !string.IsNullOrWhiteSpace(item["promspecid"].ToString()))
                PromSpecID = item["promspecid"].ToObject<int>();
            if (item["promflag"] != null && !string.IsNullOrWhiteSpace(item["promflag"].ToString()))
                PromFlag = item["promflag"].ToObject<int>();
            // PromBatchNo comes from "promactno", and PromUsedQty below comes from "promqty".
            if (item["promactno"] != null)
                PromBatchNo = item["promactno"].ToString();
            if (item["promqty"] != null && !string.IsNullOrWhiteSpace(item["promqty"].ToString()))
                PromUsedQty = item["promqty"].ToObject<decimal>();
            if (item["OrgTableID"] != null && !string.IsNullOrWhiteSpace(item["OrgTableID"].ToString()))
                OrgTableID = item["OrgTableID"].ToObject<int>();
            // Unlike the other string keys, MemoDesc also skips blank values, so a whitespace-only
            // memo leaves it null.
            if (item["MemoDesc"] != null && !string.IsNullOrWhiteSpace(item["MemoDesc"].ToString()))
                MemoDesc = item["MemoDesc"].ToString();
            if (item["detailid"] != null)
                DetailID = item["detailid"].ToObject<long>();
            // MemoList must be a JSON array of objects; otherwise the cast to JArray, or a cast of
            // an element to JObject, throws InvalidCastException. An empty array "[]" passes the
            // test and adds nothing. Each object becomes a saleMemoInfo appended to the list
            // allocated at the top.
            if (item["MemoList"] != null && !string.IsNullOrWhiteSpace(item["MemoList"].ToString()))
            {
                JArray memojarr = (JArray)item["MemoList"];
                foreach (JToken jToken in memojarr)
                {
                    JObject jObject = (JObject)jToken;
                    saleMemoInfo Memo = new saleMemoInfo(jObject);
                    SaleMemoList.Add(Memo);
                }
            }
        }

        /// <summary>
        /// 条码、货号、收银员、改价/先进先出标记、删除标记、打包号、付款时间、价格类型等
        /// </summary>
        private string _BarCode;
        /// <summary>
        /// These trailing properties follow the earlier pattern: each has a private backing field
        /// and notifies under its own name. No constructor here assigns any of them, so they start
        /// at their type defaults.
        /// </summary>
        public virtual string BarCode { get { return _BarCode; } set { _BarCode = value; NotifyPropertyChanged("BarCode"); } }
        private string _ProdNo;
        public virtual string ProdNo { get { return _ProdNo; } set { _ProdNo = value; NotifyPropertyChanged("ProdNo"); } }
        private string _ChargeUser;
        public virtual string ChargeUser { get { return _ChargeUser; } set { _ChargeUser = value; NotifyPropertyChanged("ChargeUser"); } }
        private int _EditPriceFlag;
        public virtual int EditPriceFlag { get { return _EditPriceFlag; } set { _EditPriceFlag = value; NotifyPropertyChanged("EditPriceFlag"); } }
        private int _FIFOFlag;
        public virtual int FIFOFlag { get { return _FIFOFlag; } set { _FIFOFlag = value; NotifyPropertyChanged("FIFOFlag"); } }
        /// <summary>
        /// IsDeleted starts false, and nothing in this class changes it.
        /// </summary>
        private bool _IsDeleted;
        public virtual bool IsDeleted { get { return _IsDeleted; } set { _IsDeleted = value; NotifyPropertyChanged("IsDeleted"); } }
        private decimal _NoBarQty;
        public virtual decimal NoBarQty { get { return _NoBarQty; } set { _NoBarQty = value; NotifyPropertyChanged("NoBarQty"); } }
        /// <summary>
        /// OrgAmt is a separate field from Amt and PriceOrg, and nothing here keeps them in step.
        /// </summary>
        private decimal _OrgAmt;
        public virtual decimal OrgAmt { get { return _OrgAmt; } set { _OrgAmt = value; NotifyPropertyChanged("OrgAmt"); } }
        private int _PackNo;
        public virtual int PackNo { get { return _PackNo; } set { _PackNo = value; NotifyPropertyChanged("PackNo"); } }
        /// <summary>
        /// PayTime starts as default(DateTime). Unlike PresentTime and CancelTime, no constructor
        /// here replaces that default with a fixed date.
        /// </summary>
        private DateTime _PayTime;
        public virtual DateTime PayTime { get { return _PayTime; } set { _PayTime = value; NotifyPropertyChanged("PayTime"); } }
        private int _RecNo;
        public virtual int RecNo { get { return _RecNo; } set { _RecNo = value; NotifyPropertyChanged("RecNo"); } }
        private string _Reserved;
        public virtual string Reserved { get { return _Reserved; } set { _Reserved = value; NotifyPropertyChanged("Reserved"); } }
        private int _SalePriceType;
        public virtual int SalePriceType { get { return _SalePriceType; } set { _SalePriceType = value; NotifyPropertyChanged("SalePriceType"); } }
        private int _isPass;
        public virtual int isPass { get { return _isPass; } set { _isPass = value; NotifyPropertyChanged("isPass"); } }
    }
}
