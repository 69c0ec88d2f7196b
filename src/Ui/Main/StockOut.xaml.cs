/*
 * Edits one stock-out document: a master record plus an observable list of detail rows bound to a
 * grid, with a footer of totals. The constructor used sets newFlag, which Window_Loaded reads to
 * either build a blank master with one empty row or load the given master's rows and totals.
 * Window_Loaded then shows the operator and auditor codes and calls SetVisible, which locks or
 * unlocks the controls based on AuditFlag. Save validates and stamps the rows and sends master and
 * details to StockService. The save and confirm handlers may set audit fields before calling Save
 * and clear them again if it fails. The void and un-confirm actions call the service and close the
 * window with DialogResult true.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 加工单
    /// </summary>
    public partial class StockOut : NewWindow
    {
        private string _title;
        /// <summary>
        /// Window caption, set in Window_Loaded to one of two texts depending on newFlag; the
        /// setter raises change notification so bound elements refresh.
        /// </summary>
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("title");
            }
        }

        private stOutMasterInfo _masterInfo;
        /// <summary>
        /// Header record of the document; for a new document Window_Loaded replaces it, otherwise
        /// it holds what master.DeepClone() returned in the constructor.
        /// </summary>
        public stOutMasterInfo masterInfo
        {
            get { return _masterInfo; }
            set
            {
                _masterInfo = value;
                NotifyPropertyChanged("masterInfo");
            }
        }

        /// <summary>
        /// Public field with no change notification; filled once in Window_Loaded and handed
        /// directly to the type combo's ItemsSource.
        /// </summary>
        public ObservableCollection<datagridStatusInfo> StockOutTypeList;

        private ObservableCollection<stOutDetailInfo> _detailList;
        /// <summary>
        /// Rows shown in the grid; Save and RemoveEmptyRow delete nameless rows from it in place,
        /// and master totals are summed from it when saving.
        /// </summary>
        public ObservableCollection<stOutDetailInfo> DetailList { get => _detailList; set { _detailList = value; NotifyPropertyChanged("DetailList"); } }

        private reportSaleInfo _detailFooter = new reportSaleInfo();
        /// <summary>
        /// Grid footer totals; DataCalculation mutates its Qty and Amt in place rather than
        /// replacing the object.
        /// </summary>
        public reportSaleInfo DetailFooter
        {
            get { return _detailFooter; }
            set
            {
                _detailFooter = value;
                NotifyPropertyChanged("DetailFooter");
            }
        }

        private List<string> _materialUnitLst;
        /// <summary>
        /// No change notification, so Combo_Loaded only sees it if it is filled before grid cells
        /// load, which Window_Loaded does before rows are added.
        /// </summary>
        public List<string> MaterialUnitList { get => _materialUnitLst; set => _materialUnitLst = value; }

        //新的
        bool newFlag = false;

        public StockOut()
        {
            InitializeComponent();
            newFlag = true;
        }

        public StockOut(stOutMasterInfo master)
        {
            InitializeComponent();
            newFlag = false;
            masterInfo = master.DeepClone();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            StockOutTypeList = BaseService.GetStockOutTypeList();
            comboxInSheetTypeList.ItemsSource = StockOutTypeList;
            
            //单位信息
            MaterialUnitList = DbService.QueryMaterialUnit(AppContext.CurrentSession.SPID);
            //明细数据
            DetailList = new ObservableCollection<stOutDetailInfo>();

            if (newFlag)
            {
                title = "新建加工单";
                masterInfo = new stOutMasterInfo();
                masterInfo.OperID = int.Parse(BaseService.GetLoginUserId());
                // Drops the time of day by formatting and reparsing today's date, so 14:35 becomes
                // midnight of the same day; both steps use the current culture.
                masterInfo.IOTime = Convert.ToDateTime(DateTime.Now.ToShortDateString());

                // Gives a new document one blank row to type into.
                AddDetailRow();
            }
            else
            {
                title = "加工单详情";
                foreach (stOutDetailInfo d in masterInfo.DetailList)
                {
                    DetailList.Add(d);
                }
                // Totals the loaded rows once; afterwards totals change only through the Qty and
                // Price key handlers.
                DataCalculation();
            }

            //操作、审核人
            ObservableCollection<userInfo> userList = new ObservableCollection<userInfo>();
            DbService.GetUserList(AppContext.CurrentSession.SID, "", userList);
            // IDs of zero or less mean nobody is recorded; if no user matches, the name box keeps
            // whatever it had.
            if (masterInfo.OperID > 0)
            {
                userInfo oper = userList.FirstOrDefault(a => a.ID == masterInfo.OperID);
                if (oper != null)
                {
                    txtOperName.Text = oper.Code;
                }
            }
            if (masterInfo.AuditID > 0)
            {
                userInfo audit = userList.FirstOrDefault(a => a.ID == masterInfo.AuditID);
                if (audit != null)
                {
                    txtAuditName.Text = audit.Code;
                }
            }

            //已审核时不可修改单据
            SetVisible();
        }

        /// <summary>
        /// AuditFlag 1 shows only un-confirm, 2 hides every action, and any other value is
        /// editable. Example: a new document (ID 0, flag 0) shows save, confirm and item buttons,
        /// hides void, and sets the status to unsaved. A saved, unaudited document (ID &gt; 0) also
        /// shows void and leaves the status text unchanged.
        /// </summary>
        private void SetVisible()
        {
            int auditFlag = masterInfo.AuditFlag;
            int masterId = masterInfo.ID;
            if (auditFlag == 1)
            {
                //已审核
                BtnUnConfirm.Visibility = Visibility.Visible;
                BtnSelectItem.Visibility = Visibility.Collapsed;
                BtnDeleteItem.Visibility = Visibility.Collapsed;
                BtnVoid.Visibility = Visibility.Collapsed;
                BtnSave.Visibility = Visibility.Collapsed;
                BtnConfirm.Visibility = Visibility.Collapsed;

                // Disabling both the grid and the master panel is what blocks edits in the audited
                // and voided states.
                DataGridDetail.IsEnabled = false;
                gridMaster.IsEnabled = false;
                txtStatus.Text = "已审核";
            }
            else if (auditFlag == 2)
            {
                //已作废
                BtnSelectItem.Visibility = Visibility.Collapsed;
                BtnDeleteItem.Visibility = Visibility.Collapsed;
                BtnVoid.Visibility = Visibility.Collapsed;
                BtnUnConfirm.Visibility = Visibility.Collapsed;
                BtnSave.Visibility = Visibility.Collapsed;
                BtnConfirm.Visibility = Visibility.Collapsed;

                DataGridDetail.IsEnabled = false;
                gridMaster.IsEnabled = false;
                txtStatus.Text = "已作废";
            }
            else
            {
                BtnUnConfirm.Visibility = Visibility.Collapsed;
                BtnSelectItem.Visibility = Visibility.Visible;
                BtnDeleteItem.Visibility = Visibility.Visible;
                BtnSave.Visibility = Visibility.Visible;
                BtnConfirm.Visibility = Visibility.Visible;
                if (masterId > 0)
                {
                    BtnVoid.Visibility = Visibility.Visible;
                }
                else
                {
                    BtnVoid.Visibility = Visibility.Collapsed;
                    txtStatus.Text = "未保存";
                }
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void BtnSelectItem_Click(object sender, RoutedEventArgs e)
        {
            List<stMaterialInfo> matList = new List<stMaterialInfo>();
            // The dialog gets the empty matList, and this method reads that list after ShowDialog
            // returns, so picked materials arrive only through it.
            AppContext.CurrentSession.ChooseMaterial = new ChooseMaterial(EnumChooseMaterialType.Storage, matList);
            AppContext.CurrentSession.ChooseMaterial.ShowDialog();

            // New rows continue numbering from the highest existing Seq.
            int maxSeq = 0;
            if (DetailList.Count > 0)
            {
                stOutDetailInfo d = DetailList.ToList().OrderByDescending(c => c.Seq).First();
                if (d != null)
                {
                    maxSeq = d.Seq;
                }
            }

            if (matList.Count == 0)
            {
                // Nothing picked: add a blank row, unless one already exists.
                AddDetailRow();
            }
            else
            {
                // Nameless rows are dropped first so none stays among the picked items.
                RemoveEmptyRow();
                foreach (stMaterialInfo item in matList)
                {
                    // A row matching both Name and UnitName is skipped without changing its
                    // quantity. Example: with rows Seq 1 "A"/box and Seq 2 "B"/box, picking A/box
                    // and A/piece adds only A/piece, as Seq 3.
                    stOutDetailInfo existDetailRow = DetailList.FirstOrDefault(c => c.Name == item.Name && c.UnitName == item.UnitName);
                    if (existDetailRow == null)
                    {
                        ++maxSeq;
                        stOutDetailInfo newInDetail = new stOutDetailInfo();
                        newInDetail.MasterID = masterInfo.ID;
                        newInDetail.Seq = maxSeq;
                        newInDetail.MaterialID = item.ID;
                        newInDetail.Name = item.Name;
                        newInDetail.UnitName = item.UnitName;
                        // Price comes from the material's InPrice; Qty and Amt keep their defaults
                        // until edited in the grid.
                        newInDetail.Price = item.InPrice;
                        DetailList.Add(newInDetail);
                    }
                }


            }
        }

        private void AddDetailRow()
        {
            // A row counts as blank only when Name equals the empty string exactly; null or
            // whitespace names do not stop another row being added.
            stOutDetailInfo em = DetailList.FirstOrDefault(a => a.Name == "");
            if (em == null)
            {
                int maxSeq = 0;
                if (DetailList.Count > 0)
                {
                    stOutDetailInfo d = DetailList.ToList().OrderByDescending(c => c.Seq).First();
                    if (d != null)
                    {
                        maxSeq = d.Seq;
                    }
                }
                // Seq is one above the current maximum, so rows with Seq 1 and 3 give 4; gaps left
                // by deletions are not reused.
                maxSeq += 1;

                stOutDetailInfo m = new stOutDetailInfo();
                m.MasterID = masterInfo.ID;
                m.Seq = maxSeq;
                DetailList.Add(m);
            }
        }

        private void BtnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            stOutDetailInfo selectedDetail = DataGridDetail.SelectedItem as stOutDetailInfo;
            if (selectedDetail != null)
            {
                // A row with an ID is stored already, so removing it needs the service: online
                // check, confirmation, then an immediate Save(false) that keeps the window open.
                // Rows without an ID are only removed locally.
                if (selectedDetail.ID > 0)
                {
                    if (!AppContext.CurrentSession.MainWindow.IsOnLine)
                    {
                        CMessageBox.Show(Constants.OfflineExecutionWaning);
                        return;
                    }
                    else
                    {
                        if (CMessageBox.Show("确认删除该商品：" + selectedDetail.Name + "，需要保存生效？", "删除明细", CMessageBoxButton.YesNO)
                            == CMessageBoxResult.Yes)
                        {
                            DetailList.Remove(selectedDetail);
                            Save(false);
                        }
                    }
                }
                else
                {
                    DetailList.Remove(selectedDetail);
                }
            }
            else
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        /// <returns>不是-1则保存成功</returns>
        private int Save(bool closeWin)
        {
            // Walks backwards so removing row i does not shift rows not yet visited; nameless rows
            // are dropped silently.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(DetailList[i].Name))
                {
                    DetailList.Remove(DetailList[i]); continue;
                }
                if (string.IsNullOrWhiteSpace(DetailList[i].UnitName))
                {
                    CMessageBox.Show(Constants.InputUnitNameWarning);
                    // The first invalid row stops the save, but nameless rows at higher indexes
                    // have already been removed by then.
                    return -1;
                }
                if (DetailList[i].Qty <= 0)
                {
                    CMessageBox.Show(Constants.InvalidQtyWarning);
                    return -1;
                }
                // DateTime.MinValue marks a row never stamped; rows that already have a time keep
                // it.
                if (DetailList[i].CreateTime == DateTime.MinValue)
                {
                    DetailList[i].CreateTime = BaseService.GetNow();
                }
            }

            // An empty list would clear the stored document, so it needs explicit confirmation.
            if (DetailList.Count == 0)
            {
                if (CMessageBox.Show("商品列表是空的，保存的话将会清空单据，是否确认执行？", "保存", CMessageBoxButton.YesNO)
                    != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }

            // Only an unsaved master gets operator, SID, SPID and creation time; saved ones keep
            // theirs.
            if (masterInfo.ID == 0)
            {
                masterInfo.OperID = int.Parse(BaseService.GetLoginUserId());
                masterInfo.SID = AppContext.CurrentSession.SID;
                masterInfo.SPID = AppContext.CurrentSession.SPID;
                masterInfo.CreateTime = BaseService.GetNow();
            }

            // Totals use each row's stored Amt, which only the Qty and Price key handlers compute,
            // so a picked row never edited adds its current Amt as is.
            masterInfo.allamt = DetailList.Sum(a => a.Amt);
            masterInfo.allqty = DetailList.Sum(a => a.Qty);
            int ret = StockService.SaveStockOut(masterInfo, DetailList);
            if (ret > 0)
            {
                if (closeWin)
                {
                    DialogResult = true;
                    Close();
                }
            }
            else
            {
                return -1;
            }
            return 1;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // An audited document cannot be saved again from here.
            if (masterInfo.AuditFlag == 1)
            {
                return;
            }

            if (masterInfo.ID == 0)
            {
                masterInfo.OperID = int.Parse(BaseService.GetLoginUserId());
                masterInfo.SID = AppContext.CurrentSession.SID;
                masterInfo.SPID = AppContext.CurrentSession.SPID;
                masterInfo.CreateTime = BaseService.GetNow();
                // For a new document with any positive quantity, the user may audit it in the same
                // save; the audit fields are set before Save so they are stored with it.
                stOutDetailInfo ex = DetailList.FirstOrDefault(a => a.Qty > 0);
                if (ex != null)
                {
                    if (CMessageBox.Show(Constants.AuditStockOutWarning, AppContext.CurrentSession.AppName, CMessageBoxButton.YesNO)
                        == CMessageBoxResult.Yes)
                    {
                        masterInfo.AuditFlag = 1;
                        masterInfo.AuditID = int.Parse(BaseService.GetLoginUserId());
                        masterInfo.AuditTime = BaseService.GetNow();
                    }
                }
            }

            if (Save(true) < 0)
            {
                // If the save fails and the document is still new and marked audited, the audit
                // fields are reset so a retry starts unaudited.
                if (masterInfo.ID == 0 && masterInfo.AuditFlag == 1)
                {
                    masterInfo.AuditFlag = 0;
                    masterInfo.AuditID = 0;
                    masterInfo.AuditTime = new DateTime();
                }
            }
        }

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (masterInfo.AuditFlag == 1)
            {
                return;
            }

            // Save runs whichever answer is given; declining saves and closes the document without
            // audit fields.
            if (CMessageBox.Show(Constants.AuditStockOutWarning, AppContext.CurrentSession.AppName, CMessageBoxButton.YesNO)
                == CMessageBoxResult.Yes)
            {
                masterInfo.AuditFlag = 1;
                masterInfo.AuditID = int.Parse(BaseService.GetLoginUserId());
                masterInfo.AuditTime = BaseService.GetNow();
            }

            if (Save(true) < 0)
            {
                // Clears the audit fields on any failed save, so the in-memory master does not
                // stay audited when nothing was stored.
                masterInfo.AuditFlag = 0;
                masterInfo.AuditID = 0;
                masterInfo.AuditTime = new DateTime();
            }
        }

        private void indetailColQty_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Acts on the grid's selected row, so it relies on the edited row also being the
            // selected one.
            stOutDetailInfo obj = DataGridDetail.SelectedItem as stOutDetailInfo;
            if (obj != null)
            {
                // Amt is Qty times Price rounded to two decimals, e.g. 2.5 × 1.333 = 3.3325 gives
                // 3.33.
                obj.Amt = Math.Round(obj.Qty * obj.Price, 2);
                DataCalculation();
            }
        }

        private void DataCalculation()
        {
            // Sums over all rows, blank ones included.
            DetailFooter.Qty = DetailList.Sum(c => c.Qty);
            DetailFooter.Amt = DetailList.Sum(c => c.Amt);
        }

        private void indetailColPrice_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            stOutDetailInfo obj = DataGridDetail.SelectedItem as stOutDetailInfo;
            if (obj != null)
            {
                obj.Amt = Math.Round(obj.Qty * obj.Price, 2);
                DataCalculation();
            }
        }

        private void BtnVoid_Click(object sender, RoutedEventArgs e)
        {
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Voiding needs a stored, unaudited document; voided ones return at the next check.
            if (masterInfo.AuditFlag == 1 || masterInfo.ID == 0)
            {
                return;
            }
            if (masterInfo.AuditFlag == 2)
            {
                //已作废
                return;
            }

            if (CMessageBox.Show(Constants.VoidStockOutWarning, AppContext.CurrentSession.AppName, CMessageBoxButton.YesNO)
                == CMessageBoxResult.Yes)
            {
                // Success closes with DialogResult true; a non-positive result leaves the window
                // open with no message.
                int ret = StockService.DelStockOut(masterInfo.ID);
                if (ret > 0)
                {
                    DialogResult = true;
                    Close();
                }
            }
        }

        private void BtnUnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Un-confirm applies only to audited documents.
            if (masterInfo.AuditFlag != 1)
            {
                return;
            }

            if (CMessageBox.Show(Constants.RefundStockOutWarning, AppContext.CurrentSession.AppName, CMessageBoxButton.YesNO)
                == CMessageBoxResult.Yes)
            {
                // Same close-on-success pattern as voiding, through RefundStockOut.
                int ret = StockService.RefundStockOut(masterInfo.ID);
                if (ret > 0)
                {
                    DialogResult = true;
                    Close();
                }
            }
        }

        /// <summary>
        /// 删除空行
        /// </summary>
        private void RemoveEmptyRow()
        {
            // Backwards loop for the same index-shift reason as in Save; IsNullOrWhiteSpace also
            // catches null and whitespace names, which AddDetailRow's check does not.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                if (string.IsNullOrWhiteSpace(DetailList[i].Name))
                {
                    DetailList.Remove(DetailList[i]);
                }
            }
        }

        private void NewWindow_KeyUp_1(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter anywhere in the window adds a blank row, unless one already exists.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                AddDetailRow() ;
            }
        }

        private void Combo_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // Runs for each unit combo as it loads in the grid, giving each the unit list read in
            // Window_Loaded.
            cb.ItemsSource = MaterialUnitList;
        }

        private void inputSuitName_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            stOutDetailInfo obj = DataGridDetail.SelectedItem as stOutDetailInfo;
            if (obj != null)
            {
                if (!string.IsNullOrWhiteSpace(obj.Name))
                {
                    // Looks up the material on every key release while a name is present; a match
                    // overwrites the row's unit and price with the material's. Amt is not
                    // recomputed here and waits for the next Qty or Price key release.
                    stMaterialInfo m = DbService.QueryMaterial(AppContext.CurrentSession.SPID, obj.Name);
                    if (m != null)
                    {
                        obj.UnitName = m.UnitName;
                        obj.Price = m.InPrice;
                    }
                }
            }
        }
    }
}
