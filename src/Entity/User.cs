/*
 * Defines two serializable entity classes that derive from NewClass and report property changes by
 * calling NotifyPropertyChanged from their property setters. userInfo holds a user account record,
 * either built empty with field defaults or filled from a Newtonsoft JObject whose keys are the
 * constants on User. versioninfo holds version and update data; only some of its members are
 * properties that notify, while the rest are plain public fields.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Each userInfo property wraps a private field: its setter stores the value, then calls
    /// NotifyPropertyChanged with the property's own name. That name can differ from the field's
    /// name, as with SID for _STOREID or serveflag for _SERVERFLAG, so listeners must match on
    /// property names.
    /// </summary>
    [Serializable]
    public class userInfo : NewClass
    {
        private long _ID;//id

        private long _STOREID;//门店

        private long _SERVERID;//商家

        private string _CODE = null;//账号

        private string _USERNAME = null;//姓名

        private string _PASSWORD = null;//登录密码

        private string _MOBILE = null;//手机

        private string _TEL = null;//座机

        private string _EMAIL = null;//邮箱地址

        private string _QQ = null;//qq

        private int _MINDISCOUNT = 0;//默认折扣

        private int _STOPFLAG = 0;//账号状态

        /// <summary>
        /// Starts at 1 while the other int flags start at 0. The JObject constructor keeps this
        /// default whenever the key is absent or blank, so such a record reads as CashFlag 1.
        /// </summary>
        private int _CASHFLAG = 1;//数据交易标记(choose:supabans)

        private string _CASHPRVI = null;//是否扣钱

        /// <summary>
        /// Also starts at 1, so a JSON record without a usable status value yields Status 1, not 0.
        /// </summary>
        private int _STATUS = 1;//在线状态

        private int _TOGOFLAG = 0;//外卖状态(choose:takeOut)

        private DateTime? _UPDATETIME = null;//账户时间

        public virtual long ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }

        /// <summary>
        /// SID exposes _STOREID and SPID exposes _SERVERID. The JObject constructor fills SPID from
        /// User.SCODE and SID from User.SSCODE.
        /// </summary>
        public virtual long SID
        {
            get { return _STOREID; }
            set { _STOREID = value; NotifyPropertyChanged("SID"); }
        }

        public virtual long SPID
        {
            get { return _SERVERID; }
            set { _SERVERID = value; NotifyPropertyChanged("SPID"); }
        }

        public virtual string Code
        {
            get { return _CODE; }
            set { _CODE = value; NotifyPropertyChanged("Code"); }
        }

        public virtual string Name
        {
            get { return _USERNAME; }
            set { _USERNAME = value; NotifyPropertyChanged("Name"); }
        }

        public virtual string Password
        {
            get { return _PASSWORD; }
            set { _PASSWORD = value; NotifyPropertyChanged("Password"); }
        }

        public virtual string Mobile
        {
            get { return _MOBILE; }
            set { _MOBILE = value; NotifyPropertyChanged("Mobile"); }
        }

        public virtual string Tel
        {
            get { return _TEL; }
            set { _TEL = value; NotifyPropertyChanged("Tel"); }
        }

        public virtual string Email
        {
            get { return _EMAIL; }
            set { _EMAIL = value; NotifyPropertyChanged("Email"); }
        }

        public virtual string QQ
        {
            get { return _QQ; }
            set { _QQ = value; NotifyPropertyChanged("QQ"); }
        }

        public virtual int MinDiscount
        {
            get { return _MINDISCOUNT; }
            set { _MINDISCOUNT = value; NotifyPropertyChanged("MinDiscount"); }
        }

        public virtual int StopFlag
        {
            get { return _STOPFLAG; }
            set { _STOPFLAG = value; NotifyPropertyChanged("StopFlag"); }
        }

        public virtual int CashFlag
        {
            get { return _CASHFLAG; }
            set { _CASHFLAG = value; NotifyPropertyChanged("CashFlag"); }
        }

        public virtual string CashPrvi
        {
            get { return _CASHPRVI; }
            set { _CASHPRVI = value; NotifyPropertyChanged("CashPrvi"); }
        }

        public virtual int Status
        {
            get { return _STATUS; }
            set { _STATUS = value; NotifyPropertyChanged("Status"); }
        }

        public virtual int ToGoflag
        {
            get { return _TOGOFLAG; }
            set { _TOGOFLAG = value; NotifyPropertyChanged("ToGoflag"); }
        }

        public virtual DateTime? UpdateTime
        {
            get { return _UPDATETIME; }
            set { _UPDATETIME = value; NotifyPropertyChanged("UpdateTime"); }
        }

        public virtual int AppUpdateFlag { get { return _APPUPDATEFLAG; } set { _APPUPDATEFLAG = value; NotifyPropertyChanged("AppUpdateFlag"); } }


        public virtual decimal DerateAmt { get { return _DERATEAMT; } set { _DERATEAMT = value; NotifyPropertyChanged("DerateAmt"); } }


        public virtual int AdminFlag { get { return _ADMINFLAG; } set { _ADMINFLAG = value; NotifyPropertyChanged("AdminFlag"); } }


        public virtual string Permission { get { return _PERMISSION; } set { _PERMISSION = value; NotifyPropertyChanged("Permission"); } }


        public virtual string RFID { get { return _RFID; } set { _RFID = value; NotifyPropertyChanged("RFID"); } }


        public virtual int serveflag { get { return _SERVERFLAG; } set { _SERVERFLAG = value; NotifyPropertyChanged("serveflag"); } }


        /// <summary>
        /// The JObject constructor never reads this property, so a user built from JSON keeps the
        /// default of 18 unless code sets it later.
        /// </summary>
        public virtual int ShowFontSize { get { return _SHOWFONTSIZE; } set { _SHOWFONTSIZE = value; NotifyPropertyChanged("ShowFontSize"); } }


        private int _APPUPDATEFLAG = 0;//能否修改版本号

        private decimal _DERATEAMT = 0;//打折金额

        private int _ADMINFLAG = 0;//0-普通员工打开程序 1-管理员打开程序

        /// <summary>
        /// Unlike the other string fields, this one starts as an empty string rather than null.
        /// </summary>
        private string _PERMISSION = "";

        private string _RFID = null;//RF卡号

        private int _SERVERFLAG = 0;

        private int _SHOWFONTSIZE = 18;

        public userInfo() { }


        /// <summary>
        /// Copies values from the JObject through the property setters, so each assignment also
        /// raises a change notification. ID is read without a null check, so the object must
        /// contain an "ID" key. Every other key is optional, and a missing key leaves the field at
        /// its initializer value. A value that cannot convert to the target type makes ToObject or
        /// Convert throw, and construction fails.
        /// </summary>
        public userInfo(JObject item)
        {
            ID = item["ID"].ToObject<long>();
            if (item[User.SCODE] != null)
            {
                SPID = item[User.SCODE].ToObject<long>();
            }
            if (item[User.SSCODE] != null)
            {
                SID = item[User.SSCODE].ToObject<long>();
            }
            // String members are taken as the token's text whenever the key exists. Unlike the
            // numeric members, they have no blank check, so an empty value is copied as it is.
            if (item[User.CODE] != null)
            {
                Code = item[User.CODE].ToString();
            }
            if (item[User.NAME] != null)
            {
                Name = item[User.NAME].ToString();
            }
            if (item[User.PASSWORD] != null)
            {
                Password = item[User.PASSWORD].ToString();
            }
            if (item[User.MOBILE] != null)
            {
                Mobile = item[User.MOBILE].ToString();
            }
            if (item[User.TEL] != null)
            {
                Tel = item[User.TEL].ToString();
            }
            if (item[User.EMAIL] != null)
            {
                Email = item[User.EMAIL].ToString();
            }
            if (item[User.QQ] != null)
            {
                QQ = item[User.QQ].ToString();
            }
            // Numeric members are converted only if the token's text is not blank. For example, an
            // empty string under User.DISCOUNT leaves MinDiscount at 0, while "85" converts to 85.
            if (item[User.DISCOUNT] != null && !string.IsNullOrWhiteSpace(item[User.DISCOUNT].ToString()))
            {
                MinDiscount = item[User.DISCOUNT].ToObject<int>();
            }
            if (item[User.STOPFLAG] != null && !string.IsNullOrWhiteSpace(item[User.STOPFLAG].ToString()))
            {
                StopFlag = item[User.STOPFLAG].ToObject<int>();
            }
            if (item[User.CASHFLAG] != null && !string.IsNullOrWhiteSpace(item[User.CASHFLAG].ToString()))
            {
                CashFlag = item[User.CASHFLAG].ToObject<int>();
            }
            if (item[User.CASHPRIVI] != null)
            {
                CashPrvi = item[User.CASHPRIVI].ToString();
            }
            if (item[User.STATUS] != null && !string.IsNullOrWhiteSpace(item[User.STATUS].ToString()))
            {
                Status = item[User.STATUS].ToObject<int>();
            }
            if (item[User.TOGOFLAG] != null && !string.IsNullOrWhiteSpace(item[User.TOGOFLAG].ToString()))
            {
                ToGoflag = item[User.TOGOFLAG].ToObject<int>();
            }
            // The date is parsed from the token's text by Convert.ToDateTime, which follows the
            // current culture's date format. This differs from the DerateAmt conversion below.
            if (item[User.UPDATETIME] != null && !string.IsNullOrWhiteSpace(item[User.UPDATETIME].ToString()))
            {
                UpdateTime = Convert.ToDateTime(item[User.UPDATETIME].ToString());
            }
            if (item[User.APPUPDATEFLAG] != null && !string.IsNullOrWhiteSpace(item[User.APPUPDATEFLAG].ToString()))
            {
                AppUpdateFlag = item[User.APPUPDATEFLAG].ToObject<int>();
            }
            // Converted from the token independently of the current culture.
            if (item[User.DERATEAMT] != null && !string.IsNullOrWhiteSpace(item[User.DERATEAMT].ToString()))
            {
                DerateAmt = item[User.DERATEAMT].ToObject<decimal>();
            }
            if (item[User.ADMINFLAG] != null && !string.IsNullOrWhiteSpace(item[User.ADMINFLAG].ToString()))
            {
                AdminFlag = item[User.ADMINFLAG].ToObject<int>();
            }

            if (item[User.PERMISSION] != null)
            {
                Permission = item[User.PERMISSION].ToString();
            }
            if (item[User.RFID] != null)
            {
                RFID = item[User.RFID].ToString();
            }

            // This is the last key read; the value lands in _SERVERFLAG through the serveflag
            // setter.
            if (item[User.SERVERFLAG] != null && !string.IsNullOrWhiteSpace(item[User.SERVERFLAG].ToString()))
            {
                serveflag = item[User.SERVERFLAG].ToObject<int>();
            }
        }

    }


    /// <summary>
    /// versioninfo mixes plain public fields with three notifying properties. Assigning vcode,
    /// vname, remark, downaddress, updateaddress, updateinfo or forceupdate does not call
    /// NotifyPropertyChanged. Only isdebug, isrelease and allupdateinfo do.
    /// </summary>
    [Serializable]
    public class versioninfo : NewClass
    {
        public int vcode;
        public string vname;
        public string remark;
        public string downaddress;

        /// <summary>
        /// Per the existing comment, 0 means off and 1 means on. New instances start at 0 until the
        /// isdebug setter changes the value.
        /// </summary>
        private int _ISDEBUG = 0;////启用测试功能标识（choose:supaisdebug）  0不启用 1启用

        public int isdebug { get { return _ISDEBUG; } set { _ISDEBUG = value; NotifyPropertyChanged("isdebug"); } }

        private int _ISRELEASE = 0;//升级启用标识（choose:supaisrelease）  0不启用 1启用

        public int isrelease { get { return _ISRELEASE; } set { _ISRELEASE = value; NotifyPropertyChanged("isrelease"); } }

        public string updateaddress;
        public string updateinfo;

        private string _ALLUPDATEINFO = null;//分vcode的更新日志

        public string allupdateinfo { get { return _ALLUPDATEINFO; } set { _ALLUPDATEINFO = value; NotifyPropertyChanged("allupdateinfo"); } }

        /// <summary>
        /// A plain public field initialized to 0, so setting it raises no change notification.
        /// </summary>
        public int forceupdate = 0;

        public versioninfo() { }


    }

}
