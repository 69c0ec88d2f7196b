/*
 * Turns a text message from a meal-ordering channel into POS actions and builds the reply lines.
 * MealOrderInfoProcess takes the message as a list of lines. The first four characters of the
 * first line select a branch; the other lines are fixed-column data. Each branch calls
 * MealOrderService, DbService or TableService and returns the header echoed plus one reply string.
 * The login branch saves the sender's code in BaseService.MealOrderLoginCode, and the ordering
 * branch later reads it to stamp each sale line with an operator, so a login message must come
 * first for that to take effect. Any exception drops partial output and returns the header plus a
 * fixed error reply, and the whole handling appears twice, chosen by
 * SysMainInfo.SysParainfo.StartNewBoLiMealOrder.
 */
namespace ZalroDex.Ui.Main
{
    using ZalroDex.Controls;
    using ZalroDex.Entity;
    using ZalroDex.Service;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;

    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// Returns an empty list when sTmpList is null or empty, or when the chosen branch needs a
        /// second line and only one is given. Otherwise the list holds the echoed header line
        /// followed by one reply string. Every branch except the default one needs at least two
        /// lines.
        /// </summary>
        public List<string> MealOrderInfoProcess(List<string> sTmpList)
        {
            // Every branch adds sTmpList[0] before its reply, so the request header always comes
            // back as the first element.
            List<string> list = new List<string>();
            // The flag must equal the text "1" exactly; any other value, including null, takes the
            // else branch, which handles the message in almost the same way.
            if (SysMainInfo.SysParainfo.StartNewBoLiMealOrder == "1")
            {
                // Any exception from parsing, lookups or service calls lands in the catch below,
                // which replaces whatever reply was already built.
                try
                {
                    string ext = "";
                    string tableno = "";
                    string foodno = "";
                    string newtableno = "";
                    string tablenouid = "";
                    string productCode = "";
                    string refundNo = "";
                    string reasonCode = "";
                    string refudreason = "";
                    string qty = "";
                    string memoCodes = "";
                    string pendingMemo = "";
                    string suspendDishType = "0";
                    string openchannel = "";
                    // Only one case runs per call, so count starts at 0 and openchannel starts
                    // empty in every branch. In the loops, count is the line index, and the
                    // !(count < 1) test skips index 0, the header.
                    int count = 0;
                    if ((sTmpList != null) && (sTmpList.Count > 0))
                    {
                        // A header shorter than four characters makes Substring throw, which
                        // produces the error reply from the catch.
                        ext = sTmpList[0].Substring(0, 4).Trim();
                        switch (ext)
                        {
                            case "? rA;Nuluns7}r~L\\e(|(X(})((}|x),{tq,t~(((}}|~{n~x))s(,(v|}&r(L":
                                // Login branch. Without a second line nothing is added, and the
                                // method returns an empty list.
                                if (sTmpList.Count > 1)
                                {
                                    string loginCode = "";
                                    list.Add(sTmpList[0]);
                                    // The second line is split on single spaces, and the second
                                    // token is the login code, so "A 1001 B" gives "1001". Fewer
                                    // than three tokens leaves loginCode empty and keeps the code
                                    // stored by an earlier login.
                                    string[] strArray = sTmpList[1].Split(new char[] { ' ' });
                                    if (strArray.Length > 2)
                                    {
                                        loginCode = strArray[1].Trim();
                                        // Kept in shared static state so that later ordering
                                        // messages can resolve the operator ID from it.
                                        BaseService.MealOrderLoginCode = loginCode;
                                        LogHelper.NotesToFile(";rA?sso]((9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + loginCode);
                                        // From here on, loginCode holds the operator's name, not
                                        // the code, and only the name goes into the reply.
                                        loginCode = DbService.GetOperraterName(loginCode, 0);
                                    }
                                    // An empty or blank name selects the fixed placeholder text.
                                    // Either way the reply is a fixed prefix plus a value passed
                                    // through SubStringByCharLeft with width 8.
                                    if (string.IsNullOrWhiteSpace(loginCode))
                                    {
                                        list.Add(".}'{{y.|=" + StringExtensions.SubStringByCharLeft("/-%qs,{y,{", 8, "u,}3[3|3q%M7t.,M8"));
                                    }
                                    else
                                    {
                                        list.Add(".}'{{y.|=" + StringExtensions.SubStringByCharLeft(loginCode, 8, "u,}3[3|3q%M7t.,M8"));
                                    }
                                }
                                break;
                            // Table-opening branch. In the second line, chars 0-3 are the table
                            // number, chars 5-6 are newtableno and chars 8-12 are tablenouid. A
                            // line shorter than 13 characters makes Substring throw.
                            case "? rA=r(r~Z}r~Tr(x}{3}*,-Lxx|{":
                                if (sTmpList.Count > 1)
                                {
                                    string tableAccount = "";
                                    list.Add(sTmpList[0]);
                                    tableAccount = sTmpList[1];
                                    tableno = tableAccount.Substring(0, 4).Trim();
                                    newtableno = tableAccount.Substring(5, 2).Trim();
                                    tablenouid = tableAccount.Substring(8, 5).Trim();
                                    // This loop only builds openchannel, the data lines joined
                                    // with a separator, for the log entry. It has no effect on the
                                    // service call.
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // mealretstr from MealFounding becomes the reply unchanged;
                                    // unlike the order, refund and settle branches, no separator
                                    // is appended.
                                    MealResult mealResult = MealOrderService.MealFounding(tableno, newtableno, tablenouid, 0);
                                    tableAccount = mealResult.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA?sso]-9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + tableAccount);
                                    list.Add(tableAccount);
                                }
                                break;
                            // Table-change branch. Chars 0-3 of the second line give the table and
                            // chars 8-11 give foodno, so the line needs at least 12 characters.
                            case "? rAw~stu=rLuv((,t{tx|3y{":
                                if (sTmpList.Count > 1)
                                {
                                    string target = "";
                                    list.Add(sTmpList[0]);
                                    target = sTmpList[1];
                                    tableno = target.Substring(0, 4).Trim();
                                    foodno = target.Substring(8, 4).Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // The text returned by MealTableChange is the reply as it
                                    // stands.
                                    MealResult mealResult = MealOrderService.MealTableChange(tableno, foodno);
                                    target = mealResult.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA>>vgwc;9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + target);
                                    list.Add(target);
                                }
                                break;
                            // Ordering branch. The second line serves twice: its chars 0-6 give
                            // the table number here, and the loop below starts at index 1, so it
                            // also parses this line as the first item line.
                            case "? rA[(f~xT9LwvtxB=~*?}-L":
                                if (sTmpList.Count > 1)
                                {
                                    List<saleDetailInfo> saleDetails = new List<saleDetailInfo>();
                                    string productno = "";
                                    list.Add(sTmpList[0]);
                                    productno = sTmpList[1];
                                    // productCode and qty read here are overwritten by the loop
                                    // before they are used; only tableno from this parse survives.
                                    tableno = productno.Substring(0, 7).Trim();
                                    productCode = productno.Substring(8, 5).Trim();
                                    qty = productno.Substring(14, 4).Trim();
                                    // pendingMemo carries the memo field of a code-0 line over to
                                    // the product lines that follow it.
                                    pendingMemo = "";
                                    // Each data line is fixed-column: chars 8-12 product code,
                                    // 14-17 quantity, 19-30 a 12-character memo field, and char 35
                                    // a dish flag. A line shorter than 36 characters throws, and
                                    // the whole message gets the error reply.
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int parsedCode = 0;
                                            // TryParse leaves 0 on failure, and the number is
                                            // turned back into text. So "00123" becomes "123" to
                                            // match product codes, while a blank or non-numeric
                                            // field becomes "0", which marks the line as a
                                            // memo-only line.
                                            int.TryParse(line.Substring(8, 5).Trim(), out parsedCode);
                                            productCode = parsedCode.ToString();
                                            qty = line.Substring(14, 4).Trim();
                                            memoCodes = line.Substring(19, 12);
                                            suspendDishType = line.Substring(35, 1);
                                            LogHelper.NotesToFile("{{GjrA>>hnnw;-'=L>-=&7!79]]" + productCode + "]^((X^A7Hv7A>A&?A" + suspendDishType);
                                            // The memo field is cut into four 3-character codes,
                                            // so "001002   004" gives "001", "002", "   " and
                                            // "004". Blank codes are skipped when the memos are
                                            // looked up.
                                            List<string> memoCodeList = new List<string>();
                                            memoCodeList.Add(memoCodes.Substring(0, 3));
                                            memoCodeList.Add(memoCodes.Substring(3, 3));
                                            memoCodeList.Add(memoCodes.Substring(6, 3));
                                            memoCodeList.Add(memoCodes.Substring(9, 3));
                                            // A pending memo adds its own four codes only when its
                                            // first code parses to a nonzero number and it is at
                                            // least 12 bytes in the default encoding. Otherwise it
                                            // is handled later as free text.
                                            if (!string.IsNullOrWhiteSpace(pendingMemo))
                                            {
                                                int pendingFirstCode = 0;
                                                string pendingFirstCodeText = "";
                                                int.TryParse(pendingMemo.Substring(0, 3).Trim(), out pendingFirstCode);
                                                pendingFirstCodeText = pendingFirstCode.ToString();
                                                if ((!string.IsNullOrWhiteSpace(pendingMemo) && (Encoding.Default.GetBytes(pendingMemo).Length >= 12)) && (pendingFirstCodeText != "0"))
                                                {
                                                    memoCodeList.Add(pendingMemo.Substring(0, 3));
                                                    memoCodeList.Add(pendingMemo.Substring(3, 3));
                                                    memoCodeList.Add(pendingMemo.Substring(6, 3));
                                                    memoCodeList.Add(pendingMemo.Substring(9, 3));
                                                }
                                            }
                                            // Code "0" means the line carries no product, and only
                                            // its memo field is kept.
                                            if (productCode != "0")
                                            {
                                                // The product is matched by exact Code text in
                                                // ProductList, and the first match is used.
                                                productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                                if (item == null)
                                                {
                                                    // This not-found text becomes the reply only when no
                                                    // item is built. A later successful MealOrder call
                                                    // overwrites it.
                                                    productno = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                                }
                                                else
                                                {
                                                    billItemInfo billItem = new billItemInfo(item);
                                                    if (suspendDishType == ";r(<Y((yy")
                                                    {
                                                        MealOrderService.MealSuspendDish(billItem);
                                                    }
                                                    saleDetailInfo saleDetail = new saleDetailInfo(billItem);
                                                    // Convert.ToDecimal throws on a non-numeric
                                                    // quantity, which ends in the error reply. For
                                                    // example, qty "2" and Price 12.5 give Amt and RRAmt
                                                    // of 25; memo charges go to AddAmt, not into Amt.
                                                    saleDetail.Qty = Convert.ToDecimal(qty);
                                                    saleDetail.Amt = saleDetail.Qty * saleDetail.Price;
                                                    saleDetail.RRAmt = saleDetail.Qty * saleDetail.Price;
                                                    int operID = 0;
                                                    // The operator comes from the login code saved by
                                                    // the login branch. When nothing resolves, or the ID
                                                    // is 0, the logged-in POS user is used instead. A
                                                    // non-numeric ID makes int.Parse throw into the
                                                    // catch.
                                                    string operraterID = DbService.GetOperraterID(BaseService.MealOrderLoginCode);
                                                    if (!string.IsNullOrWhiteSpace(operraterID))
                                                    {
                                                        operID = int.Parse(operraterID);
                                                    }
                                                    if (operID != 0)
                                                    {
                                                        saleDetail.OperID = operID;
                                                    }
                                                    else
                                                    {
                                                        saleDetail.OperID = SysMainInfo.main.loginUserID;
                                                    }
                                                    saleDetail.SaleMemoList = new List<saleMemoInfo>();
                                                    int memoFirstCode = 0;
                                                    string memoFirstCodeText = "";
                                                    // A blank first code also parses to "0", but the
                                                    // whitespace test below excludes it, so that case
                                                    // takes the coded-memo path.
                                                    int.TryParse(memoCodes.Substring(0, 3).Trim(), out memoFirstCode);
                                                    memoFirstCodeText = memoFirstCode.ToString();
                                                    decimal memoAddAmt = new decimal();
                                                    // A first memo code that is neither blank nor a
                                                    // positive number means the 12-character field is
                                                    // free text. It is stored whole as a zero-priced
                                                    // type-2 memo and adds nothing to AddAmt.
                                                    if ((memoFirstCodeText == "0") && !string.IsNullOrWhiteSpace(memoCodes.Substring(0, 3)))
                                                    {
                                                        memoInfo freeTextMemo = new memoInfo();
                                                        freeTextMemo.IType = 2;
                                                        freeTextMemo.ID = 0L;
                                                        freeTextMemo.Name = memoCodes;
                                                        freeTextMemo.Price = decimal.Zero;
                                                        freeTextMemo.Qty = decimal.One;
                                                        freeTextMemo.IsSelected = true;
                                                        freeTextMemo.SPID = SysMainInfo.SPID;
                                                        saleMemoInfo freeTextSaleMemo = new saleMemoInfo();
                                                        if (freeTextMemo != null)
                                                        {
                                                            freeTextSaleMemo.MemoID = freeTextMemo.ID;
                                                            freeTextSaleMemo.MemoName = freeTextMemo.Name;
                                                            freeTextSaleMemo.IType = freeTextMemo.IType;
                                                            freeTextSaleMemo.Price = new decimal?(freeTextMemo.Price);
                                                            saleDetail.SaleMemoList.Add(freeTextSaleMemo);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Each non-blank code is looked up for
                                                        // SysMainInfo.SPID as its untrimmed 3-character
                                                        // text, and codes with no match are dropped without
                                                        // error. Each found memo adds Qty x memo Price x
                                                        // memo Qty, so 2 x 1.50 x 1 = 3.00.
                                                        foreach (string memoCode in memoCodeList)
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(memoCode.Trim()))
                                                            {
                                                                memoInfo memoInfoByMemoCode = DbService.GetMemoInfoByMemoCode(SysMainInfo.SPID, memoCode);
                                                                saleMemoInfo saleMemo = new saleMemoInfo();
                                                                if (memoInfoByMemoCode != null)
                                                                {
                                                                    saleMemo.MemoID = memoInfoByMemoCode.ID;
                                                                    saleMemo.MemoName = memoInfoByMemoCode.Name;
                                                                    saleMemo.IType = memoInfoByMemoCode.IType;
                                                                    saleMemo.Price = new decimal?(memoInfoByMemoCode.Price);
                                                                    saleDetail.SaleMemoList.Add(saleMemo);
                                                                    memoAddAmt += (saleDetail.Qty * memoInfoByMemoCode.Price) * memoInfoByMemoCode.Qty;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // AddAmt stays 0 when the free-text path was taken
                                                    // or no coded memo was found.
                                                    saleDetail.AddAmt = memoAddAmt;
                                                    // A pending memo whose first code parses to 0 or
                                                    // fails to parse is attached whole as a zero-priced
                                                    // type-2 memo. The numeric case was already merged
                                                    // into memoCodeList above.
                                                    if (!string.IsNullOrWhiteSpace(pendingMemo))
                                                    {
                                                        int pendingFirstCode = 0;
                                                        string pendingFirstCodeText = "";
                                                        int.TryParse(pendingMemo.Substring(0, 3).Trim(), out pendingFirstCode);
                                                        pendingFirstCodeText = pendingFirstCode.ToString();
                                                        if (pendingFirstCodeText == "0")
                                                        {
                                                            saleMemoInfo pendingSaleMemo = new saleMemoInfo();
                                                            pendingSaleMemo.MemoID = 0L;
                                                            pendingSaleMemo.MemoName = pendingMemo;
                                                            pendingSaleMemo.IType = 2;
                                                            pendingSaleMemo.Price = new decimal?(new decimal());
                                                            saleDetail.SaleMemoList.Add(pendingSaleMemo);
                                                        }
                                                    }
                                                    // pendingMemo is never cleared in this loop, so it
                                                    // applies to every later product line until another
                                                    // code-0 line replaces it.
                                                    saleDetails.Add(saleDetail);
                                                }
                                            }
                                            else
                                            {
                                                // A code-0 line only stores its memo field for the
                                                // lines after it. A memo line must therefore come
                                                // before the products it belongs to.
                                                if (line.Length > 25)
                                                {
                                                    pendingMemo = line.Substring(19, 12);
                                                }
                                            }
                                        }
                                        count++;
                                    }
                                    // MealOrder is called once with all built lines. If none was
                                    // built, the reply stays as the raw second line or the last
                                    // not-found text.
                                    if (Enumerable.Count<saleDetailInfo>(saleDetails) > 0)
                                    {
                                        MealResult mealResult = MealOrderService.MealOrder(tableno, saleDetails);
                                        productno = mealResult.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA>/9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + productno);
                                    list.Add(productno);
                                }
                                break;
                            // Refund branch. Chars 0-6 of the second line give the table, and as
                            // in ordering, this line is also parsed as the first item line.
                            case "? rAwsA=?=?":
                                if (sTmpList.Count > 1)
                                {
                                    List<saleDetailInfo> saleDetails = new List<saleDetailInfo>();
                                    string refundRet = "";
                                    list.Add(sTmpList[0]);
                                    refundRet = sTmpList[1];
                                    tableno = refundRet.Substring(0, 7).Trim();
                                    // Each data line holds chars 8-17 product code, 19-26
                                    // quantity, 28-31 refundNo and 33-42 reason code, so it must
                                    // be at least 43 characters long.
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int parsedCode = 0;
                                            int.TryParse(line.Substring(8, 10).Trim(), out parsedCode);
                                            productCode = parsedCode.ToString();
                                            qty = line.Substring(19, 8).Trim();
                                            refundNo = line.Substring(28, 4).Trim();
                                            reasonCode = line.Substring(33, 10).Trim();
                                            refudreason = "";
                                            // The reason list is fetched again for every line. A
                                            // reason code with no match leaves retirereason empty.
                                            ObservableCollection<SOReasonInfo> sOReasonList = DbService.GetSOReasonList(1);
                                            if (Enumerable.FirstOrDefault<SOReasonInfo>(sOReasonList, r => r.reasoncode == reasonCode) != null)
                                            {
                                                refudreason = Enumerable.FirstOrDefault<SOReasonInfo>(sOReasonList, r => r.reasoncode == reasonCode).Name;
                                            }
                                            // A blank or non-numeric code gives "0" here, and "0"
                                            // is looked up like any other code; it does not mark a
                                            // memo line as it does in ordering.
                                            productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                            if (item == null)
                                            {
                                                refundRet = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                            }
                                            else
                                            {
                                                billItemInfo billItem = new billItemInfo(item);
                                                saleDetailInfo saleDetail = new saleDetailInfo(billItem);
                                                // Quantity and both prices are negated, and Amt is
                                                // the negated rounded product. For example, qty "2"
                                                // and Price 10 give Qty -2 and Price -10, whose
                                                // product 20 rounds to 20, so Amt and RRAmt are -20.
                                                saleDetail.Qty = decimal.Zero - Convert.ToDecimal(qty);
                                                saleDetail.PriceOrg = decimal.Zero - saleDetail.PriceOrg;
                                                saleDetail.Price = decimal.Zero - saleDetail.Price;
                                                saleDetail.Amt = decimal.Zero - BaseService.Round(saleDetail.Qty * saleDetail.Price, 2);
                                                saleDetail.RRAmt = saleDetail.Amt;
                                                saleDetail.retirereason = refudreason;
                                                saleDetails.Add(saleDetail);
                                            }
                                        }
                                        count++;
                                    }
                                    // MealRefund receives all built lines at once. With none
                                    // built, the reply is the raw second line or the last
                                    // not-found text.
                                    if (Enumerable.Count<saleDetailInfo>(saleDetails) > 0)
                                    {
                                        MealResult mealResult = MealOrderService.MealRefund(tableno, saleDetails);
                                        refundRet = mealResult.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA?(98Zz)?A.u|A?(&*@[" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + refundRet);
                                    list.Add(refundRet);
                                }
                                break;
                            // Settle branch. The whole trimmed second line is the table number, so
                            // no fixed length is required.
                            case "? rAsrs}+Z>~*V~xj{":
                                if (sTmpList.Count > 1)
                                {
                                    string settleRet = "";
                                    list.Add(sTmpList[0]);
                                    settleRet = sTmpList[1];
                                    tableno = settleRet.Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // The reply is the MealSettle result text followed by the same
                                    // separator the other multi-line replies use.
                                    MealResult mealResult = MealOrderService.MealSettle(tableno);
                                    settleRet = mealResult.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    LogHelper.NotesToFile("{{GjrA>,^u))|{{" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + settleRet);
                                    list.Add(settleRet);
                                }
                                break;
                            // Query branch. The trimmed second line is the table code.
                            case "? rA[([k\\eNr{ixrV)Lxs~zI<":
                                if (sTmpList.Count > 1)
                                {
                                    string queryRet = "";
                                    list.Add(sTmpList[0]);
                                    queryRet = sTmpList[1];
                                    tableno = queryRet.Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // The reply starts with the table code plus a fixed text. When
                                    // no table matches, this prefix is the whole reply.
                                    queryRet = tableno + "{{j/[Tfnnw????A|xu*{{";
                                    // Tables of store SysMainInfo.SID are matched by exact Code,
                                    // and only the first match is used.
                                    List<tableInfo> tables = DbService.QueryTableInfo(SysMainInfo.SID);
                                    List<tableInfo> matchedTables = tables.FindAll(t => t.Code == tableno);
                                    if ((matchedTables != null) && (Enumerable.Count<tableInfo>(matchedTables) > 0))
                                    {
                                        tableInfo matchedTable = matchedTables[0];
                                        List<saleDetailInfo> tableDetails = new List<saleDetailInfo>();
                                        List<saleMasterInfo> tableMasters = new List<saleMasterInfo>();
                                        // The first sale master found for the table supplies
                                        // SaleID, which is written onto the table object. With no
                                        // masters, the SaleID the table already carried is kept.
                                        tableMasters = TableService.GetMasterInfoByTable(matchedTable.ID);
                                        if (Enumerable.Count<saleMasterInfo>(tableMasters) > 0)
                                        {
                                            matchedTable.SaleID = tableMasters[0].ID;
                                        }
                                        // A SaleID of 0 or less appends one fixed text. A sale
                                        // with no detail lines appends a different one.
                                        if (matchedTable.SaleID > 0L)
                                        {
                                            tableDetails = TableService.GetDetailInfo(matchedTable.SaleID);
                                            if ((tableDetails != null) && (tableDetails.Count > 0))
                                            {
                                                // The summary adds the number of detail lines and
                                                // the sum of their Amt. Then each line adds its
                                                // product name, cut by SubStringByCharRight to 16,
                                                // and its quantity.
                                                queryRet = string.Concat(new string[] { queryRet, "r~&~-y%L?*]yo*{,-**L", tableDetails.Count.ToString(), ".Yrxw~ts<+yz~, #%,g", Enumerable.Sum<saleDetailInfo>(tableDetails, x => x.Amt).ToString("|tsx<+yz~,"), "y+9ux&w~-" });
                                                foreach (saleDetailInfo detail in tableDetails)
                                                {
                                                    queryRet = string.Concat(new string[] { queryRet, StringExtensions.SubStringByCharRight(detail.ProductName, 16, "u,}3[3|3q%M7t.,M8"), "u,}3[3|3q%M7t.,M8", detail.Qty.ToString("|tsx<+yz~,"), "}rAGuGsm}r{A?~tv-{{]qsm" });
                                                }
                                            }
                                            else
                                            {
                                                queryRet = queryRet + "<+yz~,)";
                                            }
                                        }
                                        else
                                        {
                                            queryRet = queryRet + "|&u(H|r}r(q";
                                        }
                                    }
                                    LogHelper.NotesToFile("{{j/[T}v~x~All(_tvkAlZls)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + queryRet);
                                    list.Add(queryRet);
                                }
                                break;
                            // Unrecognised command: the reply is the header plus a fixed text, and
                            // the four-character command is logged. This branch needs no second
                            // line.
                            default:
                                string unknownCommandReply = "Y-r(r{( ~r'x|vL]~+?Zz(Z}qzrs}r<y";
                                list.Add(sTmpList[0]);
                                list.Add(unknownCommandReply);
                                LogHelper.NotesToFile(")n}~?" + ext);
                                break;
                        }
                    }
                }
                catch
                {
                    string errorReply = "+A(\\(&((\\(&]~n(%A?-Z,(tnu(%(\\)-";
                    // list.Clear removes the header and any reply already added, so the error
                    // reply replaces a partial result.
                    list.Clear();
                    list.Add(sTmpList[0]);
                    list.Add(errorReply);
                }
            }
            else
            {
                // This branch runs when the flag is not "1". Its handling follows the same steps
                // as the branch above, so a change to the message layout has to be made in both.
                try
                {
                    string ext = "";
                    string tableno = "";
                    string foodno = "";
                    string newtableno = "";
                    string tablenouid = "";
                    string productCode = "";
                    string refundNo = "";
                    string reasonCode = "";
                    string refudreason = "";
                    string qty = "";
                    string memoCodes = "";
                    string pendingMemo = "";
                    string suspendDishType = "0";
                    string openchannel = "";
                    int count = 0;
                    // A null or empty list skips every case and leads straight to returning an
                    // empty list.
                    if ((sTmpList != null) && (sTmpList.Count > 0))
                    {
                        ext = sTmpList[0].Substring(0, 4).Trim();
                        switch (ext)
                        {
                            case "? rA;Nuluns7}r~L\\e(|(X(})((}|x),{tq,t~(((}}|~{n~x))s(,(v|}&r(L":
                                if (sTmpList.Count > 1)
                                {
                                    string loginCode = "";
                                    list.Add(sTmpList[0]);
                                    // A double space yields an empty token, which shifts the
                                    // positions: "A  1001 B" gives an empty second token and
                                    // therefore no code.
                                    string[] strArray = sTmpList[1].Split(new char[] { ' ' });
                                    if (strArray.Length > 2)
                                    {
                                        loginCode = strArray[1].Trim();
                                        LogHelper.NotesToFile(";rA?sso]((9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + loginCode);
                                        // Here the code is logged before it is stored; the result
                                        // is the same stored code and operator-name lookup.
                                        BaseService.MealOrderLoginCode = loginCode;
                                        loginCode = DbService.GetOperraterName(loginCode, 0);
                                    }
                                    if (string.IsNullOrWhiteSpace(loginCode))
                                    {
                                        list.Add(".}'{{y.|=" + StringExtensions.SubStringByCharLeft("/-%qs,{y,{", 8, "u,}3[3|3q%M7t.,M8"));
                                    }
                                    else
                                    {
                                        list.Add(".}'{{y.|=" + StringExtensions.SubStringByCharLeft(loginCode, 8, "u,}3[3|3q%M7t.,M8"));
                                    }
                                }
                                break;
                            case "? rA=r(r~Z}r~Tr(x}{3}*,-Lxx|{":
                                if (sTmpList.Count > 1)
                                {
                                    // Like the branch above, a single-line message adds nothing
                                    // and returns an empty list.
                                    string tableAccount = "";
                                    list.Add(sTmpList[0]);
                                    tableAccount = sTmpList[1];
                                    // The three fields come from fixed columns 0-3, 5-6 and 8-12,
                                    // so a 13-character line such as "T01  2A 00077" gives "T01",
                                    // "2A" and "00077".
                                    tableno = tableAccount.Substring(0, 4).Trim();
                                    newtableno = tableAccount.Substring(5, 2).Trim();
                                    tablenouid = tableAccount.Substring(8, 5).Trim();
                                    // The loop walks the whole list only for the log text;
                                    // sTmpList[1] is the only line that affects the call.
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // The fourth argument is always 0 in this call, and the
                                    // returned text becomes the reply without a separator.
                                    MealResult mealResult = MealOrderService.MealFounding(tableno, newtableno, tablenouid, 0);
                                    tableAccount = mealResult.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA?sso]-9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + tableAccount);
                                    list.Add(tableAccount);
                                }
                                break;
                            case "? rAw~stu=rLuv((,t{tx|3y{":
                                if (sTmpList.Count > 1)
                                {
                                    string target = "";
                                    list.Add(sTmpList[0]);
                                    target = sTmpList[1];
                                    // Columns 4-7 of the second line are not read, and only foodno
                                    // at chars 8-11 is passed on with the table.
                                    tableno = target.Substring(0, 4).Trim();
                                    foodno = target.Substring(8, 4).Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // MealTableChange result text is both logged and returned as
                                    // the reply.
                                    MealResult mealResult = MealOrderService.MealTableChange(tableno, foodno);
                                    target = mealResult.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA>>vgwc;9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + target);
                                    list.Add(target);
                                }
                                break;
                            case "? rA[(f~xT9LwvtxB=~*?}-L":
                                if (sTmpList.Count > 1)
                                {
                                    // saleDetails collects one entry per recognised product line,
                                    // and all of them go to a single MealOrder call.
                                    List<saleDetailInfo> saleDetails = new List<saleDetailInfo>();
                                    string productno = "";
                                    list.Add(sTmpList[0]);
                                    productno = sTmpList[1];
                                    // tableno takes chars 0-6 of the second line here, a wider
                                    // field than the 4 characters used by the table-opening and
                                    // table-change branches.
                                    tableno = productno.Substring(0, 7).Trim();
                                    productCode = productno.Substring(8, 5).Trim();
                                    qty = productno.Substring(14, 4).Trim();
                                    pendingMemo = "";
                                    // Lines are processed in order, so a memo line changes only
                                    // the product lines after it.
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int parsedCode = 0;
                                            // A code such as "  042" is trimmed to "042", parses
                                            // to 42 and becomes "42", so product codes in
                                            // ProductList are matched without leading zeros.
                                            int.TryParse(line.Substring(8, 5).Trim(), out parsedCode);
                                            productCode = parsedCode.ToString();
                                            qty = line.Substring(14, 4).Trim();
                                            memoCodes = line.Substring(19, 12);
                                            suspendDishType = line.Substring(35, 1);
                                            LogHelper.NotesToFile("{{GjrA>>hnnw;-'=L>-=&7!79]]" + productCode + "]^((X^A7Hv7A>A&?A" + suspendDishType);
                                            // memoCodeList starts with the line's own four codes
                                            // and may gain four more from pendingMemo, giving up
                                            // to eight lookups.
                                            List<string> memoCodeList = new List<string>();
                                            memoCodeList.Add(memoCodes.Substring(0, 3));
                                            memoCodeList.Add(memoCodes.Substring(3, 3));
                                            memoCodeList.Add(memoCodes.Substring(6, 3));
                                            memoCodeList.Add(memoCodes.Substring(9, 3));
                                            if (!string.IsNullOrWhiteSpace(pendingMemo))
                                            {
                                                int pendingFirstCode = 0;
                                                string pendingFirstCodeText = "";
                                                int.TryParse(pendingMemo.Substring(0, 3).Trim(), out pendingFirstCode);
                                                pendingFirstCodeText = pendingFirstCode.ToString();
                                                // The byte length is measured with Encoding.Default,
                                                // so a field whose characters take several bytes
                                                // still reaches 12 more easily.
                                                if ((!string.IsNullOrWhiteSpace(pendingMemo) && (Encoding.Default.GetBytes(pendingMemo).Length >= 12)) && (pendingFirstCodeText != "0"))
                                                {
                                                    memoCodeList.Add(pendingMemo.Substring(0, 3));
                                                    memoCodeList.Add(pendingMemo.Substring(3, 3));
                                                    memoCodeList.Add(pendingMemo.Substring(6, 3));
                                                    memoCodeList.Add(pendingMemo.Substring(9, 3));
                                                }
                                            }
                                            // A non-zero code needs a product row; a zero code
                                            // only updates pendingMemo in the else branch.
                                            if (productCode != "0")
                                            {
                                                productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                                if (item == null)
                                                {
                                                    // An unknown code replaces the reply text with code
                                                    // plus a fixed text, but an earlier or later
                                                    // successful item overwrites it through MealOrder.
                                                    productno = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                                }
                                                else
                                                {
                                                    billItemInfo billItem = new billItemInfo(item);
                                                    if (suspendDishType == ";r(<Y((yy")
                                                    {
                                                        MealOrderService.MealSuspendDish(billItem);
                                                    }
                                                    saleDetailInfo saleDetail = new saleDetailInfo(billItem);
                                                    // Amt and RRAmt are Qty x Price, so qty "3" at Price
                                                    // 8 gives 24 for both, before any memo charge.
                                                    saleDetail.Qty = Convert.ToDecimal(qty);
                                                    saleDetail.Amt = saleDetail.Qty * saleDetail.Price;
                                                    saleDetail.RRAmt = saleDetail.Qty * saleDetail.Price;
                                                    int operID = 0;
                                                    // GetOperraterID is called again for every product
                                                    // line with the same stored login code.
                                                    string operraterID = DbService.GetOperraterID(BaseService.MealOrderLoginCode);
                                                    if (!string.IsNullOrWhiteSpace(operraterID))
                                                    {
                                                        operID = int.Parse(operraterID);
                                                    }
                                                    if (operID != 0)
                                                    {
                                                        saleDetail.OperID = operID;
                                                    }
                                                    else
                                                    {
                                                        saleDetail.OperID = SysMainInfo.main.loginUserID;
                                                    }
                                                    saleDetail.SaleMemoList = new List<saleMemoInfo>();
                                                    int memoFirstCode = 0;
                                                    string memoFirstCodeText = "";
                                                    // The first three memo characters decide the path:
                                                    // "005" parses to 5 and uses coded lookups, while
                                                    // "abc" parses to 0 and makes the field free text.
                                                    int.TryParse(memoCodes.Substring(0, 3).Trim(), out memoFirstCode);
                                                    memoFirstCodeText = memoFirstCode.ToString();
                                                    decimal memoAddAmt = new decimal();
                                                    // A non-blank, non-numeric first memo code turns the
                                                    // whole field into a zero-priced free-text memo.
                                                    if ((memoFirstCodeText == "0") && !string.IsNullOrWhiteSpace(memoCodes.Substring(0, 3)))
                                                    {
                                                        memoInfo freeTextMemo = new memoInfo();
                                                        freeTextMemo.IType = 2;
                                                        freeTextMemo.ID = 0L;
                                                        freeTextMemo.Name = memoCodes;
                                                        freeTextMemo.Price = decimal.Zero;
                                                        freeTextMemo.Qty = decimal.One;
                                                        freeTextMemo.IsSelected = true;
                                                        freeTextMemo.SPID = SysMainInfo.SPID;
                                                        saleMemoInfo freeTextSaleMemo = new saleMemoInfo();
                                                        if (freeTextMemo != null)
                                                        {
                                                            freeTextSaleMemo.MemoID = freeTextMemo.ID;
                                                            freeTextSaleMemo.MemoName = freeTextMemo.Name;
                                                            freeTextSaleMemo.IType = freeTextMemo.IType;
                                                            freeTextSaleMemo.Price = new decimal?(freeTextMemo.Price);
                                                            saleDetail.SaleMemoList.Add(freeTextSaleMemo);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Blank codes are skipped before lookup, and codes
                                                        // with no matching memo record add neither a memo
                                                        // nor an amount.
                                                        foreach (string memoCode in memoCodeList)
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(memoCode.Trim()))
                                                            {
                                                                memoInfo memoItem = DbService.GetMemoInfoByMemoCode(SysMainInfo.SPID, memoCode);
                                                                // Here the saleMemoInfo is created only for a found
                                                                // memo. The added amount is the same Qty x memo
                                                                // Price x memo Qty, so 1 x 4 x 2 = 8.
                                                                if (memoItem != null)
                                                                {
                                                                    saleMemoInfo saleMemo = new saleMemoInfo();
                                                                    saleMemo.MemoID = memoItem.ID;
                                                                    saleMemo.MemoName = memoItem.Name;
                                                                    saleMemo.IType = memoItem.IType;
                                                                    saleMemo.Price = new decimal?(memoItem.Price);
                                                                    saleDetail.SaleMemoList.Add(saleMemo);
                                                                    memoAddAmt += (saleDetail.Qty * memoItem.Price) * memoItem.Qty;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // AddAmt holds only coded memo charges; free-text
                                                    // and pending free-text memos are priced at zero.
                                                    saleDetail.AddAmt = memoAddAmt;
                                                    if (!string.IsNullOrWhiteSpace(pendingMemo))
                                                    {
                                                        int pendingFirstCode = 0;
                                                        string pendingFirstCodeText = "";
                                                        int.TryParse(pendingMemo.Substring(0, 3).Trim(), out pendingFirstCode);
                                                        pendingFirstCodeText = pendingFirstCode.ToString();
                                                        // Only a pending memo with a non-numeric or zero
                                                        // first code is attached as text. A numeric one was
                                                        // already turned into codes above.
                                                        if (pendingFirstCodeText == "0")
                                                        {
                                                            saleMemoInfo pendingSaleMemo = new saleMemoInfo();
                                                            pendingSaleMemo.MemoID = 0L;
                                                            pendingSaleMemo.MemoName = pendingMemo;
                                                            pendingSaleMemo.IType = 2;
                                                            pendingSaleMemo.Price = new decimal?(new decimal());
                                                            saleDetail.SaleMemoList.Add(pendingSaleMemo);
                                                        }
                                                    }
                                                    saleDetails.Add(saleDetail);
                                                }
                                            }
                                            else
                                            {
                                                // The memo field at chars 19-30 is kept whole,
                                                // including spaces, so later checks see all 12
                                                // characters.
                                                if (line.Length > 25)
                                                {
                                                    pendingMemo = line.Substring(19, 12);
                                                }
                                            }
                                        }
                                        count++;
                                    }
                                    // One MealOrder call covers all items, and its result text
                                    // plus the separator becomes the reply.
                                    if (Enumerable.Count<saleDetailInfo>(saleDetails) > 0)
                                    {
                                        MealResult mealResult = MealOrderService.MealOrder(tableno, saleDetails);
                                        productno = mealResult.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA>/9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + productno);
                                    list.Add(productno);
                                }
                                break;
                            case "? rAwsA=?=?":
                                if (sTmpList.Count > 1)
                                {
                                    // Refund lines are collected the same way and sent in one
                                    // MealRefund call.
                                    List<saleDetailInfo> saleDetails = new List<saleDetailInfo>();
                                    string refundRet = "";
                                    list.Add(sTmpList[0]);
                                    refundRet = sTmpList[1];
                                    // The table comes from chars 0-6 of the second line, which is
                                    // also read as the first refund item.
                                    tableno = refundRet.Substring(0, 7).Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int parsedCode = 0;
                                            // The product code field is ten characters wide
                                            // (8-17), wider than the five used for ordering, and
                                            // is normalised the same way through int.TryParse.
                                            int.TryParse(line.Substring(8, 10).Trim(), out parsedCode);
                                            productCode = parsedCode.ToString();
                                            qty = line.Substring(19, 8).Trim();
                                            refundNo = line.Substring(28, 4).Trim();
                                            reasonCode = line.Substring(33, 10).Trim();
                                            refudreason = "";
                                            // The reason is resolved by exact match of the trimmed
                                            // ten-character code against GetSOReasonList(1),
                                            // taking the name of the first match.
                                            ObservableCollection<SOReasonInfo> sOReasonList = DbService.GetSOReasonList(1);
                                            if (Enumerable.FirstOrDefault<SOReasonInfo>(sOReasonList, r => r.reasoncode == reasonCode) != null)
                                            {
                                                refudreason = Enumerable.FirstOrDefault<SOReasonInfo>(sOReasonList, r => r.reasoncode == reasonCode).Name;
                                            }
                                            productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                            if (item == null)
                                            {
                                                refundRet = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                            }
                                            else
                                            {
                                                billItemInfo billItem = new billItemInfo(item);
                                                saleDetailInfo saleDetail = new saleDetailInfo(billItem);
                                                // Negating both Qty and Price keeps their product
                                                // positive, and Amt negates the rounded value. For
                                                // example, qty "1.5" and Price 4 give 6.00, so Amt
                                                // is -6.00.
                                                saleDetail.Qty = decimal.Zero - Convert.ToDecimal(qty);
                                                saleDetail.PriceOrg = decimal.Zero - saleDetail.PriceOrg;
                                                saleDetail.Price = decimal.Zero - saleDetail.Price;
                                                saleDetail.Amt = decimal.Zero - BaseService.Round(saleDetail.Qty * saleDetail.Price, 2);
                                                saleDetail.RRAmt = saleDetail.Amt;
                                                saleDetail.retirereason = refudreason;
                                                saleDetails.Add(saleDetail);
                                            }
                                        }
                                        count++;
                                    }
                                    // When no product matched, MealRefund is not called, and the
                                    // reply is the raw second line or the last not-found text.
                                    if (Enumerable.Count<saleDetailInfo>(saleDetails) > 0)
                                    {
                                        MealResult mealResult = MealOrderService.MealRefund(tableno, saleDetails);
                                        refundRet = mealResult.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA?(98Zz)?A.u|A?(&*@[" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + refundRet);
                                    list.Add(refundRet);
                                }
                                break;
                            // The settle branch uses only the trimmed second line as the table
                            // number; the other lines appear only in the log.
                            case "? rAsrs}+Z>~*V~xj{":
                                if (sTmpList.Count > 1)
                                {
                                    string settleRet = "";
                                    list.Add(sTmpList[0]);
                                    settleRet = sTmpList[1];
                                    tableno = settleRet.Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // The reply is MealSettle's text with the separator appended.
                                    MealResult mealResult = MealOrderService.MealSettle(tableno);
                                    settleRet = mealResult.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    LogHelper.NotesToFile("{{GjrA>,^u))|{{" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + settleRet);
                                    list.Add(settleRet);
                                }
                                break;
                            // The query branch reads only the trimmed second line as a table code
                            // and then builds the reply from stored sale data.
                            case "? rA[([k\\eNr{ixrV)Lxs~zI<":
                                if (sTmpList.Count > 1)
                                {
                                    string queryRet = "";
                                    list.Add(sTmpList[0]);
                                    queryRet = sTmpList[1];
                                    tableno = queryRet.Trim();
                                    foreach (string line in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + line + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // This prefix alone is returned when no table has the given
                                    // code.
                                    queryRet = tableno + "{{j/[Tfnnw????A|xu*{{";
                                    List<tableInfo> tables = DbService.QueryTableInfo(SysMainInfo.SID);
                                    // FindAll returns every table with the code, but only the
                                    // first one is used below.
                                    List<tableInfo> matchedTables = tables.FindAll(t => t.Code == tableno);
                                    if ((matchedTables != null) && (Enumerable.Count<tableInfo>(matchedTables) > 0))
                                    {
                                        tableInfo matchedTable = matchedTables[0];
                                        List<saleDetailInfo> tableDetails = new List<saleDetailInfo>();
                                        List<saleMasterInfo> tableMasters = new List<saleMasterInfo>();
                                        // Only the first master in the list is used, so with
                                        // several masters the others are not reported.
                                        tableMasters = TableService.GetMasterInfoByTable(matchedTable.ID);
                                        if (Enumerable.Count<saleMasterInfo>(tableMasters) > 0)
                                        {
                                            matchedTable.SaleID = tableMasters[0].ID;
                                        }
                                        if (matchedTable.SaleID > 0L)
                                        {
                                            // Detail lines are loaded by SaleID, and a null or
                                            // empty result appends the no-details text.
                                            tableDetails = TableService.GetDetailInfo(matchedTable.SaleID);
                                            if ((tableDetails != null) && (tableDetails.Count > 0))
                                            {
                                                // The total is the sum of Amt over every detail
                                                // line, so refund lines with negative Amt lower it.
                                                queryRet = string.Concat(new string[] { queryRet, "r~&~-y%L?*]yo*{,-**L", tableDetails.Count.ToString(), ".Yrxw~ts<+yz~, #%,g", Enumerable.Sum<saleDetailInfo>(tableDetails, x => x.Amt).ToString("|tsx<+yz~,"), "y+9ux&w~-" });
                                                foreach (saleDetailInfo detail in tableDetails)
                                                {
                                                    queryRet = string.Concat(new string[] { queryRet, StringExtensions.SubStringByCharRight(detail.ProductName, 16, "u,}3[3|3q%M7t.,M8"), "u,}3[3|3q%M7t.,M8", detail.Qty.ToString("|tsx<+yz~,"), "}rAGuGsm}r{A?~tv-{{]qsm" });
                                                }
                                            }
                                            else
                                            {
                                                queryRet = queryRet + "<+yz~,)";
                                            }
                                        }
                                        else
                                        {
                                            queryRet = queryRet + "|&u(H|r}r(q";
                                        }
                                    }
                                    LogHelper.NotesToFile("{{j/[T}v~x~All(_tvkAlZls)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + queryRet);
                                    list.Add(queryRet);
                                }
                                break;
                            // Any header that no case label matches ends here, and only the header
                            // and a fixed reply are returned.
                            default:
                                string unknownCommandReply = "Y-r(r{( ~r'x|vL]~+?Zz(Z}qzrs}r<y";
                                list.Add(sTmpList[0]);
                                list.Add(unknownCommandReply);
                                LogHelper.NotesToFile(")n}~?" + ext);
                                break;
                        }
                    }
                }
                catch
                {
                    string errorReply = "+A(\\(&((\\(&]~n(%A?-Z,(tnu(%(\\)-";
                    // Clearing first means that even if a branch had already added its header and
                    // reply, only the header and error text remain.
                    list.Clear();
                    list.Add(sTmpList[0]);
                    list.Add(errorReply);
                }
            }
            // The list holds nothing, the header plus one reply, or the header plus the error
            // reply.
            return list;
        }
    }
}
