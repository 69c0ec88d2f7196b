/*
 * Hashes strings with MD5, and encrypts or decrypts strings with DES using the shared DesKey and
 * DesIV fields. DESEncrypt and DESDecrypt read both fields on every call. If the fields change
 * between an encrypt and a decrypt, the later call cannot read the earlier Base64 output.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Common
{
    class Secure
    {
        /// <summary>
        /// 使用MD5加密算法加密明文string
        /// </summary>
        public static String MD5Encrypt(string content)
        {
            // Hashes the UTF-8 bytes of content, and a null content throws before hashing. Each of
            // the 16 hash bytes is then appended using the same format string.
            MD5 md5 = MD5.Create();
            byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(content));

            StringBuilder result = new StringBuilder();
            foreach (byte b in bytes)
            {
                result.Append(b.ToString(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170056538)));
            }

            return result.ToString();
        }
        /// <summary>
        /// 使用MD5加密算法加密明文string
        /// </summary>
        private static String MD5EncryptRaw(String content)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.Default turns the text into bytes and the raw hash bytes back into a
            // string, so the result depends on the machine's default code page.
            byte[] bytes = md5.ComputeHash(Encoding.Default.GetBytes(content));

            return Encoding.Default.GetString(bytes);
        }


        /// <summary>
        /// The DES methods turn both values into bytes with ASCII. DES needs an 8-byte key and IV,
        /// so CreateEncryptor and CreateDecryptor reject values of any other length.
        /// </summary>
        public static string DesKey = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877941635);
        public static string DesIV = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1293099474 ^ -1293140282);

        public static string DESEncrypt(string content)
        {
            byte[] Key = Encoding.ASCII.GetBytes(DesKey);
            byte[] IV = Encoding.ASCII.GetBytes(DesIV);
            var des = new DESCryptoServiceProvider();

            int size = des.KeySize;
            MemoryStream memoryStream = new MemoryStream();
            // StreamWriter uses UTF-8 by default, so content is encoded as UTF-8 before the
            // provider's default DES CBC mode with PKCS7 padding.
            var cs = new CryptoStream(memoryStream, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cs);
            writer.Write(content);
            // The writer's buffered characters must reach the CryptoStream before the final block
            // is closed.
            writer.Flush();
            // FlushFinalBlock writes the last padded block; without it the output lacks that block
            // and DESDecrypt cannot read it.
            cs.FlushFinalBlock();
            writer.Flush();
            // GetBuffer returns the whole internal buffer, which can be longer than the data, so
            // only Length bytes are encoded.
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }

        public static String DESDecrypt(string content)
        {
            byte[] Key = Encoding.ASCII.GetBytes(DesKey);
            byte[] IV = Encoding.ASCII.GetBytes(DesIV);
            byte[] byteArray;
            // A null content throws inside this try and yields null, the same as a string that is
            // not valid Base64.
            try
            {
                // Format the string by making "safe for transport"
                content.Replace(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297574128), B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(493905581 ^ 493913619));
                content.Replace(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1362267712 ^ -1362259589), B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(152882073 - 827726992) ^ -674869305));
                byteArray = Convert.FromBase64String(content);
            }
            catch (Exception ex)
            {
                return null;
            }

            // Decryption errors such as a wrong key or bad padding happen outside the try, so they
            // surface as exceptions from ReadToEnd.
            var des = new DESCryptoServiceProvider();
            var respStrm = new MemoryStream(byteArray);
            var cs = new CryptoStream(respStrm, des.CreateDecryptor(Key, IV), CryptoStreamMode.Read);
            StreamReader mrSr = new StreamReader(cs);
            // StreamReader reads the plaintext as UTF-8, which matches the writer in DESEncrypt.
            return mrSr.ReadToEnd();
        }
    }
}
