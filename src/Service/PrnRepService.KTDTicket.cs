/*
 * Builds the printable lines of a ticket as a list of PrnTicketInfo from one bill, in three
 * passes: head items from PrnHeadList filled from the bill, PrnMiddList items repeated for each
 * dish detail (optionally grouped by product type with a quantity line per type), then footer
 * items from PrnEndList. Each item's value is wrapped to its column width and queued as a column.
 * An item whose iAutoWordrap is 1 closes the row: the queued columns are padded to equal height
 * and joined side by side into output lines. The passes share the column buffers, the ref length
 * iMaxLen and the test-print flag, and they overwrite sItemValue on the caller's PrnItemSet
 * objects. An exception is logged and the lines built up to that point are returned.
 */
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// 打印机打印服务类
    /// </summary>
    public partial class PrnRepService
    {
        #region 厨打单打印
        /// <summary>
        /// 生成热敏打印票据
        /// </summary>
        public static List<PrnTicketInfo> MakeKTDTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList,
            PrnUserDefInfo TmpPrnUserDefInfo, int iCurrRecNo, bool isPrePrint)
        {
            
            PrnUserDefInfo TmpBill = TmpPrnUserDefInfo;
            // A null bill returns null rather than an empty list, so callers must tell the two
            // apart; every other exit, including a caught exception, returns the list.
            if (TmpBill == null)
            {
                return null;
            }
            // Collects the output lines in print order; head, dish and footer lines are all
            // appended to this one list.
            List<PrnTicketInfo> ticketlist = new List<PrnTicketInfo>();

            // Any exception from here on is caught below, so the caller receives whatever lines
            // were appended before it. Examples are a bill number too short for the four-character
            // cut or an empty detail list.
            try
            {
                // Passed by ref to StrSubLineProcess for every field, so the value carries over
                // from one field to the next.
                int iMaxLen = 1;     //最大行长度
                // In the head pass this counts the columns queued for the current row (1 once the
                // first is added), not details; the dish pass reuses it as the number of detail
                // entries.
                int iDetailCount = 1;//连台时，当前打印明细
                string sItemValue = "";
                string sValue = "";
                double d1;//数据1
                double d2;//数据2
                bool isTestPrint = false;
                //定义笔刷对象
                Brush tmpbrush = new SolidBrush(Color.Black);
                Pen tmppen = new Pen(Color.Black);
                Point prnpoint = new Point(10, 10);
                StringFormat sfNear = new StringFormat();
                sfNear.LineAlignment = StringAlignment.Near;
                sfNear.Alignment = StringAlignment.Near;
                StringFormat sfCenter = new StringFormat();
                sfCenter.LineAlignment = StringAlignment.Center;
                sfCenter.Alignment = StringAlignment.Center;
                StringFormat sfFar = new StringFormat();
                sfFar.LineAlignment = StringAlignment.Far;
                sfFar.Alignment = StringAlignment.Far;
                #region 格式变量定义

                // Row-building buffers: pListRow holds one list of wrapped lines per queued
                // column, pListLen holds the matching column widths used for padding, and
                // pListAllRow holds the joined lines of the current row.
                List<string> pList = new List<string>();
                List<List<string>> pListRow = new List<List<string>>();
                List<string> pListAllRow = new List<string>();
                List<int> pListLen = new List<int>();   //每列的位置
                List<int> pListLenOver = new List<int>();   //每列多出的位置

                // iRow is the height of the row being joined. iEveryRow is 0 when the current
                // value is blank (in the footer, also when it is numeric zero). iSpaceCount goes
                // negative by the number of blank cells a short column still needs.
                int iRow = 1;//最多行数
                int iEveryRow = 1;//每列行数
                int iColumns = 1;   //当前列数
                int iSpaceCount = 0;    //空格数
                string sLine = ""; //行内容
                string sSpaceRow = ""; //整行空格

                pList.Clear();
                pListRow.Clear();
                pListAllRow.Clear();
                pListLen.Clear();
                pListLenOver.Clear();
                #endregion

                // Test print is chosen when the bill number equals the string StringDecoder
                // returns for key 302506. In that mode item values are not taken from the bill,
                // only formatted, and empty one-column rows are still printed.
                if (TmpBill.PrnBillNo == StringDecoder.Instance.Decode(302506))
                {
                    isTestPrint = true;
                }


                #region 头

                // Head pass: each PrnHeadList item becomes one queued column, and how its value is
                // resolved depends on test print versus a real bill.
                foreach (var item in PrnHeadList)
                {
                    sItemValue = "";
                    if (isTestPrint)
                    {

                        #region 处理格式转换
                        // Test print keeps the item's stored sample value; for a numeric item it
                        // is reformatted in place with the item's digit count, so the caller's
                        // PrnItemSet keeps the formatted text.
                        if (item.iItemValueType == 1)
                        {
                            item.sItemValue = GetFormatQty((int)item.iItemDigits, item.sItemValue);
                        }

                        // 如果打印名称标志不为0 则时将自定义字符添加在金额或数量的前面
                        if (item.iItemNamePrnYN == 0)
                        {
                            sItemValue = item.sItemValue;
                        }
                        else
                        {
                            // The prefix is added only when name printing is on (iItemNamePrnYN
                            // not 0) and sUserDefStr is non-blank; the two are joined by the
                            // separator StringDecoder returns for key 70622.
                            if (string.IsNullOrWhiteSpace(item.sUserDefStr))
                            {
                                sItemValue = item.sItemValue;
                            }
                            else
                            {
                                sItemValue = item.sUserDefStr + StringDecoder.Instance.Decode(70622) + item.sItemValue;
                            }
                        }

                        // For the item whose name matches key 302518, a set user-defined string
                        // replaces the value entirely, overriding the prefix result above;
                        // otherwise the bare value is used.
                        if (item.sItemName == StringDecoder.Instance.Decode(302518))
                        {
                            sItemValue = string.IsNullOrWhiteSpace(item.sUserDefStr) ? item.sItemValue : item.sUserDefStr;
                        }
                        #endregion
                    }
                    else
                    {
                        #region 处理格式转换
                        // Fills the item's value from the bill by its configured name; a name
                        // neither listed nor matched in the default branch keeps whatever
                        // sItemValue it already holds from earlier calls.
                        switch (item.sItemName)
                        {
                            case "头名称":
                                item.sItemValue = StringDecoder.Instance.Decode(303154);
                                break;
                            case "小票头":
                                // Uses NoteTitle from the system parameters unless it is blank or
                                // whitespace, and then falls back to the login store's name.
                                item.sItemValue = string.IsNullOrWhiteSpace(Login.SysParainfo.NoteTitle) ?  BaseService.GetLoginStoreName() : Login.SysParainfo.NoteTitle;
                                break;
                            case "桌台编号":
                                item.sItemValue = TmpBill.PrnTableNo;
                                break;
                            case "桌台名称":
                                item.sItemValue = TmpBill.PrnTableName;
                                break;
                            case "台台用餐人数":
                                item.sItemValue = TmpBill.PrnPersonNum;
                                break;
                            case "原桌台号":
                                item.sItemValue = TmpBill.PrnOldTableNo;
                                break;
                            case "原桌台名":
                                item.sItemValue = TmpBill.PrnOldTableName;
                                break;
                            case "服务员":
                                item.sItemValue = TmpBill.PrnWaitorName;
                                break;
                            case "领位员":
                                item.sItemValue = TmpBill.PrnWaitorName;
                                break;
                            case "点菜员":
                                item.sItemValue = TmpBill.PrnDianCaiRenName;
                                break;
                            case "点菜时间":
                                item.sItemValue = TmpBill.DianCaiSJ;
                                break;
                            case "结账时间":
                                item.sItemValue = TmpBill.JieZhangSJ;
                                break;
                            case "开台时间":
                                item.sItemValue = TmpBill.KaiTaiSJ;
                                break;
                            case "账号":
                                item.sItemValue = TmpBill.PrnBillNo;
                                break;
                            case "账号前4位":
                                // Takes the last four characters of PrnBillNo. A bill number
                                // shorter than four characters throws ArgumentOutOfRangeException,
                                // and the outer catch then returns only the lines built so far.
                                item.sItemValue = TmpBill.PrnBillNo.Substring(TmpBill.PrnBillNo.Length - 4);
                                break;
                            case "叫外卖人":
                                item.sItemValue = TmpBill.JiaoWmr;
                                break;
                            case "外卖电话":
                                item.sItemValue = TmpBill.WaiMaiDh;
                                break;
                            case "外卖地址":
                                item.sItemValue = TmpBill.WaiMaiDz;
                                break;
                            case "外带":
                                item.sItemValue = "";
                                // Stays empty unless TakeOutSort is non-zero. In that case TakeOut
                                // 1, 2 or 3 picks one of three suffixes placed after the sort
                                // number; for example, TakeOut 2 with TakeOutSort 7 gives the
                                // key-57550 prefix, then "7", then the key-274892 suffix. Any
                                // other TakeOut leaves it empty.
                                if (TmpBill.TakeOutSort != 0)
                                {
                                    switch (TmpBill.TakeOut)
                                    {
                                        case 3:
                                            item.sItemValue = StringDecoder.Instance.Decode(57550) + TmpBill.TakeOutSort.ToString() + StringDecoder.Instance.Decode(274880);
                                            break;
                                        case 2:
                                            item.sItemValue = StringDecoder.Instance.Decode(57550) + TmpBill.TakeOutSort.ToString() + StringDecoder.Instance.Decode(274892);
                                            break;
                                        case 1:
                                            item.sItemValue = StringDecoder.Instance.Decode(57550) + TmpBill.TakeOutSort.ToString() + StringDecoder.Instance.Decode(274904);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "送餐人":
                                item.sItemValue = TmpBill.SongCanRen;
                                break;
                            case "备注":
                                item.sItemValue = TmpBill.PrnBillMemo;
                                break;
                            case "经手人":
                                item.sItemValue = TmpBill.PrnDianCaiRenCode;
                                break;
                            case "经手人名":
                                item.sItemValue = TmpBill.PrnDianCaiRenName;
                                break;
                            case "打印机名称":
                                item.sItemValue = TmpBill.PrnPrinterName;
                                break;
                            case "打印机IP":
                                item.sItemValue = TmpBill.PrnPrinterIP;
                                break;
                            case "PASSPORT":
                                item.sItemValue = "";
                                break;
                            default:
                                // These two names are compared in the default branch because a
                                // method call cannot be a case label. One takes PrnSaoMaTitle; the
                                // other takes the fixed text for key 302830.
                                if (item.sItemName == StringDecoder.Instance.Decode(302526))
                                {
                                    item.sItemValue = TmpBill.PrnSaoMaTitle;
                                }
                                else if (item.sItemName == StringDecoder.Instance.Decode(302564))
                                {
                                    item.sItemValue = StringDecoder.Instance.Decode(302830);
                                }
                                break;
                        }
                

                        #endregion

                        #region 格式化

                        //处理数字格式
                        if (item.iItemValueType == 1)
                        {
                            // Numeric items (iItemValueType 1) are rewritten through GetFormatQty
                            // with the item's digit count before the blank test, so that test sees
                            // the formatted text.
                            item.sItemValue = GetFormatQty((int)item.iItemDigits, item.sItemValue);
                        }

                        // A blank value marks the item as empty; together with the check further
                        // down, an empty head item that would form a row by itself is dropped.
                        if (string.IsNullOrWhiteSpace(item.sItemValue))
                        {
                            iEveryRow = 0;
                        }
                        else
                        {
                            iEveryRow = 1;
                        }

                        // 0是不打印值名称 其他是打印值名称
                        if (item.iItemNamePrnYN == 0)
                        {
                            sItemValue = item.sItemValue;
                        }
                        else
                        {
                            //如果没有 值前名 则直接赋值 不需要添加:
                            if (string.IsNullOrWhiteSpace(item.sUserDefStr))
                            {
                                sItemValue = item.sItemValue;
                            }
                            else
                            {
                                sItemValue = item.sUserDefStr + StringDecoder.Instance.Decode(70622) + item.sItemValue;
                            }
                        }
                        if (item.sItemName == StringDecoder.Instance.Decode(302518))
                        {
                            sItemValue = string.IsNullOrWhiteSpace(item.sUserDefStr) ? item.sItemValue : item.sUserDefStr;
                        }
                        #endregion

                    }

                    // Skips only an empty value that would be a one-column row: first in the row
                    // (counter 1), closing it (iAutoWordrap 1) and outside test print. An empty
                    // item inside a multi-column row is still queued so the other columns keep
                    // their positions. A skipped item does not advance the counter.
                    if (iEveryRow == 0 && iDetailCount == 1 && item.iAutoWordrap == 1 && !isTestPrint)
                    {
                    }
                    else
                    {
                        // The text goes through StrSubLineProcess with the item width and overflow
                        // width into sValue, and SplitStrByLen then cuts it into lines of
                        // iItemWidth aligned by iPrnAlign; the resulting list is one column of the
                        // pending row.
                        StrSubLineProcess(sItemValue, (int)item.iItemWidth, (int)item.iOverWidth, ref sValue, ref iMaxLen);

                        pList = SplitStrByLen(sValue, (int)item.iItemWidth, (int)item.iPrnAlign);
                        pListRow.Add(pList);
                        // The width is kept per column so that a short column can later be padded
                        // with blank cells of its own width.
                        pListLen.Add((int)item.iItemWidth);

                        // An item with iAutoWordrap 1 closes the row and emits all queued columns,
                        // including itself, together. An item with any other value just stays
                        // queued and is printed alongside the next closing item.
                        if (item.iAutoWordrap == 1)
                        {
                            // iRow becomes the tallest column's line count, starting at 1 so that
                            // a row always emits at least one line; columns of 2, 1 and 3 lines
                            // give iRow 3.
                            iRow = 1;
                            for (int i = 0; i < iDetailCount; i++)
                            {
                                if (pListRow[i].Count >= iRow)
                                {
                                    iRow = pListRow[i].Count;
                                }
                            }

                            // Each shorter column gets blank cells appended until it has iRow
                            // lines. With the 2/1/3 example the first column gets one and the
                            // second gets two, each built by SubStringByCharRight at that column's
                            // width.
                            for (int i = 0; i < iDetailCount; i++)
                            {
                                iSpaceCount = pListRow[i].Count - iRow;
                                if (iSpaceCount < 0)
                                {
                                    for (int ii = 0; ii < 0 - iSpaceCount; ii++)
                                    {
                                        pListRow[i].Add(StringExtensions.SubStringByCharRight(sSpaceRow, pListLen[i], StringDecoder.Instance.Decode(45858)));
                                    }
                                }
                            }

                            // Output line i is line i of every column concatenated left to right,
                            // in the order the items were queued.
                            for (int i = 0; i < iRow; i++)
                            {
                                sLine = "";
                                for (int ii = 0; ii < iDetailCount; ii++)
                                {
                                    sLine += pListRow[ii][i];
                                }
                                pListAllRow.Add(sLine);

                                PrnTicketInfo tmpR = new PrnTicketInfo();
                                tmpR.sPrnLineStr = sLine;
                                // The line is flagged for underline only when the closing item's
                                // name matches key 302840.
                                tmpR.iUnderLine = item.sItemName == StringDecoder.Instance.Decode(302840) ? 1 : 0;
                                tmpR.iPrnFontNo = (int)item.iPrnFontNo;

                                tmpR.iSolid = (int)item.iSolid;
                                tmpR.iHeigtTimes = (int)item.iHeigtTimes;

                                // When the title contains one of two markers (keys 71824, 71794)
                                // and the matching system switch is 0, lines whose closing item
                                // matches key 302840 or contains key 302850 are dropped. Only the
                                // item that closed the row is checked, not the other columns
                                // joined into it.
                                if (TmpBill != null && Login.SysParainfo.CPrintChgPrintDtl == 0 && TmpBill.PrnTitle.Contains(StringDecoder.Instance.Decode(71824)))
                                {
                                    //部分项目退菜时如果不打印退菜明细,则不打印此行
                                    if (item.sItemName != StringDecoder.Instance.Decode(302840) && !item.sItemName.Contains(StringDecoder.Instance.Decode(302850)))
                                    {
                                        ticketlist.Add(tmpR);
                                    }
                                }
                                else if (TmpBill != null && Login.SysParainfo.CPrintCallDishMx == 0 && TmpBill.PrnTitle.Contains(StringDecoder.Instance.Decode(71794)))
                                {
                                    //催菜单不打印明细,则不打印此行
                                    if (item.sItemName != StringDecoder.Instance.Decode(302840) && !item.sItemName.Contains(StringDecoder.Instance.Decode(302850)))
                                    {
                                        ticketlist.Add(tmpR);
                                    }
                                }
                                else
                                {
                                    ticketlist.Add(tmpR);
                                }

                            }
                            // Setting the counter to 0 and incrementing it below leaves it at 1
                            // for the next row, in step with the now empty buffers.
                            iDetailCount = 0;

                            pListLen.Clear();
                            pListRow.Clear();
                            pListAllRow.Clear();
                        }
                        iDetailCount++;
                    }

                }

                //部分项目退菜时如果不打印退菜明细,则不打印此行
                if (TmpBill != null && Login.SysParainfo.CPrintChgPrintDtl == 0 && TmpBill.PrnTitle.Contains(StringDecoder.Instance.Decode(71824)))
                {
                    // Under either of these two title/switch conditions the ticket ends after the
                    // head, so no dish lines and no footer are produced.
                    return ticketlist;
                }
                if (TmpBill != null && Login.SysParainfo.CPrintCallDishMx == 0 && TmpBill.PrnTitle.Contains(StringDecoder.Instance.Decode(71794)))
                {
                    return ticketlist;
                }
                #endregion
                #region 中间段  菜品数据

                // The dish pass starts with empty buffers; iDetailCount now means the number of
                // detail entries, or 1 when PrnDetailList is null.
                pListRow.Clear();
                pListAllRow.Clear();
                pListLen.Clear();
                pListLenOver.Clear();
                iColumns = 1;
                iDetailCount = 1; //明细行数    
                if (TmpBill.PrnDetailList != null)
                {
                    iDetailCount = TmpBill.PrnDetailList.Count;
                }

                bool isLine = false;
                // Chooses where master rows come from: TableService when the show-table mode and
                // the first two characters of PrnBillNo match the key-6936 and key-296986 strings,
                // otherwise DbService. The two-character cut runs only when the mode matches.
                if (BaseService.GetShowTableMode(Login.SID) == StringDecoder.Instance.Decode(6936) && TmpBill.PrnBillNo.Substring(0, 2) == StringDecoder.Instance.Decode(296986))
                {
                    isLine = true;
                }
                // Both sources are keyed by the MasterID of PrnDetailList[0], so every detail is
                // looked up against that one master. A null or empty detail list throws here, and
                // the catch then returns only the head lines.
                List<saleDetailInfo> myMasterList;
                if (isLine)
                {
                    myMasterList = TableService.GetDetailInfo(TmpBill.PrnDetailList[0].PrnDetailInfo.MasterID);
                }
                else
                {
                    myMasterList = DbService.GetSaleDetailInfo(TmpBill.PrnDetailList[0].PrnDetailInfo.MasterID);
                }

                // Holds all product types of the current store; they are used only to find the
                // name shown on a per-type total line.
                List<typeInfo> typelist = DbService.QueryProductType(GlobalData.StoreID).ToList();
                //处理类别分组

                //类别组
                List<int> typeGroup = new List<int>();
                // Type grouping applies only when PrintWay is 2 and the type-print parameter
                // matches key 6936. Master rows are joined to the printed details on ID =
                // DetailID, and the distinct TypeIDs are kept in order of first appearance;
                // details of types 5, 3, 5 give groups 5 then 3.
                if (TmpBill.PrintWay == 2 && Login.SysParainfo.CPrintPrintTypeInfo == StringDecoder.Instance.Decode(6936))//根据类别打印打印
                {
                    typeGroup = myMasterList.Join(TmpBill.PrnDetailList, q => q.ID, p => p.PrnDetailInfo.DetailID, (q, p) => new { q, p }).GroupBy(p => p.q.TypeID, p => p.q).Select(p => p.Key).ToList();
                }
                else
                {
                    // -1 is a sentinel meaning one pass over all details, with no type filter and
                    // no total line.
                    typeGroup.Add(-1);//不分组
                }


                //类别合计
                decimal sum = 0;
                // 1-based position of the current group; it is compared with typeGroup.Count so
                // that no spacer follows the last group.
                int index = 0;

                #region 数据体

                // Every group walks the full detail list and keeps only its own type, so with N
                // groups the details are scanned N times.
                foreach (var typeitem in typeGroup)
                {



                    index++;
                    // sum restarts for each group and adds up Qty only for the details actually
                    // printed in it.
                    sum = 0;
                    for (int ii = 0; ii < iDetailCount; ii++)
                    {

                        if (myMasterList != null)
                        {
                            // The master row is the one whose ID equals this detail's DetailID.
                            saleDetailInfo masterItem = myMasterList.FirstOrDefault(q => q.ID == TmpBill.PrnDetailList[ii].PrnDetailInfo.DetailID);
                            // A detail outside the current type is skipped. A detail with no
                            // master row escapes this type filter and so appears in every group.
                            if (masterItem != null && typeitem != -1 && masterItem.TypeID != typeitem)
                            {
                                continue;
                            }
                            // Master rows are left off according to SuitCPrintSetFlag: with key
                            // 6936, rows with SuitDetailFlag 1; with key 6666, rows with SuitFlag
                            // 1.
                            if (Login.SysParainfo.SuitCPrintSetFlag == StringDecoder.Instance.Decode(6936))
                            {
                                if (masterItem.SuitDetailFlag == 1)
                                {
                                    continue;
                                }
                            }
                            else if (Login.SysParainfo.SuitCPrintSetFlag == StringDecoder.Instance.Decode(6666) && masterItem.SuitFlag == 1)
                            {
                                continue;
                            }
                        }

                        // Added only after all the skips, so the group total covers printed
                        // details only; quantities 2 and 1.5 in one group give 3.5.
                        sum += TmpBill.PrnDetailList[ii].PrnDetailInfo.Qty;
                        // Every PrnMiddList item is formatted for this detail. Their sItemValue
                        // fields are overwritten each time, so after the loop they hold the last
                        // printed detail's values.
                        foreach (PrnItemSet Pis in PrnMiddList)
                        {
                            if (!isTestPrint)
                            {
                                switch (Pis.sItemName)
                                {
                                    // The number is the detail's position in PrnDetailList plus
                                    // one, so skipped details leave gaps in the sequence.
                                    case "序号": Pis.sItemValue = (ii + 1).ToString(); break;
                                    case "品名":
                                        #region 套餐打印特殊符号【】
                                        // A non-blank PrnDishFlagMemo is put in square brackets
                                        // before the product name; memo "A" with name "Rice" gives
                                        // "[A]Rice".
                                        if (string.IsNullOrWhiteSpace(TmpBill.PrnDetailList[ii].PrnDetailInfo.PrnDishFlagMemo))
                                        {
                                            Pis.sItemValue = TmpBill.PrnDetailList[ii].PrnDetailInfo.ProductName;
                                        }
                                        else
                                        {
                                            Pis.sItemValue = "[" + TmpBill.PrnDetailList[ii].PrnDetailInfo.PrnDishFlagMemo + "]" + TmpBill.PrnDetailList[ii].PrnDetailInfo.ProductName;
                                        }
                                        #endregion
                                        break;
                                    case "数量":
                                        Pis.sItemValue = TmpBill.PrnDetailList[ii].PrnDetailInfo.Qty.ToString();
                                        break;
                                    case "单位":
                                        // The unit is blanked when the product name contains both
                                        // full-width parentheses "（" and "）".
                                        Pis.sItemValue = TmpBill.PrnDetailList[ii].PrnUnit;
                                        var Value = "";
                                        Value = TmpBill.PrnDetailList[ii].PrnDetailInfo.ProductName;
                                        if (Value.Contains("（") && Value.Contains("）"))
                                        {
                                            Pis.sItemValue = "";
                                            break;
                                        }
                                        break;
                                    case "价格":
                                        if (Login.SysParainfo.ReceiptNoPrnRet == StringDecoder.Instance.Decode(6936))
                                        {
                                            // The printed money is PrnDishMoney passed through
                                            // Convert.ToDecimal and back to a string.
                                            Pis.sItemValue = Convert.ToDecimal(TmpBill.PrnDetailList[ii].PrnDishMoney).ToString();
                                        }
                                        else
                                        {
                                            Pis.sItemValue = Convert.ToDecimal(TmpBill.PrnDetailList[ii].PrnDishMoney).ToString();
                                        }
                                        break;
                                    case "单价":
                                        Pis.sItemValue = TmpBill.PrnDetailList[ii].PrnPrice;
                                        break;
                                    case "备注":
                                        Pis.sItemValue = TmpBill.PrnDetailList[ii].PrnDishMemo;
                                        break;
                                    default:
                                        break;
                                }

                            }

                            #region 格式转换

                            //处理数字格式
                            if (Pis.iItemValueType == 1)
                            {
                                // Numeric middle items use the item's digit count. When
                                // WeightDotNums is not "0", the quantity column of a detail with
                                // prnedtflag 1 uses WeightDotNums instead; "3" gives
                                // GetFormatQty(3, value). int.Parse needs WeightDotNums to be an
                                // integer string.
                                if (Login.SysParainfo.WeightDotNums == "0")
                                {
                                    Pis.sItemValue = GetFormatQty((int)Pis.iItemDigits, Pis.sItemValue);
                                }
                                else
                                {
                                    //称重商品的数量按设置的小数位数处理
                                    if (TmpBill.PrnDetailList[ii].PrnDetailInfo.prnedtflag == 1 && Pis.sItemName.Equals("数量"))
                                    {
                                        Pis.sItemValue = GetFormatQty(int.Parse(Login.SysParainfo.WeightDotNums), Pis.sItemValue);
                                    }
                                    else
                                    {
                                        Pis.sItemValue = GetFormatQty((int)Pis.iItemDigits, Pis.sItemValue);
                                    }
                                }
                            }


                            if (string.IsNullOrWhiteSpace(Pis.sItemValue))
                            {
                                iEveryRow = 0;
                            }
                            else
                            {
                                iEveryRow = 1;
                            }

                            sItemValue = Pis.sItemValue;
                            #endregion

                            // Uses the same skip rule as the head, with iColumns counting queued
                            // columns. iColumns is not reset between details, so columns still
                            // queued at the end of one detail join the next detail's first row.
                            if (iEveryRow == 0 && iColumns == 1 && Pis.iAutoWordrap == 1 && !isTestPrint)
                            {
                            }
                            else
                            {
                                // With print-by-line memo turned on, each comma-separated spec
                                // item becomes its own line, indented by three spaces, in a new
                                // list so the columns already on the row keep their text.
                                if (Pis.sItemName == "规格" && Login.SysParainfo.CPrintMemoByLine == StringDecoder.Instance.Decode(6936))
                                {
                                    pList = new List<string>();
                                    string[] sLst = sItemValue.Split(',');
                                    foreach (var itemSp in sLst)
                                    {
                                        pList.Add("   " + itemSp);
                                    }
                                    pListRow.Add(pList);
                                    // This column records iSumWidth rather than iItemWidth as its
                                    // padding width, and its lines are not wrapped to a width.
                                    pListLen.Add((int)Pis.iSumWidth);

                                }
                                else
                                {
                                    // Other middle items are wrapped and split exactly as head
                                    // items are.
                                    StrSubLineProcess(sItemValue, (int)Pis.iItemWidth, (int)Pis.iOverWidth, ref sValue, ref iMaxLen);
                                    pList = SplitStrByLen(sValue, (int)Pis.iItemWidth, (int)Pis.iPrnAlign);
                                    pListRow.Add(pList);
                                    pListLen.Add((int)Pis.iItemWidth);
                                }
                                // Closes the row as in the head pass, except that lines are never
                                // underlined and no title filter applies.
                                if (Pis.iAutoWordrap == 1)
                                {
                                    iRow = 1;
                                    for (int i = 0; i < iColumns; i++)
                                    {
                                        if (pListRow[i].Count >= iRow)
                                        {
                                            iRow = pListRow[i].Count;
                                        }
                                    }

                                    for (int i = 0; i < iColumns; i++)
                                    {
                                        iSpaceCount = pListRow[i].Count - iRow;
                                        if (iSpaceCount < 0)
                                        {
                                            for (int pad = 0; pad < 0 - iSpaceCount; pad++)
                                            {
                                                pListRow[i].Add(StringExtensions.SubStringByCharRight(sSpaceRow, pListLen[i], StringDecoder.Instance.Decode(45858)));
                                            }
                                        }
                                    }
                                    for (int i = 0; i < iRow; i++)
                                    {
                                        sLine = "";
                                        for (int iii = 0; iii < iColumns; iii++)
                                        {
                                            sLine += pListRow[iii][i];
                                        }
                                        pListAllRow.Add(sLine);
                                        PrnTicketInfo tmpR = new PrnTicketInfo();
                                        tmpR.sPrnLineStr = sLine;
                                        tmpR.iUnderLine = 0;
                                        tmpR.iPrnFontNo = (int)Pis.iPrnFontNo;

                                        tmpR.iSolid = (int)Pis.iSolid;

                                        tmpR.iHeigtTimes = (int)Pis.iHeigtTimes;
                                        ticketlist.Add(tmpR);
                                    }
                                    // Set to 0 here and advanced to 1 below, leaving the next row
                                    // starting at one column, as in the head.
                                    iColumns = 0;

                                    pListLen.Clear();
                                    pListRow.Clear();
                                    pListAllRow.Clear();
                                }
                                iColumns++;
                            }
                        }

                    }

                    #region 输出类别合计  按类打印时输出

                    // After a type group's details, a summary line is added with the type's name
                    // and the group's quantity sum. It is fitted to 40 by SubStringByCharRight and
                    // uses font 15 and iSolid 1; a type missing from typelist gets no line.
                    if (typeitem != -1)//按类打印
                    {
                        typeInfo tmptype = typelist.FirstOrDefault(p => p.ID == typeitem);
                        if (tmptype != null)
                        {
                            string msgPrintByType = "打印：" + tmptype.Name + "    数量：" + sum.ToString();
                            PrnTicketInfo tmpttype = new PrnTicketInfo();
                            tmpttype.sPrnLineStr = StringExtensions.SubStringByCharRight(msgPrintByType, 40, StringDecoder.Instance.Decode(45858));
                            tmpttype.iUnderLine = 0;
                            tmpttype.iPrnFontNo = 15;
                            tmpttype.iSolid = 1;
                            tmpttype.iHeigtTimes = 1;
                            ticketlist.Add(tmpttype);
                            // A blank spacer line separates groups; none follows the last group
                            // because index then equals typeGroup.Count.
                            if (index != typeGroup.Count)
                            {
                                tmpttype = new PrnTicketInfo();
                                tmpttype.sPrnLineStr = StringExtensions.SubStringByCharRight(string.Empty, 20, "");
                                tmpttype.iUnderLine = 0;
                                tmpttype.iPrnFontNo = 15;
                                tmpttype.iSolid = 1;
                                tmpttype.iHeigtTimes = 1;
                                ticketlist.Add(tmpttype);
                            }

                        }
                    }
                    #endregion

                }

                // Columns still queued by a middle list that did not end on a closing item are
                // discarded here and never printed.
                pListRow.Clear();
                pListAllRow.Clear();
                pListLen.Clear();
                pListLenOver.Clear();

                iColumns = 1;

                #endregion

                #endregion

                #region 结束

                // Without a footer list the ticket ends after the dish lines.
                if (PrnEndList == null)
                {
                    return ticketlist;
                }

                // Footer pass: uses the same column queue and row closing as the head, with values
                // taken from the bill's totals.
                foreach (var item in PrnEndList)
                {
                    sItemValue = "";
                    // Test print formats the stored sample and adds the name prefix, without the
                    // key-302518 override that the head pass applies.
                    if (isTestPrint)
                    {
                        if (item.iItemValueType == 1)
                        {
                            item.sItemValue = GetFormatQty((int)item.iItemDigits, item.sItemValue);
                        }

                        if (item.iItemNamePrnYN == 0)
                        {
                            sItemValue = item.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(item.sUserDefStr))
                            {
                                sItemValue = item.sItemValue;
                            }
                            else
                            {
                                sItemValue = item.sUserDefStr + StringDecoder.Instance.Decode(70622) + item.sItemValue;
                            }
                        }
                    }
                    else
                    {
                        #region 处理格式转换
                        string sEndName = item.sItemName;
                        // Footer names are compared in a chain with the strings for their keys.
                        // The first match sets the value from a bill total field; an unmatched
                        // name keeps its existing sItemValue.
                        if (sEndName == StringDecoder.Instance.Decode(260714))
                        {
                            item.sItemValue = TmpBill.PrnTotalMoney;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(302986))
                        {
                            item.sItemValue = TmpBill.PrnCurrentNums;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303010))
                        {
                            item.sItemValue = TmpBill.PrnSendMoney;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303022))
                        {
                            item.sItemValue = TmpBill.PrnMustPay;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303034))
                        {
                            item.sItemValue = TmpBill.PrnCurrentNums;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303046))
                        {
                            item.sItemValue = TmpBill.PrnCurrentMoney;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303058))
                        {
                            item.sItemValue = TmpBill.PrnTotalNums;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303068))
                        {
                            item.sItemValue = TmpBill.PrnTotalMoney;
                        }
                        else if (sEndName == StringDecoder.Instance.Decode(303090))
                        {
                            item.sItemValue = StringDecoder.Instance.Decode(303098);
                        }
                        #endregion

                        #region 格式化

                        //处理数字格式
                        if (item.iItemValueType == 1)
                        {
                            item.sItemValue = GetFormatQty((int)item.iItemDigits, item.sItemValue);
                        }

                        //金额为0时不打印
                        if (string.IsNullOrWhiteSpace(item.sItemValue))
                        {
                            iEveryRow = 0;
                        }
                        else if (item.iItemValueType == 1 && Convert.ToDecimal(item.sItemValue) == 0)
                        {
                            // A numeric value equal to zero also counts as empty, so a zero total
                            // alone on its row is dropped. Convert.ToDecimal throws on text it
                            // cannot parse, and the catch then ends the ticket at the previous
                            // line.
                            iEveryRow = 0;
                        }
                        else
                        {
                            iEveryRow = 1;
                        }

                        if (item.iItemNamePrnYN == 0)
                        {
                            sItemValue = item.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(item.sUserDefStr))
                            {
                                sItemValue = item.sItemValue;
                            }
                            else
                            {
                                sItemValue = item.sUserDefStr + StringDecoder.Instance.Decode(70622) + item.sItemValue;
                            }
                        }
                        #endregion
                    }

                    if (iEveryRow == 0 && iColumns == 1 && item.iAutoWordrap == 1 && !isTestPrint)
                    {
                    }
                    else
                    {
                        // Two footer items (keys 263142 and 303166) are split into lines by
                        // SplitStrBySpecItem at the key-8192 separator instead of being wrapped to
                        // a width; their item width is still recorded for padding.
                        if (item.sItemName == StringDecoder.Instance.Decode(263142))
                        {
                            pList = SplitStrBySpecItem(sItemValue, StringDecoder.Instance.Decode(8192));
                        }
                        else if (item.sItemName == StringDecoder.Instance.Decode(303166))
                        {
                            pList = SplitStrBySpecItem(sItemValue, StringDecoder.Instance.Decode(8192));
                        }
                        else
                        {
                            StrSubLineProcess(sItemValue, (int)item.iItemWidth, (int)item.iOverWidth, ref sValue, ref iMaxLen);
                            pList = SplitStrByLen(sValue, (int)item.iItemWidth, (int)item.iPrnAlign);
                        }
                        pListRow.Add(pList);
                        pListLen.Add((int)item.iItemWidth);

                        // Closes the row as in the head pass, with no underline and no title
                        // filter.
                        if (item.iAutoWordrap == 1)
                        {
                            iRow = 1;
                            for (int i = 0; i < iColumns; i++)
                            {
                                if (pListRow[i].Count >= iRow)
                                {
                                    iRow = pListRow[i].Count;
                                }
                            }

                            for (int i = 0; i < iColumns; i++)
                            {
                                iSpaceCount = pListRow[i].Count - iRow;
                                if (iSpaceCount < 0)
                                {
                                    for (int ii = 0; ii < 0 - iSpaceCount; ii++)
                                    {
                                        pListRow[i].Add(StringExtensions.SubStringByCharRight(sSpaceRow, pListLen[i], StringDecoder.Instance.Decode(45858)));
                                    }
                                }
                            }

                            for (int i = 0; i < iRow; i++)
                            {
                                sLine = "";
                                for (int ii = 0; ii < iColumns; ii++)
                                {
                                    sLine += pListRow[ii][i];
                                }
                                pListAllRow.Add(sLine);
                                PrnTicketInfo tmpR = new PrnTicketInfo();
                                tmpR.sPrnLineStr = sLine;
                                tmpR.iUnderLine = 0;
                                tmpR.iPrnFontNo = (int)item.iPrnFontNo;
                                tmpR.iSolid = (int)item.iSolid;
                                tmpR.iHeigtTimes = (int)item.iHeigtTimes;
                                ticketlist.Add(tmpR);
                            }
                            iColumns = 0;

                            pListLen.Clear();
                            pListRow.Clear();
                            pListAllRow.Clear();
                        }
                        iColumns++;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Only the exception message is written to the log file, after the key-303178
                // prefix; the exception is not rethrown.
                LogHelper.NotesToFile(StringDecoder.Instance.Decode(303178) + ex.Message);
            }

            // Reached after a completed footer or a caught exception, so the return value alone
            // does not show whether the ticket is complete.
            return ticketlist;
        }
        #endregion
    }
}
