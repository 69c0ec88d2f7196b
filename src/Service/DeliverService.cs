/*
 * Sends purchase, sales and stock documents to the server, fetches document lists and flow
 * reports, voids a document, builds document numbers and prints a document as a text receipt. Each
 * server method puts its arguments in a string dictionary and passes it to
 * ClientSynRequest.CyHttpRequest with Constants.SERVER_URL plus an endpoint path. The reply is
 * then checked for success. Failures are logged and returned as -1, null, false or an empty string
 * instead of being thrown. UpdateDeliver serializes its objects and hands them to SaveSheet. The
 * static counter indexOfN is the only state kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Entity.deliver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// Apart from the static counter used for document numbers, instances hold no fields, so any
    /// instance can serve any call.
    /// </summary>
    public class DeliverService
    {

        #region
        /// <summary>
        /// 修改进销存单据
        /// </summary>
        /// <param name="info">主信息</param>
        /// <param name="deliverdetailInfos">详细信息</param>
        /// <returns>
        /// 1成功
        /// -1 失败）
        /// </returns>
        public int UpdateDeliver(DeliverMasterInfo info, List<DeliverdetailInfo> deliverdetailInfos)
        {
            // A null master returns -1 before any request is made. A null detail list is not
            // checked and is serialized as the JSON literal null.
            if(info==null)
            {
                return -1;
            }
            string master = JsonConvert.SerializeObject(info);
            string detail = JsonConvert.SerializeObject(deliverdetailInfos);
            LogHelper.NotesToFile("master" + master);
            LogHelper.NotesToFile("detail" + detail); 
            // SaveSheet returns the raw reply only when the server reported success, otherwise an
            // empty string, so the blank check below covers transport errors, server refusals and
            // exceptions alike.
            string responseResult = SaveSheet(master, detail);

            if (string.IsNullOrWhiteSpace(responseResult))
            {
                return -1;
            }
            
            // The reply here has already parsed as a JObject and passed isSuccess inside
            // SaveSheet, so a non-empty string reaching this point yields 1.
            JObject ret = (JObject)JsonConvert.DeserializeObject(responseResult);
            if (ClientSynRequest.isSuccess(ret))
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// 保存进销存单据
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        public string SaveSheet(string master, string detail)
        {
            // resp is assigned only on a successful reply, so every other path returns "",
            // including exceptions and refusals.
            string resp = "";
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("master", master);
                parameters.Add("detail", detail);
                string url = Constants.SERVER_URL + "/app/storage/deliver/saveDeliver";
                string retlist = ClientSynRequest.CyHttpRequest(url, parameters, 0);
                LogHelper.NotesToFile(retlist);
                if (!string.IsNullOrWhiteSpace(retlist))
                {

                    // When the server does not report success, its retmsg text is shown to the
                    // user in a message box. If retmsg is absent, the ToString call throws, the
                    // catch below logs it, and resp stays empty.
                    JObject ret = (JObject)JsonConvert.DeserializeObject(retlist);
                    if (ClientSynRequest.isSuccess(ret))
                    {
                        resp = retlist;
                    }
                    else
                    {
                        string msg = ret["retmsg"].ToString();
                        // Whitespace-only messages are not shown, so a refusal with no text fails
                        // silently apart from the log.
                        if (!string.IsNullOrWhiteSpace(msg)) { CMessageBox.Show(msg); }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("保存进销存异常" + ex.Message);
            }
            return resp;
        }

        /**
          * 获取进销存单据列表
          * @param start 开始时间
          * @param end 结束时间
          * @param status 屏蔽状态
          * @param cond 查询条件
          * @return
          */
        public List<DeliverMasterInfo> GetDeliverMasterInfo(String start, String end, String status, String cond)
        {
            List<DeliverMasterInfo> deliverMasterInfoList = null;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Only null triggers the defaults: a null start becomes midnight of the current
                // day and a null end becomes the current time, so a call at 14:05:09 queries from
                // 00:00:00 to 14:05:09 of that day. An empty string is sent unchanged.
                parameters.Add("start", start == null ? DateTime.Now.ToString("yyyy-MM-dd 00:00:00") : start);
                parameters.Add("end", end == null ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : end);
                // status and cond are passed as given, null included.
                parameters.Add("status", status);
                parameters.Add("cond", cond);
                string url = Constants.SERVER_URL + "/app/storage/deliver/queryDeliverList";
                string responseResult = ClientSynRequest.CyHttpRequest(url, parameters, 0);
                LogHelper.NotesToFile(responseResult);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    DeliverResponseData ret = JsonConvert.DeserializeObject<DeliverResponseData>(responseResult);
                    // Only retcode 1 counts as success here, whereas SaveSheet uses
                    // ClientSynRequest.isSuccess. Any other code, a blank reply or an exception
                    // leaves the result null, so callers must check for null rather than for an
                    // empty list.
                    if (ret != null && ret.retcode == 1)
                    {
                        deliverMasterInfoList = ret.data;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("获取进销存单据列表" + ex.Message);
            }
            return deliverMasterInfoList;
        }

        /**
        * 获取进销存报表
        * @param start
        * @param end
        * @param flowtype
        * @param cond
        * @return
        */
        public List<DeliverFlowInfo> GetDeliverRoport(String start, String end, String flowtype, String cond)
        {
            try
            {
                // Unlike the list query, start and end get no defaults and are sent exactly as
                // passed.
                List<DeliverFlowInfo> deliverFlowInfoList = null;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("start", start);
                parameters.Add("end", end);
                parameters.Add("flowtype", flowtype);
                parameters.Add("cond", cond);
                string url = Constants.SERVER_URL + "/app/storage/deliver/queryDeliverFlow";
                String responseResult = ClientSynRequest.CyHttpRequest(url, parameters, 0);
                LogHelper.NotesToFile(responseResult);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    DeliverFlowInfoResponseData ret = JsonConvert.DeserializeObject<DeliverFlowInfoResponseData>(responseResult);
                    if (ret != null && ret.retcode == 1)
                    {
                        deliverFlowInfoList = ret.data;
                    }
                }
                return deliverFlowInfoList;
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("获取进销存报表" + ex.Message);
                // An exception gives null, the same result as a refused or blank reply, so callers
                // cannot tell the two apart.
                return null;
            }
        }
        /**
      * 作废进销存单据
      * @param billno 单据编码
      * @return
      */
        public bool DeleteDeliver(String billno)
        {
            // Returns true only when the reply parses with retcode 1. Blank replies, other codes
            // and exceptions all give false.
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("billno", billno);
                string url = Constants.SERVER_URL + "/app/storage/deliver/delDeliver";
                string responseResult = ClientSynRequest.CyHttpRequest(url, parameters, 0);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    // The reply is read with the flow-report response type, and only its retcode
                    // is used; any data in it is ignored.
                    DeliverFlowInfoResponseData ret = JsonConvert.DeserializeObject<DeliverFlowInfoResponseData>(responseResult);
                    if (ret != null && ret.retcode == 1)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("作废进销存单据" + ex.Message);
                return false;
            }
        }

        #endregion

        #region
        /// <summary>
        /// 获取单据编码
        /// </summary>
        /// <returns></returns>
        public static string GetBillNoRule()
        {
            // The number joins the login user code, the device code for Config.SID, the time to
            // the second and a one-digit suffix. Two calls in the same second get different
            // suffixes, such as 3 and 4, but the tenth call in one second repeats the first one's
            // suffix.
            string billno = BaseService.GetLoginUserCode() + BaseService.GetDeviceCode(Config.SID) + DateTime.Now.ToString("yyyyMMddHHmmss") + GetRandomNumber();
            return billno;
        }

        /// <summary>
        /// Because the counter is static, every caller in the process shares it and its value
        /// carries over from one call to the next.
        /// </summary>
        static int indexOfN = 0;

        /// <summary>
        /// 获取1到9循环的序号
        /// </summary>
        /// <returns></returns>
        public static int GetRandomNumber()
        {
            // Trace: values 0 through 8 step up to 1 through 9. At 9 the counter resets to 0 and
            // then steps to 1, so the result stays within 1 to 9 and never reaches 0 or 10.
            if (indexOfN == 9) { indexOfN = 0; }
            indexOfN++;
            return indexOfN;
        }
        #endregion

        #region 进销存打印

        /// <summary>
        /// operation 1 selects the 入库 title and columns, and any other value selects 出库.
        /// </summary>
        public void Print(DeliverMasterInfo deliverMasterInfo, Int32 operation)
        {
            try
            {
                string printbodystr = string.Empty;
                string titlename = operation == 1 ? "入库" : "出库";
                printbodystr = printbodystr + "   " + BaseService.GetLoginStoreName() + "\n";
                printbodystr = printbodystr + "单品打印--" + titlename + "\n";
                // ReceiptLength is parsed from configuration at each use, so a non-numeric value
                // throws and the catch at the end skips printing entirely.
                printbodystr = printbodystr + StringExtensions.SubStringByCharRight(String.Empty, Int32.Parse(Config.SysParainfo.ReceiptLength), "-") + "\n";
                printbodystr = printbodystr + "单据编码:" + deliverMasterInfo.billno + "\n";
                printbodystr = printbodystr + "单位编码:" + deliverMasterInfo.delivername + "\n";
                printbodystr = printbodystr + "仓位编码:" + deliverMasterInfo.seatname + "\n";
                printbodystr = printbodystr + "时间:" + deliverMasterInfo.createtime.ToString("yyyy-MM-dd HH:mm:ss") + "\n";
                printbodystr = printbodystr + "操作员:" + deliverMasterInfo.opername + "\n";
                printbodystr += StringExtensions.SubStringByCharRight(String.Empty, Int32.Parse(Config.SysParainfo.ReceiptLength), "-");
                if (operation == 1)
                {
                    // The name and count columns are given 16 and 8, and the last column gets the
                    // remaining width: with ReceiptLength 32 that is 32 - 24 = 8.
                    printbodystr = printbodystr + StringExtensions.SubStringByCharRight("品名", 16, " ") + StringExtensions.SubStringByCharLeft("入库数", 8, " ") + StringExtensions.SubStringByCharLeft("入库金额", Int32.Parse(Config.SysParainfo.ReceiptLength) - 24, " ") + "\n";
                }
                else
                {
                    printbodystr = printbodystr + StringExtensions.SubStringByCharRight("品名", 16, " ") + StringExtensions.SubStringByCharLeft("出库数", 8, " ") + StringExtensions.SubStringByCharLeft("出库金额", Int32.Parse(Config.SysParainfo.ReceiptLength) - 24, " ") + "\n";
                }
                // An empty or null detail list makes Max throw, and the catch below turns that
                // into a log entry with nothing printed.
                decimal paymoney = deliverMasterInfo.detail.Max(i => i.savednum);
                String middlestr = paymoney.ToString();

                foreach (DeliverdetailInfo deliverdetailInfo in deliverMasterInfo.detail)
                {
                    string productstr = "";
                    string strname = "";
                    // A blank product name prints as an empty name cell rather than failing.
                    if (!string.IsNullOrWhiteSpace(deliverdetailInfo.productname))
                    {
                        strname = deliverdetailInfo.productname;
                    }
                    // Rows for 入库 show allnum as the count and rows for 出库 show flownum. Both show
                    // savednum in the last column, and each row is followed by a blank line.
                    if (operation == 1)
                    {
                        productstr = StringExtensions.SubStringByCharRight(strname, 16, " ") + StringExtensions.SubStringByCharLeft(deliverdetailInfo.allnum.ToString(), 8, " ") + StringExtensions.SubStringByCharLeft(deliverdetailInfo.savednum.ToString(), Int32.Parse(Config.SysParainfo.ReceiptLength) - 24, " ");
                        printbodystr = printbodystr + productstr;
                        printbodystr += "\n";
                        printbodystr += "\n";
                    }
                    else
                    {
                        productstr = StringExtensions.SubStringByCharRight(strname, 16, " ") + StringExtensions.SubStringByCharLeft(deliverdetailInfo.flownum.ToString(), 8, " ") + StringExtensions.SubStringByCharLeft(deliverdetailInfo.savednum.ToString(), Int32.Parse(Config.SysParainfo.ReceiptLength) - 24, " ");
                        printbodystr = printbodystr + productstr;
                        printbodystr += "\n";
                        printbodystr += "\n";
                    }
                }
                printbodystr += "\n";
                printbodystr += StringExtensions.SubStringByCharRight(String.Empty, Int32.Parse(Config.SysParainfo.ReceiptLength), "-");
                // The footer label sits between two separator lines built the same way as the
                // header separators.
                printbodystr += "数量";
                printbodystr = printbodystr + StringExtensions.SubStringByCharRight(String.Empty, Int32.Parse(Config.SysParainfo.ReceiptLength), "-") + "\n";
                // The whole receipt goes to the printer as one StringBuilder, after every line has
                // been built.
                LptControl.PrintCheckAccountInfo(new StringBuilder(printbodystr), 0);
            }
            catch (Exception ex)
            {
                // Any failure while building or printing is only logged, and the caller is not
                // told that nothing printed.
                LogHelper.NotesToFile("进销存打印错误" + ex.Message);
            }
        }
        #endregion 进销存打印
    }
}
