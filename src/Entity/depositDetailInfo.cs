/*
 * Represents one payment line of a deposit bill, linked to its header through masterid. It records
 * the payment method, the amounts, the WeChat trade, refund and client order numbers, the status,
 * the operator and flags. statusText is computed on each read from status. The status setter
 * raises a notification only for "status", not for "statusText".
 */
using System;


namespace ZalroDex.Entity
{
    [Serializable]
    public class depositDetailInfo : NewClass
    {
        private int _id = 0; public virtual int id { get { return _id; } set { _id = value; NotifyPropertyChanged("id"); } }//页面明细id
        private long _spid; public virtual long spid { get { return _spid; } set { _spid = value; NotifyPropertyChanged("spid"); } }
        private long _sid; public virtual long sid { get { return _sid; } set { _sid = value; NotifyPropertyChanged("sid"); } }//门店
        private long _masterid = 0; public virtual long masterid { get { return _masterid; } set { _masterid = value; NotifyPropertyChanged("masterid"); } }//订金单表头id
        private int _tableid = 0; public virtual int tableid { get { return _tableid; } set { _tableid = value; NotifyPropertyChanged("tableid"); } }//储值单id
        private string _tablename = null; public virtual string tablename { get { return _tablename; } set { _tablename = value; NotifyPropertyChanged("tablename"); } }//储值单编号
        private string _localbillno = null; public virtual string localbillno { get { return _localbillno; } set { _localbillno = value; NotifyPropertyChanged("localbillno"); } }//便签号
        private int _payid = 0; public virtual int payid { get { return _payid; } set { _payid = value; NotifyPropertyChanged("payid"); } }//支付方式id
        private string _paycode = null; public virtual string paycode { get { return _paycode; } set { _paycode = value; NotifyPropertyChanged("paycode"); } }//支付方式编码
        private string _payname = null; public virtual string payname { get { return _payname; } set { _payname = value; NotifyPropertyChanged("payname"); } }//支付方式名称
        /// <summary>
        /// payamt, rate and rramt are set independently; nothing in this class derives rramt from
        /// payamt and rate.
        /// </summary>
        private decimal _payamt=0; public virtual decimal payamt { get { return _payamt; } set { _payamt = value; NotifyPropertyChanged("payamt"); } }//支付金额
        private decimal _rate=0; public virtual decimal rate { get { return _rate; } set { _rate = value; NotifyPropertyChanged("rate"); } }//汇率
        private decimal _rramt=0; public virtual decimal rramt { get { return _rramt; } set { _rramt = value; NotifyPropertyChanged("rramt"); } }//实收金额
        private string _wx_trade = null; public virtual string wx_trade { get { return _wx_trade; } set { _wx_trade = value; NotifyPropertyChanged("wx_trade"); } }//微信支付凭证号
        private string _wx_refund = null; public virtual string wx_refund { get { return _wx_refund; } set { _wx_refund = value; NotifyPropertyChanged("wx_refund"); } }//微信退款凭证号
        private string _wx_client_sn = null; public virtual string wx_client_sn { get { return _wx_client_sn; } set { _wx_client_sn = value; NotifyPropertyChanged("wx_client_sn"); } }//客户订单号
        private string _remark = null; public virtual string remark { get { return _remark; } set { _remark = value; NotifyPropertyChanged("remark"); } }//备注
        private int _status = 1; public virtual int status { get { return _status; } set { _status = value; NotifyPropertyChanged("status"); } }//状态(1编辑中、2已保存、3已作废)
        public virtual string statusText
        {
            get
            {
                // Status 1, 2 and 3 each return a fixed key string, and any other value, including
                // 0, returns an empty string. For example, setting status to 3 makes statusText
                // return the third key.
                switch (status)
                {
                    case 1:
                        return "ZalroDex595";
                    case 2:
                        return "ZalroDex596";
                    case 3:
                        return "ZalroDex403";
                    default:
                        return "";
                }
            }
        }
        private DateTime _createtime; public virtual DateTime createtime { get { return _createtime; } set { _createtime = value; NotifyPropertyChanged("createtime"); } }//创建时间
        /// <summary>
        /// operid is an int here, while DeliverMasterInfo stores operid as a string.
        /// </summary>
        private int _operid = 0; public virtual int operid { get { return _operid; } set { _operid = value; NotifyPropertyChanged("operid"); } }//操作员id
        private string _opername; public virtual string opername { get { return _opername; } set { _opername = value; NotifyPropertyChanged("opername"); } }//操作员姓名
        /// <summary>
        /// Starts at 0 and is not tied to payamt or rramt by this class.
        /// </summary>
        private decimal _deductedamt = 0; public virtual decimal deductedamt { get { return _deductedamt; } set { _deductedamt = value; NotifyPropertyChanged("deductedamt"); } }//抵扣才使用金额
        private string _machno = "";  public virtual string machno { get { return _machno; } set { _machno = value; NotifyPropertyChanged("machno"); } }
        /// <summary>
        /// Starts at 0; only the code that sets it gives it another value.
        /// </summary>
        private int _settleflag = 0; public virtual int settleflag { get { return _settleflag;} set { _settleflag = value; NotifyPropertyChanged("settleflag"); }}//调整/结账流水产生的订金交接单标志
        /// <summary>
        /// Starts at 1 here, unlike DeliverMasterInfo and DeliverSeatInfo, where AppUpdateFlag
        /// starts at 0.
        /// </summary>
        private int _AppUpdateFlag = 1; public virtual int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }
    }
}
