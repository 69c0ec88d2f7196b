/**********************************
类名:          PrnUserDefReceiptInfo
功能描述：      自定义打印小票对象
***********************************/

using ZalroDex.Service;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Holds everything a custom receipt prints for one sale: header text, times, table and
    /// operator, to-go contact, amount breakdowns, detail lines, pay ways and member data. Every
    /// property setter stores the value in its backing field, then passes the property's own name
    /// to NotifyPropertyChanged. Three constructors fill the object. Two read a JObject. One builds
    /// it from sale records and database lookups. Serializable marks the type for .NET runtime
    /// serialization.
    /// </summary>
    [Serializable]
    public class PrnUserDefReceiptInfo : NewClass
    {
        /// <summary>
        /// Only the sale-record constructor assigns ID, copying masterInfo.ID. A receipt built from
        /// JSON keeps 0.
        /// </summary>
        private long _id = 0;
        public virtual long ID
        {
            get
            {
                return _id;
            }
            set
            {
                this._id = value;
                this.NotifyPropertyChanged("ID");
            }

        }
        /// <summary>
        /// Null until a constructor finds a value. The JSON constructors leave it null when their
        /// key is missing or blank.
        /// </summary>
        private string _billno = null;
        public virtual string BillNo
        {
            get
            {
                return this._billno;
            }
            set
            {
                this._billno = value;
                this.NotifyPropertyChanged("BillNo");
            }

        }

        /// <summary>
        /// None of the three constructors set this flag, so it reads false (its field below) until
        /// a caller assigns it.
        /// </summary>
        public virtual bool isNewPrePrint
        {
            get
            {
                return this._isNewPrePrint;
            }
            set
            {
                this._isNewPrePrint = value;
                this.NotifyPropertyChanged("isNewPrePrint");
            }

        }
        private bool _isNewPrePrint = false;
        /// <summary>
        /// QrCodePath, BQDAmount and BQDSerialNo start as empty strings and no constructor here
        /// assigns them, so readers see "" rather than null until they are set from outside.
        /// </summary>
        private string _qrCodePath = "";
        public virtual string QrCodePath
        {
            get
            {
                return this._qrCodePath;
            }
            set
            {
                this._qrCodePath = value;
                this.NotifyPropertyChanged("QrCodePath");
            }

        }
        private string _bqdAmount = "";
        public virtual string BQDAmount
        {
            get
            {
                return this._bqdAmount;
            }
            set
            {
                this._bqdAmount = value;
                this.NotifyPropertyChanged("BQDAmount");
            }

        }
        private string _bqdSerialNo = "";
        public virtual string BQDSerialNo
        {
            get
            {
                return this._bqdSerialNo;
            }
            set
            {
                this._bqdSerialNo = value;
                this.NotifyPropertyChanged("BQDSerialNo");
            }

        }
        /// <summary>
        /// Set only by the sale-record constructor, and only when masterInfo.ordernumber has
        /// non-whitespace text. In that case the order number is wrapped between two decoded text
        /// pieces. Otherwise it stays an empty string.
        /// </summary>
        private string _prnSaoMaTitle = "";
        public virtual string PrnSaoMaTitle
        {
            get
            {
                return this._prnSaoMaTitle;
            }
            set
            {
                this._prnSaoMaTitle = value;
                this.NotifyPropertyChanged("PrnSaoMaTitle");
            }
        }
        /// <summary>
        /// Stays null unless masterInfo.PrintReceiptType is exactly 1, in which case the
        /// sale-record constructor gives it a fixed decoded text. Neither JSON constructor sets it.
        /// </summary>
        private string _prnTitle = null;
        public virtual string PrnTitle
        {
            get
            {
                return this._prnTitle;
            }
            set
            {
                this._prnTitle = value;
                this.NotifyPropertyChanged("PrnTitle");
            }
        }
        /// <summary>
        /// Kept as preformatted text, not a DateTime. The sale-record constructor formats
        /// masterInfo.CreateTime with a decoded format string, and leaves this null when that time
        /// is default(DateTime).
        /// </summary>
        private string _createTime = null;
        public virtual string CreateTime
        {
            get
            {
                return this._createTime;
            }
            set
            {
                this._createTime = value;
                this.NotifyPropertyChanged("CreateTime");
            }
        }
        /// <summary>
        /// Same text form as CreateTime. The sale-record constructor fills it only when
        /// masterInfo.PayTime is not default(DateTime), and that same check gates SaleMinutes.
        /// </summary>
        private string _payTime = null;
        public virtual string PayTime
        {
            get
            {
                return this._payTime;
            }
            set
            {
                this._payTime = value;
                this.NotifyPropertyChanged("PayTime");
            }
        }
        private int _personNum = 0;
        public virtual int PersonNum
        {
            get
            {
                return this._personNum;
            }
            set
            {
                this._personNum = value;
                this.NotifyPropertyChanged("PersonNum");
            }
        }
        /// <summary>
        /// Empty string by default. The sale-record constructor fills it only when TableID is
        /// positive and a table with that ID exists.
        /// </summary>
        private string _tableName = "";
        public virtual string TableName
        {
            get
            {
                return this._tableName;
            }
            set
            {
                this._tableName = value;
                this.NotifyPropertyChanged("TableName");
            }
        }
        private int _operID = 0;
        public virtual int OperID
        {
            get
            {
                return this._operID;
            }
            set
            {
                this._operID = value;
                this.NotifyPropertyChanged("OperID");
            }
        }
        /// <summary>
        /// OperCode and OperName stay null when the cashier list is null or holds no user whose ID
        /// equals OperID.
        /// </summary>
        private string _operCode = null;
        public virtual string OperCode
        {
            get
            {
                return this._operCode;
            }
            set
            {
                this._operCode = value;
                this.NotifyPropertyChanged("OperCode");
            }
        }
        private string _operName = null;
        public virtual string OperName
        {
            get
            {
                return this._operName;
            }
            set
            {
                this._operName = value;
                this.NotifyPropertyChanged("OperName");
            }
        }
        /// <summary>
        /// The four ToGo fields are filled together by the sale-record constructor, and only for a
        /// to-go sale that also has a flow record. Otherwise all four remain null.
        /// </summary>
        private string _toGoUser = null;

        public virtual string ToGoUser
        {
            get
            {
                return this._toGoUser;
            }
            set
            {
                this._toGoUser = value;
                this.NotifyPropertyChanged("ToGoUser");
            }
        }
        private string _toGoCustomer = null;
        public virtual string ToGoCustomer
        {
            get
            {
                return this._toGoCustomer;
            }
            set
            {
                this._toGoCustomer = value;
                this.NotifyPropertyChanged("ToGoCustomer");
            }
        }
        private string _toGoAddress = null;
        public virtual string ToGoAddress
        {
            get
            {
                return this._toGoAddress;
            }
            set
            {
                this._toGoAddress = value;
                this.NotifyPropertyChanged("ToGoAddress");
            }
        }
        private string _toGoTel = null;

        public virtual string ToGoTel
        {
            get
            {
                return this._toGoTel;
            }
            set
            {
                this._toGoTel = value;
                this.NotifyPropertyChanged("ToGoTel");
            }
        }
        /// <summary>
        /// Amount fields are nullable but start at zero, so an unset amount reads as 0 rather than
        /// null. The sale-record constructor takes Amt from masterInfo.ReportTotaAmt, not from a
        /// sum over the detail lines.
        /// </summary>
        private decimal? _amt = decimal.Zero;
        public virtual decimal? Amt
        {
            get
            {
                return this._amt;
            }
            set
            {
                this._amt = value;
                this.NotifyPropertyChanged("Amt");
            }
        }
        private decimal? _dscAmt = decimal.Zero;
        public virtual decimal? DscAmt
        {
            get
            {
                return this._dscAmt;
            }
            set
            {
                this._dscAmt = value;
                this.NotifyPropertyChanged("DscAmt");
            }

        }
        private decimal? _presentAmt = decimal.Zero;
        public virtual decimal? PresentAmt
        {
            get
            {
                return this._presentAmt;
            }
            set
            {
                this._presentAmt = value;
                this.NotifyPropertyChanged("PresentAmt");
            }
        }
        /// <summary>
        /// Copied from masterInfo only in the sale-record constructor. Neither JSON constructor
        /// reads it, so a receipt built from JSON keeps 0.
        /// </summary>
        private decimal? _otherAmt = decimal.Zero;
        public virtual decimal? OtherAmt
        {
            get
            {
                return this._otherAmt;
            }
            set
            {
                this._otherAmt = value;
                this.NotifyPropertyChanged("OtherAmt");
            }
        }
        private decimal? _decAmt = decimal.Zero;
        public virtual decimal? DecAmt
        {
            get
            {
                return this._decAmt;
            }
            set
            {
                this._decAmt = value;
                this.NotifyPropertyChanged("DecAmt");
            }
        }
        private decimal? _rrAmt = decimal.Zero;
        public virtual decimal? RRAmt
        {
            get
            {
                return this._rrAmt;
            }
            set
            {
                this._rrAmt = value;
                this.NotifyPropertyChanged("RRAmt");
            }
        }
        /// <summary>
        /// Total of all reductions on the sale. Sale-record example: DscAmt 5, PresentAmt 3, DecAmt
        /// 0.5 and OtherAmt 1 give 9.5.
        /// </summary>
        private decimal? _reportTotalDscAmt = decimal.Zero;
        public virtual decimal? ReportTotalDscAmt
        {
            get
            {
                return this._reportTotalDscAmt;
            }
            set
            {
                this._reportTotalDscAmt = value;
                this.NotifyPropertyChanged("ReportTotalDscAmt");
            }
        }
        /// <summary>
        /// Member-price saving, summed per eligible line as (|PriceOrg| - |MPrice|) * |Qty|. The
        /// sale-record constructor resets it to 0 before its line loop.
        /// </summary>
        private decimal? _menberTotalDscAmt = decimal.Zero;
        public virtual decimal? MenberTotalDscAmt
        {
            get
            {
                return this._menberTotalDscAmt;
            }
            set
            {
                this._menberTotalDscAmt = value;
                this.NotifyPropertyChanged("MenberTotalDscAmt");
            }
        }
        /// <summary>
        /// Non-nullable total of MPrice * Qty over the printed lines. For products with no member
        /// price, MPrice falls back to PriceOrg.
        /// </summary>
        private decimal _vipPriceTotal = decimal.Zero;
        public virtual decimal VipPriceTotal
        {
            get
            {
                return this._vipPriceTotal;
            }
            set
            {
                this._vipPriceTotal = value;
                this.NotifyPropertyChanged("VipPriceTotal");
            }
        }
        /// <summary>
        /// RRAmt divided by PersonNum, rounded to two places with Math.Round's default
        /// midpoint-to-even rule.
        /// </summary>
        private decimal? _personSaleAmt = decimal.Zero;
        public virtual decimal? PersonSaleAmt
        {
            get
            {
                return this._personSaleAmt;
            }
            set
            {
                this._personSaleAmt = value;
                this.NotifyPropertyChanged("PersonSaleAmt");
            }
        }
        /// <summary>
        /// RRAmt plus ReportTotalDscAmt, which rebuilds the amount before reductions: 90.5 paid
        /// plus 9.5 of reductions gives 100.
        /// </summary>
        private decimal? _totalAmt = decimal.Zero;
        public virtual decimal? TotalAmt
        {
            get
            {
                return this._totalAmt;
            }
            set
            {
                this._totalAmt = value;
                this.NotifyPropertyChanged("TotalAmt");
            }
        }
        /// <summary>
        /// Sum of detail Qty rounded to three places, so negative return lines lower it. Stays 0
        /// when detailList is null.
        /// </summary>
        private decimal? _totalQty = decimal.Zero;
        public virtual decimal? TotalQty
        {
            get
            {
                return this._totalQty;
            }
            set
            {
                this._totalQty = value;
                this.NotifyPropertyChanged("TotalQty");
            }
        }
        /// <summary>
        /// Must start at zero. The sale-record constructor adds to it with +=, and adding to a null
        /// decimal? would leave it null for every line.
        /// </summary>
        private decimal? _originalTotalAmt = decimal.Zero;
        public virtual decimal? OriginalTotalAmt
        {
            get
            {
                return this._originalTotalAmt;
            }
            set
            {
                this._originalTotalAmt = value;
                this.NotifyPropertyChanged("OriginalTotalAmt");
            }
        }
        /// <summary>
        /// Absolute value of the summed RRAmt of negative-quantity lines. Lines of -10 and -5 give
        /// 15. Stays 0 when there are no returns.
        /// </summary>
        private decimal? _retTotalAmt = decimal.Zero;
        public virtual decimal? RetTotalAmt
        {
            get
            {
                return this._retTotalAmt;
            }
            set
            {
                this._retTotalAmt = value;
                this.NotifyPropertyChanged("RetTotalAmt");
            }
        }
        /// <summary>
        /// Whole minutes from CreateTime to PayTime. The int cast drops the fraction.
        /// </summary>
        private int _saleMinutes = 0;
        public virtual int SaleMinutes
        {
            get
            {
                return this._saleMinutes;
            }
            set
            {
                this._saleMinutes = value;
                this.NotifyPropertyChanged("SaleMinutes");
            }
        }
        /// <summary>
        /// In the sale-record constructor this holds the result of masterInfo.DeepClone. TableID
        /// and serveid are later read from it rather than from masterInfo.
        /// </summary>
        private saleMasterInfo _saleMasterInfo = null;
        public virtual saleMasterInfo saleMasterInfo
        {
            get
            {
                return this._saleMasterInfo;
            }
            set
            {
                this._saleMasterInfo = value;
                this.NotifyPropertyChanged("saleMasterInfo");
            }
        }
        /// <summary>
        /// Null until a constructor fills it. The sale-record constructor assigns a fresh list
        /// before adding lines, so after that constructor the property is not null.
        /// </summary>
        private List<saleDetailInfo> _saleDetailList = null;

        public virtual List<saleDetailInfo> SaleDetailList
        {
            get
            {
                return this._saleDetailList;
            }
            set
            {
                this._saleDetailList = value;
                this.NotifyPropertyChanged("SaleDetailList");
            }
        }
        private List<salePayWayInfo> _salePayWayList = null;
        public virtual List<salePayWayInfo> SalePayWayList
        {
            get
            {
                return this._salePayWayList;
            }
            set
            {
                this._salePayWayList = value;
                this.NotifyPropertyChanged("SalePayWayList");
            }

        }
        /// <summary>
        /// In the sale-record constructor, a sale without a usable member gets the result of
        /// GlobalData.modelInfo.DeepClone here instead of null.
        /// </summary>
        private memberInfo _memberInfo = null;
        public virtual memberInfo MemberInfo
        {
            get
            {
                return this._memberInfo;
            }
            set
            {
                this._memberInfo = value;
                this.NotifyPropertyChanged("MemberInfo");
            }
        }
        /// <summary>
        /// Points for this sale, taken from MemberPointHelper.CalcSalePoint. Stays 0 when there is
        /// no member or no point-earning detail line.
        /// </summary>
        private decimal _memberCurrentSalePoint = decimal.Zero;

        public virtual decimal MemberCurrentSalePoint
        {
            get
            {
                return this._memberCurrentSalePoint;
            }
            set
            {
                this._memberCurrentSalePoint = value;
                this.NotifyPropertyChanged("MemberCurrentSalePoint");
            }
        }
        /// <summary>
        /// Copied from masterInfo even when blank. PrnSaoMaTitle is built from it only when it has
        /// non-whitespace text.
        /// </summary>
        private string _ordernumber = null;
        public virtual string ordernumber
        {
            get
            {
                return this._ordernumber;
            }
            set
            {
                this._ordernumber = value;
                this.NotifyPropertyChanged("ordernumber");
            }
        }
        /// <summary>
        /// Empty unless the stored master record has a non-zero serveid. In that case it is filled
        /// by DbService.GetOperraterName.
        /// </summary>
        private string _waiterName = "";
        public virtual string WaiterName
        {
            get
            {
                return this._waiterName;
            }
            set
            {
                this._waiterName = value;
                this.NotifyPropertyChanged("WaiterName");
            }
        }
        /// <summary>
        /// Copied from masterInfo, then forced to 0 for takeout sales (TakeOut &gt; 0).
        /// </summary>
        private decimal? _serviceAmt = decimal.Zero;
        public virtual decimal? ServiceAmt
        {
            get
            {
                return this._serviceAmt;
            }
            set
            {
                this._serviceAmt = value;
                this.NotifyPropertyChanged("ServiceAmt");
            }

        }
        /// <summary>
        /// Taken from masterInfo.minsalesdiffamt in the sale-record constructor.
        /// </summary>
        private decimal? _minSaleDiffAmt = decimal.Zero;
        public virtual decimal? MinSaleDiffAmt
        {
            get
            {
                return this._minSaleDiffAmt;
            }
            set
            {
                this._minSaleDiffAmt = value;
                this.NotifyPropertyChanged("MinSaleDiffAmt");
            }
        }
        /// <summary>
        /// Leaves every field at its declared default: strings null or empty as initialised,
        /// amounts zero, and lists and member objects null.
        /// </summary>
        public PrnUserDefReceiptInfo()
        {

        }

        /// <summary>
        /// Fills properties from a JObject one key at a time, with every key text obtained from
        /// StringDecoder. A value is used only when its token exists and its text is not blank, so
        /// missing, empty or JSON-null values keep the field defaults. Scalars convert with
        /// ToObject. Nested objects and arrays go through JsonConvert or memberInfo's JObject
        /// constructor, and detail names get GetProductType's prefix. TotalAmt, TotalQty,
        /// OriginalTotalAmt, RetTotalAmt, OtherAmt, ID and the two titles are never read, so they
        /// keep their defaults.
        /// </summary>
        public PrnUserDefReceiptInfo(JObject item, int i)
        {
            // The JObject indexer returns null for a missing key. A JSON null comes back as a
            // token whose ToString is empty, so the IsNullOrWhiteSpace test catches it along with
            // blank strings.
            if (item[StringDecoder.Instance.Decode(unchecked(1547282068 + -739177282) ^ 808093154)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1609293630 ^ 1609296270)].ToString()))
            {
                this.BillNo = item[StringDecoder.Instance.Decode(-1505313199 ^ -792637446 ^ 1988609819)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(1201275610 ^ 1201473512)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-(1863142102)) ^ -1862946792)].ToString()))
            {
                this.CreateTime = item[StringDecoder.Instance.Decode(unchecked(-1901888068 - -1873848578) ^ -28105844)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(2137961983 ^ 172226751 ^ 1965705982)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-715587513 << 6 ^ 1447499390)].ToString()))
            {
                this.PayTime = item[StringDecoder.Instance.Decode(1755544455 ^ 1755610169)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(-1619068812 ^ -1619395224)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(919037772 ^ 918577744)].ToString()))
            {
                // ToObject<int> throws if the value cannot be converted. Nothing in this
                // constructor catches that, so a bad value ends construction with the exception.
                this.PersonNum = item[StringDecoder.Instance.Decode(877966167 ^ 877901387)].ToObject<int>();
            }
            if (item[StringDecoder.Instance.Decode(~-967139017 ^ 966943114)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(152882073 - 827726992) ^ -675180469)].ToString()))
            {
                this.TableName = item[StringDecoder.Instance.Decode(-205728044 ^ -205788778)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(unchecked(-1321073240 - 841696502) ^ 2131873710)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-1798343430 - 553916424) ^ 1942770670)].ToString()))
            {
                this.OperID = item[StringDecoder.Instance.Decode(1052746822 ^ 1052289882)].ToObject<int>();
            }
            if (item[StringDecoder.Instance.Decode(1932186767 ^ 1932368587)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-(-1536781661)) ^ 1537090329)].ToString()))
            {
                this.OperCode = item[StringDecoder.Instance.Decode(730917450 ^ 731358222)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(427746888 ^ 427403280)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-231619338 - -573989263) ^ 342845661)].ToString()))
            {
                this.OperName = item[StringDecoder.Instance.Decode(~-1437464442 ^ 1437251873)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(-2123160014 ^ -778929430 ^ 1357255348)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1052746822 ^ 1052305962)].ToString()))
            {
                this.ToGoUser = item[StringDecoder.Instance.Decode(1788918407 ^ -1239425108 ^ -591910073)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(1014093560 ^ 1014405240)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-1237288466 ^ -1236846738)].ToString()))
            {
                this.ToGoCustomer = item[StringDecoder.Instance.Decode(-595522639 ^ -595180239)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(-2005952033 ^ -2006395069)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-1657744694 ^ -1657299882)].ToString()))
            {
                this.ToGoAddress = item[StringDecoder.Instance.Decode(unchecked(-(-1393282815)) ^ 1393328227)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(~1827200324 ^ -1827640307)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(152882073 - 827726992) ^ -675159617)].ToString()))
            {
                this.ToGoTel = item[StringDecoder.Instance.Decode(1026195506 ^ 1026412164)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(783437531 ^ 783633193)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-366018527 ^ -366475821)].ToString()))
            {
                // A present value replaces the zero default. ToObject<decimal> yields a plain
                // decimal, which is stored into the nullable property.
                this.Amt = item[StringDecoder.Instance.Decode(853602643 ^ 854062241)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(unchecked(-1798343430 - 553916424) ^ 1942771982)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(272304374 + -1430059478) ^ -1158083876)].ToString()))
            {
                this.DscAmt = item[StringDecoder.Instance.Decode(~152060431 ^ -152520692)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(2136746716 << 3 ^ -85566864)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(1660839907 - -2132043019) ^ -501890946)].ToString()))
            {
                this.PresentAmt = item[StringDecoder.Instance.Decode(~-2059977829 ^ 2060437748)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(-1631943242 ^ -1631745132)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(48625501 ^ 48429439)].ToString()))
            {
                this.DecAmt = item[StringDecoder.Instance.Decode(1788918407 ^ -1239425108 ^ -591893751)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(-665091925 ^ -664991407)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-322483279 ^ -322846133)].ToString()))
            {
                this.RRAmt = item[StringDecoder.Instance.Decode(unchecked(2021651704 - -250700012) ^ -2022188002)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(-1476663072 ^ 929248564 ^ -1868590308)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(919037772 ^ 918563204)].ToString()))
            {
                this.ReportTotalDscAmt = item[StringDecoder.Instance.Decode(~-74286402 ^ 74107785)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(-515757550 >> 5 ^ -15900738)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(32247355 ^ 32194773)].ToString()))
            {
                this.PersonSaleAmt = item[StringDecoder.Instance.Decode(32247355 ^ 32194773)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(2137961983 ^ 172226751 ^ 1965687326)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(897941220 ^ 897724858)].ToString()))
            {
                this.SaleMinutes = item[StringDecoder.Instance.Decode(-2005952033 ^ -2006395263)].ToObject<int>();
            }
            if (item[StringDecoder.Instance.Decode(-473971603 ^ -474296783)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1893371979 ^ 1893702167)].ToString()))
            {
                JObject ctr = (JObject)item[StringDecoder.Instance.Decode(~1362267712 ^ -1362592797)];
                // The nested token is turned back into JSON text with ToString and deserialized by
                // JsonConvert. The JSON mapping of the saleMasterInfo type therefore decides which
                // fields get filled.
                this.saleMasterInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<saleMasterInfo>(item[StringDecoder.Instance.Decode(-463017529 << 1 ^ -926361134)].ToString());
            }
            if (item[StringDecoder.Instance.Decode(-904818320 ^ -904619072)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(427746888 ^ 427551992)].ToString()))
            {
                this.SaleDetailList = new List<saleDetailInfo>();
                // Deserializes the array text and copies it with ToList. The loop then prepends
                // GetProductType's tag to each line's ProductName, so a present line's name starts
                // with the present text.
                this.SaleDetailList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<saleDetailInfo>>(item[StringDecoder.Instance.Decode(-1631943242 ^ -1631613178)].ToString()).ToList();
                foreach (var scs in this.SaleDetailList)
                {
                    string sct = GetProductType(scs);
                    if (!string.IsNullOrWhiteSpace(sct))
                    {
                        scs.ProductName = sct + scs.ProductName;
                    }
                }
            }
            if (item[StringDecoder.Instance.Decode(2137961983 ^ 172226751 ^ 1965574032)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(778854616 ^ 778660360)].ToString()))
            {
                // Pay ways are deserialized the same way, but their names are not tagged.
                this.SalePayWayList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<salePayWayInfo>>(item[StringDecoder.Instance.Decode(unchecked(1660839907 - -2132043019) ^ -501758402)].ToString()).ToList();
            }
            if (item[StringDecoder.Instance.Decode(unchecked(-(356217232)) ^ -356324944)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-(-1670387989)) ^ 1670807253)].ToString()))
            {
                JObject ca = (JObject)item[StringDecoder.Instance.Decode(unchecked(-(-1536781661)) ^ 1537149597)];
                // The cast needs an object token; an array or plain value makes it throw
                // InvalidCastException. memberInfo's own JObject constructor then reads the member
                // fields.
                this.MemberInfo = new memberInfo(ca);
            }
            if (item[StringDecoder.Instance.Decode(-205728044 ^ -205809332)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1987583447 ^ 1988055631)].ToString()))
            {
                this.MemberCurrentSalePoint = item[StringDecoder.Instance.Decode(32247355 ^ 32194979)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(~170015733 ^ -170226750)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(48625501 ^ 48412821)].ToString()))
            {
                this.ordernumber = item[StringDecoder.Instance.Decode(1730708764 ^ -2123649635 ^ -431724727)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(unchecked(1660839907 - -2132043019) ^ -501978036)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(272304374 + -1430059478) ^ -1158107262)].ToString()))
            {
                this.ServiceAmt = item[StringDecoder.Instance.Decode(797571752 ^ 797923850)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(unchecked(-163186110 - 818411546) ^ -981907384)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-1028686033 << 4 ^ 720418960)].ToString()))
            {
                this.MinSaleDiffAmt = item[StringDecoder.Instance.Decode(-1393908339 ^ -342608648 ^ 1199168277)].ToObject<decimal>();
            }
        }
        /// <summary>
        /// Chooses a name prefix for one detail line. Five separate ifs run in order, and each
        /// match overwrites the previous one, so the last matching test wins. The table-mode return
        /// tag beats present, present beats discount, discount beats special price, and special
        /// price beats CurFlag. Example: a line with SpecpriceFlag 1 and PresentFlag 1 gets the
        /// present text. With no match the result is "".
        /// </summary>
        public string GetProductType(saleDetailInfo info)
        {
            string productType = "";
            try
            {
                if (info.CurFlag == 1)
                {
                    productType = StringDecoder.Instance.Decode(1014093560 ^ 1014405402);
                }
                if (info.SpecpriceFlag == 1)
                {
                    productType = StringDecoder.Instance.Decode(-515757550 >> 5 ^ -15850520);
                }
                // Discount counts as a reduction only when it lies strictly between 0 and 100. A
                // line with Discount 100 or 0 and DscAmt 0 gets no discount tag, while Discount 90
                // does.
                if (info.DscAmt > 0 || (info.Discount > 0 && info.Discount < 100))
                {
                    productType = StringDecoder.Instance.Decode(2034057018 ^ 2033782264);
                }
                if (info.PresentFlag == 1)
                {
                    productType = StringDecoder.Instance.Decode(1231295656 ^ 616302344 ^ 1843142926);
                }
                // Reads the table display mode through BaseService for every line checked. A
                // negative Qty is tagged only when that mode matches the decoded text.
                if (BaseService.GetShowTableMode(GlobalData.SID) == StringDecoder.Instance.Decode(-595522639 ^ -595521367) && info.Qty < 0)
                {
                    productType = StringDecoder.Instance.Decode(-1657744694 ^ -1657479144);
                }
            }
            catch (Exception ex)
            {
                // Logs a decoded prefix plus the exception message and does not rethrow. The
                // method then returns whatever text was chosen before the failure, which for a
                // null info is "".
                LogHelper.NotesToFile(StringDecoder.Instance.Decode(897941220 ^ 897611100) + ex.Message);
            }
            return productType;
        }
        /// <summary>
        /// Reads the same properties in the same order as the two-argument JObject constructor,
        /// with the same exists-and-non-blank test, and also gets its key texts from StringDecoder.
        /// Values it does not find keep their field defaults, and detail names get the
        /// GetProductType prefix here too.
        /// </summary>
        public PrnUserDefReceiptInfo(JObject item)
        {


            if (item[StringDecoder.Instance.Decode(-1755853253 ^ -1755842421)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(~1827200324 ^ -1827204085)].ToString()))
            {
                this.BillNo = item[StringDecoder.Instance.Decode(-499796386 ^ -499810066)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(1231295656 ^ 616302344 ^ 1843336850)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-1257003718 ^ -1095951098 ^ 196721934)].ToString()))
            {
                this.CreateTime = item[StringDecoder.Instance.Decode(~-1906676256 ^ 1906480941)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(-665091925 ^ -665024747)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-91352728 + 1410979662) ^ 1319169800)].ToString()))
            {
                this.PayTime = item[StringDecoder.Instance.Decode(778854616 ^ 778790758)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(-79274683 ^ -2018818130 ^ 2095718391)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1788918407 ^ -1239425108 ^ -591896521)].ToString()))
            {
                this.PersonNum = item[StringDecoder.Instance.Decode(-346378035 ^ -346180143)].ToObject<int>();
            }
            if (item[StringDecoder.Instance.Decode(-1257003718 ^ -1095951098 ^ 196708222)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(2113564 - 1349080554) ^ -1347299984)].ToString()))
            {
                this.TableName = item[StringDecoder.Instance.Decode(245842632 ^ 245398922)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(~-967877185 ^ 968338780)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1788918407 ^ -1239425108 ^ -591893961)].ToString()))
            {
                this.OperID = item[StringDecoder.Instance.Decode(unchecked(272304374 + -1430059478) ^ -1158086596)].ToObject<int>();
            }
            if (item[StringDecoder.Instance.Decode(-1357550151 ^ -1357765635)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(~-638688398 ^ 639029961)].ToString()))
            {
                this.OperCode = item[StringDecoder.Instance.Decode(unchecked(-163186110 - 818411546) ^ -981906324)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(1932186767 ^ 1932368599)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-546624155 ^ -546544835)].ToString()))
            {
                this.OperName = item[StringDecoder.Instance.Decode(-473971603 ^ -474445259)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(unchecked(2021651704 - -250700012) ^ -2022302840)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-(-1447002794)) ^ 1446563014)].ToString()))
            {
                this.ToGoUser = item[StringDecoder.Instance.Decode(unchecked(1660839907 - -2132043019) ^ -501906814)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(-473971603 ^ -474445075)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-79274683 ^ -2018818130 ^ 2095731819)].ToString()))
            {
                this.ToGoCustomer = item[StringDecoder.Instance.Decode(-856794977 ^ -857139681)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(~-74286402 ^ 74107869)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-177202488 ^ -176729004)].ToString()))
            {
                this.ToGoAddress = item[StringDecoder.Instance.Decode(-334522638 ^ -334964626)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(245842632 ^ 245369982)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(919037772 ^ 918563322)].ToString()))
            {
                this.ToGoTel = item[StringDecoder.Instance.Decode(-1476663072 ^ 929248564 ^ -1868590238)].ToObject<string>();
            }

            if (item[StringDecoder.Instance.Decode(unchecked(-(356217232)) ^ -356283518)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(-1901888068 - -1873848578) ^ -28105908)].ToString()))
            {
                this.Amt = item[StringDecoder.Instance.Decode(955375710 ^ 955704748)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(1609293630 ^ 1609358018)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(2034057018 ^ 2033859270)].ToString()))
            {
                this.DscAmt = item[StringDecoder.Instance.Decode(1171221285 << 6 ^ 1943915708)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(unchecked(1660839907 - -2132043019) ^ -501890946)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-346378035 ^ -346178467)].ToString()))
            {
                this.PresentAmt = item[StringDecoder.Instance.Decode(-1619068812 ^ -1619397404)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(unchecked(2021651704 - -250700012) ^ -2022286394)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(~-979574087 ^ 979637092)].ToString()))
            {
                this.DecAmt = item[StringDecoder.Instance.Decode(853602643 ^ 854065009)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(~170015733 ^ -170177040)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(451824431 ^ 451461845)].ToString()))
            {
                this.RRAmt = item[StringDecoder.Instance.Decode(-1657744694 ^ -1657382096)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(-1219561468 ^ -1219905844)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(427746888 ^ 427403392)].ToString()))
            {
                this.ReportTotalDscAmt = item[StringDecoder.Instance.Decode(1932186767 ^ 1932368455)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(1932186767 ^ 1932368481)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-956426680 ^ -956737370)].ToString()))
            {
                this.PersonSaleAmt = item[StringDecoder.Instance.Decode(260099690 ^ 260538500)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(unchecked(152882073 - 827726992) ^ -675159977)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(74391441 << 2 ^ 297480474)].ToString()))
            {
                this.SaleMinutes = item[StringDecoder.Instance.Decode(-7400616 ^ -7840762)].ToObject<int>();
            }
            if (item[StringDecoder.Instance.Decode(1446293685 ^ 1446248397)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(~1362267712 ^ -1362477369)].ToString()))
            {
                JObject r8a = (JObject)item[StringDecoder.Instance.Decode(unchecked(2021651704 - -250700012) ^ -2022303076)];
                this.saleMasterInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<saleMasterInfo>(item[StringDecoder.Instance.Decode(unchecked(2113564 - 1349080554) ^ -1347312310)].ToString());
            }
            if (item[StringDecoder.Instance.Decode(~-638688398 ^ 638883389)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(1052746822 ^ 1052421878)].ToString()))
            {
                this.SaleDetailList = new List<saleDetailInfo>();
                // ToList builds a list from the deserialized one. The loop below then edits
                // ProductName on those items in place.
                this.SaleDetailList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<saleDetailInfo>>(item[StringDecoder.Instance.Decode(-956426680 ^ -956621576)].ToString()).ToList();
                foreach (var r8b in this.SaleDetailList)
                {
                    string Discription = GetProductType(r8b);
                    if (!string.IsNullOrWhiteSpace(Discription))
                    {
                        r8b.ProductName = Discription + r8b.ProductName;
                    }
                }
            }
            if (item[StringDecoder.Instance.Decode(1423232281 ^ -1788620334 ^ -1045293541)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-84318665 ^ 569175192 ^ -619675521)].ToString()))
            {
                SalePayWayList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<salePayWayInfo>>(item[StringDecoder.Instance.Decode(1609293630 ^ 1609487854)].ToString()).ToList();
            }
            if (item[StringDecoder.Instance.Decode(-715587513 << 6 ^ 1447458304)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(unchecked(2113564 - 1349080554) ^ -1347383822)].ToString()))
            {
                JObject r8c = (JObject)item[StringDecoder.Instance.Decode(unchecked(-(-1447002794)) ^ 1446634858)];
                MemberInfo = new memberInfo(r8c);
            }
            if (item[StringDecoder.Instance.Decode(unchecked(-(-1670387989)) ^ 1670862477)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-177202488 ^ -176728752)].ToString()))
            {
                MemberCurrentSalePoint = item[StringDecoder.Instance.Decode(-2082827164 ^ 1635740240 ^ -492654164)].ToObject<decimal>();
            }

            if (item[StringDecoder.Instance.Decode(1223298926 ^ 1223309420)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-275751573 ^ -275748247)].ToString()))
            {
                ordernumber = item[StringDecoder.Instance.Decode(1014093560 ^ 1014096378)].ToObject<string>();
            }
            if (item[StringDecoder.Instance.Decode(797571752 ^ 797923850)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-346378035 ^ -346288017)].ToString()))
            {
                ServiceAmt = item[StringDecoder.Instance.Decode(-322483279 ^ -322835693)].ToObject<decimal>();
            }
            if (item[StringDecoder.Instance.Decode(-899077481 ^ -898735881)] != null && !string.IsNullOrWhiteSpace(item[StringDecoder.Instance.Decode(-1619068812 ^ -1619414508)].ToString()))
            {
                MinSaleDiffAmt = item[StringDecoder.Instance.Decode(~-1906676256 ^ 1906497663)].ToObject<decimal>();
            }
        }
        /// <summary>
        /// Builds the receipt from live sale records, and the order of steps matters. Master fields
        /// and database lookups come first. Member points come next and need the raw detailList and
        /// paywayList. The detail list is then copied or merged. Only after that are names tagged
        /// and per-line totals summed, so the tags never split merge groups. IsRePrint decides
        /// whether the member's point balance is adjusted or the stored balance is restored from a
        /// pay way.
        /// </summary>
        public PrnUserDefReceiptInfo(saleMasterInfo masterInfo, List<saleDetailInfo> detailList, List<salePayWayInfo> paywayList, memberInfo memberInfo, togoflowInfo toGoFlowInfo, bool IsRePrint)
        {
            this.BillNo = masterInfo.BillNo;
            this.ID = masterInfo.ID;
            // Later steps read TableID and serveid from this stored result, not from masterInfo.
            this.saleMasterInfo = masterInfo.DeepClone<saleMasterInfo>();
            // default(DateTime) is DateTime.MinValue. An unset time leaves the text null instead
            // of formatting a year-one date.
            if (masterInfo.CreateTime != default(DateTime))
            {
                this.CreateTime = masterInfo.CreateTime.ToString(StringDecoder.Instance.Decode(-148279062 ^ 514179842 ^ -376666470));
            }
            if (detailList != null)
            {
                // Math.Round to three places uses midpoint-to-even. Quantities 1.5, 2 and -0.25
                // sum to 3.25.
                this.TotalQty = Math.Round(detailList.Sum((a) => a.Qty), 3);
            }
            if (masterInfo.PayTime != default(DateTime))
            {
                this.PayTime = masterInfo.PayTime.ToString(StringDecoder.Instance.Decode(-473971603 ^ -473960161));
                // Elapsed time is PayTime minus CreateTime. PayTime 12:45:50 and CreateTime
                // 12:00:00 give 45.83 minutes, which the cast turns into 45.
                TimeSpan timeSpan = masterInfo.PayTime - masterInfo.CreateTime;
                this.SaleMinutes = (int)(timeSpan.TotalMinutes);
            }
            List<tableInfo> tableList = null;
            // Table data is fetched only for a positive TableID. The first table with a matching
            // ID supplies the name; if none matches, the name stays empty.
            if (this.saleMasterInfo.TableID > 0)
            {
                tableList = DbService.QueryTableInfo(GlobalData.SID);

                tableInfo tableInfoa = tableList.FirstOrDefault(a => a.ID == this.saleMasterInfo.TableID);
                if (tableInfoa != null)
                {
                    this.TableName = tableInfoa.Name;
                }
            }
            this.PersonNum = masterInfo.PersonNum;
            this.OperID = masterInfo.OperID;
            // The cashier list is fetched with GlobalData.SID on every construction. OperCode and
            // OperName come from the first user whose ID equals the OperID copied just above.
            List<userInfo> userList = DbService.GetCashUserList(GlobalData.SID);
            if (userList != null)
            {
                userInfo oper = userList.FirstOrDefault(a => a.ID == OperID);
                if (oper != null)
                {
                    this.OperCode = oper.Code;
                    this.OperName = oper.Name;
                }
            }
            this.Amt = masterInfo.ReportTotaAmt;
            this.RRAmt = masterInfo.RRAmt;
            // The three nullable reductions are summed and cast to decimal first, and OtherAmt is
            // then added to that result.
            this.ReportTotalDscAmt = (decimal)(masterInfo.DscAmt + masterInfo.PresentAmt + masterInfo.DecAmt) + masterInfo.OtherAmt;

            this.OtherAmt = masterInfo.OtherAmt;
            this.DecAmt = masterInfo.DecAmt;
            this.PresentAmt = masterInfo.PresentAmt;
            this.DscAmt = masterInfo.DscAmt;
            this.ServiceAmt = masterInfo.ServiceAmt;
            this.MinSaleDiffAmt = masterInfo.minsalesdiffamt;

            // Runs after the copy above, so a takeout sale ends with a ServiceAmt of 0 whatever
            // masterInfo held.
            if (masterInfo.TakeOut > 0)
            {
                this.ServiceAmt = 0;
            }

            // Guards the division. RRAmt 100 over 3 persons is 33.333..., which rounds to 33.33. A
            // PersonNum of 0 leaves the default 0.
            if (this.PersonNum != 0)
            {
                this.PersonSaleAmt = Math.Round((decimal)(this.RRAmt / PersonNum), 2);
            }

            // Needs both a positive ToGoFlag and a flow record. If either is missing, the four
            // ToGo fields stay null.
            if (masterInfo.ToGoFlag > 0 && toGoFlowInfo != null)
            {
                this.ToGoUser = toGoFlowInfo.ToGoUser;
                this.ToGoTel = toGoFlowInfo.Mobile;
                this.ToGoCustomer = toGoFlowInfo.Name;
                this.ToGoAddress = toGoFlowInfo.Address;
            }

            if (masterInfo.PrintReceiptType == 1)
            {
                this.PrnTitle = StringDecoder.Instance.Decode(427746888 ^ 427454166);
            }

            // Member handling needs both a positive MemberID and a member record. Points are
            // computed only when at least one detail line has PointFlag 1.
            if (masterInfo.MemberID > 0 && memberInfo != null)
            {
                this.MemberInfo = memberInfo.DeepClone<memberInfo>();
                if (detailList != null && detailList.Where((c) => c.PointFlag == 1).Count() > 0)
                {
                    // rrPercent is the share of the paid amount that earns points. It stays 1 when
                    // paywayList is null, when every pay way earns points, or when RRAmt is 0,
                    // which avoids a division by zero. Example: RRAmt 100 paid as 60 with
                    // PointFlag 1 and 40 without gives 0.6.
                    decimal rrPercent = 1;
                    if (paywayList != null)
                    {
                        if (paywayList.Where((c) => c.PointFlag != 1).Count() > 0 && masterInfo.RRAmt != 0)
                        {
                            rrPercent = (decimal)(paywayList.Where((c) => c.PointFlag == 1).Sum((s) => s.RRAmt) / masterInfo.RRAmt);
                        }
                    }
                    // The base amount is the RRAmt of point-earning lines minus the master DecAmt.
                    // Lines of 50 and 30 with DecAmt 0.5 give 79.5. A negative result is clamped
                    // to 0 only for a positive RRAmt, so a sale with RRAmt of 0 or less keeps a
                    // negative base.
                    decimal leiji = detailList.Where((c) => c.PointFlag == 1).Sum((s) => s.RRAmt) - masterInfo.DecAmt.Value;
                    if (masterInfo.RRAmt.Value > 0 && leiji < 0)
                    {
                        leiji = 0;
                    }
                    // CalcSalePoint receives the member ID, the base amount and rrPercent.
                    this.MemberCurrentSalePoint = MemberPointHelper.Instance.CalcSalePoint(masterInfo.MemberID, leiji, rrPercent);
                    // On a first print, the earned points change NowZF on this receipt's member
                    // object: they are subtracted for SaleType 2 and added otherwise. A reprint
                    // leaves NowZF as the member record has it.
                    if (!IsRePrint && this.MemberCurrentSalePoint != 0)
                    {
                        if (masterInfo.SaleType == 2)
                        {
                            this.MemberInfo.NowZF -= this.MemberCurrentSalePoint;
                        }
                        else
                        {
                            this.MemberInfo.NowZF += this.MemberCurrentSalePoint;
                        }
                    }
                }
                // On a reprint, NowMoney is replaced by the MemberNowMoney of the first pay way
                // whose MemberID equals the member's ID, provided that value is not null.
                if (IsRePrint && paywayList != null)
                {
                    salePayWayInfo payWay = paywayList.FirstOrDefault((a) => a.MemberID == this.MemberInfo.ID);
                    if (payWay != null && payWay.MemberNowMoney != null)
                    {
                        this.MemberInfo.NowMoney = payWay.MemberNowMoney;
                    }

                }
            }

            // Any sale still without a member object, including a member sale whose record was
            // null, gets the result of GlobalData.modelInfo.DeepClone.
            if (this.MemberInfo == null)
            {
                this.MemberInfo = GlobalData.modelInfo.DeepClone<memberInfo>();
            }

            // A null detailList is logged with a decoded message.
            if (detailList == null)
            {
                LogHelper.NotesToFile(StringDecoder.Instance.Decode(-1631943242 ^ -1631729062));
            }
            // When ReceiptNoPrnRet equals the decoded setting value, lines that share ProductID,
            // SpecID, PresentFlag, MemoDesc and ProductName are merged into one. Otherwise each
            // line is copied as it is. Grouping runs on the untagged names, before the
            // GetProductType prefixes are added further down.
            this.SaleDetailList = new List<saleDetailInfo>();
            if (GlobalData.SysParainfo.ReceiptNoPrnRet == StringDecoder.Instance.Decode(-1759092418 << 4 ^ 1919289592))
            {
                // Anonymous-type keys compare all five members by value, and GroupBy keeps groups
                // in order of first appearance. Each merged line therefore starts as a copy of the
                // first original line in its group.
                List<saleDetailInfo> details = detailList.GroupBy(c => new
                {
                    productid = c.ProductID,
                    specid = c.SpecID,
                    presentflag = c.PresentFlag,
                    memodesc = c.MemoDesc,
                    productname = c.ProductName
                }).Select((g) => g.First()).ToList();
                if (details != null)
                {
                    foreach (var item in details)
                    {
                        this.SaleDetailList.Add(item.DeepClone<saleDetailInfo>());
                    }
                    // A second grouping over the same key builds the totals. The group's largest
                    // and smallest Price show whether all its lines had the same price.
                    var result = detailList.GroupBy(c => new
                    {
                        productid = c.ProductID,
                        specid = c.SpecID,
                        presentflag = c.PresentFlag,
                        memodesc = c.MemoDesc,
                        productname = c.ProductName
                    }).Select((g) => new
                    {
                        g.Key,
                        QtySum = g.Sum(t => t.Qty),
                        AmtSum = g.Sum(t => t.Amt),
                        RrAmtSum = g.Sum(t => t.RRAmt),
                        AddAmtSum = g.Sum(t => t.AddAmt),
                        DscAmtSum = g.Sum(t => t.DscAmt),
                        PresentAmtSum = g.Sum(t => t.PresentAmt),
                        OtherAmtSum = g.Sum(t => t.OtherAmt),
                        DecAmtSum = g.Sum(t => t.DecAmt),
                        maxPrice = g.Max(t => t.Price),
                        minPrice = g.Min(t => t.Price),
                    }
                    ).ToList();
                    if (result != null)
                    {
                        foreach (var detail in this.SaleDetailList)
                        {
                            // Finds the totals for a merged line by matching all five key parts
                            // with ==. Strings compare by content, so this finds the group the
                            // line came from. Example: Qty 3 Amt 30 and Qty -1 Amt -10 of one
                            // product become Qty 2 Amt 20.
                            var sums = result.FirstOrDefault(c => c.Key.productid == detail.ProductID && c.Key.specid == detail.SpecID && c.Key.presentflag == detail.PresentFlag && c.Key.memodesc == detail.MemoDesc && c.Key.productname == detail.ProductName);
                            if (sums != null)
                            {
                                detail.Qty = sums.QtySum;
                                detail.Amt = sums.AmtSum;
                                detail.RRAmt = sums.RrAmtSum;
                                detail.AddAmt = sums.AddAmtSum;
                                detail.DscAmt = sums.DscAmtSum;
                                detail.PresentAmt = sums.PresentAmtSum;
                                detail.OtherAmt = sums.OtherAmtSum;
                                detail.DecAmt = sums.DecAmtSum;
                                // If the grouped lines had different prices, the unit price
                                // becomes Amt / Qty rounded to cents, half to even.
                                // Example: amounts 10 and 12.5 for 1 each give 22.5 / 2 = 11.25.
                                // PriceOrg is set to match so later totals use the same price.
                                // Identical prices are kept as they were. Qty 0 is skipped to
                                // avoid dividing by zero.
                                if (sums.maxPrice != sums.minPrice && detail.Qty != 0)
                                {
                                    detail.Price = Math.Round(detail.Amt / detail.Qty, 2);
                                    detail.PriceOrg = detail.Price;
                                }
                            }
                        }
                        // Drops merged lines whose quantities cancel out, such as 2 sold and 2
                        // returned. Walking from the end keeps RemoveAt from shifting indexes not
                        // yet visited.
                        for (int i = this.SaleDetailList.Count - 1; i >= 0; i--)
                        {
                            if (this.SaleDetailList[i].Qty == 0)
                            {
                                this.SaleDetailList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            else
            {
                // Without merging, each original line is added through DeepClone in its original
                // order.
                foreach (var item in detailList)
                {
                    this.SaleDetailList.Add(item.DeepClone<saleDetailInfo>());
                }
            }
            // Reads the original detailList, not the merged copy, so returns still count when
            // merging cancelled them out. The local variable shares the property's name;
            // this.RetTotalAmt is the property.
            decimal RetTotalAmt = detailList.Where(c => c.Qty < 0).Sum((t) => t.RRAmt);
            if (RetTotalAmt != 0)
            {
                this.RetTotalAmt = Math.Abs(RetTotalAmt);
            }

            // RRAmt plus all reductions. Because both operands are nullable, a null RRAmt makes
            // the sum null.
            this.TotalAmt = masterInfo.RRAmt + this.ReportTotalDscAmt;
            // Both totals are reset before the per-line loop adds to them.
            this.MenberTotalDscAmt = 0;
            this.VipPriceTotal = 0;

            bool vipPriceUse = false;
            // Member prices count as a saving only when the member's type has PrefeType 1. The
            // type is looked up with GlobalData.StoreID and the member's TypeID.
            if (masterInfo.MemberID > 0 && memberInfo != null)
            {
                memberTypeInfo memberTypeInfo = DbService.GetMemberTypeInfo(GlobalData.StoreID, memberInfo.TypeID);
                if (memberTypeInfo != null && memberTypeInfo.PrefeType == 1)
                {
                    vipPriceUse = true;
                }
            }
            if (this.SaleDetailList.Count() > 0)
            {
                foreach (var item in this.SaleDetailList)
                {
                    // Names get their tag here, after any merging, on the receipt's own copies.
                    string Discription = GetProductType(item);
                    if (!string.IsNullOrWhiteSpace(Discription))
                    {
                        item.ProductName = Discription + item.ProductName;
                    }
                    // MPrice is fetched from DbService for each line by ProductID and SpecID,
                    // overwriting whatever the line held.
                    item.MPrice = DbService.GetMPrice(item.ProductID, item.SpecID);
                    if (vipPriceUse && item.MPrice > 0)
                    {
                        // The saving counts only for lines sold at plain price: not CurFlag, not
                        // special price, not in a suit group (SuitGroupID 0), not promotion, and
                        // Discount exactly 100. Example: PriceOrg 20, MPrice 18 and Qty 3 add 6.
                        // Because absolute values are used, return lines add a positive saving
                        // too.
                        if (item.CurFlag != 1 && item.SpecpriceFlag != 1 && item.SuitGroupID == 0 && item.PromFlag != 1 && item.Discount == 100)
                        {
                            decimal VipPrice = (Math.Abs(item.PriceOrg) - Math.Abs(item.MPrice)) * Math.Abs(item.Qty);
                            this.MenberTotalDscAmt += VipPrice;
                        }
                    }
                    // Runs after the saving check. Products without a member price therefore add
                    // nothing to MenberTotalDscAmt, but they use PriceOrg in VipPriceTotal.
                    if (item.MPrice <= 0)
                    {
                        item.MPrice = item.PriceOrg;
                    }

                    // Signed Qty makes return lines subtract. OriginalTotalAmt uses the actual
                    // Price for special-price or promotion lines and PriceOrg otherwise, plus
                    // AddAmt. PriceOrg 20, Qty 2 and AddAmt 3 add 43.
                    this.VipPriceTotal += item.MPrice * item.Qty;
                    if (item.SpecpriceFlag == 1 || item.PromFlag == 1)
                    {
                        this.OriginalTotalAmt += Math.Abs(item.Price) * item.Qty + item.AddAmt;
                    }
                    else
                    {
                        this.OriginalTotalAmt += Math.Abs(item.PriceOrg) * item.Qty + item.AddAmt;
                    }
                }
            }

            // SalePayWayList becomes a new list holding paywayList's items. It is empty when
            // paywayList is null or empty.
            this.SalePayWayList = new List<salePayWayInfo>();
            if (paywayList != null && paywayList.Count > 0)
            {
                this.SalePayWayList.AddRange(paywayList);
            }
            this.ordernumber = masterInfo.ordernumber;
            if (!string.IsNullOrWhiteSpace(masterInfo.ordernumber))
            {
                // The order number is placed between two decoded text pieces.
                this.PrnSaoMaTitle = StringDecoder.Instance.Decode(2136746716 << 3 ^ -85598664) + masterInfo.ordernumber + StringDecoder.Instance.Decode(-84318665 ^ 569175192 ^ -619409299);
            }
            // Reads serveid from the stored master object. The waiter name is looked up by
            // serveid's text form, with a second argument of 1.
            if (this.saleMasterInfo.serveid != 0)
            {
                this.WaiterName = DbService.GetOperraterName(this.saleMasterInfo.serveid.ToString(), 1);
            }
        }
    }

}
