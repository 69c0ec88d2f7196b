/*
 * Reads the running assembly's version string and removes a looked-up substring from it. It passes
 * the result to ClientSynRequest.CheckVersion and returns the version record that call yields.
 */
using System;
using System.Reflection;
using ZalroDex.Entity;
using ZalroDex.Utils;
using System.IO.Compression;
using ZalroDex.Controls;


namespace ZalroDex.Service {
    public class AutoUpdateService {
        /// <summary>
        /// 检查更新并返回更新
        /// </summary>
        public static versioninfo CheckUpdate() {
            string assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            assemblyVersion = assemblyVersion.Replace(StringTable.StringLookup.hheRtKlwyHj(194991111 ^ 194925843), "");
            //检查更新
            versioninfo version = ClientSynRequest.CheckVersion(assemblyVersion);
            return version;
        }
    }
}
