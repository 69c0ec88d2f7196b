/*
 * Represents a memo type with a code, name, PID value, status and update time. It can be created
 * empty or from a JSON object, and each setter passes its property name to NotifyPropertyChanged.
 * The JSON constructor follows the same pattern as memoInfo's: only keys that are present are
 * applied, and the rest keep the field defaults.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class memoTypeInfo : NewClass
    {
        public memoTypeInfo()
        {
        }
        /// <summary>
        /// ID is required and is read as an int. SPID, Code and Name are copied whenever present,
        /// while PID, Status and UpdateTime are ignored when blank. The time is parsed with the
        /// current culture by Convert.ToDateTime.
        /// </summary>
        public memoTypeInfo(JObject item)
        {
            ID = item["ID"].ToObject<int>();
            if (item["SPID"] != null)
            {
                SPID = item["SPID"].ToObject<Int64>();
            }
            if (item["Code"] != null)
            {
                Code = item["Code"].ToString();
            }

            if (item["Name"] != null)
            {
                Name = item["Name"].ToString();
            }
            if (item["PID"] != null && !string.IsNullOrWhiteSpace(item["PID"].ToString()))
            {
                PID = item["PID"].ToObject<int>();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                Status = item["Status"].ToObject<int>();
            }
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
        }
        private bool _IsSelected;
        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); } }
        private int _ID = 0;
        public virtual int ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        private long _SPID = 0;
        public virtual long SPID { get { return _SPID; } set { _SPID = value; NotifyPropertyChanged("SPID"); } }
        /// <summary>
        /// Code and Name default to null here, not to the empty strings memoInfo uses, so a type
        /// built from JSON without these keys returns null for them.
        /// </summary>
        private string _Code = null;
        public virtual string Code { get { return _Code; } set { _Code = value; NotifyPropertyChanged("Code"); } }
        private string _Name = null;
        public virtual string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        private int _PID = 0;
        public virtual int PID { get { return _PID; } set { _PID = value; NotifyPropertyChanged("PID"); } }
        private int _Status = 1;
        public virtual int Status { get { return _Status; } set { _Status = value; NotifyPropertyChanged("Status"); } }
        private DateTime? _UpdateTime;
        public virtual DateTime? UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); } }
        private int _AppUpdateFlag = 0;
        public virtual int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }
        /// <summary>
        /// Like IsSelected and AppUpdateFlag, this flag is not read from JSON; it starts false.
        /// </summary>
        private bool _IsAddButtom;
        public virtual bool IsAddButtom { get { return _IsAddButtom; } set { _IsAddButtom = value; NotifyPropertyChanged("IsAddButtom"); } }
    }
}
