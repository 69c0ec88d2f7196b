/*
 * Shows a QR code for a pre-created payment order and polls the payment service every 3 seconds
 * until the order reports TRADE_SUCCESS or the window closes. The caller must set QueryResult
 * before showing the window, since loading draws its QrCode and closing reads its OrderStatus. On
 * success, the polled result replaces QueryResult before Close. On any other close, the Closing
 * handler stops polling and clears Success, so the caller only needs to check QueryResult.Success
 * afterwards.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 扫码支付：显示预下单的二维码并轮询支付结果。QueryResult 传入预下单结果，
    /// 支付成功时为查询结果，取消时 Success 为 false。
    /// </summary>
    public class QRCodePay : Window
    {
        public PaymentService.PaymentResult QueryResult { get; set; }

        private readonly Image image = new Image { Width = 240, Height = 240, Margin = new Thickness(20) };
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        public QRCodePay()
        {
            Title = "扫码支付";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            Button cancel = new Button { Content = "取消", Height = 36, Margin = new Thickness(20, 0, 20, 20) };
            cancel.Click += (s, e) => Close();
            StackPanel panel = new StackPanel();
            panel.Children.Add(image);
            panel.Children.Add(cancel);
            Content = panel;
            timer.Tick += Timer_Tick;
            Loaded += QRCodePay_Loaded;
            Closing += (s, e) =>
            {
                timer.Stop();
                // Runs for the cancel button and for the window's own close box alike; a result
                // already at TRADE_SUCCESS keeps its Success value.
                if (QueryResult.OrderStatus != "TRADE_SUCCESS")
                {
                    QueryResult.Success = false;
                }
            };
        }

        private void QRCodePay_Loaded(object sender, RoutedEventArgs e)
        {
            using (System.Drawing.Bitmap bitmap = BaseService.CreateQRCode(QueryResult.QrCode))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                // OnLoad copies the pixels now, so the stream and bitmap can be disposed when the
                // using blocks end.
                image.Source = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The query runs on the UI thread inside the timer tick, so the window does not
            // respond until it returns.
            PaymentService.PaymentResult result = PaymentService.ShowQianBav2_query(QueryResult.OrderNo, QueryResult.ClientSN, false);
            // Failed or still-pending queries are ignored and retried on the next tick.
            if (result.Success && result.OrderStatus == "TRADE_SUCCESS")
            {
                QueryResult = result;
                Close();
            }
        }
    }
}
