/*
 * Starts the point-of-sale client. The constructor allows one instance per entry-assembly name and
 * runs the hosts-file check. OnStartup hooks the crash logging and applies rendering and tablet
 * settings. It shows the nested Login dialog only when no numeric store id is stored yet, then
 * loads the store ids and parameters into GlobalData and opens PosMain as the main window. Login
 * writes the chosen store and operator into Sysparms under store 0, where the next start reads
 * them back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Threading;
using System.Linq;
using System.Windows.Controls;
using Dapper;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Main;
using Diagnostics2;

namespace ZalroDex
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Named mutex held for the life of the App; releasing it lets another instance start.
        /// </summary>
        private Mutex mutex;
        /// <summary>
        /// App
        /// </summary>
        public App()
        {
            bool createdNew = true;
            bool flag;

            string programName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
            // Because createdNew is always true, the check below reduces to whether this call
            // created the mutex; flag is false when another running copy already owns the name.
            this.mutex = new Mutex(createdNew, programName, out flag);
            if (!(createdNew & flag))
            {
                MessageBox.Show("程序已经启动");
                Application.Current.Shutdown();
            }

            // Any failure reading the hosts file is swallowed, so startup continues.
            try
            {
                CheckHostFileChanged();
            }
            catch { }
        }

        /// <summary>
        /// OnStartup
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += LogHelper.CurrentDomain_UnhandledException;
            DispatcherUnhandledException += LogHelper.Application_DispatcherUnhandledException;
            // The login dialog closes before the main window exists, so the process must not end
            // with it.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // Opens and closes one connection before login, so the database is touched before any
            // window appears.
            DbUtils.getConnection();
            DbUtils.Close();

            // Any stored render-mode value other than 1 switches WPF to software rendering and
            // writes a note file.
            if (BaseService.GetProcessRenderMode() != 1)
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                FileLogger.NotesToFile("自动记录载入WPF后为硬件不占CPU.txt");
            }

            // 登录要连服务器（首次登录验证门店账号），先取服务器地址
            BaseService.SetSeverURI();
            // 登录门店、操作员
            long sid;
            // The dialog only appears when the stored store id is not a number. If it is cancelled
            // or fails, the app ends before any global state is set.
            if (!long.TryParse(BaseService.GetLoginStoreId(), out sid) && !new Login().ShowDialog().GetValueOrDefault())
            {
                Shutdown();
                return;
            }
            // Relies on the store id now parsing; after a successful login it comes from the
            // values Login just recorded.
            GlobalData.SID = long.Parse(BaseService.GetLoginStoreId());
            long spid;
            // The parent store falls back to the store itself. For example, store 12 with an
            // unparseable parent id gets SPID 12.
            GlobalData.SPID = long.TryParse(BaseService.GetLoginParentStoreId(), out spid) ? spid : GlobalData.SID;
            ParaSetService.GetParaSet(GlobalData.SysParainfo);

            BaseService.SetPaymentPlatform(GlobalData.SID);
            if (BaseService.GetWPFTabletSupportFlag() == "1")
            {
                BaseService.DisableWPFTabletSupport();
            }
            BaseService.AutoDeleteLogFile();
            // Background thread, so registration and the payment ping never keep the process alive
            // after the main window closes.
            new Thread(() =>
            {
                ClientSynRequest.UpdateRegistByInfo();
                BaseService.PingLeShuaURL();
            }) { IsBackground = true }.Start();

            GlobalData.main = new PosMain();
            MainWindow = GlobalData.main;
            // Switched only now, so closing PosMain ends the process while the earlier login
            // dialog did not.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            GlobalData.main.Show();
        }

        /// <summary>
        /// 登录：操作员编号和密码对本地用户，成功后记下门店和操作员（Sysparms 门店 0 的 LAST_LOGIN_*）
        /// </summary>
        private class Login : MainDialog
        {
            public Login() : base("登录")
            {
                TextBox code = AddBox("操作员");
                AddText("密码");
                PasswordBox password = new PasswordBox { MinHeight = 30 };
                Body.Children.Add(password);
                AddOkCancel(() =>
                {
                    var conn = DbUtils.getConnection();
                    // Stopped operators (StopFlag 1) never match, even with the right password.
                    Func<userInfo> find = () => conn.Query<userInfo>("select * from userInfo where Code=@code and Password=@password and StopFlag<>1",
                        new { code = code.Text.Trim(), password = password.Password }).FirstOrDefault();
                    // Counts every operator, whether stopped or not.
                    Func<bool> noUser = () => conn.ExecuteScalar<long>("select count(*) from userInfo") == 0;
                    userInfo user = find();
                    // 本机还没有操作员：账号第一次登陆验证门店账号，下载门店的操作员；门店还没有操作员时设置账号密码
                    storeInfo store = user == null && noUser() ? ClientSynRequest.QueryAccount(code.Text.Trim()) : null;
                    if (store != null)
                    {
                        GlobalData.SID = store.ID;
                        GlobalData.SPID = store.SPID;
                        // Downloads the store's operators, then the lookup is retried against
                        // them.
                        CompareSynVersion.UpdateUserInfo(ClientSynRequest.CheckUserInfo(false));
                        user = find();
                        // The store has no operators at all, so activation runs instead. Returning
                        // false keeps this login unfinished.
                        if (noUser())
                        {
                            DbUtils.Close();
                            new Active(store.ID.ToString(), store.SPID.ToString(), store.Account, store.Name).ShowDialog();
                            return false;
                        }
                    }
                    DbUtils.Close();
                    if (user == null)
                    {
                        CMessageBox.Show("操作员或密码不正确");
                        return false;
                    }
                    BaseService.LoginStoreId = user.SID.ToString();
                    BaseService.LoginParentStoreId = user.SPID.ToString();
                    BaseService.LoginUserId = user.ID.ToString();
                    BaseService.LoginUserCode = user.Code;
                    BaseService.LoginUserName = user.Name;
                    BaseService.PassWord = user.Password;
                    BaseService.AdminFlag = user.AdminFlag.ToString();
                    BaseService.LoginPermission = user.Permission;
                    conn = DbUtils.getConnection();
                    // Each value is saved under store 0. Replace-into overwrites the previous
                    // login's row for the same key, so only the latest login is kept.
                    foreach (var param in new[] {
                        new Sysparms(0L, Constants.LAST_LOGIN_STORE_ID, BaseService.LoginStoreId), new Sysparms(0L, Constants.LAST_LOGIN_PARENT_STORE_ID, BaseService.LoginParentStoreId),
                        new Sysparms(0L, Constants.LAST_LOGIN_USER_ID, BaseService.LoginUserId), new Sysparms(0L, Constants.LAST_LOGIN_USER_CODE, user.Code),
                        new Sysparms(0L, Constants.LAST_LOGIN_USER_NAME, user.Name), new Sysparms(0L, Constants.LAST_LOGIN_PW, user.Password),
                        new Sysparms(0L, Constants.LAST_LOGIN_ADMINFLAG, BaseService.AdminFlag), new Sysparms(0L, Constants.LAST_LOGIN_PERMISSION, user.Permission) })
                    {
                        conn.Execute("replace into Sysparms(Storeid,Keyid,Keyvalue,Type) values(@Storeid,@Keyid,@Keyvalue,@Type)", param);
                    }
                    DbUtils.Close();
                    return true;
                });
            }
        }

        /// <summary>
        /// CheckHostFileChanged
        /// </summary>
        public void CheckHostFileChanged()
        {
            string hostFile = @"C:\Windows\System32\drivers\etc\hosts";
            if (File.Exists(hostFile))
            {
                string fileContent = File.ReadAllText(hostFile, System.Text.Encoding.Default);
                // Requires that exact text somewhere in the file; a redirection written
                // differently is not caught.
                if (fileContent.Contains("127.0.0.1 http://203.0.113.10/alarm/api/msgSendMessages/sendMessage"))
                {
                    MessageBox.Show("请找管理员删除HOSTS中对127.0.0.1的地址重定向，如果不清楚如何操作找管理员Q10000001", "提示");
                    Application.Current.Shutdown();
                }
            }
        }
    }
}
