/*
 * Holds one reservation record as a bindable model. Each setter stores its backing field and then
 * calls the inherited NotifyPropertyChanged with the property's name, so listeners can follow
 * edits. Four read-only properties (reservetypeText, reservesignShow, plantypeText and statusText)
 * turn integer codes into display text. The setters of the codes those properties read also
 * announce the derived names, so their text refreshes as well. Table assignments are kept twice,
 * as the tableinfos list and the tablename string, and GetTableName rebuilds the string from the
 * list. Reservation detail lines hang off detaillist.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    /// The Serializable mark lets runtime serializers that honour it copy the private backing
    /// fields below, including the two lists.
    /// </summary>
    [Serializable]
    public class t_reserve_master_Model : NewClass
    {
        #region 字段属性设置




        /// <summary>
        /// Scalar backing fields start with explicit defaults: numbers at 0 and most strings empty
        /// rather than null, so a fresh record shows blanks instead of nulls.
        /// </summary>
        private int _id=0;

        public virtual   int id
        {
            set { _id = value; NotifyPropertyChanged("id"); }
            get { return _id; }
        }

        private long _spid=0;

        public virtual   long spid
        {
            set { _spid = value; NotifyPropertyChanged("spid"); }
            get { return _spid; }
        }

        private long _sid=0;

        public virtual   long sid
        {
            set { _sid = value; NotifyPropertyChanged("sid"); }
            get { return _sid; }
        }

        private string _name="";

        public virtual   string name
        {
            set { _name = value; NotifyPropertyChanged("name"); }
            get { return _name; }
        }

        private string _billid="";
        public virtual   string billid
        {
            set { _billid = value; NotifyPropertyChanged("billid"); }
            get { return _billid; }
        }

        private string _billno="";
        public virtual   string billno
        {
            set { _billno = value; NotifyPropertyChanged("billno"); }
            get { return _billno; }
        }

        /// <summary>
        /// Defaults to the 取号 code, so a new record reads 取号 in both reservetypeText and
        /// reservesignShow until the type is changed.
        /// </summary>
        private int _reservetype=(int)Helper.mdl_reserve.ReserveType_enm.取号;

        public virtual   int reservetype
        {
            // Also announces reservetypeText and reservesignShow, because both are computed from
            // _reservetype and have no setter of their own that could raise a change.
            set { _reservetype = value; NotifyPropertyChanged("reservetype"); NotifyPropertyChanged("reservetypeText"); NotifyPropertyChanged("reservesignShow");}
            get { return _reservetype; }
        }
       
        /// <summary>
        /// Only the 取号 and 预约 codes get their own label; every other value falls back to the
        /// starting text 普通.
        /// </summary>
        public virtual   string reservetypeText
        {
            get
            {
                string v = "普通";
                if (_reservetype == (int)Helper.mdl_reserve.ReserveType_enm.取号)
                {
                    v = "取号";
                }else if (_reservetype == (int)Helper.mdl_reserve.ReserveType_enm.预约)
                {
                    v = "预约";
                }
                return v;
            }
        }
        /// <summary>
        /// Default sign text; it appears in reservesignShow only when the type is 预约.
        /// </summary>
        private string _reservesign="预订";
        /// <summary>
        /// 预定标识[d]
        /// </summary>
        public virtual   string reservesign
        {
            // Also announces reservesignShow, since that text embeds this value for 预约
            // reservations.
            set { _reservesign = value; NotifyPropertyChanged("reservesign"); NotifyPropertyChanged("reservesignShow"); }
            get { return _reservesign; }
        }
        /// <summary>
        /// Starts from reservetypeText and appends the sign only for 预约: type 预约 with the default
        /// sign gives 预约-预订, while type 取号 gives just 取号 whatever the sign holds.
        /// </summary>
        public virtual string reservesignShow
        {
            get
            {
                string reservesign2 = reservetypeText;
                 if (_reservetype == (int)Helper.mdl_reserve.ReserveType_enm.预约)
                {
                    reservesign2 = reservesign2 + "-" + reservesign;
                }
                 return reservesign2;
            }
            
        }
        private int _personnum=0;
        /// <summary>
        /// 人数
        /// </summary>
        public virtual   int personnum
        {
            set { _personnum = value; NotifyPropertyChanged("personnum"); }
            get { return _personnum; }
        }

        private int _areaid=0;

        public virtual   int areaid
        {
            set { _areaid = value; NotifyPropertyChanged("areaid"); }
            get { return _areaid; }
        }

        private string _areaname="";

        public virtual   string areaname
        {
            set { _areaname = value; NotifyPropertyChanged("areaname"); }
            get { return _areaname; }
        }

        /// <summary>
        /// tablenum and tableperson are stored as independent counts; nothing here ties them to
        /// personnum or to the length of tableinfos.
        /// </summary>
        private int _tablenum=0;
        /// <summary>
        /// 桌台数
        /// </summary>
        public virtual   int tablenum
        {
            set { _tablenum = value; NotifyPropertyChanged("tablenum"); }
            get { return _tablenum; }
        }

        private int _tableperson=0;
        /// <summary>
        /// 桌台人数
        /// </summary>
        public virtual   int tableperson
        {
            set { _tableperson = value; NotifyPropertyChanged("tableperson"); }
            get { return _tableperson; }
        }

        private decimal _tableprice=0;

        public virtual   decimal tableprice
        {
            set { _tableprice = value; NotifyPropertyChanged("tableprice"); }
            get { return _tableprice; }
        }

        /// <summary>
        /// payamt is a decimal amount kept apart from the display string that follows.
        /// </summary>
        private decimal _payamt=0;

        public virtual   decimal payamt
        {
            set { _payamt = value; NotifyPropertyChanged("payamt"); }
            get { return _payamt; }
        }
        /// <summary>
        /// The display text for the amount is stored separately from payamt. Setting payamt does
        /// not touch this string, and it starts as 0.00 while payamt starts at 0.
        /// </summary>
        private string _payamtText="0.00";
        public virtual string payamtText
        {
            set
            {
                _payamtText = value; NotifyPropertyChanged("payamtText");
            }
            get
            {
                return _payamtText;
            }
        }

        private string _paycode="";
        public virtual  string paycode
        {
            set { _paycode = value; NotifyPropertyChanged("paycode"); }
            get { return _paycode; }
        }

        /// <summary>
        /// This field has no initializer, and neither do clocktime, createtime and updatetime, so
        /// all four stay DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _cometime;

        public virtual   DateTime cometime
        {
            set { _cometime = value; NotifyPropertyChanged("cometime"); }
            get { return _cometime; }
        }

        private DateTime _clocktime;

        public virtual   DateTime clocktime
        {
            set { _clocktime = value; NotifyPropertyChanged("clocktime"); }
            get { return _clocktime; }
        }

        private int _waittime=0;
        /// <summary>
        /// 候位时间:6分钟转为360秒
        /// </summary>
        public virtual   int waittime
        {
            set { _waittime = value; NotifyPropertyChanged("waittime"); }
            get { return _waittime; }
        }

        private string _remark1="";

        public virtual   string remark1
        {
            set { _remark1 = value; NotifyPropertyChanged("remark1"); }
            get { return _remark1; }
        }

        /// <summary>
        /// Together with _sex below, a new record starts as 先生 and 男 rather than blank; no setter
        /// here keeps the two consistent with each other.
        /// </summary>
        private string _custtype = "先生";
        /// <summary>
        /// 客户称呼(关联客户表)
        /// </summary>
        public virtual string custtype
        {
            set { _custtype = value; NotifyPropertyChanged("custtype"); }
            get { return _custtype; }
        }

        private string _custname="";
        /// <summary>
        /// 客户姓名(关联客户表)
        /// </summary>
        public virtual  string custname
        {
            set { _custname = value; NotifyPropertyChanged("custname"); }
            get { return _custname; }
        }

        private string _sex = "男";

        public virtual   string sex
        {
            set { _sex = value; NotifyPropertyChanged("sex"); }
            get { return _sex; }
        }

        private string _mobile="";

        public virtual   string mobile
        {
            set { _mobile = value; NotifyPropertyChanged("mobile"); }
            get { return _mobile; }
        }

        private string _tel="";

        public virtual   string tel
        {
            set { _tel = value; NotifyPropertyChanged("tel"); }
            get { return _tel; }
        }

        private string _memo="";

        public virtual   string memo
        {
            set { _memo = value; NotifyPropertyChanged("memo"); }
            get { return _memo; }
        }

        private string _remark2="";

        public virtual   string remark2
        {
            set { _remark2 = value; NotifyPropertyChanged("remark2"); }
            get { return _remark2; }
        }

        private string _remark3="";

        public virtual   string remark3
        {
            set { _remark3 = value; NotifyPropertyChanged("remark3"); }
            get { return _remark3; }
        }

        private string _address="";

        public virtual   string address
        {
            set { _address = value; NotifyPropertyChanged("address"); }
            get { return _address; }
        }

        /// <summary>
        /// Starts at the 未安排 code, so plantypeText reads 未安排 on a new record.
        /// </summary>
        private int _plantype = (int)Helper.mdl_reserve.PlanType_enm.未安排;
        /// <summary>
        /// 安排类型(1:未安排；2：部分桌台安排；3：全部安排)
        /// </summary>
        public virtual   int plantype
        {
            // Also announces plantypeText, which is derived from this field and has no setter.
            set { _plantype = value; NotifyPropertyChanged("plantype");NotifyPropertyChanged("plantypeText"); }
            get { return _plantype; }
        }
        /// <summary>
        /// Only the three known plan codes get a label; any other value yields an empty string.
        /// </summary>
        public virtual  string plantypeText{
            get
            {
                string v = "";
                switch(_plantype){
                    case (int)Helper.mdl_reserve.PlanType_enm.未安排:
                        v = "未安排";
                        break;
                    case (int)Helper.mdl_reserve.PlanType_enm.全部安排:
                        v = "全部安排";
                        break;
                    case (int)Helper.mdl_reserve.PlanType_enm.部分安排:
                        v = "部分安排";
                        break;
                    default:
                        v = "";
                        break;
                }
                return v;
            }
        }

        /// <summary>
        /// The operator id and the operator name are stored independently, and setting one does not
        /// update the other.
        /// </summary>
        private int _operid=0;

        public virtual   int operid
        {
            set { _operid = value; NotifyPropertyChanged("operid"); }
            get { return _operid; }
        }

        private string _opername="";

        public virtual   string opername
        {
            set { _opername = value; NotifyPropertyChanged("opername"); }
            get { return _opername; }
        }

        private DateTime _createtime;

        public virtual   DateTime createtime
        {
            set { _createtime = value; NotifyPropertyChanged("createtime"); }
            get { return _createtime; }
        }

        /// <summary>
        /// Unlike most properties here, serveid is not virtual, so a subclass cannot override it.
        /// </summary>
        private long _serveid=0;
        /// <summary>
        /// 上线编号(服务器唯一ServeID)
        /// </summary>
        public long serveid
        {
            set { _serveid = value; NotifyPropertyChanged("serveid"); }
            get { return _serveid; }
        }

        /// <summary>
        /// Starts at 1, which the following summary lists as 未到.
        /// </summary>
        private int _status=1;
        /// <summary>
        /// 状态：0：未生成订单；1-未到；2-已到；3取消；
        /// </summary>
        public virtual   int status
        {
            // Also announces statusText, which is computed from this field.
            set { _status = value; NotifyPropertyChanged("status");NotifyPropertyChanged("statusText"); }
            get { return _status; }
        }
        /// <summary>
        /// Five enum codes each get a label. A value matching none of them keeps the starting text
        /// 未生成订单, so an unknown code reads the same as 未生成订单.
        /// </summary>
        public virtual string statusText
        {
            get
            {
                string v = "未生成订单";
                switch (_status)
                {
                    case (int)Helper.mdl_reserve.ReserveStatus_enm.订单作废:
                        v = "订单作废";
                        break;
                    case (int)Helper.mdl_reserve.ReserveStatus_enm.未到:
                        v = "未到";
                        break;
                    case (int)Helper.mdl_reserve.ReserveStatus_enm.已到:
                        v = "已到";
                        break;
                    case (int)Helper.mdl_reserve.ReserveStatus_enm.未生成订单:
                        v = "未生成订单";
                        break;
                    case (int)Helper.mdl_reserve.ReserveStatus_enm.取消:
                        v = "取消";
                        break;
                }
                return v;
            }
           
        }

        private DateTime _updatetime;

        public virtual   DateTime updatetime
        {
            set { _updatetime = value; NotifyPropertyChanged("updatetime"); }
            get { return _updatetime; }
        }
        /// <summary>
        /// 预约单明细列表
        /// </summary>
        private List<t_reserve_detail_Model> _detaillist;
        /// <summary>
        /// detaillist has no initializer and stays null until a list is assigned. Replacing the
        /// list object is announced, but adding items to the existing list is not.
        /// </summary>
        public virtual List<t_reserve_detail_Model> detaillist
        {
            get { return _detaillist; }
            set
            {
                _detaillist = value;
                NotifyPropertyChanged("detaillist");
            }
        }

        /// <summary>
        /// storename and servename are plain display texts, set independently of spid and serveid.
        /// </summary>
        private string _storename = "";
        public virtual string storename
        {
            get { return _storename; }
            set
            { _storename = value; NotifyPropertyChanged("storename"); }
        }

        private string _servename = "";
        public virtual string servename
        {
            get { return _servename; }
            set
            { _servename = value; NotifyPropertyChanged("servename"); }
        }

        private string _tableid = "";
        public virtual string tableid
        {
            get { return _tableid; }
            set { _tableid = value; NotifyPropertyChanged("tableid"); }
        }
        private string _tablename = "";
        /// <summary>
        /// Not virtual, like serveid and tableinfos. It holds the comma-joined names that
        /// GetTableName builds, but the setter also stores any text given to it directly.
        /// </summary>
        public string tablename {
            get { return _tablename; }
            set
            {
                _tablename = value;
                NotifyPropertyChanged("tablename");
            }
        }
        /// <summary>
        /// Null until assigned; GetTableName treats null and an empty list alike.
        /// </summary>
        private List<tableInfo> _tableinfos;
        public  List<tableInfo> tableinfos
        {
            get
            {
                return _tableinfos;
            }
            set
            {
                // Assigning a new list also announces tablename. The stored name text changes only
                // when GetTableName runs afterward.
                _tableinfos = value;
                NotifyPropertyChanged("tableinfos");
                NotifyPropertyChanged("tablename");
            }
        }
        /// <summary>
        /// 通过tableinfos里的tablename得到场地台位名称
        /// </summary>
        public void GetTableName(){
            // Appends each entry's trimmed Name followed by a comma, then drops the last
            // character. For example, names " A1 " and "B2" give "A1,B2". A null or empty list
            // leaves the result as an empty string.
            string a = "";
            if (_tableinfos != null && _tableinfos.Count > 0)
            {
                for (int i = 0; i < _tableinfos.Count; i++)
                {
                    a += _tableinfos[i].Name.Trim() + ",";
                }
                // With at least one entry, a always ends in a comma, so the cut removes just that
                // trailing comma. Two blank names give ",," and then ",".
                if (!string.IsNullOrWhiteSpace(a))
                {
                    a = a.Substring(0,a.Length - 1);
                }
            }
            // Writes the field rather than the tablename property, so this call itself announces
            // no change.
            _tablename = a;
        }
        #endregion

    }

}
