/*
 * Holds a large set of configuration values, mostly strings, in one serializable object derived
 * from NewClass, with one private backing field per property. Nearly every setter first stores the
 * incoming value and then calls the inherited NotifyPropertyChanged with a string fetched from
 * StringPool.Table, so whatever listens on the base class hears about each assignment. Defaults
 * come from field initializers at the end of the class, most of them also StringPool.Table
 * lookups, while a group of fields declared near the top has no initializer and starts as null or
 * zero. No setter validates, trims, compares or converts its input, so reading any setting as a
 * number, flag or path is up to the code that consumes it. NoteTitle and NoteEnd6 to NoteEnd8
 * store silently and raise no notification.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZalroDex.Entity
{
	/// <summary>
	/// Serializable marks every instance field declared here for runtime serialization, including
	/// the backing fields of all properties; the whole hierarchy, NewClass included, must carry the
	/// attribute for a formatter to accept the object, and formatters that create objects without
	/// running constructors skip the initializers below, so restored values come only from the
	/// stream.
	/// </summary>
	[Serializable]
	public class parainfo : NewClass
	{
		/// <summary>
		/// No initializer, so ReceiptTopRows returns null until assigned, unlike ReceiptBottomRows,
		/// whose field gets a StringPool.Table default.
		/// </summary>
		private string _receiptTopRows;

		/// <summary>
		/// This field and the three below it start as null, so a reader of PrinterStartCmd,
		/// PrinterEndCmd, PrinterAutoCut or PrinterAutoCutCmd must handle null on a fresh instance.
		/// </summary>
		private string _printerStartCmd;

		private string _printerEndCmd;

		private string _printerAutoCut;

		private string _printerAutoCutCmd;

		/// <summary>
		/// _noteEnd2 through _noteEnd8 have no initializer and start null, whereas _noteEnd1
		/// receives a StringPool.Table default; code that joins the note lines must allow for nulls
		/// from index 2 on.
		/// </summary>
		private string _noteEnd2;

		private string _noteEnd3;

		private string _noteEnd4;

		private string _noteEnd5;

		private string _noteEnd6;

		private string _noteEnd7;

		private string _noteEnd8;

		/// <summary>
		/// Starts as null; CardReaderCardType is the only card-reader setting without a default,
		/// since _labelCardReaderPort, _cardReaderType, _cardReaderPort and _cardReaderBaudRate are
		/// all initialized.
		/// </summary>
		private string _cardReaderCardType;

		/// <summary>
		/// Starts as null, like _otherScreenPicPath and _otherScreenMediaPath below, while the
		/// remaining screen fields such as _otherScreenMode and _otherScreenTitle are initialized
		/// from StringPool.Table.
		/// </summary>
		private string _otherScreen;

		private string _otherScreenPicPath;

		private string _otherScreenMediaPath;

		/// <summary>
		/// _vendorcode and the five flag fields after it have no initializer, so the lower-case
		/// properties vendorcode, retireflag, discountflag, derateflag, presentflag and antisetflag
		/// all read null until set.
		/// </summary>
		private string _vendorcode;

		private string _retireflag;

		private string _discountflag;

		private string _derateflag;

		private string _presentflag;

		private string _antisetflag;

		/// <summary>
		/// Value-type fields default to 0 without an initializer; FDID, ZDID, FDIDSuit and ZDIDSuit
		/// therefore start at 0 and can never be null.
		/// </summary>
		private int _fdid;

		private int _zdid;

		private int _fdidSuit;

		private int _zdidSuit;

		/// <summary>
		/// Each virtual property in this class follows the same shape: the getter returns its field
		/// and the setter assigns it and then notifies; being virtual, a derived type may override
		/// either accessor and change that behaviour.
		/// </summary>
		public virtual string SystemTwoLevelCategories
		{
			get
			{
				return this._systemTwoLevelCategories;
			}
			set
			{
				// The field is written before the notification, so a listener that reacts by
				// reading SystemTwoLevelCategories already sees the new value; reversing the two
				// statements would expose the old one.
				this._systemTwoLevelCategories = value;
				// No equality check precedes this call, so assigning the value already held still
				// raises a notification and performs another StringPool.Table lookup; the key is
				// an int built from a constant expression and is evaluated on every set.
				this.NotifyPropertyChanged(StringPool.Table.Get(1223298926 ^ 1223496022));
			}
		}

		/// <summary>
		/// The setter accepts any string, null included, and stores it unchanged; whatever opens a
		/// port from this value must cope with text it cannot use.
		/// </summary>
		public virtual string PrinterPort
		{
			get
			{
				return this._printerPort;
			}
			set
			{
				this._printerPort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1619068812 ^ -1619357800));
			}
		}

		/// <summary>
		/// Stored as a string, so a count here is whatever text was assigned; converting it to a
		/// number, and handling a failed conversion, is left to the reader.
		/// </summary>
		public virtual string ShowGoodsCount
		{
			get
			{
				return this._showGoodsCount;
			}
			set
			{
				this._showGoodsCount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1357550151 ^ -1357524335));
			}
		}

		/// <summary>
		/// Same pattern as ShowGoodsCount, with its own backing field and its own notification key,
		/// so changing one never notifies for the other.
		/// </summary>
		public virtual string ShowGoodsRowCount
		{
			get
			{
				return this._showGoodsRowCount;
			}
			set
			{
				this._showGoodsRowCount = value;
				// unchecked wraps constant arithmetic that would overflow Int32; this negation
				// stays in range, so here it only keeps the key expression in the same form as its
				// neighbours.
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1536781661)) ^ 1536807445));
			}
		}

		/// <summary>
		/// Its default comes from the same StringPool.Table key as _posMainShow2RowsType, so both
		/// properties start with an identical string.
		/// </summary>
		public virtual string SystemAutoAccumCount
		{
			get
			{
				return this._systemAutoAccumCount;
			}
			set
			{
				this._systemAutoAccumCount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(1863142102)) ^ -1862948026));
			}
		}

		/// <summary>
		/// The default is set by the _drawerPort initializer; assigning null later is allowed and
		/// stored as is.
		/// </summary>
		public virtual string DrawerPort
		{
			get
			{
				return this._drawerPort;
			}
			set
			{
				this._drawerPort = value;
				// The subtraction inside unchecked overflows Int32 and wraps; without the keyword
				// a constant expression that overflows would not compile, so it is required for
				// this key.
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1798343430 - 553916424) ^ 1942766186));
			}
		}

		/// <summary>
		/// Any string is accepted here, so content of any form is stored and passed on unchanged to
		/// whatever reads DrawerCommand.
		/// </summary>
		public virtual string DrawerCommand
		{
			get
			{
				return this._drawerCommand;
			}
			set
			{
				this._drawerCommand = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(1660839907 - -2132043019) ^ -501886370));
			}
		}

		/// <summary>
		/// The initial value comes from _displayType's initializer, evaluated once for each new
		/// instance.
		/// </summary>
		public virtual string DisplayType
		{
			get
			{
				return this._displayType;
			}
			set
			{
				this._displayType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(1391775453 - 215707134) ^ 1176403473));
			}
		}

		/// <summary>
		/// Independent of DisplayType: setting one neither changes nor notifies for the other.
		/// </summary>
		public virtual string DisplayShowAmtType
		{
			get
			{
				return this._displayShowAmtType;
			}
			set
			{
				this._displayShowAmtType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1609293630 ^ 1609351638));
			}
		}

		/// <summary>
		/// Stored as plain text; nothing here checks that the value matches the format a port name
		/// needs.
		/// </summary>
		public virtual string DisplayPort
		{
			get
			{
				return this._displayPort;
			}
			set
			{
				this._displayPort = value;
				// The bitwise complement applies to 1223423606 alone before the XOR, because unary
				// operators bind tighter than ^.
				this.NotifyPropertyChanged(StringPool.Table.Get(~1223423606 ^ -1223485799));
			}
		}

		/// <summary>
		/// Kept as a string even though it is paired with DisplayPort; a rate that does not parse
		/// as a number is accepted here and only fails where it is read.
		/// </summary>
		public virtual string DisplayBaudRate
		{
			get
			{
				return this._displayBaudRate;
			}
			set
			{
				this._displayBaudRate = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1987583447 ^ 1988035325));
			}
		}

		/// <summary>
		/// Setting this raises a notification like the other virtual properties; the default comes
		/// from _wxPayWay's initializer.
		/// </summary>
		public virtual string WxPayWay
		{
			get
			{
				return this._wxPayWay;
			}
			set
			{
				this._wxPayWay = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~1223423606 ^ -1223509029));
			}
		}

		/// <summary>
		/// Holds whatever string is assigned, with no format check; the default is set by
		/// _selYingYeHour's initializer.
		/// </summary>
		public virtual string SelYingYeHour
		{
			get
			{
				return this._selYingYeHour;
			}
			set
			{
				this._selYingYeHour = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-74286402 ^ 74095117));
			}
		}

		/// <summary>
		/// One of the few int settings: it cannot hold null, starts at the explicit initializer
		/// value 0, and any int, negative ones included, is stored without range checks.
		/// </summary>
		public virtual int TakeOutType
		{
			get
			{
				return this._takeOutType;
			}
			set
			{
				this._takeOutType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-503318854 ^ -503389650));
			}
		}

		/// <summary>
		/// A string rather than an int, so a value such as an empty string is stored without
		/// complaint and must be guarded where it is turned into a count.
		/// </summary>
		public virtual string ReceiptCopys
		{
			get
			{
				return this._receiptCopys;
			}
			set
			{
				this._receiptCopys = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(1899834594)) ^ -1899639696));
			}
		}

		/// <summary>
		/// Reads null on a new instance because _receiptTopRows has no initializer; it is the top
		/// counterpart of ReceiptBottomRows, which does have a default.
		/// </summary>
		public virtual string ReceiptTopRows
		{
			get
			{
				return this._receiptTopRows;
			}
			set
			{
				this._receiptTopRows = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(677100924 ^ -908260886 ^ -511595748));
			}
		}

		/// <summary>
		/// Initialized from StringPool.Table, so unlike ReceiptTopRows this reads non-null text on
		/// a fresh object unless null is assigned later.
		/// </summary>
		public virtual string ReceiptBottomRows
		{
			get
			{
				return this._receiptBottomRows;
			}
			set
			{
				this._receiptBottomRows = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1237288466 ^ -1236834748));
			}
		}

		/// <summary>
		/// Setter stores then notifies; the field is initialized from StringPool.Table, not left
		/// null.
		/// </summary>
		public virtual string TicketFontBold
		{
			get
			{
				return this._ticketFontBold;
			}
			set
			{
				this._ticketFontBold = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(553515579 + 1642175732) ^ -2099738369));
			}
		}

		/// <summary>
		/// Not virtual and its setter raises no notification, so a listener on the base class hears
		/// nothing when NoteTitle changes and a derived type cannot override it.
		/// </summary>
		public string NoteTitle
		{
			get
			{
				return this._noteTitle;
			}
			set
			{
				// Only the assignment happens here; a view that depends on notifications must
				// refresh itself some other way to show a new title.
				this._noteTitle = value;
			}
		}

		/// <summary>
		/// Virtual and notifying, in contrast to the non-virtual NoteTitle just above.
		/// </summary>
		public virtual string ReceiptBigTitle
		{
			get
			{
				return this._receiptBigTitle;
			}
			set
			{
				this._receiptBigTitle = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-638688398 ^ 639009661));
			}
		}

		/// <summary>
		/// Default set by _receiptBigTogoInfo's initializer; the setter accepts null.
		/// </summary>
		public virtual string ReceiptBigTogoInfo
		{
			get
			{
				return this._receiptBigTogoInfo;
			}
			set
			{
				this._receiptBigTogoInfo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-956426680 ^ -956746150));
			}
		}

		/// <summary>
		/// Its field shares a StringPool.Table key with _qrCodeClearTable, so VipPrivateProtect and
		/// QRCodeClearTable start with the same string.
		/// </summary>
		public virtual string VipPrivateProtect
		{
			get
			{
				return this._vipPrivateProtect;
			}
			set
			{
				this._vipPrivateProtect = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(853602643 ^ 854053225));
			}
		}

		/// <summary>
		/// Plain stored string; how the value affects printing is decided outside this class.
		/// </summary>
		public virtual string ReceiptNoPrnRet
		{
			get
			{
				return this._receiptNoPrnRet;
			}
			set
			{
				this._receiptNoPrnRet = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1657744694 ^ -1657277782));
			}
		}

		/// <summary>
		/// Starts with the same default as ShowSmallKeyboard, because both fields use the same
		/// lookup key.
		/// </summary>
		public virtual string PrnBillNoBarCode
		{
			get
			{
				return this._prnBillNoBarCode;
			}
			set
			{
				this._prnBillNoBarCode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(931777023 ^ 932112765));
			}
		}

		/// <summary>
		/// Default from _prnVipSaleInfo's initializer; the setter is the usual store-then-notify
		/// pair.
		/// </summary>
		public virtual string PrnVipSaleInfo
		{
			get
			{
				return this._prnVipSaleInfo;
			}
			set
			{
				this._prnVipSaleInfo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-967877185 ^ 968327910));
			}
		}

		/// <summary>
		/// Stored without interpretation; any text, including null, is accepted.
		/// </summary>
		public virtual string PrnSpecOperFlag
		{
			get
			{
				return this._prnSpecOperFlag;
			}
			set
			{
				this._prnSpecOperFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-302047094 ^ -1966342204 ^ 1731461000));
			}
		}

		/// <summary>
		/// Initialized from StringPool.Table; setting it notifies with its own key.
		/// </summary>
		public virtual string ReceiptBigTable
		{
			get
			{
				return this._receiptBigTable;
			}
			set
			{
				this._receiptBigTable = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1987583447 ^ 1988050239));
			}
		}

		/// <summary>
		/// The setter performs no validation, so a value outside whatever set the reader expects is
		/// stored as is.
		/// </summary>
		public virtual string LabelPrintMode
		{
			get
			{
				return this._labelPrintMode;
			}
			set
			{
				this._labelPrintMode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-956426680 ^ -956745918));
			}
		}

		/// <summary>
		/// Default comes from _labelPrnName's initializer; assigning the same value twice notifies
		/// twice.
		/// </summary>
		public virtual string LabelPrnName
		{
			get
			{
				return this._labelPrnName;
			}
			set
			{
				this._labelPrnName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1639355269 ^ -1639035567));
			}
		}

		/// <summary>
		/// Independent of LabelPrnName; each has its own field and notification key.
		/// </summary>
		public virtual string LabelRepName
		{
			get
			{
				return this._labelRepName;
			}
			set
			{
				this._labelRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1901888068 - -1873848578) ^ -28112904));
			}
		}

		/// <summary>
		/// This property and JZDRepName, KTDRepName and BQDRepName form a group of four with
		/// identical structure, each backed by its own initialized field.
		/// </summary>
		public virtual string CDDRepName
		{
			get
			{
				return this._cddRepName;
			}
			set
			{
				this._cddRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619158054));
			}
		}

		/// <summary>
		/// Default set by _jzdRepName's initializer; JZDUserRepName further down is a separate
		/// field and does not follow changes here.
		/// </summary>
		public virtual string JZDRepName
		{
			get
			{
				return this._jzdRepName;
			}
			set
			{
				this._jzdRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1393282815)) ^ 1393356677));
			}
		}

		/// <summary>
		/// Same store-then-notify setter as the rest of the group; no link to the other three is
		/// enforced.
		/// </summary>
		public virtual string KTDRepName
		{
			get
			{
				return this._ktdRepName;
			}
			set
			{
				this._ktdRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(272304374 + -1430059478) ^ -1158074702));
			}
		}

		/// <summary>
		/// BQDUserRepName is a separate property, so changing BQDRepName leaves it untouched.
		/// </summary>
		public virtual string BQDRepName
		{
			get
			{
				return this._bqdRepName;
			}
			set
			{
				this._bqdRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1536781661)) ^ 1537101047));
			}
		}

		/// <summary>
		/// A width held as text; converting it to a number, and handling failure, happens wherever
		/// it is used.
		/// </summary>
		public virtual string JZDPageWidth
		{
			get
			{
				return this._jzdPageWidth;
			}
			set
			{
				this._jzdPageWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1393282815)) ^ 1393356605));
			}
		}

		/// <summary>
		/// Default from _bqdPageWidth's initializer, whose key is built with an unchecked addition
		/// that overflows and wraps.
		/// </summary>
		public virtual string BQDPageWidth
		{
			get
			{
				return this._bqdPageWidth;
			}
			set
			{
				this._bqdPageWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1052746822 ^ 1052280216));
			}
		}

		/// <summary>
		/// Unchanged pattern; the default comes from _cddPageWidth.
		/// </summary>
		public virtual string CDDPageWidth
		{
			get
			{
				return this._cddPageWidth;
			}
			set
			{
				this._cddPageWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(2113564 - 1349080554) ^ -1347302456));
			}
		}

		/// <summary>
		/// Last of the four page-width settings; none of them is checked against the others.
		/// </summary>
		public virtual string KTDPageWidth
		{
			get
			{
				return this._ktdPageWidth;
			}
			set
			{
				this._ktdPageWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-322483279 ^ -322934361));
			}
		}

		/// <summary>
		/// Begins the four port-type settings, one per prefix, each initialized from
		/// StringPool.Table.
		/// </summary>
		public virtual string JZDRepPortType
		{
			get
			{
				return this._jzdRepPortType;
			}
			set
			{
				this._jzdRepPortType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(778854616 ^ 778781418));
			}
		}

		/// <summary>
		/// Shares its default key with _otherScreenShowItemPic, so BQDRepPortType and
		/// OtherScreenShowItemPic start equal.
		/// </summary>
		public virtual string BQDRepPortType
		{
			get
			{
				return this._bqdRepPortType;
			}
			set
			{
				this._bqdRepPortType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1791192739 ^ 967898168 ^ -1400158409));
			}
		}

		/// <summary>
		/// Stored as given; the notification key is built by chaining three XORs, evaluated left to
		/// right.
		/// </summary>
		public virtual string CDDRepPortType
		{
			get
			{
				return this._cddRepPortType;
			}
			set
			{
				this._cddRepPortType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-2123160014 ^ -778929430 ^ 1357282986));
			}
		}

		/// <summary>
		/// Default from _ktdRepPortType's initializer.
		/// </summary>
		public virtual string KTDRepPortType
		{
			get
			{
				return this._ktdRepPortType;
			}
			set
			{
				this._ktdRepPortType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1798343430 - 553916424) ^ 1942781536));
			}
		}

		/// <summary>
		/// Initialized to a StringPool.Table string; ReceiptPrinterName is a separate setting whose
		/// field starts empty.
		/// </summary>
		public virtual string PrinterName
		{
			get
			{
				return this._printerName;
			}
			set
			{
				this._printerName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-970110377 ^ -970299163));
			}
		}

		/// <summary>
		/// Reads null until assigned because _printerStartCmd has no initializer, so code that
		/// sends it must handle null.
		/// </summary>
		public virtual string PrinterStartCmd
		{
			get
			{
				return this._printerStartCmd;
			}
			set
			{
				this._printerStartCmd = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-163186110 - 818411546) ^ -981917468));
			}
		}

		/// <summary>
		/// Also starts null, as does PrinterStartCmd; the setter stores any string, empty included.
		/// </summary>
		public virtual string PrinterEndCmd
		{
			get
			{
				return this._printerEndCmd;
			}
			set
			{
				this._printerEndCmd = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-275751573 ^ -275284091));
			}
		}

		/// <summary>
		/// No default: returns null on a fresh instance even though it is stored as a string.
		/// </summary>
		public virtual string PrinterAutoCut
		{
			get
			{
				return this._printerAutoCut;
			}
			set
			{
				this._printerAutoCut = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1685348000 ^ -1685290388));
			}
		}

		/// <summary>
		/// Starts null like PrinterAutoCut; setting one does not set the other.
		/// </summary>
		public virtual string PrinterAutoCutCmd
		{
			get
			{
				return this._printerAutoCutCmd;
			}
			set
			{
				this._printerAutoCutCmd = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(493905581 ^ 494355841));
			}
		}

		/// <summary>
		/// Stored unchanged; the default comes from _receiptPaPerSize's initializer.
		/// </summary>
		public virtual string ReceiptPaPerSize
		{
			get
			{
				return this._receiptPaPerSize;
			}
			set
			{
				this._receiptPaPerSize = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1670387989)) ^ 1670855239));
			}
		}

		/// <summary>
		/// A length kept as text; this class never parses it or checks its sign.
		/// </summary>
		public virtual string ReceiptLength
		{
			get
			{
				return this._receiptLength;
			}
			set
			{
				this._receiptLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-163186110 - 818411546) ^ -981920120));
			}
		}

		/// <summary>
		/// First of a run of receipt-length settings, each a separate string field with its own
		/// default and notification key.
		/// </summary>
		public virtual string ReceiptGoodsNameLength
		{
			get
			{
				return this._receiptGoodsNameLength;
			}
			set
			{
				this._receiptGoodsNameLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-322483279 ^ -322934585));
			}
		}

		/// <summary>
		/// No check ties this to the other length settings; their sum is not compared with
		/// ReceiptLength anywhere here.
		/// </summary>
		public virtual string ReceiptGoodsCountLength
		{
			get
			{
				return this._receiptGoodsCountLength;
			}
			set
			{
				this._receiptGoodsCountLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-1906676256 ^ 1906487737));
			}
		}

		/// <summary>
		/// Store-then-notify; the notification key uses an unchecked addition that stays in range.
		/// </summary>
		public virtual string ReceiptGoodsPriceLength
		{
			get
			{
				return this._receiptGoodsPriceLength;
			}
			set
			{
				this._receiptGoodsPriceLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160070377));
			}
		}

		/// <summary>
		/// Default from _receiptGoodsTotalLength's initializer.
		/// </summary>
		public virtual string ReceiptGoodsTotalLength
		{
			get
			{
				return this._receiptGoodsTotalLength;
			}
			set
			{
				this._receiptGoodsTotalLength = value;
				// Shift binds tighter than XOR, and left shifts are never overflow-checked, so
				// 2136746716 << 3 drops its high bits without needing an unchecked wrapper.
				this.NotifyPropertyChanged(StringPool.Table.Get(2136746716 << 3 ^ -85560598));
			}
		}

		/// <summary>
		/// Stored as given; the key used to notify differs from every neighbouring length setting.
		/// </summary>
		public virtual string ReceiptTipsLength
		{
			get
			{
				return this._receiptTipsLength;
			}
			set
			{
				this._receiptTipsLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(783437531 ^ 783641319));
			}
		}

		/// <summary>
		/// Uses the same key base as ReceiptGoodsPriceLength but a different XOR operand, so the
		/// two notifications differ.
		/// </summary>
		public virtual string ReceiptPayLength
		{
			get
			{
				return this._receiptPayLength;
			}
			set
			{
				this._receiptPayLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160070995));
			}
		}

		/// <summary>
		/// Last length setting in the group; any string is accepted.
		/// </summary>
		public virtual string ReceiptAmountLength
		{
			get
			{
				return this._receiptAmountLength;
			}
			set
			{
				this._receiptAmountLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-1437464442 ^ 1437258751));
			}
		}

		/// <summary>
		/// Separate from ReceiptGoodsPriceLength: this field has its own default and notification.
		/// </summary>
		public virtual string ReceiptGoodsPrice
		{
			get
			{
				return this._receiptGoodsPrice;
			}
			set
			{
				this._receiptGoodsPrice = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-856794977 ^ -857113553));
			}
		}

		/// <summary>
		/// Initialized from StringPool.Table; null may be assigned later.
		/// </summary>
		public virtual string ReceiptGoodsCount
		{
			get
			{
				return this._receiptGoodsCount;
			}
			set
			{
				this._receiptGoodsCount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1026195506 ^ 1026401508));
			}
		}

		/// <summary>
		/// Notifies with a key made from three XOR operands.
		/// </summary>
		public virtual string ReceiptGoodsTotal
		{
			get
			{
				return this._receiptGoodsTotal;
			}
			set
			{
				this._receiptGoodsTotal = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(572543690 ^ -117857758 ^ -622930924));
			}
		}

		/// <summary>
		/// Not virtual yet still notifying; its field starts as an empty string rather than null,
		/// so reading it on a new instance gives "" until assigned.
		/// </summary>
		public string NoteHeader1
		{
			get
			{
				return this._noteHeader1;
			}
			set
			{
				this._noteHeader1 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(1547282068 + -739177282) ^ 808294000));
			}
		}

		/// <summary>
		/// Same as NoteHeader1: empty default, non-virtual, notifies; the key uses a shift whose
		/// high bits are discarded.
		/// </summary>
		public string NoteHeader2
		{
			get
			{
				return this._noteHeader2;
			}
			set
			{
				this._noteHeader2 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-715587513 << 6 ^ 1447507196));
			}
		}

		/// <summary>
		/// Third header line, again starting empty, so all three headers are non-null by default.
		/// </summary>
		public string NoteHeader3
		{
			get
			{
				return this._noteHeader3;
			}
			set
			{
				this._noteHeader3 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1791192739 ^ 967898168 ^ -1400160205));
			}
		}

		/// <summary>
		/// Non-virtual and notifying; unlike NoteEnd2 to NoteEnd8 its field has a StringPool.Table
		/// default.
		/// </summary>
		public string NoteEnd1
		{
			get
			{
				return this._noteEnd1;
			}
			set
			{
				this._noteEnd1 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(438055886 ^ 437982910));
			}
		}

		/// <summary>
		/// Reads null on a new instance because _noteEnd2 has no initializer.
		/// </summary>
		public string NoteEnd2
		{
			get
			{
				return this._noteEnd2;
			}
			set
			{
				this._noteEnd2 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(853602643 ^ 854054103));
			}
		}

		/// <summary>
		/// Null by default and notifying on set, like NoteEnd2.
		/// </summary>
		public string NoteEnd3
		{
			get
			{
				return this._noteEnd3;
			}
			set
			{
				this._noteEnd3 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(194991111 ^ 194539935));
			}
		}

		/// <summary>
		/// Same as NoteEnd3: null default, non-virtual, notifies.
		/// </summary>
		public string NoteEnd4
		{
			get
			{
				return this._noteEnd4;
			}
			set
			{
				this._noteEnd4 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(2113564 - 1349080554) ^ -1347301474));
			}
		}

		/// <summary>
		/// The last note-end line that notifies; from NoteEnd6 on, setters only store.
		/// </summary>
		public string NoteEnd5
		{
			get
			{
				return this._noteEnd5;
			}
			set
			{
				this._noteEnd5 = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1572586717 ^ 1572659485));
			}
		}

		/// <summary>
		/// Setter raises no notification, so listeners see NoteEnd6 change only if they read it
		/// again; the field starts null.
		/// </summary>
		public string NoteEnd6
		{
			get
			{
				return this._noteEnd6;
			}
			set
			{
				this._noteEnd6 = value;
			}
		}

		/// <summary>
		/// Silent setter and null default, identical to NoteEnd6.
		/// </summary>
		public string NoteEnd7
		{
			get
			{
				return this._noteEnd7;
			}
			set
			{
				this._noteEnd7 = value;
			}
		}

		/// <summary>
		/// Silent setter and null default; NoteEnd6 to NoteEnd8 are the only note-end properties
		/// that never notify.
		/// </summary>
		public string NoteEnd8
		{
			get
			{
				return this._noteEnd8;
			}
			set
			{
				this._noteEnd8 = value;
			}
		}

		/// <summary>
		/// Its default shares a key with _showScanBarCodeFlag, so the two properties start with the
		/// same string.
		/// </summary>
		public virtual string LabelCardReaderPort
		{
			get
			{
				return this._labelCardReaderPort;
			}
			set
			{
				this._labelCardReaderPort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1536781661)) ^ 1537099913));
			}
		}

		/// <summary>
		/// Default from _cardReaderType's initializer; stored without validation.
		/// </summary>
		public virtual string CardReaderType
		{
			get
			{
				return this._cardReaderType;
			}
			set
			{
				this._cardReaderType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1798343430 - 553916424) ^ 1942780172));
			}
		}

		/// <summary>
		/// Independent of LabelCardReaderPort, with its own field and notification key.
		/// </summary>
		public virtual string CardReaderPort
		{
			get
			{
				return this._cardReaderPort;
			}
			set
			{
				this._cardReaderPort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(778854616 ^ 778782406));
			}
		}

		/// <summary>
		/// A rate held as text; parsing and failure handling are left to the reader.
		/// </summary>
		public virtual string CardReaderBaudRate
		{
			get
			{
				return this._cardReaderBaudRate;
			}
			set
			{
				this._cardReaderBaudRate = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-2099596578 ^ -2099407648));
			}
		}

		/// <summary>
		/// Returns null until set, since _cardReaderCardType is one of the uninitialized fields
		/// near the top.
		/// </summary>
		public virtual string CardReaderCardType
		{
			get
			{
				return this._cardReaderCardType;
			}
			set
			{
				this._cardReaderCardType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-148279062 ^ 514179842 ^ -376728178));
			}
		}

		/// <summary>
		/// Named in lower camel case, unlike most properties here; callers and any name-based
		/// binding must use the exact casing memberPercent.
		/// </summary>
		public virtual string memberPercent
		{
			get
			{
				return this._memberPercent;
			}
			set
			{
				this._memberPercent = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1237288466 ^ -1236836512));
			}
		}

		/// <summary>
		/// Stored as given; the default comes from _mustSelectTableNo's initializer.
		/// </summary>
		public virtual string MustSelectTableNo
		{
			get
			{
				return this._mustSelectTableNo;
			}
			set
			{
				this._mustSelectTableNo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(797571752 ^ 797891588));
			}
		}

		/// <summary>
		/// Any string is accepted; nothing here links it to TableNoStart or TableNoEnd.
		/// </summary>
		public virtual string TableNoAutoGen
		{
			get
			{
				return this._tableNoAutoGen;
			}
			set
			{
				this._tableNoAutoGen = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-967139017 ^ 966948890));
			}
		}

		/// <summary>
		/// A start value kept as text; no check keeps it below TableNoEnd.
		/// </summary>
		public virtual string TableNoStart
		{
			get
			{
				return this._tableNoStart;
			}
			set
			{
				this._tableNoStart = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1245345175 << 5 ^ 1196004370));
			}
		}

		/// <summary>
		/// Stored independently of TableNoStart, so a start greater than the end is not rejected
		/// here.
		/// </summary>
		public virtual string TableNoEnd
		{
			get
			{
				return this._tableNoEnd;
			}
			set
			{
				this._tableNoEnd = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~1362267712 ^ -1362471247));
			}
		}

		/// <summary>
		/// Starts as an empty string, not a StringPool.Table default, so it is non-null on a new
		/// instance.
		/// </summary>
		public virtual string TableNoFilterString
		{
			get
			{
				return this._tableNoFilterString;
			}
			set
			{
				this._tableNoFilterString = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(2137961983 ^ 172226751 ^ 1965714022));
			}
		}

		/// <summary>
		/// Default from _receiptTotalEmptyLength's initializer.
		/// </summary>
		public virtual string ReceiptTotalEmptyLength
		{
			get
			{
				return this._receiptTotalEmptyLength;
			}
			set
			{
				this._receiptTotalEmptyLength = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1446293685 ^ 1446221797));
			}
		}

		/// <summary>
		/// A time held as plain text; this class never parses it.
		/// </summary>
		public virtual string PosStartTime
		{
			get
			{
				return this._posStartTime;
			}
			set
			{
				this._posStartTime = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-221757819 ^ 221492332));
			}
		}

		/// <summary>
		/// Paired with PosStartTime only by name; setting one does not check or notify the other.
		/// </summary>
		public virtual string PosEndTime
		{
			get
			{
				return this._posEndTime;
			}
			set
			{
				this._posEndTime = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(720064197 ^ 720321527));
			}
		}

		/// <summary>
		/// Default set by _posEndTimeType's initializer.
		/// </summary>
		public virtual string PosEndTimeType
		{
			get
			{
				return this._posEndTimeType;
			}
			set
			{
				this._posEndTimeType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-956426680 ^ -956669182));
			}
		}

		/// <summary>
		/// Stored unchanged; the notification key uses a complement applied before the XOR.
		/// </summary>
		public virtual string PosProductShowMode
		{
			get
			{
				return this._posProductShowMode;
			}
			set
			{
				this._posProductShowMode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-1437464442 ^ 1437257979));
			}
		}

		/// <summary>
		/// A size kept as a string; conversion happens where it is used.
		/// </summary>
		public virtual string WordsModeFontSize
		{
			get
			{
				return this._wordsModeFontSize;
			}
			set
			{
				this._wordsModeFontSize = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-148279062 ^ 514179842 ^ -376728510));
			}
		}

		/// <summary>
		/// Store-then-notify with a default from _amountHandle.
		/// </summary>
		public virtual string AmountHandle
		{
			get
			{
				return this._amountHandle;
			}
			set
			{
				this._amountHandle = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(897941220 ^ 897649182));
			}
		}

		/// <summary>
		/// Separate from AmountHandle; changing one leaves the other as it was.
		/// </summary>
		public virtual string AmountHandleDetail
		{
			get
			{
				return this._amountHandleDetail;
			}
			set
			{
				this._amountHandleDetail = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1995282544 ^ -1995041982));
			}
		}

		/// <summary>
		/// Default from _fullDiscount's initializer; FullDiscountType further down is a separate
		/// field.
		/// </summary>
		public virtual string FullDiscount
		{
			get
			{
				return this._fullDiscount;
			}
			set
			{
				this._fullDiscount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-148279062 ^ 514179842 ^ -376912002));
			}
		}

		/// <summary>
		/// A percent kept as text; no range check is applied on assignment.
		/// </summary>
		public virtual string FullDisPercent
		{
			get
			{
				return this._fullDisPercent;
			}
			set
			{
				this._fullDisPercent = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-177202488 ^ -176918918));
			}
		}

		/// <summary>
		/// Returns null until set, because _otherScreen has no initializer, while most other
		/// OtherScreen settings are initialized.
		/// </summary>
		public virtual string OtherScreen
		{
			get
			{
				return this._otherScreen;
			}
			set
			{
				this._otherScreen = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(821117701 ^ 821454037));
			}
		}

		/// <summary>
		/// Starts with the same string as IsOpenPCT, since both fields use the same lookup key.
		/// </summary>
		public virtual string OtherScreenMode
		{
			get
			{
				return this._otherScreenMode;
			}
			set
			{
				this._otherScreenMode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-231619338 - -573989263) ^ 342819183));
			}
		}

		/// <summary>
		/// Starts null; a path of any form, or none, is stored without checks.
		/// </summary>
		public virtual string OtherScreenPicPath
		{
			get
			{
				return this._otherScreenPicPath;
			}
			set
			{
				this._otherScreenPicPath = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-177202488 ^ -176737596));
			}
		}

		/// <summary>
		/// Null by default like OtherScreenPicPath; the two are independent fields.
		/// </summary>
		public virtual string OtherScreenMediaPath
		{
			get
			{
				return this._otherScreenMediaPath;
			}
			set
			{
				this._otherScreenMediaPath = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1293099474 ^ -1293158886));
			}
		}

		/// <summary>
		/// Initialized from StringPool.Table; assigning null later is allowed.
		/// </summary>
		public virtual string OtherScreenMsg
		{
			get
			{
				return this._otherScreenMsg;
			}
			set
			{
				this._otherScreenMsg = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(677100924 ^ -908260886 ^ -511599370));
			}
		}

		/// <summary>
		/// Default from _otherScreenTitle's initializer.
		/// </summary>
		public virtual string OtherScreenTitle
		{
			get
			{
				return this._otherScreenTitle;
			}
			set
			{
				this._otherScreenTitle = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(272304374 + -1430059478) ^ -1158076512));
			}
		}

		/// <summary>
		/// Starts as an empty string, unlike OtherScreenTitle, which has a StringPool.Table
		/// default.
		/// </summary>
		public virtual string OtherScreenRTitle
		{
			get
			{
				return this._otherScreenRTitle;
			}
			set
			{
				this._otherScreenRTitle = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(47748840 ^ 48217676));
			}
		}

		/// <summary>
		/// A timer value stored as a string; parsing is left to the consumer.
		/// </summary>
		public virtual string OtherScreenPicTimer
		{
			get
			{
				return this._otherScreenPicTimer;
			}
			set
			{
				this._otherScreenPicTimer = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-967139017 ^ 966948354));
			}
		}

		/// <summary>
		/// Width held as text with no numeric check; OtherScreenHeight is separate.
		/// </summary>
		public virtual string OtherScreenWidth
		{
			get
			{
				return this._otherScreenWidth;
			}
			set
			{
				this._otherScreenWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-322483279 ^ -322935995));
			}
		}

		/// <summary>
		/// Default from _otherScreenHeight, whose key comes from an unchecked negation that stays
		/// in range.
		/// </summary>
		public virtual string OtherScreenHeight
		{
			get
			{
				return this._otherScreenHeight;
			}
			set
			{
				this._otherScreenHeight = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-638688398 ^ 639022485));
			}
		}

		/// <summary>
		/// Shares its initial string with BQDRepPortType through an identical lookup key.
		/// </summary>
		public virtual string OtherScreenShowItemPic
		{
			get
			{
				return this._otherScreenShowItemPic;
			}
			set
			{
				this._otherScreenShowItemPic = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1465673322 ^ -1465601880));
			}
		}

		/// <summary>
		/// First of six digital-scale settings, each with its own initialized field and
		/// notification key.
		/// </summary>
		public virtual string DigitalScalePort
		{
			get
			{
				return this._digitalScalePort;
			}
			set
			{
				this._digitalScalePort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(349566984 ^ 349360486));
			}
		}

		/// <summary>
		/// Stored as given; the default comes from _digitalScaleType.
		/// </summary>
		public virtual string DigitalScaleType
		{
			get
			{
				return this._digitalScaleType;
			}
			set
			{
				this._digitalScaleType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1026195506 ^ 1026402720));
			}
		}

		/// <summary>
		/// Rate kept as text; a non-numeric value is accepted here.
		/// </summary>
		public virtual string DigitalScaleBaudRate
		{
			get
			{
				return this._digitalScaleBaudRate;
			}
			set
			{
				this._digitalScaleBaudRate = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1465673322 ^ -1465602016));
			}
		}

		/// <summary>
		/// Default from _digitalScaleWeightUnit's initializer.
		/// </summary>
		public virtual string DigitalScaleWeightUnit
		{
			get
			{
				return this._digitalScaleWeightUnit;
			}
			set
			{
				this._digitalScaleWeightUnit = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(897941220 ^ 897734406));
			}
		}

		/// <summary>
		/// Store-then-notify; the key uses an unchecked subtraction of a negative constant that
		/// overflows and wraps.
		/// </summary>
		public virtual string DigitalScaleWeightMode
		{
			get
			{
				return this._digitalScaleWeightMode;
			}
			set
			{
				this._digitalScaleWeightMode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(1660839907 - -2132043019) ^ -501881092));
			}
		}

		/// <summary>
		/// Last scale setting; any string, empty or null included, is stored unchanged.
		/// </summary>
		public virtual string DigitalScaleCmd
		{
			get
			{
				return this._digitalScaleCmd;
			}
			set
			{
				this._digitalScaleCmd = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(451824431 ^ 451502445));
			}
		}

		/// <summary>
		/// A count held as a string; ShowTableRowCount is stored separately.
		/// </summary>
		public virtual string ShowTableCount
		{
			get
			{
				return this._showTableCount;
			}
			set
			{
				this._showTableCount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(1391775453 - 215707134) ^ 1176100785));
			}
		}

		/// <summary>
		/// Default from _showTableRowCount's initializer.
		/// </summary>
		public virtual string ShowTableRowCount
		{
			get
			{
				return this._showTableRowCount;
			}
			set
			{
				this._showTableRowCount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1893371979 ^ 1893347269));
			}
		}

		/// <summary>
		/// Starts as an empty string rather than a StringPool.Table default, as do LocalDBUser and
		/// LocalDBPass.
		/// </summary>
		public virtual string LocalDBIpAddr
		{
			get
			{
				return this._localDBIpAddr;
			}
			set
			{
				this._localDBIpAddr = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(2136746716 << 3 ^ -85520268));
			}
		}

		/// <summary>
		/// The only local DB setting with a StringPool.Table default; the others start empty.
		/// </summary>
		public virtual string LocalDBPort
		{
			get
			{
				return this._localDBPort;
			}
			set
			{
				this._localDBPort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-2059977829 ^ 2060354262));
			}
		}

		/// <summary>
		/// Empty on a new instance; setter stores then notifies.
		/// </summary>
		public virtual string LocalDBUser
		{
			get
			{
				return this._localDBUser;
			}
			set
			{
				this._localDBUser = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(821117701 ^ 821495241));
			}
		}

		/// <summary>
		/// Starts empty and is held as a plain string field, so like every other field here it is
		/// included when the object is serialized.
		/// </summary>
		public virtual string LocalDBPass
		{
			get
			{
				return this._localDBPass;
			}
			set
			{
				this._localDBPass = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-334522638 ^ -334901228));
			}
		}

		/// <summary>
		/// Default from _prePrintGenQRCode's initializer.
		/// </summary>
		public virtual string PrePrintGenQRCode
		{
			get
			{
				return this._prePrintGenQRCode;
			}
			set
			{
				this._prePrintGenQRCode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(877966167 ^ 877893939));
			}
		}

		/// <summary>
		/// Starts equal to SystemAutoAccumCount, because both fields use the same lookup key.
		/// </summary>
		public virtual string PosMainShow2RowsType
		{
			get
			{
				return this._posMainShow2RowsType;
			}
			set
			{
				this._posMainShow2RowsType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(258866693 ^ -2012454401 ^ -2023312016));
			}
		}

		/// <summary>
		/// Initialized from StringPool.Table; stored without validation.
		/// </summary>
		public virtual string CPrintTableName
		{
			get
			{
				return this._cPrintTableName;
			}
			set
			{
				this._cPrintTableName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-163186110 - 818411546) ^ -981829822));
			}
		}

		/// <summary>
		/// Starts empty, unlike PrinterName, which has a StringPool.Table default.
		/// </summary>
		public virtual string ReceiptPrinterName
		{
			get
			{
				return this._receiptPrinterName;
			}
			set
			{
				this._receiptPrinterName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(821117701 ^ 821455283));
			}
		}

		/// <summary>
		/// Separate from JZDRepName; its default comes from _jzdUserRepName.
		/// </summary>
		public virtual string JZDUserRepName
		{
			get
			{
				return this._jzdUserRepName;
			}
			set
			{
				this._jzdUserRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-79274683 ^ -2018818130 ^ 2095722549));
			}
		}

		/// <summary>
		/// Separate from BQDRepName; stored and notified independently.
		/// </summary>
		public virtual string BQDUserRepName
		{
			get
			{
				return this._bqdUserRepName;
			}
			set
			{
				this._bqdUserRepName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1995282544 ^ -1995092626));
			}
		}

		/// <summary>
		/// Starts as an empty string, as does BQDUserPrnIP; no address format is checked.
		/// </summary>
		public virtual string JZDUserPrnIP
		{
			get
			{
				return this._jzdUserPrnIP;
			}
			set
			{
				this._jzdUserPrnIP = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(260099690 ^ 260564340));
			}
		}

		/// <summary>
		/// Empty by default; set independently of JZDUserPrnIP.
		/// </summary>
		public virtual string BQDUserPrnIP
		{
			get
			{
				return this._bqdUserPrnIP;
			}
			set
			{
				this._bqdUserPrnIP = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1619068812 ^ -1619406002));
			}
		}

		/// <summary>
		/// Port stored as text with a StringPool.Table default, whereas the matching address
		/// setting starts empty.
		/// </summary>
		public virtual string JZDUserPrnPort
		{
			get
			{
				return this._jzdUserPrnPort;
			}
			set
			{
				this._jzdUserPrnPort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(677100924 ^ -908260886 ^ -511598656));
			}
		}

		/// <summary>
		/// Starts empty; PrnTestIP is likewise empty by default.
		/// </summary>
		public virtual string PrnTestName
		{
			get
			{
				return this._prnTestName;
			}
			set
			{
				this._prnTestName = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-221757819 ^ 221309452));
			}
		}

		/// <summary>
		/// Empty on a new instance; the notification key uses an unchecked subtraction that
		/// overflows and wraps.
		/// </summary>
		public virtual string PrnTestIP
		{
			get
			{
				return this._prnTestIP;
			}
			set
			{
				this._prnTestIP = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1321073240 - 841696502) ^ 2131880738));
			}
		}

		/// <summary>
		/// Default from _bqdUserPrnPort's initializer.
		/// </summary>
		public virtual string BQDUserPrnPort
		{
			get
			{
				return this._bqdUserPrnPort;
			}
			set
			{
				this._bqdUserPrnPort = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160068247));
			}
		}

		/// <summary>
		/// Size kept as a string; parsing happens where it is applied.
		/// </summary>
		public virtual string ShowTableFontSize
		{
			get
			{
				return this._showTableFontSize;
			}
			set
			{
				this._showTableFontSize = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-74286402 ^ 74100359));
			}
		}

		/// <summary>
		/// Timeout held as text; this class does not check its sign or range.
		/// </summary>
		public virtual string CPrintTimeOut
		{
			get
			{
				return this._cPrintTimeOut;
			}
			set
			{
				this._cPrintTimeOut = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-595522639 ^ -595231171));
			}
		}

		/// <summary>
		/// Default from _qrCodePrintReceipt's initializer.
		/// </summary>
		public virtual string QRCodePrintReceipt
		{
			get
			{
				return this._qrCodePrintReceipt;
			}
			set
			{
				this._qrCodePrintReceipt = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-163186110 - 818411546) ^ -981915196));
			}
		}

		/// <summary>
		/// Starts with the same string as VipPrivateProtect through a shared lookup key.
		/// </summary>
		public virtual string QRCodeClearTable
		{
			get
			{
				return this._qrCodeClearTable;
			}
			set
			{
				this._qrCodeClearTable = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-2082827164 ^ 1635740240 ^ -492730320));
			}
		}

		/// <summary>
		/// 金额显示的小数位数（桌台界面的当天合计）
		/// </summary>
		public virtual string DecimalPoint { get; set; } = "2";

		/// <summary>
		/// Initialized from StringPool.Table; a plain store-then-notify setter.
		/// </summary>
		public virtual string ShowHotKey
		{
			get
			{
				return this._showHotKey;
			}
			set
			{
				this._showHotKey = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1231295656 ^ 616302344 ^ 1843347380));
			}
		}

		/// <summary>
		/// Shares its starting string with GetMemberTodaySaleCount through an identical key.
		/// </summary>
		public virtual string CPrintTableHangPrint
		{
			get
			{
				return this._cPrintTableHangPrint;
			}
			set
			{
				this._cPrintTableHangPrint = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-899077481 ^ -898801859));
			}
		}

		/// <summary>
		/// Default from _cPrintTableOrderPrint's initializer.
		/// </summary>
		public virtual string CPrintTableOrderPrint
		{
			get
			{
				return this._cPrintTableOrderPrint;
			}
			set
			{
				this._cPrintTableOrderPrint = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(778854616 ^ 778573070));
			}
		}

		/// <summary>
		/// Paired by name with CNoPrintTuiCaiFD, but the two are separate fields with separate
		/// defaults.
		/// </summary>
		public virtual string CNoPrintTuiCaiZD
		{
			get
			{
				return this._cNoPrintTuiCaiZD;
			}
			set
			{
				this._cNoPrintTuiCaiZD = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1526653169 ^ 1526320349));
			}
		}

		/// <summary>
		/// Stored independently of CNoPrintTuiCaiZD.
		/// </summary>
		public virtual string CNoPrintTuiCaiFD
		{
			get
			{
				return this._cNoPrintTuiCaiFD;
			}
			set
			{
				this._cNoPrintTuiCaiFD = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1901888068 - -1873848578) ^ -28112146));
			}
		}

		/// <summary>
		/// Starts equal to MemberMoneyNotEnoughWarning, since both fields use the same key.
		/// </summary>
		public virtual string IsSOpenTableJOrder
		{
			get
			{
				return this._isSOpenTableJOrder;
			}
			set
			{
				this._isSOpenTableJOrder = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(74391441 << 2 ^ 297488944));
			}
		}

		/// <summary>
		/// Stored unchanged; the default comes from _permitModiSendNums.
		/// </summary>
		public virtual string PermitModiSendNums
		{
			get
			{
				return this._permitModiSendNums;
			}
			set
			{
				this._permitModiSendNums = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1357550151 ^ -1357758171));
			}
		}

		/// <summary>
		/// Default from _scanCodeType's initializer.
		/// </summary>
		public virtual string ScanCodeType
		{
			get
			{
				return this._scanCodeType;
			}
			set
			{
				this._scanCodeType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(677100924 ^ -908260886 ^ -511600558));
			}
		}

		/// <summary>
		/// Lower-case name like the five flags after it; all six start null because their fields
		/// have no initializer.
		/// </summary>
		public virtual string vendorcode
		{
			get
			{
				return this._vendorcode;
			}
			set
			{
				this._vendorcode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-205728044 ^ -205776906));
			}
		}

		/// <summary>
		/// Null by default; the setter stores and notifies.
		/// </summary>
		public virtual string retireflag
		{
			get
			{
				return this._retireflag;
			}
			set
			{
				this._retireflag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-499796386 ^ -499862318));
			}
		}

		/// <summary>
		/// Null on a new instance; no default string is supplied.
		/// </summary>
		public virtual string discountflag
		{
			get
			{
				return this._discountflag;
			}
			set
			{
				this._discountflag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1619068812 ^ -1619002672));
			}
		}

		/// <summary>
		/// Null by default, independent of the other lower-case flags.
		/// </summary>
		public virtual string derateflag
		{
			get
			{
				return this._derateflag;
			}
			set
			{
				this._derateflag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(2021651704 - -250700012) ^ -2022680796));
			}
		}

		/// <summary>
		/// Starts null; stored as any string.
		/// </summary>
		public virtual string presentflag
		{
			get
			{
				return this._presentflag;
			}
			set
			{
				this._presentflag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619281824));
			}
		}

		/// <summary>
		/// Last of the null-defaulted lower-case flags.
		/// </summary>
		public virtual string antisetflag
		{
			get
			{
				return this._antisetflag;
			}
			set
			{
				this._antisetflag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1301378855 ^ -1301312981));
			}
		}

		/// <summary>
		/// Default from _startPrnCtrl's initializer.
		/// </summary>
		public virtual string StartPrnCtrl
		{
			get
			{
				return this._startPrnCtrl;
			}
			set
			{
				this._startPrnCtrl = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1536781661)) ^ 1537098173));
			}
		}

		/// <summary>
		/// Starts with the same string as OtherScreenMode through a shared lookup key.
		/// </summary>
		public virtual string IsOpenPCT
		{
			get
			{
				return this._isOpenPCT;
			}
			set
			{
				this._isOpenPCT = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1995282544 ^ -1995093140));
			}
		}

		/// <summary>
		/// Default from _isFSCheckout's initializer.
		/// </summary>
		public virtual string IsFSCheckout
		{
			get
			{
				return this._isFSCheckout;
			}
			set
			{
				this._isFSCheckout = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(778854616 ^ 778784202));
			}
		}

		/// <summary>
		/// An int starting at 0 because _fdid has no initializer; any int is stored without checks.
		/// </summary>
		public virtual int FDID
		{
			get
			{
				return this._fdid;
			}
			set
			{
				this._fdid = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(245842632 ^ 245660442));
			}
		}

		/// <summary>
		/// Int default 0, independent of FDID.
		/// </summary>
		public virtual int ZDID
		{
			get
			{
				return this._zdid;
			}
			set
			{
				this._zdid = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(194991111 ^ 194801237));
			}
		}

		/// <summary>
		/// Int initialized explicitly to 0; negative values are not rejected.
		/// </summary>
		public virtual int CPrintNetSendByBill
		{
			get
			{
				return this._cPrintNetSendByBill;
			}
			set
			{
				this._cPrintNetSendByBill = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1995282544 ^ -1995093314));
			}
		}

		/// <summary>
		/// Typed int, whereas CPrintPrintTypeInfo further down is a string, so the two cannot be
		/// assigned to one another directly.
		/// </summary>
		public virtual int ReceiptPrintTypeInfo
		{
			get
			{
				return this._receiptPrintTypeInfo;
			}
			set
			{
				this._receiptPrintTypeInfo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1901888068 - -1873848578) ^ -28111898));
			}
		}

		/// <summary>
		/// A string setting among int neighbours; its default comes from StringPool.Table.
		/// </summary>
		public virtual string CPrintMemoByLine
		{
			get
			{
				return this._cPrintMemoByLine;
			}
			set
			{
				this._cPrintMemoByLine = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(730917450 ^ 731367374));
			}
		}

		/// <summary>
		/// Int starting at 0; no range is enforced.
		/// </summary>
		public virtual int CPrintChgPrintDtl
		{
			get
			{
				return this._cPrintChgPrintDtl;
			}
			set
			{
				this._cPrintChgPrintDtl = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(32247355 ^ 32187283));
			}
		}

		/// <summary>
		/// Int with an explicit 0 default.
		/// </summary>
		public virtual int CPrintBySettle
		{
			get
			{
				return this._cPrintBySettle;
			}
			set
			{
				this._cPrintBySettle = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(778854616 ^ 778784022));
			}
		}

		/// <summary>
		/// Default from _prnDetailByDishType's initializer.
		/// </summary>
		public virtual string PrnDetailByDishType
		{
			get
			{
				return this._prnDetailByDishType;
			}
			set
			{
				this._prnDetailByDishType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~1362267712 ^ -1362469807));
			}
		}

		/// <summary>
		/// Shares its starting string with PrnMoneyByShiJin through an identical lookup key.
		/// </summary>
		public virtual string CPrintPrintTypeInfo
		{
			get
			{
				return this._cPrintPrintTypeInfo;
			}
			set
			{
				this._cPrintPrintTypeInfo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-473971603 ^ -474420619));
			}
		}

		/// <summary>
		/// Default from _leShuaServerType, whose key uses an unchecked subtraction of a negative
		/// constant.
		/// </summary>
		public virtual string LeShuaServerType
		{
			get
			{
				return this._leShuaServerType;
			}
			set
			{
				this._leShuaServerType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1730708764 ^ -2123649635 ^ -431749437));
			}
		}

		/// <summary>
		/// Starts equal to LongShowKeyboard because both fields use the same key.
		/// </summary>
		public virtual string RePrintDiscountAmt
		{
			get
			{
				return this._rePrintDiscountAmt;
			}
			set
			{
				this._rePrintDiscountAmt = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1987583447 ^ 1988047793));
			}
		}

		/// <summary>
		/// Starts with the same string as CPrintPrintTypeInfo.
		/// </summary>
		public virtual string PrnMoneyByShiJin
		{
			get
			{
				return this._prnMoneyByShiJin;
			}
			set
			{
				this._prnMoneyByShiJin = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1670387989)) ^ 1670854555));
			}
		}

		/// <summary>
		/// Default from _doubleClickedTableOrder's initializer.
		/// </summary>
		public virtual string DoubleClickedTableOrder
		{
			get
			{
				return this._doubleClickedTableOrder;
			}
			set
			{
				this._doubleClickedTableOrder = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1572586717 ^ 1572661871));
			}
		}

		/// <summary>
		/// Starts equal to SystemTwoLevelCategories through a shared lookup key.
		/// </summary>
		public virtual string HandOverPrint
		{
			get
			{
				return this._handOverPrint;
			}
			set
			{
				this._handOverPrint = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1987583447 ^ 1988047667));
			}
		}

		/// <summary>
		/// Starts as an empty string; EndLogo is likewise empty by default.
		/// </summary>
		public virtual string HeadLogo
		{
			get
			{
				return this._headLogo;
			}
			set
			{
				this._headLogo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-499796386 ^ -500000420));
			}
		}

		/// <summary>
		/// Empty by default and set independently of HeadLogo.
		/// </summary>
		public virtual string EndLogo
		{
			get
			{
				return this._endLogo;
			}
			set
			{
				this._endLogo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-74286402 ^ 74099287));
			}
		}

		/// <summary>
		/// Separate from FullDiscount; stored and notified on its own.
		/// </summary>
		public virtual string FullDiscountType
		{
			get
			{
				return this._fullDiscountType;
			}
			set
			{
				this._fullDiscountType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(730917450 ^ 731159650));
			}
		}

		/// <summary>
		/// Width held as text; RepHeight is stored separately.
		/// </summary>
		public virtual string RepWidth
		{
			get
			{
				return this._repWidth;
			}
			set
			{
				this._repWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(677100924 ^ -908260886 ^ -511562022));
			}
		}

		/// <summary>
		/// Default from _repHeight, whose key chains three XORs.
		/// </summary>
		public virtual string RepHeight
		{
			get
			{
				return this._repHeight;
			}
			set
			{
				this._repHeight = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1301378855 ^ -1301671239));
			}
		}

		/// <summary>
		/// Default from _cNoPrintCallDishFD's initializer.
		/// </summary>
		public virtual string CNoPrintCallDishFD
		{
			get
			{
				return this._cNoPrintCallDishFD;
			}
			set
			{
				this._cNoPrintCallDishFD = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(356217232)) ^ -356277928));
			}
		}

		/// <summary>
		/// The only int setting whose default is not 0: _cPrintCallDishMx is initialized to 1, so a
		/// fresh object reports 1 until assigned.
		/// </summary>
		public virtual int CPrintCallDishMx
		{
			get
			{
				return this._cPrintCallDishMx;
			}
			set
			{
				this._cPrintCallDishMx = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(897941220 ^ 897733044));
			}
		}

		/// <summary>
		/// Default from _cNoPrintTableChgSheetFD; separate from the Area setting below.
		/// </summary>
		public virtual string CNoPrintTableChgSheetFD
		{
			get
			{
				return this._cNoPrintTableChgSheetFD;
			}
			set
			{
				this._cNoPrintTableChgSheetFD = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1609293630 ^ 1609363530));
			}
		}

		/// <summary>
		/// Stored independently of CNoPrintTableChgSheetFD.
		/// </summary>
		public virtual string CNoPrintTableChgSheetArea
		{
			get
			{
				return this._cNoPrintTableChgSheetArea;
			}
			set
			{
				this._cNoPrintTableChgSheetArea = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(720064197 ^ 720134499));
			}
		}

		/// <summary>
		/// Default from _cPrintShowSplitBar's initializer.
		/// </summary>
		public virtual string CPrintShowSplitBar
		{
			get
			{
				return this._cPrintShowSplitBar;
			}
			set
			{
				this._cPrintShowSplitBar = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-904818320 ^ -904479060));
			}
		}

		/// <summary>
		/// Starts with the same string as RePrintDiscountAmt.
		/// </summary>
		public virtual string LongShowKeyboard
		{
			get
			{
				return this._longShowKeyboard;
			}
			set
			{
				this._longShowKeyboard = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-334522638 ^ -334977290));
			}
		}

		/// <summary>
		/// Default from _closeLikeSearch's initializer.
		/// </summary>
		public virtual string CloseLikeSearch
		{
			get
			{
				return this._closeLikeSearch;
			}
			set
			{
				this._closeLikeSearch = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(48625501 ^ 48416629));
			}
		}

		/// <summary>
		/// Stored as given; the default comes from _showCountAmt.
		/// </summary>
		public virtual string ShowCountAmt
		{
			get
			{
				return this._showCountAmt;
			}
			set
			{
				this._showCountAmt = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(47748840 ^ 48211618));
			}
		}

		/// <summary>
		/// Default from _notShowRefundItem's initializer.
		/// </summary>
		public virtual string NotShowRefundItem
		{
			get
			{
				return this._notShowRefundItem;
			}
			set
			{
				this._notShowRefundItem = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1927668741 ^ 1927468131));
			}
		}

		/// <summary>
		/// Held as a string; reading it as on or off is up to the consumer.
		/// </summary>
		public virtual string DisableWPFTabletSupport
		{
			get
			{
				return this._disableWPFTabletSupport;
			}
			set
			{
				this._disableWPFTabletSupport = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1301378855 ^ -1301397251));
			}
		}

		/// <summary>
		/// Default from _autoInputGoodsNum's initializer.
		/// </summary>
		public virtual string AutoInputGoodsNum
		{
			get
			{
				return this._autoInputGoodsNum;
			}
			set
			{
				this._autoInputGoodsNum = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-1437464442 ^ 1437255669));
			}
		}

		/// <summary>
		/// Default from _startWXFacePay, whose key uses a shift that discards high bits.
		/// </summary>
		public virtual string StartWXFacePay
		{
			get
			{
				return this._startWXFacePay;
			}
			set
			{
				this._startWXFacePay = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1446293685 ^ 1446215687));
			}
		}

		/// <summary>
		/// Independent of StartNewBoLiMealOrder; each has its own default.
		/// </summary>
		public virtual string StartBoLiMealOrder
		{
			get
			{
				return this._startBoLiMealOrder;
			}
			set
			{
				this._startBoLiMealOrder = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(48625501 ^ 48416655));
			}
		}

		/// <summary>
		/// Stored separately from StartBoLiMealOrder; setting one never changes the other.
		/// </summary>
		public virtual string StartNewBoLiMealOrder
		{
			get
			{
				return this._startNewBoLiMealOrder;
			}
			set
			{
				this._startNewBoLiMealOrder = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-546624155 ^ -546562657));
			}
		}

		/// <summary>
		/// Width stored as a string; no numeric check on assignment.
		/// </summary>
		public virtual string ProductTypeTemplateWidth
		{
			get
			{
				return this._productTypeTemplateWidth;
			}
			set
			{
				this._productTypeTemplateWidth = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160065561));
			}
		}

		/// <summary>
		/// Default from _memberValidFunc's initializer.
		/// </summary>
		public virtual string MemberValidFunc
		{
			get
			{
				return this._memberValidFunc;
			}
			set
			{
				this._memberValidFunc = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-205728044 ^ -206004072));
			}
		}

		/// <summary>
		/// Separate from TableToBeClearedMinutes, which holds its own value.
		/// </summary>
		public virtual string TableToBeCleared
		{
			get
			{
				return this._tableToBeCleared;
			}
			set
			{
				this._tableToBeCleared = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1446293685 ^ 1446216169));
			}
		}

		/// <summary>
		/// Minutes kept as text; this class performs no conversion or range check.
		/// </summary>
		public virtual string TableToBeClearedMinutes
		{
			get
			{
				return this._tableToBeClearedMinutes;
			}
			set
			{
				this._tableToBeClearedMinutes = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~900177986 ^ -899715523));
			}
		}

		/// <summary>
		/// Default from _promProdPrintPriceOrg's initializer.
		/// </summary>
		public virtual string PromProdPrintPriceOrg
		{
			get
			{
				return this._promProdPrintPriceOrg;
			}
			set
			{
				this._promProdPrintPriceOrg = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-79274683 ^ -2018818130 ^ 2095721305));
			}
		}

		/// <summary>
		/// Stored unchanged; the notification key chains three XORs.
		/// </summary>
		public virtual string BillReturnPrintReceipt
		{
			get
			{
				return this._billReturnPrintReceipt;
			}
			set
			{
				this._billReturnPrintReceipt = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(258866693 ^ -2012454401 ^ -2023313894));
			}
		}

		/// <summary>
		/// Default from _prnSuitDetail, whose key uses a shift.
		/// </summary>
		public virtual string PrnSuitDetail
		{
			get
			{
				return this._prnSuitDetail;
			}
			set
			{
				this._prnSuitDetail = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160066337));
			}
		}

		/// <summary>
		/// Default from _turnWorkMoney's initializer.
		/// </summary>
		public virtual string TurnWorkMoney
		{
			get
			{
				return this._turnWorkMoney;
			}
			set
			{
				this._turnWorkMoney = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(778854616 ^ 778785526));
			}
		}

		/// <summary>
		/// Starts with the same string as StartLianXinZhiPan because both fields share a lookup
		/// key.
		/// </summary>
		public virtual string MoreSpecRateGuQing
		{
			get
			{
				return this._moreSpecRateGuQing;
			}
			set
			{
				this._moreSpecRateGuQing = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(493905581 ^ 494359777));
			}
		}

		/// <summary>
		/// Default from _posMainBgImageType; PosMainBgImagePath starts empty.
		/// </summary>
		public virtual string PosMainBgImageType
		{
			get
			{
				return this._posMainBgImageType;
			}
			set
			{
				this._posMainBgImageType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1730708764 ^ -2123649635 ^ -431744267));
			}
		}

		/// <summary>
		/// Starts as an empty string; no path check is done.
		/// </summary>
		public virtual string PosMainBgImagePath
		{
			get
			{
				return this._posMainBgImagePath;
			}
			set
			{
				this._posMainBgImagePath = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(194991111 ^ 194537115));
			}
		}

		/// <summary>
		/// Starts equal to PrnBillNoBarCode through an identical key.
		/// </summary>
		public virtual string ShowSmallKeyboard
		{
			get
			{
				return this._showSmallKeyboard;
			}
			set
			{
				this._showSmallKeyboard = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1791192739 ^ 967898168 ^ -1400154207));
			}
		}

		/// <summary>
		/// A millisecond-style count held as text; conversion is left to callers.
		/// </summary>
		public virtual string TableDoubleClickms
		{
			get
			{
				return this._tableDoubleClickms;
			}
			set
			{
				this._tableDoubleClickms = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1639355269 ^ -1639031151));
			}
		}

		/// <summary>
		/// Default from _showTableFoundTimes's initializer.
		/// </summary>
		public virtual string ShowTableFoundTimes
		{
			get
			{
				return this._showTableFoundTimes;
			}
			set
			{
				this._showTableFoundTimes = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(427746888 ^ 427414874));
			}
		}

		/// <summary>
		/// Separate from PayAllMoneyNew; each has its own field and notification.
		/// </summary>
		public virtual string PayAllMoney
		{
			get
			{
				return this._payAllMoney;
			}
			set
			{
				this._payAllMoney = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(1899834594)) ^ -1899634654));
			}
		}

		/// <summary>
		/// Stored independently of PayAllMoney.
		/// </summary>
		public virtual string PayAllMoneyNew
		{
			get
			{
				return this._payAllMoneyNew;
			}
			set
			{
				this._payAllMoneyNew = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1223298926 ^ 1223507000));
			}
		}

		/// <summary>
		/// Int with an explicit 0 default.
		/// </summary>
		public virtual int CPrintZDCuiCai
		{
			get
			{
				return this._cPrintZDCuiCai;
			}
			set
			{
				this._cPrintZDCuiCai = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1619068812 ^ -1619408126));
			}
		}

		/// <summary>
		/// Int starting at 0 from the uninitialized _fdidSuit; independent of FDID.
		/// </summary>
		public virtual int FDIDSuit
		{
			get
			{
				return this._fdidSuit;
			}
			set
			{
				this._fdidSuit = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1257003718 ^ -1095951098 ^ 196709290));
			}
		}

		/// <summary>
		/// Int default 0; the notification key uses a left shift by 1 whose overflow bits are
		/// dropped.
		/// </summary>
		public virtual int ZDIDSuit
		{
			get
			{
				return this._zdidSuit;
			}
			set
			{
				this._zdidSuit = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-463017529 << 1 ^ -926228444));
			}
		}

		/// <summary>
		/// Default from _memoAddAmtNotDiscount's initializer.
		/// </summary>
		public virtual string MemoAddAmtNotDiscount
		{
			get
			{
				return this._memoAddAmtNotDiscount;
			}
			set
			{
				this._memoAddAmtNotDiscount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-499796386 ^ -500055928));
			}
		}

		/// <summary>
		/// Default from _cPrintUnionTableOneTableFlag, whose key uses an unchecked subtraction that
		/// overflows and wraps.
		/// </summary>
		public virtual string CPrintUnionTableOneTableFlag
		{
			get
			{
				return this._cPrintUnionTableOneTableFlag;
			}
			set
			{
				this._cPrintUnionTableOneTableFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(194991111 ^ 194716317));
			}
		}

		/// <summary>
		/// Starts equal to DepositBySettle because both fields share a key.
		/// </summary>
		public virtual string GetMemberPriceDirect
		{
			get
			{
				return this._getMemberPriceDirect;
			}
			set
			{
				this._getMemberPriceDirect = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-979574087 ^ 979856168));
			}
		}

		/// <summary>
		/// Starts equal to MoreSpecRateGuQing.
		/// </summary>
		public virtual string StartLianXinZhiPan
		{
			get
			{
				return this._startLianXinZhiPan;
			}
			set
			{
				this._startLianXinZhiPan = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1476663072 ^ 929248564 ^ -1868566934));
			}
		}

		/// <summary>
		/// Starts equal to IsSOpenTableJOrder.
		/// </summary>
		public virtual string MemberMoneyNotEnoughWarning
		{
			get
			{
				return this._memberMoneyNotEnoughWarning;
			}
			set
			{
				this._memberMoneyNotEnoughWarning = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619162786));
			}
		}

		/// <summary>
		/// Default from _voiceOfPayment's initializer.
		/// </summary>
		public virtual string VoiceOfPayment
		{
			get
			{
				return this._voiceOfPayment;
			}
			set
			{
				this._voiceOfPayment = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-221757819 ^ 221312346));
			}
		}

		/// <summary>
		/// A time value held as text with no range check.
		/// </summary>
		public virtual string CPrintSleepTime
		{
			get
			{
				return this._cPrintSleepTime;
			}
			set
			{
				this._cPrintSleepTime = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-967877185 ^ 968332800));
			}
		}

		/// <summary>
		/// Default from _fastJustPayByWechat's initializer.
		/// </summary>
		public virtual string FastJustPayByWechat
		{
			get
			{
				return this._fastJustPayByWechat;
			}
			set
			{
				this._fastJustPayByWechat = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(919037772 ^ 918573870));
			}
		}

		/// <summary>
		/// Stored unchanged; the default comes from _paymentUpdateMPrice.
		/// </summary>
		public virtual string PaymentUpdateMPrice
		{
			get
			{
				return this._paymentUpdateMPrice;
			}
			set
			{
				this._paymentUpdateMPrice = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1755544455 ^ 1755778179));
			}
		}

		/// <summary>
		/// Default from _processRenderMode, whose key uses a shift by 4.
		/// </summary>
		public virtual string ProcessRenderMode
		{
			get
			{
				return this._processRenderMode;
			}
			set
			{
				this._processRenderMode = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-74286402 ^ 74238639));
			}
		}

		/// <summary>
		/// Starts equal to CPrintTableHangPrint through a shared key.
		/// </summary>
		public virtual string GetMemberTodaySaleCount
		{
			get
			{
				return this._getMemberTodaySaleCount;
			}
			set
			{
				this._getMemberTodaySaleCount = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1026195506 ^ 1026488092));
			}
		}

		/// <summary>
		/// Starts equal to LabelCardReaderPort.
		/// </summary>
		public virtual string ShowScanBarCodeFlag
		{
			get
			{
				return this._showScanBarCodeFlag;
			}
			set
			{
				this._showScanBarCodeFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-665091925 ^ -665013209));
			}
		}

		/// <summary>
		/// Default from _showProductOrderTime's initializer.
		/// </summary>
		public virtual string ShowProductOrderTime
		{
			get
			{
				return this._showProductOrderTime;
			}
			set
			{
				this._showProductOrderTime = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-2099596578 ^ -2099411352));
			}
		}

		/// <summary>
		/// A digit count held as a string; parsing is left to the reader.
		/// </summary>
		public virtual string WeightDotNums
		{
			get
			{
				return this._weightDotNums;
			}
			set
			{
				this._weightDotNums = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1759092418 << 4 ^ 1918969602));
			}
		}

		/// <summary>
		/// Separate from ShowProductAllTypeOnlyShow, which has its own default.
		/// </summary>
		public virtual string ShowProductAllType
		{
			get
			{
				return this._showProductAllType;
			}
			set
			{
				this._showProductAllType = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-302047094 ^ -1966342204 ^ 1731455566));
			}
		}

		/// <summary>
		/// Stored independently of ShowProductAllType.
		/// </summary>
		public virtual string ShowProductAllTypeOnlyShow
		{
			get
			{
				return this._showProductAllTypeOnlyShow;
			}
			set
			{
				this._showProductAllTypeOnlyShow = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(553515579 + 1642175732) ^ -2099731961));
			}
		}

		/// <summary>
		/// Default from _elmGetRealAmt's initializer.
		/// </summary>
		public virtual string ELMGetRealAmt
		{
			get
			{
				return this._elmGetRealAmt;
			}
			set
			{
				this._elmGetRealAmt = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1052746822 ^ 1052283174));
			}
		}

		/// <summary>
		/// Default from _tableTempPayment's initializer.
		/// </summary>
		public virtual string TableTempPayment
		{
			get
			{
				return this._tableTempPayment;
			}
			set
			{
				this._tableTempPayment = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1730708764 ^ -2123649635 ^ -431743489));
			}
		}

		/// <summary>
		/// Any rule text is accepted as is; nothing here parses it.
		/// </summary>
		public virtual string BillnoRule
		{
			get
			{
				return this._billnoRule;
			}
			set
			{
				this._billnoRule = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~152060431 ^ -152532910));
			}
		}

		/// <summary>
		/// Starts equal to ShowGoodsCount because both fields use the same key.
		/// </summary>
		public virtual string AliPayPlayVoiceTwo
		{
			get
			{
				return this._aliPayPlayVoiceTwo;
			}
			set
			{
				this._aliPayPlayVoiceTwo = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-904818320 ^ -904485686));
			}
		}

		/// <summary>
		/// Default from _zhiPanAutoReadCard, whose key uses an in-range unchecked negation.
		/// </summary>
		public virtual string ZhiPanAutoReadCard
		{
			get
			{
				return this._zhiPanAutoReadCard;
			}
			set
			{
				this._zhiPanAutoReadCard = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1536781661)) ^ 1537104063));
			}
		}

		/// <summary>
		/// Default from _sellProductPriceZeroUsed's initializer.
		/// </summary>
		public virtual string SellProductPriceZeroUsed
		{
			get
			{
				return this._sellProductPriceZeroUsed;
			}
			set
			{
				this._sellProductPriceZeroUsed = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-715587513 << 6 ^ 1447323296));
			}
		}

		/// <summary>
		/// Default from _mustSelectProductMemoFlag.
		/// </summary>
		public virtual string MustSelectProductMemoFlag
		{
			get
			{
				return this._mustSelectProductMemoFlag;
			}
			set
			{
				this._mustSelectProductMemoFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-346378035 ^ -346110119));
			}
		}

		/// <summary>
		/// Default from _suitCPrintSetFlag's initializer.
		/// </summary>
		public virtual string SuitCPrintSetFlag
		{
			get
			{
				return this._suitCPrintSetFlag;
			}
			set
			{
				this._suitCPrintSetFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1357550151 ^ -1357751373));
			}
		}

		/// <summary>
		/// Default from _tableShowWaiter's initializer.
		/// </summary>
		public virtual string TableShowWaiter
		{
			get
			{
				return this._tableShowWaiter;
			}
			set
			{
				this._tableShowWaiter = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1201275610 ^ 1201485034));
			}
		}

		/// <summary>
		/// Starts equal to GetMemberPriceDirect through a shared key.
		/// </summary>
		public virtual string DepositBySettle
		{
			get
			{
				return this._depositBySettle;
			}
			set
			{
				this._depositBySettle = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-163186110 - 818411546) ^ -981830174));
			}
		}

		/// <summary>
		/// Default from _vipMustCard's initializer.
		/// </summary>
		public virtual string VipMustCard
		{
			get
			{
				return this._vipMustCard;
			}
			set
			{
				this._vipMustCard = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(931777023 ^ 932118445));
			}
		}

		/// <summary>
		/// Default from _orderReturnAmt, whose key uses an unchecked addition that overflows and
		/// wraps.
		/// </summary>
		public virtual string OrderReturnAmt
		{
			get
			{
				return this._orderReturnAmt;
			}
			set
			{
				this._orderReturnAmt = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(1547282068 + -739177282) ^ 808289598));
			}
		}

		/// <summary>
		/// Default from _useHotSaleProduct's initializer.
		/// </summary>
		public virtual string UseHotSaleProduct
		{
			get
			{
				return this._useHotSaleProduct;
			}
			set
			{
				this._useHotSaleProduct = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(1755544455 ^ 1755598091));
			}
		}

		/// <summary>
		/// Default from _returnGQByRefundFlag.
		/// </summary>
		public virtual string ReturnGQByRefundFlag
		{
			get
			{
				return this._returnGQByRefundFlag;
			}
			set
			{
				this._returnGQByRefundFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(~-2059977829 ^ 2060448470));
			}
		}

		/// <summary>
		/// Default from _wxClearTableProFlag's initializer.
		/// </summary>
		public virtual string WXClearTableProFlag
		{
			get
			{
				return this._wxClearTableProFlag;
			}
			set
			{
				this._wxClearTableProFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(1899834594)) ^ -1899633216));
			}
		}

		/// <summary>
		/// Default from _prnDrvByUSB's initializer.
		/// </summary>
		public virtual string PrnDrvByUSB
		{
			get
			{
				return this._prnDrvByUSB;
			}
			set
			{
				this._prnDrvByUSB = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(unchecked(-(-1726033777)) ^ 1726355577));
			}
		}

		/// <summary>
		/// Last property; its default comes from _duplicateItemWarnFlag at the end of the field
		/// list.
		/// </summary>
		public virtual string DuplicateItemWarnFlag
		{
			get
			{
				return this._duplicateItemWarnFlag;
			}
			set
			{
				this._duplicateItemWarnFlag = value;
				this.NotifyPropertyChanged(StringPool.Table.Get(-1237288466 ^ -1236840756));
			}
		}

		/// <summary>
		/// Field initializers like this one run in order for every new instance before the NewClass
		/// constructor body, so each construction performs one StringPool.Table lookup per
		/// initialized field and the defaults are already set if the base constructor calls a
		/// virtual property.
		/// </summary>
		private string _systemTwoLevelCategories = StringPool.Table.Get(730917450 ^ 730920784);

		private string _printerPort = StringPool.Table.Get(-499796386 ^ -499760966);

		/// <summary>
		/// Uses the same key as _aliPayPlayVoiceTwo, so both fields start with the same string.
		/// </summary>
		private string _showGoodsCount = StringPool.Table.Get(821117701 ^ 821124639);

		private string _showGoodsRowCount = StringPool.Table.Get(unchecked(152882073 - 827726992) ^ -674844141);

		/// <summary>
		/// Same key as _posMainShow2RowsType, giving both the same starting value.
		/// </summary>
		private string _systemAutoAccumCount = StringPool.Table.Get(558801887 ^ 558808773);

		private string _drawerPort = StringPool.Table.Get(1201275610 ^ 1201271870);

		private string _drawerCommand = StringPool.Table.Get(-2080827907 ^ -2080707521);

		private string _displayType = StringPool.Table.Get(unchecked(-1470947981 + -148398779) ^ -1619440548);

		private string _displayShowAmtType = StringPool.Table.Get(1730708764 ^ -2123649635 ^ -431865869);

		private string _displayPort = StringPool.Table.Get(956755755 ^ 956635599);

		private string _displayBaudRate = StringPool.Table.Get(1927668741 ^ 1927680805);

		private string _wxPayWay = StringPool.Table.Get(~1362267712 ^ -1362376513);

		private string _selYingYeHour = StringPool.Table.Get(unchecked(-(-1670387989)) ^ 1670852165);

		/// <summary>
		/// An explicit 0 that matches the int default; it states the starting value openly.
		/// </summary>
		private int _takeOutType = 0;

		private string _receiptCopys = StringPool.Table.Get(-7400616 ^ -7403456);

		private string _receiptBottomRows = StringPool.Table.Get(-1752539932 ^ -1752546818);

		private string _ticketFontBold = StringPool.Table.Get(-1995282544 ^ -1995277686);

		/// <summary>
		/// NoteTitle's default is fetched here although its setter never notifies.
		/// </summary>
		private string _noteTitle = StringPool.Table.Get(~152060431 ^ -152487954);

		private string _receiptBigTitle = StringPool.Table.Get(unchecked(-163186110 - 818411546) ^ -981591760);

		private string _receiptBigTogoInfo = StringPool.Table.Get(1788918407 ^ -1239425108 ^ -591430093);

		/// <summary>
		/// Same key as _qrCodeClearTable, so both fields start identical.
		/// </summary>
		private string _vipPrivateProtect = StringPool.Table.Get(unchecked(1660839907 - -2132043019) ^ -502081546);

		private string _receiptNoPrnRet = StringPool.Table.Get(349566984 ^ 349562130);

		/// <summary>
		/// Same key as _showSmallKeyboard.
		/// </summary>
		private string _prnBillNoBarCode = StringPool.Table.Get(2137961983 ^ 172226751 ^ 1965903962);

		private string _prnVipSaleInfo = StringPool.Table.Get(unchecked(-1321073240 - 841696502) ^ 2132204968);

		private string _prnSpecOperFlag = StringPool.Table.Get(558801887 ^ 558807239);

		private string _receiptBigTable = StringPool.Table.Get(194991111 ^ 194989855);

		private string _labelPrintMode = StringPool.Table.Get(1987583447 ^ 1987832443);

		private string _labelPrnName = StringPool.Table.Get(-1752539932 ^ -1752585728);

		private string _labelRepName = StringPool.Table.Get(-7400616 ^ -7543364);

		private string _cddRepName = StringPool.Table.Get(-302047094 ^ -1966342204 ^ 1731668394);

		private string _jzdRepName = StringPool.Table.Get(-856794977 ^ -856838533);

		private string _ktdRepName = StringPool.Table.Get(~-1437464442 ^ 1437467037);

		private string _bqdRepName = StringPool.Table.Get(~-967139017 ^ 967223340);

		private string _jzdPageWidth = StringPool.Table.Get(720064197 ^ 720093077);

		private string _bqdPageWidth = StringPool.Table.Get(unchecked(1789250806 + 1077110418) ^ -1428569384);

		private string _cddPageWidth = StringPool.Table.Get(-595522639 ^ -595461407);

		private string _ktdPageWidth = StringPool.Table.Get(1014093560 ^ 1014048680);

		private string _jzdRepPortType = StringPool.Table.Get(~900177986 ^ -900184923);

		/// <summary>
		/// Same key as _otherScreenShowItemPic.
		/// </summary>
		private string _bqdRepPortType = StringPool.Table.Get(-665091925 ^ -665085005);

		private string _cddRepPortType = StringPool.Table.Get(unchecked(1005210203 - -1317596438) ^ -1972163479);

		private string _ktdRepPortType = StringPool.Table.Get(1026195506 ^ 1026202410);

		private string _printerName = StringPool.Table.Get(unchecked(272304374 + -1430059478) ^ -1157760868);

		private string _receiptPaPerSize = StringPool.Table.Get(-956426680 ^ -956781836);

		private string _receiptLength = StringPool.Table.Get(-1639355269 ^ -1639277693);

		private string _receiptGoodsNameLength = StringPool.Table.Get(-275751573 ^ -275709763);

		private string _receiptGoodsCountLength = StringPool.Table.Get(2137961983 ^ 172226751 ^ 1965672508);

		private string _receiptGoodsPriceLength = StringPool.Table.Get(-546624155 ^ -546330599);

		private string _receiptGoodsTotalLength = StringPool.Table.Get(1526653169 ^ 1526359437);

		private string _receiptTipsLength = StringPool.Table.Get(-1257003718 ^ -1095951098 ^ 196754868);

		private string _receiptPayLength = StringPool.Table.Get(1026195506 ^ 1026426298);

		private string _receiptAmountLength = StringPool.Table.Get(1730708764 ^ -2123649635 ^ -431510263);

		private string _receiptGoodsPrice = StringPool.Table.Get(821117701 ^ 821123101);

		private string _receiptGoodsCount = StringPool.Table.Get(-1257003718 ^ -1095951098 ^ 197042980);

		private string _receiptGoodsTotal = StringPool.Table.Get(956755755 ^ 956757043);

		/// <summary>
		/// The three header fields start as empty strings rather than null, unlike _noteEnd2 to
		/// _noteEnd8.
		/// </summary>
		private string _noteHeader1 = "";

		private string _noteHeader2 = "";

		private string _noteHeader3 = "";

		/// <summary>
		/// The only note-end field given a default; the rest are declared uninitialized near the
		/// top.
		/// </summary>
		private string _noteEnd1 = StringPool.Table.Get(783437531 ^ 783645061);

		/// <summary>
		/// Same key as _showScanBarCodeFlag.
		/// </summary>
		private string _labelCardReaderPort = StringPool.Table.Get(897941220 ^ 897934334);

		private string _cardReaderType = StringPool.Table.Get(-856794977 ^ -857116685);

		private string _cardReaderPort = StringPool.Table.Get(unchecked(-91352728 + 1410979662) ^ 1319630252);

		private string _cardReaderBaudRate = StringPool.Table.Get(1987583447 ^ 1987832501);

		private string _memberPercent = StringPool.Table.Get(258866693 ^ -2012454401 ^ -2023652126);

		private string _mustSelectTableNo = StringPool.Table.Get(~-979574087 ^ 979566684);

		private string _tableNoAutoGen = StringPool.Table.Get(1927668741 ^ 1927675677);

		private string _tableNoStart = StringPool.Table.Get(493905581 ^ 493911477);

		private string _tableNoEnd = StringPool.Table.Get(1526653169 ^ 1526372389);

		/// <summary>
		/// Empty rather than looked up, so TableNoFilterString is non-null on a fresh instance.
		/// </summary>
		private string _tableNoFilterString = "";

		private string _receiptTotalEmptyLength = StringPool.Table.Get(~-74286402 ^ 74242199);

		private string _posStartTime = StringPool.Table.Get(1052746822 ^ 1052283708);

		private string _posEndTime = StringPool.Table.Get(1730708764 ^ -2123649635 ^ -431742981);

		private string _posEndTimeType = StringPool.Table.Get(unchecked(-(-1536781661)) ^ 1536783941);

		private string _posProductShowMode = StringPool.Table.Get(~-967877185 ^ 967883096);

		private string _wordsModeFontSize = StringPool.Table.Get(1171221285 << 6 ^ 1943770278);

		private string _amountHandle = StringPool.Table.Get(720064197 ^ 720066013);

		private string _amountHandleDetail = StringPool.Table.Get(-1393908339 ^ -342608648 ^ 1199475583);

		private string _fullDiscount = StringPool.Table.Get(1755544455 ^ 1755539101);

		private string _fullDisPercent = StringPool.Table.Get(-1465673322 ^ -1465539730);

		/// <summary>
		/// Same key as _isOpenPCT.
		/// </summary>
		private string _otherScreenMode = StringPool.Table.Get(1526653169 ^ 1526660073);

		private string _otherScreenMsg = StringPool.Table.Get(unchecked(2113564 - 1349080554) ^ -1347297860);

		private string _otherScreenTitle = StringPool.Table.Get(-546624155 ^ -546461829);

		/// <summary>
		/// Empty by default, unlike _otherScreenTitle, which is looked up.
		/// </summary>
		private string _otherScreenRTitle = "";

		private string _otherScreenPicTimer = StringPool.Table.Get(1987583447 ^ 1987634701);

		private string _otherScreenWidth = StringPool.Table.Get(unchecked(152882073 - 827726992) ^ -675178321);

		private string _otherScreenHeight = StringPool.Table.Get(unchecked(-(-1447002794)) ^ 1446556952);

		private string _otherScreenShowItemPic = StringPool.Table.Get(-665091925 ^ -665085005);

		private string _digitalScalePort = StringPool.Table.Get(-1301378855 ^ -1301447107);

		private string _digitalScaleType = StringPool.Table.Get(1014093560 ^ 1014115708);

		private string _digitalScaleBaudRate = StringPool.Table.Get(unchecked(1005210203 - -1317596438) ^ -1972322211);

		private string _digitalScaleWeightUnit = StringPool.Table.Get(-7400616 ^ -7540922);

		private string _digitalScaleWeightMode = StringPool.Table.Get(1572586717 ^ 1572354281);

		private string _digitalScaleCmd = StringPool.Table.Get(-1237288466 ^ -1237089668);

		private string _showTableCount = StringPool.Table.Get(1987583447 ^ 1987576013);

		private string _showTableRowCount = StringPool.Table.Get(-1393908339 ^ -342608648 ^ 1199475823);

		/// <summary>
		/// The IP, user and password fields for the local DB start empty; only _localDBPort gets a
		/// looked-up default.
		/// </summary>
		private string _localDBIpAddr = "";

		private string _localDBPort = StringPool.Table.Get(-899077481 ^ -898753237);

		private string _localDBUser = "";

		private string _localDBPass = "";

		private string _prePrintGenQRCode = StringPool.Table.Get(~1223423606 ^ -1223420781);

		/// <summary>
		/// Shares its key with _systemAutoAccumCount.
		/// </summary>
		private string _posMainShow2RowsType = StringPool.Table.Get(558801887 ^ 558808773);

		private string _cPrintTableName = StringPool.Table.Get(1423232281 ^ -1788620334 ^ -1044971055);

		/// <summary>
		/// Starts empty; _printerName, by contrast, is looked up.
		/// </summary>
		private string _receiptPrinterName = "";

		private string _jzdUserRepName = StringPool.Table.Get(1223298926 ^ 1223572326);

		private string _bqdUserRepName = StringPool.Table.Get(unchecked(1660839907 - -2132043019) ^ -501810970);

		/// <summary>
		/// Both user printer IP fields start empty, while their port fields are looked up.
		/// </summary>
		private string _jzdUserPrnIP = "";

		private string _bqdUserPrnIP = "";

		private string _jzdUserPrnPort = StringPool.Table.Get(-2080827907 ^ -2080497099);

		/// <summary>
		/// The test printer name and IP both start as empty strings.
		/// </summary>
		private string _prnTestName = "";

		private string _prnTestIP = "";

		private string _bqdUserPrnPort = StringPool.Table.Get(-2099596578 ^ -2099411690);

		private string _showTableFontSize = StringPool.Table.Get(~170015733 ^ -169895934);

		private string _cPrintTimeOut = StringPool.Table.Get(-334522638 ^ -334978778);

		private string _qrCodePrintReceipt = StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160252457);

		/// <summary>
		/// Shares its key with _vipPrivateProtect.
		/// </summary>
		private string _qrCodeClearTable = StringPool.Table.Get(unchecked(1660839907 - -2132043019) ^ -502081546);

		private string _showHotKey = StringPool.Table.Get(-1685348000 ^ -1685341062);

		/// <summary>
		/// Same key as _getMemberTodaySaleCount.
		/// </summary>
		private string _cPrintTableHangPrint = StringPool.Table.Get(~170015733 ^ -170010352);

		private string _cPrintTableOrderPrint = StringPool.Table.Get(1572586717 ^ 1572593605);

		private string _cNoPrintTuiCaiZD = StringPool.Table.Get(572543690 ^ -117857758 ^ -623251982);

		private string _cNoPrintTuiCaiFD = StringPool.Table.Get(-1357550151 ^ -1357549405);

		/// <summary>
		/// Same key as _memberMoneyNotEnoughWarning.
		/// </summary>
		private string _isSOpenTableJOrder = StringPool.Table.Get(-1237288466 ^ -1237293836);

		private string _permitModiSendNums = StringPool.Table.Get(-2099596578 ^ -2099597372);

		private string _scanCodeType = StringPool.Table.Get(-1219561468 ^ -1219566820);

		private string _startPrnCtrl = StringPool.Table.Get(1052746822 ^ 1052753758);

		private string _isOpenPCT = StringPool.Table.Get(1526653169 ^ 1526660073);

		private string _isFSCheckout = StringPool.Table.Get(-275751573 ^ -275757453);

		/// <summary>
		/// Explicit 0 defaults for the int print settings; they would be 0 without the initializer
		/// too.
		/// </summary>
		private int _cPrintNetSendByBill = 0;

		private int _receiptPrintTypeInfo = 0;

		private string _cPrintMemoByLine = StringPool.Table.Get(245842632 ^ 245850066);

		private int _cPrintChgPrintDtl = 0;

		private int _cPrintBySettle = 0;

		private string _prnDetailByDishType = StringPool.Table.Get(783437531 ^ 783438785);

		/// <summary>
		/// Same key as _prnMoneyByShiJin, so the two start equal.
		/// </summary>
		private string _cPrintPrintTypeInfo = StringPool.Table.Get(-1257003718 ^ -1095951098 ^ 197043494);

		private string _leShuaServerType = StringPool.Table.Get(unchecked(-1901888068 - -1873848578) ^ -28033626);

		/// <summary>
		/// Same key as _longShowKeyboard.
		/// </summary>
		private string _rePrintDiscountAmt = StringPool.Table.Get(260099690 ^ 260100976);

		private string _prnMoneyByShiJin = StringPool.Table.Get(-1257003718 ^ -1095951098 ^ 197043494);

		private string _doubleClickedTableOrder = StringPool.Table.Get(48625501 ^ 48622151);

		/// <summary>
		/// Same key as _systemTwoLevelCategories.
		/// </summary>
		private string _handOverPrint = StringPool.Table.Get(730917450 ^ 730920784);

		/// <summary>
		/// Both logo fields start as empty strings.
		/// </summary>
		private string _headLogo = "";

		private string _endLogo = "";

		private string _fullDiscountType = StringPool.Table.Get(-148279062 ^ 514179842 ^ -376657438);

		private string _repWidth = StringPool.Table.Get(821117701 ^ 821146197);

		private string _repHeight = StringPool.Table.Get(258866693 ^ -2012454401 ^ -2023416966);

		private string _cNoPrintCallDishFD = StringPool.Table.Get(~-967139017 ^ 967132114);

		/// <summary>
		/// Initialized to 1, the one int field here with a non-zero default.
		/// </summary>
		private int _cPrintCallDishMx = 1;

		private string _cNoPrintTableChgSheetFD = StringPool.Table.Get(-2123160014 ^ -778929430 ^ 1356939714);

		private string _cNoPrintTableChgSheetArea = StringPool.Table.Get(1788918407 ^ -1239425108 ^ -591431631);

		private string _cPrintShowSplitBar = StringPool.Table.Get(unchecked(-1901888068 - -1873848578) ^ -28034140);

		private string _longShowKeyboard = StringPool.Table.Get(260099690 ^ 260100976);

		private string _closeLikeSearch = StringPool.Table.Get(-79274683 ^ -2018818130 ^ 2095908849);

		private string _showCountAmt = StringPool.Table.Get(~-2059977829 ^ 2059983230);

		private string _notShowRefundItem = StringPool.Table.Get(-503318854 ^ -503321696);

		private string _disableWPFTabletSupport = StringPool.Table.Get(-1631943242 ^ -1631938388);

		private string _autoInputGoodsNum = StringPool.Table.Get(451824431 ^ 451827253);

		private string _startWXFacePay = StringPool.Table.Get(-1028686033 << 4 ^ 720891882);

		private string _startBoLiMealOrder = StringPool.Table.Get(955375710 ^ 955383108);

		private string _startNewBoLiMealOrder = StringPool.Table.Get(1026195506 ^ 1026202920);

		private string _productTypeTemplateWidth = StringPool.Table.Get(1893371979 ^ 1893574549);

		private string _memberValidFunc = StringPool.Table.Get(797571752 ^ 797566898);

		private string _tableToBeCleared = StringPool.Table.Get(unchecked(272304374 + -1430059478) ^ -1157754310);

		private string _tableToBeClearedMinutes = StringPool.Table.Get(-1028686033 << 4 ^ 720831452);

		private string _promProdPrintPriceOrg = StringPool.Table.Get(-1219561468 ^ -1219566306);

		private string _billReturnPrintReceipt = StringPool.Table.Get(427746888 ^ 427752274);

		private string _prnSuitDetail = StringPool.Table.Get(-715587513 << 6 ^ 1447037656);

		private string _turnWorkMoney = StringPool.Table.Get(unchecked(1547282068 + -739177282) ^ 808103496);

		/// <summary>
		/// Same key as _startLianXinZhiPan.
		/// </summary>
		private string _moreSpecRateGuQing = StringPool.Table.Get(unchecked(-(356217232)) ^ -356215958);

		private string _posMainBgImageType = StringPool.Table.Get(-366018527 ^ -366011077);

		/// <summary>
		/// Starts empty, while _posMainBgImageType is looked up.
		/// </summary>
		private string _posMainBgImagePath = "";

		/// <summary>
		/// Same key as _prnBillNoBarCode.
		/// </summary>
		private string _showSmallKeyboard = StringPool.Table.Get(2137961983 ^ 172226751 ^ 1965903962);

		private string _tableDoubleClickms = StringPool.Table.Get(-1995282544 ^ -1995136056);

		private string _showTableFoundTimes = StringPool.Table.Get(unchecked(-(1863142102)) ^ -1863145424);

		private string _payAllMoney = StringPool.Table.Get(1572586717 ^ 1572592071);

		private string _payAllMoneyNew = StringPool.Table.Get(unchecked(-(-1670387989)) ^ 1670382093);

		/// <summary>
		/// Explicit 0, matching the int default.
		/// </summary>
		private int _cPrintZDCuiCai = 0;

		private string _memoAddAmtNotDiscount = StringPool.Table.Get(1609293630 ^ 1609286180);

		private string _cPrintUnionTableOneTableFlag = StringPool.Table.Get(unchecked(2021651704 - -250700012) ^ -2022618882);

		/// <summary>
		/// Same key as _depositBySettle.
		/// </summary>
		private string _getMemberPriceDirect = StringPool.Table.Get(-499796386 ^ -499799228);

		/// <summary>
		/// Shares its key with _moreSpecRateGuQing.
		/// </summary>
		private string _startLianXinZhiPan = StringPool.Table.Get(unchecked(-(356217232)) ^ -356215958);

		/// <summary>
		/// Shares its key with _isSOpenTableJOrder.
		/// </summary>
		private string _memberMoneyNotEnoughWarning = StringPool.Table.Get(-1237288466 ^ -1237293836);

		private string _voiceOfPayment = StringPool.Table.Get(~-979574087 ^ 979568222);

		private string _cPrintSleepTime = StringPool.Table.Get(194991111 ^ 194536417);

		private string _fastJustPayByWechat = StringPool.Table.Get(-2080827907 ^ -2080831257);

		private string _paymentUpdateMPrice = StringPool.Table.Get(-1301378855 ^ -1301375549);

		private string _processRenderMode = StringPool.Table.Get(-1759092418 << 4 ^ 1919289592);

		/// <summary>
		/// Shares its key with _cPrintTableHangPrint.
		/// </summary>
		private string _getMemberTodaySaleCount = StringPool.Table.Get(~170015733 ^ -170010352);

		/// <summary>
		/// Shares its key with _labelCardReaderPort.
		/// </summary>
		private string _showScanBarCodeFlag = StringPool.Table.Get(897941220 ^ 897934334);

		private string _showProductOrderTime = StringPool.Table.Get(-904818320 ^ -904820120);

		private string _weightDotNums = StringPool.Table.Get(unchecked(-(-1670387989)) ^ 1670382607);

		private string _showProductAllType = StringPool.Table.Get(-148279062 ^ 514179842 ^ -376657680);

		private string _showProductAllTypeOnlyShow = StringPool.Table.Get(unchecked(-(1899834594)) ^ -1899837434);

		private string _elmGetRealAmt = StringPool.Table.Get(~-967877185 ^ 967884634);

		private string _tableTempPayment = StringPool.Table.Get(1014093560 ^ 1014090722);

		private string _billnoRule = StringPool.Table.Get(32247355 ^ 32249123);

		/// <summary>
		/// Shares its key with _showGoodsCount.
		/// </summary>
		private string _aliPayPlayVoiceTwo = StringPool.Table.Get(821117701 ^ 821124639);

		private string _zhiPanAutoReadCard = StringPool.Table.Get(unchecked(-(-1447002794)) ^ 1447010224);

		private string _sellProductPriceZeroUsed = StringPool.Table.Get(-366018527 ^ -366011591);

		private string _mustSelectProductMemoFlag = StringPool.Table.Get(438055886 ^ 438054612);

		private string _suitCPrintSetFlag = StringPool.Table.Get(853602643 ^ 853601353);

		private string _tableShowWaiter = StringPool.Table.Get(1927668741 ^ 1927674143);

		/// <summary>
		/// Shares its key with _getMemberPriceDirect.
		/// </summary>
		private string _depositBySettle = StringPool.Table.Get(-499796386 ^ -499799228);

		private string _vipMustCard = StringPool.Table.Get(-956426680 ^ -956429486);

		private string _orderReturnAmt = StringPool.Table.Get(unchecked(553515579 + 1642175732) ^ -2099279307);

		private string _useHotSaleProduct = StringPool.Table.Get(1201275610 ^ 1201281474);

		private string _returnGQByRefundFlag = StringPool.Table.Get(-2005952033 ^ -2005957945);

		private string _wxClearTableProFlag = StringPool.Table.Get(unchecked(1391775453 - 215707134) ^ 1176075717);

		private string _prnDrvByUSB = StringPool.Table.Get(unchecked(-139142657 + 299401010) ^ 160252971);

		/// <summary>
		/// Last initializer in declaration order, so it is the final lookup made while constructing
		/// an instance.
		/// </summary>
		private string _duplicateItemWarnFlag = StringPool.Table.Get(~-245955654 ^ 245948767);
	}
}
