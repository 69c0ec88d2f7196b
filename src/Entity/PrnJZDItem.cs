/*
 * Holds the text for one printed ticket as a flat, serializable set of string properties, each
 * backed by a private field declared at the end of the class. Every setter stores the value and
 * then calls NotifyPropertyChanged, inherited from NewClass, with the property's own name. Nothing
 * is parsed or checked: counts, prices, amounts and times are all held as text exactly as the
 * caller passes them. Most fields start as an empty string, and a few start with fixed non-empty
 * text. There is no required order for setting them.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 小票打印类
    /// </summary>
    [Serializable]
    public class PrnJZDItem : NewClass
    {
        /// <summary>
        /// 小票标题
        /// </summary>
        public virtual string TicketTitle { get { return ticketTitle; } set { ticketTitle = value; NotifyPropertyChanged("TicketTitle"); } }
        /// <summary>
        /// 扫码标题
        /// </summary>
        public virtual string SaoMaTitle { get { return saoMaTitle; } set { saoMaTitle = value; NotifyPropertyChanged("SaoMaTitle"); } }
        /// <summary>
        /// 门店名称
        /// </summary>
        public virtual string StoreName { get { return storeName; } set { storeName = value; NotifyPropertyChanged("StoreName"); } }
        /// <summary>
        /// 台号
        /// </summary>
        public virtual string TableNo { get { return tableNo; } set { tableNo = value; NotifyPropertyChanged("TableNo"); } }
        /// <summary>
        /// 台名称
        /// </summary>
        public virtual string TableName { get { return tableName; } set { tableName = value; NotifyPropertyChanged("TableName"); } }
        /// <summary>
        /// 就餐人数
        /// </summary>
        public virtual string PersonNum { get { return personNum; } set { personNum = value; NotifyPropertyChanged("PersonNum"); } }
        /// <summary>
        /// 结算时间
        /// </summary>
        public virtual string SettleTime { get { return settleTime; } set { settleTime = value; NotifyPropertyChanged("SettleTime"); } }
        /// <summary>
        /// 开单时间
        /// </summary>
        public virtual string RegTime { get { return regTime; } set { regTime = value; NotifyPropertyChanged("RegTime"); } }
        /// <summary>
        /// 打印时间
        /// </summary>
        public virtual string PrintTime { get { return printTime; } set { printTime = value; NotifyPropertyChanged("PrintTime"); } }
        /// <summary>
        /// 整单备注
        /// </summary>
        public virtual string BillMemo { get { return billMemo; } set { billMemo = value; NotifyPropertyChanged("BillMemo"); } }
        /// <summary>
        /// 账单号
        /// </summary>
        public virtual string BillNo { get { return billNo; } set { billNo = value; NotifyPropertyChanged("BillNo"); } }
        /// <summary>
        /// SQL账单号
        /// </summary>
        public virtual string SQLBillNo { get { return sqlBillNo; } set { sqlBillNo = value; NotifyPropertyChanged("SQLBillNo"); } }
        /// <summary>
        /// 收银员No
        /// </summary>
        public virtual string ShouYinYuanNo { get { return shouYinYuanNo; } set { shouYinYuanNo = value; NotifyPropertyChanged("ShouYinYuanNo"); } }
        /// <summary>
        /// 收银员
        /// </summary>
        public virtual string ShouYinYuanName { get { return shouYinYuanName; } set { shouYinYuanName = value; NotifyPropertyChanged("ShouYinYuanName"); } }
        /// <summary>
        /// 消费时间
        /// </summary>
        public virtual string XiaoFeiTimeLen { get { return xiaoFeiTimeLen; } set { xiaoFeiTimeLen = value; NotifyPropertyChanged("XiaoFeiTimeLen"); } }
        /// <summary>
        /// 叫起/骑手
        /// </summary>
        public virtual string JiaoWmr { get { return jiaoWmr; } set { jiaoWmr = value; NotifyPropertyChanged("JiaoWmr"); } }
        /// <summary>
        /// 外卖订号
        /// </summary>
        public virtual string WaiMaiDh { get { return waiMaiDh; } set { waiMaiDh = value; NotifyPropertyChanged("WaiMaiDh"); } }
        /// <summary>
        /// 外卖地址
        /// </summary>
        public virtual string WaiMaiDz { get { return waiMaiDz; } set { waiMaiDz = value; NotifyPropertyChanged("WaiMaiDz"); } }
        /// <summary>
        /// 服务员
        /// </summary>
        public virtual string WaiterName { get { return waiterName; } set { waiterName = value; NotifyPropertyChanged("WaiterName"); } }
        /// <summary>
        /// 自定义列H1
        /// </summary>
        public virtual string UserDefineH1 { get { return userDefineH1; } set { userDefineH1 = value; NotifyPropertyChanged("UserDefineH1"); } }
        /// <summary>
        /// 自定义列H2
        /// </summary>
        public virtual string UserDefineH2 { get { return userDefineH2; } set { userDefineH2 = value; NotifyPropertyChanged("UserDefineH2"); } }
        /// <summary>
        /// 自定义列H3
        /// </summary>
        public virtual string UserDefineH3 { get { return userDefineH3; } set { userDefineH3 = value; NotifyPropertyChanged("UserDefineH3"); } }
        /// <summary>
        /// 自定义列H4
        /// </summary>
        public virtual string UserDefineH4 { get { return userDefineH4; } set { userDefineH4 = value; NotifyPropertyChanged("UserDefineH4"); } }
        /// <summary>
        /// 自定义列H5
        /// </summary>
        public virtual string UserDefineH5 { get { return userDefineH5; } set { userDefineH5 = value; NotifyPropertyChanged("UserDefineH5"); } }
        /// <summary>
        /// 自定义列H6
        /// </summary>
        public virtual string UserDefineH6 { get { return userDefineH6; } set { userDefineH6 = value; NotifyPropertyChanged("UserDefineH6"); } }
        /// <summary>
        /// 标头
        /// </summary>
        public virtual string BiaoTou { get { return biaoTou; } set { biaoTou = value; NotifyPropertyChanged("BiaoTou"); } }
        /// <summary>
        /// 序号
        /// </summary>
        public virtual string XuHao { get { return xuHao; } set { xuHao = value; NotifyPropertyChanged("XuHao"); } }
        /// <summary>
        /// 菜品名称
        /// </summary>
        public virtual string DishName { get { return dishName; } set { dishName = value; NotifyPropertyChanged("DishName"); } }
        /// <summary>
        /// 点菜数量
        /// </summary>
        public virtual string DishNums { get { return dishNums; } set { dishNums = value; NotifyPropertyChanged("DishNums"); } }
        /// <summary>
        /// 菜品单位
        /// </summary>
        public virtual string DishUnit { get { return dishUnit; } set { dishUnit = value; NotifyPropertyChanged("DishUnit"); } }
        /// <summary>
        /// 菜品单价
        /// </summary>
        public virtual string DishPrice { get { return dishPrice; } set { dishPrice = value; NotifyPropertyChanged("DishPrice"); } }
        /// <summary>
        /// 菜品单价+加料
        /// </summary>
        public virtual string DishActPrice { get { return dishActPrice; } set { dishActPrice = value; NotifyPropertyChanged("DishActPrice"); } }
        /// <summary>
        /// Vip菜品价
        /// </summary>
        public virtual string DishVipPrice { get { return dishVipPrice; } set { dishVipPrice = value; NotifyPropertyChanged("DishVipPrice"); } }
        /// <summary>
        /// 菜品金额
        /// </summary>
        public virtual string DishAmount { get { return dishAmount; } set { dishAmount = value; NotifyPropertyChanged("DishAmount"); } }
        /// <summary>
        /// 原始菜品金额
        /// </summary>
        public virtual string OrgDishAmount { get { return orgDishAmount; } set { orgDishAmount = value; NotifyPropertyChanged("OrgDishAmount"); } }
        /// <summary>
        /// 菜品备注
        /// </summary>
        public virtual string DishMemo { get { return dishMemo; } set { dishMemo = value; NotifyPropertyChanged("DishMemo"); } }
        /// <summary>
        /// 优惠前金额
        /// </summary>
        public virtual string SumAmount { get { return sumAmount; } set { sumAmount = value; NotifyPropertyChanged("SumAmount"); } }
        /// <summary>
        /// 总金额
        /// </summary>
        public virtual string TotalAmount { get { return totalAmount; } set { totalAmount = value; NotifyPropertyChanged("TotalAmount"); } }
        /// <summary>
        /// 总数量
        /// </summary>
        public virtual string TotalQty { get { return totalQty; } set { totalQty = value; NotifyPropertyChanged("TotalQty"); } }
        /// <summary>
        /// 总优惠
        /// </summary>
        public virtual string MenberTotalDscAmt { get { return menberTotalDscAmt; } set { menberTotalDscAmt = value; NotifyPropertyChanged("MenberTotalDscAmt"); } }
        /// <summary>
        /// 退货金额
        /// </summary>
        public virtual string RetTotalAmount { get { return retTotalAmount; } set { retTotalAmount = value; NotifyPropertyChanged("RetTotalAmount"); } }
        /// <summary>
        /// 人均消费
        /// </summary>
        public virtual string AvgAmount { get { return avgAmount; } set { avgAmount = value; NotifyPropertyChanged("AvgAmount"); } }
        /// <summary>
        /// 送赠
        /// </summary>
        public virtual string SendAmount { get { return sendAmount; } set { sendAmount = value; NotifyPropertyChanged("SendAmount"); } }
        /// <summary>
        /// 折扣
        /// </summary>
        public virtual string DisCountAmount { get { return disCountAmount; } set { disCountAmount = value; NotifyPropertyChanged("DisCountAmount"); } }
        /// <summary>
        /// 挂账
        /// </summary>
        public virtual string NoPayAmount { get { return noPayAmount; } set { noPayAmount = value; NotifyPropertyChanged("NoPayAmount"); } }
        /// <summary>
        /// 服务费
        /// </summary>
        public virtual string OtherAmt { get { return otherAmt; } set { otherAmt = value; NotifyPropertyChanged("OtherAmt"); } }
        /// <summary>
        /// 优惠汇总
        /// </summary>
        public virtual string SumYh { get { return sumYh; } set { sumYh = value; NotifyPropertyChanged("SumYh"); } }
        /// <summary>
        /// 应收款
        /// </summary>
        public virtual string MustPay { get { return mustPay; } set { mustPay = value; NotifyPropertyChanged("MustPay"); } }
        /// <summary>
        /// 支付方式
        /// </summary>
        public virtual string PayType { get { return payType; } set { payType = value; NotifyPropertyChanged("PayType"); } }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public virtual string VipCardNo { get { return vipCardNo; } set { vipCardNo = value; NotifyPropertyChanged("VipCardNo"); } }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public virtual string VipName { get { return vipName; } set { vipName = value; NotifyPropertyChanged("VipName"); } }
        /// <summary>
        /// 会员电话
        /// </summary>
        public virtual string VipMobileNo { get { return vipMobileNo; } set { vipMobileNo = value; NotifyPropertyChanged("VipMobileNo"); } }
        /// <summary>
        /// 会员等级
        /// </summary>
        public virtual string VipSort { get { return vipSort; } set { vipSort = value; NotifyPropertyChanged("VipSort"); } }
        /// <summary>
        /// 本次积分
        /// </summary>
        public virtual string VipBCJiFen { get { return vipBCJiFen; } set { vipBCJiFen = value; NotifyPropertyChanged("VipBCJiFen"); } }
        /// <summary>
        /// 会员卡余额
        /// </summary>
        public virtual string VipCardYe { get { return vipCardYe; } set { vipCardYe = value; NotifyPropertyChanged("VipCardYe"); } }
        /// <summary>
        /// 累计积分
        /// </summary>
        public virtual string VipLJJiFen { get { return vipLJJiFen; } set { vipLJJiFen = value; NotifyPropertyChanged("VipLJJiFen"); } }
        /// <summary>
        /// 签名
        /// </summary>
        public virtual string SignName { get { return signName; } set { signName = value; NotifyPropertyChanged("SignName"); } }
        /// <summary>
        /// 自定义E1
        /// </summary>
        public virtual string UserDefineE1 { get { return userDefineE1; } set { userDefineE1 = value; NotifyPropertyChanged("UserDefineE1"); } }
        /// <summary>
        /// 自定义E2
        /// </summary>
        public virtual string UserDefineE2 { get { return userDefineE2; } set { userDefineE2 = value; NotifyPropertyChanged("UserDefineE2"); } }
        /// <summary>
        /// 自定义E3
        /// </summary>
        public virtual string UserDefineE3 { get { return userDefineE3; } set { userDefineE3 = value; NotifyPropertyChanged("UserDefineE3"); } }
        /// <summary>
        /// 自定义E4
        /// </summary>
        public virtual string UserDefineE4 { get { return userDefineE4; } set { userDefineE4 = value; NotifyPropertyChanged("UserDefineE4"); } }
        /// <summary>
        /// 自定义E5
        /// </summary>
        public virtual string UserDefineE5 { get { return userDefineE5; } set { userDefineE5 = value; NotifyPropertyChanged("UserDefineE5"); } }
        /// <summary>
        /// 自定义E6
        /// </summary>
        public virtual string UserDefineE6 { get { return userDefineE6; } set { userDefineE6 = value; NotifyPropertyChanged("UserDefineE6"); } }
        /// <summary>
        /// 外卖序号
        /// </summary>
        public virtual string WaiMaiSort { get { return waiMaiSort; } set { waiMaiSort = value; NotifyPropertyChanged("WaiMaiSort"); } }
        /// <summary>
        /// ProductType and the five properties after it follow the same pattern as those above.
        /// Each setter stores into its backing field and then notifies with the property name
        /// written as a string literal. The compiler does not tie that literal to the property, so
        /// renaming ProductType without editing "ProductType" would raise a name that listeners no
        /// longer watch.
        /// </summary>
        public virtual string ProductType { get { return productType; } set { productType = value; NotifyPropertyChanged("ProductType"); } }
        /// <summary>
        /// Like TableNo and PersonNum, DishDiscount does not start empty. Its initial text comes
        /// from the field initializer further down and stays in place until a caller assigns a
        /// value.
        /// </summary>
        public virtual string DishDiscount { get { return dishDiscount; } set { dishDiscount = value; NotifyPropertyChanged("DishDiscount"); } }
        /// <summary>
        /// BillDiscount has a separate backing field from DishDiscount, so setting one leaves the
        /// other at whatever it held before.
        /// </summary>
        public virtual string BillDiscount { get { return billDiscount; } set { billDiscount = value; NotifyPropertyChanged("BillDiscount"); } }
        /// <summary>
        /// ServiceAmt is stored independently of OtherAmt. Setting one never updates the other, so
        /// a caller that needs both filled must assign each one.
        /// </summary>
        public virtual string ServiceAmt { get { return serviceAmt; } set { serviceAmt = value; NotifyPropertyChanged("ServiceAmt"); } }
        /// <summary>
        /// MinSaleDiffAmt is stored exactly as given, because the setter does no arithmetic. For
        /// example, passing "8.00" stores "8.00", and passing "8" stores "8".
        /// </summary>
        public virtual string MinSaleDiffAmt { get { return minSaleDiffAmt; } set { minSaleDiffAmt = value; NotifyPropertyChanged("MinSaleDiffAmt"); } }
        /// <summary>
        /// VipPriceTotal is independent of DishVipPrice. The class never sums per-dish values into
        /// a total, so the caller has to keep the two consistent.
        /// </summary>
        public virtual string VipPriceTotal { get { return vipPriceTotal; } set { vipPriceTotal = value; NotifyPropertyChanged("VipPriceTotal"); } }

        /// <summary>
        /// Backing fields start at the empty string, so the getters of an untouched instance return
        /// "" rather than null. A setter still accepts null, after which its getter returns null.
        /// Under [Serializable] runtime serialization these private fields, not the properties, are
        /// what get written, so renaming a field changes the serialized form.
        /// </summary>
        private string ticketTitle = "";
        private string saoMaTitle = "";
        private string storeName = "";
        /// <summary>
        /// tableNo starts with fixed non-empty text instead of "". TableNo therefore returns that
        /// text on any instance where it was never assigned, and a check for an empty table number
        /// will not match by default.
        /// </summary>
        private string tableNo = "5CfR_YP6gVpoE9xx6cuDkG7[8]_aXG2WbwdeEwS15vbawkVmDh7gJJmFXRA";
        private string tableName = "";
        /// <summary>
        /// personNum also starts non-empty, with its own fixed text, so PersonNum is not empty on a
        /// fresh instance.
        /// </summary>
        private string personNum = "5CfR_YP6gVpoE9xx6cuDkG7";
        /// <summary>
        /// Times are kept as text with no DateTime conversion, so their format is whatever the
        /// caller supplies.
        /// </summary>
        private string settleTime = "";
        private string regTime = "";
        private string printTime = "";
        private string billMemo = "";
        /// <summary>
        /// billNo and sqlBillNo are separate fields with no link between them. Assigning BillNo
        /// leaves SQLBillNo unchanged, and the reverse holds too.
        /// </summary>
        private string billNo = "";
        private string sqlBillNo = "";
        private string shouYinYuanNo = "";
        private string shouYinYuanName = "";
        /// <summary>
        /// xiaoFeiTimeLen is not computed from regTime and settleTime. The class keeps whatever
        /// duration text is assigned, or "" if none is.
        /// </summary>
        private string xiaoFeiTimeLen = "";
        private string jiaoWmr = "";
        private string waiMaiDh = "";
        private string waiMaiDz = "";
        private string waiterName = "";
        /// <summary>
        /// The six userDefineH fields, like the six userDefineE fields further down, are plain text
        /// slots with no relation to each other. Each stays empty until its own property is set.
        /// </summary>
        private string userDefineH1 = "";
        private string userDefineH2 = "";
        private string userDefineH3 = "";
        private string userDefineH4 = "";
        private string userDefineH5 = "";
        private string userDefineH6 = "";
        private string biaoTou = "";
        private string xuHao = "";
        /// <summary>
        /// dishName through dishMemo hold a single set of dish values. The class has no collection,
        /// so several dishes need several instances or repeated reassignment.
        /// </summary>
        private string dishName = "";
        private string dishNums = "";
        private string dishUnit = "";
        private string dishPrice = "";
        private string dishActPrice = "";
        private string dishVipPrice = "";
        private string dishAmount = "";
        private string orgDishAmount = "";
        private string dishMemo = "";
        /// <summary>
        /// The totals from sumAmount to mustPay are unrelated strings, and no property derives one
        /// from another. For example, setting SumAmount to "100" and SumYh to "20" leaves MustPay
        /// at whatever was last assigned, not "80".
        /// </summary>
        private string sumAmount = "";
        private string totalAmount = "";
        private string totalQty = "";
        private string menberTotalDscAmt = "";
        private string retTotalAmount = "";
        /// <summary>
        /// avgAmount is not derived from totalAmount and personNum. A total of "300" with PersonNum
        /// set to "4" still leaves AvgAmount at "" unless "75" is assigned.
        /// </summary>
        private string avgAmount = "";
        private string sendAmount = "";
        private string disCountAmount = "";
        private string noPayAmount = "";
        private string otherAmt = "";
        private string sumYh = "";
        private string mustPay = "";
        private string payType = "";
        private string vipCardNo = "";
        private string vipName = "";
        private string vipMobileNo = "";
        private string vipSort = "";
        /// <summary>
        /// vipBCJiFen and vipLJJiFen are stored separately, and the class never adds the first into
        /// the second.
        /// </summary>
        private string vipBCJiFen = "";
        private string vipCardYe = "";
        private string vipLJJiFen = "";
        private string signName = "";
        private string userDefineE1 = "";
        private string userDefineE2 = "";
        private string userDefineE3 = "";
        private string userDefineE4 = "";
        private string userDefineE5 = "";
        private string userDefineE6 = "";
        private string waiMaiSort = "";
        private string productType = "";
        /// <summary>
        /// Every new instance receives this fixed text through the field initializer. A caller that
        /// wants an empty dish discount must assign "" explicitly.
        /// </summary>
        private string dishDiscount = "MmreUraDaRC4Na6Ss5SAdd1SN5J184Pbk1Syk3y3uyRTu6";
        /// <summary>
        /// billDiscount's initializer is exactly the same text as dishDiscount's, but the two
        /// fields are independent after construction.
        /// </summary>
        private string billDiscount = "MmreUraDaRC4Na6Ss5SAdd1SN5J184Pbk1Syk3y3uyRTu6";
        private string serviceAmt = "";
        private string minSaleDiffAmt = "";
        /// <summary>
        /// vipPriceTotal is the last backing field. Adding a value means adding a field here and a
        /// property above whose notify string matches the property name.
        /// </summary>
        private string vipPriceTotal = "";
    }
}
