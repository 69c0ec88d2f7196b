/*
 * Carries one record of identifiers, a start and end time, operator and machine data, and several
 * decimal amounts, with no logic beyond change notification. Each property writes its backing
 * field and then calls NotifyPropertyChanged with its own name. Unlike fullCutInfo it has no JSON
 * constructor, so callers fill it property by property; unset numbers stay 0 and unset text stays
 * null.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
   public class handoverMasterInfo:NewClass
    {
       public virtual int Seq
       {
           get { return _Seq; }
           set { _Seq = value; NotifyPropertyChanged("Seq"); }
       }
       private int _Seq = 0;
       public virtual long ID
       {
           get { return _ID; }
           set { _ID = value; NotifyPropertyChanged("ID"); }
       }
       private long _ID = 0;
       public virtual long SID
       {
           get { return _SID; }
           set { _SID = value; NotifyPropertyChanged("SID"); }
       }
       private long _SID = 0;
       public virtual long SPID
       {
           get { return _SPID; }
           set { _SPID = value; NotifyPropertyChanged("SPID"); }
       }
       private long _SPID = 0;
       /// <summary>
       /// StartTime, EndTime and CreateTime are non-nullable DateTime fields with no initializer,
       /// so until assigned they hold DateTime.MinValue rather than null.
       /// </summary>
       public virtual DateTime StartTime
       {
           get { return _StartTime; }
           set { _StartTime = value; NotifyPropertyChanged("StartTime"); }
       }
       private DateTime _StartTime;
       public virtual DateTime EndTime
       {
           get { return _EndTime; }
           set { _EndTime = value; NotifyPropertyChanged("EndTime"); }
       }
       private DateTime _EndTime;
       public virtual int OperID
       {
           get { return _OperID; }
           set { _OperID = value; NotifyPropertyChanged("OperID"); }
       }
       private int _OperID = 0;
       /// <summary>
       /// DBAmt, Amt, RRAmt, MAmt, MRRAmt and PayAmt are six independent fields; no property here
       /// derives one from another, so keeping them consistent is up to the caller.
       /// </summary>
       public virtual decimal DBAmt
       {
           get { return _DBAmt; }
           set { _DBAmt = value; NotifyPropertyChanged("DBAmt"); }
       }
       private decimal _DBAmt = 0;
       public virtual decimal Amt
       {
           get { return _Amt; }
           set { _Amt = value; NotifyPropertyChanged("Amt"); }
       }
       private decimal _Amt = 0;
       public virtual decimal RRAmt
       {
           get { return _RRAmt; }
           set { _RRAmt = value; NotifyPropertyChanged("RRAmt"); }
       }
       private decimal _RRAmt = 0;
       public virtual decimal MAmt
       {
           get { return _MAmt; }
           set { _MAmt = value; NotifyPropertyChanged("MAmt"); }
       }
       private decimal _MAmt = 0;
       public virtual decimal MRRAmt
       {
           get { return _MRRAmt; }
           set { _MRRAmt = value; NotifyPropertyChanged("MRRAmt"); }
       }
       private decimal _MRRAmt = 0;
       public virtual DateTime CreateTime
       {
           get { return _CreateTime; }
           set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); }
       }
       private DateTime _CreateTime;
       /// <summary>
       /// MachID is an int and MachNo a separate string; setting one does not update the other.
       /// </summary>
       public virtual int MachID
       {
           get { return _MachID; }
           set { _MachID = value; NotifyPropertyChanged("MachID"); }
       }
       private int _MachID = 0;
       public virtual int IdentID
       {
           get { return _IdentID; }
           set { _IdentID = value; NotifyPropertyChanged("IdentID"); }
       }
       private int _IdentID = 0;
       /// <summary>
       /// UpFlag and AppUpdateFlag are separate int flags starting at 0, and nothing in this class
       /// changes them on its own.
       /// </summary>
       public virtual int UpFlag
       {
           get { return _UpFlag; }
           set { _UpFlag = value; NotifyPropertyChanged("UpFlag"); }
       }
       private int _UpFlag = 0;
       public virtual int AppUpdateFlag
       {
           get { return _AppUpdateFlag; }
           set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); }
       }
       private int _AppUpdateFlag = 0;
       /// <summary>
       /// MachNo is explicitly null by default, so readers must handle a missing value.
       /// </summary>
       public virtual string MachNo
       {
           get { return _MachNo; }
           set { _MachNo = value; NotifyPropertyChanged("MachNo"); }
       }
       private string _MachNo = null;
       public virtual decimal PayAmt
       {
           get { return _PayAmt; }
           set { _PayAmt = value; NotifyPropertyChanged("PayAmt"); }
       }
       private decimal _PayAmt = 0;

    }
}
