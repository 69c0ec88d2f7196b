/*
 * Validates the settings form in `this.info`, fills in printer and scale commands from the
 * hardware lists, then persists the settings and reloads them into `AppGlobal`. When the terminal
 * is online it starts two background queries. When simple meal ordering is enabled in
 * `ShowTableMode.Sqlite` table mode, it replaces the meal tables in the local database and writes
 * a set of fixed-width text files for the meal-ordering side. `SaveSetting` returns 0 on success
 * and -1 when validation rejects the input or the menu export fails. The `MySqlService` methods
 * answer those background queries with empty tables.
 */
using ZalroDex.Common;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace ZalroDex.Ui.Main
{
	public partial class Setting : NewWindow
	{
		/// <summary>
		/// Validates and persists the terminal settings, reloads them into the global parameters,
		/// and, when simple meal ordering is on in table mode, rewrites the menu tables and
		/// fixed-width export files. Returns -1 when validation stops the save or when the menu
		/// export throws (that exception is logged), and 0 otherwise.
		/// </summary>
		private int SaveSetting()
		{
			// Each output channel needs at least one target: the checkout printer needs a report
			// name or a port, and the label printer needs a report name or a print mode. Only the
			// empty string is rejected here; a null value fails this test and goes on.
			if (this.info.JZDUserRepName == "" && this.info.PrinterPort == "")
			{
				CMessageBox.Show("打印端口和接待报表不能都为空！");
				return -1;
			}
			if (this.info.BQDUserRepName == "" && this.info.LabelPrintMode == "")
			{
				CMessageBox.Show("标签端口和报表不能都为空！");
				return -1;
			}
			// The show-table mode is compared as a string against the numeric value of
			// `ShowTableMode.Sqlite`.
			if (BaseService.GetShowTableMode(AppGlobal.SID) != ((int)ShowTableMode.Sqlite).ToString())
			{
				// Simple meal ordering is only allowed when the show-table mode is 1. The flag
				// is reset to "0" before returning, so the form shows it switched off.
				if (this.info.StartBoLiMealOrder == "1")
				{
					CMessageBox.Show("开台模式不能开启简易模式");
					this.info.StartBoLiMealOrder = "0";
					return -1;
				}
			}
			string printerName = this.info.PrinterName;
			// The hardware lookup runs only for non-spooler ports. The port and the printer name
			// are both matched without regard to case. If no entry matches, the start, end and cut
			// commands already in `info` are kept.
			if (this.info.PrinterPort.ToLower() != "winspool")
			{
				hardWareInfo printerHardWare = this.HWinfoPRT.FirstOrDefault((hardWareInfo a) => a.Name.ToLower() == printerName.ToLower());
				if (printerHardWare != null)
				{
					this.info.PrinterStartCmd = printerHardWare.StartCmd;
					this.info.PrinterEndCmd = printerHardWare.EndCmd;
					this.info.PrinterAutoCutCmd = printerHardWare.CutpageCmd;
				}
			}
			string scaleType = this.info.DigitalScaleType;
			// The scale command is taken from the matching scale type unless the scale port is
			// "pagedown" (any case). An unknown type leaves `DigitalScaleCmd` unchanged.
			if (this.info.DigitalScalePort.ToLower() != "pagedown")
			{
				hardWareInfo scaleHardWare = this.DigitalScaleTypes.FirstOrDefault((hardWareInfo a) => a.Name.ToLower() == scaleType.ToLower());
				if (scaleHardWare != null)
				{
					this.info.DigitalScaleCmd = scaleHardWare.ElcCmd;
				}
			}
			// Both times are normalised to 24-hour "HH:mm", so "8:05" is stored as "08:05".
			// `DateTime.Parse` is outside any try block, so an unparseable value throws out of
			// `SaveSetting` before anything has been saved.
			this.info.PosStartTime = DateTime.Parse(this.info.PosStartTime).ToString("HH:mm");
			this.info.PosEndTime = DateTime.Parse(this.info.PosEndTime).ToString("HH:mm");
			// A blank receipt printer name takes the machine's default printer, which a new
			// `PrintDocument` reports through its `PrinterSettings`.
			if (string.IsNullOrWhiteSpace(this.info.ReceiptPrinterName))
			{
				PrintDocument printDocument = new PrintDocument();
				this.info.ReceiptPrinterName = printDocument.PrinterSettings.PrinterName;
			}
			// The show-type table is cleared first. It is refilled only when "show all product
			// types" is not "1", so choosing "1" leaves it empty.
			if (this.saveShowTypes)
			{
				DbService.DelAllShowType();
				if (this.info.ShowProductAllType != "1")
				{
					DbService.SaveAllShowTypeSet(this.ShowTypeList.ToList<typeInfo>());
				}
			}
			// The settings are saved before being read back into `AppGlobal.SysParainfo`. The
			// simple-meal check further down reads that global copy, so this order lets the check
			// see the values just saved.
			ParaSetService.SaveParaSet(this.info);
			PrnRepService.SaveRepByXML(this.LabelPrnInfo, AppDomain.CurrentDomain.BaseDirectory + "Config\\" + this.info.LabelRepName);
			ParaSetService.GetParaSet(AppGlobal.SysParainfo);
			if (this.info.LabelRepName != "")
			{
				// The label report is reloaded into the global label layout only when a report
				// file name is set.
				PrnRepService.LoadRepByXML(AppGlobal.LabelPrnInfo, AppDomain.CurrentDomain.BaseDirectory + "config\\" + this.info.LabelRepName);
			}
			if (AppGlobal.main.IsOnLine)
			{
				try
				{
					// The query runs on its own STA thread. Any exception inside the thread is
					// swallowed, so a failed query never reaches the settings window.
					Thread productQueryThread = new Thread(delegate()
					{
						try
						{
							DataTable dTProduct = MySqlService.GetDTProduct();
						}
						catch
						{
						}
					});
					productQueryThread.SetApartmentState(ApartmentState.STA);
					// As a background thread it does not keep the process alive when the
					// application exits. The surrounding catch covers only failures to create or
					// start the thread.
					productQueryThread.IsBackground = true;
					productQueryThread.Start();
				}
				catch
				{
				}
				try
				{
					// Same pattern as the product query, for the combo types and names.
					Thread comboQueryThread = new Thread(delegate()
					{
						try
						{
							DataTable dtComTypeAndName = MySqlService.GetDtComTypeAndName();
						}
						catch
						{
						}
					});
					comboQueryThread.SetApartmentState(ApartmentState.STA);
					comboQueryThread.IsBackground = true;
					comboQueryThread.Start();
				}
				catch
				{
				}
			}
			// The serve types and the global print-item list are rebuilt after the settings
			// reload, so they follow the values saved above.
			LeshuaService.InitServeType();
			BaseService.GlobalAllPrnItemList = PrnRepService.GetAllPrnItemSetList();
			if (AppGlobal.SysParainfo.StartBoLiMealOrder == "1" && BaseService.GetShowTableMode(AppGlobal.SID) == ((int)ShowTableMode.Sqlite).ToString())
			{
				try
				{
					// Grouping by `mealbaseno` gives one group per distinct code. For codes "1",
					// "2", "1" there are 2 groups against 3 entries, so the save stops before any
					// meal data is deleted.
					if (this.MealBaseInfoList.GroupBy((MealBaseInfo m) => m.mealbaseno).Count<IGrouping<string, MealBaseInfo>>() != this.MealBaseInfoList.Count<MealBaseInfo>())
					{
						CMessageBox.Show("菜单编码有重复，不能保存！");
						return -1;
					}
					// The same distinctness test is applied to `comno`.
					if (this.MealBaseInfoList.GroupBy((MealBaseInfo m) => m.comno).Count<IGrouping<string, MealBaseInfo>>() != this.MealBaseInfoList.Count<MealBaseInfo>())
					{
						CMessageBox.Show("菜单名称有重复，不能保存！");
						return -1;
					}
					// Delete-then-insert replaces all meal data for this SID and store. If an
					// insert throws, the catch logs and returns -1, and the data can be left partly written.
					DbService.DeleteAllMealInfo(AppGlobal.SID, AppGlobal.StoreID);
					DbService.InsertMealBaseInfo(this.MealBaseInfoList.ToList<MealBaseInfo>());
					DbService.InsertMealOrderInfo(this.MealOrderInfoList.ToList<MealOrderInfo>());
					DbService.InsertRecommendedProductInfo(this.RecommendedProductInfoList.ToList<RecommendedProductInfo>());
					DbService.InsertShortMessage(this.ShortMessageList.ToList<ShortMessage>());
					string mealFileText = "";
					// MealBaseNo.txt receives the login store name. The meal base list is written
					// to MealOrder.txt and the meal order list to AmountOfPeople.txt.
					BaseService.MealOrderSaveFile("MealBaseNo.txt", BaseService.GetLoginStoreName());
					foreach (MealBaseInfo mealBaseInfo in this.MealBaseInfoList)
					{
						// Each meal base line holds `mealbaseno`, an empty filler field and
						// `comno`, passed to the padding helper with widths 1, 1 and 4 and a space
						// fill, and ends with CRLF.
						mealFileText = string.Concat(new string[]
						{
							mealFileText,
							StringExtensions.SubStringByCharRight(mealBaseInfo.mealbaseno, 1, " "),
							StringExtensions.SubStringByCharRight("", 1, " "),
							StringExtensions.SubStringByCharRight(mealBaseInfo.comno, 4, " "),
							"\r\n"
						});
					}
					BaseService.MealOrderSaveFile("MealOrder.txt", mealFileText);
					mealFileText = "";
					foreach (MealOrderInfo mealOrderInfo in this.MealOrderInfoList)
					{
						// Each meal order line holds `mealorderno` (width 3), an empty filler
						// field (width 1) and the referenced `mealbaseno` (width 1).
						mealFileText = mealFileText + StringExtensions.SubStringByCharRight(mealOrderInfo.mealorderno, 3, " ") + StringExtensions.SubStringByCharRight("", 1, " ") + StringExtensions.SubStringByCharRight(mealOrderInfo.mealbaseno, 1, " ") + "\r\n";
					}
					BaseService.MealOrderSaveFile("AmountOfPeople.txt", mealFileText);
					string exportText = "";
					List<productMemoInfo> productMemos = new List<productMemoInfo>();
					List<memoInfo> memolist = DbService.QueryMemoInfo(AppGlobal.StoreID);
					List<productInfo> products = new List<productInfo>();
					products = DbService.QueryProducts(AppGlobal.StoreID, false);
					Dictionary<string, string> productNames = new Dictionary<string, string>();
					if (products != null)
					{
						foreach (productInfo productInfo in products)
						{
							// Keys are product IDs as strings. A repeated ID makes `Add` throw,
							// which ends in the catch below and a -1 result.
							productNames.Add(productInfo.ID.ToString(), productInfo.Name);
						}
						Dictionary<string, string> productSpells = new Dictionary<string, string>();
						// Spellings are requested only when there is at least one product name;
						// otherwise `productSpells` stays an empty dictionary.
						if (productNames.Count((KeyValuePair<string, string> w) => true) > 0)
						{
							productSpells = BaseService.GetChineseSpell(productNames);
						}
						// Both branches build the same product line. The only difference is the
						// last field, the upper-cased name spelling: it goes through
						// `SubStringByCharRight` here and through `SubStringByCharLeft` in the
						// else branch.
						if (AppGlobal.SysParainfo.StartNewBoLiMealOrder == "1")
						{
							foreach (productInfo product in products)
							{
								// `productMemos` is filled for the current product and then read
								// to build that product's memo codes.
								DbService.GetProductMemoList(product.ID, productMemos);
								string memoCodes = "";
								if (productMemos != null)
								{
									using (List<productMemoInfo>.Enumerator memoEnumerator = productMemos.GetEnumerator())
									{
										while (memoEnumerator.MoveNext())
										{
											productMemoInfo productMemo = memoEnumerator.Current;
											// A memo contributes only when its ID is in the
											// store's memo list and its `mealmemocode` is not
											// blank. Each code is passed with width 3 and "0" as
											// the fill, then appended.
											if (memolist.FirstOrDefault((memoInfo a) => a.ID == productMemo.MemoID) != null && !string.IsNullOrWhiteSpace(memolist.FirstOrDefault((memoInfo b) => b.ID == productMemo.MemoID).mealmemocode))
											{
												memoCodes += StringExtensions.SubStringByCharLeft(memolist.FirstOrDefault((memoInfo c) => c.ID == productMemo.MemoID).mealmemocode, 3, "0");
											}
										}
									}
								}
								// With no spellings, the field is built from a single space.
								string nameSpell = " ";
								if (productSpells != null && productSpells.Count((KeyValuePair<string, string> w) => true) > 0)
								{
									// The spelling is looked up with the same ID string used as
									// the key when building `productNames`.
									nameSpell = productSpells[product.ID.ToString()];
								}
								// The fields are code, type ID, name, price formatted "0.00", unit
								// name twice, a constant "0", the memo codes and the spelling,
								// with widths 5, 2, 20, 9, 4, 4, 1, 45 and 10.
								exportText = string.Concat(new string[]
								{
									exportText,
									StringExtensions.SubStringByCharLeft(product.Code, 5, "0"),
									StringExtensions.SubStringByCharRight(product.TypeID.ToString(), 2, " "),
									StringExtensions.SubStringByCharRight(product.Name, 20, " "),
									StringExtensions.SubStringByCharLeft(product.Price1.ToString("0.00"), 9, " "),
									StringExtensions.SubStringByCharRight(product.UnitName, 4, " "),
									StringExtensions.SubStringByCharRight(product.UnitName, 4, " "),
									"0",
									StringExtensions.SubStringByCharRight(memoCodes, 45, " "),
									StringExtensions.SubStringByCharRight(nameSpell.ToUpper(), 10, " "),
									"\r\n"
								});
							}
						}
						else
						{
							foreach (productInfo product in products)
							{
								DbService.GetProductMemoList(product.ID, productMemos);
								string memoCodes = "";
								if (productMemos != null)
								{
									using (List<productMemoInfo>.Enumerator memoEnumerator = productMemos.GetEnumerator())
									{
										while (memoEnumerator.MoveNext())
										{
											productMemoInfo productMemo = memoEnumerator.Current;
											if (memolist.FirstOrDefault((memoInfo a) => a.ID == productMemo.MemoID) != null && !string.IsNullOrWhiteSpace(memolist.FirstOrDefault((memoInfo c) => c.ID == productMemo.MemoID).mealmemocode))
											{
												memoCodes += StringExtensions.SubStringByCharLeft(memolist.FirstOrDefault((memoInfo c) => c.ID == productMemo.MemoID).mealmemocode, 3, "0");
											}
										}
									}
								}
								string nameSpell = " ";
								if (productSpells != null && productSpells.Count((KeyValuePair<string, string> w) => true) > 0)
								{
									nameSpell = productSpells[product.ID.ToString()];
								}
								exportText = string.Concat(new string[]
								{
									exportText,
									StringExtensions.SubStringByCharLeft(product.Code, 5, "0"),
									StringExtensions.SubStringByCharRight(product.TypeID.ToString(), 2, " "),
									StringExtensions.SubStringByCharRight(product.Name, 20, " "),
									StringExtensions.SubStringByCharLeft(product.Price1.ToString("0.00"), 9, " "),
									StringExtensions.SubStringByCharRight(product.UnitName, 4, " "),
									StringExtensions.SubStringByCharRight(product.UnitName, 4, " "),
									"0",
									StringExtensions.SubStringByCharRight(memoCodes, 45, " "),
									StringExtensions.SubStringByCharLeft(nameSpell.ToUpper(), 10, " "),
									"\r\n"
								});
							}
						}
						// ProductNo.txt is written only when the product query returned a list.
						BaseService.MealOrderSaveFile("ProductNo.txt", exportText);
					}
					exportText = "";
					if (this.ProductTypeList != null)
					{
						foreach (typeInfo typeInfo in this.ProductTypeList)
						{
							// Each type line holds the type code (width 2, "0" fill) and the name
							// (width 10, space fill).
							exportText = exportText + StringExtensions.SubStringByCharLeft(typeInfo.Code, 2, "0") + StringExtensions.SubStringByCharRight(typeInfo.Name, 10, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("ProductType.txt", exportText);
					}
					exportText = "";
					List<suitInfo> suits = new List<suitInfo>();
					// The suit list is filled in place by `GetAllSuitInfo`, not returned.
					DbService.GetAllSuitInfo(suits);
					if (suits != null)
					{
						foreach (suitInfo suitInfo in suits)
						{
							exportText = exportText + StringExtensions.SubStringByCharLeft(suitInfo.suitcode, 2, "0") + StringExtensions.SubStringByCharRight(suitInfo.Name, 20, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("SuitInfo.txt", exportText);
					}
					exportText = "";
					List<suitProductInfo> suitProducts = new List<suitProductInfo>();
					suitProducts = DbService.GetAllSuitProdctInfo();
					if (suitProducts != null)
					{
						foreach (suitProductInfo suitProductInfo in suitProducts)
						{
							// Each suit component is resolved to its product. Components whose
							// product is not found produce no line, while the rest of the file is
							// still written.
							productInfo product = DbService.QueryProducts(suitProductInfo.ProductID);
							if (product != null)
							{
								// The fields are suit ID, product code, quantity, component name,
								// product price, unit, a constant "0" and the suit group number,
								// with widths 2, 5, 9, 20, 9, 4, 1 and 2.
								exportText = string.Concat(new string[]
								{
									exportText,
									StringExtensions.SubStringByCharLeft(suitProductInfo.SuitID.ToString(), 2, " "),
									StringExtensions.SubStringByCharLeft(product.Code, 5, "0"),
									StringExtensions.SubStringByCharLeft(suitProductInfo.Qty.ToString("0.00"), 9, " "),
									StringExtensions.SubStringByCharRight(suitProductInfo.Name, 20, " "),
									StringExtensions.SubStringByCharLeft(product.Price1.ToString("0.00"), 9, " "),
									StringExtensions.SubStringByCharRight(product.UnitName, 4, " "),
									"0",
									StringExtensions.SubStringByCharLeft(suitProductInfo.suitgroupno, 2, " "),
									"\r\n"
								});
							}
						}
						BaseService.MealOrderSaveFile("SuitProductInfo.txt", exportText);
					}
					exportText = "";
					if (this.RecommendedProductInfoList != null)
					{
						foreach (RecommendedProductInfo recommendedProductInfo in this.RecommendedProductInfoList)
						{
							// The recommended-product lines come from the in-memory list just
							// inserted into the database, not from a fresh query.
							exportText = exportText + StringExtensions.SubStringByCharLeft(recommendedProductInfo.recommproductcode.ToString(), 2, " ") + StringExtensions.SubStringByCharRight(recommendedProductInfo.recommproductname, 20, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("RecommendedProductInfo.txt", exportText);
					}
					exportText = "";
					if (memolist != null)
					{
						foreach (memoInfo memoInfo in memolist)
						{
							// Each memo line holds the meal memo code (width 3, "0" fill), the
							// name (width 16) and the help code (width 4).
							exportText = exportText + StringExtensions.SubStringByCharLeft(memoInfo.mealmemocode.ToString(), 3, "0") + StringExtensions.SubStringByCharRight(memoInfo.Name, 16, " ") + StringExtensions.SubStringByCharRight(memoInfo.mealhelpcode, 4, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("MemoInfo.txt", exportText);
					}
					exportText = "";
					ObservableCollection<SOReasonInfo> sOReasonList = DbService.GetSOReasonList(1);
					if (sOReasonList != null)
					{
						foreach (SOReasonInfo soreasonInfo in sOReasonList)
						{
							// TuiReason.txt lists the reasons returned for argument 1, each as
							// code (width 2) and name (width 20).
							exportText = exportText + StringExtensions.SubStringByCharLeft(soreasonInfo.reasoncode.ToString(), 2, "0") + StringExtensions.SubStringByCharRight(soreasonInfo.Name, 20, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("TuiReason.txt", exportText);
					}
					exportText = "";
					if (this.ShortMessageList != null)
					{
						foreach (ShortMessage shortMessage in this.ShortMessageList)
						{
							exportText = exportText + StringExtensions.SubStringByCharLeft(shortMessage.messagecode.ToString(), 2, "0") + StringExtensions.SubStringByCharRight(shortMessage.messagecontent, 20, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("SHORTMSG.txt", exportText);
					}
					exportText = "";
					List<tableInfo> tables = DbService.QueryAllTableInfo();
					if (tables != null)
					{
						foreach (tableInfo tableInfo in tables)
						{
							// Table codes are passed with width 4 and "0" as the fill; names with
							// width 10.
							exportText = exportText + StringExtensions.SubStringByCharLeft(tableInfo.Code.ToString(), 4, "0") + StringExtensions.SubStringByCharRight(tableInfo.Name, 10, " ") + "\r\n";
						}
						BaseService.MealOrderSaveFile("TabInfo.txt", exportText);
					}
					// The main window's meal product display is refreshed only after every export
					// file has been written.
					AppGlobal.main.MealShowAllProduct();
				}
				catch (Exception ex)
				{
					// Only the exception message is logged. No message box is shown for this
					// failure.
					LogHelper.NotesToFile("保存菜单信息异常：" + ex.Message);
					return -1;
				}
			}
			return 0;
		}
	}
}

namespace ZalroDex.Service
{
	/// <summary>
	/// Stands in for the main machine's product and combo queries that SaveSetting starts in the
	/// background and whose results it discards; that database is not part of this source. Both
	/// answer an empty table.
	/// </summary>
	public static class MySqlService
	{
		/// <summary>
		/// Returns a new `DataTable` with no columns and no rows on every call.
		/// </summary>
		public static DataTable GetDTProduct()
		{
			return new DataTable();
		}

		/// <summary>
		/// Returns a new `DataTable` with no columns and no rows, just like `GetDTProduct`.
		/// </summary>
		public static DataTable GetDtComTypeAndName()
		{
			return new DataTable();
		}
	}
}
