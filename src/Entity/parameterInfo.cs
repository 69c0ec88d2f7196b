/*
 * Holds one parameter record in eight private fields behind virtual properties, each setter
 * storing the value and then calling NotifyPropertyChanged with that property's name as a string.
 * The constructor that takes a Sysparms copies five values from it and takes SPID from GlobalData
 * rather than from the source record. Because that constructor assigns through the properties,
 * each copy also makes the notification call. AppUpdateFlag, UpdateTime and SystemFlag keep their
 * defaults of 0, null and 0 unless set later.
 */
using System; 


namespace ZalroDex.Entity
{
  [Serializable]
  public class parameterInfo : NewClass
  {
    #region member

    private Int64 _SID;
    private Int64 _SPID;
    private string _TypeCode;
    private string _Code;
    private string _Name;
    private int _AppUpdateFlag = 0;
    private DateTime? _UpdateTime;
    private int _SystemFlag = 0;
    #endregion

    #region Property

    public virtual Int64 SID
    {
      get
      {
        return this._SID;
      }
      set
      {
        this._SID = value;
        // The name is passed as a literal, so renaming a property means changing this string to
        // match.
        this.NotifyPropertyChanged("SID");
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

    public virtual string TypeCode
    {
      get
      {
        return this._TypeCode;
      }
      set
      {
        this._TypeCode = value;
        this.NotifyPropertyChanged("TypeCode");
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

    public virtual int SystemFlag
    {
      get
      {
        return this._SystemFlag;
      }
      set
      {
        this._SystemFlag = value;
        this.NotifyPropertyChanged("SystemFlag");
      }
    }

    #endregion

    /// <summary>
    /// Leaves every field at its initializer default, which the caller can then set property by
    /// property.
    /// </summary>
    public parameterInfo()
    {

    }

    /// <summary>
    /// parm is dereferenced on the first line, so a null argument throws before any field is set.
    /// </summary>
    public parameterInfo(Sysparms parm)
    {
      this.SID = parm.Storeid;
      // SPID comes from shared global state, so two records built at different times can carry
      // different SPID values even from the same source.
      this.SPID = GlobalData.SPID;
      this.TypeCode = parm.Type;
      this.Code = parm.Keyid;
      this.Name = parm.Keyvalue;
    }

   }
}
