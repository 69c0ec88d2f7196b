/*
 * Holds one payment line of a sale: the payment method's ID, name and code, amounts, trade
 * references and member data, with each setter calling NotifyPropertyChanged, inherited from
 * NewClass. An instance is built either empty or from a barCodeTablePayMxInfo plus a separate
 * amount. In the second case the payment method is first looked up by code through
 * DbService.GetPayWay, and its fields are merged with those of the pay record. RealAmt is
 * read-only and mirrors RRAmt.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Service;

namespace ZalroDex.Entity
{
    [Serializable]
    public class salePayWayInfo : NewClass
    {
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        private long _ID = 0;
        public virtual long MasterID { get { return _MasterID; } set { _MasterID = value; NotifyPropertyChanged("MasterID"); } }
        private long _MasterID = 0;
        public virtual int PayID { get { return _PayID; } set { _PayID = value; NotifyPropertyChanged("PayID"); } }
        private int _PayID = 0;
        public virtual string PayName { get { return _PayName; } set { _PayName = value; NotifyPropertyChanged("PayName"); } }
        private string _PayName = null;
        public virtual string PayCode { get { return _PayCode; } set { _PayCode = value; NotifyPropertyChanged("PayCode"); } }
        private string _PayCode = null;
        public virtual decimal? PayAmt { get { return _PayAmt; } set { _PayAmt = value; NotifyPropertyChanged("PayAmt"); } }
        private decimal? _PayAmt = 0;
        public virtual decimal? Rate { get { return _Rate; } set { _Rate = value; NotifyPropertyChanged("Rate"); } }
        private decimal? _Rate = 0;
        public virtual decimal? RRAmt { get { return _RRAmt; } set { _RRAmt = value; NotifyPropertyChanged("RRAmt"); } }
        private decimal? _RRAmt = 0;
        public virtual decimal? ChangeAmt { get { return _ChangeAmt; } set { _ChangeAmt = value; NotifyPropertyChanged("ChangeAmt"); } }
        private decimal? _ChangeAmt = 0;

        /// <summary>
        /// Unwraps RRAmt with .Value, so this throws InvalidOperationException if RRAmt has been
        /// set to null. With its default of 0 it returns 0.
        /// </summary>
        public virtual decimal RealAmt { get { return RRAmt.Value; } }

        public virtual string wx_trade { get { return _wx_trade; } set { _wx_trade = value; NotifyPropertyChanged("wx_trade"); } }
        private string _wx_trade = null;
        public virtual string wx_refund { get { return _wx_refund; } set { _wx_refund = value; NotifyPropertyChanged("wx_refund"); } }
        private string _wx_refund = null;
        public virtual string wx_client_sn { get { return _wx_client_sn; } set { _wx_client_sn = value; NotifyPropertyChanged("wx_client_sn"); } }
        private string _wx_client_sn = null;
        public virtual string Voucher { get { return _Voucher; } set { _Voucher = value; NotifyPropertyChanged("Voucher"); } }
        private string _Voucher = null;
        public virtual decimal? Face { get { return _Face; } set { _Face = value; NotifyPropertyChanged("Face"); } }
        private decimal? _Face = 0;
        public virtual int MemberID { get { return _MemberID; } set { _MemberID = value; NotifyPropertyChanged("MemberID"); } }
        private int _MemberID = 0;
        public virtual string CardNo { get { return _CardNo; } set { _CardNo = value; NotifyPropertyChanged("CardNo"); } }
        private string _CardNo = null;
        public virtual int Seq { get { return _Seq; } set { _Seq = value; NotifyPropertyChanged("Seq"); } }
        private int _Seq = 0;
        public virtual int OpenFlag { get { return _OpenFlag; } set { _OpenFlag = value; NotifyPropertyChanged("OpenFlag"); } }
        private int _OpenFlag = 0;
        public virtual int AppPayFlag { get { return _AppPayFlag; } set { _AppPayFlag = value; NotifyPropertyChanged("AppPayFlag"); } }
        private int _AppPayFlag = 0;
        public virtual int CPoint { get { return _CPoint; } set { _CPoint = value; NotifyPropertyChanged("CPoint"); } }
        private int _CPoint = 0;
        public virtual decimal MemberNowMoney { get { return _MemberNowMoney; } set { _MemberNowMoney = value; NotifyPropertyChanged("MemberNowMoney"); } }
        private decimal _MemberNowMoney = decimal.Zero;
        public virtual int PointFlag { get { return _PointFlag; } set { _PointFlag = value; NotifyPropertyChanged("PointFlag"); } }
        /// <summary>
        /// PointFlag starts at 1 while the other int flags start at 0. The table-pay constructor
        /// replaces it with the looked-up method's PointFlag.
        /// </summary>
        private int _PointFlag = 1;
        public virtual int DepositPayFlag { get { return _DepositPayFlag; } set { _DepositPayFlag = value; NotifyPropertyChanged("DepositPayFlag"); } }
        private int _DepositPayFlag = 0;
        public virtual string WXPartnerID { get { return _WXPartnerID; } set { _WXPartnerID = value; NotifyPropertyChanged("WXPartnerID"); } }
        private string _WXPartnerID = null;

        public salePayWayInfo()
		{
		}
        /// <summary>
        /// rramt is stored as RRAmt, apart from tablePay.TotalAmount, which goes to PayAmt, so the
        /// two can differ. When the lookup by tablePay.PayCode returns null, nothing is copied and
        /// every property keeps its default, including PayAmt 0 and null names.
        /// </summary>
        public salePayWayInfo(barCodeTablePayMxInfo tablePay,decimal rramt)
        {
            paywayInfo pay = null;
            pay = DbService.GetPayWay(tablePay.PayCode);
            if (pay != null)
            {
                this.PayAmt = tablePay.TotalAmount;
                this.RRAmt = rramt;
                // The trade reference prefers SN and falls back to TradeNo only when SN is null,
                // empty or whitespace. For example, a blank SN with a TradeNo set stores the
                // TradeNo.
                if (!string.IsNullOrWhiteSpace(tablePay.SN))
                {
                    this.wx_trade = tablePay.SN;
                }
                else
                {
                    this.wx_trade = tablePay.TradeNo;
                }
                this.wx_client_sn = tablePay.ClientSN;
                // The method's ID, name, code, open flag, face value and point flag come from the
                // looked-up method, so PayCode is the code of the stored method rather than the
                // string passed in.
                this.PayID = pay.ID;
                this.PayName = pay.Name;
                this.PayCode = pay.Code;
                this.OpenFlag = pay.OpenFlag;
                this.Face = pay.Face;
                // AppPayFlag is set to 1 for every instance this constructor fills after a
                // successful lookup.
                this.AppPayFlag = 1;
                this.Voucher = tablePay.Voucher;
                this.MemberID = tablePay.MemberID;
                this.PointFlag = pay.PointFlag;
                this.ChangeAmt = tablePay.changeamt;
            }
        }

        /// <summary>
        /// 扩展支付类型
        /// </summary>
        private int _PayExID;
        public virtual int PayExID { get { return _PayExID; } set { _PayExID = value; NotifyPropertyChanged("PayExID"); } }

        /// <summary>
        /// 会员卡充值金额
        /// </summary>
        private decimal? _MemberRecharge;
        public virtual decimal? MemberRecharge { get { return _MemberRecharge; } set { _MemberRecharge = value; NotifyPropertyChanged("MemberRecharge"); } }
    }
}
