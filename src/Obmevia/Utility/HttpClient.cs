/*
 * Sends one HTTP request and returns the response body as UTF-8 text. Callers fill PostingData
 * before calling GetString, which switches from GET to a form POST when any field is present.
 */
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace Obmevia.Utility
{
    /// <summary>
    /// HTTP 请求：有 PostingData 时以表单 POST 提交（名称和值经 URL 编码，值里常带 JSON），否则 GET。
    /// </summary>
    public class HttpClient
    {
        private string url;

        /// <summary>
        /// 超时（秒）
        /// </summary>
        public int timeout = 100;

        // 名称区分大小写：SID 与会话的 sid 是两个字段（各自签名），不合成一个
        public NameValueCollection PostingData = new NameValueCollection(System.StringComparer.Ordinal);

        public HttpClient(string url)
        {
            this.url = url;
        }

        public string GetString()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // Timeouts are given in seconds and converted to milliseconds, so the default 100
            // becomes 100000. ReadWriteTimeout also bounds reading the response.
            request.Timeout = timeout * 1000;
            request.ReadWriteTimeout = timeout * 1000;
            request.Method = HttpVerb.GET.ToString();
            if (PostingData.Count > 0)
            {
                StringBuilder body = new StringBuilder();
                foreach (string key in PostingData.AllKeys)
                {
                    if (body.Length > 0)
                    {
                        body.Append('&');
                    }
                    // For a key data with value {"a":1} this appends data=%7B%22a%22%3A1%7D. A key
                    // added twice yields one pair whose value joins both values with a comma.
                    body.Append(WebUtility.UrlEncode(key)).Append('=').Append(WebUtility.UrlEncode(PostingData[key]));
                }
                byte[] data = Encoding.UTF8.GetBytes(body.ToString());
                request.Method = HttpVerb.POST.ToString();
                request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                // The length is the UTF-8 byte count, not the character count, and it must be set
                // before the request stream is opened.
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
