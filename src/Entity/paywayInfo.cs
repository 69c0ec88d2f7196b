/*
 * Holds one payment-method record in private fields behind properties, each setter storing the
 * value and then calling NotifyPropertyChanged with the property's name. The JObject constructor
 * copies selected keys from a Newtonsoft.Json object and skips any key that is absent. For most
 * numeric keys it also skips a value whose text is empty, so the field defaults (Rate 1, Status 1,
 * PointFlag 1, most others 0) survive partial input. ShortKey, Seq, DispalyRate, RRAmt, the Sale
 * and wx_ fields, MemberID and Voucher are never read from JSON and keep their defaults until set
 * elsewhere. PrePrintInfo is a separate holder of five amounts with plain auto-properties and no
 * notification.
 */
using System; 

namespace ZalroDex.Entity
{
  [Serializable]
  public  class paywayInfo:NewClass
  {
    #region member
    private Int32 _ID;
    private Int64 _SPID;
    private string _Code;
    private string _Name;
    /// <summary>
    /// Defaults to one, so a record parsed from JSON without a usable Rate key still has a rate of
    /// 1.
    /// </summary>
    private decimal _Rate = decimal.One;
    /// <summary>
    /// Has no initializer, so it is null until assigned; nothing in this class fills it.
    /// </summary>
    private string _DispalyRate;
    private int _HandOverFlag = 0;
    private int _StopFlag = 0;
    private int _VoucherFlag = 0;
    private int _Face = 0;
    /// <summary>
    /// Starts at 1 rather than 0, so a JSON object without Status yields Status 1.
    /// </summary>
    private int _Status = 1;
    private int _Seq = 0;
    /// <summary>
    /// ShortKey, Voucher and the wx_ strings start as empty strings rather than null, so reading
    /// them before assignment gives "".
    /// </summary>
    private string _ShortKey = "";
    private DateTime? _UpdateTime;
    private int _AppUpdateFlag = 0;
    private int _OpenFlag = 0;
    private Decimal _RRAmt = 0;
    private int _CPoint = 0;
    private int _CAmt = 0;
    private int _SaleCPoint = 0;
    private int _SaleCAmt = 0;
    private int _MemberID = 0;
    private string _Voucher = "";
    private string _wx_trade = "";
    private string _wx_refund = "";
    private string _wx_client_sn = "";
    /// <summary>
    /// Starts at 1, so PointFlag is 1 unless the JSON supplies a non-empty value.
    /// </summary>
    private int _PointFlag = 1;
    #endregion

    #region Property

    public virtual Int32 ID
    {
      get
      {
        return this._ID;
      }
      set
      {
        this._ID = value;
        this.NotifyPropertyChanged("ID");
      }
    }

    public virtual Int64 SPID
    {
      get
      {
        return this._SPID;
      }
      set
      {
        this._SPID = value;
        this.NotifyPropertyChanged("SPID");
      }
    }

    public virtual string Code
    {
      get
      {
        return this._Code;
      }
      set
      {
        this._Code = value;
        this.NotifyPropertyChanged("Code");
      }
    }

    public virtual string Name
    {
      get
      {
        return this._Name;
      }
      set
      {
        this._Name = value;
        this.NotifyPropertyChanged("Name");
      }
    }

    public virtual decimal Rate
    {
      get
      {
        return this._Rate;
      }
      set
      {
        this._Rate = value;
        this.NotifyPropertyChanged("Rate");
      }
    }
    /// <summary>
    /// Unlike the other properties this one is not virtual; it still calls NotifyPropertyChanged
    /// with its name.
    /// </summary>
    public string DispalyRate
    {
      get { return _DispalyRate; }
      set { _DispalyRate = value; NotifyPropertyChanged("DispalyRate");}
    }
    public virtual int HandOverFlag
    {
      get
      {
        return this._HandOverFlag;
      }
      set
      {
        this._HandOverFlag = value;
        this.NotifyPropertyChanged("HandOverFlag");
      }
    }

    public virtual int StopFlag
    {
      get
      {
        return this._StopFlag;
      }
      set
      {
        this._StopFlag = value;
        this.NotifyPropertyChanged("StopFlag");
      }
    }

    public virtual int VoucherFlag
    {
      get
      {
        return this._VoucherFlag;
      }
      set
      {
        this._VoucherFlag = value;
        this.NotifyPropertyChanged("VoucherFlag");
      }
    }

    public virtual int Face
    {
      get
      {
        return this._Face;
      }
      set
      {
        this._Face = value;
        this.NotifyPropertyChanged("Face");
      }
    }

    public virtual int Status
    {
      get
      {
        return this._Status;
      }
      set
      {
        this._Status = value;
        this.NotifyPropertyChanged("Status");
      }
    }

    public virtual int Seq
    {
      get
      {
        return this._Seq;
      }
      set
      {
        this._Seq = value;
        this.NotifyPropertyChanged("Seq");
      }
    }

    public virtual string ShortKey
    {
      get
      {
        return this._ShortKey;
      }
      set
      {
        this._ShortKey = value;
        this.NotifyPropertyChanged("ShortKey");
      }
    }

    public virtual DateTime? UpdateTime
    {
      get
      {
        return this._UpdateTime;
      }
      set
      {
        this._UpdateTime = value;
        this.NotifyPropertyChanged("UpdateTime");
      }
    }

    public virtual int AppUpdateFlag
    {
      get
      {
        return this._AppUpdateFlag;
      }
      set
      {
        this._AppUpdateFlag = value;
        this.NotifyPropertyChanged("AppUpdateFlag");
      }
    }

    public virtual int OpenFlag
    {
      get
      {
        return this._OpenFlag;
      }
      set
      {
        this._OpenFlag = value;
        this.NotifyPropertyChanged("OpenFlag");
      }
    }

    public virtual Decimal RRAmt
    {
      get
      {
        return this._RRAmt;
      }
      set
      {
        this._RRAmt = value;
        this.NotifyPropertyChanged("RRAmt");
      }
    }

    public virtual int CPoint
    {
      get
      {
        return this._CPoint;
      }
      set
      {
        this._CPoint = value;
        this.NotifyPropertyChanged("CPoint");
      }
    }

    public virtual int CAmt
    {
      get
      {
        return this._CAmt;
      }
      set
      {
        this._CAmt = value;
        this.NotifyPropertyChanged("CAmt");
      }
    }

    public virtual int SaleCPoint
    {
      get
      {
        return this._SaleCPoint;
      }
      set
      {
        this._SaleCPoint = value;
        this.NotifyPropertyChanged("SaleCPoint");
      }
    }

    public virtual int SaleCAmt
    {
      get
      {
        return this._SaleCAmt;
      }
      set
      {
        this._SaleCAmt = value;
        this.NotifyPropertyChanged("SaleCAmt");
      }
    }

    public virtual int MemberID
    {
      get
      {
        return this._MemberID;
      }
      set
      {
        this._MemberID = value;
        this.NotifyPropertyChanged("MemberID");
      }
    }

    public virtual string Voucher
    {
      get
      {
        return this._Voucher;
      }
      set
      {
        this._Voucher = value;
        this.NotifyPropertyChanged("Voucher");
      }
    }

    public virtual string wx_trade
    {
      get
      {
        return this._wx_trade;
      }
      set
      {
        this._wx_trade = value;
        this.NotifyPropertyChanged("wx_trade");
      }
    }

    public virtual string wx_refund
    {
      get
      {
        return this._wx_refund;
      }
      set
      {
        this._wx_refund = value;
        this.NotifyPropertyChanged("wx_refund");
      }
    }

    public virtual string wx_client_sn
    {
      get
      {
        return this._wx_client_sn;
      }
      set
      {
        this._wx_client_sn = value;
        this.NotifyPropertyChanged("wx_client_sn");
      }
    }

    public virtual int PointFlag
    {
      get
      {
        return this._PointFlag;
      }
      set
      {
        this._PointFlag = value;
        this.NotifyPropertyChanged("PointFlag");
      }
    }
    #endregion


    public paywayInfo()
    { }
    /// <summary>
    /// Each assignment goes through a property setter, so every copied key also triggers a
    /// change-notification call during construction.
    /// </summary>
    public paywayInfo(Newtonsoft.Json.Linq.JObject item)
    {
      // ID, SPID, Code and Name are checked only for presence; an empty string for Code or Name is
      // copied as it stands.
      if (item["ID"] != null)
        this.ID = item["ID"].ToObject<int>();
      if (item["SPID"] != null)
        this.SPID = item["SPID"].ToObject<Int64>();
      if (item["Code"] != null)
        this.Code = item["Code"].ToString();
      if (item["Name"] != null)
        this.Name = item["Name"].ToString();
      // A JSON null token's text is empty, so {"Rate": null} or {"Rate": ""} is skipped and Rate
      // stays 1, while {"Rate": 0.95} sets it to 0.95.
      if (item["Rate"] != null && !string.IsNullOrEmpty(item["Rate"].ToString()))
        this.Rate = item["Rate"].ToObject<decimal>();
      if (item["HandOverFlag"] != null && !string.IsNullOrEmpty(item["HandOverFlag"].ToString()))
        this.HandOverFlag = item["HandOverFlag"].ToObject<int>();
      if (item["StopFlag"] != null && !string.IsNullOrEmpty(item["StopFlag"].ToString()))
        this.StopFlag = item["StopFlag"].ToObject<int>();
      if (item["VoucherFlag"] != null && !string.IsNullOrEmpty(item["VoucherFlag"].ToString()))
        this.VoucherFlag = item["VoucherFlag"].ToObject<int>();
      if (item["Face"] != null && !string.IsNullOrEmpty(item["Face"].ToString()))
        this.Face = item["Face"].ToObject<int>();
      if (item["Status"] != null && !string.IsNullOrEmpty(item["Status"].ToString()))
        this.Status = item["Status"].ToObject<int>();
      // Unlike the numeric keys, this check uses IsNullOrWhiteSpace, so a value of "   " is
      // skipped as well. Convert.ToDateTime parses the text with the current culture's date rules.
      if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
        this.UpdateTime = (Convert.ToDateTime(item["UpdateTime"].ToString()));
      if (item["OpenFlag"] != null && !string.IsNullOrEmpty(item["OpenFlag"].ToString()))
        this.OpenFlag = item["OpenFlag"].ToObject<int>();
      if (item["CPoint"] != null && !string.IsNullOrEmpty(item["CPoint"].ToString()))
        this.CPoint = item["CPoint"].ToObject<int>();
      if (item["CAmt"] != null && !string.IsNullOrEmpty(item["CAmt"].ToString()))
        this.CAmt = item["CAmt"].ToObject<int>();
      // This is the last key read; every property not listed above keeps the value from its field
      // initializer.
      if (item["PointFlag"] != null && !string.IsNullOrEmpty(item["PointFlag"].ToString()))
        this.PointFlag = item["PointFlag"].ToObject<int>();
    }
  }

  /// <summary>
  /// Has no base class and no change notification; every property is an auto-property.
  /// </summary>
  public class PrePrintInfo
  {
    /// <summary>
    /// The four nullable amounts can be left unset, for example TotalOrgAmt null, while
    /// TotalDecAmount is not nullable and defaults to 0.
    /// </summary>
    public decimal? TotalOrgAmt { get; set; }
    public decimal? DscAmt { get; set; }
    public decimal? PresentAmt { get; set; }
    public decimal? OtherAmt { get; set; }
    public decimal TotalDecAmount { get; set; }
  }
}
