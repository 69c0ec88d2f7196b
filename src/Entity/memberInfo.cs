/*
 * Holds one member card's data and raises NotifyPropertyChanged (defined outside this class)
 * whenever a stored value is set, so bound views can refresh. The JObject constructor copies
 * lowercase JSON keys into the properties. Missing keys, and for most numeric and date keys empty
 * strings, leave the field initializers in place. The NowMoney setter records the first balance it
 * receives in orgnowmoney. AllSaleMoney is computed from AllAddMoney and NowMoney, so both of
 * those setters also raise a notification for it. The trailing alias properties and
 * todaysalecountText read through to other stored values instead of keeping their own.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializable lets the object, including every backing field listed below, go through .NET
    /// formatter-based serialization.
    /// </summary>
    [Serializable]
    public class memberInfo : NewClass
    {
        /// <summary>
        /// Seq is never filled from JSON, so it stays 0 unless a caller assigns it.
        /// </summary>
        private System.Int32 _seq = 0;
        private System.Int32 _id = 0;
        private System.Int64 _sid = 0;
        private System.Int64 _spid = 0;
        private System.String _cardno = null;
        private System.String _cardname = null;
        private System.String _address = null;
        private System.Int32 _typeid = 0;
        private System.String _sex = null;
        private System.String _mobile = null;
        private System.Int32 _cardstatus = 0;
        private System.String _password = null;
        private System.Decimal _nowzf = 0;
        private System.Decimal _nowmoney = 0;
        /// <summary>
        /// Nullable so that "no baseline captured yet" (null) differs from a captured balance of
        /// zero; the NowMoney setter fills it only while it is null.
        /// </summary>
        private System.Decimal? _orgnowmoney = null;
        /// <summary>
        /// DateTime.MinValue serves as the "not set" value for the date fields whose JSON key is
        /// missing or empty.
        /// </summary>
        private System.DateTime _createtime = DateTime.MinValue;
        private System.String _rfid = null;
        private System.Int32 _operid = 0;
        private System.DateTime _birthday = DateTime.MinValue;
        private System.Decimal _appamt = 0;
        private System.Decimal _rechargeamt = 0;
        /// <summary>
        /// Status starts at 1, not 0, so a JSON object without a usable "status" key yields a
        /// member with status 1.
        /// </summary>
        private System.Int32 _status = 1;
        private System.DateTime _updatetime = DateTime.MinValue;
        private System.String _typename = null;
        private int _payid = 0;
        private string _billno = null;
        private decimal _allmoney = 0;
        private decimal _alladdmoney = 0;
        private decimal _nosecretamt = 0;
        private int _isnullpassword = 0;
        private decimal _summamt = 0;
        private decimal _sumaddamt = 0;
        private int _overdrawflag = 0;
        private decimal _overdrawamt = 0;
        /// <summary>
        /// Stays null unless the JSON carries a non-empty "validdate"; the constructor sets
        /// validflag to 1 only in that case.
        /// </summary>
        private DateTime? _validdate = null;
        private int _validflag = 0;
        
        private bool _isselected = false;
        private decimal _giveamt = 0;
        /// <summary>
        /// Starts as an empty string, so message reads as "" rather than null until something
        /// assigns it.
        /// </summary>
        private string _messsage = "";
        private int _favcount = 0;
        private int _todaysalecount = 0;
        /// <summary>
        /// Written only by the todaysalecountText setter; that property's getter builds its text
        /// from _todaysalecount instead.
        /// </summary>
        private string _todaysalecountText = "";

        /// <summary>
        /// Leaves every field at its initializer value; callers fill the properties afterwards.
        /// </summary>
        public memberInfo()
        {
        }
        /// <summary>
        /// Each key is read through the public property setters, so every assignment raises its
        /// change notification and the NowMoney rule for orgnowmoney applies. A key that is present
        /// but whose value cannot be converted to the target type makes ToObject throw, and the
        /// constructor fails.
        /// </summary>
        public memberInfo(JObject item)
        {
            // Unlike most later numeric keys, id, sid and spid are converted without an
            // empty-string check; only a missing key is skipped.
            if (item["id"] != null)
            {
                this.ID = item["id"].ToObject<int>(); ;
            }
            if (item["sid"] != null)
            {
                this.SID = item["sid"].ToObject<long>(); ;
            }
            if (item["spid"] != null)
            {
                this.SPID = item["spid"].ToObject<long>(); ;
            }
            if (item["cardno"] != null)
            {
                // String keys are copied with ToString and only a missing key is skipped, so an
                // empty string is stored as is.
                this.CardNo = item["cardno"].ToString();
            }
            if (item["cardname"] != null)
            {
                this.CardName = item["cardname"].ToString();
            }
            if (item["typename"] != null)
            {
                this.TypeName = item["typename"].ToString();
            }
            if (item["address"] != null)
            {
                this.Address = item["address"].ToString();
            }
            // For numeric keys, both a missing key and a value whose text is empty leave the
            // default, e.g. "typeid": "" keeps TypeID at 0.
            if (item["typeid"] != null && !string.IsNullOrEmpty(item["typeid"].ToString()))
            {
                this.TypeID = item["typeid"].ToObject<int>();
            }
            if (item["sex"] != null)
            {
                this.Sex = item["sex"].ToString();
            }
            if (item["mobile"] != null)
            {
                this.Mobile = item["mobile"].ToString();
            }
            if (item["cardstatus"] != null && !string.IsNullOrEmpty(item["cardstatus"].ToString()))
            {
                this.CardStatus = item["cardstatus"].ToObject<int>();
            }
            if (item["password"] != null)
            {
                this.Password = item["password"].ToString();
            }
            if (item["nowzf"] != null && !string.IsNullOrEmpty(item["nowzf"].ToString()))
            {
                this.NowZF = item["nowzf"].ToObject<decimal>();
            }
            if (item["nowmoney"] != null && !string.IsNullOrEmpty(item["nowmoney"].ToString()))
            {
                // Assigning through NowMoney means this first balance from the JSON also becomes
                // orgnowmoney, because _orgnowmoney is still null at this point.
                this.NowMoney = item["nowmoney"].ToObject<decimal>();
            }
            if (item["operid"] != null && !string.IsNullOrEmpty(item["operid"].ToString()))
            {
                this.Operid = item["operid"].ToObject<int>();
            }
            
            if (item["rfid"] != null)
            {
                this.rfid = item["rfid"].ToString();
            }

            if (item["birthday"] != null && !string.IsNullOrEmpty(item["birthday"].ToString()))
            {
                // birthday is converted with ToObject<DateTime>, while updatetime and createtime
                // below are parsed from their text with Convert.ToDateTime, which follows the
                // current culture's date format.
                this.Birthday = item["birthday"].ToObject<System.DateTime>();
            }
            if (item["appamt"] != null && !string.IsNullOrEmpty(item["appamt"].ToString()))
            {
                this.AppAmt = item["appamt"].ToObject<decimal>();
            }
            if (item["rechargeamt"] != null && !string.IsNullOrEmpty(item["rechargeamt"].ToString()))
            {
                this.RechargeAmt = item["rechargeamt"].ToObject<decimal>();
            }
            // IsNullOrWhiteSpace here, instead of IsNullOrEmpty, also skips a value that is only
            // spaces.
            if (item["updatetime"] != null && !string.IsNullOrWhiteSpace(item["updatetime"].ToString()))
            {
                this.UpdateTime = Convert.ToDateTime(item["updatetime"].ToString());
            }
            if (item["status"] != null && !string.IsNullOrEmpty(item["status"].ToString()))
            {
                this.Status = item["status"].ToObject<int>();
            }
            if (item["createtime"] != null && !string.IsNullOrWhiteSpace(item["createtime"].ToString()))
            {
                this.CreateTime = Convert.ToDateTime(item["createtime"].ToString());
            }
            if (item["allmoney"] != null && !string.IsNullOrEmpty(item["allmoney"].ToString()))
            {
                this.AllMoney = item["allmoney"].ToObject<decimal>();
            }
            if (item["alladdmoney"] != null && !string.IsNullOrEmpty(item["alladdmoney"].ToString()))
            {
                this.AllAddMoney = item["alladdmoney"].ToObject<decimal>();
            }
            if (item["nosecretamt"] != null && !string.IsNullOrEmpty(item["nosecretamt"].ToString()))
            {
                // The lowercase properties are assigned the same way as the others; each raises a
                // notification under its own lowercase name.
                this.nosecretamt = item["nosecretamt"].ToObject<decimal>();
            }

            if (item["isnullpassword"] != null && !string.IsNullOrEmpty(item["isnullpassword"].ToString()))
            {
                this.isnullpassword = item["isnullpassword"].ToObject<int>();
            }
            if (item["summamt"] != null && !string.IsNullOrEmpty(item["summamt"].ToString()))
            {
                this.summamt = item["summamt"].ToObject<decimal>();
            }

            if (item["sumaddamt"] != null && !string.IsNullOrEmpty(item["sumaddamt"].ToString()))
            {
                this.sumaddamt = item["sumaddamt"].ToObject<decimal>();
            }
            if (item["overdrawflag"] != null && !string.IsNullOrEmpty(item["overdrawflag"].ToString()))
            {
                this.overdrawflag = item["overdrawflag"].ToObject<int>();
            }
            if (item["overdrawamt"] != null && !string.IsNullOrEmpty(item["overdrawamt"].ToString()))
            {
                this.overdrawamt = item["overdrawamt"].ToObject<decimal>();
            }
            if (item["validdate"] != null && !string.IsNullOrEmpty(item["validdate"].ToString()))
            {
                // Setting validdate and validflag together keeps them consistent: validflag is 1
                // exactly when a non-empty validdate was read. Otherwise validflag keeps its
                // default of 0.
                this.validdate = item["validdate"].ToObject<DateTime>();
                this.validflag = 1;
            }
            if (item["billno"] != null && !string.IsNullOrEmpty(item["billno"].ToString()))
            {
                // billno, unlike cardno and the other string keys above, is skipped when its text
                // is empty, so BillNo stays null instead of becoming "".
                this.BillNo = item["billno"].ToString();
            }
            if (item["favcount"] != null && !string.IsNullOrEmpty(item["favcount"].ToString()))
            {
                // Seq, PayID, giveamt, message, todaysalecount and orgnowmoney are not read from
                // the JSON; orgnowmoney is set only indirectly through NowMoney above.
                this.favcount = item["favcount"].ToObject<int>();
            }

            
        }
        
        

        
        #region 公共属性

        public virtual System.Int32 Seq
        {
            get { return _seq; }
            set
            {
                this._seq = value;
                NotifyPropertyChanged("Seq");
            }
        }
        public virtual System.Int32 ID
        {
            get { return _id; }
            set
            {
                this._id = value;
                NotifyPropertyChanged("ID");
            }
        }
        public virtual System.Int64 SID
        {
            get { return _sid; }
            set
            {
                this._sid = value;
                NotifyPropertyChanged("SID");
            }
        }
        public virtual System.Int64 SPID
        {
            get { return _spid; }
            set
            {
                this._spid = value;
                NotifyPropertyChanged("SPID");
            }
        }
        public virtual System.String CardNo
        {
            get { return _cardno; }
            set
            {
                this._cardno = value;
                NotifyPropertyChanged("CardNo");
            }
        }
        public virtual System.String CardName
        {
            get { return _cardname; }
            set
            {
                this._cardname = value;
                NotifyPropertyChanged("CardName");
            }
        }
        public virtual System.String Address
        {
            get { return _address; }
            set
            {
                this._address = value;
                NotifyPropertyChanged("Address");
            }
        }
        public virtual System.Int32 TypeID
        {
            get { return _typeid; }
            set
            {
                this._typeid = value;
                NotifyPropertyChanged("TypeID");
            }
        }
        public virtual System.String Sex
        {
            get { return _sex; }
            set
            {
                this._sex = value;
                NotifyPropertyChanged("Sex");
            }
        }
        public virtual System.String Mobile
        {
            get { return _mobile; }
            set
            {
                this._mobile = value;
                NotifyPropertyChanged("Mobile");
            }
        }
        public virtual System.Int32 CardStatus
        {
            get { return _cardstatus; }
            set
            {
                this._cardstatus = value;
                NotifyPropertyChanged("CardStatus");
            }
        }
        public virtual System.String Password
        {
            get { return _password; }
            set
            {
                this._password = value;
                NotifyPropertyChanged("Password");
            }
        }
        public virtual System.Decimal NowZF
        {
            get { return _nowzf; }
            set
            {
                this._nowzf = value;
                NotifyPropertyChanged("NowZF");
            }
        }
        /// <summary>
        /// Two-way link with orgnowmoney: the first value assigned while orgnowmoney is null
        /// becomes the baseline, and later assignments change only NowMoney. For example, setting
        /// 100 and then 80 leaves NowMoney 80 and orgnowmoney 100.
        /// </summary>
        public virtual System.Decimal NowMoney
        {
            get { return _nowmoney; }
            set
            {
                this._nowmoney = value;
                if (!this._orgnowmoney.HasValue)
                {
                    this._orgnowmoney = this._nowmoney;
                }
                // Three notifications fire: NowMoney itself, WndNowMoney, and AllSaleMoney, whose
                // getter reads NowMoney.
                NotifyPropertyChanged("NowMoney");
                NotifyPropertyChanged("WndNowMoney");
                NotifyPropertyChanged("AllSaleMoney");
            }
        }
        /// <summary>
        /// Not virtual, unlike most properties here. Assigning null lets the next NowMoney
        /// assignment capture a new baseline.
        /// </summary>
        public System.Decimal? orgnowmoney
        {
            get { return _orgnowmoney; }
            set
            {
                this._orgnowmoney = value;
                NotifyPropertyChanged("orgnowmoney");
            }
        }
        public virtual System.DateTime CreateTime
        {
            get { return _createtime; }
            set
            {
                this._createtime = value;
                NotifyPropertyChanged("CreateTime");
            }
        }

        public virtual System.String rfid
        {
            get { return _rfid; }
            set
            {
                this._rfid = value;
                NotifyPropertyChanged("rfid");
            }
        }

        
        public virtual System.Int32 Operid
        {
            get { return _operid; }
            set
            {
                this._operid = value;
                NotifyPropertyChanged("Operid");
            }
        }
        public virtual System.DateTime Birthday
        {
            get { return _birthday; }
            set
            {
                this._birthday = value;
                NotifyPropertyChanged("Birthday");
            }
        }
        public virtual System.Decimal AppAmt
        {
            get { return _appamt; }
            set
            {
                this._appamt = value;
                NotifyPropertyChanged("AppAmt");
            }
        }
        public virtual System.Decimal RechargeAmt
        {
            get { return _rechargeamt; }
            set
            {
                this._rechargeamt = value;
                NotifyPropertyChanged("RechargeAmt");
            }
        }
        public virtual System.Int32 Status
        {
            get { return _status; }
            set
            {
                this._status = value;
                NotifyPropertyChanged("Status");
            }
        }
        public virtual System.DateTime UpdateTime
        {
            get { return _updatetime; }
            set
            {
                this._updatetime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }

        public virtual string TypeName
        {
            get
            {
                return _typename;
            }

            set
            {
                _typename = value;
                NotifyPropertyChanged("TypeName");
            }
        }
        public virtual int PayID
        {
            get
            {
                return _payid;
            }

            set
            {
                _payid = value;
                NotifyPropertyChanged("PayID");
            }
        }
        public virtual string BillNo
        {
            get
            {
                return _billno;
            }

            set
            {
                _billno = value;
                NotifyPropertyChanged("BillNo");
            }
        }
        /// <summary>
        /// AllMoney is independent of AllSaleMoney; only AllAddMoney and NowMoney feed that
        /// computed value.
        /// </summary>
        public virtual decimal AllMoney
        {
            get
            {
                return _allmoney;
            }

            set
            {
                _allmoney = value;
                NotifyPropertyChanged("AllMoney");
            }
        }
        /// <summary>
        /// Also raises AllSaleMoney because that getter subtracts from _alladdmoney.
        /// </summary>
        public virtual decimal AllAddMoney
        {
            get
            {
                return _alladdmoney;
            }

            set
            {
                _alladdmoney = value;
                NotifyPropertyChanged("AllAddMoney");
                NotifyPropertyChanged("AllSaleMoney");
            }
        }
        /// <summary>
        /// Read-only and recomputed on every read: _alladdmoney minus NowMoney. For example,
        /// AllAddMoney 500 and NowMoney 120 give 380. It goes negative when NowMoney exceeds
        /// AllAddMoney. Its notifications come from the NowMoney and AllAddMoney setters.
        /// </summary>
        public virtual decimal AllSaleMoney
        {
            get
            {

                // Reads the backing field for the added total but the virtual NowMoney property
                // for the balance, so a subclass override of NowMoney changes this result.
                return _alladdmoney - NowMoney;
            }
            
        }
        public virtual decimal nosecretamt
        {
            get
            {
                return _nosecretamt;
            }

            set
            {
                _nosecretamt = value;
                NotifyPropertyChanged("nosecretamt");
            }
        }
        public virtual int isnullpassword
        {
            get
            {
                return _isnullpassword;
            }

            set
            {
                _isnullpassword = value;
                NotifyPropertyChanged("isnullpassword");
            }
        }
        public virtual decimal summamt
        {
            get
            {
                return _summamt;
            }

            set
            {
                _summamt = value;
                NotifyPropertyChanged("summamt");
            }
        }
        public virtual decimal sumaddamt
        {
            get
            {
                return _sumaddamt;
            }

            set
            {
                _sumaddamt = value;
                NotifyPropertyChanged("sumaddamt");
            }
        }
        public virtual int overdrawflag
        {
            get
            {
                return _overdrawflag;
            }

            set
            {
                _overdrawflag = value;
                NotifyPropertyChanged("overdrawflag");
            }
        }
        public virtual decimal overdrawamt
        {
            get
            {
                return _overdrawamt;
            }

            set
            {
                _overdrawamt = value;
                NotifyPropertyChanged("overdrawamt");
            }
        }
        /// <summary>
        /// Null means no date was supplied. Assigning it here does not update validflag; only the
        /// JSON constructor sets both.
        /// </summary>
        public virtual DateTime? validdate
        {
            get
            {
                return _validdate;
            }

            set
            {
                _validdate = value;
                NotifyPropertyChanged("validdate");
            }
        }
        /// <summary>
        /// Set to 1 by the constructor when a validdate arrives, otherwise 0. Later setters of
        /// either property leave the other unchanged.
        /// </summary>
        public virtual int validflag
        {
            get
            {
                return _validflag;
            }

            set { _validflag = value; NotifyPropertyChanged("validflag"); }
        }
        #endregion
        

        

        /// <summary>
        /// Selection state is not part of the JSON input; it starts false and changes only through
        /// this setter.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _isselected; }
            set
            {
                this._isselected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Not read from JSON and not virtual; it starts at 0.
        /// </summary>
        public decimal giveamt
        {
            get
            {
                return _giveamt;
            }

            set
            {
                _giveamt = value;
                NotifyPropertyChanged("giveamt");
            }
        }
        /// <summary>
        /// Backed by _messsage, which starts as an empty string.
        /// </summary>
        public string message
        {
            get
            {
                return _messsage;
            }

            set
            {
                _messsage = value;
                NotifyPropertyChanged("message");
            }
        }
        #region 扩展属性

        public virtual int favcount
        {
            get
            {
                return _favcount;
            }

            set
            {
                _favcount = value;
                NotifyPropertyChanged("favcount");
            }
        }

        /// <summary>
        /// Also raises todaysalecountText, since that property's text is derived from this count.
        /// </summary>
        public virtual int todaysalecount
        {
            get
            {
                return _todaysalecount;
            }

            set
            {
                _todaysalecount = value;
                NotifyPropertyChanged("todaysalecount");
                NotifyPropertyChanged("todaysalecountText");
            }
        }
        
        /// <summary>
        /// The getter rebuilds the text from the count on every read. A count of 3 gives "今日消费3次",
        /// and a count of 0 or below gives "". A value assigned through the setter is stored and
        /// announced, but reads still return the text derived from the count.
        /// </summary>
        public string todaysalecountText
        {          
            get {
                string return1 = "";
                if (_todaysalecount > 0) {
                    return1 = "今日消费" + _todaysalecount.ToString() + "次";
                }
                return return1;
            }
            set
            {
                _todaysalecountText = value;
                NotifyPropertyChanged("todaysalecountText");
            }
        }
        #endregion

        /// <summary>
        /// 会员资料更新（UpdateMemberInfo）所用的名称：有效期、手机、姓名、卡号
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual DateTime? dyeardate { get { return validdate; } set { validdate = value; } }

        /// <summary>
        /// JsonIgnore keeps these aliases out of Json.NET output, so values are not written twice
        /// under a second key. Setting smobile runs the Mobile setter, so the change notification
        /// is raised under "Mobile", not "smobile".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual string smobile { get { return Mobile; } set { Mobile = value; } }

        /// <summary>
        /// Reads and writes CardName; the notification raised on set names "CardName".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual string susername { get { return CardName; } set { CardName = value; } }

        /// <summary>
        /// Reads and writes CardNo; the notification raised on set names "CardNo".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual string scardno { get { return CardNo; } set { CardNo = value; } }
    }
}
