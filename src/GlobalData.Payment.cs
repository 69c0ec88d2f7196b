/*
 * Extends the shared static session class with cashier-side state. Open windows sit in private
 * object fields behind typed properties that cast on read, so such a property returns null until
 * it is assigned. Several read-only names simply forward to the payment or recharge window fields,
 * and the global usings let other code reach this same class under other names.
 */
global using MainInstance = ZalroDex.GlobalData;
global using DefaultPopUpWindow = ZalroDex.GlobalData;
global using SyncData = ZalroDex.GlobalData;
global using CStatic = ZalroDex.GlobalData;
global using ZalroDex_OwnMain = ZalroDex.GlobalData;
using System.Collections.Generic;
using ZalroDex.Entity;
using ZalroDex.Ui.Main;

namespace ZalroDex
{
    /// <summary>
    /// 收银界面打开的窗口和付款数据
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 商品所属门店
        /// </summary>
        public static long Company => SPID;

        /// <summary>
        /// 扫码点餐明细窗口打开中
        /// </summary>
        public static bool IsModify;

        // 窗口存为 object：字段类型不引用 WPF 类型，没有 WPF 时也能读取会话
        private static object _bankCard, _memberPointAmt, _wxPayment, _withdrawalPage;
        public static BankCard bankCard { get { return (BankCard)_bankCard; } set { _bankCard = value; } }
        public static MemberPointAmt memberPointAmt { get { return (MemberPointAmt)_memberPointAmt; } set { _memberPointAmt = value; } }

        /// <summary>
        /// 扫码收款时的收银
        /// </summary>
        public static Payment wxPayment { get { return (Payment)_wxPayment; } set { _wxPayment = value; } }

        /// <summary>
        /// 其他付款方式选定后写回的窗口
        /// </summary>
        public static Payment Cashier => payment;
        /// <summary>
        /// CouponManage and Cashier read the same payment field, so both give one window. The three
        /// MemberReCharge names below likewise share one field.
        /// </summary>
        public static Payment CouponManage => payment;
        public static MemberReCharge PaymentPage => memberReCharge;
        public static MemberReCharge ShopWXPage => memberReCharge;
        public static MemberReCharge chongzhiPage => memberReCharge;
        public static MemberBackCard WithdrawalPage { get { return (MemberBackCard)_withdrawalPage; } set { _withdrawalPage = value; } }

        /// <summary>
        /// 点餐模式未结账单
        /// </summary>
        public static List<YDPaymentInfo> YDPaymentList = new List<YDPaymentInfo>();

        /// <summary>
        /// Created once when the class initializes and shared by every caller.
        /// </summary>
        public static BasicHandle BasicHandle = new BasicHandle();
    }
}
