/*
 * A confirmation dialog that makes the user retype a random four-digit code before going on. The
 * constructor stores the payment name in paywayName, and loading focuses the input box and shows
 * the code through radomText. Save compares the typed text with the code: a match closes with
 * DialogResult true, otherwise tips gets a prompt. Cancel closes with DialogResult false.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Windows;
using System.Windows.Controls;
namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Alipay_ReturnWarning.xaml 的交互逻辑
    /// </summary>
    public partial class AlipayReturnWarning : NewWindow
    {
        /// <summary>
        /// The virtual properties are bound from the XAML with the window itself as DataContext;
        /// values set after binding are announced with NotifyPropertyChanged.
        /// </summary>
        public virtual string paywayName { get; set; }
        public virtual string tips { get; set; }
        public virtual string radomText { get; set; }
        public virtual string inputRadomText { get; set; }

        public AlipayReturnWarning(string payname)
        {
            InitializeComponent();
            paywayName = payname;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            inputName.Focus();
            Random random = new Random();
            // The upper bound of Next is exclusive, so the code runs from 1000 to 9999 and always
            // has four digits.
            int rNum = random.Next(1000, 10000);
            radomText = rNum.ToString();
            // radomText is set after binding, so the view only shows it once this notification is
            // raised.
            NotifyPropertyChanged("radomText");
        }
       

        private void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            tips = "";
            if (string.IsNullOrWhiteSpace(inputRadomText))
            {
                tips = "未输入验证码！";
                NotifyPropertyChanged("tips");
            }
            else
            {
                // Equals is an exact ordinal match, so " 1234" does not match "1234".
                if (inputRadomText.Equals(radomText))
                {
                    this.DialogResult = true;
                    Close();
                }
                else
                {
                    tips = "输入的验证码错误";
                    NotifyPropertyChanged("tips");
                }
            }
        }

        private void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            this.DialogResult = false;
            Close();
        }
    }
}
