/*
 * Builds the ordered list of print lines for one receipt from three template item lists (header,
 * detail, footer) and a bill record. Each template item first gets its value from the bill, a
 * setting or a database read. Mirror mode skips that lookup and keeps the stored text. The value
 * is then formatted, fitted to its column width by StrSubLineProcess and cut into column lines by
 * SplitStrByLen. Columns collect in shared row state (listALine, lFormatWidthList, iThisCol) until
 * an item with iAutoWordrap 1 closes the row. The row's columns are then padded to equal height
 * and joined line by line into PrnTicketInfo entries. That row state is cleared between sections,
 * template items are changed in place, and the refund-time header item raises a stored print count
 * as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Drawing;
using ZalroDex.Entity;
using Dapper;
using ThoughtWorks.QRCode.Codec;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Management;
using System.Data.SQLite;
using System.Timers;
using Lierda.WPFHelper;
using ZalroDex.Common;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Newtonsoft.Json.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Reflection;
using Encoding = System.Text.Encoding;

namespace ZalroDex.Service
{
    /// <summary>
    /// 打印报表数据服务
    /// </summary>
    public partial class PrnRepService
    {
        #region 根据二维维数据和模板制作打印模板行列表
        /// <summary>
        /// 根据二维维数据和模板制作打印模板行列表
        /// </summary>
        /// <param name="PrnHeadList"></param>
        /// <param name="PrnMiddList"></param>
        /// <param name="PrnEndList"></param>
        /// <param name="TmpPrnUserDefReceiptInfo"></param>
        /// <returns></returns>
        public static List<PrnTicketInfo> MakeJZDTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList, PrnUserDefReceiptInfo TmpPrnUserDefReceiptInfo,int iCurrRecNo,bool isPrePrint)
        {
            // Builds the receipt as a flat list of print lines: header items, then one block per
            // dish (optionally grouped by category with subtotals), then footer items, then an
            // optional member-savings hint. Any exception is logged and whatever lines were built
            // up to that point are returned.
            List<PrnTicketInfo> retList = new List<PrnTicketInfo>();
            // Two returns sit inside this block and bypass the final return. The null-bill check
            // returns null, and the null-footer check returns retList with only header and detail
            // lines in it.
            try
            {
                // These are the shared loop indexes for every row-joining loop in the three
                // sections. i walks the columns of the current row and j walks the text lines
                // within a column.
                int i, j;
                //当前标签的真实长度：不包含换位置、居中、定宽的辅助标签。
                int iRealWidth = 1;
                //明细行数
                int iSumWidth = 1;
                // Holds an item's printable text before width processing: the bare value, or
                // label, colon and value when the label is switched on. It is reset per header and
                // footer item.
                string sRealStr = "";
                // Carries the text into StrSubLineProcess and then takes back the fitted result
                // from sFormatStr. This is the string that is finally cut into column lines.
                string sValueStr = "";
                // The ref output of StrSubLineProcess. It is overwritten on every call and read
                // right after it, so no value carries from one item to the next.
                string sFormatStr = "";
                double dLocLeft = 0;
                double dLocWidth = 0;
                //如果是小票预打印则做同比打印
                var isMirror = false;

                SolidBrush myBrush = new SolidBrush(Color.Black);
                Pen myBorderPen = new Pen(Color.Black);
                System.Drawing.Point myContentLoc = new System.Drawing.Point(10, 10);
                StringFormat myLeftStringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Near,
                    Alignment = StringAlignment.Near
                };
                StringFormat myCenterStringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center
                };
                StringFormat myRightStringFormat = new StringFormat()
                {
                    LineAlignment = StringAlignment.Far,
                    Alignment = StringAlignment.Far
                };

                // Receives the lines of one column from SplitStrByLen or SplitStrBySpecItem. The
                // same list object is then stored in listALine, so the blank padding added later
                // goes into that stored column.
                List<string> lineList = new List<string>();
                // The current row, with one inner list of text lines per column in template order.
                // A row made of name, quantity and amount items holds three inner lists until the
                // closing auto-wrap item joins them.
                List<List<string>> listALine = new List<List<string>>();

                //1.
                //这一行总共有多少内容。
                List<string> lStringWidthList = new List<string>();
                //1.1
                //比如1行有3列，iFormatWidth=3。
                List<int> lFormatWidthList = new List<int>();

                //2.
                //将一行中的几列拉齐，找到最多的行数。比如原来1行有3列，第1列有3行，第2列有2行，第3列有2行，那么bMinRow = 3。
                int bMinRow = 1;
                // Reused as a signed difference between a column's line count and the tallest
                // column. It is never positive, and its negated value is the number of blank lines
                // to pad.
                int bMaxRow = 1;
                //2.1
                //iThisCol代表这一行有几列；iColIndex代表当前是第几个列。
                int iThisCol = 1;
                int iColIndex = 0;
                //2.2
                //行补空格String
                string inStrR = "";

                //3.
                //最终显示的值
                string sumStr = "";

                // Starts the header with no pending columns. These lists plus iThisCol are the row
                // state carried from item to item, and each section begins with them empty and
                // iThisCol at 1.
                lineList.Clear();
                listALine.Clear();
                lStringWidthList.Clear();
                lFormatWidthList.Clear();

                // A missing bill gives null, not an empty list, so callers must tell "nothing to
                // print" apart from "no bill".
                if (TmpPrnUserDefReceiptInfo == null)
                {
                    return null;
                }
                // When the bill number equals the pre-print title, the method runs in mirror mode.
                // Every section then prints the template's stored values as they are, and the
                // value lookups in the switch statements are skipped.
                if (TmpPrnUserDefReceiptInfo.BillNo == myResourcesService.BillNoPreTitle) isMirror = true;
                // This variable is reused below for two things: the stored print count for the
                // refund time, and a 0/1 flag for whether the current item's value is blank.
                var iItemDigitsLen = 0;
                //小票复打分联计数器
                var printCopyCount = 1;
                // ReceiptCopys must be numeric. A non-numeric value throws here, and the outer
                // catch then returns an empty list.
                if (!string.IsNullOrEmpty(GlobalAppData.SysParainfo.ReceiptCopys))
                {
                    // For example, a setting of "3" gives printCopyCount 3. The only item that
                    // reads it is the refund-time item, which then prints the bare pay time
                    // without reading or raising the stored count.
                    printCopyCount = int.Parse(GlobalAppData.SysParainfo.ReceiptCopys);
                }
                //小票头信息
                foreach (PrnItemSet prnSet in PrnHeadList)
                {
                    // Cleared per item so a header item that builds no text cannot reuse the
                    // previous item's string.
                    sRealStr = "";
                    // Mirror mode leaves iItemDigitsLen at whatever an earlier item set. The skip
                    // test below also requires !isMirror, so that stale value cannot drop a
                    // mirrored item.
                    if (isMirror)
                    {
                        //小数类型的打印则变更数据格式
                        if (prnSet.iItemValueType == 1)
                        {
                            // Mirror mode still reformats decimal items to their configured digits
                            // before the label is joined on.
                            prnSet.sItemValue = GetFormatQty((int)prnSet.iItemDigits, prnSet.sItemValue);
                        }
                        // An iItemNamePrnYN of 0 prints the value alone. Any other value adds the
                        // user-defined label in front when one is set.
                        if (prnSet.iItemNamePrnYN == 0)
                        {
                            sRealStr = prnSet.sItemValue;
                        }
                        else
                        {
                            // A blank label falls back to the bare value, so an item with labels
                            // switched on but no label text never prints a leading colon.
                            if (string.IsNullOrWhiteSpace(prnSet.sUserDefStr))
                            {
                                sRealStr = prnSet.sItemValue;
                            }
                            else
                            {
                                // For example, label text L and value V produce L, then
                                // PrnColonStr, then V, as one string that is fitted to the column
                                // afterwards.
                                sRealStr = prnSet.sUserDefStr + myResourcesService.PrnColonStr + prnSet.sItemValue;
                            }
                        }
                        // For the bill-number title, the user-defined text replaces both label and
                        // value. Only in mirror mode does a pre-print also get the title prefix in
                        // front.
                        if (prnSet.sItemName == myResourcesService.BillNoTitle)
                        {
                            sRealStr = string.IsNullOrWhiteSpace(prnSet.sUserDefStr) ? prnSet.sItemValue : prnSet.sUserDefStr;
                            //预打印标题增添前缀
                            if (isPrePrint)
                            {
                                // The prefix goes onto sRealStr only. The template item's stored
                                // value is left as it was, so repeated mirror builds do not stack
                                // the prefix.
                                sRealStr = myResourcesService.BillPreNoTitleBefore + sRealStr;
                            }
                        }
                    }
                    else
                    {
                        // Each case writes a bill field into the template item's sItemValue. An
                        // item name with no case keeps the text already stored in the template,
                        // which lets fixed wording items print unchanged.
                        switch (prnSet.sItemName)
                        {
                            //小票后续为单据头的自定义信息，可根据需求继续添加
                            case myResourcesService.PrnTicketHead:              //小票头自定义信息
                                // The template item is updated in place, so a later call that
                                // reuses the same PrnItemSet sees the already-changed value.
                                if (isPrePrint)
                                {
                                    prnSet.sItemValue = myResourcesService.PrnTicketHeadTitle + prnSet.sItemValue;
                                }
                                else
                                {
                                    // The template head value is replaced only when the bill
                                    // carries the English head title. Any other title keeps the
                                    // template text.
                                    if (TmpPrnUserDefReceiptInfo.PrnTitle == myResourcesService.English_PrnTicketHeadTitle)//海外版传送小票抬头
                                    {
                                        // This branch runs only when PrnTitle equals the English
                                        // head constant, so the copied value is that constant's
                                        // text.
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PrnTitle;
                                    }
                                }
                                break;
                            case myResourcesService.PrnTicketSaomaTitleKey:     //扫码领取标题
                                // Copied as is. A null title leaves the value null, and the blank
                                // test below treats null the same as empty.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PrnSaoMaTitle;
                                break;
                            case myResourcesService.BillNoPreKey:                  //店铺简称
                                // The configured note title takes priority; the store name is used
                                // only when it is blank.
                                prnSet.sItemValue = string.IsNullOrWhiteSpace(GlobalAppData.SysParainfo.NoteTitle) ?
                                    BaseService.GetLoginStoreName() : GlobalAppData.SysParainfo.NoteTitle;
                                break;
                            case myResourcesService.PrnTickTableNo:             //桌台号
                                // saleMasterInfo must be set on the bill whenever the header
                                // template holds a table-number item. Member access on a null
                                // reference throws, and the outer catch then ends the build.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.TableNo;
                                break;
                            case myResourcesService.PrnTicketTableQRCodeSerialNoKey:   //桌台码单号          
                                if (TmpPrnUserDefReceiptInfo != null)
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.BQDSerialNo;
                                }
                                else
                                {
                                    prnSet.sItemValue = "D0000";
                                }
                                break;
                            case myResourcesService.PrnTickTableName:           //桌台名称
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.TableName;
                                break;
                            case myResourcesService.PrnTickPersonNum:             //客流人数
                                // A head count of 0 still prints as "0". That text is not
                                // whitespace, so the item counts as filled for the skip rule.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PersonNum.ToString();
                                break;
                            case myResourcesService.PrnTickWaiterName:          //服务员
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.WaiterName;
                                break;
                            case myResourcesService.PrnTickCreateDateTime:      //单据时间
                                // CreateTime uses its type's default ToString formatting. The
                                // current-time item below uses a fixed pattern instead, so the two
                                // can look different on the same receipt.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.CreateTime.ToString();
                                break;
                            case myResourcesService.PrnTickCreateDateTimeQuit:  //退菜单据时间
                                // With one copy or fewer, each build reads the stored print count,
                                // prints count+1 and writes the increment back to the database.
                                // For example, a stored 2 prints PayTime + "(3" + the times
                                // suffix. Building the same receipt twice therefore counts twice.
                                // With several copies, only the pay time is printed and nothing is
                                // stored.
                                if (printCopyCount <= 1)
                                {
                                    iItemDigitsLen = DbService.GetBillPrnNums(TmpPrnUserDefReceiptInfo.ID);
                                    iItemDigitsLen += 1;
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PayTime + "(" + iItemDigitsLen.ToString() + myResourcesService.PrnNumTimes;
                                    // The increment is written while lines are being built, before
                                    // anything is printed. A build that later fails into the catch
                                    // still leaves the stored count raised by one.
                                    DbService.UpdateBillPrnNums(TmpPrnUserDefReceiptInfo.ID);
                                }
                                else
                                {
                                    // With several copies the pay time alone is printed, with no
                                    // count suffix and no database access.
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PayTime;
                                }
                                break;
                            case myResourcesService.PrnTickCreateDateTimeSale://下单单据时间
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.CreateTime.ToString();
                                break;
                            case myResourcesService.PrnTickCurDateTime://当前时间
                                // Taken at build time, in the fixed pattern of year, month and day
                                // followed by 24-hour time with seconds, whatever the machine's
                                // culture is.
                                prnSet.sItemValue = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                break;
                            case myResourcesService.PrnTickBillNo:              //单据编号
                                // The server bill number and the local bill number are separate
                                // saleMasterInfo fields. The template picks which one appears by
                                // the item name it uses.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.BillNo;
                                break;
                            case myResourcesService.PrnTickLocalBillNo:         //本地单据编号
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.localbillno;
                                break;
                            case myResourcesService.PrnTickOperCode:            //收银员编号
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.OperCode;
                                break;
                            case myResourcesService.PrnTickOperName:            //收银员名称
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.OperName;
                                break;
                            case myResourcesService.PrnTickSaleMinutes:         //就餐分钟数
                                // The dining minutes print as plain ToString text, so a value of 0
                                // prints as "0" and is not treated as blank.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleMinutes.ToString();
                                break;
                            case myResourcesService.PrnTickToGoCustomer:        //外带人
                                // Takeaway customer, phone and address are copied straight from
                                // the bill. A blank one is dropped by the skip rule when it would
                                // be alone on its row.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.ToGoCustomer;
                                break;
                            case myResourcesService.PrnTickToGoTel:             //外带人电话
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.ToGoTel;
                                break;
                            case myResourcesService.PrnTickToGoAddress:         //外带人地址
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.ToGoAddress;
                                break;
                            case myResourcesService.PrnTickTakeOutSort:         //打包机编号
                                // Starts blank, so every path below that assigns nothing leaves an
                                // empty value instead of the template's stored text.
                                prnSet.sItemValue = "";
                                // A TakeOutSort of 0 leaves this item blank. So does a TakeOut
                                // code other than 3, 2 or 1.
                                if (TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort != 0)
                                {
                                    // TakeOut picks the suffix. For example, TakeOut 2 with
                                    // TakeOutSort 7 gives "Order：7 自提", with the full-width colon
                                    // and the suffix as fixed text.
                                    switch (TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOut)
                                    {
                                        case 3:
                                            prnSet.sItemValue = "Order：" + TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort.ToString() + " 日结单";
                                            break;
                                        case 2:
                                            prnSet.sItemValue = "Order：" + TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort.ToString() + " 自提";
                                            break;
                                        case 1:
                                            prnSet.sItemValue = "Order：" + TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort.ToString() + " 外卖";
                                            break;
                                    }
                                }
                                break;
                            case myResourcesService.PrnTickRemark:         //备注
                                // The print-specific remark wins; the general remark is used only
                                // when it is blank.
                                if (string.IsNullOrWhiteSpace(TmpPrnUserDefReceiptInfo.saleMasterInfo.PrintRemark))
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.Remark;
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.PrintRemark;
                                }
                                break;
                            case myResourcesService.PrnTickProdName:         //商品名称
                                // These header item kinds read SaleDetailList[iCurrRecNo], so the
                                // caller must pass an index inside the detail list whenever the
                                // header template contains them.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].ProductName;
                                break;
                            case myResourcesService.PrnTickQty:              //商品数量
                                // The quantity header item always prints 1, whatever the detail
                                // row holds.
                                prnSet.sItemValue = "1";
                                break;
                            case myResourcesService.PrnTickUnit:             //商品单位
                                // Unit and both prices come from the same detail row as the
                                // product name, chosen by iCurrRecNo, so one call describes one
                                // dish.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].Unit;
                                break;
                            case myResourcesService.PrnTickPriceOrg:         //商品原价
                                // Prices print with decimal ToString, so the number of digits
                                // shown follows the stored scale. Only items typed as decimal are
                                // reformatted to their configured digits below.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].PriceOrg.ToString();
                                break;
                            case myResourcesService.PrnTickPrice:            //商品折扣价
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].Price.ToString();
                                break;
                            case myResourcesService.PrnTableQRCODE:
                                // The type is forced to text so the value is not passed through
                                // decimal formatting below.
                                prnSet.iItemValueType = 0;
                                // BQDAmount is copied as it is. Because the type was just forced
                                // to 0, no decimal formatting touches it afterwards.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.BQDAmount;
                                break;
                            case myResourcesService.PrnTickProdSaleMemo:
                                // Starts blank, so a detail row without a memo list prints nothing
                                // for this item instead of the template's stored text.
                                prnSet.sItemValue = "";
                                if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].SaleMemoList != null)
                                {
                                    var memoStr = "";
                                    foreach (saleMemoInfo saleMemo in TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].SaleMemoList)
                                    {
                                        // A null, zero or negative price prints the memo name
                                        // only. A positive price adds "（+" and the amount with two
                                        // decimals; for example, 2 adds "（+2.00".
                                        if (saleMemo.Price != null && saleMemo.Price > 0)
                                        {
                                            memoStr = memoStr + saleMemo.MemoNameWithQty + "  （+" + saleMemo.Price.Value.ToString("F2") + myResourcesService.PrnBreakLineStr;
                                        }
                                        else
                                        {
                                            memoStr = memoStr + saleMemo.MemoNameWithQty + "  " + myResourcesService.PrnBreakLineStr;
                                        }

                                    }
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].SaleMemoList.Count > 0)
                                    {
                                        // Removes only the last character, which drops the
                                        // trailing break separator only while PrnBreakLineStr is
                                        // one character long. An empty memo list leaves the empty
                                        // string as is.
                                        memoStr = memoStr.Substring(0, memoStr.Length - 1);
                                    }
                                    prnSet.sItemValue = memoStr;
                                }
                                break;
                            default: break;

                        }
                        //小数类型的打印则变更数据格式
                        if (prnSet.iItemValueType == 1)
                        {
                            // Decimal items are formatted before the blank test, so the test sees
                            // the formatted string.
                            prnSet.sItemValue = GetFormatQty((int)prnSet.iItemDigits, prnSet.sItemValue);
                        }
                        // 0 marks a blank value and 1 a filled one. This flag, together with the
                        // column position, decides below whether the item is dropped.
                        if (string.IsNullOrWhiteSpace(prnSet.sItemValue))
                        {
                            iItemDigitsLen = 0;
                        }
                        else
                        {
                            iItemDigitsLen = 1;
                        }
                        if (prnSet.iItemNamePrnYN == 0)
                        {
                            // With the value filled in, the label rule matches the mirror branch:
                            // value alone when iItemNamePrnYN is 0, otherwise the label, colon and
                            // value.
                            sRealStr = prnSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(prnSet.sUserDefStr))
                            {
                                sRealStr = prnSet.sItemValue;
                            }
                            else
                            {
                                sRealStr = prnSet.sUserDefStr + myResourcesService.PrnColonStr + prnSet.sItemValue;
                            }
                        }
                        if (prnSet.sItemName == myResourcesService.BillNoTitle)
                        {
                            sRealStr = (String.IsNullOrWhiteSpace(prnSet.sUserDefStr)) ? prnSet.sItemValue : prnSet.sUserDefStr;
                        }
                    }

                    //处理每一行里的每一列。
                    //1.把自动换行的列放在一行里，如果这些列的行数不一致，那么进行行内拉齐处理。
                    //2.列自动换行
                    if ((iThisCol == 1) && (iItemDigitsLen == 0) && (prnSet.iAutoWordrap == 1) && !isMirror)
                    {

                    }
                    else
                    {
                        // An item that would start a new row, has a blank value and ends the row
                        // is skipped entirely, so blank template items leave no empty line. In
                        // every other case the item becomes a column of the current row.
                        sValueStr = sRealStr;
                        //3.列内换行
                        StrSubLineProcess(sValueStr, prnSet.iItemWidth.Value, prnSet.iOverWidth.Value, ref sFormatStr, ref iRealWidth);
                        //2.1取出补空格后的字符串
                        sValueStr = sFormatStr;
                        //2.2将截列后的补空格后的字符串转换为行列表
                        lineList = SplitStrByLen(sValueStr, prnSet.iItemWidth.Value, prnSet.iPrnAlign.Value);
                        //3.处理后的列填充放入一行
                        listALine.Add(lineList);
                        // Columns accumulate in listALine and lFormatWidthList at the same index.
                        // Both lists must be added to, and cleared, together.
                        lFormatWidthList.Add(prnSet.iItemWidth.Value);
                        //当前列带换行，如果自动换行，则把下面的所有都放一列，如不自动换行，则把下一个列填充至当前换新行。
                        if (prnSet.iAutoWordrap == 1)
                        {
                            //4.行内拉齐
                            //4.1找到最多行数。
                            bMinRow = 1;
                            // Despite its name, bMinRow ends up holding the tallest column's line
                            // count. For example, columns of 3, 2 and 2 lines give 3.
                            for (i = 0; i < iThisCol; i++)
                            {
                                // iThisCol equals listALine.Count at this point, counting the
                                // column just added. Starting from 1 with >= means a row of
                                // single-line columns yields bMinRow 1.
                                if (listALine[i].Count >= bMinRow)
                                {
                                    bMinRow = listALine[i].Count;
                                }
                            }
                            //4.2行内拉齐
                            for (i = 0; i < iThisCol; i++)
                            {
                                //4.2.1行补空格。
                                bMaxRow = listALine[i].Count - bMinRow;
                                // A column as tall as the tallest one gives 0 and is left alone.
                                // Since bMinRow is the maximum, no column can need lines removed.
                                if (bMaxRow < 0)
                                {
                                    // Shorter columns are padded with blank lines of their own
                                    // width so every row concatenates to the same character
                                    // positions. With 3, 2 and 2 lines, columns two and three each
                                    // get one blank line.
                                    for (j = 0; j < (0 - bMaxRow); j++)
                                    {
                                        //4.2.2补空格
                                        listALine[i].Add(inStrR.SubStringByCharRight(lFormatWidthList[i], " "));
                                    }
                                }
                            }
                            //4.3按最多行循环。
                            for (j = 0; j < bMinRow; j++)
                            {
                                // Reset for each output line. Line j is read from every column,
                                // which only works because every column was padded to bMinRow
                                // lines just above.
                                sumStr = "";
                                //4.4按列循环行内容。
                                for (i = 0; i < iThisCol; i++)
                                {
                                    // The row text is the columns joined left to right with no
                                    // separator. Their widths come only from the padding done by
                                    // StrSubLineProcess and SplitStrByLen.
                                    sumStr = sumStr + listALine[i][j];
                                }
                                //5.添加到显示行列表
                                lStringWidthList.Add(sumStr);
                                // Each joined line becomes its own print entry. The font, bold and
                                // height come from the row's closing item and apply to every
                                // column in that row.
                                PrnTicketInfo PrnTickInfo = new PrnTicketInfo();
                                PrnTickInfo.sPrnLineStr = sumStr;
                                // In the header, only the delimiter item is flagged for underline.
                                // Detail and footer lines are never underlined.
                                PrnTickInfo.iUnderLine = prnSet.sItemName == myResourcesService.PrnDelim ? 1 : 0;
                                // These .Value reads expect the template item to carry the
                                // setting. An unset one throws, and the catch ends the build with
                                // the lines made so far.
                                PrnTickInfo.iPrnFontNo = prnSet.iPrnFontNo.Value;
                                PrnTickInfo.iSolid = prnSet.iSolid.Value;
                                PrnTickInfo.iHeigtTimes = prnSet.iHeigtTimes.Value;
                                retList.Add(PrnTickInfo);
                            }
                            //处理完换行的行，重新开始行列统计。
                            iThisCol = 0;
                            // The row is finished. iThisCol goes to 0 here so that the increment
                            // just after it makes the next item column 1.
                            lStringWidthList.Clear();
                            lFormatWidthList.Clear();
                            listALine.Clear();
                        }
                        // Also counts columns when the item does not end the row, so several items
                        // share one printed line until an auto-wrap item closes it.
                        iThisCol = iThisCol + 1;
                    }
                }
                //1.清空之前的array和本方法中的辅助array。
                listALine.Clear();
                // Leftover columns from a header row that never hit an auto-wrap item are
                // discarded here and never printed.
                lStringWidthList.Clear();
                lFormatWidthList.Clear();
                // Detail rows start again at column 1, which the blank-item skip test needs in
                // order to recognise the first column of a row.
                iThisCol = 1;
                iSumWidth = 1;

                #region 明细信息
                //不打印套餐明细时过滤套餐明细
                if (GlobalAppData.SysParainfo.PrnSuitDetail == "0" && TmpPrnUserDefReceiptInfo.SaleDetailList != null)
                {
                    try
                    {
                        // When set-meal details are hidden, rows with SuitDetailFlag 1 are
                        // filtered out. The bill's own list is replaced, so the caller's object
                        // loses those rows too. Any error in filtering is ignored and the full
                        // list is kept.
                        if (TmpPrnUserDefReceiptInfo.SaleDetailList.Where(x => x.SuitDetailFlag != 1) != null)
                        {
                            // ToList builds a new list, so every later count, index and grouping
                            // in this method sees only the rows that were kept.
                            TmpPrnUserDefReceiptInfo.SaleDetailList = TmpPrnUserDefReceiptInfo.SaleDetailList.Where(x => x.SuitDetailFlag != 1).ToList();
                        }
                    }
                    catch
                    {
                    }
                }
                if (TmpPrnUserDefReceiptInfo.SaleDetailList != null)
                {
                    // Sets the number of dish blocks. With a null list it stays 1.
                    iSumWidth = TmpPrnUserDefReceiptInfo.SaleDetailList.Count;
                }
                // A setting of 1 selects the category-grouped layout with subtotals. Any other
                // value prints dishes in list order, with row numbers taken from the loop index.
                if (GlobalAppData.SysParainfo.ReceiptPrintTypeInfo == 1)
                {
                    //按商品分类打印明细，每个分类后打印分类小计
                    int iRowNo = 0;
                    // Groups come out in the order each typeID first appears in the detail list,
                    // and that is the order the categories print in.
                    var groupTypeList = TmpPrnUserDefReceiptInfo.SaleDetailList.GroupBy(x => new { typeID = (int)x.TypeID }).Select(g =>
                        new
                        {
                            g.Key,
                            Count = g.Count(),
                            RRAmt = g.Sum(x => x.RRAmt),
                        }
                        ).ToList();
                    if (groupTypeList != null)
                    {
                        // The category table is read once per build for the current store, and
                        // each group is matched against it by ID.
                        var typeList = DbService.QueryProductType(GlobalData.StoreID).ToList();
                        // Category 0 has no row in the type table. A named entry is added so
                        // dishes without a category still print with their subtotal.
                        if (TmpPrnUserDefReceiptInfo.SaleDetailList.Where(a => a.TypeID == 0).Count() > 0)
                        {
                            // The placeholder is added to the local list that ToList produced, so
                            // the category table itself is not changed.
                            typeList.Add(new typeInfo() { ID = 0, Name = "未知分类" });
                        }
                        foreach (var typeGroup in groupTypeList)
                        {
                            // FirstOrDefault takes the first category with a matching ID. If the
                            // table held two entries with the same ID, the first name would be
                            // used.
                            var prodType = typeList.FirstOrDefault(t => t.ID == typeGroup.Key.typeID);
                            // A group whose typeID is missing from the type table is skipped
                            // whole: neither its dishes nor its subtotal are printed.
                            if (prodType != null)
                            {
                                // Rows are filtered again per group from the (possibly already
                                // filtered) detail list. The int cast matches the group key, which
                                // was built with the same cast.
                                foreach (saleDetailInfo detail in TmpPrnUserDefReceiptInfo.SaleDetailList.Where(x => (int)x.TypeID == typeGroup.Key.typeID).ToList())
                                {
                                    // Every dish runs the whole detail template in order, and each
                                    // auto-wrap item in it closes one row of that dish's block.
                                    foreach (PrnItemSet prnSet in PrnMiddList)
                                    {
                                        // Mirror mode skips the lookup but still runs formatting
                                        // and layout, so every dish repeats the template's stored
                                        // detail text.
                                        if (!isMirror)
                                        {
                                            switch (prnSet.sItemName)
                                            {
                                                case myResourcesService.PrnTickRowNo:           //序号
                                                    // Row numbers run on across categories, so the
                                                    // second category continues from the last number of
                                                    // the first.
                                                    prnSet.sItemValue = (iRowNo + 1).ToString();
                                                    break;
                                                case myResourcesService.PrnTickProdName:        //商品名称，退菜商品加标记
                                                    // The name is copied into a local, so the detail row
                                                    // keeps its original name while only the printed
                                                    // value gets the marker.
                                                    var prodName = detail.ProductName;
                                                    // A negative quantity or amount marks a refunded
                                                    // dish. The marker is added only if the name does
                                                    // not already contain it.
                                                    if (detail.Qty < Decimal.Zero || detail.RRAmt < Decimal.Zero)
                                                    {
                                                        if (!detail.ProductName.Contains("退"))
                                                        {
                                                            prodName = "(退)" + prodName;
                                                        }
                                                    }
                                                    prnSet.sItemValue = prodName;
                                                    break;
                                                case myResourcesService.PrnTickQty:             //商品数量
                                                    // The setting is compared with the string "1". Any
                                                    // other text, including empty, takes the plain
                                                    // absolute quantity.
                                                    if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                                    {
                                                        if (detail.EditNumFlag == 1)
                                                        {
                                                            // With PrnMoneyByShiJin set, a row with EditNumFlag
                                                            // 1 prints double the quantity and half of each
                                                            // price. For example, qty 1.5 at 30 prints as 3 at
                                                            // 15.00, with an amount of 30*1.5/2 = 22.50, so qty
                                                            // times price still matches the amount.
                                                            prnSet.sItemValue = Math.Round(Math.Abs(detail.Qty) * 2, 2).ToString();
                                                        }
                                                        else
                                                        {
                                                            // Math.Abs drops the sign, so refunded quantities
                                                            // print as positive here. The refund shows through
                                                            // the name marker instead.
                                                            prnSet.sItemValue = Math.Abs(detail.Qty).ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        prnSet.sItemValue = Math.Abs(detail.Qty).ToString();
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickUnit:            //商品单位
                                                    prnSet.sItemValue = detail.Unit;
                                                    break;
                                                case myResourcesService.PrnTableQRCODE:         //商品实收金额
                                                    // In the detail section this item carries the dish's
                                                    // received amount. Its sign is kept only when
                                                    // ReceiptNoPrnRet is "1"; otherwise refunds print as
                                                    // positive.
                                                    if (GlobalAppData.SysParainfo.ReceiptNoPrnRet == "1")
                                                    {
                                                        prnSet.sItemValue = detail.RRAmt.ToString();
                                                    }
                                                    else
                                                    {
                                                        prnSet.sItemValue = Math.Abs(detail.RRAmt).ToString();
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickProdAmt:         //商品金额
                                                    // The amount is computed as price times quantity,
                                                    // not taken from RRAmt, so it can differ from the
                                                    // dish's received amount.
                                                    if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                                    {
                                                        if (detail.EditNumFlag == 1)
                                                        {
                                                            // The discounted price is used for special-price or
                                                            // promotion dishes, unless PromProdPrintPriceOrg is
                                                            // "1", which forces the original price.
                                                            if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                            {
                                                                // For example, a price of 30 and a quantity of 1.5
                                                                // give |45| / 2 = 22.5, rounded to two places.
                                                                prnSet.sItemValue = Math.Round(Math.Abs(detail.Price * detail.Qty) / 2, 2).ToString();
                                                            }
                                                            else
                                                            {
                                                                // The same halving with the original price. For
                                                                // example, PriceOrg 20 and quantity 3 give 60 / 2 =
                                                                // 30.
                                                                prnSet.sItemValue = Math.Round(Math.Abs(detail.PriceOrg * detail.Qty) / 2, 2).ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                            {
                                                                // Outside the halving case nothing is rounded, so
                                                                // the decimal product keeps its combined scale. For
                                                                // example, 12.5 times 2 prints "25.0" unless the
                                                                // item is reformatted as decimal.
                                                                prnSet.sItemValue = Math.Abs(detail.Price * detail.Qty).ToString();
                                                            }
                                                            else
                                                            {
                                                                prnSet.sItemValue = Math.Abs(detail.PriceOrg * detail.Qty).ToString();
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                        {
                                                            prnSet.sItemValue = Math.Abs(detail.Price * detail.Qty).ToString();
                                                        }
                                                        else
                                                        {
                                                            prnSet.sItemValue = Math.Abs(detail.PriceOrg * detail.Qty).ToString();
                                                        }
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickPriceOrg:        //商品单价
                                                    // The unit price follows the same flag rules as the
                                                    // amount, so for EditNumFlag rows the halved price
                                                    // and the halved amount come from the same price
                                                    // field.
                                                    if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                                    {
                                                        if (detail.EditNumFlag == 1)
                                                        {
                                                            if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                            {
                                                                // For example, a discounted price of 30 prints 15,
                                                                // and Math.Abs makes a refunded row's price
                                                                // positive.
                                                                prnSet.sItemValue = Math.Round(Math.Abs(detail.Price) / 2, 2).ToString();
                                                            }
                                                            else
                                                            {
                                                                prnSet.sItemValue = Math.Round(Math.Abs(detail.PriceOrg) / 2, 2).ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                            {
                                                                prnSet.sItemValue = Math.Abs(detail.Price).ToString();
                                                            }
                                                            else
                                                            {
                                                                prnSet.sItemValue = Math.Abs(detail.PriceOrg).ToString();
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                        {
                                                            prnSet.sItemValue = Math.Abs(detail.Price).ToString();
                                                        }
                                                        else
                                                        {
                                                            prnSet.sItemValue = Math.Abs(detail.PriceOrg).ToString();
                                                        }
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickRealPrice:       //商品实际单价
                                                    if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                                    {
                                                        if (detail.EditNumFlag == 1)
                                                        {
                                                            // In this branch the sign is kept, unlike the
                                                            // Math.Abs used when PrnMoneyByShiJin is off.
                                                            prnSet.sItemValue = Math.Round(detail.Price / 2, 2).ToString();
                                                        }
                                                        else
                                                        {
                                                            prnSet.sItemValue = detail.Price.ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        prnSet.sItemValue = Math.Abs(detail.Price).ToString();
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickPrice:           //商品原单价
                                                    if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                                    {
                                                        if (detail.EditNumFlag == 1)
                                                        {
                                                            // Here the original price is halved with its sign
                                                            // kept. For example, 25 gives 12.5.
                                                            prnSet.sItemValue = Math.Round(detail.PriceOrg / 2, 2).ToString();
                                                        }
                                                        else
                                                        {
                                                            prnSet.sItemValue = detail.PriceOrg.ToString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // With the setting off, the original price prints
                                                        // with its sign, because no Math.Abs is applied on
                                                        // this path.
                                                        prnSet.sItemValue = detail.PriceOrg.ToString();
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickMemberPrice:     //商品会员价
                                                    // For current or special-price rows, the actual
                                                    // price is shown. Otherwise the member price is
                                                    // shown. Either one falls back to the original price
                                                    // when it is zero.
                                                    if (detail.CurFlag == 1 || detail.SpecpriceFlag == 1)
                                                    {
                                                        prnSet.sItemValue = detail.Price != Decimal.Zero ? detail.Price.ToString() : detail.PriceOrg.ToString();
                                                    }
                                                    else
                                                    {
                                                        prnSet.sItemValue = detail.MPrice != Decimal.Zero ? detail.MPrice.ToString() : detail.PriceOrg.ToString();
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickProdSaleMemo:    //商品做法
                                                    // Starts blank, so a dish without a memo list shows
                                                    // no text for this item.
                                                    prnSet.sItemValue = "";
                                                    if (detail.SaleMemoList != null)
                                                    {
                                                        var memoStr = "";
                                                        // Memos are joined in list order. Each is indented
                                                        // with two spaces and a marker and followed by
                                                        // PrnBreakLineStr.
                                                        foreach (saleMemoInfo saleMemo in detail.SaleMemoList)
                                                        {
                                                            if (saleMemo.Price != null && saleMemo.Price > 0)
                                                            {
                                                                memoStr = memoStr + "  ¯" + saleMemo.MemoNameWithQty + "  （+" + String.Format("+{0:f2}）", saleMemo.Price) + myResourcesService.PrnBreakLineStr;
                                                            }
                                                            else
                                                            {
                                                                memoStr = memoStr + "  ¯" + saleMemo.MemoNameWithQty + "  " + myResourcesService.PrnBreakLineStr;
                                                            }
                                                        }
                                                        if (detail.SaleMemoList.Count > 0)
                                                        {
                                                            // The same one-character trim as the header memo
                                                            // item. It runs only when at least one memo was
                                                            // added.
                                                            memoStr = memoStr.Substring(0, memoStr.Length - 1);
                                                        }
                                                        prnSet.sItemValue = memoStr;
                                                    }
                                                    break;
                                                case myResourcesService.PrnTickDiscount:        //商品折扣
                                                    var discount = detail.Discount;
                                                    // A Discount of 100 means full price and prints
                                                    // nothing. For example, 85 prints as "85折".
                                                    if (discount == 100)
                                                    {
                                                        prnSet.sItemValue = "";
                                                    }
                                                    else
                                                    {
                                                        prnSet.sItemValue = discount.ToString().Trim() + "折";
                                                    }
                                                    break;
                                                default: break;
                                            }
                                        }
                                        //小数类型的打印则变更数据格式
                                        if (prnSet.iItemValueType == 1)
                                        {
                                            // Formatting runs even in mirror mode, where the value
                                            // is the template's stored text.
                                            prnSet.sItemValue = GetFormatQty((int)prnSet.iItemDigits, prnSet.sItemValue);
                                        }
                                        // In the detail section only whitespace counts as blank. A
                                        // zero amount is still printed here, unlike in the footer.
                                        if (string.IsNullOrWhiteSpace(prnSet.sItemValue))
                                        {
                                            iItemDigitsLen = 0;
                                        }
                                        else
                                        {
                                            iItemDigitsLen = 1;
                                        }
                                        // Detail items never get a label: the value alone goes
                                        // into the column, whatever iItemNamePrnYN holds.
                                        sRealStr = prnSet.sItemValue;
                                        // Same skip rule as the header: a blank first column that
                                        // would end the row is dropped.
                                        if ((iThisCol == 1) && (iItemDigitsLen == 0) && (prnSet.iAutoWordrap == 1) && !isMirror)
                                        {

                                        }
                                        else
                                        {
                                            sValueStr = sRealStr;
                                            // Fits the value to iItemWidth, using iOverWidth, and
                                            // writes the result into sFormatStr for the split step
                                            // that follows.
                                            StrSubLineProcess(sValueStr, prnSet.iItemWidth.Value, prnSet.iOverWidth.Value, ref sFormatStr, ref iRealWidth);
                                            sValueStr = sFormatStr;
                                            // The returned list holds one entry per printed line
                                            // of this column. The row code below pads and joins
                                            // these entries.
                                            lineList = SplitStrByLen(sValueStr, prnSet.iItemWidth.Value, prnSet.iPrnAlign.Value);
                                            listALine.Add(lineList);
                                            lFormatWidthList.Add(prnSet.iItemWidth.Value);
                                            if (prnSet.iAutoWordrap == 1)
                                            {
                                                //行内拉齐，找到最多行数
                                                bMinRow = 1;
                                                for (i = 0; i < iThisCol; i++)
                                                {
                                                    if (listALine[i].Count >= bMinRow)
                                                    {
                                                        bMinRow = listALine[i].Count;
                                                    }
                                                }
                                                for (i = 0; i < iThisCol; i++)
                                                {
                                                    bMaxRow = listALine[i].Count - bMinRow;
                                                    if (bMaxRow < 0)
                                                    {
                                                        for (j = 0; j < (0 - bMaxRow); j++)
                                                        {
                                                            listALine[i].Add(inStrR.SubStringByCharRight(lFormatWidthList[i], " "));
                                                        }
                                                    }
                                                }
                                                // Detail lines get underline 0 and the closing
                                                // item's font, bold and height settings.
                                                for (j = 0; j < bMinRow; j++)
                                                {
                                                    sumStr = "";
                                                    for (i = 0; i < iThisCol; i++)
                                                    {
                                                        sumStr = sumStr + listALine[i][j];
                                                    }
                                                    lStringWidthList.Add(sumStr);
                                                    PrnTicketInfo PrnTickInfo = new PrnTicketInfo();
                                                    PrnTickInfo.sPrnLineStr = sumStr;
                                                    PrnTickInfo.iUnderLine = 0;
                                                    PrnTickInfo.iPrnFontNo = prnSet.iPrnFontNo.Value;
                                                    PrnTickInfo.iSolid = prnSet.iSolid.Value;
                                                    PrnTickInfo.iHeigtTimes = prnSet.iHeigtTimes.Value;
                                                    retList.Add(PrnTickInfo);
                                                }
                                                iThisCol = 0;
                                                lStringWidthList.Clear();
                                                lFormatWidthList.Clear();
                                                listALine.Clear();
                                            }
                                            iThisCol = iThisCol + 1;
                                        }
                                    }
                                    // Counted per dish, not per printed line, so wrapped names and
                                    // memo lines do not advance the number.
                                    iRowNo++;
                                }
                                //分类小计行
                                string sTypeTotalFormat = "{0:F2}";
                                // Added after the group's last dish, so each category's dishes are
                                // followed directly by its subtotal line.
                                PrnTicketInfo typeTotalInfo = new PrnTicketInfo();
                                // The category name is padded to ReceiptGoodsNameLength minus 6,
                                // leaving room for the "小计：" label. With a length of 20, the name
                                // fills 14 characters. Both settings must be numeric.
                                typeTotalInfo.sPrnLineStr = "  ¯" + prodType.Name.SubStringByCharRight(int.Parse(GlobalAppData.SysParainfo.ReceiptGoodsNameLength) - 6, " ") + "小计："
                                    + string.Format(sTypeTotalFormat, typeGroup.RRAmt).SubStringByCharLeft(int.Parse(GlobalAppData.SysParainfo.ReceiptGoodsTotalLength), " ").TrimEnd();
                                typeTotalInfo.iUnderLine = 0;
                                // Subtotal lines use fixed font 9, normal weight and single
                                // height, regardless of the template.
                                typeTotalInfo.iPrnFontNo = 9;
                                typeTotalInfo.iSolid = 0;
                                typeTotalInfo.iHeigtTimes = 1;
                                retList.Add(typeTotalInfo);
                            }
                        }
                    }
                }
                else
                {
                    // This path reads SaleDetailList[iRow] directly, so it relies on the detail
                    // list being present whenever dishes are printed outside mirror mode.
                    for (int iRow = 0; iRow < iSumWidth; iRow++)
                    {
                        // For each dish index the full detail template is laid out. The index also
                        // supplies the 1-based row number, so numbers follow list order.
                        foreach (PrnItemSet prnSet in PrnMiddList)
                        {
                            if (!isMirror)
                            {
                                // The detail row is read before the switch, so every index below
                                // iSumWidth must exist. In mirror mode this read is skipped, and
                                // iSumWidth only sets how many copies of the stored text print.
                                var detail = TmpPrnUserDefReceiptInfo.SaleDetailList[iRow];
                                switch (prnSet.sItemName)
                                {
                                    case myResourcesService.PrnTickRowNo:           //序号
                                        // For example, the third dish in the list prints "3".
                                        prnSet.sItemValue = (iRow + 1).ToString();
                                        break;
                                    case myResourcesService.PrnTickProdName:        //商品名称，退菜商品加标记
                                        var prodName = detail.ProductName;
                                        // The same refund marker rule as the grouped layout: a
                                        // negative quantity or amount adds the marker unless the
                                        // name already contains it.
                                        if (detail.Qty < Decimal.Zero || detail.RRAmt < Decimal.Zero)
                                        {
                                            if (!detail.ProductName.Contains("退"))
                                            {
                                                prodName = "(退)" + prodName;
                                            }
                                        }
                                        prnSet.sItemValue = prodName;
                                        break;
                                    case myResourcesService.PrnTickQty:             //商品数量
                                        if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                        {
                                            if (detail.EditNumFlag == 1)
                                            {
                                                // The quantity is doubled and then rounded to two
                                                // places. For example, 0.335 becomes 0.67.
                                                prnSet.sItemValue = Math.Round(Math.Abs(detail.Qty) * 2, 2).ToString();
                                            }
                                            else
                                            {
                                                prnSet.sItemValue = Math.Abs(detail.Qty).ToString();
                                            }
                                        }
                                        else
                                        {
                                            prnSet.sItemValue = Math.Abs(detail.Qty).ToString();
                                        }
                                        break;
                                    case myResourcesService.PrnTickUnit:            //商品单位
                                        prnSet.sItemValue = detail.Unit;
                                        break;
                                    case myResourcesService.PrnTableQRCODE:         //商品实收金额
                                        // A setting of "1" keeps negative refund amounts. Any
                                        // other value prints them as positive through Math.Abs.
                                        if (GlobalAppData.SysParainfo.ReceiptNoPrnRet == "1")
                                        {
                                            prnSet.sItemValue = detail.RRAmt.ToString();
                                        }
                                        else
                                        {
                                            prnSet.sItemValue = Math.Abs(detail.RRAmt).ToString();
                                        }
                                        break;
                                    case myResourcesService.PrnTickProdAmt:         //商品金额
                                        // These amount rules are identical to those in the grouped
                                        // layout. A change to one path needs the same change in
                                        // the other to keep both layouts in step.
                                        if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                        {
                                            if (detail.EditNumFlag == 1)
                                            {
                                                if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                {
                                                    prnSet.sItemValue = Math.Round(Math.Abs(detail.Price * detail.Qty) / 2, 2).ToString();
                                                }
                                                else
                                                {
                                                    prnSet.sItemValue = Math.Round(Math.Abs(detail.PriceOrg * detail.Qty) / 2, 2).ToString();
                                                }
                                            }
                                            else
                                            {
                                                if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                {
                                                    prnSet.sItemValue = Math.Abs(detail.Price * detail.Qty).ToString();
                                                }
                                                else
                                                {
                                                    prnSet.sItemValue = Math.Abs(detail.PriceOrg * detail.Qty).ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                            {
                                                prnSet.sItemValue = Math.Abs(detail.Price * detail.Qty).ToString();
                                            }
                                            else
                                            {
                                                prnSet.sItemValue = Math.Abs(detail.PriceOrg * detail.Qty).ToString();
                                            }
                                        }
                                        break;
                                    case myResourcesService.PrnTickPriceOrg:        //商品单价
                                        // The unit-price rules again repeat the grouped layout,
                                        // including the special-price and promotion choice between
                                        // Price and PriceOrg.
                                        if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                        {
                                            if (detail.EditNumFlag == 1)
                                            {
                                                if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                {
                                                    prnSet.sItemValue = Math.Round(Math.Abs(detail.Price) / 2, 2).ToString();
                                                }
                                                else
                                                {
                                                    prnSet.sItemValue = Math.Round(Math.Abs(detail.PriceOrg) / 2, 2).ToString();
                                                }
                                            }
                                            else
                                            {
                                                if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                                {
                                                    prnSet.sItemValue = Math.Abs(detail.Price).ToString();
                                                }
                                                else
                                                {
                                                    prnSet.sItemValue = Math.Abs(detail.PriceOrg).ToString();
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if ((detail.SpecpriceFlag == 1 || detail.PromFlag == 1) && GlobalAppData.SysParainfo.PromProdPrintPriceOrg != "1")
                                            {
                                                prnSet.sItemValue = Math.Abs(detail.Price).ToString();
                                            }
                                            else
                                            {
                                                prnSet.sItemValue = Math.Abs(detail.PriceOrg).ToString();
                                            }
                                        }
                                        break;
                                    case myResourcesService.PrnTickRealPrice:       //商品实际单价
                                        // The real price keeps its sign under the setting. For
                                        // example, -20 with EditNumFlag 1 prints -10.
                                        if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                        {
                                            if (detail.EditNumFlag == 1)
                                            {
                                                prnSet.sItemValue = Math.Round(detail.Price / 2, 2).ToString();
                                            }
                                            else
                                            {
                                                prnSet.sItemValue = detail.Price.ToString();
                                            }
                                        }
                                        else
                                        {
                                            prnSet.sItemValue = Math.Abs(detail.Price).ToString();
                                        }
                                        break;
                                    case myResourcesService.PrnTickPrice:           //商品原单价
                                        if (GlobalAppData.SysParainfo.PrnMoneyByShiJin == "1")
                                        {
                                            if (detail.EditNumFlag == 1)
                                            {
                                                prnSet.sItemValue = Math.Round(detail.PriceOrg / 2, 2).ToString();
                                            }
                                            else
                                            {
                                                prnSet.sItemValue = detail.PriceOrg.ToString();
                                            }
                                        }
                                        else
                                        {
                                            prnSet.sItemValue = detail.PriceOrg.ToString();
                                        }
                                        break;
                                    case myResourcesService.PrnTickMemberPrice:     //商品会员价
                                        // Rows with CurFlag or SpecpriceFlag 1 show Price. On
                                        // other rows the member price is shown, and an MPrice of 0
                                        // falls back to PriceOrg.
                                        if (detail.CurFlag == 1 || detail.SpecpriceFlag == 1)
                                        {
                                            prnSet.sItemValue = detail.Price != Decimal.Zero ? detail.Price.ToString() : detail.PriceOrg.ToString();
                                        }
                                        else
                                        {
                                            prnSet.sItemValue = detail.MPrice != Decimal.Zero ? detail.MPrice.ToString() : detail.PriceOrg.ToString();
                                        }
                                        break;
                                    case myResourcesService.PrnTickProdSaleMemo:    //商品做法
                                        prnSet.sItemValue = "";
                                        // Memo text is built as in the grouped layout, with an
                                        // indent and marker before each memo and a break string
                                        // after it.
                                        if (detail.SaleMemoList != null)
                                        {
                                            var memoStr = "";
                                            foreach (saleMemoInfo saleMemo in detail.SaleMemoList)
                                            {
                                                if (saleMemo.Price != null && saleMemo.Price > 0)
                                                {
                                                    memoStr = memoStr + "  ¯" + saleMemo.MemoNameWithQty + "  （+" + String.Format("+{0:f2}）", saleMemo.Price) + myResourcesService.PrnBreakLineStr;
                                                }
                                                else
                                                {
                                                    memoStr = memoStr + "  ¯" + saleMemo.MemoNameWithQty + "  " + myResourcesService.PrnBreakLineStr;
                                                }
                                            }
                                            if (detail.SaleMemoList.Count > 0)
                                            {
                                                memoStr = memoStr.Substring(0, memoStr.Length - 1);
                                            }
                                            prnSet.sItemValue = memoStr;
                                        }
                                        break;
                                    case myResourcesService.PrnTickDiscount:        //商品折扣
                                        var discount = detail.Discount;
                                        if (discount == 100)
                                        {
                                            prnSet.sItemValue = "";
                                        }
                                        else
                                        {
                                            prnSet.sItemValue = discount.ToString().Trim() + "折";
                                        }
                                        break;
                                    default: break;
                                }
                            }
                            //小数类型的打印则变更数据格式
                            if (prnSet.iItemValueType == 1)
                            {
                                // GetFormatQty receives iItemDigits as the number of decimals and
                                // the current text. In mirror mode that text is the template's
                                // stored value.
                                prnSet.sItemValue = GetFormatQty((int)prnSet.iItemDigits, prnSet.sItemValue);
                            }
                            if (string.IsNullOrWhiteSpace(prnSet.sItemValue))
                            {
                                iItemDigitsLen = 0;
                            }
                            else
                            {
                                iItemDigitsLen = 1;
                            }
                            sRealStr = prnSet.sItemValue;
                            // iThisCol is 1 only at the start of a row. A blank item in the middle
                            // of a row therefore still becomes a padded empty column and keeps
                            // later columns in place.
                            if ((iThisCol == 1) && (iItemDigitsLen == 0) && (prnSet.iAutoWordrap == 1) && !isMirror)
                            {

                            }
                            else
                            {
                                sValueStr = sRealStr;
                                StrSubLineProcess(sValueStr, prnSet.iItemWidth.Value, prnSet.iOverWidth.Value, ref sFormatStr, ref iRealWidth);
                                sValueStr = sFormatStr;
                                lineList = SplitStrByLen(sValueStr, prnSet.iItemWidth.Value, prnSet.iPrnAlign.Value);
                                listALine.Add(lineList);
                                lFormatWidthList.Add(prnSet.iItemWidth.Value);
                                // Without auto-wrap the column stays pending, and the next detail
                                // item joins the same printed row.
                                if (prnSet.iAutoWordrap == 1)
                                {
                                    //行内拉齐，找到最多行数
                                    bMinRow = 1;
                                    for (i = 0; i < iThisCol; i++)
                                    {
                                        if (listALine[i].Count >= bMinRow)
                                        {
                                            bMinRow = listALine[i].Count;
                                        }
                                    }
                                    for (i = 0; i < iThisCol; i++)
                                    {
                                        bMaxRow = listALine[i].Count - bMinRow;
                                        if (bMaxRow < 0)
                                        {
                                            for (j = 0; j < (0 - bMaxRow); j++)
                                            {
                                                listALine[i].Add(inStrR.SubStringByCharRight(lFormatWidthList[i], " "));
                                            }
                                        }
                                    }
                                    // Output lines are emitted top to bottom. A wrapped name's
                                    // second line therefore prints under its first, with the other
                                    // columns padded blank beside it.
                                    for (j = 0; j < bMinRow; j++)
                                    {
                                        sumStr = "";
                                        for (i = 0; i < iThisCol; i++)
                                        {
                                            sumStr = sumStr + listALine[i][j];
                                        }
                                        lStringWidthList.Add(sumStr);
                                        PrnTicketInfo PrnTickInfo = new PrnTicketInfo();
                                        PrnTickInfo.sPrnLineStr = sumStr;
                                        PrnTickInfo.iUnderLine = 0;
                                        PrnTickInfo.iPrnFontNo = prnSet.iPrnFontNo.Value;
                                        PrnTickInfo.iSolid = prnSet.iSolid.Value;
                                        PrnTickInfo.iHeigtTimes = prnSet.iHeigtTimes.Value;
                                        retList.Add(PrnTickInfo);
                                    }
                                    iThisCol = 0;
                                    lStringWidthList.Clear();
                                    lFormatWidthList.Clear();
                                    listALine.Clear();
                                }
                                iThisCol = iThisCol + 1;
                            }
                        }
                    }
                }
                // Clears any unfinished row so footer columns start at column 1.
                listALine.Clear();
                lStringWidthList.Clear();
                lFormatWidthList.Clear();
                // Footer rows start at column 1, and the blank-item skip test relies on that.
                iThisCol = 1;
                #endregion

                #region 表尾信息
                // A null footer template returns the header and detail lines, and skips the member
                // hint.
                if (PrnEndList == null)
                {
                    return retList;
                }
                // These are defaults for the hint width. Each non-mirror footer item overwrites
                // them, so the last footer item's width and print type decide the hint layout.
                int iEndSumWidth = 30;
                int iEndPrnType = 1;

                // Footer items keep template order. Each one either takes a value from the bill's
                // totals or keeps its stored text.
                foreach (PrnItemSet prnSet in PrnEndList)
                {
                    sRealStr = "";
                    // Mirror mode again joins the label and the stored value. Unlike the header,
                    // no bill-number special case applies here.
                    if (isMirror)
                    {
                        //小数类型的打印则变更数据格式
                        if (prnSet.iItemValueType == 1)
                        {
                            prnSet.sItemValue = GetFormatQty((int)prnSet.iItemDigits, prnSet.sItemValue);
                        }
                        if (prnSet.iItemNamePrnYN == 0)
                        {
                            sRealStr = prnSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(prnSet.sUserDefStr))
                            {
                                sRealStr = prnSet.sItemValue;
                            }
                            else
                            {
                                sRealStr = prnSet.sUserDefStr + myResourcesService.PrnColonStr + prnSet.sItemValue;
                            }
                        }
                    }
                    else
                    {
                        // The grid width already laid out for this item; it is later turned into a
                        // character count for the hint lines.
                        iEndSumWidth = (int)prnSet.iSumWidth;                   //小计网格已生成的总长度
                        // Both casts read nullable template settings. An unset value throws, and
                        // the catch ends the build.
                        iEndPrnType = (int)prnSet.iPrnType;
                        switch (prnSet.sItemName)
                        {
                            case myResourcesService.PrnTickProdAmount:         //小计数量
                                // Totals print with their type's default ToString. Items typed as
                                // decimal are reformatted afterwards by GetFormatQty.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.TotalQty.ToString();
                                break;
                            case myResourcesService.PrnTickTotalAmtQuit:         //小计原价应收总额, 退菜单此项为0
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.OriginalTotalAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalAmtQuitOrg:         //退菜小计原价应收总额，是退菜单据时,为实际退的金额*（-1）， 在下单单据里,为0
                                // With ReceiptNoPrnRet "1", the refund total always prints 0.
                                if (GlobalAppData.SysParainfo.ReceiptNoPrnRet == "1")       //当退菜单据桌台无商品时，不打印表尾，此参数改为0
                                {
                                    // If this item is typed as decimal and its formatted text
                                    // still parses to zero, the zero test below flags it as blank.
                                    // A lone row of it is then dropped.
                                    prnSet.sItemValue = "0";
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.RetTotalAmt.ToString();
                                }
                                break;
                            case myResourcesService.PrnTickTotalAmt:             //小计应收总额=(小计原价应收总额-退菜小计原价应收总额)      
                                // TotalAmt is taken from the bill as stored and is not recomputed
                                // here from the other totals.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.TotalAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalAmtVip:         //会员折扣优惠总额
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MenberTotalDscAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalAmtVipPrice:    //会员价应收总额
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.VipPriceTotal.ToString();
                                break;
                            case myResourcesService.PrnTickTotalPersonSaleAmt:  //人均消费
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PersonSaleAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalPresentAmt:     //赠送总额
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.PresentAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalDscAmt:    //优惠金额
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.DscAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalDecAmt:        //抹零金额
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.DecAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalOtherAmt:      //服务费
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.OtherAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalReportTotalDscAmt:  //合计优惠总额
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.ReportTotalDscAmt.ToString();
                                break;
                            case myResourcesService.PrnTickTotalRRAmt:
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.RRAmt.ToString();
                                break;
                            case myResourcesService.PrnTickSalePayWayList:
                                // SalePayWayList is read without a null check, so a bill reaching
                                // this item must carry a payment list, even an empty one.
                                if (TmpPrnUserDefReceiptInfo.SalePayWayList.Count > 0)
                                {
                                    var payWayStr = "";
                                    foreach (ZalroDex.Entity.salePayWayInfo salePayWay in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        // Each payment is put in front of the text built so far,
                                        // so payments print in reverse list order. Any change
                                        // amount appears just before its own payment. For example,
                                        // cash then card prints "card… cash…".
                                        payWayStr = salePayWay.PayName + ":" + salePayWay.PayAmt.Value.ToString("F2") + " " + payWayStr;
                                        if (salePayWay.ChangeAmt != null && salePayWay.ChangeAmt > 0)
                                        {
                                            // For example, a cash payment of 100 with change 20
                                            // gives "(" + PrnTickRep + "20.00) " placed before
                                            // "cash:100.00 ".
                                            payWayStr = "(" + myResourcesService.PrnTickRep + salePayWay.ChangeAmt.Value.ToString("F2") + ") " + payWayStr;
                                        }
                                    }
                                    prnSet.sItemValue = payWayStr;
                                }
                                else
                                {
                                    prnSet.sItemValue = "";
                                }
                                break;
                            case myResourcesService.PrnTickMemberNo:
                                // Member lookups per payment are made only when there is more than
                                // one payment line. With one payment or fewer, the bill's own
                                // member is used directly.
                                if (TmpPrnUserDefReceiptInfo?.SalePayWayList != null && TmpPrnUserDefReceiptInfo?.SalePayWayList.Count() > 1)
                                {
                                    var payStr = "";
                                    // The member-card pay way is looked up once per footer item.
                                    // Each payment's PayID is then compared with its ID.
                                    var payWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                                    // An empty pay-way object stands in when the member-card pay
                                    // way is not found, so the ID comparison below still runs.
                                    if (payWay == null)
                                    {
                                        payWay = new paywayInfo();
                                    }
                                    foreach (ZalroDex.Entity.salePayWayInfo item in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        // Only payments made with the member card add text. Each
                                        // matching payment's MemberID selects whose record is
                                        // read.
                                        if (item.PayID == payWay.ID)
                                        {
                                            // One database read per matching payment, so two
                                            // member-card payments mean two reads and two card
                                            // numbers.
                                            var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)item.MemberID);
                                            if (memberInfo != null)
                                            {
                                                //对会员卡号脱敏隐藏脱敏前4位
                                                if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                                {
                                                    // Several member-card payments print their card
                                                    // numbers one after another, separated by BlankStr.
                                                    payStr = payStr + LptControl.GetxxxString(memberInfo.CardNo) + myResourcesService.BlankStr;
                                                }
                                                else
                                                {
                                                    // Unmasked card numbers are joined the same way,
                                                    // each followed by BlankStr.
                                                    payStr = payStr + memberInfo.CardNo + myResourcesService.BlankStr;
                                                }
                                            }
                                        }
                                    }
                                    // If no payment resolved to a member, the text falls back to
                                    // the bill's member, with the same masking rule applied.
                                    if (string.IsNullOrWhiteSpace(payStr))
                                    {
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.CardNo : "";
                                        if (GlobalAppData.SysParainfo.VipPrivateProtect =="1")
                                        {
                                            prnSet.sItemValue = LptControl.GetxxxString(prnSet.sItemValue);
                                        }
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = payStr;
                                    }
                                }
                                else
                                {
                                    // With one payment line or fewer, the bill's MemberInfo
                                    // decides. No member gives an empty value, which makes the
                                    // item blank.
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.CardNo : "";
                                    if (GlobalAppData.SysParainfo.VipPrivateProtect=="1")
                                    {
                                        prnSet.sItemValue = LptControl.GetxxxString(prnSet.sItemValue);
                                    }
                                }
                                break;
                            case myResourcesService.PrnTickMemberName:
                                // The member name uses the same per-payment lookup as the card
                                // number, but masks with GetFormatString instead of GetxxxString.
                                if (TmpPrnUserDefReceiptInfo?.SalePayWayList != null && TmpPrnUserDefReceiptInfo?.SalePayWayList.Count()>1)
                                {
                                    var payWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                                    if (payWay == null)
                                    {
                                        payWay = new paywayInfo();
                                    }
                                    var payStr = "";
                                    foreach (ZalroDex.Entity.salePayWayInfo item in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        if (item.PayID == payWay.ID)
                                        {
                                            var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)item.MemberID);
                                            if (memberInfo != null)
                                            {
                                                //对会员名称脱敏
                                                if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                                {
                                                    payStr = payStr + BaseService.GetFormatString(memberInfo.CardName) + myResourcesService.BlankStr;
                                                }
                                                else
                                                {
                                                    payStr = payStr + memberInfo.CardName + myResourcesService.BlankStr;
                                                }
                                            }
                                        }
                                    }
                                    if (string.IsNullOrWhiteSpace(payStr))
                                    {
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.CardName : "";
                                        if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                        {
                                            prnSet.sItemValue = BaseService.GetFormatString(prnSet.sItemValue);
                                        }
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = payStr;
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.CardName : "";
                                    if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                    {
                                        prnSet.sItemValue = BaseService.GetFormatString(prnSet.sItemValue);
                                    }
                                }

                                break;
                            case myResourcesService.PrnTickMemberTel:
                                // Phone numbers use the same per-payment lookup and masking switch
                                // as the member name.
                                if (TmpPrnUserDefReceiptInfo?.SalePayWayList != null && TmpPrnUserDefReceiptInfo?.SalePayWayList.Count() >1)
                                {
                                    var payWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                                    if (payWay == null)
                                    {
                                        payWay = new paywayInfo();
                                    }
                                    var payStr = "";
                                    foreach (ZalroDex.Entity.salePayWayInfo item in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        if (item.PayID == payWay.ID)
                                        {
                                            var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)item.MemberID);
                                            if (memberInfo != null)
                                            {
                                                //对会员手机号脱敏
                                                if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                                {
                                                    payStr = payStr + BaseService.GetFormatString(memberInfo.Mobile) + myResourcesService.BlankStr;
                                                }
                                                else
                                                {
                                                    payStr = payStr + memberInfo.Mobile + myResourcesService.BlankStr;
                                                }
                                            }
                                        }
                                    }
                                    if (string.IsNullOrWhiteSpace(payStr))
                                    {
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.Mobile : "";
                                        if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                        {
                                            prnSet.sItemValue = BaseService.GetFormatString(prnSet.sItemValue);
                                        }
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = payStr;
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.Mobile : "";
                                    if (GlobalAppData.SysParainfo.VipPrivateProtect == "1")
                                    {
                                        prnSet.sItemValue = BaseService.GetFormatString(prnSet.sItemValue);
                                    }
                                }
                                break;
                            case myResourcesService.PrnTickMemberID:
                                // This item prints the member's TypeName through the same lookup,
                                // and no masking is applied.
                                if (TmpPrnUserDefReceiptInfo?.SalePayWayList != null && TmpPrnUserDefReceiptInfo?.SalePayWayList.Count() >1)
                                {
                                    var payWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                                    if (payWay == null)
                                    {
                                        payWay = new paywayInfo();
                                    }
                                    var payStr = "";
                                    foreach (ZalroDex.Entity.salePayWayInfo item in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        if (item.PayID == payWay.ID)
                                        {
                                            var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)item.MemberID);
                                            if (memberInfo != null)
                                            {
                                                payStr = payStr + memberInfo.TypeName +myResourcesService.BlankStr;
                                            }
                                        }
                                    }
                                    if (string.IsNullOrWhiteSpace(payStr))
                                    {
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.TypeName : "";
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = payStr;
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.TypeName : "";
                                }
                                break;
                            case myResourcesService.PrnTickMemberInter:
                                // Points are shown only when the bill has a member; otherwise the
                                // item is blank.
                                prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberCurrentSalePoint.ToString();
                                break;
                            case myResourcesService.PrnTickMemberBlance:
                                // Per-payment balances use two decimals, while the single-member
                                // fallback uses plain ToString, so the two paths can show
                                // different digit counts.
                                if (TmpPrnUserDefReceiptInfo?.SalePayWayList != null && TmpPrnUserDefReceiptInfo?.SalePayWayList.Count() >1)
                                {
                                    var payWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                                    if (payWay == null)
                                    {
                                        payWay = new paywayInfo();
                                    }
                                    var payStr = "";
                                    foreach (ZalroDex.Entity.salePayWayInfo item in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        if (item.PayID == payWay.ID)
                                        {
                                            var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)item.MemberID);
                                            if (memberInfo != null)
                                            {
                                                payStr = payStr + memberInfo.NowMoney.ToString("F2") + myResourcesService.BlankStr;
                                            }
                                        }
                                    }
                                    if (string.IsNullOrWhiteSpace(payStr))
                                    {
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberInfo.NowMoney.ToString();
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = payStr;
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberInfo.NowMoney.ToString();
                                }
                                break;
                            case myResourcesService.PrnTickMemberIntegral:
                                // Points follow the balance pattern: NowZF with two decimals per
                                // payment member, and plain ToString for the fallback.
                                if (TmpPrnUserDefReceiptInfo?.SalePayWayList != null && TmpPrnUserDefReceiptInfo?.SalePayWayList.Count() >1)
                                {
                                    var payWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                                    if (payWay == null)
                                    {
                                        payWay = new paywayInfo();
                                    }
                                    var payStr = "";
                                    foreach (ZalroDex.Entity.salePayWayInfo item in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        if (item.PayID == payWay.ID)
                                        {
                                            var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)item.MemberID);
                                            if (memberInfo != null)
                                            {
                                                payStr = payStr + memberInfo.NowZF.ToString("F2") + myResourcesService.BlankStr;
                                            }
                                        }
                                    }
                                    if (string.IsNullOrWhiteSpace(payStr))
                                    {
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberInfo.NowZF.ToString();
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = payStr;
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberInfo.NowZF.ToString();
                                }
                                break;
                            case myResourcesService.PrnTicketTip:
                                // The tip text is read from a static on UserActionLogService at
                                // build time, so whatever it holds at that moment is printed.
                                prnSet.sItemValue = UserActionLogService.PrnTicketTip;
                                break;
                            case myResourcesService.PrnTickProdTypeTotalSaleAmt:       //小计分类合计销售额
                                // When details are already grouped by category, this footer total
                                // is left blank so subtotals are not printed twice. Otherwise it
                                // lists "name=amount;" per category, in reverse group order.
                                if (GlobalAppData.SysParainfo.ReceiptPrintTypeInfo != 1)
                                {
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList.Count > 0)
                                    {
                                        var totalTypeBuffer = "";
                                        //获取相同类型商品的总金额
                                        var groupSaleDetail = TmpPrnUserDefReceiptInfo.SaleDetailList.GroupBy(u => u.TypeID).Select(g =>
                                          new
                                          {
                                              typeID = g.Key,
                                              RRAmt = g.Sum(x => x.RRAmt),
                                          }
                                          ).ToList();
                                        if (groupSaleDetail != null)
                                        {
                                            // Groups whose category is absent from this list are
                                            // skipped, so their amounts do not appear in the text.
                                            var list = DbService.QueryProductType(GlobalData.StoreID).ToList();
                                            if (TmpPrnUserDefReceiptInfo.SaleDetailList.Where(a => a.TypeID == 0).Count() > 0)
                                            {
                                                list.Add(new typeInfo() { ID = 0, Name = "未知分类" });
                                            }
                                            foreach (var item in groupSaleDetail)
                                            {
                                                //查询商品分类信息
                                                var typeInfo = list.FirstOrDefault(t => t.ID == item.typeID);
                                                if (typeInfo != null)
                                                {
                                                    // For example, groups A with 10 and B with 5.5, in
                                                    // that order, give "B=5.50;A=10.00;".
                                                    totalTypeBuffer = typeInfo.Name + "=" + item.RRAmt.ToString("F2") + ";" + totalTypeBuffer;
                                                }
                                            }
                                        }
                                        prnSet.sItemValue = totalTypeBuffer;
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = "";
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = "";
                                }
                                break;
                            case myResourcesService.PrnTickProdTypeTotalQty:       //小计整单统一折扣
                                if (TmpPrnUserDefReceiptInfo.SaleDetailList.Count > 0)
                                {
                                    int totalQty = 0;
                                    int discount = 0;
                                    // All rows decide whether the discount is uniform, using
                                    // their highest and lowest Discount; the printed figure is
                                    // that shared Discount.
                                    var saleProductDetailList = TmpPrnUserDefReceiptInfo.SaleDetailList;
                                    if (saleProductDetailList != null && saleProductDetailList.Count() > 0)
                                    {
                                        totalQty = saleProductDetailList.Max(x => x.Discount);
                                        discount = saleProductDetailList.Min(x => x.Discount);
                                    }
                                    // Prints only when the values are equal and not 100. For
                                    // example, all at 90 prints "90折".
                                    if (totalQty == discount && totalQty != 100)
                                    {
                                        // Min is read again here. It equals the shared value
                                        // already held in discount, so the figure printed matches
                                        // the one tested.
                                        prnSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList.Min(x => x.Discount) + "折";
                                    }
                                    else
                                    {
                                        prnSet.sItemValue = "";
                                    }
                                }
                                else
                                {
                                    prnSet.sItemValue = "";
                                }
                                break;
                            case myResourcesService.PrnTickPackingFee:      //打包费/餐费金额
                                // A null or zero amount gives a blank item, which the skip rule
                                // can then drop.
                                if ((TmpPrnUserDefReceiptInfo.ServiceAmt != null) && (TmpPrnUserDefReceiptInfo.ServiceAmt != Decimal.Zero))
                                {
                                    // A nonzero amount prints through ToString and is reformatted
                                    // only if the item is typed as decimal.
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.ServiceAmt.ToString();
                                }
                                else
                                {
                                    prnSet.sItemValue = "";
                                }
                                break;
                            case myResourcesService.PrnTickMiniSaleDiffAmt:     //最低消费差价
                                if ((TmpPrnUserDefReceiptInfo.MinSaleDiffAmt != null) && (TmpPrnUserDefReceiptInfo.MinSaleDiffAmt != Decimal.Zero))
                                {
                                    // The minimum-spend difference follows the same rule as the
                                    // packing fee: null or zero gives a blank value.
                                    prnSet.sItemValue = TmpPrnUserDefReceiptInfo.MinSaleDiffAmt.ToString();
                                }
                                else
                                {
                                    prnSet.sItemValue = "";
                                }
                                break;


                            default: break;
                        }
                        //小数类型的打印则变更数据格式
                        if (prnSet.iItemValueType == 1)
                        {
                            // Formatting comes before both blank tests, so the zero test below
                            // parses the formatted text.
                            prnSet.sItemValue = GetFormatQty((int)prnSet.iItemDigits, prnSet.sItemValue);
                        }
                        if (string.IsNullOrWhiteSpace(prnSet.sItemValue))
                        {
                            iItemDigitsLen = 0;
                        }
                        else
                        {
                            // A decimal item that formats to zero counts as blank, so zero-value
                            // footer lines are dropped when they start and end a row. The value
                            // must be parsable as a decimal here.
                            if (prnSet.iItemValueType == 1 && Convert.ToDecimal(prnSet.sItemValue) == 0)
                            {
                                iItemDigitsLen = 0;
                            }
                            else
                            {
                                iItemDigitsLen = 1;
                            }
                        }
                        // Footer items build their label and value like the header, but without
                        // the bill-number special case.
                        if (prnSet.iItemNamePrnYN == 0)
                        {
                            sRealStr = prnSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(prnSet.sUserDefStr))
                            {
                                sRealStr = prnSet.sItemValue;
                            }
                            else
                            {
                                sRealStr = prnSet.sUserDefStr + myResourcesService.PrnColonStr + prnSet.sItemValue;
                            }
                        }
                    }

                    // Mirror mode never drops items, so every stored footer line prints.
                    if ((iThisCol == 1) && (iItemDigitsLen == 0) && (prnSet.iAutoWordrap == 1) && !isMirror)
                    {

                    }
                    else
                    {
                        sValueStr = sRealStr;
                        // Delimiter and line-break items are split on BlankStr instead of being
                        // wrapped to the column width, so their text is used without padding.
                        if (prnSet.sItemName == myResourcesService.PrnDelim)
                        {
                            // For the delimiter, the text is split at each BlankStr, and each
                            // resulting piece becomes one line of this column.
                            lineList = SplitStrBySpecItem(sValueStr, myResourcesService.BlankStr);
                        }
                        else if (prnSet.sItemName == myResourcesService.PrnCRN)
                        {
                            // The line-break item is handled the same way as the delimiter.
                            lineList = SplitStrBySpecItem(sValueStr, myResourcesService.BlankStr);
                        }
                        else
                        {
                            #region 打印换行修改切换为换行方式进行
                            // Other footer items go through the same fit-then-split steps as
                            // header and detail items.
                            StrSubLineProcess(sValueStr, prnSet.iItemWidth.Value, prnSet.iOverWidth.Value, ref sFormatStr, ref iRealWidth);
                            //2.1取出补空格后的字符串               
                            sValueStr = sFormatStr;
                            //2.2将截列后的补空格后的字符串转换为行列表
                            lineList = SplitStrByLen(sValueStr, prnSet.iItemWidth.Value, prnSet.iPrnAlign.Value);
                        }
                        #endregion

                        //3.处理后的列填充放入一行
                        listALine.Add(lineList);
                        // Width bookkeeping is added even for delimiter items, so padding for
                        // shorter columns still uses this item's configured width.
                        lFormatWidthList.Add(prnSet.iItemWidth.Value);
                        //当前列带换行，如果自动换行，则把下面的所有都放一列，如不自动换行，则把下一个列填充至当前换新行。
                        if (prnSet.iAutoWordrap == 1)
                        {
                            //4.行内拉齐
                            //4.1找到最多行数。
                            bMinRow = 1;
                            //开始行列表
                            for (i = 0; i < iThisCol; i++)
                            {
                                if (listALine[i].Count >= bMinRow)
                                {
                                    bMinRow = listALine[i].Count;
                                }
                            }
                            //4.2行内拉齐
                            for (i = 0; i < iThisCol; i++)
                            {
                                //4.2.1行补空格。
                                bMaxRow = listALine[i].Count - bMinRow;
                                if (bMaxRow < 0)
                                {
                                    for (j = 0; j < (0 - bMaxRow); j++)
                                    {
                                        //4.2.2补空格
                                        listALine[i].Add(inStrR.SubStringByCharRight(lFormatWidthList[i], " "));
                                    }
                                }
                            }
                            //4.3按最多行循环。
                            for (j = 0; j < bMinRow; j++)
                            {
                                sumStr = "";
                                //4.4按列循环行内容。
                                for (i = 0; i < iThisCol; i++)
                                {
                                    sumStr = sumStr + listALine[i][j];
                                }
                                //5.添加到显示行列表
                                lStringWidthList.Add(sumStr);
                                PrnTicketInfo PrnTickInfo = new PrnTicketInfo();
                                PrnTickInfo.sPrnLineStr = sumStr;
                                // Footer lines are never underlined, including the delimiter item,
                                // unlike in the header.
                                PrnTickInfo.iUnderLine = 0;

                                //前端打印单据需要的字体属性
                                PrnTickInfo.iPrnFontNo = prnSet.iPrnFontNo.Value;
                                PrnTickInfo.iSolid = prnSet.iSolid.Value;
                                PrnTickInfo.iHeigtTimes = prnSet.iHeigtTimes.Value;
                                retList.Add(PrnTickInfo);
                            }
                            //处理完换行的行，重新开始行列统计。
                            iThisCol = 0;
                            lStringWidthList.Clear();
                            lFormatWidthList.Clear();
                            listALine.Clear();
                        }
                        iThisCol = iThisCol + 1;
                    }
                }
                #endregion

                #region 非会员提示会员优惠金额
                // The savings hint is printed only for bills without a member, with PrnVipSaleInfo
                // "1" and a positive member discount total. MenberTotalDscAmt must have a value
                // here.
                if (TmpPrnUserDefReceiptInfo.MemberInfo == null && GlobalAppData.SysParainfo.PrnVipSaleInfo == "1")
                {
                    decimal vipDscAmt = TmpPrnUserDefReceiptInfo.MenberTotalDscAmt.Value;
                    // A member discount of zero or below prints no hint at all.
                    if (vipDscAmt > Decimal.Zero)
                    {
                        List<string> tipLineList = new List<string>();
                        int iTipWidth = 1;
                        // For example, if GetLinePrnCharNum returns 32 for this width, the hint is
                        // wrapped at 28 characters.
                        if (iEndPrnType == 1)
                        {
                            // Converts the grid width to a character count for font 12 and keeps 4
                            // characters of margin. Results of 0 or less become 2 so the split
                            // below has a usable width.
                            iTipWidth = GetLinePrnCharNum(iEndSumWidth, 12, false, true) - 4;
                        }
                        else
                        {
                            iTipWidth = GetLinePrnCharNum(iEndSumWidth, 12, false, false) - 4;
                        }
                        if (iTipWidth <= 0)
                        {
                            iTipWidth = 2;
                        }
                        // The tip text is split with alignment 0 at the computed width, and the
                        // pieces are then recentred one by one.
                        tipLineList = SplitStrByLen(myResourcesService.PrnVipSaleTip, iTipWidth, 0);
                        foreach (string tipLine in tipLineList)
                        {
                            // Blank wrapped pieces are skipped so the hint never adds empty lines.
                            if (!string.IsNullOrWhiteSpace(tipLine))
                            {
                                PrnTicketInfo tipInfo = new PrnTicketInfo();
                                // Trailing padding is trimmed before centring so each piece is
                                // centred on its visible text.
                                tipInfo.sPrnLineStr = tipLine.TrimEnd().SubStringByCharCenter(iTipWidth, " ", 1);
                                tipInfo.iUnderLine = 0;
                                // Hint lines use font 12 with iSolid 1. Font 12 is also the font
                                // passed when computing their width, so the wrap width matches the
                                // print font.
                                tipInfo.iPrnFontNo = 12;
                                tipInfo.iSolid = 1;
                                retList.Add(tipInfo);
                            }
                        }
                        // The amount is always shown with two decimals, between the configured
                        // before and after texts.
                        string sVipDscLine = myResourcesService.PrnVipSaleDscBefore + vipDscAmt.ToString("F2") + myResourcesService.PrnVipSaleDscAfter;
                        PrnTicketInfo vipDscInfo = new PrnTicketInfo();
                        // The savings line is centred at the same width as the tip lines so that
                        // they line up.
                        vipDscInfo.sPrnLineStr = sVipDscLine.SubStringByCharCenter(iTipWidth, " ", 1);
                        vipDscInfo.iUnderLine = 0;
                        vipDscInfo.iPrnFontNo = 12;
                        vipDscInfo.iSolid = 1;
                        retList.Add(vipDscInfo);
                    }
                }
                #endregion

            }
            catch (System.Exception ex)
            {
                // Errors are only logged. The caller receives the lines built before the failure
                // and cannot tell that the receipt is incomplete.
                LogHelper.NotesToFile("打印模板行列表生成异常：" + ex.Message);
            }


            // On normal completion the list holds header, detail, footer and hint lines, in that
            // order.
            return retList;
        }

        #endregion
    }
}
