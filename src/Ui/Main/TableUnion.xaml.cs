/*
 * Backs a dialog where the user picks tables to open into a merged group, to merge occupied tables
 * into a group, or to reserve. On load it reads the table types and builds a type filter whose
 * first entry, "all", has ID 0. It then seeds the group list (UnionTableList) from the original
 * table's merge group. It fills the candidate list (mingleTableList) from session tables filtered
 * by mode and type, leaving out tables already in the group or reserved. Clicks move tables
 * between the two panels, and each panel is rebuilt from its list. Save re-checks the newly picked
 * tables and calls TableService to open or merge them under the master id and number in tables_id
 * and tables_Code, while delete splits a single table off the group at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Service;
using LrAppCloud.Common;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 窗口指定餐桌信息
    /// </summary>
    public partial class TableUnion : NewWindow
    {
        /// <summary>
        /// Raises NotifyPropertyChanged on each set, so anything bound to it picks up the
        /// mode-specific title chosen in Window_Loaded.
        /// </summary>
        public virtual string title {
            get { return _title; }
            set
            {
                _title = value;
                this.NotifyPropertyChanged("title");
            }
        }

        /// <summary>
        /// Table types read from the database, with the synthetic "all" entry (ID 0) put first by
        /// FillTableType.
        /// </summary>
        private List<tableTypeInfo> TableTypeList;
        /// <summary>
        /// Current type filter; ID 0 means SetTableTotal applies no type condition.
        /// us_TableTypeclick compares it by reference.
        /// </summary>
        private tableTypeInfo curTableType;
        /// <summary>
        /// Group member chosen in the group panel for DeleteTable_Click; only tables whose
        /// UnionTableID is nonzero can become selected.
        /// </summary>
        private tableInfo _selectedTable;
        /// <summary>
        /// Deep copy of the table the dialog was opened from; _ShowTableList uses it to find the
        /// existing merge master or to make this table the master.
        /// </summary>
        private tableInfo OriginalTable;
        
        /// <summary>
        /// Candidate tables shown in TablePanel, held as deep copies made by SetTableTotal, so
        /// changing them does not touch session data.
        /// </summary>
        private List<tableInfo> mingleTableList;
        /// <summary>
        /// Group shown in UnionTablePanel, mixing existing members and tables picked in this
        /// dialog; on save, UnionTableID == 0 tells the new picks apart.
        /// </summary>
        public List<tableInfo> UnionTableList;
        private EnumTalbeUnionType UnionType = EnumTalbeUnionType.Add;
        /// <summary>
        /// Tables with a reservation, excluded from the candidates; filled only in Reserve mode and
        /// empty otherwise.
        /// </summary>
        private List<tableInfo> reservedTableList = new List<tableInfo>();
        /// <summary>
        /// Merge master's id and number, passed to TableService.Founding and TableUnion; set only
        /// in _ShowTableList, so they keep their defaults in Reserve mode.
        /// </summary>
        int tables_id;
        string tables_Code;
        private string _title;

        /// <summary>
        /// Set when the original table was not yet in a merge; on save the master is then merged
        /// into itself so that it becomes a group master.
        /// </summary>
        private bool bFoundTable = false;

        /// <summary>
        /// 预约服务
        /// </summary>
        private ReserveService orderService = new ReserveService();

        public TableUnion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Works on a deep copy, so nothing done in the dialog changes the caller's table object.
        /// </summary>
        public TableUnion(EnumTalbeUnionType uniontype, tableInfo table) {
            InitializeComponent();
            this.UnionType = uniontype;

            this.OriginalTable = ObjectCopierExtensions.DeepClone(table);
        }

        /// <summary>
        /// Starts with a preselected group list, deep-copied, so picks and removals change only
        /// this dialog's copy.
        /// </summary>
        public TableUnion(EnumTalbeUnionType uniontype, List<tableInfo> tableList) {
            InitializeComponent();
            this.UnionType = uniontype;
            this.UnionTableList = ObjectCopierExtensions.DeepClone(tableList);
        }

        /// <summary>
        /// Order matters here: FillTableType sets curTableType and seeds UnionTableList before
        /// SetTableTotal filters the candidates against them, so tables already in the group are
        /// not offered again.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (UnionTableList == null) {                              //如果为空 重新制空
                UnionTableList = new List<tableInfo>();
            }
            TableTypeList = new List<tableTypeInfo>();
            mingleTableList = new List<tableInfo>();
            TableTypeList = DbService.QueryTableType(SessionData.SID).ToList();
            FillTableType();
            SetTableTotal();                                                   //设置餐厅的总数
            ConstructTableList();      //填充餐桌
            // Reserve mode hides the split button and the master-table area, since _ShowTableList
            // sets up no master in that mode.
            switch (this.UnionType) {
                case EnumTalbeUnionType.Add:
                    this.title = UITools.GetLocalizedString("USE_TABLE_UNIT");
                    break;
                case EnumTalbeUnionType.Union:
                    this.title = UITools.GetLocalizedString("USE_TABLE_POSTION");
                    break;
                case EnumTalbeUnionType.Reserve:
                    this.title = UITools.GetLocalizedString("USE_TABLE_RESERVE");
                    this.btnTableSplit.Visibility = Visibility.Hidden;
                    txtMasterTableTips.Visibility = Visibility.Hidden;
                    borderMasterTable.Visibility = Visibility.Hidden;
                    txtNewTableTips.Text = UITools.GetLocalizedString("USE_TABLE_CHOOSE");
                    // The reserved tables are loaded after the first SetTableTotal call, so the
                    // candidate list is built again here to leave them out.
                    BusinessResult bsResult = orderService.GetReserveTables(true);
                    if (bsResult.Success)
                    {
                        reservedTableList = (List<tableInfo>)bsResult.Data;
                        SetTableTotal();
                        ConstructTableList();
                    }

                    break;
            }
        }

        /// <summary>
        /// 设置餐厅的餐桌 
        /// </summary>
        private void FillTableType() {
            // With no table types nothing is built, and curTableType stays null.
            if (TableTypeList.Count <= 0) return;
            // ID 0 is the value SetTableTotal treats as "no type filter".
            tableTypeInfo fitem = new tableTypeInfo();
            fitem.Name = UITools.GetLocalizedString("ALL");
            fitem.ID = 0;
            fitem.SPID = SessionData.SPID;
            TableTypeList.Insert(0, fitem);
            this.TableTypePanel.Children.Clear();
            foreach (var itm in TableTypeList) {
                UserControl us = new UserControl();
                us.Content = itm;
                us.ContentTemplate = (DataTemplate)this.FindResource("tableTypeTemplate");
                us.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(us_TableTypeclick);
                this.TableTypePanel.Children.Add(us);
            }
            // Selects "all" first; the group is seeded here only once at load, because later type
            // clicks call only SetTableTotal and ConstructTableList.
            curTableType = TableTypeList[0]; ;
            curTableType.IsSelected = true;
            _ShowTableList();
            _FillMasterTable();
        }

        private void us_TableTypeclick(object sender, MouseButtonEventArgs e)
        {
            tableTypeInfo typeitem = (tableTypeInfo)((UserControl)sender).Content;
            if (this.curTableType == typeitem) return;
            if (curTableType != null) {
                curTableType.IsSelected = false;
            }
            typeitem.IsSelected = true;
            this.curTableType = typeitem;
            // Rebuilds only the candidates for the new type and keeps the group list, so picks
            // made under different types add up.
            SetTableTotal();
            ConstructTableList();
        }

        /// <summary>
        /// 构造餐桌的信息
        /// </summary>
        private void SetTableTotal() {
            #region 第步第步 查询使用的餐桌
            // Example: in Union mode with type 3, only occupied tables of type 3 that are not yet
            // in a merge (UnionTableID <= 0) qualify. Add and Reserve take only free tables
            // (TableStatus 0).
            mingleTableList.Clear();
            List<tableInfo> vidableList = new List<tableInfo>();
            if (curTableType.ID == 0)
            {
                switch (this.UnionType)
                {
                    case EnumTalbeUnionType.Add:
                        vidableList = SessionData.tableMain.AllTableList.FindAll(c => c.TableStatus == 0);
                        break;
                    case EnumTalbeUnionType.Union:
                        vidableList = SessionData.tableMain.AllTableList.FindAll(c => c.TableStatus != 0 && c.UnionTableID <= 0);
                        break;
                    case EnumTalbeUnionType.Reserve:
                        vidableList = SessionData.tableMain.AllTableList.FindAll(c => c.TableStatus == 0);
                        break;
                }
           
            }
            else
            {
                switch (this.UnionType)
                {
                    case EnumTalbeUnionType.Add:
                        vidableList = SessionData.tableMain.AllTableList.FindAll(c => c.TableStatus == 0 && c.TypeID == curTableType.ID);
                        break;
                    case EnumTalbeUnionType.Union:
                        vidableList = SessionData.tableMain.AllTableList.FindAll(c => c.TableStatus != 0 && c.TypeID == curTableType.ID && c.UnionTableID <= 0);
                        break;
                    case EnumTalbeUnionType.Reserve:
                        vidableList = SessionData.tableMain.AllTableList.FindAll(c => c.TableStatus == 0 && c.TypeID == curTableType.ID);
                        break;
                }
            }
            // Each candidate is a deep copy with IsSelected cleared. Copies whose ID is already in
            // the group or in the reserved list are dropped, so a table shows in at most one
            // panel.
            foreach (tableInfo item in vidableList) {
                tableInfo _itemlist = new tableInfo();
                _itemlist = ObjectCopierExtensions.DeepClone(item);
                _itemlist.IsSelected = false;
                var vPrintItem = UnionTableList.FirstOrDefault(c => c.ID == _itemlist.ID);
                if (vPrintItem != null)
                    continue;
                //排除已预约的餐桌
                vPrintItem = reservedTableList.FirstOrDefault(c => c.ID == _itemlist.ID);
                if (vPrintItem != null)
                    continue;
                mingleTableList.Add(_itemlist);
            }
            #endregion
        }

        /// <summary>
        /// 填充餐桌
        /// </summary>
        private void ConstructTableList()
        {
            // Clears and rebuilds every tile, so it must run after each change to mingleTableList,
            // or the panel shows stale tables.
            TablePanel.Children.Clear();
            foreach (var itm in mingleTableList)
            {
                UserControl us = new UserControl();
                us.Content = itm;
                us.ContentTemplate = (DataTemplate)this.FindResource("TableTemplate");
                us.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(us_TableClick);
                this.TablePanel.Children.Add(us);
            }
        }

        /// <summary>
        /// 桌子的点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void us_TableClick(object sender, MouseButtonEventArgs e) {
            tableInfo itm = (tableInfo)((UserControl)sender).Content;
            // Matching by ID ignores a click on a table already in the group. A ReverseTableCheck
            // result below zero blocks the pick and leaves both lists unchanged.
            var vPrintItem = UnionTableList.FirstOrDefault(c => c.ID == itm.ID);
            if (vPrintItem == null)
            {
                if (TableService.ReverseTableCheck(itm, true) < 0)
                {
                    return;
                }
                // The same object moves from the candidate list to the group list, which is why
                // the Remove by reference below finds it.
                UnionTableList.Add(itm);
                _FillMasterTable();
                mingleTableList.Remove(itm);
                ConstructTableList();
            }
        }

        /// <summary>
        /// 显示列表
        /// </summary>
        private void _ShowTableList()
        {
            // Reserve mode has no master, so the group is whatever list the constructor passed in,
            // or empty.
            if (this.UnionType == EnumTalbeUnionType.Reserve)
            {
                
            }
            else
            {
                List<tableInfo> vList = new List<tableInfo>();
                // If the original table already belongs to a merge, the group becomes every
                // session table sharing its UnionTableID, and that merge's id and number become
                // the master. Example: opened from a table in merge 10, all tables with
                // UnionTableID 10 are loaded.
                if (OriginalTable.UnionTableID > 0)
                {
                    tables_id = OriginalTable.UnionTableID;
                    tables_Code = OriginalTable.UnionTableNo;
                    vList = SessionData.tableMain.AllTableList.FindAll(c => c.UnionTableID == tables_id);
                }
                else
                {
                    bFoundTable = true;
                    tables_id = OriginalTable.ID;
                    tables_Code = OriginalTable.Code;
                    vList = ObjectCopierExtensions.DeepClone(SessionData.tableMain.AllTableList.FindAll(c => c.ID == tables_id));
                    if (vList.Count > 0)
                    {
                        // This writes to a copy, not the shared session entry, so a cancelled dialog
                        // leaves the table out of any merge. The copy is marked as its own merge
                        // master (UnionTableID == ID), and the clone added below carries the same
                        // values. DeleteTable_Click uses that equality to refuse removing the master.
                        vList[0].UnionTableID = OriginalTable.ID;
                        vList[0].UnionTableNo = OriginalTable.Code;
                    }
                }

                // Clones again, so the group list never holds session objects. These members keep
                // a nonzero UnionTableID, which marks them as existing members rather than new
                // picks.
                foreach (tableInfo item in vList)
                {
                    tableInfo _itemlist = new tableInfo();
                    _itemlist = ObjectCopierExtensions.DeepClone(item);
                    _itemlist.IsSelected = false;
                    UnionTableList.Add(_itemlist);
                }
            }
        }

        /// <summary>
        /// 展示总台桌
        /// </summary>
        private void _FillMasterTable()
        {
            // Rebuilds the group panel from UnionTableList; it is called after every change to
            // that list.
            UnionTablePanel.Children.Clear();
            foreach (var itm in UnionTableList)
            {
                UserControl us = new UserControl();
                us.Content = itm;
                us.ContentTemplate = (DataTemplate)this.FindResource("UnionTableTemplate");
                us.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(us_UnionTableClick);
                this.UnionTablePanel.Children.Add(us);
            }
        }

        /// <summary>
        /// 总台
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void us_UnionTableClick(object sender, MouseButtonEventArgs e)
        {
            tableInfo itm = (tableInfo)((UserControl)sender).Content;
            // UnionTableID 0 marks a table picked in this dialog, and a click returns it to the
            // candidates. Members that already exist can only be selected, for deletion.
            if (itm.UnionTableID == 0)
            {
                mingleTableList.Add(itm);
                ConstructTableList();
                UnionTableList.Remove(itm);
                _FillMasterTable();
            }
            else
            {
                // Keeps at most one member marked IsSelected by clearing the previous selection.
                if (this._selectedTable == itm) return;
                if (this._selectedTable != null)
                {
                    this._selectedTable.IsSelected = false;
                }
                this._selectedTable = itm;
                this._selectedTable.IsSelected = true;
            }
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            // Returns false, but any split already done through DeleteTable_Click stays in effect.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 并台功能 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            // Reserve mode only needs a non-empty group; the other modes need at least one newly
            // picked table (UnionTableID 0).
            if (this.UnionType == EnumTalbeUnionType.Reserve)
            {
                ConfirmReserveTables();
                return;
            }
            tableInfo vFItem = this.UnionTableList.FirstOrDefault(c => c.UnionTableID == 0);
            if (vFItem == null)
            {
                CMessageBox.Show(UITools.GetLocalizedString("USE_TABLE_NEED"));
                return;
            }

            switch (this.UnionType)
            {
                case EnumTalbeUnionType.Add:
                    FoundingTables();
                    break;
                case EnumTalbeUnionType.Union:
                    UnionTables();
                    break;
            }
        }

        /// <summary>
        /// 开台(并台)
        /// （语音）
        /// </summary>
        /// <returns></returns>
        private int FoundingTables()
        {
            // Only new picks are opened. Each one is re-checked against live session data because
            // the candidates are copies taken when the panel was built. The first table that is no
            // longer free or fails ReverseTableCheck returns -1 before anything is opened, and the
            // dialog stays open.
            var ls_copyList = UnionTableList.FindAll(c => c.UnionTableID == 0);
            if (ls_copyList.Count > 0)
            {
                //重新检测状态
                foreach (tableInfo item in ls_copyList)
                {
                    var vTableItem = SessionData.tableMain.AllTableList.FirstOrDefault(c => c.ID == item.ID && c.TableStatus == 0);
                    if (vTableItem == null)
                    {
                        CMessageBox.Show(UITools.GetLocalizedString("USE_TABLE_TABLENO") + item.Name + UITools.GetLocalizedString("USE_TABLE_UPDATEFALSE"));
                        return -1;
                    }
                    if (TableService.ReverseTableCheck(item, true) < 0)
                    {
                        return -1;
                    }
                    // Stamps the operator and open time on the copy handed to Founding; int.Parse
                    // throws if the login user id is not numeric.
                    item.OperID = int.Parse(BaseService.GetLoginUserId());
                    item.OpenTime = DateTime.Now;
                    item.OperCode = BaseService.GetLoginUserCode();
                    item.ActPerson = item.Person;
                }
                // Opens all new picks in one call under the master. For a first-time merge, the
                // master is then merged into itself so it carries the group id.
                TableService.Founding(ls_copyList, tables_id, tables_Code);
                if (bFoundTable) {                    //如果是刚开台来试  新刚并台  应该变成一个并台台位
                    TableService.TableUnion(tables_id, tables_id, tables_Code);
                }
            }
            this.DialogResult = true;
            this.Close();
            return 1;
        }

        /// <summary>
        /// 并台操作
        /// （语音）
        /// </summary>
        private int UnionTables()
        {

            // Merges each new pick into the master one call at a time, and afterwards, for a
            // first-time merge, the master into itself.
            var ls_copyList = UnionTableList.FindAll(c => c.UnionTableID == 0);
            if (ls_copyList.Count > 0)
            {
                foreach (var item in ls_copyList)
                {
                    TableService.TableUnion(item.ID, tables_id, tables_Code); 
                }
                if (bFoundTable)
                {                    //如果是刚开台来试  新刚并台  应该变成一个并台台位
                    TableService.TableUnion(tables_id, tables_id, tables_Code);
                }
            }
            this.DialogResult = true;
            this.Close();
            return 1;
        }

        /// <summary>
        /// 删除餐桌
        /// （语音）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteTable_Click(object sender, RoutedEventArgs e)
        {
            // Deletion takes effect at once through TableService.TableSplit, before any save, and
            // Cancel does not undo it.
            if (this._selectedTable == null)
            {
                CMessageBox.Show(UITools.GetLocalizedString("USE_TABLE_NOCHOOSE"));
                return;
            }

            // The master is the member whose ID equals its UnionTableID, as _ShowTableList sets up
            // for a fresh merge or as an existing merge reports it.
            if (_selectedTable.ID == _selectedTable.UnionTableID)
            {
                 
                //并台台位不能删除
                CMessageBox.Show(UITools.GetLocalizedString("USE_TABLE_UNCANDEL") );
                 
                return;
            }

            string vStrMessage = UITools.GetLocalizedString("USE_TABLE_DELETETABLE") + _selectedTable.Name + "？";
            CMessageBoxResult vResult = CMessageBox.Show(vStrMessage,
                     UITools.GetLocalizedString("TIP_MESSAGE"), CMessageBoxButton.YesNO);
            if (vResult != CMessageBoxResult.Yes) return;
            TableService.TableSplit(_selectedTable);
            // Only in Union mode is the split table put back among the candidates; in the other
            // modes it is just dropped from the group.
            if (UnionType == EnumTalbeUnionType.Union)
            {
                this.mingleTableList.Add(_selectedTable);
                ConstructTableList();
            }

            _selectedTable.IsSelected = false;
            this.UnionTableList.Remove(_selectedTable);
            _FillMasterTable();
            CMessageBox.Show(UITools.GetLocalizedString("USE_TABLE_TABLENO") + _selectedTable.Name + UITools.GetLocalizedString("USE_TABLE_DELETETABLESUCCESS"));
            // A group left with one table is dissolved. Example: master plus table A, delete A,
            // the count becomes 1, so the master is split too and the dialog closes with true.
            if (UnionTableList.Count == 1)
            {
                TableService.TableSplit(UnionTableList[0]);
                this.UnionTableList.Remove(UnionTableList[0]);
                this.DialogResult = true;
                this.Close();
            }

        }

        /// <summary>
        /// 保存已选桌台信息
        /// </summary>
        /// <returns></returns>
        private int ConfirmReserveTables()
        {
            // Any non-empty group is accepted; the chosen tables stay in the public
            // UnionTableList, and nothing is written through TableService here.
            if (UnionTableList.Count() <= 0)
            {
                CMessageBox.Show(UITools.GetLocalizedString("USE_TABLE_NEED"));
                return -1;
            }
            this.DialogResult = true;
            this.Close();
            return 1;
        }
         
    }
}
