/*
 * Lets the user choose the server address the client talks to, from a default entry, a
 * comma-separated list of alternates returned by BaseService, and a custom IPv4 entry.
 * Window_Loaded reads the saved address record into cps and selects the matching entry, falling
 * back to the custom one. Test and Save resolve the chosen address the same way and probe it with
 * an HTTP GET. Save then writes the address back into cps through DbService and calls
 * BaseService.SetSeverURI. Choosing the custom entry, marked by Storeid 9999, shows the input box
 * through InputVisibility.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Net;
using ZalroDex.Controls;
using ZalroDex.Service;
using ZalroDex.Entity;
using System.Web;
using System.IO;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ServerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ServerSetting : NewWindow
    {
        private ObservableCollection<Sysparms> _ServerList = new ObservableCollection<Sysparms>();
        private string _InputDomainName = "";
        private Sysparms _SelectedServer;
        /// <summary>
        /// Saved address record filled in Window_Loaded; Save compares the chosen address against
        /// it and overwrites it, so the window must have loaded before Save runs.
        /// </summary>
        Sysparms cps;
        private Visibility _InputVisibility = Visibility.Collapsed;

        public ObservableCollection<Sysparms> ServerList
        {
            get { return _ServerList; }
            set { 
                _ServerList = value;
                this.NotifyPropertyChanged("ServerList");
            }
        }

        public string InputDomainName
        {
            get { return _InputDomainName; }
            set { 
                _InputDomainName = value;
                this.NotifyPropertyChanged("InputDomainName");
            }
        }

        public Sysparms SelectedServer
        {
            get { return _SelectedServer; }
            // ShowOrHideInputServerName runs before the change notification, so the input box's
            // visibility follows every selection, including the ones made in Window_Loaded.
            set {
                _SelectedServer = value;
                ShowOrHideInputServerName();
                this.NotifyPropertyChanged("SelectedServer");
            }
        }

        public Visibility InputVisibility
        {
            get { return _InputVisibility; }
            set {
                _InputVisibility = value;
                this.NotifyPropertyChanged("InputVisibility");
            }
        }

        public ServerSetting()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cps = DbService.GetParams(0, Constants.LastDomainName);
            // With no saved record, a new one holding the default address is built; its Storeid
            // stays unset until Save sets it to 0.
            if (cps == null)
            {
                cps = new Sysparms();
                cps.Keyid = Constants.LastDomainName;
                cps.Keyvalue = Constants.DefaultDomainName;
            }
            ServerList.Add(new Sysparms()
            {
                Storeid = 0,
                Keyid = "通过源边拉取获得 " + Constants.DefaultDomainName + " 服务器地址",
                Keyvalue = Constants.DefaultDomainName
            });
            string serverSets = BaseService.GetAlternateDomainName();
            if (!String.IsNullOrWhiteSpace(serverSets))
            {
                int idx = 0;
                // Items are neither trimmed nor filtered, and numbering starts at 1. For example,
                // "a,b" adds Storeid 1 "服务器1 a" and Storeid 2 "服务器2 b".
                string[] array = serverSets.Split(new char[] { ',' });
                foreach (var item in array)
                {
                    idx++;
                    this.ServerList.Add(new Sysparms
                    {
                        Storeid = idx,
                        Keyid = "服务器" + idx.ToString() + " " + item,
                        Keyvalue = item,
                    });
                }
            }
            // The Storeid 9999 sentinel marks the custom entry; every other method tests for it by
            // that number.
            ServerList.Add(new Sysparms()
            {
                Storeid = 9999,
                Keyid = "自定义服务器",
                Keyvalue = ""
            });
            // The first entry whose Keyvalue equals the saved address wins, so a value shared by
            // the default and an alternate selects the default.
            SelectedServer = ServerList.FirstOrDefault(c => c.Keyvalue.Equals(cps.Keyvalue));
            if (SelectedServer == null)
            {
                // No list entry matches, so the saved address is treated as custom: it is written
                // into the custom entry and the input box, and the switch is logged.
                SelectedServer = ServerList.FirstOrDefault(c => c.Storeid == 9999);
                SelectedServer.Keyvalue = cps.Keyvalue;
                InputDomainName = cps.Keyvalue;
                NotesHelper.NotesToFile("已通过界面选择强制切换域名：" + cps.Keyvalue);
            }
            else
            {
                if (SelectedServer.Storeid == 9999)
                {
                    InputDomainName = SelectedServer.Keyvalue;
                }
            }
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            string d = "";
            // The custom entry requires a non-blank dotted IPv4 address; a malformed one is
            // cleared and focus returns to the box.
            if (SelectedServer.Storeid == 9999)
            {
                if (String.IsNullOrWhiteSpace(InputDomainName))
                {
                    CMessageBox.Show("请先输入服务器IP或地址！");
                    txtInput.Focus();
                    return;
                }
                InputDomainName = InputDomainName.Trim();
                if (!IsIP(InputDomainName))
                {
                    CMessageBox.Show("IP格式不正确!");
                    InputDomainName = "";
                    txtInput.Focus();
                    return;
                }
                d = InputDomainName;
            }
            else
            {
                d = SelectedServer.Keyvalue;
            }
            // An unchanged address closes the dialog with a true result without probing or writing
            // anything.
            if (d.Equals(cps.Keyvalue))
            {
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                // The address is persisted only after the probe succeeds. On success the window
                // stays open and DialogResult is left unset.
                if (!GetIsInternet(d))
                {
                    CMessageBox.Show("服务器无法链接，请检查服务器地址!");
                    return;
                }
                cps.Keyvalue = d;
                // Storeid 0 matches the GetParams(0, ...) lookup that Window_Loaded uses to read
                // this record back.
                cps.Storeid = 0;
                DbService.InsertSysParams(cps);
                CMessageBox.Show("切换成功");
                BaseService.SetSeverURI();
            }
        }

        private void BtnShortCutTest_Click(object sender, RoutedEventArgs e)
        {
            string d = "";
            if (SelectedServer == null)
            {
                CMessageBox.Show("请先选择服务器地址！");
                return;
            }
            if (SelectedServer.Storeid == 9999)
            {
                // Unlike Save, this trims before the blank check, so whitespace-only input is
                // reported as empty here too.
                InputDomainName = InputDomainName.Trim();
                if (String.IsNullOrWhiteSpace(InputDomainName))
                {
                    CMessageBox.Show("请先输入服务器地址！");
                    txtInput.Focus();
                    return;
                }
                if (!IsIP(InputDomainName))
                {
                    CMessageBox.Show("IP格式不正确！");
                    InputDomainName = "";
                    txtInput.Focus();
                    return;
                }
                d = InputDomainName;
            }
            else
            {
                d = SelectedServer.Keyvalue;
            }
            if (!GetIsInternet(d))
            {
                CMessageBox.Show("目前网络无法连接服务器，请检查服务器地址是否正确！");
                return;
            }
            CMessageBox.Show("恭喜！网络连接正常！");
        }

        private bool GetIsInternet(string Server)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(Server.Contains("://") ? Server : "http://" + Server);
                request.Method = "GET";
                request.Timeout = 3000;
                response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false ;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }
            }
            return false;
        }

        private bool IsIP(string ip)
        {
            if (Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$"))
            {
                return true;
            }
            return false;
        }

        private void ShowOrHideInputServerName()
        {
            if (SelectedServer != null && SelectedServer.Storeid == 9999)
            {
                InputVisibility = Visibility.Visible;
                // Focusing here also happens when Window_Loaded selects the custom entry, so the
                // box has focus as the window opens.
                txtInput.Focus();
            }
            else
            {
                InputVisibility = Visibility.Collapsed;
            }
        }
    }
}
