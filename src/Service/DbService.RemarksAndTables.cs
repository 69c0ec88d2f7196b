/*
 * Reads and writes the local SQLite store for a point-of-sale client: delivery address remarks,
 * memos, hand-over upload flags, pay ways, discount settings, product units, sale lookups, tables
 * and table types. Every method asks DbUtils for its connection, runs its SQL through Dapper and
 * calls DbUtils.Close in finally, so no connection is held between calls. Errors never reach the
 * caller; they are swallowed or logged, and the caller sees an empty list, a null, a blank object
 * or a fallback value instead. Remark inserts and updates set UpFlag to 0, which is the marker
 * GetRemark(sid, true) later reads to find rows still to upload. Number generators (product seq,
 * pay way code, suspended bill number) read the current maximum and add one, with a floor or a
 * fallback when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using ZalroDex.Entity;
using Dapper;
using System.Windows;

namespace ZalroDex.Service
{
    /// <summary>
    /// 数据库交互，复杂交互放这里
    /// </summary>
    public partial class DbService : BaseService
    {

        #region 备注对应的地址
        /// <summary>
        /// 获取备注对应的地址
        /// </summary>
        /// <returns></returns>
        public static void GetRemark(long sid, string parm, EnumAddressType enumaddrtype, ObservableCollection<togoaddressInfo> list)
        {
            // The list is emptied first, so after a failed query the bound collection shows no
            // rows rather than stale ones.
            list.Clear();
            try
            {
                // "where 1=1" gives a base condition, so every later clause can be appended
                // without checking whether a WHERE already exists.
                String strSql = Constants.BASE_QUERY_SQL + " FROM togoaddress where 1=1";
                // A null, empty or blank term adds no text filter, so all addresses of the given
                // type are returned.
                if (!string.IsNullOrWhiteSpace(parm))
                {
                    strSql += Constants.BASE_QUERY_WHERE + " (FID like '%' || @parm || '%' or Name like '%' || @parm || '%')";
                }
                // The address type always filters; the search term adds its own " and" clause.
                strSql += " and addrtype=@addrtype order by ACode";

                SQLiteConnection conn = DbUtils.getConnection();

                // Dapper binds id, addrtype and parm by name; addrtype is the enum's integer value
                // to match the stored column.
                foreach (var info in conn.Query<togoaddressInfo>(strSql, new
                {
                    id = sid,
                    addrtype = (int)enumaddrtype,
                    parm = parm
                }))
                {
                    list.Add(info);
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
        #endregion

        #region 获取点菜配送地址
        /// <summary>
        /// 获取点菜配送地址
        /// </summary>
        /// <returns></returns>
        public static void GetToGoAddress(String parm, ObservableCollection<togoflowInfo> list)
        {
            // Cleared first so a failed search leaves the view empty.
            list.Clear();
            try
            {
                // The first branch returns addresses whose alias, name or code contain the term;
                // the second returns the parent rows (father_code to area_code) of those matches,
                // limited to addrtype 1 to 4. UNION takes its column names from the first branch,
                // so area_code arrives as FID and name as Address. UNION drops rows that are equal
                // in every column, and the limit of 50 applies to the combined result.
                String strSql = @"select * From (
select A.code as FID,A.name as Address,A.alias,A.enable as addrstate,A.addrtype from 
(
select * from toGoAddress where alias like '%' || @parm || '%' or name like '%' || @parm || '%' or code like '%' || @parm || '%' 
) as A
UNION 
select * from (
select  B.area_code ,B.name,B.alias,B.enable,B.addrtype from 
(
select * from toGoAddress where alias like '%' || @parm || '%' or name like '%' || @parm || '%' or code like '%' || @parm || '%' 
) as A inner join toGoAddress as B on A.father_code=B.area_code where B.addrtype in (1,2,3,4) 
)) limit 50";
                SQLiteConnection conn = DbUtils.getConnection();
                // With an empty term each pattern becomes '%%', which matches any non-null value,
                // so a null or empty parm lists up to 50 addresses.
                foreach (var info in conn.Query<togoflowInfo>(strSql, new { parm = parm ?? string.Empty }))
                {
                    // UNION only merges rows equal in every column, so one FID can still come back
                    // twice with different alias or state; only its first row is kept. The list
                    // holds at most 50 rows, so the linear search stays small.
                    var query = list.FirstOrDefault(p => p.FID == info.FID);
                    if (query == null)
                    {
                        list.Add(info);
                    }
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
        #endregion



        #region 获取备注对应的地址
        /// <summary>
        /// 获取备注对应的地址
        /// </summary>
        /// <returns></returns>
        public static List<togoaddressInfo> GetRemark(long sid, bool upload)
        {
            // A new list is built on each call; on failure it is returned empty.
            List<togoaddressInfo> list = new List<togoaddressInfo>();
            try
            {
                String strSql = Constants.BASE_QUERY_SQL + " FROM togoaddress";
                // With upload true only rows with UpFlag 0 are read, which is the value
                // InsertRemark and UpdateRemark write, so this returns the rows changed since they
                // were last marked.
                if (upload)
                {
                    strSql += " where UpFlag=0";
                }

                SQLiteConnection conn = DbUtils.getConnection();

                // The id parameter is passed along with the SQL; without upload the whole
                // togoaddress table is returned with no store filter in this text.
                foreach (var info in conn.Query<togoaddressInfo>(strSql, new
                {
                    id = sid
                }))
                {
                    list.Add(info);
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
        #endregion

        #region 新增备注之中关系地址操作
        /// <summary>
        /// 新增备注之中关系地址操作
        /// </summary>
        public static void InsertRemark(togoaddressInfo info)
        {
            //无论多端口单端口 updatetime都不能为空
            info.UpdateTime = BaseService.GetNow();

            // Every column value comes from the info properties by name; UpFlag is written as the
            // literal 0 so the new row counts as not yet uploaded.
            try
            {
                string strSql = @"INSERT INTO togoaddress(FID, Name, Code, ACode, Type, addrtype,UpdateTime,UpFlag,enable,alias)
                        VALUES ( @FID, @Name, @Code, @ACode, @Type, @addrtype,@UpdateTime,0,@enable,@alias);";
                SQLiteConnection conn = DbUtils.getConnection();
                // A failed insert is swallowed, so the caller cannot tell whether the row was
                // written.
                conn.Execute(strSql, info);
            }
            catch 
            {
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        #region 修改备注之中关系地址操作
        /// <summary>
        /// 修改备注之中关系地址操作
        /// </summary>
        public static void UpdateRemark(togoaddressInfo info)
        {
            // The row is found by SID. addrtype and alias are not in the SET list, so they keep
            // their stored values; UpdateTime is written as given in info, not refreshed here.
            try
            {
                string strSql = @"UPDATE togoaddress set FID=@FID, Name=@Name, Code=@Code, ACode=@ACode, Type=@Type,enable=@enable,
                                            UpdateTime=@UpdateTime,UpFlag= 0 where SID= @SID";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(strSql, info);
            }
            catch 
            {
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        #region 备忘录操作
        public static memoInfo GetMemoInfo(long spid, string code)
        {
            // Starts as a blank memoInfo, so the method never returns null: no match and a failed
            // query both give this empty object.
            memoInfo info = new memoInfo();
            try
            {
                // ifnull lets a null code match a stored NULL Code as well as an empty one.
                // GetMemoInfoByMemoCode below lacks this and finds nothing for NULL codes.
                String strSql = Constants.BASE_QUERY_SQL + " FROM memoInfo where SPID=@storeid and ifnull(Code, '')=@memo_code";
                SQLiteConnection conn = DbUtils.getConnection();

                // Each matching row replaces the previous one, so with several matches the last
                // row read is returned.
                foreach (memoInfo m in conn.Query<memoInfo>(strSql, new { storeid = spid, memo_code = code }))
                {
                    info = m;
                }
            }
            catch { }
            finally
            {
                DbUtils.Close();
            }
            return info;
        }
        #endregion

        /// <summary>
        /// 根据备忘录编码获得记录
        /// </summary>
        public static memoInfo GetMemoInfoByMemoCode(long spid, string code)
        {
            // As in GetMemoInfo, a blank memoInfo is returned when nothing matches or the query
            // fails.
            memoInfo info = new memoInfo();
            try
            {
                // The match is on mealmemocode rather than Code; a null code compared with =
                // matches no row.
                String strSql = Constants.BASE_QUERY_SQL + " FROM memoInfo where SPID=@storeid and mealmemocode=@memo_code";
                SQLiteConnection conn = DbUtils.getConnection();

                // The last matching row wins when more than one is found.
                foreach (memoInfo m in conn.Query<memoInfo>(strSql, new { storeid = spid, memo_code = code }))
                {
                    info = m;
                }
            }
            catch { }
            finally
            {
                DbUtils.Close();
            }
            return info;
        }
       
        #region 单据上传成功后执行的sql

        /// <summary>
        /// 更新交接班上传状态
        /// </summary>
        public static void UpdateHandOverMasterUpFlag(List<string> list)
        {
            try
            {
                // A null list makes the foreach throw; that is caught and logged like a database
                // error.
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var item in list)
                {
                    // Each hand-over ID is updated as a separate statement. If one fails, the loop
                    // stops there; rows before it keep isupload=1 and the rest stay unchanged.
                    conn.Query(@"update handoverMasterInfo set isupload=1 where ID = @ID", new { ID = item });
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so the caller is not told which IDs were
                // marked.
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        #endregion

        #region 获得最大产品编码数

        /// <summary>
        /// Returns the next product sequence: the highest Seq of the current store plus one.
        /// </summary>
        public static int GetMaxProductSeq()
        {
            int maxSeq = 0;
            try
            {
                // Seq is cast to INT so the maximum is numeric; as text, "9" would sort above
                // "10". The store id is a number joined into the SQL text.
                String strSql = "SELECT max(CAST(Seq as INT)) FROM product where storeid=" + GlobalData.SID.ToString();

                object resultObj = null;
                SQLiteConnection conn = DbUtils.getConnection();
                resultObj = conn.ExecuteScalar(strSql);

                // When the store has no products no number is parsed, maxSeq stays 0 and the
                // result is 1. With a highest Seq of 41 the method returns 42.
                if (resultObj != null)
                {
                    maxSeq = int.Parse(resultObj.ToString());
                }
            }
            catch(Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            // A failed query also leaves maxSeq at 0, so errors give 1 as well.
            return maxSeq + 1;
        }
        #endregion

        #region 从服务器上下载配置信息

        /// <summary>
        /// 下载服务器配置
        /// </summary>
        /// <returns></returns>
        public static void GetServerParameter(long sid, List<parameterInfo> paraList)
        {
            // The new list is only local to this method; rows added to it are not returned through
            // the parameter.
            if (paraList == null)
            {
                paraList = new List<parameterInfo>();
            }
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // Only parameters flagged isServer = 1 for the given store are read.
                foreach (var item in conn.Query<Sysparms>(@"select * from sysparms where Storeid=@sid and isServer =1 ", new
                {
                    sid = sid,
                }))
                {
                    // Each Sysparms row is wrapped in a parameterInfo; SPID is taken from
                    // GlobalData.SID, not from the sid argument.
                    parameterInfo info = new parameterInfo(item);
                    info.SPID = GlobalData.SID;
                    paraList.Add(info);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        #region 折扣设置
        public static void GetDiscountList(long sid, ObservableCollection<Sysparms> list)
        {
            // Cleared first so the defaults below can detect an empty result.
            list.Clear();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Rows are read in keyid order, which sets the order of the discount buttons in
                // the list.
                foreach (var item in conn.Query<Sysparms>(@"select * from sysparms where type=@type and Storeid=@id order by keyid asc", new
                {
                    type = Constants.Discount_SET,
                    id = sid
                }))
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            // When the store has no discount rows, or the query failed, six defaults are built in
            // memory only and not written to the database.
            if (list.Count <= 0)
            {
                for (int i =1; i<= 6; i++)
                {
                    Sysparms info = new Sysparms();
                    info.Storeid = sid;
                    info.Keyid = i.ToString();
                    // Keyvalue falls by 10 per key: key 1 gets (10-1)*10 = 90, key 2 gets 80, down
                    // to key 6 with 40.
                    info.Keyvalue = ((10 - i) * 10).ToString();
                    info.Type = Constants.Discount_SET;
                    // Defaults are marked isServer = 1, the same flag GetServerParameter filters
                    // on.
                    info.isServer = 1;
                    list.Add(info);
                }
            }
        }

        #endregion

        #region 收款界面相关方法

        #region 更新付款方式

        /// <summary>
        /// Returns 1 when the statement runs and -1 when it throws; a statement that matches no row
        /// still returns 1.
        /// </summary>
        public static int UpdatePayWayInfo(paywayInfo info)
        {
            int result = 1;
            try
            {
                // The row is found by both id and storeid, so a pay way of another store is never
                // changed.
                string strSql = Constants.UPDATE_SQL + "paywayInfo set " + Constants.BASE_UPDATE_atom + " , [Code] = @Code , pay_way_name = @pay_way_name , pay_way_alias = @pay_way_alias , pay_way_short_alias = @pay_way_short_alias , level = @level , close_cash_box = @close_cash_box , commit_type = @commit_type , commit_rate = @commit_rate , [Type] = @Type , [custom] = @custom , pay_way_number = @pay_way_number , [is_card_bag] = @is_card_bag , [card_bag_amount] = @card_bag_amount where [id] = @id AND storeid = @storeid";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(strSql, info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
                result = -1;
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }
        #endregion

        #region 获取最大添加付款方式的单据

        /// <summary>
        /// Builds the code for a new pay way: the store's highest code plus one, never below 20.
        /// </summary>
        public static string GenPayWayCode()
        {
            string result = "";
            try
            {
                string strSql = "SELECT max(code) FROM paywayInfo where storeid=" + GlobalData.SID.ToString();
                object resultObj = null;
                SQLiteConnection conn = DbUtils.getConnection();
                resultObj = conn.ExecuteScalar(strSql);

                if (resultObj != null)
                {
                    // Codes under 20 are lifted to 20: a highest code of 5 gives 6, raised to 20;
                    // a highest code of 25 gives 26.
                    int nextCode = int.Parse(resultObj.ToString()) + 1;
                    if (nextCode < 20)
                    {
                        nextCode = 20;
                    }
                    result = nextCode.ToString();
                }
            }
            catch
            {

            }
            finally
            {
                DbUtils.Close();
            }
            // When no code was found or parsing failed, result is still empty and
            // Constants.OP_INSERT is returned instead of a number.
            if (string.IsNullOrWhiteSpace(result))
            {
                result = Constants.OP_INSERT;
            }
            return result;
        }
        #endregion


        #endregion

        #region 从本地数据库查询商品单位名称
        /// <summary>
        /// 从本地数据库查询商品单位名称
        /// </summary>
        /// <returns></returns>
        public static List<string> QueryProductUnit(long spid)
        {
            List<string> list = new List<string>();
            try
            {
                // All typeinfo rows of the store are read, but only their Name is kept.
                String strSql = Constants.BASE_QUERY_SQL + " FROM typeinfo where SPID = @storeid";
                SQLiteConnection conn = DbUtils.getConnection();


                foreach (var info in conn.Query<typeInfo>(strSql, new
                {
                    storeid = spid
                }))
                {
                    // Names are added in query order; duplicates are kept.
                    list.Add(info.Name);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + "QueryProductUnit__" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }
        #endregion


        #region 从本地数据库中查询餐桌信息
        /// <summary>
        /// 根据id查询某个餐桌信息
        /// </summary>
        /// <returns></returns>
        public static tableInfo QueryTableInfoByID(int id)
        {
            // Stays null when no table has this id or the query fails.
            tableInfo info = null;
            try
            {
                String strSql = Constants.BASE_QUERY_SQL + " FROM tableInfo where id = @id";
                SQLiteConnection conn = DbUtils.getConnection();

                // Only the first row is taken; the break stops reading further rows.
                foreach (var table in conn.Query<tableInfo>(strSql, new
                {
                    id = id
                }))
                {
                    info = table;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {

                DbUtils.Close();
            }
            return info;

        }
        #endregion


        #region （带位详细）从本地数据库中查询餐桌信息
        /// <summary>
        /// 查询某个指定餐桌的餐桌信息
        /// </summary>
        /// <returns></returns>
        public static List<tableInfo> QuerySpecTableInfo(string TmpTableCode)
        {
            // Returns an empty list when nothing matches but null when the query throws, so
            // callers can tell the two apart.
            List<tableInfo> result = new List<tableInfo>();
            try
            {
                //此处当上传指定餐桌上的情况时，只更新  正在使用、已开台、已结帐、包厢预定、大厅预定... 处于使用状态的餐桌
                //空闲、禁用、已清台是无需上传的
                String strSql = @"SELECT Id, Seq, Type, Code, Name, Capacity, 1-DaTaiFlag  as ValueFlag, 
                                     Status, Remark, Image, X, Y,tableTypeId,tmp_table_code,occupied_amount,UseDay,UseTime,ArriveDay,ArriveTime,
                                     DaTaiFlag,UpFlag
                                    FROM tableInfo Where tmp_table_code = @TmpTableCode and tableInfo.Status in (1,3,4,5,6,7)  and Type <> " + (int)EnumTableStatus.DaTai;

                // The excluded type is the integer value of EnumTableStatus.DaTai, joined into the
                // SQL text.
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var table in conn.Query<tableInfo>(strSql, new
                {
                    TmpTableCode = TmpTableCode
                }))
                {
                    result.Add(table);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
                result = null;
            }
            finally
            {

                DbUtils.Close();
            }
            return result;
        }
        #endregion

        #region 从本地数据库中查询餐桌信息

        /// <summary>
        /// 从本地数据库中查询餐桌位
        /// </summary>
        /// <returns></returns>
        public static List<tableInfo> QueryAllTableInfo()
        {
            // Reads every table row with no store filter; as in QuerySpecTableInfo, an error gives
            // null and no rows give an empty list.
            List<tableInfo> result = new List<tableInfo>();
            try
            {
                // The same column list and ValueFlag rule as QuerySpecTableInfo, so both return
                // rows of the same shape.
                String strSql = @"SELECT Id, Seq, Type, Code, Name, Capacity, 1-DaTaiFlag  as ValueFlag, 
                                     Status, Remark, Image, X, Y,tableTypeId,tmp_table_code,occupied_amount,UseDay,UseTime,ArriveDay,ArriveTime,
                                    DaTaiFlag,UpFlag
                                    FROM tableInfo";

                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var table in conn.Query<tableInfo>(strSql))
                {
                    result.Add(table);
                }


            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
                result = null;
            }
            finally
            {

                DbUtils.Close();
            }
            return result;
        }

        #endregion

        #region 根据主键Id来删除餐厅上的一张带台
        public static void DeleteDaTaiTableInfo(int TmpTableID)
        {
            try
            {
                // The id is an int joined into the SQL text, so no quoting is needed. Only a 带台 row
                // (DaTaiFlag 1) goes; a table of the map stays.
                String strSql = Constants.DELETE_SQL + "tableInfo where Id = " + TmpTableID.ToString() + " and DaTaiFlag = 1";
                SQLiteConnection conn = DbUtils.getConnection();
                // Nothing is reported when no row matches; the delete simply affects no rows.
                conn.Execute(strSql);

            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        #region 从本地数据库中查询餐桌类型信息
        /// <summary>
        /// 从本地数据库中查询餐桌类型
        /// </summary>
        /// <returns></returns>
        public static IList<tableTypeInfo> QueryTableType(long sid)
        {
            // Returned empty when the store has no table types or the query fails.
            IList<tableTypeInfo> tabletypeinfo = new List<tableTypeInfo>();
            try
            {
                String strSql = Constants.BASE_QUERY_SQL + " FROM tableTypeInfo where SID = @storeid";

                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var tableType in conn.Query<tableTypeInfo>(strSql, new { storeid = sid }))
                {
                    tabletypeinfo.Add(tableType);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return tabletypeinfo;
        }
        #endregion

        #region
        /// <summary>
        /// 获取当前门市下所有餐桌
        /// </summary>
        /// <returns></returns>
        public static List<tableInfo> QueryTableInfo(long sid)
        {
            // Regular tables of the store come first (DaTaiFlag = 0); 带台 rows are then merged in
            // from TableService.
            List<tableInfo> tableList = new List<tableInfo>();
            try
            {
                String strSql = Constants.BASE_QUERY_SQL + " FROM tableInfo where SID = @storeid and DaTaiFlag = 0 ";
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (var info in conn.Query<tableInfo>(strSql, new
                {
                    storeid = sid
                }))
                {
                    tableList.Add(info);
                }
                //加载带台
                List<tableInfo> daTaiTables = new List<tableInfo>();
                // A null result from TableService skips the merge, leaving only the regular
                // tables.
                daTaiTables = TableService.GetDaTaiTableList();
                if (daTaiTables != null)
                {
                    foreach (var daTaiTable in daTaiTables)
                    {
                        // The flag is forced to 1 on each row from TableService so it reads as 带台
                        // whatever it held before.
                        daTaiTable.DaTaiFlag = 1;
                        // Each 带台 goes right after the last row sharing its tmp_table_code,
                        // including 带台 already placed. With [A(c1), B(c2)], a first 带台 of c1 gives
                        // [A, d1, B] and a second gives [A, d1, d2, B], keeping them in arrival
                        // order.
                        var lastSameCode = tableList.LastOrDefault(p => p.tmp_table_code == daTaiTable.tmp_table_code);
                        if (lastSameCode != null)
                        {
                            tableList.Insert(tableList.IndexOf(lastSameCode) + 1, daTaiTable);
                        }
                        else
                        {
                            // A 带台 whose code matches no row is appended at the end.
                            tableList.Add(daTaiTable);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error while merging is logged and the tables gathered so far are still
                // returned.
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return tableList;
        }
        #endregion


        #region 取外卖单、带台

        /// <summary>
        /// 取某个外卖单
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="takeout"></param>
        /// <param name="takeoutorder"></param>
        /// <returns></returns>
        public static saleMasterInfo GetSaleMasterInfoByTakeOut(long sid, int takeout, string takeoutorder)
        {
            // Stays null when no open bill (BillStatus 0) matches the takeout type and order
            // number.
            saleMasterInfo master = null;
            try
            {
                String strSql = Constants.BASE_QUERY_SQL + " FROM saleMaster where storeid=@id and BillStatus = 0 and takeout=@takeout and takeout_order=@tko";
                SQLiteConnection conn = DbUtils.getConnection();
                // Every match replaces the previous one, so the last row read is returned.
                foreach (var item in conn.Query<saleMasterInfo>(strSql, new { id = sid, takeout = takeout, tko = takeoutorder }))
                {
                    master = item;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return master;
        }
        #endregion

        #region 从数据库中查询订单明细
        /// <summary>
        /// 从数据库中查询订单明细   按商品ID查询
        /// </summary>
        /// <returns></returns>
        public static saleDetailInfo GetSaleDetailByProduct(long sid, long productid)
        {
            // Null when the product has no open line in the store or the query fails.
            saleDetailInfo detail = null;
            try
            {
                String strSql = Constants.BASE_QUERY_SQL + " FROM saleDetail where productid = @productid and storeid= @storeid and BillStatus = 0";
                SQLiteConnection conn = DbUtils.getConnection();

                // Only the first open line for the product is returned; other lines of the same
                // product are ignored.
                foreach (var row in conn.Query<saleDetailInfo>(strSql, new
                {
                    storeid = sid,
                    productid = productid
                }))
                {
                    detail = row;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return detail;
        }
        #endregion

        #region 从本地数据库中查询当前付款方式状态信息

        /// <summary>
        /// 按ID查询付款方式是否启用
        /// </summary>
        /// <param name="payid"></param>
        /// <returns></returns>
        public static salePayWayInfo GetSalePayWayNorvaNo(int payid)
        {
            // Null when no pay way has this id or the query fails.
            salePayWayInfo result = null;
            try
            {
                // The row of paywayInfo is mapped onto salePayWayInfo by matching column and
                // property names.
                String strSql = Constants.BASE_QUERY_SQL + " FROM paywayInfo where id = @payid";

                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var payWay in conn.Query<salePayWayInfo>(strSql, new { payid = payid }))
                {
                    result = payWay;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {

                DbUtils.Close();
            }
            return result;
        }
        #endregion



        /// <summary>
        /// Builds the next suspended-bill number for today: the date as "yyyyMMdd" followed by a
        /// four-digit sequence.
        /// </summary>
        public static string GetSuspendBillBillNo()
        {
            // When no suspended bill exists today, or the lookup fails, the sequence starts from 0
            // and the result ends in 0001.
            int billSeq = 0;
            try
            {
                // BillNo is matched on its first 8 characters against today's "yyyyMMdd", the
                // form new numbers are built with below.
                String strSql = "SELECT max(BillNo) FROM t_sale_master where SID=@id and SuspendFlag = 1 and substr(BillNo,1,8)=@today";
                SQLiteConnection conn = DbUtils.getConnection();
                object resultObj = conn.ExecuteScalar(strSql, new
                {
                    id = GlobalData.SID,
                    today = DateTime.Now.ToString("yyyyMMdd")
                });
                if (resultObj != null)
                {
                    String maxBillNo = resultObj.ToString();
                    // The last four characters are the sequence: if today's highest number ends in
                    // 0007, billSeq becomes 7 and the new number ends in 0008.
                    billSeq = int.Parse(maxBillNo.Substring(maxBillNo.Length - 4));
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(Constants.NOTESNAME + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            billSeq += 1;
            // PadLeft only widens, so a sequence above 9999 gives five digits instead of four.
            return DateTime.Now.ToString("yyyyMMdd") + billSeq.ToString().PadLeft(4, '0');
        }


        public static void UpdateSaleDetailSubQty(saleDetailInfo info)
        {
            try
            {
                // The row is matched by id, store and product (BillStatus is 0 on every saved
                // line); if nothing matches, nothing changes and no error is raised.
                String strSql = Constants.UPDATE_SQL + "sale_detail set " + Constants.BASE_UPDATE_atom + ", SubQty = @SubQty where id=@id and BillStatus = 0 and SID = @SID and ProductId=@ProductId";

                SQLiteConnection conn = DbUtils.getConnection();
                // The update runs through Query, and any error is swallowed, so the caller is not
                // told whether SubQty changed.
                conn.Query(strSql, info);
            }
            catch { }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
