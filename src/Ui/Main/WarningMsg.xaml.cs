/*
 * Shows a message in a window that closes on OK or, when requested, by itself after 5 seconds.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 非模态提示窗口；autoClose 为 true 时 5 秒后自动关闭
    /// </summary>
    public partial class WarningMsg : NewWindow
    {
        public WarningMsg(string msg, bool autoClose)
        {
            InitializeComponent();
            TxtMsg.Text = msg;
            if (autoClose)
            {
                DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
                // Stopping the timer first makes it fire only once.
                timer.Tick += (s, e) => { timer.Stop(); Close(); };
                timer.Start();
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
