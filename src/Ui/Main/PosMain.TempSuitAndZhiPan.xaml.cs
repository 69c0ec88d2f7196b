/*
 * Handles set meals and card-based ordering in the point-of-sale window. A selected set line can
 * be re-chosen in a dialog, which rebuilds the parent row and its detail rows. Tags read from an
 * RF reader, by button or by timer, become order lines through ZhiPanOrder, which checks stock,
 * opens the set chooser when needed and adds or accumulates the line. All paths change the shared
 * MBillItemsList, OrderPanel, the customer screen and the running totals. After payment,
 * DBUpdateMemberPrice can write the bill's lines and master back through TableService.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Utils;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using ZalroDex.Ui.Main;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Interaction logic for PosMain.xaml
    /// </summary>
    public partial class PosMain : NewWindow
    {
        private void btnSuitDish_Click(object sender, RoutedEventArgs e)
        {
            //加载套餐商品数据
            var list = MBillItemsList.FirstOrDefault(u => u.IsSelected);
            if (list == null)
            {
                //没有选中商品，提示
                CMessageBox.Show(Constants.CHOOSECALCMENU);
                return;
            }
            // The set meal used is the selected line, which must carry the set flag.
            list = MBillItemsList.FirstOrDefault(u => u.IsSelected && u.SuitFlag == 1);
            if (list == null)
            {
                CMessageBox.Show(Constants.CHOOSEHAVESUITMENU);
                return;
            }
            //加载套餐数据
            var suitDetailList = MBillItemsList.ToList().FindAll(u => u.SuitID == list.ID).ToObservableCollection();
            LogHelper.NotesToFile(Constants.SUITPRODUCTSTRING + Convert.ToInt64(suitDetailList.Count()));
            TPDishSuit dishSuit = new TPDishSuit(suitDetailList);
            bool? result = dishSuit.ShowDialog();
            if (result == true)
            {
                int suitquantity = 0;
                // A failed parse leaves 0, which the next check turns into 1, so an empty or
                // non-numeric box orders one set.
                int.TryParse(dishSuit.Qty.Text.Trim(), out suitquantity);
                if (suitquantity == 0)
                {
                    suitquantity = 1;
                }
                //复制之前套餐信息
                var suitinfo = new billItemInfo(dishSuit.productInfo);
                suitinfo.GoodsNum = suitquantity;
                //设置当前之前单据表识为父菜
                suitinfo.SuitID = suitinfo.ID;

                suitinfo.Caluate();
                //保存临时单据
                AddTempSuitBillItems(suitinfo, suitDetailList);
            }
        }


        /// <summary>
        /// 增加临时套餐的商品
        /// </summary>
        /// <param name="item">增加的商品行</param>
        public void AddTempSuitBillItems(billItemInfo item, ObservableCollection<billItemInfo> suitDetailList)
        {
            isshowchange = Visibility.Collapsed;
            // Each old detail row is removed by looking up its current index, so the lookup is
            // repeated after every removal.
            foreach (var real in suitDetailList)
            {
                var indexBillItems = MBillItemsList.IndexOf(real);
                RemoveBillItems(indexBillItems);
            }

            if (GlobalData.tableMain != null)
            {
                if (GlobalData.tableMain.CurrentTable != null)
                {
                    item.TableTypeID = GlobalData.tableMain.CurrentTable.TypeID;
                }
            }
            //将第一行之前的空菜去掉
            ChangeEmptyItemsIndex(false);
            HasBillItem = true;
            // One tempID value is shared by the parent and all its details, which ties the group
            // together.
            tempID++;
            item.TempID = tempID;
            // Index is one-based, so an empty list gives the first row Index 1.
            item.Index = MBillItemsList.Count + 1;
            MBillItemsList.Add(item);
            // Every bill row gets a templated UserControl. A single click and a double click both
            // run the same selection handler.
            UserControl ngbBody = new UserControl();
            ngbBody.Content = item;
            ngbBody.ContentTemplate = (DataTemplate)FindResource("BillItemsTemplate");
            ngbBody.MouseLeftButtonUp += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
            ngbBody.MouseDoubleClick += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
            OrderPanel.Children.Add(ngbBody);
            // The customer-facing screen is updated only when the OtherScreen parameter is "是" and
            // that screen exists.
            if (SysVar.SysParainfo.OtherScreen == "是" && SysVar.CustomerScreen != null)
            {
                SysVar.CustomerScreen.AddBillItems(item);
            }
           
            if (CurrentBillItem != null)
            {
                CurrentBillItem.IsSelected = false;
            }
            CurrentBillItem = item;
            CurrentBillItem.IsSelected = true;

            // The print flag is read once per call and applied to every detail row below.
            string isprintdetailsuitflag = BaseService.GetPrintSuitDetailFlag(SysVar.SID);

            //添加明细
            foreach (var real in suitDetailList)
            {
                // Details take the parent's quantity and ID and a zero price, so the set's amount
                // comes from the parent row alone. The leading spaces indent the name under the
                // parent.
                real.SuitGroupID = 1;
                real.GoodsNum = item.GoodsNum;
                real.SuitID = item.ID;
                real.GoodsName = "   " + real.GoodsName;
                real.SpecID = real.SpecID;
                real.GoodsPriceOrg = 0.00M;
                real.GoodsPrice = 0.00M;
                real.TempID = tempID;            
                if (isprintdetailsuitflag == "是")
                {
                    real.PrintFlag = 1;
                }
                else
                {
                    real.PrintFlag = 0;
                }
                real.TPDishFlag = 1;
                real.Caluate();
                //暂时将明细的数据加载到主单中
                MBillItemsList.Add(real);

                // Totals are recomputed after each detail and again after the loop, so the display
                // stays consistent while rows are added.
                CalculateTotalAmount();

                UserControl itemBody = new UserControl();
                itemBody.Content = real;
                itemBody.ContentTemplate = (DataTemplate)FindResource("BillItemsTemplate");
                itemBody.MouseLeftButtonUp += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
                itemBody.MouseDoubleClick += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
                OrderPanel.Children.Add(itemBody);
                if (SysVar.SysParainfo.OtherScreen == "是" && SysVar.CustomerScreen != null)
                {
                    SysVar.CustomerScreen.AddSuitBillItem(real);
                }
            }
            // Any pending set-line selection is cleared, since the old group no longer exists.
            if (SelectSuitBillItem != null)
            {
                SelectSuitBillItem.IsSelected = false;
            }

            SelectSuitBillItem = null;
            CalculateTotalAmount();

            double verticalOffset = OrderScroller.VerticalOffset;
            double extentHeight = OrderScroller.ExtentHeight;
            // Scrolling to the extent height brings the newly appended rows into view at the
            // bottom.
            OrderScroller.ScrollToVerticalOffset(extentHeight);

            InputProductCode = "";
            // isBillEmpty is what ZhiPanOrder checks to decide whether to refresh sold-out data.
            if (MBillItemsList.Count() > 0)
            {
                isBillEmpty = false;
            }
            else
            {
                isBillEmpty = true;
            }
            LogHelper.NotesToFile(Constants.ADDTEMPSUITPRODUCT + item.GoodsName + "|" + item.GoodsAmount.ToString());
        }
        private void btnSwipeCard_Click(object sender, RoutedEventArgs e)
        {
            // The reader returns an ANSI string holding zero or more records joined by '|'. Empty
            // pieces are dropped by the split.
            IntPtr ncar = labelcardcommon.TryReadRFTag();
            string RetData = Marshal.PtrToStringAnsi(ncar);

            LogHelper.NotesToFile("刷卡读到的字符创：" + RetData);
            string[] sOrders = RetData.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (sOrders.Count() > 0)
            {
                foreach (string sOrderitem in sOrders)
                {
                    // With auto-read on, the button shares orderedCardRecords with the timer, so a
                    // card already ordered is not ordered twice. With it off, every swipe orders
                    // again.
                    if (SysVar.SysParainfo.ZhiPanAutoReadCard == "是")
                    {
                        if (orderedCardRecords.IndexOf(sOrderitem) < 0)
                        {
                            orderedCardRecords.Add(sOrderitem);
                            ZhiPanOrder(sOrderitem);
                        }
                    }
                    else
                    {
                        ZhiPanOrder(sOrderitem);
                    }
                }
            }
        }


        /// <summary>
        /// 监听刷卡纸牌 （支牌）
        /// </summary>
        private void ZhiPanTimer_Tick(object sender, EventArgs e)
        {
            // The timer always checks orderedCardRecords, so a card that stays on the reader adds
            // its order only once.
            IntPtr ncar = labelcardcommon.TryReadRFTag();
                string RetData = Marshal.PtrToStringAnsi(ncar);

                string[] sOrders = RetData.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (sOrders.Count() > 0)
            {
                foreach (string sOrderitem in sOrders)
                {
                    if (orderedCardRecords.IndexOf(sOrderitem) < 0)
                    {
                        orderedCardRecords.Add(sOrderitem);
                        ZhiPanOrder(sOrderitem);
                    }
                }
            }
        }




        public void ZhiPanOrder(string sOrderDetail)
        {
            // Only records of exactly 24 characters are used. Any other length is dropped without
            // a message.
            if (sOrderDetail.Length != 24)
            { return; };
            string BillNO = "";
            string AmountTmp = "";
            
             // Characters 17–22 hold the product barcode, which is matched against TM below. A
             // barcode with no matching product is ignored silently.
             BillNO = sOrderDetail.Substring(16,6).Trim();
            AmountTmp =sOrderDetail.Substring(22,2).Trim(); ;
            decimal Amount = new decimal(); ;
            // The quantity is the last two characters as a decimal, so "03" adds 3 portions and
            // the maximum per card is 99; a non-numeric pair is ignored without a message.
            if (!decimal.TryParse(AmountTmp, out Amount)) { return; }

            productInfo product = ProductList.FirstOrDefault(u => u.TM == BillNO);

            if(product==null) { return; }
            if (product.StopFlag == 1)
            {
                CMessageBox.Show(Constants.ProductHasStop);
                return;
            }
            #region 当还没有选菜前去判断菜是否超出估清 然后发送数据
            // Before the first item of a bill, the sold-out quantities are refreshed (from the main
            // machine in table mode 1, from the server only when online) so the check below uses
            // current stock.
            if (isBillEmpty)
            {
                //加载时间段菜单
                if (BaseService.GetShowTableMode(SysVar.SID) == ((int)ShowTableMode.Sqlite).ToString())
                {
                    TableUpdateGQ();
                }
                else
                {
                    if (IsOnLine)
                    {
                        OnlineUpdateGQ();
                    }
                }
            }
            #endregion
            // An item is refused only when its remaining quantity is zero or less and it is either
            // flagged sold-out or has an entry in the warning data.
            if (product.leftOqty <= 0 && (product.IsGQ || (GetProductWarnData != null && GetProductWarnData.Where(u => u.productid == product.ID).Count() > 0)))
            {
                CMessageBox.Show(product.Name + " " + Constants.PRODUCTISGU);
                return;
            }
            #region 实现选中商品
            if (CurrentProduct != null)
            {
                CurrentProduct.IsSelected = false;
            }
            CurrentProduct = product;
            CurrentProduct.IsSelected = true;
            #endregion

            {
                // Set products open the chooser, which fills AddSuitProductList. Cancelling stops
                // the whole card order before any line is added.
                AddSuitProductList.Clear();
                //判断商品是否是套餐商品
                if (CurrentProduct.SuitFlag == 1)
                {
                    SysVar.SuitProduct = new SuitChooseProduct(CurrentProduct);

                    var dialog = SysVar.SuitProduct.ShowDialog();
                    if (dialog == false)
                    {
                        //退加菜，退出，后续代码无效
                        return;
                    }
                }

                string productCode = CurrentProduct.Code;
                // An existing line with the same product ID is increased when auto-accumulate is
                // "是". For example, a line holding 2 plus a card ending "03" becomes 5. Otherwise
                // a new line is added.
                billItemInfo item = MBillItemsList.FirstOrDefault(u => u.ID == CurrentProduct.ID);
                //检测是否为同样价格商品
                if (item != null && SysVar.SysParainfo.SystemAutoAccumCount == "是")
                {
                    item.GoodsNum += Amount;
                    UpdateBillItems(item);
                }
                else
                {
                    item = new billItemInfo(CurrentProduct);
                    item.GoodsNum = Amount;
                    AddBillItems(item, 0);
                }
                LogHelper.NotesToFile(Constants.ZHIPANPRODUCT + item.GoodsName + Constants.ZhiPanNumber + Amount.ToString() + "元合计：" + item.GoodsAmountOrgWithAdd.ToString());

                // When CurGQFlag is 1, the warning entry's sold quantity grows by the card amount
                // and the sold-out data is saved. The flag is then reset to 0.
                LoadX2X(item, 0);
                if (CurGQFlag == 1)
                {
                    //重新估清产品
                    if (GetProductWarnData.Where(u => u.productid == item.ID).Count() > 0)
                    {
                        GetProductWarnData.Where(u => u.productid == item.ID).First().saleqty += Amount;
                        UpdateGQ();
                    }
                    CurGQFlag = 0;
                }
                //每次添加数据都检查打印
                PrintBillItem(item);
            }
        }


        /// <summary>
        /// 处理付款后更新会员的价格
        /// </summary>
        public void DBUpdateMemberPrice()
        {
            // Member prices are written back only when enabled and only to the main machine's table
            // bill (table mode 1, whose statements these are).
            if (SysVar.SysParainfo.PaymentUpdateMPrice != "是")
            {
                return;
            }

            //只处理主机餐台模式的
            if (BaseService.GetShowTableMode(SysVar.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return;
            }
            if (MBillItemsList.Count() <= 0)
            {
                return;
            }
            // A deep clone is used so the live SaleMaster is not changed while detail and master
            // records are built.
            ZalroDex.Entity.saleMasterInfo workMaster = SaleMaster.DeepClone();
            for (int i = 0; i < MBillItemsList.Count(); i++)
            {
                //修改数据
                billItemInfo itemTmp = MBillItemsList[i];
                // Each bill line is turned into a detail record keyed by its DetailID and saved
                // with argument 0.
                saleDetailInfo itemSD = new saleDetailInfo(itemTmp);
                itemSD.ID = itemTmp.DetailID;
                // The master ID is taken from each detail in turn, so the last line's MasterID is
                // the one saved.
                workMaster.ID = itemSD.MasterID;
                TableService.UpdateDetail(itemSD, 0);
            }

            // The member ID is set only when a member is attached. Otherwise the clone keeps
            // SaleMaster's value.
            if (memberInfo!=null)
            {
                workMaster.MemberID=memberInfo.ID; 
            }
            //更新主单的数据
            TableService.UpdateMaster(workMaster);
            // The log records the table name, member ID and master ID that were written.
            LogHelper.NotesToFile(Constants.TABLENAMEPRODUCTCODEMEMBERID + tableInfo.Name + "|" + workMaster.MemberID.ToString() + "|" + workMaster.ID.ToString());


        }
    }
}
