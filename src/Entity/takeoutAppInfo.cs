/*
 * Carries the values exchanged for one takeout order: account credentials, order and shop
 * identifiers, and free-text fields. Every property is backed by a private field, and its setter
 * stores the value and then calls the inherited NotifyPropertyChanged with the property's name.
 * The three parameterized constructors set progressively larger subsets through those setters, so
 * each assignment in a constructor raises a notification. Whatever a constructor leaves out keeps
 * its field default: 0 for id and takeout, and null for the strings.
 */
using System;
namespace ZalroDex.Entity
{
    /// <summary>
    /// 外卖信息结构体。
    /// </summary>
    [Serializable]
    public class takeoutAppInfo : NewClass
    {
        /// <summary>
        /// 本地ID。
        /// </summary>
        public long id
        {
            get { return _id; }
            set
            {
                // id is a long, while sid and shopid are strings, so those identifiers are carried
                // as text with no numeric conversion.
                _id = value;
                NotifyPropertyChanged("id");
            }
        }
        /// <summary>
        /// 服务器ID。
        /// </summary>
        public String sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                NotifyPropertyChanged("sid");
            }
        }
        /// <summary>
        /// 密码。
        /// </summary>
        public String pwd
        {
            get { return _pwd; }
            set
            {
                _pwd = value;
                NotifyPropertyChanged("pwd");
            }
        }
        /// <summary>
        /// 外卖编号。
        /// </summary>
        public Int32 takeout
        {
            get { return _takeout; }
            set
            {
                _takeout = value;
                NotifyPropertyChanged("takeout");
            }
        }
        /// <summary>
        /// 订单号。
        /// </summary>
        public String orderid
        {
            get { return _orderid; }
            set
            {
                _orderid = value;
                NotifyPropertyChanged("orderid");
            }
        }
        /// <summary>
        /// 门店ID。
        /// </summary>
        public String shopid
        {
            get { return _shopid; }
            set
            {
                _shopid = value;
                NotifyPropertyChanged("shopid");
            }
        }
        /// <summary>
        /// 备注。
        /// </summary>
        public String memo
        {
            get { return _memo; }
            set
            {
                _memo = value;
                NotifyPropertyChanged("memo");
            }
        }
        /// <summary>
        /// 原因。
        /// </summary>
        public String reason
        {
            get { return _reason; }
            set
            {
                _reason = value;
                NotifyPropertyChanged("reason");
            }
        }
        /// <summary>
        /// 加密狗ID。
        /// </summary>
        public String dogid
        {
            get { return _dogid; }
            set
            {
                _dogid = value;
                NotifyPropertyChanged("dogid");
            }
        }
        /// <summary>
        /// 门店名称。
        /// </summary>
        public String shopname
        {
            get { return _shopname; }
            set
            {
                _shopname = value;
                NotifyPropertyChanged("shopname");
            }
        }
        /// <summary>
        /// 账户。
        /// </summary>
        public String account
        {
            get { return _account; }
            set
            {
                _account = value;
                NotifyPropertyChanged("account");
            }
        }
        /// <summary>
        /// 返回值。
        /// </summary>
        public String callback
        {
            get { return _callback; }
            set
            {
                _callback = value;
                NotifyPropertyChanged("callback");
            }
        }
        #region 初始化字段
        /// <summary>
        /// 初始化本地ID。
        /// </summary>
        private long _id = 0;
        /// <summary>
        /// Apart from _id, which is set to 0 explicitly, these fields rely on C# defaults: null for
        /// each String and 0 for _takeout.
        /// </summary>
        private String _sid;
        private String _pwd;
        private Int32 _takeout;
        private String _orderid;
        private String _shopid;
        private String _memo;
        private String _reason;
        /// <summary>
        /// dogid, shopname, account and callback are not assigned by any constructor, so they stay
        /// null unless set through their properties.
        /// </summary>
        private String _dogid;
        private String _shopname;
        private String _account;
        private String _callback;
        #endregion
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public takeoutAppInfo()
        {
        }
        /// <summary>
        /// 创建外卖信息。
        /// </summary>
        /// <param name="takeout">外卖编号</param>
        /// <param name="sid">账户编号</param>
        /// <param name="pwd">密码</param>
        public takeoutAppInfo(Int32 takeout, string sid, string pwd)
        {
            // Supplies only the takeout code and credentials; id stays 0 and the order, shop and
            // text fields stay null.
            this.takeout = takeout;
            this.sid = sid;
            this.pwd = pwd;
        }
        /// <summary>
        /// 创建外卖信息。
        /// </summary>
        /// <param name="takeout">外卖编号</param>
        /// <param name="sid">账户编号</param>
        /// <param name="pwd">密码</param>
        /// <param name="id">流水主档</param>
        /// <param name="orderid">订单号</param>
        /// <param name="shopid">门店ＩＤ</param>
        public takeoutAppInfo(int takeout, string sid, string pwd, long id, string orderid, string shopid)
        {
            // Repeats the first overload's three assignments instead of chaining to it, so a
            // change to how takeout, sid or pwd are set has to be made in each overload.
            this.takeout = takeout;
            this.sid = sid;
            this.pwd = pwd;
            this.id = id;
            this.orderid = orderid;
            this.shopid = shopid;
        }
        /// <summary>
        /// 创建外卖信息。
        /// </summary>
        /// <param name="takeout">外卖编号</param>
        /// <param name="sid">账户编号</param>
        /// <param name="pwd">密码</param>
        /// <param name="id">流水主档</param>
        /// <param name="orderid">订单号</param>
        /// <param name="shopid">门店ＩＤ</param>
        /// <param name="memo">备注</param>
        /// <param name="reason">原因</param>
        public takeoutAppInfo(int takeout, string sid, string pwd, long id, string orderid, string shopid, string memo, string reason)
        {
            // Extends the six-value overload with memo and reason, again assigning every value
            // directly. Arguments are stored as given, with no null or range checks, so passing
            // null for orderid leaves it null.
            this.takeout = takeout;
            this.sid = sid;
            this.pwd = pwd;
            this.id = id;
            this.orderid = orderid;
            this.shopid = shopid;
            this.memo = memo;
            this.reason = reason;
        }
    }
}
