/*
 * Builds the rows and totals for the report screens: sale detail and summary, refunds, payment
 * flow and its summary, shift hand-overs, member coin history, member-machine print logs and
 * service charges. Most methods clear the caller's ObservableCollection and append SQL conditions
 * only for the queryInfo fields that are set. They then run the query through Dapper on the
 * connection from DbUtils.getConnection, number the rows from 1 in Seq and call DbUtils.Close in a
 * finally block. The same queryInfo object is passed as the parameter object, so @MinDate,
 * @MaxDate, @Note, @TypeID, @OperID and @SelectID bind from its properties by name. The two member
 * reports instead parse JSON returned by VipCloudRequest.CoinHistory, and error handling differs
 * from method to method.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using ZalroDex.Entity;
using ZalroDex.Controls;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Utils;

namespace ZalroDex.Service
{
    /// <summary>
    /// 报表相关方法
    /// </summary>
    public class ReportDBService : BaseService
    {
        /// <summary>
        /// 查询零售查询数据
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static reportSaleInfo GenSaleReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            // The list is cleared before the try, so a query that throws before returning rows
            // leaves it empty, and the returned Sum keeps its initial totals.
            list.Clear();
            // Sum collects the totals of all grouped rows and is returned to the caller even when
            // the query fails.
            reportSaleInfo Sum = new reportSaleInfo();
            try
            {
                // where filters the outer vipintegrallog rows, and wherex filters the IN subquery
                // over bills joined to their vipintegrallogdt lines. Both start with 1=1 so each
                // optional term can be appended as " and ...". The subquery's b.CloudFlag = 0
                // fails for a bill with no detail line, so only bills with at least one such line
                // remain.
                string where = "where 1=1 and I.CloudFlag = 0 ";
                string wherex = "where 1=1 and b.CloudFlag = 0 and a.CloudFlag = 0 ";

                // A blank or whitespace MinDate adds no lower bound; the property is still bound
                // but goes unused.
                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    where = where + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                    // Inside the subquery this term reads I.CreateTime, the outer row, not
                    // a.CreateTime, so the subquery is correlated with the outer query. Both
                    // bounds are inclusive and are compared after datetime() normalises both
                    // sides.
                    wherex = wherex + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    where = where + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                    wherex = wherex + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                }
                // A TypeID of 0 or less means all types. 999 (bulk) keeps the bills with a weighed
                // dish (EditNumFlag 1) and touches only the outer filter.
                if (info.TypeID > 0)
                {
                    if (info.TypeID == 999)
                    {
                        where = where + " and I.ID IN (SELECT Z.MasterID FROM sale_detail Z WHERE Z.EditNumFlag=1)";
                    }
                    else
                    {
                        where = where + " and I.Code IN (SELECT Code FROM vipintegrallogdt WHERE ScoreTypeLogID=@TypeID)";
                        // Any positive TypeID other than 999 limits both the outer rows and the
                        // subquery to bills with a detail line of that score type.
                        wherex = wherex + " and b.ScoreTypeLogID=@TypeID";
                    }
   
                }
                // Note matches as a substring of the bill code, the parent code or the VIP id.
                // IFNULL turns a missing VipID into 0, so a Note of "0" also matches bills without
                // a member.
                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    where = where + " and (I.Code LIKE '%'||@Note||'%' OR I.ParentCode LIKE '%'||@Note||'%' OR IFNULL(I.VipID,0)  LIKE '%'||@Note||'%' )";
                    wherex = wherex + " and (a.Code LIKE '%'||@Note||'%' OR a.ParentCode LIKE '%'||@Note||'%' OR IFNULL(a.VipID,0)  LIKE '%'||@Note||'%' )";
                }
                // PresentFlag 1 drops rows whose ItemProperty is 2, the rows that PresentQty and
                // PresentAmt below draw from. A null ItemProperty counts as 0 and stays.
                if (info.PresentFlag == 1)
                {
                    where = where + " and IFNULL(I.ItemProperty,0)<>2 ";
                    wherex = wherex + " and IFNULL(I.ItemProperty,0)<>2 ";
                }
                // C supplies the score type name, and D, matched on PickedQty against
                // pickinghistory.ID, supplies PaymodeValue. OtherAmt then becomes 'card' when
                // TicketDecAmt is positive, and '现金' when PaymodeValue is null, empty or the text
                // 'null'. Otherwise it is PaymodeValue itself, and the outer query reads it as
                // PayName.
                string join =
                    " LEFT OUTER JOIN sconfig C ON I.ScoreTypeLogID = C.ID " +
                    " LEFT OUTER JOIN pickinghistory D ON  I.PickedQty=D.ID ";

                // SaleType is '1' when ParentCode is empty and RealQty is not negative. It is '3'
                // when ParentCode is empty with a negative RealQty, or when ParentCode differs
                // from Code, and 2 when ParentCode equals Code; for example, ParentCode '' with
                // RealQty -1 gives '3'. AddAmt takes PiAmount only when optionvalue contains the
                // literal text '_pi1', because escape '@' makes '@_' match an underscore and not
                // any character: 'x_pi1' matches, 'xapi1' does not. SaleDate is the first 10
                // characters of CreateTime.
                string sqlmain = " SELECT " +
                                                   "  I.CodeType, " +
                                                   "  I.Code, " +
                                                   "  I.ParentCode, " +
                                                   "  Jqty AS Qty ," +
                                                   "  IFNULL(case when I.ItemProperty=2 then Jqty else 0 end,0) as PresentQty, " +
                                                   "  RealAmt as  RRAmt, " +
                                                   "  Amt as Amt, " +
                                                   "  DscAmt as DscAmt, " +
                                                   "  CASE WHEN I.ItemProperty=2 THEN Amt ELSE 0 END AS PresentAmt, " +
                                                   "  (case when IFNULL(I.TicketDecAmt,0)>0 then 'card' " +
                                                   "  when D.PaymodeValue is null then '现金' " +
                                                   "  when D.PaymodeValue='' then '现金' " +
                                                   "  when D.PaymodeValue='null' then '现金' " +
                                                   "  else D.PaymodeValue end) as OtherAmt, " +   
                                                   "  IFNULL(I.TicketDecAmt,0) AS DecAmt, " +
                                                   " (case when C.optionvalue like '%@_pi1%' escape '@'  then IFNULL(i.PiAmount,0) else 0 end) as AddAmt," +    
                                                  "  I.ID, " +
                                                   "  I.CloudID, " +
                                                   "  I.PickedQty, " +
                                                   "  CASE WHEN I.ParentCode=''  THEN ( CASE WHEN I.RealQty<0 THEN '3' ELSE '1' END ) " +
                                                   "  WHEN I.ParentCode = I.Code THEN 2" +
                                                   "  ELSE '3' " +
                                                   "  END AS SaleType, " +
                                                   "  substr(I.CreateTime,0,11) AS SaleDate, " +
                                                   "  I.CreateTime, " +
                                                   "  C.optionvalue AS ScoreTypeLogName, " +
                                                   "  ifnull(I.VipID,0)  VipID, " +
                                                   "  IFNULL(I.AccTicketDecAmt,0) as AccTicketValue " +
                                                   "  FROM vipintegrallog I " +
                                                   join + where +
                                                   " AND I.Code IN ( SELECT a.Code FROM vipintegrallog a LEFT OUTER JOIN vipintegrallogdt b ON a.Code = b.Code " +
                                                   wherex + " ) ORDER BY datetime(I.CreateTime) DESC";



                // Rolls the bill rows up per day, sale type, pay name and score type name,
                // concatenated into one key. The codes, parent codes and VIP ids of a group are
                // joined with commas, and amount sums are multiplied by 1.0 so they come back as
                // reals. Remark reads '加减价' when the group's AddAmt or DscAmt sum is non-zero in
                // either sign. If any part of the key is NULL, such as a bill with no matching
                // score type, the whole key is NULL and all such rows share one group.
                string sql = " select SaleDate, SaleType,OtherAmt as PayName,ScoreTypeLogName, " +
                   " group_concat(code, ',') as Code,  " +
                   " group_concat(ParentCode, ',') as ParentCode,  " +
                   " group_concat(VipID, ',') as VipID,  " +
                   " SUM(Qty) as Qty,  " +
                   " SUM(PresentQty) as PresentQty,  " +
                   " SUM(RRAmt * 1.0) as RRAmt, " +
                      " SUM(DecAmt) as DecAmt, " +
                    " SUM(Amt * 1.0) as Amt,  " +
                   " SUM(DscAmt * 1.0) as DscAmt,  " +
                   " SUM(PresentAmt) as PresentAmt,   " +
                   " CASE WHEN (abs(SUM(AddAmt))>0 or abs(SUM(DscAmt))>0 ) THEN '加减价' ELSE '' END as Remark " +
                   " from ( " + sqlmain + " ) a " +
                   " group by date(SaleDate)|| SaleType||OtherAmt|| ScoreTypeLogName" +
                   " order by SaleDate desc";


                // Dapper binds the @ names from info's properties and maps each result column onto
                // the reportSaleInfo property with the same name, so the aliases in the SQL decide
                // which properties get filled.
                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(sql, info))
                {
                    // Seq numbers the rows 1, 2, 3 in the query's order, newest day first, and
                    // each row's figures are added into Sum, which the caller uses as the totals
                    // line.
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                    Sum.Qty += obj.Qty;
                    Sum.PresentQty += obj.PresentQty;
                    Sum.RRAmt += obj.RRAmt;
                    Sum.Amt += obj.Amt;
                    Sum.DscAmt += obj.DscAmt;
                    Sum.PresentAmt += obj.PresentAmt;
                    Sum.OtherAmt += obj.OtherAmt;
                    Sum.DecAmt += obj.DecAmt;
                    Sum.AddAmt += obj.AddAmt;
                }

            }
            catch (Exception error)
            {
                // Only the message is written to the log file. The caller still gets Sum and the
                // list as filled before the failure.
                ErrorHandler.NotesToFile(error.Message);
            }
            finally
            {
                // Runs after success and failure alike, so the connection taken from getConnection
                // is released before the method returns.
                DbUtils.Close();
            }
            return Sum;
        }

        /// <summary>
        /// 查询零售汇总数据
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static reportSaleInfo GenSaleSummaryReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            // Uses the same filters and per-bill subquery as GenSaleReportData; only the outer
            // grouping differs, leaving out the day, so each total spans the whole date range.
            list.Clear();
            reportSaleInfo Sum = new reportSaleInfo();
            try
            {
                string where = "where 1=1 and I.CloudFlag = 0";
                string wherex = "where 1=1 and b.CloudFlag = 0 and a.CloudFlag = 0 ";

                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    where = where + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                    wherex = wherex + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    where = where + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                    wherex = wherex + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                }
                // TypeID follows the same rules as in GenSaleReportData: 999 adds the weighed-dish
                // bill test to the outer filter only, and any other positive value filters both
                // queries by score type.
                if (info.TypeID > 0)
                {
                    if (info.TypeID == 999)
                    {
                        where = where + " and I.ID IN (SELECT Z.MasterID FROM sale_detail Z WHERE Z.EditNumFlag=1)";
                    }
                    else
                    {
                        where = where + " and I.Code IN (SELECT Code FROM vipintegrallogdt WHERE ScoreTypeLogID=@TypeID)";
                        wherex = wherex + " and b.ScoreTypeLogID=@TypeID";
                    }

                }
                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    where = where + " and (I.Code LIKE '%'||@Note||'%' OR I.ParentCode LIKE '%'||@Note||'%' OR IFNULL(I.VipID,0)  LIKE '%'||@Note||'%' )";
                    wherex = wherex + " and (a.Code LIKE '%'||@Note||'%' OR a.ParentCode LIKE '%'||@Note||'%' OR IFNULL(a.VipID,0)  LIKE '%'||@Note||'%' )";
                }
                if (info.PresentFlag == 1)
                {
                    where = where + " and IFNULL(I.ItemProperty,0)<>2 ";
                    wherex = wherex + " and IFNULL(I.ItemProperty,0)<>2 ";
                }
                string join =
                    " LEFT OUTER JOIN sconfig C ON I.ScoreTypeLogID = C.ID " +
                    " LEFT OUTER JOIN pickinghistory D ON  I.PickedQty=D.ID ";

                string sqlmain = " SELECT " +
                                                   "  I.CodeType, " +
                                                   "  I.Code, " +
                                                   "  I.ParentCode, " +
                                                   "  Jqty AS Qty ," +
                                                   "  IFNULL(case when I.ItemProperty=2 then Jqty else 0 end,0) as PresentQty, " +
                                                   "  RealAmt as  RRAmt, " +
                                                   "  Amt as Amt, " +
                                                   "  DscAmt as DscAmt, " +
                                                   "  CASE WHEN I.ItemProperty=2 THEN Amt ELSE 0 END AS PresentAmt, " +
                                                   "  (case when IFNULL(I.TicketDecAmt,0)>0 then 'card' " +
                                                   "  when D.PaymodeValue is null then '现金' " +
                                                   "  when D.PaymodeValue='' then '现金' " +
                                                   "  when D.PaymodeValue='null' then '现金' " +
                                                   "  else D.PaymodeValue end) as OtherAmt, " +
                                                   "  IFNULL(I.TicketDecAmt,0) AS DecAmt, " +
                                                   " (case when C.optionvalue like '%@_pi1%' escape '@'  then IFNULL(i.PiAmount,0) else 0 end) as AddAmt," +
                                                  "  I.ID, " +
                                                   "  I.CloudID, " +
                                                   "  I.PickedQty, " +
                                                   "  CASE WHEN I.ParentCode=''  THEN ( CASE WHEN I.RealQty<0 THEN '3' ELSE '1' END ) " +
                                                   "  WHEN I.ParentCode = I.Code THEN 2" +
                                                   "  ELSE '3' " +
                                                   "  END AS SaleType, " +
                                                   "  substr(I.CreateTime,0,11) AS SaleDate, " +
                                                   "  I.CreateTime, " +
                                                   "  C.optionvalue AS ScoreTypeLogName, " +
                                                   "  ifnull(I.VipID,0)  VipID, " +
                                                   "  IFNULL(I.AccTicketDecAmt,0) as AccTicketValue " +
                                                   "  FROM vipintegrallog I " +
                                                   join + where +
                                                   " AND I.Code IN ( SELECT a.Code FROM vipintegrallog a LEFT OUTER JOIN vipintegrallogdt b ON a.Code = b.Code " +
                                                   wherex + " ) ORDER BY datetime(I.CreateTime) DESC";



                // Groups by sale type, pay name and score type name alone, adds AccTicketValue as
                // a sum, and orders the groups by their RRAmt total, largest first. The same
                // NULL-key rule holds: rows with a NULL part in the key merge into one group.
                string sql = " select SaleType,OtherAmt as PayName,ScoreTypeLogName, " +
                   " group_concat(code, ',') as Code,  " +
                   " group_concat(ParentCode, ',') as ParentCode,  " +
                   " group_concat(VipID, ',') as VipID,  " +
                   " SUM(Qty) as Qty,  " +
                   " SUM(PresentQty) as PresentQty,  " +
                   " SUM(RRAmt * 1.0) as RRAmt, " +
                      " SUM(DecAmt) as DecAmt, " +
                    " SUM(Amt * 1.0) as Amt,  " +
                   " SUM(DscAmt * 1.0) as DscAmt,  " +
                   " SUM(PresentAmt) as PresentAmt,   " +
                   " SUM(AccTicketValue) as AccTicketValue ,  " +
                   " CASE WHEN (abs(SUM(AddAmt))>0 or abs(SUM(DscAmt))>0 ) THEN '加减价' ELSE '' END as Remark " +
                   " from ( " + sqlmain + " ) a " +
                   " group by SaleType||OtherAmt || ScoreTypeLogName" +
                   " order by sum(RRAmt) desc";


                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(sql, info))
                {
                    // Seq follows the query order, which is by RRAmt total descending.
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                    Sum.Qty += obj.Qty;
                    Sum.PresentQty += obj.PresentQty;
                    Sum.RRAmt += obj.RRAmt;
                    Sum.Amt += obj.Amt;
                    Sum.DscAmt += obj.DscAmt;
                    Sum.PresentAmt += obj.PresentAmt;
                    Sum.OtherAmt += obj.OtherAmt;
                    Sum.DecAmt += obj.DecAmt;
                    Sum.AddAmt += obj.AddAmt;
                }
                // Skipped for an empty list. Otherwise the rows, sorted by RRAmt descending, are
                // handed to the ToObservableCollection helper together with list.
                if (list.Count > 0)
                {
                    list.OrderByDescending(c => c.RRAmt).ToList().ToObservableCollection(list);
                }


            }
            catch
            {

            }
            finally
            {
                // The catch above drops every error without logging. The connection is still
                // closed here, and Sum is returned with whatever had been added.
                DbUtils.Close();
            }
            return Sum;
        }



        /// <summary>
        /// 退货报表查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenRefundReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            // Fills the list with single rows and returns no totals.
            list.Clear();
            try
            {
                // Reads only rows with a negative RealQty. Unlike the sale reports, wherex has no
                // detail-line CloudFlag test, so a bill with no vipintegrallogdt line still passes
                // the IN check.
                string where = "where 1=1 and I.CloudFlag = 0 and I.RealQty<0 ";
                string wherex = "where 1=1 and a.CloudFlag = 0 and a.RealQty<0 ";
                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    where = where + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                    // As in the sale reports, these subquery terms read the outer I.CreateTime.
                    wherex = wherex + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    where = where + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                    wherex = wherex + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                }
                // There is no TypeID or PresentFlag filter here. Note matches the code, parent
                // code or VIP id as in the sale reports.
                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    where = where + " and (I.Code LIKE '%'||@Note||'%' OR I.ParentCode LIKE '%'||@Note||'%' OR IFNULL(I.VipID,0)  LIKE '%'||@Note||'%' )";
                    wherex = wherex + " and (a.Code LIKE '%'||@Note||'%' OR a.ParentCode LIKE '%'||@Note||'%' OR IFNULL(a.VipID,0)  LIKE '%'||@Note||'%' )";
                }

                string sql = "PRAGMA case_sensitive_like=ON;select I.Code as BillNo, I.Name, " +
                "I.ParentCode , " +
                "I.Jqty as Qty ," +
                "IFNULL(I.TicketDecAmt,0) as DecAmt  ," +
                "I.RealAmt as RRAmt  ," +
                "I.Amt as Amt ," +
                "I.DscAmt as DscAmt ," +
                "C.optionvalue as ScoreTypeLogName ," +
                "ifnull(I.VipID,0) VipID ," +
                "I.CreateTime " +
                " FROM vipintegrallog I " +
                " LEFT OUTER JOIN sconfig C ON I.ScoreTypeLogID = C.ID " +
                where +
                " AND I.Code IN ( SELECT a.Code FROM vipintegrallog a LEFT OUTER JOIN vipintegrallogdt b ON a.Code = b.Code " +
                wherex + " ) ORDER BY I.CreateTime DESC";
                SQLiteConnection conn = DbUtils.getConnection();

                int index = 1;
                // Parameters bind from info by name, and Seq counts from 1 in the query's order.
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(sql, info))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Errors were swallowed by the empty catch. The list keeps what it held when the
                // failure occurred, and the connection is still closed.
                DbUtils.Close();
            }
        }



        /// <summary>
        /// 销售流水查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenFlowReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            list.Clear();
            try
            {
                // One row per pay way of a bill. Comment reads '退货' only when VoidFlag is '1' and
                // '销售' otherwise. The operator name comes only from spublic entries of type '销售员'.
                string wherex = "PRAGMA case_sensitive_like=ON; SELECT I.Code as BillNo ,  " +
"  substr(I.CreateTime,0,11) as CreateDate , I.CreateTime ,  " +
"  c.OptionValue as typeName,  " +
"  I.AddAmt,  " +
"  I.DecAmt,  " +
"  I.CashDscAmt,  " +
"  I.RRAmt,  " +
"  I.Amt,  " +
"  I.Qty,  " +
"  I.PayQty, t.Name2 as supName ," +
"  d.name as operName   ," +
"  I.SentAmt as ChangeAmt , I.PayAmt ," +
"   I.Remark , I.CardNo , I.Name as SeatName ," +
"   I.ECode A_Code, ifnull(b.OptionValue, I.PayName) as Name,(CASE WHEN I.VoidFlag='1' THEN '退货' ELSE '销售' END ) as Comment " +
"   FROM posdocument I " +
"   left join sconfig c on I.ScoreTypeID=c.ID " +
"   left join sconfig b on I.PayKindID=b.ID " +
"   left outer join spublic d on I.WebOperID=d.ID and d.PublicType='销售员'" +
"   left outer join sconfig t  on (c.Name2=t.ID and t.classname='供应商')" +
"   where 1=1 ";
                // Both date bounds are inclusive and test posdocument.CreateTime.
                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    wherex = wherex + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    wherex = wherex + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    // Note matches the bill code or the Name column, which the query returns as
                    // SeatName.
                    wherex = wherex + " and (I.Code LIKE '%'||@Note||'%' OR I.Name LIKE '%'||@Note||'%')";
                }
                // Here TypeID means a pay kind ID (PayKindID), not a score type as in the sale
                // reports; 0 or less adds no filter.
                if (info.TypeID > 0)
                {
                    wherex = wherex + " and I.PayKindID=@TypeID";
                }
                // OperID limits the rows to one operator only when it is positive.
                if (info.OperID > 0)
                {
                    wherex = wherex + " and Operid=@OperID";
                }

                // No ORDER BY is appended, so the rows come back in whatever order SQLite returns
                // them.
                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(wherex, info))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch (Exception s)
            {
                // Unlike the sale reports, errors here are shown to the user in a message box; the
                // connection is still closed in finally.
                CMessageBox.Show(s.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 销售流水汇总
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenFlowSummaryReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            list.Clear();
            try
            {
                // Columns outside sum(), such as CashDscAmt, Remark and ECode, take their value
                // from one row of each group in SQLite. The * 1.0 makes each amount sum real, so a
                // whole sum and one with cents read alike.
                string wherex = "PRAGMA case_sensitive_like=ON;select I.Code ,  " +
"  substr(I.CreateTime,0,11) as CreateDate ,   " +
"  c.OptionValue as typeName,  " +
"  sum(I.AddAmt * 1.0) as AddAmt,  " +
"  sum(I.DecAmt * 1.0) as DecAmt,  " +
"  I.CashDscAmt,  " +
"  sum(I.RRAmt * 1.0) as RRAmt,  " +
"  sum(I.Amt * 1.0) as Amt,  " +
"  sum(I.Qty) as Qty,  " +
"  sum(I.PayQty) as PayQty,t.Name2 as supName ," +
"  d.name as operName   ," +
"  sum(I.SentAmt * 1.0) as ChangeAmt , sum(I.PayAmt * 1.0) as PayAmt ," +
"   ifnull(b.optionvalue, I.PayName) as Name  ," +
"  I.Remark  ," +
"  I.ECode ,  " +
"   I.WebOperID" +
"   FROM posdocument I " +
"   left join sconfig c on I.ScoreTypeID=c.ID " +
"   left join sconfig b on I.PayKindID=b.ID " +
"   left outer join spublic d on I.WebOperID=d.ID and d.PublicType='销售员'" +
"   left outer join sconfig t  on (c.Name2=t.ID and t.classname='供应商')" +
"   where 1=1 ";
                // The filters repeat those of GenFlowReportData, so both flow reports cover the
                // same posdocument rows.
                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    wherex = wherex + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    wherex = wherex + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    wherex = wherex + " and (I.Code LIKE '%'||@Note||'%' OR I.Name LIKE '%'||@Note||'%')";
                }
                if (info.TypeID > 0)
                {
                    wherex = wherex + " and I.PayKindID=@TypeID";
                }
                if (info.OperID > 0)
                {
                    wherex = wherex + " and Operid=@OperID";
                }
                // Groups per day, score type and pay kind (and pay name where the pay kind is not
                // listed), using the first 10 characters of CreateTime as the day. The filters must
                // come before this line, because the GROUP BY is appended last.
                wherex = wherex + " GROUP BY substr(I.CreateTime,0,11)|| I.ScoreTypeID ||  I.PayKindID || ifnull(b.optionvalue, I.PayName)";
                // Orders the groups by the CreateTime of the row that each group reports, not by
                // any sum.
                wherex = wherex + " order by I.CreateTime";


                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                // Each group becomes one row, numbered from 1.
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(wherex, info))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch (Exception s)
            {
                // The failure message is shown to the user, and the list keeps what it held when
                // the failure occurred.
                CMessageBox.Show(s.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }


        /// <summary>
        /// 交班报表查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenHandOverReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            list.Clear();
            try
            {
                // One row a hand-over (grouped by its ShiftCode), with the operator's name.
                string wherex = " SELECT Code,OperationTime,ShiftCode,PaymodeValue,PayAmt,Amt,MAmt,sum(PayAmt) as SumPayAmt,StartTime,EndTime,RRAmt,MRRAmt,(select d.Name from spublic d where d.ID=handover.OperID) as OperName from handover where 1=1 ";
                // The bounds are inclusive and test OperationTime, not a sale time.
                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    wherex = wherex + " and datetime(OperationTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    wherex = wherex + " and datetime(OperationTime)<=datetime(@MaxDate)";
                }
                if (info.OperID > 0)
                {
                    // A positive OperID limits the report to that operator's hand-overs.
                    wherex = wherex + " and Operid=@OperID";
                }
                // SumPayAmt adds PayAmt over all rows of a shift, while the bare columns such as
                // PaymodeValue, PayAmt and OperationTime come from one row of the group. For
                // example, a shift with rows of PayAmt 30 and 20 gives SumPayAmt 50 and a PayAmt
                // of 30 or 20. The WHERE terms must be appended before this line.
                wherex = wherex + " GROUP BY ShiftCode ORDER BY OperationTime";
                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(wherex, info))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch
            {
                // Errors are dropped silently, and the connection is still closed below.
                ;
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 会员报表查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenMemberReportData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            list.Clear();
            // The data comes from the cloud call, not SQLite, so no connection is opened here;
            // null is passed as the user code.
            string JsonData = VipCloudRequest.CoinHistory(info, null);
            // A blank reply leaves the list empty.
            if (string.IsNullOrWhiteSpace(JsonData))
            {
                return;
            }
            // The cast needs a JSON object at the top. Invalid text or a top-level array throws,
            // and with no catch here the exception reaches the caller.
            JObject jsonobjAll = (JObject)JsonConvert.DeserializeObject(JsonData);
            // Rows are built only when isSuccess accepts the reply; otherwise the list stays
            // empty.
            if (ClientSynRequest.isSuccess(jsonobjAll))
            {
                // A JSON null under history gives an empty ToString, so this test skips it as well
                // as a missing key; any other value must be an array, or the cast throws.
                if (jsonobjAll["history"] != null && !string.IsNullOrWhiteSpace(jsonobjAll["history"].ToString()))
                {
                    JArray jsonarray = (JArray)jsonobjAll["history"];
                    int Index = 1;
                    foreach (JToken jsonitem in jsonarray)
                    {
                        // Each entry must be a JSON object, or the cast throws and the list keeps
                        // the rows added so far.
                        JObject jsoninnerobj = (JObject)jsonitem;
                        reportSaleInfo obj = new reportSaleInfo();
                        obj.Seq = Index;
                        // Text fields are copied only when their key exists; absent keys leave
                        // reportSaleInfo's defaults.
                        if (jsoninnerobj["vipcode"] != null)
                        {
                            obj.Code = jsoninnerobj["vipcode"].ToString();
                        }
                        if (jsoninnerobj["vipname"] != null)
                        {
                            obj.Name = jsoninnerobj["vipname"].ToString();
                        }
                        if (jsoninnerobj["username"] != null)
                        {
                            obj.UserName = jsoninnerobj["username"].ToString();
                        }
                        if (jsoninnerobj["typename"] != null)
                        {
                            obj.TypeName = jsoninnerobj["typename"].ToString();
                        }
                        if (jsoninnerobj["opername"] != null)
                        {
                            obj.OperName = jsoninnerobj["opername"].ToString();
                        }
                        // WriteOffScore fills Amt and AccumulationScore fills RRAmt. Number fields
                        // are read only when non-blank, and a value that cannot convert to decimal
                        // makes ToObject throw.
                        if (jsoninnerobj["WriteOffScore"] != null && !string.IsNullOrWhiteSpace(jsoninnerobj["WriteOffScore"].ToString()))
                        {
                            obj.Amt = jsoninnerobj["WriteOffScore"].ToObject<decimal>();
                        }
                        if (jsoninnerobj["AccumulationScore"] != null && !string.IsNullOrWhiteSpace(jsoninnerobj["AccumulationScore"].ToString()))
                        {
                            obj.RRAmt = jsoninnerobj["AccumulationScore"].ToObject<decimal>();
                        }
                        // Time must convert to a DateTime; a blank value leaves CreateTime at its
                        // default.
                        if (jsoninnerobj["Time"] != null && !string.IsNullOrWhiteSpace(jsoninnerobj["Time"].ToString()))
                        {
                            obj.CreateTime = jsoninnerobj["Time"].ToObject<DateTime>();
                        }
                        // Index follows the order of the history array, starting at 1.
                        Index++;
                        list.Add(obj);
                    }
                }
            }
        }
        /// <summary>
        /// 会员报表查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenMemberIssueReportData(queryInfo info, ObservableCollection<reportSaleInfo> list, string UserCode = null)
        {
            list.Clear();

            // A blank or whitespace UserCode is sent as null, and any other value is sent as
            // given.
            string JsonData = string.Empty;
            if (string.IsNullOrWhiteSpace(UserCode))
            {
                JsonData = VipCloudRequest.CoinHistory(info, null);
            }
            else
            {
                JsonData = VipCloudRequest.CoinHistory(info, UserCode);
            }
            if (string.IsNullOrWhiteSpace(JsonData))
            {
                return;
            }
            JObject jsonobjAll = (JObject)JsonConvert.DeserializeObject(JsonData);
            if (ClientSynRequest.isSuccess(jsonobjAll))
            {
                // Entries are read from coinlist rather than history, with the same null and blank
                // checks.
                if (jsonobjAll["coinlist"] != null && !string.IsNullOrWhiteSpace(jsonobjAll["coinlist"].ToString()))
                {
                    JArray jsonarray = (JArray)jsonobjAll["coinlist"];
                    int Index = 1;
                    foreach (JToken jsonitem in jsonarray)
                    {
                        JObject jsoninnerobj = (JObject)jsonitem;
                        reportSaleInfo obj = new reportSaleInfo();
                        obj.Seq = Index;
                        if (jsoninnerobj["vipcode"] != null)
                        {
                            obj.Code = jsoninnerobj["vipcode"].ToString();
                        }
                        if (jsoninnerobj["vipname"] != null)
                        {
                            obj.Name = jsoninnerobj["vipname"].ToString();
                        }
                        if (jsoninnerobj["username"] != null)
                        {
                            obj.UserName = jsoninnerobj["username"].ToString();
                        }
                        if (jsoninnerobj["opername"] != null)
                        {
                            obj.OperName = jsoninnerobj["opername"].ToString();
                        }
                        // viptypename fills TypeName here, where GenMemberReportData reads
                        // typename.
                        if (jsoninnerobj["viptypename"] != null)
                        {
                            obj.TypeName = jsoninnerobj["viptypename"].ToString();
                        }
                        // moneyinfo fills MAmt and paymoney fills PayAmt.
                        if (jsoninnerobj["moneyinfo"] != null && !string.IsNullOrWhiteSpace(jsoninnerobj["moneyinfo"].ToString()))
                        {
                            obj.MAmt = jsoninnerobj["moneyinfo"].ToObject<decimal>();
                        }
                        if (jsoninnerobj["paymoney"] != null && !string.IsNullOrWhiteSpace(jsoninnerobj["paymoney"].ToString()))
                        {
                            obj.PayAmt = jsoninnerobj["paymoney"].ToObject<decimal>();
                        }
                        if (jsoninnerobj["createtime"] != null && !string.IsNullOrWhiteSpace(jsoninnerobj["createtime"].ToString()))
                        {
                            obj.CreateTime = jsoninnerobj["createtime"].ToObject<DateTime>();
                        }
                        if (jsoninnerobj["remark"] != null)
                        {
                            obj.Remark = jsoninnerobj["remark"].ToString();
                        }
                        // For rows whose opername is '储值', the payment moves into Amt as a
                        // positive value, and MAmt and PayAmt are both zeroed. For example,
                        // paymoney -50 and moneyinfo 120 give Amt 50, PayAmt 0 and MAmt 0.
                        if (obj.OperName == "储值")
                        {
                            obj.Amt = Math.Abs(obj.PayAmt);
                            obj.MAmt = 0;
                            obj.PayAmt = 0;
                        }
                        Index++;
                        list.Add(obj);
                    }
                }
            }
        }
        /// <summary>
        /// 会员机消费记录报表查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenPrintLogMasterData(queryInfo info, ObservableCollection<reportSaleInfo> list)
        {
            if (list == null)
            {
                list = new ObservableCollection<reportSaleInfo>();
            }
            list.Clear();
            try
            {
                // Returns one row per detail line b of each machine log a, so a log with several
                // detail lines appears several times. PrintType is '单据打印' for PrintFlag 0, '重新打印'
                // for 1 and empty otherwise. c supplies the printer entry whose spublic type is
                // '驻店机'.
                string sql = " " +
  "  SELECT  " +
  "  a.ID,  " +
  "  CASE WHEN a.PrintFlag=0 THEN '单据打印'  WHEN a.PrintFlag=1 THEN '重新打印'  ELSE '' end as PrintType," +
  "  b.MemberCode as VipCode," +
  "  b.MemberName as VipName,  " +
  "  b.TypeName, " +
  "  b.BeforeTransferAmt,  " +
  "  b.MoveAmt,  " +
  "  b.AfterTransferAmt,  " +
  "  substr(a.CreateTime,0,11) as CreateDate,  " +
  "  a.CreateTime,  " +
  "  a.ProdChgFlag,  " +
  "  c.Name as PrinterName,  " +
  "  c.Code as PrinterCode,  " +
  "  a.Reamrk  " +
  "  from vipmachinelog a" +
  "  left outer join vipmachinelogdt b on a.ID=b.VipMachineLogID" +
  "  left outer join spublic c on  c.ID=a.PrinterID and c.PublicType='驻店机'  " +
  "where 1=1 and a.CloudFlag = 0";

                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    sql = sql + " and datetime(a.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    sql = sql + " and datetime(a.CreateTime)<=datetime(@MaxDate)";
                }

                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    sql = sql + " and (b.MemberCode LIKE '%'||@Note||'%' OR b.MemberName LIKE '%'||@Note||'%') ";
                }
                // SelectID 0 means all printers; any other value keeps one PrinterID.
                if (info.SelectID != 0)
                {
                    sql = sql + " and a.PrinterID=@SelectID";
                }
                // TypeID 2 means all types; any other value, 0 included, must equal b.TypeID.
                if (info.TypeID != 2)
                {
                    sql = sql + " and b.TypeID=@TypeID";
                }
                // These fixed terms test columns of b, so a log with no detail line never passes;
                // the left join to b therefore keeps only logs that have detail lines.
                sql = sql + " and b.OperCode='4'";
                sql = sql + " and b.SaleType ='1'";

                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                // Parameters bind from info by name, and Seq counts from 1 in SQLite's order,
                // since no ORDER BY is set.
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(sql, info))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch
            {
                // Errors are dropped silently, and the connection is still closed below.
                ;
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 会员机消费记录报表查询
        /// </summary>
        /// <param name="masterid"></param>
        /// <param name="printerid"></param>
        /// <param name="createtime"></param>
        /// <param name="prodchgflag"></param>
        /// <param name="list"></param>
        public static void GenPrintLogDetailData(long masterid, long printerid, DateTime createtime, int prodchgflag, ObservableCollection<reportSaleInfo> list)
        {
            if (list == null)
            {
                list = new ObservableCollection<reportSaleInfo>();
            }
            list.Clear();
            try
            {
                // masterid, printerid, createtime and prodchgflag are written into the SQL text,
                // which is why Query receives null parameters. createtime is quoted with seven
                // fractional digits, as 'yyyy-MM-dd HH:mm:ss.fffffff', and compared with =, so the
                // stored text must have exactly that form. The WHERE terms on d and c drop lines
                // with no log, or with no product row where CloudFlag is 0. Amt and RetailAmt come
                // back as absolute values.
                string sql = " " +
             "   SELECT  " +
"  a.AmtItem,  " +
"  a.Code,  " +
"  a.Name,  " +
"  a.Qty ,  " +
"  abs(Amt)  Amt,  " +
"  abs(a.RetailAmt) RetailAmt,  " +
"  IFNULL(a.DecAmt,0) AS DecAmt,  " +
"  b.BeforeTransferAmt,  " +
"  b.MoveAmt,  " +
"  b.AfterTransferAmt,  " +
"  b.MemberCode, " +
"  b.MemberName, " +
"  b.TypeName, " +
"  e.Name as PrinterName, " +
"  c.[IsFlowersFlag], " +
"  d.CreateTime, " +
"  CASE   "+
"  when d.PrintFlag=0 then '单据打印' "+
"  when d.PrintFlag=1 then '重新打印' "+
"  when d.PrintFlag=2 then '驻店机打印' "+
"  when d.PrintFlag=3 then '数据同步' "+
"  else '' end "+
"  as PrintType "+
"  from vipmachineloginfo a  " +
"  left JOIN vipmachinelogdt b on a.Code = b.VIPCode and b.VipMachineLogId=" + masterid + "  " +
"  left JOIN product c on a.Code=c.Code  " +
"  left JOIN vipmachinelog d on d.Id=b.VipMachineLogId  " +
"  left join spublic e  on  e.ID=" + printerid + " and e.PublicType='驻店机' where d.CloudFlag = 0" +
"   AND c.CloudFlag = 0" +
"  and d.CreateTime=" + createtime.ToString("'yyyy-MM-dd HH:mm:ss.fffffff'") +
"  and d.prodchgflag=" + prodchgflag;

                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                // Each matched line becomes one row, numbered from 1.
                foreach (reportSaleInfo obj in conn.Query<reportSaleInfo>(sql, null))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch
            {
                // Errors are dropped silently, and the connection is still closed below.
                ;
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 服务费报表查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        public static void GenServiceAmtReportData(queryInfo info, ObservableCollection<saleServiceAmtFlowInfo> list)
        {
            // In the query below, each inner group is one service code, sale type and bill code.
            // TotalSaleAmt adds DecAmt for SaleType '2' and -(RetailAmt - DecAmt) otherwise, so
            // RetailAmt 30 and DecAmt 5 give 5 or -25. b then adds the bill's total line Qty, and
            // c the line whose CodeId equals the service code, which supplies SaleAmt, Price and
            // CostPrice.
            list.Clear();
            try
            {
                // Gross profit = (Price / (1 + GrossRate) - CostPrice) / Price * SaleAmt. Example:
                // Price 10, GrossRate 0.25, CostPrice 6 and SaleAmt 20 give (8 - 6) / 10 * 20 = 4.
                // The * 1.0 forces a real division when Price is an integer. saleservicelog (a view in
                // Schema.sql) lists the saved table service charges with their bill, table and
                // operator; a charge is no line of the bill, so the line join c stays empty for it.
                string wherex = "select I.*,b.Qty,c.SaleAmt,(c.Price * 1.0 / (1 + GrossRate) - c.CostPrice) / c.Price * c.SaleAmt as GrossProfitAmt from   " +
"          (  SELECT "  +
                    "   a.Code as SkuCode,  "+
"          a.Code,  "+
"          a.Name,  "+
"          a.SaleType,  "+
"          a.billno, a.paytime, a.tableno, a.tablename, a.opername, a.starttime, a.endtime, a.totalminutes, a.serviceamt,  "+
"          c.Code as OrderCode,   "+
"          c.CreateTime,   "+
"           ifnull(SUM(a.RetailAmt),0)  as   BeforDecAmt,  "+
"   sum(CASE WHEN a.SaleType<> '2' THEN -1 * (IFNULL(a.RetailAmt,0)-IFNULL(a.DecAmt,0)) ELSE  IFNULL(a.DecAmt,0) END) as TotalSaleAmt,  " +
"         ifnull(SUM(a.DecAmt),0)  as  AfterDecAmt from saleservicelog a " +
"                  LEFT OUTER JOIN serviceproduct bb ON a.Code = bb.Code    " +
"                 left join vipintegrallog  c on a.vipintegrallogcode=c.code and c.CloudFlag = 0 " +
"                 left outer join vipoperlog d on  d.[InteIntegralLogID]=c.CloudID and d.VipScore!=0  and d.CloudFlag = 0 " +
"                 left outer join vipcard e on d.vipid=e.id and e.VipState NOT IN  ('2','1') " +
"                 GROUP BY a.code,a.SaleType,c.Code ) I " +
          " left join (SELECT Code, SUM(Qty) AS Qty  FROM  vipintegrallogdt group by Code) b" +
		" on I.OrderCode=b.Code " +
		"  left join vipintegrallogdt  c on I.OrderCode =c.Code and I.SkuCode = c.CodeId " +
     " where 1=1  ";
                // The date bounds test I.CreateTime, the bill time taken from the vipintegrallog
                // join. A row with no matching bill has a NULL time and is dropped whenever a
                // bound is set.
                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    wherex = wherex + " and datetime(I.CreateTime)>=datetime(@MinDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    wherex = wherex + " and datetime(I.CreateTime)<=datetime(@MaxDate)";
                }
                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    // Trims Note on the caller's info object itself, so the trimmed value binds to
                    // @Note and stays in info afterwards.
                    info.Note = info.Note.Trim();
                    wherex = wherex + " and (I.Code LIKE '%'||@Note||'%' OR I.Name LIKE '%'||@Note||'%')";
                }
                SQLiteConnection conn = DbUtils.getConnection();
                int index = 1;
                // A c.Price of 0, or a GrossRate of -1, makes a division in GrossProfitAmt come
                // out NULL in SQLite instead of raising an error.
                foreach (saleServiceAmtFlowInfo obj in conn.Query<saleServiceAmtFlowInfo>(wherex, info))
                {
                    obj.Seq = index;
                    list.Add(obj);
                    index++;
                }
            }
            catch (Exception s)
            {
                // The failure message is shown to the user, and the list keeps what it held when
                // the failure occurred.
                CMessageBox.Show(s.Message);
            }
            finally
            {
                // The connection is closed on both success and failure.
                DbUtils.Close();
            }
        }
    }
}
