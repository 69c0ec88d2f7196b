/*
 * Tracks one line of a delivery bill and the quantity handled on it in the current pass. allnum
 * and leavednum are stored, savednum and status are computed from them, and TakeIsEnabled is
 * computed from status and IsNew. Setting flownum is the only path inside the class that changes
 * leavednum. Its first call records base values and later calls recompute from those bases, so
 * call order matters, and the public field first controls when the bases are captured. Most stored
 * setters pass property names to NotifyPropertyChanged from NewClass.
 */
using ZalroDex.Entity;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class DeliverdetailInfo : NewClass
    {

        /// <summary>
        /// 主键ID
        /// </summary>
        private Int64 _id;
        public Int64 id
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("id");
            }
        }

        private Int64 _spid;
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
        /// 编码
        /// </summary>
        private string _productid;
        public string productid
        {
            get { return _productid; }
            set
            {
                _productid = value;
                NotifyPropertyChanged("productid");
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
        /// 数量
        /// </summary>
        private decimal _allnum;
        public decimal allnum
        {
            get { return _allnum; }
            set
            {
                _allnum = value;
                NotifyPropertyChanged("allnum");
                // savednum is derived from allnum, so its listeners are told to refresh here as
                // well.
                NotifyPropertyChanged("savednum");
            }
        }

        /// <summary>
        /// 剩余数量
        /// </summary>
        private decimal _leavednum;
        public decimal leavednum
        {
            get { return _leavednum; }
            set
            {
                _leavednum = value;
                NotifyPropertyChanged("leavednum");
            }
        }

        /// <summary>
        /// 已上架数量
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private decimal _FirstSavednum = 0;
        /// <summary>
        /// Plain storage with no notification; flownum uses it as the upper bound on the first
        /// entry only.
        /// </summary>
        public decimal FirstSavednum
        {
            get => _FirstSavednum;
            set => _FirstSavednum = value;

        }
        /// <summary>
        /// 待上架数量
        /// </summary>
        public decimal savednum
        {
            // For example, allnum 10 and leavednum 4 give 6. The setter discards its value and
            // only raises a notification, so assigning savednum just forces a refresh.
            get { return allnum - leavednum; }
            set
            {
                NotifyPropertyChanged("savednum");
            }
        }

        /// <summary>
        /// 本次数量
        /// </summary>
        public bool first = true;
        /// <summary>
        /// These bases are captured on the first flownum assignment and hold leavednum and savednum
        /// as they were before any quantity was entered. Later assignments compute from them, so
        /// repeated edits replace each other instead of adding up.
        /// </summary>
        private decimal leavemumbase;
        private decimal savednumbase;
        private decimal _flownum;
        public decimal flownum
        {
            get { return _flownum; }
            set
            {
                //且是第一次
                if (first)
                {
                    // Setting first back to true makes the next assignment capture fresh bases
                    // from the current leavednum and savednum.
                    leavemumbase = leavednum;
                    savednumbase = savednum;
                    // Example with allnum 10, leavednum 4 and FirstSavednum 6: a first value of 3
                    // sets flownum to 3 and leavednum to 7, so savednum becomes 3. A first value
                    // of 8 exceeds 6, so flownum is clamped to the base savednum of 6 and
                    // leavednum to allnum, 10.
                    if (value > FirstSavednum)
                    {
                        leavednum = allnum;
                        _flownum = savednumbase;
                    }
                    else
                    {
                        _flownum = value;
                        leavednum = leavednum + value;
                    }
                    first = false;
                }
                else
                {
                    // Later entries are capped by the captured savednum, not by FirstSavednum.
                    // Continuing the example, 5 gives leavednum 4 + 5 = 9 and savednum 1, while 8
                    // clamps again to flownum 6 with leavednum 10. Because the base savednum
                    // equals allnum minus the base leavednum, setting leavednum to allnum matches
                    // the base plus the cap.
                    if (value > savednumbase)
                    {
                        leavednum = allnum;
                        _flownum = savednumbase;
                    }
                    else
                    {
                        _flownum = value;
                        leavednum = leavemumbase + value;
                    }
                }
                // status is computed from leavednum, so its listeners refresh after every flownum
                // change.
                NotifyPropertyChanged("flownum");
                NotifyPropertyChanged("status");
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
        /// 有效期
        /// </summary>
        private DateTime _validtime;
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
        /// 成本价
        /// </summary>
        private decimal _productprice = 0;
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
        private decimal _serviceamt = 0;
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
        private decimal _servicerramt = 0;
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
        /// 备注
        /// </summary>
        private string _remark;
        public string remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                NotifyPropertyChanged("remark");
            }
        }

        /// <summary>
        /// 员工ID
        /// </summary>
        private string _operid;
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
        public DateTime createtime
        {
            get { return _createtime; }
            set
            {
                _createtime = value;
                NotifyPropertyChanged("createtime");
            }
        }

        private int _AppUpdateFlag = 0;
        /// <summary>
        /// A plain flag that is stored and announced; nothing in this class reads it.
        /// </summary>
        public int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set
            {
                _AppUpdateFlag = value;
                NotifyPropertyChanged("AppUpdateFlag");
            }
        }

        /// <summary>
        /// 0未开始上架1已经完成 2已开始
        /// </summary>
        public int status
        {
            // The tests run in order. With allnum 10, leavednum 0 gives savednum 10 and returns 1,
            // leavednum 10 returns 0, and leavednum 3 returns 2. When allnum and leavednum are
            // both 0, the first test already matches, so the result is 1.
            get
            {
                if (allnum == savednum) return 1;
                else if (allnum == leavednum) return 0;
                else return 2;
            }
            // Ignores the assigned value and only raises the notification.
            set
            {
                NotifyPropertyChanged("status");
            }
        }

        /// <summary>
        /// 选择
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 是否新增
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool _IsNew = false;
        public bool IsNew
        {
            // Setting IsNew raises no notification of its own, so a view bound to TakeIsEnabled
            // refreshes only when that property's setter is invoked.
            get => _IsNew;
            set => _IsNew = value;
        }

        /// <summary>
        /// 确定
        /// </summary>
        public bool TakeIsEnabled
        {
            // Returns false for new lines or for status 0, and true for status 1 or 2.
            get
            {
                //新增的物品不能开始上架
                if (IsNew) return false;
                else return status == 0 ? false : true;
            }
            set
            {
                NotifyPropertyChanged("TakeIsEnabled");
            }
        }

    }
}
