/*
 * Collects standalone machine helpers with no shared state: registry access, hardware identifiers,
 * an MD5 hex digest, zip archiving and FTP upload. The WMI reader and the FTP upload catch their
 * own exceptions, log them through LogHelper and return empty text or -1. The other helpers let
 * exceptions reach the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;

namespace ZalroDex.Service
{
    /// <summary>
    /// 注册表读写
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// OpenSubKey opens the key read-only and returns null for a missing path, so a missing
        /// path and a missing value both give false.
        /// </summary>
        public bool IsRegeditKeyExist(RegistryKey root, string path, string name)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        public string GetRegistryData(RegistryKey root, string path, string name)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                // A missing path gives empty text, and Convert.ToString of a missing value is also
                // empty, so callers cannot tell the two cases apart.
                return key == null ? "" : Convert.ToString(key.GetValue(name));
            }
        }

        public void SetRegistryData(RegistryKey root, string path, string name, string value)
        {
            using (RegistryKey key = root.CreateSubKey(path))
            {
                key.SetValue(name, value);
            }
        }
    }

    /// <summary>
    /// 硬件信息：CPU、硬盘、网卡、IP
    /// </summary>
    public class HWUtil
    {
        /// <summary>
        /// When there are several instances, such as several disks, only the first non-blank value
        /// is returned, trimmed. Any WMI error is logged and turned into empty text.
        /// </summary>
        private static string GetWmi(string cls, string property)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + cls))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        object value = mo[property];
                        if (value != null && !string.IsNullOrWhiteSpace(value.ToString()))
                        {
                            return value.ToString().Trim();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("HWUtil " + cls + ":" + ex.Message);
            }
            return "";
        }

        public static string GetCpuID()
        {
            return GetWmi("Win32_Processor", "ProcessorId");
        }

        public static string GetDiskID()
        {
            return GetWmi("Win32_DiskDrive", "SerialNumber");
        }

        public static string GetMacAddress()
        {
            // Takes the first non-loopback adapter that has a hardware address, in the order the
            // system lists them; the adapter's operational status is not checked.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? "" : nic.GetPhysicalAddress().ToString();
        }

        public static string GetIPAddress()
        {
            // Takes the first IPv4 address of the local host name. Unlike the WMI reads, a DNS
            // failure is not caught here.
            IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? "" : ip.ToString();
        }
    }

    /// <summary>
    /// 机器码加密（MD5）
    /// </summary>
    public class EncryptHelper
    {
        public static string Encrypt(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Null is hashed as empty text. The result is 32 upper-case hex digits, so abc
                // gives 900150983CD24FB0D6963F7D28E17F72.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }
    }

    /// <summary>
    /// 压缩文件和目录
    /// </summary>
    public class ZipHelper
    {
        public static void ZipFile(string fileToZip, string zipFile)
        {
            // File.Create overwrites an existing archive. The entry takes only the file name and
            // is stamped with the current time rather than the file's own time.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                ZipEntry entry = new ZipEntry(Path.GetFileName(fileToZip));
                entry.DateTime = DateTime.Now;
                zip.PutNextEntry(entry);
                using (FileStream fs = File.OpenRead(fileToZip))
                {
                    fs.CopyTo(zip);
                }
                zip.CloseEntry();
            }
        }

        public static void ZipFileDirectory(string dirToZip, string zipFile)
        {
            // Each file's full path is compared with this one, so the archive is skipped when it
            // is created inside the directory being zipped rather than read while it is being
            // written.
            string zipPath = Path.GetFullPath(zipFile);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                foreach (string file in Directory.GetFiles(dirToZip, "*", SearchOption.AllDirectories))
                {
                    if (Path.GetFullPath(file) == zipPath)
                    {
                        continue;
                    }
                    // For dirToZip C:\data and file C:\data\sub\a.txt, cutting the prefix leaves
                    // \sub\a.txt, trimming gives sub\a.txt, and the entry name becomes sub/a.txt.
                    ZipEntry entry = new ZipEntry(file.Substring(dirToZip.Length).TrimStart('\\', '/').Replace('\\', '/'));
                    entry.DateTime = File.GetLastWriteTime(file);
                    zip.PutNextEntry(entry);
                    using (FileStream fs = File.OpenRead(file))
                    {
                        fs.CopyTo(zip);
                    }
                    zip.CloseEntry();
                }
            }
        }
    }

    /// <summary>
    /// FTP 上传；host 为 "地址:端口"
    /// </summary>
    public class FTPService
    {
        private string host;
        private string user;
        private string password;

        public FTPService(string host, string user, string password)
        {
            this.host = host;
            this.user = user;
            this.password = password;
        }

        /// <summary>
        /// 上传文件到 FTP 根目录，成功返回 1，失败返回 -1
        /// </summary>
        public int Upload(string file)
        {
            try
            {
                // Only the file name is appended to the host, so local directories are dropped and
                // the file lands in the FTP root.
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + "/" + Path.GetFileName(file));
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(user, password);
                request.UseBinary = true;
                using (Stream stream = request.GetRequestStream())
                using (FileStream fs = File.OpenRead(file))
                {
                    fs.CopyTo(stream);
                }
                // The request stream is closed before this call, which completes the transfer. A
                // server error throws and is caught below.
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a missing local file, is logged and reported as -1.
                LogHelper.NotesToFile("FTPService.Upload:" + ex.Message);
                return -1;
            }
        }
    }
}
