/*
 * Holds one print-item setting record: store and terminal identifiers, report and item names and
 * values, and a set of nullable integer layout settings such as widths, row and column, font
 * number, alignment and sort order. Each property setter stores the value in its backing field and
 * then calls NotifyPropertyChanged with the property's own name. New instances start from fixed
 * field defaults. The JObject constructor first resets the fields to those same defaults, then
 * copies matching JSON keys over them through the setters. The keys it looks for are the property
 * names in lower case, and sValue is never filled from JSON.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dapper;

namespace ZalroDex.Entity
{
    /// <summary>
	/// 实体类 PrnItemSet 。
	/// </summary>
    [Serializable]
	public class PrnItemSet : NewClass
	{
        #region Model
        /// <summary>
        /// 打印项设置ID
        /// </summary>
		public virtual long iPrintItemSetID
        {
            get { return _iprintitemsetid; }
            // The setter has no equality check, so assigning the same value again still raises a
            // notification. Every setter in the class follows this store-then-notify pattern, and
            // the string passed must match the property name exactly.
            set { _iprintitemsetid = value;  NotifyPropertyChanged("iPrintItemSetID");}
        }
        /// <summary>
        /// 分店号
        /// </summary>
		public virtual string sStoreID
        {
            get { return _sstoreid; }
            // sStoreID and sTerminalNo are plain strings with no format check here. Null is their
            // default and stays in place when the JSON has no such key.
            set { _sstoreid = value;  NotifyPropertyChanged("sStoreID");}
        }
        /// <summary>
        /// 机台号
        /// </summary>
		public virtual string sTerminalNo
        {
            get { return _sterminalno; }
            set { _sterminalno = value;  NotifyPropertyChanged("sTerminalNo");}
        }
        /// <summary>
        /// 报表名称
        /// </summary>
		public virtual string sRepName
        {
            get { return _srepname; }
            set { _srepname = value;  NotifyPropertyChanged("sRepName");}
        }
        /// <summary>
        /// 项目名称
        /// </summary>
		public virtual string sItemName
        {
            get { return _sitemname; }
            set { _sitemname = value;  NotifyPropertyChanged("sItemName");}
        }
        /// <summary>
        /// 项目值
        /// </summary>
		public virtual string sItemValue
        {
            get { return _sitemvalue; }
            // The item value is kept as text whatever iItemValueType says. Nothing in this class
            // converts or formats it using iItemDigits.
            set { _sitemvalue = value;  NotifyPropertyChanged("sItemValue");}
        }
        /// <summary>
        /// 小数位
        /// </summary>
		public virtual System.Nullable<int> iItemDigits
        {
            get { return _iitemdigits; }
            // Nullable so that a record can hold no digit count at all. The JObject constructor
            // never assigns null here: it either keeps the default 2 or stores a parsed integer.
            set { _iitemdigits = value;  NotifyPropertyChanged("iItemDigits");}
        }
        /// <summary>
        /// 项目值类型
        /// </summary>
		public virtual System.Nullable<int> iItemValueType
        {
            get { return _iitemvaluetype; }
            set { _iitemvaluetype = value;  NotifyPropertyChanged("iItemValueType");}
        }
        /// <summary>
        /// 项目名称打印
        /// </summary>
		public virtual System.Nullable<int> iItemNamePrnYN
        {
            get { return _iitemnameprnyn; }
            set { _iitemnameprnyn = value;  NotifyPropertyChanged("iItemNamePrnYN");}
        }
        /// <summary>
        /// 项目备用名称
        /// </summary>
		public virtual string sItemOtherName
        {
            get { return _sitemothername; }
            set { _sitemothername = value;  NotifyPropertyChanged("sItemOtherName");}
        }
        /// <summary>
        /// 用户定义字符串
        /// </summary>
		public virtual string sUserDefStr
        {
            get { return _suserdefstr; }
            // Free-form text with no length or content rule in this class.
            set { _suserdefstr = value;  NotifyPropertyChanged("sUserDefStr");}
        }
        /// <summary>
        /// 报表种类
        /// </summary>
		public virtual System.Nullable<int> iRepType
        {
            get { return _irepType; }
            set { _irepType = value;  NotifyPropertyChanged("iRepType");}
        }
        /// <summary>
        /// 小票种类
        /// </summary>
		public virtual System.Nullable<int> iPrnType
        {
            get { return _iprntype; }
            set { _iprntype = value;  NotifyPropertyChanged("iPrnType");}
        }
        /// <summary>
        /// 总宽度
        /// </summary>
		public virtual System.Nullable<int> iSumWidth
        {
            get { return _isumwidth; }
            set { _isumwidth = value;  NotifyPropertyChanged("iSumWidth");}
        }
        /// <summary>
        /// 报表宽度
        /// </summary>
		public virtual System.Nullable<int> iRepWidth
        {
            get { return _irepwidth; }
            set { _irepwidth = value;  NotifyPropertyChanged("iRepWidth");}
        }
        /// <summary>
        /// 报表高度
        /// </summary>
		public virtual System.Nullable<int> iRepHeight
        {
            get { return _irepheight; }
            set { _irepheight = value;  NotifyPropertyChanged("iRepHeight");}
        }
        /// <summary>
        /// 打印排序号
        /// </summary>
		public virtual System.Nullable<int> iPrnSortNo
        {
            get { return _iprnsortno; }
            set { _iprnsortno = value;  NotifyPropertyChanged("iPrnSortNo");}
        }
        /// <summary>
        /// 打印总行
        /// </summary>
		public virtual System.Nullable<int> iPrnSumLines
        {
            get { return _iprnsumlines; }
            set { _iprnsumlines = value;  NotifyPropertyChanged("iPrnSumLines");}
        }
        /// <summary>
        /// 打印总项
        /// </summary>
		public virtual System.Nullable<int> iPrnSumItems
        {
            get { return _iprnsumitems; }
            set { _iprnsumitems = value;  NotifyPropertyChanged("iPrnSumItems");}
        }
        /// <summary>
        /// 项目打印行
        /// </summary>
		public virtual System.Nullable<int> iPrnItemRow
        {
            get { return _iprnitemrow; }
            set { _iprnitemrow = value;  NotifyPropertyChanged("iPrnItemRow");}
        }
        /// <summary>
        /// 项目打印列
        /// </summary>
		public virtual System.Nullable<int> iPrnItemCol
        {
            get { return _iprnitemcol; }
            set { _iprnitemcol = value;  NotifyPropertyChanged("iPrnItemCol");}
        }
        /// <summary>
        /// 线条打印列
        /// </summary>
		public virtual System.Nullable<int> iLinePosY
        {
            get { return _ilineposy; }
            // The doc comment speaks of a column, but the value is stored and read only as an
            // integer named for a Y position. Nothing here relates it to iPrnItemCol.
            set { _ilineposy = value;  NotifyPropertyChanged("iLinePosY");}
        }
        /// <summary>
        /// 线条高度
        /// </summary>
		public virtual System.Nullable<int> iLineHeight
        {
            get { return _ilineheight; }
            set { _ilineheight = value;  NotifyPropertyChanged("iLineHeight");}
        }
        /// <summary>
        /// 打印字体号
        /// </summary>
		public virtual System.Nullable<int> iPrnFontNo
        {
            get { return _iprnfontno; }
            set { _iprnfontno = value;  NotifyPropertyChanged("iPrnFontNo");}
        }
        /// <summary>
        /// 加粗
        /// </summary>
		public virtual System.Nullable<int> iSolid
        {
            get { return _isolid; }
            set { _isolid = value;  NotifyPropertyChanged("iSolid");}
        }
        /// <summary>
        /// 倍高
        /// </summary>
		public virtual System.Nullable<int> iHeigtTimes
        {
            get { return _iheigttimes; }
            set { _iheigttimes = value;  NotifyPropertyChanged("iHeigtTimes");}
        }
        /// <summary>
        /// 倍宽
        /// </summary>
		public virtual System.Nullable<int> iWidthTimes
        {
            get { return _iwidthtimes; }
            set { _iwidthtimes = value;  NotifyPropertyChanged("iWidthTimes");}
        }
        /// <summary>
        /// 打印对齐
        /// </summary>
		public virtual System.Nullable<int> iPrnAlign
        {
            get { return _iprnalign; }
            set { _iprnalign = value;  NotifyPropertyChanged("iPrnAlign");}
        }
        /// <summary>
        /// 项目宽度
        /// </summary>
		public virtual System.Nullable<int> iItemWidth
        {
            get { return _iitemwidth; }
            set { _iitemwidth = value;  NotifyPropertyChanged("iItemWidth");}
        }
        /// <summary>
        /// 名称内容间可优先占用
        /// </summary>
		public virtual System.Nullable<int> iOverWidth
        {
            get { return _iOverWidth; }
            // Defaults to 2, like every integer layout field, through the field initializer and
            // the matching reset in the JObject constructor.
            set { _iOverWidth = value;  NotifyPropertyChanged("iOverWidth");}
        }
        /// <summary>
        /// 字段排序
        /// </summary>
		public virtual System.Nullable<int> iAreaSort
        {
            get { return _iareasort; }
            set { _iareasort = value;  NotifyPropertyChanged("iAreaSort");}
        }
        /// <summary>
        /// 自动换行
        /// </summary>
		public virtual System.Nullable<int> iAutoWordrap
        {
            get { return _iautowordrap; }
            // Stored as an int flag with default 0. This class does not limit the value to 0 or 1,
            // so any integer from JSON is kept.
            set { _iautowordrap = value;  NotifyPropertyChanged("iAutoWordrap");}
        }
        /// <summary>
        /// 备注
        /// </summary>
		public virtual string sMemo
        {
            get { return _smemo; }
            set { _smemo = value;  NotifyPropertyChanged("sMemo");}
        }
        /// <summary>
        /// 设置值（旧版 PrnItemSet 表：sMemo 为项目名，sValue 为值）
        /// </summary>
		public virtual string sValue
        {
            get { return _svalue; }
            // Not listed among the keys the JObject constructor reads, so after JSON loading it
            // stays null unless it is set later.
            set { _svalue = value;  NotifyPropertyChanged("sValue");}
        }
        #endregion
        #region Field
        /// <summary>
        /// These initializers are the defaults for an instance made with the parameterless
        /// constructor. The JObject constructor repeats the same values one by one, so a changed
        /// default must be changed in both places or the two ways of building an object will
        /// disagree.
        /// </summary>
        private long _iprintitemsetid=0;
        private string _sstoreid=null;
        private string _sterminalno=null;
        private string _srepname=null;
        private string _sitemname=null;
        private string _sitemvalue=null;
        /// <summary>
        /// Example of a default surviving a load: JSON without an "iitemdigits" key leaves
        /// iItemDigits at 2. JSON with "iitemdigits": "" also leaves it at 2, because the blank
        /// check skips the assignment.
        /// </summary>
        private System.Nullable<int> _iitemdigits=2;
        private System.Nullable<int> _iitemvaluetype=0;
        private System.Nullable<int> _iitemnameprnyn=0;
        private string _sitemothername=null;
        private string _suserdefstr=null;
        /// <summary>
        /// The numeric defaults here are taken as given. This class attaches no meaning to them and
        /// checks no range.
        /// </summary>
        private System.Nullable<int> _irepType=3;
        private System.Nullable<int> _iprntype=1;
        private System.Nullable<int> _isumwidth=30;
        private System.Nullable<int> _irepwidth=40;
        private System.Nullable<int> _irepheight=30;
        private System.Nullable<int> _iprnsortno=1;
        private System.Nullable<int> _iprnsumlines=1;
        private System.Nullable<int> _iprnsumitems=1;
        private System.Nullable<int> _iprnitemrow=1;
        private System.Nullable<int> _iprnitemcol=1;
        private System.Nullable<int> _ilineposy=1;
        private System.Nullable<int> _ilineheight=30;
        /// <summary>
        /// Default font number 9. Like the other layout integers, JSON can replace it with any
        /// value that converts to int, including zero or a negative number.
        /// </summary>
        private System.Nullable<int> _iprnfontno=9;
        private System.Nullable<int> _isolid=0;
        private System.Nullable<int> _iheigttimes=1;
        private System.Nullable<int> _iwidthtimes=1;
        private System.Nullable<int> _iprnalign=0;
        private System.Nullable<int> _iitemwidth=8;
        private System.Nullable<int> _iOverWidth=2;
        private System.Nullable<int> _iareasort=1;
        private System.Nullable<int> _iautowordrap=0;
        private string _smemo=null;
        /// <summary>
        /// _svalue has no counterpart in the JObject constructor's reset list. Because field
        /// initializers run before the constructor body, it is still null at that point.
        /// </summary>
        private string _svalue=null;
        #endregion
        #region Method
        /// <summary>
        /// Leaves every field at its initializer value and raises no property-change notifications,
        /// since no setter is called.
        /// </summary>
        public PrnItemSet()
        {
        }
        /// <summary>
        /// 从JSON转换为实体
        /// </summary>
        public PrnItemSet(JObject item)
        {
            // These assignments write the backing fields directly, so no notifications are raised
            // for the defaults. Only keys actually found in the JSON later go through the setters
            // and notify.
            _iprintitemsetid = 0;
            _sstoreid = null;
            _sterminalno = null;
            _srepname = null;
            _sitemname = null;
            _sitemvalue = null;
            _iitemdigits = 2;
            _iitemvaluetype = 0;
            _iitemnameprnyn = 0;
            _sitemothername = null;
            _suserdefstr = null;
            _irepType = 3;
            _iprntype = 1;
            _isumwidth = 30;
            _irepwidth = 40;
            _irepheight = 30;
            _iprnsortno = 1;
            _iprnsumlines = 1;
            _iprnsumitems = 1;
            _iprnitemrow = 1;
            _iprnitemcol = 1;
            _ilineposy = 1;
            _ilineheight = 30;
            _iprnfontno = 9;
            _isolid = 0;
            _iheigttimes = 1;
            _iwidthtimes = 1;
            _iprnalign = 0;
            _iitemwidth = 8;
            _iOverWidth = 2;
            _iareasort = 1;
            _iautowordrap = 0;
            // From here on, the order of the checks only decides the order of notifications. Each
            // key is read on its own, so no field depends on another.
            _smemo = null;

            // JObject lookup by name is case-sensitive, so only lower-case keys match. For
            // example, {"iprintitemsetid": 5} sets the ID to 5, while {"iPrintItemSetID": 5}
            // misses and leaves it at 0.
            if (item[ "iPrintItemSetID".ToLower()] != null)
            {
                // Only the key's presence is tested here, with no blank check, so the token must
                // be convertible to long for construction to succeed.
                this.iPrintItemSetID = item[ "iPrintItemSetID".ToLower()].ToObject<long>();
            }
            if (item[ "sStoreID".ToLower()] != null)
            {
                // ToString on a JSON string token returns its text without quotes. For a number
                // token it returns the number's text, so {"sstoreid": 12} gives "12". A present
                // key is copied even if its text is empty, so empty text can replace the null
                // default.
                this.sStoreID = item[ "sStoreID".ToLower()].ToString();
            }
            if (item[ "sTerminalNo".ToLower()] != null)
            {
                this.sTerminalNo = item[ "sTerminalNo".ToLower()].ToString();
            }
            if (item[ "sRepName".ToLower()] != null)
            {
                this.sRepName = item[ "sRepName".ToLower()].ToString();
            }
            if (item[ "sItemName".ToLower()] != null)
            {
                this.sItemName = item[ "sItemName".ToLower()].ToString();
            }
            if (item[ "sItemValue".ToLower()] != null)
            {
                this.sItemValue = item[ "sItemValue".ToLower()].ToString();
            }
            if (item[ "iItemDigits".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iItemDigits".ToLower()].ToString()))
            {
                // These three fields skip a blank value, like the layout fields further down.
                // An empty string or JSON null for them leaves the default in place.
                this.iItemDigits =item[ "iItemDigits".ToLower()].ToObject<int>();
            }
            if (item[ "iItemValueType".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iItemValueType".ToLower()].ToString()))
            {
                this.iItemValueType =item[ "iItemValueType".ToLower()].ToObject<int>();
            }
            if (item[ "iItemNamePrnYN".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iItemNamePrnYN".ToLower()].ToString()))
            {
                this.iItemNamePrnYN =item[ "iItemNamePrnYN".ToLower()].ToObject<int>();
            }
            if (item[ "sItemOtherName".ToLower()] != null)
            {
                this.sItemOtherName = item[ "sItemOtherName".ToLower()].ToString();
            }
            if (item[ "sUserDefStr".ToLower()] != null)
            {
                this.sUserDefStr = item[ "sUserDefStr".ToLower()].ToString();
            }
            // sMemo is read here among the text fields. sValue, the field next to it, has no key
            // read for it anywhere in this constructor.
            if (item[ "sMemo".ToLower()] != null)
            {
                this.sMemo = item[ "sMemo".ToLower()].ToString();
            }
            // For the integer fields a present key is not enough: its text must also be non-blank.
            // {"ireptype": "5"} gives 5 because ToObject<int> converts the numeric string.
            // {"ireptype": "  "} keeps the default 3. Non-numeric text such as "x" passes the
            // blank check and reaches ToObject<int>, which throws, so the constructor does not
            // complete.
            if (item[ "iRepType".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iRepType".ToLower()].ToString()))
            {
                this.iRepType =item[ "iRepType".ToLower()].ToObject<int>();
            }
            if (item[ "iPrnType".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnType".ToLower()].ToString()))
            {
                this.iPrnType =item[ "iPrnType".ToLower()].ToObject<int>();
            }
            // iSumWidth and iRepWidth are read separately, with defaults 30 and 40. No relation
            // between the two widths, or between them and iItemWidth, is checked.
            if (item[ "iSumWidth".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iSumWidth".ToLower()].ToString()))
            {
                this.iSumWidth =item[ "iSumWidth".ToLower()].ToObject<int>();
            }
            if (item[ "iRepWidth".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iRepWidth".ToLower()].ToString()))
            {
                this.iRepWidth =item[ "iRepWidth".ToLower()].ToObject<int>();
            }
            if (item[ "iRepHeight".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iRepHeight".ToLower()].ToString()))
            {
                this.iRepHeight =item[ "iRepHeight".ToLower()].ToObject<int>();
            }
            if (item[ "iPrnSortNo".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnSortNo".ToLower()].ToString()))
            {
                this.iPrnSortNo =item[ "iPrnSortNo".ToLower()].ToObject<int>();
            }
            if (item[ "iPrnSumLines".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnSumLines".ToLower()].ToString()))
            {
                this.iPrnSumLines =item[ "iPrnSumLines".ToLower()].ToObject<int>();
            }
            if (item[ "iPrnSumItems".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnSumItems".ToLower()].ToString()))
            {
                this.iPrnSumItems =item[ "iPrnSumItems".ToLower()].ToObject<int>();
            }
            // Row and column both default to 1 and accept any integer. Zero or negative positions
            // are not rejected here.
            if (item[ "iPrnItemRow".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnItemRow".ToLower()].ToString()))
            {
                this.iPrnItemRow =item[ "iPrnItemRow".ToLower()].ToObject<int>();
            }
            if (item[ "iPrnItemCol".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnItemCol".ToLower()].ToString()))
            {
                this.iPrnItemCol =item[ "iPrnItemCol".ToLower()].ToObject<int>();
            }
            if (item[ "iLinePosY".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iLinePosY".ToLower()].ToString()))
            {
                this.iLinePosY =item[ "iLinePosY".ToLower()].ToObject<int>();
            }
            if (item[ "iLineHeight".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iLineHeight".ToLower()].ToString()))
            {
                this.iLineHeight =item[ "iLineHeight".ToLower()].ToObject<int>();
            }
            // Each value is fetched through the indexer three times: once for the null test, once
            // for the blank test and once for the conversion. The same token is returned each time
            // because the object is not changed in between.
            if (item[ "iPrnFontNo".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnFontNo".ToLower()].ToString()))
            {
                this.iPrnFontNo =item[ "iPrnFontNo".ToLower()].ToObject<int>();
            }
            if (item[ "iSolid".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iSolid".ToLower()].ToString()))
            {
                this.iSolid =item[ "iSolid".ToLower()].ToObject<int>();
            }
            // The key looked up is "iheigttimes", spelled exactly as the property name. JSON using
            // any other spelling of "height" will not match, and the default 1 remains.
            if (item[ "iHeigtTimes".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iHeigtTimes".ToLower()].ToString()))
            {
                this.iHeigtTimes =item[ "iHeigtTimes".ToLower()].ToObject<int>();
            }
            if (item[ "iWidthTimes".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iWidthTimes".ToLower()].ToString()))
            {
                this.iWidthTimes =item[ "iWidthTimes".ToLower()].ToObject<int>();
            }
            if (item[ "iPrnAlign".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iPrnAlign".ToLower()].ToString()))
            {
                this.iPrnAlign =item[ "iPrnAlign".ToLower()].ToObject<int>();
            }
            if (item[ "iItemWidth".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iItemWidth".ToLower()].ToString()))
            {
                this.iItemWidth =item[ "iItemWidth".ToLower()].ToObject<int>();
            }
            // {"ioverwidth": 0} sets 0. The number token's text "0" is not blank, so a zero value
            // is accepted rather than treated as missing.
            if (item[ "iOverWidth".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iOverWidth".ToLower()].ToString()))
            {
                this.iOverWidth =item[ "iOverWidth".ToLower()].ToObject<int>();
            }
            if (item[ "iAreaSort".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iAreaSort".ToLower()].ToString()))
            {
                this.iAreaSort =item[ "iAreaSort".ToLower()].ToObject<int>();
            }
            // This is the last key read. When the constructor returns, every field except _svalue
            // has either its default or a value taken from the JSON.
            if (item[ "iAutoWordrap".ToLower()] != null &&  !string.IsNullOrWhiteSpace(item[ "iAutoWordrap".ToLower()].ToString()))
            {
                this.iAutoWordrap =item[ "iAutoWordrap".ToLower()].ToObject<int>();
            }
        }
        #endregion
    }
}
