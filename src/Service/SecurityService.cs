using System.Security.Cryptography;
using System.Text;

namespace ZalroDex.Service
{
    /// <summary>
    /// 签名
    /// </summary>
    public class SecurityService
    {
        /// <summary>
        /// 文本（UTF-8）的 MD5，小写十六进制
        /// </summary>
        public static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
