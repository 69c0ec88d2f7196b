/*
 * Opens tables by writing bill rows to the saleMaster table, and reads those rows back.
 * FoundingCheck fills in the operator, open time, head count and server on a tableInfo. Founding
 * copies those values into a new bill row, but only if the table has no open bill. The bill number
 * comes from GetMaxBillNo. After the insert, upSqlMasterServeId fills the server column and
 * GenOriginalProduct adds the table type's default dishes to the bill just inserted. Many database
 * calls catch their errors and log or drop them instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Windows;
using ZalroDex.Common;
using ZalroDex.Entity;
using ZalroDex.Controls;
using Dapper;
using System.Data.SqlClient;

namespace ZalroDex.Service
{
    /// <summary>
    /// 开台类
    /// </summary>
    public partial class TableService
    {
        /// <summary>
        /// 自动生成账单的编号
        /// 规则为4为数字不足前位补零
        /// </summary>
        /// <returns></returns>
        public static string GetMaxBillNo()
        {
            // The same device code filters the query below and starts the returned number.
            string DeviceCode = BaseService.GetDeviceCode(GlobalInfo.SID);

            // Only this shop, branch and till (the device code the bills store as MachNo) and rows
            // dated today or later count, so the numbering restarts each day for each till.
            string strSql = " select max(ID) from saleMaster where sid=" + GlobalInfo.SID.ToString() + " and spid=" + GlobalInfo.SPID.ToString()
                + " and machno='" + EscapeSqlText(DeviceCode) + "' and wdate>='" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'";
            int nextid = 0;
            try
            {
                // The counter comes from the highest row ID among today's bills for this till, not
                // from a count of them.
                nextid = SqlDbUtils.execSqlInt(strSql);
            }
            catch (Exception ex)
            {
                // If the query throws, the counter stays 0, so the number ends in 0001.
                LogHelper.NotesToFile(ex.Message);
            }
            nextid++;
            // Example: max(ID) 41 gives nextid 42 and the tail "0042", so the result is device
            // code, then today's yyMMdd, then 0042. PadLeft only pads, so a value above 9999 keeps
            // all its digits.
            var counterText = nextid.ToString().PadLeft(4, '0');
            return DeviceCode + System.DateTime.Now.ToString("yyMMdd") + counterText;
        }

        /// <summary>
        /// 获取桌台的账单Id 
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public static int GetMaxBillID(int tableid)
        {
            int deviceId = Int32.Parse(BaseService.GetDeviceID(GlobalInfo.SID));

            // Only an open bill (IsDeleted=0) on this table counts.
            string strSql = " select ID from saleMaster where Sid=" + GlobalInfo.SID.ToString() + " and spid=" + GlobalInfo.SPID.ToString()
                + " and TableID=" + tableid.ToString() + " and IsDeleted=0";
            int billId = 0;
            try
            {
                // If the query throws, the error is logged and billId stays 0.
                billId = SqlDbUtils.execSqlInt(strSql);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(ex.Message);
            }
            return billId;
        }

        /// <summary>
        /// 更新主表的Serveid
        /// </summary>
        private static void upSqlMasterServeId()
        {
            string Sids = GlobalInfo.SID.ToString();
            string spids = GlobalInfo.SPID.ToString();
            string time = System.DateTime.Now.ToString("yyyy-MM-dd");
            string deviceCode = EscapeSqlText(BaseService.GetDeviceCode(GlobalInfo.SID));
            // Counts today's rows on this till whose o_servid is already set. The branch below
            // depends only on whether that result is null or blank.
            string strSql = "select count(1) from saleMaster where o_servid>0 and sid=" + Sids + " and spid=" + spids + " and machno='" + deviceCode + "'"
                + " and wdate>='" + time + "'";

            object servedCount = SqlDbUtils.ExecuteObject(strSql);
            if (servedCount == null || string.IsNullOrWhiteSpace(servedCount.ToString()))
            {
                // Both updates touch only rows whose o_servid is still 0, so a value set earlier
                // is kept. This branch copies serveid.
                strSql = "update saleMaster set o_servid=serveid where o_servid=0 and sid=" + Sids + " and spid=" + spids + " and machno='" + deviceCode + "'"
               + " and wdate>='" + time + "'";
            }
            else
            {
                // This branch fills o_servid from OperID instead.
                strSql = "update saleMaster set o_servid=OperID where o_servid=0 and sid=" + Sids + " and spid=" + spids + " and machno='" + deviceCode + "'"
               + " and wdate>='" + time + "'";
            }

            // A failed update is dropped without logging.
            try
            {
                SqlDbUtils.ExecuteSql(strSql);
            }
            catch
            {

            }

        }
        /// <summary>
        /// 更新台帐表的金额字段
        /// </summary>
        public static void UpdateRefundMasterRRAmt(Entity.saleMasterInfo TmpMasterInfo)
        {
            string Sids = GlobalInfo.SID.ToString();
            string spids = GlobalInfo.SPID.ToString();
            // The row to update is the reopened bill's own, by the bill number InsertMaster gave it.
            string strSql = string.Format("update saleMaster set Amt={0}, DscAmt={1}, RRAmt={2}, OtherAmt={3}  where   sid ={4} and spid ={5} and billno ='{6}'",
                TmpMasterInfo.Amt, TmpMasterInfo.DscAmt, TmpMasterInfo.RRAmt, TmpMasterInfo.OtherAmt, Sids, spids, EscapeSqlText(TmpMasterInfo.BillNo));

            // Errors are dropped without logging, so a failed update leaves the row as it was and
            // the caller is not told.
            try
            {
                SqlDbUtils.ExecuteSql(strSql);
            }
            catch
            {

            }

        }

        public static List<saleMasterInfo> GetSqlMasterList()
        {
            // Filters by shop only, not by branch or till.
            var sql = @"select * from saleMaster where IsDeleted=0 and sid =" + GlobalInfo.SID.ToString();
            return SqlDbUtils.ExecuteList<Entity.saleMasterInfo>(sql);
        }
        /// <summary>
        /// 开台校验
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <returns></returns>
        public static int FoundingCheck(tableInfo tableInfo,bool checkReverseTable= true)
        {
            // A blank or non-positive head count shows the warning and returns -1 before tableInfo
            // is changed.
            if (string.IsNullOrWhiteSpace(tableInfo.Person.ToString()) || tableInfo.Person <= 0)
            {
                CMessageBox.Show(Constants.TablePersonWarning);
                return -1;
            }

            if(checkReverseTable)
            {
                // With checkReverseTable false, this ReverseTableCheck step is skipped entirely.
                if (ReverseTableCheck(tableInfo,true) < 0)
                {
                    return -1;
                }
            }

            // int.Parse throws if the login id is not numeric. From here on, the method writes
            // into the caller's tableInfo.
            int loginUserId = int.Parse(BaseService.GetLoginUserId());

            tableInfo.OperID = loginUserId;
            // An open time the caller already set is kept.
            if (tableInfo.OpenTime == DateTime.MinValue)
            {
                tableInfo.OpenTime = DateTime.Now;
            }
            tableInfo.OperCode = BaseService.GetLoginUserCode();
            if (tableInfo.ActPerson == 0)
            {
                tableInfo.ActPerson = tableInfo.Person;//实际人数不能为0
            }
            //tableInfo.Person 开台设置人数体现消费人数
            //tableInfo.ActPerson 用于点菜体现消费人数
            if (tableInfo.serveid == 0)
            {
                // A server is filled in only when none was chosen and the logged-in user has
                // serveflag 1. Otherwise serveid stays 0.
                var userinfo = DbService.GetUserInfo(GlobalInfo.SID, loginUserId);
                if (userinfo != null && userinfo.serveflag == 1)
                {
                    tableInfo.serveid = loginUserId;
                }
            }
            return 1;
        }
        /// <summary>
        /// 查询台账的服务员
        /// </summary>
        /// <param name="SaleID"></param>
        /// <param name="BillNo"></param>
        /// <returns></returns>
        public static int FoundServeId(long SaleID, string BillNo)
        {
            // Both the sale ID and the bill number must match.
            var strSql = string.Format("select serveid from saleMaster where ID={0} and  billno ='{1}'",SaleID, EscapeSqlText(BillNo));
            var serveId = SqlDbUtils.ExecuteObject(strSql);
            if(serveId == null)
            {
                return 0;
            }
            // A missing row gives null, and a NULL column gives DBNull, whose ToString is empty.
            // Both map to 0.
            return string.IsNullOrWhiteSpace(serveId.ToString())?0:Convert.ToInt32(serveId);
        }

        public static int FoundServeIdByNo(string BillNo)
        {
            // Matches on bill number alone, with no shop or branch filter.
            var strSql = string.Format("select serveid from saleMaster where billno ='{0}'", EscapeSqlText(BillNo));
            var serveId = SqlDbUtils.ExecuteObject(strSql);
            if (serveId == null)
            {
                return 0;
            }
            return string.IsNullOrWhiteSpace(serveId.ToString()) ? 0 : Convert.ToInt32(serveId);
        }

        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static int Founding(tableInfo table,int skipOriginalProducts=0)
        {
            // The open-time changes below are made on row. The else branch further down still
            // reads the caller's table.
            tableInfo row = table.DeepClone();
            // 台账已存在时不插入，转为更新订单号（清台后的台账 IsDeleted=1 不算）
            var strSql = @"insert into saleMaster(sid,spid,BillNo,TableID,TableNo,PersonNum,OperCode,WDate,BillType,serveid,ordernumber,MachNo) select @SID,@SPID,@BillNo,@TableSaleID,@TableNo,@TablePerson,@TableOperCode,@TableOpenTime,@t_billType,@t_serveid,@t_ordernumber,@MachNo where not exists(select 1 from saleMaster where sid=@SID and spid=@SPID and TableID=@TableSaleID and IsDeleted=0);";
            row.OpenTime = SetSqlMinDateTime(row.OpenTime);
            // A value equal to the smallest date SqlDateTime can hold counts as unset and is
            // replaced by the current time.
            if (row.OpenTime == Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MinValue.ToString()))
            {
                row.OpenTime = DateTime.Now;
            }

            // GetMaxBillNo runs while these parameters are built, so a number is made even when
            // the insert is then skipped.
            SqlParameter[] parameters = {
			    new SqlParameter("@SID", GlobalInfo.SID),
                new SqlParameter("@SPID", GlobalInfo.SPID),
				new SqlParameter("@BillNo", GetMaxBillNo()),
                 new SqlParameter("@TableSaleID",row.ID),
                    new SqlParameter("@TableNo",row.Code),
                 new SqlParameter("@TablePerson",  row.Person),
                 new SqlParameter("@TableOperCode",  row.OperCode),
                 new SqlParameter("@TableOpenTime",  row.OpenTime),
                 new SqlParameter("@t_billType",  row.BillType),
                 new SqlParameter("@t_serveid",  row.serveid),
                 new SqlParameter("@t_ordernumber",  row.ordernumber??""),
                 new SqlParameter("@MachNo",  BaseService.GetDeviceCode(GlobalInfo.SID)),
            };
            int n = 0;
            try
            {
                // A result above 0 means the not-exists guard let the row in. A result of 0 means
                // the table already had an open bill.
                if (SqlDbUtils.ExecuteSql(strSql, parameters) > 0)
                {
                    upSqlMasterServeId();
                    // A nonzero skipOriginalProducts skips adding the table type's default dishes.
                    if (skipOriginalProducts == 0)
                    {
                        // GenOriginalProduct finds the bill it fills by table ID, so it relies on
                        // the row inserted just above.
                        GenOriginalProduct(row);
                    }
                    // n is set only after every step succeeds. An exception in the server or dish
                    // step leaves 0 even though the row is already inserted.
                    n = 1;
                }
                else
                {
                    //已经存在, 支持扫码
                    UpdatOrdernumber(table.ordernumber, table.SPID, table.BillNo, table.ID);
                    LogHelper.NotesToFile("已经开台过");
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(ex.Message);
            }
            // Returns 1 for a new bill, and 0 when the table was already open or anything threw.
            return n;
        }

        public static void UpdatOrdernumber(string ordernumber, long SPID, string BillNo, int ID)
        {
            try
            {
                // Matches by branch, bill number and table ID. Founding passes the table's own
                // SPID and BillNo here, not the GlobalInfo values.
                string countSql = string.Format("select count(1) from saleMaster where  spid = {0} and BillNo='{1}'  and  TableID  =    {2}", SPID, EscapeSqlText(BillNo), ID);
                var mlist = SqlDbUtils.ExecuteList<object>(countSql);
                if (SqlDbUtils.ExecuteList<object>(countSql).Count() > 0)
                {
                    // A null order number is stored as an empty string, and quotes in the values
                    // are doubled by EscapeSqlText.
                    string strSql = string.Format(@"update saleMaster set ordernumber='{0}' where  spid ={1} and BillNo='{2}'  and  TableID={3}", (ordernumber == null ? "" : EscapeSqlText(ordernumber)),
                      SPID, EscapeSqlText(BillNo), ID);
                    SqlDbUtils.ExecuteSql(strSql);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not thrown.
                LogHelper.NotesToFile(ex.Message);
            }
        }
        /// <summary>
        /// 合并台账的开台
        /// </summary>
        /// <param name="tableList"></param>
        public static void Founding(List<tableInfo> tableList, int unionTableId, string unionTableNo)
        {
            // Unlike the single-table insert, this one has no not-exists guard. Every table in the
            // list gets a new row, linked to the others by UnionTableID and UnionTableNo.
            var strSql = @"insert into saleMaster(sid,spid,BillNo,TableID,TableNo,PersonNum,OperCode,WDate,UnionTableID,UnionTableNo,MachNo) select @SID,@SPID,@BillNo,@ID,@Code,@Person,@OperCode,@OpenTime,@UnioTaleID,@UnioTableBillNo,@MachNo;";
            foreach (var item in tableList)
            {
                tableInfo row = item.DeepClone();
                // As in the single-table Founding, a minimum date is replaced by the current time.
                row.OpenTime = SetSqlMinDateTime(row.OpenTime);
                if (row.OpenTime == Convert.ToDateTime(System.Data.SqlTypes.SqlDateTime.MinValue.ToString()))
                {
                    row.OpenTime = DateTime.Now;
                }
                // Each table in the merge gets its own bill number.
                string billno = GetMaxBillNo();

                SqlParameter[] parameters = {
			            new SqlParameter("@SID", GlobalInfo.SID),
                        new SqlParameter("@SPID", GlobalInfo.SPID),
				        new SqlParameter("@BillNo", billno),
                        new SqlParameter("@ID",row.ID),
                        new SqlParameter("@Code",row.Code),
                        new SqlParameter("@Person", row.Person),
                        new SqlParameter("@OperCode", row.OperCode),
                        new SqlParameter("@OpenTime", row.OpenTime),
                        new SqlParameter("@UnioTaleID",unionTableId),
                        new SqlParameter("@UnioTableBillNo", unionTableNo),
                        new SqlParameter("@MachNo", BaseService.GetDeviceCode(GlobalInfo.SID))
                         };

                // Each table has its own try, so a failure on one is dropped silently and the loop
                // moves on to the next.
                try
                {
                    SqlDbUtils.ExecuteSql(strSql, parameters);
                    // Runs after each insert. It only fills rows whose o_servid is still 0, so
                    // repeated calls leave rows already set alone.
                    upSqlMasterServeId();
                    GenOriginalProduct(row);//默认菜品
                }
                catch
                { }
            }
        }

        /// <summary>
        /// 根据台类型生成默认菜品到台账
        /// </summary>
        /// <param name="table"></param>
        public static void GenOriginalProduct(tableInfo table)
        {
            // Default dishes come from the table's type. A type with none leaves the bill
            // untouched.
            List<originalProductInfo> productRows = GetOriginalProductList(table.TypeID);
            if (!(productRows.Count > 0))
            {
                return;
            }
            List<saleDetailInfo> list = ConvertOriginalProducts(productRows, table);
            if (list.Count > 0)
            {
                LogHelper.NotesToFile(list[0].Amt.ToString("0.00"));
                // A negative InsertDetail result returns before the bill's amount is changed.
                if (InsertDetail(list) < 0)
                {
                    return;
                }
                // Example: details of 12.00 and 8.50 sum to 20.50, which UpdateMasterAmt receives
                // together with the table ID.
                decimal total = list.Sum((saleDetailInfo d) => d.Amt);
                UpdateMasterAmt(table.ID, total);
            }
        }

        /// <summary>
        /// 查询台类的关联的商品信息
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public static List<originalProductInfo> GetOriginalProductList(int typeid)
        {
            List<originalProductInfo> rows = new List<originalProductInfo>();
            try
            {
                var conn = DbUtils.getConnection();
                // The true argument makes Dapper buffer every row before the loop runs. On an
                // error, the error is logged and the list built so far is returned.
                foreach (var row in conn.Query<originalProductInfo>("select * from originalProductInfo where sid=@sid and tableTypeId=@typeid",
                      new { sid = GlobalInfo.SID, typeid = typeid }, null, true, null, null))
                {
                    rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(ex.Message);
            }
            finally
            {
                // The connection is closed whether or not the query worked.
                DbUtils.Close();
            }
            return rows;
        }

        private static List<saleDetailInfo> ConvertOriginalProducts(List<originalProductInfo> productRows, tableInfo table)
        {

            List<saleDetailInfo> detailList = new List<saleDetailInfo>();
            // Products and specs for the whole branch are loaded once, then searched in memory for
            // each default row.
            List<productInfo> products = DbService.QueryProducts(GlobalInfo.SPID, false);
            List<specInfo> speclist = new List<specInfo>();
            DbService.GetSpecInfoList(GlobalInfo.SPID, speclist);
            // If the table has no bill row, no details are built. With several bill rows, the
            // first one returned supplies MasterID.
            List<saleMasterInfo> masters = GetMasterInfoByTable(table.ID);
            if (masters.Count > 0)
            {
                foreach (var row in productRows)
                {
                    var product = products.FirstOrDefault(p => p.ID == row.ProductID);
                    if (product == null)
                    {
                        // A default row whose product is not in the loaded list is skipped.
                        continue;
                    }

                    specInfo spec = null;
                    // A spec is looked up only when SpecID is positive, and it stays null if no
                    // match is found.
                    if (row.SpecID > 0)
                    {
                        spec = speclist.FirstOrDefault(s => s.ID == row.SpecID);
                    }
                    var detail = new saleDetailInfo(row, product, table, spec);
                    detail.MasterID = masters[0].ID;
                    detailList.Add(detail);
                }
            }
            return detailList;
        }

        /// <summary>
        /// 获取台账的开台信息
        /// </summary>
        /// <param name="tableInfo"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static saleMasterInfo BuildTableMaster(tableInfo tableInfo, saleMasterInfo info)
        {
            // If either argument is null, an empty saleMasterInfo is returned, not null.
            saleMasterInfo master = new saleMasterInfo();
            if (info != null && tableInfo != null)
            {
                // Starts from a clone of info, then overwrites the identity, operator, device,
                // discount and status fields with the current session's values.
                master = info.DeepClone();
                master.SID = GlobalInfo.SID;
                master.SPID = GlobalInfo.SPID;
                // The bill ID comes from tableInfo.SaleID, while TableID below takes tableInfo.ID.
                master.ID = tableInfo.SaleID;
                master.BillNo = tableInfo.BillNo;
                master.PayID = Int32.Parse(BaseService.GetLoginUserId());
                master.OperID = Int32.Parse(BaseService.GetLoginUserId());
                master.WDate = DateTime.Now;
                master.UPFlag = 0;
                master.HandOverFlag = 0;
                master.MachNo = BaseService.GetDeviceCode(GlobalInfo.SID);
                master.DscID = 0;
                master.DscOperID = 0;
                master.Discount = 0;
                master.Status = 1;
                master.SaleType = 1;
                master.CreateTime = DateTime.Now;
                master.TableNo = tableInfo.Code;
                master.TableID = tableInfo.ID;
                master.Remark = tableInfo.Remark;
                master.PrintRemark = tableInfo.Remark;
                // PersonNum keeps info's value unless ActPerson is positive.
                if (tableInfo.ActPerson > 0)
                {
                    master.PersonNum = tableInfo.ActPerson;
                }

                master.HangDishFlag = 0;
                // TableStatus 1 sets HangDishFlag to 1; any other status leaves it at 0.
                if (tableInfo.TableStatus == 1) { master.HangDishFlag = 1; }
            }
            return master;
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b. Null is passed through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
