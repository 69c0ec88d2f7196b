/*
 * Builds the list of printable ticket lines for one bill from three item layouts: header items,
 * per-dish middle items and footer items. Each layout item is filled from PrnUserDefInfo or from
 * the current dish line and turned into one or more fixed-width text pieces, which are collected
 * as side-by-side columns. An item with iAutoWordrap set to 1 closes the current row, and every
 * collected column is then merged line by line into PrnTicketInfo entries. The dish section can
 * repeat once per product type, with a subtotal line after each type. Some print titles stop after
 * the header. Any exception is logged and the lines built so far are returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;

using System.Data;

using Dapper;

using log4net;

using Lierda.WPFHelper;

using Newtonsoft.Json;

using ZalroDex.Entity;
namespace ZalroDex.Service
{
    public partial class PrnRepService
    {
        /// <summary>
        /// Returns null only when TmpPrnUserDefInfo is null. It writes the resolved values back
        /// into the sItemValue of the passed PrnItemSet objects, so the caller's lists hold the
        /// last printed values after the call. Each returned PrnTicketInfo carries one finished
        /// text line plus the font number, bold and height settings taken from the item that closed
        /// its row.
        /// </summary>
        public static List<PrnTicketInfo> MakeCDDTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList, PrnUserDefInfo TmpPrnUserDefInfo, int iCurrRecNo, bool isPrePrint)
        {
            PrnUserDefInfo PrnUserDefInfo = TmpPrnUserDefInfo;

            List<PrnTicketInfo> PrnStrList = new List<PrnTicketInfo>();
            try
            {
                // Passed by ref to StrSubLineProcess on every field, so its value carries over from
                // one field to the next and is never reset between passes.
                int iFontXSum = 1;   //字体宽度

                // Number of physical lines in the row being closed: the largest piece count among
                // its columns.
                int iPrnLines = 1;
                int iDetailCount = 1;
                string sTmpSum = "";    //打印的商品名称
                string sTmpStr = "";    //打印的商品名称
                double dQty = 0;

                double dDiscount = 0;
                bool IsRetAllFlag = false; //前台主页面标志
                Brush blackBrush = new SolidBrush(System.Drawing.Color.Black);
                Pen blackPen = new Pen(System.Drawing.Color.Black);  //定义黑色笔
                Point p = new Point(10, 10);
                StringFormat sfNear = new StringFormat();//文字显示格式
                sfNear.LineAlignment = StringAlignment.Near;//垂直方向向上
                sfNear.Alignment = StringAlignment.Near;//水平方向向左
                StringFormat sfCenter = new StringFormat();//文字显示格式
                sfCenter.LineAlignment = StringAlignment.Center;//垂直方向紧邻中心
                sfCenter.Alignment = StringAlignment.Center;//水平方向紧邻中心
                StringFormat sfFar = new StringFormat();//文字显示格式
                sfFar.LineAlignment = StringAlignment.Far;//垂直方向底部
                sfFar.Alignment = StringAlignment.Far;//水平方向向右

                List<String> FieldList = new List<string>();
                //定义打印行合集
                List<List<string>> LineSetList = new List<List<string>>();

                List<string> PrnLineList = new List<string>();
                //定义每列宽度（日期转换前）
                List<int> ColWidthList = new List<int>();
                List<int> ColNumWidthList = new List<int>();

                // 1 when the current item has a printable value and 0 when it is blank (or, in the
                // footer, zero). Together with itmpnum it decides whether an empty row is dropped.
                int ispt = 1;
                // Position of the current item within the row being collected, starting at 1. It
                // is set to 0 when a row closes and incremented at the end of each pass, so the
                // next item counts as the first column of a new row.
                int itmpnum = 1;
                // Piece count of a column minus iPrnLines. A negative value is the number of blank
                // filler pieces the column needs.
                int igz = 1;
                int ifont1 = 0;
                string sspace = "";
                string stmpline = "";

                //清空打印行集
                FieldList.Clear();
                LineSetList.Clear();
                PrnLineList.Clear();
                ColWidthList.Clear();
                ColNumWidthList.Clear();
                //合并打印行项目值
                //小票行项目
                if (PrnUserDefInfo == null)
                {
                    // A null print-info object yields null, while every later exit yields a list,
                    // even an empty one.
                    return null;
                }
                //测试打印
                if (PrnUserDefInfo.PrnBillNo == "123456")
                {
                    // A fixed bill number switches on test-print mode. Values are then not looked
                    // up, the stored sItemValue of each item is printed as is, and empty rows are
                    // never dropped.
                    IsRetAllFlag = true;
                }
                // Header pass: each item adds one column, and rows are emitted whenever an
                // auto-wrap item is reached.
                for (int i = 0; i < PrnHeadList.Count; i++)
                {
                    // Cleared per item so a value from the previous item can never leak into this
                    // column.
                    sTmpStr = string.Empty;
                    //获取字段名对应数据库表头名称
                    if (IsRetAllFlag)
                    {
                        // Test mode formats and labels the value already stored in the item. It
                        // does not update ispt, so ispt keeps whatever value it last held.
                        if (PrnHeadList[i].iItemValueType == 1)
                        {
                            PrnHeadList[i].sItemValue = GetFormatQty(PrnHeadList[i].iItemDigits.Value, PrnHeadList[i].sItemValue);
                        }
                        if (PrnHeadList[i].iItemNamePrnYN == 0)
                        {
                            // With iItemNamePrnYN equal to 0 only the value is printed. Otherwise
                            // the label in sUserDefStr is put in front as "label:value" when it is
                            // not blank.
                            sTmpStr = PrnHeadList[i].sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(PrnHeadList[i].sUserDefStr))
                            {
                                sTmpStr = PrnHeadList[i].sItemValue;
                            }
                            else
                            {
                                sTmpStr = PrnHeadList[i].sUserDefStr + ":" + PrnHeadList[i].sItemValue;
                            }

                        }
                        // For this item the label replaces the value entirely. The value is shown
                        // only when no label is set.
                        if (PrnHeadList[i].sItemName == "SginFlag")   //手动签单改为买单签字
                        {
                            sTmpStr = string.IsNullOrWhiteSpace(PrnHeadList[i].sUserDefStr) ? PrnHeadList[i].sItemValue : PrnHeadList[i].sUserDefStr;
                        }
                    }
                    else         //从得到的值中获取具体值
                    {
                        // Maps the item name to a field of the print info and stores it in the
                        // item. Names not listed keep the sItemValue already on the item, which
                        // lets fixed texts configured in the layout print unchanged.
                        switch (PrnHeadList[i].sItemName)
                        {
                            case "ShopTitle":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnTitle;
                                break;

                            case "MasterTitle":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnSaoMaTitle;
                                break;

                            //手签单状态
                            case "SginFlag":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.SignRepName;
                                break;
                            case "PrintMiMo":
                                // Uses the configured note title, falling back to the logged-in
                                // store name when the title is blank.
                                PrnHeadList[i].sItemValue = string.IsNullOrWhiteSpace(GlobalData.SysParainfo.NoteTitle)?BaseService.GetLoginStoreName():GlobalData.SysParainfo.NoteTitle;
                                break;
                            //餐台号
                            case "TableNo":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnTableNo;
                                break;
                            //"无表号"
                            case "NolineTable":
                                PrnHeadList[i].sItemValue = "无表号";
                                break;
                            //餐台名称
                            case "TableName":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnTableName;
                                break;
                            //就餐人数
                            case "PersonNum":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnPersonNum;
                                break;
                            //改台前餐台号                         
                            case "OldTableNo":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnOldTableNo;
                                break;
                            //改台前餐台名称
                            case "OldTableName":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnOldTableName;
                                break;
                            case "Waitor":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnWaitorName;
                                break;
                            //服务员名称
                            case "WaitorName":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnWaitorName;
                                break;
                            //点菜人名称
                            case "DianCaiName":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnDianCaiRenName;
                                break;
                            //点菜时间
                            case "DianCaiSJ":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.DianCaiSJ;
                                break;
                            //结账时间
                            case "JieZhangSJ":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.JieZhangSJ;
                                break;
                            //开台时间
                            case "KaiTaiSJ":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.KaiTaiSJ;
                                break;
                            //流水号
                            case "BillNo":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnBillNo;
                                break;
                            case "BillNoFour":
                                // Keeps the last four characters, for example "CT20001234" gives
                                // "1234". A bill number shorter than four characters makes
                                // Substring throw, and the catch below ends the ticket early.
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnBillNo.Substring(PrnUserDefInfo.PrnBillNo.Length - 4);
                                break;
                            //叫外卖人
                            case "WaiMaiRen":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.JiaoWmr;
                                break;
                            //外卖单号
                            case "WaiMaiDh":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.WaiMaiDh;
                                break;
                            ///外卖送餐地址
                            case "WaiMaiDz":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.WaiMaiDz;
                                break;
                            ///外卖位次
                            case "TakeOutSort":
                                // Starts blank, so a zero sort number or a TakeOut code other than
                                // 1, 2 or 3 prints nothing. Otherwise the code picks a platform
                                // prefix and appends the sort number followed by a fixed suffix;
                                // for example, TakeOut 1 with sort 5 gives the prefix for code 1,
                                // then "5", then the suffix.
                                PrnHeadList[i].sItemValue = "";
                                if (PrnUserDefInfo.TakeOutSort != 0 )
                                {
                                    if (PrnUserDefInfo.TakeOut == 3)
                                    {
                                        PrnHeadList[i].sItemValue =  "美团"+PrnUserDefInfo.TakeOutSort.ToString()+"位";
                                    }
                                 
                                    if (PrnUserDefInfo.TakeOut == 2)
                                    {
                                        PrnHeadList[i].sItemValue =   "饿了么"+PrnUserDefInfo.TakeOutSort.ToString()+"位";
                                    }
                                    if (PrnUserDefInfo.TakeOut == 1)
                                    {
                                        PrnHeadList[i].sItemValue =   "微商"+PrnUserDefInfo.TakeOutSort.ToString()+"位";
                                    }
                                }
                                break;

                            //送餐人名称
                            case "SongCanRen":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.SongCanRen;
                                break;
                            //打印时间
                            case "PrintTime":
                                // Uses local machine time at the moment the ticket is built, not
                                // any time stored on the bill.
                                PrnHeadList[i].sItemValue = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                break;
                            //备注
                            case "BillMemo":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnBillMemo;
                                break;
                            //点菜人定义码
                            case "DianCaiRen":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnDianCaiRenCode;
                                break;
                            case "DianCaiRenName":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnDianCaiRenName;
                                break;
                            //打印机名称，如小票机1
                            case "PrinterName":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnPrinterName;
                                break;
                            //打印机IP
                            case "PrinterIP":
                                PrnHeadList[i].sItemValue = PrnUserDefInfo.PrnPrinterIP;
                                break;
                            case "Space":
                                PrnHeadList[i].sItemValue = "";
                                break;

                            default:
                                break;
                        }
                        //整数类型小数位
                        if (PrnHeadList[i].iItemValueType == 1)
                        {
                            // Value type 1 marks a numeric field; GetFormatQty reformats it to
                            // iItemDigits decimal places.
                            PrnHeadList[i].sItemValue = GetFormatQty(PrnHeadList[i].iItemDigits.Value, PrnHeadList[i].sItemValue);
                        }

                        // Only blankness counts in the header; a value of "0" still counts as
                        // printable here.
                        if (string.IsNullOrWhiteSpace(PrnHeadList[i].sItemValue))
                        {
                            ispt = 0;
                        }
                        else
                        {
                            ispt = 1;
                        }
                        //是否不打印项目名
                        if (PrnHeadList[i].iItemNamePrnYN == 0)
                        {
                            sTmpStr = PrnHeadList[i].sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(PrnHeadList[i].sUserDefStr))
                            {
                                sTmpStr = PrnHeadList[i].sItemValue;
                            }
                            else
                            {
                                sTmpStr = PrnHeadList[i].sUserDefStr + ":" + PrnHeadList[i].sItemValue;
                            }

                        }
                        //手动签单改为买单签字
                        if (PrnHeadList[i].sItemName == "SginFlag")
                        {
                            sTmpStr = string.IsNullOrWhiteSpace(PrnHeadList[i].sUserDefStr) ? PrnHeadList[i].sItemValue : PrnHeadList[i].sUserDefStr;
                        }
                    }

                    // A blank item that is the first column of a row and also closes that row
                    // would make a row holding only that empty field, so the item is skipped
                    // entirely. A blank item in any other position is still laid out as a column.
                    if (itmpnum == 1 && ispt == 0)
                    {
                        if (PrnHeadList[i].iAutoWordrap == 1 && !IsRetAllFlag)
                        {
                            continue;
                        }
                    }

                    // StrSubLineProcess writes the adjusted text into sTmpSum. SplitStrByLen then cuts
                    // it into one string per printed line for this column, so a wrapped field
                    // yields several entries.
                    StrSubLineProcess(sTmpStr, PrnHeadList[i].iItemWidth.Value, PrnHeadList[i].iOverWidth.Value, ref sTmpSum, ref iFontXSum);
                    // Each column is a list of pieces, one per physical line, at this item's
                    // width.
                    FieldList = SplitStrByLen(sTmpSum, PrnHeadList[i].iItemWidth.Value, PrnHeadList[i].iPrnAlign.Value);
                    LineSetList.Add(FieldList);
                    //记录列宽
                    ColWidthList.Add(PrnHeadList[i].iItemWidth.Value);


                    // Closes the row. For example, if column A (width 10) wrapped into 2 pieces, B
                    // (width 6) has 1 piece and this item C (width 14) has 3 pieces, then itmpnum
                    // is 3 and iPrnLines becomes 3. A gets one filler, B gets two, and three lines
                    // A+B+C are emitted.
                    if (PrnHeadList[i].iAutoWordrap == 1)
                    {
                        iPrnLines = 1;
                        //计算最大行数
                        for (int j = 0; j < itmpnum; j++)
                        {
                            if (LineSetList[j].Count >= iPrnLines)
                            {
                                iPrnLines = LineSetList[j].Count;
                            }
                        }

                        for (int j = 0; j < itmpnum; j++)
                        {
                            //计算行数之差
                            igz = LineSetList[j].Count - iPrnLines;
                            if (igz < 0)
                            {
                                for (int pad = 0; pad < 0 - igz; pad++)
                                {
                                    // The filler comes from StringExtensions.SubStringByCharRight
                                    // applied to the empty sspace at the column's recorded width.
                                    // It keeps the later columns at their place on the padded
                                    // lines.
                                    LineSetList[j].Add(StringExtensions.SubStringByCharRight(sspace, ColWidthList[j], ""));
                                }
                            }
                        }
                        //格式化小票行
                        for (int j = 0; j < iPrnLines; j++)
                        {
                            // Line j is built by concatenating piece j of every column from left
                            // to right.
                            stmpline = "";
                            for (int col = 0; col < itmpnum; col++)
                            {
                                stmpline = stmpline + LineSetList[col][j];
                            }
                            //获取最终打印行
                            PrnLineList.Add(stmpline);
                            PrnTicketInfo item = new PrnTicketInfo();
                            item.sPrnLineStr = stmpline;
                            // Only a row closed by the PaymentName item is underlined. Font, bold
                            // and height for the whole row all come from the closing item, not
                            // from the other columns.
                            item.iUnderLine = (PrnHeadList[i].sItemName == "PaymentName") ? 1 : 0;
                            item.iPrnFontNo = PrnHeadList[i].iPrnFontNo.Value;
                            item.iSolid = PrnHeadList[i].iSolid.Value;
                            item.iHeigtTimes = PrnHeadList[i].iHeigtTimes.Value;
                            // For titles containing 厨打 (when CPrintChgPrintDtl is 0) or 划单 (when
                            // CPrintCallDishMx is 0), rows closed by LineInfo, LineSum or any item
                            // whose name contains "Sum" are left out. The test is made on the
                            // closing item's name, so the whole row goes with it.
                            if (GlobalData.SysParainfo.CPrintChgPrintDtl == 0 && PrnUserDefInfo.PrnTitle.Contains("厨打"))
                            {
                                if (PrnHeadList[i].sItemName != "LineInfo" && !PrnHeadList[i].sItemName.Contains("Sum"))
                                {
                                    PrnStrList.Add(item);
                                }
                            }
                            else if (GlobalData.SysParainfo.CPrintCallDishMx == 0 && PrnUserDefInfo.PrnTitle.Contains("划单"))
                            {
                                if (PrnHeadList[i].sItemName != "LineSum" && !PrnHeadList[i].sItemName.Contains("Sum"))
                                {
                                    PrnStrList.Add(item);
                                }
                            }
                            else
                            {
                                PrnStrList.Add(item);
                            }
                        }
                        // Starts a fresh row; the increment below turns 0 into 1 for the next
                        // item.
                        itmpnum = 0;
                        ColWidthList.Clear();//防止出错
                        ColNumWidthList.Clear();//防止出错
                        LineSetList.Clear();
                    }
                    itmpnum++;
                }

                //小票行项目
                if (PrnUserDefInfo != null && GlobalData.SysParainfo.CPrintChgPrintDtl == 0 && PrnUserDefInfo.PrnTitle.Contains("厨打"))
                {
                    // In this mode the ticket is the header only; the dish and footer sections are
                    // never built.
                    return PrnStrList;
                }
                //小票行项目
                if (PrnUserDefInfo != null && GlobalData.SysParainfo.CPrintCallDishMx == 0 && PrnUserDefInfo.PrnTitle.Contains("划单"))
                {
                    return PrnStrList;
                }

                // Resets all row state so the dish section starts with an empty first row.
                LineSetList.Clear();
                PrnLineList.Clear();
                ColWidthList.Clear();
                ColNumWidthList.Clear();
                itmpnum = 1;
                //打印空行
                iDetailCount = 1;
                //需要使用的数据
                //【行数据】
                if (PrnUserDefInfo.PrnDetailList != null)
                {
                    // Without a detail list the count stays 1.
                    iDetailCount = PrnUserDefInfo.PrnDetailList.Count;
                }
                bool bTable = false;
                int rowCount = 0;
                int index = 0;
                //计算强制换行
                foreach (var item in PrnMiddList)
                {
                    // rowCount is the number of rows one dish line can close. It is compared with
                    // index later so the return reason is printed only after the dish's last row.
                    if (item.iAutoWordrap == 1)
                    {
                        rowCount += 1;
                    }
                }

                //餐台查菜用餐台流水
                if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString() && PrnUserDefInfo.PrnBillNo.Substring(0, 2) == "CT")
                {
                    // In SQLite table-display mode, bills whose number starts with "CT" read their
                    // sale details from the table store instead of the main database.
                    bTable = true;
                }
                List<saleDetailInfo> Sqldetail;
                if (bTable)
                {
                    // The master ID is read from the first printed detail. A null or empty detail
                    // list throws here, and the catch then returns only the header lines.
                    Sqldetail = TableService.GetDetailInfo(PrnUserDefInfo.PrnDetailList[0].PrnDetailInfo.MasterID);
                }
                else
                {
                    Sqldetail = DbService.GetSaleDetailInfo(PrnUserDefInfo.PrnDetailList[0].PrnDetailInfo.MasterID);
                }

                List<int> typelist;
                // Product types of the current store, used only to look up the type name for each
                // subtotal line.
                List<typeInfo> productList = DbService.QueryProductType(GlobalData.StoreID).ToList();

                typelist = new List<int>();
                // With PrintWay 2 and CPrintPrintTypeInfo "1", dishes are printed grouped by
                // product type, one full pass over the details per type.
                if (PrnUserDefInfo.PrintWay == 2 && GlobalData.SysParainfo.CPrintPrintTypeInfo == "1")
                {
                    // Only sale details that match a printed detail by ID count. Join keeps the
                    // order of Sqldetail and GroupBy keeps first-seen key order, so types appear
                    // in the order their first dish appears in the sale details.
                    typelist = Sqldetail.Join(PrnUserDefInfo.PrnDetailList, sd => sd.ID, pd => pd.PrnDetailInfo.DetailID, (sd, pd) => new { sd, pd })
                        .GroupBy(sp => sp.sd.TypeID, sp => sp.sd)
                        .Select(grp => grp.Key)
                        .ToList();
                }
                else
                {
                    // -1 means no grouping: a single pass that prints every detail and writes no
                    // subtotal line.
                    typelist.Add(-1);
                }

                int typenumber = 0;
                Decimal money = 0;
                foreach (var type in typelist)
                {

                    // Counts finished type passes so the blank separator after the last type can
                    // be left out.
                    typenumber++;
                    // Reset per type so each subtotal covers only that type's dishes.
                    money = 0;
                    for (int jj = 0; jj < iDetailCount; jj++)
                    {
                        //启用套菜模式判断是否是套菜，套菜则不可进行详情打印
                        if (Sqldetail != null)
                        {
                            // Details are matched by detail ID only. If two sale lines share an
                            // ID, the first one decides the type and set-meal flags for every
                            // matching ticket line.
                            saleDetailInfo details = Sqldetail.FirstOrDefault(e => e.ID == PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.DetailID);
                            if (details != null)
                            {
                                // Lines of another type are skipped in this pass. A printed line
                                // with no matching sale detail is not filtered by type and so
                                // appears in every type pass.
                                if (type != -1 && details.TypeID != type)
                                    continue;
                            }

                            // Set-meal setting "1" leaves out lines whose SuitDetailFlag is 1, and
                            // "2" leaves out lines whose SuitFlag is 1. Any other setting prints
                            // both kinds.
                            if (GlobalData.SysParainfo.SuitCPrintSetFlag == "1")
                            {
                                if (details.SuitDetailFlag == 1)
                                    continue;
                            }
                            else if (GlobalData.SysParainfo.SuitCPrintSetFlag == "2"
                        )
                            {
                                if (details.SuitFlag == 1)
                                    continue;
                            }
                        }
                        // index counts the rows closed for the current dish line, so it restarts
                        // for every line.
                        index = 0;
                        // Adds the dish quantity, not its price. It is added before the dish's
                        // rows are laid out, so a dish whose rows are all skipped still counts in
                        // the subtotal.
                        money = money + PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.Qty;

                        foreach (var item in PrnMiddList)
                        {
                            // In test mode the dish values are not refreshed; a note is logged for
                            // each item and its stored value is laid out.
                            if (IsRetAllFlag)
                            {
                                LogHelper.NotesToFile("下面数据丢失1，发生在154'.'");
                            }
                            else
                            {
                                //序号
                                switch (item.sItemName)
                                {
                                    //序号
                                    case "SqNo":
                                        // The number is the position in PrnDetailList plus one.
                                        // Lines filtered out by type or set-meal rules leave gaps;
                                        // for example, if only the first and third lines are
                                        // printed, they show 1 and 3.
                                        item.sItemValue = (jj + 1).ToString();
                                        break;
                                    //商品名称
                                    case "ProductName":
                                        item.sItemValue = PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.ProductName;
                                        break;
                                    //数量
                                    case "Qty":
                                        item.sItemValue = PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.Qty.ToString();
                                        break;
                                    //成交单位 
                                    case "Unit":
                                        item.sItemValue = PrnUserDefInfo.PrnDetailList[jj].PrnUnit;
                                        break;
                                    //出售价
                                    case "SalePrice":
                                        // Both settings convert PrnDishMoney with
                                        // Convert.ToDecimal and print it with decimal's default
                                        // ToString.
                                        if (GlobalData.SysParainfo.ReceiptNoPrnRet == "1")
                                        {
                                            item.sItemValue = System.Convert.ToDecimal(PrnUserDefInfo.PrnDetailList[jj].PrnDishMoney).ToString();
                                        }
                                        else
                                        {
                                            item.sItemValue = System.Convert.ToDecimal(PrnUserDefInfo.PrnDetailList[jj].PrnDishMoney).ToString();
                                        }

                                        break;
                                    case "ProductPrice":
                                        item.sItemValue = PrnUserDefInfo.PrnDetailList[jj].PrnPrice;

                                        break;
                                    case "DIshMemo":
                                        item.sItemValue = PrnUserDefInfo.PrnDetailList[jj].PrnDishMemo;

                                        break;

                                    default:
                                        break;
                                }
                            }


                            //整数类型小数位
                            if (item.iItemValueType == 1)
                            {
                                // With WeightDotNums "1", every numeric item uses its own
                                // iItemDigits. With any other setting, the Qty of a line whose
                                // prnedtflag is 1 uses WeightDotNums itself as the digit count.
                                // For example, a setting of "3" formats that quantity to 3
                                // decimals, while other numeric items keep iItemDigits.
                                if (GlobalData.SysParainfo.WeightDotNums == "1")
                                {
                                    item.sItemValue = GetFormatQty(item.iItemDigits.Value, item.sItemValue);
                                }
                                else
                                {
                                    // int.Parse throws on a non-numeric WeightDotNums; the catch
                                    // then ends the ticket with the lines built so far.
                                    if (PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.prnedtflag == 1 && item.sItemName == "Qty")
                                    {
                                        item.sItemValue = GetFormatQty(int.Parse(GlobalData.SysParainfo.WeightDotNums), item.sItemValue);
                                    }
                                    else
                                    {
                                        item.sItemValue = GetFormatQty(item.iItemDigits.Value, item.sItemValue);
                                    }
                                }
                            }

                            // Only blankness counts here; a dish value of "0" still prints.
                            if (string.IsNullOrWhiteSpace(item.sItemValue))
                            {
                                ispt = 0;
                            }
                            else
                            {
                                ispt = 1;
                            }

                            //商品明细备注，有备注单独另起一行
                            if (item.sItemName == "DIshMemo")
                            {
                                // Only the memo gets a label, and it ignores iItemNamePrnYN: it
                                // uses "label:memo" whenever sUserDefStr is not blank. All other
                                // dish items print their bare value.
                                if (string.IsNullOrWhiteSpace(item.sUserDefStr))
                                {
                                    sTmpStr = item.sItemValue;
                                }
                                else
                                {
                                    sTmpStr = item.sUserDefStr + ":" + item.sItemValue;
                                }
                            }
                            else
                            {
                                sTmpStr = item.sItemValue;
                            }

                            // Same rule as in the header: a blank first column that would close
                            // its own row is dropped.
                            if (itmpnum == 1 && ispt == 0)
                            {
                                if ((item.iAutoWordrap == 1) && !IsRetAllFlag)
                                {
                                    continue;
                                }
                            }
                            //备注特殊处理
                            if (item.sItemName == "DIshMemo" && GlobalData.SysParainfo.CPrintMemoByLine == "1")
                            {
                                // With CPrintMemoByLine "1" the memo is split on commas, and each
                                // part becomes its own piece indented by two spaces, with no width
                                // wrapping. For example, "less salt,no onion" gives the pieces "
                                // less salt" and "  no onion". The recorded width is iSumWidth,
                                // used when other columns in the row need fillers.
                                FieldList.Clear();
                                string[] seps = sTmpStr.Split(',');
                                foreach (var s in seps)
                                {
                                    FieldList.Add("  " + s);
                                }

                                LineSetList.Add(FieldList);
                                //记录列宽
                                ColWidthList.Add(item.iSumWidth.Value);
                            }
                            else
                            {
                                // Every other dish item is wrapped and aligned like a header item,
                                // using the shared sTmpSum and iFontXSum.
                                StrSubLineProcess(sTmpStr, item.iItemWidth.Value, item.iOverWidth.Value, ref sTmpSum, ref iFontXSum);

                                FieldList = SplitStrByLen(sTmpSum, item.iItemWidth.Value, item.iPrnAlign.Value);
                                LineSetList.Add(FieldList);
                                //记录列宽
                                ColWidthList.Add(item.iItemWidth.Value);
                            }
                            //对于自动换行列计算最大行数
                            if (item.iAutoWordrap == 1)
                            {
                                // Counted only when a row actually closes. A row dropped by the
                                // blank-first-column rule is not counted, and then index cannot
                                // reach rowCount for this dish.
                                index++;
                                iPrnLines = 1;
                                //计算最大行数
                                for (int j = 0; j < itmpnum; j++)
                                {
                                    if (LineSetList[j].Count >= iPrnLines)
                                    {
                                        iPrnLines = LineSetList[j].Count;
                                    }
                                }

                                for (int j = 0; j < itmpnum; j++)
                                {
                                    //计算行数之差
                                    igz = LineSetList[j].Count - iPrnLines;
                                    if (igz < 0)
                                    {
                                        for (int pad = 0; pad < 0 - igz; pad++)
                                        {
                                            LineSetList[j].Add(StringExtensions.SubStringByCharRight(sspace, ColWidthList[j], ""));
                                        }
                                    }
                                }
                                //格式化小票行
                                for (int j = 0; j < iPrnLines; j++)
                                {
                                    stmpline = "";
                                    for (int col = 0; col < itmpnum; col++)
                                    {
                                        stmpline = stmpline + LineSetList[col][j];
                                    }
                                    //获取最终打印行
                                    PrnLineList.Add(stmpline);
                                    var ticketInfo = new PrnTicketInfo();
                                    ticketInfo.sPrnLineStr = stmpline;
                                    ticketInfo.iUnderLine = 0;
                                    ticketInfo.iPrnFontNo = item.iPrnFontNo.Value;
                                    ticketInfo.iSolid = item.iSolid.Value;
                                    ticketInfo.iHeigtTimes = item.iHeigtTimes.Value;
                                    PrnStrList.Add(ticketInfo);
                                }
                                // Row state is reset here and again after the return-reason block,
                                // so the reason lines never mix with the dish columns.
                                itmpnum = 0;
                                ColWidthList.Clear();//防止出错
                                ColNumWidthList.Clear();//防止出错
                                LineSetList.Clear();

                                //退菜原因
                                if (!string.IsNullOrWhiteSpace(PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.PrnRetireReason) && index == rowCount)
                                {
                                    // The return reason is printed once per dish, after its last
                                    // row (index equal to rowCount). It is wrapped to the item's
                                    // full iSumWidth with overflow argument 2 and alignment 0, as
                                    // its own block rather than as a column.
                                    StrSubLineProcess(PrnUserDefInfo.PrnDetailList[jj].PrnDetailInfo.PrnRetireReason, item.iSumWidth.Value, 2, ref sTmpSum, ref iFontXSum);
                                    FieldList = SplitStrByLen(sTmpSum, item.iSumWidth.Value, 0);
                                    int lineNo = 1;
                                    foreach (var line in FieldList)
                                    {

                                        var ticketInfo = new PrnTicketInfo();
                                        if (lineNo == 1)
                                        {
                                            // Only the first piece carries the indented label;
                                            // continuation pieces are printed bare.
                                            ticketInfo.sPrnLineStr = "    退菜原因：" + line;
                                        }
                                        else
                                        {
                                            ticketInfo.sPrnLineStr = line;
                                        }
                                        ticketInfo.iUnderLine = 0;
                                        // One font number above the closing item's, and always
                                        // bold, so the reason stands apart from the dish row.
                                        ticketInfo.iPrnFontNo = item.iPrnFontNo.Value + 1;
                                        ticketInfo.iSolid = 1;
                                        ticketInfo.iHeigtTimes = item.iHeigtTimes.Value;
                                        lineNo = lineNo + 1;
                                        PrnStrList.Add(ticketInfo);
                                    }
                                }
                                itmpnum = 0;
                                ColWidthList.Clear();//防止出错
                                ColNumWidthList.Clear();//防止出错
                                LineSetList.Clear();
                            }
                            // Moves on to the next column; after a closed row this makes the next
                            // item the first column again.
                            itmpnum = itmpnum + 1;
                        }
                    }
                    // A subtotal line is written only in grouped mode. If the type ID is missing
                    // from the store's product types, neither the subtotal nor the separator is
                    // added.
                    if (type != -1)
                    {
                        var getprodcucttype = productList.FirstOrDefault(e => e.ID == type);
                        if (getprodcucttype != null)
                        {
                            // For example, a type "Soups" whose printed dishes have quantities 2
                            // and 1.5 gives "       Soups(共:3.5". This text goes through
                            // SubStringByCharRight with 40 and is printed with fixed font 15 and
                            // bold.
                            string addstr = "       " + getprodcucttype.Name + "(共:" + money.ToString();
                            PrnTicketInfo iteminfo = new PrnTicketInfo();
                            iteminfo.sPrnLineStr = StringExtensions.SubStringByCharRight(addstr, 40, "");
                            iteminfo.iUnderLine = 0;
                            iteminfo.iPrnFontNo = 15;
                            iteminfo.iSolid = 1;
                            iteminfo.iHeigtTimes = 1;
                            PrnStrList.Add(iteminfo);

                            // With three types, separators follow the first and second subtotals
                            // only, so the footer starts directly after the last one.
                            if (typenumber != typelist.Count)
                            {
                                iteminfo = new PrnTicketInfo();
                                iteminfo.sPrnLineStr = StringExtensions.SubStringByCharRight("", 20, "");
                                iteminfo.iUnderLine = 0;
                                iteminfo.iPrnFontNo = 15;
                                iteminfo.iSolid = 1;
                                iteminfo.iHeigtTimes = 1;
                                PrnStrList.Add(iteminfo);
                            }
                        }
                    }
                }
                //初始化
                LineSetList.Clear();
                PrnLineList.Clear();
                ColWidthList.Clear();
                ColNumWidthList.Clear();
                itmpnum = 1;

                // A null footer list ends the ticket after the dishes.
                if (PrnEndList == null)
                {
                    return PrnStrList;
                }

                //合并打印行项目值
                for (int i = 0; i < PrnEndList.Count; i++)
                {
                    sTmpStr = "";
                    //获取字段名对应数据库表头名称
                    if (IsRetAllFlag)  //测试打印打印所有项目需要的数据，并根据该行业的必打项目验证不符合的数据
                    {
                        // Test mode handles footer items as the header does: digit formatting and
                        // labelling only, with no lookup and no ispt update.
                        if (PrnEndList[i].iItemValueType == 1)
                        {
                            PrnEndList[i].sItemValue = GetFormatQty(PrnEndList[i].iItemDigits.Value, PrnEndList[i].sItemValue);
                        }

                        //是否不打印项目名
                        if (PrnEndList[i].iItemNamePrnYN == 0)
                        {
                            sTmpStr = PrnEndList[i].sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(PrnEndList[i].sUserDefStr))
                            {
                                sTmpStr = PrnEndList[i].sItemValue;
                            }
                            else
                            {
                                sTmpStr = PrnEndList[i].sUserDefStr + ":" + PrnEndList[i].sItemValue;
                            }

                        }
                    }
                    else         //从得到的值中获取具体值
                    {
                        // Footer values come from the print info totals. Names not listed keep
                        // their configured sItemValue.
                        switch (PrnEndList[i].sItemName)
                        {
                            case "CurrentMoney":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnCurrentMoney;
                                break;
                            case "CurrentNums":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnCurrentNums;
                                break;
                            case "Empty":
                                // Set to "0" only when ReceiptNoPrnRet is "1"; otherwise the
                                // layout's own value stays.
                                if (GlobalData.SysParainfo.ReceiptNoPrnRet == "1")
                                {
                                    PrnEndList[i].sItemValue = "0";
                                }
                                break;
                            case "SendMoney":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnSendMoney;
                                break;
                            case "Musetpay":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnMustPay;
                                break;
                            case "QueryCurrentNums":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnCurrentNums;
                                break;
                            case "QueryCurrentMoney":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnCurrentMoney;
                                break;
                            case "QueryTotalNums":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnTotalNums;
                                break;
                            case "QueryTotalMoney":
                                PrnEndList[i].sItemValue = PrnUserDefInfo.PrnTotalMoney;
                                break;
                            //折后金额
                            case "DiscountMoney":
                                // Always blank, so this item prints as an empty column or, as the
                                // first column of a closing row, is dropped.
                                PrnEndList[i].sItemValue = "";
                                break;

                            case "Space":
                                PrnEndList[i].sItemValue = "";
                                break;

                            default:
                                break;
                        }

                        //整数类型小数位
                        if (PrnEndList[i].iItemValueType == 1)
                        {
                            PrnEndList[i].sItemValue = GetFormatQty(PrnEndList[i].iItemDigits.Value, PrnEndList[i].sItemValue);
                        }

                        //不打印项目为0或空值的时，则不打印项目名称
                        //如：此规则时，当折扣额和优惠额为空或者为0的时候，则将这两个列表都不打印
                        if (string.IsNullOrWhiteSpace(PrnEndList[i].sItemValue))
                        {
                            // Unlike the header and dish sections, a numeric footer value equal to
                            // zero counts as empty. For example, "0.00" with value type 1 sets
                            // ispt to 0, so a zero discount row that starts and closes with this
                            // item is not printed.
                            ispt = 0;
                        }
                        else
                        {
                            // Convert.ToDecimal throws on non-numeric text in a numeric item,
                            // which ends the ticket through the catch.
                            if (PrnEndList[i].iItemValueType == 1 && Convert.ToDecimal(PrnEndList[i].sItemValue) == decimal.Zero)
                            {
                                ispt = 0;
                            }
                            else
                            {
                                ispt = 1;
                            }
                        }
                        //是否不打印项目名
                        if (PrnEndList[i].iItemNamePrnYN == 0)
                        {
                            sTmpStr = PrnEndList[i].sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(PrnEndList[i].sUserDefStr))
                            {
                                sTmpStr = PrnEndList[i].sItemValue;
                            }
                            else
                            {
                                sTmpStr = PrnEndList[i].sUserDefStr + ":" + PrnEndList[i].sItemValue;
                            }

                        }
                    }

                    // Same drop rule as the other sections, now also covering zero numeric values.
                    if (itmpnum == 1 && ispt == 0)
                    {
                        if (PrnEndList[i].iAutoWordrap == 1 && !IsRetAllFlag)
                        {
                            continue;
                        }
                    }
                    // The footer is laid out column by column exactly as the header is, still
                    // sharing sTmpSum and iFontXSum.
                    StrSubLineProcess(sTmpStr, PrnEndList[i].iItemWidth.Value, PrnEndList[i].iOverWidth.Value, ref sTmpSum, ref iFontXSum);

                    FieldList = SplitStrByLen(sTmpSum, PrnEndList[i].iItemWidth.Value, PrnEndList[i].iPrnAlign.Value);
                    LineSetList.Add(FieldList);
                    //记录列宽
                    ColWidthList.Add(PrnEndList[i].iItemWidth.Value);


                    // Footer rows take font, bold and height from the closing item and are never
                    // underlined.
                    if (PrnEndList[i].iAutoWordrap == 1)
                    {
                        iPrnLines = 1;
                        //计算最大行数
                        for (int j = 0; j < itmpnum; j++)
                        {
                            if (LineSetList[j].Count >= iPrnLines)
                            {
                                iPrnLines = LineSetList[j].Count;
                            }
                        }

                        for (int j = 0; j < itmpnum; j++)
                        {
                            //计算行数之差
                            igz = LineSetList[j].Count - iPrnLines;
                            if (igz < 0)
                            {
                                for (int pad = 0; pad < 0 - igz; pad++)
                                {
                                    LineSetList[j].Add(StringExtensions.SubStringByCharRight(sspace, ColWidthList[j], ""));
                                }
                            }
                        }
                        //格式化小票行
                        for (int j = 0; j < iPrnLines; j++)
                        {
                            stmpline = "";
                            for (int col = 0; col < itmpnum; col++)
                            {
                                stmpline = stmpline + LineSetList[col][j];
                            }
                            //获取最终打印行
                            PrnLineList.Add(stmpline);
                            var item = new PrnTicketInfo();
                            item.sPrnLineStr = stmpline;
                            item.iUnderLine = 0;
                            item.iPrnFontNo = PrnEndList[i].iPrnFontNo.Value;
                            item.iSolid = PrnEndList[i].iSolid.Value;
                            item.iHeigtTimes = PrnEndList[i].iHeigtTimes.Value;
                            PrnStrList.Add(item);
                        }
                        itmpnum = 0;
                        ColWidthList.Clear();//防止出错
                        ColNumWidthList.Clear();//防止出错
                        LineSetList.Clear();
                    }
                    // Moves to the next column position; after a closed row the count becomes 1
                    // again.
                    itmpnum = itmpnum + 1;
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged. Execution falls through to the return, so a failure
                // part-way yields a shortened ticket instead of an exception.
                LogHelper.NotesToFile("PrnRepService14:" + ex.Message);
            }
            // Header rows, dish rows and footer rows appear in that order, each section in layout
            // order.
            return PrnStrList;
        }

    }
} 
