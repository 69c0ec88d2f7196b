/*
 * Reads and deletes sale records with Dapper, using the connection from DbUtils.getConnection. The
 * records covered are set-meal contents, payment rows, memos, to-go flow rows, grouped sale-detail
 * totals and open to-go statements. Each method gets the connection, runs its SQL, and calls
 * DbUtils.Close in a finally block, so no connection is held between calls. Exceptions are caught,
 * and all but the set-meal lookup log them with NotesService.NotesToFile. The methods that fill an
 * ObservableCollection clear it first, then add rows in query order. The grouped detail queries
 * build their filters from queryInfo and from the hand-over print settings in BaseService.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalroDex.Entity;
using Dapper;
using Newtonsoft.Json;
using System.Windows;

namespace ZalroDex.Service
{
  public partial class DbService: BaseService
    {
      /// <summary>
      /// Returns the set-meal prepare names and content for one product under one SPID, as a list
      /// of anonymous objects with PREPNAME and CONTENT, or null. ProductID is formatted into {0}
      /// and SPID into {1}, so the argument order differs from the placeholder order in the text.
      /// The left join matches only when PREPID is not 0, so rows with PREPID 0 still come back,
      /// with PREPNAME null.
      /// </summary>
      public static object dt(long ProductID, long SPID)
      {
         object data = null;
         try
         {
             string setMealSql = string.Format("select  pr.PREPNAME,sm.CONTENT from stk_setmeal_master  sm  left JOIN  stk_prepare pr on sm.PREPID!=0 and sm.PREPID=pr.PREPID where sm.SPID={1} and sm.PRODUCTID={0} ", ProductID, SPID);
             var dbConnection = DbUtils.getConnection();
             data = dbConnection.Query<dynamic>(setMealSql).Select(bdItem => new { PREPNAME = bdItem.PREPNAME, CONTENT = bdItem.CONTENT }).ToList();
             // data is typed object, so it is cast to dynamic to read Count from the list. An
             // empty result is turned into null, so callers only need a null check, not a count
             // check.
             if (((dynamic)data).Count == 0)
             {
                 data = null;
             }
         }
         catch (Exception ex)
         { }
         finally
         {
             DbUtils.Close();
         }
             return data;
      }
      /// <summary>
      /// Returns the payment lines of one sale (sale_pay_way.SMID equal to masterID), each with its
      /// pay-mode name joined from stk_pay_mode. Lines are in ID order. The result is an empty
      /// list, not null, when there are no rows or the query fails.
      /// </summary>
      public static List<salePayWayInfo> GetSalePayWayInfo(long masterID)
      {
          List<salePayWayInfo> list = new List<salePayWayInfo>();
          try
          {
              string paySql = "select pw.*,pm.PMNAME from sale_pay_way pw  join stk_pay_mode pm on pw.PMID=pm.ID  where pw.SMID=@MASTERID  order by pw.ID";
              var dbConnection = DbUtils.getConnection();
              foreach (var pay in dbConnection.Query<salePayWayInfo>(paySql, new { MASTERID = masterID }))
              {
                  list.Add(pay);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSalePayWayInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
          return list;
      }
      /// <summary>
      /// Same query as the list overload, but it fills a caller-owned collection in place. Each row
      /// also gets a 1-based Seq in ID order: three payment rows get Seq 1, 2 and 3.
      /// </summary>
      public static void GetSalePayWayInfo(long masterID, ObservableCollection<salePayWayInfo> list)
      {
          // The collection is cleared before the query runs, so on failure it is left empty or
          // holds only the rows added before the error.
          list.Clear();
          try
          {
              string paySql = "select pw.*,pm.PMNAME from sale_pay_way pw  join stk_pay_mode pm on pw.PMID=pm.ID  where pw.SMID=@MASTERID  order by pw.ID";
              var dbConnection = DbUtils.getConnection();
              int i = 1;
              foreach (var pay in dbConnection.Query<salePayWayInfo>(paySql, new { MASTERID = masterID }))
              {
                  pay.Seq = i;
                  list.Add(pay);
                  i++;
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSalePayWayInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }

      /// <summary>
      /// Returns the memo rows of one sale in SNO order. The result is an empty list on no rows or
      /// on failure.
      /// </summary>
      public static List<saleMemoInfo> GetSaleMemoInfo(long masterID)
      {
          List<saleMemoInfo> list = new List<saleMemoInfo>();
          try
          {
              string memoSql = "select pw.* from sale_memo  pw   where pw.MASTERID=@MASTERID   order by pw.SNO";
              var dbConnection = DbUtils.getConnection();
              foreach (var memo in dbConnection.Query<saleMemoInfo>(memoSql, new { MASTERID = masterID }))
              {
                  list.Add(memo);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSaleMemoInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
          return list;
      }
      /// <summary>
      /// Returns every togoflow row for one master, oldest ID first. GetToGoFlowInfo reads the same
      /// table but keeps only the newest row.
      /// </summary>
      public static List<togoflowInfo> GetSaleToGoFlowInfo(long masterID)
      {
          List<togoflowInfo> list = new List<togoflowInfo>();
          try
          {
              string flowSql = "select pw.* from togoflow  pw   where pw.MASTERID=@MASTERID   order by pw.ID";
              var dbConnection = DbUtils.getConnection();
              foreach (var flow in dbConnection.Query<togoflowInfo>(flowSql, new { MASTERID = masterID }))
              {
                  list.Add(flow);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSaleToGoFlowInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
          return list;
      }
      public static togoflowInfo GetToGoFlowInfo(long masterID)
      {
          togoflowInfo info = null;
          try
          {
              // Rows are ordered by ID descending and the loop stops after the first row, so the
              // row returned is the newest. It returns null if there
              // are no rows or the query fails.
              string flowSql = "select pw.* from togoflow  pw   where pw.MASTERID=@MASTERID   order by pw.ID desc";
              var dbConnection = DbUtils.getConnection();
              foreach (var flow in dbConnection.Query<togoflowInfo>(flowSql, new { MASTERID = masterID }))
              {
                  info = flow;
                  break;
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetToGoFlowInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
          return info;
      }
      /// <summary>
      /// Fills the collection with payment lines across many sales, filtered by the optional user
      /// and date range in info. It joins t_sale_master, not stk_salemaster as the detail queries
      /// below do.
      /// </summary>
      public static void GetSalePayWayInfo(queryInfo info, ObservableCollection<salePayWayInfo> list)
      {
          list.Clear();
          try
          {
              // WHERE 1=1 lets each optional filter be appended as a plain "and ..." clause,
              // whether or not an earlier filter was added.
              string paySql = "SELECT pw.* FROM sale_pay_way pw JOIN t_sale_master sm ON  pw.SMID=sm.ID   WHERE  1=1  ";
              // A UserID of 0 or less means all users. A blank MinDate or MaxDate leaves that end
              // of the range open.
              if (info.UserID > 0)
              {
                  paySql = paySql + " and sm.USERID=@UserID ";
              }
              if (!string.IsNullOrWhiteSpace(info.MinDate))
              {
                  paySql = paySql + "and sm.SALEDATE>=@MinDate ";
              }
              if (!string.IsNullOrWhiteSpace(info.MaxDate))
              {
                  paySql = paySql + "and sm.SALEDATE<=@MaxDate ";
              }
              var dbConnection = DbUtils.getConnection();
              // info itself is the parameter object, so Dapper binds @UserID, @MinDate and
              // @MaxDate from the queryInfo properties of the same names.
              foreach (var pay in dbConnection.Query<salePayWayInfo>(paySql, info))
              {
                  list.Add(pay);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSalePayWayInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }
      /// <summary>
      /// Sums sale detail per product and spec, counting only GoodsType '0' or '2' and skipping
      /// sales whose master Status is '2'. Rows go into the caller's collection.
      /// </summary>
      public static void GetRetireDetailGroupList(queryInfo info, ObservableCollection<saleDetailInfo> list)
      {
          list.Clear();
          try
          {
              // Multiplying by 1.0 makes the sums non-integer even when the columns hold whole
              // numbers: Qty values 2 and 3 sum to 5.0. UUID joins the two group keys, so product
              // 15 with spec 3 gives "15-3".
              string detailSql = "SELECT CONCAT(sd.PRODUCTID,'-',sd.PRODUCTSPECID) UUID,sd.PRODUCTID,sd.PRODUCTNAME,sd.PRODUCTSPECID,sd.SPECNAME,sd.SALEPRICE,sd.VIPPRICE,sd.PURINPRICE,sum(sd.Qty * 1.0) Qty,sum(sd.Amt * 1.0) Amt,sum(sd.AddAmt * 1.0) AddAmt,sum(sd.RRAmt * 1.0) RRAmt,sd.UNIT,sd.TypeID ";
              // Suspended-order amount per product and spec, summed as SUBAMT minus ZERAMT over hang
              // orders with STATUS other than '1' that belong to the same branch, shop, user and
              // modifying user as the sale. Here it is not wrapped in IFNULL, so it is NULL when
              // nothing matches, unlike the sibling queries.
              detailSql = detailSql + ",(select sum(h.SUBAMT-h.ZERAMT) from hang_order_detail h where h.PRODUCTID=sd.PRODUCTID and h.PRODUCTSPECID=sd.PRODUCTSPECID and h.MASTERID IN  (  SELECT ID FROM hang_order  WHERE BRANCHID=sm.BRANCHID and SHOPID=sm.SHOPID and USERID=sm.USERID and MODUSER=sm.MODUSER and STATUS!='1') ) HANG_SUBAMT,((sm.PAYAMT-sm.FLAGAMT)/sm.IGNOREPAY) PAY_Percent ";//挂单金额
              // Columns such as SALEPRICE, UNIT and PAY_Percent are not in GROUP BY, so each
              // grouped row carries the values the database returns for one row of its group. As
              // an example of PAY_Percent, PAYAMT 100, FLAGAMT 10 and IGNOREPAY 90 give 1.
              detailSql = detailSql + "FROM sale_detail sd join stk_salemaster sm on sd.MASTERID=sm.ID where  ( GoodsType='0' OR GoodsType='2')  AND sm.Status!='2'";
              if (info.UserID > 0)
              {
                  detailSql = detailSql + " and sm.USERID=@UserID ";
              }
              if (!string.IsNullOrWhiteSpace(info.MinDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE>=@MinDate ";
              }
              if (!string.IsNullOrWhiteSpace(info.MaxDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE<=@MaxDate ";
              }
              // The optional filters end with a trailing space, and GROUP BY is added after all of
              // them so that it closes the statement.
              detailSql = detailSql + "GROUP BY sd.PRODUCTID,sd.PRODUCTSPECID";
              var dbConnection = DbUtils.getConnection();
              foreach (var detail in dbConnection.Query<saleDetailInfo>(detailSql, info))
              {
                  list.Add(detail);
              }
              // The sort is only run when rows exist, which skips the helper call for an empty
              // result.
              if (list.Count > 0)
              {
                  // This sorts by Type and writes the result back into the same collection through
                  // the ToObservableCollection helper. Like its siblings other than
                  // GetSaleDetailListOrderByType, this query selects no TYPE column, so Type keeps
                  // its default here.
                  list.OrderBy(p => p.Type).ToList().ToObservableCollection(list);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetRetireDetailGroupList ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }
      /// <summary>
      /// Same per-product, per-spec totals as the retire list, but for every GoodsType. HANG_SUBAMT
      /// is wrapped in IFNULL, so products with no matching hang orders get 0.
      /// </summary>
      public static void GetSaleDetailGroupList(queryInfo info, ObservableCollection<saleDetailInfo> list)
      {
          list.Clear();
          try
          {
              string detailSql = "SELECT CONCAT(sd.PRODUCTID,'-',sd.PRODUCTSPECID) UUID,sd.PRODUCTID,sd.PRODUCTNAME,sd.PRODUCTSPECID,sd.SPECNAME,sd.SALEPRICE,sd.VIPPRICE,sd.PURINPRICE,sum(sd.Qty * 1.0) Qty,sum(sd.Amt * 1.0) Amt,sum(sd.AddAmt * 1.0) AddAmt,sum(sd.RRAmt * 1.0) RRAmt,sd.UNIT,sd.TypeID ";
              detailSql = detailSql + ",IFNULL((select sum(h.SUBAMT-h.ZERAMT) from hang_order_detail h where h.PRODUCTID=sd.PRODUCTID and h.PRODUCTSPECID=sd.PRODUCTSPECID and h.MASTERID IN  (  SELECT ID FROM hang_order  WHERE BRANCHID=sm.BRANCHID and SHOPID=sm.SHOPID and USERID=sm.USERID and MODUSER=sm.MODUSER and STATUS!='1')),0) HANG_SUBAMT,((sm.PAYAMT-sm.FLAGAMT)/sm.IGNOREPAY) PAY_Percent ";//挂单金额
              detailSql = detailSql + "FROM sale_detail sd join stk_salemaster sm on sd.MASTERID=sm.ID where sm.Status!='2'";
              if (info.UserID > 0)
              {
                  detailSql = detailSql + " and sm.USERID=@UserID ";
              }
              if (!string.IsNullOrWhiteSpace(info.MinDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE>=@MinDate ";
              }
              if (!string.IsNullOrWhiteSpace(info.MaxDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE<=@MaxDate ";
              }
              //是否显示上次餐单
              if ( !BaseService.GetHandOverPrintALLProductFlag().Equals(Constants.Normal))
              {
                  // The master ID is concatenated into the SQL text rather than bound as a
                  // parameter. The trailing space keeps it apart from the GROUP BY that follows.
                  detailSql = detailSql + "and sm.ID>" + BaseService.GetHandOverPrintMasterID().ToString() + " ";
              }
              detailSql = detailSql + "GROUP BY sd.PRODUCTID,sd.PRODUCTSPECID";
              var dbConnection = DbUtils.getConnection();
              foreach (var detail in dbConnection.Query<saleDetailInfo>(detailSql, info))
              {
                  list.Add(detail);
              }
              if (list.Count > 0)
              {
                  list.OrderBy(p => p.Type).ToList().ToObservableCollection(list);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSaleDetailGroupList ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }

      /// <summary>
      /// Like GetSaleDetailGroupList, but it also selects sd.TYPE so that Type is filled, and the
      /// SQL sorts by TYPE descending. The in-memory sort below is ascending by Type and then goes
      /// through ToObservableCollection. The final order of list is therefore whatever that helper
      /// leaves.
      /// </summary>
      public static void GetSaleDetailListOrderByType(queryInfo info, ObservableCollection<saleDetailInfo> list)
      {
          list.Clear();
          try
          {
              string detailSql = "SELECT CONCAT(sd.PRODUCTID,'-',sd.PRODUCTSPECID) UUID,sd.PRODUCTID,sd.PRODUCTNAME,sd.PRODUCTSPECID,sd.SPECNAME,sd.SALEPRICE,sd.VIPPRICE,sd.PURINPRICE,sum(sd.Qty * 1.0) Qty,sum(sd.Amt * 1.0) Amt,sum(sd.AddAmt * 1.0) AddAmt,sum(sd.RRAmt * 1.0) RRAmt,sd.UNIT,sd.TYPE,sd.TypeID ";
              detailSql = detailSql + ",IFNULL((select sum(h.SUBAMT-h.ZERAMT) from hang_order_detail h where h.PRODUCTID=sd.PRODUCTID and h.PRODUCTSPECID=sd.PRODUCTSPECID and h.MASTERID IN  (  SELECT ID FROM hang_order  WHERE BRANCHID=sm.BRANCHID and SHOPID=sm.SHOPID and USERID=sm.USERID and MODUSER=sm.MODUSER and STATUS!='1')),0) HANG_SUBAMT,((sm.PAYAMT-sm.FLAGAMT)/sm.IGNOREPAY) PAY_Percent ";//挂单金额
              detailSql = detailSql + "FROM sale_detail sd join stk_salemaster sm on sd.MASTERID=sm.ID where sm.Status!='2'";
              if (info.UserID > 0)
              {
                  detailSql = detailSql + " and sm.USERID=@UserID ";
              }
              if (!string.IsNullOrWhiteSpace(info.MinDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE>=@MinDate ";
              }
              if (!string.IsNullOrWhiteSpace(info.MaxDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE<=@MaxDate ";
              }
              //是否显示上次餐单
              if (!BaseService.GetHandOverPrintALLProductFlag().Equals(Constants.Normal))
              {
                  // Here the hand-over setting narrows which products appear, not which sales are
                  // summed. A product sold after the stored master ID is listed with its totals
                  // over every sale that passes the other filters. The closing parenthesis needs
                  // no space before GROUP BY.
                  detailSql = detailSql + "AND PRODUCTID in(SELECT PRODUCTID FROM sale_detail WHERE MASTERID>" + BaseService.GetHandOverPrintMasterID().ToString() + ")";
              }
              detailSql = detailSql + "GROUP BY sd.PRODUCTID,sd.PRODUCTSPECID ORDER BY TYPE DESC";
              var dbConnection = DbUtils.getConnection();
              foreach (var detail in dbConnection.Query<saleDetailInfo>(detailSql, info))
              {
                  list.Add(detail);
              }
              if(list.Count>0)
              {
                  list.OrderBy(p => p.Type).ToList().ToObservableCollection(list);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSaleDetailListOrderByType ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }
      /// <summary>
      /// Totals per product and spec like the others. Here the hand-over restriction uses the type
      /// flag and keeps only the TYPE values that occur in sale_detail rows after the stored master
      /// ID.
      /// </summary>
      public static void GetSaleDetailGroupListByType(queryInfo info, ObservableCollection<saleDetailInfo> list)
      {
          list.Clear();
          try
          {
              string detailSql = "SELECT CONCAT(sd.PRODUCTID,'-',sd.PRODUCTSPECID) UUID,sd.PRODUCTID,sd.PRODUCTNAME,sd.PRODUCTSPECID,sd.SPECNAME,sd.SALEPRICE,sd.VIPPRICE,sd.PURINPRICE,sum(sd.Qty * 1.0) Qty,sum(sd.Amt * 1.0) Amt,sum(sd.AddAmt * 1.0) AddAmt,sum(sd.RRAmt * 1.0) RRAmt,sd.UNIT,sd.TypeID ";
              detailSql = detailSql + ",IFNULL((select sum(h.SUBAMT-h.ZERAMT) from hang_order_detail h where h.PRODUCTID=sd.PRODUCTID and h.PRODUCTSPECID=sd.PRODUCTSPECID and h.MASTERID IN  (  SELECT ID FROM hang_order  WHERE BRANCHID=sm.BRANCHID and SHOPID=sm.SHOPID and USERID=sm.USERID and MODUSER=sm.MODUSER and STATUS!='1')),0) HANG_SUBAMT,((sm.PAYAMT-sm.FLAGAMT)/sm.IGNOREPAY) PAY_Percent ";//挂单金额
              detailSql = detailSql + "FROM sale_detail sd join stk_salemaster sm on sd.MASTERID=sm.ID where sm.Status!='2'";
              //是否显示上次餐单
              if (!BaseService.GetHandOverPrintALLTypeFlag().Equals(Constants.Normal))
              {
                  // This filter is appended before the user and date filters. It ends with a space
                  // so that the next "and" clause is not joined to the closing parenthesis.
                  detailSql = detailSql + "AND TYPE in(SELECT TYPE FROM sale_detail WHERE MASTERID>" + BaseService.GetHandOverPrintMasterID().ToString() + ") ";
              }
              if (info.UserID > 0)
              {
                  detailSql = detailSql + " and sm.USERID=@UserID ";
              }
              if (!string.IsNullOrWhiteSpace(info.MinDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE>=@MinDate ";
              }
              if (!string.IsNullOrWhiteSpace(info.MaxDate))
              {
                  detailSql = detailSql + "and sm.SALEDATE<=@MaxDate ";
              }
              // The leading space separates GROUP BY from the last date filter, or from the Status
              // clause when no filters were added.
              detailSql = detailSql + " GROUP BY sd.PRODUCTID,sd.PRODUCTSPECID";
              var dbConnection = DbUtils.getConnection();
              foreach (var detail in dbConnection.Query<saleDetailInfo>(detailSql, info))
              {
                  list.Add(detail);
              }
              if (list.Count > 0)
              {
                  list.OrderBy(p => p.Type).ToList().ToObservableCollection(list);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetSaleDetailGroupListByType ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }
      /// <summary>
      /// Deletes one sale by ID in this order: detail rows, style rows, payment lines, the master
      /// row, then memos. The statements run one by one without a transaction. If one throws, the
      /// later deletes do not run, the earlier ones stay applied, and only the message is logged.
      /// </summary>
      public static void DeleteSaleInfo(long ID)
      {
          try
          {
              string detailSql = "DELETE FROM sale_detail WHERE MASTERID=@ID";
              var dbConnection = DbUtils.getConnection();
              // Dapper's Query is used to execute the DELETE. Its result is not read, so only the
              // statement's side effect matters.
              dbConnection.Query(detailSql, new { ID = ID });
              string styleSql = "DELETE FROM sale_style WHERE MASTERID=@MASTERID";
              dbConnection.Query(styleSql, new { MASTERID = ID });
              string payWaySql = "DELETE FROM sale_pay_way WHERE SMID=@MASTERID";
              dbConnection.Query(payWaySql, new { MASTERID = ID });
              string saleSql = "DELETE FROM t_sale_master WHERE ID=@MASTERID";
              dbConnection.Query(saleSql, new { MASTERID = ID });
              string memoSql = "DELETE FROM sale_memo WHERE MASTERID=@MASTERID";
              dbConnection.Query(memoSql, new { MASTERID = ID });
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => DeleteSaleInfo ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }
      /// <summary>
      /// Fills the collection with the to-go statement rows for one shop whose STATUS is '0'.
      /// Columns are mapped onto userInfo by name, so only the columns whose names match userInfo
      /// properties are filled.
      /// </summary>
      public static void GetToGoUserList(long sid, ObservableCollection<userInfo> toGoUserList)
      {
          // The collection is cleared first, so a failed query leaves it empty or partly filled,
          // and the error is logged.
          toGoUserList.Clear();
          try
          {
              string flowSql = "SELECT * FROM togo_flow_statement where STATUS='0' and SHOPID=@ShopID";
              var dbConnection = DbUtils.getConnection();
              foreach (var user in dbConnection.Query<userInfo>(flowSql,new { ShopID=sid }))
              {
                  toGoUserList.Add(user);
              }
          }
          catch (Exception ex)
          {
              NotesService.NotesToFile("DbService => GetToGoUserList ：" + ex.Message);
          }
          finally
          {
              DbUtils.Close();
          }
      }
    }
}
