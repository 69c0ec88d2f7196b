/*
 * Holds one line of a reservation. It carries the ids that place it, two bill identifiers
 * (mbillid, billno), the product id and name, a memo, unit price, quantity, creation time and a
 * status. Each virtual property stores its value in a private backing field. Its setter then calls
 * the inherited NotifyPropertyChanged with the property's name.
 */
namespace ZalroDex.Entity
{
    using System;

    [Serializable]
    public class t_reserve_detail_Model: NewClass
    {
        /// <summary>
        /// 获取或设置id
        /// </summary>
        private int _id = 0;
        /// <summary>
        /// id is an int while spid, sid and productid are long, so values moved between them need
        /// care with range.
        /// </summary>
        public virtual int id
        {
            get { return _id; }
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
        /// 获取或设置开单机器编号
        /// </summary>
        private string _mbillid = "";
        /// <summary>
        /// The string fields here start empty rather than null, so a fresh line can be read without
        /// null checks.
        /// </summary>
        public virtual string mbillid
        {
            get { return _mbillid; }
            set { _mbillid = value; NotifyPropertyChanged("mbillid"); }
        }

        /// <summary>
        /// 获取或设置billno
        /// </summary>
        private string _billno = "";
        public virtual string billno
        {
            get { return _billno; }
            set { _billno = value; NotifyPropertyChanged("billno"); }
        }

        /// <summary>
        /// 获取或设置productid
        /// </summary>
        private long _productid = 0;
        public virtual long productid
        {
            get { return _productid; }
            set { _productid = value; NotifyPropertyChanged("productid"); }
        }

        /// <summary>
        /// 获取或设置productname
        /// </summary>
        private string _productname = "";
        public virtual string productname
        {
            get { return _productname; }
            set { _productname = value; NotifyPropertyChanged("productname"); }
        }

        /// <summary>
        /// 获取或设置memo
        /// </summary>
        private string _memo = "";
        public virtual string memo
        {
            get { return _memo; }
            set { _memo = value; NotifyPropertyChanged("memo"); }
        }

        /// <summary>
        /// 获取或设置单价
        /// </summary>
        private decimal _price = 0;
        /// <summary>
        /// price and qty are stored separately; nothing here multiplies them, so any line total is
        /// derived outside this class.
        /// </summary>
        public virtual decimal price
        {
            get { return _price; }
            set { _price = value; NotifyPropertyChanged("price"); }
        }

        /// <summary>
        /// 获取或设置数量
        /// </summary>
        private decimal _qty = 0;
        public virtual decimal qty
        {
            get { return _qty; }
            set { _qty = value; NotifyPropertyChanged("qty"); }
        }

        /// <summary>
        /// 获取或设置createtime
        /// </summary>
        private DateTime _createtime;
        /// <summary>
        /// createtime has no initializer, so it stays default(DateTime), which is
        /// DateTime.MinValue, until assigned.
        /// </summary>
        public virtual DateTime createtime
        {
            get { return _createtime; }
            set { _createtime = value; NotifyPropertyChanged("createtime"); }
        }

        /// <summary>
        /// 获取或设置预订状态 1：预订 3：完成，-1：退订
        /// </summary>
        private int _status = 1;
        /// <summary>
        /// A new line starts at status 1. The setter accepts any int, so the listed values 1, 3 and
        /// -1 are a convention kept by callers, not checked here.
        /// </summary>
        public virtual int status
        {
            get { return _status; }
            set { _status = value; NotifyPropertyChanged("status"); }
        }
    }    
}
