/*
 * Offers a choice of payment-code type for pre-settlement slips and stores it in the global system
 * parameters as the enum's number in text: "1" for Weixin and "2" for Zhifubao. Cancelling leaves
 * the setting as it was.
 */
namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 预结单上的付款码：微信或支付宝（写入 PrePrintGenQRCode）
    /// </summary>
    public class PrePrintQRBarcodeType : MainDialog
    {
        public PrePrintQRBarcodeType() : base("付款码类型")
        {
            AddButton("微信", () => { GlobalData.SysParainfo.PrePrintGenQRCode = ((int)EnumPrePrintGenQRCode.Weixin).ToString(); return true; });
            AddButton("支付宝", () => { GlobalData.SysParainfo.PrePrintGenQRCode = ((int)EnumPrePrintGenQRCode.Zhifubao).ToString(); return true; });
            AddButton("取消", null).IsCancel = true;
        }
    }

    /// <summary>
    /// 预结单生成付款码
    /// </summary>
    public enum EnumPrePrintGenQRCode
    {
        /// <summary>
        /// None is never written by this dialog.
        /// </summary>
        None = 0,
        Weixin = 1,
        Zhifubao = 2,
    }
}
