/*
 * Holds an id, three strings, two timestamps and an int del value, each behind a setter that
 * stores the value and then calls the inherited NotifyPropertyChanged with the property's name;
 * unlike some sibling models, none of these properties is virtual.
 */
namespace ZalroDex.Entity
{
    using System;

    /// <summary>
    /// Binary serialization under [Serializable] writes the private backing fields, so their names
    /// are part of the stored form.
    /// </summary>
    [Serializable]
    public class t_oem_Model : NewClass
    {
        /// <summary>
        /// 获取或设置id
        /// </summary>
        private int _id = 0;
        public int id
        {
            get { return _id; }
            set { _id = value; NotifyPropertyChanged("id"); }
        }

        /// <summary>
        /// 获取或设置e店客户名称
        /// </summary>
        private string _oem_name = null;
        /// <summary>
        /// oem_name, prefix and content start as null rather than an empty string, so readers must
        /// handle null before calling string members on them.
        /// </summary>
        public string oem_name
        {
            get { return _oem_name; }
            set { _oem_name = value; NotifyPropertyChanged("oem_name"); }
        }

        /// <summary>
        /// 获取或设置e店客户长号
        /// </summary>
        private string _prefix = null;
        public string prefix
        {
            get { return _prefix; }
            set { _prefix = value; NotifyPropertyChanged("prefix"); }
        }

        /// <summary>
        /// 获取或设置备注说明
        /// </summary>
        private string _content = null;
        public string content
        {
            get { return _content; }
            set { _content = value; NotifyPropertyChanged("content"); }
        }

        /// <summary>
        /// 获取或设置create_date
        /// </summary>
        private DateTime _create_date = default(DateTime);
        /// <summary>
        /// Left unset, create_date and edit_date hold default(DateTime), which is DateTime.MinValue
        /// and not null; code that needs to know whether a date was ever set has to compare against
        /// that value.
        /// </summary>
        public DateTime create_date
        {
            get { return _create_date; }
            set { _create_date = value; NotifyPropertyChanged("create_date"); }
        }

        /// <summary>
        /// 获取或设置edit_date
        /// </summary>
        private DateTime _edit_date = default(DateTime);
        public DateTime edit_date
        {
            get { return _edit_date; }
            set { _edit_date = value; NotifyPropertyChanged("edit_date"); }
        }

        /// <summary>
        /// 获取或设置del
        /// </summary>
        private int _del = 0;
        public int del
        {
            get { return _del; }
            set { _del = value; NotifyPropertyChanged("del"); }
        }
    }
}
