/*
 * Backs up a file from the application folder. Backup makes sure the backup folder exists, copies
 * the source to a temporary path, zips that copy into the backup folder under a name stamped with
 * the current date and time, and then deletes the copy. All three paths are fixed at type
 * initialization from the application base directory. AutoDeleteHistoryFile separately removes
 * backup files last written more than 25 days ago and logs either the count or the error.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using System;

using System.IO;
using System.IO.Compression;

namespace ZalroDex.Service {
    public class BackupDBService {
        ///  备份路径
        private static string BackupDataPath = AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.hheRtKlwyHj(-1619068812 ^ -1619006426);
        ///  源文件所在路径
        private static string SourceFilePath = string.Concat(AppDomain.CurrentDomain.BaseDirectory, StringTable.StringLookup.hheRtKlwyHj(unchecked(-(-1726033777)) ^ 1726070899));
        ///  临时文件路径
        private static string DestFilePath = AppDomain.CurrentDomain.BaseDirectory + StringTable.StringLookup.hheRtKlwyHj(1987583447 ^ 1987643825);
        /// <summary>
        /// 备份
        /// </summary>
        public static void Backup() {
            // The order matters: the zip step only reads the temporary copy, so it must follow
            // CopyFile. An exception from CopyFile stops the sequence before any zip or delete
            // runs.
            CreateBackUpPath();
            CopyFile();
            ZipDestFile();
            DeleteDestFile();
        }
        /// <summary>
        /// 创建备份路径文件夹
        /// </summary>
        public static void CreateBackUpPath() {
            if (!Directory.Exists(BackupDataPath)) {
                Directory.CreateDirectory(BackupDataPath);
            }
        }
        /// <summary>
        /// 拷贝源文件，至临时文件路径
        /// </summary>
        public static void CopyFile() {
            // File.Copy without overwrite throws if the target exists, so the old temp is removed
            // first. If that delete fails, the copy fails too and the error is passed on to the
            // caller.
            if (File.Exists(DestFilePath)) {
                try {
                    File.Delete(DestFilePath);
                } catch { }
            }
            try {
                File.Copy(SourceFilePath, DestFilePath);
            } catch { throw; }
        }
        /// <summary>
        /// 压缩临时文件
        /// </summary>
        public static void ZipDestFile() {
            // The archive name joins the backup folder, a looked-up prefix, two formatted readings
            // of DateTime.Now (the second with a looked-up substring removed) and a looked-up
            // suffix.
            var zipPath = BackupDataPath + StringTable.StringLookup.hheRtKlwyHj(-1631943242 ^ -1631873534)
                + DateTime.Now.ToString(StringTable.StringLookup.hheRtKlwyHj(-1476663072 ^ 929248564 ^ -1868968432))
                + DateTime.Now.ToString(StringTable.StringLookup.hheRtKlwyHj(unchecked(-1470947981 + -148398779) ^ -1619285664)).Replace(StringTable.StringLookup.hheRtKlwyHj(-1639355269 ^ -1639415899), "")
                + StringTable.StringLookup.hheRtKlwyHj(unchecked(-(1863142102)) ^ -1863080242);
            // A leftover archive of the same name is removed first. If that delete fails, the
            // error is ignored and ZipHelper runs anyway.
            if (File.Exists(zipPath)) {
                try {
                    File.Delete(zipPath);
                } catch { }
            }

            // If the temporary copy is missing, no archive is written and no error is raised.
            if (File.Exists(DestFilePath)) {
                ZipHelper.ZipFile(DestFilePath, zipPath);
            }
        }
        /// <summary>
        /// 删除临时文件
        /// </summary>
        public static void DeleteDestFile() {
            // A failed delete is ignored, and any leftover temporary file is removed by the next
            // CopyFile.
            if (File.Exists(DestFilePath)) {
                try {
                    File.Delete(DestFilePath);
                } catch { }
            }
        }
        /// <summary>
        /// 自动删除25天之前的备份文件
        /// </summary>
        public static void AutoDeleteHistoryFile() {
            try {
                int i = 0;
                // Directory.GetFiles throws when the backup folder does not exist yet, and the
                // catch below logs that.
                string[] files = Directory.GetFiles(BackupDataPath, StringTable.StringLookup.hheRtKlwyHj(677100924 ^ -908260886 ^ -511203482));
                for (int j = files.Length - 1; j >= 0; j--) {
                    FileInfo fi = new FileInfo(files[j]);
                    // Age is judged by last write time: a file written 26 days ago is deleted,
                    // while one written 24 days ago is kept.
                    if (fi.LastWriteTime < DateTime.Now.AddDays(-25)) {
                        fi.Delete();
                        i++;
                    }
                }
                // A log note is written only when at least one file was deleted.
                if (i > 0) {
                    Diagnostics2.FileLogger.NotesToFile(StringTable.StringLookup.hheRtKlwyHj(-499796386 ^ -499866208) + i.ToString() + StringTable.StringLookup.hheRtKlwyHj(-1028686033 << 4 ^ 720824032));
                }
            } catch (Exception ex) {
                // Any failure, including one partway through the loop, ends the pruning and is
                // logged with the full exception text.
                Diagnostics2.FileLogger.NotesToFile(StringTable.StringLookup.hheRtKlwyHj(unchecked(-(-1447002794)) ^ 1446942340) + ex.ToString());
            }
        }
    }
}
