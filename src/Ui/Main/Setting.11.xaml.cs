using ZalroDex.Controls;
using ZalroDex.DB;
using ZalroDex.Entity;
using ZalroDex.IService;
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
	public partial class Setting : NewWindow, System.Windows.Markup.IStyleConnector
	{
		private static Dictionary<string, string> lookupTableA = new Dictionary<string, string>();
		private static Dictionary<string, string> lookupTableB = new Dictionary<string, string>();
		private static Dictionary<string, string> lookupTableC = new Dictionary<string, string>();

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
		{
			if (connectionId != 132)
			{
				return;
			}
			((Button)target).Click += new RoutedEventHandler(this.NB771Vk2xL);
		}

		private bool IsCurrentPrinterProduct(printProductInfo a)
		{
			return a.PrinterID == ExVToFpOna.ID && a.ProductID == gkdTz8IEyV.ID;
		}

		private bool IsCurrentPrinterTableType(printTableTypeInfo a)
		{
			return a.PrinterID == QWRsEd4DLC.ID && a.TableTypeID == DBfsDbDXAY.ID;
		}

		private void ResetCursor()
		{
			Cursor = Cursors.Arrow;
		}

		private void RunRefresh()
		{
			jD2ieVqE11(true);
		}
	}
}
