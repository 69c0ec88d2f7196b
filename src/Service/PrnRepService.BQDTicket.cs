/*
 * Turns a receipt object and lists of configured print items into an ordered list of PrnTicketInfo
 * lines, one for each physical line of a label. For each header and footer item it fills in
 * sItemValue from the receipt, optionally prefixes a caption, and splits the text into pieces no
 * wider than the item's width. Items are gathered as side-by-side columns until an item with
 * iAutoWordrap == 1 closes the row. The row is then padded so every column has the same number of
 * lines, and the pieces are joined left to right into lines that take their font settings from the
 * closing item. The item objects passed in are changed in place, and any exception is logged and
 * answered with the lines built up to that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using System.Drawing;

namespace ZalroDex.Service
{
    public partial class PrnRepService
    {
        //标签打印
        /// <summary>
        /// 标签打印
        /// </summary>
        public static List<PrnTicketInfo> MakeBQDTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList, PrnUserDefReceiptInfo TmpPrnUserDefReceiptInfo, int iCurrRecNo, bool isPrePrint)
        {
            // Gathers every output line in order. It is returned on both the normal path and the
            // exception path, so a failure part way through yields a shorter list rather than
            // null.
            List<PrnTicketInfo> returnList = new List<PrnTicketInfo>();
            try
            {               
                //当前行位置
                int iLen = 1, iRecNo = 1;
                // Receives the processed text from StrSubLineProcess. This is the string that
                // SplitStrByLen cuts into width-sized pieces.
                string tmpItemName = "";
                // Holds the full text of the current item, with its optional caption, before any
                // splitting. It is reset at the start of each header and footer item so no text
                // from the previous item carries over.
                string tmpItemValue = "";
                double yMoveLen = 0, xMoveLen = 0;
                //标识是否打印收据
                bool isPrnSJBB = false;

                Brush brush = new SolidBrush(Color.Black);
                Pen pen = new Pen(Color.Black);
                Point drawPoint = new Point(10, 10);
                StringFormat sfLeft = new StringFormat { LineAlignment = StringAlignment.Near, Alignment = StringAlignment.Near };
                StringFormat sfCenter = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
                StringFormat sfRight = new StringFormat { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Far };
                List<string> lsItemValue = new List<string>();
                // Holds one list of text pieces per column in the row being built, in the order
                // the items appeared. Entry k holds the lines of the k-th item since the last
                // row-closing item.
                List<List<string>> lsDriverList = new List<List<string>>();
                List<string> lsPrnStr = new List<string>();
                // Runs parallel to lsDriverList and keeps each column's iItemWidth. It is used to
                // size the filler pieces that pad shorter columns.
                List<int> lsWidth = new List<int>();
                List<int> lsPrintWidth = new List<int>();

                // Set when a row closes to the largest line count among its columns, with a floor
                // of 1. For example, columns with 2 and 3 pieces give 3.
                int iSubCount_Max = 1;
                // Counts the columns in the current row, including the item being processed. Right
                // after an Add it equals lsDriverList.Count, which is why the row loops can index
                // lsDriverList[0 .. iSubCount-1].
                int iSubCount = 1;
                int iSub = 1;
                // Becomes 1 when the current item's value is non-blank and 0 when it is blank. In
                // the self-service mode it is never recomputed and stays at its initial 0.
                int wFlg = 0;

                // The filler pieces that pad short columns are built from this empty string and
                // each column's width.
                string sAddStrLine = "";
                string sPrnStr = "";

                lsItemValue.Clear();
                lsDriverList.Clear();
                lsPrnStr.Clear();
                lsWidth.Clear();
                lsPrintWidth.Clear();

                // A missing receipt returns null instead of an empty list, so callers must handle
                // both null and a possibly empty list.
                if (TmpPrnUserDefReceiptInfo == null)
                {
                    return null;
                }

                // Only an exact match of BillNo against this literal switches on the mode where
                // items print their preset sItemValue. In that mode the receipt fields are not
                // read by the header and footer switches.
                if (TmpPrnUserDefReceiptInfo.BillNo == "自助点餐单")
                {
                    isPrnSJBB = true;
                }
                #region 表头
                // A null PrnHeadList makes this foreach throw. The catch then returns the
                // still-empty list.
                foreach (PrnItemSet TmpItemSet in PrnHeadList)
                {
                    tmpItemValue = "";
                    // In this mode the item's own sItemValue is used as-is, apart from the numeric
                    // formatting, and only the caption rules are applied.
                    if (isPrnSJBB)
                    {
                        if (TmpItemSet.iItemValueType == 1)
                        {
                            // This writes the formatted value back into the item. Passing the same
                            // item list in again formats the already formatted value a second
                            // time.
                            TmpItemSet.sItemValue = GetFormatQty((int)TmpItemSet.iItemDigits, TmpItemSet.sItemValue);
                        }
                        // An iItemNamePrnYN of 0 prints the bare value. Any other value adds
                        // sUserDefStr as a caption, but only when that caption is not blank.
                        if (TmpItemSet.iItemNamePrnYN == 0)
                        {
                            tmpItemValue = TmpItemSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr))
                            {
                                tmpItemValue = TmpItemSet.sItemValue;
                            }
                            else
                            {
                                tmpItemValue = TmpItemSet.sUserDefStr + "： " + TmpItemSet.sItemValue;
                            }

                        }
                        // For this item the caption rule is overridden. The text becomes
                        // sUserDefStr alone when it is set and the raw value otherwise, so no
                        // "caption： value" form is produced.
                        if (TmpItemSet.sItemName == "门店名称")
                        {
                            tmpItemValue = string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr) ? TmpItemSet.sItemValue : TmpItemSet.sUserDefStr;
                        }
                    }
                    else
                    {
                        // Each case overwrites sItemValue on the caller's PrnItemSet object. The
                        // lists therefore carry this receipt's values after the call. Item names
                        // that match no case keep whatever value they already held.
                        switch (TmpItemSet.sItemName)
                        {
                            case "营业厅名称":
                                // A non-blank sUserDefStr replaces the value itself. Because of
                                // the later override for "门店名称", this text prints without a
                                // caption.
                                TmpItemSet.sItemValue = string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr) ? TmpItemSet.sItemValue : TmpItemSet.sUserDefStr;
                                break;
                            case "门店名称":
                                TmpItemSet.sItemValue = string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr) ? TmpItemSet.sItemValue : TmpItemSet.sUserDefStr;
                                break;
                            case "商户名称":
                                // Uses the configured NoteTitle when it is set, and otherwise
                                // falls back to the logged-in store name from BaseService.
                                TmpItemSet.sItemValue = string.IsNullOrWhiteSpace(BaseStaticDatas.SysParainfo.NoteTitle) ? BaseService.GetLoginStoreName() : BaseStaticDatas.SysParainfo.NoteTitle;
                                break;
                            case "餐台号":
                                // Several cases read through saleMasterInfo. If that object is
                                // null, a NullReferenceException ends the build through the catch,
                                // with only the lines produced so far.
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.TableNo;
                                break;
                            case "价签单编码":
                                if (TmpPrnUserDefReceiptInfo != null)
                                {
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.BQDSerialNo;
                                }
                                else
                                {
                                    TmpItemSet.sItemValue = "999999999";
                                }
                                break;
                            case "餐台名称":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.TableName;
                                break;
                            case "就餐人数":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.PersonNum + "";
                                break;
                            case "服务员名称":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.WaiterName;
                                break;
                            case "下单时间":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.CreateTime + "";
                                break;
                            case "买单时间":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.PayTime;
                                break;
                            case "买单金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.RRAmt + "";
                                break;
                            case "流水单号":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.BillNo;
                                break;
                            case "订单号":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.ordernumber;
                                break;
                            case "操作员代码":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.OperCode;
                                break;
                            case "操作员名称":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.OperName;
                                break;
                            case "出餐时间":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleMinutes + "";
                                break;
                            case "自取人":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.ToGoCustomer;
                                break;
                            case "联系电话":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.ToGoTel;
                                break;
                            case "地址":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.ToGoAddress;
                                break;
                            case "取餐号":
                                TmpItemSet.sItemValue = "";
                                // A TakeOutSort of 0 leaves the value empty. Otherwise TakeOut
                                // values 1, 2 and 3 each add a different bracketed prefix and the
                                // "号" suffix, and any other TakeOut value also leaves it empty.
                                // For example, TakeOut 3 with TakeOutSort 15 gives "[外卖] 15号".
                                if (TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort != 0)
                                {
                                    switch (TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOut)
                                    {
                                        case 3:
                                            TmpItemSet.sItemValue = "[外卖] " + TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort + "号";
                                            break;
                                        case 2:
                                            TmpItemSet.sItemValue = "[自取] " + TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort + "号";
                                            break;
                                        case 1:
                                            TmpItemSet.sItemValue = "[外带] " + TmpPrnUserDefReceiptInfo.saleMasterInfo.TakeOutSort + "号";
                                            break;
                                    }
                                }
                                break;
                            case "备注信息":
                                // PrintRemark takes priority. Remark is used only when PrintRemark
                                // is null, empty or whitespace.
                                if (string.IsNullOrWhiteSpace(TmpPrnUserDefReceiptInfo.saleMasterInfo.PrintRemark))
                                {
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.Remark;
                                }
                                else
                                {
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.saleMasterInfo.PrintRemark;
                                }
                                break;
                            case "品名":
                                // The product-level items read SaleDetailList[iCurrRecNo], which
                                // is the one sale line this label describes. An index outside the
                                // list throws, and the catch returns the header lines built so
                                // far.
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].ProductName;
                                break;
                            case "商品编码":
                                TmpItemSet.sItemValue = "";
                                break;
                            case "单位":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].Unit;
                                break;
                            case "营业金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].PriceOrg + "";
                                break;
                            case "实收金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].Price + "";
                                break;
                            // The label count is forced to plain text, so GetFormatQty below does
                            // not reformat it.
                            case "总价签份数":
                                TmpItemSet.iItemValueType=0;
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.BQDAmount;
                                break;
                            case "加料做法":
                                TmpItemSet.sItemValue = "";
                                // When SaleMemoList is null, the value stays empty. Otherwise the
                                // memo entries are joined with "@", and an entry whose Price is
                                // above zero gets that price with two decimals in parentheses. For
                                // example, memos X priced 2.5 and Y with no price give
                                // "X(2.50)@Y".
                                if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].SaleMemoList != null)
                                {
                                    string memoStr = "";
                                    foreach (saleMemoInfo memoInfo in TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].SaleMemoList)
                                    {
                                        if (memoInfo.Price != null && memoInfo.Price > 0)
                                        {
                                            memoStr = memoStr + memoInfo.MemoNameWithQty + "(" + memoInfo.Price.Value.ToString("0.00") + ")" + "@";
                                        }
                                        else
                                        {
                                            memoStr = memoStr + memoInfo.MemoNameWithQty + "@";
                                        }

                                    }
                                    // This removes the trailing "@". The Count check keeps
                                    // Substring from being called with length -1 on an empty
                                    // string when the list exists but has no entries.
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCurrRecNo].SaleMemoList.Count > 0)
                                    {
                                        memoStr = memoStr.Substring(0, memoStr.Length - 1);
                                    }

                                    TmpItemSet.sItemValue = memoStr;
                                }
                                break;

                        }
                        // Only items typed as numeric (iItemValueType == 1) are passed through
                        // GetFormatQty, together with their iItemDigits.
                        if (TmpItemSet.iItemValueType == 1)
                        {
                            TmpItemSet.sItemValue = GetFormatQty((int)TmpItemSet.iItemDigits, TmpItemSet.sItemValue);
                        }
                        // The blank test runs after formatting, so it reflects the text that will
                        // actually print.
                        if (string.IsNullOrWhiteSpace(TmpItemSet.sItemValue))
                        {
                            wFlg = 0;
                        }
                        else
                        {
                            wFlg = 1;
                        }

                        // Same caption rule as the self-service path. For example, a caption
                        // "Table" with value "A12" becomes "Table： A12", using a full-width colon
                        // and a space.
                        if (TmpItemSet.iItemNamePrnYN == 0)
                        {
                            tmpItemValue = TmpItemSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr))
                            {
                                tmpItemValue = TmpItemSet.sItemValue;
                            }
                            else
                            {
                                tmpItemValue = TmpItemSet.sUserDefStr + "： " + TmpItemSet.sItemValue;
                            }
                        }
                        // Applied after the caption step, so for "门店名称" it replaces any "caption：
                        // value" text built just above.
                        if (TmpItemSet.sItemName == "门店名称")
                        {
                            tmpItemValue = string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr) ? TmpItemSet.sItemValue : TmpItemSet.sUserDefStr;
                        }
                    }

                    // A blank item that would start a new row and also close it on its own
                    // (iAutoWordrap == 1 with iSubCount == 1) is skipped, so no empty line is
                    // printed. Blank items inside a multi-column row are kept so the other columns
                    // stay aligned. The !isPrnSJBB test matters because wFlg stays 0 in that mode,
                    // and without the test such items would always be skipped there.
                    if (iSubCount == 1 && wFlg == 0 && TmpItemSet.iAutoWordrap == 1 && !isPrnSJBB)
                    {
                        continue;
                    }

                    string iValue = tmpItemValue;
                    // StrSubLineProcess reads the value with the item's width and overflow settings and writes
                    // the result into tmpItemName and iLen. Only tmpItemName is used afterwards,
                    // as the text that gets split into width-sized pieces.
                    StrSubLineProcess(iValue, (int)TmpItemSet.iItemWidth, (int)TmpItemSet.iOverWidth, ref tmpItemName, ref iLen);
                   
                    // Returns the item's text as a list of pieces sized to iItemWidth and placed
                    // according to iPrnAlign. Each piece becomes one physical line of this column.
                    lsItemValue = SplitStrByLen(tmpItemName, (int)TmpItemSet.iItemWidth, (int)TmpItemSet.iPrnAlign);
                    // The item becomes the next column of the current row. Nothing is written to
                    // returnList until an item with iAutoWordrap == 1 closes the row.
                    lsDriverList.Add(lsItemValue);
                    lsWidth.Add((int)TmpItemSet.iItemWidth);

                    // An item with iAutoWordrap == 1 closes the row. All columns gathered since
                    // the previous closing item, including this one, are merged into output lines
                    // here.
                    if (TmpItemSet.iAutoWordrap == 1)
                    {
                        // Finds the tallest column. The test !(Count < max) raises the maximum
                        // whenever a column is at least as tall, and starting at 1 means a row
                        // always gives at least one line, even when every column is empty.
                        iSubCount_Max = 1;
                        for (int s = 0; s < iSubCount; s++)
                        {
                            if (!(lsDriverList[s].Count < iSubCount_Max))
                            {
                                iSubCount_Max = lsDriverList[s].Count;
                            }
                        }
                        // Pads shorter columns with filler pieces until each has iSubCount_Max
                        // entries, so that the indexing lsDriverList[j][i] below never goes out of
                        // range. For example, columns with 1 and 3 pieces get 2 fillers on the
                        // first column.
                        for (int i = 0; i < iSubCount; i++)
                        {
                            iSub = lsDriverList[i].Count - iSubCount_Max;
                            if (iSub < 0)
                            {
                                for (int j = 0; j < 0 - iSub; j++)
                                {
                                    lsDriverList[i].Add(sAddStrLine.SubStringByCharRight(lsWidth[i])); //对齐；右-左-自动填充，不打印；
                                }
                            }
                        }
                        // Line i of the output is the i-th piece of every column joined left to
                        // right. A row of columns with 2 and 3 pieces therefore yields 3
                        // PrnTicketInfo lines.
                        for (int i = 0; i < iSubCount_Max; i++)
                        {
                            sPrnStr = "";
                            for (int j = 0; j < iSubCount; j++)
                            {
                                sPrnStr += lsDriverList[j][i];
                            }
                            lsPrnStr.Add(sPrnStr);

                            //新增返回明细，用于标签套打
                            PrnTicketInfo prnLine = new PrnTicketInfo();
                            prnLine.sPrnLineStr = sPrnStr;
                            // Underline, font, bold and height come only from the item that closed
                            // the row. The other columns on the same line take these settings from
                            // it, and only "商户名称" gets underlined.
                            prnLine.iUnderLine = TmpItemSet.sItemName == "商户名称" ? 1 : 0;
                            prnLine.iPrnFontNo = (int)TmpItemSet.iPrnFontNo;
                            prnLine.iSolid = (int)TmpItemSet.iSolid;
                            prnLine.iHeigtTimes = (int)TmpItemSet.iHeigtTimes;
                            returnList.Add(prnLine);
                        }
                        // Setting the counter to 0 and clearing the buffers, followed by the
                        // increment below, makes the next item start a fresh row with iSubCount ==
                        // 1.
                        iSubCount = 0;
                        lsWidth.Clear();
                        lsPrintWidth.Clear();
                        lsDriverList.Clear();
                    }

                    iSubCount++;
                }
                // Any columns still pending after the last header item are discarded here without
                // printing. Header rows therefore appear only when an item with iAutoWordrap == 1
                // closes them.
                lsDriverList.Clear();
                lsPrnStr.Clear();
                lsWidth.Clear();
                lsPrintWidth.Clear();
                #endregion
                #region 表身
                iSubCount = 1;
                iRecNo = 0;
                for (int iCount = iRecNo; iCount < iRecNo; iCount++)
                {
                    foreach (PrnItemSet TmpItemSet in PrnMiddList)
                    {
                        if (!isPrnSJBB)
                        {
                            switch (TmpItemSet.sItemName)
                            {
                                case "序号":
                                    TmpItemSet.sItemValue = (iCount + 1) + "";
                                    break;
                                case "品名":
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].ProductName;
                                    break;
                                case "数量":
                                    if (BaseStaticDatas.SysParainfo.PrnMoneyByShiJin == "Y")
                                    {
                                        if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].EditNumFlag == 1)
                                        {
                                            TmpItemSet.sItemValue = System.Math.Round(Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Qty) * 2, 2).ToString();
                                        }
                                        else
                                        {
                                            TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Qty) + "";
                                        }
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Qty) + "";
                                    }
                                    break;
                                case "单位":
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Unit;
                                    break;
                                case "实退金额":
                                    if (BaseStaticDatas.SysParainfo.ReceiptNoPrnRet == "Y")
                                    {
                                        TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].RRAmt + "";
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].RRAmt) + "";
                                    }
                                    break;
                                case "营业金额":
                                    if (BaseStaticDatas.SysParainfo.PrnMoneyByShiJin == "Y")
                                    {
                                        if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].EditNumFlag == 1)
                                        {
                                            if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SpecpriceFlag == 1 ||
                                                TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PromFlag == 1)
                                            {
                                                TmpItemSet.sItemValue = System.Math.Round(Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price) / 2, 2).ToString();
                                            }
                                            else
                                            {
                                                TmpItemSet.sItemValue = System.Math.Round(Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg) / 2, 2).ToString();
                                            }
                                        }
                                        else
                                        {
                                            if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SpecpriceFlag == 1 ||
                                                TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PromFlag == 1)
                                            {
                                                TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price) + "";
                                            }
                                            else
                                            {
                                                TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg) + "";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SpecpriceFlag == 1 ||
                                            TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PromFlag == 1)
                                        {
                                            TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price) + "";
                                        }
                                        else
                                        {
                                            TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg) + "";
                                        }
                                    }
                                    break;
                                case "实收金额":
                                    if (BaseStaticDatas.SysParainfo.PrnMoneyByShiJin == "Y")
                                    {
                                        if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].EditNumFlag == 1)
                                        {
                                            TmpItemSet.sItemValue = System.Math.Round(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price / 2, 2).ToString();
                                        }
                                        else
                                        {
                                            TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price + "";
                                        }
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = Math.Abs(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price) + "";
                                    }
                                    break;
                                case "营业单价":
                                    if (BaseStaticDatas.SysParainfo.PrnMoneyByShiJin == "Y")
                                    {
                                        if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].EditNumFlag == 1)
                                        {
                                            TmpItemSet.sItemValue = System.Math.Round(TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg / 2, 2).ToString();
                                        }
                                        else
                                        {
                                            TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg + "";
                                        }
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg + "";
                                    }
                                    break;
                                case "一口价":
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].CurFlag == 1 || TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SpecpriceFlag == 1)
                                    {
                                        TmpItemSet.sItemValue = (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price == 0 ? TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg + "" : TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Price + "");
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].MPrice == 0 ? TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].PriceOrg + "" : TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].MPrice + "");
                                    }
                                    break;
                                case "加料做法":
                                    TmpItemSet.sItemValue = "";
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SaleMemoList != null)
                                    {
                                        string memoStr = "";
                                        foreach (saleMemoInfo memoInfo in TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SaleMemoList)
                                        {
                                            if (memoInfo.Price != null && memoInfo.Price > 0)
                                            {
                                                memoStr = memoStr + "\t" + memoInfo.MemoNameWithQty + "\t" + $"{memoInfo.Price:0.00}" + "\t";
                                            }
                                            else
                                            {
                                                memoStr = memoStr + "\t" + memoInfo.MemoNameWithQty + "\t";
                                            }
                                        }
                                        if (TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].SaleMemoList.Count > 0)
                                        {
                                            memoStr = memoStr.Substring(0, memoStr.Length - 1);
                                        }
                                        TmpItemSet.sItemValue = memoStr;
                                    }
                                    break;
                                case "折扣":
                                    int iDiscount = TmpPrnUserDefReceiptInfo.SaleDetailList[iCount].Discount;
                                    if (iDiscount == 100)
                                    {
                                        TmpItemSet.sItemValue = "";
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = iDiscount.ToString().Trim() + "折";
                                    }
                                    break;
                            }
                        }

                        if (TmpItemSet.iItemValueType == 1)
                        {
                            TmpItemSet.sItemValue = GetFormatQty((int)TmpItemSet.iItemDigits, TmpItemSet.sItemValue);
                        }
                        if (string.IsNullOrWhiteSpace(TmpItemSet.sItemValue))
                        {
                            wFlg = 0;
                        }
                        else
                        {
                            wFlg = 1;
                        }

                        tmpItemValue = TmpItemSet.sItemValue;

                        if (iSubCount == 1 && wFlg == 0 && TmpItemSet.iAutoWordrap == 1 && !isPrnSJBB)
                        {
                            continue;
                        }

                        string iValue = tmpItemValue;
                        StrSubLineProcess(iValue, (int)TmpItemSet.iItemWidth, (int)TmpItemSet.iOverWidth, ref tmpItemName, ref iLen);
                        lsItemValue = SplitStrByLen(tmpItemName, (int)TmpItemSet.iItemWidth, (int)TmpItemSet.iPrnAlign);

                        lsDriverList.Add(lsItemValue);
                        lsWidth.Add((int)TmpItemSet.iItemWidth);
                        if (TmpItemSet.iAutoWordrap == 1)
                        {
                            iSubCount_Max = 1;
                            for (int s = 0; s < iSubCount; s++)
                            {
                                if (!(lsDriverList[s].Count < iSubCount_Max))
                                {
                                    iSubCount_Max = lsDriverList[s].Count;
                                }
                            }

                            for (int i = 0; i < iSubCount; i++)
                            {
                                iSub = lsDriverList[i].Count - iSubCount_Max;
                                if (iSub < 0)
                                {
                                    for (int j = 0; j < 0 - iSub; j++)
                                    {
                                        lsDriverList[i].Add(sAddStrLine.SubStringByCharRight(lsWidth[i])); //对齐；右-左-自动填充，不打印；
                                    }
                                }
                            }
                            for (int i = 0; i < iSubCount_Max; i++)
                            {
                                sPrnStr = "";
                                for (int j = 0; j < iSubCount; j++)
                                {
                                    sPrnStr += lsDriverList[j][i];
                                }
                                lsPrnStr.Add(sPrnStr);

                                //新增返回明细，用于标签套打
                                PrnTicketInfo prnLine = new PrnTicketInfo();
                                prnLine.sPrnLineStr = sPrnStr;
                                prnLine.iUnderLine = 0;
                                prnLine.iPrnFontNo = (int)TmpItemSet.iPrnFontNo;
                                prnLine.iSolid = (int)TmpItemSet.iSolid;
                                prnLine.iHeigtTimes = (int)TmpItemSet.iHeigtTimes;
                                returnList.Add(prnLine);
                            }
                            iSubCount = 0;
                            lsWidth.Clear();
                            lsPrintWidth.Clear();
                            lsDriverList.Clear();
                        }

                        iSubCount++;
                    }
                }
                // Empties the row buffers and resets the column counter to 1, so the footer starts
                // a new row no matter what came before.
                lsDriverList.Clear();
                lsPrnStr.Clear();
                lsWidth.Clear();
                lsPrintWidth.Clear();
                iSubCount = 1;
                #endregion
                #region 表尾
                // With no footer list, the call returns just the lines built so far.
                if (PrnEndList == null)
                {
                    return returnList;
                }

                // Footer items follow the same column and row rules as the header. The differences
                // are the caption separator, zero numeric values treated as blank, and the two
                // items split on a marker character.
                foreach (PrnItemSet TmpItemSet in PrnEndList)
                {
                    tmpItemValue = "";
                    // In the self-service mode the preset value is used, and the caption uses a
                    // full-width colon with no following space. wFlg is left unchanged here as
                    // well.
                    if (isPrnSJBB)
                    {
                        if (TmpItemSet.iItemValueType == 1)
                        {
                            TmpItemSet.sItemValue = GetFormatQty((int)TmpItemSet.iItemDigits, TmpItemSet.sItemValue);
                        }
                        if (TmpItemSet.iItemNamePrnYN == 0)
                        {
                            tmpItemValue = TmpItemSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr))
                            {
                                tmpItemValue = TmpItemSet.sItemValue;
                            }
                            else
                            {
                                tmpItemValue = TmpItemSet.sUserDefStr + "：" + TmpItemSet.sItemValue;
                            }

                        }
                    }
                    else
                    {
                        // As in the header, each case overwrites sItemValue on the caller's item.
                        // Item names without a case keep their existing value.
                        switch (TmpItemSet.sItemName)
                        {
                            // These two items are always blanked in the footer. With iAutoWordrap
                            // == 1 and no preceding columns they are then skipped completely.
                            case "折扣":
                                TmpItemSet.sItemValue = "";
                                break;
                            case "折让率":
                                TmpItemSet.sItemValue = "";
                                break;
                            case "原始总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.OriginalTotalAmt + "";
                                break;
                            case "退货总金额":
                                // When ReceiptNoPrnRet is "Y", the return total is blanked and so
                                // is normally not printed. Any other setting prints RetTotalAmt.
                                if (BaseStaticDatas.SysParainfo.ReceiptNoPrnRet == "Y")
                                {
                                    TmpItemSet.sItemValue = "";
                                }
                                else
                                {
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.RetTotalAmt + "";
                                }
                                break;

                            case "营业总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.TotalAmt + "";
                                break;
                            case "订货折扣总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MenberTotalDscAmt + "";
                                break;
                            case "员工销售总额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.PersonSaleAmt + "";
                                break;
                            case "赠送总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.PresentAmt + "";
                                break;
                            case "折扣总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.DscAmt + "";
                                break;
                            case "抹零总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.DecAmt + "";
                                break;
                            case "其他总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.OtherAmt + "";
                                break;
                            case "汇总折扣总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.ReportTotalDscAmt + "";
                                break;
                            case "实收总金额":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.RRAmt + "";
                                break;
                            case "支付方式":
                                // Accessing Count requires SalePayWayList to be non-null. A null
                                // list throws and ends the build through the catch.
                                if (TmpPrnUserDefReceiptInfo.SalePayWayList.Count > 0)
                                {
                                    string payStr = "";
                                    foreach (var payInfo in TmpPrnUserDefReceiptInfo.SalePayWayList)
                                    {
                                        // Each payment is put in front of the text built so far,
                                        // so the lines come out in reverse list order. A change
                                        // line is put in front of its own payment. For example,
                                        // Cash 100 with change 20 followed by Card 50 gives "Card:
                                        // 50", then "找零 20", then "Cash: 100", each ending in
                                        // "\r\n".
                                        payStr = payInfo.PayName + ": " + payInfo.PayAmt + "\r\n" + payStr;
                                        if (payInfo.ChangeAmt > 0)
                                        {
                                            payStr = "找零 " + payInfo.ChangeAmt + "\r\n" + payStr;
                                        }
                                    }
                                    TmpItemSet.sItemValue = payStr;
                                }
                                else
                                {
                                    TmpItemSet.sItemValue = "";
                                }
                                break;
                            case "会员卡号":
                                // Every member field is blank when MemberInfo is null. The card
                                // number is passed through LptControl.GetxxxString before it is
                                // printed.
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? LptControl.GetxxxString(TmpPrnUserDefReceiptInfo.MemberInfo.CardNo) : "";
                                break;
                            case "姓名":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.CardName : "";
                                break;
                            case "会员等级":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo != null ? TmpPrnUserDefReceiptInfo.MemberInfo.TypeName : "";
                                break;
                            case "当前积分":
                                // The points value comes from the receipt's
                                // MemberCurrentSalePoint, not from MemberInfo. MemberInfo is only
                                // used to decide whether anything prints.
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberCurrentSalePoint + "";
                                break;
                            case "当前储值":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberInfo.NowMoney + "";
                                break;
                            case "当前赠送":
                                TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MemberInfo == null ? "" : TmpPrnUserDefReceiptInfo.MemberInfo.NowZF + "";
                                break;
                            case "赠送断码":
                                TmpItemSet.sItemValue = "000000";
                                break;
                            case "退货品名统计":
                                {
                                    // Groups the sale lines by ProductName and sums their RRAmt.
                                    // Only groups whose name exactly matches a product type Name
                                    // are printed, newest group first, with two decimals. For
                                    // example, lines A 10, A 5 and B 3, with only a type named A,
                                    // give "A: 15.00\r\n".
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList.Count > 0)
                                    {
                                        string retProdStr = "";
                                        //检索所有类别
                                        List<typeInfo> allTypes = DbService.QueryProductType(GlobalData.StoreID).ToList();


                                        var details = from detail in TmpPrnUserDefReceiptInfo.SaleDetailList
                                                      group detail by detail.ProductName into g
                                                      select new
                                                      {
                                                          sTyp = g.Key,
                                                          Amt = g.Sum(item => item.RRAmt)
                                                      };
                                        if (details != null)
                                        {
                                            foreach (var detailItem in details.ToList())
                                            {
                                                // A group whose name matches no type is skipped
                                                // silently, so it contributes nothing to the text.
                                                var currType = allTypes.FirstOrDefault(item => item.Name == detailItem.sTyp);
                                                if (currType == null)
                                                {
                                                    continue;
                                                }

                                                // Prepending reverses the order of the groups and
                                                // leaves a trailing "\r\n" on the last line.
                                                retProdStr = currType.Name + ": " + detailItem.Amt.ToString("0.00") + "\r\n" + retProdStr;
                                            }
                                        }
                                        TmpItemSet.sItemValue = retProdStr;
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = "";
                                    }
                                    break;
                                }
                            case "多折扣和折让信息":
                                {
                                    // Prints a single discount only when every sale line with
                                    // Discount other than 100 shares the same value. For example,
                                    // discounts 100, 88 and 88 give "88折", while 88 and 90
                                    // together, or all lines at 100, give an empty value.
                                    if (TmpPrnUserDefReceiptInfo.SaleDetailList.Count > 0)
                                    {
                                        int iDisCountMax = 0, iDisCountMin = 0;
                                        // FindAll returns an empty list rather than null when
                                        // nothing matches, so the Count test is what decides this
                                        // case.
                                        List<saleDetailInfo> foidDisList = TmpPrnUserDefReceiptInfo.SaleDetailList.FindAll(item => item.Discount != 100);
                                        if (foidDisList != null && foidDisList.Count() > 0)
                                        {
                                            iDisCountMax = foidDisList.Max(item => item.Discount);
                                            iDisCountMin = foidDisList.Min(item => item.Discount);
                                        }
                                        if (foidDisList != null && foidDisList.Count() > 0 && iDisCountMax == iDisCountMin && iDisCountMax != 100)
                                        {
                                            TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.SaleDetailList.Min(item => item.Discount) + "折";
                                        }
                                        else
                                        {
                                            TmpItemSet.sItemValue = "";
                                        }
                                    }
                                    else
                                    {
                                        TmpItemSet.sItemValue = "";
                                    }
                                    break;
                                }
                            case "服务费金额":
                                // ServiceAmt is nullable. Both null and zero produce an empty
                                // value, which lets the blank-skip rule drop the line.
                                if (TmpPrnUserDefReceiptInfo.ServiceAmt != null && TmpPrnUserDefReceiptInfo.ServiceAmt != 0)
                                {
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.ServiceAmt + "";
                                }
                                else
                                {
                                    TmpItemSet.sItemValue = "";
                                }
                                break;
                            case "最小差额现金差价":
                                // Uses the same null-or-zero blanking as the service amount.
                                if (TmpPrnUserDefReceiptInfo.MinSaleDiffAmt != null && TmpPrnUserDefReceiptInfo.MinSaleDiffAmt != 0)
                                {
                                    TmpItemSet.sItemValue = TmpPrnUserDefReceiptInfo.MinSaleDiffAmt + "";
                                }
                                else
                                {
                                    TmpItemSet.sItemValue = "";
                                }
                                break;


                        }

                        if (TmpItemSet.iItemValueType == 1)
                        {
                            TmpItemSet.sItemValue = GetFormatQty((int)TmpItemSet.iItemDigits, TmpItemSet.sItemValue);
                        }
                        if (string.IsNullOrWhiteSpace(TmpItemSet.sItemValue))
                        {
                            wFlg = 0;
                        }
                        else
                        {
                            // A numeric value equal to zero counts as empty, so zero totals are
                            // hidden. If GetFormatQty leaves a value that is not a decimal
                            // number, Convert.ToDecimal throws, and the catch returns only the
                            // lines built so far.
                            if (TmpItemSet.iItemValueType == 1 && Convert.ToDecimal(TmpItemSet.sItemValue) == 0)
                            {
                                wFlg = 0;
                            }
                            else
                            {
                                wFlg = 1;
                            }
                        }

                        // The footer joins caption and value with a full-width comma instead of
                        // the colon used in the header. For example, "Total" and "12.00" give
                        // "Total，12.00".
                        if (TmpItemSet.iItemNamePrnYN == 0)
                        {
                            tmpItemValue = TmpItemSet.sItemValue;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(TmpItemSet.sUserDefStr))
                            {
                                tmpItemValue = TmpItemSet.sItemValue;
                            }
                            else
                            {
                                tmpItemValue = TmpItemSet.sUserDefStr + "，" + TmpItemSet.sItemValue;
                            }
                        }
                    }
                    // Applies the same skip rule as the header. Because numeric zeros were marked
                    // blank above, a zero total that starts and closes its own row prints nothing.
                    if (iSubCount == 1 && wFlg == 0 && TmpItemSet.iAutoWordrap == 1 && !isPrnSJBB)
                    {
                        continue;
                    }
                    // These two items are split on a marker character ("0" or "8") instead of by
                    // width. StrSubLineProcess and SplitStrByLen are bypassed for them.
                    if (TmpItemSet.sItemName == "线路切除")
                    {
                        lsItemValue = SplitStrBySpecItem(tmpItemValue, "0");
                    }
                    else if (TmpItemSet.sItemName == "打印提示语段1")
                    {
                        lsItemValue = SplitStrBySpecItem(tmpItemValue, "8");
                    }
                    else
                    {
                        string iValue = tmpItemValue;
                        StrSubLineProcess(iValue, (int)TmpItemSet.iItemWidth, (int)TmpItemSet.iOverWidth, ref tmpItemName, ref iLen);
                        lsItemValue = SplitStrByLen(tmpItemName, (int)TmpItemSet.iItemWidth, (int)TmpItemSet.iPrnAlign);
                    }

                    // From here the footer builds columns and rows exactly as the header does. The
                    // difference is that the underline flag is always 0.
                    lsDriverList.Add(lsItemValue);
                    lsWidth.Add((int)TmpItemSet.iItemWidth);
                    // Pending footer columns that are never closed by an item with iAutoWordrap ==
                    // 1 are not printed, because the method returns right after this loop.
                    if (TmpItemSet.iAutoWordrap == 1)
                    {
                        iSubCount_Max = 1;
                        for (int s = 0; s < iSubCount; s++)
                        {
                            if (!(lsDriverList[s].Count < iSubCount_Max))
                            {
                                iSubCount_Max = lsDriverList[s].Count;
                            }
                        }

                        for (int i = 0; i < iSubCount; i++)
                        {
                            iSub = lsDriverList[i].Count - iSubCount_Max;
                            if (iSub < 0)
                            {
                                for (int j = 0; j < 0 - iSub; j++)
                                {
                                    lsDriverList[i].Add(sAddStrLine.SubStringByCharRight(lsWidth[i])); //对齐；右-左-自动填充，不打印；
                                }
                            }
                        }
                        for (int i = 0; i < iSubCount_Max; i++)
                        {
                            sPrnStr = "";
                            for (int j = 0; j < iSubCount; j++)
                            {
                                sPrnStr += lsDriverList[j][i];
                            }
                            lsPrnStr.Add(sPrnStr);
                            //新增返回明细，用于标签套打
                            PrnTicketInfo prnLine = new PrnTicketInfo();
                            prnLine.sPrnLineStr = sPrnStr;
                            prnLine.iUnderLine = 0;
                            prnLine.iPrnFontNo = (int)TmpItemSet.iPrnFontNo;
                            prnLine.iSolid = (int)TmpItemSet.iSolid;
                            prnLine.iHeigtTimes = (int)TmpItemSet.iHeigtTimes;
                            returnList.Add(prnLine);
                        }
                        // This resets the row so that the next footer item begins a new set of
                        // columns.
                        iSubCount = 0;
                        lsWidth.Clear();
                        lsPrintWidth.Clear();
                        lsDriverList.Clear();
                    }

                    iSubCount++;
                }
                #endregion
                // Returns every line built from the header and footer in order. Each PrnTicketInfo
                // carries its text and the closing item's font, bold and height settings.
                return returnList;
            }
            catch (Exception ex)
            {
                // Logs the exception message to a file through FileService and falls through to
                // the return below. No exception reaches the caller.
                FileService.NotesToFile("MakeBQDTickInfo报错->"+ ex.Message);
            }
            // After a failure, this returns the lines completed before the exception, which can be
            // an empty list.
            return returnList;
        }
    }
}
