/*
 * Copies record lists received from the server into local SQLite tables, one static method per
 * table, and clears those tables when asked. Most Update methods return early on an empty list and
 * get a connection from DbUtils. They write each row with REPLACE INTO, so a row whose key already
 * exists is overwritten rather than duplicated. They log errors instead of throwing them and call
 * DbUtils.Close in a finally block. CheckIsClearData deletes one category of tables for the
 * session's SID, then resets the matching cleanup flag on the machine record and sends that record
 * back to the server through UpdateTime. ReplaceGQData pushes local ProductWarnInfo edits or
 * deletions to the server's productQty table and reads the per-record results with isSuccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using Dapper;
using System.Data.SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using ZalroDex.Controls;
using ZalroDex.Service;
using ZalroDex.Common;
using System.Collections.ObjectModel;
namespace ZalroDex.Service
{
    /// <summary>
    /// Every member is static and keeps no state of its own; each call gets a connection from
    /// DbUtils. GetNow, used by the two-argument UpdateSysParams, is reached through the
    /// BaseService base class.
    /// </summary>
    public class CompareSynVersion : BaseService
    {
        /// <summary>
        /// Writes system parameters one statement at a time with no transaction, so each REPLACE
        /// commits on its own. The bare catch discards any error without logging it, and rows
        /// written before a failing one stay in the table. The two-argument overload further down
        /// adds an exchange-time row, wraps the writes in a transaction and logs failures.
        /// </summary>
        public static void UpdateSysParams(List<Sysparms> parmss)
        {
            // A null list throws NullReferenceException here, outside the try, so it reaches the
            // caller. An empty list returns before any connection is requested. The same two rules
            // hold for every Update method below that starts with this check.
            if (parmss.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();
                foreach (Sysparms parms in parmss)
                {
                    // SQLite's REPLACE deletes any existing row that clashes on a primary key or
                    // unique constraint and then inserts the new one. Re-sending the same
                    // parameter therefore overwrites it. Dapper fills each @name from the Sysparms
                    // property of the same name, so @Keyid takes parms.Keyid.
                    string sql = "REPLACE INTO [SYSPARMS] (Storeid,Keyid,Keyvalue,Type,isServer) VALUES (@Storeid,@Keyid,@Keyvalue,@Type,@isServer)";
                    int val = connection.Execute(sql, parms);
                }
            }
            catch
            {

            }
            finally
            {
                // The finally runs on every path out of the try, including an exception from
                // getConnection itself, so Close is called even when no row was written.
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新商品分类信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateTypeInfo(List<typeInfo> list)
        {
            // Product categories are written without a transaction. A failing row is logged with
            // its message only, and the categories written before it remain in typeInfo.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();
                foreach (typeInfo info in list)
                {
                    // The column list is spelled out, so the order of columns in the table does
                    // not matter. Only the names must match typeInfo's properties for Dapper to
                    // bind them.
                    string sql = "REPLACE INTO typeInfo " +
                        "(ID,SPID,PID,Code,Name,Status,Level,UpdateTime,AppUpdateFlag,Sort)" +
                        " VALUES " +
                        "(@ID,@SPID,@PID,@Code,@Name,@Status,@Level,@UpdateTime,@AppUpdateFlag,@Sort)";
                    int val = connection.Execute(sql, info);
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged here. The transactional methods below log ex.ToString,
                // which also carries the stack trace.
                Diagnostics2.FileLogger.NotesToFile("商品分类转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// The elements are untyped objects read through dynamic. Each property access is resolved
        /// at run time, so every element must expose all twelve names used below. A missing one
        /// raises a binder exception, which the catch logs. Rows already written stay, because
        /// there is no transaction.
        /// </summary>
        public static void Updatetreasoninfo(List<Object> List)
        {
            if (List.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();
                // The statement does not depend on the element, so it is built once before the
                // loop instead of once per row as in the other methods.
                string sql = "REPLACE INTO treasonInfo " +
                    "(sid,id,reasonname,ashflag,updateid,appupdateflag,updatetime,sort,flag,defOption,optionType,backupflag)" +
                    "VALUES" +
                    "(@sid,@id,@reasonname,@ashflag,@updateid,@appupdateflag,@updatetime,@sort,@flag,@defOption,@optionType,@backupflag)";
              
              
                foreach (dynamic T in List)
                {
                    // The anonymous object fixes the bound parameters to exactly these twelve
                    // names, whatever other members the runtime object carries. Each value is read
                    // from the dynamic element when the object is built.
                    int val = connection.Execute(sql, new
                    {
                        sid = T.sid,
                        id = T.id,
                        reasonname = T.reasonname,
                        ashflag = T.ashflag,
                        updateid = T.updateid,
                        appupdateflag = T.appupdateflag,
                        updatetime = T.updatetime,
                        sort = T.sort,
                        flag = T.flag,
                        defOption = T.defOption,
                        optionType = T.optionType,
                        backupflag = T.backupflag
                    });
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("原因信息设置转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //删除信息库中服务器有的信息
        public static void DeleteSameServerRep(List<string> replist)
        {
            // Removes every printInfo row whose printName matches an entry in replist.
            // getConnection and BeginTransaction sit before the try, so an exception from either
            // goes straight to the caller.
            SQLiteConnection Connection = DbUtils.getConnection();
            IDbTransaction trans = Connection.BeginTransaction();
            try
            {
                string sql = "";
                // A null replist throws inside the try, where the catch rolls back and logs it. An
                // empty list commits an empty transaction. A name listed twice simply matches
                // nothing the second time.
                foreach (string Index in replist)
                {
                    sql = "DELETE FROM printInfo WHERE printName = @printName;";
                    // Each name is bound as a parameter rather than pasted into the SQL, so quotes
                    // or other special characters in a printer name do not alter the statement.
                    Connection.Execute(sql, new { printName = Index.ToString() });
                }
                // All the deletes become visible together; if any one fails, the rollback below
                // restores every row removed so far.
                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                Diagnostics2.FileLogger.NotesToFile("订制信息设置时转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //更新自定义表单信息
        public static void UpdateUserDefRep(List<PrnItemSet> list)
        {
            // This is the only Update method that checks for null before reading Count, so a null
            // list returns quietly instead of throwing.
            if (list == null)
                return;
            if (list.Count <= 0)
            {
                return;
            }
            // As in DeleteSameServerRep, the connection and transaction are opened before the try,
            // so a failure here is not logged by this method.
            SQLiteConnection Connection = DbUtils.getConnection();
            IDbTransaction trans = Connection.BeginTransaction();
            try
            {
                foreach (PrnItemSet Index in list)
                {
                    // One PrnItem row is written per PrnItemSet. The nineteen placeholders are
                    // filled from PrnItemSet properties of the same names, so renaming a property
                    // means changing this string too.
                    string sql = "REPLACE INTO PrnItem (SetId,ItemId,SpId,PrnName,PosID,Qty,Qtype,HorLGap,VerLGap,Name,Bold,Italic,FName,FSize,Alignment,IsPrn,Position,PosAdd,Cnt)values" +
                       " (@SetId,@ItemId,@SpId,@PrnName,@PosID,@Qty,@Qtype,@HorLGap,@VerLGap,@Name,@Bold,@Italic,@FName,@FSize,@Alignment,@IsPrn,@Position,@PosAdd,@Cnt)";
                    int val = Connection.Execute(sql, Index);
                }
                // Committing once for the whole list makes the layout update all-or-nothing. A bad
                // row rolls back the rows written before it in this call.
                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                Diagnostics2.FileLogger.NotesToFile("订制信息设置时转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新商品信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateProductInfo(List<productInfo> list)
        {
            // Writes product rows, but first makes sure each product has sort data. A null list
            // throws before the try, as in the other methods.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                // The order matters. UpdateProductSort2Info gives products that lack a sort entry
                // the next free sort numbers, and then ProductService.UpdateProductSort runs.
                // UpdateProductSort2Info calls DbUtils.Close in its own finally, so the connection
                // below is requested again afterwards. If either call throws, the outer catch logs
                // it and no product row is written.
                UpdateProductSort2Info(list);
                ProductService.UpdateProductSort(list);
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (productInfo Index in list)
                    {
                        // The column list comes from DbService.ProductColumns, so the table, the
                        // placeholders and productInfo's properties must all use those names. With
                        // columns ID and Name the statement reads REPLACE INTO productInfo
                        // (ID,Name) VALUES (@ID,@Name).
                        string sql = "REPLACE INTO productInfo (" + string.Join(",", DbService.ProductColumns) + ") VALUES (@" + string.Join(",@", DbService.ProductColumns) + ")";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Rolling back undoes only the product rows of this call. Sort rows written by
                    // the two calls above were committed separately and stay.
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("商品信息时设置转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新附加属性
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMemoTypeInfo(List<memoTypeInfo> list)
        {
            // Additional-attribute types are written without a transaction. A failure stops the
            // loop, and the rows before it remain in memoTypeInfo.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (memoTypeInfo Index in list)
                {
                    string sql = "REPLACE INTO memoTypeInfo " +
                        "(ID,SPID,Code,Name,PID,Status,AppUpdateFlag,UpdateTime,IsAddButtom)" +
                        " VALUES (@ID,@SPID,@Code,@Name,@PID,@Status,@AppUpdateFlag,@UpdateTime,@IsAddButtom)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("附加属性信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新附加属性内容
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMemoInfo(List<memoInfo> list)
        {
            // Additional-attribute values are written inside one transaction. Like the other
            // nested-try methods below, the inner catch handles row failures by rolling back, and
            // the outer catch handles failures of getConnection or BeginTransaction, which have no
            // transaction to undo.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (memoInfo Index in list)
                    {
                        // Fifteen columns are bound from memoInfo properties of the same names.
                        // This includes the three meal* code columns, which must exist on both the
                        // table and the class.
                        string sql = "REPLACE INTO memoInfo " +
                        "(ID,SPID,Code,Name,IType,Price,MemoTypeID,Status,AppUpdateFlag,UpdateTime,Seq," +
                         "Qty,mealmemocode,mealbillcode,mealhelpcode)" +
                         " VALUES (@ID,@SPID,@Code,@Name,@IType,@Price,@MemoTypeID,@Status,@AppUpdateFlag,@UpdateTime,@Seq," +
                         "@Qty,@mealmemocode,@mealbillcode,@mealhelpcode)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // The rollback removes every memoInfo row written in this call, so the table
                    // is left as it was before the call.
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("附加属性设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新规格内容
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateSpecInfo(List<specInfo> list)
        {
            // Specifications are written in one transaction; any failing row rolls back the whole
            // list.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (specInfo Index in list)
                    {
                        // A specInfo arriving with the ID of an existing row replaces that row in
                        // full. Columns not named in this list are reset to their defaults, since
                        // REPLACE deletes the old row before inserting.
                        string sql = "REPLACE INTO specInfo " +
                            "(ID,SPID,Code,Name,Status,AppUpdateFlag,UpdateTime,iSort,IsAddButtom)" +
                            " VALUES (@ID,@SPID,@Code,@Name,@Status,@AppUpdateFlag,@UpdateTime,@iSort,@IsAddButtom)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("规格设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("规格信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新商品附加属性
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateProductMemoInfo(List<productMemoInfo> list)
        {
            // Links between products and additional attributes are written in one transaction. A
            // row may name a ProductID or MemoID whose own rows have not been synchronised yet;
            // nothing here checks that they exist.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (productMemoInfo Index in list)
                    {
                        string sql = "REPLACE INTO productMemoInfo " +
                            "(ID,SPID,ProductID,MemoID,Status,AppUpdateFlag,UpdateTime)" +
                            " VALUES (@ID,@SPID,@ProductID,@MemoID,@Status,@AppUpdateFlag,@UpdateTime)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("商品附加属性设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品附加属性信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新商品规格
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateProductSpecInfo(List<productSpecInfo> list)
        {
            // Product-specification rows carry prices and StockQty and are written in one
            // transaction. A failing row leaves every existing row of this table as it was before
            // the call.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (productSpecInfo Index in list)
                    {
                        // Price1, MPrice1 and StockQty are stored exactly as received. No value is
                        // recomputed locally.
                        string sql = "REPLACE INTO productSpecInfo " +
                        "(ID,ProductID,SpecID,Price1,MPrice1,Status,AppUpdateFlag,UpdateTime,iSort,StockQty)" +
                        " VALUES (@ID,@ProductID,@SpecID,@Price1,@MPrice1,@Status,@AppUpdateFlag,@UpdateTime,@iSort,@StockQty)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("商品规格设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品附加属性信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新组合组
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateSuitInfo(List<suitInfo> list)
        {
            // Suit groups are written in one transaction. Their member products go through
            // UpdateSuitProductInfo, which uses a separate transaction, so either call can succeed
            // while the other fails.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (suitInfo Index in list)
                    {
                        string sql = "REPLACE INTO suitInfo " +
                        "(ID,ProductID,Name,MaxSelect,iSort,Status,suitcode,appupdateflag,updatetime)" +
                        " VALUES (@ID,@ProductID,@Name,@MaxSelect,@iSort,@Status,@suitcode,@appupdateflag,@updatetime)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("组合组设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品组合转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新组合商品
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateSuitProductInfo(List<suitProductInfo> list)
        {
            // Suit members are written in one transaction. Each row references its group through
            // SuitID.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (suitProductInfo Index in list)
                    {
                        // Thirteen columns are bound, including PriceADD and the DefSelect and
                        // MustSelect flags, all taken unchanged from suitProductInfo.
                        string sql = "REPLACE INTO suitProductInfo " +
                            "(ID,SuitID,ProductID,SpecID,Qty,DefSelect,MustSelect,iSort,PriceADD,Status,suitgroupno,appupdateflag,updatetime)" +
                            " VALUES (@ID,@SuitID,@ProductID,@SpecID,@Qty,@DefSelect,@MustSelect,@iSort,@PriceADD,@Status,@suitgroupno,@appupdateflag,@updatetime)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("组合组设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品组合转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新员工信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateUserInfo(List<userInfo> list)
        {
            // Staff records are written in one transaction. The Password column is stored exactly
            // as the server sent it.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (userInfo Index in list)
                    {
                        // REPLACE rewrites the whole row, so a staff record from the server
                        // overwrites local values for all twenty-four listed columns, including
                        // Permission and ShowFontSize.
                        string sql = "REPLACE INTO userInfo " +
                            "(ID,SID,SPID,Code,Name,Password,Mobile,Tel,Email,QQ,MinDiscount,StopFlag," +
                            "CashFlag,CashPrvi,Status,ToGoflag,UpdateTime,AppUpdateFlag,DerateAmt,AdminFlag,Permission,RFID,serveflag,ShowFontSize)" +
                            " VALUES (@ID,@SID,@SPID,@Code,@Name,@Password,@Mobile,@Tel,@Email,@QQ,@MinDiscount,@StopFlag," +
                            "@CashFlag,@CashPrvi,@Status,@ToGoflag,@UpdateTime,@AppUpdateFlag,@DerateAmt,@AdminFlag,@Permission,@RFID,@serveflag,@ShowFontSize)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("设置员工信息时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换员工信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新会员类别
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMemberTypeInfo(List<memberTypeInfo> list)
        {
            // Member types are written without a transaction. A failure keeps the rows already
            // written and logs only the message.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (memberTypeInfo Index in list)
                {
                    string sql = "REPLACE INTO memberTypeInfo " +
                    "(ID,SID,SPID,Name,PrefeType,Discount,Displan,AppAmt,RechargeAmt,MaxAmt,Zfflag,"
                    + "Amt,Point,Operid,AppUpdateFlag,BirthAmt,BirthPoint,MustByCard,Status,UpdateTime,CPoint,CAmt)" +
                    " VALUES (@ID,@SID,@SPID,@Name,@PrefeType,@Discount,@Displan,@AppAmt,@RechargeAmt,@MaxAmt,@Zfflag,"
                    + "@Amt,@Point,@Operid,@AppUpdateFlag,@BirthAmt,@BirthPoint,@MustByCard,@Status,@UpdateTime,@CPoint,@CAmt)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换会员类别信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMemberInfo(List<memberInfo> list)
        {
            // Member cards are written in one transaction. The balance columns such as NowMoney
            // and AllMoney are copied exactly as received.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (memberInfo Index in list)
                    {
                        // Thirty-four columns are bound from memberInfo properties. A property
                        // missing from the class but named here leaves its placeholder without a
                        // value.
                        string sql = "REPLACE INTO memberInfo " +
                            "(ID,SID,SPID,CardNo,CardName,Address,TypeID,TypeName,Sex,Mobile,CardStatus,Password,NowZF,NowMoney,Operid,rfid,Birthday,"
                            + "AppAmt,RechargeAmt,UpdateTime,Status,CreateTime,AllMoney,AllAddMoney,nosecretamt,isnullpassword,summamt,sumaddamt,"
                            + "overdrawflag,overdrawamt,validdate,validflag,BillNo,favcount)" +
                            " VALUES (@ID,@SID,@SPID,@CardNo,@CardName,@Address,@TypeID,@TypeName,@Sex,@Mobile,@CardStatus,@Password,@NowZF,@NowMoney,@Operid,@rfid,@Birthday,"
                            + "@AppAmt,@RechargeAmt,@UpdateTime,@Status,@CreateTime,@AllMoney,@AllAddMoney,@nosecretamt,@isnullpassword,@summamt,@sumaddamt,"
                            + "@overdrawflag,@overdrawamt,@validdate,@validflag,@BillNo,@favcount)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("会员信息设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("会员信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新支付方式
        /// </summary>
        /// <param name="list"></param>
        public static void UpdatePayWayInfo(List<paywayInfo> list)
        {
            // Payment methods are written row by row without a transaction, so a failure partway
            // leaves a mix of old and new rows.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (paywayInfo Index in list)
                {
                    string sql = "REPLACE INTO paywayInfo " +
                        "(ID,SPID,Code,Name,Rate,HandOverFlag,StopFlag,VoucherFlag,Face,Status,Seq,ShortKey,UpdateTime,AppUpdateFlag,OpenFlag,CPoint,CAmt,PointFlag) " +
                        " VALUES (@ID,@SPID,@Code,@Name,@Rate,@HandOverFlag,@StopFlag,@VoucherFlag,@Face,@Status,@Seq,@ShortKey,@UpdateTime,@AppUpdateFlag,@OpenFlag,@CPoint,@CAmt,@PointFlag)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换支付方式信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新到货地址
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateToGoAddressInfo(List<togoaddressInfo> list)
        {
            // Delivery addresses are written in one transaction. The outer catch is empty, so a
            // failure of getConnection or BeginTransaction is discarded without a log entry.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (togoaddressInfo Index in list)
                    {
                        // The columns spID and id are written in that case. SQLite column names
                        // are case-insensitive, so they match the same columns as SPID and ID.
                        string sql = "REPLACE INTO togoaddressInfo " +
                        "(spID,id,Name,Address,Tel,PostCode,appupdateflag,updatetime,updateid,backupflag,Flag,Sort)" +
                        " VALUES (@spID,@id,@Name,@Address,@Tel,@PostCode,@appupdateflag,@updatetime,@updateid,@backupflag,@Flag,@Sort)";

                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("到货地址设置时转换出错：" + ex.ToString());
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
        /// 更新系统配置
        /// </summary>
        /// <param name="parmss"></param>
        public static void UpdateSysParams(List<Sysparms> parmss, bool updatetime)
        {
            // Unlike the one-argument overload, this writes inside a transaction and can also
            // stamp the exchange time. An empty list returns before the stamp is added, so no time
            // is recorded.
            if (parmss.Count <= 0)
            {
                return;
            }
            try
            {
                if (updatetime)//只有服务器有修改才更新时间
                {
                    // The time is formatted as yyyy-MM-dd HH:mm:ss in 24-hour form, for example 2
                    // pm becomes 14:00:00, so stored times sort correctly as text.
                    string date = GetNow().ToString("yyyy-MM-dd HH:mm:ss");
                    Sysparms parms = new Sysparms(AppContext.CurrentSession.SID, Constants.SYSPARMS_EXCHG_TIME, date);
                    // The stamp is appended to the caller's own list. It is still there after the
                    // call returns, and calling again with the same list adds another copy.
                    parmss.Add(parms);
                }
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (Sysparms parms in parmss)
                    {
                        // The exchange-time row goes through the same REPLACE as the rest, so it
                        // overwrites the previous stamp if its key matches.
                        string sql = "REPLACE INTO [SYSPARMS] (Storeid,Keyid,Keyvalue,Type,isServer) VALUES (@Storeid,@Keyid,@Keyvalue,@Type,@isServer)";
                        Connection.Execute(sql, parms);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("系统配置设置时出错：" + ex.ToString());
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
        /// 更新组商品sort项
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateProductSort2Info(List<productInfo> list)
        {
            //取出原有的productsort
            if (list.Count <= 0)
            {
                return;
            }
            // Existing sort rows are loaded for the session's SPID. The match below also compares
            // each product's own SPID, so a product from another SPID never finds a row here and
            // is always given a new sort.
            List<productSortInfo> productsorts = ProductService.GetProductSort2Info(AppContext.CurrentSession.SPID);
            int max = 0;
            // Max throws on an empty sequence, so an empty table keeps max at 0 and new sorts
            // start at 1.
            if (productsorts.Count > 0)
            {
                // New products are numbered after the current highest sort, so they land at the
                // end of the order.
                max = productsorts.Max(it => it.Sort);
            }
            List<productSortInfo> ns = new List<productSortInfo>();
            int i = 1;
            foreach (productInfo pi in list)
            {
                // Only sort rows loaded from the database are searched, not ns. A product that
                // appears twice in list and has no row yet is therefore added twice, with two
                // consecutive numbers.
                productSortInfo psi = productsorts.FirstOrDefault(c => c.SPID == pi.SPID && c.ProductID == pi.ID);
                if (psi == null)
                {
                    // Example: max is 7 and three products arrive, the second of which already has
                    // a row. The first gets 8 and the third gets 9, because i only advances when a
                    // row is created.
                    psi = new productSortInfo(pi.SPID, pi.ID, max + i);
                    i++;
                    ns.Add(psi);
                }
            }
            // When every product already has a sort row, the method returns without touching the
            // database. The finally below is skipped on that path.
            if (ns.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection SQLiteConnection = DbUtils.getConnection();
                IDbTransaction trans = SQLiteConnection.BeginTransaction();
                try
                {
                    foreach (productSortInfo p in ns)
                    {
                        // Only products without a sort row are written, so the existing order of
                        // known products is never changed here.
                        string sql = "REPLACE INTO productsortInfo (spID,productId,Sort)values" + " (@spID,@productId,@Sort)";
                        SQLiteConnection.Execute(sql, p);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("商品排序信息设置出错：" + ex.ToString());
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
        /// 更新餐台类型
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateTableTypeInfo(List<tableTypeInfo> list)
        {
            // Table types are written in one transaction; any failing row rolls back all of them.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (tableTypeInfo Index in list)
                    {
                        // LowType/LowAmt and ServiceType/ServiceAmt are stored as received. The
                        // minimum-charge and service-fee rules they encode are not applied here.
                        string sql = "REPLACE INTO tableTypeInfo " +
                        "(ID,SID,SPID,Code,Name,LowType,LowAmt,ServiceType,ServiceAmt,ISort,OperID,UpdateTime,Status,AppUpdateFlag)" +
                        " VALUES (@ID,@SID,@SPID,@Code,@Name,@LowType,@LowAmt,@ServiceType,@ServiceAmt,@ISort,@OperID,@UpdateTime,@Status,@AppUpdateFlag)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("餐台类型设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("餐台类型信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新餐台
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateTableInfo(List<tableInfo> list)
        {
            // Tables are written in one transaction. Because the whole row is replaced, a
            // synchronised table row overwrites any local SaleID or Status value.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (tableInfo Index in list)
                    {
                        // Thirty-five columns are bound, including the timed-charge fields such as
                        // basemin, exceedmin1 and nightbaseamt, all copied unchanged from
                        // tableInfo.
                        string sql = "REPLACE INTO tableInfo " +
                        "(ID,SID,SPID,Code,Name,TypeID,Person,StopFlag,OperID,UpdateTime,SaleID,Status,"
                         + "serveid,ServiceFlag,ServiceAmt,overminute,minsalestype,minsalesamt,minsalesamtflag,basemin,baseamt,exceedbasemin,exceedbaseamt,exceedmin1,"
                         + "exceedminok1,exceedmin2,exceedminok2,addstarttime,addendtime,addbasemin,addbaseamt,nightstarttime,nightendtime,nightbaseamt,DaTaiFlag)" +
                        " VALUES (@ID,@SID,@SPID,@Code,@Name,@TypeID,@Person,@StopFlag,@OperID,@UpdateTime,@SaleID,@Status,"
                         + "@serveid,@ServiceFlag,@ServiceAmt,@overminute,@minsalestype,@minsalesamt,@minsalesamtflag,@basemin,@baseamt,@exceedbasemin,@exceedbaseamt,@exceedmin1,"
                         + "@exceedminok1,@exceedmin2,@exceedminok2,@addstarttime,@addendtime,@addbasemin,@addbaseamt,@nightstarttime,@nightendtime,@nightbaseamt,@DaTaiFlag)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("餐台设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("餐台信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新原始商品信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateOriginalProductInfo(List<originalProductInfo> list)
        {
            // Default products per table type are written in one transaction, keyed by the ID
            // column.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (originalProductInfo Index in list)
                    {
                        string sql = "REPLACE INTO originalProductInfo " +
                            "(ID,SID,TableTypeID,ProductID,AccMethod,PresentFlag,Qty,Status,SpecID,HurryFlag,"
                            + "AppUpdateFlag,UpdateTime)" +
                            " VALUES (@ID,@SID,@TableTypeID,@ProductID,@AccMethod,@PresentFlag,@Qty,@Status,@SpecID,@HurryFlag,"
                            + "@AppUpdateFlag,@UpdateTime)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("原始原商品设置时转换出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("原始原商品信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// Empties three tables completely, with no SID filter. Each DELETE commits on its own, so
        /// an error on a later one leaves the earlier tables already empty.
        /// </summary>
        public static void DeleteBeforeAllUpdate()
        {
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                string sql = "DELETE FROM SYSPARMS;";
                Connection.Execute(sql);
                string sql1 = "DELETE FROM typeInfo;";
                Connection.Execute(sql1);
                string sql2 = "DELETE FROM memberTypeInfo";
                Connection.Execute(sql2);
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换基础资料到本地数据库出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// Empties the synchronised tables completely, for every SID, in this order. There is no
        /// transaction: if one DELETE fails, the catch logs it, the tables cleared before it stay
        /// empty and the ones after it are not touched.
        /// </summary>
        public static void DeleteAllUpdateTable()
        {
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                string sql = "DELETE FROM SYSPARMS;";
                Connection.Execute(sql);
                string sql1 = "DELETE FROM typeInfo;";
                Connection.Execute(sql1);
                string sql2 = "DELETE FROM memberTypeInfo";
                Connection.Execute(sql2);
                string sql3 = "DELETE FROM memoTypeInfo";
                Connection.Execute(sql3);
                string sql4 = "DELETE FROM memoInfo";
                Connection.Execute(sql4);
                string sql5 = "DELETE FROM paywayInfo";
                Connection.Execute(sql5);
                string sql6 = "DELETE FROM productInfo";
                Connection.Execute(sql6);
                string sql7 = "DELETE FROM productMemoInfo";
                Connection.Execute(sql7);
                string sql8 = "DELETE FROM productSpecInfo";
                Connection.Execute(sql8);
                string sql9 = "DELETE FROM specInfo";
                Connection.Execute(sql9);
                string sql10 = "DELETE FROM suitInfo";
                Connection.Execute(sql10);
                string sql11 = "DELETE FROM suitProductInfo";
                Connection.Execute(sql11);
                string sql12 = "DELETE FROM userInfo";
                Connection.Execute(sql12);
                string sql13 = "DELETE FROM memberInfo";
                Connection.Execute(sql13);
                string sql14 = "DELETE FROM togoaddressInfo";
                Connection.Execute(sql14);

                // The table-related tables are cleared last, after the staff, member and address
                // tables.
                string sql15 = "DELETE FROM tableTypeInfo";
                Connection.Execute(sql15);
                string sql16 = "DELETE FROM tableInfo";
                Connection.Execute(sql16);
                string sql17 = "DELETE FROM originalProductInfo";
                Connection.Execute(sql17);
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换基础资料到本地数据库出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新材料信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMaterialInfo(List<stMaterialInfo> list)
        {
            // stMaterialInfo rows go to the stockmaterialInfo table in one transaction. The type
            // name and the table name differ, so look for the table under its own name.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (stMaterialInfo Index in list)
                    {
                        // Twenty-six columns are bound, including password and balance fields, all
                        // copied as received.
                        string sql = "REPLACE INTO stockmaterialInfo (Sid,id,productid,memberid,employeeid,username," +
                            "option1,appupdateflag,updatetime,updateid,backupflag,comment,balanceAmt,unsetAmt,stockid,kitchenid,password," +
                            "purchaseFlag,acstockflag,aiStockFlag,chanceFlag, timerFlag,undertakerFlag,salesID,createTime2,season)"
                            + " VALUES (@Sid,@id,@productid,@memberid,@employeeid,@username,@option1,@appupdateflag,@updatetime,"
                            + "@updateid,@backupflag,@comment,@balanceAmt,@unsetAmt,@stockid,@kitchenid,@password,@purchaseFlag,@acstockflag,"
                            + "@aiStockFlag, @chanceFlag,@timerFlag,@undertakerFlag,@salesID,@createTime2,@season)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("材料信息设置时出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("材料信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新组合规格
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateSpecPriceInfo(List<prodSpecPriceInfo> list)
        {
            // prodSpecPriceInfo rows are written in one transaction. Any failing row rolls back
            // the whole list.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (prodSpecPriceInfo Index in list)
                    {
                        string sql = "REPLACE INTO prodSpecPriceInfo "
                            + "(SID,id,specId,textname,Comment,defOption1,appupdateflag,updatetime)" +
                            " VALUES (@SID,@id,@specId,@textname,@Comment,@defOption1,@appupdateflag,@updatetime)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("规格设置时出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("规格信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新打印机信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdatePrintInfo(List<printInfo> list)
        {
            // An empty list (a failed or refused download) keeps the local printers.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                // The SID comes from AppContext.CurrentSession at call time, so the delete below
                // removes only the printers of the current session's SID.
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    // The delete is inside the transaction, so a failed insert rolls it back too.
                    string sql = "DELETE FROM printInfo" + " WHERE " + "sid=@sid";
                    Connection.Execute(sql, new { sid = AppContext.CurrentSession.SID });
                    foreach (printInfo Index in list)
                    {
                        // A skipped printer is still deleted above, so a local row of PrintType 4
                        // does not survive a synchronisation.
                        if (Index.PrintType != 4)//门口机不存储
                        {
                            // The insert statement is shared through DbService.InsertPrintInfoSql,
                            // so its column list is kept there rather than in this file.
                            Connection.Execute(DbService.InsertPrintInfoSql, Index);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("表单设置时出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换表单信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新打印次数
        /// </summary>
        /// <param name="list"></param>
        public static void UpdatePrintProductInfo(List<printProductInfo> list)
        {
            // An empty list (a failed or refused download) keeps the local bindings.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                // Print bindings are replaced for the current SID: old rows are removed and then
                // the new list is written.
                SQLiteConnection Connection = DbUtils.getConnection();
                // This delete is outside the transaction.
                string sql = "DELETE FROM printProductInfo" + " WHERE " + "sid=@sid";
                Connection.Execute(sql, new { sid = AppContext.CurrentSession.SID });
                // Because the delete ran before BeginTransaction, a rollback here undoes only the
                // new rows; the removed rows stay removed.
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (printProductInfo Index in list)
                    {
                        // REPLACE is used even though the SID's rows were just deleted. A list
                        // that names the same ID twice therefore keeps the later row instead of
                        // failing.
                        string sql1 = "REPLACE INTO printProductInfo (ID,SID,PrinterID,IType,ProductID,productdetailid,AppUpdateFlag)" +
                            " VALUES (@ID,@SID,@PrinterID,@IType,@ProductID,@productdetailid,@AppUpdateFlag)";
                        Connection.Execute(sql1, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("打印次数设置出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换打印次数信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //插入满减信息
        public static void UpdateProdMasterInfo(List<prodPromotionMasterInfo> list)
        {
            // Promotion header rows are written in one transaction. Their detail rows come through
            // UpdateProdDetailInfo in a separate transaction.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (prodPromotionMasterInfo Index in list)
                    {
                        string sql = "REPLACE INTO prodPromotionMasterInfo "
                            + "(SID,id,promotionId,code,text,dscText,GiftAmt,CreateDate,CreatePsn,defOption1,appupdateflag,updatetime,updateid,flag,backupflag)" +
                            " VALUES (@SID,@id,@promotionId,@code,@text,@dscText,@GiftAmt,@CreateDate,@CreatePsn,@defOption1,@appupdateflag,@updatetime,@updateid,@flag,@backupflag)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("满减优惠主表设置出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品满减信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //插入满减信息
        public static void UpdateProdDetailInfo(List<prodPromotionDetailInfo> list)
        {
            // Promotion detail rows are written in one transaction. They link to a header through
            // pid.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (prodPromotionDetailInfo Index in list)
                    {
                        string sql = "REPLACE INTO prodPromotionDetailInfo "
                            + "(SID,id,pid,amt,SaleAmt,GiftRate,OrderCode,MaxGifeQty,promotionType,defOption1,appupdateflag,updatetime,updateid,flag,backupflag)" +
                            " VALUES (@SID,@id,@pid,@amt,@SaleAmt,@GiftRate,@OrderCode,@MaxGifeQty,@promotionType,@defOption1,@appupdateflag,@updatetime,@updateid,@flag,@backupflag)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("满减优惠明细设置出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("商品满减信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新整单优惠
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateFullCutInfo(List<fullCutInfo> list)
        {
            // Whole-order discount rows, with a FullAmt threshold and a CutAmt reduction, are
            // written in one transaction exactly as received.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                IDbTransaction trans = Connection.BeginTransaction();
                try
                {
                    foreach (fullCutInfo Index in list)
                    {
                        // The statement begins with a space, which SQLite ignores; the REPLACE
                        // works as in the other methods.
                        string sql = " REPLACE INTO fullCutInfo "
                            + "(ID,SID,SPID,ScopeSID,FullAmt,CutAmt,StopFlag,Status,CreateTime,UpdateTime,AppUpdateFlag,Seq,UpdateID,promnotjoin,specialjoin)" +
                            " VALUES (@ID,@SID,@SPID,@ScopeSID,@FullAmt,@CutAmt,@StopFlag,@Status,@CreateTime,@UpdateTime,@AppUpdateFlag,@Seq,@UpdateID,@promnotjoin,@specialjoin)";
                        Connection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("整单优惠设置出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("整单优惠信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Writes machine records received from the server in one transaction. The cleanup flags it
        /// stores are the ones CheckIsClearData resets after clearing.
        /// </summary>
        internal static void UpdateMachineInfo(List<MachineInfo> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection SQLiteConnection = DbUtils.getConnection();
                IDbTransaction trans = SQLiteConnection.BeginTransaction();
                try
                {
                    foreach (MachineInfo Index in list)
                    {
                        // Thirty-seven columns are bound, including Cleanup_base, Cleanup_all,
                        // Cleanup_vip_base, Cleanup_yw, Cleanup_vip_yw and cleanup_stock_base. The
                        // lock password columns are also copied as received.
                        string sql = "REPLACE INTO MachineInfo (SID,ID,SoftName,SoftType,Ashiflag,MachineID,Chinaaddress,"
                            + "IP,Port,LoginName,LoginPsd,isUse,isMainTain1,PrnSumAmt1,isMainTain2,PrnSumAmt2,FirstLogin,"
                            + "opendate,closedate,appupdateflag,updatetime,updateid,lastdate,softversion,"
                            + "needSyn,Cleanup_base,Cleanup_all,Cleanup_vip_base,Cleanup_yw,Cleanup_vip_yw,soft_ashiflag,cleanup_stock_base,"
                            + "deletedproducts,phys_lock_pwd,pay_lock_pwd,defOption1,catestatus)"
                            + " VALUES (@SID,@ID,@SoftName,@SoftType,@Ashiflag,@MachineID,@Chinaaddress,"
                            + "@IP,@Port,@LoginName,@LoginPsd,@isUse,@isMainTain1,@PrnSumAmt1,@isMainTain2,@PrnSumAmt2,@FirstLogin,"
                            + "@opendate,@closedate,@appupdateflag,@updatetime,@updateid,@lastdate,@softversion,"
                            + "@needSyn,@Cleanup_base,@Cleanup_all,@Cleanup_vip_base,@Cleanup_yw,@Cleanup_vip_yw,@soft_ashiflag,@cleanup_stock_base,"
                            + "@deletedproducts,@phys_lock_pwd,@pay_lock_pwd,@defOption1,@catestatus)";
                        SQLiteConnection.Execute(sql, Index);
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    Diagnostics2.FileLogger.NotesToFile("机器信息设置出错：" + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("机器信息转换出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 判断是否需要清除数据
        /// </summary>
        public static void CheckIsClearData(string CaseType, List<MachineInfo> Machinelist)
        {
            // Clears one category of local tables for the session's SID, picked by CaseType, then
            // reports the cleanup back to the server. The steps run in order: delete, reset the
            // category's flag on the machine record, stamp it, send it. A delete that throws
            // therefore skips the flag reset, and the flag stays set for the next check.
            try
            {
                // It proceeds only when exactly one machine record is given. Zero or several
                // records are logged and the method returns; the finally still calls Close.
                if (Machinelist.Count() != 1)
                {
                    Diagnostics2.FileLogger.NotesToFile("未从机器表获取到当前机器机器码为“1”信息");
                    return;
                }
                // sid holds the session's SID, and that is the value every delete below binds to
                // the SID column. id holds the session's SID.
                long sid = AppContext.CurrentSession.SID;
                long id = AppContext.CurrentSession.SID;
                SQLiteConnection Connection = DbUtils.getConnection();
                // The labels are compared exactly, character for character. A CaseType matching
                // none of them falls through with nothing deleted and nothing sent.
                switch (CaseType)
                {
                    case "基本资料":
                        // The deletes in every case run without a transaction, so each one commits
                        // as soon as it runs.
                        string sql = "DELETE FROM SYSPARMS WHERE SID = @sid;";
                        Connection.Execute(sql, new { sid = sid });
                        // Only cleanup_stock_base is cleared for this label. appupdateflag 3, the
                        // new Updatetime and Updbflag 1 are set the same way in every case before
                        // the record is sent.
                        Machinelist.First().cleanup_stock_base = 0;
                        Machinelist.First().appupdateflag = 3;
                        Machinelist.First().Updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        Machinelist.First().Updbflag = 1;
                        // UpdateTime sends the machine record while the connection is still open.
                        // An exception from that call is caught by the outer catch below.
                        UpdateTime(Machinelist);
                        Diagnostics2.FileLogger.NotesToFile("本地删除系统参数信息正常");
                        break;
                    case "商品资料":
                        // This label removes SYSPARMS, category, product, attribute,
                        // specification, suit, material, spec-price and default-product rows for
                        // the SID.
                        string sql1 = "DELETE FROM SYSPARMS WHERE SID = @sid;";
                        Connection.Execute(sql1, new { sid = sid });
                        string sql11 = "DELETE FROM typeInfo WHERE SID = @sid;";
                        Connection.Execute(sql11, new { sid = sid });
                        string sql12 = "DELETE FROM productInfo WHERE SID = @sid;";
                        Connection.Execute(sql12, new { sid = sid });
                        string sql13 = "DELETE FROM memoTypeInfo WHERE SID = @sid;";
                        Connection.Execute(sql13, new { sid = sid, id = id });
                        string sql14 = "DELETE FROM productMemoInfo WHERE SID = @sid;";
                        Connection.Execute(sql14, new { sid = sid });
                        string sql15 = "DELETE FROM specInfo WHERE SID = @sid;";
                        Connection.Execute(sql15, new { sid = sid });
                        string sql16 = "DELETE FROM productSpecInfo WHERE SID = @sid;";
                        Connection.Execute(sql16, new { sid = sid });
                        string sql17 = "DELETE FROM suitInfo WHERE SID = @sid;";
                        Connection.Execute(sql17, new { sid = sid });
                        string sql18 = "DELETE FROM suitProductInfo WHERE SID = @sid;";
                        Connection.Execute(sql18, new { sid = sid });
                        string sql19 = "DELETE FROM stockmaterialInfo WHERE SID = @sid;";
                        Connection.Execute(sql19, new { sid = sid });
                        string sql1A = "DELETE FROM prodSpecPriceInfo WHERE SID = @sid;";
                        Connection.Execute(sql1A, new { sid = sid });
                        string sql1B = "DELETE FROM originalProductInfo WHERE SID = @sid;";
                        Connection.Execute(sql1B, new { id = id, sid = sid });
                        // Cleanup_base is the flag cleared for this label.
                        Machinelist.First().Cleanup_base = 0;
                        Machinelist.First().appupdateflag = 3;
                        Machinelist.First().Updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        Machinelist.First().Updbflag = 1;
                        UpdateTime(Machinelist);
                        Diagnostics2.FileLogger.NotesToFile("本地删除商品资料信息正常");
                        break;
                    case "VIP与营销资料":
                        // This label removes member, promotion, stock, supplier and discount data
                        // for the SID, plus the categories in typeInfo.
                        string sql2 = "DELETE FROM typeInfo WHERE SID = @sid;";
                        Connection.Execute(sql2, new { sid = sid });
                        string sql21 = "DELETE FROM memberTypeInfo WHERE SID = @sid;";
                        Connection.Execute(sql21, new { sid = sid });
                        string sql22 = "DELETE FROM memberInfo WHERE SID = @sid;";
                        Connection.Execute(sql22, new { sid = sid });
                        string sql23 = "DELETE FROM stockmaterialInfo WHERE SID = @sid;";
                        Connection.Execute(sql23, new { sid = sid });
                        string sql24 = "DELETE FROM promotionInfo WHERE SID = @sid;";
                        Connection.Execute(sql24, new { sid = sid });
                        string sql241 = "DELETE FROM prodPromotionMasterInfo WHERE SID = @sid;";
                        Connection.Execute(sql241, new { sid = sid });
                        string sql25 = "DELETE FROM prodPromotionDetailInfo WHERE SID = @sid;";
                        Connection.Execute(sql25, new { sid = sid });
                        string sql26 = "DELETE FROM stockInfo WHERE SID = @sid;";
                        Connection.Execute(sql26, new { sid = sid });
                        string sql261 = "DELETE FROM stockOrderInfo WHERE SID = @sid;";
                        Connection.Execute(sql261, new { sid = sid });
                        string sql27 = "DELETE FROM stockCommoditiesInfo WHERE SID = @sid;";
                        Connection.Execute(sql27, new { sid = sid });
                        string sql28 = "DELETE FROM tocomeProducts WHERE SID = @sid;";
                        Connection.Execute(sql28, new { sid = sid });
                        string sql29 = "DELETE FROM otherincomeInfo WHERE SID = @sid;";
                        Connection.Execute(sql29, new { sid = sid });
                        string sql291 = "DELETE FROM suppliesInfo WHERE SID = @sid;";
                        Connection.Execute(sql291, new { sid = sid });
                        string sql2A = "DELETE FROM fullCutInfo WHERE SID = @sid;";
                        Connection.Execute(sql2A, new { sid = sid });
                        string sql2A1 = "DELETE FROM memo_set_Info WHERE SID = @sid;";
                        Connection.Execute(sql2A1, new { sid = sid });
                        // Cleanup_vip_base is the flag cleared for this label.
                        Machinelist.First().Cleanup_vip_base = 0;
                        Machinelist.First().appupdateflag = 3;
                        Machinelist.First().Updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        Machinelist.First().Updbflag = 1;
                        UpdateTime(Machinelist);
                        Diagnostics2.FileLogger.NotesToFile("本地删除VIP与营销资料成功");
                        break;
                    case "餐台资料":
                        // This inner try has an empty catch. An error while clearing tables or
                        // sending the record is discarded without a log entry, and the method
                        // still ends normally.
                        try
                        {
                            string sql3 = "DELETE FROM tableTypeInfo WHERE SID = @sid;";
                            Connection.Execute(sql3, new { sid = sid });
                            string sql31 = "DELETE FROM tableInfo WHERE SID = @sid;";
                            Connection.Execute(sql31, new { sid = sid });
                            // Cleanup_vip_yw is the flag cleared for this label, which only clears
                            // table types and tables.
                            Machinelist.First().Cleanup_vip_yw = 0;
                            Machinelist.First().appupdateflag = 3;
                            Machinelist.First().Updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            Machinelist.First().Updbflag = 1;
                            UpdateTime(Machinelist);
                            Diagnostics2.FileLogger.NotesToFile("本地删除VIP与业务资料成功");
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case "机构资料":
                        // This label removes delivery addresses and staff for the SID. Cleanup_yw
                        // is the flag it clears.
                        string sql32 = "DELETE FROM togoaddressInfo WHERE SID = @sid;";
                        Connection.Execute(sql32, new { sid = sid });
                        string sql33 = "DELETE FROM userInfo WHERE SID = @sid;";
                        Connection.Execute(sql33, new { sid = sid });
                        Machinelist.First().Cleanup_yw = 0;
                        Machinelist.First().appupdateflag = 3;
                        Machinelist.First().Updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        Machinelist.First().Updbflag = 1;
                        UpdateTime(Machinelist);
                        Diagnostics2.FileLogger.NotesToFile("本地删除业务资料信息正常");
                        break;
                    case "所有资料":
                        // This label removes the union of the tables above, plus paywayInfo,
                        // daySetInfo and printProductInfo.
                        string sql34 = "DELETE FROM SYSPARMS WHERE SID = @sid;";
                        Connection.Execute(sql34, new { sid = sid });
                        string sql35 = "DELETE FROM typeInfo WHERE SID = @sid;";
                        Connection.Execute(sql35, new { sid = sid });
                        // sqlite_sequence holds SQLite's AUTOINCREMENT counters. It exists only
                        // once a table with AUTOINCREMENT has been created, so sqlite_master is
                        // checked first. The delete has no SID filter and resets the counters of
                        // every such table.
                        string sql36 = "DELETE FROM sqlite_sequence;";
                        if (Connection.ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE name = 'sqlite_sequence';") > 0)
                            Connection.Execute(sql36);
                        string sql37 = "DELETE FROM productInfo WHERE SID = @sid;";
                        Connection.Execute(sql37, new { sid = sid });
                        string sql38 = "DELETE FROM memoTypeInfo WHERE SID = @sid;";
                        Connection.Execute(sql38, new { sid = sid });
                        string sql39 = "DELETE FROM productMemoInfo WHERE SID = @sid;";
                        Connection.Execute(sql39, new { sid = sid });
                        string sql3A = "DELETE FROM specInfo WHERE SID = @sid;";
                        Connection.Execute(sql3A, new { sid = sid });
                        string sql3B = "DELETE FROM productSpecInfo WHERE SID = @sid;";
                        Connection.Execute(sql3B, new { sid = sid });
                        string sql3C = "DELETE FROM suitInfo WHERE SID = @sid;";
                        Connection.Execute(sql3C, new { sid = sid });
                        string sql3D = "DELETE FROM suitProductInfo WHERE SID = @sid;";
                        Connection.Execute(sql3D, new { sid = sid });
                        string sql3E = "DELETE FROM stockmaterialInfo WHERE SID = @sid;";
                        Connection.Execute(sql3E, new { sid = sid });
                        string sql3F = "DELETE FROM prodSpecPriceInfo WHERE SID = @sid;";
                        Connection.Execute(sql3F, new { sid = sid });
                        string sql3G = "DELETE FROM originalProductInfo WHERE SID = @sid;";
                        Connection.Execute(sql3G, new { sid = sid });
                        string sql4 = "DELETE FROM memberTypeInfo WHERE SID = @sid;";
                        Connection.Execute(sql4, new { sid = sid });
                        string sql41 = "DELETE FROM memberInfo WHERE SID = @sid;";
                        Connection.Execute(sql41, new { sid = sid });
                        string sql42 = "DELETE FROM promotionInfo WHERE SID = @sid;";
                        Connection.Execute(sql42, new { sid = sid });
                        string sql43 = "DELETE FROM prodPromotionMasterInfo WHERE SID = @sid;";
                        Connection.Execute(sql43, new { sid = sid });
                        string sql44 = "DELETE FROM prodPromotionDetailInfo WHERE SID = @sid;";
                        Connection.Execute(sql44, new { sid = sid });
                        string sql45 = "DELETE FROM stockInfo WHERE SID = @sid;";
                        Connection.Execute(sql45, new { sid = sid });
                        string sql451 = "DELETE FROM stockOrderInfo WHERE SID = @sid;";
                        Connection.Execute(sql451, new { sid = sid });
                        string sql46 = "DELETE FROM stockCommoditiesInfo WHERE SID = @sid;";
                        Connection.Execute(sql46, new { sid = sid });
                        string sql47 = "DELETE FROM tocomeProducts WHERE SID = @sid;";
                        Connection.Execute(sql47, new { sid = sid });
                        string sql48 = "DELETE FROM otherincomeInfo WHERE SID = @sid;";
                        Connection.Execute(sql48, new { sid = sid });
                        string sql481 = "DELETE FROM suppliesInfo WHERE SID = @sid;";
                        Connection.Execute(sql481, new { sid = sid });
                        string sql49 = "DELETE FROM fullCutInfo WHERE SID = @sid;";
                        Connection.Execute(sql49, new { sid = sid });
                        string sql491 = "DELETE FROM memo_set_info WHERE SID = @sid;";
                        Connection.Execute(sql491, new { sid = sid });
                        string sql4A = "DELETE FROM paywayInfo WHERE SID = @sid;";
                        Connection.Execute(sql4A, new { sid = sid });
                        string sql4A1 = "DELETE FROM daySetInfo WHERE SID = @sid;";
                        Connection.Execute(sql4A1, new { sid = sid });
                        string sql4B = "DELETE FROM tableTypeInfo WHERE SID = @sid;";
                        Connection.Execute(sql4B, new { sid = sid });
                        string sql4B1 = "DELETE FROM printProductInfo WHERE SID = @sid;";
                        Connection.Execute(sql4B1, new { sid = sid });
                        string sql4C = "DELETE FROM tableInfo WHERE SID = @sid;";
                        Connection.Execute(sql4C, new { sid = sid });
                        string sql4D = "DELETE FROM togoaddressInfo WHERE SID = @sid;";
                        Connection.Execute(sql4D, new { sid = sid });
                        string sql4E = "DELETE FROM userInfo WHERE SID = @sid;";
                        Connection.Execute(sql4E, new { sid = sid });

                        // Cleanup_all is the flag cleared for this label.
                        Machinelist.First().Cleanup_all = 0;
                        Machinelist.First().appupdateflag = 3;
                        Machinelist.First().Updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        Machinelist.First().Updbflag = 1;
                        UpdateTime(Machinelist);
                        Diagnostics2.FileLogger.NotesToFile("本地删除所有表单信息成功");
                        break;
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("获取标识、清空资料时出错" + ex.Message);
            }
            finally { DbUtils.Close(); }
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="list"></param>
        private static void UpdateTime(List<MachineInfo> list)
        {
            // Sends the machine records to the server as one JSON array through
            // ClientSynRequest.TableUpdate and logs any record the server reports as failed.
            // Nothing local is written.
            if (list.Count <= 0)
            {
                return;
            }
            List<string> paramValues = new List<string>();
            List<string> params1 = new List<string>();
            // The server table is chosen by Ajax.TableName.machineInfo. The body is the list as
            // serialized by Json.NET, using the property names of MachineInfo.
            string myJsonTableParams = Ajax.TableName.machineInfo;
            string myJsonStr = JsonConvert.SerializeObject(list);
            string retStr = ClientSynRequest.TableUpdate(myJsonTableParams, myJsonStr);
            // An empty or whitespace reply is treated as nothing to check, so the method ends
            // without a log entry.
            if (!string.IsNullOrWhiteSpace(retStr))
            {

                // The reply must be a JSON object. Any other shape throws on the cast, and that
                // exception goes to the caller's catch.
                JObject jo = (JObject)JsonConvert.DeserializeObject(retStr);
                if (jo[Ajax.RecordSet] != null && !string.IsNullOrWhiteSpace(jo[Ajax.RecordSet].ToString()))
                {
                    JArray ja = (JArray)jo[Ajax.RecordSet];
                    foreach (JToken ob in ja)
                    {
                        JObject bo = (JObject)ob;
                        // Each result entry is tested separately. Every failed entry writes its
                        // own log line, and each line names only the first machine's ID.
                        if (!isSuccess(bo))
                        {

                            Diagnostics2.FileLogger.NotesToFile("已发送更新过的机器信息，更新的致命错误，机器码为：" + list.First().ID.ToString());
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 判断是成功还是失败
        /// </summary>
        /// <param name="obj"></param>
        public static bool isSuccess(JObject obj)
        {
            // Returns true only when the object has the Ajax.success field and its text is exactly
            // "T". A missing field, "t" or "F" all give false.
            var position = obj[Ajax.success];
            if (position != null && "T".Equals(position.ToString()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 替换促销方案数据
        /// </summary>
        /// <param name="Data">数据源</param>
        /// <param name="IsDel">是否删除</param>
        /// <returns></returns>
        public static Boolean ReplaceGQData(ObservableCollection<ProductWarnInfo> Data, string IsDel = "")
        {
            try
            {
                // Stays false unless the server reports at least one success. An empty reply, or
                // one without a record set, therefore returns false and shows no message.
                Boolean appsucc = false;
                // The online check comes first, so nothing is marked or sent while offline; the
                // user sees a message and false is returned.
                if (!AppContext.CurrentSession.MainWindow.IsOnLine)
                {
                    CMessageBox.Show("系统处于离线状态，不能进行数据更新！");
                    return false;
                }
                List<ProductWarnInfo> listdel = new List<ProductWarnInfo>();
                foreach (ProductWarnInfo info in Data)
                {
                    // Any non-blank IsDel, such as "1", switches the method to delete mode. An
                    // empty or blank value means save mode.
                    if (string.IsNullOrWhiteSpace(IsDel))
                    {
                        if (info.Update)
                        {
                            // Records edited locally are sent with appupdateflag 3 and the current
                            // user's ID. A blank login ID becomes 0, and a non-numeric one makes
                            // Convert throw, which the outer catch turns into false.
                            info.appupdateflag = 3;
                            info.updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            info.updateid = string.IsNullOrWhiteSpace(BaseService.GetLoginUserId()) ? 0 : Convert.ToInt32(BaseService.GetLoginUserId());

                        }
                        // This check runs after the Update check, so a record with both flags ends
                        // up with appupdateflag 1.
                        if (info.IsNew)
                        {
                            info.appupdateflag = 1;
                            info.updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            info.updateid = string.IsNullOrWhiteSpace(BaseService.GetLoginUserId()) ? 0 : Convert.ToInt32(BaseService.GetLoginUserId());
                        }

                    }
                    else
                    {
                        // Delete mode sends trimmed copies with appupdateflag 2 and only the
                        // identifying and quantity fields. The caller's records are left
                        // unchanged.
                        ProductWarnInfo ns = new ProductWarnInfo();
                        ns.appupdateflag = 2;
                        ns.id = info.id;
                        ns.sid = info.sid;
                        ns.spid = info.spid;
                        ns.specid = info.specid;
                        ns.productid = info.productid;
                        ns.warnqty = info.warnqty;
                        ns.saleqty = info.saleqty;
                        listdel.Add(ns);
                    }
                }

                string myJsonTableParams = Ajax.TableName.productQty;
                string myJsonStr = "";
                if (string.IsNullOrWhiteSpace(IsDel))
                {
                    // Only new or edited records are serialized. If there are none, an empty JSON
                    // array is still sent to the server.
                    myJsonStr = JsonConvert.SerializeObject(Data.Where(a => (a.IsNew || a.Update == true)));
                }
                else
                {
                    myJsonStr = JsonConvert.SerializeObject(listdel);
                }

                // The reply lists one entry per record. Each entry's Ajax.id goes into the success
                // list or the error list, according to isSuccess.
                string retStr = ClientSynRequest.TableUpdate(myJsonTableParams, myJsonStr);
                List<string> succlist = new List<string>();
                List<string> errorlist = new List<string>();
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(retStr);
                    if (jo[Ajax.RecordSet] != null && !string.IsNullOrWhiteSpace(jo[Ajax.RecordSet].ToString()))
                    {
                        JArray ja = (JArray)jo[Ajax.RecordSet];
                        foreach (JToken ob in ja)
                        {
                            JObject bo = (JObject)ob;
                            if (isSuccess(bo))
                            {
                                // An entry without Ajax.id throws on ToString, and the outer catch
                                // then returns false.
                                succlist.Add(bo[Ajax.id].ToString());
                            }
                            else
                            {
                                errorlist.Add(bo[Ajax.id].ToString());
                            }

                        }
                        // Failure is reported only when no record succeeded. With one success and
                        // several errors the method shows the completion message and returns true.
                        if (succlist.Count == 0)
                        {
                            string msg = "更新数据失败";
                            foreach (string ff in errorlist)
                            {
                                msg += errorlist.Count + "。";

                            }
                            // Deletes report failure to the log only, while saves show it to the
                            // user.
                            if (!string.IsNullOrWhiteSpace(IsDel))
                            {
                                Diagnostics2.FileLogger.NotesToFile("致命错误，删除促销方案数据出错：" + msg);
                            }
                            else
                            {
                                CMessageBox.Show(msg);
                            }
                            appsucc = false;
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(IsDel))
                            {
                                CMessageBox.Show("促销方案录入完成");
                            }
                            appsucc = true;
                        }

                    }

                }
                return appsucc;

            }
            catch (Exception ex)
            {
                // An exception is logged with its message and reported as false, whatever was sent
                // before it.
                Diagnostics2.FileLogger.NotesToFile("致命错误方案录入失败：" + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// 更新分类资料信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateTypeDscInfo(List<typeDscInfo> list)
        {
            // Category description rows are written without a transaction, so a failure keeps the
            // rows written before it.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (typeDscInfo Index in list)
                {
                    string sql = "REPLACE INTO typeDscInfo " +
                        "(SID,defId,productTypeId,printTypeDsc,defOption1,appupdateflag,backupflag,updateid,updatetime) " +
                        " VALUES (@SID,@defId,@productTypeId,@printTypeDsc,@defOption1,@appupdateflag,@backupflag,@updateid,@updatetime)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换分类资料信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 更新会员充值范围信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateMemberRechargeScopeInfo(List<memberReChargeScopeInfo> list)
        {
            // Recharge-range rows are written without a transaction. The table name is joined to
            // the column list without a space, which SQLite accepts before an opening parenthesis.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (memberReChargeScopeInfo Index in list)
                {
                    string sql = "REPLACE INTO memberrechargescopeInfo" +
                        "(SpId,Sid,ID,RechargesScope,defOption1,appupdateflag,backupflag,updateid,updatetime)" +
                        " VALUES (@SpId,@Sid,@ID,@RechargesScope,@defOption1,@appupdateflag,@backupflag,@updateid,@updatetime)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换会员充值范围信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 更新送货座号信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateDeliverSeatInfo(List<DeliverSeatInfo> list)
        {
            // Delivery seat rows are written without a transaction into deliverOrderSeatInfo.
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (DeliverSeatInfo Index in list)
                {
                    // No column list is given, so values are matched to the table's columns by
                    // position. The table must have exactly these nine columns in this order.
                    string sql = "REPLACE INTO deliverOrderSeatInfo" +
                        " VALUES (@SID,@ID,@OrderCode,@SeatNumber,@defOption1,@appupdateflag,@updateid,@updatetime,@backupflag)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换送货座号信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 更新热销商品信息
        /// </summary>
        /// <param name="list"></param>
        /// <param name="incrementUpdate">是否是增量更新</param>
        public static void UpdateProductHotInfo(List<t_product_hot_Model> list, bool incrementUpdate)
        {
            // A null list is tolerated, and in that case nothing is cleared, even for a full
            // update.
            if (list == null)
            {
                return;
            }
            // For a full update the table is cleared before the empty check. An empty full list
            // therefore leaves no hot-sale rows, while an empty incremental list changes nothing.
            if (!incrementUpdate)
            {
                //清空表数据
                HotSaleProductService.DeleteHotSaleProducts();
            }
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection Connection = DbUtils.getConnection();
                foreach (t_product_hot_Model Index in list)
                {
                    // Rows are keyed as the table defines. In incremental mode, a row with an
                    // existing key is replaced and any other row is added.
                    string sql = "REPLACE INTO t_product_hot" +
                        "(f_SrcSysFlag,f_Sid,f_Id,f_ProductID,f_hotValue,f_memo,f_qty,f_flag,f_appUpdateFlag,f_backUpFlag,f_updateId,f_updateTime,f_createTime)" +
                        " VALUES (@f_SrcSysFlag,@f_Sid,@f_Id,@f_ProductID,@f_hotValue,@f_memo,@f_qty,@f_flag,@f_appUpdateFlag,@f_backUpFlag,@f_updateId,@f_updateTime,@f_createTime)";
                    Connection.Execute(sql, Index);
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("转换商品热销信息出错：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
