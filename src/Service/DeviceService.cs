/*
 * Supplies the fixed option lists for device settings: ports, baud rates, command presets, paper
 * widths and models for card readers, printers, drawers, displays and digital scales. Each static
 * method builds and returns a new ObservableCollection on every call, so one caller's changes to
 * its list never reach another caller, and the methods share no state and can be called in any
 * order. String entries come from constants in Common.commDefine, while the hardWareInfo presets
 * are filled with literal values here. The order of the Add calls fixes each entry's index, so
 * inserting or moving a line shifts the index of every later entry.
 */
using System.Collections.ObjectModel;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// Holds no fields and only static methods, so it is never instantiated and its results depend
    /// on nothing but the commDefine constants and the literals below.
    /// </summary>
    public class DeviceService
    {
        public static ObservableCollection<string> GetCardReaderPorts()
        {
            // Five entries: the default constant at index 0, then cardReaderPort0 to
            // cardReaderPort3 at indices 1 to 4.
            var items = new ObservableCollection<string>();
            items.Add(Common.commDefine.cardReaderPort_Default);
            items.Add(Common.commDefine.cardReaderPort0);
            items.Add(Common.commDefine.cardReaderPort1);
            items.Add(Common.commDefine.cardReaderPort2);
            items.Add(Common.commDefine.cardReaderPort3);
            return items;
        }

        /// <summary>
        /// The items are serial baud rates, followed by one empty string, six
        /// entries in all. A binding that selects by index sees the empty string at index 5.
        /// </summary>
        public static ObservableCollection<string> GetBaudRate()
        {
            // Values are kept as strings rather than numbers, so a caller that needs the numeric
            // rate has to parse the selected entry.
            var items = new ObservableCollection<string>();
            items.Add("9600");
            items.Add("19200");
            items.Add("38400");
            items.Add("57600");
            items.Add("115200");
            items.Add("");
            return items;
        }

        public static ObservableCollection<string> GetPrinterPorts()
        {
            // Twelve entries: the default at index 0, COM1 to COM8 at indices 1 to 8, an empty
            // string at index 9, then LPT1 and LPT2 at indices 10 and 11.
            var printerPorts = new ObservableCollection<string>();
            printerPorts.Add(Common.commDefine.printerPort_Default);
            printerPorts.Add(Common.commDefine.printerPort_COM1);
            printerPorts.Add(Common.commDefine.printerPort_COM2);
            printerPorts.Add(Common.commDefine.printerPort_COM3);
            printerPorts.Add(Common.commDefine.printerPort_COM4);
            printerPorts.Add(Common.commDefine.printerPort_COM5);
            printerPorts.Add(Common.commDefine.printerPort_COM6);
            printerPorts.Add(Common.commDefine.printerPort_COM7);
            printerPorts.Add(Common.commDefine.printerPort_COM8);
            // The empty entry sits between the COM and LPT groups, so LPT1 lands at index 10 and
            // LPT2 at index 11; removing this line would move both down by one.
            printerPorts.Add("");
            printerPorts.Add(Common.commDefine.printerPort_LPT1);
            printerPorts.Add(Common.commDefine.printerPort_LPT2);

            return printerPorts;
        }

        public static ObservableCollection<hardWareInfo> GetHWinfoPRT()
        {
            // Builds nine printer presets. Each one sets Name, StartCmd and EndCmd as strings of
            // hex digits with no spaces, and ReceiptLength as the string "48", which is the same
            // for every entry.
            var HWinfoPRT = new ObservableCollection<hardWareInfo>();
            var hw1 = new hardWareInfo();
            hw1.Name = "汉印";
            hw1.StartCmd = "1b1b005b5432315d";
            hw1.EndCmd = "0a0a1d5601";
            hw1.ReceiptLength = "48";
            HWinfoPRT.Add(hw1);

            var hw2 = new hardWareInfo();
            hw2.Name = "芯烨";
            hw2.StartCmd = "1b401b401d2131301b32";
            hw2.EndCmd = "1b640c";
            hw2.ReceiptLength = "48";
            HWinfoPRT.Add(hw2);

            var hw3 = new hardWareInfo();
            hw3.Name = "佳博";
            hw3.StartCmd = "1b401b40";
            hw3.EndCmd = "1b251b2c1b2a";
            hw3.ReceiptLength = "48";
            HWinfoPRT.Add(hw3);

            var hw4 = new hardWareInfo();
            hw4.Name = "FARAL";
            hw4.StartCmd = "1b4020";
            hw4.EndCmd = "0a";
            hw4.ReceiptLength = "48";
            HWinfoPRT.Add(hw4);

            // The variables hw8 and hw9 are added fifth and sixth, at indices 4 and 5, so their
            // numbers do not give their positions. Both have an empty Name and empty commands and
            // differ from each other only by being separate objects.
            var hw8 = new hardWareInfo();
            hw8.Name = "";
            hw8.StartCmd = "";
            hw8.EndCmd = "";
            hw8.ReceiptLength = "48";
            HWinfoPRT.Add(hw8);

            var hw9 = new hardWareInfo();
            hw9.Name = "";
            hw9.StartCmd = "";
            hw9.EndCmd = "";
            hw9.ReceiptLength = "48";
            HWinfoPRT.Add(hw9);

            // CutpageCmd is assigned only from this entry on. For the first six presets it keeps
            // whatever value hardWareInfo gives it by default. The three presets added from here
            // occupy indices 6, 7 and 8.
            var hw5 = new hardWareInfo();
            hw5.Name = "EPSON";
            hw5.StartCmd = "1b401b6b321b2d321b324420425216021b6403";
            hw5.EndCmd = "0a0a0a";
            hw5.CutpageCmd = "c0fa2ac016c0felllrtICVOORtR0psD0tlggsg";
            hw5.ReceiptLength = "48";
            HWinfoPRT.Add(hw5);
            var hw6 = new hardWareInfo();
            hw6.Name = "REMJOH";
            hw6.StartCmd = "1b401b6102";
            hw6.EndCmd = "1d28443802804101";
            hw6.CutpageCmd = "";
            hw6.ReceiptLength = "48";
            HWinfoPRT.Add(hw6);
            var hw7 = new hardWareInfo();
            hw7.Name = "其他";
            hw7.StartCmd = "1b401b6b321b2d321b332020202020202020202020202020202020202020202020202020202020202020202020202020521b631b680c1b1b";
            hw7.EndCmd = "0a0a470205141b6302";
            hw7.CutpageCmd = "";
            hw7.ReceiptLength = "48";
            HWinfoPRT.Add(hw7);
            return HWinfoPRT;
        }

        public static ObservableCollection<string> GetDrawerPorts() {
            // Ten entries in fixed order: the two LPT ports first, then the drawerPort_Printer
            // entry at index 2, then the COM ports at indices 3 to 9.
            var drawerPorts = new ObservableCollection<string>();
            drawerPorts.Add(Common.commDefine.drawerPort_LPT1);
            drawerPorts.Add(Common.commDefine.drawerPort_LPT2);
            drawerPorts.Add(Common.commDefine.drawerPort_Printer);
            drawerPorts.Add(Common.commDefine.drawerPort_COM1);
            drawerPorts.Add(Common.commDefine.drawerPort_COM2);
            drawerPorts.Add(Common.commDefine.drawerPort_COM3);
            drawerPorts.Add(Common.commDefine.drawerPort_COM4);
            drawerPorts.Add(Common.commDefine.drawerPort_COM6);
            drawerPorts.Add(Common.commDefine.drawerPort_COM7);
            drawerPorts.Add(Common.commDefine.drawerPort_COM8);
            return drawerPorts;
        }

        public static ObservableCollection<string> GetOpenCashierBoxCmds()
        {
            // Six entries. Unlike the port lists, which put their default first, the default
            // command here is added last, at index 5.
            var openCashierBoxCmds = new ObservableCollection<string>();
            openCashierBoxCmds.Add(Common.commDefine.drawerCmds_oneway);
            openCashierBoxCmds.Add(Common.commDefine.drawerCmds_bidirectional);
            openCashierBoxCmds.Add(Common.commDefine.drawerCmds_multidrawer);
            openCashierBoxCmds.Add(Common.commDefine.drawerCmds_gedaier);
            openCashierBoxCmds.Add(Common.commDefine.drawerCmds_otherBox);
            openCashierBoxCmds.Add(Common.commDefine.drawerCmds_default);
            return openCashierBoxCmds;
        }

        public static ObservableCollection<string> GetDisplayTypes()
        {
            // Seven display models, each taken from a commDefine constant, at indices 0 to 6 in
            // the order added.
            var displayTypes = new ObservableCollection<string>();
            displayTypes.Add(Common.commDefine.displayType_XYH0R6230);
            displayTypes.Add(Common.commDefine.displayType_SLD2110L);
            displayTypes.Add(Common.commDefine.displayType_CY6L2H);
            displayTypes.Add(Common.commDefine.displayType_K10MM);
            displayTypes.Add(Common.commDefine.displayType_DDXF);
            displayTypes.Add(Common.commDefine.displayType_HD_VFD2005);
            displayTypes.Add(Common.commDefine.displayType_CY6L2G);
            return displayTypes;
        }

        public static ObservableCollection<string> GetDisplayShowAmtTypes()
        {
            // Three display modes, in the order of the Add calls at indices 0 to 2.
            var displayShowAmtTypes = new ObservableCollection<string>();
            displayShowAmtTypes.Add(Common.commDefine.displayShowAmtType_OnlyShowAmount);
            displayShowAmtTypes.Add(Common.commDefine.displayShowAmtType_ShowAmount);
            displayShowAmtTypes.Add(Common.commDefine.displayShowAmtType_AdvertisingWithNoTips);
            return displayShowAmtTypes;
        }

        public static ObservableCollection<string> GetDisplayPorts()
        {
            // Five display ports, at indices 0 to 4 in the order added.
            var displayPorts = new ObservableCollection<string>();
            displayPorts.Add(Common.commDefine.displayPort_COM1up);
            displayPorts.Add(Common.commDefine.displayPort_COM2up);
            displayPorts.Add(Common.commDefine.displayPort_COM3up);
            displayPorts.Add(Common.commDefine.displayPort_COM4up);
            displayPorts.Add(Common.commDefine.displayPort_COM8up);
            return displayPorts;
        }

        public static ObservableCollection<string> GetDisplayBaudRates()
        {
            // Three entries. Index 0 is taken from the serialPortParity_default constant rather
            // than from a displayBaudRate constant, and the two displayBaudRate constants follow
            // at indices 1 and 2.
            var displayBaudRates = new ObservableCollection<string>();
            displayBaudRates.Add(Common.commDefine.serialPortParity_default);
            displayBaudRates.Add(Common.commDefine.displayBaudRate_9600);
            displayBaudRates.Add(Common.commDefine.displayBaudRate_8400);
            return displayBaudRates;
        }

        public static ObservableCollection<hardWareInfo> GetPrinterTypeList()
        {
            // A separate four-entry list from GetHWinfoPRT. It sets only ID, Name and CutpageCmd,
            // and its CutpageCmd values are not copied from that method's presets. ID equals index
            // plus one, for example ID 3 at index 2. The command strings use mixed formats: one is
            // empty, one is unbroken hex digits, and two are space-separated byte pairs.
            var PrinterTypeList = new ObservableCollection<hardWareInfo>();
            var ptl1 = new hardWareInfo();
            ptl1.ID = 1;
            ptl1.Name = "汉印";
            ptl1.CutpageCmd = "";
            PrinterTypeList.Add(ptl1);

            var ptl2 = new hardWareInfo();
            ptl2.ID = 2;
            ptl2.Name = "芯烨";
            ptl2.CutpageCmd = "1B6401";
            PrinterTypeList.Add(ptl2);

            var ptl3 = new hardWareInfo();
            ptl3.ID = 3;
            ptl3.Name = "佳博";
            ptl3.CutpageCmd = "1D 56 00";
            PrinterTypeList.Add(ptl3);

            var ptl4 = new hardWareInfo();
            ptl4.ID = 4;
            ptl4.Name = "FARAL";
            ptl4.CutpageCmd = "1B 64 00";
            PrinterTypeList.Add(ptl4);
            return PrinterTypeList;
        }

        public static ObservableCollection<int> GetPrinterPageTypeList()
        {
            // Unlike most lists here, this one holds ints rather than strings, ordered ascending:
            // 58, 76, 80 at indices 0 to 2.
            var PrinterPageTypeList = new ObservableCollection<int>();
            PrinterPageTypeList.Add(58);
            PrinterPageTypeList.Add(76);
            PrinterPageTypeList.Add(80);
            return PrinterPageTypeList;
        }

        public static ObservableCollection<string> GetDigitalScalePorts()
        {
            // Five scale ports, at indices 0 to 4 in the order added.
            var digitalScalePorts = new ObservableCollection<string>();
            digitalScalePorts.Add(Common.commDefine.digitalScalePort_COM1);
            digitalScalePorts.Add(Common.commDefine.digitalScalePort_COM2);
            digitalScalePorts.Add(Common.commDefine.digitalScalePort_COM3);
            digitalScalePorts.Add(Common.commDefine.digitalScalePort_COM4);
            digitalScalePorts.Add(Common.commDefine.digitalScalePort_COM8);
            return digitalScalePorts;
        }

        public static ObservableCollection<hardWareInfo> GetDigitalScaleTypes()
        {
            // Builds fourteen scale models, each with ID, Name and ElcCmd. Where ElcCmd is set, it
            // is written as space-separated hex byte pairs or as a single pair. Eight of the
            // fourteen leave it empty.
            var digitalScaleTypeList = new ObservableCollection<hardWareInfo>();
            var dstl1 = new hardWareInfo();
            dstl1.ID = 1;
            dstl1.Name = "友声";
            dstl1.ElcCmd = "";
            digitalScaleTypeList.Add(dstl1);

            var dstl2 = new hardWareInfo();
            dstl2.ID = 2;
            dstl2.Name = "LP7501";
            dstl2.ElcCmd = "";
            digitalScaleTypeList.Add(dstl2);

            var dstl3 = new hardWareInfo();
            dstl3.ID = 3;
            dstl3.Name = "大华";
            dstl3.ElcCmd = "";
            digitalScaleTypeList.Add(dstl3);

            var dstl4 = new hardWareInfo();
            dstl4.ID = 4;
            dstl4.Name = "托利多";
            dstl4.ElcCmd = "57";
            digitalScaleTypeList.Add(dstl4);
            var dstl5 = new hardWareInfo();
            dstl5.ID = 5;
            dstl5.Name = "机场用电子秤";
            dstl5.ElcCmd = "57 1E 1E 1E 1E FC";
            digitalScaleTypeList.Add(dstl5);
            var dstl6 = new hardWareInfo();
            dstl6.ID = 6;
            dstl6.Name = "多福";
            dstl6.ElcCmd = "57";
            digitalScaleTypeList.Add(dstl6);

            // ID 7 is never assigned, so IDs equal index plus one only for the first six entries.
            // From this entry on, ID is index plus two; for example, this entry has ID 8 at index
            // 6, and the last has ID 15 at index 13.
            var dstl8 = new hardWareInfo();
            dstl8.ID = 8;
            dstl8.Name = "双旺";
            dstl8.ElcCmd = "57 0D 0A";
            digitalScaleTypeList.Add(dstl8);
            var dstl9 = new hardWareInfo();
            dstl9.ID = 9;
            dstl9.Name = "华雄";
            dstl9.ElcCmd = "45";
            digitalScaleTypeList.Add(dstl9);
            var dstl10 = new hardWareInfo();
            dstl10.ID = 10;
            dstl10.Name = "汉武";
            dstl10.ElcCmd = "";
            digitalScaleTypeList.Add(dstl10);
            var dstl11 = new hardWareInfo();
            dstl11.ID = 11;
            dstl11.Name = "精创";
            dstl11.ElcCmd = "";
            digitalScaleTypeList.Add(dstl11);
            var dstl12 = new hardWareInfo();
            dstl12.ID = 12;
            dstl12.Name = "顶尖";
            dstl12.ElcCmd = "";
            digitalScaleTypeList.Add(dstl12);
            var dstl13 = new hardWareInfo();
            dstl13.ID = 13;
            dstl13.Name = "京华";
            dstl13.ElcCmd = "";
            digitalScaleTypeList.Add(dstl13);
            var dstl14 = new hardWareInfo();
            dstl14.ID = 14;
            dstl14.Name = "捷纳";
            dstl14.ElcCmd = "";
            digitalScaleTypeList.Add(dstl14);
            var dstl15 = new hardWareInfo();
            dstl15.ID = 15;
            dstl15.Name = "酷派";
            dstl15.ElcCmd = "";
            digitalScaleTypeList.Add(dstl15);
            return digitalScaleTypeList;
        }

        public static ObservableCollection<string> GetDigitalScaleUnits()
        {
            // Three units, added as G, KG, LB at indices 0 to 2.
            var digitalScaleUnits = new ObservableCollection<string>();
            digitalScaleUnits.Add(Common.commDefine.digitalScaleUnit_G);
            digitalScaleUnits.Add(Common.commDefine.digitalScaleUnit_KG);
            digitalScaleUnits.Add(Common.commDefine.digitalScaleUnit_LB);
            return digitalScaleUnits;
        }

        public static ObservableCollection<string> GetDigitalScaleModes()
        {
            // Two modes: the electronic-scale constant at index 0 and the other-board-cards
            // constant at index 1.
            var digitalScaleModes = new ObservableCollection<string>();
            digitalScaleModes.Add(Common.commDefine.digitalScaleMode_ElectronicScale);
            digitalScaleModes.Add(Common.commDefine.digitalScaleMode_OtherBoardCards);
            return digitalScaleModes;
        }
    }
}
