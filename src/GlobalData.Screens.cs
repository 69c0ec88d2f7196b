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
        public static SelectPayWay SelectPayWayWin;
        public static MemberZF MemberZFWin;
        public static ChangePassword ChangePasswordWin;
        public static MemberType MemberTypewin;
        public static MemberBatchAdd memberbatchAddwin;
        public static OtherPayWay OtherPayWay;
        public static long AdminSPID => SPID;
        public static ChooseProduct ChooseProduct;
        public static ChooseMaterial ChooseMaterial;
        public static Spec SpecWindow;
        public static SaleRefund SaleRefundWin;
        public static Remark RemarkWin;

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
        public string InputAccount;
    }
}
