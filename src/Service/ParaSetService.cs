/*
 * Turns a parainfo object into per-property key/value rows for the logged-in store and passes them
 * to DbService for saving or loading. Both builders walk the object's public properties by
 * reflection and stamp each row with the store id and Constants.Para_Set. BuildParms keeps every
 * property and flags server-side keys, while BuildSynParms keeps only non-null ones. The save
 * methods store either the whole set or a single named key, and GetParaSet asks DbService to fill
 * the object back in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public class ParaSetService
    {
        /// <summary>
        /// Clears the caller's collection and refills it in place, one entry per property. The
        /// store id must parse as a long, or long.Parse throws after the collection has already
        /// been cleared.
        /// </summary>
        public static void BuildParms(Entity.parainfo pinfo, ObservableCollection<Sysparms> parmlist)
        {
            parmlist.Clear();
            var storeid = long.Parse(BaseService.GetLoginStoreId());
            var type = Constants.Para_Set;
            // Properties whose names appear here get isServer = 1, and the rest keep the default.
            // The match is exact and case-sensitive, so "StoreID" is flagged but "Storeid" would
            // not be.
            var serverKeyArr = new string[] { "StoreID", "CreateUserID", "ModifyUserID", "CreateDateTime", "ModifyDateTime", "TableName",
                                                    "IsNetPrinter", "IsReceiveOrders", "IsServerPrintTicket","IsDeployment", "IsClickBeideng",
                                                    "IsSnackMode","IsNonstandard","LineBreak","BreakLength", "Enterprisename", "Image", "stringh",
                                                    "Middle06", "PrintaddType", "Offsetwidth", "Listcardspace"};
            foreach (PropertyInfo item in pinfo.GetType().GetProperties())
            {
                string key = item.Name;
                string ren = "";
                var val = item.GetValue(pinfo, null);//获取他的值
                // A null value is stored as an empty string, so every property still yields a row;
                // for example, a property holding 5 gives Keyvalue "5".
                if (val != null)
                {
                    ren = val.ToString();
                }

                Sysparms sp = new Sysparms();
                sp.Storeid = storeid;
                sp.Type = type;
                sp.Keyid = key;
                sp.Keyvalue = ren;
                for (int i = 0; i < serverKeyArr.Length; i++)
                {
                    if (key == serverKeyArr[i])
                    {
                        sp.isServer = 1;
                        break;
                    }
                }
                parmlist.Add(sp);
            }
        }

        #region 同步参数
        public static List<Sysparms> BuildSynParms(Entity.parainfo pinfo)
        {
            var paramsList = new List<Sysparms>();
            var storeid = long.Parse(BaseService.GetLoginStoreId());
            var type = Constants.Para_Set;

            foreach (PropertyInfo item in pinfo.GetType().GetProperties())
            {
                string key = item.Name;
                string value = "";
                var val = item.GetValue(pinfo, null);//获取他的值
                // Unlike BuildParms, null properties produce no row and isServer is never set, so
                // the list can be shorter than the property count.
                if (val != null)
                {
                    value = val.ToString();



                    Sysparms sp = new Sysparms();
                    sp.Storeid = storeid;
                    sp.Type = type;
                    sp.Keyid = key;
                    sp.Keyvalue = value;

                    paramsList.Add(sp);
                }
            }
            return paramsList;
        }
        #endregion
        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="pinfo"></param>
        public static void SaveParaSet(Entity.parainfo pinfo)
        {
            var storeid = BaseService.GetLoginStoreId();

            var type = Constants.Para_Set;
            var list = new ObservableCollection<Sysparms>();

            BuildParms(pinfo, list);

            // The store id goes in here as the raw string, while each row carries its parsed long
            // form.
            DbService.InsertSysParams(list, storeid, type);

        }

        public static void SaveParaSetForPrinter(Entity.parainfo pinfo)
        {
            var storeid = BaseService.GetLoginStoreId();
            var type = Constants.Para_Set;

            // Only the PrinterPort key is written; the other settings in pinfo are not saved by
            // this call.
            Sysparms sp = new Sysparms();
            sp.Keyid = "PrinterPort";
            sp.Keyvalue = pinfo.PrinterPort;
            sp.Storeid = long.Parse(storeid);
            sp.Type = type;

            DbService.InsertSysParams(sp);
        }
        public static void SaveSetForTakeOut(string takeoutflag)
        {
            var storeid = BaseService.GetLoginStoreId();
            var type = Constants.Para_Set;

            Sysparms sp = new Sysparms();
            // Stores the given flag string unchanged under the TakeOutFlag key for the logged-in
            // store.
            sp.Keyid = "TakeOutFlag";
            sp.Keyvalue = takeoutflag;
            sp.Storeid = long.Parse(storeid);
            sp.Type = type;

            DbService.InsertSysParams(sp);
        }
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="pinfo"></param>
        public static void GetParaSet(Entity.parainfo pinfo)
        {

            var storeid = BaseService.GetLoginStoreId();
            var type = Constants.Para_Set;

            // pinfo is filled in by DbService rather than returned.
            DbService.GetParamsForParaSet(storeid, type, pinfo);

        }
    }
}
