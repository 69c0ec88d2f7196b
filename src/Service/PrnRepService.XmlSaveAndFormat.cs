/*
 * Writes a print-layout template (report size and, for each printed field, its print and style
 * values) to an XML file, and holds the helpers used when printing receipt text. SaveRepByXML
 * builds the whole document in memory under config/Record and writes it in one call at the end.
 * StrSubLineProcess and SplitStrByLen measure text in bytes under Encoding.Default rather than in
 * characters, and decide from that how a field is truncated or split into lines. GetFormatQty and
 * SetPrnFont turn stored settings into a quantity string and a GDI+ Font. SplitStrBySpecItem
 * rebuilds the dish lines, replacing discount lines with appended totals.
 */
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;

namespace ZalroDex.Service
{
    /// <summary>
    /// 打印格式定制业务类
    /// </summary>
    public partial class PrnRepService
    {
        /// <summary>
        /// 根据报表模版信息生成XML文件
        /// </summary>
        /// <param name="PrnRepInfo"></param>
        /// <param name="sXmlFileName"></param>
        public static void SaveRepByXML(PrnItemInfo PrnRepInfo,string sXmlFileName)
        {
            // Nothing is written to disk until the Save at the end, so an exception while reading
            // PrnRepInfo leaves any existing file untouched.
            XmlDocument xd = new XmlDocument();

            // 创建XML的声明段落 
            xd.AppendChild(xd.CreateXmlDeclaration("1.0", "UTF-8", null));

            // 创建根节点config
            XmlElement root = xd.CreateElement("config");
            // 把根节点添加到文档里头
            xd.AppendChild(root);
            // LoadRepByXML 读取 Record 下以属性名命名的结点
            root = (XmlElement)root.AppendChild(xd.CreateElement("Record"));

            //XML主框框
            XmlElement RepWindow = xd.CreateElement("form");
            // The window section is the only one whose element name ("form") differs from its Name
            // attribute ("RepWindow"). Every other section uses the same text for both.
            XmlAttribute RepNameAttr = xd.CreateAttribute("Name");
            RepNameAttr.Value = "RepWindow";
            RepWindow.Attributes.Append(RepNameAttr);
            root.AppendChild(RepWindow);

            //报表宽度
            XmlElement RepWidth = xd.CreateElement("RepWidth");
            // Values are copied as plain strings with no conversion or validation, so a reader
            // gets back exactly the text the template held.
            RepWidth.InnerText = PrnRepInfo.RepWidth;
            RepWindow.AppendChild(RepWidth);

            //报表高度
            XmlElement RepHeight = xd.CreateElement("RepHeight");
            RepHeight.InnerText = PrnRepInfo.RepHeight;
            RepWindow.AppendChild(RepHeight);


            //报表标题
            XmlElement RepTitle = xd.CreateElement("RepTitle");
            // Every section below follows the same pattern: a named element under Record with
            // children named after the PrnItemInfo properties.
            XmlAttribute RepTitleAttr = xd.CreateAttribute("Name");
            RepTitleAttr.Value = "RepTitle";
            RepTitle.Attributes.Append(RepTitleAttr);
            root.AppendChild(RepTitle);

            // Each field section holds a "…Prn" child and a "…Solid" child. Their element names
            // must stay identical to the PrnItemInfo property names for the template to load back.
            XmlElement RepTitlePrn = xd.CreateElement("RepTitlePrn");
            RepTitlePrn.InnerText = PrnRepInfo.RepTitlePrn;
            RepTitle.AppendChild(RepTitlePrn);

            XmlElement RepTitleSolid = xd.CreateElement("RepTitleSolid");
            RepTitleSolid.InnerText = PrnRepInfo.RepTitleSolid;
            RepTitle.AppendChild(RepTitleSolid);

            //报表自定义
            XmlElement RepUserDef = xd.CreateElement("RepUserDef");
            // The title's user-defined text is stored inside RepTitle, not as its own section.
            RepUserDef.InnerText = PrnRepInfo.RepUserDef;
            RepTitle.AppendChild(RepUserDef);

            //桌台号
            XmlElement RepTableNo = xd.CreateElement("RepTableNo");
            XmlAttribute RepTableNoAttr = xd.CreateAttribute("Name");
            RepTableNoAttr.Value = "RepTableNo";
            RepTableNo.Attributes.Append(RepTableNoAttr);
            root.AppendChild(RepTableNo);

            XmlElement RepTableNoPrn = xd.CreateElement("RepTableNoPrn");
            RepTableNoPrn.InnerText = PrnRepInfo.RepTableNoPrn;
            RepTableNo.AppendChild(RepTableNoPrn);

            XmlElement RepTableNoSolid = xd.CreateElement("RepTableNoSolid");
            RepTableNoSolid.InnerText = PrnRepInfo.RepTableNoSolid;
            RepTableNo.AppendChild(RepTableNoSolid);

            //菜品名称
            XmlElement RepDishName = xd.CreateElement("RepDishName");
            XmlAttribute RepDishNameAttr = xd.CreateAttribute("Name");
            RepDishNameAttr.Value = "RepDishName";
            RepDishName.Attributes.Append(RepDishNameAttr);
            root.AppendChild(RepDishName);

            XmlElement RepDishNamePrn = xd.CreateElement("RepDishNamePrn");
            RepDishNamePrn.InnerText = PrnRepInfo.RepDishNamePrn;
            RepDishName.AppendChild(RepDishNamePrn);

            XmlElement RepDishNameSolid = xd.CreateElement("RepDishNameSolid");
            RepDishNameSolid.InnerText = PrnRepInfo.RepDishNameSolid;
            RepDishName.AppendChild(RepDishNameSolid);

            //菜品备注
            XmlElement RepDishMemo = xd.CreateElement("RepDishMemo");
            XmlAttribute RepDishMemoAttr = xd.CreateAttribute("Name");
            RepDishMemoAttr.Value = "RepDishMemo";
            RepDishMemo.Attributes.Append(RepDishMemoAttr);
            root.AppendChild(RepDishMemo);

            XmlElement RepDishMemoPrn = xd.CreateElement("RepDishMemoPrn");
            RepDishMemoPrn.InnerText = PrnRepInfo.RepDishMemoPrn;
            RepDishMemo.AppendChild(RepDishMemoPrn);

            XmlElement RepDishMemoSolid = xd.CreateElement("RepDishMemoSolid");
            RepDishMemoSolid.InnerText = PrnRepInfo.RepDishMemoSolid;
            RepDishMemo.AppendChild(RepDishMemoSolid);

            //菜品金额
            XmlElement RepMoney = xd.CreateElement("RepMoney");
            XmlAttribute RepMoneyAttr = xd.CreateAttribute("Name");
            RepMoneyAttr.Value = "RepMoney";
            RepMoney.Attributes.Append(RepMoneyAttr);
            root.AppendChild(RepMoney);

            XmlElement RepMoneyPrn = xd.CreateElement("RepMoneyPrn");
            RepMoneyPrn.InnerText = PrnRepInfo.RepMoneyPrn;
            RepMoney.AppendChild(RepMoneyPrn);

            XmlElement RepMoneySolid = xd.CreateElement("RepMoneySolid");
            RepMoneySolid.InnerText = PrnRepInfo.RepMoneySolid;
            RepMoney.AppendChild(RepMoneySolid);

            //单号
            XmlElement RepBillNo = xd.CreateElement("RepBillNo");
            XmlAttribute RepBillNoAttr = xd.CreateAttribute("Name");
            RepBillNoAttr.Value = "RepBillNo";
            RepBillNo.Attributes.Append(RepBillNoAttr);
            root.AppendChild(RepBillNo);

            XmlElement RepBillNoPrn = xd.CreateElement("RepBillNoPrn");
            RepBillNoPrn.InnerText = PrnRepInfo.RepBillNoPrn;
            RepBillNo.AppendChild(RepBillNoPrn);

            XmlElement RepBillNoSolid = xd.CreateElement("RepBillNoSolid");
            RepBillNoSolid.InnerText = PrnRepInfo.RepBillNoSolid;
            RepBillNo.AppendChild(RepBillNoSolid);

            //打印日期
            XmlElement RepOperDate = xd.CreateElement("RepOperDate");
            XmlAttribute RepOperDateAttr = xd.CreateAttribute("Name");
            RepOperDateAttr.Value = "RepOperDate";
            RepOperDate.Attributes.Append(RepOperDateAttr);
            root.AppendChild(RepOperDate);

            XmlElement RepOperDatePrn = xd.CreateElement("RepOperDatePrn");
            RepOperDatePrn.InnerText = PrnRepInfo.RepOperDatePrn;
            RepOperDate.AppendChild(RepOperDatePrn);

            XmlElement RepOperDateSolid = xd.CreateElement("RepOperDateSolid");
            RepOperDateSolid.InnerText = PrnRepInfo.RepOperDateSolid;
            RepOperDate.AppendChild(RepOperDateSolid);

            //打印结尾自定义
            XmlElement RepEndTitle = xd.CreateElement("RepEndTitle");
            XmlAttribute RepEndTitleAttr = xd.CreateAttribute("Name");
            RepEndTitleAttr.Value = "RepEndTitle";
            RepEndTitle.Attributes.Append(RepEndTitleAttr);
            root.AppendChild(RepEndTitle);

            XmlElement RepEndTitlePrn = xd.CreateElement("RepEndTitlePrn");
            RepEndTitlePrn.InnerText = PrnRepInfo.RepEndTitlePrn;
            RepEndTitle.AppendChild(RepEndTitlePrn);

            XmlElement RepEndTitleSolid = xd.CreateElement("RepEndTitleSolid");
            RepEndTitleSolid.InnerText = PrnRepInfo.RepEndTitleSolid;
            RepEndTitle.AppendChild(RepEndTitleSolid);

            // This element is named EndTitleUserDef, without the "Rep" prefix, because it mirrors
            // the property of that name. Renaming it to match its neighbours would break the
            // name-to-property mapping.
            XmlElement RepEndUserDef = xd.CreateElement("EndTitleUserDef");
            RepEndUserDef.InnerText = PrnRepInfo.EndTitleUserDef;
            RepEndTitle.AppendChild(RepEndUserDef);

            //打印流水号
            XmlElement RepSerialNo = xd.CreateElement("RepSerialNo");
            XmlAttribute RepSerialNoAttr = xd.CreateAttribute("Name");
            RepSerialNoAttr.Value = "RepSerialNo";
            RepSerialNo.Attributes.Append(RepSerialNoAttr);
            root.AppendChild(RepSerialNo);

            XmlElement RepSerialNoPrn = xd.CreateElement("RepSerialNoPrn");
            RepSerialNoPrn.InnerText = PrnRepInfo.RepSerialNoPrn;
            RepSerialNo.AppendChild(RepSerialNoPrn);

            XmlElement RepSerialNoSolid = xd.CreateElement("RepSerialNoSolid");
            RepSerialNoSolid.InnerText = PrnRepInfo.RepSerialNoSolid;
            RepSerialNo.AppendChild(RepSerialNoSolid);

            // 保存创建好的XML文档
            xd.Save(sXmlFileName);
        }

        /// <summary>
        /// 处理超长问题
        /// </summary>
        /// <param name="sStr"></param>
        /// <param name="iLen"></param>
        /// <param name="iPrnWay">截取方式(0:右,1:左,2:多行)</param>
        /// <param name="lResult"></param>
        /// <param name="iResultLines">返回行数</param>
        private static void StrSubLineProcess(string sStr,int iLen,int iPrnWay,ref string lResult,ref int iResultLines)
        {
            // Results come back only through the two ref parameters. lResult receives the kept
            // text and iResultLines the number of printed lines that text needs.
            int iStrLen = 0;
            int iStrOutLen = 0;
            int iStrLines = 1;
            string sStrTmp = "";

            //取字符长度
            if (string.IsNullOrEmpty(sStr) || string.IsNullOrWhiteSpace(sStr))
            {
                // Null, empty and whitespace-only input count as length 0. Such input never
                // overflows, so it is passed back unchanged with one line.
                iStrLen = 0;
            }
            else
            {
                // Width is the byte count under Encoding.Default, not the character count. Which
                // characters take two bytes therefore depends on that encoding.
                iStrLen = Encoding.Default.GetBytes(sStr).Length;
            }

            //取超出长度
            iStrOutLen = iStrLen - iLen;


            // Only overflowing text reaches the mode switch. With an iPrnWay other than 0, 1 or 2,
            // sStrTmp stays "", so overflowing text comes back empty with one line.
            if (iStrOutLen > 0)     //存在超长字符
            {
                if (iPrnWay == 0)   //截取最后一行,不显示超长提示
                {
                    iStrLines = 1;
                    sStrTmp = sStr;
                    // Mode 0 hands LptControl.cutRightSubstring the number of excess bytes, not
                    // the target width. For example, 14 bytes against iLen 10 passes 4.
                    sStrTmp = LptControl.cutRightSubstring(sStrTmp, iStrOutLen);
                }
                else if (iPrnWay == 1)  //截取最前一行,不显示超长提示
                {
                    iStrLines = 1;
                    sStrTmp = sStr;
                    // Mode 1 keeps the first iLen columns (a CJK character counts as 2).
                    sStrTmp = sStrTmp.SubStringByCharLeft(iLen, " ");
                }
                else if (iPrnWay == 2) //截取多行
                {
                    sStrTmp = sStr;
                    // Mode 2 keeps the whole string and only counts lines, rounding up. For
                    // example, 25 bytes with iLen 10 gives 25 / 10 = 2 plus one for the remainder
                    // of 5, so 3 lines. iLen must be positive here because it is a divisor.
                    if (iStrLen % iLen == 0)
                    {
                        iStrLines = iStrLen / iLen;
                    }
                    else
                    {
                        iStrLines = iStrLen / iLen + 1;
                    }
                }
            }
            else
            {
                sStrTmp = sStr;
                iStrLines = 1;
            }

            // Both ref outputs are assigned on every path, including the no-overflow path.
            lResult = sStrTmp;
            iResultLines = iStrLines;
        }

        //处理数量格式
        private static string GetFormatQty(int iWay,string sQty)
        {
            // None of these formats pad with spaces, despite the alignment notes. "#" placeholders
            // emit nothing for missing digits, so the results are only as wide as the number
            // itself.
            string sResult = "";
            string plainFormat = "{0:0}";    //右对齐6个字符不带小数点
            string twoDecimalFormat = "{0:#0.00}"; //右对齐6个字符带小数点
            string oneDecimalFormat = "{0:##0.0}";    //右对齐5个字符一位小数
            string noDecimalFormat = "{0:###0}";    //右对齐4个字符小数

            // A blank quantity is treated as 1. For example, mode 1 then returns "1.00".
            if (String.IsNullOrWhiteSpace(sQty))
            {
                sQty = "1";
            }

            switch (iWay)
            {
                case 0:     //原样输出
                    // float.Parse uses the current culture and throws on text that is not a
                    // number. Any iWay outside 1 to 3 falls back to this whole-number format.
                    sResult = String.Format(plainFormat, float.Parse(sQty));
                    break;
                case 1:     //右对齐6个字符带小数点
                    // Worked example for 2.4: mode 0 gives "2", mode 1 "2.40", mode 2 "2.4" and
                    // mode 3 "2".
                    sResult = String.Format(twoDecimalFormat, float.Parse(sQty));
                    break;
                case 2:     //右对齐5个字符一位小数
                    sResult = String.Format(oneDecimalFormat, float.Parse(sQty));
                    break;
                case 3: //右对齐4个字符无小数
                    sResult = String.Format(noDecimalFormat, float.Parse(sQty));
                    break;
                default://原样输出
                    sResult = String.Format(plainFormat, float.Parse(sQty));
                    break;
            }
            return sResult;
        }

        //设置打印字体
        private static Font SetPrnFont(string sFontName,int iFontSize,int iBold,int iUnderLine)
        {
            // Only the value 1 switches bold or underline on; any other value means off. The
            // returned Font wraps a GDI+ resource, so the caller owns it and must dispose it.
            Font PrnFont=null;
            if( iUnderLine==1)
            {
                if( iBold==1)
                {
                    PrnFont=new Font(sFontName, iFontSize, FontStyle.Bold | FontStyle.Underline);
                }
                else
                {
                    PrnFont = new Font(sFontName, iFontSize, FontStyle.Underline);
                }
            }
            else
            {
                if( iBold==1)
                {
                    PrnFont=new Font(sFontName, iFontSize, FontStyle.Bold);
                }
                else
                {
                    PrnFont = new Font(sFontName, iFontSize, FontStyle.Regular);
                }
            }
            return PrnFont;
        }

        /// <summary>
        /// 打印时截取菜品名称字串
        /// </summary>
        /// <param name="str">需要处理的菜品名称</param>
        /// <param name="iLen">截取长度</param>
        /// <param name="iAlign">对齐方式</param>
        /// <returns></returns>
        public static List<string> SplitStrByLen(string str, int iLen, int iAlign)
        {
            string sTmpPrn = str;
            string sTmpLineStr = "";
            // Width is measured in bytes under Encoding.Default, the same way as in
            // StrSubLineProcess. str must not be null, because GetBytes is called on it.
            int iTmpLen = Encoding.Default.GetBytes(sTmpPrn).Length;

            int iTmpRow = 1;
            if (iTmpLen % iLen == 0)
            {
                // The line count rounds up. For example, 13 bytes with iLen 6 gives 13 / 6 = 2
                // plus one for the remainder, so 3 lines. iLen must be positive.
                iTmpRow = iTmpLen / iLen;
            }
            else
            {
                iTmpRow = iTmpLen / iLen + 1;
            }

            List<string> lstresult = new List<string>();

            // A name that fits on one line is padded with spaces or aligned once and returned as a
            // single entry.
            if (iTmpLen <= iLen)    //小于等于一行打印长度
            {
                // Alignment codes: 0 goes through SubStringByCharRight, 1 through
                // SubStringByCharLeft, 2 through SubStringByCharCenter, and any other value is
                // handled like 0.
                switch (iAlign)
                {
                    case 0:
                        lstresult.Add(sTmpPrn.SubStringByCharRight(iLen, " "));
                        break;
                    case 1:
                        lstresult.Add(sTmpPrn.SubStringByCharLeft(iLen, " "));
                        break;
                    case 2:
                        lstresult.Add(sTmpPrn.SubStringByCharCenter(iLen, " ", 1));   //只有二代机器支持
                        break;
                    default:
                        lstresult.Add(sTmpPrn.SubStringByCharRight(iLen, " "));
                        break;
                }
                return lstresult;
            }
            else
            {
                // The loop runs exactly the number of lines computed up front from the byte
                // length. An overflowing name therefore always yields that many entries, even if
                // the remaining text runs out earlier.
                for (int i = 0; i < iTmpRow; i++)
                {
                    // Takes the next line-width piece of what remains.
                    sTmpLineStr = sTmpPrn.SubStringByCharRight(iLen, " ");

                    //去掉行尾空格
                    sTmpLineStr = sTmpLineStr.TrimEnd();

                    switch (iAlign)
                    {
                        case 0:
                            lstresult.Add(sTmpLineStr.SubStringByCharRight(iLen, " "));
                            break;
                        case 1:
                            lstresult.Add(sTmpLineStr.SubStringByCharLeft(iLen, " "));
                            break;
                        case 2:
                            lstresult.Add(sTmpLineStr.SubStringByCharCenter(iLen, " ", 1)); //只有二代机器支持
                            break;
                        default:
                            lstresult.Add(sTmpLineStr.SubStringByCharRight(iLen, " "));
                            break;
                    }
                    
                    //从字串中去掉本行长度的字符
                    if (sTmpLineStr.Length > 0)
                    {
                        sTmpPrn = sTmpPrn.RemoveFirst(sTmpLineStr);
                    }
                }
                return lstresult;
            }
        }

        /// <summary>
        /// 根据指定的分隔符号分割字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="splitor"></param>
        /// <returns></returns>
        public static List<string> SplitStrBySpecItem(string str, string splitor)
        {
            string sPrnDishContent = str;

            List<string> lstPrnDishContent = new List<string>();
            // Splitting on splitor drops empty pieces, so consecutive separators or a trailing
            // separator add no blank lines.
            lstPrnDishContent = sPrnDishContent.Split(new string[] { splitor }, StringSplitOptions.RemoveEmptyEntries).ToList();
            int iLineCnt = 1;
            iLineCnt = lstPrnDishContent.Count();

            int iDisAmtLine = -1;
            int iDisRateLine = -1;

            string sTmpRate = "";
            string sTmpAmt = "";

            decimal dTmpAmt = 0;
            decimal dTmpRate = 0;
            decimal dTotal = 0;

            List<string> lstnew = new List<string>();

            for (int i = 0; i < iLineCnt; i++)
            {
                // Entries containing "菜品名称" are skipped outright and never copied into the result.
                if (!lstPrnDishContent[i].Contains("菜品名称"))
                {
                    if (lstPrnDishContent[i].Contains("手工整单"))
                    {
                        // The amount is read from the text starting four characters after the
                        // position where "优惠" begins. If "优惠" is absent, IndexOf returns -1 and
                        // reading starts at index 3.
                        int itmpIndex = lstPrnDishContent[i].IndexOf("优惠");
                        iDisAmtLine = i;
                        sTmpAmt = lstPrnDishContent[i].Substring(itmpIndex + 4);
                        // TryParse sets dTmpAmt to 0 on failure, so an unreadable amount adds
                        // nothing. Several "手工整单" entries are summed, and iDisAmtLine ends on the
                        // last one.
                        decimal.TryParse(sTmpAmt, out dTmpAmt);
                        dTotal += dTmpAmt;
                    }
                    else if (lstPrnDishContent[i].Contains("折扣单"))
                    {
                        // An entry containing both markers is treated as "手工整单", because that test
                        // runs first. With several "折扣单" entries, the last parsed value and line
                        // index win.
                        int itmpIndex = lstPrnDishContent[i].IndexOf("优惠");
                        iDisRateLine = i;
                        sTmpRate = lstPrnDishContent[i].Substring(itmpIndex + 4);
                        decimal.TryParse(sTmpRate, out dTmpRate);
                    }
                    else
                    {
                        // All other entries keep their original order in the new list.
                        lstnew.Add(lstPrnDishContent[i]);
                    }
                }
            }

            // Totals are appended only when at least one "手工整单" entry was seen. A "折扣单" entry on
            // its own is dropped, and no totals are added.
            if (iDisAmtLine >= 0)
            {
                lstnew.Add("现价合计:" + String.Format("{0:0.00}", dTotal));
               
                if (iDisRateLine >= 0)
                {
                    // The raw "折扣单" entry is echoed after "(" only when its parsed value is
                    // positive. A zero or unreadable value shows the bare total.
                    if (dTmpRate > 0)
                    {
                        // Example: manual entries parsed as 30 and 20 give dTotal 50. A discount
                        // entry parsed as 5 then appends "现价合计:50.00" followed by "优惠合计:45.00("
                        // plus that entry's full text.
                        lstnew.Add("优惠合计:" + (dTotal - dTmpRate).ToString("0.00") + "(" + lstPrnDishContent[iDisRateLine]);
                    }
                    else
                    {
                        lstnew.Add("优惠合计:" + (dTotal - dTmpRate).ToString("0.00"));
                    }

                }
                else
                {
                    lstnew.Add("优惠合计:" + (dTotal - dTmpRate).ToString("0.00"));
                }
                
            }

            return lstnew;
        }
    }
}
