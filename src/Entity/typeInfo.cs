/*
 * Describes one category with ids, a parent id, code, name, status, level, update time, sort and
 * display fields, and can be filled from a Newtonsoft.Json JObject. The JObject constructor reads
 * only ID, SPID, PID, Code, Name, Status, Level, UpdateTime and Sort, and every other property
 * keeps its field default. Values go through the property setters, so each one read also calls the
 * inherited NotifyPropertyChanged during construction. When a key is absent or blank, the defaults
 * that remain are PID 0, Status 1, Level 1, UpdateTime null and Sort 0.
 */
namespace ZalroDex.Entity
{
    using Newtonsoft.Json.Linq;
    using System;

    /// <summary>
    /// 分类
    /// </summary>
    [Serializable]
    public class typeInfo : NewClass
    {
        /// <summary>
        /// 获取或设置IsSelected
        /// </summary>
        private bool _IsSelected;
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }
        /// <summary>
        /// 获取或设置ID
        /// </summary>
        private int _ID;
        public virtual int ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }
        /// <summary>
        /// 获取或设置SPID
        /// </summary>
        private long _SPID;
        public virtual long SPID
        {
            get { return _SPID; }
            set { _SPID = value; NotifyPropertyChanged("SPID"); }
        }

        /// <summary>
        /// 获取或设置PID
        /// </summary>
        private long _PID =  0;
        public virtual long PID
        {
            get { return _PID; }
            set { _PID = value; NotifyPropertyChanged("PID"); }
        }

        /// <summary>
        /// 获取或设置Code
        /// </summary>
        private string _Code = null;
        public virtual string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }

        /// <summary>
        /// 获取或设置Name
        /// </summary>
        private string _Name = null;
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        /// <summary>
        /// 获取或设置Status
        /// </summary>
        private int _Status = 1;
        public virtual int Status
        {
            get { return _Status; }
            set { _Status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// 获取或设置Level
        /// </summary>
        private int _Level = 1;
        public virtual int Level
        {
            get { return _Level; }
            set { _Level = value; NotifyPropertyChanged("Level"); }
        }

        /// <summary>
        /// 获取或设置UpdateTime
        /// </summary>
        private DateTime? _UpdateTime = null;
        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }

        private int _AppUpdateFlag = 0;
        /// <summary>
        ///  App商品是否更新了【0 表示 未修改，1 表示 已修改】
        /// </summary>
        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); }
        }

        /// <summary>
        /// OperType is a free string; the ADD, UPDATE and DELETE values named in its summary are
        /// not checked here, so spelling and case must match wherever they are compared.
        /// </summary>
        private string _OperType = "";

        /// <summary>
        /// 操作类型【ADD 表示新增 ； UPDATE 表示修改 ；DELETE 表示删除 】
        /// </summary>
        public virtual string OperType
        {
            get { return _OperType; }
            set { _OperType = value; NotifyPropertyChanged("OperType"); }
        }

        /// <summary>
        /// 是否添加按钮
        /// </summary>
        private bool _IsAddButtom = false;
        public virtual bool IsAddButtom
        {
            get { return _IsAddButtom; }
            set { _IsAddButtom = value; NotifyPropertyChanged("IsAddButtom"); }
        }

        /// <summary>
        /// 分类排序号
        /// </summary>
        private int? _Sort = 0;
        public virtual int? Sort
        {
            get { return _Sort; }
            set { _Sort = value; NotifyPropertyChanged("Sort"); }
        }

        /// <summary>
        /// 商品分类在前端显示的宽度
        /// </summary>
        private int _ShowWidth = 90;
        /// <summary>
        /// ShowWidth starts at 90 and is never read from JSON, so it keeps that value unless set
        /// directly.
        /// </summary>
        public virtual int ShowWidth
        {
            get { return _ShowWidth; }
            set { _ShowWidth = value; NotifyPropertyChanged("ShowWidth"); }
        }

        /// <summary>
        /// 商品在后台排序
        /// </summary>
        private int _itypesortno = 0;
        public virtual int itypesortno
        {
            get { return _itypesortno; }
            set { _itypesortno = value; NotifyPropertyChanged("itypesortno"); }
        }

        /// <summary>
        /// Declaring the JObject constructor removes the implicit parameterless one, so this empty
        /// constructor is what lets a typeInfo be created with all field defaults.
        /// </summary>
        public typeInfo() { }

        public typeInfo(JObject item)
        {
            // ID is read without a presence check, so the JObject must contain an ID key: a
            // missing key makes the indexer return null and the call throw, and text that is not
            // an integer fails the conversion.
            ID = item["ID"].ToObject<int>();
            // SPID is checked only for presence, not blankness, so a present but blank value is
            // passed straight to ToObject<long>.
            if (item["SPID"] != null)
            {
                SPID = item["SPID"].ToObject<long>();
            }
            // PID, Status, Level, UpdateTime and Sort are taken only when the key exists and its
            // text is not empty or whitespace; otherwise the default stays, e.g.
            // {"ID":5,"Level":""} leaves Level at 1.
            if (item["PID"] != null && !string.IsNullOrWhiteSpace(item["PID"].ToString()))
            {
                PID = item["PID"].ToObject<long>();
            }
            if (item["Code"] != null)
            {
                // Code and Name copy the token's text whenever the key exists, even when that text
                // is blank.
                Code = item["Code"].ToString();
            }
            if (item["Name"] != null)
            {
                Name = item["Name"].ToString();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                Status = item["Status"].ToObject<int>();
            }
            if (item["Level"] != null && !string.IsNullOrWhiteSpace(item["Level"].ToString()))
            {
                Level = item["Level"].ToObject<int>();
            }

            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // Convert.ToDateTime parses with the current culture, so the same text can yield a
                // different date, or fail, under different regional settings.
                UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }

            if (item["Sort"] != null && !string.IsNullOrWhiteSpace(item["Sort"].ToString()))
            {
                Sort = item["Sort"].ToObject<int>();
            }
        }
    }
}
