/*
 * Reads and writes, through Dapper, the local SQLite data behind printing and uploading: printers,
 * their bindings to dish types and table groups, queued print jobs, finished sales awaiting
 * upload, product codes and ids, and address remarks. Each method that uses the database takes a
 * connection from DbUtils.getConnection and calls DbUtils.Close in a finally block. Failures are
 * mostly logged through LogService, some also shown in CMessageBox, and the caller mostly gets an
 * empty list, 0 or a default instead of an exception. Print jobs are inserted in one transaction,
 * listed with their age and deleted by UpdatePrintLogStatus. Sales picked by GetPaymentInfo are
 * marked by the two UpdateSaleMaster methods.
 */
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Dapper;

namespace ZalroDex.Service
{
    /// <summary>
    /// 提供对sqlite数据库操作
    /// </summary>
    public partial class DbService : BaseService
    {
        /// <summary>
        /// 获取打印机明细设置列表
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="list">打印机明细设置列表 tmless-商场使用</param>
        /// <param name="withDeleted">also the deleted printers (Status 0), which the upload carries to the server</param>
        public static void GetPrintInfoList(long sid, ObservableCollection<printInfo> list, bool withDeleted = false)
        {
            // The list is cleared before the query, so a failed query leaves the caller with an
            // empty list instead of stale rows; the error is only logged.
            list.Clear();
            try
            {
                // With withDeleted false the text ends in "sid=@sid and Status<>0 ", so rows with
                // Status 0 are dropped; with true only the sid filter remains. A NULL Status fails
                // the <>0 test in SQL, so such rows appear only when withDeleted is true.
                string sql = @"Select * from printInfo where sid=@sid " + (withDeleted ? "" : "and Status<>0 ");

                var conn = DbUtils.getConnection();
                // Dapper binds @sid from the anonymous object and maps the selected columns to
                // printInfo properties by name, without regard to case.
                var result = conn.Query<printInfo>(sql, new { sid = sid });
                foreach (var item in result)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("数据表printInfo查询异常，异常信息：" + ex.Message);
            }
            finally
            {

                DbUtils.Close();
            }
        }

        /// <summary>
        /// 获取打印机明细设置列表
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="list">打印机明细设置列表 排除弹出式TMGLESS</param>
        public static void GetPrintListNoCludeTD(long sid, ObservableCollection<printInfo> list)
        {
            list.Clear();
            try
            {
                // Printers with istd = 1 and deleted printers (Status 0) are left out, and a NULL
                // istd counts as 0, so it is kept.
                string sql = @"Select * from printInfo Where ifnull(istd,0) <>1 and sid=@sid and Status<>0 ";

                var conn = DbUtils.getConnection();
                var result = conn.Query<printInfo>(sql, new { sid = sid });
                foreach (var item in result)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("数据表printInfo查询异常，异常信息：" + ex.Message);
            }
            finally
            {

                DbUtils.Close();
            }
        }

        /// <summary>
        /// 获取打印机明细设置列表
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="list">打印机明细设置列表 </param>
        /// <param name="itype">0 全部绑定 1 按类别绑定 2 按菜品绑定（绑定的 IType）</param>
        public static void GetPrintProductList(long sid, ObservableCollection<printProductInfo> list, int itype)
        {
            list.Clear();
            try
            {
                string sql = "";
                // itype 0 lists the store's bindings on all printers except those with istd = 1. Any
                // other itype lists only the bindings of that IType (1 a dish type, 2 a dish), with
                // NULL treated as 0. ProductID is the dish type's ID in both kinds of binding.
                if (itype == 0)
                {
                    // Inner joins drop any binding whose printer or dish type row is missing.
                    // Every row gets NULL for IsTimePrice and seasonalPriceObj and the constants
                    // '-1' and '' for tableTypeId and tableTypeName, since the subquery over
                    // typeInfo supplies only ID, code and name.
                    sql = @"Select a.ID,a.printerid,pi.name as printername,a.IType,a.productid,a.productdetailid,
                        spi.code as productcode,spi.name as productname,spi.IsTimePrice, spi.seasonalPriceObj,'-1'  as tableTypeId ,'' as tableTypeName 
                        From printProductInfo a inner join printInfo pi on a.printerid=pi.ID inner join 
                        (select ID,code,name,null as IsTimePrice,null as seasonalPriceObj from  typeInfo  )
                        spi    on a.productid=spi.ID Where a.sid=@sid and  ifnull(pi.istd,0)<>1  ";
                }
                else
                {
                    // Same column list as the itype 0 query, but filtered on the binding's IType
                    // instead of the printer's istd, so printers with istd = 1 are not left out
                    // here. For itype 1 the filter reads ifnull(a.IType,0)=@istd with istd bound
                    // to 1.
                    sql = @"Select a.ID,a.printerid,pi.name as printername,a.IType,a.productid,a.productdetailid,
                        spi.code as productcode,spi.name as productname,spi.IsTimePrice, spi.seasonalPriceObj,'-1' as tableTypeId ,'' as tableTypeName 
                        From printProductInfo a inner join printInfo pi on a.printerid=pi.ID inner join 
                        (select ID,code,name,null as IsTimePrice,null as seasonalPriceObj from  typeInfo  )
                        spi    on a.productid=spi.ID Where a.sid=@sid and ifnull(a.IType,0)=@istd   ";
                }
                var conn = DbUtils.getConnection();
                // The branches differ only in the parameter object: the itype 0 text has no @istd,
                // while the other branch binds itype under the name istd.
                if (itype == 0)
                {
                    var result = conn.Query<printProductInfo>(sql, new { sid = sid });
                    foreach (var item in result)
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    var result = conn.Query<printProductInfo>(sql, new { sid = sid, istd = itype });
                    foreach (var item in result)
                    {
                        list.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("数据表printInfo查询异常，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 删除所有的打印机关联商品
        /// </summary>
        public static void DelPrintProductInfo()
        {
            try
            {
                // The store comes from GlobalVariable.SID, not from a parameter, and every binding
                // of that store is removed whatever its printer or IType; the number is written
                // straight into the text.
                string sql = "Delete From printProductInfo where sid =" + GlobalVariable.SID.ToString() + " ; ";

                var conn = DbUtils.getConnection();
                // Query runs the delete and its empty result is discarded. A failure is logged and
                // also shown in a message box, whereas DeletePrintProductInfo only logs.
                conn.Query(sql);
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("Delete From printProductInfo异常，异常信息：" + ex.Message);
                CMessageBox.Show("Delete From printProductInfo异常!");
            }
            finally
            {

                DbUtils.Close();
            }
        }

        /// <summary>
        /// 插入打印机关联商品
        /// </summary>
        /// <param name="info"></param>
        public static void InsertPrintProductInfo(printProductInfo info)
        {
            try
            {
                // Dapper fills @sid, @printerid, @IType, @productid and @productdetailid from the
                // matching properties of info; its ID property is not written.
                string sql = @"INSERT INTO printProductInfo(sid,printerid ,IType,productid,productdetailid )  
                                     VALUES(@sid,@printerid ,@IType,@productid,@productdetailid ) ";

                var conn = DbUtils.getConnection();
                conn.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("insert into printProductInfo异常，异常信息：" + ex.Message);
                CMessageBox.Show("insert into printProductInfo异常");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 删除打印机商品关系
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="id"> printProductInfo中的主键</param>
        /// <param name="printerid">打印机编号</param>
        /// <param name="byprinter">按打印机删除</param>
        public static void DeletePrintProductInfo(long sid, int id, int printerid, bool byprinter)
        {
            try
            {
                // Exactly one more filter is added: byprinter true ignores id and removes all of
                // that printer's bindings in the store, false ignores printerid and removes one
                // row. For sid 5, byprinter true and printerid 3 the text becomes "Delete From
                // printProductInfo  Where  sid=5 and printerid = 3".
                string sql = "Delete From printProductInfo  Where  sid=" + sid.ToString();

                if (byprinter)
                {
                    sql = sql + " and printerid = " + printerid.ToString();
                }
                else
                {
                    sql = sql + "  and ID= " + id.ToString();
                }

                var conn = DbUtils.getConnection();
                conn.Query(sql);
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("Delete From printProductInfo异常，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 获取弹出式模板和桌台关联列表
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="list">列表</param>
        public static void GetPrintTableTypeList(long sid, ObservableCollection<printTableTypeInfo> list)
        {
            list.Clear();
            try
            {
                // Left joins keep every binding row of the store even when its printer or table
                // group entry is missing; printername or tablegroupname then comes back NULL.
                // Table groups are the dictinfo rows of that store with Gcode 'TableType', matched
                // on GId.
                string sql = @"SELECT a.ID,a.sid,a.printerid ,pi.Name as printername,a.tablegroupid,tt.GName as tablegroupname FROM printTableTypeInfo a Left join printInfo pi 
                                   on a.Sid=pi.Sid and a.printerid=pi.Id Left join (SELECT dt.sid,dt.GId,dt.GName from dictinfo dt Where dt.Sid=@sid and dt.Gcode='TableType' ) tt   
                                   on a.Sid=tt.Sid and a.tablegroupid=tt.Gid  Where a.Sid=@sid ";

                var conn = DbUtils.getConnection();
                var result = conn.Query<printTableTypeInfo>(sql, new { sid = sid });
                foreach (var item in result)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("数据表printInfo查询异常，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 插入打印机和桌台关联
        /// </summary>
        /// <param name="info"></param>
        public static void InsertPrinttTableTypeInfo(printTableTypeInfo info)
        {
            try
            {
                // Values come from info's SId, printerid and tablegroupid properties; a failure is
                // logged and shown in a message box.
                string sql = @"INSERT INTO printTableTypeInfo(SId,printerid ,tablegroupid )  
                                   VALUES(@SId,@printerid ,@tablegroupid )";
                var conn = DbUtils.getConnection();
                conn.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("insert into printTableTypeInfo异常，异常信息：" + ex.Message);
                CMessageBox.Show("insert into printTableTypeInfo异常");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 删除打印机和桌台关联
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="id">printTableTypeInfo表的主键</param>
        /// <param name="printerid">打印机编号</param>
        /// <param name="byprinter">按打印机删除</param>
        public static void DeletePrintTableTypeInfo(long sid, int id, int printerid, bool byprinter)
        {
            try
            {
                // Same rule as DeletePrintProductInfo: byprinter true removes every table group
                // binding of printerid in the store, false removes only the row whose ID is id.
                string sql = "Delete From printTableTypeInfo  Where  Sid=" + sid.ToString();
                if (byprinter)
                {
                    sql = sql + " and printerid = " + printerid.ToString();
                }
                else
                {
                    sql = sql + "  and ID= " + id.ToString();
                }

                var conn = DbUtils.getConnection();
                conn.Query(sql);
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("Delete From printTableTypeInfo异常，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 从上位机插入打印任务
        /// </summary>
        /// <param name="list"></param>
        public static void InsertPrintLogSocket(List<printLogInfo> list)
        {
            string sql = @"INSERT INTO printLog(SID,SPID,BillNo,MasterID,DetailID,Qty,PrintMsg,MachNo,PrinterID,PrintTime,Status,UPFlag,ProductName,TableNo,ToGoInfo,ProdChgFlag,Remark,ReTimes,CreateTime,RealBillNo,ordernumber,serveid,TakeOut,TakeOutSort,PersonNum,PrnDishFlagMemo,PrnRetireReason,prnedtflag,prnandroidflag)
                                     VALUES(@SID,@SPID,@BillNo,@MasterID,@DetailID,@Qty,@PrintMsg,@MachNo,@PrinterID,@PrintTime,@Status,@UPFlag,@ProductName,@TableNo,@ToGoInfo,@ProdChgFlag,@Remark,@ReTimes,@CreateTime,@RealBillNo,@ordernumber,@serveid,@TakeOut,@TakeOutSort,@PersonNum,@PrnDishFlagMemo,@PrnRetireReason,@prnedtflag,@prnandroidflag)";

            // The connection and transaction are started before the try, so an exception there
            // reaches the caller instead of the catch below.
            var conn = DbUtils.getConnection();
            IDbTransaction trans = conn.BeginTransaction();
            try
            {
                // All jobs go in one transaction: a failed insert rolls back the whole list, so
                // either every job is stored or none. Unlike InsertPrintLog,
                // UpdatePrintLogSaveOkTime is not called afterwards.
                foreach (var item in list)
                {
                    conn.Execute(sql, item);
                }

                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                LogService.NotesToFile("insert into printLog异常（上位机），异常信息：" + ex.Message);

                CMessageBox.Show("insert into printLog异常");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 插入打印任务
        /// </summary>
        /// <param name="list"></param>
        public static void InsertPrintLog(List<printLogInfo> list)
        {
            try
            {

                // Same column list and bindings as InsertPrintLogSocket; each printLogInfo
                // supplies the values by property name.
                string sql = @"INSERT INTO printLog(SID,SPID,BillNo,MasterID,DetailID,Qty,PrintMsg,MachNo,PrinterID,PrintTime,Status,UPFlag,ProductName,TableNo,ToGoInfo,ProdChgFlag,Remark,ReTimes,CreateTime,RealBillNo,ordernumber,serveid,TakeOut,TakeOutSort,PersonNum,PrnDishFlagMemo,PrnRetireReason,prnedtflag,prnandroidflag)
                                     VALUES(@SID,@SPID,@BillNo,@MasterID,@DetailID,@Qty,@PrintMsg,@MachNo,@PrinterID,@PrintTime,@Status,@UPFlag,@ProductName,@TableNo,@ToGoInfo,@ProdChgFlag,@Remark,@ReTimes,@CreateTime,@RealBillNo,@ordernumber,@serveid,@TakeOut,@TakeOutSort,@PersonNum,@PrnDishFlagMemo,@PrnRetireReason,@prnedtflag,@prnandroidflag)";

                var conn = DbUtils.getConnection();

                IDbTransaction trans = conn.BeginTransaction();
                // The inner catch rolls back all jobs when any insert fails and passes the error
                // on to the outer catch, which also handles failures in opening the connection,
                // starting the transaction or UpdatePrintLogSaveOkTime, and shows a message box.
                try
                {
                    foreach (var item in list)
                    {
                        conn.Execute(sql, item);
                    }

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    LogService.NotesToFile("insert into printLog异常，异常信息：" + ex.Message);
                    throw;
                }

                // Runs only after the commit above; a rollback skips it. Nothing is called for a
                // null or empty list.
                if (list != null && list.Count > 0)
                {
                    // Only the first job of the list is passed on.
                    UpdatePrintLogSaveOkTime(list[0]);
                }

            }
            catch (Exception ex)
            {
                LogService.NotesToFile("insert into printLog异常(2)，异常信息：" + ex.Message);
                CMessageBox.Show("insert into printLog异常");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 获取打印任务
        /// </summary>
        /// <param name="sid">门店编号 sid</param>
        /// <param name="list">打印任务列表</param>
        public static void GetPrintLogList(long sid, List<printLogInfo> list)
        {
            list.Clear();
            try
            {
                // Only the listed columns are read; other printLogInfo properties keep their
                // defaults. Dapper matches names such as createtime to CreateTime without regard
                // to case.
                string sql = @"Select ID,sid ,customerordno,tablegroupid,tablename,tableid,deskno,orderno ,createtime,ticketid,terminaluid,
                                                             storageid,customerid,uid,cashierid,billno, " +
                                                            @"activityid,total,reduction,
finaltotal,realtotal,actualtotal,discounttotal,itemCount,peoples,noOfDiners, " +
            @"ctid,remark,tmlessprinters,ctid2,islocaltask,saletype,compositetype,printernums,tasktype,printsetting,businesstype,outfetchCode,pikerider,machineno, " +
            @"deliverType,sendTime from printlog Where sid=@sid";

                var conn = DbUtils.getConnection();
                var result = conn.Query<printLogInfo>(sql, new { sid = sid });
                foreach (var item in result)
                {
                    // Age is the gap between BaseService.GetNow() and CreateTime, rounded up to
                    // whole minutes: a job created 10 seconds ago gets TimeOut 1, one created 90
                    // seconds ago gets 2, since 1.5 rounds up.
                    long ticks = BaseService.GetNow().Ticks - item.CreateTime.Ticks;
                    TimeSpan age = new TimeSpan(ticks);
                    item.TimeOut = Math.Ceiling(age.TotalMinutes);
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("查询打印任务异常，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 更新打印任务状态为已打印
        /// </summary>
        /// <param name="list"></param>
        public static void UpdatePrintLogStatus(List<printLogInfo> list)
        {

            // The lock keeps this method from running alongside any other code that locks lockObj;
            // building the ID list, the delete and Close all happen inside it.
            lock (lockObj)
            {
                try
                {
                    // Jobs reported as printed are deleted from printlog, not updated. A comma
                    // goes before every ID except the first, since ids is blank only then: IDs 4,
                    // 7 and 9 give "4,7,9" and the statement "Delete From printlog Where id in
                    // (4,7,9)".
                    string ids = "";
                    foreach (var item in list)
                    {
                        if (!string.IsNullOrWhiteSpace(ids))
                        {
                            ids = ids + ",";
                        }
                        ids = ids + item.ID.ToString();
                    }

                    string sql = string.Format(@"Delete From printlog Where id in ({0})", ids);

                    var conn = DbUtils.getConnection();
                    conn.Query(sql);

                }
                catch (Exception ex)
                {
                    LogService.NotesToFile("Delete From printlog异常，异常信息：" + ex.Message);
                }
                finally
                {

                    DbUtils.Close();
                }
            }
        }

        /// <summary>
        /// 根据当前日期获取门店最大单号计数器
        /// </summary>
        /// <param name="checkdate"> ticketno唯一性</param>
        /// <returns>门店最大单号计数器</returns>
        public static int GetMaxBillNoCounterByDay(string checkdate, long sid)
        {
            int result = 0;

            //通过billno来判断唯一性，为了计算出最大值
            try
            {
                // billno is compared as an integer so that "12" sorts above "7", which text order
                // would reverse. ExecuteScalar reads only the first row, which holds the largest
                // billno of that store and day.
                string sql = @"Select cast(billno as int) from saleMaster  where sid=" + sid.ToString() + " and  checkdate=@checkdate order by cast(billno as int) desc ";

                object maxBillNo = null;

                var conn = DbUtils.getConnection();
                // A null checkdate is sent as an empty string.
                maxBillNo = conn.ExecuteScalar(sql, new { checkdate = checkdate ?? "" });

                // No sale for the day leaves result at 0; otherwise it is the largest number plus
                // one, so billnos 3, 7 and 12 give 13. A parse failure is caught below, shown in a
                // message box, and 0 is returned.
                if (maxBillNo != null)
                {
                    result = int.Parse(maxBillNo.ToString()) + 1;
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("根据当前日期获取门店最大单号计数器异常，异常信息：" + ex.Message);
                CMessageBox.Show("查询saleMaster异常");
            }
            finally
            {

                DbUtils.Close();
            }

            return result;
        }

        /// <summary>
        /// 获取门店上一次更新商品的时间
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <returns>最大UpdateTime</returns>
        public static string GetMaxUpdateTime(string tablename)
        {
            // Returns the stored LastRequestTime, with null turned into an empty string.
            return LastRequestTime == null ? "" : LastRequestTime;
        }


        /// <summary>
        /// 获取t_sale_master表中状态为已结账的支付信息
        /// </summary>
        /// <param name="upflag">上传标识</param>
        /// <param name="uploadnums">上传次数</param>
        /// <param name="less">小于</param>
        /// <returns>支付信息</returns>
        public static List<saleMasterInfo> GetPaymentInfo(string upflag, int uploadnums, bool less)
        {
            List<saleMasterInfo> list = new List<saleMasterInfo>();
            try
            {
                // The status filter is always present, using OrderDone's numeric value written
                // into the text; the other filters are added only when asked for.
                string sql = @"Select * From t_sale_master Where status=" +
                                   ((int)SaleMasterStatus.OrderDone).ToString();
                if (!string.IsNullOrWhiteSpace(upflag))
                {
                    sql = sql + " and upflag= @upflag  ";
                }
                // uploadnums of 0 or below adds no count filter. Otherwise less picks the side:
                // with uploadnums 3, true keeps rows uploaded 0 to 2 times and false keeps rows
                // uploaded 3 or more times. Rows with NULL UploadNums pass neither comparison.
                if (uploadnums > 0)
                {
                    if (less)
                    {
                        sql = sql + " and UploadNums< @uploadnums";
                    }
                    else
                    {
                        sql = sql + " and UploadNums>= @uploadnums";
                    }
                }
                // Oldest UpdateTime first, so earlier sales lead the returned list.
                sql = sql + " order by UpdateTime Asc ";

                var conn = DbUtils.getConnection();
                // A failed query is logged and the empty list is returned.
                var result = conn.Query<saleMasterInfo>(sql, new { upflag = upflag, uploadnums = uploadnums });
                foreach (var item in result)
                {
                    list.Add(item);
                }

            }
            catch (Exception ex)
            {
                LogService.NotesToFile("查询saleMaster失败，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }

        /// <summary>
        /// 修改t_sale_master表中的同时修改SaleMasterCache表信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateSaleMasterUpFlag(List<string> list)
        {
            try
            {
                var conn = DbUtils.getConnection();
                // Each ID gets its own statement with no transaction, so a failure partway leaves
                // the earlier rows at UpFlag 1 and the rest untouched. Only t_sale_master is
                // written here.
                foreach (var item in list)
                {
                    string sql = "Update t_sale_master Set UpFlag=@UpFlag Where ID=@ID";

                    conn.Query(sql, new { ID = item, UpFlag = 1 });
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("update saleMaster异常，异常信息：" + ex.Message);
            }
            finally
            {

                DbUtils.Close();
            }
        }


        /// <summary>
        /// 修改t_sale_master表中的同时修改SaleMasterCache表信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateSaleMasterUpLoadNums(List<string> list)
        {
            try
            {
                var conn = DbUtils.getConnection();
                foreach (var item in list)
                {
                    // UploadNums grows by one per occurrence of an ID in the list, so a duplicate
                    // ID counts twice; a NULL UploadNums stays NULL, since NULL + 1 is NULL. A row
                    // at 2 reaches 3 here and then drops out of GetPaymentInfo called with
                    // uploadnums 3 and less true.
                    string sql = @"Update t_sale_master Set UploadNums=UploadNums+1 Where ID=@ID";

                    conn.Query(sql, new { ID = item });
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("update saleMaster异常，异常信息：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 产生新的商品编码
        /// </summary>
        /// <returns>新的商品编码</returns>
        public static string GenProductCode()
        {
            string newCode = "";

            try
            {
                // Codes are compared as integers over all products of GlobalVariable.SPID, so
                // "0009" and "10" count as 9 and 10 and the maximum is 10.
                string sql = "Select max(cast(code as int)) from productInfo  where SPID=" + GlobalVariable.SPID.ToString();

                object maxCode = null;

                var conn = DbUtils.getConnection();
                maxCode = conn.ExecuteScalar(sql);

                // The next code is the maximum plus one. An empty table, an unreadable value or
                // any error leaves newCode empty, since the catch below swallows the exception
                // silently.
                if (maxCode != null)
                {
                    long nextCode = long.Parse(maxCode.ToString()) + 1;
                    newCode = nextCode.ToString();
                }
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }

            if (string.IsNullOrWhiteSpace(newCode))
            {
                newCode = "1";
            }

            // Codes are left-padded to four digits: a maximum of 41 yields "0042", no code at all
            // yields "0001", and 12345 yields "12346", since PadLeft never shortens.
            return newCode.PadLeft(4, '0');
        }


        /// <summary>
        /// 产生新的商品介绍明细连续计数器
        /// </summary>
        /// <param name="productid">商品编号</param>
        /// <returns>新的商品介绍明细连续计数器</returns>
        public static int GenProductdscflag(long productid)
        {
            int result = 0;
            try
            {
                //获得门店商品介绍表当前商品的介绍明细连续计数器
                string sql = @"Select IsNull(dscflag,0) From shopProductDescInfo Where Pid=" + productid.ToString();
                object storedFlag = null;

                var conn = DbUtils.getConnection();
                // Only the first matching row is read. No row leaves result at 0, any error is
                // swallowed and also gives 0, and a stored value is returned unchanged, not
                // incremented.
                storedFlag = conn.ExecuteScalar(sql);

                if (storedFlag != null)
                {
                    result = int.Parse(storedFlag.ToString());
                }
            }
            catch
            {
                result = 0;
            }
            finally
            {

                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// 获取门店未保存的商品列表
        /// </summary>
        /// <param name="spid">门店编号</param>
        /// <returns>未保存的商品列表</returns>
        public static List<productInfo> GetSynProductInfo(long spid)
        {
            List<productInfo> list = new List<productInfo>();
            try
            {
                // Products of the store whose sid is still NULL are the ones selected.
                string sql = "Select * from productInfo where spid=@spid and sid is null ";

                var conn = DbUtils.getConnection();
                var result = conn.Query<productInfo>(sql, new { spid = spid });
                foreach (var item in result)
                {
                    // UpdateTime is set to the current time only on the returned objects; the
                    // table itself is not changed.
                    item.UpdateTime = BaseService.GetNow();
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogService.NotesToFile("获取门店未保存的商品列表异常，异常信息：" + ex.Message);
            }
            finally
            {

                DbUtils.Close();
            }
            return list;
        }


        /// <summary>
        /// page服务器打印修改商品表和商品介绍表商品编码
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="spid"></param>
        /// <param name="oldId"></param>
        /// <param name="newId"></param>
        public static void UpdateProductID(long sid, long spid, long oldId, long newId)
        {
            try
            {
                {
                    // The product row's id is changed within spid, then the description rows' pid
                    // within spid and sid, so both tables point at newId. The two updates share no
                    // transaction and errors are swallowed silently, so a failure after the first
                    // update leaves only productInfo changed.
                    string productSql = "Update productInfo Set id =@newid Where spid=@spid and id=@oldid";

                    string descSql = "Update shopProductDescInfo Set pid=@newid Where spid=@spid and pid=@oldid and sid=@sid";

                    var conn = DbUtils.getConnection();
                    conn.Query(productSql, new { newid = newId, oldid = oldId, spid = spid });

                    conn.Query(descSql, new { newid = newId, oldid = oldId, spid = spid, sid = sid });
                }
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 根据传入的编号和类型获取备注
        /// </summary>
        /// <param name="sid"> 门店编号</param>
        /// <param name="parm">如果为空则返回所有备注</param>
        /// <param name="enumaddrtype">地址类型</param>
        /// <returns>获取备注列表</returns>
        public static List<togoaddressInfo> GetRemark(long sid, string parm, EnumAddressType enumaddrtype)
        {
            List<togoaddressInfo> list = new List<togoaddressInfo>();
            try
            {
                // NULLIF turns empty remark strings into NULL, and a NULL tops reads as 0, so such
                // rows sort after any positive tops under the descending order.
                string sql = @"select id,pipeId,sid,addrtype,NULLIF(remark1,'')  as remark1,NULLIF(remark2,'') as remark2, NULLIF(remark3,'') as remark3,NULLIF(remark4,'') as remark4 ,ifnull(tops,0) as tops from togoaddress Where sid=@sid and addrtype=@addrtype  ";
                if (!string.IsNullOrWhiteSpace(parm))
                {
                    // With a non-blank parm only rows whose remark1 contains it match: "fries" is
                    // bound as "%fries%". A blank parm adds no filter, so every remark of that
                    // store and address type is returned.
                    sql = sql + @" and (remark1 like @parm) ";
                }

                sql = sql + " order by tops desc ";

                var conn = DbUtils.getConnection();
                // addrtype is bound as the enum's integer value; any error is swallowed and the
                // list is returned as it stands.
                var result = conn.Query<togoaddressInfo>(sql, new { sid = sid, addrtype = (int)enumaddrtype, parm = "%" + parm + "%" });
                foreach (var item in result)
                {
                    list.Add(item);
                }
            }
            catch
            {
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }

    }
}
