/*
 * Gathers support for the payment screen. It holds fixed message texts for point refunds and
 * payment errors, and the pay codes and names used for rounding and discount lines. It also has a
 * helper that closes third-party orders and creates payment QR codes, plus two simple windows: one
 * lists a sale's details, the other shows an upgrade wait message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 收银界面的提示信息
    /// </summary>
    public static class StaticString
    {
        public const string PointInfo = "会员卡号：";
        public const string PointInfoUse = "使用积分：";
        public const string PointInfoCacel = "，取消支付";
        public const string Point_Pay_Cancel_Return = "取消支付返还积分";
        public const string PointInfoLess = "，积分返还失败";
        public const string PointInfoTurn = "，积分返还失败，是否继续取消支付？";
        public const string PointInfoTitle = "积分返还";
        public const string PointInfoReturn = "，积分已返还";
        public const string PointInfClose = "取消支付，会员";
        public const string PointInfoNot = "不存在";
        public const string PointCale = "会员不存在，积分无法返还";
        public const string PaymentCleare = "取消支付，退出收银界面";
        public const string PaymentAmountMost = "找零金额不能大于";
        public const string paymentPayOk = "支付校验异常：";
        public const string paymentPayOk_2 = "支付异常：";
    }

    public static class DefinedMessageContent
    {
        public const string Tips = "提示";
        public const string OnLineScanWarning = "已有扫码支付，不能取消支付";
    }

    public static class Res
    {
        public const string PaymentJDGDSBWNotComplete = "关闭第三方订单失败，预打印未完成";
    }

    /// <summary>
    /// 抹零和优惠付款方式
    /// </summary>
    public class PayWayResources
    {
        /// <summary>
        /// Shared instance through which callers read the rounding and discount pay codes and
        /// names.
        /// </summary>
        public static PayWayResources Instance = new PayWayResources();
        public string OtherAmtPayCode = "OtherAmt";
        public string OtherAmtPayName = "抹零";
        public string DecAmtPayCode = Constants.PAY_DEC;
        public string DecAmtPayName = "优惠";
    }

    /// <summary>
    /// 当前桌台的预打印处理
    /// </summary>
    public class BasicHandle
    {
        public tableInfo CurrentTable
        {
            // Null when GlobalData has no main cashier window.
            get { return GlobalData.main == null ? null : GlobalData.main.tableInfo; }
        }

        /// <summary>
        /// 关闭第三方订单，成功返回 1
        /// </summary>
        public int CloseOrder(string orderID)
        {
            // Passes an empty first argument and returns the service's status unchanged.
            return BaseService.CloseOrder("", orderID);
        }

        /// <summary>
        /// 生成付款二维码
        /// </summary>
        public string GenQrCode(saleMasterInfo sale, decimal? amt)
        {
            // The amount goes to the service in cents as a string: 12.34 becomes "1234".
            // Convert.ToInt32 rounds halves to even, so 12.345 also gives "1234". A null amount
            // gives "0".
            PaymentService.PaymentResult result = PaymentService.ShowQianBav2_precreate(sale.BillNo, Convert.ToInt32(amt * 100).ToString(), "", "");
            // A failed precreate yields an empty string instead of a code.
            return result.Success ? result.QrCode : "";
        }
    }

    /// <summary>
    /// 扫码点餐的销售明细
    /// </summary>
    public class SaleDetails : NewWindow
    {
        public SaleDetails(int type, long masterID)
        {
            Title = "销售明细";
            Width = 600;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The read-only grid shows the rows loaded for masterID, with columns generated from
            // the row properties.
            Content = new DataGrid { IsReadOnly = true, ItemsSource = DbService.GetSaleDetailInfo(masterID) };
        }
    }

    /// <summary>
    /// 升级等待窗口
    /// </summary>
    public class UpdateLoading : NewWindow
    {
        public UpdateLoading(versioninfo version)
        {
            Title = "升级";
            Width = 360;
            Height = 120;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBlock { Text = "正在升级，请稍候...", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        }
    }
}
