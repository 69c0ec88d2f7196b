/*
 * Collects one line of text for take-out handling and routes it by the type given at construction.
 * For DefAddress it builds a new common-address record for the current store, with its Chinese
 * spell, status 1 and an insert update flag, and sends it through ClientSynRequest. For ToGoReturn
 * it hands the text to the take-out management window as the return reason. OK closes with
 * DialogResult true only after non-blank text is entered.
 */
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 外卖输入：新增常用地址，或填写退单原因
    /// </summary>
    public partial class Remark : NewWindow
    {
        private EnumRemarkType remarkType;

        public Remark(EnumRemarkType remarkType)
        {
            this.remarkType = remarkType;
            InitializeComponent();
            // Any type other than DefAddress gets the return-reason title.
            Title = remarkType == EnumRemarkType.DefAddress ? "新增常用地址" : "退单原因";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            inputRemark.Focus();
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed text is what gets stored, so surrounding spaces never reach the address
            // or the reason.
            string text = inputRemark.Text.Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return;
            }
            switch (remarkType)
            {
                case EnumRemarkType.DefAddress:
                    togoaddressInfo info = new togoaddressInfo();
                    info.SID = GlobalData.SID;
                    info.IType = (int)EnumAddressType.DefAddress;
                    info.Address = text;
                    info.Spell = BaseService.GetChineseSpell(text);
                    info.Status = 1;
                    info.AppUpdateFlag = (int)AppUpdateFlag.Insert;
                    ClientSynRequest.UpdateToGoAddressInfo(info);
                    break;
                case EnumRemarkType.ToGoReturn:
                    // GlobalData.ToGoMgmtWindow has to be set when this type is used, because the
                    // reason is written straight onto it.
                    GlobalData.ToGoMgmtWindow.ToGoReturnReason = text;
                    break;
            }
            DialogResult = true;
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
