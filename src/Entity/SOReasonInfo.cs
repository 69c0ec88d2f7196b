/*
 * Holds one reason record as a set of properties: ids, a reason type, name, code, status,
 * timestamps and an operator id. Each setter stores the value and then calls NotifyPropertyChanged
 * from NewClass with the property's name. A record is either built empty and filled property by
 * property, or built from a JSON object by the second constructor. That constructor reads only id,
 * sid, spid, Name and reasoncode. Every field it does not read keeps its initializer or type
 * default.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable()]
    public class SOReasonInfo : NewClass
    {

        /// <summary>
        /// ID
        /// </summary>		
        private int _id;
        /// <summary>
        /// Each setter here calls NotifyPropertyChanged on every assignment, even when the same
        /// value is stored again. The string passed equals the property name, so renaming a
        /// property means updating that literal too.
        /// </summary>
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.NotifyPropertyChanged("id");
            }
        }
        /// <summary>
        /// 石油公司sid
        /// </summary>		
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                this.NotifyPropertyChanged("sid");
            }
        }

        /// <summary>
        /// 石油公司spid
        /// </summary>		
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
                this.NotifyPropertyChanged("spid");
            }
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        private bool _IsSelected = false;

        /// <summary>
        /// The JSON constructor does not fill this, so it starts false on every record built from
        /// JSON.
        /// </summary>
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
        /// 原因类型（1:销售退货原因单 2:销售作废原因单 3:销售订单取消原因单管理）
        /// </summary>		
        private int _rtype;
        /// <summary>
        /// Only the comment documents the codes 1 to 3; the setter accepts any int, and the JSON
        /// constructor never sets it, leaving 0.
        /// </summary>
        public int rtype
        {
            get { return _rtype; }
            set
            {
                _rtype = value;
                this.NotifyPropertyChanged("rtype");
            }
        }
        /// <summary>
        /// 退货原因
        /// </summary>		
        private string _Name = "";
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                this.NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 状态标识（1:启用 2:禁用）
        /// </summary>		
        private int _status;
        public int status
        {
            get { return _status; }
            set
            {
                _status = value;
                this.NotifyPropertyChanged("status");
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>		
        private Nullable<DateTime> _createtime;
        public Nullable<DateTime> createtime
        {
            get { return _createtime; }
            set
            {
                _createtime = value;
                this.NotifyPropertyChanged("createtime");
            }
        }
        /// <summary>
        /// 最后修改时间
        /// </summary>		
        private Nullable<DateTime> _updatetime;
        public Nullable<DateTime> updatetime
        {
            get { return _updatetime; }
            set
            {
                _updatetime = value;
                this.NotifyPropertyChanged("updatetime");
            }
        }
        /// <summary>
        /// 操作员ID
        /// </summary>		
        private int _operid;
        public int operid
        {
            get { return _operid; }
            set
            {
                _operid = value;
                this.NotifyPropertyChanged("operid");
            }
        }
        /// <summary>
        /// APP更新标记（1:新增 2:修改 3:删除）
        /// </summary>		
        private int _appupdateflag;
        /// <summary>
        /// The JSON constructor leaves this at 0; being virtual, a subclass may override how it is
        /// stored.
        /// </summary>
        public virtual int appupdateflag
        {
            get { return _appupdateflag; }
            set
            {
                _appupdateflag = value;
                this.NotifyPropertyChanged("appupdateflag");
            }
        }
        /// <summary>
        /// 原因代码
        /// </summary>		
        private string _reasoncode = "";
        public string reasoncode
        {
            get { return _reasoncode; }
            set
            {
                _reasoncode = value;
                this.NotifyPropertyChanged("reasoncode");
            }
        }

        public SOReasonInfo() { }

        /// <summary>
        /// The id key is read without a null check, so the JSON must contain it. Each other key is
        /// checked first and, when absent, the property keeps its default; for example {"id":7}
        /// gives sid 0, spid 0 and Name and reasoncode as empty strings.
        /// </summary>
        public SOReasonInfo(Newtonsoft.Json.Linq.JObject item)
        {
            this.id = item["id"].ToObject<int>();
            if (item["sid"] != null)
            {
                this.sid = item["sid"].ToObject<int>();
            }
            if (item["spid"] != null)
            {
                this.spid = item["spid"].ToObject<int>();
            }
            if (item["Name"] != null)
            {
                this.Name = item["Name"].ToString();
            }
            if (item["reasoncode"] != null)
            {
                this.reasoncode = item["reasoncode"].ToString();
            }
        }
    }
}
