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
            return EncryptHelper.Encrypt(text).ToLower();
        }
    }
}
