// Stand-in for the Lierda.WPFHelper library, which no package registry serves: only the members
// this program calls, written from their callers. Requests go out over HTTP for real.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Lierda.WPFHelper
{
    /// <summary>
    /// The reply of an HTTP request.
    /// </summary>
    public class HttpResult
    {
        public HttpStatusCode Code { get; set; }

        public string StringStatusCode { get; set; }

        public string Content { get; set; }
    }

    public static class CommonTool
    {
        /// <summary>
        /// The middle 16 characters of the text's lower-case hex MD5.
        /// </summary>
        public static string EncodeMd5_16(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash).Replace("-", "").ToLower().Substring(8, 16);
            }
        }

        /// <summary>
        /// The text AES-encrypted (ECB, PKCS7) with the UTF-8 bytes of the key, as Base64.
        /// </summary>
        public static string AESEncrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Sends the raw body with the token in the "token" header. Null when the server cannot
        /// be reached.
        /// </summary>
        public static async Task<HttpResult> WebRequestGetOrPostResultWitnTokenBodyRaw(string url, string query, string body, string method, string token)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), string.IsNullOrEmpty(query) ? url : url + "?" + query);
                    request.Headers.Add("token", token);
                    if (body != null)
                    {
                        request.Content = new StringContent(body, Encoding.UTF8, "text/plain");
                    }
                    HttpResponseMessage response = await client.SendAsync(request);
                    return new HttpResult
                    {
                        Code = response.StatusCode,
                        StringStatusCode = ((int)response.StatusCode).ToString(),
                        Content = await response.Content.ReadAsStringAsync()
                    };
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reports an exception that was caught.
        /// </summary>
        public static void AllExceptionCatchProcess(Exception ex)
        {
            Trace.WriteLine(ex.ToString());
        }
    }
}
