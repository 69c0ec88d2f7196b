/*
 * Handles the printer, cash drawer and pole display pages of the settings window. The three test
 * buttons copy the matching fields out of GlobalData.SysParainfo and replace them with the values
 * being edited in `info`. They then make one hardware call and write the saved values back. The
 * page buttons choose which of five panels is visible and reload lists from DbService for
 * GlobalData.SID. currPrintPage records the chosen page, and ShortCutAdd, ShortCutEdit and
 * ShortCutDel branch on it. Deletes ask for Yes/No confirmation and reload the affected list
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
	/// <summary>
	/// Setting.xaml 的交互逻辑
	/// </summary>
	public partial class Setting : NewWindow
	{
		/// <summary>
		/// Prints a sample receipt using the printer settings on the form instead of the saved
		/// ones. It fills a sale of 10 with one cash payment of 10 at rate 1 and one dish line of 1
		/// × 10 = 10.
		/// </summary>
		private void BtnPrintTest(object sender, RoutedEventArgs e)
		{
			const int amt = 10;
			const int rate = 1;

			// A port of "lpt", in any letter case, makes the test return before any global setting
			// is touched.
			if (info.PrinterPort.ToLower() == "lpt")
				return;

			// These six values are written back after the print attempt, so the test leaves the
			// stored configuration as it found it.
			string savedPrinterName = GlobalData.SysParainfo.PrinterName;
			string savedPrinterPort = GlobalData.SysParainfo.PrinterPort;
			string savedStartCmd = GlobalData.SysParainfo.PrinterStartCmd;
			string savedEndCmd = GlobalData.SysParainfo.PrinterEndCmd;
			string savedAutoCutCmd = GlobalData.SysParainfo.PrinterAutoCutCmd;
			string savedReceiptLength = GlobalData.SysParainfo.ReceiptLength;

			GlobalData.SysParainfo.PrinterName = info.PrinterName;
			GlobalData.SysParainfo.PrinterPort = info.PrinterPort;
			// Start, end and cut commands and receipt length come from the HWinfoPRT entry whose
			// Name equals the chosen printer; with duplicate names the first one wins.
			var preset = HWinfoPRT.FirstOrDefault(q => q.Name == info.PrinterName);
			GlobalData.SysParainfo.PrinterStartCmd = preset.StartCmd;
			GlobalData.SysParainfo.PrinterEndCmd = preset.EndCmd;
			GlobalData.SysParainfo.PrinterAutoCutCmd = preset.CutpageCmd;
			GlobalData.SysParainfo.ReceiptLength = preset.ReceiptLength;
			var sale = new saleMasterInfo()
			{
				Amt = amt,
				SID = 56,
				OperID = 78
			};
			var payments = new List<salePayWayInfo>();
			payments.Add(new salePayWayInfo()
			{
				RRAmt = amt,
				Rate = rate,
				PayID = 0,
				PayName = "现金"
			});
			var details = new List<saleDetailInfo>();
			details.Add(new saleDetailInfo()
			{
				Qty = 1,
				ProductName = "经典菜品",
				PriceOrg = 10,
				Price = 10,
				ProductID = 1,
				RRAmt = 10
			});

			try
			{
				// A blank, whitespace-only or "[停用]" JZDUserRepName selects
				// PrintPaymentInfoHandle; any other value selects PrintUserJZDHandle. Both get the
				// same data and the same three flags.
				if (GlobalData.SysParainfo.JZDUserRepName == "[停用]" || string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
				{
					LptControl.PrintPaymentInfoHandle(sale, details, payments, false, true, false);
				}
				else
				{
					LptControl.PrintUserJZDHandle(sale, details, payments, false, true, false);
				}
			}
			catch
			{

			}

			// The restore runs after the catch, so a print exception still leaves the saved
			// printer fields in place.
			GlobalData.SysParainfo.PrinterName = savedPrinterName;
			GlobalData.SysParainfo.PrinterPort = savedPrinterPort;
			GlobalData.SysParainfo.PrinterStartCmd = savedStartCmd;
			GlobalData.SysParainfo.PrinterEndCmd = savedEndCmd;
			GlobalData.SysParainfo.PrinterAutoCutCmd = savedAutoCutCmd;
			GlobalData.SysParainfo.ReceiptLength = savedReceiptLength;
		}

		/// <summary>
		/// Opens the cash drawer using the port and command typed on the form. The same save,
		/// override and restore pattern is used as in the print test.
		/// </summary>
		private void BtnDrawerPush(object sender, RoutedEventArgs e)
		{
			if (info.DrawerPort.ToLower() == "lpt")
				return;

			string savedDrawerPort = GlobalData.SysParainfo.DrawerPort;
			string savedDrawerCommand = GlobalData.SysParainfo.DrawerCommand;

			// Without PushDrawer permission a warning is shown and UserAuth is asked. A null
			// result aborts before the globals change, so there is nothing to restore.
			if (!BaseService.CheckPermission(EnumPermission.PushDrawer))
			{
				CMessageBox.Show(Constants.ModulePermitWarning);
				if (BaseService.UserAuth(EnumPermission.PushDrawer) == null)
				{
					return;
				}
			}

			GlobalData.SysParainfo.DrawerPort = info.DrawerPort;
			GlobalData.SysParainfo.DrawerCommand = info.DrawerCommand;
			try
			{
				LptControl.PushDrawerHandle();
			}
			catch
			{

			}

			GlobalData.SysParainfo.DrawerPort = savedDrawerPort;
			GlobalData.SysParainfo.DrawerCommand = savedDrawerCommand;
		}

		/// <summary>
		/// Sends a fixed welcome text as a Payment message to the pole display, using the four
		/// display settings on the form, then restores the saved four.
		/// </summary>
		private void BtnDisplayTest(object sender, RoutedEventArgs e)
		{
			if (info.DisplayPort.ToLower() == "lpt")
				return;

			string savedDisplayType = GlobalData.SysParainfo.DisplayType;
			string savedDisplayPort = GlobalData.SysParainfo.DisplayPort;
			string savedBaudRate = GlobalData.SysParainfo.DisplayBaudRate;
			string savedShowAmtType = GlobalData.SysParainfo.DisplayShowAmtType;

			GlobalData.SysParainfo.DisplayType = info.DisplayType;
			GlobalData.SysParainfo.DisplayPort = info.DisplayPort;
			GlobalData.SysParainfo.DisplayBaudRate = info.DisplayBaudRate;
			GlobalData.SysParainfo.DisplayShowAmtType = info.DisplayShowAmtType;
			try
			{
				PoleDisplayer.DisplayHandle("欢迎使用示例收银系统", PoleDisplayType.Payment);
			}
			catch
			{

			}
			GlobalData.SysParainfo.DisplayType = savedDisplayType;
			GlobalData.SysParainfo.DisplayPort = savedDisplayPort;
			GlobalData.SysParainfo.DisplayBaudRate = savedBaudRate;
			GlobalData.SysParainfo.DisplayShowAmtType = savedShowAmtType;
		}

		/// <summary>
		/// Shows the printer list panel. Setting currPrintPage to "PrintProduct" makes the add,
		/// edit and delete shortcuts act on printers.
		/// </summary>
		private void BtnPrintProduct_Click(object sender, RoutedEventArgs e)
		{
			flag1 = true;
			currPrintPage = "PrintProduct";
			PanelPrinterSetting.Visibility = Visibility.Visible;
			PanelPrintProduct.Visibility = Visibility.Collapsed;
			PanelPrintPara.Visibility = Visibility.Collapsed;
			PanelPrintDish.Visibility = Visibility.Collapsed;
			PanelPrintTableType.Visibility = Visibility.Collapsed;

			LoadPrinterList();
			BtnShortCutAdd.Visibility = Visibility.Visible;
			Tips = Constants.WelcomePrint;
			BtnPrinterSetting.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Shows the category-to-printer binding panel. The combo and grid column are fed from the
		/// PrinterCDDList last built by LoadPrinterList; this handler does not rebuild it.
		/// "PrintProductCDD" falls into the else branches of ShortCutAdd and ShortCutDel.
		/// </summary>
		private void BtnPrintProductCDD_Click(object sender, RoutedEventArgs e)
		{
			flag1 = true;
			currPrintPage = "PrintProductCDD";
			PanelPrinterSetting.Visibility = Visibility.Collapsed;
			PanelPrintProduct.Visibility = Visibility.Visible;
			PanelPrintPara.Visibility = Visibility.Collapsed;
			PanelPrintDish.Visibility = Visibility.Collapsed;
			PanelPrintTableType.Visibility = Visibility.Collapsed;

			LoadPrintProductInfo();
			BtnShortCutAdd.Visibility = Visibility.Collapsed;
			Tips = Constants.WelcomePrintProduct;
			SetDispalyNameDG();
			comboCDDPrinter.ItemsSource = PrinterCDDList.ToList();
			BtnPrinterSetting.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Same layout as the category page, but binds table types to printers and sets
		/// currPrintPage to "PrintTableType".
		/// </summary>
		private void BtnPrintTableType_Click(object sender, RoutedEventArgs e)
		{
			flag1 = true;
			currPrintPage = "PrintTableType";
			PanelPrinterSetting.Visibility = Visibility.Collapsed;
			PanelPrintProduct.Visibility = Visibility.Collapsed;
			PanelPrintTableType.Visibility = Visibility.Visible;
			PanelPrintPara.Visibility = Visibility.Collapsed;
			PanelPrintDish.Visibility = Visibility.Collapsed;

			LoadPrintTableTypeInfo();
			BtnShortCutAdd.Visibility = Visibility.Collapsed;
			Tips = Constants.WelcomePrintTableType;
			SetDispalyName();
			comboCDDPrinter.ItemsSource = PrinterCDDList.ToList();
			BtnPrinterSetting.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// currPrintPage is left unchanged here, so shortcuts keep acting on whichever page was
		/// open before.
		/// </summary>
		private void BtnPara_Click(object sender, RoutedEventArgs e)
		{
			flag1 = true;
			PanelPrinterSetting.Visibility = Visibility.Collapsed;
			PanelPrintProduct.Visibility = Visibility.Collapsed;
			PanelPrintTableType.Visibility = Visibility.Collapsed;
			PanelPrintPara.Visibility = Visibility.Visible;
			PanelPrintDish.Visibility = Visibility.Collapsed;

			BtnOK.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Splits the loaded printers by PrintWay. Value 2 goes to PrinterKTDList, every other
		/// value to PrinterCDDList. Both are new collections on each call.
		/// </summary>
		private void LoadPrinterList()
		{
			DbService.GetPrintInfoList(GlobalData.SID, PrinterList);
			PrinterKTDList = PrinterList.ToList().FindAll(p => p.PrintWay == 2).ToObservableCollection();
			PrinterCDDList = PrinterList.ToList().FindAll(p => p.PrintWay != 2).ToObservableCollection();
		}

		/// <summary>
		/// Fills two lists from the same query, using argument 1 for PrintProductList and 2 for
		/// PrintProductDetailList.
		/// </summary>
		private void LoadPrintProductInfo()
		{
			DbService.GetPrintProductList(GlobalData.SID, PrintProductList, 1);
			DbService.GetPrintProductList(GlobalData.SID, PrintProductDetailList, 2);
		}

		private void LoadPrintTableTypeInfo()
		{
			DbService.GetPrintTableTypeList(GlobalData.SID, PrintTableTypeList);
		}
		private void SetDispalyNamePrinter()
		{

		}

		//打印机、类型列显示名称
		private void SetDispalyNameDG()
		{
			// ToList gives the column a copy, so it shows the printers as of this call until it is
			// run again.
			printProductColumn1.ItemsSource = PrinterCDDList.ToList();
			printProductColumn2.ItemsSource = ProductTypeList;
		}

		private void SetDispalyName()
		{
			tableTypeColumn1.ItemsSource = PrinterCDDList.ToList();
			tableTypeColumn2.ItemsSource = TableTypeList;
		}

		/// <summary>
		/// "PrintProduct" adds a printer and "PrintTableType" adds a table type binding. Any other
		/// page, including "PrintProductCDD", adds a category binding.
		/// </summary>
		public void ShortCutAdd()
		{
			if (currPrintPage == "PrintProduct")
			{
				ShortcutPrinter();
			}
			else if (currPrintPage == "PrintTableType")
			{
				ShortcutTableType();
			}
			else
			{
				ShortcutDetail();
			}
		}

		/// <summary>
		/// The Printer dialog is built with true when BtnKTDShortCutAdd has focus and false
		/// otherwise. The list reloads only when the dialog returns true.
		/// </summary>
		private void ShortcutPrinter()
		{
			if (BtnKTDShortCutAdd.IsFocused)
			{
				GlobalData.Printer = new Printer(true);
				if (GlobalData.Printer.ShowDialog() == true)
				{
					LoadPrinterList();
				}
			}
			else
			{
				GlobalData.Printer = new Printer(false);
				if (GlobalData.Printer.ShowDialog() == true)
				{
					LoadPrinterList();
				}
			}
		}

		/// <summary>
		/// Needs both a printer and a category selected. A binding is inserted only when
		/// PrintProductList has no entry for this category's ID. A category already bound to any
		/// printer is left unchanged without a message.
		/// </summary>
		private void ShortcutDetail()
		{
			if (this.currProductPrinter == null)
			{
				CMessageBox.Show(Constants.InputPrintFirst);
				return;
			}
			if (this.currPrintCategory == null)
			{
				CMessageBox.Show(Constants.InputTypeFirst);
				return;
			}
			var pInfo = PrintProductList.ToList().FirstOrDefault(q => q.ProductID == currPrintCategory.ID);
			if (pInfo == null)
			{
				pInfo = new printProductInfo();
				// IType 1 matches the argument LoadPrintProductInfo uses to fill PrintProductList,
				// so the new row appears there after the reload.
				pInfo.IType = 1;
				pInfo.SID = GlobalData.SID;
				pInfo.PrinterID = currProductPrinter.ID;
				pInfo.ProductID = currPrintCategory.ID;
				DbService.InsertPrintProductInfo(pInfo);
				LoadPrintProductInfo();
			}
		}

		/// <summary>
		/// Same rules as ShortcutDetail, applied to table types: an existing binding for the table
		/// type is left untouched.
		/// </summary>
		private void ShortcutTableType()
		{
			if (this.currTableTypePrinter == null)
			{
				CMessageBox.Show(Constants.InputPrintFirst);
				return;
			}
			if (this.currTableType == null)
			{
				CMessageBox.Show(Constants.InputTypeFirst);
				return;
			}
			var pInfo = PrintTableTypeList.ToList().FirstOrDefault(q => q.TableTypeID == currTableType.ID);
			if (pInfo == null)
			{
				pInfo = new printTableTypeInfo();
				pInfo.IType = 1;
				pInfo.SID = GlobalData.SID;
				pInfo.PrinterID = currTableTypePrinter.ID;
				pInfo.TableTypeID = currTableType.ID;
				DbService.InsertPrinttTableTypeInfo(pInfo);
				LoadPrintTableTypeInfo();
			}
		}

		/// <summary>
		/// Only the printer page supports editing; on any other page the call does nothing.
		/// </summary>
		public void ShortCutEdit()
		{
			if (currPrintPage == "PrintProduct")
			{
				EditPrinter();
			}
		}

		/// <summary>
		/// CurrRepType 2 takes the selection from DataGridKTD; any other value takes it from
		/// DataGridPrint.
		/// </summary>
		private void EditPrinter()
		{
			flag1 = true;
			printInfo printer = null;
			if (CurrRepType == 2)
			{
				printer = DataGridKTD.SelectedItem as printInfo;
			}
			else
			{
				printer = DataGridPrint.SelectedItem as printInfo;
			}
			if (printer == null)
			{
				CMessageBox.Show(Constants.SelectItemFirst);
				return;
			}
			if (CurrRepType == 2)
			{
				GlobalData.Printer = new Printer(printer, true);
			}
			else
			{
				// For printers outside type 2, a new edit dialog is built only when GetMainMachine
				// for this SID equals this PC's code.
				if (BaseService.GetMainMachine(GlobalData.SID) != BaseService.GetPCCode())
				{
					CMessageBox.Show(Constants.EditMainMachCPrintWarning);
				}
				else
				{
					GlobalData.Printer = new Printer(printer, false);
				}
			}
			// The list reloads only after the dialog is confirmed with a true result.
			if (GlobalData.Printer != null && GlobalData.Printer.ShowDialog() == true)
			{
				LoadPrinterList();
			}
		}

		/// <summary>
		/// Routes delete by page. "PrintProductCDD" and any unnamed page fall through to
		/// DeletePrintProduct.
		/// </summary>
		public void ShortCutDel()
		{
			if (currPrintPage == "PrintProduct")
			{
				DeletePrinter();
			}
			else if (currPrintPage == "PrintTableType")
			{
				DeletePrintTableType();
			}
			else if (currPrintPage == "PrintDish")
			{
				DeletePrintDetailTable();
			}
			else
			{
				DeletePrintProduct();
			}
		}

		/// <summary>
		/// The main-machine check applies only when CurrRepType is not 2.
		/// </summary>
		private void DeletePrinter()
		{
			if (BaseService.GetMainMachine(GlobalData.SID) != BaseService.GetPCCode() && CurrRepType != 2)
			{
				CMessageBox.Show(Constants.EditMainMachCPrintWarning);
				return;
			}

			printInfo printer = null;
			if (CurrRepType == 2)
			{
				printer = DataGridKTD.SelectedItem as printInfo;
			}
			else
			{
				printer = DataGridPrint.SelectedItem as printInfo;
			}

			if (printer == null)
			{
				CMessageBox.Show(Constants.SelectItemFirst);
				return;
			}

			string tip = "确定删除打印标签\"" + printer.Name + "\"么？";
			var result = CMessageBox.Show(tip, "删除标签提醒", CMessageBoxButton.YesNO);

			if (result == CMessageBoxResult.No)
			{
				return;
			}

			// Marks the printer with Status 0 and the login user as UpdateID instead of removing
			// the row. It then clears bindings by passing the printer ID with true, unlike the
			// binding deletes that pass the binding ID with false.
			printer.UpdateID = int.Parse(BaseService.GetLoginUserId());
			printer.Status = 0;
			DbService.UpdatePrintInfo(printer);
			DbService.DeletePrintProductInfo(GlobalData.SID, 0, printer.ID, true);
			CMessageBox.Show(Constants.DeleteSuccess);
			LoadPrinterList();
		}

		/// <summary>
		/// Requires the main machine and deletes the selected DataGridPrintProduct binding by its
		/// own ID.
		/// </summary>
		private void DeletePrintProduct()
		{
			if (BaseService.GetMainMachine(GlobalData.SID) != BaseService.GetPCCode())
			{
				CMessageBox.Show(Constants.EditMainMachCPrintWarning);
				return;
			}

			printProductInfo printProduct = DataGridPrintProduct.SelectedItem as printProductInfo;
			if (printProduct == null)
			{
				CMessageBox.Show(Constants.SelectItemFirst);
				return;
			}
			string tip = "确定删除该类型绑定的标签配置么？";
			var result = CMessageBox.Show(tip, "删除品类提醒", CMessageBoxButton.YesNO);

			if (result == CMessageBoxResult.No)
			{
				return;
			}

			DbService.DeletePrintProductInfo(GlobalData.SID, printProduct.ID, 0, false);
			LoadPrintProductInfo();
		}

		/// <summary>
		/// Same as DeletePrintProduct, but takes the row from DataGridProduct.
		/// </summary>
		private void DeletePrintDetailTable()
		{
			if (BaseService.GetMainMachine(GlobalData.SID) != BaseService.GetPCCode())
			{
				CMessageBox.Show(Constants.EditMainMachCPrintWarning);
				return;
			}

			printProductInfo printProductDish = null; ;
			printProductDish = DataGridProduct.SelectedItem as printProductInfo;

			if (printProductDish == null)
			{
				CMessageBox.Show(Constants.SelectItemFirst);
				return;
			}
			string tip = "确定删除该类型绑定的标签配置么？";
			var result = CMessageBox.Show(tip, "删除品类提醒", CMessageBoxButton.YesNO);

			if (result == CMessageBoxResult.No)
			{
				return;
			}

			DbService.DeletePrintProductInfo(GlobalData.SID, printProductDish.ID, 0, false);
			LoadPrintProductInfo();
		}

		/// <summary>
		/// Unlike the other deletes, runs no main-machine check before removing the selected table
		/// type binding.
		/// </summary>
		private void DeletePrintTableType()
		{
			printTableTypeInfo printTableType = DataGridPrintTableType.SelectedItem as printTableTypeInfo;
			if (printTableType == null)
			{
				CMessageBox.Show(Constants.SelectItemFirst);
				return;
			}
			string tip = "确定删除该类型绑定的标签配置么？";
			var result = CMessageBox.Show(tip, "删除品类提醒", CMessageBoxButton.YesNO);

			if (result == CMessageBoxResult.No)
			{
				return;
			}

			DbService.DeletePrintTableTypeInfo(GlobalData.SID, printTableType.ID, 0, false);
			LoadPrintTableTypeInfo();
		}
	}
}
