/*
 * Manages which products are selected in the GuQing window's warning list. List selection, row
 * checkboxes, row container clicks and the select-all and cancel-all buttons set Selected and
 * IsWarnChange on ProductWarnInfo items in ListSource. The matching lstSource entry gets
 * IsSelected, found by comparing its ID with the item's productid or the control's Tag.
 * Deselecting an item that has IsNew set removes it from ListSource; other items stay and have
 * their flags cleared. The flags isQtyInputEnabled, isRowCheckEnabled and isAllCheckEnabled are
 * set to false before these changes are made in code and back to true afterwards. Most handlers
 * end by showing BtnAllCancel when any item is Selected and BtnAllChoose otherwise.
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
    /// GuQing.xaml 的交互逻辑
    /// </summary>
    public partial class GuQing : NewWindow
    {
        /// <summary>
        /// 列表选中项改变事件
        /// </summary>
        private void listPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // isQtyInputEnabled stays false for the whole handler and turns true only at the end, so
            // anything triggered by the property changes below sees false.
            isQtyInputEnabled = false;
            // When isListSelectEnabled is false, the selection is left as it is, and only the flag
            // reset and the button visibility below run.
            if (isListSelectEnabled)
            {
                // isAllCheckEnabled is held false only while AllCheck is unticked, then restored to true.
                // Keep this pair wrapped tightly around the assignment.
                isAllCheckEnabled = false;
                AllCheck.IsChecked = false;
                isAllCheckEnabled = true;

                // SelectedItem is null when the list selection is cleared, and then nothing is
                // marked. This handler only ever sets Selected to true, never back to false.
                if (((ListBox)sender).SelectedItem != null)
                    ((ProductWarnInfo)((ListBox)sender).SelectedItem).Selected = true;
                if (AllCheck.IsChecked == false)
                    isQtyInputEnabled = false;
            }
            // This runs on both branches, so isQtyInputEnabled always ends the handler as true.
            isQtyInputEnabled = true;

            // If at least one item is Selected, cancel-all is offered and choose-all is hidden.
            // For example, with three items and one selected, BtnAllCancel shows; with none
            // selected, BtnAllChoose shows.
            if (ListSource.Where(p => p.Selected).Count() > 0)
            {
                BtnAllChoose.Visibility = Visibility.Hidden;
                BtnAllCancel.Visibility = Visibility.Visible;
            }
            else
            {
                BtnAllChoose.Visibility = Visibility.Visible;
                BtnAllCancel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 选项选中Click事件
        /// </summary>
        private void Check_Click(object sender, RoutedEventArgs e)
        {
            isQtyInputEnabled = false;
            if (isListSelectEnabled)
            {
                // While isSettingAllCheck is true, AllCheck keeps its current state. Otherwise it
                // is unticked under the isAllCheckEnabled guard.
                if (!isSettingAllCheck)
                {
                    isAllCheckEnabled = false;
                    AllCheck.IsChecked = false;
                    isAllCheckEnabled = true;
                }

                bool selected;
                // Only a tick changes data here. An untick leaves the items alone and only
                // refocuses the text box and refreshes the buttons.
                if (((CheckBox)sender).IsChecked == true)
                {
                    isRowCheckEnabled = false;
                    // The checkbox Tag holds a numeric id as text. A Tag that is not a number
                    // makes long.Parse throw FormatException, and nothing in this handler catches
                    // it.
                    selected = lstSource.Where(p => p.ID == long.Parse(((CheckBox)sender).Tag.ToString())).Count() > 0;
                    if (selected == true)
                        lstSource.Where(p => p.ID == long.Parse(((CheckBox)sender).Tag.ToString())).First().IsSelected = true;

                    // A null Content means the Tag is a productid, matched by string comparison.
                    // Otherwise the Tag is matched as a specid. First() throws
                    // InvalidOperationException when ListSource has no match.
                    if (((CheckBox)sender).Content == null)
                        ListSource.Where(p => p.productid.ToString() == ((CheckBox)sender).Tag.ToString()).First().IsWarnChange = true;
                    else
                        ListSource.Where(p => p.specid == long.Parse(((CheckBox)sender).Tag.ToString())).First().IsWarnChange = true;
                    isRowCheckEnabled = true;

                    if (AllCheck.IsChecked == false)
                        isQtyInputEnabled = false;
                }
            }
            // Focus goes back to the code box, with the caret placed after its last character so
            // further typing appends.
            TxtGuqingCode.Focus();
            TxtGuqingCode.SelectionStart = TxtGuqingCode.Text.Length;
            isQtyInputEnabled = true;

            if (ListSource.Where(p => p.Selected).Count() > 0)
            {
                BtnAllChoose.Visibility = Visibility.Hidden;
                BtnAllCancel.Visibility = Visibility.Visible;
            }
            else
            {
                BtnAllChoose.Visibility = Visibility.Visible;
                BtnAllCancel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 【选项删除按钮】被单击
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            isQtyInputEnabled = false;
            //全选取消
            if (!isSettingAllCheck)
            {
                isAllCheckEnabled = false;
                AllCheck.IsChecked = false;
                isAllCheckEnabled = true;
            }

            bool selected;
            // Only an untick changes data; a tick only clears the text box and refreshes the
            // buttons. Unlike Check_Click, isListSelectEnabled is not checked here.
            if (((CheckBox)sender).IsChecked == false)
            {
                isRowCheckEnabled = false;
                selected = lstSource.Where(p => p.ID == long.Parse(((CheckBox)sender).Tag.ToString())).Count() > 0;
                if (selected == true)
                    lstSource.Where(p => p.ID == long.Parse(((CheckBox)sender).Tag.ToString())).First().IsSelected = false;

                if (((CheckBox)sender).Content == null)
                {
                    // An item with IsNew set is removed from ListSource completely. Any other item
                    // stays in the list and only loses its IsWarnChange mark.
                    if (ListSource.Where(p => p.productid.ToString() == ((CheckBox)sender).Tag.ToString()).First().IsNew == true)
                        ListSource.Remove(ListSource.Where(p => p.productid.ToString() == ((CheckBox)sender).Tag.ToString()).First());
                    else
                        ListSource.Where(p => p.productid.ToString() == ((CheckBox)sender).Tag.ToString()).First().IsWarnChange = false;
                }
                else
                {
                    if (ListSource.Where(p => p.specid == long.Parse(((CheckBox)sender).Tag.ToString())).First().IsNew == true)
                        ListSource.Remove(ListSource.Where(p => p.specid == long.Parse(((CheckBox)sender).Tag.ToString())).First());
                    else
                        ListSource.Where(p => p.specid == long.Parse(((CheckBox)sender).Tag.ToString())).First().IsWarnChange = false;
                }
            }
            // The code box is cleared after a removal, while Check_Click keeps its text.
            TxtGuqingCode.Text = null;
            isQtyInputEnabled = true;

            if (ListSource.Where(p => p.Selected).Count() > 0)
            {
                BtnAllChoose.Visibility = Visibility.Hidden;
                BtnAllCancel.Visibility = Visibility.Visible;
            }
            else
            {
                BtnAllChoose.Visibility = Visibility.Visible;
                BtnAllCancel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 删除固清中的数据
        /// </summary>
        public bool DelGQData(ObservableCollection<ProductWarnInfo> Data)
        {
            // The result is false when offline, when Data is empty, or when the replace call
            // reports failure. It is true only when a replace succeeds.
            bool flag = false;
            if (!GlobalData.main.IsOnLine)
                return false;

            if (Data.Count() > 0)
            {
                // In Sqlite mode (1) the entries are replaced on the main machine first and then
                // uploaded. Every other mode goes straight through CompareSynVersion.
                if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
                {
                    // The "1" argument is passed unchanged to both replace paths.
                    if (TableService.TReplaceGQData(Data, "1"))
                    {
                        // The upload starts only after a successful main-machine replace. If
                        // tableMain is null, the write still counts as success.
                        if (GlobalData.tableMain != null)
                            GlobalData.tableMain.RunUpLoadGQDatasBWorker();
                        flag = true;
                    }
                }
                else
                {
                    if (CompareSynVersion.ReplaceGQData(Data, "1"))
                        flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// 【全选按钮】被单击
        /// </summary>
        private void BtnAllCheck_Click(object sender, RoutedEventArgs e)
        {
            isQtyInputEnabled = false;
            isRowCheckEnabled = false;
            if (isListSelectEnabled)
            {
                if (!isSettingAllCheck)
                {
                    isAllCheckEnabled = false;
                    AllCheck.IsChecked = false;
                    isAllCheckEnabled = true;
                }

                // Items that are already Selected are skipped. For each other item, the lstSource
                // entry whose ID equals its productid gets IsSelected, if one exists, and the item
                // gets IsWarnChange and Selected.
                foreach (ProductWarnInfo info in ListSource)
                {
                    if (info.Selected == false)
                    {
                        if (lstSource.Where(p => p.ID == info.productid).Count() > 0)
                            lstSource.Where(p => p.ID == info.productid).First().IsSelected = true;
                        info.IsWarnChange = true;

                        info.Selected = true;
                    }
                }
                // Every item, selected or not, is given the window's current WGridX before the
                // list is bound again.
                foreach (ProductWarnInfo info in ListSource)
                {
                    info.WGridX = WGridX;
                }
                // ListSource is assigned back to listPanel.ItemsSource after all the flag changes
                // are made.
                listPanel.ItemsSource = ListSource;
            }
            TxtGuqingCode.Focus();
            TxtGuqingCode.SelectionStart = TxtGuqingCode.Text.Length;
            isRowCheckEnabled = true;
            isQtyInputEnabled = true;

            // The buttons are switched only when the list has items. With an empty ListSource
            // their visibility stays as it was.
            if (ListSource.Count() > 0)
            {
                BtnAllChoose.Visibility = Visibility.Hidden;
                BtnAllCancel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 【取消全选按钮】被单击
        /// </summary>
        private void BtnAllCancel_Click(object sender, RoutedEventArgs e)
        {
            isQtyInputEnabled = false;
            isRowCheckEnabled = false;
            if (isListSelectEnabled)
            {
                if (!isSettingAllCheck)
                {
                    isAllCheckEnabled = false;
                    AllCheck.IsChecked = false;
                    isAllCheckEnabled = true;
                }

                // The loop runs over listTemp rather than ListSource, because ListSource.Remove is
                // called inside it, and an ObservableCollection cannot be changed while it is
                // being enumerated.
                ObservableCollection<ProductWarnInfo> listTemp = ListSource.ToObservableCollection();
                foreach (ProductWarnInfo info in listTemp)
                {
                    if (info.Selected == true)
                    {
                        if (lstSource.Where(p => p.ID == info.productid).Count() > 0)
                            lstSource.Where(p => p.ID == info.productid).First().IsSelected = false;
                        // A new item is dropped from ListSource. An existing item is found again
                        // by specid or productid, and the first match has its IsWarnChange and
                        // Selected cleared.
                        if (info.IsNew == true)
                            ListSource.Remove(info);
                        else
                        {
                            // A null or zero specid falls back to matching by productid.
                            if ((info.specid != null) ? info.specid != 0 : false)
                            {
                                // The lookup takes the first item with the same specid, which may
                                // be a different item from info when several share that specid.
                                if (ListSource.Where(p => p.specid == info.specid).Count() > 0)
                                {
                                    ListSource.Where(p => p.specid == info.specid).First().IsWarnChange = false;
                                    ListSource.Where(p => p.specid == info.specid).First().Selected = false;
                                }
                            }
                            else
                            {
                                if (ListSource.Where(p => p.productid == info.productid).Count() > 0)
                                {
                                    ListSource.Where(p => p.productid == info.productid).First().IsWarnChange = false;
                                    ListSource.Where(p => p.productid == info.productid).First().Selected = false;
                                }
                            }
                        }
                    }
                }
                // As in BtnAllCheck_Click, WGridX is copied to each item that remains before the
                // list is bound again.
                foreach (ProductWarnInfo info in ListSource)
                {
                    info.WGridX = WGridX;
                }
                listPanel.ItemsSource = ListSource;
            }
            TxtGuqingCode.Focus();
            TxtGuqingCode.SelectionStart = TxtGuqingCode.Text.Length;
            isRowCheckEnabled = true;
            isQtyInputEnabled = true;

            // Choose-all is shown without checking the list, because every selected item has just
            // been deselected or removed.
            BtnAllChoose.Visibility = Visibility.Visible;
            BtnAllCancel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 【选项容器】被单击
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isQtyInputEnabled = false;
            // A ToolTip that is not null selects the row; a null ToolTip deselects it. The Tag
            // holds the id and is read with long.Parse for the lstSource lookup.
            if ((((Grid)sender).ToolTip != null))
            {
                bool selected;
                if (lstSource.Where(p => p.ID == long.Parse(((Grid)sender).Tag.ToString())).Count() > 0)
                {
                    selected = true;
                    lstSource.Where(p => p.ID == long.Parse(((Grid)sender).Tag.ToString())).First().IsSelected = true;
                }
                else
                {
                    selected = false;
                }

                // A Uid that is not empty means the Tag is a specid. Otherwise the Tag is compared
                // with productid as text. In both cases First() throws when ListSource has no
                // match.
                if ((((Grid)sender).Uid != null) && ((Grid)sender).Uid != "")
                {
                    ListSource.Where(p => p.specid == long.Parse(((Grid)sender).Tag.ToString())).First().Selected = true;
                    ListSource.Where(p => p.specid == long.Parse(((Grid)sender).Tag.ToString())).First().IsWarnChange = true;
                }
                else
                {
                    ListSource.Where(p => p.productid.ToString() == ((Grid)sender).Tag.ToString()).First().Selected = true;
                    ListSource.Where(p => p.productid.ToString() == ((Grid)sender).Tag.ToString()).First().IsWarnChange = true;
                }
            }
            else
            {
                bool selected;
                if (lstSource.Where(p => p.ID == long.Parse(((Grid)sender).Tag.ToString())).Count() > 0)
                {
                    selected = true;
                    lstSource.Where(p => p.ID == long.Parse(((Grid)sender).Tag.ToString())).First().IsSelected = false;
                }
                else
                {
                    selected = false;
                }

                if ((((Grid)sender).Uid != null) && ((Grid)sender).Uid != "")
                {
                    // A new row is removed from ListSource outright. An existing row stays in the
                    // list with Selected and IsWarnChange cleared.
                    if (ListSource.Where(p => p.specid == long.Parse(((Grid)sender).Tag.ToString())).First().IsNew == true)
                    {
                        ListSource.Remove(ListSource.Where(p => p.specid == long.Parse(((Grid)sender).Tag.ToString())).First());
                    }
                    else
                    {
                        ListSource.Where(p => p.specid == long.Parse(((Grid)sender).Tag.ToString())).First().Selected = false;
                        ListSource.Where(p => p.specid == long.Parse(((Grid)sender).Tag.ToString())).First().IsWarnChange = false;
                    }
                }
                else
                {
                    if (ListSource.Where(p => p.productid.ToString() == ((Grid)sender).Tag.ToString()).First().IsNew == true)
                    {
                        ListSource.Remove(ListSource.Where(p => p.productid.ToString() == ((Grid)sender).Tag.ToString()).First());
                    }
                    else
                    {
                        ListSource.Where(p => p.productid.ToString() == ((Grid)sender).Tag.ToString()).First().Selected = false;
                        ListSource.Where(p => p.productid.ToString() == ((Grid)sender).Tag.ToString()).First().IsWarnChange = false;
                    }
                }
                // The code box is cleared only on the deselect path; selecting a row leaves its
                // text unchanged.
                TxtGuqingCode.Text = null;
            }
            isQtyInputEnabled = true;
        }

        /// <summary>
        /// 输入货号添加
        /// </summary>
        private void TxtBarCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key starts a lookup; every other key passes through untouched.
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                // Any exception from the query or the redraw is swallowed, so a failed lookup
                // leaves the display as it was and reports no error.
                try
                {
                    // Products are queried by InputProductCode into lstSource before the controls
                    // are rebuilt from it.
                    DbService.QueryProducts(lstSource, GlobalData.Company, InputProductCode, false);
                    hideAllColor();

                    // The controls are rebuilt for the current page, using curPageIndex and
                    // PageCount, and then shown.
                    InitProductControls(curPageIndex, PageCount);
                    ShowProduct();
                }
                catch { }
                // Marking the event handled stops the Return key from routing any further.
                e.Handled = true;
            }
        }
    }
}
