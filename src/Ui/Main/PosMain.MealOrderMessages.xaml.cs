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
        /// Turns one terminal message into reply lines. The first element is the header line, and
        /// the remaining elements are fixed-width body lines. The reply always starts by echoing
        /// the header, followed by one result line. Any exception thrown while parsing becomes the
        /// generic error reply in the catch block.
        /// </summary>
        public List<string> MealOrderInfoProcess(List<string> sTmpList)
        {
            List<string> list = new List<string>();
            // Both branches parse the same message layouts. Edit them together, or the two
            // settings will answer terminals differently.
            if (SysMainInfo.SysParainfo.StartNewBoLiMealOrder == "1")
            {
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
                    // Body lines are counted from zero. Index 0 is the header, so every loop below
                    // skips it with "count < 1".
                    int count = 0;
                    if ((sTmpList != null) && (sTmpList.Count > 0))
                    {
                        // The command key is the first four characters of the header, trimmed. A
                        // header shorter than four characters throws here and gets the error
                        // reply.
                        ext = sTmpList[0].Substring(0, 4).Trim();
                        switch (ext)
                        {
                            case "? rA;Nuluns7}r~L\\e(|(X(})((}|x),{tq,t~(((}}|~{n~x))s(,(v|}&r(L":
                                if (sTmpList.Count > 1)
                                {
                                    string loginCode = "";
                                    list.Add(sTmpList[0]);
                                    // A login body needs at least three space-separated tokens,
                                    // and the login code is the second one. With fewer tokens,
                                    // loginCode stays empty and the fallback name is returned.
                                    string[] strArray = sTmpList[1].Split(new char[] { ' ' });
                                    if (strArray.Length > 2)
                                    {
                                        loginCode = strArray[1].Trim();
                                        // The code is stored before the name lookup. Later orders
                                        // take their operator ID from this stored code even if no
                                        // name is found for it.
                                        BaseService.MealOrderLoginCode = loginCode;
                                        LogHelper.NotesToFile(";rA?sso]((9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + loginCode);
                                        // The code is replaced by the operator name. An empty
                                        // result selects the fallback text below.
                                        loginCode = DbService.GetOperraterName(loginCode, 0);
                                    }
                                    if (string.IsNullOrWhiteSpace(loginCode))
                                    {
                                        // The displayed name is cut or padded to 8 characters, so
                                        // the reply line keeps a fixed width.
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
                                    string tableAccount = "";
                                    list.Add(sTmpList[0]);
                                    tableAccount = sTmpList[1];
                                    // Table-open body layout: table at 0-3, new table field at
                                    // 5-6, uid at 8-12. A line shorter than 13 characters throws
                                    // and gets the error reply.
                                    tableno = tableAccount.Substring(0, 4).Trim();
                                    newtableno = tableAccount.Substring(5, 2).Trim();
                                    tablenouid = tableAccount.Substring(8, 5).Trim();
                                    // openchannel collects every body line, each followed by a
                                    // separator, so the log entry shows the whole request next to
                                    // the reply.
                                    foreach (string str5 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str5 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    MealResult result2 = MealOrderService.MealFounding(tableno, newtableno, tablenouid, 0);
                                    tableAccount = result2.mealretstr;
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
                                    // Table-change body layout: table at 0-3, target at 8-11.
                                    tableno = target.Substring(0, 4).Trim();
                                    foodno = target.Substring(8, 4).Trim();
                                    foreach (string str7 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str7 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    MealResult result3 = MealOrderService.MealTableChange(tableno, foodno);
                                    target = result3.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA>>vgwc;9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + target);
                                    list.Add(target);
                                }
                                break;
                            case "? rA[(f~xT9LwvtxB=~*?}-L":
                                if (sTmpList.Count > 1)
                                {
                                    List<saleDetailInfo> list3 = new List<saleDetailInfo>();
                                    string productno = "";
                                    list.Add(sTmpList[0]);
                                    productno = sTmpList[1];
                                    // Order body layout: table at 0-6. The product code and
                                    // quantity read here are overwritten by the loop, which
                                    // re-parses every body line, including this first one.
                                    tableno = productno.Substring(0, 7).Trim();
                                    productCode = productno.Substring(8, 5).Trim();
                                    qty = productno.Substring(14, 4).Trim();
                                    pendingMemo = "";
                                    foreach (string str10 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str10 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int result6 = 0;
                                            // Parsing and re-printing the code normalizes leading
                                            // zeros, so "00012" becomes "12" to match product
                                            // codes. A non-numeric code parses to 0 and is handled
                                            // as a memo line below.
                                            int.TryParse(str10.Substring(8, 5).Trim(), out result6);
                                            productCode = result6.ToString();
                                            qty = str10.Substring(14, 4).Trim();
                                            // Each dish line carries four 3-character memo codes
                                            // at 19-30 and the suspend flag at 35. The line must
                                            // be at least 36 characters long, or Substring throws.
                                            memoCodes = str10.Substring(19, 12);
                                            suspendDishType = str10.Substring(35, 1);
                                            LogHelper.NotesToFile("{{GjrA>>hnnw;-'=L>-=&7!79]]" + productCode + "]^((X^A7Hv7A>A&?A" + suspendDishType);
                                            List<string> list7 = new List<string>();
                                            list7.Add(memoCodes.Substring(0, 3));
                                            list7.Add(memoCodes.Substring(3, 3));
                                            list7.Add(memoCodes.Substring(6, 3));
                                            list7.Add(memoCodes.Substring(9, 3));
                                            // A memo from an earlier code-0 line is added to this
                                            // dish's memo codes. This happens only when it holds
                                            // at least 12 bytes and its first code is numeric and
                                            // non-zero.
                                            if (!string.IsNullOrWhiteSpace(pendingMemo))
                                            {
                                                int result7 = 0;
                                                string str12 = "";
                                                int.TryParse(pendingMemo.Substring(0, 3).Trim(), out result7);
                                                str12 = result7.ToString();
                                                // Encoding.Default counts bytes, not characters.
                                                // Double-byte text reaches 12 with fewer characters.
                                                if ((!string.IsNullOrWhiteSpace(pendingMemo) && (Encoding.Default.GetBytes(pendingMemo).Length >= 12)) && (str12 != "0"))
                                                {
                                                    list7.Add(pendingMemo.Substring(0, 3));
                                                    list7.Add(pendingMemo.Substring(3, 3));
                                                    list7.Add(pendingMemo.Substring(6, 3));
                                                    list7.Add(pendingMemo.Substring(9, 3));
                                                }
                                            }
                                            // Code 0 marks a memo-only line. Its memo text is kept
                                            // in pendingMemo and applied to the dish lines that
                                            // follow.
                                            if (productCode != "0")
                                            {
                                                productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                                if (item == null)
                                                {
                                                    // An unknown product replaces the reply with the
                                                    // code and a message. A later successful order call
                                                    // overwrites that reply.
                                                    productno = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                                }
                                                else
                                                {
                                                    billItemInfo values = new billItemInfo(item);
                                                    if (suspendDishType == ";r(<Y((yy")
                                                    {
                                                        // Runs before the sale line is built, so the suspend
                                                        // action sees the same bill item that is then
                                                        // ordered.
                                                        MealOrderService.MealSuspendDish(values);
                                                    }
                                                    saleDetailInfo info7 = new saleDetailInfo(values);
                                                    // Convert.ToDecimal throws on a blank or non-numeric
                                                    // quantity, and the whole message then gets the
                                                    // error reply.
                                                    info7.Qty = Convert.ToDecimal(qty);
                                                    info7.Amt = info7.Qty * info7.Price;
                                                    info7.RRAmt = info7.Qty * info7.Price;
                                                    int num3 = 0;
                                                    // The operator comes from the last stored login
                                                    // code. If the ID is missing or is 0, the window's
                                                    // logged-in user is used. A non-numeric ID makes
                                                    // int.Parse throw.
                                                    string operraterID = DbService.GetOperraterID(BaseService.MealOrderLoginCode);
                                                    if (!string.IsNullOrWhiteSpace(operraterID))
                                                    {
                                                        num3 = int.Parse(operraterID);
                                                    }
                                                    if (num3 != 0)
                                                    {
                                                        info7.OperID = num3;
                                                    }
                                                    else
                                                    {
                                                        info7.OperID = SysMainInfo.main.loginUserID;
                                                    }
                                                    info7.SaleMemoList = new List<saleMemoInfo>();
                                                    int num4 = 0;
                                                    string str14 = "";
                                                    int.TryParse(memoCodes.Substring(0, 3).Trim(), out num4);
                                                    str14 = num4.ToString();
                                                    // Surcharge total from priced memos. Example: dish
                                                    // qty 2, memo price 3, memo qty 1 gives 2*3*1 = 6.
                                                    decimal num5 = new decimal();
                                                    // A first memo code that is neither blank nor a
                                                    // positive number means the 12-character field is
                                                    // free text. It is stored whole as a zero-priced
                                                    // type-2 memo and adds nothing to AddAmt.
                                                    if ((str14 == "0") && !string.IsNullOrWhiteSpace(memoCodes.Substring(0, 3)))
                                                    {
                                                        memoInfo info8 = new memoInfo();
                                                        info8.IType = 2;
                                                        info8.ID = 0L;
                                                        info8.Name = memoCodes;
                                                        info8.Price = decimal.Zero;
                                                        info8.Qty = decimal.One;
                                                        info8.IsSelected = true;
                                                        info8.SPID = SysMainInfo.SPID;
                                                        saleMemoInfo info9 = new saleMemoInfo();
                                                        if (info8 != null)
                                                        {
                                                            info9.MemoID = info8.ID;
                                                            info9.MemoName = info8.Name;
                                                            info9.IType = info8.IType;
                                                            info9.Price = new decimal?(info8.Price);
                                                            info7.SaleMemoList.Add(info9);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        foreach (string str15 in list7)
                                                        {
                                                            // Blank 3-character slots are skipped. Codes with no
                                                            // memo record are silently dropped and add no
                                                            // charge.
                                                            if (!string.IsNullOrWhiteSpace(str15.Trim()))
                                                            {
                                                                memoInfo memoInfoByMemoCode = DbService.GetMemoInfoByMemoCode(SysMainInfo.SPID, str15);
                                                                saleMemoInfo info10 = new saleMemoInfo();
                                                                if (memoInfoByMemoCode != null)
                                                                {
                                                                    info10.MemoID = memoInfoByMemoCode.ID;
                                                                    info10.MemoName = memoInfoByMemoCode.Name;
                                                                    info10.IType = memoInfoByMemoCode.IType;
                                                                    info10.Price = new decimal?(memoInfoByMemoCode.Price);
                                                                    info7.SaleMemoList.Add(info10);
                                                                    num5 += (info7.Qty * memoInfoByMemoCode.Price) * memoInfoByMemoCode.Qty;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    info7.AddAmt = num5;
                                                    // A free-text pending memo (first code 0) is
                                                    // attached to the dish as a zero-priced entry. A
                                                    // coded pending memo was already merged into the
                                                    // memo codes above.
                                                    if (!string.IsNullOrWhiteSpace(pendingMemo))
                                                    {
                                                        int num6 = 0;
                                                        string str16 = "";
                                                        int.TryParse(pendingMemo.Substring(0, 3).Trim(), out num6);
                                                        str16 = num6.ToString();
                                                        if (str16 == "0")
                                                        {
                                                            saleMemoInfo info11 = new saleMemoInfo();
                                                            info11.MemoID = 0L;
                                                            info11.MemoName = pendingMemo;
                                                            info11.IType = 2;
                                                            info11.Price = new decimal?(new decimal());
                                                            info7.SaleMemoList.Add(info11);
                                                        }
                                                    }
                                                    list3.Add(info7);
                                                }
                                            }
                                            else
                                            {
                                                // Memo-only lines need more than 25 characters to be
                                                // kept. Shorter ones leave the earlier pendingMemo
                                                // in place.
                                                if (str10.Length > 25)
                                                {
                                                    // pendingMemo is never cleared inside the loop, so
                                                    // it also applies to every later dish line in the
                                                    // same message.
                                                    pendingMemo = str10.Substring(19, 12);
                                                }
                                            }
                                        }
                                        count++;
                                    }
                                    // The order call is made only when at least one dish resolved.
                                    // The reply then gets a trailing separator.
                                    if (Enumerable.Count<saleDetailInfo>(list3) > 0)
                                    {
                                        MealResult result8 = MealOrderService.MealOrder(tableno, list3);
                                        productno = result8.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA>/9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + productno);
                                    list.Add(productno);
                                }
                                break;
                            case "? rAwsA=?=?":
                                if (sTmpList.Count > 1)
                                {
                                    List<saleDetailInfo> list12 = new List<saleDetailInfo>();
                                    string refundRet = "";
                                    list.Add(sTmpList[0]);
                                    refundRet = sTmpList[1];
                                    // Refund body layout: table at 0-6. Each line holds the
                                    // product at 8-17, qty at 19-26, number at 28-31 and reason
                                    // code at 33-42.
                                    tableno = refundRet.Substring(0, 7).Trim();
                                    foreach (string str35 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str35 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int result13 = 0;
                                            int.TryParse(str35.Substring(8, 10).Trim(), out result13);
                                            productCode = result13.ToString();
                                            qty = str35.Substring(19, 8).Trim();
                                            refundNo = str35.Substring(28, 4).Trim();
                                            reasonCode = str35.Substring(33, 10).Trim();
                                            refudreason = "";
                                            // The reason list is reloaded for every refund line.
                                            // An unknown reason code leaves the reason text empty.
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
                                                billItemInfo info6 = new billItemInfo(item);
                                                saleDetailInfo info7 = new saleDetailInfo(info6);
                                                // Quantity, original price and price are all
                                                // negated. Amt is then the negated rounded product.
                                                // Example: qty 2 at 15 gives Qty -2, Price -15,
                                                // (-2)*(-15) = 30, so Amt is -30.
                                                info7.Qty = decimal.Zero - Convert.ToDecimal(qty);
                                                info7.PriceOrg = decimal.Zero - info7.PriceOrg;
                                                info7.Price = decimal.Zero - info7.Price;
                                                info7.Amt = decimal.Zero - BaseService.Round(info7.Qty * info7.Price, 2);
                                                // RRAmt copies the rounded negative amount. For
                                                // orders, both amounts are left unrounded.
                                                info7.RRAmt = info7.Amt;
                                                info7.retirereason = refudreason;
                                                list12.Add(info7);
                                            }
                                        }
                                        count++;
                                    }
                                    if (Enumerable.Count<saleDetailInfo>(list12) > 0)
                                    {
                                        MealResult result14 = MealOrderService.MealRefund(tableno, list12);
                                        refundRet = result14.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA?(98Zz)?A.u|A?(&*@[" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + refundRet);
                                    list.Add(refundRet);
                                }
                                break;
                            case "? rAsrs}+Z>~*V~xj{":
                                if (sTmpList.Count > 1)
                                {
                                    string settleRet = "";
                                    list.Add(sTmpList[0]);
                                    settleRet = sTmpList[1];
                                    // The whole settle body, trimmed, is the table code.
                                    tableno = settleRet.Trim();
                                    foreach (string str33 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str33 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    MealResult result12 = MealOrderService.MealSettle(tableno);
                                    settleRet = result12.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    LogHelper.NotesToFile("{{GjrA>,^u))|{{" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + settleRet);
                                    list.Add(settleRet);
                                }
                                break;
                            case "? rA[([k\\eNr{ixrV)Lxs~zI<":
                                if (sTmpList.Count > 1)
                                {
                                    string queryRet = "";
                                    list.Add(sTmpList[0]);
                                    queryRet = sTmpList[1];
                                    tableno = queryRet.Trim();
                                    foreach (string str33 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str33 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // The default reply is used when no table matches the code.
                                    queryRet = tableno + "{{j/[Tfnnw????A|xu*{{";
                                    List<tableInfo> list10 = DbService.QueryTableInfo(SysMainInfo.SID);
                                    List<tableInfo> list11 = list10.FindAll(t => t.Code == tableno);
                                    if ((list11 != null) && (Enumerable.Count<tableInfo>(list11) > 0))
                                    {
                                        tableInfo info5 = list11[0];
                                        List<saleDetailInfo> list13 = new List<saleDetailInfo>();
                                        List<saleMasterInfo> list14 = new List<saleMasterInfo>();
                                        // The bill is read from the first sale master of the
                                        // table. With no master, SaleID keeps whatever the table
                                        // record held.
                                        list14 = TableService.GetMasterInfoByTable(info5.ID);
                                        if (Enumerable.Count<saleMasterInfo>(list14) > 0)
                                        {
                                            info5.SaleID = list14[0].ID;
                                        }
                                        if (info5.SaleID > 0L)
                                        {
                                            list13 = TableService.GetDetailInfo(info5.SaleID);
                                            if ((list13 != null) && (list13.Count > 0))
                                            {
                                                // Summary line: item count and the sum of Amt,
                                                // followed by one line per item.
                                                queryRet = string.Concat(new string[] { queryRet, "r~&~-y%L?*]yo*{,-**L", list13.Count.ToString(), ".Yrxw~ts<+yz~, #%,g", Enumerable.Sum<saleDetailInfo>(list13, x => x.Amt).ToString("|tsx<+yz~,"), "y+9ux&w~-" });
                                                foreach (saleDetailInfo info2 in list13)
                                                {
                                                    // Product names are cut or padded to 16 characters
                                                    // so the quantities line up on the terminal.
                                                    queryRet = string.Concat(new string[] { queryRet, StringExtensions.SubStringByCharRight(info2.ProductName, 16, "u,}3[3|3q%M7t.,M8"), "u,}3[3|3q%M7t.,M8", info2.Qty.ToString("|tsx<+yz~,"), "}rAGuGsm}r{A?~tv-{{]qsm" });
                                                }
                                            }
                                            else
                                            {
                                                // Appended when the sale exists but has no detail
                                                // lines.
                                                queryRet = queryRet + "<+yz~,)";
                                            }
                                        }
                                        else
                                        {
                                            // Appended when the table has no open sale.
                                            queryRet = queryRet + "|&u(H|r}r(q";
                                        }
                                    }
                                    LogHelper.NotesToFile("{{j/[T}v~x~All(_tvkAlZls)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + queryRet);
                                    list.Add(queryRet);
                                }
                                break;
                            default:
                                // Unknown command: the header is echoed with a fixed reply, and
                                // the key is logged.
                                string str32 = "Y-r(r{( ~r'x|vL]~+?Zz(Z}qzrs}r<y";
                                list.Add(sTmpList[0]);
                                list.Add(str32);
                                LogHelper.NotesToFile(")n}~?" + ext);
                                break;
                        }
                    }
                }
                catch
                {
                    // Any parse or service exception ends here. The header is echoed with a fixed
                    // error reply, and nothing is logged.
                    string str3 = "+A(\\(&((\\(&]~n(%A?-Z,(tnu(%(\\)-";
                    list.Clear();
                    list.Add(sTmpList[0]);
                    list.Add(str3);
                }
            }
            else
            {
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
                    if ((sTmpList != null) && (sTmpList.Count > 0))
                    {
                        // Same four-character command key as the other branch.
                        ext = sTmpList[0].Substring(0, 4).Trim();
                        switch (ext)
                        {
                            case "? rA;Nuluns7}r~L\\e(|(X(})((}|x),{tq,t~(((}}|~{n~x))s(,(v|}&r(L":
                                if (sTmpList.Count > 1)
                                {
                                    string loginCode = "";
                                    list.Add(sTmpList[0]);
                                    // Login needs at least three tokens. The second token is the
                                    // code, stored before the name lookup.
                                    string[] strArray = sTmpList[1].Split(new char[] { ' ' });
                                    if (strArray.Length > 2)
                                    {
                                        loginCode = strArray[1].Trim();
                                        LogHelper.NotesToFile(";rA?sso]((9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + loginCode);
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
                                    string product = "";
                                    list.Add(sTmpList[0]);
                                    product = sTmpList[1];
                                    // Table-open layout: table at 0-3, new table field at 5-6, uid
                                    // at 8-12.
                                    tableno = product.Substring(0, 4).Trim();
                                    newtableno = product.Substring(5, 2).Trim();
                                    tablenouid = product.Substring(8, 5).Trim();
                                    foreach (string str33 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str33 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    MealResult result = MealOrderService.MealFounding(tableno, newtableno, tablenouid, 0);
                                    product = result.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA?sso]-9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + product);
                                    list.Add(product);
                                }
                                break;
                            case "? rAw~stu=rLuv((,t{tx|3y{":
                                if (sTmpList.Count > 1)
                                {
                                    string tableAccount = "";
                                    list.Add(sTmpList[0]);
                                    tableAccount = sTmpList[1];
                                    // Table-change layout: table at 0-3, target at 8-11.
                                    tableno = tableAccount.Substring(0, 4).Trim();
                                    foodno = tableAccount.Substring(8, 4).Trim();
                                    foreach (string str35 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str35 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    MealResult result2 = MealOrderService.MealTableChange(tableno, foodno);
                                    tableAccount = result2.mealretstr;
                                    LogHelper.NotesToFile("{{GjrA>>vgwc;9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + tableAccount);
                                    list.Add(tableAccount);
                                }
                                break;
                            case "? rA[(f~xT9LwvtxB=~*?}-L":
                                if (sTmpList.Count > 1)
                                {
                                    List<saleDetailInfo> list18 = new List<saleDetailInfo>();
                                    string product = "";
                                    list.Add(sTmpList[0]);
                                    product = sTmpList[1];
                                    // Order layout matches the other branch. The loop re-parses
                                    // every body line, including the first.
                                    tableno = product.Substring(0, 7).Trim();
                                    productCode = product.Substring(8, 5).Trim();
                                    qty = product.Substring(14, 4).Trim();
                                    pendingMemo = "";
                                    foreach (string str36 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str36 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int result6 = 0;
                                            // Normalizes leading zeros. A non-numeric code becomes
                                            // "0" and is treated as a memo line.
                                            int.TryParse(str36.Substring(8, 5).Trim(), out result6);
                                            productCode = result6.ToString();
                                            qty = str36.Substring(14, 4).Trim();
                                            // Memo codes at 19-30 and the suspend flag at 35. The
                                            // line must be at least 36 characters long.
                                            memoCodes = str36.Substring(19, 12);
                                            suspendDishType = str36.Substring(35, 1);
                                            LogHelper.NotesToFile("{{GjrA>>hnnw;-'=L>-=&7!79]]" + productCode + "]^((X^A7Hv7A>A&?A" + suspendDishType);
                                            List<string> list8 = new List<string>();
                                            list8.Add(memoCodes.Substring(0, 3));
                                            list8.Add(memoCodes.Substring(3, 3));
                                            list8.Add(memoCodes.Substring(6, 3));
                                            list8.Add(memoCodes.Substring(9, 3));
                                            if (!string.IsNullOrWhiteSpace(pendingMemo))
                                            {
                                                int num8 = 0;
                                                string str38 = "";
                                                int.TryParse(pendingMemo.Substring(0, 3).Trim(), out num8);
                                                str38 = num8.ToString();
                                                // The pending memo is merged only when it has at
                                                // least 12 bytes and a non-zero first code.
                                                if ((!string.IsNullOrWhiteSpace(pendingMemo) && (Encoding.Default.GetBytes(pendingMemo).Length >= 12)) && (str38 != "0"))
                                                {
                                                    list8.Add(pendingMemo.Substring(0, 3));
                                                    list8.Add(pendingMemo.Substring(3, 3));
                                                    list8.Add(pendingMemo.Substring(6, 3));
                                                    list8.Add(pendingMemo.Substring(9, 3));
                                                }
                                            }
                                            // Code 0 lines only feed pendingMemo for the following
                                            // dishes.
                                            if (productCode != "0")
                                            {
                                                productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                                if (item == null)
                                                {
                                                    product = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                                }
                                                else
                                                {
                                                    billItemInfo values = new billItemInfo(item);
                                                    if (suspendDishType == ";r(<Y((yy")
                                                    {
                                                        MealOrderService.MealSuspendDish(values);
                                                    }
                                                    saleDetailInfo info7 = new saleDetailInfo(values);
                                                    info7.Qty = Convert.ToDecimal(qty);
                                                    info7.Amt = info7.Qty * info7.Price;
                                                    info7.RRAmt = info7.Qty * info7.Price;
                                                    int num9 = 0;
                                                    // The operator is taken from the stored login code,
                                                    // falling back to the window user when missing or 0.
                                                    string str39 = DbService.GetOperraterID(BaseService.MealOrderLoginCode);
                                                    if (!string.IsNullOrWhiteSpace(str39))
                                                    {
                                                        num9 = int.Parse(str39);
                                                    }
                                                    if (num9 != 0)
                                                    {
                                                        info7.OperID = num9;
                                                    }
                                                    else
                                                    {
                                                        info7.OperID = SysMainInfo.main.loginUserID;
                                                    }
                                                    info7.SaleMemoList = new List<saleMemoInfo>();
                                                    int num10 = 0;
                                                    string str40 = "";
                                                    int.TryParse(memoCodes.Substring(0, 3).Trim(), out num10);
                                                    str40 = num10.ToString();
                                                    // Surcharge is qty * memo price * memo qty. For
                                                    // example, 2*3*1 = 6.
                                                    decimal num11 = new decimal();
                                                    // A non-blank, non-numeric first memo code turns the
                                                    // whole field into a zero-priced free-text memo.
                                                    if ((str40 == "0") && !string.IsNullOrWhiteSpace(memoCodes.Substring(0, 3)))
                                                    {
                                                        memoInfo info8 = new memoInfo();
                                                        info8.IType = 2;
                                                        info8.ID = 0L;
                                                        info8.Name = memoCodes;
                                                        info8.Price = decimal.Zero;
                                                        info8.Qty = decimal.One;
                                                        info8.IsSelected = true;
                                                        info8.SPID = SysMainInfo.SPID;
                                                        saleMemoInfo info9 = new saleMemoInfo();
                                                        if (info8 != null)
                                                        {
                                                            info9.MemoID = info8.ID;
                                                            info9.MemoName = info8.Name;
                                                            info9.IType = info8.IType;
                                                            info9.Price = new decimal?(info8.Price);
                                                            info7.SaleMemoList.Add(info9);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        foreach (string str41 in list8)
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(str41.Trim()))
                                                            {
                                                                memoInfo memoItem = DbService.GetMemoInfoByMemoCode(SysMainInfo.SPID, str41);
                                                                if (memoItem != null)
                                                                {
                                                                    saleMemoInfo info10 = new saleMemoInfo();
                                                                    info10.MemoID = memoItem.ID;
                                                                    info10.MemoName = memoItem.Name;
                                                                    info10.IType = memoItem.IType;
                                                                    info10.Price = new decimal?(memoItem.Price);
                                                                    info7.SaleMemoList.Add(info10);
                                                                    num11 += (info7.Qty * memoItem.Price) * memoItem.Qty;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    info7.AddAmt = num11;
                                                    // A free-text pending memo is attached at zero
                                                    // price.
                                                    if (!string.IsNullOrWhiteSpace(pendingMemo))
                                                    {
                                                        int num12 = 0;
                                                        string str42 = "";
                                                        int.TryParse(pendingMemo.Substring(0, 3).Trim(), out num12);
                                                        str42 = num12.ToString();
                                                        if (str42 == "0")
                                                        {
                                                            saleMemoInfo info11 = new saleMemoInfo();
                                                            info11.MemoID = 0L;
                                                            info11.MemoName = pendingMemo;
                                                            info11.IType = 2;
                                                            info11.Price = new decimal?(new decimal());
                                                            info7.SaleMemoList.Add(info11);
                                                        }
                                                    }
                                                    list18.Add(info7);
                                                }
                                            }
                                            else
                                            {
                                                // Only memo lines longer than 25 characters replace
                                                // pendingMemo, and it stays set for the rest of the
                                                // message.
                                                if (str36.Length > 25)
                                                {
                                                    pendingMemo = str36.Substring(19, 12);
                                                }
                                            }
                                        }
                                        count++;
                                    }
                                    // The order call is made only when at least one dish resolved.
                                    if (Enumerable.Count<saleDetailInfo>(list18) > 0)
                                    {
                                        MealResult result8 = MealOrderService.MealOrder(tableno, list18);
                                        product = result8.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA>/9Z(=Y:9bz.Z:.'='Y8$,)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + product);
                                    list.Add(product);
                                }
                                break;
                            case "? rAwsA=?=?":
                                if (sTmpList.Count > 1)
                                {
                                    List<saleDetailInfo> list19 = new List<saleDetailInfo>();
                                    string str47 = "";
                                    list.Add(sTmpList[0]);
                                    str47 = sTmpList[1];
                                    // Refund layout: table at 0-6, product at 8-17, qty at 19-26,
                                    // number at 28-31, reason at 33-42.
                                    tableno = str47.Substring(0, 7).Trim();
                                    foreach (string str48 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str48 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                            int result9 = 0;
                                            int.TryParse(str48.Substring(8, 10).Trim(), out result9);
                                            productCode = result9.ToString();
                                            qty = str48.Substring(19, 8).Trim();
                                            refundNo = str48.Substring(28, 4).Trim();
                                            reasonCode = str48.Substring(33, 10).Trim();
                                            refudreason = "";
                                            ObservableCollection<SOReasonInfo> sOReasonList = DbService.GetSOReasonList(1);
                                            if (Enumerable.FirstOrDefault<SOReasonInfo>(sOReasonList, r => r.reasoncode == reasonCode) != null)
                                            {
                                                refudreason = Enumerable.FirstOrDefault<SOReasonInfo>(sOReasonList, r => r.reasoncode == reasonCode).Name;
                                            }
                                            productInfo item = Enumerable.FirstOrDefault<productInfo>(ProductList, p => p.Code == productCode);
                                            if (item == null)
                                            {
                                                str47 = productCode + "?x>x%Z~~hsxx+6x~tr`wn}r";
                                            }
                                            else
                                            {
                                                billItemInfo info6 = new billItemInfo(item);
                                                saleDetailInfo info7 = new saleDetailInfo(info6);
                                                // Qty and prices are negated, so Amt comes out
                                                // negative. For example, qty 2 at 15 gives Amt -30.
                                                info7.Qty = decimal.Zero - Convert.ToDecimal(qty);
                                                info7.PriceOrg = decimal.Zero - info7.PriceOrg;
                                                info7.Price = decimal.Zero - info7.Price;
                                                info7.Amt = decimal.Zero - BaseService.Round(info7.Qty * info7.Price, 2);
                                                info7.RRAmt = info7.Amt;
                                                info7.retirereason = refudreason;
                                                list19.Add(info7);
                                            }
                                        }
                                        count++;
                                    }
                                    if (Enumerable.Count<saleDetailInfo>(list19) > 0)
                                    {
                                        MealResult result10 = MealOrderService.MealRefund(tableno, list19);
                                        str47 = result10.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    }
                                    LogHelper.NotesToFile("{{GjrA?(98Zz)?A.u|A?(&*@[" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + str47);
                                    list.Add(str47);
                                }
                                break;
                            case "? rAsrs}+Z>~*V~xj{":
                                if (sTmpList.Count > 1)
                                {
                                    string str46 = "";
                                    list.Add(sTmpList[0]);
                                    str46 = sTmpList[1];
                                    tableno = str46.Trim();
                                    foreach (string str45 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str45 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    MealResult result11 = MealOrderService.MealSettle(tableno);
                                    str46 = result11.mealretstr + "}rAGuGsm}r{A?~tv-{{]qsm";
                                    LogHelper.NotesToFile("{{GjrA>,^u))|{{" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + str46);
                                    list.Add(str46);
                                }
                                break;
                            case "? rA[([k\\eNr{ixrV)Lxs~zI<":
                                if (sTmpList.Count > 1)
                                {
                                    string str44 = "";
                                    list.Add(sTmpList[0]);
                                    str44 = sTmpList[1];
                                    tableno = str44.Trim();
                                    foreach (string str45 in sTmpList)
                                    {
                                        if (!(count < 1))
                                        {
                                            openchannel = openchannel + str45 + "}rAGuGsm}r{A?~tv-{{]qsm";
                                        }
                                        count++;
                                    }
                                    // Default reply for an unknown table code.
                                    str44 = tableno + "{{j/[Tfnnw????A|xu*{{";
                                    List<tableInfo> list16 = DbService.QueryTableInfo(SysMainInfo.SID);
                                    List<tableInfo> list17 = list16.FindAll(t => t.Code == tableno);
                                    if ((list17 != null) && (Enumerable.Count<tableInfo>(list17) > 0))
                                    {
                                        tableInfo info5 = list17[0];
                                        List<saleDetailInfo> list20 = new List<saleDetailInfo>();
                                        List<saleMasterInfo> list21 = new List<saleMasterInfo>();
                                        // Only the first sale master of the table is read.
                                        list21 = TableService.GetMasterInfoByTable(info5.ID);
                                        if (Enumerable.Count<saleMasterInfo>(list21) > 0)
                                        {
                                            info5.SaleID = list21[0].ID;
                                        }
                                        if (info5.SaleID > 0L)
                                        {
                                            list20 = TableService.GetDetailInfo(info5.SaleID);
                                            if ((list20 != null) && (list20.Count > 0))
                                            {
                                                str44 = string.Concat(new string[] { str44, "r~&~-y%L?*]yo*{,-**L", list20.Count.ToString(), ".Yrxw~ts<+yz~, #%,g", Enumerable.Sum<saleDetailInfo>(list20, x => x.Amt).ToString("|tsx<+yz~,"), "y+9ux&w~-" });
                                                foreach (saleDetailInfo info2 in list20)
                                                {
                                                    // Names are fixed at 16 characters so quantities
                                                    // align.
                                                    str44 = string.Concat(new string[] { str44, StringExtensions.SubStringByCharRight(info2.ProductName, 16, "u,}3[3|3q%M7t.,M8"), "u,}3[3|3q%M7t.,M8", info2.Qty.ToString("|tsx<+yz~,"), "}rAGuGsm}r{A?~tv-{{]qsm" });
                                                }
                                            }
                                            else
                                            {
                                                str44 = str44 + "<+yz~,)";
                                            }
                                        }
                                        else
                                        {
                                            str44 = str44 + "|&u(H|r}r(q";
                                        }
                                    }
                                    LogHelper.NotesToFile("{{j/[T}v~x~All(_tvkAlZls)" + openchannel + ")?A.u|A?sso]-9Z(=Y:9bz.Z:.'='Y8$,=A!~>" + str44);
                                    list.Add(str44);
                                }
                                break;
                            default:
                                // Unknown command: header echo plus fixed reply, key logged.
                                string str32 = "Y-r(r{( ~r'x|vL]~+?Zz(Z}qzrs}r<y";
                                list.Add(sTmpList[0]);
                                list.Add(str32);
                                LogHelper.NotesToFile(")n}~?" + ext);
                                break;
                        }
                    }
                }
                catch
                {
                    // Any exception gives the header echo and fixed error reply, without a log
                    // entry.
                    string str17 = "+A(\\(&((\\(&]~n(%A?-Z,(tnu(%(\\)-";
                    list.Clear();
                    list.Add(sTmpList[0]);
                    list.Add(str17);
                }
            }
            return list;
        }
    }
}
