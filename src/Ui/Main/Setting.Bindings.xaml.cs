/*
 * Holds the bindable state behind the settings window: collections for printers, hardware and
 * scale types, ports, report names, meal, recommendation and message records, version texts and
 * button visibilities, plus private fields for paging, print-item positions and the current print
 * page. The constructor creates and loads the printer collection before the XAML is built, then
 * calls InitializeLayout. Every property setter except the three IList ones stores its backing
 * field and then calls NotifyPropertyChanged, so the UI re-reads a value after it is replaced.
 * Items added to or removed from an ObservableCollection in place raise that collection's own
 * change events instead. The dictionary properties have no setter and raise nothing.
 */
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace ZalroDex.Ui.Main
{
    public partial class Setting : NewWindow
    {
        /// <summary>
        /// The order of the steps below matters: the printer collection must exist before DbService
        /// is handed it, and InitializeLayout runs only after InitializeComponent, so any
        /// XAML-named element it touches already exists.
        /// </summary>
        public Setting()
        {
            // Assigning through the property rather than the field fires a change notification
            // even during construction, and guarantees a non-null collection for the next call.
            this.PrinterList = new ObservableCollection<ZalroDex.Entity.printInfo>();
            // The query is scoped by GlobalObject.SID and receives the existing collection instead
            // of returning a new one, so anything it adds lands in the very instance the window
            // exposes, raising CollectionChanged as it goes.
            DbService.GetPrintInfoList(GlobalObject.SID, this.PrinterList);
            // Runs after PrinterList is assigned, so a binding to it created while the XAML loads
            // sees the loaded collection from the start rather than null.
            this.InitializeComponent();
            this.InitializeLayout();
        }

        /// <summary>
        /// Two update paths keep the UI in step: replacing the whole collection goes through this
        /// setter and notifies, while adding or removing strings in the existing instance relies on
        /// ObservableCollection's own events.
        /// </summary>
        public ObservableCollection<string> DisplayTypes
        {
            get
            {
                return this.displayTypes;
            }
            set
            {
                this.displayTypes = value;
                // The property name raised comes from a lookup call rather than a literal, so
                // renaming this property does not change it; a binding only refreshes when the
                // raised name equals the name it is bound to.
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2082827164 ^ 1635740240 ^ -492613898));
            }
        }

        /// <summary>
        /// The field is written before NotifyPropertyChanged is called, so a listener reacting to
        /// the event already reads the new value; the same order holds in every notifying setter
        /// here.
        /// </summary>
        public ObservableCollection<string> DisplayShowAmtTypes
        {
            get
            {
                return this.displayShowAmtTypes;
            }
            set
            {
                this.displayShowAmtTypes = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(931777023 ^ 932149537));
            }
        }

        /// <summary>
        /// A null assignment is stored and announced like any other value, and a list bound to it
        /// then has no items to show.
        /// </summary>
        public ObservableCollection<string> DisplayPorts
        {
            get
            {
                return this.displayPorts;
            }
            set
            {
                this.displayPorts = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-221757819 ^ 221343858));
            }
        }

        /// <summary>
        /// Baud rates are held as strings, so any conversion to a number happens where they are
        /// consumed, not in this property.
        /// </summary>
        public ObservableCollection<string> DisplayBaudRates
        {
            get
            {
                return this.displayBaudRates;
            }
            set
            {
                this.displayBaudRates = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1476663072 ^ 929248564 ^ -1868665616));
            }
        }

        /// <summary>
        /// The backing field is printerHardWareList, not a field named after the property; writing
        /// that field directly instead of going through this setter skips the notification.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.hardWareInfo> HWinfoPRT
        {
            get
            {
                return this.printerHardWareList;
            }
            set
            {
                this.printerHardWareList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-979574087 ^ 979741710));
            }
        }

        /// <summary>
        /// Filled by the constructor; a later reload that clears and refills this same instance
        /// needs no setter call, while swapping in a new collection does.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printInfo> PrinterList
        {
            get
            {
                return this.printerList;
            }
            set
            {
                this.printerList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 437944976));
            }
        }

        /// <summary>
        /// Holds printInfo items like PrinterList but through its own field, so assigning this
        /// property leaves PrinterList and the other printer collections untouched.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printInfo> PrinterKTDList
        {
            get
            {
                return this.printerKTDList;
            }
            set
            {
                this.printerKTDList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546464739));
            }
        }

        /// <summary>
        /// Same element type and pattern as PrinterKTDList, with its own field and its own change
        /// notification.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printInfo> PrinterCDDList
        {
            get
            {
                return this.printerCDDList;
            }
            set
            {
                this.printerCDDList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-91352728 + 1410979662) ^ 1319196974));
            }
        }

        /// <summary>
        /// Shares the hardWareInfo element type with HWinfoPRT and DigitalScaleTypes, but each is a
        /// separate property with its own backing field.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.hardWareInfo> PrinterTypeList
        {
            get
            {
                return this.printerTypeList;
            }
            set
            {
                this.printerTypeList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(272304374 + -1430059478) ^ -1158118180));
            }
        }

        /// <summary>
        /// PrintProductList and PrintProductDetailList both hold printProductInfo items, so code
        /// moving items between them needs no conversion.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printProductInfo> PrintProductList
        {
            get
            {
                return this.printProductList;
            }
            set
            {
                this.printProductList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275321645));
            }
        }

        /// <summary>
        /// Separate field from PrintProductList, so replacing one collection does not refresh
        /// bindings on the other.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printProductInfo> PrintProductDetailList
        {
            get
            {
                return this.printProductDetailList;
            }
            set
            {
                this.printProductDetailList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1393908339 ^ -342608648 ^ 1199055017));
            }
        }

        /// <summary>
        /// Holds printTableTypeInfo items, a different element type from the tableTypeInfo items in
        /// TableTypeList, and unlike TableTypeList it notifies on assignment.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printTableTypeInfo> PrintTableTypeList
        {
            get
            {
                return this.printTableTypeList;
            }
            set
            {
                this.printTableTypeList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1219561468 ^ -1219999224));
            }
        }

        /// <summary>
        /// Its elements are printProductDetail, not the printProductInfo type used by the two
        /// product lists above.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printProductDetail> PrintDishList
        {
            get
            {
                return this.printDishList;
            }
            set
            {
                this.printDishList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-2059977829 ^ 2060351056));
            }
        }

        /// <summary>
        /// A plain List raises no collection events, so adding or removing items in place is
        /// invisible to a bound control; the UI sees changes only when a new list is assigned
        /// through this setter.
        /// </summary>
        public virtual List<string> WxPayWay
        {
            get
            {
                return this.wxPayWay;
            }
            set
            {
                this.wxPayWay = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -366366093));
            }
        }

        /// <summary>
        /// Same plain-List rule as WxPayWay: only assigning a whole new list makes a binding
        /// re-read it.
        /// </summary>
        public virtual List<string> SelYingYeHour
        {
            get
            {
                return this.selYingYeHour;
            }
            set
            {
                this.selYingYeHour = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -622902642));
            }
        }

        /// <summary>
        /// Scale port names are kept in a collection separate from DisplayPorts, so the two
        /// selections can hold different contents.
        /// </summary>
        public ObservableCollection<string> DigitalScalePorts
        {
            get
            {
                return this.digitalScalePorts;
            }
            set
            {
                this.digitalScalePorts = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297454784));
            }
        }

        /// <summary>
        /// Typed as hardWareInfo objects rather than strings, unlike the other scale collections
        /// next to it.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.hardWareInfo> DigitalScaleTypes
        {
            get
            {
                return this.digitalScaleTypes;
            }
            set
            {
                this.digitalScaleTypes = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427316450));
            }
        }

        /// <summary>
        /// Plain strings; nothing here checks them against the selected scale type.
        /// </summary>
        public ObservableCollection<string> DigitalScaleUnits
        {
            get
            {
                return this.digitalScaleUnits;
            }
            set
            {
                this.digitalScaleUnits = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(797571752 ^ 797919352));
            }
        }

        /// <summary>
        /// Replacing this collection notifies once; in-place edits rely on ObservableCollection
        /// events.
        /// </summary>
        public ObservableCollection<string> DigitalScaleModes
        {
            get
            {
                return this.digitalScaleModes;
            }
            set
            {
                this.digitalScaleModes = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1726033777)) ^ 1726455175));
            }
        }

        /// <summary>
        /// String collection with the usual store-then-notify setter.
        /// </summary>
        public ObservableCollection<string> LabelPrintModeList
        {
            get
            {
                return this.labelPrintModeList;
            }
            set
            {
                this.labelPrintModeList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447469788));
            }
        }

        /// <summary>
        /// Kept separate from the report-name lists below, which hold their own strings.
        /// </summary>
        public ObservableCollection<string> LabelPrnNameList
        {
            get
            {
                return this.labelPrnNameList;
            }
            set
            {
                this.labelPrnNameList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1437464442 ^ 1437287485));
            }
        }

        /// <summary>
        /// BQDRepNameList, CDDRepNameList, KTDRepNameList and JZDRepNameList share one shape; their
        /// prefixes match the bqd, cdd, ktd and jzd item-position fields further down.
        /// </summary>
        public ObservableCollection<string> BQDRepNameList
        {
            get
            {
                return this.bqdRepNameList;
            }
            set
            {
                this.bqdRepNameList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906516343));
            }
        }

        /// <summary>
        /// Notifies only for this property; the sibling report-name lists are unaffected by
        /// assigning it.
        /// </summary>
        public ObservableCollection<string> CDDRepNameList
        {
            get
            {
                return this.cddRepNameList;
            }
            set
            {
                this.cddRepNameList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1798343430 - 553916424) ^ 1942876026));
            }
        }

        /// <summary>
        /// Same pattern as CDDRepNameList, with its own field.
        /// </summary>
        public ObservableCollection<string> KTDRepNameList
        {
            get
            {
                return this.ktdRepNameList;
            }
            set
            {
                this.ktdRepNameList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1791192739 ^ 967898168 ^ -1400187187));
            }
        }

        /// <summary>
        /// Same pattern as CDDRepNameList, with its own field.
        /// </summary>
        public ObservableCollection<string> JZDRepNameList
        {
            get
            {
                return this.jzdRepNameList;
            }
            set
            {
                this.jzdRepNameList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1798343430 - 553916424) ^ 1942875962));
            }
        }

        /// <summary>
        /// Separate from LabelPrnNameList, though both are string collections for the label side.
        /// </summary>
        public ObservableCollection<string> LabelRepNameList
        {
            get
            {
                return this.labelRepNameList;
            }
            set
            {
                this.labelRepNameList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357652399));
            }
        }

        /// <summary>
        /// Despite the Get prefix this is a property, not a method, and bindings refer to it by
        /// that full name.
        /// </summary>
        public ObservableCollection<string> GetAlignmentList
        {
            get
            {
                return this.alignmentList;
            }
            set
            {
                this.alignmentList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-904818320 ^ -904452740));
            }
        }

        /// <summary>
        /// Another Get-prefixed property with an ordinary store-then-notify setter.
        /// </summary>
        public ObservableCollection<string> GetOverWidthList
        {
            get
            {
                return this.overWidthList;
            }
            set
            {
                this.overWidthList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1393282815)) ^ 1393392335));
            }
        }

        /// <summary>
        /// String options; the integer fields currPortType, currBQDPortType and currJZDPortType
        /// below are kept separately from this list.
        /// </summary>
        public ObservableCollection<string> GetRepPortTypeList
        {
            get
            {
                return this.repPortTypeList;
            }
            set
            {
                this.repPortTypeList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731357466));
            }
        }

        /// <summary>
        /// Plain string options, replaced and announced like the other Get-prefixed lists.
        /// </summary>
        public ObservableCollection<string> GetRepBeiShuList
        {
            get
            {
                return this.repBeiShuList;
            }
            set
            {
                this.repBeiShuList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1257003718 ^ -1095951098 ^ 196611136));
            }
        }

        /// <summary>
        /// Widths are stored as strings, so any numeric use requires parsing by the consumer.
        /// </summary>
        public ObservableCollection<string> PrnPageWidthList
        {
            get
            {
                return this.prnPageWidthList;
            }
            set
            {
                this.prnPageWidthList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(778854616 ^ 778753146));
            }
        }

        /// <summary>
        /// Holds printInfo items like PrinterList but through its own field and notification.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printInfo> FDPrinterList
        {
            get
            {
                return this.fdPrinterList;
            }
            set
            {
                this.fdPrinterList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(349566984 ^ 349392078));
            }
        }

        /// <summary>
        /// Separate from FDPrinterList, so the two can hold different printer selections.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.printInfo> ZDPrinterList
        {
            get
            {
                return this.zdPrinterList;
            }
            set
            {
                this.zdPrinterList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670819313));
            }
        }

        /// <summary>
        /// Virtual, so a derived class may override the accessors; an override that skips the base
        /// setter also skips its notification.
        /// </summary>
        public virtual ObservableCollection<datagridStatusInfo> LeshuaServeTypes
        {
            get
            {
                return this.leshuaServeTypes;
            }
            set
            {
                this.leshuaServeTypes = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(568956209 ^ 569319475));
            }
        }

        /// <summary>
        /// Holds datagridStatusInfo rows like LeshuaServeTypes and is virtual in the same way.
        /// </summary>
        public virtual ObservableCollection<datagridStatusInfo> FullDiscountTypes
        {
            get
            {
                return this.fullDiscountTypes;
            }
            set
            {
                this.fullDiscountTypes = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(260099690 ^ 260471628));
            }
        }

        /// <summary>
        /// The list and the selected item below are independent fields; replacing the list does not
        /// clear SelectedMealBaseInfoItem.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.MealBaseInfo> MealBaseInfoList
        {
            get
            {
                return this.mealBaseList;
            }
            set
            {
                this.mealBaseList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301791339));
            }
        }

        /// <summary>
        /// The setter performs no equality check, so assigning the item that is already selected
        /// still raises a notification.
        /// </summary>
        public ZalroDex.Entity.MealBaseInfo SelectedMealBaseInfoItem
        {
            get
            {
                return this.currMealBase;
            }
            set
            {
                this.currMealBase = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(553515579 + 1642175732) ^ -2099699105));
            }
        }

        /// <summary>
        /// Paired with SelectedMealOrderInfoItem in the same list-plus-selection arrangement as the
        /// meal base properties.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.MealOrderInfo> MealOrderInfoList
        {
            get
            {
                return this.mealOrderList;
            }
            set
            {
                this.mealOrderList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967139017 ^ 967043948));
            }
        }

        /// <summary>
        /// May refer to an item no longer present in MealOrderInfoList, because nothing here ties
        /// the two together.
        /// </summary>
        public ZalroDex.Entity.MealOrderInfo SelectedMealOrderInfoItem
        {
            get
            {
                return this.currMealOrder;
            }
            set
            {
                this.currMealOrder = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447470090));
            }
        }

        /// <summary>
        /// List and selection are kept in separate fields, as with the meal properties.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.RecommendedProductInfo> RecommendedProductInfoList
        {
            get
            {
                return this.recommendedList;
            }
            set
            {
                this.recommendedList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1893371979 ^ 1893475915));
            }
        }

        /// <summary>
        /// Raises a notification on every assignment, including null.
        /// </summary>
        public ZalroDex.Entity.RecommendedProductInfo SelectedRecommendedProductInfoItem
        {
            get
            {
                return this.currRecommended;
            }
            set
            {
                this.currRecommended = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-205728044 ^ -205889300));
            }
        }

        /// <summary>
        /// The element type is memoInfo and the backing field is memoList, though the property has
        /// a different name.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.memoInfo> CustomerRequestList
        {
            get
            {
                return this.memoList;
            }
            set
            {
                this.memoList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170167670));
            }
        }

        /// <summary>
        /// Same list-plus-selection arrangement as the meal and recommendation properties.
        /// </summary>
        public ObservableCollection<ZalroDex.Entity.ShortMessage> ShortMessageList
        {
            get
            {
                return this.shortMessageList;
            }
            set
            {
                this.shortMessageList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1223298926 ^ 1223473604));
            }
        }

        /// <summary>
        /// Assigning null is allowed and is announced like any other value.
        /// </summary>
        public ZalroDex.Entity.ShortMessage SelectedShortMessageItem
        {
            get
            {
                return this.currShortMessage;
            }
            set
            {
                this.currShortMessage = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537203091));
            }
        }

        /// <summary>
        /// Read-only with no notification, so a binding reads it once; it returns whatever the
        /// field holds at that moment.
        /// </summary>
        public Dictionary<string, string> PosMainBgImageList
        {
            get
            {
                return posMainBgImageList;
            }
        }

        /// <summary>
        /// Read-only dictionary, with no setter and no change notification.
        /// </summary>
        public Dictionary<string, string> PrePrintQRCodeType
        {
            get
            {
                return prePrintQRCodeType;
            }
        }

        /// <summary>
        /// Same read-only arrangement as PrePrintQRCodeType.
        /// </summary>
        public Dictionary<string, string> BillnoRuleList
        {
            get
            {
                return billnoRuleList;
            }
        }

        /// <summary>
        /// Builds a new three-entry dictionary on every read, so edits to a returned instance are
        /// lost and two reads never return the same object. If two keys ever matched, the
        /// initializer's Add would throw when the property is read.
        /// </summary>
        public Dictionary<string, string> ProductSalesTypeList
        {
            get
            {
                return new Dictionary<string, string>
                {
                    {
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357547871),
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1447002794)) ^ 1446589864)
                    },
                    {
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(846165523 ^ 846162969),
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(152882073 - 827726992) ^ -675276771)
                    },
                    {
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1505313199 ^ -792637446 ^ 1988561521),
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-84318665 ^ 569175192 ^ -619496055)
                    }
                };
            }
        }

        /// <summary>
        /// Like ProductSalesTypeList, this creates a fresh three-entry dictionary each time it is
        /// read.
        /// </summary>
        public Dictionary<string, string> SuitCPrintSetTypeList
        {
            get
            {
                return new Dictionary<string, string>
                {
                    {
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(245842632 ^ 245850066),
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1609293630 ^ 1609394182)
                    },
                    {
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755537567),
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956323951)
                    },
                    {
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~152060431 ^ -152066054),
                        B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099509880)
                    }
                };
            }
        }

        /// <summary>
        /// Virtual string property; setting the same text again still raises a notification.
        /// </summary>
        public virtual string TestVerLog
        {
            get
            {
                return this.testVerLog;
            }
            set
            {
                this.testVerLog = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -622901372));
            }
        }

        /// <summary>
        /// Same pattern as TestVerLog, with its own field and starting value.
        /// </summary>
        public virtual string FormalVerLog
        {
            get
            {
                return this.formalVerLog;
            }
            set
            {
                this.formalVerLog = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572696921));
            }
        }

        /// <summary>
        /// Starts as an empty string until assigned.
        /// </summary>
        public string CurrentVerText
        {
            get
            {
                return this.currentVerText;
            }
            set
            {
                this.currentVerText = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1730708764 ^ -2123649635 ^ -431644895));
            }
        }

        /// <summary>
        /// Starts with the text stored in lastestTestButtonText's initializer below, not an empty
        /// string.
        /// </summary>
        public string LastestTestButtonText
        {
            get
            {
                return this.lastestTestButtonText;
            }
            set
            {
                this.lastestTestButtonText = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(194991111 ^ 194634695));
            }
        }

        /// <summary>
        /// Starts with its own initialized text, like the test button text.
        /// </summary>
        public string LastestFormalButtonText
        {
            get
            {
                return this.lastestFormalButtonText;
            }
            set
            {
                this.lastestFormalButtonText = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-638688398 ^ 639052643));
            }
        }

        /// <summary>
        /// Starts Collapsed, so the button takes no layout space until this property is set to
        /// Visible.
        /// </summary>
        public Visibility LastestFormalButtonVisibility
        {
            get
            {
                return this.lastestFormalButtonVisibility;
            }
            set
            {
                this.lastestFormalButtonVisibility = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74136929));
            }
        }

        /// <summary>
        /// Also starts Collapsed and is set independently of the formal button.
        /// </summary>
        public Visibility LastestTestButtonVisibility
        {
            get
            {
                return this.lastestTestButtonVisibility;
            }
            set
            {
                this.lastestTestButtonVisibility = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297453082));
            }
        }

        /// <summary>
        /// Backed by a field initialized to an empty collection, so bindings never start on null.
        /// </summary>
        public ObservableCollection<typeInfo> ShowTypeList
        {
            get
            {
                return this.showTypeList;
            }
            set
            {
                this.showTypeList = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1465673322 ^ -1465573106));
            }
        }

        /// <summary>
        /// This setter raises no notification, so a binding that has already read the property
        /// keeps the old list after a new one is assigned.
        /// </summary>
        public IList<typeInfo> ProductTypeList
        {
            get
            {
                return this.typeList;
            }
            set
            {
                this.typeList = value;
            }
        }

        /// <summary>
        /// Same silent setter as ProductTypeList: replacing the list does not refresh bindings.
        /// </summary>
        public IList<productInfo> ProductList
        {
            get
            {
                return this.productList;
            }
            set
            {
                this.productList = value;
            }
        }

        /// <summary>
        /// Also a silent setter, unlike PrintTableTypeList, which notifies.
        /// </summary>
        public IList<tableTypeInfo> TableTypeList
        {
            get
            {
                return this.tableTypeList;
            }
            set
            {
                this.tableTypeList = value;
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string inputProductCode = "";

        /// <summary>
        /// Starts as string.Empty, which is the same value as the literal empty string used for
        /// inputProductCode.
        /// </summary>
        private string tips = string.Empty;

        /// <summary>
        /// Starts at 1, while currJZDType and currBQDType start at 0.
        /// </summary>
        private int currRepType = 1;

        /// <summary>
        /// Starts with the text returned by the lookup call, not with an empty string.
        /// </summary>
        private string pageShowInfo = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275323425);

        private string selProductInfo = "";

        /// <summary>
        /// Starts at 0; the integer is stored separately from the report-name lists.
        /// </summary>
        private int currJZDType = 0;

        private int currBQDType = 0;

        /// <summary>
        /// The three port-type fields all start at 1.
        /// </summary>
        private int currPortType = 1;

        private int currBQDPortType = 1;

        private int currJZDPortType = 1;

        /// <summary>
        /// Starts empty until assigned.
        /// </summary>
        private string localDBTips = string.Empty;

        /// <summary>
        /// Backing field for TestVerLog, starting empty.
        /// </summary>
        private string testVerLog = string.Empty;

        private string formalVerLog = string.Empty;

        private string currentVerText = "";

        /// <summary>
        /// Initial text for LastestTestButtonText, so the button has a caption before anything
        /// assigns one.
        /// </summary>
        private string lastestTestButtonText = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(955375710 ^ 955734160);

        private string lastestFormalButtonText = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755693913);

        /// <summary>
        /// Both visibility fields start Collapsed, matching their properties.
        /// </summary>
        private Visibility lastestFormalButtonVisibility = Visibility.Collapsed;

        private Visibility lastestTestButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// Both version lists start empty rather than null, so they can be iterated before anything
        /// has filled them.
        /// </summary>
        private List<versioninfo> testVersionInfos = new List<versioninfo>();

        private List<versioninfo> formalVersionInfos = new List<versioninfo>();

        // The printer list (PanelPrinterSetting) is the kitchen-print view the window opens on.
        private string currPrintPage = "PrintProduct";

        /// <summary>
        /// Starts at zero.
        /// </summary>
        private int intValue7 = 0;

        /// <summary>
        /// Created here rather than in the constructor, so it exists before InitializeComponent
        /// runs.
        /// </summary>
        private ObservableCollection<typeInfo> showTypeList = new ObservableCollection<typeInfo>();

        /// <summary>
        /// Starts false.
        /// </summary>
        private bool flag1 = false;

        /// <summary>
        /// A single instance created with the window and held for its lifetime unless replaced.
        /// </summary>
        private PrnItemSet prnItemSet = new PrnItemSet();

        /// <summary>
        /// cdd, ktd, jzd and bqd each get a left, top and height value, all starting at 0.0.
        /// </summary>
        private double cddItemLeft = 0.0;

        private double cddItemTop = 0.0;

        private double cddItemHeight = 0.0;

        /// <summary>
        /// ktd item position, starting at 0.0.
        /// </summary>
        private double ktdItemLeft = 0.0;

        private double ktdItemTop = 0.0;

        private double ktdItemHeight = 0.0;

        /// <summary>
        /// jzd item position, starting at 0.0.
        /// </summary>
        private double jzdItemLeft = 0.0;

        private double jzdItemTop = 0.0;

        private double jzdItemHeight = 0.0;

        /// <summary>
        /// bqd item position, starting at 0.0.
        /// </summary>
        private double bqdItemLeft = 0.0;

        private double bqdItemTop = 0.0;

        private double bqdItemHeight = 0.0;

        /// <summary>
        /// Starts as an empty string, as does selectedItemMemo.
        /// </summary>
        private string selectedItemName = "";

        private string selectedItemMemo = "";

        /// <summary>
        /// Starts with the text returned by the lookup call.
        /// </summary>
        private string defaultText2 = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(47748840 ^ 48115206);

        private bool flag2 = false;

        private int intValue8 = 0;

        /// <summary>
        /// Paging state: currPage, pageStartIndex and pageCount start at zero, and pageSize is 50.
        /// </summary>
        private int currPage = 0;

        /// <summary>
        /// A page holds 50 items unless this is changed.
        /// </summary>
        private int pageSize = 50;

        private int pageStartIndex = 0;

        private int pageCount = 0;
    }
}
