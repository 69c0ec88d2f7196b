/*
 * Builds the cashier window in code. LayoutComponent attaches window and barcode events, binds
 * texts to the data context, and gives each button a caption, size and optional shortcut action.
 * It then nests the controls created by InitializeComponent into a DockPanel tree: a top bar, a
 * bill column on the left and a goods column filling the rest, and finally anchors the popups
 * above their buttons. It must run once, after InitializeComponent: every control it touches must
 * already exist, and every call adds handlers, children and grid rows again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ZalroDex.Controls;
using Button = System.Windows.Controls.Button;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 收银界面的布局：InitializeComponent 建好的控件放进窗口，并接上没有接的事件
    /// </summary>
    public partial class PosMain
    {
        private void LayoutComponent()
        {
            Title = "收银";
            Loaded += Window_Loaded;
            Closed += NewWindow_Closed;
            StateChanged += NewWindow_StateChanged;
            Activated += NewWindow_Activated;
            TxtBarCode.KeyDown += TxtBarCode_KeyDown;
            TxtBarCode.KeyUp += TxtBarCode_KeyUp;
            // PropertyChanged pushes each keystroke into InputProductCode at once; the TextBox
            // default waits until focus leaves. The TextBlock bindings below are one-way displays
            // resolved against the window's DataContext, e.g. txtreceived follows
            // SaleMaster.RRAmt.
            TxtBarCode.SetBinding(TextBox.TextProperty, new Binding("InputProductCode") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            TxtShowTime.SetBinding(TextBlock.TextProperty, "ShowTime");
            txtBillNo.SetBinding(TextBlock.TextProperty, "BillNo");
            txtDetailRRAmt.SetBinding(TextBlock.TextProperty, "TotalAmount");
            txtreceived.SetBinding(TextBlock.TextProperty, "SaleMaster.RRAmt");
            txtchange.SetBinding(TextBlock.TextProperty, "SaleMaster.ChangeAmt");
            DataGridPrinter.IsReadOnly = true;
            DataGridPrinter.SetBinding(ItemsControl.ItemsSourceProperty, "CheckPrinterList");

            // 按钮文字和对应的快捷方法
            Caption(BtnShortCutTakeOut, "外卖", ShortCutTakeOut);
            // A null action leaves the button's Click unwired here.
            Caption(BtnCheckPrinter, "打印机", null);
            Caption(BtnShortCutMessage, "消息", ShortCutMessage);
            Caption(BtnShortCutChangeData, "下载数据", ShortCutChangeData);
            Caption(BtnShortCutMinWindow, "最小化", ShortCutMinWindow);
            Caption(BtnShortCutMenu, "菜单", ShortCutMenu);
            Caption(btnShortCutMemberRead, "读会员", ShortCutMemberRead);
            Caption(btnShortCutMemberClear, "清会员", ShortCutMemberClear);
            // This button and BtnShortCutSuspend both run ShortCutSuspend, from different bottom
            // rows of the bill column.
            Caption(BtnTableShortCutSuspend, "挂单", ShortCutSuspend);
            Caption(BtnTableOrderUp, "上翻", null);
            Caption(BtnTableOrderDown, "下翻", null);
            Caption(BtnShortCutCancelAll, "整单取消", ShortCutCancelAll);
            Caption(BtnShortCutRefund, "退货", ShortCutRefund);
            Caption(BtnShortCutSuspend, "挂单", ShortCutSuspend);
            Caption(BtnOrderUp, "上翻", null);
            Caption(BtnOrderDown, "下翻", null);
            Caption(BtnShortCutSort, "排序", null);
            Caption(BtnShortCutSort2, "排序", null);
            Caption(BtnShortCutOther, "其他", ShortCutOther);
            Caption(BtnShortCutToGo, "外带", ShortCutToGo);
            Caption(BtnShortCutFastPay, "快速结算", ShortCutFastPay);
            Caption(BtnShortCutPay, "结算", ShortCutPay);
            Caption(BtnFastAliPay, "支付宝", null);
            Caption(BtnFastWechatPay, "微信", null);
            Caption(btnAllCallDish, "叫起", null);
            Caption(btnAllHangDish, "挂起", null);
            Caption(btnAllRefundDish, "退单", null);
            Caption(btnAllHurryDish, "催菜", null);
            Caption(btnAllRefundMemo, "顾客备注", null);
            Caption(BtnTableSupplement, "加菜", null);
            Caption(btnNewTempSuit, "临时套餐", null);
            Caption(BtnTableOther, "其他", null);
            Caption(BtnTableHang, "操作", null);
            Caption(BtnTableOrder, "下单", null);
            Caption(BtnTableCancel, "返回", null);
            // Runs the same ShortCutPay as BtnShortCutPay, but from the table fast-food panel.
            Caption(btnTableFastFoodPay, "结算", ShortCutPay);
            Caption(BtnTableFastFoodCancel, "返回", null);
            Caption(btnTableToGo, "外带", null);
            Caption(BtnTableToGoCancel, "返回", null);
            Caption(btnTableReserveOrder, "预订转销售", null);
            Caption(BtnTableReserveCancel, "取消", null);
            Caption(showKeyboard, "键盘", null);
            Caption(GQIssue, "估清", null);
            Caption(btnMemberIssue, "发卡", null);
            Caption(btnMemberRecharge, "充值", null);
            Caption(btnMemberSearch, "会员查询", null);
            Caption(btnSaleQuery, "销售查询", null);
            Caption(btnFastFoodTempSuit, "临时套餐", null);
            Caption(BtnProductSortBy1, "按编码", null);
            Caption(BtnProductSortBy2, "按名称", null);
            Caption(BtnProductSortBy3, "按价格", null);
            Caption(BtnProductSortBy4, "自定义顺序", null);
            Caption(BtnDefineSort4, "设置自定义顺序", null);
            // Each sort button keeps its key string in Tag, apart from its caption.
            BtnProductSortBy1.Tag = "Code";
            BtnProductSortBy2.Tag = "Name";
            BtnProductSortBy3.Tag = "Price";
            BtnProductSortBy4.Tag = "998999";
            BtnDefineSort4.Tag = "999888";
            // Each click creates and shows a new keyboard window aimed at TxtBarCode.
            showKeyboard.Click += (s, e) => new PCKeyBoardNew(TxtBarCode, "").Show();
            Button[] fastPay = { BtnFastPay1, BtnFastPay2, BtnFastPay3, BtnFastPay4, BtnFastPay5, BtnFastPay6, BtnFastPay7, BtnFastPay8 };
            // Tags "0" to "7" give each fast-pay button its position. Only the first five take
            // their text from the FastPayText indexer, e.g. i = 2 binds to "FastPayText[2]"; the
            // last three get fixed captions below.
            for (int i = 0; i < fastPay.Length; i++)
            {
                fastPay[i].Tag = i.ToString();
                fastPay[i].Margin = new Thickness(2);
                if (i < 5)
                {
                    fastPay[i].SetBinding(ContentControl.ContentProperty, "FastPayText[" + i + "]");
                }
            }
            BtnFastPay6.Content = "会员卡";
            BtnFastPay7.Content = "支付宝";
            BtnFastPay8.Content = "微信";

            // 顶部
            TopPanel.Height = 50;
            // TopPanel is docked to the top of the root DockPanel built further down.
            DockPanel.SetDock(TopPanel, Dock.Top);
            logImage.Height = 40;
            TakeOutPanel.Orientation = Orientation.Horizontal;
            TakeOutPanel.Visibility = Visibility.Collapsed;
            TakeOutPanel.Children.Add(BtnShortCutTakeOut);
            // topRight is added first and docked right, so it claims the right edge; the info row
            // added after it takes what is left.
            StackPanel topRight = Row(BtnCheckPrinter, BtnShortCutMessage, BtnShortCutChangeData, BtnShortCutMinWindow, BtnShortCutMenu);
            DockPanel.SetDock(topRight, Dock.Right);
            TopPanel.Children.Add(topRight);
            TopPanel.Children.Add(Row(logImage, DisCount, TxtMachNo, TxtOperator, TxtExpiration, TxtShowTime, TakeOutPanel));
            foreach (TextBlock text in new[] { TxtMachNo, TxtOperator, TxtExpiration, TxtShowTime })
            {
                text.Margin = new Thickness(10, 0, 10, 0);
                text.VerticalAlignment = VerticalAlignment.Center;
            }

            // 左边：账单
            DockPanel orderDock = new DockPanel();
            orderDock.Width = 420;
            // A fixed 420-wide bill column on the left; goodsDock, added last to root, fills the
            // rest.
            DockPanel.SetDock(orderDock, Dock.Left);
            panelTableInfo.Orientation = Orientation.Horizontal;
            panelTableInfo.Children.Add(txtTableBillNo);
            panelTableInfo.Children.Add(txtTableReserveBillNo);
            AddDocked(orderDock, panelTableInfo, Dock.Top);
            AddDocked(orderDock, Row(txtBillNo, btnShortCutMemberRead, btnShortCutMemberClear), Dock.Top);
            // 快餐模式：桌台的面板先收起，SetTableMode 等切换模式时再显示
            foreach (UIElement table in new UIElement[] { panelTableInfo, panelTableOrder, panelTableOrderFastFood, panelTableOrderToGo, panelTableReserveOrder })
            {
                table.Visibility = Visibility.Collapsed;
            }
            // Column 0 is star-sized and holds TxtBarCode by default; column 1 is auto-sized for
            // the keyboard button.
            Grid input = new Grid();
            input.ColumnDefinitions.Add(new ColumnDefinition());
            input.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(showKeyboard, 1);
            input.Children.Add(TxtBarCode);
            input.Children.Add(showKeyboard);
            TxtBarCode.Height = 36;
            TxtBarCode.FontSize = 18;
            // Bottom-docked children stack upward in the order they are added. The input grid sits
            // lowest, then the table up/down row, the bill button row, the service amount panel
            // and the payment summary. OrderScroller, added last, fills the space between the top
            // rows and these.
            AddDocked(orderDock, input, Dock.Bottom);
            panelTableOrderUpDown.Orientation = Orientation.Horizontal;
            panelTableOrderUpDown.Visibility = Visibility.Collapsed;
            panelTableOrderUpDown.Children.Add(BtnTableShortCutSuspend);
            panelTableOrderUpDown.Children.Add(BtnTableOrderUp);
            panelTableOrderUpDown.Children.Add(BtnTableOrderDown);
            AddDocked(orderDock, panelTableOrderUpDown, Dock.Bottom);
            AddDocked(orderDock, Row(BtnShortCutCancelAll, BtnShortCutRefund, BtnShortCutSuspend, BtnOrderUp, BtnOrderDown), Dock.Bottom);
            panelServiceAmt.Orientation = Orientation.Horizontal;
            panelServiceAmt.Visibility = Visibility.Collapsed;
            AddDocked(orderDock, panelServiceAmt, Dock.Bottom);
            // Shows due, received and change side by side from the bound TextBlocks, followed by
            // txtPayment.
            PaymentFinishedTipsGrid.Children.Add(Row(new TextBlock { Text = "应收：" }, txtDetailRRAmt, new TextBlock { Text = "  实收：" }, txtreceived,
                new TextBlock { Text = "  找零：" }, txtchange, txtPayment));
            AddDocked(orderDock, PaymentFinishedTipsGrid, Dock.Bottom);
            // 第一个子元素是表头，InitialPanel 清空账单时保留它
            Grid header = new Grid();
            header.Children.Add(new TextBlock { Text = "商品  数量  金额", Margin = new Thickness(4) });
            OrderPanel.Children.Add(header);
            // A vertical scroll bar appears only when the bill lines outgrow the column.
            OrderScroller.Content = OrderPanel;
            OrderScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            orderDock.Children.Add(OrderScroller);

            // 右边：分类、商品、结算
            DockPanel goodsDock = new DockPanel();
            // DockCategories holds the two category rows docked to its top; the second row starts
            // collapsed.
            DockPanel.SetDock(DockCategories, Dock.Top);
            goodsDock.Children.Add(DockCategories);
            DockPanel.SetDock(gridCategories1, Dock.Top);
            DockPanel.SetDock(gridCategories2, Dock.Top);
            DockCategories.Children.Add(gridCategories1);
            DockCategories.Children.Add(gridCategories2);
            gridCategories2.Visibility = Visibility.Collapsed;
            // Only the first row gets a left-arrow panel, sp1.
            CategoryRow(gridCategories1, sp1, CategoriesScroller, CategoriesPanel, panelTypeNext, BtnShortCutSort);
            // The second row passes null and leaves column 0 empty. The casts below need the first
            // child of sp1, panelTypeNext and panelTypeNext2 to be a Button; any other element
            // makes them throw.
            CategoryRow(gridCategories2, null, CategoriesScroller2, CategoriesPanel2, panelTypeNext2, BtnShortCutSort2);
            ((Button)sp1.Children[0]).Content = "<";
            ((Button)panelTypeNext.Children[0]).Content = ">";
            ((Button)panelTypeNext2.Children[0]).Content = ">";
            // The pay strip starts collapsed and holds all eight fast-pay buttons in one row.
            gridPay.Visibility = Visibility.Collapsed;
            gridPay.Children.Add(Row(BtnFastPay1, BtnFastPay2, BtnFastPay3, BtnFastPay4, BtnFastPay5, BtnFastPay6, BtnFastPay7, BtnFastPay8));
            AddDocked(goodsDock, gridPay, Dock.Bottom);
            panelFastFood.Orientation = Orientation.Horizontal;
            foreach (Button button in new[] { BtnShortCutOther, BtnShortCutToGo, BtnShortCutFastPay, BtnShortCutPay, BtnFastAliPay, BtnFastWechatPay })
            {
                panelFastFood.Children.Add(button);
            }
            // The Alipay and WeChat quick buttons join the fast-food row but start collapsed.
            BtnFastAliPay.Visibility = Visibility.Collapsed;
            BtnFastWechatPay.Visibility = Visibility.Collapsed;
            AddDocked(goodsDock, panelFastFood, Dock.Bottom);
            // Fill turns each table panel into a horizontal row of its buttons. These four panels
            // stack upward above panelFastFood, each still collapsed from earlier.
            AddDocked(goodsDock, Fill(panelTableOrder, BtnTableOther, BtnTableHang, BtnTableOrder, BtnTableCancel), Dock.Bottom);
            AddDocked(goodsDock, Fill(panelTableOrderFastFood, btnTableFastFoodPay, BtnTableFastFoodCancel), Dock.Bottom);
            AddDocked(goodsDock, Fill(panelTableOrderToGo, btnTableToGo, BtnTableToGoCancel), Dock.Bottom);
            AddDocked(goodsDock, Fill(panelTableReserveOrder, btnTableReserveOrder, BtnTableReserveCancel), Dock.Bottom);
            // With vertical scrolling disabled, ShowPanel is measured to the viewport height
            // instead of growing past it.
            GoodsScroller.Content = ShowPanel;
            GoodsScroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            goodsDock.Children.Add(GoodsScroller);

            // TopPanel docks top, orderDock left, and goodsDock, the last child, fills the
            // remaining area.
            DockPanel root = new DockPanel();
            root.Children.Add(TopPanel);
            root.Children.Add(orderDock);
            root.Children.Add(goodsDock);
            Content = root;

            // 弹出框
            PlacePopup(pop_Printer, BtnCheckPrinter);
            DataGridPrinter.MaxHeight = 400;
            PlacePopup(pop_TableOper, BtnTableHang);
            pop_TableOper.Child = Column(btnAllCallDish, btnAllHangDish, btnAllRefundDish, btnAllHurryDish, btnAllRefundMemo);
            PlacePopup(pop_TabletherOper, BtnTableOther);
            pop_TabletherOper.Child = Column(BtnTableSupplement, btnNewTempSuit);
            PlacePopup(Pop_Other, BtnShortCutOther);
            // One row is added per existing child, and child i goes to row i, e.g. four children
            // give rows 0 to 3; running this again appends extra rows.
            for (int i = 0; i < gridPopOther.Children.Count; i++)
            {
                gridPopOther.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(gridPopOther.Children[i], i);
            }
            // The sort options get the same one-row-per-child layout.
            PlacePopup(Pop_Sort, BtnShortCutSort);
            for (int i = 0; i < gridSort.Children.Count; i++)
            {
                gridSort.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(gridSort.Children[i], i);
            }
        }

        /// <summary>
        /// Gives every captioned button the same minimum size and margin. A non-null action runs
        /// from a Click handler, so each call adds one more handler.
        /// </summary>
        private static void Caption(Button button, string text, System.Action shortCut)
        {
            button.Content = text;
            button.MinWidth = 70;
            button.MinHeight = 36;
            button.Margin = new Thickness(2);
            if (shortCut != null)
            {
                button.Click += (s, e) => shortCut();
            }
        }

        /// <summary>
        /// Returns a horizontal StackPanel holding the children in argument order.
        /// </summary>
        private static StackPanel Row(params UIElement[] children)
        {
            return Fill(new StackPanel(), children);
        }

        /// <summary>
        /// Fill first makes the panel horizontal; this switches it to vertical and gives it the
        /// system control brush as background, as used for the popup menus.
        /// </summary>
        private static StackPanel Column(params UIElement[] children)
        {
            StackPanel panel = Fill(new StackPanel(), children);
            panel.Orientation = Orientation.Vertical;
            panel.Background = System.Windows.SystemColors.ControlBrush;
            return panel;
        }

        /// <summary>
        /// Adds children in argument order and returns the same panel. A WPF element can have only
        /// one parent, so passing a control that already sits in another panel throws.
        /// </summary>
        private static StackPanel Fill(StackPanel panel, params UIElement[] children)
        {
            panel.Orientation = Orientation.Horizontal;
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
            return panel;
        }

        private static void AddDocked(DockPanel dock, UIElement child, Dock side)
        {
            DockPanel.SetDock(child, side);
            dock.Children.Add(child);
        }

        private static void PlacePopup(Popup popup, UIElement target)
        {
            popup.PlacementTarget = target;
            popup.Placement = PlacementMode.Top;
            popup.StaysOpen = false;
        }

        /// <summary>
        /// Lays out one category row, 90 high, in four columns: the optional left arrows (auto),
        /// the scrolling category panel (star, takes the rest), and then the next-arrow panel and
        /// the sort button (both auto). The panel scrolls sideways with no visible bar; vertical
        /// scrolling is disabled, so the panel is measured to the row height.
        /// </summary>
        private static void CategoryRow(Grid grid, StackPanel left, ScrollViewer scroller, StackPanel panel, StackPanel next, Button sort)
        {
            grid.Height = 90;
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            panel.Orientation = Orientation.Horizontal;
            scroller.Content = panel;
            scroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            scroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            Grid.SetColumn(scroller, 1);
            Grid.SetColumn(next, 2);
            Grid.SetColumn(sort, 3);
            // The left panel stays in column 0 because no column is set on it.
            if (left != null)
            {
                left.Orientation = Orientation.Horizontal;
                grid.Children.Add(left);
            }
            grid.Children.Add(scroller);
            grid.Children.Add(next);
            grid.Children.Add(sort);
        }
    }
}
