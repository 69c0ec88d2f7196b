/*
 * Defines three serializable data holders derived from NewClass for meal records: MealBaseInfo,
 * MealOrderInfo and MealResult. Every property setter stores the value and then calls
 * NotifyPropertyChanged with the property's own name as a string. Renaming a property therefore
 * means changing both the property and that string together. MealBaseInfo and MealOrderInfo can be
 * built empty or from a Newtonsoft JObject. That constructor copies only the keys it finds and
 * leaves the other fields at their declared defaults. MealResult has only a parameterless
 * constructor and is filled by setting its two properties.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class MealBaseInfo : NewClass
    {
        /// <summary>
        /// Backing field for IsSelected. The JSON constructor never sets it, so every new instance
        /// starts with it false.
        /// </summary>
        private bool IsSelected_Exists = false;
        public virtual bool IsSelected
        {
            get { return IsSelected_Exists; }
            set
            {
                IsSelected_Exists = value;
                NotifyPropertyChanged("IsSelected");
            }//end set
        }

        private Int64 _ID = 0;
        public virtual Int64 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }//end set
        }

        private Int64 _SID = 0;
        public virtual Int64 SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }//end set
        }

        private Int64 _SPID = 0;
        public virtual Int64 SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }//end set
        }

        /// <summary>
        /// recno is not read by the JSON constructor, so it stays 0 unless a caller sets it
        /// afterwards.
        /// </summary>
        private Int32 _recno = 0;
        public virtual Int32 recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
                NotifyPropertyChanged("recno");
            }//end set
        }

        /// <summary>
        /// Strings default to String.Empty rather than null, so a key missing from the JSON leaves
        /// an empty string, not null.
        /// </summary>
        private String _comno = String.Empty;
        public virtual String comno
        {
            get { return _comno; }
            set
            {
                _comno = value;
                NotifyPropertyChanged("comno");
            }//end set
        }

        private String _mealbaseno = String.Empty;
        public virtual String mealbaseno
        {
            get { return _mealbaseno; }
            set
            {
                _mealbaseno = value;
                NotifyPropertyChanged("mealbaseno");
            }//end set
        }

        private String _computername = String.Empty;
        public virtual String computername
        {
            get { return _computername; }
            set
            {
                _computername = value;
                NotifyPropertyChanged("computername");
            }//end set
        }

        public MealBaseInfo()
            : base()
        {

        }//end constructor

        /// <summary>
        /// Builds the record from a JObject. ID is mandatory: the JObject indexer yields null for a
        /// missing key, and calling ToObject on that null throws. The other keys are copied only
        /// when present. Each assignment goes through its setter, so NotifyPropertyChanged is
        /// called once for every copied field during construction.
        /// </summary>
        public MealBaseInfo(Newtonsoft.Json.Linq.JObject item)
        {
            this.ID = item["ID"].ToObject<long>();
            if (item["SID"] != null) { this.SID = item["SID"].ToObject<long>(); }
            if (item["SPID"] != null) { this.SPID = item["SPID"].ToObject<long>(); }
            // Text values are taken with ToString, so a JSON number such as 42 under this key
            // becomes the string "42".
            if (item["comno"] != null) { this.comno = item["comno"].ToString(); }
            if (item["mealbaseno"] != null) { this.mealbaseno = item["mealbaseno"].ToString(); }
            if (item["computername"] != null) { this.computername = item["computername"].ToString(); }
        }//end constructor
    }

    /// <summary>
    /// Follows the same pattern as MealBaseInfo, with mealorderno and mealradinno in place of comno
    /// and computername.
    /// </summary>
    [Serializable]
    public class MealOrderInfo : NewClass
    {
        private bool IsSelected_Exists = false;
        public virtual bool IsSelected
        {
            get { return IsSelected_Exists; }
            set
            {
                IsSelected_Exists = value;
                NotifyPropertyChanged("IsSelected");
            }//end set
        }

        private Int64 _ID = 0;
        public virtual Int64 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }//end set
        }

        private Int64 _SID = 0;
        public virtual Int64 SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }//end set
        }

        private Int64 _SPID = 0;
        public virtual Int64 SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }//end set
        }

        private Int32 _recno = 0;
        public virtual Int32 recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
                NotifyPropertyChanged("recno");
            }//end set
        }

        private String _mealbaseno = String.Empty;
        public virtual String mealbaseno
        {
            get { return _mealbaseno; }
            set
            {
                _mealbaseno = value;
                NotifyPropertyChanged("mealbaseno");
            }//end set
        }

        private String _mealorderno = String.Empty;
        public virtual String mealorderno
        {
            get { return _mealorderno; }
            set
            {
                _mealorderno = value;
                NotifyPropertyChanged("mealorderno");
            }//end set
        }

        private String _mealradinno = String.Empty;
        public virtual String mealradinno
        {
            get { return _mealradinno; }
            set
            {
                _mealradinno = value;
                NotifyPropertyChanged("mealradinno");
            }//end set
        }

        public MealOrderInfo()
            : base()
        {

        }//end constructor

        /// <summary>
        /// Follows the same rules as the MealBaseInfo constructor. A missing ID key throws, the
        /// other keys are optional, and recno and IsSelected keep their defaults.
        /// </summary>
        public MealOrderInfo(Newtonsoft.Json.Linq.JObject item)
        {
            this.ID = item["ID"].ToObject<long>();
            if (item["SID"] != null) { this.SID = item["SID"].ToObject<long>(); }
            if (item["SPID"] != null) { this.SPID = item["SPID"].ToObject<long>(); }
            if (item["mealbaseno"] != null) { this.mealbaseno = item["mealbaseno"].ToString(); }
            if (item["mealorderno"] != null) { this.mealorderno = item["mealorderno"].ToString(); }
            if (item["mealradinno"] != null) { this.mealradinno = item["mealradinno"].ToString(); }
        }//end constructor
    }

    /// <summary>
    /// Holds one Int32 and one String. Unlike the two classes above, its properties are not virtual
    /// and it has no JSON constructor.
    /// </summary>
    [Serializable]
    public class MealResult : NewClass
    {
        /// <summary>
        /// Defaults to 0 when never assigned, and mealretstr defaults to String.Empty.
        /// </summary>
        private Int32 _mealret = 0;
        public Int32 mealret
        {
            get { return _mealret; }
            set
            {
                _mealret = value;
                this.NotifyPropertyChanged("mealret");
            }
        }

        private String _mealretstr = String.Empty;
        public String mealretstr
        {
            get { return _mealretstr; }
            set
            {
                _mealretstr = value;
                this.NotifyPropertyChanged("mealretstr");
            }
        }

        public MealResult()
            : base()
        {

        }

    }
}
