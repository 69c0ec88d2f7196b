using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Threading;
using ZalroDex.Service;
using Diagnostics2;

namespace ZalroDex
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
        private Mutex mutex;
        /// <summary>
        /// App
        /// </summary>
        public App()
        {
            bool createdNew = true;
            bool flag;

            string programName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
            // Named after the entry assembly, so every copy shares one mutex; flag is true only
            // when this call created it.
            this.mutex = new Mutex(createdNew, programName, out flag);
            // Another copy already holds the mutex, so warn and shut down.
            if (!(createdNew & flag))
            {
                MessageBox.Show("程序已经启动");
                Application.Current.Shutdown();
            }

            // Any error reading the hosts file is swallowed and startup goes on.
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
            // Any setting other than 1 forces software rendering for the whole process.
            if (BaseService.GetProcessRenderMode() != 1)
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                FileLogger.NotesToFile("自动记录载入WPF后为硬件不占CPU.txt");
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
                // Plain substring test: only this exact text with a single space matches.
                if (fileContent.Contains("127.0.0.1 http://203.0.113.10/alarm/api/msgSendMessages/sendMessage"))
                {
                    MessageBox.Show("请找管理员删除HOSTS中对127.0.0.1的地址重定向，如果不清楚如何操作找管理员Q10000001", "提示");
                    Application.Current.Shutdown();
                }
            }
        }
    }
}
