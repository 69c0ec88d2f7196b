/*
 * Holds one product's warning-quantity record as properties whose setters store the value and then
 * call NotifyPropertyChanged. The JObject constructor requires one token for id and copies the
 * other identifiers, the two quantities and the update stamp only when their tokens exist and have
 * non-blank text. leftOqty has no independent value: each read recomputes it from warnqty and
 * saleqty. The flags IsNew, IsWarnChange, Update and Selected, along with productName, Price,
 * WGridX, appupdateflag and the trailing block of properties, are never set by that constructor,
 * so they keep their defaults until a caller assigns them.
 */
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializable covers every private backing field below, including the cached _leftOqty; no
    /// field is excluded from serialization.
    /// </summary>
    [global::System.Serializable]
    public class ProductWarnInfo : NewClass
    {
        #region Property

        /// <summary>
        /// Stays false for records built from JSON, because the JObject constructor never assigns
        /// it.
        /// </summary>
        private bool _isNew;

        /// <summary>
        /// 是否新建
        /// </summary>
        public virtual bool IsNew
        {
            get
            {
                return this._isNew;
            }
            set
            {
                this._isNew = value;
                // The store happens before the notification call, so anything reading IsNew during
                // that call sees the new value. The call is made on every assignment, even when
                // the value is unchanged, and every setter in this class follows the same order.
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1447002794)) ^ 1446565004));
            }
        }

        /// <summary>
        /// The warnqty setter does not update this flag, so code that edits the warning quantity
        /// has to set it itself.
        /// </summary>
        private bool _isWarnChange;

        /// <summary>
        /// 预警数量是否变化
        /// </summary>
        public virtual bool IsWarnChange
        {
            get
            {
                return this._isWarnChange;
            }
            set
            {
                this._isWarnChange = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502) ^ 2131859078));
            }
        }

        /// <summary>
        /// Nothing in this class sets this flag from other changes. It only changes when a caller
        /// assigns it.
        /// </summary>
        private bool _update;

        /// <summary>
        /// 是否修改
        /// </summary>
        public virtual bool Update
        {
            get
            {
                return this._update;
            }
            set
            {
                this._update = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-79274683 ^ -2018818130 ^ 2095729851));
            }
        }

        /// <summary>
        /// Per-instance selection state that no other member here reads.
        /// </summary>
        private bool _selected;

        /// <summary>
        /// 是否选中
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return this._selected;
            }
            set
            {
                this._selected = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170225046));
            }
        }

        /// <summary>
        /// This is the only value the JObject constructor reads without a guard. A missing key
        /// therefore makes that constructor fail instead of leaving id at 0.
        /// </summary>
        private long _id;

        /// <summary>
        /// ID
        /// </summary>
        public virtual long id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-91352728 + 1410979662) ^ 1319630670));
            }
        }


        /// <summary>
        /// Remains 0 when the JSON has no usable token for it. The same holds for _spid, _specid
        /// and _productid below.
        /// </summary>
        private long _sid;

        /// <summary>
        /// SID
        /// </summary>
        public virtual long sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-970110377 ^ -970107933));
            }
        }


        /// <summary>
        /// Filled by the JObject constructor only when the guarded token is present and non-blank.
        /// </summary>
        private long _spid;

        /// <summary>
        /// SPID
        /// </summary>
        public virtual long spid
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1052746822 ^ 1052753400));
            }
        }


        /// <summary>
        /// Read as a long in the JObject constructor, the same way as sid and spid.
        /// </summary>
        private long _specid;

        /// <summary>
        /// SPECID
        /// </summary>
        public virtual long specid
        {
            get
            {
                return this._specid;
            }
            set
            {
                this._specid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1026195506 ^ 1026398496));
            }
        }


        /// <summary>
        /// The JObject constructor does not fill this, so a record built from JSON has a null name
        /// until a caller assigns one.
        /// </summary>
        private string _productName;

        /// <summary>
        /// 商品名称
        /// </summary>
        public virtual string productName
        {
            get
            {
                return this._productName;
            }
            set
            {
                this._productName = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2021651704 - -250700012) ^ -2022308976));
            }
        }


        /// <summary>
        /// Converted with ToObject&lt;long&gt;, so a token with non-numeric text passes the blank
        /// check but makes the constructor throw.
        /// </summary>
        private long _productid;

        /// <summary>
        /// 商品ID
        /// </summary>
        public virtual long productid
        {
            get
            {
                return this._productid;
            }
            set
            {
                this._productid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731448616));
            }
        }


        /// <summary>
        /// Decimal keeps fractional quantities exact. This is the minuend of the leftOqty
        /// calculation.
        /// </summary>
        private decimal _warnqty;

        /// <summary>
        /// 预警数量
        /// </summary>
        public virtual decimal warnqty
        {
            get
            {
                return this._warnqty;
            }
            set
            {
                this._warnqty = value;
                // Only one notification call is made here. Nothing signals that leftOqty, which
                // depends on this value, has changed as well.
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(853602643 ^ 854042589));
            }
        }


        /// <summary>
        /// This is the subtrahend of the leftOqty calculation. Its setter likewise makes one
        /// notification call and does not touch leftOqty.
        /// </summary>
        private decimal _saleqty;

        /// <summary>
        /// 已经售卖数量
        /// </summary>
        public virtual decimal saleqty
        {
            get
            {
                return this._saleqty;
            }
            set
            {
                this._saleqty = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-84318665 ^ 569175192 ^ -619521009));
            }
        }


        /// <summary>
        /// Holds the last computed remainder. It is overwritten on every read of leftOqty, so its
        /// stored value only matters to serialization or to direct field access.
        /// </summary>
        private decimal _leftOqty;

        /// <summary>
        /// 剩余数量
        /// </summary>
        public virtual decimal leftOqty
        {
            get
            {
                // Recomputes warnqty minus saleqty on every read and caches the result. For
                // example, 10 and 3 give 7, and 10 and 12 give -2, because nothing clamps the
                // result at zero.
                return this._leftOqty = (this._warnqty - this._saleqty);
            }
            set
            {
                // An assigned value lasts only until the next read. With warnqty 10 and saleqty 3,
                // setting 5 still reads back as 7, although this setter's notification call still
                // runs.
                this._leftOqty = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1995282544 ^ -1995098208));
            }
        }


        /// <summary>
        /// No constructor sets this, so it starts at 0.0.
        /// </summary>
        private double _wGridX;

        public virtual double WGridX
        {
            get
            {
                return this._wGridX;
            }
            set
            {
                this._wGridX = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1932186767 ^ 1932362301));
            }
        }


        /// <summary>
        /// The price is held as text. Nothing here parses, validates or formats it.
        /// </summary>
        private string _price;

        /// <summary>
        /// 价格
        /// </summary>
        public virtual string Price
        {
            get
            {
                return this._price;
            }
            set
            {
                this._price = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1619068812 ^ -1619401568));
            }
        }


        /// <summary>
        /// This is an int, unlike the long ids, and it is read with ToObject&lt;int&gt;. A JSON
        /// number outside int range therefore makes the constructor throw.
        /// </summary>
        private int _updateid;

        /// <summary>
        /// 修改人ID
        /// </summary>
        public virtual int updateid
        {
            get
            {
                return this._updateid;
            }
            set
            {
                this._updateid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301701423));
            }
        }


        /// <summary>
        /// Kept as a string. Nothing here converts it to a date or checks its format.
        /// </summary>
        private string _updatetime;

        /// <summary>
        /// 修改时间
        /// </summary>
        public virtual string updatetime
        {
            get
            {
                return this._updatetime;
            }
            set
            {
                this._updatetime = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(821117701 ^ 821124569));
            }
        }


        /// <summary>
        /// Not read from JSON. It stays 0 until a caller assigns it.
        /// </summary>
        private int _appupdateflag;

        /// <summary>
        /// 修改标志
        /// </summary>
        public virtual int appupdateflag
        {
            get
            {
                return this._appupdateflag;
            }
            set
            {
                this._appupdateflag = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558478553));
            }
        }

        #endregion

        /// <summary>
        /// Leaves every field at its default or initializer. The JObject constructor runs this
        /// first.
        /// </summary>
        public ProductWarnInfo()
        {
        }

        /// <summary>
        /// After chaining to the parameterless constructor, it assigns through the public setters.
        /// Each assignment made here therefore also makes its notification call during
        /// construction.
        /// </summary>
        public ProductWarnInfo(JObject item)
            : this()
        {
            // Unguarded: if the key is absent, the indexer yields null and the ToObject call
            // throws. A value that cannot convert to long also throws.
            this.id = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546622819)].ToObject<long>();
            // Each optional field uses this pattern: the looked-up token must exist and its
            // ToString text must not be null or whitespace before conversion. A JSON null or an
            // empty string gives blank text and leaves the field at its default.
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-91352728 + 1410979662) ^ 1319629058)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956428292)].ToString()))
            {
                this.sid = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1423232281 ^ -1788620334 ^ -1044970113)].ToObject<long>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-856794977 ^ -856800991)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2082827164 ^ 1635740240 ^ -492443766)].ToString()))
            {
                this.spid = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1730708764 ^ -2123649635 ^ -431804097)].ToObject<long>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-7400616 ^ -7861686)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1987583447 ^ 1988035781)].ToString()))
            {
                this.specid = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1437464442 ^ 1437265515)].ToObject<long>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755605985)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(797571752 ^ 797895374)].ToString()))
            {
                this.productid = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1609293630 ^ 1609355096)].ToObject<long>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926251776)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(493905581 ^ 494350371)].ToString()))
            {
                // Converted to decimal, so both whole and fractional JSON quantities are accepted.
                this.warnqty = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(272304374 + -1430059478) ^ -1158063698)].ToObject<decimal>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1932186767 ^ 1932362287)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1201275610 ^ 1201493114)].ToString()))
            {
                this.saleqty = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2123160014 ^ -778929430 ^ 1357253240)].ToObject<decimal>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1972100231)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(778854616 ^ 778794192)].ToString()))
            {
                // Same guard as above, but the conversion is to int.
                this.updateid = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1660839907 - -2132043019) ^ -501884698)].ToObject<int>();
            }
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1548958500 ^ -1548953088)] != null && !string.IsNullOrWhiteSpace(item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1752539932 ^ -1752546760)].ToString()))
            {
                // Taken with ToString rather than ToObject, so the stored text is whatever string
                // form the token produces.
                this.updatetime = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1447002794)) ^ 1447009398)].ToString();
            }
        }

        /// <summary>
        /// 沽清数据：商品编码、套餐/规格标记、状态
        /// </summary>
        private string _procode;
        /// <summary>
        /// These properties pass their own names as literal strings to NotifyPropertyChanged. None
        /// of them is assigned by the JObject constructor, so each holds null or 0 until set
        /// elsewhere.
        /// </summary>
        public virtual string procode { get { return _procode; } set { _procode = value; NotifyPropertyChanged("procode"); } }
        private string _uprodcode;
        public virtual string uprodcode { get { return _uprodcode; } set { _uprodcode = value; NotifyPropertyChanged("uprodcode"); } }
        private int _type;
        /// <summary>
        /// An int code whose values are not checked or interpreted anywhere in this class.
        /// </summary>
        public virtual int type { get { return _type; } set { _type = value; NotifyPropertyChanged("type"); } }
        private string _status;
        /// <summary>
        /// Status is a string rather than a number. No member here compares or restricts its value.
        /// </summary>
        public virtual string status { get { return _status; } set { _status = value; NotifyPropertyChanged("status"); } }
        private int _speCnt;
        /// <summary>
        /// speCnt, SaleType and StdSpecFlag are plain ints with no range checks and no link to each
        /// other here.
        /// </summary>
        public virtual int speCnt { get { return _speCnt; } set { _speCnt = value; NotifyPropertyChanged("speCnt"); } }
        private int _SaleType;
        public virtual int SaleType { get { return _SaleType; } set { _SaleType = value; NotifyPropertyChanged("SaleType"); } }
        private int _StdSpecFlag;
        public virtual int StdSpecFlag { get { return _StdSpecFlag; } set { _StdSpecFlag = value; NotifyPropertyChanged("StdSpecFlag"); } }
        private long _VipProdID;
        /// <summary>
        /// VipProdID and SuitID are longs that stay 0 unless assigned.
        /// </summary>
        public virtual long VipProdID { get { return _VipProdID; } set { _VipProdID = value; NotifyPropertyChanged("VipProdID"); } }
        private long _SuitID;
        public virtual long SuitID { get { return _SuitID; } set { _SuitID = value; NotifyPropertyChanged("SuitID"); } }
        private string _guid;
        /// <summary>
        /// Nothing here generates a value for guid, so it stays null until assigned.
        /// </summary>
        public virtual string guid { get { return _guid; } set { _guid = value; NotifyPropertyChanged("guid"); } }
    }
}
