using System;
using System.Configuration;
using System.Reflection;
using System.IO;

namespace ZalroDex.Service
{
    public  static class SettingsHelper
    {
        public static  ExeConfigurationFileMap configFileMap;
        public static  Configuration config;
        /// <summary>
        /// A path in the executable's folder, so it does not depend on the current directory.
        /// </summary>
        public static  String appPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name));
        public  static String configFile = appPath + ".exe.config";
        /// <summary>
        /// 写入配置文件信息
        /// </summary>
        public static void WriteSettings(string SettingName,string SttingValue)
        {
            configFileMap = new ExeConfigurationFileMap();
            configFileMap.ExeConfigFilename = configFile;
            config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
            // A missing key gives null.
            string value = config.AppSettings.Settings[SettingName] == null ? null : config.AppSettings.Settings[SettingName].Value;
            // A present but blank value takes the update branch, not the Add branch.
            if (value != null)
            {
                //修改  
                config.AppSettings.Settings[SettingName].Value = SttingValue;
            }
            else
            {
                //添加  
                config.AppSettings.Settings.Add(SettingName, SttingValue);
            }
            //保存  
            config.Save(ConfigurationSaveMode.Modified);

            //强制加载  
            ConfigurationManager.RefreshSection("appSettings");
            // Clearing these makes each write reopen the file from disk.
            config = null;
            configFileMap = null;
        }


        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="SettingName"></param>
        /// <returns></returns>
        public static string ReadSetting(string SettingName)
        {
            // This reads the running application's own config through the cache, not the mapped
            // file opened above.
            return ConfigurationManager.AppSettings[SettingName];
        }  
    }
}
