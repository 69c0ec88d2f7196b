/*
 * A modal check that compares a typed password with the one passed to the constructor. It closes
 * with DialogResult true on a match and false on cancel. A mismatch shows an error and keeps the
 * dialog open so the user can try again. The window is its own data context, so the markup can
 * bind to Pass.
 */
using ZalroDex.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// MemberPWDCheck.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPWDCheck : NewWindow
    {
        /// <summary>
        /// With the parameterless constructor this stays null. Pass starts empty, so the OK check
        /// then never matches unless Pass itself becomes null.
        /// </summary>
        private string _checkpass;

        private string _pass = string.Empty;

        public virtual string Pass
        {
            get { return _pass; }
            set
            {
                _pass = value;
                NotifyPropertyChanged("Pass");
            }
        }

        public MemberPWDCheck()
        {
            InitializeComponent();
        }

        public MemberPWDCheck(string checkpass)
        {
            _checkpass = checkpass;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The data context is set at load rather than in the constructor, so bindings to Pass
            // resolve only once the window has loaded.
            this.DataContext = this;
            txtpass.Focus();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // This is an ordinal, case-sensitive string comparison.
            if (this.Pass != this._checkpass)
            {
                CMessageBox.Show(Constants.MemberPwdError);
                return;
            }
            DialogResult = true;
            this.Close();
        }
    }
}
