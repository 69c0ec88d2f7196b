/*
 * Holds one record of identifiers, two amounts (FullAmt, CutAmt) and several flags, filled either
 * property by property or from a JSON object. Every property except promnotjoin and specialjoin
 * stores into its backing field and then calls NotifyPropertyChanged with its own name, so the
 * JSON constructor triggers a call for each value it assigns. Values absent from the JSON keep
 * their field initializers: Status stays 1, and the amounts and flags stay 0.
 */
using System;
using Newtonsoft.Json.Linq;
namespace ZalroDex.Entity
{
    [Serializable]
    public class fullCutInfo : NewClass
    {
        public virtual long ID
        {
            get { return _ID; }
            // The string passed must match the property's own name, and every setter here keeps
            // the same order: store first, then notify.
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }
        private long _ID;
        public virtual long SID
        {
            get { return _SID; }
            set { _SID = value; NotifyPropertyChanged("SID"); }
        }
        private long _SID;
        public virtual long SPID
        {
            get { return _SPID; }
            set { _SPID = value; NotifyPropertyChanged("SPID"); }
        }
        private long _SPID;
        public virtual long ScopeSID
        {
            get { return _ScopeSID; }
            set { _ScopeSID = value; NotifyPropertyChanged("ScopeSID"); }
        }
        private long _ScopeSID = 0;
        public virtual decimal FullAmt
        {
            get { return _FullAmt; }
            set { _FullAmt = value; NotifyPropertyChanged("FullAmt"); }
        }
        private decimal _FullAmt = 0;
        public virtual decimal CutAmt
        {
            get { return _CutAmt; }
            set { _CutAmt = value; NotifyPropertyChanged("CutAmt"); }
        }
        private decimal _CutAmt  = 0;
        public virtual int StopFlag
        {
            get { return _StopFlag; }
            set { _StopFlag = value; NotifyPropertyChanged("StopFlag"); }
        }
        private int _StopFlag = 0;
        public virtual int Status
        {
            get { return _Status; }
            set { _Status = value; NotifyPropertyChanged("Status"); }
        }
        /// <summary>
        /// Status starts at 1, not 0, so an object built without a Status value, by either
        /// constructor, reports 1.
        /// </summary>
        private int _Status = 1;

    public virtual DateTime? CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); }
        }
        private DateTime? _CreateTime;
        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }
        private DateTime? _UpdateTime;
        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); }
        }
        /// <summary>
        /// AppUpdateFlag and Seq are not read by the JSON constructor, so they stay 0 unless set
        /// afterwards.
        /// </summary>
        private int _AppUpdateFlag = 0;
        public virtual int Seq
        {
            get { return _Seq; }
            set { _Seq = value; NotifyPropertyChanged("Seq"); }
        }
        private int _Seq = 0;
        public virtual int UpdateID
        {
            get { return _UpdateID; }
            set { _UpdateID = value; NotifyPropertyChanged("UpdateID"); }
        }
        private int _UpdateID = 0;
        /// <summary>
        /// Unlike the properties above, these two are auto-properties that are not virtual and make
        /// no NotifyPropertyChanged call when set.
        /// </summary>
        public int promnotjoin { get; set; }
        public int specialjoin { get; set; }
        public fullCutInfo()
        {

        }

        /// <summary>
        /// ID is read unconditionally, so the JSON must contain an ID key; without it item["ID"] is
        /// null and the ToObject call throws. Every other key is optional and is copied only when
        /// present.
        /// </summary>
        public fullCutInfo(JObject item)
        {
            this.ID = item["ID"].ToObject<long>();
            // SID, SPID and ScopeSID are checked only for presence, so any value that is present
            // must convert to long.
            if (item["SID"]!=null)
            {
                this.SID = item["SID"].ToObject<long>();
            }
            if (item["SPID"]!=null)
            {
                this.SPID = item["SPID"].ToObject<long>();
            }
            if (item["ScopeSID"]!=null)
            {
                this.ScopeSID = item["ScopeSID"].ToObject<long>();
            }
            // From here on a key is skipped when it is missing or its text is blank, so
            // {"FullAmt": ""} leaves FullAmt at 0 instead of attempting a decimal conversion.
            if (item["FullAmt"] != null && !string.IsNullOrWhiteSpace(item["FullAmt"].ToString()))
            {
                this.FullAmt = item["FullAmt"].ToObject<decimal>();
            }
            if (item["CutAmt"] != null && !string.IsNullOrWhiteSpace(item["CutAmt"].ToString()))
            {
                this.CutAmt = item["CutAmt"].ToObject<decimal>();
            }
            if (item["StopFlag"] != null && !string.IsNullOrWhiteSpace(item["StopFlag"].ToString()))
            {
                this.StopFlag = item["StopFlag"].ToObject<int>();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                this.Status = item["Status"].ToObject<int>();
            }
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
            {
                // The date is parsed from the token's text with Convert.ToDateTime, which follows
                // the current culture's date format.
                this.CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());
            }
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                this.UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
            if (item["UpdateID"] != null && !string.IsNullOrWhiteSpace(item["UpdateID"].ToString()))
            {
                this.UpdateID = item["UpdateID"].ToObject<int>();
            }
            // The JSON key names differ from the property names here: IsJoinProm fills promnotjoin
            // and IsJoinSpecial fills specialjoin.
            if (item["IsJoinProm"] != null && !string.IsNullOrWhiteSpace(item["IsJoinProm"].ToString()))
            {
                this.promnotjoin = item["IsJoinProm"].ToObject<int>();
            }
            if (item["IsJoinSpecial"] != null && !string.IsNullOrWhiteSpace(item["IsJoinSpecial"].ToString()))
            {
                this.specialjoin = item["IsJoinSpecial"].ToObject<int>();
            }

        }
    }
}
