/*
 * Lets staff set one quantity (warnqty) on the product rows picked in the list and save them,
 * using the storage path chosen by the table mode. ImgProduct_Click adds or removes rows in
 * ListSource for the product tiles in ShowPanel, and AllCheck_Click selects or deselects every
 * bound row. BtnSave_Click copies ListSource into savelist, edits the selected rows there and
 * saves savelist. After a successful save, GQInit rebuilds ListSource from savelist and resets
 * every row. The flags isListSelectEnabled, isQtyInputEnabled, isAllCheckEnabled and
 * isPageProductsAdded are shared across these handlers and are switched around steps that would
 * otherwise set off other handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// GuQing.xaml 的交互逻辑
    /// </summary>
    public partial class GuQing : NewWindow
    {
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // isListSelectEnabled stays false for the whole save and is set back to true only at the end,
            // after the list has been rebuilt.
            isListSelectEnabled = false;
            // When more than one row is selected, staff must confirm that one value applies to all
            // of them. Answering No leaves the method before any change, with isListSelectEnabled
            // restored so the selection can be corrected.
            if(ListSource.Where(x=>x.Selected).Count() > 1)
            {
                if (CMessageBoxResult.No == CMessageBox.Show("如果当前为单个商品编辑还是全选了多个编辑，点击【取消】，如果为多个选中编辑需要统一设置，请点击【确定】", CMessageBoxButton.YesNO))
                {
                    isListSelectEnabled = true;
                    return;
                }
            }
            // A blank box counts as zero: the text becomes "0", so selected rows get warnqty 0
            // unless the multi-row rule below also sets 0.
            if(string.IsNullOrWhiteSpace(this.TxtGuqingCode.Text))
            {
                this.TxtGuqingCode.Text = "0";
            }
            // Text that is not a number (letters, or the placeholder) is refused before any row
            // is changed, so Convert.ToDecimal below always gets a number.
            if(!decimal.TryParse(this.TxtGuqingCode.Text, out _))
            {
                CMessageBox.Show("请输入正确的数量!");
                isListSelectEnabled = true;
                return;
            }

            var currectList = ListSource;
            savelist.Clear();
            // The old contents of savelist are cleared and it is rebuilt from the current
            // ListSource. The edits below, the save and GQInit's reload all work on this
            // collection.
            savelist = currectList.ToObservableCollection();
			//根据ListSource包含的信息修改savelist

			if (isQtyInputEnabled)
            {
                // Exactly one selected row takes this branch, and more than one takes the loop
                // below. Rows are only edited while isQtyInputEnabled is true.
                if (savelist.Where(x => x.Selected).Count() == 1)
                {
                    // A row that is not new is marked Update, and a new row keeps IsNew. Both
                    // flags are cleared again in GQInit after a successful save.
                    if (savelist.Where(x => x.Selected).First().IsNew == false)
                    {
                        savelist.Where(x => x.Selected).First().Update = true;
                    }

                    if(string.IsNullOrWhiteSpace(this.TxtGuqingCode.Text))
                    {
                        savelist.Where(x => x.Selected).First().warnqty = 0;
                    }
                    else
                    {
                        // The text was checked to be a number above.
                        savelist.Where(x => x.Selected).First().warnqty = Convert.ToDecimal(this.TxtGuqingCode.Text);
                    }
                    // For example, the text "12" gives warnqty 12, saleqty 0 and leftOqty 12, so
                    // the remaining count restarts from the full value.
                    savelist.Where(x => x.Selected).First().saleqty = 0;
                    savelist.Where(x => x.Selected).First().leftOqty = savelist.Where(x => x.Selected).First().warnqty;
                }
                else if (savelist.Where(x => x.Selected).Count() > 1)
                {
                    foreach (ProductWarnInfo p in savelist.Where(x => x.Selected))
                    {
                        if (p.Selected)
                        {
                            if (p.IsNew == false)
                            {
                                p.Update = true;
                            }

                           
                            // A product for which TableService.IsEditNumFlag returns true gets 0
                            // instead of the typed value. For example, with "12" and three
                            // selected rows where one product is flagged, that row ends with
                            // warnqty 0 and leftOqty 0, and the other two end with 12.
                            if (string.IsNullOrWhiteSpace(this.TxtGuqingCode.Text) || TableService.IsEditNumFlag(p.productid))
                            {
                                p.warnqty = 0;
                            }
                            else
                            {
                                p.warnqty = Convert.ToDecimal(this.TxtGuqingCode.Text);
                            }

                            p.saleqty = 0;

                            // saleqty was just set to 0, so leftOqty equals warnqty, the same
                            // result as the single-row branch.
                            p.leftOqty = p.warnqty - p.saleqty;
                        }
                    }
                }
            }



            // The check reads the selection in ListSource, but the whole of savelist, selected
            // rows or not, is passed to the replace call.
            if (ListSource.Where(x => x.Selected).Count() > 0)
            {
                // Mode 1 writes to the main machine, starts the upload worker and shows the
                // success message. Any other value uses the old mode, which only reloads the list.
                string TableModel = BaseService.GetShowTableMode(GlobalData.SID);
                if (TableModel == ((int)ShowTableMode.Sqlite).ToString())
                {
                    // If this call returns false, no message is shown and nothing is reloaded. The
                    // edited values stay in the list, and the checkbox reset below still runs.
                    if (TableService.TReplaceGQData(savelist, ""))
                    {
                        // The upload only starts when the main window exists. The data is already
                        // saved on the main machine at this point.
                        if (GlobalData.tableMain!=null)
                        {
                            GlobalData.tableMain.RunUpLoadGQDatasBWorker();
                        }
                        CMessageBox.Show("保存成功!");
                        GQInit(); 
                    }
                }
                else
                {
                    //0或其它值为老模式
                    if (CompareSynVersion.ReplaceGQData(savelist, ""))
                    {
                        // In the old mode a successful save reloads the list but shows no message.
                        GQInit();
                    }
                }

                // AllCheck_Click only changes selections while isAllCheckEnabled is true. It is held
                // false while the box is unticked, so resetting it clears no rows.
                isAllCheckEnabled = false;
                AllCheck.IsChecked = false;
                isAllCheckEnabled = true;
            }
            else
            { 
                // No storage call is made when nothing is selected, but the list is still rebound
                // below.
                CMessageBox.Show("请选中需要，备货数量进行设置的商品!");
            }

            isListSelectEnabled = true;

            // Every row gets the window's WGridX before the list is rebound, so the layout of the
            // rows follows the current setting.
            foreach (ProductWarnInfo p in ListSource)
            {
                p.WGridX = WGridX;
            }
            listPanel.ItemsSource = ListSource;
        }


        /// <summary>
        /// Here GQInit runs after a successful save. It replaces ListSource with a copy of
        /// savelist, redraws the product controls for the current page, clears the quantity box and
        /// resets each row.
        /// </summary>
        private void GQInit()
        {
            this.ListSource.Clear();
            this.ListSource = savelist.ToObservableCollection();
            this.InitProductControls(curPageIndex, PageCount);
            this.ShowProduct();
            // isQtyInputEnabled is false only while the text box is cleared. The save's edit block runs
            // only when it is true.
            isQtyInputEnabled = false;
            TxtGuqingCode.Text = "";
            isQtyInputEnabled = true;
            // Every row returns to an unselected, unchanged state, so the next save starts with no
            // flags left over.
            foreach (ProductWarnInfo p in ListSource)
            {
                p.Update = false;
                p.IsNew = false;
                p.IsWarnChange = false;
                p.Selected = false;

                // The ids come from productWarnInfoList as it was last loaded, because it is not
                // reloaded here. With one or two matching entries the first entry's id is taken.
                // With none or more than two, the row keeps its current id, which for a row made
                // from a tile is the product ID.
                if (this.productWarnInfoList.Where(x=>x.productid==p.productid).Count()==1)
                {
                    p.id = this.productWarnInfoList.Where(x => x.productid == p.productid).First().id;        
                }
                if(this.productWarnInfoList.Where(x => x.productid == p.productid).Count() == 2)
                {
                    p.id = this.productWarnInfoList.Where(x => x.productid == p.productid).First().id;
                }

                if(this.lstSource.Where(x=>x.ID==p.productid).Count()>0)
                {
                    // Only the first item in lstSource with this ID is unticked.
                    this.lstSource.Where(x => x.ID == p.productid).First().IsSelected = false;
                }
            }
            // All rows are now unselected, so the select-all button is shown again.
            this.BtnAllChoose.Visibility = Visibility.Visible;
            this.BtnAllCancel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Ticking or unticking sets every bound row. isSettingAllCheck is true only while those rows
        /// change.
        /// </summary>
        private void AllCheck_Click(object sender, RoutedEventArgs e)
        {
			isSettingAllCheck = true;
			// When isAllCheckEnabled is false no row changes, but the button state below is still
			// worked out from the current selection.
			if (this.isAllCheckEnabled)
			{
				if (AllCheck.IsChecked == true)
				{
					// The loop goes over listPanel.ItemsSource, which the handlers here set to
					// ListSource.
					foreach (ProductWarnInfo p in this.listPanel.ItemsSource)
					{
						p.Selected = true;
					}
				}
				else
				{
					foreach (ProductWarnInfo p in this.listPanel.ItemsSource)
					{
						p.Selected = false;
					}
				}
			}
			isSettingAllCheck = false;
			// If any row is selected, the cancel button replaces the select-all button. Otherwise
			// the select-all button is shown.
			if (ListSource.Where(x => x.Selected).Count() > 0)
            {
                this.BtnAllChoose.Visibility = Visibility.Hidden;
                this.BtnAllCancel.Visibility = Visibility.Visible;
            }
            else
            {
                this.BtnAllChoose.Visibility = Visibility.Visible;
                this.BtnAllCancel.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// Each click toggles by isPageProductsAdded. The first click adds every product tile shown in
        /// ShowPanel to the list, and the next click deselects or removes them.
        /// </summary>
        private void ImgProduct_Click(object sender, RoutedEventArgs e)
        {
            if (!isPageProductsAdded)
            {
                foreach (UserControl c in ShowPanel.Children)
                {
                    // Only children tagged "商品" are handled, and their Content is cast to
                    // productInfo.
                    if (c.Tag == "商品")
                    {
                        productInfo p = (productInfo)c.Content;
                        p.IsSelected = true;

                        // New rows are only built for products with no row in ListSource yet. A
                        // product that is already listed just has its rows reselected.
                        if (this.ListSource.Where(x => x.productid == p.ID).Count() == 0)
                        {
                            if (p.IsGQ)
                            {
                                // For each GQ product not yet listed, the warn data is loaded
                                // again from storage or through ClientSynRequest, as the mode
                                // decides.
                                string Tm = BaseService.GetShowTableMode(GlobalData.SID);
                                if (Tm == ((int)ShowTableMode.Sqlite).ToString())
                                {
                                    productWarnInfoList = TableService.TGetProductWarnData();
                                }
                                else
                                {
                                    productWarnInfoList = ClientSynRequest.GetProductWarnData();
                                }

                                // A GQ product with no saved entries adds no row, although its
                                // tile is still marked selected.
                                if (this.productWarnInfoList.Where(x => x.productid == p.ID).Count() > 0)
                                {
                                    List<ProductWarnInfo> childList = this.productWarnInfoList.Where(x => x.productid == p.ID).ToList();
                                    //获取该商品根据ID的所有信息

                                    List<ZalroDex.Entity.productSpecInfo> listspec = new List<ZalroDex.Entity.productSpecInfo>();
                                    // GetProductSpecListWithName fills listspec with this
                                    // product's specs.
                                    DbService.GetProductSpecListWithName(p.ID, listspec);
                                    //获取该商品独有的规格数量或类型

                                    foreach (ProductWarnInfo s in childList)
                                    {
                                        // An entry whose specid matches a spec is added itself,
                                        // named as product plus spec in brackets and priced from
                                        // that spec's Price1. An entry with no matching spec adds
                                        // the tile's PWInfo instead, with the plain product name
                                        // and price.
                                        if (listspec.Where(x => x.ID == s.specid).Count() > 0)
                                        {
                                            s.Selected = true;
                                            s.productName = p.Name + "[" + listspec.Where(x => x.ID == s.specid).First().Name + "]";
                                            s.Price = listspec.Where(x => x.ID == s.specid).First().Price1.ToString();
                                            this.ListSource.Add(s);
                                        }
                                        else
                                        {
                                            p.PWInfo.Selected = true;
                                            p.PWInfo.productName = p.Name;
                                            p.PWInfo.Price = p.Price1.ToString();
                                            this.ListSource.Add(p.PWInfo);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A product that is not GQ gets a new unsaved row. IsNew and
                                // IsWarnChange are set, id and productid are both p.ID, and the
                                // quantities are zero.
                                ProductWarnInfo pInfo = new ProductWarnInfo()
                                {
                                    IsWarnChange = true,
                                    Selected = true,
                                    id = p.ID,
                                    productid = p.ID,
                                    sid = this.SID,
                                    spid = this.shopId,
                                    IsNew = true,
                                    productName = p.Name,
                                    specid = p.SpecID,
                                    warnqty = 0,
                                    saleqty = 0,
                                    Price = p.Price1.ToString(),
                                };
                                this.ListSource.Add(pInfo);
                            }
                        }
                        else if (this.ListSource.Where(x => x.productid == p.ID).Count() == 1)
                        {
                            this.ListSource.Where(x => x.productid == p.ID).First().Selected = true;
                        }
                        else if (this.ListSource.Where(x => x.productid == p.ID).Count() > 1)
                        {
                            foreach (ProductWarnInfo pwi in this.ListSource.Where(x => x.productid == p.ID))
                            {
                                pwi.Selected = true;
                            }
                        }
                    }
                }

				//这里控制商品数据的显示样式
                foreach (ProductWarnInfo p in ListSource)
                {
                    p.WGridX = WGridX;
                }
                listPanel.ItemsSource = ListSource;

				//这个语句的意思是直接滚动到指定高度，并没有滚动动画
				double VerticalOffset = OrderScroller.VerticalOffset; //滚动高度

				double height = OrderScroller.ExtentHeight;

				// Scrolling to ExtentHeight brings the end of the list into view, where the added
				// rows were appended.
				OrderScroller.ScrollToVerticalOffset(height);

				// The next click takes the remove branch.
				isPageProductsAdded = true;
            }
            else
            {
                // Warn data is loaded only when the list is empty. Otherwise the copy from the
                // last load decides which rows count as saved.
                if(productWarnInfoList.Count() == 0)
                {
                    //之前定义了保存的商品的这个临时数据，如果没有的话，就从本地获取数据并复制到临时数据中
                    string TableModel = BaseService.GetShowTableMode(GlobalData.SID);
                    if (TableModel == ((int)ShowTableMode.Sqlite).ToString())
                    {
                        productWarnInfoList = TableService.TGetProductWarnData();
                    }
                    else
                    {
                        productWarnInfoList = ClientSynRequest.GetProductWarnData();
                    }
                }

                foreach (UserControl c in ShowPanel.Children)
                {
                    if (c.Tag == "商品")
                    {
                        productInfo p = (productInfo)c.Content;
                        p.IsSelected = false;

                        // A listed product that has saved entries is only deselected. A product
                        // with none, an unsaved new row, is removed from ListSource.
                        if (this.ListSource.Where(x => x.productid == p.ID).Count() == 1)
                        {
                            long productid = this.ListSource.Where(x => x.productid == p.ID).First().productid;

                            if (this.productWarnInfoList.Where(x => x.productid == productid).Count() > 0)
                            {
                                this.ListSource.Where(x => x.productid == p.ID).First().Selected = false;
                            }
                            else
                            {
                                this.ListSource.Remove(this.ListSource.Where(x => x.productid == p.ID).First());
                            }
                        }
                        else if (this.ListSource.Where(x => x.productid == p.ID).Count() > 1)
                        {
                            // The matching rows are copied to listBW first, so rows can be removed
                            // from ListSource inside the loop without changing the sequence being
                            // enumerated. Changing an ObservableCollection while it is enumerated
                            // would throw.
                            ObservableCollection<ProductWarnInfo> listBW = this.ListSource.Where(x => x.productid == p.ID).ToObservableCollection();

                            foreach (ProductWarnInfo pwi in listBW)
                            {
                                // Each spec row is judged on its own: a row with a saved entry for
                                // this product and spec stays and is deselected, and any other row
                                // is removed.
                                if (this.productWarnInfoList.Where(x => x.productid == p.ID && x.specid == pwi.specid).Count() > 0)
                                {
                                    this.ListSource.Where(x => x.productid == p.ID && x.specid == pwi.specid).First().Selected = false;
                                }
                                else
                                {
                                    this.ListSource.Remove(this.ListSource.Where(x => x.productid == p.ID && x.specid == pwi.specid).First());
                                }
                            }
                        }
                    }
                }

                foreach (ProductWarnInfo p in ListSource)
                {
                    p.WGridX = WGridX;
                }
                listPanel.ItemsSource = ListSource;

                double VerticalOffset = OrderScroller.VerticalOffset;

                double height = OrderScroller.ExtentHeight;

                OrderScroller.ScrollToVerticalOffset(height);


                // The next click takes the add branch again.
                isPageProductsAdded = false;
            }
            //将按钮都弄回到默认位置

            bool isVisible = true;
            // The first selected row found switches to the cancel button, and isVisible stops any
            // further switching.
            foreach (ProductWarnInfo p in ListSource)
            {
                if (isVisible)
                {
                    if (p.Selected)
                    {
                        this.BtnAllChoose.Visibility = Visibility.Hidden;
                        this.BtnAllCancel.Visibility = Visibility.Visible;
                        isVisible = false;
                    }
                }
            }

            // When no row is selected, the select-all button is shown again.
            if (isVisible)
            {
                this.BtnAllChoose.Visibility = Visibility.Visible;
                this.BtnAllCancel.Visibility = Visibility.Hidden;
            }
        }
    }
}
