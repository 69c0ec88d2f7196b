/*
 * Weighing dialog that ticks once a second, showing the remaining count and
 * GlobalData.main.Weight, then closes itself.
 */
using System;
using System.Windows.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 电子秤识别重量时的倒计时，到时关闭；读到的重量在 GlobalData.main.Weight
    /// </summary>
    public class CountDown : MainDialog
    {
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private int seconds = 3;

        public CountDown() : base("称重")
        {
            System.Windows.Controls.TextBlock text = AddText("");
            timer.Tick += (s, e) =>
            {
                text.Text = "正在称重 " + seconds + "  重量：" + GlobalData.main.Weight;
                // The post-decrement tests the old value, so the ticks show 3, 2, 1 and 0, and the
                // fourth tick closes the dialog about four seconds after start.
                if (seconds-- <= 0)
                {
                    timer.Stop();
                    Close();
                }
            };
            Closed += (s, e) => timer.Stop();
            timer.Start();
        }
    }
}
