/*
 * Holds one settlement-method record as a set of properties, each backed by a private field with a
 * starting value. Each setter stores the new value and then calls the inherited
 * NotifyPropertyChanged with the property's name. A record is either built empty, keeping the
 * field defaults, or filled from a Newtonsoft JObject whose keys match the property names. The
 * JSON constructor assigns through the setters, so every key it reads raises a notification during
 * construction. Keys that are absent keep their defaults, such as LowType 2 and Status 1.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 账结方式结构体。
    /// </summary>
    [Serializable]
    public class tableTypeInfo : NewClass
    {
        /// <summary>
        /// 是否选中。
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                // The name string must match the property name exactly, because it is passed as
                // text rather than taken from the property. The call is made on every assignment,
                // including one that stores the same value again.
                NotifyPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 本地ID。
        /// </summary>
        public Int32 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 服务器ID。
        /// </summary>
        public virtual Int64 SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }
        /// <summary>
        /// 父ID。
        /// </summary>
        public virtual Int64 SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }
        }
        /// <summary>
        /// 类型编码。
        /// </summary>
        public virtual string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                NotifyPropertyChanged("Code");
            }
        }
        /// <summary>
        /// 类型名称。
        /// </summary>
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 类型：1现金 2收银员查看 4仅后台查看 8收银员修改 16 允许修改面额 32允许删除。
        /// </summary>
        public virtual Int32 LowType
        {
            // The listed values are powers of two, so one Int32 can carry several of them, for
            // example 10 = 2 + 8. Nothing here tests the bits, and the field starts at 2 when
            // neither a setter nor the JSON constructor changes it.
            get { return _LowType; }
            set
            {
                _LowType = value;
                NotifyPropertyChanged("LowType");
            }
        }
        /// <summary>
        /// 面额。
        /// </summary>
        public virtual Decimal LowAmt
        {
            get { return _LowAmt; }
            set
            {
                _LowAmt = value;
                NotifyPropertyChanged("LowAmt");
            }
        }
        /// <summary>
        /// 收费方式 0不收费 1一次性收费 2按天收费 3按小时收费 4创建流水号 5删除流水号。
        /// </summary>
        public virtual Int32 ServiceType
        {
            // Unlike LowType, the listed charge modes are plain codes 0 to 5 rather than bits, and
            // the field starts at 0.
            get { return _ServiceType; }
            set
            {
                _ServiceType = value;
                NotifyPropertyChanged("ServiceType");
            }
        }
        /// <summary>
        /// 收费费用。
        /// </summary>
        public virtual Decimal ServiceAmt
        {
            get { return _ServiceAmt; }
            set
            {
                _ServiceAmt = value;
                NotifyPropertyChanged("ServiceAmt");
            }
        }
        /// <summary>
        /// 优先级。
        /// </summary>
        public virtual Int32 ISort
        {
            get { return _ISort; }
            set
            {
                _ISort = value;
                NotifyPropertyChanged("ISort");
            }
        }
        /// <summary>
        /// 操作人员。
        /// </summary>
        public virtual Int32 OperID
        {
            get { return _OperID; }
            set
            {
                _OperID = value;
                NotifyPropertyChanged("OperID");
            }
        }
        /// <summary>
        /// 更新时间。
        /// </summary>
        public virtual Nullable<DateTime> UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                NotifyPropertyChanged("UpdateTime");
            }
        }
        /// <summary>
        /// 状态。
        /// </summary>
        public virtual Int32 Status
        {
            // Status starts at 1, so a record built with the default constructor, or from JSON
            // without a usable Status key, carries 1 rather than 0.
            get { return _Status; }
            set
            {
                _Status = value;
                NotifyPropertyChanged("Status");
            }
        }
        /// <summary>
        /// 是否添加按钮。
        /// </summary>
        public virtual Boolean IsAddButtom
        {
            // IsAddButtom, IsSelected and AppUpdateFlag are never read by the JSON constructor, so
            // they keep false, false and 0 until assigned.
            get { return _IsAddButtom; }
            set
            {
                _IsAddButtom = value;
                NotifyPropertyChanged("IsAddButtom");
            }
        }
        /// <summary>
        /// app是否更新。
        /// </summary>
        public virtual Int32 AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set
            {
                _AppUpdateFlag = value;
                NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        #region 初始化字段
        /// <summary>
        /// 是否选中。
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// 更新时间。
        /// </summary>
        private Nullable<DateTime> _UpdateTime;
        /// <summary>
        /// 是否添加按钮。
        /// </summary>
        private Boolean _IsAddButtom;
        /// <summary>
        /// 初始化本地ID。
        /// </summary>
        private Int32 _ID = 0;
        /// <summary>
        /// 初始化服务器ID。
        /// </summary>
        private Int64 _SID = 0;
        /// <summary>
        /// 初始化父ID。
        /// </summary>
        private Int64 _SPID = 0;
        /// <summary>
        /// 初始化类型编码。
        /// </summary>
        private string _Code = null;
        /// <summary>
        /// 初始化类型编码名称。
        /// </summary>
        private string _Name = null;
        /// <summary>
        /// 类型：1现金，2收银员查看，4仅后台查看，8收银员修改，16 允许修改面额，32允许删除。
        /// </summary>
        private Int32 _LowType = 2;
        /// <summary>
        /// 初始化面额。
        /// </summary>
        private Decimal _LowAmt = 0.00M;
        /// <summary>
        /// 初始化收费方式。
        /// </summary>
        private Int32 _ServiceType = 0;
        /// <summary>
        /// 初始化收费费用。
        /// </summary>
        private Decimal _ServiceAmt = 0.00M;
        /// <summary>
        /// 初始化优先级。
        /// </summary>
        private Int32 _ISort = 0;
        /// <summary>
        /// 初始化操作人员。
        /// </summary>
        private Int32 _OperID = 0;
        /// <summary>
        /// 初始化状态。
        /// </summary>
        private Int32 _Status = 1;
        /// <summary>
        /// 初始化app是否更新。
        /// </summary>
        private Int32 _AppUpdateFlag = 0;
        #endregion

        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public tableTypeInfo() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="item">传入Json对象</param>
        public tableTypeInfo(Newtonsoft.Json.Linq.JObject item)
        {
            // ID is required. It is read without the null check the other keys get, so for a
            // JObject lacking the key the indexer returns null and the ToObject call throws before
            // any other property is set.
            ID = item["ID"].ToObject<Int32>();
            if (item["SID"] != null) SID = item["SID"].ToObject<Int64>();
            if (item["SPID"] != null) SPID = item["SPID"].ToObject<Int64>();
            // Code and Name take the token's text without the blank test. A key present with a
            // JSON null therefore stores an empty string, since a null JValue prints as empty, and
            // a nested object or array stores its JSON text.
            if (item["Code"] != null) Code = item["Code"].ToString();
            if (item["Name"] != null) Name = item["Name"].ToString();
            // The remaining numeric keys need both presence and non-blank text, so a key holding
            // null or "" is skipped and the default stays; for example {"ID":5,"LowType":""}
            // leaves LowType at 2.
            if (item["LowType"] != null && !string.IsNullOrWhiteSpace(item["LowType"].ToString())) LowType = item["LowType"].ToObject<Int32>();
            if (item["LowAmt"] != null && !string.IsNullOrWhiteSpace(item["LowAmt"].ToString())) LowAmt = item["LowAmt"].ToObject<Decimal>();
            if (item["ServiceType"] != null && !string.IsNullOrWhiteSpace(item["ServiceType"].ToString())) ServiceType = item["ServiceType"].ToObject<Int32>();
            if (item["ServiceAmt"] != null && !string.IsNullOrWhiteSpace(item["ServiceAmt"].ToString())) ServiceAmt = item["ServiceAmt"].ToObject<Decimal>();
            if (item["ISort"] != null && !string.IsNullOrWhiteSpace(item["ISort"].ToString())) ISort = item["ISort"].ToObject<Int32>();
            if (item["OperID"] != null && !string.IsNullOrWhiteSpace(item["OperID"].ToString())) OperID = item["OperID"].ToObject<Int32>();
            // UpdateTime is converted from the token's printed text with Convert.ToDateTime, which
            // parses using the current culture, unlike the ToObject reads around it.
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString())) UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString())) Status = item["Status"].ToObject<Int32>();
        }
    }
}
