/*
 * Handles the 估清 window's on-screen keypad, its code search box and the batch button. Keypad
 * clicks write to TxtGuqingCode directly, while typed text passes through txPreviewTextInput. Both
 * kinds of change reach TxtGuqingCode_TextChanged, which checks the selection state unless
 * isQtyInputEnabled has been cleared. The text "Shift+Insert 模糊搜索" stands for an empty box, and
 * several handlers swap it in and out. btnAll_Click loads the current sold-out list, then either
 * cancels sold-out state for the selected products through DelGQData or drops them from ListSource
 * and calls ShowIntoGQNotesFile, and afterwards restores the selection flags and buttons.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 估清
    /// </summary>
    public partial class GuQing : NewWindow
    {
        #region 方法

        /// <summary>
        /// 添加套餐选中成份数据
        /// </summary>
        /// <param name="suitID"></param>
        private void AddSuitProduct(long suitID)
        {
            // AddSuitProductList is a shared field. When nothing is pending, the method returns
            // without touching it.
            if (AddSuitProductList.Count <= 0)
            {
                return;
            }
            foreach (var product in AddSuitProductList)
            {
                var product1 = product;
                // Components whose product is not found in allProducts are skipped.
                var suitProductInfo = allProducts.FirstOrDefault((info) => info.ID == product1.ProductID);
                if (suitProductInfo == null)
                {
                    continue;
                }

                // Each component that is found gets a billItemInfo built from its product: its
                // quantity, its spec, the add-on price as both the original and the current price,
                // its name indented by two spaces, and tempID.
                var billItemInfo = new billItemInfo(suitProductInfo)
                {
                    SuitGroupID = product.SuitID,
                    GoodsNum = product.Qty,
                    SuitID = suitID,
                    GoodsName = "  " + product.Name,
                    SpecID = product.SpecID,
                    GoodsPriceOrg = product.PriceADD,
                    GoodsPrice = product.PriceADD,
                    TempID = tempID
                };
            }

            // The pending list is cleared after the loop, so the same components are not processed
            // again on the next call.
            AddSuitProductList.Clear();
        }

        /// <summary>
        /// 点击键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            var listSource = ListSource.ToObservableCollection();
            // When ListSource holds exactly one row and TableService.IsEditNumFlag is true for its
            // product, every keypad key is refused and the box is reset to the hint text. The same
            // check appears in TxtGuqingCode_TextChanged.
            if (listSource.Count() == 1 && TableService.IsEditNumFlag(listSource.First().productid))
            {
                isQtyInputEnabled = false;
                TxtGuqingCode.Text = "Shift+Insert 模糊搜索";
                CMessageBox.Show("该菜品不能进行估清");
                isQtyInputEnabled = true;
                return;
            }

            // OriginalSource is the element that raised the click. A click whose source is not a
            // Button does nothing.
            var source = e.OriginalSource as Button;

            if (source != null)
            {
                var buttonName = source.Name;
                var scells = 0;
                if (buttonName == "Btn_Back")
                {
                    if (string.IsNullOrEmpty(TxtGuqingCode.Text))
                    {
                        return;
                    }

                    // The caret position decides which character Back removes: the one just before
                    // the caret.
                    scells = TxtGuqingCode.SelectionStart;

                    if (scells != 0)
                    {
                        // Example: with text "ab12" and the caret at 3, the result is "ab" + "2" =
                        // "ab2" and the caret moves to 2. With the caret at 0, nothing is removed.
                        TxtGuqingCode.Text = TxtGuqingCode.Text.Substring(0, (scells - 1))
                                             + TxtGuqingCode.Text.Substring(scells);
                        scells--;
                        TxtGuqingCode.Focus();
                        TxtGuqingCode.Select(scells, 0);
                    }

                    // If the deletion leaves only whitespace, the hint text returns. This
                    // assignment and the deletion are not wrapped in isQtyInputEnabled, so
                    // TextChanged validates both.
                    if (string.IsNullOrWhiteSpace(TxtGuqingCode.Text))
                    {
                        TxtGuqingCode.Text = "Shift+Insert 模糊搜索";
                    }
                }
                else if (buttonName == "Btn_Clear")
                {
                    TxtGuqingCode.Text = "Shift+Insert 模糊搜索";
                    TxtGuqingCode.Focus();
                }
                else
                {
                    var contentText = "";
                    var txtValue = "";

                    contentText = source.Content.ToString();

                    // Enter is recognised by the button's content, not by its Name as Back and
                    // Clear are.
                    if (source.Content.ToString() == "Enter")
                    {
                        // Enter does nothing while the box still shows the hint text.
                        if (TxtGuqingCode.Text != "Shift+Insert 模糊搜索")
                        {
                            TxtGuqingCode.Focus();
                            TxtGuqingCode.SelectionStart = TxtGuqingCode.Text.Length;
                            // Raises a synthetic KeyDown with Key.Enter on the text box, so any
                            // KeyDown handler attached to it runs as if Enter had been typed.
                            TxtGuqingCode.RaiseEvent(new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(TxtGuqingCode), 0, Key.Enter) { RoutedEvent = Keyboard.KeyDownEvent });
                        }

                        return;
                    }

                    // The hint text is cleared quietly before the first key is added, so it never
                    // ends up joined to the typed characters.
                    if (TxtGuqingCode.Text == "Shift+Insert 模糊搜索")
                    {
                        isQtyInputEnabled = false;
                        TxtGuqingCode.Text = "";
                        isQtyInputEnabled = true;
                    }

                    scells = TxtGuqingCode.SelectionStart;
                    // The key's content is always appended to the end of the text, whatever the
                    // caret position. The caret then moves to the end.
                    txtValue = TxtGuqingCode.Text + contentText;
                    TxtGuqingCode.Text = txtValue;
                    TxtGuqingCode.Focus();
                    TxtGuqingCode.SelectionStart = TxtGuqingCode.Text.Length;
                }
            }
        }

        /// <summary>
        /// 输入过滤
        /// </summary>
        private void txPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern is unanchored, so a composition passes when any of its characters is a
            // letter or digit. For example, "a" or "7" passes, while "-" or a space is blocked.
            var regex = new Regex("[a-zA-Z0-9]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// 禁止空格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txBoxCash_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //禁止空格
            if (e.Key == Key.Space)
                e.Handled = true;
        }

        /// <summary>
        /// 搜索文本变动处理
        /// </summary>
        private void TxtGuqingCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // isQtyInputEnabled is cleared around every programmatic Text change in this class, so those
            // changes skip the checks below. Only typed or keypad input gets validated here.
            if (!isQtyInputEnabled)
            {
                return;
            }

            var tttt = ListSource.Where(np => np.Selected);
            // With no row selected, the box is cleared quietly and the user is asked to deselect
            // first. The method still continues to the next check.
            var result = tttt.Count();
            if (result == 0)
            {
                isQtyInputEnabled = false;
                TxtGuqingCode.Text = "";
                isQtyInputEnabled = true;
                CMessageBox.Show("先取消之前的勾选!");
                e.Handled = true;
            }

            var listSource = ListSource.ToObservableCollection();
            if (listSource.Count() == 1 && TableService.IsEditNumFlag(listSource.First().productid))
            {
                isQtyInputEnabled = false;
                TxtGuqingCode.Text = "Shift+Insert 模糊搜索";
                isQtyInputEnabled = true;
                CMessageBox.Show("该菜品不能进行估清");
                e.Handled = true;
            }

            // Whatever the checks did, the caret is put at the end of the text and focus returns
            // to the box.
            TxtGuqingCode.SelectionStart = TxtGuqingCode.Text.Length;
            TxtGuqingCode.Focus();
        }

        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            // isListSelectEnabled is cleared for the bulk operation and set again at the end.
            isListSelectEnabled = false;
            // Sold-out data comes from the main machine when the table mode is Sqlite (1), and
            // otherwise from the sync request.
            string tableMode = BaseService.GetShowTableMode(GlobalData.SID);
            // The mode is compared as a string against the integer value of ShowTableMode.Sqlite.
            if (tableMode == ((int)ShowTableMode.Sqlite).ToString())
            {
                productWarnInfoList = TableService.TGetProductWarnData();
            }
            else
            {
                productWarnInfoList = ClientSynRequest.GetProductWarnData();
            }
            // With nothing selected, only the prompt is shown, and the flags and buttons at the
            // end are still reset.
            if (ListSource.Count(np => np.Selected) > 0)
            {
                //全部估清只能选择一个单位
                if (ListSource.Count(np => np.Selected) == 1)
                {
                    var productid = ListSource.Where(np => np.Selected).First().productid;
                    // For a single selection, sold-out state is decided by whether the loaded list
                    // has any entry with the same productid. If it has, the click cancels the
                    // sold-out state; otherwise it marks the product.
                    if (productWarnInfoList.Count(np => np.productid == productid) > 0)
                    {
                        if (CMessageBoxResult.No == CMessageBox.Show("全部取消已估清的菜品吗?", CMessageBoxButton.YesNO))
                        {
                            return;
                        }
                        else
                        {
                            // DelGQData receives the selected rows. Only on success are the row
                            // removed, a cancel note written, and the product type and product
                            // views rebuilt.
                            if (DelGQData(ListSource.Where(np => np.Selected).ToObservableCollection()))
                            {
                                CMessageBox.Show("操作成功!");

                                var tempdata = ListSource.Where(np => np.Selected).First();
                                ListSource.Remove(tempdata);
                                GQNotesHelper.NotesToFile("【" + tempdata.productName + "】取消估清");
                                InitProductType();
                                InitProductTypeControls();
                                ShowProductType();
                                ShowAllProduct();
                                isQtyInputEnabled = false;
                                TxtGuqingCode.Text = "";
                                isQtyInputEnabled = true;
                            }
                            else
                            {
                                CMessageBox.Show("操作失败!");
                                return;
                            }
                        }
                    }
                    else
                    {
                        var adddata = ListSource.Where(np => np.Selected).ToList();
                        // ListSource is replaced by a new collection of the unselected rows. Each
                        // remaining row gets the window's WGridX, and listPanel is rebound because
                        // it still points to the old collection.
                        ListSource = ListSource.Where(np => !np.Selected).ToObservableCollection();

                        foreach (var item in ListSource)
                        {
                            item.WGridX = this.WGridX;
                        }
                        listPanel.ItemsSource = ListSource;
                        // Called from this click handler on the UI thread, Invoke runs
                        // ShowIntoGQNotesFile synchronously, before AllCheck is reset.
                        this.Dispatcher.Invoke((Action)delegate ()
                        {
                            ShowIntoGQNotesFile();
                        });
                        // isAllCheckEnabled is cleared while AllCheck is reset, so the select-all handler
                        // ignores this programmatic change.
                        isAllCheckEnabled = false;
                        AllCheck.IsChecked = false;
                        isAllCheckEnabled = true;
                    }
                }
                else
                {
                    // For several selections, the sold-out test uses IsChosenProduct on the loaded
                    // list instead of a single productid.
                    if (productWarnInfoList.Count(IsChosenProduct) > 0)
                    {
                        if (CMessageBoxResult.No == CMessageBox.Show("全部取消已估清的菜品吗?", CMessageBoxButton.YesNO))
                        {
                            return;
                        }
                        else
                        {
                            // DelGQData gets a deep clone of the selected rows, not the rows
                            // themselves.
                            if (DelGQData(ListSource.Where(np => np.Selected).ToObservableCollection().DeepClone()))
                            {
                                CMessageBox.Show("操作成功!");
                                var tempdatadel = ListSource.Where(np => np.Selected).ToObservableCollection().DeepClone();
                                // For each cloned row, ListSource.Remove is called and a cancel
                                // note with its product name is written.
                                foreach (var temp in tempdatadel)
                                {
                                    ListSource.Remove(temp);
                                    GQNotesHelper.NotesToFile("【" + temp.productName + "】取消估清");
                                }

                                InitProductType();
                                InitProductTypeControls();
                                ShowProductType();
                                ShowAllProduct();
                                isQtyInputEnabled = false;
                                TxtGuqingCode.Text = "";
                                isQtyInputEnabled = true;
                            }
                            else
                            {
                                CMessageBox.Show("操作失败!");
                            }
                        }
                    }
                    else
                    {
                        var adddata = ListSource.Where(np => np.Selected).ToList();
                        ListSource = ListSource.Where(np => !np.Selected).ToObservableCollection();

                        foreach (var item in ListSource)
                        {
                            item.WGridX = this.WGridX;
                        }

                        listPanel.ItemsSource = ListSource;
                        this.Dispatcher.Invoke((Action)delegate ()
                        {
                            ShowIntoGQNotesFile();
                        });
                        isAllCheckEnabled = false;
                        AllCheck.IsChecked = false;
                        isAllCheckEnabled = true;
                    }
                }
            }
            else
            {
                CMessageBox.Show("请先选择菜品!");
            }
            // List selection handling is switched back on once the batch work ends.
            isListSelectEnabled = true;

            // After a batch operation the select-all button is shown again and the cancel-all
            // button is hidden.
            BtnAllChoose.Visibility = Visibility.Visible;
            BtnAllCancel.Visibility = Visibility.Hidden;
        }

        #endregion
    }
}
