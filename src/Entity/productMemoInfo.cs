/*
 * Holds one record linking a product to a memo, with SPID, ProductID, MemoID, Status,
 * AppUpdateFlag and UpdateTime, built either empty or from a JSON object. Every setter stores its
 * value and then passes the property name to the inherited NotifyPropertyChanged. Assignments made
 * by the JSON constructor go through those same setters, so they are reported under matching
 * names.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class productMemoInfo : NewClass
    {
        public productMemoInfo() { }

        /// <summary>
        /// Fields are read by exact, case-sensitive key name. A missing or blank key keeps the
        /// field's default, and a JSON null prints as empty text, so the guarded keys skip it too.
        /// For example, {"ID":3,"Status":""} yields ID 3, Status 1, MemoID 0 and a null UpdateTime.
        /// </summary>
        public productMemoInfo(JObject item)
        {
            // ID has no presence check, so an object without an ID key fails here before any other
            // field is read.
            this.ID = item["ID"].ToObject<int>();
            // SPID and ProductID are only tested for the key's presence, not for blank text as the
            // later fields are.
            if (item["SPID"] != null)
            {
                this.SPID = item["SPID"].ToObject<long>();
            }
            if (item["ProductID"] != null)
            {
                this.ProductID = item["ProductID"].ToObject<long>();
            }
            if (item["MemoID"] != null && !string.IsNullOrWhiteSpace(item["MemoID"].ToString()))
            {
                // The value is converted as an int and then widened into the long MemoID property.
                this.MemoID = item["MemoID"].ToObject<int>();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                this.Status = item["Status"].ToObject<int>();
            }
            if (item["AppUpdateFlag"] != null && !string.IsNullOrWhiteSpace(item["AppUpdateFlag"].ToString()))
            {
                this.AppUpdateFlag = item["AppUpdateFlag"].ToObject<int>();
            }
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // The text form is parsed with Convert.ToDateTime, which follows the current
                // culture's date format.
                this.UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
        }

        private int _id;

        public virtual int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("ID");
            }
        }

        private long _spid;

        public virtual long SPID
        {
            get { return _spid; }
            set
            {
                _spid = value;
                NotifyPropertyChanged("SPID");
            }
        }

        private long _productid = 0L;

        public virtual long ProductID
        {
            get { return _productid; }
            set
            {
                _productid = value;
                this.NotifyPropertyChanged("ProductID");
            }
        }

        private long _memoid = 0L;

        public virtual long MemoID
        {
            get { return _memoid; }
            set
            {
                _memoid = value;
                this.NotifyPropertyChanged("MemoID");
            }
        }

        private int _appupdateflag = 0;

        public virtual int AppUpdateFlag
        {
            get { return _appupdateflag; }
            set
            {
                _appupdateflag = value;
                this.NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        /// <summary>
        /// Status starts at 1, not 0, for new objects and for JSON records lacking a usable Status.
        /// </summary>
        private int _status = 1;

        public virtual int Status
        {
            get { return _status; }
            set
            {
                _status = value;
                this.NotifyPropertyChanged("Status");
            }
        }

        private DateTime? _updatetime;

        public virtual DateTime? UpdateTime
        {
            get { return _updatetime; }
            set
            {
                _updatetime = value;
                this.NotifyPropertyChanged("UpdateTime");
            }
        }

    }
}
