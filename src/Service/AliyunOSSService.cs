/*
 * Uploads a local file to a fixed Aliyun OSS bucket under the object key the caller passes, either
 * plainly or with a Content-MD5 value computed from the file. Each call builds a new OssClient
 * from the static settings, so uploads share no client state. Both methods return 1 on success and
 * 0 on any exception, which is reported in a message box instead of thrown.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.IO;
using Aliyun.OSS;
using Aliyun.OSS.Util;

namespace ZalroDex.Service {
    public class AliyunOSSService : NewClass {
        private static string endpoint = "https://oss-cn-shenzhen.aliyuncs.com";
        private static string accessKeyId = "YOUR_ACCESS_KEY_ID";
        private static string accessKeySecret = "YOUR_ACCESS_KEY_SECRET";
        private static string bucketName = "preview-device-image";
        public static string FOLDER = "pos-set";

        /// <param name="filepath">本地文件路径</param>
        /// <param name="key">文件名称</param>
        public static int UpLoadFile(string filepath, string key) {
            int result = 0;
            var client = new OssClient(endpoint, accessKeyId, accessKeySecret);
            try {
                client.PutObject(bucketName, key, filepath);
                result = 1;
            } catch (Exception e) {
                // The exception is shown and swallowed and result stays 0, so callers must check
                // the return value.
                CMessageBox.Show("上传图片失败：" + e.Message);
            }
            return result;
        }

        /// <param name="filepath">本地文件路径</param>
        /// <param name="key">文件名称</param>
        public static int UpLoadFileWithMD5(string filepath, string key) {
            int result = 0;
            var client = new OssClient(endpoint, accessKeyId, accessKeySecret);
            try {
                string md5 = null;

                //必须先计算MD5
                using (var fs = File.Open(filepath, FileMode.Open)) {
                    // Hashes the whole file, fs.Length bytes. The using block closes this handle
                    // before PutObject opens the same path again for the body.
                    md5 = OssUtils.ComputeContentMd5(fs, fs.Length);
                }

                //把计算出来的md5赋值给metadata
                var metadata = new ObjectMetadata() { ContentMd5 = md5 };

                // With ContentMd5 set, the service can reject the upload if the body it receives
                // does not hash to this value.
                client.PutObject(bucketName, key, filepath, metadata);
                result = 1;
            } catch (Exception e) {
                CMessageBox.Show("上传图片失败：" + e.Message);
            }
            return result;
        }
    }
}
