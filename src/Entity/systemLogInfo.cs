/*
 * Serializable, change-notifying log record. The two-argument constructor stamps the record from
 * current session state. The store and SPID come from GlobalData, the operator comes from the
 * logged-in user ID, and the creation time comes from BaseService.GetNow. ID stays 0 in both
 * constructors.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable()]
    public class systemLogInfo : NewClass
    {
        public systemLogInfo()
        {
        }

        public systemLogInfo(ZalroDex.Service.EnumSystemLogType logtype, string msg)
        {
            SID = GlobalData.SID;
            //出品人ID
            SPID = GlobalData.SPID;
            // GetLoginUserId must return integer text. Anything else, including null, makes
            // int.Parse throw and aborts construction.
            OperID = int.Parse(ZalroDex.Service.BaseService.GetLoginUserId());
            OperType = logtype;
            Msg = msg;
            CreateTime = ZalroDex.Service.BaseService.GetNow();
        }

        private long _ID = 0;
        /// <summary>
        /// ID
        /// </summary>
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }

        private long _SID = 0;
        /// <summary>
        /// 门店ID
        /// </summary>
        public virtual long SID { get { return _SID; } set { _SID = value; NotifyPropertyChanged("SID"); } }

        private long _SPID = 0;
        /// <summary>
        /// 出品人ID
        /// </summary>
        public virtual long SPID { get { return _SPID; } set { _SPID = value; NotifyPropertyChanged("SPID"); } }

        private int _OperID = 0;
        /// <summary>
        /// 用户ID
        /// </summary>
        public virtual int OperID { get { return _OperID; } set { _OperID = value; NotifyPropertyChanged("OperID"); } }

        private ZalroDex.Service.EnumSystemLogType _OperType;
        /// <summary>
        /// 日志类型描述【如：销售类或库存类】
        /// </summary>
        public virtual ZalroDex.Service.EnumSystemLogType OperType { get { return _OperType; } set { _OperType = value; NotifyPropertyChanged("OperType"); } }

        private string _Msg = "";
        /// <summary>
        /// 日志信息
        /// </summary>
        public virtual string Msg { get { return _Msg; } set { _Msg = value; NotifyPropertyChanged("Msg"); } }

        /// <summary>
        /// Non-nullable, so a record made with the parameterless constructor holds
        /// DateTime.MinValue until this property is set.
        /// </summary>
        private DateTime _CreateTime;
        /// <summary>
        /// 时间
        /// </summary>
        public virtual DateTime CreateTime { get { return _CreateTime; } set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); } }
    }
}
