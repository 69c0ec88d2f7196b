/*
 * Splits a list of userInfo into pages of buttons in ShowPanel, with the page size taken from
 * session parameters (columns × rows). Every page starts with a "全部" button. Page 1 then holds up
 * to size−1 items, and later pages hold up to size−2 items, so the "上一页" button fits. A "下一页"
 * button is added only when more pages follow. Clicking a button copies its Tag into the ID
 * property and the id field, and the "全部" button gives 0. Paging is recomputed from page 1 when a
 * new list is set and when the control loads.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ZalroDex.Entity;
using System.Linq;
using System.Windows.Documents;

using System.Timers;
using System.Windows.Controls.Primitives;

#endregion

namespace ZalroDex.Controls
{
    public partial class PagCtrol : UserControl
    {
        #region 依赖属性

        #region Items

        /// <summary>
        /// Code, WPF bindings and XAML all reach the change callback below, which reruns paging
        /// whenever a different list is set. Loaded reruns it as well.
        /// </summary>
        public List<userInfo> userlist
        {
            get { return (List<userInfo>)GetValue(userlistProperty); }
            set { 
                SetValue(userlistProperty, value);

            }
        }

        /// <summary>
        /// InitPageinfo must run first, because it resets CurrenPage to 1 and sets PageTotal and
        /// GoodsPageSize, which InitControls reads. Adding to the same list instance raises no
        /// change.
        /// </summary>
        public static readonly DependencyProperty userlistProperty = DependencyProperty.Register("userlist", typeof(List<userInfo>), typeof(PagCtrol), new PropertyMetadata(null, (d, e) =>
        {
            PagCtrol pc = (PagCtrol)d;
            // 总页数
            pc.InitPageinfo();
            pc.InitControls(pc.StartIndex, pc.GoodsPageSize);
        }));

        #endregion

        public long ID
        {
            get { return (long)GetValue(IDProperty); }
            set
            {
                SetValue(IDProperty, value);
            }
        }
        /// <summary>
        /// Id of the last clicked item button, or 0 after "全部". It is registered without metadata,
        /// so the default is 0.
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register("ID", typeof(long), typeof(PagCtrol));

        #endregion

        #region 变量

        /// <summary>
        /// 总页数
        /// </summary>
        private int PageTotal;
        /// <summary>
        /// 当前页数
        /// </summary>
        private int CurrenPage = 0;
        /// <summary>
        /// 起始位置
        /// </summary>
        private int StartIndex = 0;
        /// <summary>
        /// 每页显示数量
        /// </summary>
        private int GoodsPageSize = 50;

        private double boxWidth = 0;
        private double boxHeight = 0;

        /// <summary>
        /// Rebuilt on every InitControls call, then copied into ShowPanel.
        /// </summary>
        List<Button> controlItems = new List<Button>();

        #endregion

        /// <summary>
        /// Int copy of the same value written to ID.
        /// </summary>
        public int id = 0;

        public PagCtrol()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both arguments are overwritten from CurrenPage and GoodsPageSize, so the values callers
        /// pass have no effect.
        /// </summary>
        public void InitControls(int startIndex, int goodscount)
        {
            //显示内容
            List<userInfo> items = new List<userInfo>();

            if (this.userlist != null) items = this.userlist;

            // Cells are a fixed 300/4 = 75 wide and 330/7 ≈ 47.1 high, whatever the session column
            // setting is.
            double totalWidth = 300;
            int coltotal = 4;
            double BoxWidth = (totalWidth - 0) / coltotal;
            int rowtotal = 7;
            double totalHeight = 330;
            double BoxHeight = (totalHeight - 0) / rowtotal;

            //显示的数量
            if (this.CurrenPage == 1) goodscount = this.GoodsPageSize - 1;
            else goodscount = this.GoodsPageSize - 2;

            //计算出起始位置
            if (this.CurrenPage == 1)
            {
                // Page 1 shows items 0 through size−2, which is size−1 items next to the "全部"
                // button.
                startIndex = 0;
            }
            else
            {
                // Page p starts at (p−1)·(size−2)+1. With size 50, page 2 starts at 49, right
                // after page 1's 49 items, and page 3 starts at 97.
                startIndex = ((this.CurrenPage - 1) * goodscount) + 1;
            }

            // After Clear the list is empty, so the "全部" button is always first.
            this.controlItems.Clear();

            //1.先创建出全部的选项卡,显示货物内容
            if (this.controlItems != null && this.controlItems.Count() == 0)
            {
                Button btn = new Button();
                btn.Content = "全部";
                btn.Style = (System.Windows.Style)this.FindResource("retail");
                btn.Width = BoxWidth;
                btn.Height = BoxHeight;
                // The "全部" button has no Tag, so clicking it sets ID to 0.
                btn.Click += this.btnDelaySell1_Click;

                this.controlItems.Add(btn);//添加到容器中
            }

            // Also bounded by items.Count, so the last page can hold fewer buttons.
            for (int i = startIndex; i < startIndex + goodscount && i < items.Count; i++)
            {
                // int.Parse throws if the session font-size text is not an integer.
                items[i].ShowFontSize = int.Parse(AppContext.CurrentSession.SysParainfo.WordsModeFontSize);//设置按钮字体

                //循环创建选项卡
                Button btn = new Button();
                // The item ID is kept in Tag and read back on click.
                btn.Tag = items[i].ID;
                btn.Content = items[i].Name;
                btn.Style = (System.Windows.Style)this.FindResource("ButtonStyle");
                btn.Width = BoxWidth;
                btn.Height = BoxHeight;
                btn.Click += this.btnDelaySell1_Click;


                //添加到容器中
                this.controlItems.Add(btn);
            }

            //添加上一页

            //添加到容器中
            if (CurrenPage > 1)
            {
                // Shown only after page 1, so prevPage never starts on page 1.
                Button btn = new Button();
                btn.Content = "上一页";
                btn.Style = (System.Windows.Style)this.FindResource("RedDisabledButtonStyle");
                btn.Width = BoxWidth;
                btn.Height = BoxHeight;
                btn.Click += this.prevPage;
                this.controlItems.Add(btn);

            }

            //添加下一页
            if (CurrenPage < PageTotal)
            {

                Button btn = new Button();
                btn.Content = "下一页";
                btn.Style = (System.Windows.Style)this.FindResource("BlueDisabledButtonStyle");
                btn.Width = BoxWidth;
                btn.Height = BoxHeight;
                btn.Click += this.nextPage;

                //添加到容器中
                this.controlItems.Add(btn);

            }

            //清空显示面板上的全部内容
            this.ShowPanel.Children.Clear();
            //添加到页面上
            foreach (Button item in this.controlItems)
            {
                // The panel is cleared and refilled, so old buttons and their handlers leave the
                // view.
                this.ShowPanel.Children.Add(item);
            }

        }

        /// <summary>
        /// Going below page 1 restores 1 without redrawing; otherwise the new page is redrawn.
        /// </summary>
        private void prevPage(object a, RoutedEventArgs c)
        {
            this.CurrenPage--;
            if (this.CurrenPage < 1)
            {
                this.CurrenPage = 1;
            }
            else
            {
                this.InitControls(StartIndex, GoodsPageSize);
            }
        }

        /// <summary>
        /// Going past PageTotal restores the last page without redrawing; otherwise the next page
        /// is redrawn.
        /// </summary>
        private void nextPage(object a, RoutedEventArgs c)
        {
            this.CurrenPage++;
            if (this.CurrenPage > PageTotal)
            {
                this.CurrenPage = PageTotal;
            }
            else
            {
                this.InitControls(StartIndex, GoodsPageSize);
            }
        }

        private void btnDelaySell1_Click(object a, RoutedEventArgs c)
        {
            Button btn = (Button)a;

            // Convert.ToInt32 throws if an item ID in Tag exceeds the int range.
            id = btn.Tag == null ? 0 : Convert.ToInt32(btn.Tag);

            this.ID = btn.Tag == null ? 0 : Convert.ToInt32(btn.Tag);
        }

        private void InitPageinfo()
        {
            List<userInfo> items = new List<userInfo>();

            if (this.userlist != null) items = this.userlist;

            //显示的总数量
            this.GoodsPageSize = int.Parse(AppContext.CurrentSession.SysParainfo.ShowGoodsCount) * int.Parse(AppContext.CurrentSession.SysParainfo.ShowGoodsRowCount);

            //初始化当前当前第一页
            this.CurrenPage = 1;

            // Page 1 holds size−1 items, so a list shorter than size fits on it.
            if (items.Count < this.GoodsPageSize)
            {
                this.PageTotal = 1;

            }
            else
            {
                // Items left after page 1 are N−(size−1), and each later page holds size−2. With
                // size 50 and N=100: 51/48 rounds up to 2, plus 1 gives 3 pages.
                double mod = items.Count - this.GoodsPageSize + 1;
                this.PageTotal = (int)Math.Ceiling(mod / (this.GoodsPageSize - 2)) + 1;
            }
        }

        /// <summary>
        /// Always restarts at page 1 whenever the control loads.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.StartIndex = 0;

            // 总页数
            this.InitPageinfo();

            //初始化被选中的项目
            InitControls(this.StartIndex, this.GoodsPageSize);

        }

    }
}
