/*
 * Adds values used when talking to services: two read-only store-ID names that both return the
 * parent store SPID, plain static fields that callers set and read, and the QR payment window kept
 * as an object behind a typed property.
 */
global using SysCommonData = ZalroDex.GlobalData;
global using G = ZalroDex.GlobalData;
global using SysService = ZalroDex.GlobalData;
global using _ZalroDexWeb = ZalroDex.GlobalData;
global using fncp = ZalroDex.GlobalData;
global using Program = ZalroDex.GlobalData;
global using Signin = ZalroDex.GlobalData;
global using Config = ZalroDex.GlobalData;
global using clsLogin = ZalroDex.GlobalData;

using System.Collections.Generic;
using ZalroDex.Entity;

namespace ZalroDex
{
    public partial class GlobalData
    {
        /// <summary>
        /// 公司（上级门店）
        /// </summary>
        public static long CompanyID => SPID;

        /// <summary>
        /// 总部门店（促销的 customerID）
        /// </summary>
        public static long BDS_SID => SPID;

        /// <summary>
        /// 门店是否生成订单（0/1，台账查询时用）
        /// </summary>
        public static int IsCreateOrder;

        /// <summary>
        /// 销售屏地址和密钥
        /// </summary>
        public static string SxjIP;
        /// <summary>
        /// Both are plain strings left null until assigned.
        /// </summary>
        public static string SxjKeyWord;

        /// <summary>
        /// 扫码单打印小票时的会员
        /// </summary>
        public static memberInfo memberPayInfo;

        /// <summary>
        /// 待上传的小票打印做法
        /// </summary>
        public static List<OLpayInfo> OLpayList = new List<OLpayInfo>();

        /// <summary>
        /// 扫码支付二维码窗口
        /// </summary>
        private static object _qrCodePay;
        /// <summary>
        /// The type is fully qualified, so this file needs no using for the window namespace.
        /// </summary>
        public static ZalroDex.Ui.Main.QRCodePay qrCodePay { get { return (ZalroDex.Ui.Main.QRCodePay)_qrCodePay; } set { _qrCodePay = value; } }
    }
}
