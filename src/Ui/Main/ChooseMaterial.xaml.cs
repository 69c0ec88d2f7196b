/*
 * Shows a dialog where the user picks material records, filters them by type and search text, and
 * pages through them twelve at a time. On load it fetches the types, drops types that return no
 * materials, builds a clickable tile for each type plus a "全部" tile, then runs a first search.
 * Each search refills ItemList and calls ShowPage, which points the grid at one slice of ItemList
 * and updates currentPage and totalPage. In Storage mode a search reads storage records instead
 * and ignores the chosen type. OK appends the ticked items to the caller's ReturnList.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ChooseMaterial.xaml 的交互逻辑
    /// </summary>
    public partial class ChooseMaterial : NewWindow
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.ObjectModel.ObservableCollection<stMaterialInfo> _itemList;

        /// <summary>
        /// Holds every record found by the latest search across all pages. The grid only ever shows
        /// a slice of it, and BtnOK_Click reads ticked items from all of it. The setter sends no
        /// change notice.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<stMaterialInfo> ItemList
        {
            get
            {
                return this._itemList;
            }
            set
            {
                this._itemList = value;
            }
        }

        /// <summary>
        /// Supplied by the caller, and the dialog adds the chosen items to it. The parameterless
        /// constructor leaves it unset.
        /// </summary>
        public List<stMaterialInfo> ReturnList;
        private string _CURRENTPAGE;
        /// <summary>
        /// Page numbers are stored as strings for display, so the paging handlers parse them back
        /// with int.Parse.
        /// </summary>
        public virtual string currentPage
        {
            get
            {
                return this._CURRENTPAGE;
            }
            set
            {
                this._CURRENTPAGE = value;
                this.NotifyPropertyChanged("currentPage");
            }
        }

        private string _TOTALPAGE;
        public virtual string totalPage
        {
            get
            {
                return this._TOTALPAGE;
            }
            set
            {
                this._TOTALPAGE = value;
                this.NotifyPropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// Storage switches searches to storage records, and Product limits OK to one chosen item.
        /// Any other value uses the plain material query.
        /// </summary>
        public EnumChooseMaterialType enumChooseMaterialType = EnumChooseMaterialType.Normal;
        /// <summary>
        /// 当前查询的商品所在物料类型
        /// </summary>
        private List<typeInfo> stPTList;
        private List<UserControl> typeRow;
        /// <summary>
        /// Created when the object is built, so inputProd_KeyUp can pass it to the type handler as
        /// the "全部" tile.
        /// </summary>
        private UserControl typeAll = new UserControl();
        private typeInfo curPT;
        private double val;
        /// <summary>
        /// Page size passed to every ShowPage call.
        /// </summary>
        private int Num = 12;
        public ChooseMaterial()
        {
            InitializeComponent();
        }
        public ChooseMaterial(EnumChooseMaterialType type, List<stMaterialInfo> list)
        {
            InitializeComponent();
            this.enumChooseMaterialType = type;
            this.ReturnList = list;
        }
        /// <summary>
        /// Sets ReturnList and leaves the mode at Normal.
        /// </summary>
        public ChooseMaterial(List<stMaterialInfo> list)
        {
            this.ReturnList = list;
            InitializeComponent();
        }

        /// <summary>
        /// 加载后显示商品信息框,查询所有的分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The collection must exist before the searches below fill it.
            this.ItemList = new ObservableCollection<stMaterialInfo>();
            this.val = CategoriesScroller.ActualWidth;
            // The order matters here. BindTypes reads the list that QueryProductType builds,
            // ItemQuery shows the rows that BindTypes builds, and the first search sets
            // currentPage, which the paging buttons parse.
            QueryProductType();

            BindTypes();

            ItemQuery();
            ShortCutSearchProd();//快捷查询

        }

        #region 快捷查询
        private void QueryProductType()
        {
            this.stPTList = DbService.QueryProductType(GlobalInfo.SPID, 1);

            // The loop walks a copy, so removing an empty type from stPTList does not disturb it.
            // Each type is dropped when its own material query returns no rows.
            List<typeInfo> tyList = this.stPTList.ToList();
            var materials = new ObservableCollection<stMaterialInfo>();
            foreach (var item in tyList)
            {
                materials.Clear();
                DbService.QueryMaterial(item.SPID, "", (long)item.ID, item.PID, materials);
                if (materials.Count() == 0)
                {
                    stPTList.Remove(item);
                }
            }
        }

        private void BindTypes()
        {
            this.typeRow = new List<UserControl>();
            typeInfo qingchu_all = new typeInfo();
            qingchu_all.Name = "全部";
            qingchu_all.ID = 0;
            qingchu_all.SPID = GlobalInfo.SPID;
            typeAll.Content = qingchu_all;
            typeAll.ContentTemplate = (DataTemplate)this.FindResource("templateType");
            typeAll.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(temp_PreviewMouseLeftButtonUpAll);
            // Keeps the first child of sp1 and removes the rest, so a repeat call does not add a
            // second "全部" tile.
            if (sp1.Children.Count > 1)
            {
                sp1.Children.RemoveRange(1, sp1.Children.Count - 1);
            }

            sp1.Children.Add(typeAll);


            foreach (var t in this.stPTList)
            {
                UserControl temp = new UserControl();
                temp.Content = t;
                temp.ContentTemplate = (DataTemplate)this.FindResource("templateType");
                temp.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(temp_PreviewMouseLeftButtonUpAll);
                temp.Height = 40;
                this.typeRow.Add(temp);
            }
            // The "全部" entry is inserted only after the loop, so it gets no row in typeRow. Its
            // only tile is typeAll in sp1.
            this.stPTList.Insert(0, qingchu_all);
        }

        /// <summary>
        /// 刷新底下的物料类型
        /// </summary>
        private void ItemQuery()
        {
            CategoriesPanel.Children.Clear();
            foreach (var item in typeRow)
            {
                CategoriesPanel.Children.Add(item);
            }
        }

        /// <summary>
        /// Moves the selection flag from the previous type to the clicked one. It then searches
        /// with the current text and shows page 1. The event args are never read, which is why
        /// inputProd_KeyUp can pass null.
        /// </summary>
        private void temp_PreviewMouseLeftButtonUpAll(object sender, MouseButtonEventArgs e)
        {
            var selectedType = (typeInfo)((UserControl)sender).Content;
            if (this.curPT != null)
            {
                this.curPT.IsSelected = false;
            }
            selectedType.IsSelected = true;
            this.curPT = selectedType;
            string searchText = inputProd.Text.Trim();
            // Storage mode runs the storage search on the text alone, and the selected type has no
            // effect on the result.
            if (this.enumChooseMaterialType == EnumChooseMaterialType.Storage)
            {
                ShortCutSearchProd();
                return;
            }
            // ID 0 is the "全部" entry, and ID 999999 takes the same path. Both search every
            // material for the SPID.
            if (selectedType.ID == 0)
            {
                DbService.QueryMaterial(GlobalInfo.SPID, searchText, ItemList);
            }
            else if (selectedType.ID == 999999)
            {
                DbService.QueryMaterial(GlobalInfo.SPID, searchText, ItemList);
            }
            else
            {
                DbService.QueryMaterial(selectedType.SPID, searchText, (long)selectedType.ID, selectedType.PID, ItemList);
            }

            ShowPage(Num, 1);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpShowPage_Click(object sender, RoutedEventArgs e)
        {
            // Relies on ShowPage having set currentPage, which first happens during Window_Loaded.
            int currentpage = int.Parse(this.currentPage);
            // On page 1 nothing happens.
            if (currentpage > 1)
            {
                ShowPage(Num, currentpage - 1);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownShowPage_Click(object sender, RoutedEventArgs e)
        {
            int current = int.Parse(this.currentPage);
            int totalpage = int.Parse(this.totalPage);
            // With an empty list totalPage is "0" and currentPage is "1", so this test fails and
            // nothing happens.
            if (current < totalpage)
            {
                ShowPage(Num, current + 1);
            }
        }
        /// <summary>
        /// 分页的方法（分页展示）
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="page"></param>
        private void ShowPage(int pageSize, int page)
        {
            int totalRow = this.ItemList.Count;
            int pageCount = 0;
            // This rounds the page count up. For example, 25 items with pageSize 12 gives 25 % 12
            // = 1, so the count is 25 / 12 + 1 = 3, while 24 items give exactly 2.
            if (totalRow % pageSize == 0)
            {
                pageCount = totalRow / pageSize;
            }
            else
            {
                pageCount = totalRow / pageSize + 1;
            }
            // Take then Skip returns one page lazily. With pageSize 12 and page 2 it takes 24 items
            // and skips 12, showing items 13 to 24. The query reads ItemList whenever the grid
            // enumerates it.
            DataGridItem.ItemsSource = this.ItemList.Take(pageSize * page).Skip(pageSize * (page - 1));
            totalPage = pageCount.ToString();
            currentPage = page.ToString();
        }

        /// <summary>
        /// 确认按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Collects ticked items from the whole ItemList, not just the page on screen, so
            // choices made on other pages are kept.
            List<stMaterialInfo> st = this.ItemList.ToList().FindAll(c => c.IsSelected == true);

            if (st != null && st.Count > 0)
            {
                if (this.enumChooseMaterialType == EnumChooseMaterialType.Product)
                {
                    // In Product mode more than one choice shows a message and returns, and the
                    // dialog stays open.
                    if (st.Count >1)
                    {
                        CMessageBox.Show("组件分拣,只允许选择一个商品码");
                        return;
                    }
                }
                foreach (var item in st)
                {
                    this.ReturnList.Add(item);
                }
            }
            // The dialog closes with true even when nothing is ticked, leaving ReturnList
            // unchanged.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 查询商品(物料)
        /// </summary>
        public void ShortCutSearchProd()
        {
            string stprodInputCode = inputProd.Text.Trim();
            //入库单查询库存物料
            if (this.enumChooseMaterialType == EnumChooseMaterialType.Storage)
            {
                // Storage records are turned into stMaterialInfo objects so that the same grid and
                // OK logic can handle them. Seq numbers them 1, 2, 3 in query order.
                ObservableCollection<stMaterialStorageInfo> stMs = new ObservableCollection<stMaterialStorageInfo>();
                queryInfo QI = new queryInfo(GlobalInfo.SID, GlobalInfo.SPID);
                // The search text travels to QueryStorage in the Note field.
                QI.Note = stprodInputCode;
                StockService.QueryStorage(QI, stMs);
                this.ItemList.Clear();
                int Seq = 1;
                foreach (var item in stMs)
                {
                    stMaterialInfo stNew = new stMaterialInfo(item);
                    stNew.Seq = Seq;
                    this.ItemList.Add(stNew);
                    Seq += 1;
                }
            }
            else
            {
                DbService.QueryMaterial(GlobalInfo.SPID, stprodInputCode, ItemList);
            }
            // Every search resets the view to page 1.
            ShowPage(Num, 1);
        }

        /// <summary>
        /// 键盘加载后查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputProd_KeyUp(object sender, KeyEventArgs e)
        {
            // Typing resets the selection to the "全部" tile and runs a search, and then the next
            // line searches again with the same text.
            temp_PreviewMouseLeftButtonUpAll(typeAll, null);
            ShortCutSearchProd();

        }
        /// <summary>
        /// 查询按钮加载后查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearchProd_Click(object sender, RoutedEventArgs e)
        {
            ShortCutSearchProd();
        }
        #endregion



        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLeft_Click(object sender, RoutedEventArgs e)
        {
            var offset = this.CategoriesScroller.HorizontalOffset;
            // Scrolls back by the visible width rounded down to a multiple of 93. For example, a
            // width of 500 gives 500 - 500 % 93 = 500 - 35 = 465.
            this.CategoriesScroller.ScrollToHorizontalOffset(offset - (this.CategoriesScroller.ActualWidth - (this.CategoriesScroller.ActualWidth % 93)));
        }

        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRight_Click(object sender, RoutedEventArgs e)
        {
            var offset = this.CategoriesScroller.HorizontalOffset;
            // This mirrors BtnLeft_Click and moves forward by the same rounded width.
            this.CategoriesScroller.ScrollToHorizontalOffset(offset + (this.CategoriesScroller.ActualWidth - (this.CategoriesScroller.ActualWidth % 93)));
        }


    }
}
