/*
 * Adds the remaining open-window slots to the shared session class, along with the title text for
 * message boxes and the object the number pad fills with a typed account. Each window is kept in a
 * private object field and exposed through a typed property whose getter casts back. Reading a
 * slot before anything is assigned yields null, and assigning null clears it.
 */
global using Var = ZalroDex.GlobalData;
global using SessionData = ZalroDex.GlobalData;
global using SelfInfo = ZalroDex.GlobalData;
global using Card = ZalroDex.GlobalData;
global using UserInfo = ZalroDex.GlobalData;
global using AppParams = ZalroDex.GlobalData;
global using UserLoginInfo = ZalroDex.GlobalData;
global using AppGlobalInfo = ZalroDex.GlobalData;
global using Define = ZalroDex.GlobalData;
using ZalroDex.Ui.Main;

namespace ZalroDex
{
    /// <summary>
    /// 其他界面打开的窗口
    /// </summary>
    public partial class GlobalData
    {
        private static object _SelectPayWayWin;
        /// <summary>
        /// The setter accepts only a SelectPayWay, so the cast in the getter always matches what
        /// was stored. The pairs below follow the same pattern.
        /// </summary>
        public static SelectPayWay SelectPayWayWin { get { return (SelectPayWay)_SelectPayWayWin; } set { _SelectPayWayWin = value; } }
        private static object _MemberZFWin;
        public static MemberZF MemberZFWin { get { return (MemberZF)_MemberZFWin; } set { _MemberZFWin = value; } }
        private static object _ChangePasswordWin;
        public static ChangePassword ChangePasswordWin { get { return (ChangePassword)_ChangePasswordWin; } set { _ChangePasswordWin = value; } }
        private static object _MemberTypewin;
        public static MemberType MemberTypewin { get { return (MemberType)_MemberTypewin; } set { _MemberTypewin = value; } }
        private static object _memberbatchAddwin;
        public static MemberBatchAdd memberbatchAddwin { get { return (MemberBatchAdd)_memberbatchAddwin; } set { _memberbatchAddwin = value; } }
        private static object _OtherPayWay;
        public static OtherPayWay OtherPayWay { get { return (OtherPayWay)_OtherPayWay; } set { _OtherPayWay = value; } }
        /// <summary>
        /// Read-only and computed from SPID on each read, so it changes whenever the parent store
        /// is set.
        /// </summary>
        public static long AdminSPID => SPID;
        private static object _ChooseProduct;
        public static ChooseProduct ChooseProduct { get { return (ChooseProduct)_ChooseProduct; } set { _ChooseProduct = value; } }
        private static object _ChooseMaterial;
        public static ChooseMaterial ChooseMaterial { get { return (ChooseMaterial)_ChooseMaterial; } set { _ChooseMaterial = value; } }
        private static object _SpecWindow;
        public static Spec SpecWindow { get { return (Spec)_SpecWindow; } set { _SpecWindow = value; } }
        private static object _SaleRefundWin;
        public static SaleRefund SaleRefundWin { get { return (SaleRefund)_SaleRefundWin; } set { _SaleRefundWin = value; } }
        private static object _RemarkWin;
        public static Remark RemarkWin { get { return (Remark)_RemarkWin; } set { _RemarkWin = value; } }

        /// <summary>
        /// 程序名，用作提示框标题
        /// </summary>
        public static string AppName = "ZalroDex";

        /// <summary>
        /// 数字键盘输入账号（EnumSettle.InputAccount）时写回的对象
        /// </summary>
        public static AccountInput loongJson;
    }

    /// <summary>
    /// 输入的账号
    /// </summary>
    public class AccountInput
    {
        /// <summary>
        /// A public field rather than a property; it is null until written.
        /// </summary>
        public string InputAccount;
    }
}
