/*
 * Builds the customer-facing display: a borderless window stretched over the first non-primary
 * screen, with a read-only grid of bill lines above a totals line. The grid is bound to the
 * cashier screen's MBillItemsList when that exists, so lines added or removed there appear here
 * without further calls. The public item methods and the RRAmt/ChangeAmt setters only rebuild the
 * totals text, which sums GoodsAmount over that shared collection and appends the paid and change
 * amounts.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 客显（第二屏）：显示顾客的账单、实收和找零
    /// </summary>
    public class PosSecondMain : NewWindow
    {
        private ObservableCollection<billItemInfo> items = new ObservableCollection<billItemInfo>();
        private readonly TextBlock amounts = new TextBlock { FontSize = 28, Margin = new Thickness(10) };
        private decimal rramt;
        private decimal changeAmt;

        public PosSecondMain()
        {
            Title = "客显";
            WindowStyle = WindowStyle.None;
            // When only one screen exists, the window keeps its default placement and size.
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.AllScreens.FirstOrDefault(s => !s.Primary);
            if (screen != null)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = screen.Bounds.Left;
                Top = screen.Bounds.Top;
                Width = screen.Bounds.Width;
                Height = screen.Bounds.Height;
            }
            DockPanel dock = new DockPanel();
            // The totals text is docked and added before the grid because a DockPanel stretches
            // its last child over the remaining space; this add order is also what makes the grid
            // Children[1] further down.
            DockPanel.SetDock(amounts, Dock.Bottom);
            dock.Children.Add(amounts);
            dock.Children.Add(new DataGrid { IsReadOnly = true, AutoGenerateColumns = false, FontSize = 22, Columns =
            {
                new DataGridTextColumn { Header = "商品", Binding = new System.Windows.Data.Binding("GoodsName") },
                new DataGridTextColumn { Header = "数量", Binding = new System.Windows.Data.Binding("GoodsNum") },
                new DataGridTextColumn { Header = "金额", Binding = new System.Windows.Data.Binding("GoodsAmount") },
            } });
            Content = dock;
            // 客显显示收银界面的账单
            if (GlobalData.main != null && GlobalData.main.MBillItemsList != null)
            {
                // Sharing the instance rather than copying it keeps the grid in step with the
                // cashier's bill; without a cashier screen the empty local collection is shown.
                items = GlobalData.main.MBillItemsList;
            }
            ((DataGrid)dock.Children[1]).ItemsSource = items;
        }

        /// <summary>
        /// 客显画面：0 显示账单，1 显示广告；idleCount 为空闲计数
        /// </summary>
        public int idleCount;
        public int screenMode;

        public void setScreenMode(int mode)
        {
            screenMode = mode;
        }

        /// <summary>
        /// Each set redraws the totals. For example, lines of 12 and 8 with RRAmt 50 and ChangeAmt
        /// 30 show totals 20, 50 and 30.
        /// </summary>
        public decimal RRAmt { get => rramt; set { rramt = value; ShowAmounts(); } }
        public decimal ChangeAmt { get => changeAmt; set { changeAmt = value; ShowAmounts(); } }

        public void AddBillItems(billItemInfo item)
        {
            ShowAmounts();
        }

        public void AddSuitBillItem(billItemInfo item)
        {
            AddBillItems(item);
        }

        public void RemoveBillItems(int index)
        {
            ShowAmounts();
        }

        /// <summary>
        /// 显示当前商品（选中到这一行）
        /// </summary>
        public void setShowItemPic(billItemInfo item, bool show)
        {
            AddBillItems(item);
        }

        /// <summary>
        /// 新单：清空
        /// </summary>
        public void InitialPanel()
        {
            // Only the paid and change amounts are reset here; the bill lines belong to the
            // cashier screen's collection.
            rramt = 0;
            changeAmt = 0;
            ShowAmounts();
        }

        private void ShowAmounts()
        {
            // The sum is taken when this runs, so the total only follows bill changes when one of
            // the refreshing methods is called afterwards.
            amounts.Text = "合计：" + items.Sum(i => i.GoodsAmount) + "   实收：" + rramt + "   找零：" + changeAmt;
        }
    }
}
