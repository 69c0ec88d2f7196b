/*
 * Holds one spec entry with ids, code, name, status, sort order, an app update flag, two UI flags
 * and an update time. Every setter stores the value and then calls NotifyPropertyChanged from
 * NewClass with the property's name. The JSON constructor reads ID, SPID, Code, Name, iSort,
 * Status and updatetime. For the last three it skips blank text, so an empty value keeps the
 * field's initializer. AppUpdateFlag, IsAddButtom and IsSelected are never read from JSON.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable()]
    public class specInfo : NewClass
    {
        /// <summary>
        /// Desc:ID 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private int _ID;
        public virtual int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                this.NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// Desc:ID 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private long _SPID;
        public virtual long SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                this.NotifyPropertyChanged("SPID");
            }
        }
        /// <summary>
        /// Desc:Code 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private string _Code;
        /// <summary>
        /// Code and Name have no initializer, so unlike the strings in the other entities they are
        /// null, not empty, when the JSON lacks the key.
        /// </summary>
        public virtual string Code
        {
            get { return _Code; }
            set
            {
                _Code = value;
                this.NotifyPropertyChanged("Code");
            }
        }
        /// <summary>
        /// Desc:Name 
        /// Default:
        /// Nullable:False
        /// </summary>           
        private string _Name;
        public virtual string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                this.NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// Desc:Status 
        /// Default:1
        /// Nullable:False
        /// </summary>           
        private int _Status = 1;
        /// <summary>
        /// This starts at 1, and the JSON constructor only overwrites it when Status is present and
        /// not blank, so a blank value leaves 1.
        /// </summary>
        public virtual int Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                this.NotifyPropertyChanged("Status");
            }
        }
        /// <summary>
        /// Desc:APP更新flag 1 增加 2 修改 3 删除 
        /// Default:0
        /// Nullable:False
        /// </summary>           
        private int _AppUpdateFlag = 0;
        /// <summary>
        /// The Desc lists 1 add, 2 modify and 3 delete, with 0 as the initial value; nothing here
        /// checks the range.
        /// </summary>
        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set
            {
                _AppUpdateFlag = value;
                this.NotifyPropertyChanged("AppUpdateFlag");
            }
        }
        /// <summary>
        /// Desc:isort 
        /// Default:
        /// Nullable:True
        /// </summary>           
        private int _iSort = 0;
        public virtual int iSort
        {
            get { return _iSort; }
            set
            {
                _iSort = value;
                this.NotifyPropertyChanged("iSort");
            }
        }
        /// <summary>
        /// Desc:是否是添加按钮 
        /// Default:
        /// Nullable:True
        /// </summary>           
        private bool _IsAddButtom;
        public virtual bool IsAddButtom
        {
            get { return _IsAddButtom; }
            set
            {
                _IsAddButtom = value;
                this.NotifyPropertyChanged("IsAddButtom");
            }
        }
        /// <summary>
        /// Desc:是否
        /// Default:
        /// Nullable:True
        /// </summary>           
        private bool _IsSelected;
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Desc:UpdateTime 
        /// Default:
        /// Nullable:True
        /// </summary>           
        private DateTime? _UpdateTime;
        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set
            {
                _UpdateTime = value;
                this.NotifyPropertyChanged("UpdateTime");
            }
        }

        public specInfo() { }

        /// <summary>
        /// ID is read without a check and must be present; SPID, Code and Name are used only when
        /// their key exists.
        /// </summary>
        public specInfo(Newtonsoft.Json.Linq.JObject item)
        {
            this.ID = item["ID"].ToObject<int>();
            if (item["SPID"] != null)
            {
                this.SPID = item["SPID"].ToObject<long>();
            }
            if (item["Code"] != null)
            {
                this.Code =item["Code"].ToString();
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"].ToString();
            }

            // The whitespace test lets a field sent as an empty string be ignored instead of being
            // converted. For example, {"ID":4,"iSort":"","Status":""} yields iSort 0 and Status 1.
            if (item["iSort"] != null && !string.IsNullOrWhiteSpace(item["iSort"].ToString()))
            {
                this.iSort = item["iSort"].ToObject<int>();
            }

            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                this.Status = item["Status"].ToObject<int>();
            }
            // The key is lowercase updatetime while the property is UpdateTime, and the lookup is
            // case-sensitive, so the JSON must use this spelling. The text goes through
            // Convert.ToDateTime, which parses with the current culture and throws FormatException
            // on text it cannot parse.
            if (item["updatetime"] != null && !string.IsNullOrWhiteSpace(item["updatetime"].ToString()))
            {
                this.UpdateTime = System.Convert.ToDateTime(item["updatetime"].ToString());
            }
        }
    }
}
