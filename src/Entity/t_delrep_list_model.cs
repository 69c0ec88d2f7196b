/*
 * Holds one row of a list as a change-notifying record. Each property keeps its value in a private
 * backing field. Every setter stores the value and then calls the inherited NotifyPropertyChanged
 * with the property's own name. It does this even when the value is unchanged.
 */
namespace ZalroDex.Entity
{
    using System;

    /// <summary>
    /// [Serializable] makes binary serialization write the private backing fields, so renaming a
    /// field changes the serialized form even if the property keeps its name.
    /// </summary>
    [Serializable]
    public class t_delrep_list_model : NewClass
    {
        /// <summary>
        /// 获取或设置id
        /// </summary>
        private long _id = 0;
        public virtual long id
        {
            get { return _id; }
            // The string literal passed to NotifyPropertyChanged must match the property name; a
            // rename that misses it would announce a name nothing is listening for.
            set { _id = value; NotifyPropertyChanged("id"); }
        }

        /// <summary>
        /// 获取或设置spid
        /// </summary>
        private long _spid = 0;
        public virtual long spid
        {
            get { return _spid; }
            set { _spid = value; NotifyPropertyChanged("spid"); }
        }

        /// <summary>
        /// 获取或设置sid
        /// </summary>
        private long _sid = 0;
        public virtual long sid
        {
            get { return _sid; }
            set { _sid = value; NotifyPropertyChanged("sid"); }
        }

        /// <summary>
        /// 获取或设置sRepName
        /// </summary>
        private string _sRepName = "";
        public virtual string sRepName
        {
            get { return _sRepName; }
            set { _sRepName = value; NotifyPropertyChanged("sRepName"); }
        }

        /// <summary>
        /// 获取或设置iRepType
        /// </summary>
        private int _iRepType = 0;
        public virtual int iRepType
        {
            get { return _iRepType; }
            set { _iRepType = value; NotifyPropertyChanged("iRepType"); }
        }
    }
}
