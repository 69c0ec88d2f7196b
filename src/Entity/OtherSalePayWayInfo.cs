/*
 * Holds one payment line of a sale as plain data: private backing fields behind pass-through
 * properties, plus public fields for the wallet-payment references and flags. The only constructor
 * builds an instance from a salePayWayInfo by copying its values across, so an instance can't be
 * created without a source.
 */
namespace ZalroDex.Entity
{
    public class OtherSalePayWayInfo
    {

        private long _ID;
        private long _MasterID;
        private int _PayID;
        private string _PayName;
        /// <summary>
        /// The amount fields are nullable, so null (not set) stays distinct from an entered zero;
        /// the constructor copies them as they are, nulls included.
        /// </summary>
        private decimal? _PayAmt;
        private decimal? _Rate;
        private decimal? _RRAmt;
        private decimal? _ChangeAmt;
        private string _Voucher;
        private decimal? _Face;
        private int _MemberID;
        private string _CardNo;
        private int _Seq;
        public string wx_trade;
        public string wx_refund;
        public string wx_client_sn;
        /// <summary>
        /// The only constructor copies OpenFlag, AppPayFlag, CPoint, MemberNowMoney and PointFlag
        /// from the source, so these initial values are always replaced.
        /// </summary>
        public int OpenFlag = 0;
        public int AppPayFlag = 0;

        public int CPoint = 0;
        /// <summary>
        /// 会员剩余储值金额
        /// </summary>
        public decimal MemberNowMoney = 0;

        public int PointFlag = 1;

        public long ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public long MasterID
        {
            get { return _MasterID; }
            set { _MasterID = value; }
        }

        public int PayID
        {
            get { return _PayID; }
            set { _PayID = value; }
        }


        public string PayName
        {
            get { return _PayName; }
            set { _PayName = value; }
        }
        public decimal? PayAmt
        {
            get { return _PayAmt; }
            set { _PayAmt = value; }
        }


        public decimal? Rate
        {
            get { return _Rate; }
            set { _Rate = value; }
        }


        public decimal? RRAmt
        {
            get { return _RRAmt; }
            set { _RRAmt = value; }
        }


        public decimal? ChangeAmt
        {
            get { return _ChangeAmt; }
            set { _ChangeAmt = value; }
        }


        public string Voucher
        {
            get { return _Voucher; }
            set { _Voucher = value; }
        }
        public decimal? Face
        {
            get { return _Face; }
            set { _Face = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public string CardNo
        {
            get { return _CardNo; }
            set { _CardNo = value; }
        }

        public int Seq
        {
            get { return _Seq; }
            set { _Seq = value; }
        }


        /// <summary>
        /// Copies every value of the source except ID, which stays 0 until it is assigned, so a
        /// copy never carries the source's row identity. Values go through the property setters,
        /// and the string fields share the source's references.
        /// </summary>
        public OtherSalePayWayInfo(salePayWayInfo info)
        {

            MasterID = info.MasterID;
            PayID = info.PayID;
            PayName = info.PayName;
            PayAmt = info.PayAmt;
            Rate = info.Rate;
            RRAmt = info.RRAmt;
            ChangeAmt = info.ChangeAmt;
            Voucher = info.Voucher;
            Face = info.Face;
            wx_trade = info.wx_trade;
            wx_refund = info.wx_refund;
            wx_client_sn = info.wx_client_sn;
            MemberID = info.MemberID;
            CardNo = info.CardNo;
            Seq = info.Seq;
            OpenFlag = info.OpenFlag;
            AppPayFlag = info.AppPayFlag;
            CPoint = info.CPoint;
            MemberNowMoney = info.MemberNowMoney;
            PointFlag = info.PointFlag;
        }
    }
}
