/*
 * Builds on-screen previews of two printed layouts, one per method, by loading a template's item
 * settings and placing one TextBlock per item on RepCanvasPreview. Both methods clear the canvas
 * and return early for an empty or placeholder template name. They then size the preview column
 * and canvas from a width in character columns. For each item they pick a font, format the value,
 * measure its byte length against the item width and trim or wrap it, then lay the items out left
 * to right, dropping to a new row after items flagged to wrap. They write window state as they go:
 * the left/top cursor and item-height fields, CurrPortType and page width/port type in info, and a
 * "tb"+sMemo name for each TextBlock; MsgRes supplies the placeholder name and numeric format
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Lierda.WPFHelper;
using ZalroDex.Service;
using ZalroDex.Entity;
using Microsoft.Win32;
using System.Reflection;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Windows.Media.Effects;
using ZalroDex.Controls;
using System.Data.SQLite;
using System.IO.Ports;
using ZalroDex.Common;
using ICSharpCode.SharpZipLib.Zip;
#pragma warning disable CS1591

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// <para>功能：LP拉皮条码打印机参数设置.xaml 的交互逻辑</para>
    /// </summary>
    public partial class Setting : NewWindow
    {


        /// <summary>
        /// Fills the preview with the items of the template loaded under kind 3, taking the canvas
        /// width from the first item and replacing date items' values before layout.
        /// </summary>
        private void PrintRepPreview(PrnJZDItem item, string XmlTempName)
        {
            // Clearing happens before the empty-template check, so choosing no template leaves a
            // blank canvas rather than the previous layout.
            RepCanvasPreview.Children.Clear();
            if (XmlTempName == "" || XmlTempName == MsgRes.XML_TEMPLATENULL)
            {
                return;
            }

            // These four formats are chosen below by iItemDigits 0 to 3; any other digit count
            // falls back to format0.
            string format0 = MsgRes.XML_PRINT_TWO;
            string format1 = MsgRes.XML_PRINT_STEP;
            string format2 = MsgRes.XML_PRINT_THREE;
            string format3 = MsgRes.XML_PRINT_FOUR;

            // The layout cursor restarts 5 px from the left and 30 px from the top on every call.
            jzdItemLeft = 5;
            jzdItemTop = 30;

            // lineCount and maxLineHeight live outside the item loop; maxLineHeight holds the
            // tallest item seen in the current row and is reset only when a row ends.
            int valueLength = 0;//长度
            int lineCount = 0;
            double currRepItemWidth = 0;
            double maxLineHeight = 0;
            string doCutValueStr = "";//存储截取后的值

            PropertyInfo[] oldInfos = item.GetType().GetProperties();
            List<PrnItemSet> repItemsetlist = null;
            // Count is read without a null check, so the service must return a list; an empty list
            // leaves the canvas empty and info and CurrPortType untouched.
            repItemsetlist = PrnRepService.GetRepDBItemSetListOld(XmlTempName, 3);

            if (repItemsetlist.Count > 0)
            {
                int CanVasWidth = 32;
                // The first item's iSumWidth sets the page width in character columns; it is
                // turned into pixels at font number 9, not bold, for both the grid column and the
                // canvas, and ClipToBounds hides anything laid out past that edge.
                CanVasWidth = (int)repItemsetlist[0].iSumWidth;
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(CanVasWidth, 9, 0), GridUnitType.Pixel);
                RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(CanVasWidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
                info.JZDPageWidth = CanVasWidth.ToString();
                // A null iPrnType on the first item gives an empty string here, which
                // Convert.ToInt32 cannot parse, so the first item must carry a print type for
                // CurrPortType to be set.
                info.JZDRepPortType = (repItemsetlist[0].iPrnType != null ? repItemsetlist[0].iPrnType.ToString() : "");
                CurrPortType = Convert.ToInt32(info.JZDRepPortType);
                foreach (PrnItemSet pi in repItemsetlist)
                {
                    TextBlock tbRPrn = new TextBlock();
                    // The first family is used only when print type is 0 and the height multiplier
                    // is 0; every other combination gets the second family.
                    if (pi.iPrnType == 0 && pi.iHeigtTimes == 0)
                    {
                        tbRPrn.FontFamily = new FontFamily("HZK16");
                    }
                    else
                    {
                        tbRPrn.FontFamily = new FontFamily("Microsoft YaHei");
                    }
                    // For print type 0 the height multiplier overrides the stored font number: 0,
                    // 1 and unknown values give 9, 2 gives 15, 3 gives 24. The value is written
                    // back into the list entry and later drives FontSize and both pixel sizes.
                    if (pi.iPrnType == 0)
                    {
                        switch (pi.iHeigtTimes)
                        {
                            case 0:
                                pi.iPrnFontNo = 9;
                                break;
                            case 1:
                                pi.iPrnFontNo = 9;
                                break;
                            case 2:
                                pi.iPrnFontNo = 15;
                                break;
                            case 3:
                                pi.iPrnFontNo = 24;
                                break;
                            default:
                                pi.iPrnFontNo = 9;
                                break;
                        }
                    }
                    // Only sProName items are underlined; every other item has decorations cleared
                    // explicitly.
                    switch (pi.sItemName)
                    {
                        case "sProName"://品种名称
                            tbRPrn.TextDecorations = TextDecorations.Underline;
                            break;
                        default:
                            tbRPrn.TextDecorations = null;
                            break;
                    }

                    // Date items get their stored value replaced by a string from
                    // BaseService.GetFormatString before formatting and measuring, so the preview
                    // shows that string rather than the template's sample value.
                    switch (pi.sItemName)
                    {
                        case "CheckDate"://三天
                            // When VipPrivateProtect is "1", today's date is shown masked.
                            if (info.VipPrivateProtect == "1")
                            {
                                pi.sItemValue = LptControl.GetxxxString(BaseService.GetFormatString("yyyy-MM-dd"));
                            }
                            else
                            {

                                pi.sItemValue = BaseService.GetFormatString("yyyy-MM-dd");
                            }
                            break;
                        case "PRINTDATE"://月年
                            if (info.VipPrivateProtect == "1")
                            {
                                pi.sItemValue = BaseService.GetFormatString("yyyy-MM-dd");
                            }
                            else
                            {
                                pi.sItemValue = BaseService.GetFormatString("yyyy-MM-dd");
                            }
                            break;
                        case "PRINTTIME"://小时
                            if (info.VipPrivateProtect == "1")
                            {
                                pi.sItemValue = BaseService.GetFormatString("yyyy-MM-dd");
                            }
                            else
                            {
                                pi.sItemValue = BaseService.GetFormatString("yyyy-MM-dd");
                            }
                            break;
                        default:
                            break;
                    }
                    // Numeric items (iItemValueType 1) are parsed with float.Parse, which uses the
                    // current culture and throws for a null or non-numeric stored value.
                    if (pi.iItemValueType == 1)
                    {
                        switch (pi.iItemDigits)
                        {
                            case 0:
                                pi.sItemValue = string.Format(format0, float.Parse(pi.sItemValue));
                                break;
                            case 1:
                                pi.sItemValue = string.Format(format1, float.Parse(pi.sItemValue));
                                break;
                            case 2:
                                pi.sItemValue = string.Format(format2, float.Parse(pi.sItemValue));
                                break;
                            case 3:
                                pi.sItemValue = string.Format(format3, float.Parse(pi.sItemValue));
                                break;
                            default:
                                pi.sItemValue = string.Format(format0, float.Parse(pi.sItemValue));
                                break;
                        }
                    }
                    // PrnStr tracks what is shown and is the string whose length is checked. With
                    // iItemNamePrnYN 0, a non-blank sUserDefStr replaces the value entirely;
                    // otherwise a non-blank sUserDefStr is prefixed with a full-width colon, e.g.
                    // "Qty" and "12" give "Qty：12".
                    string PrnStr = "";
                    if (pi.iItemNamePrnYN == 0)//值显示
                    {
                        if (string.IsNullOrWhiteSpace(pi.sUserDefStr))
                        {
                            tbRPrn.Text = pi.sItemValue;
                        }
                        else
                        {
                            tbRPrn.Text = pi.sUserDefStr;
                        }
                        PrnStr = tbRPrn.Text;
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(pi.sUserDefStr))
                        {
                            tbRPrn.Text = pi.sItemValue;
                            PrnStr = pi.sItemValue;
                        }
                        else //如果设置了名称，则将名称+冒号+值连接起来
                        {
                            tbRPrn.Text = pi.sUserDefStr + "：" + pi.sItemValue;
                            PrnStr = pi.sUserDefStr + "：" + pi.sItemValue;
                        }
                    }
                    //判断长度是否超长
                    if (!string.IsNullOrEmpty(PrnStr) && !string.IsNullOrWhiteSpace(PrnStr))
                    {

                        // Length is counted in bytes of Encoding.Default, so a character that
                        // encodes to several bytes uses several columns of iItemWidth.
                        valueLength = System.Text.Encoding.Default.GetBytes(PrnStr).Length;
                    }
                    else
                    {
                        valueLength = 0;
                    }
                    int valueLengthCp = valueLength;
                    int itemColumns = (int)pi.iItemWidth;
                    // Example: "ABCDEFGHIJ" is 10 bytes; with iItemWidth 8, overLength is 2 and
                    // one of the overflow rules below applies.
                    int overLength = valueLengthCp - itemColumns;//超出长度

                    // An iOverWidth value other than 0, 1 or 2 matches no branch. In that case
                    // lineCount keeps the value from the previous item, so the height follows
                    // that item.
                    if (overLength > 0)
                    {
                        // Mode 0 keeps the box one row tall and shortens the text via
                        // cutRightSubstring by the overflow byte count.
                        if (pi.iOverWidth == 0)
                        {
                            lineCount = 1;
                            doCutValueStr = tbRPrn.Text;
                            doCutValueStr = LptControl.cutRightSubstring(doCutValueStr, overLength);//左截取，将overLength长度去掉，rtnStr是截取后的值
                            tbRPrn.Text = doCutValueStr;
                        }
                        // Mode 1 also keeps one row, keeping only the first iItemWidth worth of
                        // text via SubStringByCharLeft.
                        if (pi.iOverWidth == 1)
                        {
                            lineCount = 1;
                            doCutValueStr = tbRPrn.Text;
                            doCutValueStr = doCutValueStr.SubStringByCharLeft(((int)pi.iItemWidth), "");//右显示，将从【itemColumns】开始到末尾，rtnStr是截取后的值
                            tbRPrn.Text = doCutValueStr;
                        }
                        // Mode 2 keeps the full text and lets WPF wrap it inside the fixed width;
                        // the box height comes from a ceiling division, e.g. 10 bytes at width 4
                        // gives 10/4 + 1 = 3 lines, while 8 bytes gives exactly 2.
                        if (pi.iOverWidth == 2)
                        {
                            tbRPrn.TextWrapping = System.Windows.TextWrapping.Wrap;
                            doCutValueStr = tbRPrn.Text;//已经被截过
                            if ((valueLengthCp % pi.iItemWidth) == 0)
                            {
                                lineCount = valueLengthCp / (int)pi.iItemWidth;
                            }
                            else
                            {
                                lineCount = valueLengthCp / (int)pi.iItemWidth + 1;
                            }
                        }
                    }
                    else
                    {
                        // Text that fits is shown unchanged on a single line.
                        lineCount = 1;
                        doCutValueStr = tbRPrn.Text;//已经被截过
                    }
                    // Width depends on column count, font number and bold flag; height on line
                    // count and font number. jzdItemHeight keeps the same height so the row's
                    // tallest item can be tracked.
                    currRepItemWidth = LptControl.GetWidthPixesByFont((int)pi.iItemWidth,(int)pi.iPrnFontNo, (int)pi.iSolid);
                    tbRPrn.Width = currRepItemWidth;
                    tbRPrn.Height = LptControl.GetHeightPixesByFont(lineCount, (int)pi.iPrnFontNo);
                    tbRPrn.FontSize = (double)pi.iPrnFontNo;
                    jzdItemHeight = LptControl.GetHeightPixesByFont(lineCount, (int)pi.iPrnFontNo);
                    if (maxLineHeight <= jzdItemHeight)
                        maxLineHeight = jzdItemHeight;
                    // Only iSolid 1 makes text bold; iPrnAlign 0, 1, 2 give left, right, center,
                    // and any other value keeps the TextBlock default.
                    if (pi.iSolid == 1)
                        tbRPrn.FontWeight = FontWeights.UltraBold;

                    if (pi.iPrnAlign == 0)
                        tbRPrn.TextAlignment = TextAlignment.Left;
                    if (pi.iPrnAlign == 1)
                        tbRPrn.TextAlignment = TextAlignment.Right;
                    if (pi.iPrnAlign == 2)
                        tbRPrn.TextAlignment = TextAlignment.Center;
                    // Names registered on the canvas survive Children.Clear, and RegisterName
                    // throws on a duplicate. An earlier TextBlock under the same "tb"+sMemo, from
                    // a previous call or a repeated sMemo in this list, is therefore removed and
                    // unregistered before the new one is registered.
                    TextBlock existingText = RepCanvasPreview.FindName("tb" + pi.sMemo) as TextBlock;
                    if (existingText != null)
                    {
                        RepCanvasPreview.Children.Remove(existingText);
                        this.RepCanvasPreview.UnregisterName("tb" + pi.sMemo);
                    }
                    RepCanvasPreview.Children.Add(tbRPrn);
                    this.RepCanvasPreview.RegisterName("tb" + pi.sMemo, tbRPrn);
                    // Each item is placed at the current cursor before the cursor moves on.
                    Canvas.SetLeft(tbRPrn, jzdItemLeft);
                    Canvas.SetTop(tbRPrn, jzdItemTop);
                    // The item currently selected for editing (selectedItemName) is drawn in red so it
                    // stands out in the preview.
                    if (pi.sItemName == selectedItemName)
                    {
                        // Red marks the item chosen for editing; every other item is explicitly
                        // set to black, since the TextBlock is new each time.
                        tbRPrn.Foreground = new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        tbRPrn.Foreground = new SolidColorBrush(Colors.Black);
                    }

                    // Tag carries the same sMemo that forms the registered name, and every item is
                    // wired to CanvasPreviewClicl.
                    tbRPrn.Tag = pi.sMemo;
                    tbRPrn.MouseLeftButtonDown += CanvasPreviewClicl;
                    // The cursor moves right by the item's pixel width. When iAutoWordrap is 1 the
                    // next row starts below the tallest item in this row; e.g. items 20 and 36 px
                    // tall starting at top 30 move the next row to top 66, left 5.
                    jzdItemLeft += (currRepItemWidth);
                    if (pi.iAutoWordrap == 1)//换行了，高度重置,宽度重置
                    {
                        jzdItemTop += maxLineHeight;
                        jzdItemLeft = 5;
                        maxLineHeight = 0;
                    }

                }
            }

        }
        /// <summary>
        /// Same layout rules as PrintRepPreview for the template loaded under kind 4, using the bqd
        /// cursor fields and info.BQD* settings. The canvas width comes from info.RepWidth instead
        /// of the first item, and item values are not replaced with dates.
        /// </summary>
        private void DbgPrintReportPreviewBQD(PrnBQDItem item, string XmlTempName)
        {
            // Clearing before the empty-template check leaves a blank canvas when no template is
            // chosen.
            RepCanvasPreview.Children.Clear();
            if (XmlTempName == "" || XmlTempName == MsgRes.XML_TEMPLATENULL)
            {
                return;
            }

            string format0 = MsgRes.XML_PRINT_TWO;
            string format1 = MsgRes.XML_PRINT_STEP;
            string format2 = MsgRes.XML_PRINT_THREE;
            string format3 = MsgRes.XML_PRINT_FOUR;

            // Cursor restarts at 5 px left, 30 px top each call.
            bqdItemLeft = 5;
            bqdItemTop = 30;

            int valueLength = 0;//长度
            int lineCount = 0;
            double currRepItemWidth = 0;
            double maxLineHeight = 0;
            string doCutValueStr = "";//存储截取后的值

            PropertyInfo[] oldInfos = item.GetType().GetProperties();
            List<PrnItemSet> repItemsetlist = null;
            // The list must be non-null; an empty list leaves the canvas empty and leaves info and
            // CurrPortType unchanged.
            repItemsetlist = PrnRepService.GetRepDBItemSetListOld(XmlTempName, 4);
            if (repItemsetlist.Count > 0)
            {
                int CanVasWidth = 32;

                string CanVasWidthStr = "";
                // RepWidth is scaled by 46/80 in integer arithmetic, truncating: 80 gives 46, 60
                // gives 2760/80 = 34. Parsing the int's own text back always succeeds, so
                // CanVasWidth ends up with this value.
                int CanVasWidthtmp = Convert.ToInt32( info.RepWidth)* 46/80;
                CanVasWidthStr =CanVasWidthtmp.ToString();
                int.TryParse(CanVasWidthStr, out CanVasWidth);
                GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(CanVasWidth, 9, 0), GridUnitType.Pixel);
                RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(CanVasWidth, 9, 0);
                RepCanvasPreview.ClipToBounds = true;
                info.BQDPageWidth = CanVasWidth.ToString();
                // As in the other preview, the first item's iPrnType must be set for the port type
                // to convert to CurrPortType.
                info.BQDRepPortType = (repItemsetlist[0].iPrnType != null ? repItemsetlist[0].iPrnType.ToString() : "");
                CurrPortType = Convert.ToInt32(info.BQDRepPortType);

                foreach (PrnItemSet pi in repItemsetlist)
                {
                    TextBlock tbRPrn = new TextBlock();
                    // Same font choice: the first family only for print type 0 with height
                    // multiplier 0.
                    if (pi.iPrnType == 0 && pi.iHeigtTimes == 0)
                    {
                        tbRPrn.FontFamily = new FontFamily("HZK16");
                    }
                    else
                    {
                        tbRPrn.FontFamily = new FontFamily("Microsoft YaHei");
                    }
                    // Print type 0 maps the height multiplier to font number 9, 9, 15 or 24,
                    // defaulting to 9, and stores it back on the item.
                    if (pi.iPrnType == 0)
                    {
                        switch (pi.iHeigtTimes)
                        {
                            case 0:
                                pi.iPrnFontNo = 9;
                                break;
                            case 1:
                                pi.iPrnFontNo = 9;
                                break;
                            case 2:
                                pi.iPrnFontNo = 15;
                                break;
                            case 3:
                                pi.iPrnFontNo = 24;
                                break;
                            default:
                                pi.iPrnFontNo = 9;
                                break;
                        }
                    }
                    switch (pi.sItemName)
                    {
                        case "sProName"://品种名称
                            tbRPrn.TextDecorations = TextDecorations.Underline;
                            break;
                        default:
                            tbRPrn.TextDecorations = null;
                            break;
                    }
                    // Numeric items are parsed with float.Parse and reformatted by digit count; a
                    // non-numeric stored value throws.
                    if (pi.iItemValueType == 1)
                    {
                        switch (pi.iItemDigits)
                        {
                            case 0:
                                pi.sItemValue = string.Format(format0, float.Parse(pi.sItemValue));
                                break;
                            case 1:
                                pi.sItemValue = string.Format(format1, float.Parse(pi.sItemValue));
                                break;
                            case 2:
                                pi.sItemValue = string.Format(format2, float.Parse(pi.sItemValue));
                                break;
                            case 3:
                                pi.sItemValue = string.Format(format3, float.Parse(pi.sItemValue));
                                break;
                            default:
                                pi.sItemValue = string.Format(format0, float.Parse(pi.sItemValue));
                                break;
                        }
                    }
                    // Shown text is the value, the custom label alone, or label plus full-width
                    // colon plus value, depending on iItemNamePrnYN and whether sUserDefStr is
                    // blank.
                    string PrnStr = "";
                    if (pi.iItemNamePrnYN == 0)//值显示
                    {
                        if (string.IsNullOrWhiteSpace(pi.sUserDefStr))
                        {
                            tbRPrn.Text = pi.sItemValue;
                        }
                        else
                        {
                            tbRPrn.Text = pi.sUserDefStr;
                        }
                        PrnStr = tbRPrn.Text;
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(pi.sUserDefStr))
                        {
                            tbRPrn.Text = pi.sItemValue;
                            PrnStr = pi.sItemValue;
                        }
                        else //如果设置了名称，则将名称+冒号+值连接起来
                        {
                            tbRPrn.Text = pi.sUserDefStr + "：" + pi.sItemValue;
                            PrnStr = pi.sUserDefStr + "：" + pi.sItemValue;
                        }
                    }
                    //判断长度是否超长
                    if (!string.IsNullOrEmpty(PrnStr) && !string.IsNullOrWhiteSpace(PrnStr))
                    {

                        // Byte length under Encoding.Default is compared with iItemWidth in
                        // columns.
                        valueLength = System.Text.Encoding.Default.GetBytes(PrnStr).Length;
                    }
                    else
                    {
                        valueLength = 0;
                    }
                    int valueLengthCp = valueLength;
                    int itemColumns = (int)pi.iItemWidth;
                    int overLength = valueLengthCp - itemColumns;//超出长度

                    // Overflow handling matches the other preview: modes 0 and 1 trim to one row,
                    // mode 2 wraps with a ceiling-divided line count, and other modes reuse the
                    // previous item's lineCount.
                    if (overLength > 0)
                    {
                        if (pi.iOverWidth == 0)
                        {
                            lineCount = 1;
                            doCutValueStr = tbRPrn.Text;
                            doCutValueStr = LptControl.cutRightSubstring(doCutValueStr, overLength);//左截取，将overLength长度去掉，rtnStr是截取后的值
                            tbRPrn.Text = doCutValueStr;
                        }
                        if (pi.iOverWidth == 1)
                        {
                            lineCount = 1;
                            doCutValueStr = tbRPrn.Text;
                            doCutValueStr = doCutValueStr.SubStringByCharLeft((int)pi.iItemWidth, "");//右显示，将从【itemColumns】开始到末尾，rtnStr是截取后的值
                            tbRPrn.Text = doCutValueStr;
                        }
                        if (pi.iOverWidth == 2)
                        {
                            tbRPrn.TextWrapping = System.Windows.TextWrapping.Wrap;
                            doCutValueStr = tbRPrn.Text;//已经被截过
                            if ((valueLengthCp % pi.iItemWidth) == 0)
                            {
                                lineCount = valueLengthCp / (int)pi.iItemWidth;
                            }
                            else
                            {
                                lineCount = valueLengthCp / (int)pi.iItemWidth + 1;
                            }
                        }
                    }
                    else
                    {
                        lineCount = 1;
                        doCutValueStr = tbRPrn.Text;//已经被截过
                    }
                    // Pixel width and height come from columns, line count, font number and bold
                    // flag; bqdItemHeight feeds the row's tallest-item tracking.
                    currRepItemWidth = LptControl.GetWidthPixesByFont((int)pi.iItemWidth, (int)pi.iPrnFontNo, (int)pi.iSolid);
                    tbRPrn.Width = currRepItemWidth;
                    tbRPrn.Height = LptControl.GetHeightPixesByFont(lineCount, (int)pi.iPrnFontNo);
                    tbRPrn.FontSize = (double)pi.iPrnFontNo;
                    bqdItemHeight = LptControl.GetHeightPixesByFont(lineCount, (int)pi.iPrnFontNo);
                    if (maxLineHeight <= bqdItemHeight)
                        maxLineHeight = bqdItemHeight;
                    if (pi.iSolid == 1)
                        tbRPrn.FontWeight = FontWeights.UltraBold;

                    if (pi.iPrnAlign == 0)
                        tbRPrn.TextAlignment = TextAlignment.Left;
                    if (pi.iPrnAlign == 1)
                        tbRPrn.TextAlignment = TextAlignment.Right;
                    if (pi.iPrnAlign == 2)
                        tbRPrn.TextAlignment = TextAlignment.Center;
                    // The previous registration under "tb"+sMemo is removed first because
                    // RegisterName rejects a name that is still registered after Children.Clear.
                    TextBlock existingText = RepCanvasPreview.FindName("tb" + pi.sMemo) as TextBlock;
                    if (existingText != null)
                    {
                        RepCanvasPreview.Children.Remove(existingText);
                        this.RepCanvasPreview.UnregisterName("tb" + pi.sMemo);
                    }
                    RepCanvasPreview.Children.Add(tbRPrn);
                    this.RepCanvasPreview.RegisterName("tb" + pi.sMemo, tbRPrn);
                    Canvas.SetLeft(tbRPrn, bqdItemLeft);
                    Canvas.SetTop(tbRPrn, bqdItemTop);
                    // The item matching selectedItemName is drawn red, all others black.
                    if (pi.sItemName == selectedItemName)
                    {
                        tbRPrn.Foreground = new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        tbRPrn.Foreground = new SolidColorBrush(Colors.Black);
                    }

                    tbRPrn.Tag = pi.sMemo;
                    tbRPrn.MouseLeftButtonDown += CanvasPreviewClicl;
                    // Advance right by the item width; after an item with iAutoWordrap 1, drop by
                    // the row's tallest height and return to left 5.
                    bqdItemLeft += (currRepItemWidth);
                    if (pi.iAutoWordrap == 1)//换行了，高度重置,宽度重置
                    {
                        bqdItemTop += maxLineHeight;
                        bqdItemLeft = 5;
                        maxLineHeight = 0;
                    }

                }
            }

        }

    }

    /// <summary>
    /// 预览模板用到的提示文字，与 Setting.SlipPreview 的同一批字符串
    /// </summary>
    internal static class MsgRes
    {
        /// <summary>
        /// Each property calls the lookup with its fixed integer key on every read.
        /// XML_TEMPLATENULL is the marker compared with the template name to mean no template is
        /// chosen.
        /// </summary>
        public static string XML_TEMPLATENULL => B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(259812);
        /// <summary>
        /// The four format strings feed string.Format for iItemDigits 0 (and out-of-range counts),
        /// 1, 2 and 3 respectively.
        /// </summary>
        public static string XML_PRINT_TWO => B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(276296);
        public static string XML_PRINT_STEP => B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(276312);
        public static string XML_PRINT_THREE => B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(276328);
        public static string XML_PRINT_FOUR => B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(276344);
    }
}
