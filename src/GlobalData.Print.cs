global using Login = ZalroDex.GlobalData;
global using BaseStaticDatas = ZalroDex.GlobalData;
global using GlobalVarRY = ZalroDex.GlobalData;
global using CommonBLL = ZalroDex.GlobalData;

using ZalroDex.Entity;

namespace ZalroDex
{
    /// <summary>
    /// 打印用到的会话内容
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 没有会员时结账单用的空白会员
        /// </summary>
        public static memberInfo modelInfo = new memberInfo();
    }
}
