/*
 * Extends the service-charge record of saleServiceAmtInfo with a sequence number, a bill number, a
 * payment time and the operator, table and server names. It adds no logic beyond the same pattern
 * of setters that notify on change.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Service;

namespace ZalroDex.Entity
{
    [Serializable]
    public class saleServiceAmtFlowInfo : saleServiceAmtInfo
    {
        public virtual int Seq { get { return _Seq; } set { _Seq = value; NotifyPropertyChanged("Seq"); } }
        private int _Seq = 0;
        public virtual string billno { get { return _billno; } set { _billno = value; NotifyPropertyChanged("billno"); } }
        private string _billno = null;
        public virtual DateTime paytime { get { return _paytime; } set { _paytime = value; NotifyPropertyChanged("paytime"); } }
        /// <summary>
        /// paytime starts as DateTime.MinValue, not the current time, so an unset record shows that
        /// minimum instead of a real payment time.
        /// </summary>
        private DateTime _paytime = new DateTime();
        public virtual string opername { get { return _opername; } set { _opername = value; NotifyPropertyChanged("opername"); } }
        private string _opername = null;
        public virtual string tableno { get { return _tableno; } set { _tableno = value; NotifyPropertyChanged("tableno"); } }
        private string _tableno = null;
        public virtual string tablename { get { return _tablename; } set { _tablename = value; NotifyPropertyChanged("tablename"); } }
        private string _tablename = null;
        public virtual string servername { get { return _servername; } set { _servername = value; NotifyPropertyChanged("servername"); } }
        private string _servername = null;

        public saleServiceAmtFlowInfo()
		{
		}
        
    }
}
