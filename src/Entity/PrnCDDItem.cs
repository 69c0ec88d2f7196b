/*
 * Holds print data as plain string properties on two serializable classes, both derived from
 * NewClass. PrnCDDItem carries one flat set of header, dish and total fields, while PrnDishDetail
 * carries per-dish values plus a printLogInfo object and a list of saleMemoInfo entries. Every
 * property follows one pattern: a private backing field with a default, a getter that returns it,
 * and a setter that stores the value and then calls the inherited NotifyPropertyChanged with the
 * property's own name. No property validates, converts or depends on another, so fields can be set
 * in any order, and numeric-looking values stay strings.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializers that honour [Serializable], such as BinaryFormatter, copy the private backing
    /// fields rather than the properties, and serializing an instance also needs NewClass to be
    /// serializable. Every public property is virtual, so a subclass may override one; an override
    /// that skips the base setter also skips its change notification.
    /// </summary>
    [Serializable]
    public class PrnCDDItem : NewClass
    {
        /// <summary>
        /// Starts as an empty string rather than null, but the setter stores null unchanged, after
        /// which the getter returns null; callers cannot assume a non-null value once the property
        /// has been assigned.
        /// </summary>
        private string sTitle = "";
        public virtual string TicketTitle
        {
            get { return sTitle; }
            // The value is stored before the notification is raised, so a listener reacting to it
            // reads the new value through the getter. There is no equality check, so assigning the
            // same text again still raises a notification.
            set
            {
                sTitle = value;
                // The literal must match the property name exactly, since it is the only link
                // between the notification and the property; renaming the property without
                // updating the literal would notify under the old name.
                NotifyPropertyChanged("TicketTitle");
            }
        }


        /// <summary>
        /// The backing field is spelled differently from the property, but only the property name
        /// "SaoMaTitle" is passed to the notification, so the field name does not affect listeners.
        /// </summary>
        private string sSaoMaTile = "";
        public virtual string SaoMaTitle
        {
            get { return sSaoMaTile; }
            set
            {
                sSaoMaTile = value;
                NotifyPropertyChanged("SaoMaTitle");
            }
        }


        /// <summary>
        /// Defaults to "0" rather than empty, so an item never given a table still reports a value;
        /// the text is not parsed, so non-digit input is kept as given.
        /// </summary>
        private string sTableNo = "0";
        public virtual string TableNo
        {
            get { return sTableNo; }
            set
            {
                sTableNo = value;
                NotifyPropertyChanged("TableNo");
            }
        }


        private string sTableName = "";
        public virtual string TableName
        {
            get { return sTableName; }
            set
            {
                sTableName = value;
                NotifyPropertyChanged("TableName");
            }
        }


        /// <summary>
        /// Defaults to "1", so a newly created item reports one unless the setter is called;
        /// nothing keeps it numeric or positive, and "0" or "-2" are stored as is.
        /// </summary>
        private string sPersonNum = "1";
        public virtual string PersonNum
        {
            get { return sPersonNum; }
            set
            {
                sPersonNum = value;
                NotifyPropertyChanged("PersonNum");
            }
        }


        /// <summary>
        /// OldTableNo and OldTableName are separate from TableNo and TableName, and nothing here
        /// copies one pair into the other; setting TableNo leaves OldTableNo unchanged, so each
        /// pair must be assigned explicitly.
        /// </summary>
        private string sOldTableNo = "";
        public virtual string OldTableNo
        {
            get { return sOldTableNo; }
            set
            {
                sOldTableNo = value;
                NotifyPropertyChanged("OldTableNo");
            }
        }


        private string sOldTableName = "";
        public virtual string OldTableName
        {
            get { return sOldTableName; }
            set
            {
                sOldTableName = value;
                NotifyPropertyChanged("OldTableName");
            }
        }


        private string sDianCaiRen = "";
        public virtual string DianCaiRen
        {
            get { return sDianCaiRen; }
            set
            {
                sDianCaiRen = value;
                NotifyPropertyChanged("DianCaiRen");
            }
        }


        private string sDianCaiSJ = "";
        public virtual string DianCaiSJ
        {
            get { return sDianCaiSJ; }
            set
            {
                sDianCaiSJ = value;
                NotifyPropertyChanged("DianCaiSJ");
            }
        }


        private string sKaiTaiSJ = "";
        public virtual string KaiTaiSJ
        {
            get { return sKaiTaiSJ; }
            set
            {
                sKaiTaiSJ = value;
                NotifyPropertyChanged("KaiTaiSJ");
            }
        }


        /// <summary>
        /// BillNo and ShortBillNo are not derived from each other; each is set on its own, and
        /// changing one raises a notification only for that name.
        /// </summary>
        private string sBillNo = "";
        public virtual string BillNo
        {
            get { return sBillNo; }
            set
            {
                sBillNo = value;
                NotifyPropertyChanged("BillNo");
            }
        }


        private string sShortBillNo = "";
        public virtual string ShortBillNo
        {
            get { return sShortBillNo; }
            set
            {
                sShortBillNo = value;
                NotifyPropertyChanged("ShortBillNo");
            }
        }


        private string sJiaoWmr = "";
        public virtual string JiaoWmr
        {
            get { return sJiaoWmr; }
            set
            {
                sJiaoWmr = value;
                NotifyPropertyChanged("JiaoWmr");
            }
        }


        private string sWaiMaiDh = "";
        public virtual string WaiMaiDh
        {
            get { return sWaiMaiDh; }
            set
            {
                sWaiMaiDh = value;
                NotifyPropertyChanged("WaiMaiDh");
            }
        }


        private string sWaiMaiDz = "";
        public virtual string WaiMaiDz
        {
            get { return sWaiMaiDz; }
            set
            {
                sWaiMaiDz = value;
                NotifyPropertyChanged("WaiMaiDz");
            }
        }


        private string sSongCanRen = "";
        public virtual string SongCanRen
        {
            get { return sSongCanRen; }
            set
            {
                sSongCanRen = value;
                NotifyPropertyChanged("SongCanRen");
            }
        }


        private string sPrintTime = "";
        public virtual string PrintTime
        {
            get { return sPrintTime; }
            set
            {
                sPrintTime = value;
                NotifyPropertyChanged("PrintTime");
            }
        }


        private string sBillMemo = "";
        public virtual string BillMemo
        {
            get { return sBillMemo; }
            set
            {
                sBillMemo = value;
                NotifyPropertyChanged("BillMemo");
            }
        }


        private string sBillWaitor = "";
        public virtual string BillWaitor
        {
            get { return sBillWaitor; }
            set
            {
                sBillWaitor = value;
                NotifyPropertyChanged("BillWaitor");
            }
        }


        /// <summary>
        /// UserDefineH1 through UserDefineH6 are six independent slots with identical behaviour;
        /// nothing here gives them meaning or links them to UserDefineE1 through UserDefineE6.
        /// </summary>
        private string sUserDefineH1 = "";
        public virtual string UserDefineH1
        {
            get { return sUserDefineH1; }
            set
            {
                sUserDefineH1 = value;
                NotifyPropertyChanged("UserDefineH1");
            }
        }


        private string sUserDefineH2 = "";
        public virtual string UserDefineH2
        {
            get { return sUserDefineH2; }
            set
            {
                sUserDefineH2 = value;
                NotifyPropertyChanged("UserDefineH2");
            }
        }


        private string sUserDefineH3 = "";
        public virtual string UserDefineH3
        {
            get { return sUserDefineH3; }
            set
            {
                sUserDefineH3 = value;
                NotifyPropertyChanged("UserDefineH3");
            }
        }


        private string sUserDefineH4 = "";
        public virtual string UserDefineH4
        {
            get { return sUserDefineH4; }
            set
            {
                sUserDefineH4 = value;
                NotifyPropertyChanged("UserDefineH4");
            }
        }


        private string sUserDefineH5 = "";
        public virtual string UserDefineH5
        {
            get { return sUserDefineH5; }
            set
            {
                sUserDefineH5 = value;
                NotifyPropertyChanged("UserDefineH5");
            }
        }


        private string sUserDefineH6 = "";
        public virtual string UserDefineH6
        {
            get { return sUserDefineH6; }
            set
            {
                sUserDefineH6 = value;
                NotifyPropertyChanged("UserDefineH6");
            }
        }


        private string sPrinterName = "";
        public virtual string PrinterName
        {
            get { return sPrinterName; }
            set
            {
                sPrinterName = value;
                NotifyPropertyChanged("PrinterName");
            }
        }


        /// <summary>
        /// Plain text with no format check, so an empty string, a host name or a malformed address
        /// are all stored without error.
        /// </summary>
        private string sPrinterIP = "";
        public virtual string PrinterIP
        {
            get { return sPrinterIP; }
            set
            {
                sPrinterIP = value;
                NotifyPropertyChanged("PrinterIP");
            }
        }


        private string sBiaoTou = "";
        public virtual string BiaoTou
        {
            get { return sBiaoTou; }
            set
            {
                sBiaoTou = value;
                NotifyPropertyChanged("BiaoTou");
            }
        }


        private string sDishName = "";
        public virtual string DishName
        {
            get { return sDishName; }
            set
            {
                sDishName = value;
                NotifyPropertyChanged("DishName");
            }
        }


        /// <summary>
        /// Quantities, prices and amounts are strings, so setting DishNums to "2" and DishPrice to
        /// "15" leaves DishAmount untouched; any product or sum has to be computed and assigned
        /// separately.
        /// </summary>
        private string sDishNums = "";
        public virtual string DishNums
        {
            get { return sDishNums; }
            set
            {
                sDishNums = value;
                NotifyPropertyChanged("DishNums");
            }
        }


        private string sDishUnit = "";
        public virtual string DishUnit
        {
            get { return sDishUnit; }
            set
            {
                sDishUnit = value;
                NotifyPropertyChanged("DishUnit");
            }
        }


        private string sDishAmount = "";
        public virtual string DishAmount
        {
            get { return sDishAmount; }
            set
            {
                sDishAmount = value;
                NotifyPropertyChanged("DishAmount");
            }
        }


        private string sDishPrice = "";
        public virtual string DishPrice
        {
            get { return sDishPrice; }
            set
            {
                sDishPrice = value;
                NotifyPropertyChanged("DishPrice");
            }
        }


        private string sDishMemo = "";
        public virtual string DishMemo
        {
            get { return sDishMemo; }
            set
            {
                sDishMemo = value;
                NotifyPropertyChanged("DishMemo");
            }
        }


        /// <summary>
        /// SumAmount and SumQty are not kept in step with the dish fields; they hold whatever text
        /// was last assigned, so a changed DishAmount needs its own assignment here for the total
        /// to follow.
        /// </summary>
        private string sSumAmount = "";
        public virtual string SumAmount
        {
            get { return sSumAmount; }
            set
            {
                sSumAmount = value;
                NotifyPropertyChanged("SumAmount");
            }
        }


        private string sSumQty = ""; 
        public virtual string SumQty
        {
            get { return sSumQty; }
            set
            {
                sSumQty = value;
                NotifyPropertyChanged("SumQty");
            }
        }


        private string sZengSongJe = "";
        public virtual string ZengSongJe
        {
            get { return sZengSongJe; }
            set
            {
                sZengSongJe = value;
                NotifyPropertyChanged("ZengSongJe");
            }
        }


        private string sYingShouJe = "";
        public virtual string YingShouJe
        {
            get { return sYingShouJe; }
            set
            {
                sYingShouJe = value;
                NotifyPropertyChanged("YingShouJe");
            }
        }


        /// <summary>
        /// The E-series slots mirror the H-series: six free strings, each with its own notification
        /// name, none read or written by another member of this class.
        /// </summary>
        private string sUserDefineE1 = "";
        public virtual string UserDefineE1
        {
            get { return sUserDefineE1; }
            set
            {
                sUserDefineE1 = value;
                NotifyPropertyChanged("UserDefineE1");
            }
        }


        private string sUserDefineE2 = "";
        public virtual string UserDefineE2
        {
            get { return sUserDefineE2; }
            set
            {
                sUserDefineE2 = value;
                NotifyPropertyChanged("UserDefineE2");
            }
        }


        private string sUserDefineE3 = "";
        public virtual string UserDefineE3
        {
            get { return sUserDefineE3; }
            set
            {
                sUserDefineE3 = value;
                NotifyPropertyChanged("UserDefineE3");
            }
        }


        private string sUserDefineE4 = "";
        public virtual string UserDefineE4
        {
            get { return sUserDefineE4; }
            set
            {
                sUserDefineE4 = value;
                NotifyPropertyChanged("UserDefineE4");
            }
        }


        private string sUserDefineE5 = "";
        public virtual string UserDefineE5
        {
            get { return sUserDefineE5; }
            set
            {
                sUserDefineE5 = value;
                NotifyPropertyChanged("UserDefineE5");
            }
        }


        private string sUserDefineE6 = "";
        public virtual string UserDefineE6
        {
            get { return sUserDefineE6; }
            set
            {
                sUserDefineE6 = value;
                NotifyPropertyChanged("UserDefineE6");
            }
        }


        private string sWaiMaiSort = "";
        public virtual string WaiMaiSort
        {
            get { return sWaiMaiSort; }
            set
            {
                sWaiMaiSort = value;
                NotifyPropertyChanged("WaiMaiSort");
            }
        }


        /// <summary>
        /// Last property of PrnCDDItem; the class holds no collections or nested objects, so one
        /// instance carries exactly one flat set of values.
        /// </summary>
        private string sSignRepName = "";
        public virtual string SignRepName
        {
            get { return sSignRepName; }
            set
            {
                sSignRepName = value;
                NotifyPropertyChanged("SignRepName");
            }
        }
    }
    /// <summary>
    /// Uses the same store-then-notify pattern but mixes strings with an object reference and a
    /// list. When those are non-null, serializing an instance also serializes them, so printLogInfo
    /// and saleMemoInfo must be serializable for that to succeed.
    /// </summary>
    [Serializable]
    public class PrnDishDetail : NewClass
    {
        /// <summary>
        /// Held as text, so a text comparison would order "10" before "9"; a numeric order requires
        /// parsing first.
        /// </summary>
        private string sPrnSortNo = "";
        public virtual string PrnSortNo
        {
            get { return sPrnSortNo; }
            set
            {
                sPrnSortNo = value;
                NotifyPropertyChanged("PrnSortNo");
            }
        }
        /// <summary>
        /// Has no initializer, so it is null until assigned and readers must handle null. The
        /// setter stores the reference without copying, so later changes made through that object
        /// are shared with the caller and raise no notification here.
        /// </summary>
        printLogInfo printDetailInfo;
        public virtual printLogInfo PrnDetailInfo
        {
            get { return printDetailInfo; }
            set
            {
                printDetailInfo = value;
                NotifyPropertyChanged("PrnDetailInfo");
            }
        }
        /// <summary>
        /// Also null by default, unlike the string fields, which start empty.
        /// </summary>
        List<saleMemoInfo> SaleMemoParam;
        public virtual List<saleMemoInfo> PrnMemoList
        {
            // Returns the stored list itself, so adding or removing entries changes this object's
            // data without calling NotifyPropertyChanged; only replacing the whole list through
            // the setter raises "PrnMemoList".
            get { return SaleMemoParam; }
            set
            { 
                SaleMemoParam = value;
                NotifyPropertyChanged("PrnMemoList");
            }
        }
        /// <summary>
        /// A separate string from PrnMemoList; nothing here builds one from the other, so the two
        /// can differ unless whoever fills the object keeps them aligned.
        /// </summary>
        private string sPrnDishMemo = "";
        public virtual string PrnDishMemo
        { 
            get { return sPrnDishMemo; } 
            set 
            {
                sPrnDishMemo = value;
                NotifyPropertyChanged("PrnDishMemo"); 
            }
        }
        /// <summary>
        /// A free string rather than a bool; no fixed set of values is enforced, so any text,
        /// including empty, is accepted.
        /// </summary>
        private string sPrnSendFlag = "";
        public virtual string PrnSendFlag
        {
            get { return sPrnSendFlag; }
            set 
            { 
                sPrnSendFlag = value;
                NotifyPropertyChanged("PrnSendFlag");
            }
        }

        private string sPrnUnit = "";
        public virtual string PrnUnit
        {
            get { return sPrnUnit; }
            set 
            {
                sPrnUnit = value;
                NotifyPropertyChanged("PrnUnit");
            }
        }
        /// <summary>
        /// PrnPrice and PrnDishMoney start as "0" while the other strings start empty, so an unset
        /// price or money field reports "0"; neither is recalculated from the other or from
        /// PrnUnit.
        /// </summary>
        private string sPrnPrice = "0";
        public virtual string PrnPrice
        {
            get { return sPrnPrice; }
            set
            {
                sPrnPrice = value;
                NotifyPropertyChanged("PrnPrice");
            }
        }
        private string sPrnDishMoney = "0";
        public virtual string PrnDishMoney
        {
            get { return sPrnDishMoney; }
            set
            {
                sPrnDishMoney = value;
                NotifyPropertyChanged("PrnDishMoney");
            }
        }
    }
}
