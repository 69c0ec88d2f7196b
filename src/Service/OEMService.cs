/*
 * Holds the branding settings for the current installation in static fields and loads the matching
 * t_oem row from the local SQLite database. LoadConfig reads an integer id from an XML file in the
 * application's base directory. When that id is non-zero, LoadConfig also fills the image path
 * fields. LoadOEM then uses the same id to fetch OemModel, so LoadConfig must run first. UpdateOEM
 * writes a model back with a replace statement, and database errors are logged rather than thrown.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using Dapper;

namespace ZalroDex.Service
{
    public static class OEMService
    {
        #region 品牌处理
        /// <summary>
        /// Zero means no branding id was found; LoadConfig then stops early, and LoadOEM skips its
        /// query for zero or negative values.
        /// </summary>
        public static int OEMID = 0;
        public static string LoginPic = "";
        public static string LoadingPic = "";
        public static string MainLogoPic = "";
        public static string LoginBgPic = "";
        
        /// <summary>
        /// Stays null until LoadOEM finds a row; a later call that finds no matching row keeps the
        /// previous model.
        /// </summary>
        public static Entity.t_oem_Model OemModel = null;

        /// <summary>
        /// 获取OEM配置文件
        /// </summary>
        /// <returns></returns>
        public static string GetOEMIDXMLPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + "fenrelio";
        }

        /// <summary>
        /// 获取OEM ID;
        /// </summary>
        /// <returns></returns>
        public static int GetOEMID()
        {
            string ret = "0";

            XmlDocument xmlDoc = new XmlDocument();
            string xmlFile = GetOEMIDXMLPath();
            // A missing file leaves ret at "0", so the method returns 0 without reading any XML.
            if (File.Exists(xmlFile))
            {
                xmlDoc.Load(xmlFile);

                if (xmlDoc.GetElementsByTagName("id").Count > 0)
                {
                    // The element is read as a direct child of the root. Text that isn't an
                    // integer makes int.Parse throw, which LoadConfig's empty catch absorbs,
                    // leaving OEMID unchanged.
                    ret = xmlDoc.DocumentElement["id"].InnerText.Trim();
                }
            }

            return int.Parse(ret);
        }

        /// <summary>
        /// 初始化OEM配置信息
        /// </summary>
        public static void LoadConfig()
        {
            try
            {
                OEMID = GetOEMID();

                if (OEMID == 0)
                {
                    return;
                }

                // These two paths are set without checking that the files exist. The logo and
                // background below are set only when their file is present, otherwise they keep
                // their earlier value (empty at start).
                LoginPic = AppDomain.CurrentDomain.BaseDirectory + "ico/login.png";
                LoadingPic = AppDomain.CurrentDomain.BaseDirectory + "ico/loadingtitle.png";

                string mainlogo = AppDomain.CurrentDomain.BaseDirectory + "resources/images/WinLogo.png";
                if (File.Exists(mainlogo))
                {
                    MainLogoPic = mainlogo;
                }

                string loginbg = AppDomain.CurrentDomain.BaseDirectory + "ico/LoginBg.png";
                if (File.Exists(loginbg))
                {
                    LoginBgPic = loginbg;
                }

            }
            catch { }
        }

        #endregion

        /// <summary>
        /// 更新企业信息
        /// </summary>
        /// <param name="model"></param>
        public static void UpdateOEM(Entity.t_oem_Model model)
        {
            if (model == null)
            {
                return;
            }

            try
            {
                var cnn = DbUtils.getConnection();
                // SQLite's replace removes any row that clashes on a unique key before inserting,
                // so a model with an existing id overwrites that row. Dapper binds each @name from
                // the model property of the same name.
                var sql = @"replace into t_oem
                (id,
                oem_name,
                prefix,
                content,
                create_date,
                edit_date,
                del) 
                values 
                (@id,
                @oem_name,
                @prefix,
                @content,
                @create_date,
                @edit_date,
                @del)";

                cnn.Execute(sql, model);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateOEM Error:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 加载设备企业信息
        /// </summary>
        public static void LoadOEM()
        {

            if (OEMID <= 0)
            {
                return;
            }

            try
            {
                var sql = "select * from t_oem where id=@id  limit 1";
                var cnn = DbUtils.getConnection();
                var data = cnn.Query<Entity.t_oem_Model>(sql, new { id = OEMID });

                // Only the first row is taken; the query's limit 1 already caps the result at one.
                foreach (var item in data)
                {
                    OemModel = item;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("LoadOEM Error:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
