/*
 * Defines part of the Setting window, a NewWindow subclass, as a set of bindable properties and
 * the private state behind them. Each getter returns its backing field. Each setter stores the new
 * value, then calls NotifyPropertyChanged with whatever XSaEpiRtULsnce8VTKTU.hheRtKlwyHj returns
 * for a constant integer expression, so bound views re-read the property. No setter compares the
 * old and new values, so every assignment raises a notification, even when the same reference is
 * assigned again. The collections, current-selection fields and layout numbers below carry no
 * logic of their own here; they are plain state kept on the window instance.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using B6YFPfRtS1hAsCAfxAkk;

namespace ZalroDex.Ui.Main
{
	/// <summary>
	/// Setting.xaml 的交互逻辑
	/// </summary>
	public partial class Setting : NewWindow
	{
		/// <summary>
		/// Lower-case property over paraInfo. Like most properties here it is virtual, so a
		/// subclass can override get or set, and an override that does not call the base setter
		/// also skips the notification.
		/// </summary>
		public virtual parainfo info
		{
			get
			{
				return paraInfo;
			}
			set
			{
				paraInfo = value;
				// The argument is an integer constant expression built from a left shift and an
				// XOR. Changing either operand changes the value passed to hheRtKlwyHj, so leave
				// them exactly as they are.
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1759092418 << 4 ^ 1918905162));
			}
		}

		public virtual PrnItemInfo LabelPrnInfo
		{
			get
			{
				return labelPrnInfo;
			}
			set
			{
				labelPrnInfo = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(32247355 ^ 32153685));
			}
		}

		public virtual PrnBQDItem PrnBQDAllItem
		{
			get
			{
				return prnBQDAllItem;
			}
			set
			{
				prnBQDAllItem = value;
				// ~-638688398 is the bitwise complement, 638688397, which is then XORed with
				// 639054343 before the call.
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-638688398 ^ 639054343));
			}
		}

		public virtual PrnJZDItem PrnJZDAllItem
		{
			get
			{
				return prnJZDAllItem;
			}
			set
			{
				prnJZDAllItem = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(778854616 ^ 778751600));
			}
		}

		public virtual string InputProductCode
		{
			get
			{
				return inputProductCode;
			}
			set
			{
				inputProductCode = value;
				// unchecked only wraps the negation of a positive constant, which already fits in
				// int. The Tips setter uses the same left operand, and only the right operand of
				// the XOR differs.
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1863142102)) ^ -1863022304));
			}
		}

		public virtual PrnCDDItem PrnCDDAllItem
		{
			get
			{
				return prnCDDAllItem;
			}
			set
			{
				prnCDDAllItem = value;
				// Worked constant: -231619338 - -573989263 is 342369925, well inside int range, so
				// unchecked changes nothing; that sum is then XORed with 342788163.
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-231619338 - -573989263) ^ 342788163));
			}
		}

		public virtual PrnKTDItem PrnKTDAllItem
		{
			get
			{
				return prnKTDAllItem;
			}
			set
			{
				prnKTDAllItem = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1547282068 + -739177282) ^ 808197558));
			}
		}

		public virtual PrnItemSet PrnRepCurrItemInfo
		{
			get
			{
				return prnRepCurrItemInfo;
			}
			set
			{
				prnRepCurrItemInfo = value;
				// The three constants are XORed left to right. XOR is associative, so regrouping
				// them would give the same argument.
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1788918407 ^ -1239425108 ^ -591803863));
			}
		}

		public virtual string Tips
		{
			get
			{
				return tips;
			}
			set
			{
				tips = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1863142102)) ^ -1863020150));
			}
		}

		/// <summary>
		/// Unlike most properties here, this one is not virtual. Its setter fires only when the
		/// whole collection is replaced. Adding or removing ports in the existing
		/// ObservableCollection is reported through that collection's own change events instead.
		/// </summary>
		public ObservableCollection<string> CardReaderPorts
		{
			get
			{
				return cardReaderPorts;
			}
			set
			{
				cardReaderPorts = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511703880));
			}
		}

		/// <summary>
		/// CurrRepType and the other Curr...Type properties hold plain ints. No range is checked,
		/// so any int, including a negative one, is stored and announced.
		/// </summary>
		public virtual int CurrRepType
		{
			get
			{
				return currRepType;
			}
			set
			{
				currRepType = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(919037772 ^ 918669414));
			}
		}

		public ObservableCollection<string> PrinterPorts
		{
			get
			{
				return printerPorts;
			}
			set
			{
				printerPorts = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357652503));
			}
		}

		public virtual string PageShowInfo
		{
			get
			{
				return pageShowInfo;
			}
			set
			{
				pageShowInfo = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2034057018 ^ 2033946750));
			}
		}

		public virtual string SelProductInfo
		{
			get
			{
				return selProductInfo;
			}
			set
			{
				selProductInfo = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 437951662));
			}
		}

		public virtual int CurrJZDType
		{
			get
			{
				return currJZDType;
			}
			set
			{
				currJZDType = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1730708764 ^ -2123649635 ^ -431651071));
			}
		}

		public virtual int CurrBQDType
		{
			get
			{
				return currBQDType;
			}
			set
			{
				currBQDType = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1223423606 ^ -1223514605));
			}
		}

		public virtual int CurrPortType
		{
			get
			{
				return currPortType;
			}
			set
			{
				currPortType = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1476663072 ^ 929248564 ^ -1868664224));
			}
		}

		public virtual int CurrBQDPortType
		{
			get
			{
				return currBQDPortType;
			}
			set
			{
				currBQDPortType = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48453773));
			}
		}

		public virtual int CurrJZDPortType
		{
			get
			{
				return currJZDPortType;
			}
			set
			{
				currJZDPortType = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755698293));
			}
		}

		public ObservableCollection<string> DrawerPorts
		{
			get
			{
				return drawerPorts;
			}
			set
			{
				drawerPorts = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503757098));
			}
		}

		/// <summary>
		/// The public name BaudRate differs from its backing field baudRates. The notification
		/// argument is computed separately, so renaming the property or the field does not change
		/// what is passed to NotifyPropertyChanged.
		/// </summary>
		public ObservableCollection<string> BaudRate
		{
			get
			{
				return baudRates;
			}
			set
			{
				baudRates = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1995282544 ^ -1995122922));
			}
		}

		public ObservableCollection<string> OpenCashierBoxCmds
		{
			get
			{
				return openCashierBoxCmds;
			}
			set
			{
				openCashierBoxCmds = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(720064197 ^ 720240223));
			}
		}

		public virtual string LocalDBTips
		{
			get
			{
				return localDBTips;
			}
			set
			{
				localDBTips = value;
				NotifyPropertyChanged(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 968233556));
			}
		}

		/// <summary>
		/// Backing field of info. Code that assigns paraInfo directly, rather than through info,
		/// raises no notification, so views bound to info keep showing the old value.
		/// </summary>
		private parainfo paraInfo;

		private PrnItemInfo labelPrnInfo;

		private PrnBQDItem prnBQDAllItem;

		private PrnJZDItem prnJZDAllItem;

		private PrnCDDItem prnCDDAllItem;

		private PrnKTDItem prnKTDAllItem;

		private PrnItemSet prnRepCurrItemInfo;

		private ObservableCollection<string> cardReaderPorts;

		private ObservableCollection<string> printerPorts;

		private ObservableCollection<string> drawerPorts;

		private ObservableCollection<string> baudRates;

		private ObservableCollection<string> openCashierBoxCmds;

		private ObservableCollection<string> displayTypes;

		private ObservableCollection<string> displayShowAmtTypes;

		private ObservableCollection<string> displayPorts;

		private ObservableCollection<string> displayBaudRates;

		private ObservableCollection<hardWareInfo> printerHardWareList;

		private ObservableCollection<printInfo> printerList;

		private ObservableCollection<printInfo> printerKTDList;

		private ObservableCollection<printInfo> printerCDDList;

		private ObservableCollection<hardWareInfo> printerTypeList;

		private ObservableCollection<printProductInfo> printProductList;

		private ObservableCollection<printProductInfo> printProductDetailList;

		private ObservableCollection<printTableTypeInfo> printTableTypeList;

		private ObservableCollection<printProductDetail> printDishList;

		private List<string> wxPayWay;

		private List<string> selYingYeHour;

		private ObservableCollection<string> digitalScalePorts;

		private ObservableCollection<hardWareInfo> digitalScaleTypes;

		private ObservableCollection<string> digitalScaleUnits;

		private ObservableCollection<string> digitalScaleModes;

		private ObservableCollection<string> labelPrintModeList;

		private ObservableCollection<string> labelPrnNameList;

		private ObservableCollection<string> bqdRepNameList;

		private ObservableCollection<string> cddRepNameList;

		private ObservableCollection<string> ktdRepNameList;

		private ObservableCollection<string> jzdRepNameList;

		private ObservableCollection<string> labelRepNameList;

		private ObservableCollection<string> alignmentList;

		private ObservableCollection<string> overWidthList;

		private ObservableCollection<string> repPortTypeList;

		private ObservableCollection<string> repBeiShuList;

		private ObservableCollection<printInfo> fdPrinterList;

		private ObservableCollection<printInfo> zdPrinterList;

		private ObservableCollection<string> prnPageWidthList;

		private ObservableCollection<datagridStatusInfo> leshuaServeTypes;

		private ObservableCollection<datagridStatusInfo> fullDiscountTypes;

		/// <summary>
		/// Each list of meal, order or recommended items sits beside a curr... field of the same
		/// element type. These fields are independent of one another, so a current entry need not
		/// be an element of its list.
		/// </summary>
		private ObservableCollection<MealBaseInfo> mealBaseList;

		private MealBaseInfo currMealBase;

		private ObservableCollection<MealOrderInfo> mealOrderList;

		private MealOrderInfo currMealOrder;

		private ObservableCollection<RecommendedProductInfo> recommendedList;

		private RecommendedProductInfo currRecommended;

		private ObservableCollection<memoInfo> memoList;

		private ObservableCollection<ShortMessage> shortMessageList;

		private ShortMessage currShortMessage;

		private versioninfo latestTestVersion;

		private versioninfo latestFormalVersion;

		/// <summary>
		/// A BackgroundWorker runs DoWork on a thread-pool thread. It raises ProgressChanged and
		/// RunWorkerCompleted on the context of the thread that started it, so only those handlers
		/// may touch this window's controls.
		/// </summary>
		private BackgroundWorker backgroundWorker;

		/// <summary>
		/// StatusList, PrintTypeList and PrintWayList are public fields, not properties. Replacing
		/// one raises no change notification, unlike the properties above.
		/// </summary>
		public ObservableCollection<datagridStatusInfo> StatusList;

		public ObservableCollection<datagridStatusInfo> PrintTypeList;

		public ObservableCollection<datagridStatusInfo> PrintWayList;

		/// <summary>
		/// DebuggerBrowsable Never hides typeList, productList and tableTypeList from the
		/// debugger's variable windows; it has no effect at run time.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<typeInfo> typeList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<productInfo> productList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<tableTypeInfo> tableTypeList;

		private printInfo currProductPrinter;

		private typeInfo currPrintCategory;

		private tableTypeInfo currTableType;

		private printInfo currTableTypePrinter;

		/// <summary>
		/// The height of the product display area (ShowPanel) as read on load, 65 less in two-row
		/// mode.
		/// </summary>
		private double showPanelHeight;

		/// <summary>
		/// typeItems holds typeInfo data, while the two Row lists hold UserControl objects. A WPF
		/// element can have only one parent panel at a time, so the same control instance cannot
		/// appear in both rows at once.
		/// </summary>
		private List<typeInfo> typeItems;

		private List<UserControl> typeControlsRow1;

		private List<UserControl> typeControlsRow2;

		private List<productInfo> productItems;

		private typeInfo currShownType;

		private List<UserControl> productControls;

		/// <summary>
		/// categoriesWidth, previewItemLeft and previewItemTop are doubles that stay 0.0 until
		/// assigned.
		/// </summary>
		private double categoriesWidth;

		private double previewItemLeft;

		private double previewItemTop;

		/// <summary>
		/// When set, SaveSetting rewrites the stored show-type rows from ShowTypeList.
		/// </summary>
		private bool saveShowTypes;
	}
}
