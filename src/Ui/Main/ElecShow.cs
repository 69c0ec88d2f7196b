/*
 * Shows a live scale reading for one bill item and, on OK, writes the current weight into the
 * item's GoodsNum. A half-second timer refreshes the text from GlobalData.main.Weight, and
 * SetWeight lets other code push a reading.
 */
using System;
using System.Windows.Threading;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 电子秤实时显示重量，确定后重量作为商品数量
    /// </summary>
    public class ElecShow : MainDialog
    {
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.5) };
        private System.Windows.Controls.TextBlock weight;

        /// <summary>
        /// 电子秤的状态（稳定、不稳定），由 ElectronicService 写入
        /// </summary>
        public string ElcStatus = "";

        /// <summary>
        /// 电子秤读到的重量，由 ElectronicService 写入
        /// </summary>
        public void SetWeight(decimal value)
        {
            // BeginInvoke moves the update onto the window's dispatcher thread, so other threads
            // may call this. The next timer tick overwrites the text with GlobalData.main.Weight.
            Dispatcher.BeginInvoke(new Action(() => weight.Text = "重量：" + value + " " + ElcStatus));
        }

        public ElecShow(billItemInfo item) : base("称重")
        {
            AddText(item.GoodsName);
            weight = AddText("");
            timer.Tick += (s, e) => weight.Text = "重量：" + GlobalData.main.Weight + " " + ElcStatus;
            // Stopping the timer on Closed keeps it from updating a closed window.
            Closed += (s, e) => timer.Stop();
            timer.Start();
            AddOkCancel(() =>
            {
                // A zero or negative reading keeps the dialog open.
                if (GlobalData.main.Weight <= 0)
                {
                    return false;
                }
                item.GoodsNum = GlobalData.main.Weight;
                return true;
            });
        }
    }
}
