/*
 * Holds one delivery bill: the delivery method by code and name, the courier's name, identity
 * code, ID-card number and mobile, the linked flow id, the address, the operator, the delivery
 * time and a collection of detail rows. Every setter stores the new value and then passes the
 * property's own name to NotifyPropertyChanged, which comes from NewClass. It does this even when
 * the value is unchanged, since no setter compares the old and new values.
 */
using System;
using System.Collections.ObjectModel;

namespace ZalroDex.Entity
{
    [Serializable]
    public class DeliverMasterInfo : NewClass
    {
        private long _id; public long id { get { return _id; } set { _id = value; NotifyPropertyChanged("id"); } }
        private long _spid; public long spid { get { return _spid; } set { _spid = value; NotifyPropertyChanged("spid"); } }
        private long _sid; public long sid { get { return _sid; } set { _sid = value; NotifyPropertyChanged("sid"); } }//配送
        private string _billno; public string billno { get { return _billno; } set { _billno = value; NotifyPropertyChanged("billno"); } }
        /// <summary>
        /// seatcode and seatname take the code and name of a DeliverSeatInfo, as that class's
        /// comments describe.
        /// </summary>
        private string _seatcode; public string seatcode { get { return _seatcode; } set { _seatcode = value; NotifyPropertyChanged("seatcode"); } }//配送方式编码
        private string _seatname; public string seatname { get { return _seatname; } set { _seatname = value; NotifyPropertyChanged("seatname"); } }//配送方式名称
        private string _delivername; public string delivername { get { return _delivername; } set { _delivername = value; NotifyPropertyChanged("delivername"); } }//配送员姓名
        private string _delivervipid; public string delivervipid { get { return _delivervipid; } set { _delivervipid = value; NotifyPropertyChanged("delivervipid"); } }//配送员身份编码
        private string _flowid; public string flowid { get { return _flowid; } set { _flowid = value; NotifyPropertyChanged("flowid"); } }//关联流水id
        private string _idcard; public string idcard { get { return _idcard; } set { _idcard = value; NotifyPropertyChanged("idcard"); } }//身份证号
        private string _mobile; public string mobile { get { return _mobile; } set { _mobile = value; NotifyPropertyChanged("mobile"); } }//手机号
        /// <summary>
        /// Starts at 0, the same as DeliverSeatInfo; depositDetailInfo starts its AppUpdateFlag at
        /// 1.
        /// </summary>
        private int _AppUpdateFlag = 0;public int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }//最后修改标识
        private string _remark; public string remark { get { return _remark; } set { _remark = value; NotifyPropertyChanged("remark"); } }//备注
        private string _operid; public string operid { get { return _operid; } set { _operid = value; NotifyPropertyChanged("operid"); } }//操作员id
        private string _opername; public string opername { get { return _opername; } set { _opername = value; NotifyPropertyChanged("opername"); } }//操作员姓名
        private DateTime _createtime; public DateTime createtime { get { return _createtime; } set { _createtime = value; NotifyPropertyChanged("createtime"); } }//配送时间
        private string _address; public string address { get { return _address; } set { _address = value; NotifyPropertyChanged("address"); } }//配送地址
        private string _handcardno; public string handcardno { get { return _handcardno; } set { _handcardno = value; NotifyPropertyChanged("handcardno"); } }//流优卡卡号
        /// <summary>
        /// Stays null until a collection is assigned, so code that enumerates detail must check for
        /// null or assign it first. The setter only runs when the whole collection is replaced.
        /// Adding or removing rows goes through the ObservableCollection's own change events
        /// instead of a "detail" notification.
        /// </summary>
        private ObservableCollection<DeliverdetailInfo> _detail; public ObservableCollection<DeliverdetailInfo> detail { get { return _detail; } set { _detail = value; NotifyPropertyChanged("detail"); } }//配送详情
    }
}
