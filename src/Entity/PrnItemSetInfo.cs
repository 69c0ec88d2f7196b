/*
 * Holds one print-item setting record: a numeric set ID, store and terminal identifiers, report
 * and item names, free text, and integer layout options such as line widths, paper height, line
 * spacing, font size and alignment. Each property wraps a private backing field. Its setter stores
 * the value and then calls NotifyPropertyChanged, which is inherited through NewClass, so
 * listeners hear of every assignment. Setters neither validate input nor compare it with the old
 * value, so assigning the same value again still raises a notification. A new instance starts with
 * the field initializer defaults, and null is a separate, allowed value for each int? and string
 * property.
 */
#pragma warning disable CS0652
#pragma warning disable CS0108
using System;
namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializable marks the type for runtime serializers that honour this attribute, and those
    /// write and restore the private backing fields directly. When such a serializer restores an
    /// object, no setter runs, so no change notification fires.
    /// </summary>
    [Serializable]
    public class PrnItemSetInfo : NewClass
    {
				/// <summary>
				/// The empty constructor sets nothing itself, so every field keeps its initializer
				/// value. For example, iRepWidth starts at 40, iSumWidth at 30, iItemWidth at 6 and
				/// iLineHeight at 12, while every string property starts as null.
				/// </summary>
				public PrnItemSetInfo() { }
		
				
		/// <summary>
		/// The set ID defaults to 0L and is a non-nullable long, so unlike the int? layout
		/// properties it can never hold null.
		/// </summary>
		private long _iPrintItemSetID = 0L;
        		
        /// <summary>
        /// Every property is virtual, so a subclass may override it. An override that does not call
        /// the base setter also skips the change notification.
        /// </summary>
        public virtual long iPrintItemSetID
        {
            get { return _iPrintItemSetID; }
            // The field is written before the notification fires, so a handler that reads the
            // property back sees the new value. The argument passed to NotifyPropertyChanged is
            // whatever hheRtKlwyHj returns for this constant integer expression. Each property
            // uses its own expression, and changing a constant changes what is passed for that
            // property.
            set { _iPrintItemSetID = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546543287)); }
        }
        ///<summary>
        ///门店ID
        ///</summary>				
		private string _sStoreID = null;
        		
        /// <summary>
        /// 门店ID
        /// </summary>
        public virtual string sStoreID
        {
            get { return _sStoreID; }
            // Null and empty strings are stored as given. Nothing trims or checks the store ID
            // before notifying.
            set { _sStoreID = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1798343430 - 553916424) ^ 1942755516)); }
        }
        ///<summary>
        ///终端号
        ///</summary>				
		private string _sTerminalNo = null;
        		
        /// <summary>
        /// 终端号
        /// </summary>
        public virtual string sTerminalNo
        {
            get { return _sTerminalNo; }
            // The terminal number is kept as a string, so leading zeros or letters are stored
            // exactly as assigned.
            set { _sTerminalNo = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~900177986 ^ -899736609)); }
        }
        ///<summary>
        ///报表名称
        ///</summary>				
		private string _sRepName = null;
        		
        /// <summary>
        /// 报表名称
        /// </summary>
        public virtual string sRepName
        {
            get { return _sRepName; }
            // The report name is stored without any length check, even though the width properties
            // below limit printed characters.
            set { _sRepName = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-91352728 + 1410979662 ^ 1319152842)); }
        }
        ///<summary>
        ///项目编号
        ///</summary>				
		private string _sItemName = null;
        		
        /// <summary>
        /// 项目编号
        /// </summary>
        public virtual string sItemName
        {
            get { return _sItemName; }
            // Like the other string setters, this one accepts null and notifies even when the text
            // does not change.
            set { _sItemName = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-245955654 ^ 246397141)); }
        }
        ///<summary>
        ///其它别名
        ///</summary>				
		private string _sItemOtherName = null;
        		
        /// <summary>
        /// 其它别名
        /// </summary>
        public virtual string sItemOtherName
        {
            get { return _sItemOtherName; }
            set { _sItemOtherName = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503794782)); }
        }
        ///<summary>
        ///自定义字符
        ///</summary>				
		private string _sUserDefStr = null;
        		
        /// <summary>
        /// 自定义字符
        /// </summary>
        public virtual string sUserDefStr
        {
            get { return _sUserDefStr; }
            set { _sUserDefStr = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-79274683 ^ -2018818130 ^ 2095734739)); }
        }
        ///<summary>
        ///是否打印(=1打印 =0 不打印)
        ///</summary>				
		private int? _iRepType = 3;
        		
        /// <summary>
        /// 是否打印(=1打印 =0 不打印)
        /// </summary>
        public virtual int? iRepType
        {
            get { return _iRepType; }
            // Any int is accepted, including values other than the 0 and 1 that the summary lists,
            // and so is null. Code that reads this property decides what those values mean.
            set { _iRepType = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2034057018 ^ 2033875560)); }
        }
        ///<summary>
        ///打印机类型
        ///</summary>				
		private int? _iPrnType = 1;
        		
        /// <summary>
        /// 打印机类型
        /// </summary>
        public virtual int? iPrnType
        {
            get { return _iPrnType; }
            // The printer type is a plain int? with no range check, and a new record starts at 1.
            set { _iPrnType = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-322483279 ^ -322957609)); }
        }
        ///<summary>
        ///合计行字符数
        ///</summary>				
		private int? _iSumWidth = 30;
        		
        /// <summary>
        /// 合计行字符数
        /// </summary>
        public virtual int? iSumWidth
        {
            get { return _iSumWidth; }
            // The summary-line width (default 30) and the detail-line width below (default 40) are
            // set independently. Nothing here keeps them consistent with each other or with
            // iItemWidth.
            set { _iSumWidth = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906497381)); }
        }
        ///<summary>
        ///明细行字符数
        ///</summary>				
		private int? _iRepWidth = 40;
        		
        /// <summary>
        /// 明细行字符数
        /// </summary>
        public virtual int? iRepWidth
        {
            get { return _iRepWidth; }
            // Zero or negative widths are not rejected here, so any limit must be enforced by the
            // code that uses this value.
            set { _iRepWidth = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1789250806 + 1077110418) ^ -1428261352)); }
        }
        ///<summary>
        ///纸张高度
        ///</summary>				
		private int? _iRepHeight = 30;
        		
        /// <summary>
        /// 纸张高度
        /// </summary>
        public virtual int? iRepHeight
        {
            get { return _iRepHeight; }
            // The paper height defaults to 30 and is stored unchecked, like the widths.
            set { _iRepHeight = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(32247355 ^ 32197533)); }
        }
        ///<summary>
        ///打印顺序
        ///</summary>				
		private int? _iPrnSortNo = 1;
        		
        /// <summary>
        /// 打印顺序
        /// </summary>
        public virtual int? iPrnSortNo
        {
            get { return _iPrnSortNo; }
            // Every new instance starts with sort number 1, so records created without an
            // assignment share the same order value. Nothing here enforces unique values.
            set { _iPrnSortNo = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48411363)); }
        }
        ///<summary>
        ///合计行数
        ///</summary>				
		private int? _iPrnSumLines = 1;
        		
        /// <summary>
        /// 合计行数
        /// </summary>
        public virtual int? iPrnSumLines
        {
            get { return _iPrnSumLines; }
            // The number of summary lines defaults to 1, and zero, negative values and null all
            // pass through.
            set { _iPrnSumLines = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -622938818)); }
        }
        ///<summary>
        ///每行打印的项目个数
        ///</summary>				
		private int? _iPrnSumItems = 1;
        		
        /// <summary>
        /// 每行打印的项目个数
        /// </summary>
        public virtual int? iPrnSumItems
        {
            get { return _iPrnSumItems; }
            // Items per printed line defaults to 1. No relation to iRepWidth or iItemWidth is
            // checked when it is set.
            set { _iPrnSumItems = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1393908339 ^ -342608648 ^ 1199166599)); }
        }
        ///<summary>
        ///每项打印明细行数
        ///</summary>				
		private int? _iPrnItemRow = 1;
        		
        /// <summary>
        /// 每项打印明细行数
        /// </summary>
        public virtual int? iPrnItemRow
        {
            get { return _iPrnItemRow; }
            // Row and column counts per item both default to 1 and are stored independently.
            set { _iPrnItemRow = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74105679)); }
        }
        ///<summary>
        ///每项打印列数
        ///</summary>				
		private int? _iPrnItemCol = 1;
        		
        /// <summary>
        /// 每项打印列数
        /// </summary>
        public virtual int? iPrnItemCol
        {
            get { return _iPrnItemCol; }
            set { _iPrnItemCol = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1171221285 << 6 ^ 1943900008)); }
        }
        ///<summary>
        ///行距
        ///</summary>				
		private int? _iLinePosY = 1;
        		
        /// <summary>
        /// 行距
        /// </summary>
        public virtual int? iLinePosY
        {
            get { return _iLinePosY; }
            // The line spacing (default 1) and the line height below (default 12) are separate
            // values, and each setter notifies only for its own property.
            set { _iLinePosY = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301688677)); }
        }
        ///<summary>
        ///行高
        ///</summary>				
		private int? _iLineHeight = 12;
        		
        /// <summary>
        /// 行高
        /// </summary>
        public virtual int? iLineHeight
        {
            get { return _iLineHeight; }
            set { _iLineHeight = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1609293630 ^ 1609341286)); }
        }
        ///<summary>
        ///字体类型
        ///</summary>				
		private int? _iPrnFontNo = 1;
        		
        /// <summary>
        /// 字体类型
        /// </summary>
        public virtual int? iPrnFontNo
        {
            get { return _iPrnFontNo; }
            // The font number defaults to 1 and is stored without checking against any list of
            // fonts.
            set { _iPrnFontNo = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301688661)); }
        }
        ///<summary>
        ///黑色的阴影字体
        ///</summary>				
		private int? _iSolid = 1;
        		
        /// <summary>
        /// 黑色的阴影字体
        /// </summary>
        public virtual int? iSolid
        {
            get { return _iSolid; }
            // The solid-font flag defaults to 1, and any int or null is accepted.
            set { _iSolid = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956739390)); }
        }
        ///<summary>
        ///字体高度
        ///</summary>				
		private int? _iHeigtTimes = 1;
        		
        /// <summary>
        /// 字体高度
        /// </summary>
        public virtual int? iHeigtTimes
        {
            get { return _iHeigtTimes; }
            // The height and width multipliers both default to 1 and are stored independently, so
            // scaling one does not change the other.
            set { _iHeigtTimes = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-346378035 ^ -346163625)); }
        }
        ///<summary>
        ///字体宽度
        ///</summary>				
		private int? _iWidthTimes = 1;
        		
        /// <summary>
        /// 字体宽度
        /// </summary>
        public virtual int? iWidthTimes
        {
            get { return _iWidthTimes; }
            set { _iWidthTimes = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731435002)); }
        }
        ///<summary>
        ///打印对齐(=0剧左，=1剧中,=2剧右
        ///</summary>				
		private int? _iPrnAlign = 1;
        		
        /// <summary>
        /// 打印对齐(=0剧左，=1剧中,=2剧右
        /// </summary>
        public virtual int? iPrnAlign
        {
            get { return _iPrnAlign; }
            // Values other than 0, 1 and 2 are stored without checks. Per the summary, the default
            // of 1 means centred.
            set { _iPrnAlign = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427401350)); }
        }
        ///<summary>
        ///报表项目占用字符数
        ///</summary>				
		private int? _iItemWidth = 6;
        		
        /// <summary>
        /// 报表项目占用字符数
        /// </summary>
        public virtual int? iItemWidth
        {
            get { return _iItemWidth; }
            // The item width defaults to 6 characters. Whether text may exceed it depends on
            // iOverWidth, which is only stored here and never applied to this value.
            set { _iItemWidth = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1791192739 ^ 967898168 ^ -1400167551)); }
        }
        ///<summary>
        ///是否允许超出占用字符长度
        ///</summary>				
		private int? _iOverWidth = 1;
        		
        /// <summary>
        /// 是否允许超出占用字符长度
        /// </summary>
        public virtual int? iOverWidth
        {
            get { return _iOverWidth; }
            // Overflow is allowed by default (1), while automatic wrapping below is off by default
            // (0). The two flags are independent.
            set { _iOverWidth = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1014093560 ^ 1014403076)); }
        }
        ///<summary>
        ///每打印项目在显示列表中的排序
        ///</summary>				
		private int? _iAreaSort = 1;
        		
        /// <summary>
        /// 每打印项目在显示列表中的排序
        /// </summary>
        public virtual int? iAreaSort
        {
            get { return _iAreaSort; }
            // The display-list sort position defaults to 1 and is kept apart from iPrnSortNo, so
            // the order on screen and the print order can differ.
            set { _iAreaSort = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502 ^ 2131855270))); }
        }
        ///<summary>
        ///是否允许自动换行
        ///</summary>				
		private int? _iAutoWordrap = 0;
        		
        /// <summary>
        /// 是否允许自动换行
        /// </summary>
        public virtual int? iAutoWordrap
        {
            get { return _iAutoWordrap; }
            // Wrapping defaults to 0. As with the other flags, values other than 0 and 1, and
            // null, are stored without complaint.
            set { _iAutoWordrap = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511577156)); }
        }
		/// <summary>
		/// The memo has no summary comment. It is a free-text field that starts as null.
		/// </summary>
		private string _sMemo = null;
        		
        public virtual string sMemo
        {
            get { return _sMemo; }
            // Like every other setter, this one writes the field first and then notifies with its
            // own constant expression.
            set { _sMemo = value; NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-665091925 ^ -665008147)); }
        }
    }
}
