/*
 * Reads printer template settings from the PrnItemSet SQLite table and applies them to settings
 * objects, always filtered by the current client id GlobalVarRY.SID. Each row is a name/value pair
 * whose name (sMemo) starts with a report name or a three-character type prefix; the rest of the
 * name is the property of the target class, so the loaders map rows to properties by reflection.
 * Every database method takes the shared connection from DbUtils and closes it in finally.
 * Exceptions are logged through Notes.NotesToFile instead of thrown, so callers get a partial or
 * empty result on failure. LoadRepByXML fills a settings object from an XML file instead of the
 * table.
 */
using ZalroDex.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using ZalroDex.Common;
using Dapper;
using ZalroDex.Service;

namespace ZalroDex.Service
{
    public partial class PrnRepService
    {
        //获取某种类型的所有打印设置(如库房标签)
        public static List<PrnItemSet> GetRepDBItemSetListOld(string sRepName, int iTmpRepType)
        {
            List<PrnItemSet> ResultList = new List<PrnItemSet>();
            try
            {
                SQLiteConnection sqlCon = DbUtils.getConnection();
                string sTmpRepType = "";
                // Maps the report type to the prefix of the template rows to copy; any value
                // outside the four known types falls back to the "bQD" template.
                switch (iTmpRepType)
                {
                    case (int)PrnRepType.EnumBQD:
                        sTmpRepType = "bQD";
                        break;
                    case (int)PrnRepType.EnumCDD:
                        sTmpRepType = "cDD";
                        break;
                    case (int)PrnRepType.EnumJZD:
                        sTmpRepType = "jZD";
                        break;
                    case (int)PrnRepType.EnumKTD:
                        sTmpRepType = "kTD";
                        break;
                    default:
                        sTmpRepType = "bQD";
                        break;
                }
                // Copies the current client's template rows under the name sRepName, replacing the
                // type prefix and keeping sValue and SID. Rows whose target name already exists are skipped.
                string sqlAdd = "insert into PrnItemSet(sMemo,sValue,SID) select @RepName || substr(t.sMemo, length(@TmpRepType) + 1) as sMemo,t.sValue,t.SID from PrnItemSet t where substr(t.sMemo, 1, length(@TmpRepType)) = @TmpRepType and t.SID=@SID and not exists (select 1 from PrnItemSet p where p.sMemo = @RepName || substr(t.sMemo, length(@TmpRepType) + 1) and p.SID=@SID)";
                // The copy has its own try block, so if it fails the error is logged and the read
                // below still runs against whatever rows already exist.
                sqlCon.Query(sqlAdd, new { RepName = sRepName, TmpRepType = sTmpRepType, SID = GlobalVarRY.SID.ToString() });

            }
            catch (Exception ex)
            {
                Notes.NotesToFile("打印设置备注保存失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            try
            {
                SQLiteConnection sqlCon = DbUtils.getConnection();
                // Two LIKE filters apply: the name must start with sRepName and must contain the
                // type number as text. For example, sRepName "A" and iTmpRepType 2 give the
                // patterns "A%" and "%2%". SQLite LIKE ignores ASCII case, and a "%" or "_" inside
                // sRepName acts as a wildcard.
                string sqlStr = "select sMemo,sValue from PrnItemSet where sMemo like @RepName and sMemo like @RepType and sID=@SID";
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { RepName = sRepName + "%", RepType = "%" + iTmpRepType.ToString() + "%", SID = GlobalVarRY.SID.ToString() }))
                {
                    ResultList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("打印设置备注保存失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return ResultList;
        }
        //获取所有打印设置
        public static List<PrnItemSet> GetAllPrnItemSetList()
        {
            List<PrnItemSet> ResultList = new List<PrnItemSet>();
            try
            {
                // Returns every setting row of the current client, whatever report it belongs to;
                // on error the list is empty or holds the rows read before the failure.
                string sqlStr = "select sMemo,sValue from PrnItemSet where sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { SID = GlobalVarRY.SID }))
                {
                    ResultList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("打印设置备注保存失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            if (ResultList != null)
            {
                // The count is logged on every call, including zero after a failed query.
                Notes.NotesToFile("读打印设置Item" + ResultList.Count.ToString());
            }
            return ResultList;
        }
        /// <summary>
        /// Looks up one setting by its exact name, and the LIKE also requires that name to start
        /// with the report name. If several rows match, the last one read wins. If none match, an
        /// empty PrnItemSet is returned; null is returned only if an exception occurs before that
        /// empty object is created.
        /// </summary>
        public static PrnItemSet LoadPrnSpecItemSet(string sRepName, string sMemo)
        {
            PrnItemSet PrnItemS = null;
            try
            {
                string sqlStr = "select sMemo,sValue from PrnItemSet where  sMemo like @RepName and sMemo =@Memo and sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                PrnItemS = new PrnItemSet();
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { RepName = sRepName + "%", Memo = sMemo, SID = GlobalVarRY.SID }))
                {
                    PrnItemS = item;
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("读打印设置备注出错" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return PrnItemS;
        }
        //读取活票备注到 PrnBQDItem中
        public static void LoadPrnBQDItem(PrnBQDItem PrnSelItem,string sRepName)
        {
            try
            {
                // 获取类型编译时类型的所有属性（仅限公共属性）
                System.Reflection.PropertyInfo[] Properties = PrnSelItem.GetType().GetProperties();
                foreach (var item in Properties)
                {
                    //初始化默认值
                    item.SetValue(PrnSelItem, "1", null); //设置
                }
                string sqlStr = "select sMemo,sValue from PrnItemSet where sMemo like @RepName and sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { RepName = sRepName + "%", SID = GlobalVarRY.SID }))
                {
                    // Drops the first three characters of the row name to get the property name,
                    // e.g. a row "abcWidth" sets "Width"; rows that name no property are skipped.
                    // A name shorter than three characters throws, which ends the loop and is
                    // logged, keeping the properties already set.
                    PropertyInfo EditPro = PrnSelItem.GetType().GetProperty(item.sMemo.Substring(3));
                    if (EditPro != null)
                    {
                        EditPro.SetValue(PrnSelItem, item.sValue, null);    //设置
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("读打印设置备注出错" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //读取活票备注到 PrnJZDItem中
        public static void LoadPrnJZDItem(PrnJZDItem PrnSelItem, string sRepName)
        {
            try
            {
                // 获取类型编译时类型的所有属性（仅限公共属性）
                System.Reflection.PropertyInfo[] Properties = PrnSelItem.GetType().GetProperties();
                foreach (var item in Properties)
                {
                    //初始化默认值
                    item.SetValue(PrnSelItem, "1", null); //设置
                }
                string sqlStr = "select sMemo,sValue from PrnItemSet where sMemo like @RepName and sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { RepName = sRepName + "%", SID = GlobalVarRY.SID }))
                {
                    // The three-character cut assumes the same name layout as in LoadPrnBQDItem.
                    PropertyInfo EditPro = PrnSelItem.GetType().GetProperty(item.sMemo.Substring(3));
                    if (EditPro != null)
                    {
                        EditPro.SetValue(PrnSelItem, item.sValue, null);    //设置
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("读打印设置备注出错" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //读取活票备注到 PrnKTDItem中
        public static void LoadPrnKTDItem(PrnKTDItem PrnSelItem, string sRepName)
        {
            try
            {
                // 获取类型编译时类型的所有属性（仅限公共属性）
                System.Reflection.PropertyInfo[] Properties = PrnSelItem.GetType().GetProperties();
                foreach (var item in Properties)
                {
                    //初始化默认值
                    item.SetValue(PrnSelItem, "1", null); //设置
                }
                string sqlStr = "select sMemo,sValue from PrnItemSet where sMemo like @RepName and sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { RepName = sRepName + "%", SID = GlobalVarRY.SID }))
                {
                    PropertyInfo EditPro = PrnSelItem.GetType().GetProperty(item.sMemo.Substring(3));
                    if (EditPro != null)
                    {
                        EditPro.SetValue(PrnSelItem, item.sValue, null);    //设置
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("读打印设置备注出错" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //读取活票备注到 PrnCDDItem中
        public static void LoadPrnCDDItem(PrnCDDItem PrnSelItem, string sRepName)
        {
            try
            {
                // 获取类型编译时类型的所有属性（仅限公共属性）
                System.Reflection.PropertyInfo[] Properties = PrnSelItem.GetType().GetProperties();
                foreach (var item in Properties)
                {
                    //初始化默认值
                    item.SetValue(PrnSelItem, "1", null); //设置
                }
                string sqlStr = "select sMemo,sValue from PrnItemSet where sMemo like @RepName and sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                foreach (PrnItemSet item in sqlCon.Query<PrnItemSet>(sqlStr, new { RepName = sRepName + "%", SID = GlobalVarRY.SID }))
                {
                    PropertyInfo EditPro = PrnSelItem.GetType().GetProperty(item.sMemo.Substring(3));
                    if (EditPro != null)
                    {
                        EditPro.SetValue(PrnSelItem, item.sValue, null);    //设置
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("读打印设置备注出错" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        //获取活票打印设置备注名单
        public static ObservableCollection<string> GetPrinRepNameList(int iRepType)
        {
            ObservableCollection<string> ResultList = new ObservableCollection<string>();
            // The prompt entry always sits at index 0, so after a failure or with no matches the
            // list holds only the prompt.
            ResultList.Add("请选择设置备注");
            try
            {
                // The subquery takes the sMemo of the first RepNameSet row for this type whose
                // sValue is '1' and uses it as the LIKE pattern. Without such a row it yields
                // NULL, and LIKE against NULL matches nothing.
                string sqlStr = "select sMemo from PrnItemSet where sMemo like (select sMemo from RepNameSet where iRepType=@RepType and sValue='1' limit 1)  and sID=@SID";
                SQLiteConnection sqlCon = DbUtils.getConnection();
                // The type number is passed as text to match how iRepType is compared in
                // RepNameSet.
                foreach (string item in sqlCon.Query<string>(sqlStr, new { RepType = iRepType.ToString(), SID = GlobalVarRY.SID }))
                {
                    ResultList.Add(item);
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("读取活票打印设置备注出错" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return ResultList;
        }
        //以XML方式加载
        public static void LoadRepByXML(PrnItemInfo PrnRepInfo, string sXmlFileName)
        {
            // When the file is missing, every public property is given an empty string and nothing
            // is read.
            if (!File.Exists(sXmlFileName))
            {
                // 获取类型编译时类型的所有属性（仅限公共属性）
                System.Reflection.PropertyInfo[] Properties = PrnRepInfo.GetType().GetProperties();
                foreach (var item in Properties)
                {
                    item.SetValue(PrnRepInfo, "", null); //设置
                }
                return;
            }
            //加载xml
            XmlDocument xml = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or entities
            // referenced by the file.
            xml.XmlResolver = null;
            xml.Load(sXmlFileName);
            XmlElement root = xml.DocumentElement;
            // GetElementsByTagName searches all depths, so Record elements nested anywhere under
            // the root are included.
            XmlNodeList xnList = root.GetElementsByTagName("Record");//先用XmlElement的GetElementsByTagName方法把XML文档中所有的Record结点取出
            //用HashTable保存，其中key是元素名称，value是该元素对应的值
            Hashtable table = new Hashtable();
            // 获取类型编译时类型的所有属性（仅限公共属性）
            System.Reflection.PropertyInfo[] HashProperties = PrnRepInfo.GetType().GetProperties();
            // The first pass collects values from every Record into one table keyed by property
            // name. If the same element name appears in two Records, the later value replaces the
            // earlier one.
            foreach (XmlNode xn in xnList)
            {
                foreach (var item in HashProperties)
                {
                    // This also searches all depths inside the Record. An element name found zero
                    // times, or more than once, in a Record is ignored for that Record.
                    XmlNodeList ReList = ((XmlElement)xn).GetElementsByTagName(item.Name);
                    if (ReList.Count == 1)
                    {
                        string strName = ReList[0].InnerText;   //取出结点里面的内容
                        table[item.Name] = strName;  //把元素名称作为key，结点里面的内容作为value，加入到哈希表中

                    }

                }

            }
            // The second pass sets each property that appears exactly once in some Record. It uses
            // the table value, not the node being visited, so the property ends with the value
            // from the last Record that contained it.
            foreach (XmlNode xn in xnList)
            {
                // 获取类型编译时类型的所有属性（仅限公共属性）
                System.Reflection.PropertyInfo[] Properties = PrnRepInfo.GetType().GetProperties();
                foreach (var item in Properties)
                {
                    XmlNodeList ReList = ((XmlElement)xn).GetElementsByTagName(item.Name);
                    if (ReList.Count == 1)
                    {
                        string strName = ReList[0].InnerText;   //取出结点里面的内容
                        // table[item.Name] is present here because the first pass stored it under
                        // the same condition for the same Record. The value is assigned as a
                        // string.
                        item.SetValue(PrnRepInfo, table[item.Name].ToString(), null); //设置

                    }
                }
            }
            var sss = PrnRepInfo.RepWidth;
        }
    }
}
