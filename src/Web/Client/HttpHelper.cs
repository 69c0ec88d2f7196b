/*
 * Sends HTTP POST requests and returns the response body as text. PostForm posts name/value pairs
 * through HttpClient and logs blank replies and errors instead of throwing. PostHttp and
 * PostBioDecrypt both go through CreatePostHttpResponse, which builds an HttpWebRequest with a
 * form-encoded or JSON body. Before each call they set the static user_token, which becomes a
 * token header when non-blank. The request is kept in the static request field so the caller can
 * abort it after reading the response, and every caller of the class shares these static fields.
 */
using Obmevia.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Web.Client
{
    internal class HttpHelper
    {
        public static string PostForm(string url, string[] names, string[] values, int timeout = 100)
        {
            string response = "";
            try
            {
                HttpClient hc = new HttpClient(url);
                hc.timeout = timeout;
                // Fields are added only when both arrays are non-null and equally long; otherwise
                // the request is sent with no posted fields.
                if (names != null && values != null && names.Length == values.Length)
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        hc.PostingData.Add(names[i], values[i]);
                    }
                }
                // If GetString throws, response stays empty and only the exception message is
                // logged; a blank result is logged but still returned.
                response = hc.GetString();
                if (string.IsNullOrWhiteSpace(response))
                {
                    Diagnostics2.FileLogger.NotesToFile("请求返回结果：Null");
                }
            }
            catch (Exception ex)
            {
                Diagnostics2.FileLogger.NotesToFile("请求返回结果：" + ex.Message);
            }
            return response;
        }

        #region 通讯
        /// <summary>
        /// 证书校验
        /// </summary>
        private static bool CheckValidationResult(object sender,
            X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            //仅在证书无错误时通过
            return errors == SslPolicyErrors.None;
        }

        private static readonly string UserAgent = "OBMEVIA.WWS.Client.GD.PGG";
        private static HttpWebRequest request = null;
        /// <summary>
        /// Sent as the token header when non-blank; PostBioDecrypt sets it and PostHttp clears it
        /// before each request.
        /// </summary>
        private static string user_token = null;
        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, Encoding requestEncoding)
        {
            request = null;
            // Both ServicePointManager settings are process-wide, so they apply to every later
            // request in the application; the callback accepts a certificate only when there are
            // no SSL policy errors.
            ServicePointManager.DefaultConnectionLimit = 512; //定义最大连接数
            HttpWebRequest webReq = null;
            ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
            GC.Collect();
            webReq = WebRequest.Create(url) as HttpWebRequest;
            webReq.Timeout = 30000;  //30秒
            // With KeepAlive off, HTTP/1.0 and no proxy, each request uses its own connection and
            // goes directly to the host.
            webReq.KeepAlive = false;
            webReq.ProtocolVersion = HttpVersion.Version10;
            webReq.Method = "POST";
            webReq.Proxy = null;
            // A queryParams key alone switches the content type of the whole body to JSON,
            // whatever other keys are present.
            if (parameters != null && parameters.ContainsKey("queryParams"))
            {
                webReq.ContentType = "application/json;charset=utf-8";
            }
            else
            {
                webReq.ContentType = "application/x-www-form-urlencoded";
            }
            webReq.UserAgent = UserAgent;
            if (!string.IsNullOrWhiteSpace(user_token))
            {
                webReq.Headers.Add("token", user_token);
            }
            if (parameters != null && parameters.Count != 0)
            {
                StringBuilder buffer = new StringBuilder();
                int i = 0;
                // The counter counts every key, queryParams included. Form values are URL-encoded.
                // {a=1, b=2} gives "a=1&b=2", and {queryParams={"x":1}} gives the JSON followed by
                // one space.
                foreach (string key in parameters.Keys)
                {
                    if (key == "queryParams")//查询条件为json格式
                    {
                        // The JSON is sent as is, without URL encoding; with queryParams followed
                        // by a=1 in enumeration order, the body is the JSON, a space, then &a=1.
                        buffer.AppendFormat("{0} ", parameters[key]);
                    }
                    else
                    {
                        if (i > 0)
                        {
                            buffer.AppendFormat("&{0}={1}", key, WebUtility.UrlEncode(parameters[key]));
                        }
                        else
                        {
                            buffer.AppendFormat("{0}={1}", key, WebUtility.UrlEncode(parameters[key]));
                        }
                    }
                    i++;
                }
                // The body is encoded with requestEncoding; no body is written when parameters is
                // null or empty.
                byte[] data = requestEncoding.GetBytes(buffer.ToString());
                using (Stream stream = webReq.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            request = webReq;
            // GetResponse throws a WebException for error status codes and timeouts; that
            // exception reaches the caller, since neither PostHttp nor PostBioDecrypt calls this
            // method inside its try.
            return webReq.GetResponse() as HttpWebResponse;
        }
        #endregion

        /// <summary>
        /// 把指纹数据解码(辅助软件)
        /// </summary>
        public static string PostBioDecrypt(string requestUrl, string res_fp, string FingerDataRes, string NotesJava)
        {
            Encoding reqEncoding = Encoding.GetEncoding("UTF-8"); //请求中的编码
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("res_fp", res_fp);
            // The token header is FingerDataRes and NotesJava joined by a question mark, so "abc"
            // and "x1" give "abc?x1".
            user_token = FingerDataRes + "?" + NotesJava;
            HttpWebResponse hresp = CreatePostHttpResponse(requestUrl, parameters, reqEncoding);
            if (hresp != null)
            {
                try
                {
                    Stream s = hresp.GetResponseStream();
                    StreamReader srd = new StreamReader(s);
                    // The reader decodes the body; encoding it as UTF-8 and decoding it again
                    // yields that same text as the returned value.
                    string ret = srd.ReadToEnd();
                    byte[] bt = reqEncoding.GetBytes(ret);
                    s.Close();
                    s.Dispose();
                    hresp.Close();
                    hresp = null;
                    // The stored request is aborted after the response is closed, which frees its
                    // connection, and the field is cleared so a later call has nothing left to
                    // abort.
                    if (request != null)
                    {
                        request.Abort();
                        request = null;
                    }
                    return System.Text.Encoding.UTF8.GetString(bt);
                }
                catch (Exception ex)
                {
                    // Only errors while reading the response are caught here; they are logged and
                    // turned into an empty string.
                    Diagnostics2.FileLogger.NotesToFile("HttpReqFactory.HttpPostBioDecrypt异常：" + ex.ToString());
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 通讯过程
        /// </summary>
        public static string PostHttp(string requestUrl, IDictionary<string, string> parameters)
        {
            Encoding reqEncoding = Encoding.GetEncoding("UTF-8"); //请求中的编码
            // An empty token makes CreatePostHttpResponse omit the token header.
            user_token = "";//执行参数请留空
            // Apart from the cleared token, this follows the same steps as PostBioDecrypt with the
            // caller's own parameters, so a queryParams key sends JSON.
            HttpWebResponse hresp = CreatePostHttpResponse(requestUrl, parameters, reqEncoding);
            if (hresp != null)
            {
                try
                {
                    Stream s = hresp.GetResponseStream();
                    StreamReader srd = new StreamReader(s);
                    string ret = srd.ReadToEnd();
                    byte[] bt = reqEncoding.GetBytes(ret);
                    s.Close();
                    s.Dispose();
                    hresp.Close();
                    hresp = null;
                    if (request != null)
                    {
                        request.Abort();
                        request = null;
                    }
                    // An empty return means either a null response or a logged error while
                    // reading.
                    return System.Text.Encoding.UTF8.GetString(bt);
                }
                catch (Exception ex)
                {
                    Diagnostics2.FileLogger.NotesToFile("HttpReqFactory.HttpPostBioDecrypt异常：" + ex.ToString());
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

    }
}
