/*
 * Shows a window announcing a new version, with a fixed list of update notes, and reacts to the
 * user's choice. The constructors fill the bound Version and Message text, and the load handler
 * fills the notes list. The load handler also hides the dismiss controls when the version info
 * marks a forced update. OK queues the update loader and closes the window. One close button
 * stores the next date to show the prompt again; the other close handlers just close.
 */
namespace ZalroDex.Ui.Main
{
	public partial class UpdateMessage : global::ZalroDex.Controls.NewWindow {
		/// <summary>
		/// Each setter raises NotifyPropertyChanged with its own property name so bound controls
		/// pick up the new value.
		/// </summary>
		public virtual string Version {
			get {
				return _version;
			}
			set {
				_version = value;
				NotifyPropertyChanged("Version");
			}
		}
		public virtual string Message {
			get {
				return _message;
			}
			set {
				_message = value;
				NotifyPropertyChanged("Message");
			}
		}
		/// <summary>
		/// Replacing the list raises a change notice, but items added to the same list object later
		/// do not.
		/// </summary>
		public System.Collections.Generic.List<string> UpdateCueLsit {
			get {
				return _updateCueList;
			}
			set {
				_updateCueList = value;
				NotifyPropertyChanged("UpdateCueLsit");
			}
		}
		public string UpdateCue {
			get {
				return _updateCue;
			}
			set {
				_updateCue = value;
				NotifyPropertyChanged("UpdateCue");
			}
		}
		private System.Collections.Generic.List<string> _updateCueList;
		private string _updateCue;
		private ZalroDex.Entity.versioninfo _newVersionInfo;
		private string UpdateVersion { get; set; }
		/// <summary>
		/// 关闭显示升级信息,不再显示升级信息
		/// </summary>
		private void SaveNextPromptTime() {
			// 修改设置文件中的值
			string nextPromptTime = GetNextPromptDate();
			ZalroDex.Service.SettingsHelper.WriteSettings("updatetime", nextPromptTime);
		}
		/// <summary>
		/// 根据关闭的类型获取对应类型 下一次显示提示的日期
		/// </summary>
		/// <returns></returns>
		private string GetNextPromptDate() {
			string nextPromptDate;
			// UpdateCue holds the heading that AddUpdateData sets on load, and that heading
			// matches no case, so the default date string is returned unless UpdateCue is changed
			// after load.
			string closeType = this.UpdateCue;
			switch(closeType) {
			case "UNREADABLE_CLOSE_TYPE":
				nextPromptDate = "UNREADABLE_PROMPT_DATE";
				break;
			case "OneDay":
				// Counting starts from today's midnight, so OneWeek gives midnight seven days
				// ahead. ToString uses the current culture's date format.
				nextPromptDate = System.DateTime.Now.Date.AddDays(1.0).ToString();
				break;
			case "OneWeek":
				nextPromptDate = System.DateTime.Now.Date.AddDays(7.0).ToString();
				break;
			case "OneMonth":
				// AddMonths clamps to the last day of a shorter month instead of spilling into the
				// next one.
				nextPromptDate = System.DateTime.Now.Date.AddMonths(1).ToString();
				break;
			default:
				nextPromptDate = "2015-01-01 00:00:00.000";
				break;
			}
			return nextPromptDate;
		}
		private string _version = string.Empty;
		private string _message = string.Empty;
		/// <summary>
		/// UpdateMessage
		/// </summary>
		public UpdateMessage() {
			this.InitializeComponent();
		}
		/// <summary>
		/// 有参数构造函数
		/// </summary>
		/// <param name="version">版本号</param>
		/// <param name="info">退出版本说明</param>
		public UpdateMessage(string version, string info) {
			this.InitializeComponent();
			// A null info throws here because Trim is called on it directly.
			this.Message = info.Trim();
			this.Version = "更新至最新版本 ( 版本号：" + version;
			// The raw version is kept apart from Version, which carries display text around it.
			UpdateVersion = version;
		}
		/// <summary>
		/// 有参数构造函数(带新版本的信息)
		/// </summary>
		/// <param name="version">版本号</param>
		/// <param name="info">退出版本说明</param>
		/// <param name="newVersion">新版本</param>
		public UpdateMessage(string version, string info, ZalroDex.Entity.versioninfo newVersion) {
			this.InitializeComponent();
			this.Message = info.Trim();
			this.Version = "更新至最新版本 ( 版本号：" + version;
			UpdateVersion = version;
			this._newVersionInfo = newVersion;
		}
		/// <summary>
		/// Window_Loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
			this.AddUpdateData();
			// A default versioninfo stands in when none was passed, so reading forceupdate below
			// cannot throw.
			if(_newVersionInfo==null)
				_newVersionInfo=new ZalroDex.Entity.versioninfo();
			//判断是否是强制更新
			if(_newVersionInfo.forceupdate==1) {
				//是就隐藏“不在提示”按钮
				this.btnNoUpdate.Visibility=System.Windows.Visibility.Collapsed;
				// With all three hidden, OK is the way left to leave the prompt.
				this.panelShowUpdate.Visibility=System.Windows.Visibility.Collapsed;
				this.panelCloseButton.Visibility=System.Windows.Visibility.Collapsed;
			}
		}
		public void AddUpdateData() {
			this.UpdateCueLsit = new System.Collections.Generic.List<string>();
			this.UpdateCueLsit.Add("消息管理功能");
			this.UpdateCueLsit.Add("修复部分功能BUG");
			this.UpdateCueLsit.Add("电视记录中增加接收时间");
			this.UpdateCueLsit.Add("自主添加节目模板");
			this.UpdateCueLsit.Add("修复数据监控功能BUG");
			this.UpdateCue = "2017-6更新内容";
		}
		/// <summary>
		/// 确定按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OKButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			// The action is queued on the dispatcher, so it runs only after Close below has
			// returned. It then starts the loader window through Application.Run.
			this.Dispatcher.BeginInvoke(new System.Action(() => {
				ZalroDex.Ui.Main.UpdateLoading update = new ZalroDex.Ui.Main.UpdateLoading(null);
				System.Windows.Application.Current.Run(update);
			}));
			this.Close();
		}
		/// <summary>
		/// 关闭更新提示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CloseMessageButton_Click(object sender, System.Windows.RoutedEventArgs e) {
			// The date is saved before closing, so the stored next-prompt setting is written from
			// this button only.
			SaveNextPromptTime();
			this.Close();
		}
		/// <summary>
		/// CloseSelectionButton
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CloseSelectionButton_Click(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			// Closes without writing the next-prompt setting, so the stored date stays as it was.
			this.Close();
		}
		/// <summary>
		/// btnNoUpdate_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnNoUpdate_Click(object sender, System.Windows.RoutedEventArgs e) {
			this.Close();
		}
	}
}
