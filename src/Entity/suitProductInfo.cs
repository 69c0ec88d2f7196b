/*
 * Serializable, change-notifying record for one product entry within a suit, holding its product,
 * spec, quantity, price add-on, sort order and selection flags. The JObject constructor fills the
 * server-supplied fields, each guarded by a presence check. Display and UI-state fields such as
 * Name, SpecName, IsSelected and TempSuitID are left at their defaults by it. Every setter except
 * CanJ's calls NotifyPropertyChanged. Qty and PriceADD also announce FormatPrice, a read-only
 * string derived from both of them.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable()]
    public class suitProductInfo : NewClass
    {
        public suitProductInfo()
        {
        }
        /// <summary>
        /// Most keys are skipped when absent or when their text is empty or whitespace, so a blank
        /// field keeps its default; for example, Status stays 1 and SpecID stays 0.
        /// </summary>
        public suitProductInfo(Newtonsoft.Json.Linq.JObject item)
        {
            ID = item["ID"].ToObject<int>();
            if (item["SuitID"] != null)
            {
                SuitID = item["SuitID"].ToObject<int>();
            }
            if (item["ProductID"] != null)
            {
                ProductID = item["ProductID"].ToObject<long>();
            }
            if (item["SpecID"] != null && !string.IsNullOrWhiteSpace(item["SpecID"].ToString()))
            {
                SpecID = item["SpecID"].ToObject<int>();
            }
            // The JSON key ORDQty feeds Qty. Setting Qty also raises the FormatPrice notification.
            if (item["ORDQty"] != null && !string.IsNullOrWhiteSpace(item["ORDQty"].ToString()))
            {
                Qty = item["ORDQty"].ToObject<decimal>();
            }
            if (item["DefSelect"] != null && !string.IsNullOrWhiteSpace(item["DefSelect"].ToString()))
            {
                DefSelect = item["DefSelect"].ToObject<int>();
            }
            if (item["MustSelect"] != null && !string.IsNullOrWhiteSpace(item["MustSelect"].ToString()))
            {
                MustSelect = item["MustSelect"].ToObject<int>();
            }
            if (item["iSort"] != null && !string.IsNullOrWhiteSpace(item["iSort"].ToString()))
            {
                iSort = item["iSort"].ToObject<int>();
            }
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // Convert.ToDateTime parses the text with the current culture's date rules, so the
                // incoming format has to be one that culture accepts.
                UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
            if (item["AppUpdateFlag"] != null && !string.IsNullOrWhiteSpace(item["AppUpdateFlag"].ToString()))
            {
                AppUpdateFlag = item["AppUpdateFlag"].ToObject<int>();
            }
            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                Status = item["Status"].ToObject<int>();
            }
            if (item["PriceADD"] != null && !string.IsNullOrWhiteSpace(item["PriceADD"].ToString()))
            {
                PriceADD = item["PriceADD"].ToObject<decimal>();
            }
            // This key is only null-checked, so an empty string is stored as is, matching the
            // field's empty default.
            if (item["suitgroupno"] != null)
            {
                suitgroupno = item["suitgroupno"].ToString();
            }
        }

        private bool _IsSelected = false;//是否选中
        /// <summary>
        /// 是否选中
        /// </summary>
        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); } }

        private bool _IsCSelected;
        public virtual bool IsCSelected { get { return _IsCSelected; } set { _IsCSelected = value; NotifyPropertyChanged("IsCSelected"); } }

        /// <summary>
        /// Never hides this backing field from debugger variable windows. The CanJ property itself
        /// stays visible.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _CanJ;
        /// <summary>
        /// Unlike every other settable property here, setting CanJ raises no change notification,
        /// so bound views won't refresh on it.
        /// </summary>
        public bool CanJ { get => _CanJ; set => _CanJ = value; }

        private int _ID = 0;
        /// <summary>
        /// ID
        /// </summary>
        public virtual int ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }

        private int _SuitID = 0;
        /// <summary>
        /// SuitID
        /// </summary>
        public virtual int SuitID { get { return _SuitID; } set { _SuitID = value; NotifyPropertyChanged("SuitID"); } }

        private long _ProductID = 0;
        /// <summary>
        /// ProductID
        /// </summary>
        public virtual long ProductID { get { return _ProductID; } set { _ProductID = value; NotifyPropertyChanged("ProductID"); } }

        private int _SpecID = 0;
        /// <summary>
        /// SpecID
        /// </summary>
        public virtual int SpecID { get { return _SpecID; } set { _SpecID = value; NotifyPropertyChanged("SpecID"); } }

        /// <summary>
        /// Qty's setter also notifies FormatPrice, because that text is built from Qty and PriceADD
        /// and has no setter of its own to raise the event.
        /// </summary>
        private decimal _Qty;
        /// <summary>
        /// 数量
        /// </summary>
        public virtual decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); NotifyPropertyChanged("FormatPrice");} }

        private int _DefSelect = 0;
        /// <summary>
        /// DefSelect
        /// </summary>
        public virtual int DefSelect { get { return _DefSelect; } set { _DefSelect = value; NotifyPropertyChanged("DefSelect"); } }

        private int _MustSelect = 0;
        /// <summary>
        /// MustSelect
        /// </summary>
        public virtual int MustSelect { get { return _MustSelect; } set { _MustSelect = value; NotifyPropertyChanged("MustSelect"); } }

        private int _iSort = 0;
        /// <summary>
        /// 排序
        /// </summary>
        public virtual int iSort { get { return _iSort; } set { _iSort = value; NotifyPropertyChanged("iSort"); } }

        private int _AppUpdateFlag = 0;
        /// <summary>
        /// 提交状态 0未提交  1已提交
        /// </summary>
        public virtual int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }

        /// <summary>
        /// Defaults to 1. An item whose JSON lacks Status, or has it blank, therefore keeps 1.
        /// </summary>
        private int _Status = 1;
        /// <summary>
        /// 状态
        /// </summary>
        public virtual int Status { get { return _Status; } set { _Status = value; NotifyPropertyChanged("Status"); } }

        private string _OperType = "";
        /// <summary>
        /// 类型(ORD,XST,DCM,BYT)
        /// </summary>
        public string OperType { get { return _OperType; } set { _OperType = value; NotifyPropertyChanged("OperType"); } }

        private decimal _PriceADD;
        /// <summary>
        /// 加价
        /// </summary>
        public virtual decimal PriceADD { get { return _PriceADD; } set { _PriceADD = value; NotifyPropertyChanged("PriceADD"); NotifyPropertyChanged("FormatPrice"); } }

        private long _TempSuitID = 0;
        /// <summary>
        /// 临时ID
        /// </summary>
        public virtual long TempSuitID { get { return _TempSuitID; } set { _TempSuitID = value; NotifyPropertyChanged("TempSuitID"); } }

        private DateTime? _UpdateTime;
        /// <summary>
        /// 修改时间
        /// </summary>
        public virtual DateTime? UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); } }

        private string _Name = "";
        /// <summary>
        /// 品名
        /// </summary>
        public virtual string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        private string _SpecName;
        /// <summary>
        /// 规格名称
        /// </summary>
        public virtual string SpecName { get { return _SpecName; } set { _SpecName = value; NotifyPropertyChanged("SpecName"); } }

        private int _StopFlag = 0;
        /// <summary>
        /// 停售标志
        /// </summary>
        public virtual int StopFlag { get { return _StopFlag; } set { _StopFlag = value; NotifyPropertyChanged("StopFlag"); } }


        /// <summary>
        /// Built on each read as Qty, then "X", then PriceADD to two decimals: Qty 2 and PriceADD
        /// 3.5 give "2X3.50". Qty uses decimal's default ToString, so its stored scale shows: 2.0m
        /// gives "2.0X3.50". Both parts use the current culture's decimal separator.
        /// </summary>
        public virtual string FormatPrice { get { return _Qty.ToString() + "X" + _PriceADD.ToString("0.00"); } }

        private int _SuitFlag = 0;
        public virtual int SuitFlag { get { return _SuitFlag; } set { _SuitFlag = value; NotifyPropertyChanged("SuitFlag"); } }

        private string _leftOqty;
        public virtual string leftOqty { get { return _leftOqty; } set { _leftOqty = value; NotifyPropertyChanged("leftOqty"); } }

        private string _suitgroupno = "";
        public virtual string suitgroupno { get { return _suitgroupno; } set { _suitgroupno = value; NotifyPropertyChanged("suitgroupno"); } }

        /// <summary>
        /// 套餐明细是否选中（"2" 为选中）
        /// </summary>
        private string _IsSelect;
        public virtual string IsSelect { get { return _IsSelect; } set { _IsSelect = value; NotifyPropertyChanged("IsSelect"); } }
    }
}
