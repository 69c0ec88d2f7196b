/*
 * Holds one storage location record: code, name, warehouse id, store id, and enabled and selected
 * flags, all as bindable properties. Each setter stores the value and then calls the inherited
 * NotifyPropertyChanged with that property's own name. There is no JObject constructor here, so
 * instances are filled through their setters.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// The attribute lets runtime serialization copy the private backing fields below.
    /// </summary>
    [Serializable]
    public class StorageLocationInfo : NewClass
    {
        long _ID;
        string _Code;
        string _StorageLocation;
        long _sid;
        long _spid;
        bool _IsSelected;

        /// <summary>
        /// 主键
        /// </summary>
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        /// <summary>
        /// 编码
        /// </summary>
        public virtual string Code { get { return _Code; } set { _Code = value; NotifyPropertyChanged("Code"); } }
        /// <summary>
        /// 名称
        /// </summary>
        public virtual string StorageLocation { get { return _StorageLocation; } set { _StorageLocation = value; NotifyPropertyChanged("StorageLocation"); } }
        /// <summary>
        /// 仓库ID
        /// </summary>
        public virtual long sid { get { return _sid; } set { _sid = value; NotifyPropertyChanged("sid"); } }
        /// <summary>
        /// 门店ID
        /// </summary>
        public virtual long spid { get { return _spid; } set { _spid = value; NotifyPropertyChanged("spid"); } }

        /// <summary>
        /// 是否启用
        /// </summary>
        public virtual bool IsEnabled { get { return _IsEnabled; } set { _IsEnabled = value; NotifyPropertyChanged("IsEnabled"); } }

        /// <summary>
        /// Starts true, so a new location counts as enabled until set otherwise; the initializer
        /// runs at construction even though the field is declared after its property.
        /// </summary>
        bool _IsEnabled = true;
        /// <summary>
        /// 选择
        /// </summary>
        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); } }
    }
}
