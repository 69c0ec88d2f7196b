using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Speech.AudioFormat;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Resources;

namespace ZalroDex.Ui.Main
{
	public partial class Setting : NewWindow
	{
		/// <summary>
		/// Static, so one set of these maps is shared by every Setting window and outlives each
		/// window.
		/// </summary>
		private static Dictionary<string, string> posMainBgImageList = new Dictionary<string, string>();
		private static Dictionary<string, string> prePrintQRCodeType = new Dictionary<string, string>();
		private static Dictionary<string, string> billnoRuleList = new Dictionary<string, string>();

		/// <summary>
		/// A row matches only when both its printer ID and its product ID equal the current
		/// selections, so currProductPrinter and currPrintCategory must be set first.
		/// </summary>
		private bool IsCurrentPrinterProduct(printProductInfo a)
		{
			return a.PrinterID == currProductPrinter.ID && a.ProductID == currPrintCategory.ID;
		}

		/// <summary>
		/// Same two-key match for table types.
		/// </summary>
		private bool IsCurrentPrinterTableType(printTableTypeInfo a)
		{
			return a.PrinterID == currTableTypePrinter.ID && a.TableTypeID == currTableType.ID;
		}

		private void ResetCursor()
		{
			Cursor = Cursors.Arrow;
		}

		private void RunRefresh()
		{
			InitDisplayData(true);
		}
	}
}
