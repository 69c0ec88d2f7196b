/*
 * Persists a completed payment and then tidies up table and upload state. UpdatePaymentDB runs
 * member-card and voucher processing, folds other and discount amounts into the pay-way list, then
 * stores the sale master, details, memos and pay-way rows unless the payment type is JustPayWay.
 * In table mode it then either flags the table sale as to-be-cleared or moves its service charge,
 * returns its deposit and deletes its records. BuildSaleMasterJson fills and, for returns, negates
 * the shared GlobalData.main.SaleMaster before it is inserted. Uploading is handed to the main
 * window's background worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Common;
using ZalroDex.Controls;
using Newtonsoft.Json;
using System.Security.Cryptography;
using ZalroDex.Entity;
using System.ComponentModel;
using ZalroDex.Service;
using System.Threading;
using log4net;


namespace ZalroDex.Ui.Main
{
	public partial class Payment : NewWindow
	{
		/// <summary>
		/// 支付成功后保存各类小票流程
		/// </summary>
		public int UpdatePaymentDB()
		{
			// The second screen only gets the received and change amounts when the system
			// parameter enables it and a screen object exists.
			if (GlobalData.SysParainfo.OtherScreen == "1" && GlobalData.SecondScreen != null)
			{
				GlobalData.SecondScreen.RRAmt = SaleMaster.RRAmt.Value;
				GlobalData.SecondScreen.ChangeAmt = SaleMaster.ChangeAmt.Value;
			}
			// Member-card and voucher steps run before any database write, so a negative result
			// from either returns -1 with nothing stored.
			if (ProcessMemberCardPay() < 0)
			{
				return -1;
			}
			//计算本次交易所产生的抹零金额
			if (ProcessVoucherPay() < 0)
			{
				return -1;
			}
			//处理其它金额
			if (GlobalData.main.SaleMaster.OtherAmt != decimal.Zero)
			{
				//清抹零数据
				AddOtherAmItemToSalePayWayList(GlobalData.main.SaleMaster.OtherAmt.Value);
			}
			//处理优惠金额
			if (TotalDecAmount != decimal.Zero)
			{
				AddDecItemToSalePayWayList(TotalDecAmount);
			}
			//设置会员卡应收和差额
			AdjustRateSettlement();

			try
			{
				// With JustPayWay the master, detail and memo rows are not written; only the
				// pay-way rows and the master update below run.
				if (enumpayment != EnumPaymentType.JustPayWay)
				{
					//保存小票
					LogHelper.NotesToFile(GlobalData.main.BillNo + "小票开始上传流程");

					//保存销售主单的json数据
					BuildSaleMasterJson();


					//开台信息   有业务逻辑的地方 里面的数据会变化，不要轻易的放到前面（注释后面的才是）
					if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
					{
						if (GlobalData.main.SaleMaster.TableID.HasValue)
						{
							//有桌台的时候才记录日志
							LogHelper.NotesToFile(GlobalData.main.BillNo + ":" + "桌位编号：" + GlobalData.main.SaleMaster.TableNo + ":" + GlobalData.main.SaleMaster.TableID + ":" + (GlobalData.main.tableInfo != null ? GlobalData.main.tableInfo.SaleID + "" : ""));
						}

						//根据桌台获取交易
						var tableSaleList = GlobalData.main.SaleMaster.TableID > 0 ? TableService.GetMasterInfoByTable(GlobalData.main.SaleMaster.TableID.Value) : new List<saleMasterInfo>();
						//如果有未刷新的数据则绑定数据
						if (tableSaleList.Count > 0)
						{
							// Binding the table's existing local bill number and creation time
							// overrides the CreateTime that BuildSaleMasterJson set just before,
							// so the saved sale keeps the table sale's original timestamps.
							GlobalData.main.SaleMaster.localbillno = TableService.Getsqlbillno(tableSaleList[0].ID);

							GlobalData.main.SaleMaster.CreateTime = tableSaleList[0].CreateTime;
						}
					}

					// A failed master insert returns -1 before details or payments are written,
					// skipping the IsPaying reset at the end.
					if (!DbService.InsertSaleMasterInfo(GlobalData.main.SaleMaster))
					{
						return -1;
					}

					//保存商品列表的json数据
					BuildSaleDetailJson();
					// An empty detail list is only logged; the insert below still runs with it.
					if (SaleDetailList.Count == 0)
					{
						LogHelper.NotesToFile(GlobalData.main.BillNo + "没有销售明细记录");
					}

					if (!DbService.InsertSaleDetailInfo(SaleDetailList))
					{
						return -1;
					}

					//允许备注信息为空
					LogHelper.NotesToFile(GlobalData.main.BillNo + "更新备注记录");

					// The memo insert result is not checked, so memo failures do not stop the
					// save.
					BuildSaleDetailMemoJson();
					DbService.InsertSaleDetailMemoInfo(SaleMemoList);
				}

				if (SalePayWayList != null)
				{
					//保存支付的json数据
					BuildSalePayWayJson();
					//插入支付信息
					if (!DbService.InsertSalePaWayInfo(SalePayWayList))
					{
						return -1;
					}
				}

				//更新当前支付模块中的数据
				DbService.UpdateMasterInfoAfterSave(GlobalData.main.SaleMaster, false);

				//开台成功后，清除桌位的状态
				if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
				{
					// The table's sale is looked up again after saving, to decide how the table is
					// released.
					var tableId = GlobalData.main.SaleMaster.TableID.HasValue ? GlobalData.main.SaleMaster.TableID.Value : 0;

					//获取桌台上的交易信息
					var tableMasters = tableId > 0 ? TableService.GetMasterInfoByTable(tableId) : new List<saleMasterInfo>();

					saleMasterInfo tableMaster = null;

					//桌台上的交易ID
					long tableSaleId = 0;
					// 不为空说明 交易还在   为空说明交易已经删除了
					if (tableMasters.Count > 0)
					{
						tableMaster = tableMasters[0];
						tableSaleId = tableMaster.ID;

						// With TableToBeCleared set to "1" the table sale is only marked and the
						// deposit deduction applied; its records are not deleted.
						if (GlobalData.SysParainfo.TableToBeCleared == "1")
						{
							TableService.UpdateToBeCleared(tableSaleId);
							//用定金抵扣金额
							DepositService.UpdateDeductedAmt(_depositdetail);
						}
						else
						{
							//获取桌台服务费信息
							var saleservice = (from n in TableService.SaleServiceAmtList where n.tableid == tableMaster.TableID select n).FirstOrDefault();
							// The service charge kept in memory for this table is re-bound to the
							// new master ID, saved, and removed from the in-memory list so it is
							// not moved twice.
							if (saleservice != null && tableId > 0)
							{
								saleservice.masterid = GlobalData.main.SaleMaster.ID;
								//更改服务费绑定的交易id
								DbService.InsertSaleServiceAmtInfo(saleservice);
								//转移的时候移除桌台存储的服务费信息
								TableService.SaleServiceAmtList.Remove(saleservice);

								LogHelper.NotesToFile(GlobalData.main.BillNo + "开台成功后检查服务费情况:" + tableMaster.TableID.ToString());
							}
							//将反结账的定金的抵扣金额进行重置
							LogHelper.NotesToFile(tableMaster.BillNo + ":MasterInfo:将反结账的定金的抵扣金额进行重置，抵扣金额归0");


							// The deposit is returned against the table sale before that sale and
							// the table's open-table records are deleted locally.
							DepositService.ReturnBySettle(tableSaleId, _depositdetail);

							TableService.DeleteSaleInfo(tableSaleId);

							TableService.DeleteDaTaiTableInfo(tableMaster.TableID.Value);

							DbService.DeleteDaTaiTableInfo(tableMaster.TableID.Value);

							if (tableId > 0)
							{
								//自动获取数据
								var thread = new System.Threading.Thread(new ThreadStart(() =>
								{
									if (GlobalData.main.IsOnLine)
									{
										TableService.GetDaTaiTableList();
									}
								}));
								// The refresh thread is STA and background, so it does not keep
								// the process alive on exit; it only fetches the table list when
								// online.
								thread.SetApartmentState(ApartmentState.STA);
								thread.IsBackground = true;
								thread.Start();
							}
						}


					}
					else
					{
						LogHelper.NotesToFile("开台成功后检查交易已经取消，清除桌位状态：" + (!GlobalData.main.SaleMaster.TableID.HasValue ? "空数据" : GlobalData.main.SaleMaster.TableID.ToString()));
					}
				}

				// Uploading is only started for saved bills and only when online; an upload error
				// is logged and does not change the result.
				if (enumpayment != EnumPaymentType.JustPayWay)
				{

					//获取配置表中的小票上传类型
					if (GlobalData.main.IsOnLine)
					{
						try
						{
							main_RunUpLoad();

							LogHelper.NotesToFile("示例楼支付开启上传任务");
						}
						catch (Exception ex)
						{
							LogHelper.NotesToFile("示例楼支付上传任务错误：" + ex.Message);
						}
					}
				}

			}
			catch (Exception e)
			{
				// An exception after the pre-steps is logged and the method still continues to
				// reset IsPaying and return 1.
				LogHelper.NotesToFile("1未知异常" + e.ToString());
			}

			// IsPaying is cleared only on this path; the earlier -1 returns leave it unchanged.
			BaseService.IsPaying = false;
			LogHelper.NotesToFile("交易正常完成，退出界面");
			return 1;
		}

		/// <summary>
		/// 主要是上传小票-支付
		/// </summary>
		private void main_RunUpLoad()
		{
			GlobalData.main.RunUpLoadBWorker();
		}


		#region 异步上传数据库中未上传的小票
		/// <summary>
		/// 标记上传小票已经成功
		/// </summary>
		void UploadBillWorkerCompleted(object sender, RunWorkerCompletedEventArgs worE)
		{
			// Each result entry with i equal to 1 marks its bills as uploaded, and with i equal to
			// 2 updates their upload counts; empty lists are skipped.
			List<FinalUploadPaymentInfo> list = (List<FinalUploadPaymentInfo>)worE.Result;
			if (list.Count() > 0)
			{
				foreach (var model in list)
				{
					if (model.i == 1 && model.list.Count() > 0)
						DbService.UpdateSaleMasterUpFlag(model.list);
					if (model.i == 2 && model.list.Count() > 0)
						DbService.UpdateSaleMasterUpLoadNums(model.list);
				}
			}
			((BackgroundWorker)sender).CancelAsync();
		}
		#endregion

		#region 上传小票json数据

		public void BuildSaleMasterJson()
		{
			// A fresh -1 on every call keeps the negation from compounding across repeated calls.
			int refundSign = -1;//退货标记，为-1则减去单据中所有金额，每次进来都要初始化成-1，防止前面执行了退货，后面再进不来退货出现错误

			try
			{
				GlobalData.main.SaleMaster.SID = GlobalData.SID;
				GlobalData.main.SaleMaster.SPID = GlobalData.StoreID;
				// A suspended bill (SuspendFlag 1) keeps its current bill number; any other sale
				// draws a new one.
				GlobalData.main.SaleMaster.BillNo = GlobalData.main.SaleMaster.SuspendFlag == 1 ? GlobalData.main.BillNo : GlobalData.main.GetBillNo();
				GlobalData.main.SaleMaster.ChangeAmt = SaleMaster.ChangeAmt;
				GlobalData.main.SaleMaster.PayID = GlobalData.main.loginUserID;
				GlobalData.main.SaleMaster.OperID = GlobalData.main.loginUserID;
				GlobalData.main.SaleMaster.WDate = DateTime.Now;
				GlobalData.main.SaleMaster.UPFlag = 0;
				GlobalData.main.SaleMaster.HandOverFlag = 0;
				GlobalData.main.SaleMaster.MachNo = GlobalData.main.devicecode;
				GlobalData.main.SaleMaster.DscID = 0;
				GlobalData.main.SaleMaster.DscOperID = 0;
				GlobalData.main.SaleMaster.Discount = 0;
				GlobalData.main.SaleMaster.Status = 1;
				// The trade type value is offset by one, so an enum value of 0 stores SaleType 1.
				GlobalData.main.SaleMaster.SaleType = (int)GlobalData.main.type + 1; // 1 销售，2 退货
				//收银机单据保存输入发票状态为未打印
				GlobalData.main.SaleMaster.prnreceiptflag = -1;

				// CreateTime is set only for a sale whose ID is still 0; an existing sale keeps
				// its time.
				if (SaleMaster.ID == 0)
				{
					GlobalData.main.SaleMaster.CreateTime = DateTime.Now;
				}

				if (GlobalData.main.memberInfo != null)
				{
					GlobalData.main.SaleMaster.MemberID = GlobalData.main.memberInfo.ID;
				}

				//抹零处理
				if (GlobalData.main.SaleMaster.minsalesdiffamt != decimal.Zero)
				{
					// The rounding difference is added to the received amount, for example 99.50
					// plus 0.50 gives 100.00; for a return this total is then negated to -100.00.
					GlobalData.main.SaleMaster.RRAmt = GlobalData.main.SaleMaster.RRAmt + GlobalData.main.SaleMaster.minsalesdiffamt;
				}

				//退货处理
				if (GlobalData.main.type == tradetype.retreat)
				{
					// Returns store the master amounts as negatives; a null nullable amount stays
					// null because lifted arithmetic on null yields null.
					GlobalData.main.SaleMaster.RRAmt = GlobalData.main.SaleMaster.RRAmt * refundSign;
					GlobalData.main.SaleMaster.Amt = GlobalData.main.SaleMaster.Amt * refundSign;
					// AddAmt and minsalesdiffamt are negated directly, with the same effect as
					// refundSign.
					GlobalData.main.SaleMaster.AddAmt = GlobalData.main.SaleMaster.AddAmt * (-1);
					GlobalData.main.SaleMaster.DscAmt = GlobalData.main.SaleMaster.DscAmt * refundSign;
					GlobalData.main.SaleMaster.PresentAmt = GlobalData.main.SaleMaster.PresentAmt * refundSign;
					GlobalData.main.SaleMaster.OtherAmt = GlobalData.main.SaleMaster.OtherAmt * refundSign;
					GlobalData.main.SaleMaster.DecAmt = GlobalData.main.SaleMaster.DecAmt * refundSign;
					GlobalData.main.SaleMaster.ServiceAmt = GlobalData.main.SaleMaster.ServiceAmt * refundSign;
					GlobalData.main.SaleMaster.minsalesdiffamt = GlobalData.main.SaleMaster.minsalesdiffamt * (-1);
				}

				// When payments exist the payer is reset to the current login user ID and the pay
				// time is set; a non-numeric ID throws and is caught below, leaving PayTime unset.
				if (SalePayWayList != null && SalePayWayList.Count > 0)
				{
					GlobalData.main.SaleMaster.PayID = int.Parse(BaseService.GetLoginUserId());
					GlobalData.main.SaleMaster.PayTime = BaseService.GetNow();
				}
			}
			catch (Exception e)
			{
				// Exceptions here are only logged, so UpdatePaymentDB goes on to insert whatever
				// the master holds.
				LogHelper.NotesToFile("4未知异常" + e.ToString());
			}
		}
		#endregion
	}
}
