/*
 * Groups one store upload into five lists: sale masters, sale details, payment ways, togo flows
 * and memos. Each list is announced through the inherited NotifyPropertyChanged when it is
 * replaced.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 门店上传的完整数据
    /// </summary>
    [Serializable]
    public class upLoadSaleInfo : NewClass
    {
        /// <summary>
        /// Both constructors leave every list null; the JObject overload reads nothing from its
        /// argument.
        /// </summary>
        public upLoadSaleInfo()
        {
        }

        public upLoadSaleInfo(JObject item)
        {
        }

        /// <summary>
        /// Lists are replaced whole; items added to an existing list are not announced.
        /// </summary>
        private List<saleMasterInfo> _master;

        public List<saleMasterInfo> master
        {
            get { return _master; }
            set { _master = value; NotifyPropertyChanged("master"); }
        }

        private List<saleDetailInfo> _detail;

        public List<saleDetailInfo> detail
        {
            get { return _detail; }
            set { _detail = value; NotifyPropertyChanged("detail"); }
        }

        private List<salePayWayInfo> _pay;

        public List<salePayWayInfo> pay
        {
            get { return _pay; }
            set { _pay = value; NotifyPropertyChanged("pay"); }
        }

        private List<togoflowInfo> _togo;

        public List<togoflowInfo> togo
        {
            get { return _togo; }
            set { _togo = value; NotifyPropertyChanged("togo"); }
        }

        private List<saleMemoInfo> _memo;

        public List<saleMemoInfo> memo
        {
            get { return _memo; }
            set { _memo = value; NotifyPropertyChanged("memo"); }
        }
    }
}
