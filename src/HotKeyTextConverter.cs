/*
 * Turns a binding's ConverterParameter key into a button caption and ignores the bound value. A
 * switch maps each known key to a label and a shortcut, reading GlobalData for labels that depend
 * on the mode or a setting. It then appends the shortcut when the ShowHotKey setting is "true".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using ZalroDex;
namespace ZalroDex
{
	public class HotKeyTextConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = "";
			string shortcut ="";
			// With a null parameter or an unlisted key, both strings stay empty, so the caption is
			// empty.
			if (parameter != null)
			{
				switch (parameter.ToString())
				{
				case ("e"):
					text = "点餐";
					shortcut = "Ctrl+1";
					break;
				case ("Setting"):
					text = "设置";
					shortcut = "Ctrl+2";
					break;
				case ("bQueryOrder"):
					text = "查单收银";
					shortcut = "Ctrl+3";
					break;
				case ("b7"):
					text = "调整储值";
					shortcut = "Ctrl+4";
					break;
				case ("b8"):
					text = "调整积分";
					shortcut = "Ctrl+5";
					break;
				case ("bw"):
					text = "订单管理";
					shortcut = "Ctrl+6";
					break;
				case ("m"):
				case ("orderByGuests"):
				{
					// Text is set only when main exists and is in one of these two modes;
					// otherwise it stays empty but the shortcut is kept, so the caption can be
					// just "Ctrl+7".
					if (GlobalData.main != null && (GlobalData.main.enumPosMainModeType == ZalroDex.Service.EnumPosMainModeType.QuickFoodByGuests || GlobalData.main.enumPosMainModeType == ZalroDex.Service.EnumPosMainModeType.TableFastFood))
					{
						text = "点菜";
					}
					shortcut = "Ctrl+7";
					break;
				}
				case ("h"):
					text = "桌态管理";
					shortcut = "Ctrl+8";
					break;
				case ("orderbydishes"):
				case ("orderbyDishes"):
					text = "点单模式";
					shortcut = "Ctrl+9";
					break;
				case ("c"):
					text = "桌态修改";
					shortcut = "Ctrl+0";
					break;
				case ("bBack"):
					text = "返回";
					shortcut = "Ctrl+↔";
					break;
				case ("StartAlipayFacePay"):
				case ("StartWXFacePay"):
				{
					// Both face-pay keys share one label chosen by this flag; the comparison is
					// case-sensitive, so "True" picks the else branch.
					if (GlobalData.SysParainfo.StartWXFacePay == "true")
					{
						text = "微信扫码支付";
					}
					else
					{
						text = "支付宝扫码支付";
					}
					shortcut = "Ctrl+K v";
					break;
				}
				case ("b"):
					text = "标记划菜";
					shortcut = "Ctrl+M";
					break;
				case ("bAliPayScancode"):
					text = "支付宝扫码";
					shortcut = "Ctrl+I v";
					break;
				case ("bWXPayScancode"):
					text = "微信扫码";
					shortcut = "Ctrl+I x";
					break;
				case ("bPayByWXAli"):
					text = "微信/支付宝扫码";
					shortcut = "Ctrl+I W";
					break;
				case ("bSetIntegralMeal"):
					text = "积分换购";
					shortcut = "Ctrl+J";
					break;
				case ("bAddMealAnother"):
					text = "加单";
					shortcut = "Ctrl+Q";
					break;
				case ("OpenBarkIsToRnvAuto"):
				case ("bToRnvAuto"):
					text = "数据刷新";
					shortcut = "Ctrl+1 ↔";
					break;
				case ("bConLogin"):
					text = "确认登录";
					shortcut = "Ctrl+Z updateRPm";
					break;
				}
			}
			// The shortcut is appended with no separator, so key "bw" yields its label directly
			// followed by "Ctrl+6".
			if (GlobalData.SysParainfo.ShowHotKey == "true" && !string.IsNullOrWhiteSpace(shortcut))
			{
				text += shortcut;
			}
			return text;
		}
		/// <summary>
		/// Conversion is one-way only; a two-way binding through this converter throws on
		/// write-back.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
