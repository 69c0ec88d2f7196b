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

        public ElecShow(billItemInfo item) : base("称重")
        {
            AddText(item.GoodsName);
            System.Windows.Controls.TextBlock weight = AddText("");
            timer.Tick += (s, e) => weight.Text = "重量：" + GlobalData.main.Weight;
            Closed += (s, e) => timer.Stop();
            timer.Start();
            AddOkCancel(() =>
            {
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
