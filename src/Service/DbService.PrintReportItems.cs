/*
 * These are static DbService methods that keep print templates for the current store in SQLite
 * through Dapper. _prn_user_rep_library holds template names and types. _prn_user_rep_item_set
 * holds each template's items with their area, sort number, print row and line-ending flag. Each
 * method gets a connection from DbUtils.getConnection, runs its statements and calls DbUtils.Close
 * in finally; errors are logged rather than thrown, and the method falls back to a default result.
 * The store comes from LoginService.SID, but not every statement filters on it; the item methods
 * insert, delete, move up and renumber items within an area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using Dapper;
using ZalroDex.Entity;
using Newtonsoft.Json;


namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {

       /// <summary>
       /// Returns 1 when the item table holds more than 100 rows, otherwise 0. For example, 101
       /// rows give 1 and exactly 100 give 0.
       /// </summary>
       public static int HasImportRep()
       {
           int result = 0;
                    
           try
           {
               // The count covers every row in the table whatever its org_id, so items of all
               // stores add to it.
               string sSql = "select count(*) as count from _prn_user_rep_item_set ";
               // The braces below are a plain block, not a using statement, so the connection is
               // released only by DbUtils.Close in finally.
               SQLiteConnection conn = DbUtils.getConnection();
                   {
                       object o = conn.ExecuteScalar(sSql);
                       int count;
                       // A null scalar counts as 0 rows, which leaves the result at 0.
                       if (o != null)
                           count = int.Parse(o.ToString());
                       else
                           count = 0;
                       if (count > 100)
                       {
                           result = 1;
                       }
                   }
                    
           }
           catch (Exception ex)
           {
               // On any error the result stays at its starting value of 0.
               Log.NotesToFile("HasImportRep:" + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }
           return result;
       }

       /// <summary>
       /// Returns 0 when the current store's template library holds a template with this name and
       /// print type, otherwise -1 (read by the editor as "模板不存在"). The editor's types 1-4
       /// (小票, 开台单, 交接单, 标签) are the library's rep_type 7-4 (PrnRepType).
       /// </summary>
       public static int RepExist(string sRepName,int iTmpRepType)
       {
           int result = 0;

           try
           {
               // The name is bound as a parameter, while the store id and the mapped type are
               // joined into the text. For example, iTmpRepType 2 searches rep_type 6.
               string sSql = "select  count(*) as count from _prn_user_rep_library  where org_id= " + LoginService.SID.ToString() + " and rep_english_name=@sRepName and rep_type = "+ (8 - iTmpRepType).ToString();
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   object o = conn.ExecuteScalar(sSql, new { sRepName = sRepName });
                   int count;
                   if (o != null)
                       count = int.Parse(o.ToString());
                   else
                       count = 10000;
                   // A count of 10000 stands for "no result" and is not treated as a match. Only a
                   // real count between 1 and 9999 reports the template as existing.
                   if (count > 0 && count < 10000)
                   {
                       result = 0;
                   }
                   else
                       result = -1;
               }

           }
           catch (Exception ex)
           {
               Log.NotesToFile("rep Exist:" + ex.Message);
               // Any error also returns -1, so the caller sees a failed check the same way as a
               // missing template.
               result = -1 ;
           }
           finally
           {
               DbUtils.Close();
           }
           return result;
       }

       /// <summary>
       /// Deletes library entries by English name and returns nothing, so the caller cannot tell
       /// whether any row was removed.
       /// </summary>
       public static void DelPrnRepName(string sRepName)
       {
           try
           {
               // The filter is the name alone, so rows with that name are removed whatever their
               // org_id.
               string sSql = "delete from _prn_user_rep_library where  rep_english_name=@sRepName";
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   // Dapper's Query is buffered by default, so the delete runs at this call even
                   // though its empty result is ignored.
                   conn.Query(sSql, new { sRepName = sRepName });
               }

           }
           catch (Exception ex)
           {
               Log.NotesToFile("DelPrnRepName: " + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }

       }

       /// <summary>
       /// Sets org_id to the current store on every item row.
       /// </summary>
       public static void UpdatePrnItemSetByCurrStoreID()
       {
           try
           {
               // The statement has no where clause, so all rows change. After it runs, the
               // store-filtered reads and updates in this class see every item.
               string sSql = "update _prn_user_rep_item_set set org_id=" + LoginService.SID.ToString() + "";
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   conn.Query(sSql);
               }

           }
           catch (Exception ex)
           {
               Log.NotesToFile("UpdatePrnItemSetByCurrStoreID: " + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }
       }


       /// <summary>
       /// Removes the items of this group, line-ending ones (iAutoWordrap=1) too, before the
       /// editor adds the edited item again. The other items keep their sort numbers, which are
       /// not renumbered here.
       /// </summary>
       public static void DeleteItemSetInfoNoSort(string sRepName,string sMemo)
       {
           try
           {

               string sSql = "delete from _prn_user_rep_item_set "
               + "where  org_id= " + LoginService.SID.ToString() + "  and prn_rep_name=@sRepName and sMemo=@sMemo ";
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   // A failed delete is only logged, so the caller goes on as if the group were
                   // gone.
                   conn.Query(sSql, new { sRepName = sRepName, sMemo = sMemo });
               }
           }
           catch (Exception ex)
           {
               Log.NotesToFile("DeleteItemSetInfoNoSort: " + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }
       }

       /// <summary>
       /// Removes one item group (sMemo) of a template and then shifts the sort numbers in the
       /// given area. The count must be read first, because after the delete it would always be 0.
       /// </summary>
       public static void DeletePrintItemSetInfo(string sRepName, string sMemo,int iAreaSort)
       {
           try
           {
                   string sql = "select count(*) as count from _prn_user_rep_item_set where org_id= " + LoginService.SID.ToString() + "  and prn_rep_name=@sRepName and sMemo=@sMemo";

                   SQLiteConnection conn = DbUtils.getConnection();
                   {
                       // A null scalar becomes 10000, and that value is then subtracted in the
                       // later update.
                       object countValue = conn.ExecuteScalar(sql, new { sRepName = sRepName, sMemo = sMemo });
                        int count;
                       if (countValue != null)
                           count = int.Parse(countValue.ToString());
                       else
                           count = 10000;

                       // This delete matches store, template and group but not area, while the
                       // shift below matches area but not group.
                       sql = "delete from _prn_user_rep_item_set "
                         + " where  org_id= " + LoginService.SID.ToString() + "  and prn_rep_name=@sRepName and sMemo=@sMemo";
                       conn.Query(sql, new { sRepName = sRepName, sMemo = sMemo });

                       // Every remaining row in the same area moves up by the number of rows
                       // counted before the delete, so that area's sort numbers close the gap the
                       // removed items left.
                       sql = "update _prn_user_rep_item_set "
                              + "set prn_item_sortno=prn_item_sortno-"+count.ToString()+" "
                              + "where org_id=" + LoginService.SID.ToString() + "  and prn_rep_name=@sRepName and iAreaSort="+iAreaSort.ToString();
                       // For example, if the group had 2 rows, a remaining row with sort 5 in that
                       // area becomes 3.
                       conn.Query(sql, new { sRepName = sRepName });

                   }
                 
           }

           catch (Exception ex)
           {
               Log.NotesToFile("Delete print itemset: " + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }

       }


       /// <summary>
       /// Adds one template item for the current store and then copies its iPrnType and iSumWidth
       /// onto the template's other rows. Errors are shown to the user as well as logged.
       /// </summary>
       public static void InsertPrintItemSetInfo(PrnItemSet info)
       {
             try
                {
                       // The template's name, area and sort number go in the columns printing
                       // reads them by (prn_rep_name, prn_report_area_type, prn_item_sortno,
                       // org_id); the item's fields in the columns of the same names.
                       string sSql = "Insert into _prn_user_rep_item_set (prn_rep_name,prn_report_area_type,prn_item_sortno,org_id,sStoreID,sTerminalNo,sRepName,sItemName,sItemValue,iItemDigits,iItemValueType,iItemNamePrnYN,sItemOtherName,sUserDefStr,iRepType,iPrnType,iSumWidth,iRepWidth,iRepHeight,"
                        + "iPrnSortNo,iPrnSumLines,iPrnSumItems,iPrnItemRow,iPrnItemCol,iLinePosY,iLineHeight,iPrnFontNo,iSolid,iHeigtTimes,iWidthTimes,iPrnAlign,iItemWidth,iOverWidth,iAreaSort,iAutoWordrap,sMemo,sValue"
                        + " ) Values(@sRepName,@iAreaSort,@iPrnSortNo,@org_id,@sStoreID,@sTerminalNo,@sRepName,@sItemName,@sItemValue,@iItemDigits,@iItemValueType,@iItemNamePrnYN,@sItemOtherName,@sUserDefStr,@iRepType,@iPrnType,@iSumWidth,@iRepWidth,@iRepHeight,"
                        + "@iPrnSortNo,@iPrnSumLines,@iPrnSumItems,@iPrnItemRow,@iPrnItemCol,@iLinePosY,@iLineHeight,@iPrnFontNo,@iSolid,@iHeigtTimes,@iWidthTimes,@iPrnAlign,@iItemWidth,@iOverWidth,@iAreaSort,@iAutoWordrap,@sMemo,@sValue)";
                       // DynamicParameters takes its values from info's public properties. org_id
                       // is added by hand because it comes from the login rather than from info.
                       DynamicParameters param = new DynamicParameters(info);
                       param.Add("org_id", LoginService.SID);

                                 SQLiteConnection conn = DbUtils.getConnection();
                                      {
                                          // Dapper binds each @name in the SQL to the property of
                                          // info with the same name, and @org_id to the store.
                                          conn.Execute(sSql, param);
                                            // After the insert, the port type and width stored
                                            // for the layout are updated.
                                            sSql = "update _prn_user_rep_item_set set iPrnType="
                                                + info.iPrnType.ToString()
                                                + ",iSumWidth=" + info.iSumWidth.ToString() + " where prn_rep_name=@sRepName";
                                          // The update matches on the template name alone, so
                                          // every stored row with that name, in any store, gets
                                          // the newest iPrnType and iSumWidth.
                                          conn.Query(sSql, new { sRepName = info.sRepName });

                                      }

                                   }
                             catch (Exception ex)
                             {
                                          Log.NotesToFile("InsertPrintItemSetInfo: " + ex.Message);
                                          // This is the only method here that also shows a message
                                          // box, so it expects to be called from the UI.
                                          Controls.CMessageBox.Show("InsertPrintItemSetInfo: " + ex.Message);
                            }
              finally
                        {
                             DbUtils.Close();
                        }

       }


       //获取区域打印行数
       public static int GetAreaMaxLines(string sRepName, int iTmpAreaSort)
       {

           // Returns the highest iPrnItemRow in the area, which is the number of print lines when
           // rows start at 1. An area with no rows or a failed read leaves it at 0.
           int result = 0;

           try
           {
               // The area is matched on the iAreaSort column, not on prn_report_area_type as the
               // renumbering does.
               string sSql = "select max(iPrnItemRow) as lines from _prn_user_rep_item_set where iAreaSort="+iTmpAreaSort.ToString()+" and prn_rep_name=@sRepName and org_id="+LoginService.SID.ToString()+" ";
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   object o = conn.ExecuteScalar(sSql, new { sRepName = sRepName });
                   if (o != null)
                        result = int.Parse(o.ToString());
               }
           }
           catch (Exception ex)
           {
               Log.NotesToFile("GetAreaMaxLines: " + ex.Message);
           
           }

           finally
           {
               DbUtils.Close();
           }
           return result;
       }


       /// <summary>
       /// 打印项目重新排序
       /// </summary>
       public static void PrnAllItemOrder(string sRepName)
       {
           // Each of the three passes below renumbers one area (head, middle, end) on its own, so
           // sort and row numbers start again at 1 for each area. Each pass opens and closes its own
           // connection, so a failure in one group is logged and the later groups still run.
           List<PrnItemSet> areaItems = new List<PrnItemSet>();

            // The row counter starts at 1 and only rises after an item whose iAutoWordrap is 1.
            // Items up to and including a line-ending item share one print row.
            int row = 1;
           // Ordering by prn_item_sortno keeps the current order, so renumbering only closes gaps.
           string selectSql = "select * from _prn_user_rep_item_set where  prn_rep_name=@sRepName and org_id=@iStoreID and prn_report_area_type='1' order by prn_item_sortno";

           try
           {
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   // All rows are read into the list first, so no update runs while the query is
                   // still returning rows.
                   foreach (PrnItemSet item in conn.Query<PrnItemSet>(selectSql, new { sRepName = sRepName, iStoreID = LoginService.SID }, buffered: true))
                   {
                       areaItems.Add(item);
                   }

                   // The sort number is rewritten as 1, 2, 3 and so on in the current order. For example,
                   // stored sorts of 2, 5 and 9 become 1, 2 and 3, which closes the gaps without
                   // changing the order.
                   for (int i = 0; i < areaItems.Count; i++)
                   {
                       string updateSql = "update _prn_user_rep_item_set set prn_item_sortno=@iSort,iPrnItemRow=@iRow "
                           + " where iPrintItemSetID=@iPrintItemSetID and org_id=@iStoreID and prn_rep_name=@sRepName";
                       // Each update is keyed by iPrintItemSetID, so rows that share a sort number
                       // are still updated one by one.
                       conn.Query(updateSql, new { iSort = i + 1, iRow = row, iPrintItemSetID = areaItems[i].iPrintItemSetID, iStoreID = LoginService.SID, sRepName = sRepName });
                      
                       // For example, items flagged 0, 1, 0, 1 get rows 1, 1, 2, 2 and sorts 1 to
                       // 4.
                       if (areaItems[i].iAutoWordrap == 1)
                       {
                           row++;
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               Log.NotesToFile("打印区域重排错误:" + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }

           // The list is cleared and the row reset, so the middle area starts again at sort 1 and
           // row 1.
           areaItems.Clear();

           row = 1;
           // The middle area is type '2'. The pass is the same as for the head area.
           selectSql = "select * from _prn_user_rep_item_set where  prn_rep_name=@sRepName and org_id=@iStoreID and prn_report_area_type='2' order by prn_item_sortno";

           try
           {
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   foreach (PrnItemSet item in conn.Query<PrnItemSet>(selectSql, new { sRepName = sRepName, iStoreID = LoginService.SID }, buffered: true))
                   {
                       areaItems.Add(item);
                   }

                   for (int i = 0; i < areaItems.Count; i++)
                   {
                       string updateSql = "update _prn_user_rep_item_set set prn_item_sortno=@iSort,iPrnItemRow=@iRow "
                           + " where iPrintItemSetID=@iPrintItemSetID and org_id=@iStoreID and prn_rep_name=@sRepName";
                       conn.Query(updateSql, new { iSort = i + 1, iRow = row, iPrintItemSetID = areaItems[i].iPrintItemSetID, iStoreID = LoginService.SID, sRepName = sRepName });

                       if (areaItems[i].iAutoWordrap == 1)
                       {
                           row++;
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               Log.NotesToFile("销售打印区域重排错误:" + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }

           areaItems.Clear();

           row = 1;
           // The end area is type '3'. The pass is the same again.
           selectSql = "select * from _prn_user_rep_item_set where  prn_rep_name=@sRepName and org_id=@iStoreID and prn_report_area_type='3' order by prn_item_sortno";

           try
           {
               SQLiteConnection conn = DbUtils.getConnection();
               {
                   foreach (PrnItemSet item in conn.Query<PrnItemSet>(selectSql, new { sRepName = sRepName, iStoreID = LoginService.SID }, buffered: true))
                   {
                       areaItems.Add(item);
                   }

                   for (int i = 0; i < areaItems.Count; i++)
                   {
                       string updateSql = "update _prn_user_rep_item_set set prn_item_sortno=@iSort,iPrnItemRow=@iRow "
                           + " where iPrintItemSetID=@iPrintItemSetID and org_id=@iStoreID and prn_rep_name=@sRepName";
                       conn.Query(updateSql, new { iSort = i + 1, iRow = row, iPrintItemSetID = areaItems[i].iPrintItemSetID, iStoreID = LoginService.SID, sRepName = sRepName });

                       if (areaItems[i].iAutoWordrap == 1)
                       {
                           row++;
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               Log.NotesToFile("收银打印区域重排错误:" + ex.Message);
           }
           finally
           {
               DbUtils.Close();
           }

       }



       //打印元素上移
       public static void PrnItemMoveUp(string sRepName, string sMemo,int iAreaSort)
       {


           ///首先取得当前序号值
           try
           {
                         // Position 1 is the top, so an item already at sort 1 cannot move up.
                         int  iTmpMove =1;
                         int iSort=1;
                         int iPrevSort = 1;

                         // ExecuteScalar returns only the first column of the first row, so with
                         // several items in the area only one row's sort number is read.
                         string sSql = "select prn_item_sortno from _prn_user_rep_item_set where  org_id=" + LoginService.SID.ToString() + " and prn_rep_name=@sRepName and iAreaSort="+iAreaSort.ToString();

                         #region 获取当前元素原始排序
                         object o = null;
                         try
                         {
                             SQLiteConnection conn = DbUtils.getConnection();
                             {
                                 o = conn.ExecuteScalar(sSql, new { sRepName = sRepName });
                             }
                         }
                         catch { }
                         finally
                         {
                             DbUtils.Close();
                         }
                         if (o != null)
                             iSort = int.Parse(o.ToString());
                         else
                             iSort = 10000;
                         #endregion

                         // Stops when the read sort is 1 or less, or when no value came back
                         // (10000).
                         if(iSort<=iTmpMove || iSort>=10000)
                             return;

                          // The value used as the previous position comes from counting this
                          // group's items that do not end a line (iAutoWordrap 0).
                          sSql = "select count(*) as pSort from _prn_user_rep_item_set "
                                   +" where org_id="+LoginService.SID.ToString()
                                   +" and prn_rep_name=@sRepName"
                                   +" and sMemo=@sMemo"
                                   +" and iAutoWordrap=0";

                         #region 获取待现实前一位置序号
                         try
                         {
                             SQLiteConnection conn = DbUtils.getConnection();
                             {
                                 o = conn.ExecuteScalar(sSql, new { sRepName = sRepName, sMemo = sMemo });
                             }
                         }
                         catch { }
                         finally
                         {
                             DbUtils.Close();
                         }
                         // If no count is read, iPrevSort becomes -1.
                         if (o != null)
                             iPrevSort = int.Parse(o.ToString());
                         else
                             iPrevSort = -1;
                         #endregion


              // A count of exactly 1 stops the move, because that position is already the top.
              if (iPrevSort == iTmpMove)
                      return ;

              //先将当前序号置为9999、将前一个置为当前
              sSql = "update _prn_user_rep_item_set set prn_item_sortno=9999  where prn_rep_name=@sReportName and org_id=@iCurrStoreID and prn_item_sortno=@iSort and iAreaSort=@iAreaSort";
              try
              {
                  SQLiteConnection conn = DbUtils.getConnection();
                  {
                      conn.Query(sSql, new { iSort = iPrevSort, sReportName = sRepName, iCurrStoreID = LoginService.SID, iAreaSort = iAreaSort });
                  }
              }
              catch { }
              finally
              {
                  DbUtils.Close();
              }
              
              sSql = "update _prn_user_rep_item_set set prn_item_sortno=@iSort"  
                                        +"  where prn_rep_name=@sReportName and org_id=@iCurrStoreID "
                                        +"  and prn_item_sortno=@iPrevSort and iAreaSort=@iAreaSort";

              try
              {
                  SQLiteConnection conn = DbUtils.getConnection();
                  {
                      // The row one place above (iPrevSort-1) moves down into the freed number
                      // iPrevSort.
                      conn.Query(sSql, new { iSort = iPrevSort, iPrevSort = iPrevSort - 1, sReportName = sRepName, iCurrStoreID = LoginService.SID, iAreaSort = iAreaSort });
                  }
              }
              catch { }
              finally
              {
                  DbUtils.Close();
              }


              //  最后将序号为9999的置为之前序号
              sSql = "update _prn_user_rep_item_set set prn_item_sortno=@iPrevSort "
                        +" where prn_rep_name=@sReportName and org_id=@iCurrStoreID and prn_item_sortno=9999 and iAreaSort=@iAreaSort";

              try
              {
                  SQLiteConnection conn = DbUtils.getConnection();
                  {
                      // The parked row takes the number one place up, which completes the swap.
                      conn.Query(sSql, new { iPrevSort = iPrevSort - 1, sReportName = sRepName, iCurrStoreID = LoginService.SID, iAreaSort = iAreaSort });
                  }
              }
              catch { }
              finally
              {
                  DbUtils.Close();
              }

           }
             catch (Exception ex)
                {
                 // Each step swallows its own errors, so a failure in one update still lets the
                 // next run. This outer catch logs only failures outside those steps, such as a
                 // sort value that int.Parse cannot read.
                 Log.NotesToFile("打印上移:"+ex.Message);
             }
       }





    }
}
