/*
 * Records one handover print entry: the store, the handover type id, the operator log id, when it
 * was recorded and which kind it was (交班, 结班 or 帐单预结). Each setter stores its field and then calls
 * the inherited NotifyPropertyChanged with the property's name.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Unlike the other models in this document, this class carries no Serializable mark.
    /// </summary>
    public class t_type_handover_prn_Model : NewClass
    {      
        /// <summary>
        /// No field has an initializer, so the integers start at 0 and createtime starts at null.
        /// </summary>
        private int _id;
        /// <summary>
        /// ID号
        /// </summary>
        public virtual  int id
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("id");
            }
        }
        private long _spid;
        /// <summary>
        /// 门店ID(多店系统专用)
        /// </summary>
        public virtual long spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
                NotifyPropertyChanged("spid");
            }
        }
        private int _typeid;
        /// <summary>
        /// 交接班ID
        /// </summary>
        public virtual  int typeid
        {
            get { return _typeid; }
            set
            {
                _typeid = value;
                NotifyPropertyChanged("typeid");
            }
        }
        private int _operid;
        /// <summary>
        /// 门店经营日志表ID号
        /// </summary>
        public virtual  int operid
        {
            get { return _operid; }
            set
            {
                _operid = value;
                NotifyPropertyChanged("operid");
            }
        }
        /// <summary>
        /// Nullable, so an unrecorded time stays null instead of holding DateTime.MinValue.
        /// </summary>
        private DateTime? _createtime;
        /// <summary>
        /// 记录时间
        /// </summary>
        public virtual  DateTime? createtime
        {
            get { return _createtime; }
            set
            {
                _createtime = value;
                NotifyPropertyChanged("createtime");
            }
        }
        /// <summary>
        /// Stored as a plain int; nothing here checks that it is one of the three listed values.
        /// </summary>
        private int _typeflag;
        /// <summary>
        /// 交班结班类型(1-交班，2-结班，3-帐单预结)
        /// </summary>
        public virtual  int typeflag
        {
            get { return _typeflag; }
            set
            {
                _typeflag = value;
                NotifyPropertyChanged("typeflag");
            }
        }
    }
}
