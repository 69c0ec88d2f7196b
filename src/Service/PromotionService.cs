/*
 * Reads and writes promotion rows in a local SQLite database through Dapper: special prices
 * (prodSpecPrice), promotion masters and details, and full-cut rules (fullCutInfo). Each method
 * that reaches the database gets its connection from DbUtils.getConnection, logs any exception
 * through LogHelper instead of rethrowing, and calls DbUtils.Close in finally. On failure, callers
 * therefore see an empty or partial list, null, or 0. The list readers clear the given collection
 * and renumber Seq from 1 in result order. The Check methods match the current store (Signin.SID),
 * the head-office id (Signin.BDS_SID) and the current time to pick a single rule.
 */
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;

namespace ZalroDex.Service
{
    public class PromotionService : BaseService
    {
		public static void GetSpecPriceList(queryInfo info, ObservableCollection<prodSpecPriceInfo> list)
		{
			// The list is cleared before the try, so if the query fails the caller sees an empty
			// list, or a partial one if it fails during reading.
			list.Clear();
			try
			{
				string sql = "select * from prodSpecPrice where 1=1 ";
				// When the signed-in store differs from the head-office id, only that store's rows
				// are shown; at head office every store's rows are returned.
				if (Signin.SID != Signin.BDS_SID)
				{
					sql = sql + " and customerID=" + Signin.SID;
				}
				if (!string.IsNullOrWhiteSpace(info.Note))
				{
					sql += " and (prodName like '%'||@Note||'%' or specCode like '%'||@Note||'%' or specName like '%'||@Note||'%' )";
				}
				// TypeFlag -1 applies no filter, 2 keeps enabled rows, and any other value keeps
				// disabled rows. ifnull treats a null EnableFlag as enabled, so such a row is
				// listed under 2.
				if (info.TypeFlag != -1)
				{
					if (info.TypeFlag == 2)
					{
						sql += " and ifnull(EnableFlag,1)=1 ";
					}
					else
					{
						sql += " and ifnull(EnableFlag,1)=0 ";
					}
				}
				sql += " order by seq";
				SQLiteConnection connection = DbUtils.getConnection();
				// Seq is overwritten with display position, ignoring the stored value: three rows
				// come back numbered 1, 2, 3 in seq order.
				int seq = 1;
				foreach (prodSpecPriceInfo item in connection.Query<prodSpecPriceInfo>(sql, info, null, true, null, null))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetSpecPriceList:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}

		/// <summary>
		/// Loads the head-office special-price rows that share one flowno, ordered by Note, and
		/// renumbers Seq from 1.
		/// </summary>
		public static void GetSpecPriceList(string flowno, ObservableCollection<prodSpecPriceInfo> list)
		{
			list.Clear();
			try
			{
				string sql = "select * from prodSpecPrice where customerid =" + Signin.BDS_SID.ToString() + " and flowno=@flowno order by Note";
				SQLiteConnection connection = DbUtils.getConnection();
				int seq = 1;
				foreach (prodSpecPriceInfo item in connection.Query<prodSpecPriceInfo>(sql, new { flowno }))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetSpecPriceList:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}
		/// <summary>
		/// Upserts each row one statement at a time; when a unique key conflicts, INSERT OR REPLACE
		/// deletes the old row and inserts the new one. No transaction wraps the loop, so if a row
		/// fails, the rows before it stay written and the rest are skipped.
		/// </summary>
		public static void UpdateSpecPriceInfo(List<prodSpecPriceInfo> list)
		{
			try
			{
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (prodSpecPriceInfo item in list)
				{
					connection.Execute("INSERT OR REPLACE INTO prodSpecPrice(ID,customerID,seq,prodID,specID,operID,operDate,specCode,isSell,sequence,\r\n                              prodCode,qty,price,unitID,note,prodName,specName,flowno,unitname,EnableFlag,start_date,end_date,weeks,GroupCode,pricettl,SGroup,UpdateTime) \r\n                          VALUES(@ID,@customerID,@seq,@prodID,@specID,@operID,@operDate,@specCode,@isSell,@sequence,@prodCode,@qty,@price,@unitID,@note,\r\n                                @prodName,@specName,@flowno,@unitname,@EnableFlag,@start_date,@end_date,@weeks,@GroupCode,@pricettl,@SGroup,@UpdateTime)", item, null, null, null);
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("UpdateSpecPriceInfo:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}

		/// <summary>
		/// Replaces the bill item's price with the matching special price and flags it; a null item
		/// is ignored.
		/// </summary>
		public static void CheckSpecPrice(billItemInfo item)
		{
			if (item == null)
			{
				return;
			}
			prodSpecPriceInfo prodSpecPriceInfo = null;
			// DayOfWeek formatted with "d" gives 0 for Sunday through 6 for Saturday, so weekDay
			// runs 1 to 7. For example, Wednesday gives 3 + 1 = 4.
			int weekDay = Convert.ToInt32(GetNow().DayOfWeek.ToString("d")) + 1;
			try
			{
				// weeks is matched as a substring, so weeks "67" applies on Friday (6) and
				// Saturday (7). Here a null EnableFlag counts as disabled, unlike the list filter
				// above. Among several matches, the lowest sequence wins, then the latest
				// operdate.
				string sql = "select * from prodSpecPrice where 1=1 " + " and prodID=" + item.ID.ToString() + " and specID=" + item.SpecID.ToString() + " and customerID=" + Signin.BDS_SID.ToString() + " and SID=" + Signin.SID.ToString() + " and ifnull(EnableFlag,0)=1" + " and (@now>=start_date and @now<=end_date)" + " and weeks like '%'||" + weekDay.ToString() + "||'%'" + " order by sequence,operdate desc limit 1";
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (prodSpecPriceInfo row in connection.Query<prodSpecPriceInfo>(sql, new { now = GetNow() }))
				{
					prodSpecPriceInfo = row;
					break;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("CheckSpecPrice:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
			// With no match, or when the query fails, the item is left untouched, including its
			// SpecpriceFlag and GoodsPrice.
			if (prodSpecPriceInfo != null)
			{
				item.SpecpriceFlag = 1;
				item.GoodsPrice = prodSpecPriceInfo.Price;
			}
		}
		/// <summary>
		/// Same filtering and numbering as the special-price list, but Note searches prodName,
		/// prodCode and prodNote.
		/// </summary>
		public static void GetPromMasterList(queryInfo info, ObservableCollection<prodPromotionMasterInfo> list)
		{
			list.Clear();
			try
			{
				string sql = "select * from prodPromotionMaster where 1=1 ";
				if (Signin.SID != Signin.BDS_SID)
				{
					sql = sql + " and customerID=" + Signin.SID;
				}
				if (!string.IsNullOrWhiteSpace(info.Note))
				{
					sql += " and (prodName like '%'||@Note||'%' or prodCode like '%'||@Note||'%' or prodNote like '%'||@Note||'%' )";
				}
				if (info.TypeFlag != -1)
				{
					if (info.TypeFlag == 2)
					{
						sql += " and ifnull(EnableFlag,1)=1 ";
					}
					else
					{
						sql += " and ifnull(EnableFlag,1)=0 ";
					}
				}
				sql += " order by seq";
				SQLiteConnection connection = DbUtils.getConnection();
				int seq = 1;
				foreach (prodPromotionMasterInfo item in connection.Query<prodPromotionMasterInfo>(sql, info, null, true, null, null))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetPromList:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}

		/// <summary>
		/// The query has no order by, so rows and their Seq numbers follow whatever order SQLite
		/// returns.
		/// </summary>
		public static void GetPromDetailList(long masterid, ObservableCollection<prodPromotionDetailInfo> list)
		{
			list.Clear();
			try
			{
				string sql = "select * from prodPromotionDetail where masterID=" + masterid;
				SQLiteConnection connection = DbUtils.getConnection();
				int seq = 1;
				foreach (prodPromotionDetailInfo item in connection.Query<prodPromotionDetailInfo>(sql))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetPromDetailList:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}
        /// <summary>
        /// Same query as the overload above, but returns a new list; on failure it is empty or
        /// holds the rows read before the error.
        /// </summary>
        public static List<prodPromotionDetailInfo> GetPromDetailList(long masterid)
        {
            List<prodPromotionDetailInfo> list = new List<prodPromotionDetailInfo>();
            try
            {
                string sql = "select * from prodPromotionDetail where masterID=" + masterid;
                SQLiteConnection connection = DbUtils.getConnection();
                int seq = 1;
                foreach (prodPromotionDetailInfo item in connection.Query<prodPromotionDetailInfo>(sql))
                {
                    item.Seq = seq;
                    list.Add(item);
                    seq++;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetPromDetailList:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }

        /// <summary>
        /// Keeps only detail rows whose activeProdID and activeSpecID are null or 0 and whose prize
        /// is above 0.
        /// </summary>
        public static void GetPromDetailListByType(long masterid, ObservableCollection<prodPromotionDetailInfo> list)
		{
			list.Clear();
			try
			{
				string sql = "select * from prodPromotionDetail where ifnull(activeProdID,0)=0 and ifnull(activeSpecID,0)=0 and prize >0 and masterid=" + masterid;
				SQLiteConnection connection = DbUtils.getConnection();
				int seq = 1;
				foreach (prodPromotionDetailInfo item in connection.Query<prodPromotionDetailInfo>(sql))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetPromDetailListByType:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}
        /// <summary>
        /// List-returning form of the filter above; the result is empty if the query fails.
        /// </summary>
        public static List<prodPromotionDetailInfo> GetPromDetailListByType(long masterid)
        {
            List<prodPromotionDetailInfo> list = new List<prodPromotionDetailInfo>();
            try
			{
				string sql = "select * from prodPromotionDetail where ifnull(activeProdID,0)=0 and ifnull(activeSpecID,0)=0 and prize >0 and masterid=" + masterid;
				SQLiteConnection connection = DbUtils.getConnection();
				int seq = 1;
				foreach (prodPromotionDetailInfo item in connection.Query<prodPromotionDetailInfo>(sql))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetPromDetailListByType:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
			return list;
        }

        /// <summary>
        /// Upserts master rows by unique key; an empty list opens and closes the connection without
        /// writing.
        /// </summary>
        public static void UpdatePromMasterInfo(List<prodPromotionMasterInfo> list)
		{
			try
			{
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (prodPromotionMasterInfo item in list)
				{
					connection.Execute("INSERT OR REPLACE INTO prodPromotionMaster(ID,SID,SPID,ScopeSID,ProductID,SpecID,Qty,AddPrice,Type,LimitType,LimitQty,Customer,MemberTypeID,\r\n                            StartDate,EndDate,StartTime,EndTime,OperID,Status,CreateTime,UpdateTime,AppUpdateFlag,Seq,ProductCode,ProductName)\r\n                          VALUES(@ID,@SID,@SPID,@ScopeSID,@ProductID,@SpecID,@Qty,@AddPrice,@Type,@LimitType,@LimitQty,@Customer,@MemberTypeID,\r\n                                @StartDate,@EndDate,@StartTime,@EndTime,@OperID,@Status,@CreateTime,@UpdateTime,@AppUpdateFlag,@Seq,@ProductCode,@ProductName)", item, null, null, null);
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("UpdatePromMasterInfo:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}
		/// <summary>
		/// Replaces a master's detail set: every existing detail of the first item's MasterID is
		/// deleted, then each item is inserted. Every item is therefore expected to share that
		/// MasterID. An empty list returns early and keeps the stored rows.
		/// </summary>
		public static void UpdatePromDetailInfo(List<prodPromotionDetailInfo> list)
		{
			if (list.Count <= 0)
			{
				return;
			}
			try
			{
				SQLiteConnection connection = DbUtils.getConnection();
				// The delete and the inserts run without a transaction, so an error part way
				// leaves only the rows inserted before it.
				connection.Execute("delete from prodPromotionDetail where masterid=" + list[0].MasterID.ToString(), null, null, null, null);
				foreach (prodPromotionDetailInfo item in list)
				{
					connection.Execute("INSERT OR REPLACE INTO prodPromotionDetail(ID,Seq,MasterID,ProductID,SpecID,Qty,Status,UpdateTime,AppUpdateFlag,Code,Name)\r\n                          VALUES(@ID,@Seq,@MasterID,@ProductID,@SpecID,@Qty,@Status,@UpdateTime,@AppUpdateFlag,@Code,@Name)", item, null, null, null);
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("UpdatePromDetailInfo:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}

		/// <summary>
		/// Returns the master with this id, or null when none exists or the query fails.
		/// </summary>
		public static prodPromotionMasterInfo GetProdPromMasterInfo(long id)
		{
			prodPromotionMasterInfo result = null;
			try
			{
				string sql = "select * from prodPromotionMaster where id=" + id.ToString();
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (prodPromotionMasterInfo item in connection.Query<prodPromotionMasterInfo>(sql))
				{
					result = item;
					break;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetProdPromMasterInfo" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
			return result;
		}
		/// <summary>
		/// Returns the first enabled master with isfullamt 2 for this product variant and store whose
		/// date window holds now, or null if none matches or the query fails.
		/// </summary>
		public static prodPromotionMasterInfo CheckX2X(long producid, int specid, decimal qty)
		{
			prodPromotionMasterInfo result = null;
			try
			{
				// enableFlag must equal 1 exactly, so a null value is excluded. between includes
				// both start_date and end_date. With several matches and no order by, SQLite
				// decides which row comes first.
				string sql = "select * from prodPromotionMaster where ifnull(isfullamt,0)=2 and enableFlag=1 and (prodID=" + producid.ToString() + " and specID=" + specid.ToString() + " and customerID=" + Signin.BDS_SID.ToString() + " and SID=" + Signin.SID.ToString() + " and (@now between start_date and end_date))";
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (prodPromotionMasterInfo item in connection.Query<prodPromotionMasterInfo>(sql, new { now = DateTime.Now }))
				{
					result = item;
					break;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("CheckX2X:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
			return result;
		}

		/// <summary>
		/// Lists the head-office full-cut rules, narrowed to the current store when it is not head
		/// office, and numbers Seq from 1 in seq order.
		/// </summary>
		public static void GetFullCutList(ObservableCollection<fullCutInfo> list, string IsfullamtDesc = null)
		{
			list.Clear();
			try
			{
				string sql = "select * from fullCutInfo where SPID =" + Signin.BDS_SID.ToString();
				if (Signin.SID != Signin.BDS_SID)
				{
					sql = sql + " and SID =" + Signin.SID.ToString();
				}
				sql += " order by seq";
				SQLiteConnection connection = DbUtils.getConnection();
				int seq = 1;
				foreach (fullCutInfo item in connection.Query<fullCutInfo>(sql))
				{
					item.Seq = seq;
					list.Add(item);
					seq++;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetFullCutList:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}

		/// <summary>
		/// Upserts full-cut rules one at a time; an empty list returns before opening a connection.
		/// </summary>
		public static void UpdateFullCutInfo(List<fullCutInfo> list)
		{
			if (list.Count <= 0)
			{
				return;
			}
			try
			{
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (fullCutInfo item in list)
				{
					connection.Execute("INSERT OR REPLACE INTO fullCutInfo(ID,SID,SPID,ScopeSID,FullAmt,CutAmt,StopFlag,Status,CreateTime,UpdateTime,AppUpdateFlag,Seq,UpdateID,promnotjoin,specialjoin)\r\n                    VALUES(@ID,@SID,@SPID,@ScopeSID,@FullAmt,@CutAmt,@StopFlag,@Status,@CreateTime,@UpdateTime,@AppUpdateFlag,@Seq,@UpdateID,@promnotjoin,@specialjoin)", item, null, null, null);
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("UpdateFullCutInfo:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
		}
		/// <summary>
		/// Returns the cut amount of the highest downloaded rule (fullCutInfo) whose FullAmt the
		/// bill total left after promotion and special-price amounts reaches. Returns 0 when no
		/// rule matches or the query fails.
		/// </summary>
		public static decimal CheckFullCut(decimal chkAmount, decimal specAmount, decimal promAmount)
		{
			// Stays 0 when no rule's threshold is reached.
			decimal result = default(decimal);
			// Builds the net amount as SQL arithmetic text for SQLite to evaluate. For example,
			// chkAmount 100, promAmount 10 and specAmount 5 give "100 - 10 -  5 ", which is 85.
			// Given rules FullAmt 50/CutAmt 5 and FullAmt 80/CutAmt 10, both are reached, the
			// descending order puts 80 first, and the method returns 10.
			string netAmountExpr = chkAmount.ToString();
			netAmountExpr = netAmountExpr + " - " + promAmount.ToString() + " - ";
			netAmountExpr = netAmountExpr + " " + specAmount.ToString() + " ";
			try
			{
				// Only the first matching row is used: the highest threshold reached.
				string sql = "select * from fullCutInfo where SPID =" + Signin.BDS_SID.ToString() + " and SID =" + Signin.SID.ToString() + " and (" + netAmountExpr + ") >= FullAmt order by FullAmt desc";
				SQLiteConnection connection = DbUtils.getConnection();
				foreach (fullCutInfo item in connection.Query<fullCutInfo>(sql))
				{
					result = item.CutAmt;
					break;
				}
			}
			catch (Exception ex)
			{
				LogHelper.NotesToFile("GetFullCutList:" + ex.Message);
			}
			finally
			{
				DbUtils.Close();
			}
			return result;
		}
	}
}
