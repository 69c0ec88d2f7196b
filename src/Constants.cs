public static partial class Constants {
    /// <summary>
    /// Declared static but not const or readonly, so this and every field below is a single
    /// process-wide value that any code can reassign at runtime, and later readers see the latest
    /// assignment. Its initial text ends with a slash, so a relative path can be appended to it
    /// directly.
    /// </summary>
    public static string SERVER_URL = "http://localhost:8039/";
    /// <summary>
    /// Holds a user-facing label in Chinese rather than an address or a Sysparms key, so it is text
    /// to display, not something to pass where a URI is expected.
    /// </summary>
    public static string SERVER_DOMAIN_NAME = "服务器地址";
    public static string DefaultDomainName = "正式环境";
    public static string RegisterURI = "no";
    /// <summary>
    /// The base addresses in this group end differently. This one ends with a slash, while the
    /// take-out address on the next line does not, so code that joins a path onto them has to add
    /// or omit the separator field by field.
    /// </summary>
    public static string DownImgURI = "http://203.0.113.10:9301/";
    public static string TakeOutURI = "http://203.0.113.10:9100/sz";
    public static string PosSSOURI = "http://192.168.1.200:8020/";
    /// <summary>
    /// Starts out with the same text as the field above, but the two are separate fields.
    /// Reassigning one leaves the other unchanged.
    /// </summary>
    public static string PosSSOURI_ZX = "http://192.168.1.200:8020/";
    /// <summary>
    /// Fields used as Sysparms keys hold their own name, so each setting has its own row.
    /// </summary>
    public static string LAST_LOGIN_ID = "";
    /// <summary>
    /// These key fields are static fields, not constants. They therefore cannot be used as constant
    /// case labels in a switch or as attribute arguments, and have to be compared with ordinary
    /// string equality instead.
    /// </summary>
    public static string LAST_LOGIN_USER_ID = "LAST_LOGIN_USER_ID";
    public static string LAST_LOGIN_USER_CODE = "LAST_LOGIN_USER_CODE";
    public static string LAST_LOGIN_USER_NAME = "LAST_LOGIN_USER_NAME";
    public static string LAST_LOGIN_STORE_ID = "LAST_LOGIN_STORE_ID";
    public static string LAST_LOGIN_STORE_NAME = "LAST_LOGIN_STORE_NAME";
    public static string LAST_LOGIN_STORE_CODE = "LAST_LOGIN_STORE_CODE";
    public static string LAST_LOGIN_PARENT_STORE_ID = "LAST_LOGIN_PARENT_STORE_ID";
    public static string LAST_ORDER_NO = "LAST_ORDER_NO";
    public static string LAST_ORDER_DATE = "LAST_ORDER_DATE";
    public static string LAST_LOGIN_CODE = "";
    public static string LAST_LOGIN_PW = "LAST_LOGIN_PW";
    public static string LAST_LOGIN_SHORT = "LAST_LOGIN_SHORT";
    public static string LAST_LOGIN_ACCOUNT = "LAST_LOGIN_ACCOUNT";
    public static string LAST_TABLE_NO = "LAST_TABLE_NO";
    public static string LAST_LOGIN_ADMINFLAG = "LAST_LOGIN_ADMINFLAG";
    public static string LAST_LOGIN_PERMISSION = "LAST_LOGIN_PERMISSION";
    public static string LAST_LOGIN_SUPERADMIN = "LAST_LOGIN_SUPERADMIN";
    public static string CASHIER_AUTHORITY = "CASHIER_AUTHORITY";
    public static string SHORT_CUT_KEY = "";
    public static string Para_Set = "Para_Set";
    public static string DEVICE_CODE = "DEVICE_CODE";
    public static string DEVICE_ID = "DEVICE_ID";
    public static string ToGoUser_SET = "ToGoUser_SET";
    public static string Discount_SET = "Discount_SET";
    public static string ICCARD_AUTH_CODE = "ICCARD_AUTH_CODE";
    public static string SHOW_GOODS_COUNT = "SHOW_GOODS_COUNT";
    /// <summary>
    /// Unlike the key fields around it, this holds numeric text instead of its own name, so it is a
    /// value rather than a key. A caller needing a number has to parse it; int.Parse on it yields
    /// 4.
    /// </summary>
    public static string SHOW_GOODS_ROW_COUNT = "4";
    public static string SHOW_TABLE_COUNT = "SHOW_TABLE_COUNT";
    /// <summary>
    /// Again a number stored as text rather than a key name. Parsing it yields 20.
    /// </summary>
    public static string SHOW_TABLE_ROW_COUNT = "20";
    /// <summary>
    /// A dotted version number held as a string. Ordinary string ordering compares it character by
    /// character, so two such versions only sort like numbers while each part has the same digit
    /// count.
    /// </summary>
    public static string DB_VERSION = "2.00";
    public static string VipPayAuthFlag = "VipPayAuthFlag";
    public static string DeliverGetSmsFlag = "DeliverGetSmsFlag";
    /// <summary>
    /// A year-month-day text, not a key. Every part is zero-padded to a fixed width, so ordinal
    /// comparison of two such strings orders them the same way as the dates they spell.
    /// </summary>
    public static string LastDBVACUUMDate = "2014-01-01";
    /// <summary>
    /// Written as host, port and path with no scheme, unlike SERVER_URL. It cannot be parsed as an
    /// absolute URI until a scheme is placed in front of it.
    /// </summary>
    public static string AlternateDomainName = "192.168.1.200:8039/";
    /// <summary>
    /// Static field initializers run in the order they appear, so this copies the reference
    /// SERVER_URL holds at type initialization. A later reassignment of SERVER_URL does not change
    /// this field, so the two must be kept in step by whatever code assigns them.
    /// </summary>
    public static string LastDomainName = SERVER_URL;
    public static string WMURL = "http://wm.example/WManage/";
    /// <summary>
    /// Another base address without a trailing slash, so any API path joined onto it needs its own
    /// leading slash.
    /// </summary>
    public static string ShouQianBa_URI = "https://openapi.wosai.cn";
    public static string WOSAI_TERMINAL_SN = "WOSAI_TERMINAL_SN";
    public static string WOSAI_TERMINAL_KEY = "WOSAI_TERMINAL_KEY";
    public static string T0_MODE = "T0_MODE";
    public static string vendorcode = "";
    public static string TAKEOUT_ID = "";
    public static string TAKEOUT_PWD = "";
    public static string SplitHour = "SplitHour";
    public static string PAYMENT_PLAT_FORM = "PAYMENT_PLAT_FORM";
    public static string SHOW_TABLE_MODE = "SHOW_TABLE_MODE";
    public static string STORE_IP = "192.168.1.200";
    /// <summary>
    /// The port is held as text, while socket and endpoint APIs take an integer port. It has to be
    /// parsed first, and IPEndPoint rejects values outside 0 to 65535.
    /// </summary>
    public static string STORE_PORT = "9001";
    public static string SAME_PRINT_FlAG = "SAME_PRINT_FlAG";
    /// <summary>
    /// Holds a digit as text instead of its own name, so it is a value rather than a Sysparms key.
    /// PRODUCT_SORTBY further down follows the same pattern.
    /// </summary>
    public static string TAKEOUT_FLAG = "0";
    public static string RECHARGE_FLAG = "RECHARGE_FLAG";
    public static string PAY_FLAG = "PAY_FLAG";
    public static string HasTerminalType = "HasTerminalType";
    public static string NORVANO_SHOPID = "";
    public static string MIN_DISCOUNT = "MIN_DISCOUNT";
    public static string SYSPARMS_EXCHG_TIME = "SYSPARMS_EXCHG_TIME";
    public static string MEMBER_RECHARGE_PRINT = "MEMBER_RECHARGE_PRINT";
    public static string MEMBER_RECHARGE_PRINTCOUNT = "MEMBER_RECHARGE_PRINTCOUNT";
    public static string MemberSelectStatusFlag = "MemberSelectStatusFlag";
    public static string PRODUCT_SORTBY = "2";
    public static string PRODUCT_CHANGE_PRINT = "PRODUCT_CHANGE_PRINT";
    public static string PRODUCT_COPY_PRINT = "PRODUCT_COPY_PRINT";
    public static string TOGO_PRINT = "TOGO_PRINT";
    public static string MEMBER_ZF_PRINT = "MEMBER_ZF_PRINT";
    public static string HANDOVER_SUMMARY_PRINT = "HANDOVER_SUMMARY_PRINT";
    public static string HandOverPrintALLType = "HandOverPrintALLType";
    public static string HandOverPrintALLProduct = "HandOverPrintALLProduct";
    public static string HANDOVER_TYPE_PRINT = "HANDOVER_TYPE_PRINT";
    public static string HANDOVER_RETIRE_PRINT = "HANDOVER_RETIRE_PRINT";
    public static string HANDOVER_PRODUCT_SORT = "HANDOVER_PRODUCT_SORT";
    public static string RECEIPT_PRINT_FLAG = "shutdown";
    public static string DEPOSITINPUT_PRINT_FLAG = "DEPOSITINPUT_PRINT_FLAG";
    public static string PRINT_SUITDETAIL_FLAG = "PRINT_SUITDETAIL_FLAG";
    public static string MAIN_MACHINE = "MAIN_MACHINE";
    public static string LAST_REQUEST_TIME = "LAST_REQUEST_TIME";
    public static string MASTER_MACH_NO = "MASTER_MACH_NO";
    /// <summary>
    /// Short payment-type codes used as values, not keys. All eleven codes from here through
    /// PAY_MEMBER_OVER are distinct, so each code identifies one payment kind, and every one except
    /// the last is two letters long.
    /// </summary>
    public static string PAY_CASH = "CA";
    public static string PAY_MEMBER_CARD = "SZ";
    public static string PAY_GIFT = "GF";
    public static string PAY_BANK = "GN";
    public static string PAY_WECHAT = "WX";
    public static string PAY_ALIPAY = "AL";
    public static string PAY_ONLINE = "ON";
    public static string PAY_POINT_AMT = "JF";
    public static string PAY_FAVOURABLE = "KY";
    public static string PAY_DEC = "KC";
    public static string PAY_MEMBER_OVER = "ZBYE";
    /// <summary>
    /// A WPF pack URI. The application authority names the local package, and the part ending in
    /// ";component/" locates a resource compiled into that assembly, so the image must be built
    /// into it as a resource for loading to succeed.
    /// </summary>
    public static string DorreliaIconPath = "pack://application:,,,/ZalroDex;component/Images/iconZALRATRA.png";
    public static string NAME_MAIN_BAR_DOCK_PANEL = "MainBarDockPanel";
    public static string SPEC_PRICE_JOIN_FLAG = "SPEC_PRICE_JOIN_FLAG";
    public static string PROM_JOIN_FLAG = "PROM_JOIN_FLAG";
    /// <summary>
    /// Single-letter type codes that differ from each other and from every payment code above, so
    /// comparing a stored value against either group cannot produce a cross match.
    /// </summary>
    public static string PAYTYPE_REVERVE = "P";
    public static string PAYTYPE_DEPOSIT = "D";
    /// <summary>
    /// Must stay above PaymentChangeOverFlow. Static fields initialize top to bottom and that
    /// message reads this value, so if this line came later the message would be built from the
    /// default 0.
    /// </summary>
    public static int MAX_CHANGE_AMT = 100;
    /// <summary>
    /// The decimal(int) constructor gives an exact integral value with no fractional digits, here
    /// 9,999,999. Being a mutable static, it cannot be used where a compile-time constant is
    /// required.
    /// </summary>
    public static decimal MaxPriceNumber = new decimal(9999999);
    public static string ExternalIPAddress = "ExternalIPAddress";
    public static int HttpTimeOut = 10;
    public static string LePosPayURL1 = "LePosPayURL1";
    public static string LePosPayURL2 = "LePosPayURL2";
    public static string LePosPayURL3 = "LePosPayURL3";
    public static string PayPlugIn_Setup = "PayPlugIn_Setup";
    public static string PreventComgetdata = "PreventComgetdata";
    public static string StopWXPayRegFlag = "StopWXPayRegFlag";
    public static string PackageProduct = "";
    public static string DisableWPFTabletSupport = "DisableWPFTabletSupport";
    public static string SysAuthWarning = "";
    public static string CancelAllComfirmation = "";
    public static string ModulePermitWarning = "";
    public static string ParaSetDrawerNotSetWarning = "";
    public static string PaymentPartWarning = "";
    public static string PaymentCancelWarning = "";
    public static string PaymentVipCardWarning = "";
    public static string CashierWithdrawWarning = "";
    public static string PaymentHigherZero = "";
    public static string PaymentNotZero = "";
    public static string PaymentReOverFlowWarning = "";
    /// <summary>
    /// Built once at type initialization by concatenating the Chinese prefix with
    /// MAX_CHANGE_AMT.ToString(), so the text ends in 100. Reassigning MAX_CHANGE_AMT later does
    /// not rebuild this string, so the two have to be updated together.
    /// </summary>
    public static string PaymentChangeOverFlow = "找零不允许超过" + MAX_CHANGE_AMT.ToString();
    public static string PaymentPayOKWarning = "";
    public static string TempPaymentPayOKWarning = "";
    public static string BankCardCodeInput = "";
    public static string PaymentPayHigherDuein = "";
    public static string OfflineExecutionWaning = "";
    public static string ParaSetDisplayNotSetWarning = "";
    public static string PaymentSetWarning = "";
    public static string AliPayCodeInput = "";
    public static string WeChatCodeInput = "";
    public static string NumberLowerZeroWarning = "";
    public static string NumberLowerOrEqualZeroWarning = "";
    public static string PriceLowerZeroWarning = "";
    public static string WelcomeSettleValue = "";
    public static string WelcomeSettleDiscount = "";
    public static string WelcomePaymentSettleDiscount = "";
    public static string WelcomeSettleNumber = "";
    public static string WelcomeSettleDecAmount = "";
    /// <summary>
    /// From here on, most fields hold finished Chinese prompt and warning text rather than keys.
    /// Each is evaluated once when the type initializes, and since none of them are constants,
    /// assigning a new string changes what every later reader gets.
    /// </summary>
    public static string WelcomeMemberReturnAmount = "可退余额";
    public static string WelcomeSelectTableNo = "按台次结";
    public static string WelcomePriceChange = "特价改价";
    public static string WelcomeEditNumFlag = "编辑数量";
    public static string WelcomeTableRefundProduct = "台次退菜";
    public static string WelcomeInputAccount = "请输入账号";
    public static string PaymentDiscountWarning = "";
    public static string PaymentSettleAuth = "";
    public static string PaymentSettleDecAmountAuth = "";
    public static string PaymentSettleAuthSuccessful = "授权通过";
    public static string SuerToLoginStandAlone = "";
    public static string FuncTipInfo = "";
    public static string NoGoodsSelected = "请输入或选择商品";
    public static string IllegallyDiscountWarning = "";
    public static string GoodsNoDiscount = "当前商品不能折扣";
    public static string PresentProdNoDiscount = "当前商品赠品，不能参加";
    public static string FullDiscountOpened = "当前未开启整单折扣";
    public static string SpecPriceProdNoDiscount = "当前商品为特价输入商品，不能参加";
    public static string PromProdNoDiscount = "当前商品为促销商品，不能参加";
    public static string SuitProductNoMemo = "不能修改套餐子商品的做法";
    public static string MustSelectNoChange = "请选择原商品零换量";
    public static string PromProdWarning = "";
    public static string PromMasterProdWarning = "";
    public static string PromX2XChangeNumberWarning = "";
    public static string SelectMemoFirst = "请先选择做法";
    public static string CancalALlMemo = "取消当前商品所有做法";
    public static string ParaSetPrinterNotSetWarning = "";
    public static string SuspendCountZero = "";
    public static string NoToGoName = "";
    public static string NoToGoAddr = "请输入送货地址";
    public static string NoToGoUser = "";
    public static string ToGoSaveSuccess = "";
    public static string SelectItemFirst = "请先选择一条记录";
    public static string SelectMemberFirst = "请先选择会员";
    public static string SelectMemberTypeFirst = "请先选择会员类型";
    public static string SelectGiftFirst = "请先选择礼品";
    public static string DeleteSuccess = "删除成功";
    public static string DeleteFail = "删除失败";
    public static string SaveSuccess = "保存成功";
    public static string SaveFail = "保存失败";
    public static string OperSuccess = "操作成功";
    public static string OperFail = "操作失败";
    public static string InputCodeFirst = "请先输入代码";
    public static string InputNameFirst = "请先输入名称";
    public static string InputSuitNameFirst = "请先输入套餐名";
    public static string InputTypeFirst = "请先选择类型";
    public static string InputPriceFrist = "请先输入价格";
    public static string InputSpecPriceFrist = "请先输入特价金额";
    /// <summary>
    /// Its text is identical to InputQtyWarning further down, but they are separate fields.
    /// Replacing one message leaves the other as it was.
    /// </summary>
    public static string InputNumFirst = "请先输入数量";
    public static string InputPointFirst = "请先输入积分";
    public static string InputIPFirst = "请先输入打印机IP";
    public static string InputPortFirst = "请先输入打印机端口";
    public static string InputPrintFirst = "请先键入打印名称";
    public static string InputInvalidIP = "请输入正确的IP地址";
    public static string InputPasswordFirst = "密码不能为空!";
    public static string MPriceMustLessThanPrice = "会员价必须小于等于基础价格";
    public static string ProductCodeInvalid = "商品编码格式不正确";
    public static string NoProductNeedGenSpell = "无商品需要生成拼音码";
    public static string SelectAddPriceTypeFirst = "请先选择加价类型";
    /// <summary>
    /// The text has no subject of its own, so it reads as a tail for a code or name placed before
    /// it.
    /// </summary>
    public static string CodeHasUsed = "已被使用";
    public static string CurProductNotSpec = "当前选择商品不能设置规格";
    public static string SaveFirstWhenAdd = "进行修改记录前，请保存当前信息";
    public static string SelectSuitInfoFirst = "请先选择套餐信息";
    public static string SelectSuitDetailFirst = "请先选择套餐商品信息";
    public static string SelectSpecInfoFirst = "请先选择原商品";
    public static string IllegallyDiscountWarning100 = "非法折扣值";
    public static string NoDataNeedSave = "当前无数据需要保存";
    public static string NoDataNeedPrint = "当前无数据需要打印";
    public static string StartTimeMustLessThanEndTime = "起始时间必须小于结束时间";
    public static string InterfaceNoData = "无数据";
    public static string StartMoneyMustLessThanEndMoney = "起始金额需小于或等于结束金额";
    public static string MemberHadIssued = "会员已发卡";
    public static string CardReaderReadWarning = "";
    public static string MemberPwdError = "会员密码不正确";
    public static string MemberAmountNotEnoughPay = "会员卡余额不足，请充值";
    public static string MemberHasLost = "当前会员卡已挂失";
    public static string MemberHasOpen = "会员卡已开通";
    public static string MemberHasCancel = "会员卡已注销";
    public static string MemberCancelNeedLostFirst = "会员注销前需先进行会员挂失";
    public static string NoMember = "非会员";
    public static string MemberInfoNullTips = "请先注册或登录会员后再进行操作";
    public static string MemberNotWork = "会员功能暂不支持";
    public static string MemberZFNotEnoughPay = "支付方式会员余额不足";
    public static string MemberPayAfterOtherPayWarning = "请先输入其他付款方式";
    public static string OldPassInput = "请输入原密码";
    public static string DoubleInputPassworld = "请输入2遍密码";
    public static string DoublePassworldNotSame = "两遍输入的密码不一致";
    public static string OldPassInputError = "原密码输入不正确";
    public static string NewPassNotEqualOldPass = "新密码不能和原密码一致";
    public static string PassError = "密码错误";
    public static string NoToGoNeedSettle = "当前外送未结算";
    public static string InputToGoRuturnReason = "请输入外送单退单原因";
    public static string InputDefAddressFirst = "请先输入默认地址";
    public static string InputToRemindMemo = "请输入外送提醒信息";
    public static string InputToDisAgreeReason = "请输入审核不通过原因";
    public static string NothingNoHandOver = "当前无交班收银单";
    public static string WelcomeParaSet = "参数设置";
    public static string WelcomePrintProduct = "商品补打";
    public static string WelcomePrintTableType = "按类型补打";
    public static string WelcomePrint = "重打";
    public static string MustSelectTableNo = "请选择台次";
    public static string SaveProductGeneralFirst = "进行修改记录前，请先保存当前商品主信息";
    public static string ProductHasStop = "此商品已停售";
    public static string RePrintReceiptWarning = "";
    public static string RePrinLabelWarning = "";
    public static string RePrintWarning = "";
    public static string DataHadSend = "数据已传送。";
    public static string SelectReprintProductFirst = "请先选择补打商品";
    public static string InServerJustOnLineRefund = "";
    public static string RefundBillCannotRePrint = "退菜(退货)单无法重打菜单";
    public static string ChangePaymentTypeWarning = "";
    public static string RefundingNotSuspend = "请先处理退款";
    public static string PleaseHoldingTips = "正在操作,请稍候...";
    /// <summary>
    /// The quotes contain a leading and a trailing space. Concatenating or comparing this text
    /// keeps them, and trimming produces a different string.
    /// </summary>
    public static string InstallingTips = " 正在安装更新，请稍候 ";
    public static string PackageMemoIsDefaultNotDelete = "套餐退菜时固定做法的信息不允许删除";
    public static string CloseMainWindlowWarning = "";
    public static string SuitProductDefNumsMoreThanMaxSelect = "商品组中的默认商品总数大于了组最大选择数量";
    public static string SystemPayWayNoDelete = "系统对应付款方式不允许删除";
    public static string ParaSetElectricNotSetWarning = "";
    public static string EditNumProductNotEditNumber = "当前退菜商品不允许编辑数量";
    public static string RefundBillWarning = "请确认是否退菜";
    public static string PaymentPlatformWarning = "";
    public static string BillHadRefunded = "当前台次已退货，不能再结";
    public static string TablePersonWarning = "";
    public static string TableWarning = "请选择台湾";
    public static string TableOrderWarning = "请先选择挂起订单";
    public static string TableHangWarning = "请先挂起台次订单";
    public static string TableSupplementWarning = "请先选择加桌商品记录";
    public static string TablePersonWarning2 = "请填写用餐人数";
    public static string TablePrePrintWarning = "未选择台次自动退回到餐次开台界面";
    public static string TableSettleWarning = "请先选择台次订单";
    public static string CancelTableComfirmation = "取消台次";
    public static string FreeTableWarning = "请先选择台次";
    public static string EmptyTableWarning = "";
    public static string TalbeRefundHangWarning = "添加新商品后请先挂单或结单";
    public static string NotDeleteUsedProduct = "当前商品已被使用，不能删除";
    public static string NotDeleteUsedPayWay = "当前付款方式已被使用，不能删除";
    public static string NotDeleteUsedTable = "此台次已被使用，不能删除";
    public static string ConnectLocalDBError = "连接本地数据库异常";
    public static string NotIssueMemberWarning = "";
    public static string TableRefundPartWarning = "部分退回台次功能暂不可用";
    public static string StockBillHadAuditCannotEdit = "单据已审核，不能编辑";
    public static string AuditStockInWarning = "请先选择进仓单";
    public static string AuditStockOutWarning = "请先选择出仓单";
    public static string AuditStockPdWarning = "请先选择盘点单";
    public static string VoidStockOutWarning = "出仓单不允许作废";
    public static string VoidStockInWarning = "进仓单不允许作废";
    public static string RefundStockInWarning = "注意：当前单据有单据明细数量被退货";
    public static string RefundStockOutWarning = "出仓单不允许退货";
    /// <summary>
    /// Same text as InputNumFirst above, held in its own field. Changing either message does not
    /// affect the other.
    /// </summary>
    public static string InputQtyWarning = "请先输入数量";
    public static string InputUnitNameWarning = "请先选择计量单位";
    public static string InvalidQtyWarning = "非法数量";
    public static string InvalidPriceWarning = "非法价格";
    public static string InvalidStoreWarning = "非法营业机构";
    public static string DeleteProdTypeWarning = "请先选择删除商品类别";
    public static string DeleteMemoTypeWarning = "请先选择券删除类型";
    public static string DeleteMemoWarning = "请先选择做法，或者券明细";
    public static string DeleteTableTypeWarning = "请先选择台次删除类型";
    public static string DeleteMemberTypeWarning = "请先选择会员前，请先选择会员删除类型";
    public static string EditMainMachCPrintWarning = "当前门店不允许编辑收银打印机";
    public static string StoreCannotEditSPSpelPriceProd = "当前连锁门店商品不允许编辑特价输入商品的业务设置";
    public static string SelectStopFlagSuitProdWarning = "请先选择停售标识";
    public static string StoreCannotEditSPPromProd = "当前连锁门店商品不允许参与促销商品";
    public static string OpenRechargeFlagWarning = "是否开通会员充值遗嘱";
    public static string OpenPayFlagWarning = "是否开通会员卡付款遗嘱";
    /// <summary>
    /// A complete confirmation text in one string. It states the consequence, asks the question and
    /// ends with a reminder, so it needs no extra wording around it.
    /// </summary>
    public static string DeleteAllDataReStartWarning = "超出上限进行数据备份将导致本地所有数据被清除，再次收银需重新登录，确认进行数据备份吗？请先保证所有单据已上传成功！";
    public static string BillRefundAliPayReturnWarning = "支付宝、微信退款请在用户的支付宝账户中等待退款";
    public static string MemberOverFlagCloseWarning = "选择关闭操作会导致当前所有未结单中的支付会员账户余额退回会员账户，退款过程中请勿关闭程序！";
    public static string RefundModeWarning = "请先选择退款方式";
    public static string MemberHasNowMoneyCannotOver = "当前台次已有会员余额付款，如需结束请退回会员余额付款金额";
    public static string MemberOverAmtLessZeroWarning = "当前订单余额付款金额为0，请先选择订单中余额付款记录";
    public static string MemberValidWarning = "当前会员不是有效会员";
    public static string HandOverAmtZeroWarning = "当前没有交班信息!";
    public static string ProductNotExistShowTypeWarning = "显示类型不存在对应的仓库，请先设置商品仓库";
    /// <summary>
    /// Differs from NoGoodsSelected only by one extra character. The two prompts are not
    /// interchangeable when exact text matters, for example in a comparison.
    /// </summary>
    public static string ProductPromptMsg = "请先输入或选择商品";
    public static string ProductBannedSaleMsg = "商品已停售";
    /// <summary>
    /// Like every message field above it, this is a mutable static string. Code that reads it after
    /// an assignment elsewhere sees the replaced text, not the initializer.
    /// </summary>
    public static string PayFlatError = "该支付平台未正确安装，请先安装该支付平台";
}
