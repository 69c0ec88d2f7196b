/*
 * Shows a dialog for picking hot products from the server's top-selling ranking. The constructor
 * fills a default query for this store and the last 30 days. The query button fetches the ranking
 * into HotProductList, and every fetched product starts out selected. The select-all checkbox
 * flips the shared selectALL flag and pushes it onto every row. Confirming needs at least one
 * selected row; the choices stay on each item's IsSelected flag, and DialogResult tells the opener
 * whether the user confirmed or cancelled.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using System.Collections.Generic;
using ZalroDex.Resources;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 商品热推登记界面
    /// </summary>
    public partial class ProductHotTopSales : NewWindow
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public ProductHotTopSales()
        {
            InitializeComponent();
            //初始化查询实体信息
            queryinfo = new queryInfo();
            // The query is scoped to the current store identifiers held in Global.
            queryinfo.SID = Global.SID;
            queryinfo.SPID = Global.SPID;
            // Both bounds are stored as yyyy-MM-dd strings, with MaxDate set to today, so the
            // default window runs from 30 days ago up to today.
            queryinfo.MaxDate = DateTime.Now.AddDays(0).ToString("yyyy-MM-dd");
            queryinfo.MinDate = DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd");
            queryinfo.Count = 50;//默认前50名
        }
        #endregion

        #region 私有字段

        /// <summary>
        /// 选中商品信息
        /// </summary>
        private t_product_hot_Model _selectedItem;
        /// <summary>
        /// 查询条件实体类
        /// </summary>
        private queryInfo _queryinfo;
        /// <summary>
        /// 热销商品信息
        /// </summary>
        private ObservableCollection<t_product_hot_Model> _hotproductlist = new ObservableCollection<t_product_hot_Model>();

        /// <summary>
        /// 是否全选
        /// </summary>
        private bool _selectAll = true;
        #endregion

        #region 公共属性
        /// <summary>
        /// 热销商品信息
        /// </summary>
        public ObservableCollection<t_product_hot_Model> HotProductList
        {
            get
            {
                return _hotproductlist;
            }
            set
            {
                _hotproductlist = value;
                // Raising the change here matters only when the whole collection is replaced;
                // Clear and Add on the existing collection are reported by ObservableCollection
                // itself.
                NotifyPropertyChanged("HotProductList");
            }
        }
        /// <summary>
        /// 选中商品信息
        /// </summary>
        public t_product_hot_Model SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// 查询条件实体类
        /// </summary>
        public queryInfo queryinfo
        {
            get
            {
                return _queryinfo;
            }
            set
            {
                _queryinfo = value;
                NotifyPropertyChanged("queryinfo");
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public virtual bool selectALL
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                NotifyPropertyChanged("selectALL");
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">当前发生的事件</param>
        private void btnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false DialogResult tells the caller of ShowDialog that the selection was
            // abandoned.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">当前发生的事件</param>
        private void btnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            //数据验证,判断是否为空
            if (HotProductList.Where(c => c.IsSelected).Count() <= 0)
            {
                // This is reached whenever no item is flagged, including when no query has been
                // run and the list is empty.
                CMessageBox.Show("请选中商品信息！");
                return;
            }
            // True marks the selection as confirmed; the chosen products are the items in
            // HotProductList whose IsSelected is set.
            DialogResult = true;
            Close();
        }

        private void DataGriSaleDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets header 1, the second 2, and so on.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// 查询零售销售排行榜信息
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">当前发生的事件</param>
        private void btnSaleQuery_Click(object sender, RoutedEventArgs e)
        {
            // The online check runs before the list is cleared, so going offline leaves the
            // previous results in place.
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Clearing first means a failed query leaves an empty grid rather than stale rows.
            HotProductList.Clear();
            BusinessResult result = HotSaleProductService.GetServerTopSalesProduct(queryinfo);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            List<t_product_hot_Model> _folderlist = (List<t_product_hot_Model>)result.Data;
            // Null or empty data leaves the list empty without a message.
            if (_folderlist != null && _folderlist.Count > 0)
            {
                foreach (t_product_hot_Model ite in _folderlist)
                {
                    // Each fetched product is preselected, matching the default of selectALL.
                    ite.IsSelected = true;
                    HotProductList.Add(ite);
                }
            }
        }

        /// <summary>
        /// 全选/取消全选
        /// </summary>
        /// <param name="sender">事件触发对象</param>
        /// <param name="e">当前发生的事件</param>
        private void chkSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // The branch follows the stored flag rather than the checkbox's own state; for
            // example, with the flag true, a click sets it to false and clears IsSelected on every
            // row.
            if (selectALL)
            {
                selectALL = false;
                foreach (t_product_hot_Model phm in HotProductList)
                {
                    phm.IsSelected = false;
                }
            }
            else
            {
                selectALL = true;
                foreach (t_product_hot_Model phm in HotProductList)
                {
                    phm.IsSelected = true;
                }
            }
        }
        #endregion

    }
}
