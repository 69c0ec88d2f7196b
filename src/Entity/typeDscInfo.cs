/*
 * Holds one category discount setting as a serializable model with notifying properties. Each
 * setter stores its field and then calls NotifyPropertyChanged with a name from
 * LCommon.DecryptFString. An object is built either empty or from a Newtonsoft JObject. The JSON
 * constructor assigns ID unconditionally and the other properties only when their lookups return
 * usable tokens, so missing entries keep the field defaults. TypeName, InputDsc and AppUpdateFlag
 * are never read from JSON and stay at their defaults unless they are set afterwards.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 类别折扣
    /// </summary>
    [Serializable]
    public class typeDscInfo : NewClass //typeDscInfo
    {
        #region Model
        /// <summary>
        /// ID is an int here, while SID and SPID are long, so the ID conversions below target int.
        /// </summary>
        private int _id;
        private long _sid;
        private long _spid = 0;
        private int _typeid = 0;
        /// <summary>
        /// Dsc and InputDsc both start at 100. A parsed object therefore reports Dsc 100 when the
        /// JSON has no usable value for it, and InputDsc always stays at 100 after JSON
        /// construction.
        /// </summary>
        private int _dsc = 100;
        private int _status = 1;
        private int _operid = 0;
        private DateTime? _createtime;
        private DateTime? _updatetime;
        private string _typename = null;
        private int _inputdsc = 100;
        private int _appupdateflag = 0;
        /// <summary>
        /// 
        /// </summary>
        public virtual int ID
        {
            // Assignment and notification happen on every set, even when the value is unchanged.
            set
            {
                _id = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Lpmjt", 73));
            }
            get { return _id; }
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual long SPID
        {
            set
            {
                _spid = value;
                NotifyPropertyChanged(LCommon.DecryptFString("SPID", 38));
            }
            get { return _spid; }
        }

        public virtual long SID
        {
            set
            {
                _sid = value;
                NotifyPropertyChanged(LCommon.DecryptFString("toimp", 67));
            }
            get { return _sid; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual int TypeID
        {
            set
            {
                _typeid = value;
                NotifyPropertyChanged(LCommon.DecryptFString("TypeI", 19));
            }
            get { return _typeid; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual int Dsc
        {
            set
            {
                _dsc = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Dsc", 30));
            }
            get { return _dsc; }
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual int Status
        {
            set
            {
                _status = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Statu", 44));
            }
            get { return _status; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual int OperID
        {
            set
            {
                _operid = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Opber", 56));
            }
            get { return _operid; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual DateTime? CreateTime
        {
            set
            {
                _createtime = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Creat", 36));
            }
            get { return _createtime; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual DateTime? UpdateTime
        {
            set
            {
                _updatetime = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Updat", 37));
            }
            get { return _updatetime; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual string TypeName
        {
            set
            {
                _typename = value;
                NotifyPropertyChanged(LCommon.DecryptFString("TypeN", 93));
            }
            get { return _typename; }
        }

        public virtual int InputDsc
        {
            set
            {
                _inputdsc = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Input", 46));
            }
            get { return _inputdsc; }
        }

        public virtual int AppUpdateFlag
        {
            set
            {
                _appupdateflag = value;
                NotifyPropertyChanged(LCommon.DecryptFString("qqmwm", 0));
            }
            get { return _appupdateflag; }
        }
        #endregion Model
        public typeDscInfo()
        { }

        /// <summary>
        /// 解析JSON格式的类别折扣设定
        /// </summary>
        /// <param name="item">JSON格式的类别折扣设定</param>
        public typeDscInfo(Newtonsoft.Json.Linq.JObject item)
        {
            // ID must be present. If its lookup returns null, ToObject throws
            // NullReferenceException and construction stops before any other property is assigned.
            ID = item[LCommon.DecryptFString("uwDrkUKSwh", 5)].ToObject<int>();
            // SPID and SID are checked only for an absent lookup. An empty string there is not
            // filtered out as it is for the properties that follow.
            if (item[LCommon.DecryptFString("uwDL6BKSwh", 2)] != null)
            {
                SPID = item[LCommon.DecryptFString("uwDkZpKSwh", -1)].ToObject<long>();
            }
            if (item[LCommon.DecryptFString("uwDcbQKSwh", 0)] != null)
            {
                SID = item[LCommon.DecryptFString("uwDcQdKSwh", -3)].ToObject<long>();
            }

            // From here on, each property also needs non-blank text. An empty string, or a JSON
            // null that prints as one, leaves the default in place: for example, Dsc stays at 100
            // and Status at 1.
            if (item[LCommon.DecryptFString("uwD50yKSwh", -4)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDHOXFTByxm", 4)].ToString()))
            {
                TypeID = item[LCommon.DecryptFString("uwDDD0KSwh", 5)].ToObject<int>();
            }
            if (item[LCommon.DecryptFString("uwDurQKSwh", 5)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDAzQKSwh", 1)].ToString()))
            {
                Dsc = item[LCommon.DecryptFString("uwDmxzFTByxm", -3)].ToObject<int>();
            }
            if (item[LCommon.DecryptFString("uwDUcjKSwh", -2)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDUCCKSwh", -4)].ToString()))
            {
                OperID = item[LCommon.DecryptFString("uwD8fkKSwh", 5)].ToObject<int>();
            }
            // Status is read after OperID and before the timestamps. Each setter touches only its
            // own field, so this order affects only the sequence of notifications.
            if (item[LCommon.DecryptFString("uwDxB0KSwh", -4)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDADLKSwh", -5)].ToString()))
            {
                Status = item[LCommon.DecryptFString("uwD9IlKSwh", 0)].ToObject<int>();
            }
            if (item[LCommon.DecryptFString("uwDZtSKSwh", 5)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDZeTKSwh", 0)].ToString()))
            {
                // Both timestamps go through Convert.ToDateTime with current-culture parsing, so
                // text that cannot be parsed throws FormatException. A skipped timestamp stays
                // null.
                CreateTime = Convert.ToDateTime(item[LCommon.DecryptFString("uwDZYRKSwh", -4)].ToString());
            }
            if (item[LCommon.DecryptFString("uwDmNeFTByxm", 4)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDmfpFTByxm", -4)].ToString()))
            {
                UpdateTime = Convert.ToDateTime(item[LCommon.DecryptFString("uwDmfAFTByxm", 3)].ToString());
            }
        }
    }
}
