using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using B6YFPfRtS1hAsCAfxAkk;

namespace ZalroDex.Ui.Main
{
	/// <summary>
	/// Setting.xaml 的交互逻辑
	/// </summary>
	public partial class Setting : NewWindow
	{
		#region 出库单样式修改
		/// <summary>
		/// 按条样式修改
		/// </summary>
		private void ShowCDDRepItems(PrnCDDItem newItem, string repName)
		{
			// The canvas is cleared before the name check, so an empty or excluded report name
			// leaves an empty preview instead of the previous layout.
			RepCanvasPreview.Children.Clear();
			if (repName == "" || repName == XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-221757819 ^ 221525918)) return;
			string format0 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-473971603 ^ -474221787);
			string format1 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2136746716 << 3 ^ -85630536);
			string format2 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170265758);
			string format3 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48349221);
			// The first item is placed 5 pixels from the left and 30 pixels down; these fields
			// then advance item by item in the loop below.
			cddItemLeft = 5;
			cddItemTop = 30;
			int byteLength = 0;
			int lineCount = 0;
			double maxLineHeight = 0;
			int overLength = 0;
			double itemWidth = 0;
			string text = "";
			string content = "";
			PropertyInfo[] properties = newItem.GetType().GetProperties();//用反射获取对象的所有属性
			List<PrnItemSet> itemList = null;//声明一个泛型的链表 类型为打印项目设置类
			// The argument 1 selects this report kind's item set; ShowKTDRepItems passes 2.
			itemList = PrnRepService.GetRepDBItemSetListOld(repName, 1);
			if (itemList.Count <= 0) return;
			int sumWidth = 32;
			// The first item's iSumWidth sets the character width of the whole report; .Value
			// requires it to be non-null.
			sumWidth = itemList[0].iSumWidth.Value;

			// The grid column and the canvas both get the pixel width of sumWidth characters at
			// font size 9, not bold, so the preview is exactly one report line wide.
			GridRepPrnALL.ColumnDefinitions[2].Width = new GridLength(LptControl.GetWidthPixesByFont(sumWidth, 9, 0), GridUnitType.Pixel);
			RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(sumWidth, 9, 0);
			RepCanvasPreview.ClipToBounds = true; //设置为TRUE时 源的大小大于Canvas预定的大小 则源的一部分就会被截断显示
			info.CDDPageWidth = sumWidth.ToString();
			info.CDDRepPortType = itemList[0].iPrnType != null ? itemList[0].iPrnType.ToString() : String.Empty;
			// CurrPortType is parsed from the string just stored in info.CDDRepPortType.
			CurrPortType = Convert.ToInt32(info.CDDRepPortType);

			foreach (PrnItemSet aRepItem in itemList)
			{
				TextBlock tb = new TextBlock();
				// The first font family is used only when print type is 0 and the height
				// multiplier is 0; every other combination uses the second.
				if (aRepItem.iPrnType == 0 && aRepItem.iHeigtTimes == 0)
				{
					tb.FontFamily = new System.Windows.Media.FontFamily(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1476663072 ^ 929248564 ^ -1868668210));
				}
				else
				{
					tb.FontFamily = new System.Windows.Media.FontFamily(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1657744694 ^ -1657478430));
				}
				// For print type 0 the height multiplier picks the font size, and the result is
				// written back into the item: 0 or 1 gives 9, 2 gives 15, 3 gives 24, and anything
				// else gives 9. Items of other print types keep their stored iPrnFontNo.
				switch (aRepItem.iPrnType)
				{
					case 0:
						switch (aRepItem.iHeigtTimes)
						{
							case 0:
								aRepItem.iPrnFontNo = 9;
								break;
							case 1:
								aRepItem.iPrnFontNo = 9;
								break;
							case 2:
								aRepItem.iPrnFontNo = 15;
								break;
							case 3:
								aRepItem.iPrnFontNo = 24;
								break;
							default:
								aRepItem.iPrnFontNo = 9;
								break;

						}
						break;
				}

				if (aRepItem.sItemName == XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(919037772 ^ 918813108))
				{
					tb.TextDecorations = System.Windows.TextDecorations.Underline;
				}
				else
				{
					tb.TextDecorations = null;
				}

				// A numeric item (value type 1) has sItemValue parsed as a float and replaced by
				// its text in one of four formats chosen by iItemDigits 0–3, with format0 for any
				// other digit count. float.Parse throws if the stored text is not a number.
				switch (aRepItem.iItemValueType)
				{
					case 1:
						switch (aRepItem.iItemDigits)
						{
							case 0:
								aRepItem.sItemValue = string.Format(format0, float.Parse(aRepItem.sItemValue));
								break;
							case 1:
								aRepItem.sItemValue = string.Format(format1, float.Parse(aRepItem.sItemValue));
								break;
							case 2:
								aRepItem.sItemValue = string.Format(format2, float.Parse(aRepItem.sItemValue));
								break;
							case 3:
								aRepItem.sItemValue = string.Format(format3, float.Parse(aRepItem.sItemValue));
								break;
							default:
								aRepItem.sItemValue = string.Format(format0, float.Parse(aRepItem.sItemValue));
								break;
						}
						break;
				}
				// With iItemNamePrnYN 0, a non-blank sUserDefStr replaces the value entirely.
				// Otherwise, a non-blank sUserDefStr is prefixed to the value with a separator,
				// and a blank one shows only the value.
				switch (aRepItem.iItemNamePrnYN)
				{
					case 0:
						if (String.IsNullOrWhiteSpace(aRepItem.sUserDefStr))
						{
							tb.Text = aRepItem.sItemValue;
						}
						else
						{
							tb.Text = aRepItem.sUserDefStr;
						}
						content = tb.Text;
						break;
					default:
						if (String.IsNullOrWhiteSpace(aRepItem.sUserDefStr))
						{
							tb.Text = aRepItem.sItemValue;
							content = aRepItem.sItemValue;
						}
						else
						{
							tb.Text = aRepItem.sUserDefStr + XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1237288466 ^ -1237226960) + aRepItem.sItemValue;
							content = aRepItem.sUserDefStr + XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301308665) + aRepItem.sItemValue;
						}
						break;
				}
				// Length is counted in Encoding.Default bytes rather than characters, because it
				// is compared with iItemWidth below; blank or whitespace-only content counts as 0.
				if (String.IsNullOrEmpty(content) || String.IsNullOrWhiteSpace(content))
				{
					byteLength = 0;
				}
				else
				{
					byteLength = Encoding.Default.GetBytes(content).Length;
				}
				// A positive overLength means the text is longer than the item's width. For
				// example, 14 bytes in a width of 10 gives an overLength of 4.
				overLength = byteLength - aRepItem.iItemWidth.Value;
				if (overLength > 0)
				{
					// iOverWidth 0 trims overLength from the text through cutRightSubstring, 1
					// cuts the text to iItemWidth through SubStringByCharLeft, and 2 keeps the
					// full text but wraps it. Any other value leaves the text unchanged and keeps
					// lineCount from the previous item.
					switch (aRepItem.iOverWidth)
					{
						case 0:
							lineCount = 1;
							text = tb.Text;
							text = LptControl.cutRightSubstring(text, overLength);
							tb.Text = text;
							break;
						case 1:
							lineCount = 1;
							text = tb.Text;
							text = StringExtensions.SubStringByCharLeft(text, aRepItem.iItemWidth.Value, XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(720064197 ^ 720109031));
							tb.Text = text;
							break;
						case 2:
							tb.TextWrapping = System.Windows.TextWrapping.Wrap;
							text = tb.Text;
							// The line count is rounded up. For example, 25 bytes in a width of 10
							// gives 3 lines, and 20 bytes gives exactly 2.
							if (byteLength % aRepItem.iItemWidth == 0)
							{
								lineCount = byteLength / aRepItem.iItemWidth.Value;
							}
							else
							{
								lineCount = byteLength / aRepItem.iItemWidth.Value + 1;
							}
							break;
					}
				}
				else
				{
					lineCount = 1;
					text = tb.Text;
				}
				// The pixel width depends on the character count, font size and bold flag; the
				// height depends on the line count and font size.
				itemWidth = LptControl.GetWidthPixesByFont(aRepItem.iItemWidth.Value, aRepItem.iPrnFontNo.Value, aRepItem.iSolid.Value);
				tb.Width = itemWidth;
				tb.Height = LptControl.GetHeightPixesByFont(lineCount, aRepItem.iPrnFontNo.Value);
				tb.FontSize = aRepItem.iPrnFontNo.Value;
				cddItemHeight = LptControl.GetHeightPixesByFont(lineCount, aRepItem.iPrnFontNo.Value);
				// maxLineHeight keeps the height of the tallest item in the current row, so the
				// next row starts below it.
				if (maxLineHeight <= cddItemHeight)
				{
					maxLineHeight = cddItemHeight;
				}
				if (aRepItem.iSolid == 1)
				{
					tb.FontWeight = System.Windows.FontWeights.UltraBold;
				}
				// iPrnAlign values 0, 1 and 2 map to left, right and centre; any other value keeps
				// the TextBlock's default alignment.
				if (aRepItem.iPrnAlign == 0)
				{
					tb.TextAlignment = System.Windows.TextAlignment.Left;
				}
				if (aRepItem.iPrnAlign == 1)
				{
					tb.TextAlignment = System.Windows.TextAlignment.Right;
				}
				if (aRepItem.iPrnAlign == 2)
				{
					tb.TextAlignment = System.Windows.TextAlignment.Center;
				}
				// Each item is named with a fixed prefix plus sMemo. Children.Clear does not
				// unregister names, so a name left from an earlier call is removed and
				// unregistered here; otherwise RegisterName would throw for the duplicate.
				TextBlock existingText = RepCanvasPreview.FindName(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1755853253 ^ -1756270307) + aRepItem.sMemo) as TextBlock;
				if (existingText != null)
				{
					RepCanvasPreview.Children.Remove(existingText);
					RepCanvasPreview.UnregisterName(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1362267712 ^ -1362375015) + aRepItem.sMemo);
				}
				RepCanvasPreview.Children.Add(tb);
				RepCanvasPreview.RegisterName(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1391775453 - 215707134) ^ 1176494073) + aRepItem.sMemo, tb);
				System.Windows.Controls.Canvas.SetLeft(tb, cddItemLeft);
				System.Windows.Controls.Canvas.SetTop(tb, cddItemTop);
				// The field whose item name matches selectedItemName is drawn in red; all others are
				// drawn in black.
				if (aRepItem.sItemName == selectedItemName)
				{
					tb.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
				}
				else
				{
					tb.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
				}
				// The click handler receives sMemo through Tag, which lets it tell which item was
				// clicked.
				tb.Tag = aRepItem.sMemo;
				tb.MouseLeftButtonDown += new MouseButtonEventHandler(this.CanvasPreviewClicl);
				// The next item starts right after this one on the same row.
				cddItemLeft = cddItemLeft + itemWidth;
				// An item with iAutoWordrap 1 ends the row: the top moves down by the row's
				// tallest height and the left returns to 5. For example, a row with items 12 and
				// 20 pixels high moves the top from 30 to 50.
				switch (aRepItem.iAutoWordrap)
				{
					case 1:
						cddItemTop = cddItemTop + maxLineHeight;
						cddItemLeft = 5;
						maxLineHeight = 0;
						break;
				}
			}
		}
		#endregion

		#region 标签样式修改
		/// <summary>
		/// 标签样式修改
		/// </summary>
		private void ShowKTDRepItems(PrnKTDItem newItem, string repName)
		{
			// This method does the same layout for item set 2, using the ktdItem* fields and the
			// KTD values in info.
			RepCanvasPreview.Children.Clear();
			if (repName == "" || repName == XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2021651704 - -250700012) ^ -2022530304)) return;
			string format0 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-515757550 >> 5 ^ -15849960);
			string format1 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1526653169 ^ 1526388649);
			string format2 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956686048);
			string format3 = XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297290044);
			ktdItemLeft = 5;
			ktdItemTop = 30;
			int byteLength = 0;
			int lineCount = 0;
			double maxLineHeight = 0.0;
			int overLength = 0;
			double itemWidth = 0.0;
			string text = "";
			string content = "";
			PropertyInfo[] properties = newItem.GetType().GetProperties();//用反射获取对象的所有属性
			List<PrnItemSet> itemList = null;//声明一个泛型的链表 类型为打印项目设置类
			// The argument 2 selects this report kind's item set; ShowCDDRepItems passes 1.
			itemList = PrnRepService.GetRepDBItemSetListOld(repName, 2);
			if (itemList.Count <= 0) return;

			int sumWidth = 32;
			sumWidth = itemList[0].iSumWidth.Value;

			// As in the other method, the width comes from sumWidth characters at font size 9, not
			// bold.
			GridRepPrnALL.ColumnDefinitions[2].Width = new System.Windows.GridLength(LptControl.GetWidthPixesByFont(sumWidth, 9, 0), System.Windows.GridUnitType.Pixel);

			RepCanvasPreview.Width = LptControl.GetWidthPixesByFont(sumWidth, 9, 0);
			RepCanvasPreview.ClipToBounds = true; //设置为TRUE时 源的大小大于Canvas预定的大小 则源的一部分就会被截断显示
			info.KTDPageWidth = sumWidth.ToString();
			info.KTDRepPortType = itemList[0].iPrnType != null ? itemList[0].iPrnType.ToString() : string.Empty;
			// CurrPortType is shared with ShowCDDRepItems, so it reflects whichever preview ran
			// last.
			CurrPortType = Convert.ToInt32(info.KTDRepPortType);

			foreach (PrnItemSet aRepItem in itemList)
			{
				TextBlock tb = new TextBlock();
				if (aRepItem.iPrnType == 0 && aRepItem.iHeigtTimes == 0)
				{
					tb.FontFamily = new FontFamily(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1548958500 ^ -1549108282));
				}
				else
				{
					tb.FontFamily = new FontFamily(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558535671));
				}
				// For print type 0, height multipliers 0–3 map to font sizes 9, 9, 15 and 24 (9
				// for any other value); the result is written back into the item.
				switch (aRepItem.iPrnType)
				{
					case 0:
						switch (aRepItem.iHeigtTimes)
						{
							case 0:
								aRepItem.iPrnFontNo = 9;
								break;
							case 1:
								aRepItem.iPrnFontNo = 9;
								break;
							case 2:
								aRepItem.iPrnFontNo = 15;
								break;
							case 3:
								aRepItem.iPrnFontNo = 24;
								break;
							default:
								aRepItem.iPrnFontNo = 9;
								break;
						}
						break;
				}

				if (aRepItem.sItemName == XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-899077481 ^ -898780049))
				{
					tb.TextDecorations = System.Windows.TextDecorations.Underline;
				}
				else
				{
					tb.TextDecorations = null;
				}

				// Numeric values are reformatted in place by digit count, using format0 when the
				// count is outside 0–3.
				switch (aRepItem.iItemValueType)
				{
					case 1:
						switch (aRepItem.iItemDigits)
						{
							case 0:
								aRepItem.sItemValue = string.Format(format0, float.Parse(aRepItem.sItemValue));
								break;
							case 1:
								aRepItem.sItemValue = string.Format(format1, float.Parse(aRepItem.sItemValue));
								break;
							case 2:
								aRepItem.sItemValue = string.Format(format2, float.Parse(aRepItem.sItemValue));
								break;
							case 3:
								aRepItem.sItemValue = string.Format(format3, float.Parse(aRepItem.sItemValue));
								break;
							default:
								aRepItem.sItemValue = string.Format(format0, float.Parse(aRepItem.sItemValue));
								break;
						}
						break;
				}
				switch (aRepItem.iItemNamePrnYN)
				{
					case 0:
						if (string.IsNullOrWhiteSpace(aRepItem.sUserDefStr))
						{
							tb.Text = aRepItem.sItemValue;
						}
						else
						{
							tb.Text = aRepItem.sUserDefStr;
						}
						content = tb.Text;
						break;
					default:
						if (string.IsNullOrWhiteSpace(aRepItem.sUserDefStr))
						{
							tb.Text = aRepItem.sItemValue;
							content = aRepItem.sItemValue;
						}
						else
						{
							tb.Text = aRepItem.sUserDefStr + XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 438116368) + aRepItem.sItemValue;
							content = aRepItem.sUserDefStr + XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(194991111 ^ 194922457) + aRepItem.sItemValue;
						}
						break;
				}
				// Bytes under Encoding.Default, not characters, are compared with iItemWidth.
				if (string.IsNullOrEmpty(content) || string.IsNullOrWhiteSpace(content))
				{
					byteLength = 0;
				}
				else
				{
					byteLength = System.Text.Encoding.Default.GetBytes(content).Length;
				}
				overLength = byteLength - aRepItem.iItemWidth.Value;
				if (overLength > 0)
				{
					// The same three overflow modes apply: trim from the right, cut to width, or
					// wrap. A value outside 0–2 keeps the previous item's lineCount.
					switch (aRepItem.iOverWidth)
					{
						case 0:
							lineCount = 1;
							text = tb.Text;
							text = LptControl.cutRightSubstring(text, overLength);
							tb.Text = text;
							break;
						case 1:
							lineCount = 1;
							text = tb.Text;
							text = StringExtensions.SubStringByCharLeft(text, aRepItem.iItemWidth.Value, XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-91352728 + 1410979662) ^ 1319590804));
							tb.Text = text;
							break;
						case 2:
							tb.TextWrapping = System.Windows.TextWrapping.Wrap;
							text = tb.Text;
							// Rounds up. For example, 7 bytes in a width of 3 gives 3 lines.
							if (byteLength % aRepItem.iItemWidth == 0)
							{
								lineCount = byteLength / aRepItem.iItemWidth.Value;
							}
							else
							{
								lineCount = byteLength / aRepItem.iItemWidth.Value + 1;
							}
							break;
					}
				}
				else
				{
					lineCount = 1;
					text = tb.Text;
				}
				itemWidth = LptControl.GetWidthPixesByFont(aRepItem.iItemWidth.Value, aRepItem.iPrnFontNo.Value, aRepItem.iSolid.Value);
				tb.Width = itemWidth;
				tb.Height = LptControl.GetHeightPixesByFont(lineCount, aRepItem.iPrnFontNo.Value);
				tb.FontSize = aRepItem.iPrnFontNo.Value;
				// ktdItemHeight feeds maxLineHeight, so a row's height is set by its tallest item.
				ktdItemHeight = LptControl.GetHeightPixesByFont(lineCount, aRepItem.iPrnFontNo.Value);
				if (maxLineHeight <= ktdItemHeight)
				{
					maxLineHeight = ktdItemHeight;
				}
				if (aRepItem.iSolid == 1)
				{
					tb.FontWeight = System.Windows.FontWeights.UltraBold;
				}
				if (aRepItem.iPrnAlign == 0)
				{
					tb.TextAlignment = System.Windows.TextAlignment.Left;
				}
				if (aRepItem.iPrnAlign == 1)
				{
					tb.TextAlignment = System.Windows.TextAlignment.Right;
				}
				if (aRepItem.iPrnAlign == 2)
				{
					tb.TextAlignment = System.Windows.TextAlignment.Center;
				}
				// Any element left registered under this prefix plus sMemo is removed first, so
				// that RegisterName does not fail on a duplicate name.
				TextBlock existingText = RepCanvasPreview.FindName(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74136167) + aRepItem.sMemo) as TextBlock;
				if (existingText != null)
				{
					RepCanvasPreview.Children.Remove(existingText);
					RepCanvasPreview.UnregisterName(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1899834594)) ^ -1899729864) + aRepItem.sMemo);
				}
				RepCanvasPreview.Children.Add(tb);
				RepCanvasPreview.RegisterName(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-346378035 ^ -346288149) + aRepItem.sMemo, tb);
				System.Windows.Controls.Canvas.SetLeft(tb, ktdItemLeft);
				System.Windows.Controls.Canvas.SetTop(tb, ktdItemTop);

				if (aRepItem.sItemName == selectedItemName)
				{
					tb.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
				}
				else
				{
					tb.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
				}
				// sMemo in Tag identifies the item to CanvasPreviewClicl.
				tb.Tag = aRepItem.sMemo;
				tb.MouseLeftButtonDown += new MouseButtonEventHandler(this.CanvasPreviewClicl);
				ktdItemLeft = ktdItemLeft + itemWidth;
				// An iAutoWordrap of 1 moves the layout to a new row below the tallest item so far
				// and resets the left position to 5.
				if (aRepItem.iAutoWordrap == 1)
				{
					ktdItemTop = ktdItemTop + maxLineHeight;
					ktdItemLeft = 5;
					maxLineHeight = 0;
				}
			}
		}
		#endregion
	}
}
