/*
 * Deletes local SQLite data according to the machine's CleanUp setting and then reports the
 * clear-up to the server. Value 1 removes reference data such as members, products, print
 * settings, users and handover records, while value 2 removes only sales and related flow records;
 * any other value deletes nothing and makes no server call. The deletes run between
 * BeginTransaction and Commit, with Rollback on an exception. Every step is logged through
 * Log4NetService.NotesToFile, and failures are shown to the user with CMessageBox.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using Dapper;
using System;
using System.Data;
using System.Data.SQLite;

namespace ZalroDex.Service
{
    class MachDbService
    {
        /// <summary>
        /// 清除机器的数据
        /// </summary>
        /// <param name="mach"></param>
        public static void ClearUpData(machInfo mach)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // The transaction starts before any delete so that a failure partway can be rolled
                // back.
                IDbTransaction trans = conn.BeginTransaction();
                try
                {
                    //清除 公共资料
                    if (mach.CleanUp == 1)
                    {
                        Log4NetService.NotesToFile("清除【所有数据】开始...");

                        Log4NetService.NotesToFile("正在删除 t_handover_master");
                        conn.Execute("DELETE FROM t_handover_master");


                        Log4NetService.NotesToFile("正在删除 t_member_type");
                        conn.Execute("DELETE FROM t_member_type");

                        Log4NetService.NotesToFile("正在删除 t_member_info");
                        conn.Execute("DELETE FROM t_member_info");

                        Log4NetService.NotesToFile("正在删除 t_member_gift");
                        conn.Execute("DELETE FROM t_member_gift");

                        Log4NetService.NotesToFile("正在删除 t_member_recharge_scope");
                        conn.Execute("DELETE FROM t_member_recharge_scope");

                        Log4NetService.NotesToFile("正在删除 t_memo_info");
                        conn.Execute("DELETE FROM t_memo_info");

                        Log4NetService.NotesToFile("正在删除 t_memo_type");
                        conn.Execute("DELETE FROM t_memo_type");

                        Log4NetService.NotesToFile("正在删除 t_payway_info");
                        // Multiplying by 1 compares code as a number, so only payment methods with
                        // codes of 20 or more are removed: "5" stays and "20" goes.
                        conn.Execute("DELETE FROM t_payway_info WHERE code * 1 >= 20 ");

                        Log4NetService.NotesToFile("正在删除 t_print_info");
                        conn.Execute("DELETE FROM t_print_info");

                        Log4NetService.NotesToFile("正在删除 t_print_log");
                        conn.Execute("DELETE FROM t_print_log");

                        Log4NetService.NotesToFile("正在删除 t_print_product");
                        conn.Execute("DELETE FROM t_print_product");

                        Log4NetService.NotesToFile("正在删除 t_product_info");
                        conn.Execute("DELETE FROM t_product_info");

                        Log4NetService.NotesToFile("正在删除 t_product_memo");
                        conn.Execute("DELETE FROM t_product_memo");

                        Log4NetService.NotesToFile("正在删除 t_product_spec");
                        conn.Execute("DELETE FROM t_product_spec");

                        Log4NetService.NotesToFile("正在删除 t_spec_info");
                        conn.Execute("DELETE FROM t_spec_info");

                        Log4NetService.NotesToFile("正在删除 t_suit_info");
                        conn.Execute("DELETE FROM t_suit_info");

                        Log4NetService.NotesToFile("正在删除 t_suit_product");
                        conn.Execute("DELETE FROM t_suit_product");

                        Log4NetService.NotesToFile("正在删除 t_togo_address");
                        conn.Execute("DELETE FROM t_togo_address");

                        Log4NetService.NotesToFile("正在删除 t_togo_address_flow");
                        conn.Execute("DELETE FROM t_togo_address_flow");

                        Log4NetService.NotesToFile("正在删除 t_type_info");
                        conn.Execute("DELETE FROM t_type_info");

                        Log4NetService.NotesToFile("正在删除 t_user_info");
                        // Users are removed in mode 1 as well, so the local operator lookup finds
                        // nobody until data is synced again.
                        conn.Execute("DELETE FROM t_user_info");

                        Log4NetService.NotesToFile("清除【所有数据】结束");
                    }
                    //清除 营业资料
                    else if (mach.CleanUp == 2)
                    {
                        // Mode 2 keeps products, members and users, and clears only the handover,
                        // print log, sale tables and togo address flow.
                        Log4NetService.NotesToFile("清除【营业数据】开始...");
                        Log4NetService.NotesToFile("正在删除 t_handover_master");
                        conn.Execute("DELETE FROM t_handover_master");

                        Log4NetService.NotesToFile("正在删除 t_print_log");
                        conn.Execute("DELETE FROM t_print_log");

                        Log4NetService.NotesToFile("正在删除 t_sale_detail");
                        conn.Execute("DELETE FROM t_sale_detail");

                        Log4NetService.NotesToFile("正在删除 t_sale_master");
                        conn.Execute("DELETE FROM t_sale_master");

                        Log4NetService.NotesToFile("正在删除 t_sale_memo");
                        conn.Execute("DELETE FROM t_sale_memo");

                        Log4NetService.NotesToFile("正在删除 t_sale_payway");
                        conn.Execute("DELETE FROM t_sale_payway");

                        Log4NetService.NotesToFile("正在删除 t_togo_address_flow");
                        conn.Execute("DELETE FROM t_togo_address_flow");

                        Log4NetService.NotesToFile("清除【营业数据】结束");
                    }
                }
                catch (Exception ex)
                {
                    // On failure the transaction is rolled back and the method returns here, which
                    // skips the server update and the final log line, so the server is told only
                    // about clear-ups that committed.
                    trans.Rollback();
                    conn.Close();
                    conn.Dispose();

                    Log4NetService.NotesToFile("清除数据异常:" + ex.Message);
                    CMessageBox.Show("清除本地数据失败，继续使用会产生无效数据，请退出重新登录！");
                    return;
                }
                // Committed only after every delete for the chosen mode has succeeded.
                trans.Commit();
                
                conn.Close();
                conn.Dispose();

                //更改服务器标识
                if(mach.CleanUp == 1 || mach.CleanUp == 2)
                {
                    // UpdateMachClearUp is treated as successful when it returns empty or
                    // whitespace; any other text is logged as the failure reason.
                    string msg = ClientSynRequest.UpdateMachClearUp(mach);
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        Log4NetService.NotesToFile("数据已清除，更新服务器标记失败," + msg);
                        CMessageBox.Show("本地数据已清除，但服务器标识更新失败，请退出重新登录！");
                    }
                }
            }
            catch
            {
                // Catches errors raised outside the inner block, such as opening the connection,
                // beginning the transaction, committing, or the server call.
                CMessageBox.Show("本地数据清除异常，请退出重新登录！");
            }

            // Logged on every path except the early return after a rollback.
            Log4NetService.NotesToFile("清除完毕");
        }
    }
}
