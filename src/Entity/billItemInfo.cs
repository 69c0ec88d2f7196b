/*
 * Holds one bindable line of a point-of-sale bill, where every setter stores into a backing field
 * and raises NotifyPropertyChanged for that property and sometimes for the display properties
 * derived from it. Four constructors fill a line from a product record, a saved sale detail, a
 * takeout order detail or a reservation detail. The sale-detail and reservation constructors also
 * query DbService for the product to take its member price, flags and spec list. Caluate then
 * derives the memo surcharge, the original, discounted and gift amounts and the remark text from
 * prices, quantity, memos and flags, so it must run after those are in place. Price and amount
 * getters make a line with negative quantity, or a negative stored value, read as negative
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZalroDex.Service;

namespace ZalroDex.Entity
{
    [Serializable]
    public class billItemInfo:NewClass
    {
        #region 外观
        public virtual bool IsSelected
        {
            get { return isSelected ; }
            set
            {
                isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
        private bool isSelected = false;
        public virtual int Index {
            get { return index; }
            set { 
                index = value;
                NotifyPropertyChanged("Index");
            }
        }
        private int index = 0;
        public virtual Int64 ID { 
            get{ return id; }
            set {
                id = value;
                NotifyPropertyChanged("ID");
            }
        }
        public virtual string GoodsCode { 
            get { return goodsCode; }
            set { 
                goodsCode = value;
                NotifyPropertyChanged("GoodsCode");
            }
        }
        public virtual List<productSpecInfo> prodSpecList { 
            get { return _prodSpecList; }
            set { 
                _prodSpecList = value;
                NotifyPropertyChanged("prodSpecList");
            }
        }
        public virtual string GoodsName { 
            get { return goodsName; }
            set { 
                goodsName = value;
                NotifyPropertyChanged("GoodsName");
                NotifyPropertyChanged("FormatGoodsName");
            }
        }
        /// <summary>
        /// Returns the name unchanged; the GoodsName setter raises this property's notification
        /// too, so bindings to either name refresh together.
        /// </summary>
        public virtual string FormatGoodsName {
            get { return goodsName; }
        }
        public virtual decimal GoodsPrice { 
            // A negative quantity or a negative stored price both yield the negated absolute
            // price, e.g. stored 12.5 with GoodsNum -2 reads -12.5, and stored -12.5 with GoodsNum
            // 2 also reads -12.5.
            get {
                if (GoodsNum < 0 || goodsPrice < 0)
                {// 退单
                    return Math.Abs(goodsPrice)*-1;
                }
                else
                {
                    return goodsPrice;
                }
            }
            set {
                goodsPrice = value;
                NotifyPropertyChanged("GoodsPrice");
                NotifyPropertyChanged("FormatGodosPrice");
                NotifyPropertyChanged("GoodsAmount");
            }
        }
        public virtual string FormatGodosPrice {
            // Formats the stored field rather than the signed getter, so stored 12.5 on a line
            // with GoodsNum -2 shows "12.50" while GoodsPrice reads -12.5; "N2" uses the current
            // culture's grouping, e.g. 1234.5 gives "1,234.50" under en-US.
            get { return goodsPrice.ToString("N2"); }
        }
        /// <summary>
        /// 会员价
        /// </summary>
        public virtual decimal GoodsMPrice
        {
            // Follows the same sign rule as GoodsPrice: when either the quantity or the stored
            // member price is negative, the value reads as -|member price|.
            get
            {
                if (GoodsNum < 0 || goodsMPrice < 0)
                {// 退单
                    return Math.Abs(goodsMPrice) * -1;
                }
                else
                {
                    return goodsMPrice;
                }
            }
            set
            {
                goodsMPrice = value;
                NotifyPropertyChanged("GoodsMPrice");
            } 
        }

        /// <summary>
        /// 商品原价
        /// </summary>
        public virtual decimal GoodsPriceOrg
        {
            // Follows the same sign rule: when the quantity or the stored original price is
            // negative, the value reads as -|original price|. Caluate uses this value for the
            // undiscounted line amounts.
            get
            {
                if (GoodsNum < 0 || goodsPriceOrg < 0)
                {// 退单
                    return Math.Abs(goodsPriceOrg) * -1;
                }
                else
                {
                    return goodsPriceOrg;
                }
            }
            set
            {
                goodsPriceOrg = value;
                NotifyPropertyChanged("GoodsPriceOrg");
                NotifyPropertyChanged("VisbleGdsAtOrg");
                NotifyPropertyChanged("GoodsAmountOrgWithAdd");
            }
        }
        public virtual Visibility VisbleGdsAtOrg
        {
            // Compares the two backing fields directly, not the signed getters: after Caluate with
            // original 30 and paid 24 the original amount is Visible, and when they are equal,
            // e.g. both 26, it collapses.
            get {
                if (goodsAmountAddWithOrg == goodsAmount)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
            set {
                visbleGdsAtOrg = value;
                NotifyPropertyChanged("VisbleGdsAtOrg");
            }
        }
        private Visibility visbleGdsAtOrg;
        public virtual decimal GoodsNum { 
            get{ return goodsNum; }
            // Many getters test the sign of this quantity, so the setter also notifies the
            // formatted quantity, the amount, the amount-with-surcharge and AddAmt.
            set { 
                goodsNum = value;
                NotifyPropertyChanged("GoodsNum");
                NotifyPropertyChanged("FormatGoodsNum");
                NotifyPropertyChanged("GoodsAmount");
                NotifyPropertyChanged("GoodsAmountOrgWithAdd");
                NotifyPropertyChanged("AddAmt");
            }
        }
        public virtual string FormatGoodsNum {
            // Prefixes the decimal's own text, which keeps its scale and sign, e.g. 2 gives "x2",
            // 1.50m gives "x1.50" and -1 gives "x-1".
            get { return "x" + GoodsNum.ToString(); }
        }
        public virtual decimal GoodsAmount
        {
            // Follows the same sign rule as the prices: when the quantity or the stored amount is
            // negative, the amount reads as -|stored amount|. Caluate writes the final payable
            // amount here.
            get
            {
                if (GoodsNum < 0 || goodsAmount < 0)
                {// 退单
                    return Math.Abs(goodsAmount) * -1;
                }
                else
                {
                    return goodsAmount;
                }
            }
            set
            {
                goodsAmount = value;
                NotifyPropertyChanged("GoodsAmount");
                NotifyPropertyChanged("FormatGoodsAmount");
                NotifyPropertyChanged("DisPrice");
            }
        }
        public virtual string FormatGoodsAmount {
            // Uses the signed getter, so a return line with a stored amount of 25.2 and GoodsNum
            // -2 shows "-25.20".
            get { return GoodsAmount.ToString("N2"); }
        }
        public virtual decimal GoodsAmountOrg { 
            // Each read recomputes the field as stored price times stored quantity, so a value put
            // through the setter only lasts until the next read; e.g. price 8 and quantity 3 give
            // 24, and the same price with quantity -3 gives -24.
            get { 
                goodsAmountOrg = goodsPrice * goodsNum;
                // The test uses the original price's sign but multiplies by the current price, so
                // with goodsPriceOrg -10, goodsPrice 8 and goodsNum 3 the result is -24.
                if (goodsPriceOrg < 0 || goodsNum < 0)
                {// 退单
                    goodsAmountOrg = Math.Abs(goodsAmountOrg) * -1;
                }
                return goodsAmountOrg;
            }
            set {
                goodsAmountOrg = value;
                NotifyPropertyChanged("GoodsAmountOrg");
                NotifyPropertyChanged("GoodsAmountOrgWithAdd");
            }
        }
        public virtual string GoodsRemark { 
            get{ return goodsRemark; }
            set { 
                goodsRemark = value;
                NotifyPropertyChanged("GoodsRemark");
            }
        }
        public virtual string GoodsUnitName { 
            get{ return goodsUnitName; }
            set { 
                goodsUnitName = value;
                NotifyPropertyChanged("GoodsUnitName");
            }
        }
        public virtual int SpecID { 
            get { return specid; }
            set { 
                specid = value;
                NotifyPropertyChanged("SpecID");
            }
        }
        /// <summary>
        /// Percentage kept as a whole number; the default of 100 means no discount, and Caluate
        /// discounts only when the value lies from 1 to 99.
        /// </summary>
        public virtual int Discount { 
            get { return discount; }
            set { 
                discount = value;
                NotifyPropertyChanged("Discount");
            }
        }
        public virtual int DisOperID { 
            get{ return disoperid; }
            set { 
                disoperid = value;
                NotifyPropertyChanged("DisOperID");
            }
        }
        public virtual int SuitFlag { 
            get{ return suitflag; }
            set { 
                suitflag = value;
                NotifyPropertyChanged("SuitFlag");
            }
        }
        public virtual Int64 SuitID { 
            get{ return suitid; }
            set { 
                suitid = value;
                NotifyPropertyChanged("SuitID");
            }
        }
        public virtual int SuitGroupID { 
            get{ return suitgroupid; }
            set { 
                suitgroupid = value;
                NotifyPropertyChanged("SuitGroupID");
            }
        }
        public virtual int PresentOperID { 
            get{ return presentoperid; }
            set { 
                presentoperid = value;
                NotifyPropertyChanged("PresentOperID");
            }
        }
        public virtual DateTime PresentTime { 
            get{ return presenttime; }
            set { 
                presenttime = value;
                NotifyPropertyChanged("PresentTime");
            }
        }
        public virtual DateTime DishCreateTime { 
            get{ return dishCreateTime; }
            set { 
                dishCreateTime = value;
                NotifyPropertyChanged("DishCreateTime");
            }
        }
        public virtual int PresentFlag { 
            get{ return presentFlag; }
            set { 
                presentFlag = value;
                NotifyPropertyChanged("PresentFlag");
            }
        }
        public virtual int HurryFlag { 
            get{ return hurryflag; }
            set { 
                hurryflag = value;
                NotifyPropertyChanged("HurryFlag");
            }
        }
        public virtual int HangDishFlag { 
            get{ return hangdishflag; }
            set { 
                hangdishflag = value;
                NotifyPropertyChanged("HangDishFlag");
                NotifyPropertyChanged("RemarkWords");
            }
        }
        public virtual int CallDishFlag { 
            get{ return calldishflag; }
            set { 
                calldishflag = value;
                NotifyPropertyChanged("CallDishFlag");
                NotifyPropertyChanged("RemarkWords");
            }
        }
        public virtual int HangPrnFlag { 
            get{ return hangprnflag; }
            set { 
                hangprnflag = value;
                NotifyPropertyChanged("HangPrnFlag");
            }
        }
        public virtual int CallPrnFlag { 
            get{ return callprnflag; }
            set { 
                callprnflag = value;
                NotifyPropertyChanged("CallPrnFlag");
                NotifyPropertyChanged("RemarkWords");
            }
        }
        public virtual RegisterDelnifo RegisterDelnifo { 
            // Before returning the shared instance, the getter copies the current SqlFlag,
            // CallDishFlag, HangDishFlag and CallPrnFlag into it, so callers always see the line's
            // present flag values rather than those held when the object was assigned.
            get
            { 
                registerDel.SqlFlag = sqlflag;
                registerDel.CallDishFlag = calldishflag;
                registerDel.HangDishFlag = hangdishflag;
                registerDel.CallPrnFlag = callprnflag;
                return registerDel; 
            }
            set { 
                registerDel = value;
                NotifyPropertyChanged("RegisterDelnifo");
            }
        }
        public virtual int CancelID { 
            get{ return cancelid; }
            set { 
                cancelid = value;
                NotifyPropertyChanged("CancelID");
            }
        }
        public virtual DateTime CancelTime { 
            get{ return canceltime; }
            set { 
                canceltime = value;
                NotifyPropertyChanged("CancelTime");
            }
        }
        public virtual int CurFlag { 
            get{ return curflag; }
            set { 
                curflag = value;
                NotifyPropertyChanged("CurFlag");
            }
        }
        public virtual int EditNumFlag { 
            get{ return editnumflag; }
            set { 
                editnumflag = value;
                NotifyPropertyChanged("EditNumFlag");
            }
        }
        /// <summary>
        /// Defaults to 1; Caluate marks the line as scan-generated only when this is 3 and the scan
        /// parameter is "2".
        /// </summary>
        public virtual int datatype { 
            get{ return datatype1; }
            set { 
                datatype1 = value;
                NotifyPropertyChanged("datatype");
            }
        }
        public virtual int FavourID { 
            get{ return favourid; }
            set { 
                favourid = value;
                NotifyPropertyChanged("FavourID");
            }
        }
        public virtual int FavourFlag { 
            get{ return favourflag; }
            set { 
                favourflag = value;
                NotifyPropertyChanged("FavourFlag");
            }
        }
        public virtual int SpecpriceFlag { 
            get{ return specpriceflag; }
            set { 
                specpriceflag = value;
                NotifyPropertyChanged("SpecpriceFlag");
            }
        }
        public virtual int DscFlag { 
            get{ return dscflag; }
            set { 
                dscflag = value;
                NotifyPropertyChanged("DscFlag");
            }
        }
        public virtual decimal DscAmt { 
            get{ return dscAmt; }
            set { 
                dscAmt = value;
                NotifyPropertyChanged("DscAmt");
            }
        }
        
        public virtual decimal AddAmt { 
            // Unlike the prices, this getter writes the negated value back into addAmt, so a
            // surcharge of 6 read on a return line is stored as -6 and stays negative on later
            // reads.
            get {
                if (GoodsNum < 0 || goodsAmount < 0)
                {// 退单
                    addAmt = Math.Abs(addAmt) * -1;
                }
                return addAmt;
            }
            set {
                addAmt = value;
                NotifyPropertyChanged("AddAmt");
            }
        }
        public virtual decimal GoodsAmountOrgWithAdd
        {
            // The getter also writes the negated value back into the field when the line is a
            // return; Caluate assigns it amtPayed3, which is the original line amount plus the
            // surcharge.
            get {
                if (GoodsNum < 0 || GoodsAmount < 0)
                {// 退单
                    goodsAmountAddWithOrg = Math.Abs(goodsAmountAddWithOrg) * -1;
                }
                return goodsAmountAddWithOrg; 
            }
            set {
                goodsAmountAddWithOrg = value;
                NotifyPropertyChanged("GoodsAmountOrgWithAdd");
                NotifyPropertyChanged("GoodsAmountWithAdd");
            }
        }
        public virtual decimal OtherAmt { 
            get {
                return otheramt; 
            }
            set {
                otheramt = value;
                NotifyPropertyChanged("OtherAmt");
            }
        }
        /// <summary>
        /// The HangDishFlag, CallDishFlag and CallPrnFlag setters notify this property, but its
        /// text only changes when Caluate rebuilds it from the flags.
        /// </summary>
        public virtual string RemarkWords { 
            get{ return remarkWords; }
            set { 
                remarkWords = value;
                NotifyPropertyChanged("RemarkWords");
            }
        }
        public virtual string ScanFlag { 
            get{ return scanFlag; }
            set { 
                scanFlag = value;
                NotifyPropertyChanged("ScanFlag");
            }
        }
        public virtual int PackFlag { 
            get{ return packflag; }
            set { 
                packflag = value;
                NotifyPropertyChanged("PackFlag");
            }
        }
        public virtual decimal PresentAmt { 
            get { return presentAmt; }
            set { 
                presentAmt = value;
                NotifyPropertyChanged("PresentAmt");
            }
        }
        public virtual List<saleMemoInfo> SaleMemoList { 
            get { return saleMemoList; }
            set { 
                saleMemoList = value;
                NotifyPropertyChanged("SaleMemoList");
            }
        }
        public virtual string MemoDesc { 
            get { return memoDesc; }
            set { 
                memoDesc = value;
                NotifyPropertyChanged("MemoDesc");
            }
        }
        public virtual int PrintFlag { 
            get { return printflag; }
            set { 
                printflag = value;
                NotifyPropertyChanged("PrintFlag");
            }
        }
        public virtual int LabelFlag { 
            get { return labelflag; }
            set { 
                labelflag = value;
                NotifyPropertyChanged("LabelFlag");
            }
        }
        public virtual int TypeID { 
            get { return typeid; }
            set { 
                typeid = value;
                NotifyPropertyChanged("TypeID");
            }
        }
        public virtual int TableTypeID { 
            get { return tabletypeid; }
            set { 
                tabletypeid = value;
                NotifyPropertyChanged("TableTypeID");
            }
        }
        public virtual Int64 TempID { 
            get { return tempid; }
            set { 
                tempid = value;
                NotifyPropertyChanged("TempID");
            }
        }
        public virtual int SuspendFlag { 
            get { return suspendflag; }
            set { 
                suspendflag = value;
                NotifyPropertyChanged("BottomSeparator");
            }
        }
        public virtual string ImageURL { 
            get { return imageURL; }
            set { 
                imageURL = value;
                NotifyPropertyChanged("ImageURL");
            }
        }
        public virtual decimal DeliverAmt { 
            get { return deliveramt; }
            set { 
                deliveramt = value;
                NotifyPropertyChanged("DeliverAmt");
            }
        }
        public virtual decimal PackageAmt { 
            get { return packageamt; }
            set { 
                packageamt = value;
                NotifyPropertyChanged("PackageAmt");
            }
        }
        public virtual int SqlFlag { 
            get { return sqlflag; }
            set { 
                sqlflag = value;
                NotifyPropertyChanged("SqlFlag");
                NotifyPropertyChanged("SizeChangedCommand");
            }
        }
        public virtual Int64 DetailID {
            get { return detailid; }
            set { 
                detailid = value;
                NotifyPropertyChanged("DetailID");
            }
        }
        public virtual string LocalBillNo { 
            get { return localbillno; }
            set { 
                localbillno = value;
                NotifyPropertyChanged("LocalBillNo");
            }
        }
        public virtual string TableNo { 
            get { return tableno; }
            set { 
                tableno = value;
                NotifyPropertyChanged("TableNo");
            }
        }
        public virtual Int64 MasterID { 
            get{ return masterid; }
            set { 
                masterid = value;
                NotifyPropertyChanged("MasterID");
            }
        }
        public virtual decimal SubQty { 
            // Holds the quantity already returned from this line; Caluate shows "退货" when it
            // equals GoodsNum and the remaining count otherwise. RetireMasterFlag becomes 1 when
            // this value is positive in app-order mode.
            get{ return subqty; }
            set { 
                subqty = value;
                NotifyPropertyChanged("SubQty");
                NotifyPropertyChanged("RetireFlag");//单品退
            }
        }
        public virtual decimal DecAmt { 
            get{ return decamt; }
            set { 
                decamt = value;
                NotifyPropertyChanged("DecAmt");
            }
        }
        public virtual int OriginalFlag { 
            get{ return originalFlag; }
            set { 
                originalFlag = value;
                NotifyPropertyChanged("OriginalFlag");
            }
        }
        public virtual Int64 PromProductID { 
            get{ return promProductID; }
            set { 
                promProductID = value;
                NotifyPropertyChanged("PromProductID");
            }
        }
        public virtual Int64 PromSpecID { 
            get{ return promSpecID; }
            set { 
                promSpecID = value;
                NotifyPropertyChanged("PromSpecID");
            }
        }
        public virtual int PromFlag { 
            get{ return promFlag; }
            set { 
                promFlag = value;
                NotifyPropertyChanged("PromFlag");
            }
        }
        public virtual string PromBatchNo { 
            get{ return promBatchNo; }
            set { 
                promBatchNo = value;
                NotifyPropertyChanged("PromBatchNo");
            }
        }
        public virtual decimal PromUsedQty { 
            get{ return promUsedQty; }
            set { 
                promUsedQty = value;
                NotifyPropertyChanged("PromUsedQty");
            }
        }
        /// <summary>
        /// Nullable, but the backing field starts at 0 rather than null.
        /// </summary>
        public virtual int? OrgTableID { 
            get { return orgTableID; }
            set { 
                orgTableID = value;
                NotifyPropertyChanged("OrgTableID");
            }
        }
        public virtual bool IsGQ { 
            get { return isGQ; }
            set { 
                isGQ = value;
                NotifyPropertyChanged("IsGQ");
            }
        }
        public virtual int TPDishFlag {
            get { return tpdishFlag; }
            set { 
                tpdishFlag = value;
                NotifyPropertyChanged("TPDishFlag");
            }
        }
        public virtual int FDID { 
            get { return fdid; }
            set { 
                fdid = value;
                NotifyPropertyChanged("FDID");
            }
        }
        public virtual int ZDID { 
            get { return zdid; }
            set { 
                zdid = value;
                NotifyPropertyChanged("ZDID");
            }
        }
        /// <summary>
        /// This is 1 only in table display mode 2 (app ordering) and when some of the line has been
        /// returned. The mode is looked up on every read.
        /// </summary>
        public virtual int RetireMasterFlag
        {
            get
            {
                // The mode string returned for the current SID is compared with the enum's integer
                // written as a string, so the mode is looked up again each time a binding reads
                // this property.
                if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.AppOrder).ToString() &&
                    SubQty > 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// This is 1 only in table display mode 1 (main machine) and when the line quantity is negative.
        /// GoodsNum's setter does not notify this property, but SubQty's setter does.
        /// </summary>
        public virtual int RetireFlag
        {
            get
            {
                // With the Sqlite mode active and GoodsNum -1, this yields 1; with the same
                // quantity under any other mode, or with zero or positive quantity, it yields 0.
                if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString() &&
                    GoodsNum < 0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        public virtual string discountreason { 
            get { return discountreason1; }
            set { 
                discountreason1 = value;
                NotifyPropertyChanged("discountreason");
            }
        }
        public virtual string presentreason { 
            get { return presentreason1; }
            set { 
                presentreason1 = value;
                NotifyPropertyChanged("presentreason");
            }
        }
        public virtual string retirereason { 
            get { return retirereason1; }
            set { 
                retirereason1 = value;
                NotifyPropertyChanged("retirereason");
            }
        }
        public virtual int HurryPrnFlag { 
            get { return hurryprnflag; }
            set { 
                hurryprnflag = value;
                NotifyPropertyChanged("installButtonCommand");
            }
        }
        public virtual string MachNo { 
            get { return machNo; }
            set { 
                machNo = value;
                NotifyPropertyChanged("MachNo");
            }
        }
        public virtual int OperID { 
            get { return operID; }
            set { 
                operID = value;
                NotifyPropertyChanged("OperID");
            }
        }
        public virtual int PointFlag { 
            get { return pointflag; }
            set { 
                pointflag = value;
                NotifyPropertyChanged("PointFlag");
            }
        }
        public virtual DateTime CreateTime { 
            get { return createTime; }
            set { 
                createTime = value;
                NotifyPropertyChanged("CreateTime");
            }
        }
        public virtual int minsaleflag {
            get { return minsaleflag1; }
            set {
                minsaleflag1 = value;
                NotifyPropertyChanged("minsaleflag");
            }
        }
        public virtual int showProductOrderTime {
            get {
                // Falls back to 1 while the system parameters are not loaded; once they are, only
                // the parameter text "1" gives 1, and any other text gives 0.
                if (GlobalData.SysParainfo != null)
                {
                    return GlobalData.SysParainfo.ShowProductOrderTime == "1" ? 1 : 0;
                }
                else
                {
                    return 1;
                }
            }
            set {
                showproductordertime = value;
                NotifyPropertyChanged( "showProductOrderTime");
            }
        }

        //临时结账时，保存临时结账的ids
        public virtual string temppaymentid {
            get { return temppaymentid1; }
            set {
                temppaymentid1 = value;
                NotifyPropertyChanged("temppaymentid");
            }
        }

        public virtual int presentflag {
            get { return presentflag1; }
            set {
                presentflag1 = value;
                NotifyPropertyChanged("presentflag");
            }
        }
        //是否可以修改点菜菜品数据
        public int changeQtyFlag { get => changeqtyflag; set => changeqtyflag = value; }
        #endregion

        #region 私有变量*******************************************************

        private List<productSpecInfo> _prodSpecList;
        private List<saleMemoInfo> saleMemoList;
        private int changeqtyflag;
        private Int64 id = 0;
        private string goodsCode = null;
        private string goodsName = null;
        private decimal goodsPrice = 0;
        private decimal goodsMPrice = 0;
        private decimal goodsPriceOrg = 0;
        private decimal goodsNum = 0;
        private decimal goodsAmount = 0;
        private decimal goodsAmountOrg = 0;
        private string goodsRemark = null;
        private string goodsUnitName = null;
        private int specid = 0;
        /// <summary>
        /// Starts at 100, which Caluate treats as no discount.
        /// </summary>
        private int discount = 100;
        private int disoperid = 0;
        private int suitflag = 0;
        private Int64 suitid = 0;
        private int suitgroupid = 0;
        private int presentoperid = 0;
        private DateTime presenttime;
        private DateTime dishCreateTime;
        private int presentFlag = 0;
        private int hurryflag = 0;
        private int hangdishflag = 0;
        private int calldishflag = 0;
        private int hangprnflag = 0;
        private int callprnflag = 0;
        /// <summary>
        /// Each line gets its own instance, which the RegisterDelnifo getter refreshes with the
        /// current flags before returning it.
        /// </summary>
        private RegisterDelnifo registerDel = new RegisterDelnifo();
        private int cancelid = 0;
        private DateTime canceltime;
        private int curflag = 0;
        private int editnumflag = 0;
        /// <summary>
        /// Defaults to 1; only a caller that sets 3 makes Caluate mark the line as scan-generated.
        /// </summary>
        private int datatype1 = 1;
        private int favourid = 0;
        private int favourflag = 0;
        private int specpriceflag = 0;
        private int dscflag = 0;
        private decimal dscAmt = 0;
        private decimal otheramt = 0;
        private string remarkWords = null;
        private string scanFlag = "";
        private int packflag = 0;
        private decimal presentAmt = 0;
        private string memoDesc = null;
        private decimal addAmt = 0;
        private decimal goodsAmountAddWithOrg = 0;
        /// <summary>
        /// Printing, labelling, points, minimum-sale and present-allowed flags all start at 1, so a
        /// line built with the default constructor has them enabled until changed.
        /// </summary>
        private int printflag = 1;
        private int labelflag = 1;
        private int typeid = 0;
        private int tabletypeid = 0;
        private Int64 tempid = 0;
        private int suspendflag = 0;
        private string imageURL = null;
        private decimal deliveramt = 0;
        private decimal packageamt = 0;
        private int sqlflag = 0;
        private Int64 detailid = 0;
        private string localbillno = null;
        private string tableno = null;
        private Int64 masterid = 0;
        private decimal subqty = 0;
        private decimal decamt = 0;
        private int originalFlag = 0;
        private Int64 promProductID = 0;
        private Int64 promSpecID = 0;
        private int promFlag = 0;
        private string promBatchNo = "";
        private decimal promUsedQty = 0;
        private int? orgTableID = 0;
        private bool isGQ = false;
        private int tpdishFlag = 0;
        private int fdid = 0;
        private int zdid = 0;
        private string discountreason1 = "";
        private string presentreason1 = "";
        private string retirereason1 = "";
        private int hurryprnflag = 0;
        private string machNo = null;
        private int operID = 0;
        private int pointflag = 1;
        private DateTime createTime;
        private int minsaleflag1 = 1;
        private int showproductordertime = 1;
        private string temppaymentid1 = "";
        private int presentflag1 = 1;

        /// <summary>
        /// Creates only an empty memo list; every other field keeps its declared default until
        /// assigned.
        /// </summary>
        public billItemInfo()
        {
            SaleMemoList = new List<saleMemoInfo>();
        }
        /// <summary>
        /// Builds a new one-unit order line from a product; with a null product nothing is
        /// assigned, not even SaleMemoList, which then stays null.
        /// </summary>
        public billItemInfo(productInfo product)
        {
            if (product != null)
            {
                IsGQ = product.IsGQ;
                SaleMemoList = new List<saleMemoInfo>();
                ID = product.ID;
                GoodsCode = product.Code;
                GoodsName = product.Name;
                GoodsPrice = product.Price1;
                GoodsMPrice = product.MPrice1;
                // Quantity 1 with price, amount, original price and original amount all set to
                // Price1 gives a line that already reads as one full-price unit before Caluate
                // runs.
                GoodsNum = 1;
                GoodsAmount = product.Price1;
                GoodsUnitName = product.UnitName;
                GoodsPriceOrg = product.Price1;
                DscFlag = product.DscFlag;
                SuitFlag = product.SuitFlag;
                PrintFlag = product.PrintFlag;
                LabelFlag = product.LabelFlag;
                HurryFlag = 0;
                HangDishFlag = 0;
                CallDishFlag = 0;
                TypeID = product.TypeID;
                CurFlag = product.CurFlag;
                EditNumFlag = product.EditNumFlag;
                ImageURL = product.ImageURL;
                // The GoodsAmountOrg getter recomputes from price and quantity on read, so this
                // assignment only holds until the next read, which gives the same Price1 for one
                // unit.
                GoodsAmountOrg = product.Price1;
                TPDishFlag = product.TPDishFlag;
                FDID = product.FDID;
                ZDID = product.ZDID;
                // Device code and login user come from the global main window state, so this
                // constructor needs GlobalData.main to be set.
                MachNo = GlobalData.main.devicecode;
                OperID = GlobalData.main.loginUserID;
                PointFlag = product.PointFlag;
                minsaleflag = product.minsaleflag;
                presentflag = product.presentflag;
                // The product's spec list is assigned by reference, so the line and the product
                // share the same list object; a missing list is replaced by an empty one.
                if (product.prodSpecList != null)
                {
                    prodSpecList = product.prodSpecList;
                }
                else
                {
                    prodSpecList = new List<productSpecInfo>();
                }
                // CreateTime comes from BaseService.GetNow rather than from the product.
                CreateTime = BaseService.GetNow();
            }
        }
        /// <summary>
        /// Rebuilds a saved sale detail row as a bill line, copying amounts, flags, promotion data
        /// and reasons, then takes the member price, discount flag, print flag and sale flags from
        /// the current product record when it exists.
        /// </summary>
        public billItemInfo(saleDetailInfo saleDetail)
        {
            if (saleDetail != null)
            {
                SaleMemoList = new List<saleMemoInfo>();
                ID = saleDetail.ProductID;
                GoodsName = saleDetail.ProductName;
                GoodsUnitName = saleDetail.Unit;
                SpecID = saleDetail.SpecID;
                GoodsNum = saleDetail.Qty;
                GoodsPriceOrg = saleDetail.PriceOrg;
                GoodsPrice = saleDetail.Price;
                Discount = saleDetail.Discount;
                DisOperID = saleDetail.DisOperID;
                // The saved Amt is stored here but the getter recomputes price times quantity on
                // the next read; the saved RRAmt on the following lines becomes GoodsAmount.
                GoodsAmountOrg = saleDetail.Amt;
                DscAmt = saleDetail.DscAmt;
                OtherAmt = saleDetail.OtherAmt;
                GoodsAmount = saleDetail.RRAmt;
                SuitFlag = saleDetail.SuitFlag;
                SuitID = saleDetail.SuitID;
                SuitGroupID = saleDetail.SuitGroupID;
                PresentOperID = saleDetail.PresentOperID;
                PresentTime = saleDetail.PresentTime;
                DishCreateTime = saleDetail.CreateTime;
                PresentFlag = saleDetail.PresentFlag;                
                HurryFlag = saleDetail.HurryFlag;
                HangDishFlag = saleDetail.HangDishFlag;
                CallDishFlag = saleDetail.CallDishFlag;
                HangPrnFlag = saleDetail.HangPrnFlag;
                CallPrnFlag = saleDetail.CallPrnFlag;
                CancelID = saleDetail.CancelID;
                CancelTime = saleDetail.CancelTime;
                CurFlag = saleDetail.CurFlag;
                EditNumFlag = saleDetail.EditNumFlag;
                FavourID = saleDetail.FavourID;
                FavourFlag = saleDetail.FavourFlag;
                SpecpriceFlag = saleDetail.SpecpriceFlag;
                PackFlag = saleDetail.PackFlag;
                PresentAmt = saleDetail.PresentAmt;
                AddAmt = saleDetail.AddAmt;
                PrintFlag = saleDetail.PrintFlag;
                LabelFlag = saleDetail.LabelFlag;
                TypeID = saleDetail.TypeID;
                TableTypeID = saleDetail.TableTypeID;
                // Combines the saved amount and surcharge, e.g. Amt 30 and AddAmt 4 give 34; this
                // is what VisbleGdsAtOrg compares with GoodsAmount.
                GoodsAmountOrgWithAdd = saleDetail.Amt + saleDetail.AddAmt;
                SqlFlag = saleDetail.SqlFlag;
                MachNo = saleDetail.MachNo;
                OperID = saleDetail.OperID;
                PointFlag = saleDetail.PointFlag;
                datatype = saleDetail.datatype;
                DetailID = saleDetail.ID;
                LocalBillNo = saleDetail.LocalBillNo;
                TableNo = saleDetail.TableNo;
                DscFlag = saleDetail.DscFlag;
                MasterID = saleDetail.MasterID;
                SubQty = saleDetail.SubQty;
                OriginalFlag = saleDetail.OriginalFlag;
                PromProductID = saleDetail.PromProductID;
                PromSpecID = saleDetail.PromSpecID;
                PromFlag = saleDetail.PromFlag;
                PromBatchNo = saleDetail.PromBatchNo;
                PromUsedQty = saleDetail.PromUsedQty;
                OrgTableID = saleDetail.OrgTableID;
                retirereason = saleDetail.retirereason;
                discountreason = saleDetail.discountreason;
                presentreason = saleDetail.presentreason;
                DeliverAmt = saleDetail.DeliverAmt;
                FDID = saleDetail.FDID;
                ZDID = saleDetail.ZDID;
                TPDishFlag = saleDetail.TPDishFlag;
                CreateTime = saleDetail.CreateTime;
                temppaymentid = saleDetail.temppaymentid;
                // A null saved DecAmt becomes 0.
                DecAmt = Convert.ToDecimal(saleDetail.DecAmt??0);
                // The member price is always refreshed from the current product table, overriding
                // whatever the saved row implied.
                productInfo product = DbService.QueryProducts(ID);
                if (product != null)
                {
                    
                    GoodsMPrice = product.MPrice1;
                    // For a line with a spec, the spec's member price replaces the product's when
                    // a matching ProductID and SpecID entry is found; otherwise the product member
                    // price stays.
                    if (SpecID > 0)
                    {
                        List<productSpecInfo> prodSpecList = new List<productSpecInfo>();
                        DbService.GetProductSpecList(ID, prodSpecList);
                        productSpecInfo prodSpec = prodSpecList.Find(a => a.ProductID == ID && a.SpecID == SpecID);
                        if (prodSpec != null)
                        {
                            GoodsMPrice = prodSpec.MPrice1;
                        }
                    }

                    // Only a saved DscFlag of 0 is replaced by the product's flag, so a saved
                    // nonzero value is kept.
                    if (DscFlag == 0)
                    {
                        DscFlag = product.DscFlag;
                    }
                    if (TPDishFlag == 1 && SuitID != 0)
                    {
                        PrintFlag = product.PrintFlag;
                    }
                    else
                    {
                        PrintFlag = product.PrintFlag;
                    }
                    minsaleflag = product.minsaleflag;
                    presentflag = product.presentflag;
                }
                // Copies the memo references into the line's own list and builds MemoDesc from the
                // saved memos; with no memos, MemoDesc keeps its null default.
                if (saleDetail.SaleMemoList.Count > 0)
                {
                    foreach (saleMemoInfo memo in saleDetail.SaleMemoList)
                    {
                        SaleMemoList.Add(memo);
                    }
                    MemoDesc = BaseService.GetMemoDesc(saleDetail.SaleMemoList);
                }
            }
        }
        /// <summary>
        /// 外卖模块初始化菜品
        /// </summary>
        /// <param name="takeoutDetail"></param>
        /// <param name="product"></param>
        public billItemInfo(takeoutOrderDetailInfo takeoutDetail, productInfo product, int takeout)
        {
            // Takes name, code, quantity, price, total and memo from the takeout row and all
            // catalogue data from the product; the product is dereferenced on the first step.
            if (takeoutDetail != null)
            {
                SaleMemoList = new List<saleMemoInfo>();
                ID = product.ID;
                GoodsCode = takeoutDetail.Code;
                GoodsName = takeoutDetail.Name;
                GoodsUnitName = product.UnitName;
                // The SKU name is appended directly to the dish name, with no separator, for every
                // takeout value except 1.
                if (takeout != 1 && !string.IsNullOrWhiteSpace(takeoutDetail.SkuName))
                {
                    GoodsName += takeoutDetail.SkuName;
                }
                GoodsNum = takeoutDetail.Qty;
                // The original price comes from the catalogue, while the sale price and amount
                // come from the takeout order, so the original amount can differ from the paid
                // amount.
                GoodsPriceOrg = product.Price1;
                GoodsPrice = takeoutDetail.Price;               
                GoodsAmount = takeoutDetail.Total;
                DscFlag = product.DscFlag;
                SuitFlag = product.SuitFlag;
                PrintFlag = product.PrintFlag;
                LabelFlag = product.LabelFlag;
                TypeID = product.TypeID;
                CurFlag = product.CurFlag;
                EditNumFlag = product.EditNumFlag;
                ImageURL = product.ImageURL;
                MachNo = GlobalData.main.devicecode;
                OperID = GlobalData.main.loginUserID;
                PointFlag = product.PointFlag;
                CreateTime = BaseService.GetNow();
                minsaleflag = product.minsaleflag;
                presentflag = product.presentflag;
                // Non-blank takeout memo text becomes a single memo entry carrying only its name.
                if (!string.IsNullOrWhiteSpace(takeoutDetail.Memo))
                {
                    saleMemoInfo memo = new saleMemoInfo();
                    memo.MemoName = takeoutDetail.Memo;
                    SaleMemoList.Add(memo);
                }
            }
        }
        public billItemInfo(t_reserve_detail_Model detail)
        {
            if (detail != null)
            {
                // The memo list is created before the product lookup, so it exists even when the
                // product is missing.
                SaleMemoList = new List<saleMemoInfo>();
                productInfo product = DbService.QueryProducts(detail.productid);
                // When the reserved product is absent from the local table, the line is only
                // logged and stays otherwise empty: ID, name, prices and quantity are left at
                // their defaults.
                if (product == null)
                {
                    LogHelper.NotesToFile("菜品预点转换成点菜菜品时，数据库库菜品表中该菜品为空,产品id" + detail.productid + "，是否重新更新数据库");
                }
                else
                {
                    ID = detail.productid;
                    GoodsName = detail.productname;
                    GoodsPrice = detail.price;
                    GoodsNum = detail.qty;
                    CreateTime = detail.createtime;
                    // SqlFlag is set to 1 for reserved dishes, and the RegisterDelnifo getter
                    // copies it into the deletion record.
                    SqlFlag = 1;
                    MemoDesc = detail.memo;
                    IsGQ = product.IsGQ;
                    // Overwrites the ID taken from the reservation with the product's own ID from
                    // the table.
                    ID = product.ID;
                    GoodsCode = product.Code;
                    GoodsMPrice = product.MPrice1;
                    GoodsUnitName = product.UnitName;
                    GoodsPriceOrg = product.Price1;
                    DscFlag = product.DscFlag;
                    SuitFlag = product.SuitFlag;
                    PrintFlag = product.PrintFlag;
                    LabelFlag = product.LabelFlag;
                    HurryFlag = 0;
                    HangDishFlag = 0;
                    CallDishFlag = 0;
                    TypeID = product.TypeID;
                    CurFlag = product.CurFlag;
                    EditNumFlag = product.EditNumFlag;
                    ImageURL = product.ImageURL;
                    // GoodsAmount is not assigned by this constructor, so the payable amount stays
                    // 0 until Caluate runs.
                    GoodsAmountOrg = product.Price1;
                    TPDishFlag = product.TPDishFlag;
                    FDID = product.FDID;
                    ZDID = product.ZDID;
                    MachNo = GlobalData.main.devicecode;
                    OperID = GlobalData.main.loginUserID;
                    PointFlag = product.PointFlag;
                    minsaleflag = product.minsaleflag;
                    presentflag = product.presentflag;
                    if (product.prodSpecList != null)
                    {
                        prodSpecList = product.prodSpecList;
                    }
                    else
                    {
                        prodSpecList = new List<productSpecInfo>();
                    }
                }
            }
        }
        #endregion
        #region Method--------------------------------------
        /// <summary>
        /// Recomputes surcharge, payable, discount and gift amounts and the remark text from the
        /// line's current prices, quantity, memos and flags, in place; it reads
        /// GlobalData.SysParainfo, so system parameters must be loaded first.
        /// </summary>
        public void Caluate()
        {
            // The surcharge is rebuilt from scratch each call, so running Caluate twice gives the
            // same result rather than adding the memos again.
            AddAmt = decimal.Zero;
            {
                if (SaleMemoList != null)
                {
                    foreach (saleMemoInfo memoModel in SaleMemoList)
                    {
                        // Only memos with a positive price add to the surcharge; free or priceless
                        // memos are skipped.
                        if (memoModel.Price != null && memoModel.Price > decimal.Zero)
                        {
                            // A memo quantity of zero or less counts as one.
                            decimal qty = memoModel.Qty <= decimal.Zero ? decimal.One : memoModel.Qty;
                            if (memoModel.IType == 1)
                            {
                                // Type 1 is a per-unit surcharge scaled by the line quantity and
                                // rounded per memo, e.g. GoodsNum 2, memo price 3 and quantity 1
                                // give 6, and GoodsNum -2 gives -6.
                                AddAmt = (AddAmt + Math.Round(GoodsNum * Convert.ToDecimal(memoModel.Price) * qty, 2));
                            }
                            else
                            {//金额类型，按照默认计算需要乘以数量，即退单时应该是负值，另外按照数量计算数值带符号也是一样，但是这里需要进行处理
                                // Other memo types add a fixed amount, not scaled by quantity,
                                // that only takes the line's sign, e.g. price 5 with memo quantity
                                // 2 gives 10, or -10 when GoodsNum is -1.
                                AddAmt = (AddAmt + Convert.ToDecimal(memoModel.Price) * qty * (GoodsNum < 0 ? -1 : 1));
                            }
                        }
                    }
                }
            }
            RemarkWords = "";
            // A current-price item has its original price set to the sale price, so no discount
            // against the list price appears for it.
            if (CurFlag == 1)
            {
                GoodsPriceOrg = GoodsPrice;
                RemarkWords = "时价品";
            }
            // amtPayed1 is the sale-price amount plus surcharge, amtPayed2 the original-price
            // amount alone, and amtPayed3 the original-price amount plus surcharge; e.g. price 10,
            // original 12, quantity 2 and surcharge 6 give 26, 24 and 30.
            decimal amtPayed1 = decimal.Zero, amtPayed2 = decimal.Zero;
            decimal amtPayed3 = decimal.Zero;
            // GoodsAmount is still the value from before this call, so a line that was already
            // negative stays in return mode; then all three amounts are forced negative, e.g. -26,
            // -24 and -30 for quantity -2.
            if (GoodsNum < 0 || GoodsAmount < 0)
            {
                amtPayed1 =
                    Math.Abs(Math.Round(GoodsPrice * GoodsNum, 2)) * decimal.MinusOne
                    + Math.Abs(AddAmt) * decimal.MinusOne;
                amtPayed2 = Math.Abs(Math.Round(GoodsPriceOrg * GoodsNum, 2)) * decimal.MinusOne;
                amtPayed3 = Math.Abs(Math.Round(GoodsPriceOrg * GoodsNum, 2)) * decimal.MinusOne
                    + Math.Abs(AddAmt) * decimal.MinusOne;
            }
            else
            {
                amtPayed1 = Math.Round(GoodsPrice * GoodsNum, 2) + AddAmt;
                amtPayed2 = Math.Round(GoodsPriceOrg * GoodsNum, 2);
                amtPayed3 = Math.Round(GoodsPriceOrg * GoodsNum, 2) + AddAmt;
            }
            // Zeroing these first means a gift line ends with GoodsAmount 0 and a non-discounted
            // line ends with DscAmt 0.
            PresentAmt = decimal.Zero;
            DscAmt = decimal.Zero;
            GoodsAmount = decimal.Zero;
            if (SpecpriceFlag == 1)
            {
                RemarkWords = "特价品";
            }
            // A gift takes precedence over any discount: the full sale amount with surcharge
            // becomes the present amount and nothing is payable.
            if (PresentFlag == 1)
            {
                PresentAmt = amtPayed1;
                RemarkWords = "赠品";
            }
            else if (DscFlag == 1 && Discount > 0 && Discount < 100)
            {
                // This branch runs only for discountable lines with a Discount from 1 to 99. With
                // the parameter "2" the discount applies before the surcharge: 24 at 80 gives
                // 19.2, DscAmt 4.8 and GoodsAmount 25.2.
                if (GlobalData.SysParainfo.MemoAddAmtNotDiscount == "2")
                {
                    GoodsAmount = Math.Round((Convert.ToDecimal(amtPayed2) * Discount / 100), 2);
                    // On a return the rounded discount amount is already negative, e.g. -19.2 from
                    // -24, so DscAmt becomes -4.8 and the surcharge is added as -6, giving -25.2.
                    if (GoodsNum < 0 || GoodsAmount < 0)
                    {
                        DscAmt = ((Math.Abs(amtPayed2) - Math.Abs(GoodsAmount)) * decimal.MinusOne);
                        GoodsAmount = GoodsAmount + Math.Abs(AddAmt) * decimal.MinusOne;
                    }
                    else
                    {
                        DscAmt = (amtPayed2 - GoodsAmount);
                        GoodsAmount = GoodsAmount + AddAmt;
                    }
                }
                else
                {
                    // Otherwise the discount covers the surcharge too: 30 at 80 gives GoodsAmount
                    // 24 and DscAmt 6, or -24 and -6 on a return.
                    GoodsAmount = Math.Round((Convert.ToDecimal(amtPayed3) * Discount / 100), 2);
                    if (GoodsNum < 0 || GoodsAmount < 0)
                    {
                        DscAmt = ((Math.Abs(amtPayed3) - Math.Abs(GoodsAmount)) * decimal.MinusOne);
                    }
                    else
                    {
                        DscAmt = (amtPayed3 - GoodsAmount);
                    }
                }
                RemarkWords = "折扣";
            }
            else
            {
                // Without a gift or a valid discount, the payable amount is the sale amount plus
                // surcharge, amtPayed1.
                GoodsAmount = amtPayed1;
            }
            // ScanFlag is only ever set, never cleared, here; lines that don't match keep any
            // earlier value.
            if (GlobalData.SysParainfo.ShowScanBarCodeFlag == "2")
            {
                if (datatype == 3)
                {
                    ScanFlag = "扫描生成";
                }
            }
            // Remark texts overwrite one another in this order and the last matching flag wins;
            // only the hurry mark appends, so a special-price hurried dish reads "特价品 催菜" unless a
            // later flag replaces it.
            if (PromFlag == 1)
            {
                RemarkWords = "促销";
            }
            if (HurryFlag == 1)
            {
                RemarkWords += " 催菜";
            }
            // Auto-weighed lines replace every earlier remark, including an appended hurry mark.
            if (EditNumFlag == 1)
            {
                RemarkWords = "自动称";
            }
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.AppOrder).ToString() &&
                GoodsNum < 0)
            {
            }
            if (HangDishFlag == 1)
            {
                RemarkWords = "挂起";
            }
            if (CallDishFlag == 1)
            {
                RemarkWords = "叫起";
            }
            // Return state is checked last, so it overrides hang and call remarks.
            if (SubQty > 0)
            {//退货单
                if (SubQty == GoodsNum)
                {
                    RemarkWords = "退货";
                }
                else
                {
                    // Shows the quantity still held, e.g. GoodsNum 5 and SubQty 2 give "剩余:3";
                    // "N0" rounds fractional remainders to whole numbers.
                    RemarkWords = "剩余:" + (GoodsNum - SubQty).ToString("N0");
                }
            }
            // Storing the original amount plus surcharge here lets VisbleGdsAtOrg show the
            // original figure whenever it differs from the payable GoodsAmount.
            GoodsAmountOrgWithAdd = amtPayed3;
        }
        #endregion

        /// <summary>
        /// 点单行：套餐组合、赠送、备注状态、行标识
        /// </summary>
        private long _ComboId;
        /// <summary>
        /// Each of these row properties raises a change notification under its own name through the
        /// shared NotifyPropertyChanged helper.
        /// </summary>
        public virtual long ComboId { get { return _ComboId; } set { _ComboId = value; NotifyPropertyChanged("ComboId"); } }
        private int _IsGift;
        public virtual int IsGift { get { return _IsGift; } set { _IsGift = value; NotifyPropertyChanged("IsGift"); } }
        private int _IsSuitFlag;
        public virtual int IsSuitFlag { get { return _IsSuitFlag; } set { _IsSuitFlag = value; NotifyPropertyChanged("IsSuitFlag"); } }
        private string _MemoStatus;
        public virtual string MemoStatus { get { return _MemoStatus; } set { _MemoStatus = value; NotifyPropertyChanged("MemoStatus"); } }
        private string _guid;
        public virtual string guid { get { return _guid; } set { _guid = value; NotifyPropertyChanged("guid"); } }

        /// <summary>
        /// 点餐套餐标记（'2' 为点餐套餐）
        /// </summary>
        private char _isOrderFoodCombo;
        /// <summary>
        /// The char field starts as '\0', which is not '2', so a new line is not an order-food
        /// combo until this is set.
        /// </summary>
        public virtual char isOrderFoodCombo { get { return _isOrderFoodCombo; } set { _isOrderFoodCombo = value; NotifyPropertyChanged("isOrderFoodCombo"); } }
    }
}
