/*
 * Builds a print-ready snapshot of one bill from a batch of print-log rows and a printer record,
 * and exposes each value as a string or int property that raises NotifyPropertyChanged when set.
 * The main constructor reads bill-level data from the first row of the batch. It picks a title and
 * then loads the master record from one of three sources, chosen by prnandroidflag and by whether
 * the bill runs in isChuQianMode. It loads detail rows from the matching source and turns each
 * print-log row into a PrnDishDetail with markers, unit, sort number and memo text. When the
 * master or detail data cannot be found, it writes a note and flags the batch's print-log IDs
 * through UpdatePrintLogException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Service;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Because of [Serializable], every instance field, including detailList, needs a serializable
    /// type for formatter-based serialization to succeed.
    /// </summary>
    [Serializable]
    public class PrnUserDefInfo : NewClass
    {
        /// <summary>
        /// String fields start empty and the count and money fields start as "0", so a bill that is
        /// never filled still shows blanks and zeros rather than nulls.
        /// </summary>
        private string tableNo = "";
        private string tableName = "";
        private string oldTableNo = "";
        private string oldTableName = "";
        private string shouYinYuan = "";
        private string dianCaiRenCode = "";
        private string waitorName = "";
        private string dianCaiRenName = "";
        private string dianCaiSJ = "";
        private string jieZhangSJ = "";
        private string kaiTaiSJ = "";
        private string jiaoWmr = "";
        private string waiMaiDh = "";
        private string waiMaiDz = "";
        private string songCanRen = "";
        private string billMemo = "";
        private string billNo = "";
        private string personNum = "";
        private string totalNums = "0";
        private string totalMoney = "0";
        private string currentNums = "0";
        private string currentMoney = "0";
        private string sendMoney = "0";
        private string mustPay = "0";
        private string title = "";
        private string saoMaTitle = "";
        private string printerIP = "";
        private string printerName = "";
        /// <summary>
        /// The default width of 32 is overwritten by printer.PageCharNum in the main constructor.
        /// </summary>
        private int pageCharNum = 32;
        /// <summary>
        /// Unlike the other string fields this starts as null, and only the end of the successful
        /// lookup path assigns it.
        /// </summary>
        private string orderNumber = null;
        private int takeOut = 0;
        private int takeOutSort = 0;
        /// <summary>
        /// The default of 1 is replaced by printer.PrintWay in the main constructor.
        /// </summary>
        private int printWay = 1;
        private string signRepName = "";
        /// <summary>
        /// Expects non-null printer and detaillist and treats detaillist[0] as the source of all
        /// bill-level values, so rows are assumed to belong to one bill. Title, printer, cashier
        /// and memo fields are set first. Then the master is loaded and, only if found, the money,
        /// people and detail fields are filled.
        /// </summary>
        public PrnUserDefInfo(printInfo printer, List<printLogInfo> detaillist)
        {
            // Reassigns the initializer values so the state before any early return matches the
            // parameterless constructor.
            tableNo = "";
            tableName = "";
            oldTableNo = "";
            oldTableName = "";
            shouYinYuan = "";
            dianCaiRenCode = "";
            waitorName = "";
            dianCaiRenName = "";
            dianCaiSJ = "";
            jieZhangSJ = "";
            kaiTaiSJ = "";
            jiaoWmr = "";
            waiMaiDh = "";
            waiMaiDz = "";
            songCanRen = "";
            billMemo = "";
            billNo = "";
            personNum = "";
            totalNums = "0";
            totalMoney = "0";
            currentNums = "0";
            currentMoney = "0";
            sendMoney = "0";
            mustPay = "0";
            title = "";
            saoMaTitle = "";
            printerIP = "";
            printerName = "";
            pageCharNum = 32;
            orderNumber = null;
            takeOut = 0;
            takeOutSort = 0;
            printWay = 1;
            signRepName = "";

            // An empty batch returns here with every default in place and PrnDetailList still
            // null.
            if (detaillist.Count() < 1) return;
            List<PrnDishDetail> list = new List<PrnDishDetail>();
            PrnDishDetail detail = new PrnDishDetail();
            bool isChuQianMode = false;
            // isChuQianMode needs both a bill number starting with "LS" and a store mode equal to
            // the Chuqian enum value. The mode is compared as text, so the enum's integer is
            // converted to a string first.
            if (!string.IsNullOrWhiteSpace(detaillist[0].BillNo))
            {
                if (detaillist[0].BillNo.Substring(0, 2) == "LS" &&
                    BaseService.GetShowTableMode(SystemInfo.SID) ==
                    ((int)ShowTableMode.Chuqian).ToString())
                {
                    isChuQianMode = true;
                }
            }

            // The printer's title must be copied before the switch below, because cases 1 to 6
            // append to it.
            this.PrintWay = printer.PrintWay;
            this.PageCharNum = printer.PageCharNum;
            this.PrnTitle = printer.PrintTitle;

            int addCount = DbService.GetHurryDishCount(SystemInfo.SID,
                  detaillist[0].MasterID, detaillist[0].DetailID);

            // For ProdChgFlag 1 to 6, a fixed suffix is appended to the printer title. Flags 7 and
            // 8 replace the title outright, and 7 embeds addCount, so a count of 2 ends in "(2)".
            // Any other flag keeps the printer title.
            switch (detaillist[0].ProdChgFlag)
            {
                case 1:
                    this.PrnTitle += " - 桌间转";
                    break;
                case 2:
                    this.PrnTitle += " - 超限";
                    break;
                case 3:
                    this.PrnTitle += " - 调拨单";
                    break;
                case 4:
                    this.PrnTitle += " - 取消";
                    break;
                case 5:
                    this.PrnTitle += " - 换台";
                    break;
                case 6:
                    this.PrnTitle += " - 转出";
                    break;
                case 7:
                    this.PrnTitle = "加菜(" + addCount.ToString() + ")";
                    break;
                case 8:
                    this.PrnTitle = "账单明细";
                    break;
            }

            // Outside isChuQianMode the title is replaced with a fixed literal, overriding the
            // switch. The exception is a store in Chuqian mode whose master has a positive
            // TableID. In every other mode, each non-"LS" batch gets the fixed title.
            if (!isChuQianMode)
            {
                bool isSelfService = true;
                if (BaseService.GetShowTableMode(SystemInfo.SID) == ((int)ShowTableMode.Chuqian).ToString())
                {
                    saleMasterInfo SMI = DbService.GetSaleMasterInfo(SystemInfo.SID, detaillist[0].MasterID);
                    if (SMI != null && SMI.TableID != null && SMI.TableID.Value > 0)
                    {
                        isSelfService = false;
                    }
                }
                if (isSelfService)
                {
                    this.PrnTitle = "自助";
                }
            }

            // The queue number from the first row is shown with a prefix whenever it is non-blank,
            // whether or not any master is found later.
            if (detaillist[0] != null && !string.IsNullOrWhiteSpace(detaillist[0].ordernumber))
            {
                this.PrnSaoMaTitle = "排队号:" + detaillist[0].ordernumber;
            }

            // SignRepName keeps its empty default unless the printer has a non-blank Name.
            if (!string.IsNullOrWhiteSpace(printer.Name))
            {
                this.SignRepName = printer.Name;
            }

            #region <<< 单据备注 >>>

            // Only the first row's Remark becomes the bill memo; remarks on later rows are
            // ignored.
            this.PrnBillMemo = "";

            if (!string.IsNullOrWhiteSpace(detaillist[0].Remark))
            {
                this.PrnBillMemo = detaillist[0].Remark;
            }

            #endregion

            // The cashier code comes from the logged-in user, not from the bill.
            this.PrnShouYinYuan = BaseService.GetLoginUserCode();
            this.PrnPrinterName = printer.sPrinterName;
            this.PrnPrinterIP = printer.IP;

            #region <<< 基本信息 >>>
            saleMasterInfo sMstInfo = null;
            long mID = detaillist[0].MasterID;
            string sBillNo = detaillist[0].BillNo;
            int isUpLoad = 0;
            // A prnandroidflag of 1 reads the Android tables and looks the master up by bill
            // number instead of by MasterID.
            isUpLoad = detaillist[0].prnandroidflag;
            if (isUpLoad == 1)
            {
                sMstInfo = DbService.GetAndroidSaleMasterInfo(SystemInfo.SID, sBillNo);
            }
            else
            {
                if (isChuQianMode)
                {
                    List<saleMasterInfo> lstSaleMaster = TableService.GetMasterInfo(mID);
                    if (lstSaleMaster.Count > 0)
                    {
                        sMstInfo = lstSaleMaster[0];
                    }
                }
                else
                {
                    sMstInfo = DbService.GetSaleMasterInfo(SystemInfo.SID, mID);
                }
            }
            // When no master is found, the batch's print-log IDs are joined with commas and the
            // trailing comma is cut, so IDs 5 and 9 give "5,9". This branch does not return, so
            // construction ends with only printer-derived values and a null PrnDetailList.
            if (sMstInfo == null)
            {
                FileUtilClass.NotesToFile("未获取到数据" + mID.ToString());
                string err = "";
                foreach (var item in detaillist)
                {
                    err = err + item.ID.ToString() + ",";
                }
                DbService.UpdatePrintLogException(err.Substring(0, err.Length - 1));
            }
            else
            {
                // A positive ToGoFlag sets the title last, overriding both the switch and the
                // fixed literal above.
                if (sMstInfo.ToGoFlag > 0)
                {
                    this.PrnTitle = "外卖单";
                }
                this.PrnBillNo = sMstInfo.BillNo;
                this.PrnTableNo = sMstInfo.TableNo;
                this.TakeOut = sMstInfo.TakeOut;
                this.TakeOutSort = sMstInfo.TakeOutSort;
                // tList is declared here so the old-table lookup further down can reuse it. It
                // stays null when the master has no positive TableID, and that also skips the
                // old-table lookup.
                List<tableInfo> tList = null;
                if (sMstInfo.TableID != null && sMstInfo.TableID > 0)
                {
                    tList = DbService.QueryTableInfo(SystemInfo.SID);
                    tableInfo tableifo = tList.FirstOrDefault(c => c.ID == sMstInfo.TableID);
                    if (tableifo != null)
                    {
                        PrnTableName = tableifo.Name;
                    }
                }

                // Only day and time are kept, for example "05日 18:30".
                this.KaiTaiSJ = sMstInfo.CreateTime.ToString("dd日 HH:mm");
                this.PrnPersonNum = sMstInfo.PersonNum.ToString();
                if (sMstInfo.ToGoFlag > 0)
                {
                    var sQry = DbService.GetSaleToGoFlowInfo(mID);

                    if (sQry.Count > 0)
                    {
                        this.WaiMaiDz = sQry[0].Address;
                        this.WaiMaiDh = sQry[0].Mobile;
                        this.JiaoWmr = sQry[0].Name;
                        this.SongCanRen = sQry[0].ToGoUser;
                    }
                }
                // The total is Amt plus AddAmt, so Amt 100 and AddAmt 15 give "115"; a null Amt
                // leaves "0".
                if (sMstInfo.Amt != null)
                {
                    var amt = sMstInfo.Amt;
                    var add = sMstInfo.AddAmt;
                    this.PrnTotalMoney = (amt == null ? (decimal?)null : amt.Value + add).ToString();
                }
                // PresentAmt and RRAmt overwrite the "0" defaults only when they are non-null.
                if (sMstInfo.PresentAmt != null) this.PrnSendMoney = sMstInfo.PresentAmt.ToString();
                if (sMstInfo.RRAmt != null) this.PrnMustPay = sMstInfo.RRAmt.ToString();
                List<saleDetailInfo> details = null;

                // Details come from the same source that supplied the master. The Android path
                // keys on the master's own ID rather than mID.
                if (isUpLoad == 1)
                {
                    details = DbService.GetAndroidSaleDetailInfoWithMemo(sMstInfo.ID);
                }
                else
                {
                    if (isChuQianMode)
                    {
                        details = TableService.GetDetailInfo(mID);
                    }
                    else
                    {
                        details = DbService.GetSaleDetailInfoWithMemo(mID);
                    }
                }
                // Unlike the master check, a missing detail list flags the print-log IDs and
                // returns, leaving PrnDetailList null.
                if (details == null)
                {
                    FileUtilClass.NotesToFile("未获取到数据" + mID.ToString());
                    string err = "";
                    foreach (var item in detaillist)
                    {
                        err = err + item.ID.ToString() + ",";
                    }
                    DbService.UpdatePrintLogException(err.Substring(0, err.Length - 1));
                    return;
                }
                // PrnTotalNums sums Qty over every detail of the bill, whereas PrnCurrentNums
                // below sums only the rows in this batch.
                this.PrnTotalNums = details.Sum(c => c.Qty).ToString();
                // The current time is the fallback, in a "yyyyMMdd HH:mm" format. It is replaced
                // by the matched detail's creation time in the shorter "yy-MM-dd HH:mm" format.
                DianCaiSJ = BaseService.GetNow().ToString("yyyyMMdd HH:mm");
                if (details != null && details.Count > 0)
                {
                    // The ordering operator is found from the OperID of the detail that matches
                    // the first row's DetailID, looked up in the cash-user list.
                    saleDetailInfo detailInfo = details.Find(c => c.ID == detaillist[0].DetailID);
                    if (detailInfo != null)
                    {
                        userInfo userinfo = DbService.GetCashUserList(GlobalData.SID).Find(c =>
                            c.ID == detailInfo.OperID);
                        if (userinfo != null)
                        {
                            this.PrnDianCaiRenCode = userinfo.Code;
                            this.PrnDianCaiRenName = userinfo.Name;
                        }

                        DianCaiSJ = detailInfo.CreateTime.ToString("yy-MM-dd HH:mm");
                    }
                }

                // If no operator was resolved, the logged-in user's code is used and the name is
                // fetched from that code.
                if (string.IsNullOrWhiteSpace(this.PrnDianCaiRenCode))
                {
                    this.PrnDianCaiRenCode = BaseService.GetLoginUserCode();
                    this.PrnDianCaiRenName = DbService.GetOperraterName(this.PrnDianCaiRenCode, 0);
                }
                // serverId stays 0 outside isChuQianMode, so PrnWaitorName is set only when a cash
                // user with ID 0 exists.
                int serverId = 0;
                if (isChuQianMode)
                {
                    serverId = TableService.FoundServeIdByNo(detaillist[0].BillNo);
                }
                if (DbService.GetCashUserList(GlobalData.SID).Find(c => c.ID == serverId) != null)
                {
                    // The waiter name is followed by three spaces and the first row's creation day
                    // and time.
                    this.PrnWaitorName = DbService.GetCashUserList(GlobalData.SID).Find(c => c.ID == serverId).Name + "   " + detaillist[0].CreateTime.ToString("dd日HH:mm");
                }

                // pci advances only for rows that match a detail, so unmatched rows keep no sort
                // number and do not consume one. oldTableId ends up as the OrgTableID of the last
                // matched row that has a positive one.
                var pci = 1;
                var oldTableId = 0;
                foreach (printLogInfo item in detaillist)
                {
                    decimal? presentMemoTotalAmt = 0;
                    PrnDishDetail detail1 = new PrnDishDetail();
                    // The original print-log object is kept, and the marker prefixes below change
                    // its ProductName in place, so the caller's rows carry the markers too.
                    detail1.PrnDetailInfo = item;

                    detail1.PrnUnit = "";
                    saleDetailInfo dI = details.FirstOrDefault(c => c.ID == item.DetailID);
                    if (dI != null)
                    {
                        // A row that is both presented and returned ends up as "[退][赠]Name",
                        // because the return marker is prefixed second. A row counts as returned
                        // when Qty is negative or SubQty is non-zero.
                        if (dI.PresentFlag == 1)
                        {
                            item.ProductName = "[赠]" + item.ProductName;
                        }

                        if (dI.Qty < 0 || dI.SubQty != 0)
                        {
                            item.ProductName = "[退]" + item.ProductName;
                        }

                        detail1.PrnUnit = dI.Unit;
                        detail1.PrnSendFlag = "";
                        detail1.PrnSortNo = pci.ToString();

                        detail1.PrnPrice = dI.Price.ToString();
                        detail1.PrnMemoList = dI.SaleMemoList;
                        // A memo priced above zero is written with its price in "F" format, so
                        // Price 3 gives "Name(3.00)" under the usual two-decimal culture. A memo
                        // priced at zero or below shows its name alone. Entries are separated by
                        // commas.
                        if (dI.SaleMemoList != null)
                        {
                            string memo = "";

                            foreach (saleMemoInfo sMemo in dI.SaleMemoList)
                            {
                                if (sMemo.Price > 0)
                                {
                                    memo += sMemo.MemoNameWithQty + "(" + String.Format("{0:F}", sMemo.Price) + ")" +
                                            ",";
                                    presentMemoTotalAmt = presentMemoTotalAmt + sMemo.Price;
                                }
                                else
                                {
                                    memo += sMemo.MemoNameWithQty + ",";
                                }
                            }
                            // The trailing comma is cut only when the list has entries, so an
                            // empty list leaves the memo as "".
                            if (dI.SaleMemoList.Count > 0)
                            {
                                memo = memo.Substring(0, memo.Length - 1);
                            }
                            detail1.PrnDishMemo = memo;
                        }

                        // The money is stored as text and parsed back with Convert.ToDecimal for
                        // PrnCurrentMoney below, so format and parse both use the current culture.
                        detail1.PrnDishMoney = dI.RRAmt.ToString();
                        pci++;
                        if (dI.OrgTableID != null && dI.OrgTableID > 0)
                        {
                            oldTableId = dI.OrgTableID.Value;
                        }
                    }
                    // A missing detail or an empty unit falls back to a fixed unit literal.
                    if (string.IsNullOrWhiteSpace(detail1.PrnUnit))
                    {
                        detail1.PrnUnit = "份";
                    }
                    list.Add(detail1);
                }
                // The list is assigned through the property so that binding receives the change
                // notification.
                this.PrnDetailList = list;

                // 菜量统计
                this.PrnCurrentNums = PrnDetailList.Sum(c => c.PrnDetailInfo.Qty).ToString();
                // PrnCurrentMoney totals only this batch's rows by parsing each PrnDishMoney
                // string.
                this.PrnCurrentMoney = PrnDetailList.Sum(
                        c => Convert.ToDecimal(c.PrnDishMoney)).ToString();

                // The old table's code and name come from the same table list used for
                // PrnTableName, so this lookup runs only when the master had a positive TableID.
                if (oldTableId > 0 && tList != null)
                {
                    tableInfo tableifo = tList.FirstOrDefault(c => c.ID == oldTableId);
                    if (tableifo != null)
                    {
                        this.PrnOldTableNo = tableifo.Code;
                        this.PrnOldTableName = tableifo.Name;
                    }
                }

                // The order number is copied only when a master row and its details were found, even though
                // PrnSaoMaTitle above is set regardless.
                ordernumber = detaillist[0].ordernumber;
            }

            #endregion


        }
        /// <summary>
        /// Produces the same defaults as the main constructor before any lookup, with PrnDetailList
        /// null and ordernumber null.
        /// </summary>
        public PrnUserDefInfo()
        {
            tableNo = "";
            tableName = "";
            oldTableNo = "";
            oldTableName = "";
            shouYinYuan = "";
            dianCaiRenCode = "";
            waitorName = "";
            dianCaiRenName = "";
            dianCaiSJ = "";
            jieZhangSJ = "";
            kaiTaiSJ = "";
            jiaoWmr = "";
            waiMaiDh = "";
            waiMaiDz = "";
            songCanRen = "";
            billMemo = "";
            billNo = "";
            personNum = "";
            totalNums = "0";
            totalMoney = "0";
            currentNums = "0";
            currentMoney = "0";
            sendMoney = "0";
            mustPay = "0";
            title = "";
            saoMaTitle = "";
            printerIP = "";
            printerName = "";
            pageCharNum = 32;
            orderNumber = null;
            takeOut = 0;
            takeOutSort = 0;
            printWay = 1;
            signRepName = "";
        }
        /// <summary>
        /// Stays null unless a master row and its detail rows were found for the batch.
        /// </summary>
        List<PrnDishDetail> detailList;
        /// <summary>
        /// Every setter in this class stores the value and then raises NotifyPropertyChanged with
        /// its own property name. There is no equality check, so assigning an unchanged value still
        /// notifies, and a name string that differs from the property name would break binding.
        /// </summary>
        public virtual List<PrnDishDetail> PrnDetailList
        {
            get { return detailList; }
            set
            {
                detailList = value;
                NotifyPropertyChanged("PrnDetailList");
            }
        }

        /// <summary>
        /// Filled from the master's TableNo, while PrnTableName comes from the table list by
        /// TableID.
        /// </summary>
        public virtual string PrnTableNo
        {
            get { return tableNo; }
            set
            {
                tableNo = value;
                NotifyPropertyChanged("PrnTableNo");
            }
        }
        public virtual string PrnTableName
        {
            get { return tableName; }
            set
            {
                tableName = value;
                NotifyPropertyChanged("PrnTableName");
            }
        }

        /// <summary>
        /// Set only when a matched detail carries a positive OrgTableID that exists in the table
        /// list, and taken from that table's Code.
        /// </summary>
        public virtual string PrnOldTableNo
        {
            get { return oldTableNo; }
            set
            {
                oldTableNo = value;
                NotifyPropertyChanged("PrnOldTableNo");
            }
        }
        public virtual string PrnOldTableName
        {
            get { return oldTableName; }
            set
            {
                oldTableName = value;
                NotifyPropertyChanged("PrnOldTableName");
            }
        }
        /// <summary>
        /// Holds the logged-in user's code, assigned before the master lookup.
        /// </summary>
        public virtual string PrnShouYinYuan
        {
            get { return shouYinYuan; }
            set
            {
                shouYinYuan = value;
                NotifyPropertyChanged("PrnShouYinYuan");
            }
        }
        public virtual string PrnDianCaiRenCode
        {
            get { return dianCaiRenCode; }
            set
            {
                dianCaiRenCode = value;
                NotifyPropertyChanged("PrnDianCaiRenCode");
            }
        }
        /// <summary>
        /// Left empty unless serverId matches a cash user.
        /// </summary>
        public virtual string PrnWaitorName
        {
            get { return waitorName; }
            set
            {
                waitorName = value;
                NotifyPropertyChanged("PrnWaitorName");
            }
        }
        public virtual string PrnDianCaiRenName
        {
            get { return dianCaiRenName; }
            set
            {
                dianCaiRenName = value;
                NotifyPropertyChanged("PrnDianCaiRenName");
            }
        }
        /// <summary>
        /// Holds one of two formats depending on whether the first row's detail was found.
        /// </summary>
        public virtual string DianCaiSJ
        {
            get { return dianCaiSJ; }
            set
            {
                dianCaiSJ = value;
                NotifyPropertyChanged("DianCaiSJ");
            }
        }
        /// <summary>
        /// Neither constructor assigns this beyond its empty default.
        /// </summary>
        public virtual string JieZhangSJ
        {
            get { return jieZhangSJ; }
            set
            {
                jieZhangSJ = value;
                NotifyPropertyChanged("JieZhangSJ");
            }
        }
        public virtual string KaiTaiSJ
        {
            get { return kaiTaiSJ; }
            set
            {
                kaiTaiSJ = value;
                NotifyPropertyChanged("KaiTaiSJ");
            }
        }
        /// <summary>
        /// This and the three delivery fields after it are filled only when ToGoFlag is positive
        /// and the first flow record exists.
        /// </summary>
        public virtual string JiaoWmr
        {
            get { return jiaoWmr; }
            set
            {
                jiaoWmr = value;
                NotifyPropertyChanged("JiaoWmr");
            }
        }
        public virtual string WaiMaiDh
        {
            get { return waiMaiDh; }
            set
            {
                waiMaiDh = value;
                NotifyPropertyChanged("WaiMaiDh");
            }
        }
        public virtual string WaiMaiDz
        {
            get { return waiMaiDz; }
            set
            {
                waiMaiDz = value;
                NotifyPropertyChanged("WaiMaiDz");
            }
        }
        public virtual string SongCanRen
        {
            get { return songCanRen; }
            set
            {
                songCanRen = value;
                NotifyPropertyChanged("SongCanRen");
            }
        }
        public virtual string PrnBillMemo
        {
            get { return billMemo; }
            set
            {
                billMemo = value;
                NotifyPropertyChanged("PrnBillMemo");
            }
        }
        public virtual string PrnBillNo
        {
            get { return billNo; }
            set
            {
                billNo = value;
                NotifyPropertyChanged("PrnBillNo");
            }
        }
        public virtual string PrnPersonNum
        {
            get { return personNum; }
            set
            {
                personNum = value;
                NotifyPropertyChanged("PrnPersonNum");
            }
        }
        /// <summary>
        /// Counts the whole bill, not just the printed batch.
        /// </summary>
        public virtual string PrnTotalNums
        {
            get { return totalNums; }
            set
            {
                totalNums = value;
                NotifyPropertyChanged("PrnTotalNums");
            }
        }
        /// <summary>
        /// Holds Amt plus AddAmt, or "0" when Amt is null.
        /// </summary>
        public virtual string PrnTotalMoney
        {
            get { return totalMoney; }
            set
            {
                totalMoney = value;
                NotifyPropertyChanged("PrnTotalMoney");
            }
        }
        public virtual string PrnCurrentNums
        {
            get { return currentNums; }
            set
            {
                currentNums = value;
                NotifyPropertyChanged("PrnCurrentNums");
            }
        }
        public virtual string PrnCurrentMoney
        {
            get { return currentMoney; }
            set
            {
                currentMoney = value;
                NotifyPropertyChanged("PrnCurrentMoney");
            }
        }
        /// <summary>
        /// Copied from PresentAmt when that is non-null.
        /// </summary>
        public virtual string PrnSendMoney
        {
            get { return sendMoney; }
            set
            {
                sendMoney = value;
                NotifyPropertyChanged("PrnSendMoney");
            }
        }
        /// <summary>
        /// Copied from the master's RRAmt, while each dish's money comes from its own RRAmt.
        /// </summary>
        public virtual string PrnMustPay
        {
            get { return mustPay; }
            set
            {
                mustPay = value;
                NotifyPropertyChanged("PrnMustPay");
            }
        }
        /// <summary>
        /// The final title depends on order: printer title, then the ProdChgFlag switch, then the
        /// self-service override, then the ToGoFlag override.
        /// </summary>
        public virtual string PrnTitle
        {
            get { return title; }
            set
            {
                title = value;
                NotifyPropertyChanged("PrnTitle");
            }
        }
        /// <summary>
        /// Set from the first row's ordernumber even when the master lookup fails.
        /// </summary>
        public virtual string PrnSaoMaTitle
        {
            get { return saoMaTitle; }
            set
            {
                saoMaTitle = value;
                NotifyPropertyChanged("PrnSaoMaTitle");
            }
        }
        public virtual string PrnPrinterIP
        {
            get { return printerIP; }
            set
            {
                printerIP = value;
                NotifyPropertyChanged("PrnPrinterIP");
            }
        }
        public virtual string PrnPrinterName
        {
            get { return printerName; }
            set
            {
                printerName = value;
                NotifyPropertyChanged("PrnPrinterName");
            }
        }
        /// <summary>
        /// Taken from the printer; 32 when the parameterless constructor is used.
        /// </summary>
        public virtual int PageCharNum
        {
            get { return pageCharNum; }
            set
            {
                pageCharNum = value;
                NotifyPropertyChanged("PageCharNum");
            }
        }
        /// <summary>
        /// The lowercase name is also the notification string, so bindings must use "ordernumber".
        /// </summary>
        public virtual string ordernumber
        {
            get { return orderNumber; }
            set
            {
                orderNumber = value;
                NotifyPropertyChanged("ordernumber");
            }
        }
        /// <summary>
        /// This and TakeOutSort are copied from the master only when it is found.
        /// </summary>
        public virtual int TakeOut
        {
            get { return takeOut; }
            set
            {
                takeOut = value;
                NotifyPropertyChanged("TakeOut");
            }
        }
        public virtual int TakeOutSort
        {
            get { return takeOutSort; }
            set
            {
                takeOutSort = value;
                NotifyPropertyChanged("TakeOutSort");
            }
        }
        /// <summary>
        /// Copied from the printer before any lookup, so it survives the failure paths.
        /// </summary>
        public virtual int PrintWay
        {
            get { return printWay; }
            set
            {
                printWay = value;
                NotifyPropertyChanged("PrintWay");
            }
        }
        /// <summary>
        /// Keeps "" unless the printer's Name is non-blank.
        /// </summary>
        public virtual string SignRepName
        {
            get { return signRepName; }
            set
            {
                signRepName = value;
                NotifyPropertyChanged("SignRepName");
            }
        }
    }
}
