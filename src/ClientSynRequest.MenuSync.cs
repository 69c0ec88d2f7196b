/*
 * Syncs menu data between the local database and a server. The upload methods stamp each record's
 * update time, send the list as JSON through TableUpdate and read back a per-record result array.
 * For each record the server accepts, they copy the server ID onto it, clear AppUpdateFlag and
 * save it through DbService; for each record it rejects, they collect the server's message into
 * the returned string. The Check and Get methods call TableDown for one table, optionally starting
 * from the newest local update time, and turn the returned array into entity objects. Every method
 * catches its own exceptions, logs them and returns rather than throwing.
 */
using System;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZalroDex.Entity;
using ZalroDex.Service;
using Newtonsoft.Json;
using Dapper;
using Newtonsoft.Json.Linq;
using ZalroDex;





public partial class ClientSynRequest : BaseService
{
  /// <summary>
  /// Returns an empty string when every record is accepted. Otherwise it returns the server's
  /// rejection messages joined by a separator, a fixed message when the server reply is blank, or
  /// the exception message if anything throws.
  /// </summary>
  public static string UpdateSuitInfo(List<suitInfo> list)
  {
    string result = "";
    // An empty list returns "" without contacting the server, the same value a fully successful
    // upload returns.
    if (list.Count <= 0) return result;
    foreach (var item in list)
    {
      // The timestamp is written onto the caller's own objects before the upload, so they keep the
      // new time even if the upload fails.
      item.UpdateTime = BaseService.GetNow();
    }

    List<suitInfo> updateList = new List<suitInfo>();
    try
    {
      // The same hheRtKlwyHj(9122) value is passed as the table name to TableDown in
      // CheckSuitInfo.
      var url = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9122);
      var jsonStr = JsonConvert.SerializeObject(list);
      var tableUpdateResult = TableUpdate(url, jsonStr, 0);
      if (!string.IsNullOrWhiteSpace(tableUpdateResult))
      {
        JObject serverResult = (JObject)JsonConvert.DeserializeObject(tableUpdateResult);
        JArray jarr = (JArray)serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
        // Results are matched to records by position: jarr[i] is taken as the answer for list[i].
        // The server must return one entry per record in the order they were sent.
        for (int i = 0; i < jarr.Count; i++)
        {
          JObject jresult = (JObject)jarr[i];
          if (isSuccess(jresult))
          {
            // If the returned ID is not an integer, int.Parse throws and the catch below handles
            // it. Any records already updated keep their new ID and flag, but nothing is saved
            // locally.
            list[i].ID = int.Parse(jresult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8184)].ToString());
            list[i].AppUpdateFlag = 0;
            updateList.Add(list[i]);
          }
          else
          {
            // Each rejection appends its message plus a separator. For example, two failures out
            // of five records give two message-and-separator pairs in a row.
            result = result + jresult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7434)] .ToString()+ B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8192);
          }
        }

        // Accepted records are saved in one batch after the whole array has been read. This call
        // runs even when no record was accepted.
        DbService.UpdateSuitInfo(updateList);
      }
      else
      {
        // A blank reply replaces the result with a fixed message, so nothing in the list is marked
        // as synced.
        result = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8198);
      }
    }
    catch (Exception ex)
    {
      // The exception message replaces any rejection messages gathered so far.
      result = ex.Message;
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9070) + ex.Message);
    }
    return result;
  }

  /// <summary>
  /// Works like UpdateSuitInfo for suit-product records. It also checks that the result array
  /// exists and is not blank; if it is missing, nothing is saved and "" is returned, the same as a
  /// full success.
  /// </summary>
  public static string UpdateSuitProductInfo(List<suitProductInfo> list)
  {
    string result = "";
    if (list.Count <= 0) return result;
    foreach (var item in list)
    {
      item.UpdateTime = BaseService.GetNow();
    }

    List<suitProductInfo> updateList = new List<suitProductInfo>();
    try
    {
      var url = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9148);
      var jsonStr = JsonConvert.SerializeObject(list);
      var tableUpdateResult = TableUpdate(url, jsonStr, 0);
      if (!string.IsNullOrWhiteSpace(tableUpdateResult))
      {
        JObject serverResult = (JObject)JsonConvert.DeserializeObject(tableUpdateResult);
        // Without this check, a missing array would make the cast below yield null, and reading
        // its Count would throw.
        if (serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          for (int i = 0; i < jarr.Count; i++)
          {
            JObject jresult = (JObject)jarr[i];
            if (isSuccess(jresult))
            {
              list[i].ID = int.Parse(jresult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8184)].ToString());
              list[i].AppUpdateFlag = 0;
              updateList.Add(list[i]);
            }
            else
            {
              result = result + jresult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7434)] .ToString()+ B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8192);
            }
          }

          // All accepted records are written in one batch after the loop ends.
          DbService.UpdateSuitProductInfo(updateList);
        }
      }
      else
      {
        result = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8198);
      }
    }
    catch (Exception ex)
    {
      result = ex.Message;
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9070) + ex.Message);
    }
    return result;
  }
  /// <summary>
  /// Wraps the single user in a list so the payload has the same array shape as the other uploads.
  /// The caller's userInfo object is updated in place with the server ID and a cleared flag.
  /// </summary>
  public static string UpdateUser(userInfo user)
  {
    string result = "";
    user.UpdateTime = BaseService.GetNow();

    List<userInfo> list = new List<userInfo>();
    list.Add(user);
    try
    {
      var url = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9180);
      var jsonStr = JsonConvert.SerializeObject(list);
      var tableUpdateResult = TableUpdate(url, jsonStr, 0);
      if (!string.IsNullOrWhiteSpace(tableUpdateResult))
      {
        JObject serverResult = (JObject)JsonConvert.DeserializeObject(tableUpdateResult);
        if (serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)serverResult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          for (int i = 0; i < jarr.Count; i++)
          {
            JObject jresult = (JObject)jarr[i];
            if (isSuccess(jresult))
            {
              list[i].ID = int.Parse(jresult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8184)].ToString());
              list[i].AppUpdateFlag = 0;
              // Unlike the suit uploads, each accepted user is saved inside the loop as soon as
              // its result is read.
              DbService.UpdateUserInfo(list[i]);
            }
            else
            {
              result = result + jresult[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7434)] .ToString()+ B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8192);
            }
          }
        }
      }
      else
      {
        result = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8198);
      }
    }
    catch (Exception ex)
    {
      result = ex.Message;
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9070) + ex.Message);
    }
    return result;
  }

  /// <summary>
  /// Returns the downloaded rows as untyped objects. An empty list can mean no data, a blank reply
  /// or a caught exception, because all three end the same way.
  /// </summary>
  public static List<object> GetSOReasonInfo(bool increment)
  {
    List<object> reasons = new List<object>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9206);
      var tableUpdateTime = "";
      if (increment)
      {
        // In incremental mode, the newest update time already stored locally for this table is
        // sent, so the server can limit its reply. Otherwise an empty time is passed.
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          // Deserializing into List<object> with Newtonsoft.Json leaves each JSON object element
          // as a JObject, so callers must read fields by key.
          reasons = JsonConvert.DeserializeObject <List<object>>(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString());
        }
      }
    }
    catch (Exception ex)
    {
      // The exception is logged and swallowed, and whatever list is held at that point is
      // returned.
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9236) + ex.Message);
    }
    return  reasons;
  }


  /// <summary>
  /// Downloads type rows and builds one typeInfo per array element. It only returns them; saving
  /// them locally is left to the caller.
  /// </summary>
  public static List<typeInfo> CheckTypeInfo(bool increment)
  {
    List<typeInfo> types = new List<typeInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8674);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          // Each element is cast to JObject. A non-object element throws, and the types built
          // before it are still returned after the catch.
          foreach (JObject jsonObj in jarr)
          {
            typeInfo info = new typeInfo(jsonObj);
            types.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9276) + ex.Message);
    }
    return types;
  }
  /// <summary>
  /// Downloads products but keeps only those whose TypeID matches a type already in the local
  /// database for GlobalData.SPID. Local type rows must be saved before this runs, or products of
  /// new types are left out.
  /// </summary>
  public static List<productInfo> CheckProductInfo(bool increment)
  {
    List<productInfo> products = new List<productInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8606);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);

        // The raw array text goes to the secondary log before any filtering, to record exactly
        // what the server sent.
        LogHelper.NotesToFile2(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9312) + result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString());
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          
          // Local types are queried once and reused for every product, rather than queried per
          // row.
          var types = DbService.QueryProductType(GlobalData.SPID).ToList();
           foreach (JObject jsonObj in jarr)
           {
            productInfo info = new productInfo(jsonObj);
            // This is a linear scan per product. For example, with local type IDs {1, 2}, a
            // product with TypeID 3 finds no match and is dropped.
            var typeObject = (from p in types
                             where p.ID == info.TypeID
                             select p).FirstOrDefault();
             if (typeObject != null)
             {
              products.Add(info);
              }
           }
          // The logged count is the number of products kept after filtering, not the number the
          // server sent.
          LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9330) +products.Count().ToString());
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9348) + ex.Message);
    }
    return products;
  }

  /// <summary>
  /// Same download pattern as CheckTypeInfo, building memoTypeInfo objects with no filtering.
  /// </summary>
  public static List<memoTypeInfo> CheckMemoTypeInfo(bool increment)
  {
    List<memoTypeInfo> memoTypes = new List<memoTypeInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8936);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          foreach (JObject jsonObj in jarr)
          {
            memoTypeInfo info = new memoTypeInfo(jsonObj);
            memoTypes.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9390) + ex.Message);
    }
    return memoTypes;
  }
  /// <summary>
  /// Same download pattern, building one memoInfo per element of the returned array.
  /// </summary>
  public static List<memoInfo> CheckMemoInfo(bool increment)
  {
    List<memoInfo> memos = new List<memoInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8872);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          foreach (JObject jsonObj in jarr)
          {
            memoInfo info = new memoInfo(jsonObj);
            memos.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9434) + ex.Message);
    }
    return memos;
  }
  /// <summary>
  /// Same download pattern, building specInfo objects. In incremental mode it uses the newest local
  /// time for this table.
  /// </summary>
  public static List<specInfo> CheckSpecInfo(bool increment)
  {
    List<specInfo> specs = new List<specInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8744);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          foreach (JObject jsonObj in jarr)
          {
            specInfo info = new specInfo(jsonObj);
            specs.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9470) + ex.Message);
    }
    return specs;
  }
  /// <summary>
  /// Downloads product-to-memo rows without checking that the referenced product or memo exists
  /// locally.
  /// </summary>
  public static List<productMemoInfo> CheckProductMemoInfo(bool increment)
  {
    List<productMemoInfo> productMemos = new List<productMemoInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9008);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          foreach (JObject jsonObj in jarr)
          {
            productMemoInfo info = new productMemoInfo(jsonObj);
            productMemos.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9506) + ex.Message);
    }
    return productMemos;
  }
  /// <summary>
  /// Downloads product-to-spec rows as productSpecInfo objects, unfiltered.
  /// </summary>
  public static List<productSpecInfo> CheckProductSpecInfo(bool increment)
  {
    List<productSpecInfo> productSpecs = new List<productSpecInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(8796);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          foreach (JObject jsonObj in jarr)
          {
            productSpecInfo info = new productSpecInfo(jsonObj);
            productSpecs.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9556) + ex.Message);
    }
    return productSpecs;
  }
  /// <summary>
  /// Downloads suit rows from the same table that UpdateSuitInfo sends to, so a suit uploaded
  /// earlier can come back in a later incremental download.
  /// </summary>
  public static List<suitInfo> CheckSuitInfo(bool increment)
  {
    List<suitInfo> suits = new List<suitInfo>();
    try
    {
      var table = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9122);
      var tableUpdateTime = "";
      if (increment)
      {
        tableUpdateTime = DbService.GetMaxUpdateTime(table);
      }
      var jsonStr = TableDown(table, tableUpdateTime);
      if (!string.IsNullOrWhiteSpace(jsonStr))
      {
        JObject result = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)] != null && !string.IsNullOrWhiteSpace(result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)].ToString()))
        {
          JArray jarr = (JArray)result[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(7136)];
          foreach (JObject jsonObj in jarr)
          {
            suitInfo info = new suitInfo(jsonObj);
            suits.Add(info);
          }
        }
      }
    }
    catch (Exception ex)
    {
      // After an exception, the suits parsed before the failure are still returned, not an empty
      // list.
      LogHelper.NotesToFile(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(9606) + ex.Message);
    }
    return suits;
  }
}
