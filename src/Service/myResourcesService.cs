/*
 * Collects fixed text for receipts: print fragments such as separators and titles, and the names
 * of receipt template items grouped by header, body and footer. A changed value no longer equals
 * the item names saved in existing templates. Because these are const, each value is compiled into
 * the code that uses it. UserActionLogService holds the one writable piece, the receipt tip text.
 */
namespace ZalroDex.Service
{
    /// <summary>
    /// 自定义结账单模板的项目名（PrnItemSet.sItemName）和打印用文字
    /// </summary>
    public static class myResourcesService
    {
        //打印用文字
        public const string BlankStr = " ";
        /// <summary>
        /// A bare line feed, which ESC/POS printers take as print and feed one line.
        /// </summary>
        public const string PrnBreakLineStr = "\n";
        /// <summary>
        /// Full-width colon; under a GBK-type ANSI code page it encodes to two bytes, where an
        /// ASCII colon takes one.
        /// </summary>
        public const string PrnColonStr = "：";
        public const string PrnNumTimes = "次)";
        /// <summary>
        /// Uses an ASCII colon, unlike PrnColonStr.
        /// </summary>
        public const string PrnTickRep = "找零:";
        public const string BillNoPreTitle = "0";
        public const string BillPreNoTitleBefore = "预结单";
        /// <summary>
        /// Same title text as BillPreNoTitleBefore, wrapped in ASCII parentheses.
        /// </summary>
        public const string PrnTicketHeadTitle = "(预结单)";
        public const string English_PrnTicketHeadTitle = "RECEIPT";
        public const string PrnVipSaleTip = "会员价优惠";
        public const string PrnVipSaleDscBefore = "本单会员优惠";
        /// <summary>
        /// Holds 元, the yuan unit.
        /// </summary>
        public const string PrnVipSaleDscAfter = "元";

        //表头
        public const string BillNoTitle = "单号标题";
        public const string PrnTicketHead = "小票头自定义信息";
        public const string PrnTicketSaomaTitleKey = "扫码领取标题";
        public const string BillNoPreKey = "店铺简称";
        public const string PrnTickTableNo = "桌台号";
        public const string PrnTicketTableQRCodeSerialNoKey = "桌台码单号";
        public const string PrnTickTableName = "桌台名称";
        public const string PrnTickPersonNum = "客流人数";
        public const string PrnTickWaiterName = "服务员";
        public const string PrnTickCreateDateTime = "单据时间";
        public const string PrnTickCreateDateTimeQuit = "退菜单据时间";
        public const string PrnTickCreateDateTimeSale = "下单单据时间";
        public const string PrnTickCurDateTime = "当前时间";
        public const string PrnTickBillNo = "单据编号";
        public const string PrnTickLocalBillNo = "本地单据编号";
        public const string PrnTickOperCode = "收银员编号";
        public const string PrnTickOperName = "收银员名称";
        public const string PrnTickSaleMinutes = "就餐分钟数";
        public const string PrnTickToGoCustomer = "外带人";
        public const string PrnTickToGoTel = "外带人电话";
        public const string PrnTickToGoAddress = "外带人地址";
        public const string PrnTickTakeOutSort = "打包机编号";
        public const string PrnTickRemark = "备注";

        //表体
        public const string PrnTickRowNo = "序号";
        public const string PrnTickProdName = "商品名称";
        public const string PrnTickQty = "商品数量";
        public const string PrnTickUnit = "商品单位";
        public const string PrnTickPriceOrg = "商品原价";
        public const string PrnTickPrice = "商品折扣价";
        public const string PrnTickRealPrice = "商品实际单价";
        public const string PrnTickMemberPrice = "商品会员价";
        public const string PrnTickProdAmt = "商品金额";
        /// <summary>
        /// The value, not the member name, is what counts: PrnTableQRCODE stands for the body item
        /// 商品实收金额.
        /// </summary>
        public const string PrnTableQRCODE = "商品实收金额";
        public const string PrnTickProdSaleMemo = "商品做法";
        public const string PrnTickDiscount = "商品折扣";
        /// <summary>
        /// Item names for a separator line and a line break.
        /// </summary>
        public const string PrnDelim = "分隔线";
        public const string PrnCRN = "换行";

        //表尾
        public const string PrnTickProdAmount = "小计数量";
        public const string PrnTickTotalAmtQuit = "小计原价应收总额";
        public const string PrnTickTotalAmtQuitOrg = "退菜小计原价应收总额";
        public const string PrnTickTotalAmt = "小计应收总额";
        public const string PrnTickTotalAmtVip = "会员折扣优惠总额";
        public const string PrnTickTotalAmtVipPrice = "会员价应收总额";
        public const string PrnTickTotalPersonSaleAmt = "人均消费";
        public const string PrnTickTotalPresentAmt = "赠送总额";
        public const string PrnTickTotalDscAmt = "优惠金额";
        public const string PrnTickTotalDecAmt = "抹零金额";
        public const string PrnTickTotalOtherAmt = "服务费";
        public const string PrnTickTotalReportTotalDscAmt = "合计优惠总额";
        public const string PrnTickTotalRRAmt = "实收金额";
        public const string PrnTickSalePayWayList = "支付方式";
        public const string PrnTickMemberNo = "会员卡号";
        public const string PrnTickMemberName = "会员姓名";
        public const string PrnTickMemberTel = "会员电话";
        public const string PrnTickMemberID = "会员类型";
        public const string PrnTickMemberInter = "本次积分";
        public const string PrnTickMemberBlance = "会员余额";
        public const string PrnTickMemberIntegral = "会员积分";
        public const string PrnTicketTip = "小票提示";
        public const string PrnTickProdTypeTotalSaleAmt = "分类合计销售额";
        /// <summary>
        /// Likewise PrnTickProdTypeTotalQty holds the item name 整单统一折扣.
        /// </summary>
        public const string PrnTickProdTypeTotalQty = "整单统一折扣";
        public const string PrnTickPackingFee = "打包费";
        public const string PrnTickMiniSaleDiffAmt = "最低消费差价";
    }

    /// <summary>
    /// 小票提示语（结账单模板“小票提示”项打印）
    /// </summary>
    public static class UserActionLogService
    {
        /// <summary>
        /// Static and writable, and empty until something assigns it; every later read sees the
        /// last value assigned.
        /// </summary>
        public static string PrnTicketTip = string.Empty;
    }
}
