/*
 * Holds one delivery flow record as a flat set of notifying properties: each setter stores the
 * value in its backing field and then passes the property's own name to NotifyPropertyChanged,
 * inherited from NewClass. No property depends on another, nothing is computed, and there is no
 * constructor beyond the implicit one, so the caller fills the fields one by one. String fields
 * start as null, numbers at 0 and DateTime fields at DateTime.MinValue until they are assigned.
 */
using ZalroDex.Entity;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class DeliverFlowInfo : NewClass
    {

        /// <summary>
        /// 主键ID
        /// </summary>
        private Int64 _id;
        /// <summary>
        /// The notification name is a literal that must match the property name exactly: renaming a
        /// property without changing its string leaves listeners for the new name unnotified. The
        /// same holds for every property below.
        /// </summary>
        public Int64 id
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("id");
            }
        }

        /// <summary>
        /// 企业ID
        /// </summary>
        private Int64 _spid;
        /// <summary>
        /// spid and sid are independent 64-bit ids with no initializers, so both read 0 on a fresh
        /// instance.
        /// </summary>
        public Int64 spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
                NotifyPropertyChanged("spid");
            }
        }

        /// <summary>
        /// 组织ID
        /// </summary>
        private Int64 _sid;
        public Int64 sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                NotifyPropertyChanged("sid");
            }
        }

        /// <summary>
        /// 单号
        /// </summary>
        private string _billno;
        /// <summary>
        /// Starts as null, not as an empty string as in CustomerRequest, so callers that
        /// concatenate or compare it need to allow for null.
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                NotifyPropertyChanged("billno");
            }
        }

        /// <summary>
        /// 客用品编码
        /// </summary>
        private string _seatcode;
        public string seatcode
        {
            get { return _seatcode; }
            set
            {
                _seatcode = value;
                NotifyPropertyChanged("seatcode");
            }
        }

        /// <summary>
        /// 客用品名称
        /// </summary>
        private string _seatname;
        public string seatname
        {
            get { return _seatname; }
            set
            {
                _seatname = value;
                NotifyPropertyChanged("seatname");
            }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        private string _productname;
        public string productname
        {
            get { return _productname; }
            set
            {
                _productname = value;
                NotifyPropertyChanged("productname");
            }
        }

        /// <summary>
        /// 条码
        /// </summary>
        private string _barcode;
        public string barcode
        {
            get { return _barcode; }
            set
            {
                _barcode = value;
                NotifyPropertyChanged("barcode");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        private string _unit;
        public string unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                NotifyPropertyChanged("unit");
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private int _flownum;
        /// <summary>
        /// A plain int with no limit or side effects, unlike the decimal flownum of
        /// DeliverdetailInfo, whose setter caps the value and updates the remaining count.
        /// </summary>
        public int flownum
        {
            get { return _flownum; }
            set
            {
                _flownum = value;
                NotifyPropertyChanged("flownum");
            }
        }

        /// <summary>
        /// 送达人员
        /// </summary>
        private string _delivername;
        public string delivername
        {
            get { return _delivername; }
            set
            {
                _delivername = value;
                NotifyPropertyChanged("delivername");
            }
        }

        /// <summary>
        /// 工作流状态
        /// </summary>
        private string _status;
        /// <summary>
        /// Stored as free text and raises only its own notification; it is not derived from
        /// quantities the way the int status of DeliverdetailInfo is.
        /// </summary>
        public string status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanged("status");
            }
        }

        /// <summary>
        /// 成本价
        /// </summary>
        private decimal _productprice;
        /// <summary>
        /// The three money amounts are decimal, so sums keep exact decimal fractions; none of them
        /// is checked for sign or range.
        /// </summary>
        public decimal productprice
        {
            get { return _productprice; }
            set
            {
                _productprice = value;
                NotifyPropertyChanged("productprice");
            }
        }

        /// <summary>
        /// 服务费
        /// </summary>
        private decimal _serviceamt;
        public decimal serviceamt
        {
            get { return _serviceamt; }
            set
            {
                _serviceamt = value;
                NotifyPropertyChanged("serviceamt");
            }
        }

        /// <summary>
        /// 退服务费
        /// </summary>
        private decimal _servicerramt;
        public decimal servicerramt
        {
            get { return _servicerramt; }
            set
            {
                _servicerramt = value;
                NotifyPropertyChanged("servicerramt");
            }
        }

        /// <summary>
        /// 有效期
        /// </summary>
        private DateTime _validtime;
        /// <summary>
        /// Defaults to DateTime.MinValue when never assigned, and a caller cannot tell that apart
        /// from a minimum date that was deliberately stored.
        /// </summary>
        public DateTime validtime
        {
            get { return _validtime; }
            set
            {
                _validtime = value;
                NotifyPropertyChanged("validtime");
            }
        }

        /// <summary>
        /// 员工ID
        /// </summary>
        private string _operid;
        /// <summary>
        /// Kept as a string, unlike the Int64 ids above, so it holds whatever text the caller
        /// supplies.
        /// </summary>
        public string operid
        {
            get { return _operid; }
            set
            {
                _operid = value;
                NotifyPropertyChanged("operid");
            }
        }

        /// <summary>
        /// 员工名称
        /// </summary>
        private string _opername;
        public string opername
        {
            get { return _opername; }
            set
            {
                _opername = value;
                NotifyPropertyChanged("opername");
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        private DateTime _createtime;
        /// <summary>
        /// Nothing here stamps the current time, so it holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime createtime
        {
            get { return _createtime; }
            set
            {
                _createtime = value;
                NotifyPropertyChanged("createtime");
            }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        private string _mobile;
        /// <summary>
        /// mobile and cardno are unvalidated strings and stay null until they are set.
        /// </summary>
        public string mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value;
                NotifyPropertyChanged("mobile");
            }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        private string _cardno;
        public string cardno
        {
            get { return _cardno; }
            set
            {
                _cardno = value;
                NotifyPropertyChanged("cardno");
            }
        }

        /// <summary>
        /// 流程类型
        /// </summary>
        private string _flowtype;
        /// <summary>
        /// Free text, with no fixed set of values enforced here.
        /// </summary>
        public string flowtype
        {
            get { return _flowtype; }
            set
            {
                _flowtype = value;
                NotifyPropertyChanged("flowtype");
            }
        }
    }
}
