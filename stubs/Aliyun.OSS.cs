// Stand-in for the Aliyun OSS client, a cloud storage service that cannot be had here: a plain
// stand-in that keeps each uploaded object as a file under the temp folder, bucket/key.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Aliyun.OSS
{
    public class ObjectMetadata
    {
        /// <summary>
        /// Base64 MD5 of the content; an upload whose bytes do not match is refused.
        /// </summary>
        public string ContentMd5 { get; set; }
    }

    public class OssClient
    {
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
        {
        }

        /// <summary>
        /// The folder that holds the objects of this stand-in.
        /// </summary>
        public static string StorePath = Path.Combine(Path.GetTempPath(), "oss");

        public void PutObject(string bucketName, string key, string fileToUpload)
        {
            PutObject(bucketName, key, fileToUpload, new ObjectMetadata());
        }

        public void PutObject(string bucketName, string key, string fileToUpload, ObjectMetadata metadata)
        {
            if (metadata.ContentMd5 != null)
            {
                using (FileStream fs = File.OpenRead(fileToUpload))
                {
                    if (Util.OssUtils.ComputeContentMd5(fs, fs.Length) != metadata.ContentMd5)
                    {
                        throw new InvalidDataException("Content-MD5 does not match the content");
                    }
                }
            }
            string target = Path.Combine(StorePath, bucketName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(fileToUpload, target, true);
        }
    }
}

namespace Aliyun.OSS.Util
{
    public static class OssUtils
    {
        /// <summary>
        /// Base64 MD5 of the first length bytes of the stream.
        /// </summary>
        public static string ComputeContentMd5(Stream input, long length)
        {
            byte[] buffer = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = input.Read(buffer, read, (int)(length - read));
                if (n == 0)
                {
                    break;
                }
                read += n;
            }
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(buffer, 0, read));
            }
        }
    }
}
